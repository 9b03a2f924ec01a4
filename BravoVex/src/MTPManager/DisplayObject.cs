/*
 * Defines a persisted project object that may only sit under an MTPManagerObject and records a
 * data-mask width and height plus an activated flag. While it is activated, the stored size is
 * written into the first target visualization object found in the same project. That object is
 * found by scanning all project objects, checked out for modification through the object manager,
 * given the new client size, and stored back. Changing the size while not activated only updates
 * the fields; the size is pushed on the next switch to activated.
 */
namespace BravoVex.MTPManager
{
    using _3S.CoDeSys.Core;
    using _3S.CoDeSys.Core.Components;
    using _3S.CoDeSys.Core.Objects;
    using _3S.CoDeSys.Core.Storage;
    using _3S.CoDeSys.Utilities;
    using System;
    using System.Drawing;

    /// <summary>
    /// Only the fields marked with StorageVersion and DefaultSerialization are saved, under the
    /// listed names; _metaObject is not, and is supplied through the MetaObject setter.
    /// </summary>
    [StorageVersion("0.0.0.1")]
    [TypeGuid("{48D83A36-2809-456F-B7B7-F3170324E39A}")]
    public class DisplayObject : GenericObject2, IObject, ICloneable, IComparable, IGenericObject, IArchivable
    {
        /// <summary>
        /// Meta object
        /// </summary>
        private IMetaObject _metaObject;

        /// <summary>
        /// Object name
        /// </summary>
        [StorageVersion("0.0.0.1")]
        [DefaultSerialization("Name")]
        [DefaultDuplication(DuplicationMethod.Shallow)]
        private string _stName;

        /// <summary>
        /// Activated flag.
        /// </summary>
        [StorageVersion("0.0.0.1")]
        [DefaultSerialization("Activated")]
        [DefaultDuplication(DuplicationMethod.Deep)]
        private bool _bActivated;

        /// <summary>
        /// DataMaskWidth value.default is 480x480).
        /// </summary>
        [StorageVersion("0.0.0.1")]
        [DefaultSerialization("WidthDataMask")]
        [DefaultDuplication(DuplicationMethod.Deep)]
        private int _nWidthDataMask = 480;

        /// <summary>
        /// DataMaskHight value.
        /// </summary>
        [StorageVersion("0.0.0.1")]
        [DefaultSerialization("HightDataMask")]
        [DefaultDuplication(DuplicationMethod.Deep)]
        private int _nHightDataMask = 480;

        
        public DisplayObject()
        {
        }

        public bool CanRename
        {
            get { return false; }
        }

        public int WidthDataMask
        {
            get
            {
                return _nWidthDataMask;
            }
            set
            {
                _nWidthDataMask = value;
            }
        }

        public int HightDataMask
        {
            get
            {
                return _nHightDataMask;
            }
            set
            {
                _nHightDataMask = value;
            }
        }

        /// <summary>
        /// Stores both values first, then pushes them only when activated; e.g.
        /// SetDataMaskSize(800, 600, h) while inactive leaves the visualization untouched, and a
        /// later Activated = true applies 800x600 using MetaObject.ProjectHandle rather than h.
        /// </summary>
        public void SetDataMaskSize(int nWidth, int nHight, int nProjectHandle)
        {
            this.HightDataMask = nHight;
            this.WidthDataMask = nWidth;
            if(this.Activated)
            {
                SetTargetVisualizationSettingsSize(nWidth, nHight, nProjectHandle);
            }
        }

        /// <summary>
        /// Returns without changes when the project has no target visualization object.
        /// </summary>
        private void SetTargetVisualizationSettingsSize(int nWidth, int nHight, int nProjectHandle)
        {
            var targetVisuSettings = this.GetTargetVisualizationSettings(nProjectHandle);
            if (targetVisuSettings == null)
            {
                return;
            }
            IMetaObject modifiableTargetVisuSettings = null;
            try
            {
                modifiableTargetVisuSettings = APEnvironment.ObjectMgr.GetObjectToModify(targetVisuSettings.ProjectHandle, targetVisuSettings.ObjectGuid);
                var targetVisu = modifiableTargetVisuSettings.Object as _3S.CoDeSys.VisualObject.ITargetVisualizationObject;
                targetVisu.ViewSettings.ClientSize = new Size(nWidth, nHight);
            }
            finally
            {
                if (modifiableTargetVisuSettings != null && modifiableTargetVisuSettings.IsToModify)
                    APEnvironment.ObjectMgr.SetObject(modifiableTargetVisuSettings, true, null);
            }
        }

