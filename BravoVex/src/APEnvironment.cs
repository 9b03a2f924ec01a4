/*
 * Gives the rest of the program static access to platform services. On first use of any member, a
 * single DependencyBag is built, and its constructor asks the component model to fill its provider
 * properties from their injection attributes. Properties return the provider's Value for services
 * injected as shared, while the Create methods call the provider's Create for services injected as
 * single instances, some of them chosen by a specific type GUID. The lazily built bag is the only
 * state held, so call order among these members does not matter.
 */
using _3S.CoDeSys.Core;
using _3S.CoDeSys.Core.ComponentModel;
using _3S.CoDeSys.Core.LanguageModel;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.Core.Online;
using _3S.CoDeSys.DeviceObject;
using _3S.CoDeSys.ImagePool;
using _3S.CoDeSys.LanguageModelUtilities;
using _3S.CoDeSys.ObjectManagerUtilities;
using _3S.CoDeSys.TextList;
using _3S.CoDeSys.VisualElem;
using _3S.CoDeSys.VisualElemRepository.Profiles;
using _3S.CoDeSys.VisualObject;
using _3S.CoDeSys.VisualStyles;
using System;

namespace BravoVex
{
    /// <summary>
    /// Every member goes through s_bag, so whichever member is touched first triggers injection of
    /// all providers at once, not only the one requested.
    /// </summary>
    static class APEnvironment
    {
        public static IObjectManager8 ObjectMgr
        {
            get
            {
                return s_bag.Value.ObjectMgrProvider.Value;
            }
        }

        public static IVisualizationProfileManager5 VisualProfileMgr
        {
            get
            {
                return s_bag.Value.VisualProfileMgrProvider.Value;
            }
        }

        /// <summary>
        /// Each call asks the provider again through Create instead of caching a result here; the
        /// other Create methods in this class follow the same pattern.
        /// </summary>
        public static IVisualElemCreatorFactory CreateVisualElemCreatorFactory()
        {
            return s_bag.Value.VisualElemCreatorFactoryProvider.Create();
        }

        public static IVisualObjectSearchAlgorithms2 CreateVisualizationAlgorithmHelper()
        {
            return s_bag.Value.VisualizationAlgorithmHelperProvider.Create();
        }

        public static IFolderObject CreateFolderObject()
        {
            return s_bag.Value.FolderObjectProvider.Create();
        }

        public static IVisualManagerObject CreateVisualManagerObject()
        {
            return s_bag.Value.VisualManagerObjectProvider.Create();
        }

        public static IOnlineManager9 OnlineMgr
        {
            get
            {
                return s_bag.Value.OnlineMgrProvider.Value;
            }
        }

        /// <summary>
        /// Backed by the only provider marked Optional in DependencyBag, so callers must allow for
        /// no device manager being available.
        /// </summary>
        public static IDeviceManager DeviceMgrOrNull
        {
            get
            {
                return s_bag.Value.DeviceMgrProvider.Value;
            }
        }

        public static IUndoManager CreateUndoMgr()
        {
            return s_bag.Value.UndoMgrProvider.Create();
        }

        public static IObjectManagerUtilities ObjectMgrUtilities
        {
            get
            {
                return s_bag.Value.ObjectMgrUtilitiesProvider.Value;
            }
        }

        public static IEngine3 Engine
        {
            get
            {
                return s_bag.Value.EngineProvider.Value;
            }
        }

        public static IImagePoolSearcher CreateImagePoolSearcher()
        {
            return s_bag.Value.ImagePoolSearcherProvider.Create();
        }

        public static IGlobalTextListSearcher CreateGlobalTextListSearcher()
        {
            return s_bag.Value.GlobalTextListSearcherProvider.Create();
        }

        public static IStyleUtilities2 CreateStyleUtilities()
        {
            return s_bag.Value.StyleUtilitiesProvider.Create();
        }

        public static ILanguageModelUtilities LanguageModelUtilities
        {
            get
            {
                return s_bag.Value.LanguageModelUtilitiesProvider.Value;
            }
        }

