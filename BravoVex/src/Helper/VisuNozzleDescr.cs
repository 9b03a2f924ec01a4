/*
 * Describes a rectangular connection point with a connection type, an object id and a link flag.
 * IsLinkedWith compares two of these points by type and by rectangle overlap, and on a match sets
 * the flag of the instance it was called on. EdgePath gives the rectangle's centre as "x,y" text,
 * and MoveTo and Resize change the stored rectangle in place.
 */
using System.Drawing;

namespace BravoVex.Helper
{
    internal class VisuNozzleDescr
    {
        #region Members

        public Rectangle _rect;
        VisuConnectionType _type;
        bool _bIsLinked;
        int _nObjectId;
        public bool _DontLinkPolyLine;

        #endregion

        #region Constructor

        public VisuNozzleDescr(Rectangle rect, VisuConnectionType type, int nObjectId)
        {
            _rect = rect;
            _type = type;
            _bIsLinked = false;
            _nObjectId = nObjectId;
        }

        #endregion

        #region Commands - Implementation or methods

        /// <summary>
        /// The types must match before the rectangles are tested. A match sets only this instance's
        /// flag, not the flag on nozzle, and a false result never clears a flag that is already
        /// set. A null nozzle throws.
        /// </summary>
        public bool IsLinkedWith(VisuNozzleDescr nozzle)
        {
            if (this._type != nozzle.Type)
            {
                return false;
            }
            // IntersectsWith requires real overlap, so rectangles that only touch do not link:
            // (0,0,10,10) and (10,0,5,5) give false.
            if (this._rect.IntersectsWith(nozzle.SurroundingRect))
            {
                this._bIsLinked = true;

                return (true);
            }

            return (false);
        }

        #endregion

        #region Reads - Get Methods

        public Rectangle SurroundingRect { get { return _rect; } }

        public int ObjectId { get { return _nObjectId; } }

        public VisuConnectionType Type { get { return _type; } }

        public bool IsLinked { get { return _bIsLinked; } }

        /// <summary>
        /// Uses integer division, so X 10, Width 5, Y 0, Height 4 gives "12,2".
        /// </summary>
        public string EdgePath
        {
            get
            {
                // now build edge path
                return (this._rect.X + this._rect.Width / 2).ToString() + "," +
                    (this._rect.Y + this._rect.Height / 2).ToString();
            }
        }

        /// <summary>
        /// This enum defines the possible direction for the mtp_link_point data
        /// </summary>
        public VisuLineDirection Direction
        {
            get;
            set;
        }

        #endregion

        #region Updates - Set methods

        /// <summary>
        /// Moves the top-left corner and keeps the size. Because _rect is a struct field, the
        /// change applies to this instance, while copies already returned by SurroundingRect stay
        /// as they were.
        /// </summary>
        public void MoveTo(int x, int y)
        {
            _rect.X = x;
            _rect.Y = y;
        }

        public void Resize(int width, int height)
        {
            _rect.Width = width;
            _rect.Height = height;
        }
        #endregion
    }
}
