/*
 * Models a line drawn between two nozzles for MTP visual export, and merges and splits such lines
 * into polylines. Each line holds an ordered array of nozzle descriptors, whose first and last
 * entries are its ends, plus two nozzle objects placed relative to the line's bounding rectangle.
 * ConnectTo merges a neighbouring line that touches exactly one of this line's ends through
 * MakeConnectionTo. That method splices the two nozzle arrays, bends the joint, drops repeated
 * points and recomputes the bounding rectangle, and the absorbed line is then skipped as a
 * sub-line. SplitLineTConnections cuts a conduction line where other conduction lines meet it in a
 * T and replaces it in the shared list with one line per segment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using System.IO;
using _3S.CoDeSys;
using _3S.CoDeSys.DeviceObject;
using _3S.CoDeSys.Core.Commands;
using _3S.CoDeSys.LogicObject;
using _3S.CoDeSys.Utilities;
using System.Drawing;
using BravoVex.Helper;
using BravoVex.Properties;
using BravoVex.MTPManager;

namespace BravoVex.MTP_Export
{
    abstract class AbstractVisualMTPConnectionLine : AbstractVisualMTPObject
    {
        /// <summary>
        /// Line that absorbed this one in MakeConnectionTo; once it is set, IsSubLine is true and
        /// both ConnectTo and IsLinkedTo ignore this line.
        /// </summary>
        private AbstractVisualMTPConnectionLine root;
        /// <summary>
        /// Object ids of this line and of every line merged into it, starting with its own id;
        /// IsLinkedTo checks it so that the same line is never merged twice.
        /// </summary>
        private LList<ushort> ids;
        /// <summary>
        /// Nozzle objects for the two outer ends; their rectangles are kept relative to this line's
        /// rectangle, which is why CorrectOffset and GetNozzleStart/GetNozzleEnd work with offsets
        /// from SurroundingRect.
        /// </summary>
        public VisualMTPNozzle _pStart;
        public VisualMTPNozzle _pEnd;

        protected VisuConnectionType _connectionPointType;
        /// <summary>
        /// Ordered points of the line: index 0 is Start and the last index is End. The constructor
        /// requires exactly two points, but merging can make the array longer.
        /// </summary>
        public VisuNozzleDescr[] _connectionNozzles;
        protected VisuLineDirection _lineDirection;

        public AbstractVisualMTPConnectionLine(MTPObjectType mtpObjectType, int nObjectId, int x, int y, int width, int height, string stName, string stInstanceName, 
                VisuConnectionType connectionPointType, VisuNozzleDescr[] connectionNozzles, VisuLineDirection lineDirection)
            : base(mtpObjectType, nObjectId, x, y, width, height, stName, stInstanceName)
        {
            _connectionPointType = connectionPointType;
            // A new line is straight, so it accepts exactly two end nozzles, both of the line's
            // own connection type; anything else throws InvalidDataException before the nozzles
            // are stored.
            if (connectionNozzles.Length != 2)
            {
                throw new InvalidDataException(Resources.ExceptionLineNozzles);
            }
            if (connectionNozzles[0].Type != _connectionPointType || connectionNozzles[1].Type != _connectionPointType)
            {
                throw new InvalidDataException(Resources.ExceptionLineNozzlesWrongType);
            }

            _connectionNozzles = connectionNozzles;
            _lineDirection = lineDirection;
            // Every end nozzle takes the line's direction; MakeConnectionTo later compares these
            // directions at the joint to decide whether the join needs a corner.
            foreach (VisuNozzleDescr n in _connectionNozzles)
            {
                n.Direction = lineDirection;
            }
            ids = new LList<ushort>();
            ids.Add(ObjectId);
            root = null;

            _bDumpCoordinates = false;

        }

        /// <summary>
        /// After merges this is still the first point, which may then be a nozzle taken from the
        /// absorbed line.
        /// </summary>
        public VisuNozzleDescr Start
        {
            get { return _connectionNozzles[0]; }
        }

        public VisuNozzleDescr End
        {
            get { return _connectionNozzles[_connectionNozzles.Length - 1]; }
        }

        /// <summary>
        /// All four export hooks here are left empty, so a connection line adds nothing to the HMI,
        /// internal-link, instance or source lists through them.
        /// </summary>
        protected override void AddObjectDataForHMIList(XElement xel, LDictionary<ushort, AbstractVisualMTPObject> mtpObjectsDict)
        {
            // Has no exalted role
        }

        protected override void AddConnectionForInternalLinks(XElement xel, LDictionary<ushort, AbstractVisualMTPObject> mtpObjectsDict)
        {
            // Has no exalted role
        }

        protected override void AddFbVarsForInstanceList(XElement xel, LList<int> objectIDs, ref int nObjectIndex, LDictionary<string, string> dict = null)
        {
            // Has no exalted role
        }

        protected override void AddFbVarsForSourceList(XDocument xDoc, XElement xel, LList<int> objectIDs)
        {
            // Has no exalted role
        }

        /// <summary>
        /// True once another line has absorbed this one through MakeConnectionTo.
        /// </summary>
        public bool IsSubLine { get { return root != null; } }

        /// <summary>
        /// Connects the specific line to the best conduction line in the list. 
        /// </summary>
        /// <param name="lines">A list of lines where we want to find a fitting connection.</param>
        /// <param name="nozzles">A list of nozzles that might be connected.</param>
        /// <remarks>We can only create at maximum 2 relations, because only the start and the end can be merged. All other nozzles might have multiple
        /// or no relations at all.</remarks>
        public void ConnectTo(LList<AbstractVisualMTPConnectionLine> lines, LList<VisuNozzleDescr> nozzles)
        {
            // Sub-lines are skipped because their points already live in the line that absorbed
            // them.
            if (lines == null || IsSubLine || nozzles == null)
            {
                return;
            }

            // Candidates are lines touching exactly one of this line's ends; IsLinkedTo excludes
            // lines touching both ends, sub-lines and lines already merged.
            var linksWith = lines.Where(x => IsLinkedTo(x)).ToArray();
            if (linksWith.Length == 0)
            {
                return;
            }

            // A merge at an end happens only when exactly one candidate touches it, the end is not
            // linked to any nozzle in the passed list, and SplitLineTConnections has not flagged
            // it. With two or more candidates the junction is ambiguous and is left alone.
            var fittedStart = linksWith.Where(x => IsLinkedTo(Start, x)).ToArray();
            if (fittedStart.Length == 1 && IsNotLinkedToAnyOf(Start, nozzles) && Start._DontLinkPolyLine == false)
            {
                MakeConnectionTo(fittedStart[0], true);
            }

            // Same test for the end; the candidate array was collected before any merge at the
            // start.
            var fittedEnd = linksWith.Where(x => IsLinkedTo(End, x)).ToArray();
            if (fittedEnd.Length == 1 && IsNotLinkedToAnyOf(End, nozzles) && End._DontLinkPolyLine == false)
            {
                MakeConnectionTo(fittedEnd[0], false);
            }
        }

        /// <summary>
        /// Returns true for a null nozzle or a null list; otherwise it returns false as soon as nz
        /// is linked with any nozzle in the list.
        /// </summary>
        private bool IsNotLinkedToAnyOf(VisuNozzleDescr nz, LList<VisuNozzleDescr> nozzles)
        {
            bool result = true;
            if (nz != null && nozzles != null)
            {
                foreach (VisuNozzleDescr n in nozzles)
                {
                    if (nz.IsLinkedWith(n))
                    {
                        result = false;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Counts how many of this line's two ends touch the other line and accepts only a count of
        /// exactly one. Zero means no contact, and two means both ends meet the same line, which
        /// cannot be merged as a single joint.
        /// </summary>
        private bool IsLinkedTo(AbstractVisualMTPConnectionLine line)
        {
            int result = 0;
            if (line != null && !line.IsSubLine && !this.IsSubLine && !ids.Contains(line.ObjectId))
            {
                if (IsLinkedTo(Start, line))
                {
                    result++;
                }
                if (IsLinkedTo(End, line))
                {
                    result++;
                }
            }
            return result == 1;
        }

        /// <summary>
        /// Also requires exactly one match: nz must be linked with the other line's Start or with
        /// its End, not with both.
        /// </summary>
        private bool IsLinkedTo(VisuNozzleDescr nz, AbstractVisualMTPConnectionLine line)
        {
            int result = 0;
            if (nz != null && line != null)
            {
                if (nz.IsLinkedWith(line.Start))
                {
                    result++;
                }
                if (nz.IsLinkedWith(line.End))
                {
                    result++;
                }
            }
            return result == 1;
        }

        /// <summary>
        /// Splices the other line's points onto this line's start or end, turns this line into a
        /// polyline and marks the other line as a sub-line owned by this one. The other line keeps
        /// its own array, but its nozzle objects are shared and may be moved here.
        /// </summary>
        private void MakeConnectionTo(AbstractVisualMTPConnectionLine line, bool is_start)
        {
            if (line != null)
            {
                LList<VisuNozzleDescr> nozzles = new LList<VisuNozzleDescr>();
                _lineDirection = VisuLineDirection.Polyline;
                ids.Add(line.ObjectId);
                line.root = this;

                VisuNozzleDescr fitting = null;
                int last_neutral_index = -1;
                // Start join: the other line's points come first, oriented so that the point
                // touching our Start is last, followed by our points without our Start. Example:
                // with the other line [a,b], ours [s,e] and b touching s, nozzles becomes [a,b,e]
                // and the joint b sits at index 1.
                if (is_start)
                {
                    fitting = Start;
                    if (Start.IsLinkedWith(line.End))
                    {
                        nozzles.AddRange(line._connectionNozzles);
                        // The outer start nozzle object is taken from whichever end of the other
                        // line ends up first.
                        _pStart = line._pStart;
                    }
                    else
                    {
                        nozzles.AddRange(line._connectionNozzles.Reverse());
                        _pStart = line._pEnd;
                        // Renamed because a former end nozzle now serves as the start.
                        _pStart.InstanceName = (_connectionPointType == VisuConnectionType.Conduction) ? "Nozzle1" : "Start";
                    }
                    // Index of the joint point, which is the other line's point that touched our
                    // Start; our own Start is dropped.
                    last_neutral_index = nozzles.Count - 1;
                    nozzles.AddRange(_connectionNozzles.Skip(1));
                }
                else
                {
                    // End join mirrors the start: our points without End, then the other line's
                    // points oriented so the touching point comes first. Example: with ours [s,e],
                    // the other line [c,d] and c touching e, nozzles becomes [s,c,d] and the joint
                    // c is at index 1.
                    fitting = End;
                    nozzles.AddRange(_connectionNozzles.Take(_connectionNozzles.Length - 1));
                    last_neutral_index = nozzles.Count;
                    if (End.IsLinkedWith(line.Start))
                    {
                        nozzles.AddRange(line._connectionNozzles);
                        _pEnd = line._pEnd;
                    }
                    else
                    {
                        nozzles.AddRange(line._connectionNozzles.Reverse());
                        _pEnd = line._pStart;
                        _pEnd.InstanceName = (_connectionPointType == VisuConnectionType.Conduction) ? "Nozzle2" : "End";
                    }
                }

                /* We expect 3 nozzles at least (start,end; t-connections will be handled later and might add more points). 
                 * Each of these nozzles should have their right direction set. This direction comes from the neighbour node. Therefore, the inner-updated nozzle's direction
                 * needs to be changed if directions does not match. 
                 * E.g. <-> Start point : left, End point : right, so the neighbours of the nozzle should be: n--left-->fitting<--right--m --> The direction is right.
                 * BUT, if the fitting's direction is _not_ right, then we change directly the eventually available inner updated points' direction to be Polyline.
                 */
                VisuNozzleDescr prevn = nozzles[last_neutral_index - 1];
                // With lines of at least two points on both sides, the joint has a neighbour on
                // each side, so both index lookups stay in range.
                VisuNozzleDescr fitn = nozzles[last_neutral_index];
                VisuNozzleDescr nextn = nozzles[last_neutral_index + 1];

                // Different directions mean the joint becomes a corner, so fitn is moved onto one
                // of the two L-shaped corners that its neighbours define.
                if (fitting.Direction != fitn.Direction)
                {
                    // Both lines are broking (causing a polyline)
                    fitn.Direction = VisuLineDirection.Polyline;

                    // Now try to be smart about the polyline and keep it as small as possible
                    int dxp = prevn.SurroundingRect.X - fitn.SurroundingRect.X;
                    int dyn = nextn.SurroundingRect.Y - fitn.SurroundingRect.Y;
                    int dxn = nextn.SurroundingRect.X - fitn.SurroundingRect.X;
                    int dyp = prevn.SurroundingRect.Y - fitn.SurroundingRect.Y;

                    // dpn is how far fitn would travel to the corner (prevn.X, nextn.Y), and dnn
                    // is how far to (nextn.X, prevn.Y). The nearer corner wins, and ties go to
                    // (prevn.X, nextn.Y). Example: fitn (100,50), prevn (0,52) and nextn (100,200)
                    // give dpn about 180 and dnn 2, so fitn moves to (100,52).
                    double dpn = Math.Pow(dxp * dxp + dyn * dyn, 0.5);
                    double dnn = Math.Pow(dxn * dxn + dyp * dyp, 0.5);

                    if (dpn > dnn)
                    {
                        fitn.MoveTo(nextn.SurroundingRect.X, prevn.SurroundingRect.Y);
                    }
                    else
                    {
                        fitn.MoveTo(prevn.SurroundingRect.X, nextn.SurroundingRect.Y);
                    }
                }
                else
                {
                    /* We might have the scenario: n <-right->x<---right---y , where x or y contain no other nozzles. This is not typical, but 
                     * we still need to check this, no matter which nozzle is used for doing this. */

                    LList<VisuNozzleDescr> leftp = nozzles.Take(last_neutral_index).ToLList();
                    LList<VisuNozzleDescr> rightp = nozzles.Skip(last_neutral_index + 1).ToLList();

                    // Equal directions: the joint is dropped, and the lines are rejoined by a
                    // straight step between prevn and nextn. A side left with only its outer point
                    // gets a copy of it (same rectangle, type and id), so the outer point stays
                    // put and the copy is bent instead.
                    if (leftp.Count == 1)
                    {
                        prevn = new VisuNozzleDescr(prevn.SurroundingRect, prevn.Type, prevn.ObjectId);
                        leftp.Add(prevn);
                    }
                    if (rightp.Count == 1)
                    {
                        nextn = new VisuNozzleDescr(nextn.SurroundingRect, nextn.Type, nextn.ObjectId);
                        rightp.Insert(0, nextn);
                    }

                    //Now find the two modified nozzles
                    int dx = prevn.SurroundingRect.X - nextn.SurroundingRect.X;
                    int dy = prevn.SurroundingRect.Y - nextn.SurroundingRect.Y;

                    // The wider gap picks the axis, and both points move to the midpoint of the
                    // other coordinate. Example: prevn (0,10) and nextn (100,20) give dx -100 and
                    // dy -10, so both points move to Y 15.
                    if (Math.Abs(dx) > Math.Abs(dy))
                    {
                        int middle = prevn.SurroundingRect.Y - dy / 2;
                        prevn.MoveTo(prevn.SurroundingRect.X, middle);
                        nextn.MoveTo(nextn.SurroundingRect.X, middle);
                    }
                    else
                    {
                        int middle = prevn.SurroundingRect.X - dx / 2;
                        prevn.MoveTo(middle, prevn.SurroundingRect.Y);
                        nextn.MoveTo(middle, nextn.SurroundingRect.Y);
                    }
                    prevn.Direction = VisuLineDirection.Polyline;
                    nextn.Direction = VisuLineDirection.Polyline;

                    // The joint at last_neutral_index is left out of the rebuilt list.
                    nozzles.Clear();
                    nozzles.AddRange(leftp);
                    nozzles.AddRange(rightp);
                }

                /* If we have two neighbouring points with the same position, then remove the second one. */

                LList<VisuNozzleDescr> updNozzles = new LList<VisuNozzleDescr>();
                // Seeding the list with nozzles[0] makes the loop skip that same point. Any later
                // point at the same X and Y as its predecessor is also dropped, so
                // [(0,0),(0,0),(5,0)] becomes [(0,0),(5,0)].
                updNozzles.Add(nozzles[0]);

                foreach (VisuNozzleDescr n in nozzles)
                {
                    VisuNozzleDescr last = updNozzles[updNozzles.Count - 1];
                    if (last.SurroundingRect.X != n.SurroundingRect.X || last.SurroundingRect.Y != n.SurroundingRect.Y)
                    {
                        updNozzles.Add(n);
                    }
                }

                _connectionNozzles = updNozzles.ToArray();
                nozzles.Clear();
                updNozzles.Clear();

                // Adjust surrounding rectangles
                int maxX = 0, maxY = 0;
                // The rectangle only grows: X and Y keep their current values unless a point lies
                // further left or up. maxX and maxY start at 0 and take the largest Right and
                // Bottom. Width then adds 1, so X 10 and a largest Right of 110 give Width 101.
                foreach (VisuNozzleDescr n in _connectionNozzles)
                {
                    if (_surroundingRect.X > n.SurroundingRect.Left)
                    {
                        _surroundingRect.X = n.SurroundingRect.Left;
                    }
                    if (_surroundingRect.Y > n.SurroundingRect.Top)
                    {
                        _surroundingRect.Y = n.SurroundingRect.Top;
                    }
                    if (maxX < n.SurroundingRect.Right)
                    {
                        maxX = n.SurroundingRect.Right;
                    }
                    if (maxY < n.SurroundingRect.Bottom)
                    {
                        maxY = n.SurroundingRect.Bottom;
                    }
                }
                // This must run before CorrectOffset below, which measures the new Start and End
                // against the updated rectangle.
                _surroundingRect.Width = maxX - _surroundingRect.X + 1;
                _surroundingRect.Height = maxY - _surroundingRect.Y + 1;

                // Adjust static nozzles' offset
                _pStart.CorrectOffset(Start.SurroundingRect.X - _surroundingRect.X, Start.SurroundingRect.Y - _surroundingRect.Y);
                _pEnd.CorrectOffset(End.SurroundingRect.X - _surroundingRect.X, End.SurroundingRect.Y - _surroundingRect.Y);

                // Move extra nozzles
                VisualMTPConductionLine _this = this as VisualMTPConductionLine;
                // Extra nozzles exist only on conduction lines. When both lines are conduction
                // lines, the absorbed line's list is moved here and emptied, so each extra nozzle
                // is held once and SplitLineTConnections later finds it on this line.
                if (_this != null)
                {
                    VisualMTPConductionLine _other = line as VisualMTPConductionLine;
                    if (_other != null)
                    {
                        _this.extra_nozzles.AddRange(_other.extra_nozzles);
                        _other.extra_nozzles.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Cuts this conduction line where other conduction lines end on it in a T; it works only
        /// for a VisualMTPConductionLine with at least one extra nozzle. Each touching line is
        /// trimmed so its end sits on this line's axis. The touching points, plus this line's Start
        /// and End, are then sorted, and one new conduction line is built for each gap between
        /// consecutive points. The first segment replaces this line in mtpLineObjects under its id,
        /// and the rest are appended.
        /// </summary>
        public void SplitLineTConnections(LList<AbstractVisualMTPConnectionLine> mtpLineObjects, LDictionary<ushort, AbstractVisualMTPObject> mtpObjectsDict)
        {
            VisualMTPConductionLine _t = this as VisualMTPConductionLine;
            if (_t == null)
            {
                return;
            }
            if (_t.extra_nozzles.Count == 0)
            {
                return;
            }
            // distX/distY hold this line's axis coordinate: X for a vertical line and Y for a
            // horizontal one. They keep the value from the last examined line and are used after
            // the loop.
            int distX = 0;
            int distY = 0;
            bool horizonDir = false;
            LList<VisuNozzleDescr> _print = new LList<VisuNozzleDescr>();

            foreach (AbstractVisualMTPConnectionLine _l in mtpLineObjects)
            {
                if (_l.ObjectId == ObjectId)
                {
                    continue;
                }
                if (_l.ObjectType != MTPObjectType.VS_ConductionLineH && _l.ObjectType != MTPObjectType.VS_ConductionLineV)
                {
                    continue;
                }

                // Only lines that are not linked end to end with this one are T candidates.
                if (!_t.Start.IsLinkedWith(_l.Start) && !_t.Start.IsLinkedWith(_l.End) &&
                    !_t.End.IsLinkedWith(_l.Start) && !_t.End.IsLinkedWith(_l.End))
               {
                   // Equal Start and End X means a vertical line.
                   if (_t.Start.SurroundingRect.X == _t.End.SurroundingRect.X)
                   {
                       horizonDir = false;
                       distX = _t.Start.SurroundingRect.X;
                   }
                   else
                   {
                       horizonDir = true;
                       distY = _t.Start.SurroundingRect.Y;
                   }

                    /* The VDI visu specification does state that multiple conductions should be checked for T-structured cases like this, and should then
                     * be modified to an overlapping point structure. However, in our view, visually it results in making the two lines quite useless,
                     * and the two T-structured nozzle end points could be offset a bit. */
                   if (_t.SurroundingRect.IntersectsWith(_l.Start.SurroundingRect))
                   {
                       // Touching at its start: the other line's rectangle is shifted to begin 10
                       // units past the axis, and its size shrinks by the same amount, while its
                       // Start is moved onto the axis. Example: a horizontal axis at Y 100 and an
                       // other rectangle at Y 90 with height 60 give Y 110 and height 40, with
                       // Start moved to Y 100.
                       if (horizonDir == true)
                       {
                            _l.SurroundingRect = new Rectangle(_l.SurroundingRect.X, distY + 10,
                                _l.SurroundingRect.Width, _l.SurroundingRect.Height + _l.SurroundingRect.Y - distY - 10);
                            _l.Start.MoveTo(_l.Start.SurroundingRect.X, distY);
                        }
                       else
                       {
                            _l.SurroundingRect = new Rectangle(distX + 10, _l.SurroundingRect.Y,
                                _l.SurroundingRect.Width + _l.SurroundingRect.X - distX - 10, _l.SurroundingRect.Height);
                            _l.Start.MoveTo(distX, _l.Start.SurroundingRect.Y);
                        }
                        // Flagged so that ConnectTo does not merge a polyline through this T
                        // point.
                        _l.Start._DontLinkPolyLine = true;

                        _print.Add(_l.Start);
                    }
                   else if (_t.SurroundingRect.IntersectsWith(_l.End.SurroundingRect))
                   {
                       // Touching at its end: the rectangle is cut to end 10 units past the axis,
                       // and End moves onto the axis. Example: an axis at Y 100 and a rectangle at
                       // Y 20 give height 90.
                       if (horizonDir == true)
                       {
                            _l.SurroundingRect = new Rectangle(_l.SurroundingRect.X, _l.SurroundingRect.Y,
                                _l.SurroundingRect.Width, distY + 10 - _l.SurroundingRect.Y);
                            _l.End.MoveTo(_l.End.SurroundingRect.X, distY);
                        }
                        else
                        {
                            _l.SurroundingRect = new Rectangle(_l.SurroundingRect.X, _l.SurroundingRect.Y,
                                distX + 10 - _l.SurroundingRect.X, _l.SurroundingRect.Height);
                            _l.End.MoveTo(distX, _l.End.SurroundingRect.Y);
                        }

                        _l.End._DontLinkPolyLine = true;
                        _print.Add(_l.End);
                    }
                    continue;
               }
            }


            // With no T point found, the line stays as it is.
            if (_print.Count == 0)
            {
                return;
            }

            int index = 0;

            for (index = 0; index < _print.Count; index++)
            {
                _print[index]._DontLinkPolyLine = true;
            }

            // rearrange
            _print.Add(Start);
            _print.Add(End);

            // Sorting by X, and by Y where X is equal, puts the points in order along the line.
            _print.Sort(delegate (VisuNozzleDescr n1, VisuNozzleDescr n2)
            {
                if (n1.SurroundingRect.X != n2.SurroundingRect.X)
                {
                    return n1.SurroundingRect.X.CompareTo(n2.SurroundingRect.X);
                }
                return n1.SurroundingRect.Y.CompareTo(n2.SurroundingRect.Y);
            }
            );  // done now


            // Each consecutive pair at distinct positions becomes one segment. Example: a
            // horizontal line from X 0 to 300 with a T at X 120 yields a segment from 0 to 120,
            // which keeps this line's id and name, and a segment from 120 to 300 with a new id and
            // the name suffix _1.
            for(index = 0; index < _print.Count - 1; index ++)
            {
                var n1 = _print[index];
                var n2 = _print[index + 1];

                if (n1.SurroundingRect.Left == n2.SurroundingRect.Left && 
                    n1.SurroundingRect.Top == n2.SurroundingRect.Top)
                {
                    continue;
                }

                // Setting the line
                Rectangle linebound = Rectangle.Union(n1.SurroundingRect, n2.SurroundingRect);
                // A union at least as wide as it is high gives a horizontal segment. Its end
                // nozzles copy the two points' rectangles, and its connection nozzles form a band
                // 11 units high centred on distY.
                if (linebound.Width >= linebound.Height)
                {
                    Rectangle m1 = n1.SurroundingRect;
                    int id1 = UUIDManager.Instance.GenerateUniqueConnectionPointId();
                    VisuNozzleDescr _c1 = new VisuNozzleDescr(m1, VisuConnectionType.Conduction, id1);
                    _c1._DontLinkPolyLine = n1._DontLinkPolyLine;

                    Rectangle m2 = n2.SurroundingRect;
                    int id2 = UUIDManager.Instance.GenerateUniqueConnectionPointId();
                    VisuNozzleDescr _c2 = new VisuNozzleDescr(m2, VisuConnectionType.Conduction, id2);
                    _c2._DontLinkPolyLine = n2._DontLinkPolyLine;

                    VisuNozzleDescr[] nozzle_mockup = new VisuNozzleDescr[] { _c1, _c2 };
                    VisuNozzleDescr[] connection_nozzles = null;

                    Rectangle rc = new Rectangle(linebound.X, distY - 5, linebound.Width, 11);

                    // A Conduction nozzle and a Measurement nozzle share the band rectangle, and
                    // each gets its own id from UUIDManager.
                    int id = UUIDManager.Instance.GenerateUniqueConnectionPointId();
                    VisuNozzleDescr _c = new VisuNozzleDescr(rc, VisuConnectionType.Conduction, id);

                    int id2m = UUIDManager.Instance.GenerateUniqueConnectionPointId();
                    VisuNozzleDescr _m = new VisuNozzleDescr(rc, VisuConnectionType.Measurement, id2m);
                    connection_nozzles = new VisuNozzleDescr[] { _c, _m };

                    VisualMTPConductionLine new_line = null;
                    // The segment for index 0 takes over this line's id and its slot in
                    // mtpLineObjects; if this line is not in the list, nothing is replaced.
                    if (index == 0)
                    {
                        new_line = new VisualMTPConductionLine(ObjectType, _t.ObjectId, linebound.X, distY, linebound.Width, 1, _stName, _stInstanceName, nozzle_mockup, connection_nozzles,
                            _t._lineDirection, mtpObjectsDict);

                        int lineIndex = mtpLineObjects.IndexOf(_t);
                        if (lineIndex >= 0)
                        {
                            mtpLineObjects[lineIndex] = new_line;
                        }
                    } else
                    {
                        // Later segments get a fresh id and an instance name suffixed with the
                        // pair index, and are appended to mtpLineObjects.
                        new_line = new VisualMTPConductionLine(ObjectType, UUIDManager.Instance.GenerateUniqueConnectionPointId(), linebound.X, distY, linebound.Width, 1, _stName,
                            _stInstanceName + "_" + index.ToString(), nozzle_mockup, connection_nozzles,
                            _t._lineDirection,
                            mtpObjectsDict);
                        mtpLineObjects.Add(new_line);
                    }
                }
                else
                {
                    // Vertical segment: the end nozzles are 21 by 21 squares centred on distX at
                    // the top and bottom of the union, and the connection band is 11 units wide
                    // and centred on distX.
                    Rectangle m1 = new Rectangle(distX - 10, linebound.Y, 21, 21);
                    int id1 = UUIDManager.Instance.GenerateUniqueConnectionPointId();
                    VisuNozzleDescr _c1 = new VisuNozzleDescr(m1, VisuConnectionType.Conduction, id1);
                    _c1._DontLinkPolyLine = n1._DontLinkPolyLine;

                    Rectangle m2 = new Rectangle(distX - 10, linebound.Y + linebound.Height - 21, 21, 21);
                    int id2 = UUIDManager.Instance.GenerateUniqueConnectionPointId();
                    VisuNozzleDescr _c2 = new VisuNozzleDescr(m2, VisuConnectionType.Conduction, id2);
                    _c2._DontLinkPolyLine = n2._DontLinkPolyLine;

                    VisuNozzleDescr[] nozzle_mockup = new VisuNozzleDescr[] { _c1, _c2 };
                    VisuNozzleDescr[] connection_nozzles = null;

                    // The connection points will be rewritten, no need to say it'd been a 21x21 point.
                    Rectangle rc = new Rectangle(distX - 5, linebound.Y, 11, linebound.Height);

                    int id = UUIDManager.Instance.GenerateUniqueConnectionPointId();
                    VisuNozzleDescr _c = new VisuNozzleDescr(rc, VisuConnectionType.Conduction, id);

                    int id2m = UUIDManager.Instance.GenerateUniqueConnectionPointId();
                    VisuNozzleDescr _m = new VisuNozzleDescr(rc, VisuConnectionType.Measurement, id2m);
                    connection_nozzles = new VisuNozzleDescr[] { _c, _m };

                    VisualMTPConductionLine new_line = null;
                    // Same id and list handling as for horizontal segments.
                    if (index == 0)
                    {
                        new_line = new VisualMTPConductionLine(ObjectType, _t.ObjectId, distX, linebound.Y, 1, linebound.Height, _stName, _stInstanceName, nozzle_mockup, connection_nozzles,
                            _t._lineDirection,
                            mtpObjectsDict);

                        int lineIndex = mtpLineObjects.IndexOf(_t);
                        if (lineIndex >= 0)
                        {
                            mtpLineObjects[lineIndex] = new_line;
                        }
                    }
                    else
                    {
                        new_line = new VisualMTPConductionLine(ObjectType, UUIDManager.Instance.GenerateUniqueConnectionPointId(), distX, linebound.Y, 1, linebound.Height, _stName,
                            _stInstanceName + "_" + index.ToString(), nozzle_mockup, connection_nozzles, _t._lineDirection,
                            mtpObjectsDict);
                        mtpLineObjects.Add(new_line);
                    }
                }
            }

        }

        /// <summary>
        /// Gets the polyline edge path as a list of paths.
        /// </summary>
        /// <returns>A list of polyline paths.</returns>
        protected string GetEdgePath()
        {
            // Joins each point's EdgePath with ';' in point order, so a merged polyline gives one
            // entry per point.
            return string.Join(";", _connectionNozzles.Select(x => x.EdgePath).ToArray());
        }

        /// <summary>
        /// Stores the absolute positions of the two static nozzles, start and end, so that their offsets will be recalculated. 
        /// </summary>
        protected void MakeNozzlePositionsAbsolute()
        {
            // Adds the line's origin to each static nozzle's stored offset, so it must run only
            // once, because a second call would add the origin again. Example: a line at (100,40)
            // and a start offset of (0,5) give (100,45).
            Rectangle rc = this.SurroundingRect;
            Rectangle src = _pStart.SurroundingRect;
            _pStart.SurroundingRect = new Rectangle()
            {
                X = rc.X + src.X,
                Y = rc.Y + src.Y,

                Width = src.Width,
                Height = src.Height
            };

            Rectangle target = _pEnd.SurroundingRect;
            _pEnd.SurroundingRect = new Rectangle()
            {
                X = rc.X + target.X,
                Y = rc.Y + target.Y,
                Width = target.Width,
                Height = target.Height
            };

        }

        public VisualMTPNozzle GetNozzleStart()
        {
            // Works on a clone, so _pStart keeps its relative offset; the clone is shifted by the
            // line's origin to get absolute coordinates.
            var item = (VisualMTPNozzle)_pStart.Clone();
            Rectangle rc = item.SurroundingRect;
            rc.X += SurroundingRect.X;
            rc.Y += SurroundingRect.Y;
            item.SurroundingRect = rc;

            return item;
        }

        public VisualMTPNozzle GetNozzleEnd()
        {
            // Same as GetNozzleStart, for the end nozzle.
            var item = (VisualMTPNozzle)_pEnd.Clone();
            Rectangle rc = item.SurroundingRect;
            rc.X += SurroundingRect.X;
            rc.Y += SurroundingRect.Y;
            item.SurroundingRect = rc;

            return item;
        }

    }
}
