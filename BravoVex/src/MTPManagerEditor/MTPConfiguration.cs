/*
 * Holds persisted MTP settings for one visualization: whether it is used, a display string, a
 * start id and the visualization's Guid. Every field is serialized and deep-copied through its
 * attributes. GetVisualizationName resolves the stored Guid to a name in the primary project.
 */
using System;
using _3S.CoDeSys.Core;
using _3S.CoDeSys.Core.Components;
using _3S.CoDeSys.Core.Objects;


namespace BravoVex.MTPManagerEditor
{
    [TypeGuid("{8AE7A8CF-CB09-432F-AB56-ACCA4E0B45BE}")]
    [StorageVersion("0.0.0.1")]
    public class MTPConfiguration : GenericObject2
    {
        #region ctors
        [DefaultSerialization("UseInMTP")]
        [StorageVersion("0.0.0.1")]
        [DefaultDuplication(DuplicationMethod.Deep)]
        private bool _bUseInMTP;

        [DefaultSerialization("DisplayObject")]
        [StorageVersion("0.0.0.1")]
        [DefaultDuplication(DuplicationMethod.Deep)]
        private string _stDisplayObject;

        /// <summary>
        /// Stored under the key "Id"; as a UInt16 it ranges from 0 to 65535.
        /// </summary>
        [DefaultSerialization("Id")]
        [StorageVersion("0.0.0.1")]
        [DefaultDuplication(DuplicationMethod.Deep)]
        private UInt16 _nStartId;

        /// <summary>
        /// Guid.Empty means no visualization is assigned, and GetVisualizationName throws in that
        /// case.
        /// </summary>
        [DefaultSerialization("ObjectGuid")]
        [StorageVersion("0.0.0.1")]
        [DefaultDuplication(DuplicationMethod.Deep)]
        private Guid _visualObjectGuid = Guid.Empty;

        public MTPConfiguration()
            : base()
        {
        }

        /// <summary>
        /// Read through reflection from the class's TypeGuid attribute on each access.
        /// </summary>
        public static Guid TypeGuid
        {
            get
            {
                return ((TypeGuidAttribute) (typeof (MTPConfiguration)
                                                 .GetCustomAttributes(typeof (TypeGuidAttribute), false)[0])).Guid;
            }
        }

        /// <summary>
        /// Only the visualization is set; the other fields keep their defaults (false, null, 0).
        /// </summary>
        public MTPConfiguration(Guid visualObject)
            : base()
        {
            _visualObjectGuid = visualObject;
        }

        #endregion

        #region public Properties

        public UInt16 Id
        {
            get { return _nStartId; }
            set { _nStartId = value; }
        }

        public Guid Visualization
        {
            get { return _visualObjectGuid; }
            set { _visualObjectGuid = value; }
        }

        public bool UseInMTP
        {
            get { return _bUseInMTP; }
            set { _bUseInMTP = value; }
        }

        public String Display
        {
            get { return _stDisplayObject; }
            set { _stDisplayObject = value; }
        }

        /// <summary>
        /// DisplayName returns string.Empty instead of null. This is useful for UI bindings.
        /// </summary>
        public String DisplayName
        {
            get { return Display ?? String.Empty; }
        }

        #endregion

        #region public Methods

        /// <summary>
        /// Throws InvalidOperationException when no Guid is set or no stub is returned for it. Both
        /// cases give the same message.
        /// </summary>
        public string GetVisualizationName()
        {
            if (Visualization == Guid.Empty)
                throw new InvalidOperationException("No Visualization set.");
            int nProjectHandle = APEnvironment.Engine.Projects.PrimaryProject.Handle;
            IMetaObjectStub moStubVisualization = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, Visualization);
            if (moStubVisualization == null)
                throw new InvalidOperationException("No Visualization set.");
            return moStubVisualization.Name;
        }

        #endregion
    }
}