        public static ILanguageModelManager26 LanguageModelMgr
        {
            get
            {
                return s_bag.Value.LanguageModelMgrProvider.Value;
            }
        }

        /// <summary>
        /// Lazy with a factory uses the default thread-safe mode, so the bag is built once even if
        /// several threads reach it together; if the constructor throws, that exception is cached
        /// and rethrown on every later access.
        /// </summary>
        private static Lazy<DependencyBag> s_bag = new Lazy<DependencyBag>(() => new DependencyBag());
    }

    /// <summary>
    /// Holder whose properties are set by the component model, not by this code; each has a private
    /// setter, so only injection assigns it.
    /// </summary>
    class DependencyBag : IDependencyInjectable
    {
        public DependencyBag()
        {
            // Injection runs inside the constructor, so a DependencyBag already has its providers
            // assigned by the time Lazy hands it out.
            ComponentModel.Singleton.InjectDependencies(this, GetType());
        }

        /// <summary>
        /// Shared = true pairs with ISharedSingleInstanceProvider and reading Value; entries
        /// without it pair with ISingleInstanceProvider and Create.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IOnlineManager9> OnlineMgrProvider { get; private set; }

        /// <summary>
        /// Specific-instance entries name the implementation by the GUID string rather than by
        /// interface alone.
        /// </summary>
        [InjectSpecificInstance("{4D3FDB8F-AB50-4c35-9D3A-D4BB9BB9A628}")]
        public ISingleInstanceProvider<IVisualManagerObject> VisualManagerObjectProvider { get; private set; }

        [InjectSpecificInstance("{41892ae0-6612-4007-9931-dd544013765f}", Shared = true)]
        public ISharedSingleInstanceProvider<IObjectManagerUtilities> ObjectMgrUtilitiesProvider { get; private set; }

        [InjectSpecificInstance("{9fa073fa-1519-4c3e-9695-624712fc4c88}")]
        public ISingleInstanceProvider<IImagePoolSearcher> ImagePoolSearcherProvider { get; private set; }

        [InjectSpecificInstance("{3fd0bdd1-f4c3-4e69-b5f6-1c9de5476845}")]
        public ISingleInstanceProvider<IGlobalTextListSearcher> GlobalTextListSearcherProvider { get; private set; }
        
        [InjectSpecificInstance("{7e7c31cb-c794-49bf-9b2c-a600d0e832e8}")]
        public ISingleInstanceProvider<IStyleUtilities2> StyleUtilitiesProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<ILanguageModelUtilities> LanguageModelUtilitiesProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<ILanguageModelManager26> LanguageModelMgrProvider { get; private set; }

        /// <summary>
        /// Required by IDependencyInjectable; nothing needs doing after injection because providers
        /// are only read later, on demand.
        /// </summary>
        public void InjectionComplete()
        {
        }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IVisualizationProfileManager5> VisualProfileMgrProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IObjectManager8> ObjectMgrProvider { get; private set; }

        [InjectSpecificInstance("{c089b9cc-f170-4570-8ec0-f6acf1116d4c}")]
        public ISingleInstanceProvider<IVisualElemCreatorFactory> VisualElemCreatorFactoryProvider { get; private set; }

        [InjectSpecificInstance("{738bea1e-99bb-4f04-90bb-a7a567e74e3a}")]
        public ISingleInstanceProvider<IFolderObject> FolderObjectProvider { get; private set; }

        [InjectSpecificInstance("{80b00ace-b8b1-454a-83f8-f96f29308ec6}")]
        public ISingleInstanceProvider<IUndoManager> UndoMgrProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IEngine3> EngineProvider { get; private set; }

        [InjectSingleInstance(Shared = true, Optional = true)]
        public ISharedSingleInstanceProvider<IDeviceManager> DeviceMgrProvider { get; private set; }

        [InjectSpecificInstance("{E45135BE-7B83-4d53-99D7-9685403410C6}")]
        public ISingleInstanceProvider<IVisualObjectSearchAlgorithms2> VisualizationAlgorithmHelperProvider { get; private set; }
    }
}