        /// <summary>
        /// Linear scan that returns the first stub whose object type implements
        /// ITargetVisualizationObject, in the order GetAllObjects yields them, or null when none
        /// matches; later matches are ignored.
        /// </summary>
        private IMetaObjectStub GetTargetVisualizationSettings(int nProjectHandle)
        {
            foreach (var objectGuid in APEnvironment.ObjectMgr.GetAllObjects(nProjectHandle))
            {
                var metaObjectStub = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, objectGuid);
                if (typeof(_3S.CoDeSys.VisualObject.ITargetVisualizationObject).IsAssignableFrom(metaObjectStub.ObjectType))
                {
                    return metaObjectStub;
                }
            }
            return null;
        }

        public bool Activated
        {
            get
            {
                return this._bActivated;
            }
            // Setting true pushes the stored size every time, even when already active, and needs
            // MetaObject to be set; setting false leaves the visualization size as it was.
            set
            {
                this._bActivated = value;
                if (this._bActivated)
                {
                    SetTargetVisualizationSettingsSize(this.WidthDataMask,this.HightDataMask, this.MetaObject.ProjectHandle);
                }
            }
        }

        public IEmbeddedObject[] EmbeddedObjects
        {
            get
            {
                return null;
            }
        }

         /// <summary>
         /// The setter copies the meta object's name into the persisted _stName; assigning null
         /// keeps the previous name.
         /// </summary>
         public IMetaObject MetaObject
        {
            get { return _metaObject; }
            set
            {
                _metaObject = value;
                if (_metaObject != null)
                    _stName = _metaObject.Name;
            }
        }

        public Guid Namespace
        {
            get
            {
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
            return false;
        }

        /// <summary>
        /// Only MTPManagerObject parents are accepted, and AcceptsChildObject refuses every child
        /// type, so this object is a leaf under such a parent.
        /// </summary>
        public bool AcceptsParentObject(IObject parentObject)
        {
            if (!(parentObject is MTPManagerObject))
                return false;

            return true;
        }

        /// <summary>
        /// Null throws; otherwise a name passes when anything but whitespace remains, so "  " fails
        /// and " A " passes.
        /// </summary>
        public bool CheckName(string stName)
        {
            if (stName == null)
            {
                throw new ArgumentNullException("stName");
            }
            return stName.Trim().Length > 0;
        }

        /// <summary>
        /// Returns 0 only when a parent is given and both ReflectionHelper checks succeed, and -1
        /// in every other case, including a null parent.
        /// </summary>
        public int CheckRelationships(IObject parentObject, IObject[] childObjects)
        {
            if ((parentObject != null) && ReflectionHelper.CheckImplementsInterface(base.GetType(), typeof(DisplayObject).FullName))
            {
                
                if (!ReflectionHelper.CheckImplementsInterface(parentObject, typeof(MTPManagerObject).FullName))
                {
                    return -1;
                }
                return 0;
            }
            return -1;
        }

        /// <summary>
        /// Yields the fixed text whatever the position, leaving nPosition and nLength unchanged.
        /// </summary>
        public string GetContentString(ref long nPosition, ref int nLength, bool bWord)
        {
            return "Display";
        }

        public string GetPositionText(long nPosition)
        {
            return string.Empty;
        }

        public void HandleRenamed()
        {
        }

        /// <summary>
        /// Reads the name from the meta object, so MetaObject must be set before this is called.
        /// </summary>
        public override string ToString()
        {
            return _metaObject.Name;
        }
    }
}
