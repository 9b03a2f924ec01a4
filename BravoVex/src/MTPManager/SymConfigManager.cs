/*
 * Tracks which variables of an application's symbol configuration have been exported and offers
 * static lookups into a symbol configuration. One shared instance comes from Instance.
 * ResetAndInitSymbolConfigData clears the tracking and stores the given meta object. It then finds
 * the owning application and its symbol configuration child, and records every variable name of
 * the selected signatures as not exported. Callers flag names with SetSymbolToExported and later
 * collect the rest with GetNotExportedSymbols, which reads the symbol configuration stored during
 * initialization. The static helpers search selected signatures or types by name and do not touch
 * the shared state.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using _3S.CoDeSys;
using _3S.CoDeSys.ApplicationObject;
using _3S.CoDeSys.Core;
using _3S.CoDeSys.Core.Components;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.GVLObject;
using _3S.CoDeSys.ImplementationObject;
using _3S.CoDeSys.MethodObject;
using _3S.CoDeSys.PlcLogicObject;
using _3S.CoDeSys.PLCopenXML;
using _3S.CoDeSys.SymbolConfigObject;
using _3S.CoDeSys.Utilities;
using _3S.CoDeSys.VarDeclObject;
using _3S.CoDeSys.VisualElem;
using _3S.CoDeSys.VisualObject;
using BravoVex.Helper;
using BravoVex.MTP_Export;
using BravoVex.Properties;

namespace BravoVex.MTPManager
{
    [TypeGuid("{AAEEB42E-2679-4C7B-9D80-580F38A8864F}")]
    [StorageVersion("0.0.0.1")]
    class SymConfigManager
    {
        #region Singelton implementation

        // Singeleton-pattern
        private IMetaObject _metaObject = null;
        /// <summary>
        /// Set only by InitSymbolConfigData and read by GetNotExportedSymbols, so initialization
        /// must come first.
        /// </summary>
        private ISymbolConfigObject _symCfgObj = null;
        private bool _bInitialized = false;

        /// <summary>
        /// Created on the first read of Instance and reset once at that point; later reads return
        /// the same object.
        /// </summary>
        static SymConfigManager _instance = null;
        internal static SymConfigManager Instance
        {
            get 
            {
                if (_instance == null)
                {
                    _instance = new SymConfigManager();
                    // Reset sets Initialized to true, so a new instance reports itself initialized
                    // before any symbol data is loaded.
                    _instance.Reset();
                }
                return _instance;
            }
        }

        internal bool Initialized
        {
            set { _bInitialized = value; }
            get { return _bInitialized; }
        }

        #endregion

        /// <summary>
        /// Clears the meta object and the exported map but leaves _symCfgObj from an earlier
        /// initialization in place.
        /// </summary>
        internal void Reset()
        {
            _metaObject = null;
            _allSymbols.Clear();
            Initialized = true;
        }

        internal IMetaObject MetaObject {
            set { _metaObject = value; }
            get { return _metaObject; }
        }

        /// <summary>
        /// The order matters: InitSymbolConfigData throws unless MetaObject was set just before.
        /// </summary>
        internal void ResetAndInitSymbolConfigData(IMetaObject metaObject)
        {
            Reset();
            MetaObject = metaObject;
            InitSymbolConfigData();
        }

        /// <summary>
        /// Throws ArgumentNullException without a meta object, and InvalidDataException when no
        /// application node or no symbol configuration below it is found.
        /// </summary>
        internal void InitSymbolConfigData()
        {
            if (_metaObject == null)
                throw new ArgumentNullException("_metaObject");
            IMetaObjectStub appStub = TreeHelper.GetApplicationNode(_metaObject.ProjectHandle, _metaObject.ObjectGuid);
            if (appStub == null)
                throw new InvalidDataException(Resources.ExceptionApplicationNotFound);
            _symCfgObj = GetSymbolConfigObjectForApplication(appStub.ObjectGuid);
            if (_symCfgObj == null)
                throw new InvalidDataException(Resources.ExceptionSymCfgNotFound);
            
            foreach (ISymbolConfigSignature sig in _symCfgObj.SelectedSignatures) {
                foreach (ISymbolConfigVariable nextSymVar in sig.Variables) {
                    // Keys are bare variable names, so a name that occurs in two signatures gets
                    // one entry and one shared flag.
                    if (!_allSymbols.ContainsKey(nextSymVar.Name)) {
                        _allSymbols.Add(nextSymVar.Name, false);
                    }
                }
            }
        }
        
        /// <summary>
        /// Returns null when the application has no symbol configuration child or that object
        /// cannot be read.
        /// </summary>
        internal static ISymbolConfigObject GetSymbolConfigObjectForApplication(Guid guidAppl)
        {
            IMetaObjectStub mos = GetChildSymbolConfigIf(guidAppl);
            if (mos == null)
                return null;
            IMetaObject mo = APEnvironment.ObjectMgr.GetObjectToRead(mos.ProjectHandle, mos.ObjectGuid);
            if (mo != null)
                return mo.Object as ISymbolConfigObject;
            return null;
        }

        /// <summary>
        /// Liefert zu GUID einer Application das untergeordnete SymbolConfig-Objekt
        /// oder null, wenn keines vorhanden ist.
        /// </summary>
        internal static IMetaObjectStub GetChildSymbolConfigIf(Guid guidAppl)
        {
            // Always resolves the Guid in the primary project, whatever project the caller works
            // on.
            IMetaObjectStub stub = APEnvironment.ObjectMgr.GetMetaObjectStub(APEnvironment.Engine.Projects.PrimaryProject.Handle, guidAppl);
            if (typeof(IApplicationObject).IsAssignableFrom(stub.ObjectType))
            {
                foreach (Guid g in stub.SubObjectGuids)
                {
                    IMetaObjectStub child = APEnvironment.ObjectMgr.GetMetaObjectStub(APEnvironment.Engine.Projects.PrimaryProject.Handle, g);
                    // The first child whose type is a symbol configuration is returned; any
                    // further ones are ignored.
                    if (typeof(ISymbolConfigObject).IsAssignableFrom(child.ObjectType))
                        return child;
                }
            }
            return null;
        }
        

        /// <summary>
        /// Maps each variable name to whether it was exported; false when recorded, true after
        /// SetSymbolToExported.
        /// </summary>
        private LDictionary<string, bool> _allSymbols = new LDictionary<string, bool>();

        /// <summary>
        /// Names not recorded at initialization are ignored, so nothing new can enter the map here.
        /// </summary>
        public void SetSymbolToExported(string stSymVarName) {
            if (_allSymbols.ContainsKey(stSymVarName)) {
                _allSymbols[stSymVarName] = true;
            }
        }
        
        /// <summary>
        /// Walks the live configuration again and keeps variables whose recorded flag is still
        /// false. A name recorded once but present in two signatures is added once per occurrence,
        /// and variables added after initialization are skipped because they have no entry.
        /// </summary>
        public LList<ISymbolConfigVariable> GetNotExportedSymbols() {
            LList<ISymbolConfigVariable> lst = new LList<ISymbolConfigVariable>();
            foreach (ISymbolConfigSignature sig in _symCfgObj.SelectedSignatures) {
                foreach (ISymbolConfigVariable nextSymVar in sig.Variables) {
                    bool bExported;
                    if (_allSymbols.TryGetValue(nextSymVar.Name, out bExported) && !bExported) {
                        lst.Add(nextSymVar);
                    }
                }
            }
            return lst;
        }




        /// <summary>
        /// True if any selected signature with this exact name holds a variable with this exact
        /// name; comparisons are case-sensitive.
        /// </summary>
        public static bool IsVarActiveInSymbolConfig(ISymbolConfigObject symCfgObj, string stSignName, string stVarName)
        {
            foreach (ISymbolConfigSignature nextSymSign in symCfgObj.SelectedSignatures)
            {
                if (nextSymSign.Name == stSignName)
                {
                    foreach (ISymbolConfigVariable nextSymVar in nextSymSign.Variables)
                    {
                        if (nextSymVar.Name == stVarName)
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Same search as IsVarActiveInSymbolConfig, but over the selected types instead of the
        /// selected signatures.
        /// </summary>
        public static bool IsFbVarActiveInSymbolConfig(ISymbolConfigObject symCfgObj, string stFbName, string stFbVarName)
        {
            foreach (ISymbolConfigSignature nextSymType in symCfgObj.SelectedTypes)
            {
                if (nextSymType.Name == stFbName)
                {
                    foreach (ISymbolConfigVariable nextSymVar in nextSymType.Variables)
                    {
                        if (nextSymVar.Name == stFbVarName)
                            return true;
                    }
                }
            }
            return false;
        }

        public static ArrayList GetDynamicActiveVariablesOfSignature(ISymbolConfigObject symCfgObj, string stSignName)
        {
            return GetDynamicActiveVariables(symCfgObj, SymConfigListType.SelectedSignatures, stSignName);
        }

        public static ArrayList GetDynamicActiveVariablesOfType(ISymbolConfigObject symCfgObj, string stTypeName)
        {
            return GetDynamicActiveVariables(symCfgObj, SymConfigListType.SelectedTypes, stTypeName);
        }

        /// <summary>
        /// Collects variable names from every entry of the chosen list whose name matches, dropping
        /// repeats. If nothing matches, the list comes back empty.
        /// </summary>
        internal static ArrayList GetDynamicActiveVariables(ISymbolConfigObject symCfgObj, SymConfigListType lstType, string stName)
        {
            ArrayList lstVars = new ArrayList();
            foreach (ISymbolConfigSignature nextSymSign in (lstType == SymConfigListType.SelectedSignatures) ? symCfgObj.SelectedSignatures : symCfgObj.SelectedTypes)
            {
                if (nextSymSign.Name == stName)
                {
                    foreach (ISymbolConfigVariable nextSymVar in nextSymSign.Variables)
                    {
                        if (!lstVars.Contains(nextSymVar.Name))
                            lstVars.Add(nextSymVar.Name);
                    }
                }
            }
            return lstVars;
        }

    }
}
