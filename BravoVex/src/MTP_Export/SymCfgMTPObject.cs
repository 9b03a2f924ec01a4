/*
 * Adapts one symbol configuration variable to the visual MTP export base class. The constructor
 * finds the application that owns the meta object and opens a precompile scope for it. The
 * instance list and source list hooks then pass the variable name as user instance and tag to
 * MtpFbHelper, while the HMI list and internal link hooks add nothing.
 */
using _3S.CoDeSys.Core.LanguageModel;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.SymbolConfigObject;
using _3S.CoDeSys.Utilities;
using BravoVex.Helper;
using BravoVex.Properties;
using System;
using System.IO;
using System.Xml.Linq;

namespace BravoVex.MTP_Export
{
    class SymCfgMTPObject : AbstractVisualMTPObject
    {
        private ISymbolConfigVariable _symCfgVar;
        private IPrecompileScope _precompScope;
        private IMetaObjectStub _mosApplication;
        private string _stUserInstanceName;
        private string _stTagName;
        private string _stTagDescription;
        private string _stRefbaseSystemUnitPath;
        /// <summary>
        /// Created once per object, so every instance list call for this variable passes the same
        /// id.
        /// </summary>
        private Guid _instanceGuid = Guid.NewGuid();

        /// <summary>
        /// Throws ArgumentNullException for a null symbol variable or meta object, and
        /// InvalidDataException when no application node is found.
        /// </summary>
        public SymCfgMTPObject(IMetaObject metaObject, ISymbolConfigVariable symCfgVar) : base(
            MTPObjectType.SC_Fb, // prototype will be overriden
            MTP_NULL_OBJECT_ID,
            0, 0, 0, 0,
            "SymbolConfigObject",
            string.Empty)
        {
            if (symCfgVar == null)
                throw new ArgumentNullException(nameof(symCfgVar));

            _symCfgVar = symCfgVar;
            _stRefBaseSystemUnitPathObjectSpecific = string.Empty;
            _stRefbaseSystemUnitPath = string.Empty;
            _stUserInstanceName = symCfgVar.Name;
            // The tag name defaults to the variable name, and the description stays empty.
            _stTagName = _stUserInstanceName;
            _stTagDescription = string.Empty;


            if (metaObject == null)
                throw new ArgumentNullException(nameof(metaObject));

            _mosApplication = TreeHelper.GetApplicationNode(metaObject.ProjectHandle, metaObject.ObjectGuid);
            if (_mosApplication == null)
                throw new InvalidDataException(Resources.ExceptionApplicationNotFound);

            IPreCompileContext compoileCtx = APEnvironment.LanguageModelMgr.GetPrecompileContext(_mosApplication.ObjectGuid);
            _precompScope = new PrecompileScopeWrapper(compoileCtx, compoileCtx.CreatePrecompileScope(Guid.Empty));
            if (_precompScope == null)
                throw new InvalidDataException(Resources.ExceptionPreCompScopeNotFound);

            _bDump = false;
        }

        /// <summary>
        /// Leaves the HMI list unchanged for symbol configuration variables.
        /// </summary>
        protected override void AddObjectDataForHMIList(XElement xel, LDictionary<ushort, AbstractVisualMTPObject> mtpObjectsDict)
        {

        }

        /// <summary>
        /// A null dictionary is replaced by an empty one that ignores case, so the helper always
        /// receives a usable lookup.
        /// </summary>
        protected override void AddFbVarsForInstanceList(XElement xel, LList<int> objectIDs, ref int nObjectIndex, LDictionary<string, string> dict = null)
        {
            if (dict == null)
            {
                dict = new LDictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            }
            MtpFbHelper.AddFbVarsToInstanceList(xel, _mosApplication, _stUserInstanceName, _precompScope, _stTagName, _stTagDescription, false, objectIDs, ref nObjectIndex, _instanceGuid, "", dict);
        }

        protected override void AddFbVarsForSourceList(XDocument xDoc, XElement xel, LList<int> objectIDs)
        {
            MtpFbHelper.AddFbVarsToSourceList(xDoc, xel, _mosApplication, _stUserInstanceName, _precompScope, objectIDs, "");
        }

        /// <summary>
        /// Adds no internal links for this object.
        /// </summary>
        protected override void AddConnectionForInternalLinks(XElement xel, LDictionary<ushort, AbstractVisualMTPObject> mtpObjectsDict)
        {

        }
    }
}
