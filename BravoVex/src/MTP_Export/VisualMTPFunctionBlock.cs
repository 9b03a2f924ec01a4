/*
 * Represents one visualized function block instance during MTP export and writes its parts of the
 * AutomationML output: HMI entries, nozzle links, instance and source list variables, service
 * entries and process-value entries. The constructor reads the UserInstance, TagName and
 * TagDescription arguments, resolves the application and a precompile scope, and registers a
 * reference ID that later export methods look up in the shared PrecompileScopeWrapper. The nozzle
 * methods match descriptors to drawn nozzles and lines before export. For service blocks,
 * PrepareService must run before AddToServiceList and the list methods, because it fills the
 * procedure and parameter lists they iterate and may set the flag that suppresses all export.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BravoVex.Helper;
using BravoVex.MTPManager;
using _3S.CoDeSys;
using _3S.CoDeSys.Core;
using _3S.CoDeSys.Utilities;
using _3S.CoDeSys.ObjectManagerUtilities;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.Core.LanguageModel;
using _3S.CoDeSys.DeviceObject;
using BravoVex.UserInterface;
using static BravoVex.UserInterface.CreateMTPServiceForm;
using BravoVex.MTP_Service;

namespace BravoVex.MTP_Export
{
    /// <summary>
    /// Built from a visual element plus its interface attributes and arguments. It keeps the nozzle
    /// descriptors, the lines and nozzle objects matched to them, and, for services, the
    /// ProcedureObject and ParameterObject lists that PrepareService builds. Objects created inside
    /// PrepareService for referenced instances are instances of this same class, with no nozzles
    /// and a zero rectangle.
    /// </summary>
    class VisualMTPFunctionBlock : AbstractVisualMTPObject
    {
        #region private fields

        /// <summary>
        /// Wrapped precompile scope of the owning application. PrepareService and
        /// PrepareServiceLegacy use it to find the instance declaration, and the instance and
        /// source list methods pass it to MtpFbHelper.
        /// </summary>
        private IPrecompileScope _precompScope = null;
        /// <summary>
        /// Application node found from the meta object in the constructor; its Name becomes the
        /// first element of the name paths given to procedures and parameters.
        /// </summary>
        private IMetaObjectStub _mosApplication = null;

        /// <summary>
        /// Nozzle descriptors of this block. _connectedNozzles is kept as a parallel array of the
        /// same length, and AddFreeNozzle replaces both arrays together.
        /// </summary>
        public BravoVex.Helper.VisuNozzleDescr[] _nozzles;
        /// <summary>
        /// One entry per nozzle-to-line match from AddConnectedLine: Item1 is this block's nozzle
        /// ObjectId, Item2 says which end of the line matched, Item3 is the link name, and Item4 is
        /// the ObjectId of that line end. AddConnectionForInternalLinks turns each entry into one
        /// InternalLink.
        /// </summary>
        LList<Tuple<int, MTPConnectionPlace, string, int>> _connectedLineObjects = new LList<Tuple<int, MTPConnectionPlace, string, int>>();
        /// <summary>
        /// Indexed like _nozzles; slot i holds the drawn nozzle that CheckForConnectedNozzle
        /// matched to descriptor i, or null. AddConnectedNozzles copies that nozzle's rectangle
        /// into the exported nozzle object.
        /// </summary>
        VisualMTPNozzle[] _connectedNozzles;

        /// <summary>
        /// Interface attributes from the visual element or the init list; on non-termination blocks
        /// they feed the EClass data of the HMI entry.
        /// </summary>
        protected LDictionary<string, string> _allInterfaceAttrs;
        /// <summary>
        /// Interface arguments keyed by names such as UserInstance, TagName and TagDescription. The
        /// constructor requires all three keys. Process_VariableValues may replace this dictionary
        /// through a ref call, and PrepareService copies it into the ParameterObjects of referenced
        /// instances.
        /// </summary>
        protected LDictionary<string, string> _allInterfaceArgs;
        /// <summary>
        /// Stays null until PrepareService or PrepareServiceLegacy runs for a VS_Service block, so
        /// every export loop checks for null first.
        /// </summary>
        LList<ProcedureObject> _procedure;
        LList<ParameterObject> _parameter;
        /// <summary>
        /// Fresh GUID per object, passed to MtpFbHelper when this instance's variables are written
        /// to the instance list.
        /// </summary>
        public Guid _instanceGuid = Guid.NewGuid();
        /// <summary>
        /// Taken from the UserInstance argument. Its upper-case form is the key under which the
        /// reference ID is stored and read in PrecompileScopeWrapper.
        /// </summary>
        internal String _stUserInstanceName;
        String _stTagName;
        String _stTagDescription;

        /// <summary>
        /// Written as the ViewType value in the HMI list.
        /// </summary>
        String _stRefbaseSystemUnitPath = String.Empty;              
        /// <summary>
        /// Rotation in degrees set by SetRotationFromName; 0 unless that method picks 90, 180 or
        /// 270.
        /// </summary>
        int _iRotation = 0;
        /// <summary>
        /// Set on a referenced instance by the PrepareService of the service that uses it. Either
        /// flag makes AddToProcessValueList export the instance, and In takes precedence when both
        /// are set.
        /// </summary>
        bool _isProcessValueIn = false;
        bool _isProcessValueOut = false;
        /// <summary>
        /// Set by PrepareService when a simple service ends up with more than one procedure. While
        /// true, the HMI, instance list, source list, service list and process value list methods
        /// return without writing anything.
        /// </summary>
        protected bool _doNotExport = false;
        /// <summary>
        /// When false, the HMI entry is written with Guid.Empty as its RefID instead of the
        /// resolved ID.
        /// </summary>
        protected bool _exportRefID = true;
        #endregion

        #region public constructor

        /// <summary>
        /// Validates and stores the element data, then resolves the application and precompile
        /// scope. Throws InvalidDataException when one of the three required arguments, the
        /// application or the scope is missing, and ArgumentNullException when metaObject is null.
        /// nozzles must not be null, because its Length sizes _connectedNozzles. As a side effect,
        /// a reference ID is generated for the user instance name and stored in
        /// PrecompileScopeWrapper.
        /// </summary>
        public VisualMTPFunctionBlock(MTPObjectType mtpObjectType, int nObjectId, int x, int y, int width, int height, string stName, string stInstanceName,
                    BravoVex.Helper.VisuNozzleDescr[] nozzles,
                    LDictionary<string, string> allInterfaceAttrs,
                    LDictionary<string, string> allInterfaceArgs,
                    IMetaObject metaObject,
                    bool exportRefID)
            : base(mtpObjectType, nObjectId, x, y, width, height, stName, stInstanceName)
        {
            // Picks the RefBaseSystemUnitPath: sink and source blocks become termination topology
            // objects, and every other type is a plain VisualObject.
            if (mtpObjectType.Equals(MTPObjectType.VS_SinkH))            
                _stRefBaseSystemUnitPathObjectSpecific = "TopologyObject/Termination/Sink";
                            
            else if (mtpObjectType.Equals(MTPObjectType.VS_SourceH))            
                _stRefBaseSystemUnitPathObjectSpecific = "TopologyObject/Termination/Source";                
            
            else            
                _stRefBaseSystemUnitPathObjectSpecific = "VisualObject";
            
            _nozzles = nozzles;
            // Starts with every slot null; slots are filled only by later CheckForConnectedNozzle
            // calls.
            _connectedNozzles = new VisualMTPNozzle[_nozzles.Length];

            _allInterfaceAttrs = allInterfaceAttrs;
            _allInterfaceArgs = allInterfaceArgs;
           
            // "UserInstance" is an essential Arg
            String stUserInstance = String.Empty;
            // The missing key's name and the object type go into the exception message, so a block
            // without UserInstance fails here, before any lookup.
            if (!allInterfaceArgs.TryGetValue("UserInstance", out stUserInstance))
                throw new InvalidDataException(string.Format(Properties.Resources.ExceptionVisuArgsNotFound, "UserInstance", mtpObjectType.ToString()));
            _stUserInstanceName = stUserInstance;

            // "TagName" is an essential Arg
            string stTagName = String.Empty;
            if (!allInterfaceArgs.TryGetValue("TagName", out stTagName))
                throw new InvalidDataException(string.Format(Properties.Resources.ExceptionVisuArgsNotFound, "TagName", mtpObjectType.ToString()));
            _stTagName = stTagName;

            // "TagDescription" is an essential Arg
            string stTagDescription = String.Empty;
            if (!allInterfaceArgs.TryGetValue("TagDescription", out stTagDescription))
                throw new InvalidDataException(string.Format(Properties.Resources.ExceptionVisuArgsNotFound, "TagDescription", mtpObjectType.ToString()));
            _stTagDescription = stTagDescription;

            // Quotes are trimmed only when the value starts with one, and then all leading and
            // trailing single and double quotes go. Example: 'Valve1' becomes Valve1, while
            // Valve1' (quote only at the end) is kept unchanged.
            char[] Trimchar = new char[] { '"', '\'' };
            if (_stTagName.StartsWith("\"") || _stTagName.StartsWith("'"))
                _stTagName = _stTagName.Trim(Trimchar);
            if (_stTagDescription.StartsWith("\"") || _stTagDescription.StartsWith("'"))
                _stTagDescription = _stTagDescription.Trim(Trimchar);

            // Replaces the instance name passed to the base constructor with the cleaned tag name,
            // so this.InstanceName-based names, such as the line link names in AddConnectedLine,
            // use the tag.
            _stInstanceName = _stTagName;
             
            // get Application
            if (metaObject == null)
                throw new ArgumentNullException("metaObject");
              
            // Finds the application node above the meta object through its project handle and
            // object GUID; a null result means the element is not below an application.
            _mosApplication = TreeHelper.GetApplicationNode(metaObject.ProjectHandle, metaObject.ObjectGuid);            
            if (_mosApplication == null)
                throw new InvalidDataException(Properties.Resources.ExceptionApplicationNotFound);
           
            // get PrecompileScope
            IPreCompileContext preCompileContext = ((ILanguageModelManager21)APEnvironment.LanguageModelMgr).GetPrecompileContext(_mosApplication.ObjectGuid);
            // The scope is created with Guid.Empty from the application's precompile context and
            // wrapped, so FindDeclaration on it can resolve instance paths across the application.
            _precompScope = new PrecompileScopeWrapper(preCompileContext, preCompileContext.CreatePrecompileScope(Guid.Empty));
            if (_precompScope == null)
                throw new InvalidDataException(Properties.Resources.ExceptionPreCompScopeNotFound);

            // Generates the reference ID for this user instance and stores it under the
            // upper-cased name. AddToServiceList, AddToProcessValueList and PrepareService later
            // read it back with ToUpperInvariant keys.
            Guid refIDBeckhoff = UUIDManager.Instance.GenerateUniqueFbRefId(_stUserInstanceName);

            PrecompileScopeWrapper.SetRefID(_stUserInstanceName.ToUpper(), refIDBeckhoff);  //this is a workaround !!!
            _exportRefID = exportRefID;
        }

        #endregion
        /// <summary>
        /// Exposes the user instance path; PrepareService uses it as the key into the instance-name
        /// dictionaries and as the reference ID lookup key.
        /// </summary>
        public string UserInstanceName
        {
            get { return _stUserInstanceName; }
            set { _stUserInstanceName = value; }
        }


        #region protected methods

        /// <summary>
        /// Writes this block's HMI data into xel, then builds and writes its nozzles. Because
        /// AddConnectedNozzles also stores nozzle objects in mtpObjectsDict, this must run before
        /// AddConnectionForInternalLinks in the non-legacy format, which looks those nozzles up by
        /// ID.
        /// </summary>
        protected override void AddObjectDataForHMIList(XElement xel, LDictionary<ushort, AbstractVisualMTPObject> mtpObjectsDict)
        {
            if (_doNotExport)
                return;

            // Sink and source terminations get no size, rotation, view type or EClass entries;
            // they only get the RefID and their nozzles.
            if (!_mtpObjectType.Equals(MTPObjectType.VS_SinkH) && !_mtpObjectType.Equals(MTPObjectType.VS_SourceH))
            {
                AmlHelper.AddIntegerElement(xel, "Width", string.Format(Properties.Resources.AMLDescrWidth, _stName), 0, _surroundingRect.Width);
                AmlHelper.AddIntegerElement(xel, "Height", string.Format(Properties.Resources.AMLDescrHeight, _stName), 0, _surroundingRect.Height);
                AmlHelper.AddIntegerElement(xel, "Rotation", string.Format(Properties.Resources.AMLDescrRotation, _stName), 0, _iRotation);
                AmlHelper.AddStringElement(xel, "ViewType", Properties.Resources.AMLDescrViewType, String.Empty, _stRefbaseSystemUnitPath, null);

                // Adds the EClass data derived from the interface attributes of this block.
                MtpFbHelper.AddEClassFromVisuAttributes(xel, _allInterfaceAttrs);
            }
            string refIDStr = String.Format(Properties.Resources.AmlDescrRefIDVisualObject, _stUserInstanceName);
            // UUIDManager's GUID for this instance name is preferred; the stored reference ID is
            // used only when that lookup returns Guid.Empty.
            System.Guid cdsGuidInBeckhoffProj = UUIDManager.Instance.GetGuidByFbInstanceName(_stUserInstanceName);

            Guid refIDBeckhoff = cdsGuidInBeckhoffProj;
            if (cdsGuidInBeckhoffProj.CompareTo(Guid.Empty) == 0)
            {
                refIDBeckhoff = PrecompileScopeWrapper.GetRefID(_stUserInstanceName.ToUpperInvariant());
            }
            if (!_exportRefID) //this is the case when MTP export is exported twice, so the second time there is a problem with consistent RefID
                refIDBeckhoff = Guid.Empty;

            AmlHelper.AddRefIDElement(xel, refIDBeckhoff, refIDStr);
            // Each nozzle becomes its own HMI object under the same parent element and is
            // registered in mtpObjectsDict under its ObjectId.
            AddConnectedNozzles(xel, mtpObjectsDict);
        }


        /// <summary>
        /// Emits one InternalLink per recorded nozzle-to-line match. The legacy format derives both
        /// partner GUIDs directly from the recorded object IDs and appends ":Connector". The
        /// current format first resolves both IDs to VisualMTPNozzle objects in mtpObjectsDict and
        /// uses their connectorId values.
        /// </summary>
        protected override void AddConnectionForInternalLinks(XElement xel, LDictionary<ushort, AbstractVisualMTPObject> mtpObjectsDict)
        {
            if (xel == null)
                throw new ArgumentNullException("xel");

            if (_connectedLineObjects != null)
            {
                foreach (Tuple<int, MTPConnectionPlace, string, int> tup in _connectedLineObjects)
                {
                    if (MTPGlobals.UseLegacyMTPFormat)
                    {
                        XElement xelAMLInternalLink = new XElement(MTPGlobals.MTPNamespace + "InternalLink",
                            new XAttribute("Name", tup.Item3),
                            new XAttribute("RefPartnerSideA", UUIDManager.Instance.GetGuidByConnectionPointIndex(tup.Item1).ToString() + ":Connector"),
                            new XAttribute("RefPartnerSideB", UUIDManager.Instance.GetGuidByConnectionPointIndex(tup.Item4).ToString() + ":Connector"));
                        xel.Add(xelAMLInternalLink);
                    }
                    else
                    {
                        VisualMTPNozzle nozzleA = mtpObjectsDict[(ushort)tup.Item1] as VisualMTPNozzle;
                        VisualMTPNozzle nozzleB = mtpObjectsDict[(ushort)tup.Item4] as VisualMTPNozzle;
                        // A match is written only when both IDs resolve to nozzle objects; if
                        // either entry is another object type, that match yields no link and no
                        // message.
                        if (nozzleA != null && nozzleB != null)
                        {
                            XElement xelAMLInternalLink = new XElement(MTPGlobals.MTPNamespace + "InternalLink",
                                new XAttribute("Name", tup.Item3),
                                new XAttribute("RefPartnerSideA", UUIDManager.Instance.GetGuidByConnectionPointIndex( nozzleA.connectorId).ToString()),
                                new XAttribute("RefPartnerSideB", UUIDManager.Instance.GetGuidByConnectionPointIndex( nozzleB.connectorId).ToString()));
                            xel.Add(xelAMLInternalLink);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes this instance's FB variables through MtpFbHelper, then the instance-list entries
        /// of each service-level parameter, then of each procedure, in list order. The tag name is
        /// passed twice and the GUID of this object is used as the instance GUID.
        /// </summary>
        protected override void AddFbVarsForInstanceList(XElement xel, LList<int> objectIDs, ref int nObjectIndex, LDictionary<string, string> dict = null)
        {
            if (_doNotExport)
                return;

            MtpFbHelper.AddFbVarsToInstanceList(xel, _mosApplication, _stUserInstanceName, _precompScope, _stTagName, _stTagDescription, true, objectIDs, ref nObjectIndex, _instanceGuid, _stTagName, _allInterfaceArgs);

            if (_parameter != null)
            {
                foreach (ParameterObject parmObj in _parameter)
                {
                    parmObj.InstanceList(xel);
                }
            }
            if (_procedure != null)
            {
                foreach (ProcedureObject procObj in _procedure)
                {
                    procObj.InstanceList(xel);
                }
            }
        }

        /// <summary>
        /// Same order as the instance list: the FB variables first, then parameters, then
        /// procedures, each adding its source-list entries to xel.
        /// </summary>
        protected override void AddFbVarsForSourceList(XDocument xDoc, XElement xel, LList<int> objectIDs)
        {
            if (_doNotExport)
                return;

            MtpFbHelper.AddFbVarsToSourceList(xDoc, xel, _mosApplication, _stUserInstanceName, _precompScope, objectIDs, _stTagName);

            if (_parameter != null)
            {
                foreach (ParameterObject parmObj in _parameter)
                {
                    parmObj.SourceList(xDoc, xel);
                }
            }
            if (_procedure != null)
            {
                foreach (ProcedureObject procObj in _procedure)
                {
                    procObj.SourceList(xDoc, xel);
                }
            }
        }

        #endregion

        #region public methods

        #region nozzle check methods

        /// <summary>
        /// For every line and every nozzle descriptor, records a match when the descriptor is
        /// linked with the line's start or else its end. Per descriptor and line, only one end is
        /// recorded, and the start wins. Example: nozzle 12 linked to the start of line L1, whose
        /// start has ObjectId 40, adds (12, Start, "&lt;InstanceName&gt;_L1", 40). Calling it again
        /// with the same lines adds duplicate entries.
        /// </summary>
        public void AddConnectedLine(LList<AbstractVisualMTPConnectionLine> mtpLineObjects, int nDistance)
        {
            if (_nozzles.Length == 0)
                return;

            foreach (AbstractVisualMTPConnectionLine mtpLineObject in mtpLineObjects)
            {
                for (int i = 0; i < _nozzles.Length; ++i)
                {
                    if (_nozzles[i].IsLinkedWith(mtpLineObject.Start))
                        _connectedLineObjects.Add(new Tuple<int, MTPConnectionPlace, string, int>(_nozzles[i].ObjectId, MTPConnectionPlace.Start, this.InstanceName + "_" + mtpLineObject.InstanceName, mtpLineObject.Start.ObjectId));
                    else if (_nozzles[i].IsLinkedWith(mtpLineObject.End))
                        _connectedLineObjects.Add(new Tuple<int, MTPConnectionPlace, string, int>(_nozzles[i].ObjectId, MTPConnectionPlace.End, this.InstanceName + "_" + mtpLineObject.InstanceName, mtpLineObject.End.ObjectId));
                }
            }
        }

        /// <summary>
        /// returns true when Nozzle was connected to own nozzle
        /// </summary>
        public bool CheckForConnectedNozzle(VisualMTPNozzle nozzle)
        {
            // Tries descriptors in order. A descriptor of a given connection type only accepts a
            // nozzle of the matching object type, and the first descriptor whose rectangle
            // intersects the nozzle's rectangle takes it. Example: a logical descriptor is skipped
            // for a VS_ConductionNozzle even when the rectangles overlap.
            for (int i = 0; i < _nozzles.Length; ++i)
            {
                if (_nozzles[i].Type == VisuConnectionType.Conduction && (nozzle.ObjectType != MTPObjectType.VS_ConductionNozzle))
                    continue;
                if (_nozzles[i].Type == VisuConnectionType.Logical && (nozzle.ObjectType != MTPObjectType.VS_LogicalNozzle))
                    continue;
                if (_nozzles[i].Type == VisuConnectionType.Measurement && (nozzle.ObjectType != MTPObjectType.VS_MeasurementNozzle))
                    continue;

                if (_nozzles[i].SurroundingRect.IntersectsWith(nozzle.SurroundingRect))
                {
                    // Overwrites any nozzle matched earlier to this slot, so the last matching
                    // call wins for a descriptor.
                    _connectedNozzles[i] = nozzle;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Creates one nozzle object per descriptor: conduction by default, named "Nozzle", or
        /// "MeasurementPoint" or "LogicalPort" for those types. The instance name is the name plus
        /// ObjectId, such as "LogicalPort7". Each object replaces whatever was stored under its ID
        /// in mtpObjectsDict, and then writes its own HMI entry.
        /// </summary>
        internal void AddConnectedNozzles(XElement xel, LDictionary<ushort, AbstractVisualMTPObject> mtpObjectsDict)
        {
            if (xel == null)
                throw new ArgumentNullException("xel");

            for (int i = 0; i < _nozzles.Length; ++i)
            {
                int nX = _nozzles[i].SurroundingRect.X;
                int nY = _nozzles[i].SurroundingRect.Y;
                int nWidth = _nozzles[i].SurroundingRect.Width;
                int nHeight = _nozzles[i].SurroundingRect.Height;
                string stName = "Nozzle";
                MTPObjectType mtpObjectType = MTPObjectType.VS_ConductionNozzle;

                if (_nozzles[i].Type == Helper.VisuConnectionType.Measurement)
                {
                    stName = "MeasurementPoint";
                    mtpObjectType = MTPObjectType.VS_MeasurementNozzle;
                }
                else if (_nozzles[i].Type == Helper.VisuConnectionType.Logical)
                {
                    stName = "LogicalPort";
                    mtpObjectType = MTPObjectType.VS_LogicalNozzle;
                }

                VisualMTPNozzle nozzleObject = new VisualMTPNozzle(mtpObjectType, _nozzles[i].ObjectId, nX, nY,
                                                            nWidth, nHeight, stName, stName + _nozzles[i].ObjectId.ToString());
                // When a drawn nozzle was matched, its rectangle replaces the descriptor's, so the
                // exported position follows the drawing.
                if (i < _connectedNozzles.Length && _connectedNozzles[i] != null)
                    nozzleObject.SurroundingRect = _connectedNozzles[i].SurroundingRect;

                // The ObjectId is cast to ushort to match the dictionary key type that
                // AddConnectionForInternalLinks uses for its lookups.
                mtpObjectsDict[(ushort)_nozzles[i].ObjectId] = nozzleObject;

                if (nozzleObject != null)
                    nozzleObject.AddHMI(xel, mtpObjectsDict);
            }
        }

        /// <summary>
        /// Appends one descriptor. _connectedNozzles is then rebuilt empty at the new length, which
        /// drops all earlier nozzle matches, so free nozzles have to be added before
        /// CheckForConnectedNozzle runs.
        /// </summary>
        public void AddFreeNozzle(VisuNozzleDescr vnd)
        {
            LList<VisuNozzleDescr> listVisuNozzelDescr;
            if (_nozzles != null)
                listVisuNozzelDescr = _nozzles.ToLList();
            else
                listVisuNozzelDescr = new LList<VisuNozzleDescr>();
            listVisuNozzelDescr.Add(vnd);

            _nozzles = listVisuNozzelDescr.ToArray();            
            _connectedNozzles = new VisualMTPNozzle[_nozzles.Length];
        }


        /// <summary>
        /// Returns the field's own array, so changes to its elements by callers are seen by this
        /// object.
        /// </summary>
        public VisuNozzleDescr[] GetAllNozzles()
        {
            return _nozzles;
        }

        #endregion

        /// <summary>
        /// Passes the argument dictionary by ref, so the helper can replace it; the returned
        /// strings are the helper's messages, and the array is empty when it reports none.
        /// </summary>
        public string[] Process_VariableValues()
        {
            LList<string> retErrorList = new LList<string>();
            retErrorList.AddRange(ObjectHelper.Process_VariableValues(ref _allInterfaceArgs));
            return retErrorList.ToArray();
        }

        /// <summary>
        /// Builds procedures and parameters of a VS_Service block from its function block source
        /// text and returns collected error and warning strings. Any other object type returns an
        /// empty array. Referenced instances that are not in the visualization are created as
        /// hidden blocks, added to mtpObjectsNew and registered in both instance-name dictionaries.
        /// Throws InvalidDataException when the instance, its declaration or its FB type cannot be
        /// found.
        /// </summary>
        public string[] PrepareService(IMetaObject metaObject,
                                        ref LDictionary<string, AbstractVisualMTPObject> dInstanceName2MTPObject,
                                        ref LDictionary<string, AbstractVisualMTPObject> dInstanceName2MTPObject_Global,
                                        ref LDictionary<ushort, AbstractVisualMTPObject> _mtpObjects,
                                        ref LDictionary<ushort, AbstractVisualMTPObject> mtpObjectsNew)
        {
            if (MTPGlobals.UseLegacyMTPFormat)
                return this.PrepareServiceLegacy();
            LList<string> retErrorList = new LList<string>();
            #region specific part for service
            if (ObjectType == MTPObjectType.VS_Service)
            {
                // Both lists are created fresh here, so calling PrepareService again discards the
                // previous procedures and parameters.
                _procedure = new LList<ProcedureObject>();
                _parameter = new LList<ParameterObject>();

                       
                string applicationName = _mosApplication.Name;
                string ServicePOU = "";

                IVariable vrbl = null;
                ISignature sig = null;
                IPrecompileScope scope = null;
                // The instance must resolve to a user-defined type such as an FB; otherwise the
                // method throws. ServicePOU is the OrgName of the signature returned with the
                // variable, and it later prefixes member paths when the init-list values are
                // resolved.
                bool bFound =  _precompScope.FindDeclaration(_stUserInstanceName.ToUpperInvariant(), out vrbl, out sig, out scope);
                if (vrbl != null && vrbl.Type != null && vrbl.Type is IUserdefType)
                {

                    // yes one can see a pointer to a FB instance as service
                    ServicePOU = sig.OrgName;
                    
                }
                else
                {
                    throw new InvalidDataException(string.Format(Properties.Resources.ErrorInstanceNotFound, _stUserInstanceName));
                }
                // now we have the application name and the ServicePOU as strings filled


                // this is new way of doing it
                int projectHandle = ObjectHelper.GetActiveProjectHandle();
                bool hasFound = false;
                // Collects every variable declaration of the active project;
                // GetVariableDeclarationsFromPath walks the dotted instance path through them, and
                // the last element returned is the declaration of the path's final segment.
                List<ObjectHelper.POU_VariableDeclaration_S> varDecls = ObjectHelper.GetAllVariableDeclarations(projectHandle);
                List < ObjectHelper.POU_VariableDeclaration_S> thisServiceVarDecl = ObjectHelper.GetVariableDeclarationsFromPath(_stUserInstanceName, varDecls, true, ref hasFound);
                // An empty result or hasFound false both count as not found. hasFound is reused as
                // an out flag by every later path lookup in this method.
                if (thisServiceVarDecl.Count() == 0 || !hasFound)
                {
                    throw new InvalidDataException(string.Format(Properties.Resources.ErrorInstanceNotFound, _stUserInstanceName));
                }
                ObjectHelper.POU_VariableDeclaration_S thisServiceVarDeclSplit = thisServiceVarDecl.Last();
                //// at this point we have all we need to do
                string userInstance = thisServiceVarDeclSplit.m_Name;
                string directServiceCallType = thisServiceVarDeclSplit.m_Type;
                // The service tag name comes from the TagName entry of the instance's init list
                // and falls back to the declared name. One leading and one trailing single quote
                // are then removed.
                string tagName = ObjectHelper.GetPOU_VariableDeclaration_FB_InitList_ElementValue(thisServiceVarDeclSplit, "TagName");
                if (String.IsNullOrEmpty(tagName))
                {
                    tagName = thisServiceVarDeclSplit.m_Name;
                }
                if (tagName.StartsWith("'"))
                {
                    tagName = tagName.Substring( 1);
                }
                if (tagName.EndsWith("'"))
                {
                    tagName = tagName.Substring(0, tagName.Length-1);
                }

                // Handles a value that is empty after stripping. Example: TagName '' loses its
                // leading quote, then its trailing one, and becomes empty, so it falls back to the
                // declared name m_Name.
                if(String.IsNullOrEmpty (tagName))
                {
                    tagName = thisServiceVarDeclSplit.m_Name;
                }
                if (tagName.StartsWith("'"))
                {
                    tagName = tagName.Substring(1);
                }
                if (tagName.EndsWith("'"))
                {
                    tagName = tagName.Substring(0, tagName.Length - 1);
                }
                //// at this point we have all we need to do
                Guid service_POU_OBJ_GUID = ObjectHelper.GetPOUobjectWithName(projectHandle,  directServiceCallType);
                if (service_POU_OBJ_GUID == Guid.Empty)
                {
                    throw new InvalidDataException(string.Format(Properties.Resources.ErrorFBNotFound, directServiceCallType));
                }

                Guid implGuid = Guid.Empty;
                Guid interfaceGuid = Guid.Empty;

                // get the FB_Init method, either inside the "Internal" folder or directly below the POU
                string internalFolderName = "Internal";
                IPSNode internalFolderNode = ObjectHelper.GetChildPSNode(projectHandle, service_POU_OBJ_GUID, internalFolderName);
                IPSNode fbInitNode = null;
                if (internalFolderNode != null && internalFolderNode.IsFolder)
                {
                    interfaceGuid = internalFolderNode.ObjectGuid;
                    fbInitNode = ObjectHelper.GetChildPSNode(projectHandle, interfaceGuid, "FB_Init");
                }
                if (fbInitNode == null)
                {
                    fbInitNode = ObjectHelper.GetChildPSNode(projectHandle, service_POU_OBJ_GUID, "FB_Init");
                }
                if (fbInitNode != null)
                {
                    implGuid = fbInitNode.ObjectGuid;
                }
                // Without FB_Init the method returns early with a single message; _procedure and
                // _parameter stay as the empty lists created above.
                if (implGuid == Guid.Empty)
                {
                    retErrorList.Add("Service " + userInstance + " has no FB_Init method!");
                    return retErrorList.ToArray();
                }

                string interfaceText = ObjectHelper.GetPOU_InterfaceText(projectHandle, service_POU_OBJ_GUID);

                string impText = ObjectHelper.GetPOU_STImplementationText(projectHandle, service_POU_OBJ_GUID);

                // get the text from the method
                string methodInterfaceText = ObjectHelper.GetPOUMethod_InterfaceText(projectHandle, implGuid);

                string methodImplementationText = ObjectHelper.GetPOUMethod_STImplementationText(projectHandle, implGuid);

                // Parses the service POU's declarations and the FB_Init body; together with the
                // name-to-ID dictionary, these drive every MTPService extraction call below.
                List<ObjectHelper.POU_VariableDeclaration_S> varDeclBP = ObjectHelper.ParseForPOU_VariableDeclarations(interfaceText, service_POU_OBJ_GUID, userInstance, false);

                List<ObjectHelper.POU_ImplementationElement_S> impElements = ObjectHelper.ParseForPOU_ImplementationElements(methodImplementationText);

                MTPServiceData_S rdTempParseInfo = new MTPServiceData_S();

                // Fills the FB name, its type and the list of names it extends or implements, all
                // by ref into rdTempParseInfo.
                ObjectHelper.GetPOU_FB_NameAndExtendsImplements(projectHandle, service_POU_OBJ_GUID ,ref rdTempParseInfo.m_Name, ref rdTempParseInfo.m_Type, ref rdTempParseInfo.m_lInherits);

                

                // Maps member names to IDs; the extraction calls below use it to tie elements to
                // procedure IDs.
                Dictionary<string, int> dictName2IDMembers = MTPService.BuildDictionaryName2ID(varDeclBP);

                // if it does not inherit ServiceControl directly we need to add a place for a procedure because GUI does not create the procedure
                if( !rdTempParseInfo.m_lInherits.Contains("servicecontrol", StringComparer.InvariantCultureIgnoreCase))
                {
                    // ID 1 is the ID that the simple-service branch below also gives its
                    // DefaultProcedure.
                    dictName2IDMembers["DefaultProcedure"] = 1;
                }

                // variables
                List<MTPProcedureData_S> lMTPProcedures = MTPService.GetlMTPProcedureDatasFromFB(varDeclBP, impElements, dictName2IDMembers);

                // special handling for SimpleServiceControl and SimpleContinousService
                if (rdTempParseInfo.m_Type.ToLower() == "simpleselfcompletingservicecontrol" ||
                         rdTempParseInfo.m_Type.ToLower() == "simplecontinuousservicecontrol")
                {
                    if (lMTPProcedures.Count == 0)
                    {
                        // add a defaults procedure
                        lMTPProcedures.Add(new MTPProcedureData_S());

                    }
                    // we have at least one that we need to correct
                    MTPProcedureData_S pd = lMTPProcedures.Last();

                    pd.m_Name = "DefaultProcedure";
                    pd.m_ProcedureID = 1;
                    pd.m_TagName = "Default";
                    pd.m_TagDescription = "";
                    // The self-completing flag follows the type: true only for
                    // simpleselfcompletingservicecontrol, false for
                    // simplecontinuousservicecontrol.
                    if (rdTempParseInfo.m_Type.ToLower() == "simpleselfcompletingservicecontrol")
                    {
                        pd.m_IsSelfCompleting = true;
                    }
                    else
                    {
                        pd.m_IsSelfCompleting = false;
                    }
                    
                }

                // Each call returns one element kind (equipment, process values in and out, config
                // parameters, procedure parameters, report values) from the same declarations,
                // FB_Init elements and ID map.
                List<MTPEquipment_S> lMTPEquipmentsFromFB = MTPService.GetlMTPEquipmentsFromFB(varDeclBP, impElements, dictName2IDMembers);

                List<MTPProcessValues_In_S> lMTPProcessValues_InsFromFB = MTPService.GetlMTPProcessValues_InsFromFB(varDeclBP, impElements, dictName2IDMembers);

                List<MTPProcessValues_Out_S> lMTPProcessValues_OutsFromFB = MTPService.GetlMTPProcessValues_OutsFromFB(varDeclBP, impElements, dictName2IDMembers);

                List<MTPConfigParameter_S> lMTPConfigParametersFromFB = MTPService.GetlMTPConfigParametersFromFB(varDeclBP, impElements, dictName2IDMembers);

                List<MTPProcedureParameter_S> lMTPProcedureParametersFromFB = MTPService.GetlMTPProcedureParametersFromFB(varDeclBP, impElements, dictName2IDMembers);

                List<MTPReportValue_S> lMTPReportValuesFromFB = MTPService.GetlMTPReportValuesFromFB(varDeclBP, impElements, dictName2IDMembers);

                // Maps procedure ID to ProcedureObject; every later binding step skips IDs that
                // are not in this dictionary. With a duplicate ID, the later procedure replaces
                // the earlier one here, while both stay in _procedure.
                Dictionary<int, ProcedureObject> dictProcedures = new Dictionary<int, ProcedureObject>();
                

                foreach (MTPProcedureData_S pd in lMTPProcedures)
                {
                    // create a instance info for linking back to the source code
                    LDictionary<string, string> dInstanceInfo = ObjectHelper.ConvertPOU_VariableDeclaration_InitLists2LDictionary(MTPService.ConvertMTPProcedureData(pd), true);
                    dInstanceInfo["ProcedureID"] = pd.m_ProcedureID.ToString();
                    dInstanceInfo.Add("UserInstance", userInstance + "." + pd.m_Name);

                    ProcedureObject po = new ProcedureObject(pd.m_TagName, dInstanceInfo, new string[] { applicationName, ServicePOU, tagName, pd.m_TagName });
                    // Check messages are collected, not thrown, so one bad procedure does not stop
                    // the others.
                    retErrorList.AddRange(po.Check());

                    this._procedure.Add(po);
                    dictProcedures[pd.m_ProcedureID] = po;                    
                }

                // variables
                foreach (MTPEquipment_S lMTPEquipmentsFromFB_item in lMTPEquipmentsFromFB)
                {
                    string sValue = "";
                    foreach (Tuple<string, string> tup in ObjectHelper.GetPOU_VariableDeclaration_InitLists(thisServiceVarDeclSplit))
                    {
                        if(tup.Item1.Equals(lMTPEquipmentsFromFB_item.m_Name, StringComparison.OrdinalIgnoreCase))
                        {
                            sValue = tup.Item2.Trim();
                            break;
                        }
                    }
                    // Members with no init-list value are reported and skipped, so a missing
                    // assignment never stops the other members.
                    if (sValue == "")
                    {
                        retErrorList.Add("No value for: " + lMTPEquipmentsFromFB_item.m_Name + " for service: " + userInstance);
                        continue;
                    }
                    if(sValue.ToLower().StartsWith("adr("))
                    {
                        sValue = sValue.Substring(4).Trim();
                    }
                    // The trailing ) is removed even when the value had no ADR( prefix.
                    if (sValue.EndsWith(")"))
                    {
                        sValue = sValue.Substring(0, sValue.Length-1).Trim();
                    }

                    string fqn = ServicePOU + "." + sValue;
                    List<ObjectHelper.POU_VariableDeclaration_S> varDecl = ObjectHelper.GetVariableDeclarationsFromPath(fqn, varDecls, true, ref hasFound);
                    if (varDecl.Count() == 0 || !hasFound)
                    {
                        fqn = sValue;
                        varDecl = ObjectHelper.GetVariableDeclarationsFromPath(fqn, varDecls, true, ref hasFound);
                        if (varDecl.Count() == 0 || !hasFound)
                        {
                            retErrorList.Add("Could not find: " + lMTPEquipmentsFromFB_item.m_Name + " element: " + sValue + " for service: " + userInstance);
                            continue;
                        }
                    }

                    // now we have a variable declaration
                    ObjectHelper.POU_VariableDeclaration_S varDeclEF = varDecl.Last();

                    VisualMTPFunctionBlock vmfb = null;
                    
                    // Instances missing from the local visualization dictionary are created as
                    // hidden blocks so they can still be exported as parameters, and a warning is
                    // recorded.
                    if (!dInstanceName2MTPObject.ContainsKey(fqn))
                    {
                        retErrorList.Add("Warning: element " + fqn + " is not in visualization");                                                  
                        MTPObjectType mtpObjectType = MTPExport.GetMTPObjectTypeFromType(varDeclEF.m_Type);
                        VisuNozzleDescr[] noNozzles = new VisuNozzleDescr[0];
                        // Attributes come from the raw init list; the arguments start from the
                        // same list and then take in the converted init-list entries of the
                        // declaration as well.
                        LDictionary<string, string> dictAllInterfaceAttrs = ObjectHelper.ConvertList2LDictionary(varDeclEF.m_ltInitializerList, false);

                        LDictionary<string, string> dictAllInterfaceArgs = ObjectHelper.ConvertList2LDictionary(varDeclEF.m_ltInitializerList, false);
                        ObjectHelper.AddToLDictionary(ObjectHelper.ConvertPOU_VariableDeclaration_InitLists2LDictionary(varDeclEF, true), ref dictAllInterfaceArgs);

                        string tmp;
                        // Missing arguments get defaults: UserInstance is the resolved path,
                        // TagName is its last segment, and TagDescription is the declared type
                        // name.
                        if (!dictAllInterfaceArgs.ContainsKey("UserInstance"))
                            dictAllInterfaceArgs.Add("UserInstance", fqn);
                        if (!dictAllInterfaceArgs.ContainsKey("TagName"))
                            dictAllInterfaceArgs.Add("TagName", TagNameFromInstanceName(fqn));
                        if (!dictAllInterfaceArgs.ContainsKey("TagDescription"))
                            dictAllInterfaceArgs.Add("TagDescription", varDeclEF.m_Type);

                        // Strips every leading and trailing quote of either kind, unlike the
                        // constructor, which trims only when the value starts with one. Example:
                        // "'P1'" with both quote kinds becomes P1. An empty result falls back to
                        // the last path segment.
                        tmp = dictAllInterfaceArgs["TagName"];
                        while (tmp.StartsWith("'") || tmp.StartsWith("\""))
                            tmp = tmp.Substring(1);
                        while (tmp.EndsWith("'") || tmp.EndsWith("\""))
                            tmp = tmp.Substring(0, tmp.Length - 1);
                        if (string.IsNullOrEmpty(tmp))
                            tmp = TagNameFromInstanceName(fqn);
                        dictAllInterfaceArgs["TagName"] = tmp;

                        tmp = dictAllInterfaceArgs["TagDescription"];
                        while (tmp.StartsWith("'") || tmp.StartsWith("\""))
                            tmp = tmp.Substring(1);
                        while (tmp.EndsWith("'") || tmp.EndsWith("\""))
                            tmp = tmp.Substring(0, tmp.Length - 1);
                        dictAllInterfaceArgs["TagDescription"] = tmp;


                        if (dictAllInterfaceArgs.Count < 1)
                        {
                            throw new InvalidDataException(Properties.Resources.ExceptionNoFBInstanceSet);
                        }

                        // Picks the highest object ID free in both dictionaries, counting down
                        // from ushort.MaxValue. Example: with 65535 and 65534 taken, 65533 is
                        // used. The search stops at 1; if that ID is also taken, this member is
                        // skipped without a message.
                        ushort targetObjectId = (ushort)65535;
                        for (; targetObjectId > 1; targetObjectId--)
                            if (!_mtpObjects.ContainsKey(targetObjectId) && !mtpObjectsNew.ContainsKey(targetObjectId))
                                break;
                        if (_mtpObjects.ContainsKey(targetObjectId) || mtpObjectsNew.ContainsKey(targetObjectId))
                            continue;

                        // The nested constructor repeats the argument, application and scope
                        // checks and generates the reference ID for the new instance path.
                        vmfb = new VisualMTPFunctionBlock(mtpObjectType, targetObjectId, 0, 0, 0, 0, // no position -> Pos 0,0 and 0,0 extent
                                            fqn, dictAllInterfaceArgs["TagName"], noNozzles, dictAllInterfaceAttrs, dictAllInterfaceArgs, metaObject, true);
                        vmfb._notInHMI = true;    // dont export it in hmi  
                        mtpObjectsNew.Add(targetObjectId, vmfb);
                        // Registering in both dictionaries makes later members and other services
                        // that resolve the same path reuse this object instead of creating
                        // another.
                        if (!string.IsNullOrEmpty(vmfb.UserInstanceName))
                        {
                            dInstanceName2MTPObject[vmfb.UserInstanceName] = vmfb;
                            dInstanceName2MTPObject_Global[vmfb.UserInstanceName] = vmfb;
                        }
                    }
                    else
                    {
                        vmfb = dInstanceName2MTPObject_Global[fqn] as VisualMTPFunctionBlock; //this is important, because maybe vmfb is a subservice and therefore not existant in local dictionary
                    }
                    

                    if (vmfb == null)
                    {
                        retErrorList.Add("Problem with element: " + fqn);
                        continue;
                    }

                    // add it to all Procedures needed
                    if (lMTPEquipmentsFromFB_item.m_lProcedureIDs.Count > 0)
                    {
                        foreach (int i in lMTPEquipmentsFromFB_item.m_lProcedureIDs)
                        {
                            if (dictProcedures.ContainsKey(i))
                            {
                                LDictionary<string, string> newparms = vmfb._allInterfaceArgs.ToLDictionary(dwItem => dwItem.Key, dwItem => dwItem.Value);

                                newparms["ProcedureID"] = i.ToString();
                                ParameterObject newParam = new ParameterObject(lMTPEquipmentsFromFB_item.m_Type, vmfb._stTagName, true, true, false, newparms,
                                    new string[] { applicationName, ServicePOU, tagName, vmfb._stTagName });


                                Guid refIDBeckhoff = PrecompileScopeWrapper.GetRefID(vmfb.UserInstanceName.ToUpperInvariant());

                                newParam.SetGuid(refIDBeckhoff);
                                newParam.NeedsExternalInstance = (vmfb.UserInstanceName);
                                // add more Infos
                                retErrorList.AddRange(newParam.Check());
                                dictProcedures[i].SetParameter(newParam);
                            }
                        }
                    }
                }

                // process values in
                foreach (MTPProcessValues_In_S lMTPProcessValues_InsFromFB_item in lMTPProcessValues_InsFromFB)
                {
                    string sValue = "";
                    foreach (Tuple<string, string> tup in ObjectHelper.GetPOU_VariableDeclaration_InitLists(thisServiceVarDeclSplit))
                    {
                        if (tup.Item1.Equals(lMTPProcessValues_InsFromFB_item.m_Name, StringComparison.OrdinalIgnoreCase))
                        {
                            sValue = tup.Item2.Trim();
                            break;
                        }
                    }
                    if (sValue == "")
                    {
                        retErrorList.Add("No value for: " + lMTPProcessValues_InsFromFB_item.m_Name + " for service: " + userInstance);
                        continue;
                    }
                    if (sValue.ToLower().StartsWith("adr("))
                    {
                        sValue = sValue.Substring(4).Trim();
                    }
                    if (sValue.EndsWith(")"))
                    {
                        sValue = sValue.Substring(0, sValue.Length - 1).Trim();
                    }


                    string fqn = ServicePOU + "." + sValue;
                    List<ObjectHelper.POU_VariableDeclaration_S> varDecl = ObjectHelper.GetVariableDeclarationsFromPath(fqn, varDecls, true, ref hasFound);
                    if (varDecl.Count() == 0 || !hasFound)
                    {
                        fqn = sValue;
                        varDecl = ObjectHelper.GetVariableDeclarationsFromPath(fqn, varDecls, true, ref hasFound);
                        if (varDecl.Count() == 0 || !hasFound)
                        {
                            retErrorList.Add("Could not find: " + lMTPProcessValues_InsFromFB_item.m_Name + " element: " + sValue + " for service: " + userInstance);
                            continue;
                        }
                    }

                    // now we have a variable declaration
                    ObjectHelper.POU_VariableDeclaration_S varDeclEF = varDecl.Last();

                    VisualMTPFunctionBlock vmfb = null;
                    if (!dInstanceName2MTPObject.ContainsKey(fqn))
                    {
                        MTPObjectType mtpObjectType = MTPExport.GetMTPObjectTypeFromType(varDeclEF.m_Type);
                        VisuNozzleDescr[] noNozzles = new VisuNozzleDescr[0];
                        List<Tuple<string, string>> lInitElements = ObjectHelper.GetPOU_VariableDeclaration_InitLists(varDeclEF);
                        LDictionary<string, string> dictAllInterfaceAttrs = ObjectHelper.ConvertList2LDictionary(lInitElements, false);
                        
                        LDictionary<string, string> dictAllInterfaceArgs = ObjectHelper.ConvertList2LDictionary(lInitElements, false);
                        if (!dictAllInterfaceArgs.ContainsKey("UserInstance"))
                            dictAllInterfaceArgs.Add("UserInstance", fqn);
                        if (!dictAllInterfaceArgs.ContainsKey("TagName"))
                            dictAllInterfaceArgs.Add("TagName", sValue);
                        if (!dictAllInterfaceArgs.ContainsKey("TagDescription"))
                            dictAllInterfaceArgs.Add("TagDescription", varDeclEF.m_Type);

                        string tmp = dictAllInterfaceArgs["TagName"];
                        while (tmp.StartsWith("'") || tmp.StartsWith("\""))
                            tmp = tmp.Substring(1);
                        while (tmp.EndsWith("'") || tmp.EndsWith("\""))
                            tmp = tmp.Substring(0, tmp.Length - 1);
                        if (string.IsNullOrEmpty(tmp))
                            tmp = sValue;
                        dictAllInterfaceArgs["TagName"] = tmp;

                        tmp = dictAllInterfaceArgs["TagDescription"];
                        while (tmp.StartsWith("'") || tmp.StartsWith("\""))
                            tmp = tmp.Substring(1);
                        while (tmp.EndsWith("'") || tmp.EndsWith("\""))
                            tmp = tmp.Substring(0, tmp.Length - 1);
                        dictAllInterfaceArgs["TagDescription"] = tmp;

                        if (dictAllInterfaceArgs.Count < 1)
                        {
                            throw new InvalidDataException(Properties.Resources.ExceptionNoFBInstanceSet);
                        }

                        ushort targetObjectId = (ushort)65535;
                        for (; targetObjectId > 1; targetObjectId--)
                            if (!_mtpObjects.ContainsKey(targetObjectId) && !mtpObjectsNew.ContainsKey(targetObjectId))
                                break;
                        if (_mtpObjects.ContainsKey(targetObjectId) || mtpObjectsNew.ContainsKey(targetObjectId))
                            continue;

                        vmfb = new VisualMTPFunctionBlock(mtpObjectType, targetObjectId, 0, 0, 0, 0, // no position -> Pos 0,0 and 0,0 extent
                                            fqn, fqn, noNozzles, dictAllInterfaceAttrs, dictAllInterfaceArgs, metaObject, true);
                        vmfb._notInHMI = true;    // dont export it in hmi  
                        mtpObjectsNew.Add(targetObjectId, vmfb);
                        if (!string.IsNullOrEmpty(vmfb.UserInstanceName))
                        {
                            dInstanceName2MTPObject[vmfb.UserInstanceName] = vmfb;
                            dInstanceName2MTPObject_Global[vmfb.UserInstanceName] = vmfb;
                        }
                    }
                    else
                    {
                        vmfb = dInstanceName2MTPObject[fqn] as VisualMTPFunctionBlock;
                    }

                    if (vmfb == null)
                    {
                        retErrorList.Add("Problem with element: " + fqn);
                        continue;
                    }

                    // Marks the referenced block so that its own AddToProcessValueList call
                    // exports it as ProcessValueIn.
                    vmfb._isProcessValueIn = true;
                    // add it to all Procedures needed
                    if (lMTPProcessValues_InsFromFB_item.m_lProcedureIDs.Count > 0)
                    {
                        foreach (int i in lMTPProcessValues_InsFromFB_item.m_lProcedureIDs)
                        {
                            if (dictProcedures.ContainsKey(i))
                            {
                                // this is real true instance
                                LDictionary<string, string> newparms = vmfb._allInterfaceArgs.ToLDictionary(dwItem => dwItem.Key, dwItem => dwItem.Value);
                                
                                
                                newparms["ProcedureID"] = i.ToString();
                                ParameterObject newParam = new ParameterObject(lMTPProcessValues_InsFromFB_item.m_Type, lMTPProcessValues_InsFromFB_item.m_Name, true, false, false, newparms,
                                    new string[] { applicationName, ServicePOU, tagName, lMTPProcessValues_InsFromFB_item.m_Name });

                                Guid refIDBeckhoff = PrecompileScopeWrapper.GetRefID(vmfb.UserInstanceName.ToUpperInvariant());
                                newParam.SetGuid(refIDBeckhoff);
                                // add more Infos
                                retErrorList.AddRange(newParam.Check());
                                dictProcedures[i].SetParameter(newParam);
                            }
                        }
                    }
                }
                //process values out
                foreach (MTPProcessValues_Out_S lMTPProcessValues_OutsFromFB_item in lMTPProcessValues_OutsFromFB)
                {
                    string sValue = "";
                    foreach (Tuple<string, string> tup in ObjectHelper.GetPOU_VariableDeclaration_InitLists(thisServiceVarDeclSplit))
                    {
                        if (tup.Item1.Equals(lMTPProcessValues_OutsFromFB_item.m_Name, StringComparison.OrdinalIgnoreCase))
                        {
                            sValue = tup.Item2.Trim();
                            break;
                        }
                    }
                    if (sValue == "")
                    {
                        retErrorList.Add("No value for: " + lMTPProcessValues_OutsFromFB_item.m_Name + " for service: " + userInstance);
                        continue;
                    }

                    if (sValue.ToLower().StartsWith("adr("))
                    {
                        sValue = sValue.Substring(4).Trim();
                    }
                    if (sValue.EndsWith(")"))
                    {
                        sValue = sValue.Substring(0, sValue.Length - 1).Trim();
                    }


                    string fqn = ServicePOU + "." + sValue;
                    List<ObjectHelper.POU_VariableDeclaration_S> varDecl = ObjectHelper.GetVariableDeclarationsFromPath(fqn, varDecls, true, ref hasFound);
                    if (varDecl.Count() == 0 || !hasFound)
                    {
                        fqn = sValue;
                        varDecl = ObjectHelper.GetVariableDeclarationsFromPath(fqn, varDecls, true, ref hasFound);
                        if (varDecl.Count() == 0 || !hasFound)
                        {
                            retErrorList.Add("Could not find: " + lMTPProcessValues_OutsFromFB_item.m_Name + " element: " + sValue + " for service: " + userInstance);
                            continue;
                        }
                    }

                    // now we have a variable declaration
                    ObjectHelper.POU_VariableDeclaration_S varDeclEF = varDecl.Last();

                    VisualMTPFunctionBlock vmfb = null;
                    if (!dInstanceName2MTPObject.ContainsKey(fqn))
                    {
                        MTPObjectType mtpObjectType = MTPExport.GetMTPObjectTypeFromType(varDeclEF.m_Type);
                        VisuNozzleDescr[] noNozzles = new VisuNozzleDescr[0];
                        List<Tuple<string, string>> lInitElements = ObjectHelper.GetPOU_VariableDeclaration_InitLists(varDeclEF);
                        LDictionary<string, string> dictAllInterfaceAttrs = ObjectHelper.ConvertList2LDictionary(lInitElements, false);

                        LDictionary<string, string> dictAllInterfaceArgs = ObjectHelper.ConvertList2LDictionary(lInitElements, false);
                        if (!dictAllInterfaceArgs.ContainsKey("UserInstance"))
                            dictAllInterfaceArgs.Add("UserInstance", fqn);
                        if (!dictAllInterfaceArgs.ContainsKey("TagName"))
                            dictAllInterfaceArgs.Add("TagName", sValue);
                        if (!dictAllInterfaceArgs.ContainsKey("TagDescription"))
                            dictAllInterfaceArgs.Add("TagDescription", varDeclEF.m_Type);

                        string tmp = dictAllInterfaceArgs["TagName"];
                        while (tmp.StartsWith("'") || tmp.StartsWith("\""))
                            tmp = tmp.Substring(1);
                        while (tmp.EndsWith("'") || tmp.EndsWith("\""))
                            tmp = tmp.Substring(0, tmp.Length - 1);
                        if (string.IsNullOrEmpty(tmp))
                            tmp = sValue;
                        dictAllInterfaceArgs["TagName"] = tmp;

                        tmp = dictAllInterfaceArgs["TagDescription"];
                        while (tmp.StartsWith("'") || tmp.StartsWith("\""))
                            tmp = tmp.Substring(1);
                        while (tmp.EndsWith("'") || tmp.EndsWith("\""))
                            tmp = tmp.Substring(0, tmp.Length - 1);
                        dictAllInterfaceArgs["TagDescription"] = tmp;

                        if (dictAllInterfaceArgs.Count < 1)
                        {
                            throw new InvalidDataException(Properties.Resources.ExceptionNoFBInstanceSet);
                        }

                        ushort targetObjectId = (ushort)65535;
                        for (; targetObjectId > 1; targetObjectId--)
                            if (!_mtpObjects.ContainsKey(targetObjectId) && !mtpObjectsNew.ContainsKey(targetObjectId))
                                break;
                        if (_mtpObjects.ContainsKey(targetObjectId) || mtpObjectsNew.ContainsKey(targetObjectId))
                            continue;

                        vmfb = new VisualMTPFunctionBlock(mtpObjectType, targetObjectId, 0, 0, 0, 0, // no position -> Pos 0,0 and 0,0 extent
                                            fqn, fqn, noNozzles, dictAllInterfaceAttrs, dictAllInterfaceArgs, metaObject, true);
                        vmfb._notInHMI = true;    // dont export it in hmi  
                        mtpObjectsNew.Add(targetObjectId, vmfb);
                        if (!string.IsNullOrEmpty(vmfb.UserInstanceName))
                        {
                            dInstanceName2MTPObject[vmfb.UserInstanceName] = vmfb;
                            dInstanceName2MTPObject_Global[vmfb.UserInstanceName] = vmfb;
                        }
                    }
                    else
                    {
                        vmfb = dInstanceName2MTPObject[fqn] as VisualMTPFunctionBlock;
                    }

                    if (vmfb == null)
                    {
                        retErrorList.Add("Problem with element: " + fqn);
                        continue;
                    }


                    vmfb._isProcessValueOut = true;
                    // add it to all Procedures needed
                    if (lMTPProcessValues_OutsFromFB_item.m_lProcedureIDs.Count > 0)
                    {
                        foreach (int i in lMTPProcessValues_OutsFromFB_item.m_lProcedureIDs)
                        {
                            if (dictProcedures.ContainsKey(i))
                            {
                                LDictionary<string, string> newparms = vmfb._allInterfaceArgs.ToLDictionary(dwItem => dwItem.Key, dwItem => dwItem.Value);
                                
                                
                                newparms["ProcedureID"] = i.ToString();

                                ParameterObject newParam = new ParameterObject(lMTPProcessValues_OutsFromFB_item.m_Type, lMTPProcessValues_OutsFromFB_item.m_Name, true, false, true, newparms,
                                    new string[] { applicationName, ServicePOU, tagName, lMTPProcessValues_OutsFromFB_item.m_Name });
                                Guid refIDBeckhoff = PrecompileScopeWrapper.GetRefID(vmfb.UserInstanceName.ToUpperInvariant());
                                newParam.SetGuid(refIDBeckhoff);
                                // add more Infos
                                retErrorList.AddRange(newParam.Check());
                                dictProcedures[i].SetParameter(newParam);
                            }

                        }
                    }
                }

                #region config parameters, procedure parameters, Report values

                //gets the configuration parameters
                foreach (MTPConfigParameter_S lMTPConfigParametersFromFB_item in lMTPConfigParametersFromFB)
                {

                    // convert the MTP_Config_S to POU_VariableDeclaration_S

                    ObjectHelper.POU_VariableDeclaration_S varDeclEF = MTPService.ConvertMTPConfigParameter2POU_VariableDeclaration(lMTPConfigParametersFromFB_item);

                    // create a LDictonary from the variable with TagName, TagDesctiption and so on
                    LDictionary<string, string> dictAllInterfaceArgs = 
                        ObjectHelper.ConvertList2LDictionary(ObjectHelper.GetPOU_VariableDeclaration_InitLists(varDeclEF), false);
                    
                    dictAllInterfaceArgs["ProcedureID"] = "";

                    // Add is used for UserInstance, so the path is always userInstance.member.
                    dictAllInterfaceArgs.Add("UserInstance", userInstance + "." + lMTPConfigParametersFromFB_item.m_Name);

                    retErrorList.AddRange(ObjectHelper.Process_VariableValues(ref dictAllInterfaceArgs));
                    ParameterObject newParam = new ParameterObject(lMTPConfigParametersFromFB_item.m_Type, lMTPConfigParametersFromFB_item.m_TagName, false, false, false, dictAllInterfaceArgs,
                     new string[] { applicationName, ServicePOU, tagName, lMTPConfigParametersFromFB_item.m_TagName });
                    // add more Infos
                    retErrorList.AddRange(newParam.Check());

                    _parameter.Add(newParam);
                }
                //gets the procedure parameters
                foreach (MTPProcedureParameter_S lMTPProcedureParametersFromFB_item in lMTPProcedureParametersFromFB)
                {

                    // convert the MTP_Config_S to POU_VariableDeclaration_S

                    ObjectHelper.POU_VariableDeclaration_S varDeclEF =
                        MTPService.ConvertMTPProcedureParameter2POU_VariableDeclaration(lMTPProcedureParametersFromFB_item);

                    // create a LDictonary from the variable with TagName, TagDesctiption and so on
                    LDictionary<string, string> dictAllInterfaceArgs =
                        ObjectHelper.ConvertList2LDictionary(ObjectHelper.GetPOU_VariableDeclaration_InitLists(varDeclEF), false);

                    dictAllInterfaceArgs.Add("UserInstance", userInstance + "." + lMTPProcedureParametersFromFB_item.m_Name);
                    retErrorList.AddRange(ObjectHelper.Process_VariableValues(ref dictAllInterfaceArgs));

                    if (lMTPProcedureParametersFromFB_item.m_lProcedureIDs.Count > 0)
                    {
                        bool bFirstDone = false;
                        foreach (int i in lMTPProcedureParametersFromFB_item.m_lProcedureIDs)
                        {
                            if (dictProcedures.ContainsKey(i))
                            {
                                // create a instance info for linking back to the source code

                                LDictionary<string, string> dictInstanceInfo = dictAllInterfaceArgs.ToLDictionary(dwItem => dwItem.Key, dwItem => dwItem.Value);

                                dictInstanceInfo["ProcedureID"] = i.ToString();


                                ParameterObject newParam = new ParameterObject(lMTPProcedureParametersFromFB_item.m_Type, lMTPProcedureParametersFromFB_item.m_TagName, bFirstDone, false, false, dictInstanceInfo,
                                 new string[] { applicationName, ServicePOU, tagName, lMTPProcedureParametersFromFB_item.m_TagName });
                                // add more Infos
                                retErrorList.AddRange(newParam.Check());
                                dictProcedures[i].SetParameter(newParam);
                                bFirstDone = true;

                            }
                        }
                    }

                }

                //gets the report values
                foreach (MTPReportValue_S lMTPReportValuesFromFB_item in lMTPReportValuesFromFB)
                {

                    // convert the MTP_Config_S to POU_VariableDeclaration_S

                    ObjectHelper.POU_VariableDeclaration_S varDeclEF =
                        MTPService.ConvertMTPReportValue2POU_VariableDeclaration(lMTPReportValuesFromFB_item);

                    // create a LDictonary from the variable with TagName, TagDesctiption and so on
                    LDictionary<string, string> dictAllInterfaceArgs =
                        ObjectHelper.ConvertList2LDictionary(ObjectHelper.GetPOU_VariableDeclaration_InitLists(varDeclEF), false);

                    dictAllInterfaceArgs.Add("UserInstance", userInstance + "." + lMTPReportValuesFromFB_item.m_Name);
                    retErrorList.AddRange(ObjectHelper.Process_VariableValues(ref dictAllInterfaceArgs));
                    if (lMTPReportValuesFromFB_item.m_lProcedureIDs.Count > 0)
                    {
                        bool bFirstDone = false;
                        foreach (int i in lMTPReportValuesFromFB_item.m_lProcedureIDs)
                        {
                            if (dictProcedures.ContainsKey(i))
                            {
                                // create a instance info for linking back to the source code

                                LDictionary<string, string> dictInstanceInfo = dictAllInterfaceArgs.ToLDictionary(dwItem => dwItem.Key, dwItem => dwItem.Value);

                                dictInstanceInfo["ProcedureID"] = i.ToString();


                                ParameterObject newParam = new ParameterObject(lMTPReportValuesFromFB_item.m_Type, lMTPReportValuesFromFB_item.m_TagName, bFirstDone, false, false, dictInstanceInfo,
                                 new string[] { applicationName, ServicePOU, tagName, lMTPReportValuesFromFB_item.m_TagName });
                                // add more Infos
                                retErrorList.AddRange(newParam.Check());
                                dictProcedures[i].SetParameter(newParam);
                                bFirstDone = true;

                            }
                        }
                    }
                }
                #endregion

                // The simple types are tested first because their names also contain
                // servicecontrol. A simple service with more than one procedure is reported and
                // marked _doNotExport, which silences every export method of this block.
                if (rdTempParseInfo.m_Type.IndexOf("simpleselfcompletingservicecontrol", StringComparison.OrdinalIgnoreCase) >= 0 ||
                         rdTempParseInfo.m_Type.IndexOf("simplecontinuousservicecontrol", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    if (lMTPProcedures.Count > 1)
                    {
                        retErrorList.Add("Simple Service " + userInstance + " has more than one Procedure!");
                        _doNotExport = true;
                    }
                }
                else if (rdTempParseInfo.m_Type.IndexOf("servicecontrol", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    // For other service control types, procedure IDs are only checked for
                    // uniqueness here; parameters were already bound through dictProcedures.
                    if (_procedure.Count > 0)
                    {
                        // check for unique ProcedureID to assign the parameters correctly to the procedure Object
                        LDictionary<string, ProcedureObject> dictIDProcedures = new LDictionary<string, ProcedureObject>();
                        foreach (ProcedureObject proc in _procedure)
                        {
                            string pid = proc.ProcedureID;
                            if (!string.IsNullOrEmpty(pid))
                            {
                                if (dictIDProcedures.ContainsKey(pid))
                                {
                                    retErrorList.Add("procedure : " + proc.FullName + " : has not unique ProcedureID : " + pid);
                                }
                                else
                                {
                                    dictIDProcedures.Add(pid, proc);
                                }
                            }
                        }
                    }
                    else
                    {
                        retErrorList.Add("service : " + userInstance + " : has no procedures");
                    }
                }
                else
                {
                    // Types matching neither pattern only add a message; the procedures and
                    // parameters built above are kept.
                    retErrorList.Add("Service " + userInstance + " does derrive from unknown base Service!");
                }


            }
            #endregion specific part
            return retErrorList.ToArray();
        }
        /// <summary>
        /// Returns the part after the last dot. Example: App.Svc.fbValve gives fbValve. A name
        /// without a dot is returned whole, a trailing dot yields "", and null or empty input
        /// returns "".
        /// </summary>
        public static string TagNameFromInstanceName(string instanceName)
        {
            if (string.IsNullOrEmpty(instanceName))
                return "";
            int li = instanceName.LastIndexOf(".");
            if (li >= 0)
            {
                return instanceName.Substring(li + 1);
            }
            return instanceName;
        }
        /// <summary>
        /// Legacy variant of PrepareService, driven by compiled signatures instead of source text.
        /// Members are sorted by type name into procedures, service-level parameters and
        /// procedure-bound parameters, and the latter are bound by their LinkProcedureID. Returns
        /// messages; throws InvalidDataException when the FB signature is missing.
        /// </summary>
        public string[] PrepareServiceLegacy()
        {
            LList<string> retErrorList = new LList<string>();

            #region specific part for service
            if (ObjectType == MTPObjectType.VS_Service)
            {
                IVariable vrbl = null;
                ISignature sig = null;
                IPrecompileScope scope = null;
                bool bFound = _precompScope.FindDeclaration(_stUserInstanceName.ToUpperInvariant(), out vrbl, out sig, out scope);
                if (vrbl != null && vrbl.Type != null && vrbl.Type is IUserdefType)
                {
                    // Looks up the compiled signature of the FB type through the precompile ID of
                    // the user-defined type.
                    ISignature6 sigFB = ((ILanguageModelManager22)APEnvironment.LanguageModelMgr).GetSignatureForPrecompileID(((IUserdefType)vrbl.Type).SignatureId);
                    if (sigFB != null)
                    {
                        // The lower-cased base expression is split into namespace and name parts;
                        // later checks compare against the lower-cased forms of the expected
                        // names.
                        string[] sSigFBBase = sigFB.BaseExpression.ToString().ToLowerInvariant().Split(new char[] { '.' });
                        // A base with no namespace but ending in servicecontrol is treated as if
                        // it were in the ZalleviaPAToolkit namespace.
                        if (sSigFBBase.Length == 1 && sSigFBBase[0].EndsWith("servicecontrol"))
                        {
                            sSigFBBase = new string[] { "ZalleviaPAToolkit".ToLowerInvariant(), sSigFBBase[0] };
                        }
                        // A single-element base with another suffix is not processed here
                        // or below.
                        if (sSigFBBase.Length > 1 && sSigFBBase[1].Equals("basicservicecontrol"))
                        {
                            // For basicservicecontrol, the FB's own name takes the place of the
                            // base name. Example: OrgName ns.SimpleContinuousServiceControl yields
                            // simplecontinuousservicecontrol. A name without exactly two parts
                            // uses its first part.
                            string[] sSigFB = sigFB.OrgName.ToLowerInvariant().Split(new char[] { '.' });
                            if (sSigFB.Length == 2)
                            {
                                sSigFBBase[1] = sSigFB[1].ToLowerInvariant();
                            }
                            else
                            {
                                // unknown use instancename
                                sSigFBBase[1] = sSigFB[0].ToLowerInvariant();
                            }
                        }
                        // Only bases in the expected namespace that end in servicecontrol are
                        // interpreted; any other base returns the message list unchanged, with
                        // _procedure and _parameter untouched.
                        if (sSigFBBase.Length == 2 && sSigFBBase[0].Equals("ZalleviaPAToolkit".ToLowerInvariant()) && sSigFBBase[1].EndsWith("servicecontrol"))
                        {
                            // yes ho'e a valid service worth a try to Interpret    

                            bool bSimpleservice = false;
                            bool bSelfcompleting = false;

                            // Simple services get one default procedure and no parameters. A
                            // suffix that ends in servicecontrol but is none of the three cases,
                            // such as myservicecontrol, reaches the default branch and throws.
                            switch (sSigFBBase[1])
                            {
                                case "simpleselfcompletingservicecontrol":
                                    bSimpleservice = true; bSelfcompleting = true;
                                    break;
                                case "simplecontinuousservicecontrol":
                                    bSimpleservice = true; bSelfcompleting = false;
                                    break;
                                case "servicecontrol":
                                    bSimpleservice = false;
                                    break;
                                default:
                                    throw new NullReferenceException();
                            }



                            // Accepted parameter type names are the 20 lower-cased combinations of
                            // a value prefix and a detail, for example anaconfigparam or
                            // stringreportvalue.
                            string[] pvInOuts = new string[] { "Ana", "Bin", "DInt", "String" };
                            string[] pardetails = new string[] { "ConfigParam", "ProcedureParam", "ProcessValueIn", "ProcessValueOut", "ReportValue" };

                            // Parameters exposed by the service go to _parameter; those bound to a
                            // procedure wait in parameter2. Check messages gather in sError and
                            // are reported only for non-simple services.
                            _procedure = new LList<ProcedureObject>();
                            _parameter = new LList<ParameterObject>();
                            LList<ParameterObject> parameter2 = new LList<ParameterObject>();
                            LList<string> sError = new LList<string>();
                            foreach (IVariable vrblSrv in sigFB.All)
                            {
                                if (vrblSrv != null)
                                {
                                    // The namespace prefix is removed so the type name can be
                                    // compared with the plain lower-case names.
                                    string sType = vrblSrv.Type.ToString().ToLowerInvariant();
                                    if (sType.StartsWith("ZalleviaPAToolkit".ToLowerInvariant() + "."))
                                    {
                                        sType = sType.Substring("ZalleviaPAToolkit".Length + 1).Trim().ToLowerInvariant();
                                    }
                                    if (sType.Equals("serviceprocedure"))
                                    {
                                        // The name path is application, the OrgName of the
                                        // declaring signature, the instance and the member.
                                        ProcedureObject proc = new ProcedureObject(vrblSrv, new string[] { _mosApplication.Name, sig.OrgName, vrbl.OrgName, vrblSrv.OrgName });
                                        sError.AddRange(proc.Check());
                                        _procedure.Add(proc);
                                        continue; // because legacy format does not expose it in Service
                                    }

                                    bool bDone = false;
                                    foreach (string pp in pvInOuts)
                                    {
                                        foreach (string p in pardetails)
                                        {
                                            if (sType.Equals((pp + p).ToLowerInvariant()))
                                            {
                                                bDone = true;
                                                break;
                                            }
                                        }
                                        if (bDone)
                                        {
                                            break;
                                        }
                                    }
                                    if (bDone)
                                    {
                                        ParameterObject param = new ParameterObject(vrblSrv, new string[] { _mosApplication.Name, sig.OrgName, vrbl.OrgName, vrblSrv.OrgName });
                                        sError.AddRange(param.Check());
                                        if (param.isServiceParameter)
                                        {
                                            _parameter.Add(param);
                                            continue; // because legacy format does not expose it in Service
                                        }
                                        else
                                        {
                                            parameter2.Add(param);
                                        }



                                    }

                                }
                            }
                            string sName = _mosApplication.Name + "." + sig.OrgName + "." + vrbl.OrgName;

                            // add the default ProcedureObject for SimpleServices
                            if (bSimpleservice)
                            {
                                // clear all procedure for SimpleServices
                                if (_procedure.Count > 0)
                                {
                                    bool bProcedureWarningFound = false;
                                    ProcedureObject tmpDefaultProcedureObject = null;
                                    foreach (ProcedureObject proc in _procedure)
                                    {
                                        if (proc != null)
                                        {
                                            if (!string.IsNullOrEmpty(proc.ProcedureID) && !string.IsNullOrEmpty(proc.FullName))
                                            {
                                                if (proc.ProcedureID.Equals("1") && proc.FullName.EndsWith(".DefaultProcedure"))
                                                {
                                                    tmpDefaultProcedureObject = proc;
                                                }
                                                else
                                                {
                                                    bProcedureWarningFound = true;
                                                }
                                            }
                                            else
                                            {
                                                bProcedureWarningFound = true;
                                            }
                                        }
                                        else
                                        {
                                            bProcedureWarningFound = true;
                                        }
                                    }
                                    if (bProcedureWarningFound) // only report when Procedure needed to be skipped, e.g. Service has prededure2 -> make warning , but not when Service has only procedure1
                                    {
                                        retErrorList.Add("skipped : All Procedures, because " + sName + " is SimpleServiceControl");
                                    }
                                    _procedure.Clear();
                                    if (tmpDefaultProcedureObject != null)
                                    {
                                        _procedure.Add(tmpDefaultProcedureObject);
                                    }


                                }

                                // All parameters of a simple service are dropped; only the
                                // service-level ones produce a warning, while the procedure-bound
                                // ones in parameter2 are cleared silently.
                                if (_parameter.Count > 0)
                                {
                                    retErrorList.Add("skipped : All Parameters, because " + sName + " is SimpleServiceControl");
                                    _parameter.Clear();
                                }
                                parameter2.Clear();



                                // When no default procedure survived, one is created with the
                                // matching self-completing flag, and its TagDescription records
                                // the base type suffix.
                                if (_procedure.Count == 0)
                                {
                                    // create a procedure
                                    ProcedureObject proc = ProcedureObject.CreateSimple(bSelfcompleting, new string[] { _mosApplication.Name, sig.OrgName, vrbl.OrgName, "DefaultProcedure" });
                                    retErrorList.AddRange(proc.Check());
                                    _procedure.Add(proc);

                                    proc.SetVarVal("TagDescription", "Created from Type: " + sSigFBBase[1]);

                                }


                            }
                            else
                            {
                                retErrorList.AddRange(sError);
                            }
                            sError.Clear();

                            // preparing to set the ParameterObjects to ProcedureObjects
                            if (_procedure.Count > 0)
                            {
                                // check for unique ProcedureID to assign the parameters correctly to the procedure Object
                                LDictionary<string, ProcedureObject> dictIDProcedures = new LDictionary<string, ProcedureObject>();
                                foreach (ProcedureObject proc in _procedure)
                                {
                                    string pid = proc.ProcedureID;
                                    if (!string.IsNullOrEmpty(pid))
                                    {
                                        if (dictIDProcedures.ContainsKey(pid))
                                        {
                                            retErrorList.Add("procedure : " + proc.FullName + " : has not unique ProcedureID : " + pid);
                                        }
                                        else
                                        {
                                            dictIDProcedures.Add(pid, proc);
                                        }
                                    }
                                }
                                // ID "1" is expected on every service; its absence is reported but
                                // does not stop the binding.
                                if (!dictIDProcedures.ContainsKey("1"))
                                {
                                    retErrorList.Add("service : " + sName + " : default ProcedureID=1 was not found");
                                }
                                if (parameter2.Count > 0)
                                {
                                    foreach (ParameterObject param in parameter2)
                                    {
                                        string pid = param.LinkProcedureID;
                                        if (!string.IsNullOrEmpty(pid))
                                        {
                                            if (dictIDProcedures.ContainsKey(pid))
                                            {
                                                dictIDProcedures[pid].SetParameter(param);
                                            }
                                            else
                                            {
                                                retErrorList.Add("parameter : " + param.FullName + " : ProcedureID : " + pid + " : not found");
                                            }
                                        }
                                        else
                                        {
                                            retErrorList.Add("parameter : " + param.FullName + " : ProcedureID was not set");
                                        }
                                    }
                                }

                                dictIDProcedures.Clear();
                                parameter2.Clear();

                            }
                            else
                            {
                                retErrorList.Add("service : " + sName + " : has no procedures");
                            }

                        } // end of Services

                    }
                    else
                    {
                        throw new InvalidDataException(Properties.Resources.ExceptionSignatureNotFound);
                    }


                }
            }
            #endregion specific part
            return retErrorList.ToArray();
        }


        /// <summary>
        /// Writes a Service InternalElement with its RefID, the parameters and procedures as
        /// children, and a base role class. Each user instance is exported at most once per export,
        /// tracked by a marker in PrecompileScopeWrapper. The element ID is a new random GUID on
        /// each run.
        /// </summary>
        public void AddToServiceList(XDocument xDoc, XElement xel)
        {
            if (_doNotExport)
                return;

            if (ObjectType == MTPObjectType.VS_Service && !PrecompileScopeWrapper.IsExported("VisualMTPFunctionBlock:AddToServiceList:" + _stUserInstanceName))
            {
                PrecompileScopeWrapper.SetExported("VisualMTPFunctionBlock:AddToServiceList:" + _stUserInstanceName);

                string tagNameTrim = _stTagName.Trim();
                Guid refIDBeckhoff = PrecompileScopeWrapper.GetRefID(_stUserInstanceName.ToUpperInvariant());

                XElement xelAMLInternalElement = new XElement(MTPGlobals.MTPNamespace + "InternalElement",
                    new XAttribute("Name", tagNameTrim),
                    new XAttribute("RefBaseSystemUnitPath", @"MTPServiceSUCLib/Service"),
                    new XAttribute("ID", Guid.NewGuid().ToString()));

                XElement xelAMLAttribute;

                // The legacy format types RefID as xs:ID; the current format uses xs:string with
                // an explicit reference attribute type.
                if (MTPGlobals.UseLegacyMTPFormat)
                {
                    xelAMLAttribute = new XElement(MTPGlobals.MTPNamespace + "Attribute",
                       new XAttribute("Name", "RefID"),
                       new XAttribute("AttributeDataType", "xs:ID"));
                }
                else
                {
                    xelAMLAttribute = new XElement(MTPGlobals.MTPNamespace + "Attribute",
                        new XAttribute("Name", "RefID"),
                        new XAttribute("AttributeDataType", "xs:string"),
                        new XAttribute("RefAttributeType", @"MTPATLib/IDReferenceType/RefIDAttributeType"));
                }
                XElement xelAMLValue = new XElement(MTPGlobals.MTPNamespace + "Value");
                xelAMLValue.Value = refIDBeckhoff.ToString();

                xelAMLAttribute.Add(xelAMLValue);
                xelAMLInternalElement.Add(xelAMLAttribute);

                // Parameters are written before procedures, so their children appear first in the
                // service element.
                if (_parameter != null)
                {
                    foreach (ParameterObject parmObj in _parameter)
                    {
                        parmObj.ServiceList(xDoc, xelAMLInternalElement);
                    }
                }
                if (_procedure != null)
                {
                    foreach (ProcedureObject procObj in _procedure)
                    {
                        procObj.ServiceList(xDoc, xelAMLInternalElement);
                    }
                }

                xelAMLAttribute = new XElement(MTPGlobals.MTPNamespace + "SupportedRoleClass", new XAttribute("RefRoleClassPath", @"AutomationMLBaseRoleClassLib/AutomationMLBaseRole"));
                xelAMLInternalElement.Add(xelAMLAttribute);


                // Inserting before an existing RoleRequirements child keeps the service element
                // ahead of it; without one, the element is appended at the end.
                XElement xelInternalElement = xel.Element(MTPGlobals.MTPNamespace + "RoleRequirements");
                if (xelInternalElement != null)
                    xelInternalElement.AddBeforeSelf(xelAMLInternalElement);
                else
                    xel.Add(xelAMLInternalElement);
            }
        }


        /// <summary>
        /// Exports this block once as a ProcessValueIn or ProcessValueOut element when a service
        /// marked it in PrepareService. The name is the instance path with its last segment
        /// replaced by the tag name, each segment trimmed and joined with underscores. Example:
        /// App.Svc.fbTemp with tag TT01 gives App_Svc_TT01.
        /// </summary>
        public void AddToProcessValueList(XDocument xDoc, XElement xel)
        {
            if (_doNotExport)
                return;

            if (_isProcessValueIn || _isProcessValueOut)
            {
                // The marker key includes the user instance name, so a block used by several
                // services is still written only once.
                if (!PrecompileScopeWrapper.IsExported("VisualMTPFunctionBlock:AddToProcessValueList:" + _stUserInstanceName))
                {
                    PrecompileScopeWrapper.SetExported("VisualMTPFunctionBlock:AddToProcessValueList:" + _stUserInstanceName);
                    // create a name from the instance path
                    string[] stNames = _stUserInstanceName.Split(new char[] { '.' });
                    stNames[stNames.Length - 1] = _stTagName; // replace last
                    string fileName = "";
                    foreach (string s in stNames)
                    {
                        fileName = fileName + s.Trim() + "_";
                    }
                    fileName = fileName.Substring(0, fileName.Length - 1);

                    string path;
                    // When both flags are set, the In path wins.
                    if (_isProcessValueIn)
                    {
                        path = @"MTPProcessValueSUCLib/ProcessValue/ProcessValueIn";
                    }
                    else
                    {
                        path = @"MTPProcessValueSUCLib/ProcessValue/ProcessValueOut";
                    }

                    XElement xelInternalElement = new XElement(MTPGlobals.MTPNamespace + "InternalElement",
                        new XAttribute("Name", fileName),
                        new XAttribute("RefBaseSystemUnitPath", path),
                        new XAttribute("ID", Guid.NewGuid().ToString()));

                    XElement xelAttribute;
                    if (MTPGlobals.UseLegacyMTPFormat)
                    {
                        xelAttribute = new XElement(MTPGlobals.MTPNamespace + "Attribute",
                            new XAttribute("Name", "RefID"),
                            new XAttribute("AttributeDataType", "xs:ID"));
                    }
                    else
                    {
                        xelAttribute = new XElement(MTPGlobals.MTPNamespace + "Attribute",
                            new XAttribute("Name", "RefID"),
                            new XAttribute("AttributeDataType", "xs:string"),
                            new XAttribute("RefAttributeType", @"MTPATLib/IDReferenceType/RefIDAttributeType"));
                    }
                    XElement xelValue = new XElement(MTPGlobals.MTPNamespace + "Value");
                    // The RefID value is the reference ID that the constructor stored for this
                    // instance name.
                    xelValue.Value = PrecompileScopeWrapper.GetRefID(this.UserInstanceName.ToUpperInvariant()).ToString();

                    xelAttribute.Add(xelValue);
                    xelInternalElement.Add(xelAttribute);

                    xelAttribute = new XElement(MTPGlobals.MTPNamespace + "SupportedRoleClass",
                        new XAttribute("RefRoleClassPath", @"AutomationMLBaseRoleClassLib/AutomationMLBaseRole"));
                    xelInternalElement.Add(xelAttribute);

                    xel.Add(xelInternalElement);
                }
            }
        }

        /// <summary>
        /// Only the first character counts, and the comparison is case-sensitive: d and v give 90,
        /// l gives 180, u gives 270. Everything else, and a null or empty name, gives 0. Example:
        /// "Down" starts with upper-case D, so the rotation is 0.
        /// </summary>
        public void SetRotationFromName(string name)
        {
            int rotation = 0;
            if (!String.IsNullOrEmpty(name))
            {
                switch (name.ToCharArray()[0])
                {
                    case 'd':   // down
                    case 'v':   // vertical
                        rotation = 90;
                        break;
                    case 'l': // left
                        rotation = 180;
                        break;
                    case 'u': // up
                        rotation = 270;
                        break;
                    case 'h':   // horiziontal
                    case 'r':   // rigt
                    case 's':   // serial
                    case 't':   // top
                    default:
                        break;
                }
            }

            _iRotation = rotation;
        }

        #endregion

    }
}
