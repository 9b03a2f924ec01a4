/*
 * Models a logical (function) line of the visualization for MTP export. The constructor turns the
 * line's first two connection nozzles into start and end ports and registers them in the shared
 * object dictionary. AddConnectedLine then links lines whose end points meet, and the HMI and
 * InternalLink writers emit the line and those links as XML. AddConnectedLine must run before
 * AddConnectionForInternalLinks, because it fills _connectedLineObjects, the only source of the
 * links that method writes. The non-legacy link output also relies on the ports the constructor
 * stored in the dictionary.
 */
using _3S.CoDeSys.Utilities;
using System;
using System.Xml.Linq;
using BravoVex.Helper;
using BravoVex.MTPManager;
using BravoVex.Properties;
using Newtonsoft.Json.Linq;

namespace BravoVex.MTP_Export
{
    /// <summary>
    /// Logical line in the visualization
    /// </summary>
    internal class VisualMTPLogicalLine : AbstractVisualMTPConnectionLine
    {
        /// <summary>
        /// It is possible to interconnect several logical lines.This can be used to
        /// skip certain (not necessary) points of the line.This variable contains the connectable target line points.
        /// </summary>
        public LList<Tuple<int, MTPConnectionPlace, string, int>> _connectedLineObjects;

        /// <summary>
        /// Reads _connectionNozzles[0] as the start and _connectionNozzles[1] as the end port, so
        /// the line needs at least two nozzles or an index exception is thrown.
        /// </summary>
        public VisualMTPLogicalLine(MTPObjectType mtpObjectType, int nObjectId, int x, int y, int width, int height, 
          string stName, string stInstanceName, VisuNozzleDescr[] connectionNozzles, VisuLineDirection lineDirection,
          LDictionary<ushort, AbstractVisualMTPObject> mtpObjectsDict)
                 : base(mtpObjectType, nObjectId, x, y, width, height, stName, stInstanceName, VisuConnectionType.Logical, connectionNozzles, lineDirection)
        {
            // Each entry stands for one link to another line. Item1 is the object ID of this
            // line's nozzle, Item2 the connection place, Item3 the link name and Item4 the partner
            // line's nozzle ID. AddConnectedLine fills the list and AddConnectionForInternalLinks
            // reads it.
            _connectedLineObjects = new LList<Tuple<int, MTPConnectionPlace, string, int>>();
            _stRefBaseSystemUnitPathObjectSpecific = "Connection/FunctionLine";

            int nStartXRelative, nStartYRelative, nStartWidth, nStartHeight;
            // Nozzle coordinates are stored relative to the line's rectangle; for example, a
            // nozzle at X=120 on a line at X=100 gets X=20. AddObjectDataForHMIList calls
            // MakeNozzlePositionsAbsolute before the ports are written.
            nStartXRelative = _connectionNozzles[0].SurroundingRect.X - SurroundingRect.X;
            nStartYRelative = _connectionNozzles[0].SurroundingRect.Y - SurroundingRect.Y;
            nStartWidth = _connectionNozzles[0].SurroundingRect.Width;
            nStartHeight = _connectionNozzles[0].SurroundingRect.Height;
            _pStart = new VisualMTPNozzle(MTPObjectType.VS_LogicalNozzle, _connectionNozzles[0].ObjectId, nStartXRelative, nStartYRelative,
                nStartWidth, nStartHeight, "LogicalPort", "Start");
            // The new port replaces whatever was stored under the nozzle's ID, so later lookups by
            // that ID, as in AddConnectionForInternalLinks, find this VisualMTPNozzle and its
            // connectorId.
            mtpObjectsDict[(ushort)(_connectionNozzles[0].ObjectId)] = _pStart;

            int nEndXRelative, nEndYRelative, nEndWidth, nEndHeight;
            nEndXRelative = _connectionNozzles[1].SurroundingRect.X - SurroundingRect.X;
            nEndYRelative = _connectionNozzles[1].SurroundingRect.Y - SurroundingRect.Y;
            nEndWidth = _connectionNozzles[1].SurroundingRect.Width;
            nEndHeight = _connectionNozzles[1].SurroundingRect.Height;
            _pEnd = new VisualMTPNozzle(MTPObjectType.VS_LogicalNozzle, _connectionNozzles[1].ObjectId, nEndXRelative, nEndYRelative,
                nEndWidth, nEndHeight, "LogicalPort", "End");
            mtpObjectsDict[(ushort)(_connectionNozzles[1].ObjectId)] = _pEnd;
        }

