/*
 * Serves as the common base for visual objects exported into an MTP AutomationML document. Each
 * object holds an id, a type, a bounding rectangle and names. The public Add methods are the entry
 * points an exporter calls for each object, and each one forwards to an abstract hook that a
 * subclass fills with its own XML. AddHMI builds the shared HMI element frame itself before it
 * calls its hook. AddService and AddProcessValue act only on VisualMTPFunctionBlock instances and
 * do nothing for other subclasses.
 */
using System;
using System.Drawing;
using System.Xml.Linq;
using _3S.CoDeSys.Utilities;
using BravoVex.Helper;
using BravoVex.MTPManager;
using BravoVex.Properties;

namespace BravoVex.MTP_Export
{
    internal abstract class AbstractVisualMTPObject
    {
        public static readonly int MTP_NULL_OBJECT_ID = 0;

        protected ushort        _nObjectId;
        protected MTPObjectType _mtpObjectType;
        protected Rectangle     _surroundingRect;
        protected string        _stName;
        protected string        _stInstanceName;
        /// <summary>
        /// Appended to "MTPHMISUCLib/" in AddHMI; it starts empty, so the path is just that prefix
        /// unless a subclass sets it.
        /// </summary>
        protected string        _stRefBaseSystemUnitPathObjectSpecific;
        /// <summary>
        /// Both flags start true in the constructor; clearing _bDump drops the object from AddHMI,
        /// while clearing _bDumpCoordinates omits only its X and Y attributes.
        /// </summary>
        protected bool          _bDump;
        protected bool          _bDumpCoordinates;
        protected string        _stDescription;
        /// <summary>
        /// Public and checked first in AddHMI; when set, the object writes no HMI element whatever
        /// _bDump holds.
        /// </summary>
        public    bool          _notInHMI;

        public AbstractVisualMTPObject( MTPObjectType mtpObjectType, int nObjectId, int x, int y, int width, int height, string stName, string stInstanceName )
        {
            _mtpObjectType = mtpObjectType;
            // In an unchecked context the cast keeps only the low 16 bits, so ids beyond 65535
            // wrap; for example, 65537 becomes 1.
            _nObjectId = (ushort) nObjectId;
            _surroundingRect.X = x;
            _surroundingRect.Y = y;
            _surroundingRect.Width = width;
            _surroundingRect.Height = height;
            _stName = stName;
            _stInstanceName = stInstanceName;
            _bDump = true;
            _bDumpCoordinates = true;
            _stRefBaseSystemUnitPathObjectSpecific = string.Empty;
            _stDescription = string.IsNullOrEmpty( _stDescription ) ? "" : _stDescription;
        }

        public ushort ObjectId
        {
            get
            {
                return _nObjectId;
            }
        }

        public MTPObjectType ObjectType
        {
            get
            {
                return _mtpObjectType;
            }
        }

        public Rectangle SurroundingRect
        {
            get
            {
                return _surroundingRect;
            }

            set
            {
                _surroundingRect = value;
            }
        }

        public string InstanceName
        {
            get
            {
                return _stInstanceName;
            }

            set
            {
                _stInstanceName = value;
            }
        }

        protected abstract void AddObjectDataForHMIList( XElement xel, LDictionary<ushort, AbstractVisualMTPObject> mtpObjectsDict );
        protected abstract void AddFbVarsForInstanceList( XElement xel, LList<int> objectIDs, ref int nObjectIndex, LDictionary<string, string> dict = null );
        protected abstract void AddFbVarsForSourceList( XDocument xDoc, XElement xel, LList<int> objectIDs );
        protected abstract void AddConnectionForInternalLinks( XElement xel, LDictionary<ushort, AbstractVisualMTPObject> mtpObjectsDict );

        public void AddHMI( XElement xel, LDictionary<ushort, AbstractVisualMTPObject> mtpObjectsDict )
        {
            if (_notInHMI)
                return;
            if (!_bDump)
                return;

            string stIntName = _stInstanceName;
            // The element ID is looked up from the UUID manager by object id rather than generated
            // here.
            Guid stRefID = UUIDManager.Instance.GetGuidByIndex(_nObjectId);
            XElement xObj = new XElement( MTPGlobals.MTPNamespace + "InternalElement",
                                              new XAttribute( "Name"             , stIntName ),
                                              new XAttribute( "RefBaseSystemUnitPath", "MTPHMISUCLib/" + _stRefBaseSystemUnitPathObjectSpecific ),
                                              new XAttribute( "ID"               , stRefID.ToString() ) );
            // The description text is filled from the name, the instance name and the enum member
            // name of the object type.
            xObj.Add( new XElement( MTPGlobals.MTPNamespace + "Description", string.Format( Properties.Resources.AMLDescrVisualObject, _stName, _stInstanceName, ObjectType.ToString() ) ) );
            if (_bDumpCoordinates)
            {
                AmlHelper.AddIntegerElement( xObj, "X", string.Format( Properties.Resources.AMLDescrXCoordinate, _stName ), 0, _surroundingRect.X );
                AmlHelper.AddIntegerElement( xObj, "Y", string.Format( Properties.Resources.AMLDescrYCoordinate, _stName ), 0, _surroundingRect.Y );
            }
            // The subclass hook runs after the common attributes and coordinates are in place and
            // before the role class is added.
            AddObjectDataForHMIList( xObj, mtpObjectsDict );
            AmlHelper.AddSupportedRoleClass( xObj );
            // The parent receives only the finished element.
            xel.Add( xObj );
            return;
        }

        public void AddInstance( XElement xel, LList<int> objectIDs, ref int nObjectIndex )
        {
            // No dictionary is passed, so the hook's optional dict parameter is null for every
            // call through this method.
            AddFbVarsForInstanceList( xel, objectIDs, ref nObjectIndex, null );
            return;
        }

        public void AddSource( XDocument xDoc, XElement xel, LList<int> objectIDs )
        {
            AddFbVarsForSourceList( xDoc, xel, objectIDs );
            return;
        }

        public void AddInternalLink( XElement xel, LDictionary<ushort, AbstractVisualMTPObject> mtpObjectsDict )
        {
            AddConnectionForInternalLinks( xel, mtpObjectsDict );
            return;
        }

        public void AddService( XDocument xDoc, XElement xel )
        {
            // Only VisualMTPFunctionBlock contributes service entries; for any other subclass this
            // call writes nothing.
            if (this is VisualMTPFunctionBlock visuFb)
            {
                visuFb.AddToServiceList( xDoc, xel );
            }
            return;
        }

        public void AddProcessValue( XDocument xDoc, XElement xel )
        {
            if (this is VisualMTPFunctionBlock visuFb)
            {
                visuFb.AddToProcessValueList( xDoc, xel );
            }
            return;
        }

        public string GetNameAndType()
        {
            // For example, an instance "V1" gives "V1 / " followed by the enum member name.
            return InstanceName + " / " + ObjectType.ToString();
        }

        /// <summary>
        /// Replaces X and Y with the given values and keeps the width and height.
        /// </summary>
        public void CorrectOffset( int ox, int oy )
        {
            _surroundingRect.X = ox;
            _surroundingRect.Y = oy;
        }

    }
}
