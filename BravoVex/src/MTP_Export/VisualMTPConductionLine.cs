/*
 * Models a pipe-type conduction line for MTP export. The constructor wraps the two end nozzles as
 * VisualMTPNozzle objects and registers them in the shared object dictionary. Optional extra
 * nozzles mark T-joins and measurement taps. SplitLineTConnections can cut a line at its T-joins
 * into separate segment lines, and the static AddConnectedLine scans all lines to fill each line's
 * _connectedLineObjects and then prunes the extra nozzles. At export time, AddObjectDataForHMIList
 * writes the edge path and the nozzle HMI entries, and AddConnectionForInternalLinks turns the
 * recorded connections into InternalLink elements.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Linq;

using _3S.CoDeSys.Utilities;

using BravoVex.Helper;
using BravoVex.MTPManager;
using BravoVex.Properties;


namespace BravoVex.MTP_Export
{
    /// <summary>
    /// The Zallevia MTP pneumatics module V2.0.0 consists of conduction lines as connection lines and measurement lines as connection lines between
    /// measurement and conduction line. On vertical or horizontal lines there may be clamps assigned as T connection points. For the time being, 
    /// in the MTP export process we will support just the basic conduction and measurement
    /// lines without T or X connections.
    /// </summary>
    internal class VisualMTPConductionLine : AbstractVisualMTPConnectionLine
    {
        /// <summary>
        /// Connections recorded by AddConnectedLine and written out by
        /// AddConnectionForInternalLinks. Item1 is the object id of this line's nozzle, Item2 is
        /// the side, Item3 is the link name built as
        /// "&lt;thisInstance&gt;_&lt;partnerInstance&gt;", and Item4 is the partner nozzle's object
        /// id.
        /// </summary>
        public LList<Tuple<int, MTPConnectionPlace, string, int>> _connectedLineObjects;

        /// <summary>
        /// Nozzles besides the two ends. Conduction-type entries mark where another conduction line
        /// joins this one and drive SplitLineTConnections. Measurement-type entries tie a
        /// measurement line to this pipe and become extra HMI nozzles and internal links. The list
        /// is created in the constructor, so it is never null but may be empty.
        /// </summary>
        public LList<VisuNozzleDescr> extra_nozzles;
        
        // PowerFactory: Added extraNozzles as additional parameter.
        public VisualMTPConductionLine(MTPObjectType mtpObjectType, int nObjectId, int x, int y, int width, int height, string stName, string stInstanceName,
            VisuNozzleDescr[] connectionNozzles, VisuNozzleDescr[] extraNozzles, VisuLineDirection lineDirection, LDictionary<ushort, AbstractVisualMTPObject> mtpObjectsDict)
            : base(mtpObjectType, nObjectId, x, y, width, height, stName, stInstanceName, VisuConnectionType.Conduction, connectionNozzles, lineDirection)
        {
            // Object-specific part of the AML base system unit path, set to the pipe class for
            // every conduction line.
            _stRefBaseSystemUnitPathObjectSpecific = "Connection/Pipe";


            _connectedLineObjects = new LList<Tuple<int, MTPConnectionPlace, string, int>>();

            // PowerFactory: Added extraNozzles to the list.
            extra_nozzles = new LList<VisuNozzleDescr>();
            // A null extraNozzles argument just leaves the list empty, so later code can read
            // Count without a null check.
            if (extraNozzles != null)
            {
                extra_nozzles.AddRange(extraNozzles);
            }



            // Nozzle coordinates are stored relative to the line's own surrounding rectangle; e.g.
            // a nozzle at X=120 on a line starting at X=100 gets x1=20. Indexes 0 and 1 require at
            // least two connection nozzles, the first used as start and the second as end.
            int x1 = _connectionNozzles[0].SurroundingRect.X - SurroundingRect.X;
            int y1 = _connectionNozzles[0].SurroundingRect.Y - SurroundingRect.Y;
            int width1 = _connectionNozzles[0].SurroundingRect.Width;
            int height1 = _connectionNozzles[0].SurroundingRect.Height;
            _pStart = new VisualMTPNozzle(MTPObjectType.VS_ConductionNozzle, _connectionNozzles[0].ObjectId, x1, y1, width1, height1, "Nozzle", "Nozzle1");
            // Storing under the nozzle id replaces any earlier entry with the same key, which is
            // also how segment lines built by SplitLineTConnections put their fresh nozzles into
            // the dictionary.
            mtpObjectsDict[(ushort)_connectionNozzles[0].ObjectId] = _pStart;

            x1 = _connectionNozzles[1].SurroundingRect.X - SurroundingRect.X;
            y1 = _connectionNozzles[1].SurroundingRect.Y - SurroundingRect.Y;
            width1 = _connectionNozzles[1].SurroundingRect.Width;
            height1 = _connectionNozzles[1].SurroundingRect.Height;
            _pEnd = new VisualMTPNozzle(MTPObjectType.VS_ConductionNozzle, _connectionNozzles[1].ObjectId, x1, y1, width1, height1, "Nozzle", "Nozzle2");
            mtpObjectsDict[(ushort)_connectionNozzles[1].ObjectId] = _pEnd;
        }

        /// <summary>
        /// Writes the edge path and all nozzle HMI entries of this line into xel. Straight lines
        /// first have their surrounding rectangle collapsed to its centre line, so the edge path
        /// runs along the middle of the drawn bar.
        /// </summary>
        protected override void AddObjectDataForHMIList(XElement xel, LDictionary<ushort, AbstractVisualMTPObject> mtpObjectsDict)
        {
            switch (_lineDirection)
            {
                case VisuLineDirection.Horizontal:
                    // E.g. Y=100, Height=21 gives Y=110, Height=0 with integer division. The
                    // change stays on the object, but a repeated call is stable because the height
                    // is then already zero.
                    _surroundingRect.Y += _surroundingRect.Height / 2;
                    _surroundingRect.Height = 0;
                    // Jumps straight to the shared Polyline branch, skipping the Vertical
                    // adjustment below.
                    goto case VisuLineDirection.Polyline;
                case VisuLineDirection.Vertical:
                    // Same collapse along the other axis: X moves to the horizontal midpoint and
                    // Width becomes zero.
                    _surroundingRect.X += _surroundingRect.Width / 2;
                    _surroundingRect.Width = 0;
                    goto case VisuLineDirection.Polyline;
                case VisuLineDirection.Polyline:
                    // Taken after the collapse above, so a straight line's path follows its
                    // midline rectangle.
                    string stEdgePath = GetEdgePath();
                    AmlHelper.AddStringElement(xel, "Edgepath", Resources.AMLDescrEdgePath, string.Empty, stEdgePath);

                    MakeNozzlePositionsAbsolute();
                    // Start and end nozzles are written before any extra nozzles, which keeps the
                    // order Nozzle1, Nozzle2, then Nozzle3 onwards.
                    _pStart.AddHMI(xel, mtpObjectsDict);
                    _pEnd.AddHMI(xel, mtpObjectsDict);

                    // PowerFactory: Add the extra nozzles for T-connections to this line.
                    if (extra_nozzles != null)
                    {
                        // Numbering continues after the two end nozzles: the pre-increment makes
                        // the first extra nozzle "Nozzle3", the next "Nozzle4", and so on.
                        int Index = 2;
                        foreach (VisuNozzleDescr extra in extra_nozzles)
                        {

                            // Offsets are relative to the line's SurroundingRect, in the same way
                            // as the end nozzles in the constructor.
                            int x1 = extra.SurroundingRect.X - SurroundingRect.X;
                            int y1 = extra.SurroundingRect.Y - SurroundingRect.Y;
                            int width1 = extra.SurroundingRect.Width;
                            int height1 = extra.SurroundingRect.Height;

                            // Any type other than Conduction becomes a measurement nozzle.
                            MTPObjectType NozzleType = (extra.Type == VisuConnectionType.Conduction)
                                                    ? MTPObjectType.VS_ConductionNozzle
                                                    : MTPObjectType.VS_MeasurementNozzle;

                            VisualMTPNozzle extra_visual_nozzle = new VisualMTPNozzle(NozzleType, extra.ObjectId, x1, y1, width1, height1, "Nozzle", "Nozzle" + (++Index));
                            // A new nozzle object is built on every call and overwrites the
                            // dictionary entry, so lookups by this id made after this call find it
                            // as a VisualMTPNozzle.
                            mtpObjectsDict[(ushort)extra.ObjectId] = extra_visual_nozzle;

                            extra_visual_nozzle.AddHMI(xel, mtpObjectsDict);
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Adds one InternalLink element per recorded connection. Item2 (the side) is not read
        /// here; only the two nozzle ids and the link name are used.
        /// </summary>
        protected override void AddConnectionForInternalLinks(XElement xel, LDictionary<ushort, AbstractVisualMTPObject> mtpObjectsDict)
        {
            // Only xel is checked; mtpObjectsDict is indexed directly in the non-legacy branch.
            if (xel == null)
            {
                throw new System.ArgumentNullException("xel");
            }

            // An empty list writes nothing.
            if (_connectedLineObjects != null)
            {

                Tuple<int, MTPConnectionPlace, string, int> pConnectedLineObj;
                for (int i = 0; i < _connectedLineObjects.Count; i++)
                {
                    pConnectedLineObj = _connectedLineObjects[i];

                    // Legacy format feeds the recorded ids straight into the connection point GUID
                    // lookup and appends ":Connector" to each GUID.
                    if (MTPGlobals.UseLegacyMTPFormat)
                    {
                        XElement xelInternalLink = new XElement(MTPGlobals.MTPNamespace + "InternalLink",
                                                                            new XAttribute("Name", pConnectedLineObj.Item3),
                                                                            new XAttribute("RefPartnerSideA", UUIDManager.Instance.GetGuidByConnectionPointIndex(pConnectedLineObj.Item1).ToString() + ":Connector"),
                                                                            new XAttribute("RefPartnerSideB", UUIDManager.Instance.GetGuidByConnectionPointIndex(pConnectedLineObj.Item4).ToString() + ":Connector"));
                        xel.Add(xelInternalLink);
                    }
                    else
                    {
                        // Current format resolves both ids to nozzle objects and uses their
                        // connectorId for the GUID lookup. An entry that is not a VisualMTPNozzle
                        // becomes null through the as cast.
                        VisualMTPNozzle pNozzleStart = mtpObjectsDict[(ushort)pConnectedLineObj.Item1] as VisualMTPNozzle;
                        VisualMTPNozzle pNozzleEnd = mtpObjectsDict[(ushort)pConnectedLineObj.Item4] as VisualMTPNozzle;

                        // If either side did not resolve to a VisualMTPNozzle, this connection is
                        // skipped and no half-filled InternalLink is written.
                        if (pNozzleStart != null && pNozzleEnd != null)
                        {
                            XElement xelInternalLink = new XElement(MTPGlobals.MTPNamespace + "InternalLink",
                                                                    new XAttribute("Name", pConnectedLineObj.Item3),
                                                                    new XAttribute("RefPartnerSideA", UUIDManager.Instance.GetGuidByConnectionPointIndex(pNozzleStart.connectorId).ToString()),
                                                                    new XAttribute("RefPartnerSideB", UUIDManager.Instance.GetGuidByConnectionPointIndex(pNozzleEnd.connectorId).ToString()));
                            xel.Add(xelInternalLink);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Conduction lines contribute no function block variables, so both list overrides are left
        /// empty.
        /// </summary>
        protected override void AddFbVarsForInstanceList(XElement xel, LList<int> objectIDs, ref int nObjectIndex, LDictionary<string, string> dict = null)
        {
        }

        protected override void AddFbVarsForSourceList(XDocument xDoc, XElement xel, LList<int> objectIDs)
        {
        }

        // PowerFactory: This function splits T connected pipes, so that each segment can have its own record in the MTP.
        public void SplitLineTConnections(LList<AbstractVisualMTPConnectionLine> mtpLineObjects,
                                          int nDistance, LList<AbstractVisualMTPObject> mtpObjects,
                                          LDictionary<ushort, AbstractVisualMTPObject> mtpObjectsDict)
        {
            // Return if this line has no T-connections.
            if (extra_nozzles.Count == 0) return;



            // Cuts this line at every point where another conduction line's end meets one of its
            // conduction-type extra nozzles. The line is replaced in mtpObjects by one new segment
            // line per stretch between neighbouring points.
            int i = 0;
            int n = 0;
            bool bMatch;

            AbstractVisualMTPConnectionLine pLine;
            VisuNozzleDescr pExtraNozzle;

            // Collects the cut points: the end nozzles of other conduction lines that meet this
            // line's conduction-type extra nozzles.
            LList<VisuNozzleDescr> nozzle_list = new LList<VisuNozzleDescr>();

            for (i = 0; i < mtpLineObjects.Count; i++)
            {
                pLine = mtpLineObjects[i];
                // Only other horizontal or vertical conduction lines are candidates; this line
                // itself and measurement lines are excluded.
                bMatch = (pLine.ObjectId != ObjectId);
                if (bMatch) bMatch = (pLine.ObjectType == MTPObjectType.VS_ConductionLineH || pLine.ObjectType == MTPObjectType.VS_ConductionLineV);
                if (bMatch)
                {
                    for (n = 0; n < extra_nozzles.Count; n++)
                    {
                        pExtraNozzle = extra_nozzles[n];

                        // Measurement taps do not split the pipe.
                        if (pExtraNozzle.Type == VisuConnectionType.Measurement) continue;

                        // Start is tested first, so an extra nozzle linked with both ends of the
                        // same line contributes only that line's Start.
                        if (pExtraNozzle.IsLinkedWith(pLine.Start))
                        {
                            nozzle_list.Add(pLine.Start);
                        }
                        else if (pExtraNozzle.IsLinkedWith(pLine.End))
                        {
                            nozzle_list.Add(pLine.End);
                        }
                    }
                }
            }
            // With no joining line found, nothing is split and this line stays untouched in
            // mtpObjects.
            if (nozzle_list.Count == 0) return;

            // The line's own ends are added, so the sorted list runs from one end through every
            // cut point to the other.
            nozzle_list.Add(Start);
            nozzle_list.Add(End);
            nozzle_list.Sort(delegate(VisuNozzleDescr n1, VisuNozzleDescr n2)
            {
                // Sorts by X, then by Y when X is equal, which orders a horizontal line by X and a
                // vertical line (equal X) by Y. Example: ends at X=0 and X=300 with a joining
                // nozzle at X=150 give [0, 150, 300] and two segments.
                return n1.SurroundingRect.X != n2.SurroundingRect.X ? (n1.SurroundingRect.X).CompareTo(n2.SurroundingRect.X) : (n1.SurroundingRect.Y).CompareTo(n2.SurroundingRect.Y);
            });

            // Each neighbouring pair of points becomes one segment, so N points give N-1 segments.
            for (i = 0; i < (nozzle_list.Count - 1); i++)
            {
                VisuNozzleDescr nozzle1 = nozzle_list[i];
                VisuNozzleDescr nozzle2 = nozzle_list[i + 1];

                // The segment's box is the union of its two end nozzle rectangles. Its wider side
                // decides whether the segment is built as horizontal or vertical.
                Rectangle sr = Rectangle.Union(nozzle1.SurroundingRect, nozzle2.SurroundingRect);
                VisuNozzleDescr[] nozzles_conduction;
                VisuNozzleDescr[] nozzles_measurement;
                VisualMTPConductionLine pNewLine;

                if (sr.Width >= sr.Height)
                {
                    // Centre row of the box; e.g. Y=100, Height=21 gives new_y=110.
                    int new_y = sr.Y + sr.Height / 2;

                    // New 21x21 end nozzles sit flush with the left and right edges of the box,
                    // centred on new_y and spanning new_y-10 to new_y+10.
                    Rectangle nozzle1_rect = new Rectangle(sr.X, new_y - 10, 21, 21);
                    // Fresh connection point ids are generated for each new nozzle, so segments
                    // share no nozzle ids with the original line's ends.
                    int nozzle_id1 = UUIDManager.Instance.GenerateUniqueConnectionPointId();
                    VisuNozzleDescr nozzleDesc1 = new VisuNozzleDescr(nozzle1_rect, VisuConnectionType.Conduction, nozzle_id1);

                    Rectangle nozzle2_rect = new Rectangle(sr.X + sr.Width - 21, new_y - 10, 21, 21);
                    int nozzle_id2 = UUIDManager.Instance.GenerateUniqueConnectionPointId();
                    VisuNozzleDescr nozzleDesc2 = new VisuNozzleDescr(nozzle2_rect, VisuConnectionType.Conduction, nozzle_id2);

                    nozzles_conduction = new VisuNozzleDescr[] { nozzleDesc1, nozzleDesc2 };

                    nozzles_measurement = null;

                    // An 11-pixel strip along the whole segment, centred on new_y, used as the
                    // rectangle of both entries passed to the new segment as extra nozzles.
                    Rectangle measurement_rect = new Rectangle(sr.X, new_y - 5, sr.Width, 11);
                    
                    int measurement_nozzle_id1 = UUIDManager.Instance.GenerateUniqueConnectionPointId();
                    VisuNozzleDescr measurementNozzleDesc1 = new VisuNozzleDescr(
                                            measurement_rect, VisuConnectionType.Conduction, measurement_nozzle_id1);

                    int measurement_nozzle_id2 = UUIDManager.Instance.GenerateUniqueConnectionPointId();
                    VisuNozzleDescr measurementNozzleDesc2 = new VisuNozzleDescr(
                                            measurement_rect, VisuConnectionType.Measurement, measurement_nozzle_id2);

                    nozzles_measurement = new VisuNozzleDescr[] { measurementNozzleDesc1, measurementNozzleDesc2 };

                    pNewLine = null;

                    // The first segment keeps the original instance name and takes this line's
                    // place in mtpObjects; mtpLineObjects itself is not changed.
                    if (i == 0)
                    {
                        // Height 1 at the centre row. ObjectType, ObjectId and _lineDirection are
                        // carried over, and the constructor registers the new end nozzles in
                        // mtpObjectsDict.
                        pNewLine = new VisualMTPConductionLine(ObjectType, ObjectId, sr.X, new_y, sr.Width, 1, _stName, _stInstanceName, nozzles_conduction, nozzles_measurement, _lineDirection, mtpObjectsDict);

                        int nIdx = mtpObjects.IndexOf(this);
                        // If this line is not found in mtpObjects, the first segment is built but
                        // not inserted.
                        if (nIdx >= 0)
                        {
                            mtpObjects[nIdx] = pNewLine;
                        }
                    }
                    else
                    {
                        // Later segments take the loop index as a suffix, e.g. "P1_1" and "P1_2".
                        // They are appended to mtpObjects and all share this line's ObjectId.
                        pNewLine = new VisualMTPConductionLine(ObjectType, ObjectId, sr.X, new_y, sr.Width, 1, _stName, _stInstanceName + "_" + i.ToString(), nozzles_conduction, nozzles_measurement, _lineDirection, mtpObjectsDict);

                        mtpObjects.Add(pNewLine);
                    }
                }
                else
                {
                    // Mirrors the horizontal case: the box is taller than wide, so the segment
                    // runs along its centre column new_x.
                    int new_x = sr.X + sr.Width / 2;

                    // End nozzles sit flush with the top and bottom of the box, centred on new_x.
                    Rectangle nozzle1_rect = new Rectangle(new_x - 10, sr.Y, 21, 21);
                    int nozzle_id1 = UUIDManager.Instance.GenerateUniqueConnectionPointId();
                    VisuNozzleDescr nozzleDesc1 = new VisuNozzleDescr(nozzle1_rect, VisuConnectionType.Conduction, nozzle_id1);

                    Rectangle nozzle2_rect = new Rectangle(new_x - 10, sr.Y + sr.Height - 21, 21, 21);
                    int nozzle_id2 = UUIDManager.Instance.GenerateUniqueConnectionPointId();
                    VisuNozzleDescr nozzleDesc2 = new VisuNozzleDescr(nozzle2_rect, VisuConnectionType.Conduction, nozzle_id2);

                    nozzles_conduction = new VisuNozzleDescr[] { nozzleDesc1, nozzleDesc2 };

                    nozzles_measurement = null;
                    
                    // Vertical 11-pixel strip centred on new_x over the full height of the
                    // segment.
                    Rectangle measurement_rect = new Rectangle(new_x - 5, sr.Y, 11, sr.Height);
                    
                    int measurement_nozzle_id1 = UUIDManager.Instance.GenerateUniqueConnectionPointId();
                    VisuNozzleDescr measurementNozzleDesc1 = new VisuNozzleDescr(
                                            measurement_rect, VisuConnectionType.Conduction, measurement_nozzle_id1);

                    int measurement_nozzle_id2 = UUIDManager.Instance.GenerateUniqueConnectionPointId();
                    VisuNozzleDescr measurementNozzleDesc2 = new VisuNozzleDescr(
                                            measurement_rect, VisuConnectionType.Measurement, measurement_nozzle_id2);
                    
                    nozzles_measurement = new VisuNozzleDescr[] { measurementNozzleDesc1, measurementNozzleDesc2 };
                    
                    pNewLine = null;

                    if (i == 0)
                    {

                        // Width 1 at new_x; like the horizontal first segment, it takes this
                        // line's place in mtpObjects.
                        pNewLine = new VisualMTPConductionLine(ObjectType, ObjectId, new_x, sr.Y, 1, sr.Height, _stName, _stInstanceName, nozzles_conduction, nozzles_measurement, _lineDirection, mtpObjectsDict);

                        int nIdx = mtpObjects.IndexOf(this);
                        if (nIdx >= 0)
                        {
                            mtpObjects[nIdx] = pNewLine;
                        }
                    }
                    else
                    {

                        pNewLine = new VisualMTPConductionLine(ObjectType, ObjectId, new_x, sr.Y, 1, sr.Height, _stName, _stInstanceName + "_" + i.ToString(), nozzles_conduction, nozzles_measurement, _lineDirection, mtpObjectsDict);
                        mtpObjects.Add(pNewLine);
                    }
                }
            }
        }

        /// <summary>
        /// Extracts T-connection information, and add it to the list of connected lines
        /// to create the Internal Links in the MTP.
        /// </summary>
        public static void AddConnectedLine(LList<AbstractVisualMTPConnectionLine> mtpLineObjects, int nDistance)
        {
            // Groups of endpoint nozzles that are linked together, each entry pairing a line with
            // one of its end nozzles. A group with three or more members stands for a junction of
            // three or more lines.
            LList<LList<Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>>> t_connected_sets = new LList<LList<Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>>>();

            int i = 0;
            int j = 0;
            int t = 0;
            int n = 0;

            AbstractVisualMTPConnectionLine pLine1 = null;
            AbstractVisualMTPConnectionLine pLine2 = null;

            LList<Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>> pSet = null;
            Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr> pConn1 = null;
            Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr> pConn2 = null;

            // Reusable two-slot buffer for the current pair of linked endpoints; the two nulls
            // create slots 0 and 1 so they can be assigned by index.
            LList<Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>> connection_list = new LList<Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>>();
            connection_list.Add(null);
            connection_list.Add(null);

            bool bFound = false;

            // Extract the connected objects,
            for (i = 0; i < mtpLineObjects.Count - 1; i++)
            {
                pLine1 = mtpLineObjects[i];

                if (pLine1.ObjectType == MTPObjectType.VS_ConductionLineH || pLine1.ObjectType == MTPObjectType.VS_ConductionLineV)
                {
                    // Pairs are visited with j greater than i, so each pair of conduction lines is
                    // tested once.
                    for (j = i + 1; j < mtpLineObjects.Count; j++)
                    {
                        pLine2 = mtpLineObjects[j];

                        if (pLine2.ObjectType == MTPObjectType.VS_ConductionLineH || pLine2.ObjectType == MTPObjectType.VS_ConductionLineV)
                        {
                            // Only the first of the four end combinations that matches is recorded
                            // for a pair; pairs with no linked ends are skipped.
                            if (pLine1.Start.IsLinkedWith(pLine2.Start))
                            {
                                connection_list[0] = new Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>(pLine1, pLine1.Start);
                                connection_list[1] = new Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>(pLine2, pLine2.Start);
                            }
                            else if (pLine1.Start.IsLinkedWith(pLine2.End))
                            {
                                connection_list[0] = new Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>(pLine1, pLine1.Start);
                                connection_list[1] = new Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>(pLine2, pLine2.End);
                            }
                            else if (pLine1.End.IsLinkedWith(pLine2.Start))
                            {
                                connection_list[0] = new Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>(pLine1, pLine1.End);
                                connection_list[1] = new Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>(pLine2, pLine2.Start);
                            }
                            else if (pLine1.End.IsLinkedWith(pLine2.End))
                            {
                                connection_list[0] = new Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>(pLine1, pLine1.End);
                                connection_list[1] = new Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>(pLine2, pLine2.End);
                            }
                            else
                            {
                                continue;
                            }

                            bFound = false;

                            // If either endpoint of the pair already sits in a group (same line
                            // object and same nozzle object), the other one joins that group.
                            // Example: A.End-B.Start makes {A.End, B.Start}; A.End-C.Start then
                            // adds C.Start, and B.Start-C.Start finds both present.
                            for (t = 0; t < t_connected_sets.Count && !bFound; t++)
                            {
                                pSet = t_connected_sets[t];
                                for (n = 0; n < pSet.Count; n++)
                                {
                                    pConn1 = pSet[n];
                                    if (pConn1.Item1 == connection_list[0].Item1 && pConn1.Item2 == connection_list[0].Item2)
                                    {
                                        // Contains relies on Tuple equality, which compares both
                                        // items, so the same endpoint is not added twice.
                                        if (!pSet.Contains(connection_list[1]))
                                        {
                                            pSet.Add(connection_list[1]);
                                        }

                                        bFound = true;
                                        break;
                                    }
                                    else if (pConn1.Item1 == connection_list[1].Item1 && pConn1.Item2 == connection_list[1].Item2)
                                    {
                                        if (!pSet.Contains(connection_list[0]))
                                        {
                                            pSet.Add(connection_list[0]);
                                        }

                                        bFound = true;
                                        break;
                                    }
                                }
                            }

                            // Neither endpoint is in any group, so the pair starts a new one.
                            if (!bFound)
                            {
                                t_connected_sets.Add(new LList<Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>>(connection_list));
                            }
                        }
                    }
                }
            }

            VisualMTPConductionLine pCndLine1 = null;
            VisualMTPConductionLine pCndLine2 = null;
            for (i = 0; i < t_connected_sets.Count; i++)
            {
                pSet = t_connected_sets[i];
                // Groups of exactly two are plain end-to-end joins and get no link here; only
                // junctions of three or more do.
                if (pSet.Count >= 3)
                {
                    // Every unordered pair in a group gets one link, stored on the first line of
                    // the pair: 3 members give 3 links, 4 members give 6.
                    for (j = 0; j < pSet.Count - 1; j++)
                    {
                        pConn1 = pSet[j];
                        for (t = j + 1; t < pSet.Count; t++)
                        {
                            pConn2 = pSet[t];

                        
                            pCndLine1 = pConn1.Item1 as VisualMTPConductionLine;
                            pCndLine2 = pConn2.Item1 as VisualMTPConductionLine;
                        
                            // Both entries must be VisualMTPConductionLine instances; pairs
                            // involving other line types are skipped.
                            if (pCndLine1 != null && pCndLine2 != null)
                            {
                                // Records the first nozzle id, eSideA, the name "<line1>_<line2>"
                                // and the partner nozzle id; AddConnectionForInternalLinks later
                                // turns this into an InternalLink.
                                pCndLine1._connectedLineObjects.Add(
                                    new Tuple<int, MTPConnectionPlace, string, int>(pConn1.Item2.ObjectId, MTPConnectionPlace.eSideA, pCndLine1.InstanceName + "_" + pCndLine2.InstanceName, pConn2.Item2.ObjectId)
                                    );
                            }
                        }
                    }
                }
            }
            
            // Add internal links for measurement lines
            for (i = 0; i < mtpLineObjects.Count; i++)
            {
                // For each conduction line, every measurement-type extra nozzle linked to a
                // measurement line's start or end yields one link on that conduction line.
                pLine1 = mtpLineObjects[i];
                
                if (pLine1.ObjectType == MTPObjectType.VS_ConductionLineH || pLine1.ObjectType == MTPObjectType.VS_ConductionLineV)
                {
                    pCndLine1 = pLine1 as VisualMTPConductionLine;
                    if (pCndLine1 != null)
                    {
                        // Check all other objects
                        for (j = 0; j < mtpLineObjects.Count; j++)
                        {
                            pLine2 = mtpLineObjects[j];

                            // Check if the line is a measurement
                            if (pLine2.ObjectType == MTPObjectType.VS_MeasurementLineH || pLine2.ObjectType == MTPObjectType.VS_MeasurementLineV)
                            {
                                // Check this conduction lines extra nozzles
                                if (pCndLine1.extra_nozzles.Count > 0)
                                {
                                    foreach (VisuNozzleDescr extra_nozzle in pCndLine1.extra_nozzles)
                                    {
                                        if (extra_nozzle.Type != VisuConnectionType.Measurement)
                                        {
                                            continue;
                                        }
                                        
                                        // A link to the measurement line's Start is recorded as
                                        // eSideA and a link to its End as eSideB; Start is tested
                                        // first.
                                        if (extra_nozzle.IsLinkedWith(pLine2.Start))
                                        {
                                            pCndLine1._connectedLineObjects.Add
                                            (
                                                new Tuple<int, MTPConnectionPlace, string, int>
                                                (
                                                    extra_nozzle.ObjectId,
                                                    MTPConnectionPlace.eSideA,
                                                    pCndLine1.InstanceName + "_" + pLine2.InstanceName,
                                                    pLine2.Start.ObjectId
                                                )
                                            );
                                        }
                                        else if (extra_nozzle.IsLinkedWith(pLine2.End))
                                        {
                                            pCndLine1._connectedLineObjects.Add
                                            (
                                                new Tuple<int, MTPConnectionPlace, string, int>
                                                (
                                                    extra_nozzle.ObjectId,
                                                    MTPConnectionPlace.eSideB,
                                                    pCndLine1.InstanceName + "_" + pLine2.InstanceName,
                                                    pLine2.End.ObjectId
                                                )
                                            );
                                        }
                                    }
                                }
                            }
                            
                        }
                    }
                }
            }

            // Remove all non-measurement extra nozzles.
            for (i = 0; i < mtpLineObjects.Count; i++)
            {
                // Runs after both link passes above, so they still read the complete extra nozzle
                // lists. Once the conduction-type entries are removed here, SplitLineTConnections
                // on the same line finds no cut points and returns unchanged.
                pLine1 = mtpLineObjects[i];

                if (pLine1.ObjectType == MTPObjectType.VS_ConductionLineH || pLine1.ObjectType == MTPObjectType.VS_ConductionLineV)
                {
                    pCndLine1 = pLine1 as VisualMTPConductionLine;
                    if (pCndLine1 == null) continue;

                    if (pCndLine1.extra_nozzles.Count == 0) continue;

                    VisuNozzleDescr extra_nozzle = null;

                    for (j = 0; j < pCndLine1.extra_nozzles.Count; j++)
                    {
                        extra_nozzle = pCndLine1.extra_nozzles[j];

                        // Remove the nozzle if it is not a measurement connection, or it is not linked, since those are For
                        // the operator panel of the PneumaticModuleV2 and not meaningful for powerfactory.
                        if (extra_nozzle.IsLinked == false || extra_nozzle.Type == VisuConnectionType.Conduction)
                        {
                            // Stepping j back after RemoveAt keeps the index on the element that
                            // moved into slot j; e.g. removing index 1 of [a, b, c] leaves c at
                            // index 1, which is checked next.
                            pCndLine1.extra_nozzles.RemoveAt(j);
                            j--;
                        }
                    }

                }
            }
        }
    }
}