        /// <summary>
        /// Searches all line objects that can be connected.If any connection is found, the _connectedLineObjects 
        /// collection is extended.
        /// </summary>
        /// <param name="mtpLineObjects"></param>
        /// <param name="nDistance"></param>
        public static void AddConnectedLine(LList<AbstractVisualMTPConnectionLine> mtpLineObjects, int nDistance)
        {
            // Each group collects (line, end point) pairs that are linked with one another, i.e.
            // line ends that meet at one junction.
            LList<LList<Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>>> searchConnectedLines = new LList<LList<Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>>>();

            int nIndex = 0;
            int nIndex2 = 0;

            int p = 0;
            int s = 0;
            int v = 0;

            AbstractVisualMTPConnectionLine x = null;
            AbstractVisualMTPConnectionLine y = null;

            LList<Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>> currentSearchGroup = null;
            Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr> currentGroupItem = null;
            Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr> currentGroupItem2 = null;
            LList<Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>> combination = new LList<Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>>();
            // Two slots are pre-filled so that combination[0] and combination[1] can be assigned
            // by index for each pair of lines.
            combination.Add(null);
            combination.Add(null);

            bool bFound = false;

            // Check for connection possibilities
            for (nIndex = 0; nIndex < mtpLineObjects.Count - 1; nIndex++)
            {
                // The two loops visit every unordered pair of lines exactly once, and only
                // VS_LogicalLineH and VS_LogicalLineV lines take part.
                x = mtpLineObjects[nIndex];
                if (x.ObjectType == MTPObjectType.VS_LogicalLineH || x.ObjectType == MTPObjectType.VS_LogicalLineV)
                {
                    for (p = nIndex + 1; p < mtpLineObjects.Count; p++)
                    {
                        y = mtpLineObjects[p];
                        if (y.ObjectType == MTPObjectType.VS_LogicalLineH || y.ObjectType == MTPObjectType.VS_LogicalLineV)
                        {
                            // For a pair of lines, only the first linked end-point pair in the
                            // order Start-Start, Start-End, End-Start, End-End is recorded. Pairs
                            // with no linked end points are skipped by the continue below.
                            if (x.Start.IsLinkedWith(y.Start))
                            {
                                combination[0] = new Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>(x, x.Start);
                                combination[1] = new Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>(y, y.Start);
                            }
                            else if (x.Start.IsLinkedWith(y.End))
                            {
                                combination[0] = new Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>(x, x.Start);
                                combination[1] = new Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>(y, y.End);
                            }
                            else if (x.End.IsLinkedWith(y.Start))
                            {
                                combination[0] = new Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>(x, x.End);
                                combination[1] = new Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>(y, y.Start);
                            }
                            else if (x.End.IsLinkedWith(y.End))
                            {
                                combination[0] = new Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>(x, x.End);
                                combination[1] = new Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>(y, y.End);
                            }
                            else
                            {
                                continue;
                            }

                            // The first group that already holds either end point receives the
                            // other one, unless it is there already, and the search stops at that
                            // group.
                            bFound = false;
                            // is there a group item included?
                            for (s = 0; s < searchConnectedLines.Count && !bFound; s++)
                            {
                                currentSearchGroup = searchConnectedLines[s];
                                for (v = 0; v < currentSearchGroup.Count; v++)
                                {
                                    currentGroupItem = currentSearchGroup[v];
                                    if (currentGroupItem.Item1 == combination[0].Item1 && currentGroupItem.Item2 == combination[0].Item2)
                                    {
                                        if (!currentSearchGroup.Contains(combination[1]))
                                        {
                                            currentSearchGroup.Add(combination[1]);
                                        }
                                        bFound = true;
                                        break;
                                    }
                                    else if (currentGroupItem.Item1 == combination[1].Item1 && currentGroupItem.Item2 == combination[1].Item2)
                                    {
                                        if (!currentSearchGroup.Contains(combination[0]))
                                        {
                                            currentSearchGroup.Add(combination[0]);
                                        }
                                        bFound = true;
                                        break;
                                    }
                                }
                            }

                            // add a new group
                            if (!bFound)
                            {
                                // No group holds either end point, so the two start a new group.
                                searchConnectedLines.Add(new LList<Tuple<AbstractVisualMTPConnectionLine, VisuNozzleDescr>>(combination));
                            }
                        }
                    }
                }
            }

            // extend _connectedLineObjects collection
            VisualMTPLogicalLine lineObj1 = null;
            VisualMTPLogicalLine lineObj2 = null;
            for (s = 0; s < searchConnectedLines.Count; s++)
            {
                currentSearchGroup = searchConnectedLines[s];
                // Groups of two are skipped, so a junction only yields links when three or more
                // line ends meet there. For a group with lines A, B and C, A receives A-B and A-C
                // and B receives B-C: three links, each stored on the earlier line of the pair.
                if (currentSearchGroup.Count >= 3)
                {
                    for (nIndex = 0; nIndex < currentSearchGroup.Count - 1; nIndex++)
                    {
                        currentGroupItem = currentSearchGroup[nIndex];
                        for (nIndex2 = nIndex + 1; nIndex2 < currentSearchGroup.Count; nIndex2++)
                        {
                            currentGroupItem2 = currentSearchGroup[nIndex2];

                            // Pairs in which either line is not a VisualMTPLogicalLine produce no
                            // link.
                            lineObj1 = currentGroupItem.Item1 as VisualMTPLogicalLine;
                            lineObj2 = currentGroupItem2.Item1 as VisualMTPLogicalLine;

                            if (lineObj1 != null && lineObj2 != null)
                            {
                                // The link is named after both instance names joined by an
                                // underscore, and it refers to the two nozzles by object ID.
                                lineObj1._connectedLineObjects.Add(
                                  new Tuple<int, MTPConnectionPlace, string, int>(currentGroupItem.Item2.ObjectId, MTPConnectionPlace.Port,
                                  lineObj1.InstanceName + "_" + lineObj2.InstanceName, currentGroupItem2.Item2.ObjectId));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Overrides the implementation of the VisualObject class.
        /// Write the needed XElements for the HMIList.aml file.
        /// </summary>
        /// <param name="xel">The xml element in which the object information should be added. This XElement must not be null. 
        /// The correct namespace must be specified.</param>
        /// <param name="mtpObjectsDict">Dictionary that contains all MTPConnectionLines and MTPNozzles of the document</param>
        protected override void AddObjectDataForHMIList(XElement xel, LDictionary<ushort, AbstractVisualMTPObject> mtpObjectsDict)
        {
            // Horizontal and vertical lines are first collapsed onto their centre line and then
            // fall through to the polyline handling. This changes _surroundingRect itself before
            // GetEdgePath and MakeNozzlePositionsAbsolute run.
            switch (_lineDirection)
            {
                case VisuLineDirection.Horizontal:
                    // For example, Y=10 and Height=6 give Y=13 and Height=0.
                    _surroundingRect.Y += _surroundingRect.Height / 2; // use the middle point as border
                    _surroundingRect.Height = 0;
                    goto case VisuLineDirection.Polyline;
                case VisuLineDirection.Vertical:
                    // For example, X=40 and Width=5 give X=42 and Width=0, because the integer
                    // division truncates.
                    _surroundingRect.X += _surroundingRect.Width / 2; // use the middle point as border
                    _surroundingRect.Width = 0;
                    goto case VisuLineDirection.Polyline;
                case VisuLineDirection.Polyline:
                    string stEdgePath = GetEdgePath();
                    AmlHelper.AddStringElement(xel, "Edgepath", Resources.AMLDescrEdgePath, string.Empty, stEdgePath);

                    // The ports were built with positions relative to the line, and this call
                    // comes before they write their own HMI data.
                    MakeNozzlePositionsAbsolute();

                    _pStart.AddHMI(xel, mtpObjectsDict);
                    _pEnd.AddHMI(xel, mtpObjectsDict);
                    break;
                default:
                    // Any other direction throws, since throw null raises a
                    // NullReferenceException.
                    throw null;
            }
        }

        protected override void AddConnectionForInternalLinks(XElement xel, LDictionary<ushort, AbstractVisualMTPObject> mtpObjectsDict)
        {
            // The check comes first, so a null element fails even when there are no links to
            // write.
            if (xel == null)
            {
                throw new ArgumentNullException("xel");
            }

            // One InternalLink is written per entry collected by AddConnectedLine; with no entries
            // nothing is added.
            if (_connectedLineObjects != null)
            {
                foreach (var item in _connectedLineObjects)
                {
                    // In legacy format, the partner references are the GUIDs mapped to the nozzle
                    // object IDs, with a ":Connector" suffix.
                    if (MTPGlobals.UseLegacyMTPFormat)
                    {
                        XElement xEl1 = new XElement(MTPGlobals.MTPNamespace + "InternalLink",
                          new XAttribute("Name", item.Item3),
                          new XAttribute("RefPartnerSideA", UUIDManager.Instance.GetGuidByConnectionPointIndex(item.Item1).ToString() + ":Connector"),
                          new XAttribute("RefPartnerSideB", UUIDManager.Instance.GetGuidByConnectionPointIndex(item.Item4).ToString() + ":Connector")
                          );
                        xel.Add(xEl1);
                    }
                    else
                    {
                        // Otherwise the nozzles are looked up in mtpObjectsDict, where the
                        // constructor registered them, and their connectorId GUIDs are used
                        // instead. A link is written only if both IDs resolve to VisualMTPNozzle
                        // objects.
                        var nozzle1 = mtpObjectsDict[(ushort)item.Item1] as VisualMTPNozzle;
                        var nozzle2 = mtpObjectsDict[(ushort)item.Item4] as VisualMTPNozzle;

                        if (nozzle1 != null && nozzle2 != null)
                        {
                            XElement xEl1 = new XElement(MTPGlobals.MTPNamespace + "InternalLink",
                              new XAttribute("Name", item.Item3),
                              new XAttribute("RefPartnerSideA", UUIDManager.Instance.GetGuidByConnectionPointIndex(nozzle1.connectorId).ToString()),
                              new XAttribute("RefPartnerSideB", UUIDManager.Instance.GetGuidByConnectionPointIndex(nozzle2.connectorId).ToString())
                              );
                            xel.Add(xEl1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Logical lines contribute no function block variables to the instance list or the source
        /// list.
        /// </summary>
        protected override void AddFbVarsForInstanceList(XElement xel, LList<int> objectIDs, ref int nObjectIndex, LDictionary<string, string> dict = null)
        {
            // Do nothing
        }

        protected override void AddFbVarsForSourceList(XDocument xDoc, XElement xel, LList<int> objectIDs)
        {
            // Do nothing
        }
    }
}
