using System;
using System.Xml.Schema;
using _3S.CoDeSys;
using _3S.CoDeSys.Core;
using _3S.CoDeSys.Core.Commands;
using _3S.CoDeSys.Core.ComponentModel;
using _3S.CoDeSys.Core.Components;
using _3S.CoDeSys.Core.LanguageModel;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.Core.Utility;
using _3S.CoDeSys.Utilities;
using _3S.CoDeSys.ApplicationObject;
using _3S.CoDeSys.DeviceObject;
using _3S.CoDeSys.VisualObject;
using BravoVex.Properties;

namespace BravoVex.MTPManager
{
	#region Command Category

    /// <summary>
    /// Command category under which the manager's commands are grouped; the GUID in the attribute
    /// is its identity and is read back by the Guid property.
    /// </summary>
    [TypeGuid("{5A101E67-FC3E-48FE-A467-ED316ED9C735}")]
	public class MTPManagerCommandCategory : ICommandCategory
	{
		public MTPManagerCommandCategory()
		{
		}

		#region ICommandCategory Members

		public static Guid Guid
		{
			get
			{
				// Reads the GUID from this type's own TypeGuid attribute, so the attribute and the
				// property cannot drift apart.
				return ((TypeGuidAttribute)(typeof(MTPManagerCommandCategory)
					.GetCustomAttributes(typeof(TypeGuidAttribute), false)[0])).Guid;
			}
		}

		public string Description 
		{
			get 
			{
                return BravoVex.Properties.Resources.MTPManagerCommandCategoryDescription;
			}
		}

		public string Text
		{
			get
			{
                return BravoVex.Properties.Resources.MTPManagerCommandCategoryText;
			}
		}


		#endregion
	}

	#endregion

	#region MTPManagerObject

    /// <summary>
    /// Object placed below an application. Only _bVisuPropertyChanged carries the
    /// DefaultSerialization attribute; the other fields are not stored through it.
    /// </summary>
    [TypeGuid("{C1FDD5F2-C670-46CE-B5DF-D765ABF7F031}")]
    [StorageVersion("0.0.0.1")]
    public class MTPManagerObject : GenericObject2, IObject
    {
        #region DefaultSerialization

        [DefaultSerialization("VisuPropertyChanged")]
        [StorageVersion("0.0.0.1")]
        [DefaultDuplication(DuplicationMethod.Shallow)]
        private bool _bVisuPropertyChanged;

		#endregion

		private _3S.CoDeSys.Core.Objects.IMetaObject _metaObject = null;

		#region Constructor

        public MTPManagerObject()
		{
            // Assigns the field its own value: zero stays zero and any other value is kept, so the
            // line changes nothing.
            _ulUUID = _ulUUID==0 ? 0 : _ulUUID;
        }

		#endregion

		#region Properties

        public bool VisuPropertyChanged
        {
            get { return _bVisuPropertyChanged; }
            set { _bVisuPropertyChanged = value; }
        }

		/// <summary>
		/// Always false, so the manager object cannot be renamed.
		/// </summary>
		public bool CanRename
		{
			get { return false; }
		}

		/// <summary>
		/// returns all EmbeddedObjects (GVLs, Methods, ...) of the object or null
		/// </summary>
		public IEmbeddedObject[] EmbeddedObjects
		{
			get
			{
				// The manager embeds no objects and always returns null.
				return null;
			}
		}

		#endregion

		#region IObject Members

		public IMetaObject MetaObject
		{
			get
			{
				return _metaObject;
			}
			set
			{
				_metaObject = value;
			}
		}

		#endregion


		private ulong _ulUUID;

		#region IObject Members

        public Guid Namespace
        {
            get
            {
                // Guid.Empty: the object declares no namespace of its own.
                return Guid.Empty;
            }
        }

		public IUniqueIdGenerator UniqueIdGenerator
		{
			get
			{
                return null;
			}
		}


		public bool AcceptsChildObject(Type childObjectType)
		{
			// Only display objects, or types derived from them, may be placed below the manager.
			if(typeof(DisplayObject).IsAssignableFrom(childObjectType))
				return true;

			return false;
		}

        /// <summary>
        /// Checks whether the object may be inserted below the given parent.
        /// Only one MTPManager per application is allowed.
        /// </summary>
        /// <returns>True if the parent is an application without an MTPManager.</returns>
        public bool AcceptsParentObject(IObject parentObject)
        {
            // can only be inserted within application objects
            if (!(parentObject is IApplicationObject))
                return false;

            
            // Only one per application allowed.
            foreach (Guid g in parentObject.MetaObject.SubObjectGuids)
            {
                // Only stubs are read, so the sibling objects themselves are not loaded to find
                // their types.
                IMetaObjectStub stub = APEnvironment.ObjectMgr.GetMetaObjectStub(parentObject.MetaObject.ProjectHandle, g);
                // Any existing child of this type rejects the insert, which keeps at most one
                // manager per application.
                if (typeof(MTPManagerObject).IsAssignableFrom(stub.ObjectType))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Checks whether a given name for an IObject is valid.
        /// </summary>
        /// <param name="stName">the name to check</param>
        /// <returns>true if name is valid</returns>
        public bool CheckName(string stName)
        {
            if (stName == null)
            {
                throw new ArgumentNullException("stName");
            }
            // Names made only of whitespace count as invalid; a null name throws rather than
            // returning false.
            return stName.Trim().Length > 0;
        }

        /// <summary>
        /// Checks whether the specified parent/child combination is valid for the CoDeSys object model.
        /// </summary>
        /// <param name="parentObject">the parent object</param>
        /// <param name="childObjects">the child objects</param>
        /// <returns>0 if the combination is valid</returns>
        public int CheckRelationships(IObject parentObject, IObject[] childObjects)
        {
            if (parentObject == null)
            {
                return -1;
            }
            // This check runs on this object's own type, so the method returns 0 only when the
            // parent is an application; the child objects are not examined.
            if (ReflectionHelper.CheckImplementsInterface(this.GetType(), typeof (MTPManagerObject).FullName))
            {
                if (!ReflectionHelper.CheckImplementsInterface(parentObject, typeof (IApplicationObject).FullName))
                {
                    return -1;
                }
                return 0;
            }
            return -1;
        }

        public string GetContentString(ref long nPosition, ref int nLength, bool bWord)
        {
            // Always returns a fixed text and leaves nPosition and nLength unchanged.
            return "MTPManager";
        }

        /// <summary>
        /// Gets the position as ot string for the textDocument. Returns empty string.
        /// </summary>
        /// <param name="nPosition">position to look at</param>
        /// <returns>text for position</returns>
        public string GetPositionText(long nPosition)
        {
            return String.Empty;
        }

        public void HandleRenamed()
    	{
	    }

		#endregion 
    }

    #endregion

}
