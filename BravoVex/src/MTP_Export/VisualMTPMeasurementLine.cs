/*
 * Models a measurement line for MTP export: it builds a start and an end measurement nozzle, finds
 * junctions where several measurement lines meet, and writes the line's HMI geometry and
 * InternalLink XML elements. The constructor creates both nozzles and registers them in the shared
 * mtpObjectsDict, which later lookups read back. The static AddConnectedLine runs over all lines
 * at once and fills each line's _connectedLineObjects with partner entries.
 * AddConnectionForInternalLinks turns those entries into InternalLink elements, so it yields
 * nothing for a line unless AddConnectedLine ran first. Measurement lines add no function block
 * variables to the instance or source lists.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using _3S.CoDeSys.Utilities;

using BravoVex.Helper;
using BravoVex.MTPManager;
using BravoVex.Properties;

namespace BravoVex.MTP_Export
{
    internal class VisualMTPMeasurementLine : AbstractVisualMTPConnectionLine
    {
        #region Public Member

        /// <summary>
        /// Filled by AddConnectedLine with one entry per partner line: this line's nozzle ObjectId,
        /// place B, the link name, and the partner's nozzle ObjectId.
        /// </summary>
        public LList<Tuple<Int32, MTPConnectionPlace, String, Int32>> _connectedLineObjects;

        #endregion Public Member

        #region Constructor

        /// <summary>
        /// Reads the first two entries of _connectionNozzles as start and end, so fewer than two
        /// nozzles throws an index exception. Each nozzle gets coordinates relative to this line's
        /// rectangle and replaces any dictionary entry under its ObjectId, so later id lookups find
        /// these nozzle objects.
        /// </summary>
        public VisualMTPMeasurementLine(MTPObjectType mtpObjectType, Int32 nObjectId, Int32 x, Int32 y, Int32 width, Int32 height, String stName, String stInstanceName, VisuNozzleDescr[] connectionNozzles, VisuLineDirection lineDirection, LDictionary<UInt16, AbstractVisualMTPObject> mtpObjectsDict)
            : base(mtpObjectType, nObjectId, x, y, width, height, stName, stInstanceName, VisuConnectionType.Measurement, connectionNozzles, lineDirection)
        {
            _connectedLineObjects = new LList<Tuple<int, MTPConnectionPlace, string, int>>();

            this._stRefBaseSystemUnitPathObjectSpecific = "Connection/MeasurementLine";

            Int32 nWidth = _connectionNozzles[0].SurroundingRect.Width;
            Int32 nHeight = _connectionNozzles[0].SurroundingRect.Height;
            // Offset from the line's corner; a nozzle at X=120 on a line at X=100 gets nX=20.
            Int32 nX = _connectionNozzles[0].SurroundingRect.X - SurroundingRect.X;
            Int32 nY = _connectionNozzles[0].SurroundingRect.Y - SurroundingRect.Y;
            _pStart = new VisualMTPNozzle(MTPObjectType.VS_MeasurementNozzle, _connectionNozzles[0].ObjectId, nX, nY, nWidth, nHeight, "MeasurementPoint", "Start");
            mtpObjectsDict[(UInt16)_connectionNozzles[0].ObjectId] = _pStart;

            nWidth = _connectionNozzles[1].SurroundingRect.Width;
            nHeight = _connectionNozzles[1].SurroundingRect.Height;
            nX = _connectionNozzles[1].SurroundingRect.X - SurroundingRect.X;
            nY = _connectionNozzles[1].SurroundingRect.Y - SurroundingRect.Y;
            _pEnd = new VisualMTPNozzle(MTPObjectType.VS_MeasurementNozzle, _connectionNozzles[1].ObjectId, nX, nY, nWidth, nHeight, "MeasurementPoint", "End");
            mtpObjectsDict[(UInt16)_connectionNozzles[1].ObjectId] = _pEnd;
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Works in two phases: first it collects groups of nozzle endpoints that are linked to
        /// each other, then it adds partner entries for every group where at least three line ends
        /// meet.
        /// </summary>
        public static void AddConnectedLine(LList<AbstractVisualMTPConnectionLine> mtpLineObjects, Int32 nDistance)
        {
            LList<LList<Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>>> connectedLinesList = new LList<LList<Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>>>();

            Int32 nIndexA = 0;
            Int32 nIndexB = 0;
            Int32 nIndexCL = 0;
            Int32 nIndexLinkA = 0;
            AbstractVisualMTPConnectionLine lineA = null;
            AbstractVisualMTPConnectionLine lineB = null;
            LList<Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>> connectedLines = null;
            Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr> linkA = null;
            Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr> linkB = null;

            // Two reusable slots for the endpoints of the current matching pair; they are
            // pre-filled with null so that indexes 0 and 1 can be assigned.
            LList<Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>> pairOfConnectedLines = new LList<Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>>();
            pairOfConnectedLines.Add(null);
            pairOfConnectedLines.Add(null);

            Boolean bIsConnectionPresent = false;

            // The inner loop starts after nIndexA, so each unordered pair of lines is checked
            // once; with zero or one line nothing runs.
            for (nIndexA = 0; nIndexA < mtpLineObjects.Count - 1; nIndexA++)
            {
                lineA = mtpLineObjects[nIndexA];

                // Only horizontal and vertical measurement line types take part; every other line
                // type is skipped.
                if (lineA.ObjectType == MTPObjectType.VS_MeasurementLineH || lineA.ObjectType == MTPObjectType.VS_MeasurementLineV)
                {
                    for (nIndexB = nIndexA + 1; nIndexB < mtpLineObjects.Count; nIndexB++)
                    {
                        lineB = mtpLineObjects[nIndexB];

                        if (lineB.ObjectType == MTPObjectType.VS_MeasurementLineH || lineB.ObjectType == MTPObjectType.VS_MeasurementLineV)
                        {
                            // The four checks run in a fixed order and only the first match is
                            // recorded, so if Start-Start and End-End are both linked, only the
                            // Start-Start junction is grouped.
                            if (lineA.Start.IsLinkedWith(lineB.Start))
                            {
                                pairOfConnectedLines[0] = new Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>(lineA, lineA.Start);
                                pairOfConnectedLines[1] = new Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>(lineB, lineB.Start);
                            }
                            else if (lineA.Start.IsLinkedWith(lineB.End))
                            {
                                pairOfConnectedLines[0] = new Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>(lineA, lineA.Start);
                                pairOfConnectedLines[1] = new Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>(lineB, lineB.End);
                            }
                            else if (lineA.End.IsLinkedWith(lineB.Start))
                            {
                                pairOfConnectedLines[0] = new Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>(lineA, lineA.End);
                                pairOfConnectedLines[1] = new Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>(lineB, lineB.Start);
                            }
                            else if (lineA.End.IsLinkedWith(lineB.End))
                            {
                                pairOfConnectedLines[0] = new Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>(lineA, lineA.End);
                                pairOfConnectedLines[1] = new Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>(lineB, lineB.End);
                            }
                            else
                            {
                                continue;
                            }

                            // Looks for an existing group that holds either endpoint (same line
                            // and same nozzle) and adds the other endpoint to it, so ends meeting
                            // at one junction collect together; the search stops at the first
                            // group found.
                            bIsConnectionPresent = false;
                            for (nIndexCL = 0; nIndexCL < connectedLinesList.Count && bIsConnectionPresent == false; nIndexCL++)
                            {
                                connectedLines = connectedLinesList[nIndexCL];
                                for (nIndexLinkA = 0; nIndexLinkA < connectedLines.Count; nIndexLinkA++)
                                {
                                    linkA = connectedLines[nIndexLinkA];
                                    if (linkA.Item1 == pairOfConnectedLines[0].Item1 && linkA.Item2 == pairOfConnectedLines[0].Item2)
                                    {
                                        // Contains compares the tuples by their items, so the same
                                        // line end is not added to a group twice.
                                        if (connectedLines.Contains(pairOfConnectedLines[1]) == false)
                                        {
                                            connectedLines.Add(pairOfConnectedLines[1]);
                                        }
                                        bIsConnectionPresent = true;
                                        break;
                                    }
                                    else if (linkA.Item1 == pairOfConnectedLines[1].Item1 && linkA.Item2 == pairOfConnectedLines[1].Item2)
                                    {
                                        if (connectedLines.Contains(pairOfConnectedLines[0]) == false)
                                        {
                                            connectedLines.Add(pairOfConnectedLines[0]);
                                        }
                                        bIsConnectionPresent = true;
                                        break;
                                    }
                                }
                            }

                            // Neither endpoint belongs to any group yet, so the pair starts a new
                            // group.
                            if (!bIsConnectionPresent)
                            {
                                connectedLinesList.Add(new LList<Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>>(pairOfConnectedLines));
                            }
                        }
                    }
                }
            }

            VisualMTPMeasurementLine lineMeasureA = null;
            VisualMTPMeasurementLine lineMeasureB = null;

            for (nIndexCL = 0; nIndexCL < connectedLinesList.Count; nIndexCL++)
            {
                connectedLines = connectedLinesList[nIndexCL];

                // A group of two is a plain join of two lines and produces no entries; only
                // junctions of three or more ends do.
                if (connectedLines.Count >= 3)
                {
                    // Each unordered pair is taken once and stored on the earlier line only; a
                    // group E0, E1, E2 gives pairs (E0,E1), (E0,E2), (E1,E2), that is two entries
                    // on E0's line and one on E1's.
                    for (nIndexA = 0; nIndexA < connectedLines.Count - 1; nIndexA++)
                    {
                        linkA = connectedLines[nIndexA];

                        for (nIndexB = nIndexA + 1; nIndexB < connectedLines.Count; nIndexB++)
                        {
                            linkB = connectedLines[nIndexB];

                            lineMeasureA = linkA.Item1 as VisualMTPMeasurementLine;
                            lineMeasureB = linkB.Item1 as VisualMTPMeasurementLine;

                            // Lines were picked by ObjectType, not by class, so a line that is not
                            // a VisualMTPMeasurementLine yields null and its pair is skipped.
                            if (lineMeasureA != null && lineMeasureB != null)
                            {
                                // The name joins both instance names, e.g. "M1" and "M2" give
                                // "M1_M2".
                                lineMeasureA._connectedLineObjects.Add(new Tuple<int, MTPConnectionPlace, string, Int32>(
                                    linkA.Item2.ObjectId, MTPConnectionPlace.B, lineMeasureA.InstanceName + "_" + lineMeasureB.InstanceName, linkB.Item2.ObjectId));
                            }
                        }
                    }
                }
            }
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Only horizontal, vertical and polyline directions write anything; any other direction
        /// leaves xel unchanged.
        /// </summary>
        protected override void AddObjectDataForHMIList(XElement xel, LDictionary<UInt16, AbstractVisualMTPObject> mtpObjectsDict)
        {
            if (xel == null)
            {
                throw new ArgumentNullException("xel");
            }
            switch (_lineDirection)
            {
                case VisuLineDirection.Horizontal:
                    // Collapses the box to a zero-height line through its middle: Y=10 and
                    // Height=6 become Y=13 and Height=0.
                    _surroundingRect.Y = _surroundingRect.Y + _surroundingRect.Height / 2;
                    _surroundingRect.Height = 0;
                    // Falls through to the polyline case so that straight lines write the same
                    // edge path and nozzle data.
                    goto case VisuLineDirection.Polyline;

                case VisuLineDirection.Vertical:
                    // Same collapse across the width: X=40 and Width=8 become X=44 and Width=0.
                    _surroundingRect.X = _surroundingRect.X + _surroundingRect.Width / 2;
                    _surroundingRect.Width = 0;
                    goto case VisuLineDirection.Polyline;

                case VisuLineDirection.Polyline:
                    // The edge path is taken after the collapse above, so straight lines get a
                    // path along their centre line.
                    String stEdgePath = GetEdgePath();
                    AmlHelper.AddStringElement(xel, "Edgepath", Resources.AMLDescrEdgePath, String.Empty, stEdgePath, null);

                    // The constructor stored nozzle positions relative to this line's rectangle;
                    // this call comes before the nozzles write their own HMI entries.
                    MakeNozzlePositionsAbsolute();
                    _pStart.AddHMI(xel, mtpObjectsDict);
                    _pEnd.AddHMI(xel, mtpObjectsDict);

                    break;
            }
        }
        /// <summary>
        /// Writes one InternalLink per entry that AddConnectedLine put into _connectedLineObjects;
        /// the MTPConnectionPlace item is not used here.
        /// </summary>
        protected override void AddConnectionForInternalLinks(XElement xel, LDictionary<ushort, AbstractVisualMTPObject> mtpObjectsDict)
        {
            if (xel == null)
            {
                throw new ArgumentNullException("xel");
            }

            if (_connectedLineObjects != null)
            {
                foreach (Tuple<Int32, MTPConnectionPlace, String, Int32> connectionPoints in _connectedLineObjects)
                {
                    // The legacy format uses the nozzle ObjectIds directly as connection point
                    // indexes and appends ":Connector" to each GUID.
                    if (MTPGlobals.UseLegacyMTPFormat)
                    {
                        XElement xelInternalLink = new XElement(MTPGlobals.MTPNamespace + "InternalLink",
                                                    new XAttribute("Name", connectionPoints.Item3),
                                                    new XAttribute("RefPartnerSideA", UUIDManager.Instance.GetGuidByConnectionPointIndex(connectionPoints.Item1).ToString() + ":Connector"),
                                                    new XAttribute("RefPartnerSideB", UUIDManager.Instance.GetGuidByConnectionPointIndex(connectionPoints.Item4).ToString() + ":Connector")
                                                   );
                        xel.Add(xelInternalLink);
                    }
                    else
                    {
                        // The current format reads back the nozzle objects the constructor
                        // registered under these ids and uses their connectorId for the GUIDs
                        // instead.
                        VisualMTPNozzle sideA = mtpObjectsDict[(UInt16)connectionPoints.Item1] as VisualMTPNozzle;
                        VisualMTPNozzle sideB = mtpObjectsDict[(UInt16)connectionPoints.Item4] as VisualMTPNozzle;

                        // Entries whose ids do not map to a VisualMTPNozzle produce no link.
                        if (sideA != null && sideB != null)
                        {
                            XElement xelInternalLink = new XElement(MTPGlobals.MTPNamespace + "InternalLink",
                                                        new XAttribute("Name", connectionPoints.Item3),
                                                        new XAttribute("RefPartnerSideA", UUIDManager.Instance.GetGuidByConnectionPointIndex(sideA.connectorId).ToString()),
                                                        new XAttribute("RefPartnerSideB", UUIDManager.Instance.GetGuidByConnectionPointIndex(sideB.connectorId).ToString())
                                                       );
                            xel.Add(xelInternalLink);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Left empty, so measurement lines add no variables to the instance list.
        /// </summary>
        protected override void AddFbVarsForInstanceList(XElement xel, LList<int> objectIDs, ref int nObjectIndex, LDictionary<string, string> dict = null)
        {
        }
        /// <summary>
        /// Left empty, so measurement lines add nothing to the source list either.
        /// </summary>
        protected override void AddFbVarsForSourceList(XDocument xDoc, XElement xel, LList<int> objectIDs)
        {
        }
        #endregion Protected Methods
    }
}
