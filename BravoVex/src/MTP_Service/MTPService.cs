/*
 * Opens a form for creating or editing a CODESYS function block that models an MTP service, fills
 * it from the project, and writes the edited result back. CreateMTPService checks its input,
 * caches the primary project and the selected object's GUID, and reuses a form already registered
 * for that GUID. Otherwise it calls CreateMTPService_Reload, which clears cached state and reads
 * the FB's header, its FB_Init method and its parsed declarations into the service snapshot and
 * the seven "_Old" lists. CreateMTPService_Save compares the form's data against that snapshot. It
 * makes sure the FB, its Internal and States folders and FB_Init exist, then runs every category
 * setter twice over the same text buffers before storing the four texts. Reload must run before
 * Save, because Save depends on project, parentGUID2, the snapshot, the old lists, fbInitGuid and
 * isCreate.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BravoVex.MTP_Service
{
    public partial class MTPService
    {
        /// <summary>
        /// Set only by CreateMTPService; Reload and Save dereference its Handle, so
        /// CreateMTPService must have run first on this instance.
        /// </summary>
        private _3S.CoDeSys.Core.IProject project = null;

        /// <summary>
        /// GUID of the object the form was opened on: the FB itself when editing, or a folder, or
        /// another object. In the last case Reload and Save replace it with the GUID of the parent
        /// application, or of the project's application, and leave it unchanged if neither is
        /// found. It is also the key for the open-form registry.
        /// </summary>
        internal Guid parentGUID2;

        /// <summary>This IPSNode represents a (typically empty) node in the project hierarchy to contain secondary objects, such as helper Methods.</summary>
        private _3S.CoDeSys.Core.Objects.IPSNode internalFolderNode = null;


        protected List<string> m_lCreateMTPService_States = new List<string>();

        /// <summary>
        /// Snapshot of the service as read from the project. Save keeps the form's current values
        /// in a local variable that hides this field, and uses this.data for the comparison that
        /// decides whether to rename or retype.
        /// </summary>
        private UserInterface.CreateMTPServiceForm.MTPServiceData_S data = new UserInterface.CreateMTPServiceForm.MTPServiceData_S();

        /// <summary>
        /// These seven lists hold what Reload parsed from an existing FB. Save passes each one as
        /// the "old" side next to the form's current list. In create mode they stay empty, apart
        /// from the default procedure added for simple service types.
        /// </summary>
        private List<UserInterface.CreateMTPServiceForm.MTPProcedureData_S> lMTPProcedureDatas_Old = new List<UserInterface.CreateMTPServiceForm.MTPProcedureData_S>();
        private List<UserInterface.CreateMTPServiceForm.MTPEquipment_S> lMTPEquipments_Old = new List<UserInterface.CreateMTPServiceForm.MTPEquipment_S>();
        private List<UserInterface.CreateMTPServiceForm.MTPProcessValues_In_S> lMTPProcessValues_Ins_Old = new List<UserInterface.CreateMTPServiceForm.MTPProcessValues_In_S>();
        private List<UserInterface.CreateMTPServiceForm.MTPProcessValues_Out_S> lMTPProcessValues_Outs_Old = new List<UserInterface.CreateMTPServiceForm.MTPProcessValues_Out_S>();
        private List<UserInterface.CreateMTPServiceForm.MTPConfigParameter_S> lMTPConfigParameters_Old = new List<UserInterface.CreateMTPServiceForm.MTPConfigParameter_S>();
        private List<UserInterface.CreateMTPServiceForm.MTPProcedureParameter_S> lMTPProcedureParameters_Old = new List<UserInterface.CreateMTPServiceForm.MTPProcedureParameter_S>();
        private List<UserInterface.CreateMTPServiceForm.MTPReportValue_S> lMTPReportValues_Old = new List<UserInterface.CreateMTPServiceForm.MTPReportValue_S>();


        /// <summary>GUID of the FB_Init() method to contain the state transitions to most other methods.</summary>
        private Guid fbInitGuid = Guid.Empty;

        /// <summary>
        /// Also used as the parent for FB_Init. If the folder cannot be created, Save falls back to
        /// the FB's own GUID.
        /// </summary>
        private Guid internalFolderGuid = Guid.Empty;
        /// <summary>
        /// Name of the child folder that Reload searches and Save reuses or creates under the FB.
        /// </summary>
        private string internalFolderName = "Internal";

        /// <summary>
        /// False only after Reload finds an existing POU; Clear sets it back to true. While true,
        /// Save sets m_Index to -1 on every form item before its setter runs.
        /// </summary>
        private bool isCreate = true;


        public MTPService()
        {
            InitCreateMTPServiceVariables();
        }


        /// <summary>
        /// Resets the snapshot, the old lists, both GUIDs and isCreate. It leaves project,
        /// parentGUID2 and internalFolderNode alone, so the instance stays bound to the same
        /// project object. Reload calls it first so nothing from a previous load survives. Save
        /// calls it before creating a new FB, so the new block gets its own FB_Init and every item
        /// is treated as having no old counterpart.
        /// </summary>
        public void Clear()
        {
            data = new UserInterface.CreateMTPServiceForm.MTPServiceData_S();

            lMTPProcedureDatas_Old = new List<UserInterface.CreateMTPServiceForm.MTPProcedureData_S>();
            lMTPEquipments_Old = new List<UserInterface.CreateMTPServiceForm.MTPEquipment_S>();
            lMTPProcessValues_Ins_Old = new List<UserInterface.CreateMTPServiceForm.MTPProcessValues_In_S>();
            lMTPProcessValues_Outs_Old = new List<UserInterface.CreateMTPServiceForm.MTPProcessValues_Out_S>();
            lMTPConfigParameters_Old = new List<UserInterface.CreateMTPServiceForm.MTPConfigParameter_S>();
            lMTPProcedureParameters_Old = new List<UserInterface.CreateMTPServiceForm.MTPProcedureParameter_S>();
            lMTPReportValues_Old = new List<UserInterface.CreateMTPServiceForm.MTPReportValue_S>();

            fbInitGuid = Guid.Empty;
            internalFolderGuid = Guid.Empty;
            isCreate = true;
        }


        /// <summary>
        /// Throws ArgumentException for a null or empty GUID string, and the Guid constructor
        /// throws FormatException for a malformed one. Returns false when no project is open, when
        /// a form for this FB is already open, or when Reload fails; returns true once a new form
        /// is shown.
        /// </summary>
        public bool CreateMTPService(string parentGUID)
        {
            if (string.IsNullOrEmpty(parentGUID))
                throw new ArgumentException(string.Format(Properties.Resources.ErrorInvalidObjectGuid, parentGUID));

            //Ensure a project is open.
            if (APEnvironment.Engine.Projects.PrimaryProject == null) return false;

            UserInterface.CreateMTPServiceForm createMTPServiceForm = new UserInterface.CreateMTPServiceForm();

            //Cache some variables.
            this.project = APEnvironment.Engine.Projects.PrimaryProject;
            this.parentGUID2 = new Guid(parentGUID);


            //Read any existing data and methods from the project.

            //Check whether this FB already exists.
            if (Helper.ObjectHelper.IsPOUObject(this.project.Handle, this.parentGUID2))
            {
                // Hiding and then showing the registered form brings the existing window back
                // instead of opening a second editor for the same FB. The check is made only when
                // the target is a POU. For folders and other objects, each call opens a new form
                // and the entry stored below is overwritten.
                if (M_mGuid2CreateMTPServiceForm.ContainsKey(this.parentGUID2))
                {
                    M_mGuid2CreateMTPServiceForm[this.parentGUID2].Hide();
                    M_mGuid2CreateMTPServiceForm[this.parentGUID2].Show();
                    return false;
                }
            }

            // The back-reference is set before Reload, so the form already holds this service
            // while Reload fills it.
            createMTPServiceForm.m_MTPService = this;

            // If Reload fails, the form is neither registered nor shown.
            if (!CreateMTPService_Reload(createMTPServiceForm)) return false;

            // Keyed by parentGUID2 after Reload, which may have redirected it to an application
            // GUID.
            M_mGuid2CreateMTPServiceForm[this.parentGUID2] = createMTPServiceForm;
            createMTPServiceForm.Show();

            return true;
        }

        public bool CreateMTPService_Reload(UserInterface.CreateMTPServiceForm createMTPServiceForm)
        {
            //Sanity test.
            if (createMTPServiceForm == null) return false;

            // Clearing first also resets isCreate to true; the POU branch below is the only place
            // that sets it to false.
            Clear();

            //Check whether this FB already exists.
            if (Helper.ObjectHelper.IsPOUObject(this.project.Handle, this.parentGUID2))
            {
                this.isCreate = false;
                createMTPServiceForm.SetEditMode(true);

                // Writes the FB's name, type and inherited list straight into the snapshot through
                // ref fields. Null name or type is then turned into "", so the ToLower calls
                // further down cannot throw on them.
                Helper.ObjectHelper.GetPOU_FB_NameAndExtendsImplements(this.project.Handle, this.parentGUID2, ref data.m_Name, ref data.m_Type, ref data.m_lInherits);

                if (data.m_Name == null) data.m_Name = "";
                if (data.m_Type == null) data.m_Type = "";

                GetMTPServiceDataStatesExists(this.project.Handle, this.parentGUID2, data);

                createMTPServiceForm.SetMTPServiceData(data);
                createMTPServiceForm.SetMTPServiceStatesDisabled(data);


                string fbDeclarations = Helper.ObjectHelper.GetPOU_InterfaceText(this.project.Handle, this.parentGUID2);
                string fbImplementation = Helper.ObjectHelper.GetPOU_STImplementationText(this.project.Handle, this.parentGUID2);

                // FB_Init is looked up first inside the Internal folder, then directly under the
                // FB. This finds blocks that keep the method in either place; if neither lookup
                // succeeds, fbInitGuid stays Empty.
                this.internalFolderNode = Helper.ObjectHelper.GetChildPSNode(this.project.Handle, this.parentGUID2, internalFolderName);
                _3S.CoDeSys.Core.Objects.IPSNode fbInitNode = null;
                if (internalFolderNode != null && internalFolderNode.IsFolder)
                {
                    this.internalFolderGuid = this.internalFolderNode.ObjectGuid;
                    fbInitNode = Helper.ObjectHelper.GetChildPSNode(this.project.Handle, this.internalFolderGuid, "FB_Init");
                }

                if (fbInitNode == null)
                {
                    fbInitNode = Helper.ObjectHelper.GetChildPSNode(this.project.Handle, this.parentGUID2, "FB_Init");
                }

                if (fbInitNode != null)
                {
                    this.fbInitGuid = fbInitNode.ObjectGuid;
                }

                List<Helper.ObjectHelper.POU_VariableDeclaration_S> lPOU_VariableDeclaration_S = Helper.ObjectHelper.ParseForPOU_VariableDeclarations(fbDeclarations, this.parentGUID2, data.m_Name);
                string fbInitDeclarations = Helper.ObjectHelper.GetPOUMethod_InterfaceText(this.project.Handle, this.fbInitGuid);
                string fbInitImplementation = Helper.ObjectHelper.GetPOUMethod_STImplementationText(this.project.Handle, this.fbInitGuid);

                List<Helper.ObjectHelper.POU_ImplementationElement_S> lImplementationElements = Helper.ObjectHelper.ParseForPOU_ImplementationElements(fbInitImplementation);

                // Maps names to procedure IDs. For any type other than "servicecontrol" (compared
                // case-insensitively), the entry DefaultProcedure is forced to 1 and replaces any
                // parsed value. This matches the ID assigned to the default procedure further
                // down.
                Dictionary<string, int> mName2ProcedureID = BuildDictionaryName2ID(lPOU_VariableDeclaration_S);

                if (data.m_Type.ToLower() != "servicecontrol") mName2ProcedureID["DefaultProcedure"] = 1;

                // All seven readers get the same parsed declarations, FB_Init implementation
                // elements and ID map. Their results become the baseline that Save later compares
                // against.
                this.lMTPProcedureDatas_Old = GetlMTPProcedureDatasFromFB(lPOU_VariableDeclaration_S, lImplementationElements, mName2ProcedureID);

                this.lMTPEquipments_Old = GetlMTPEquipmentsFromFB(lPOU_VariableDeclaration_S, lImplementationElements, mName2ProcedureID);
                this.lMTPProcessValues_Ins_Old = GetlMTPProcessValues_InsFromFB(lPOU_VariableDeclaration_S, lImplementationElements, mName2ProcedureID);
                this.lMTPProcessValues_Outs_Old = GetlMTPProcessValues_OutsFromFB(lPOU_VariableDeclaration_S, lImplementationElements, mName2ProcedureID);
                this.lMTPConfigParameters_Old = GetlMTPConfigParametersFromFB(lPOU_VariableDeclaration_S, lImplementationElements, mName2ProcedureID);
                this.lMTPProcedureParameters_Old = GetlMTPProcedureParametersFromFB(lPOU_VariableDeclaration_S, lImplementationElements, mName2ProcedureID);
                this.lMTPReportValues_Old = GetlMTPReportValuesFromFB(lPOU_VariableDeclaration_S, lImplementationElements, mName2ProcedureID);
            }
            else if (Helper.ObjectHelper.IsFolderObject(this.project.Handle, this.parentGUID2))
            {
                createMTPServiceForm.SetEditMode(false);

                createMTPServiceForm.m_Button_States_Default_Click(null, null);
            }
            else
            {
                // For any object that is neither a POU nor a folder, the FB will be created under
                // the enclosing application. The project's application is used when the object has
                // no parent application.
                _3S.CoDeSys.Core.Objects.IMetaObjectStub moApplication = Helper.ObjectHelper.GetParentApplicationMOS(this.project.Handle, this.parentGUID2);
                if (moApplication != null)
                    this.parentGUID2 = moApplication.ObjectGuid;
                else
                {
                    moApplication = Helper.ObjectHelper.GetApplicationMOS(this.project.Handle);
                    if (moApplication != null)
                        this.parentGUID2 = moApplication.ObjectGuid;
                }

                createMTPServiceForm.SetEditMode(false);

                createMTPServiceForm.m_Button_States_Default_Click(null, null);
            }


            // For each base type, the m_lParentOf lists of all its entries are concatenated and
            // de-duplicated, keeping the order in which names first appear. Example: entries {A,B}
            // and {B,C} under "InputElement" give {A,B,C}. If a key is missing or has no entries,
            // the form's array for it is left untouched.
            Dictionary<string, List<Helper.ObjectHelper.FB_Inherits_S>> mString2l = Helper.ObjectHelper.GetAllFB_Inherits();

            if (mString2l.ContainsKey("DataAssembly")
                && mString2l["DataAssembly"].Count > 0)
            {
                List<string> types = new List<string>();

                foreach (Helper.ObjectHelper.FB_Inherits_S l in mString2l["DataAssembly"])
                {
                    types.AddRange(l.m_lParentOf);
                }

                createMTPServiceForm.m_aTypes_Equipment = types.Distinct().ToArray();
            }

            if (mString2l.ContainsKey("InputElement")
                && mString2l["InputElement"].Count > 0)
            {
                List<string> types = new List<string>();

                foreach (Helper.ObjectHelper.FB_Inherits_S l in mString2l["InputElement"])
                {
                    types.AddRange(l.m_lParentOf);
                }

                createMTPServiceForm.m_aTypes_ProcessValues_In = types.Distinct().ToArray();
            }

            if (mString2l.ContainsKey("IndicatorElement")
                && mString2l["IndicatorElement"].Count > 0)
            {
                List<string> types = new List<string>();

                foreach (Helper.ObjectHelper.FB_Inherits_S l in mString2l["IndicatorElement"])
                {
                    types.AddRange(l.m_lParentOf);
                }

                createMTPServiceForm.m_aTypes_ProcessValues_Out = types.Distinct().ToArray();
            }


            // Runs after all three type arrays are assigned, so the filter sees the complete sets.
            createMTPServiceForm.FilterSetTypes();


            // Simple service types have exactly one fixed procedure. At least one entry is
            // ensured, and the last one is overwritten with name DefaultProcedure, ID 1 and tag
            // Default. For example, type "SimpleContinuousServiceControl" lowercases to the second
            // string, so m_IsSelfCompleting becomes false.
            if (this.data.m_Type.ToLower() == "simpleselfcompletingservicecontrol"
                || this.data.m_Type.ToLower() == "simplecontinuousservicecontrol")
            {
                if (this.lMTPProcedureDatas_Old.Count == 0)
                    this.lMTPProcedureDatas_Old.Add(new UserInterface.CreateMTPServiceForm.MTPProcedureData_S());

                UserInterface.CreateMTPServiceForm.MTPProcedureData_S procedureData = this.lMTPProcedureDatas_Old.Last();
                procedureData.m_Name = "DefaultProcedure";
                procedureData.m_ProcedureID = 1;
                procedureData.m_TagName = "Default";
                procedureData.m_TagDescription = "";

                if (this.data.m_Type.ToLower() == "simpleselfcompletingservicecontrol")
                    procedureData.m_IsSelfCompleting = true;
                else
                    procedureData.m_IsSelfCompleting = false;
            }

            // The lists go to the form only after the default procedure has been patched in, so
            // the form shows the same baseline that Save compares against.
            createMTPServiceForm.SetlMTPProcedureDatas(this.lMTPProcedureDatas_Old);
            createMTPServiceForm.SetlMTPEquipments(this.lMTPEquipments_Old);
            createMTPServiceForm.SetlMTPProcessValues_Ins(this.lMTPProcessValues_Ins_Old);
            createMTPServiceForm.SetlMTPProcessValues_Outs(this.lMTPProcessValues_Outs_Old);
            createMTPServiceForm.SetlMTPConfigParameters(this.lMTPConfigParameters_Old);
            createMTPServiceForm.SetlMTPProcedureParameters(this.lMTPProcedureParameters_Old);
            createMTPServiceForm.SetlMTPReportValues(this.lMTPReportValues_Old);




            // Runs last, once every list is in the form.
            createMTPServiceForm.UpdateReferencedProceduresToSimpleService();


            return true;
        }

        /// <summary>
        /// Returns false if the form is null or its name or type is empty, or if creating a new FB
        /// fails; otherwise returns true after writing. From here on, "data" means the form's
        /// values and "this.data" means the snapshot from Reload.
        /// </summary>
        public bool CreateMTPService_Save(UserInterface.CreateMTPServiceForm createMTPServiceForm)
        {
            #region Sanity tests and setup

            if (createMTPServiceForm == null) return false;

            UserInterface.CreateMTPServiceForm.MTPServiceData_S data = createMTPServiceForm.GetMTPServiceData();

            if (string.IsNullOrEmpty(data.m_Name)) return false;
            if (string.IsNullOrEmpty(data.m_Type)) return false;


            Guid guid = Guid.Empty;

            // Has anything changed?
            if (Helper.ObjectHelper.IsPOUObject(this.project.Handle, this.parentGUID2))
            {
                // When editing, the FB is renamed if its name changed. If the type changed, the
                // header is rewritten with the new name and type but with the inherited list taken
                // from the snapshot.
                guid = this.parentGUID2;

                if (this.data.m_Name != data.m_Name)
                    Helper.ObjectHelper.RenameObject(this.project.Handle, guid, data.m_Name);

                if (this.data.m_Type != data.m_Type)
                    Helper.ObjectHelper.SetPOU_FB_NameAndExtendsImplements(this.project.Handle, guid, data.m_Name, data.m_Type, this.data.m_lInherits);
            }
            // Is the selected object a folder?
            else if (Helper.ObjectHelper.IsFolderObject(this.project.Handle, this.parentGUID2))
            {
                // Clearing here replaces this.data with an empty snapshot and empties every old
                // list. AddFB_States and the setters below then compare against nothing, so the
                // whole form content is written as new.
                Clear();

                // Create the function Block.
                guid = Helper.ObjectHelper.CreatePOU_FB(this.project.Handle, this.parentGUID2, data.m_Name, guid, data.m_Type);
                if (guid == Guid.Empty) return false;
            }
            else
            {
                // Same redirection as in Reload. It is repeated because Save also has to work out
                // where the new FB goes.
                _3S.CoDeSys.Core.Objects.IMetaObjectStub moApplication = Helper.ObjectHelper.GetParentApplicationMOS(this.project.Handle, this.parentGUID2);
                if (moApplication != null)
                    this.parentGUID2 = moApplication.ObjectGuid;
                else
                {
                    moApplication = Helper.ObjectHelper.GetApplicationMOS(this.project.Handle);
                    if (moApplication != null)
                        this.parentGUID2 = moApplication.ObjectGuid;
                }

                Clear();

                // Create the function Block.
                guid = Helper.ObjectHelper.CreatePOU_FB(this.project.Handle, this.parentGUID2, data.m_Name, guid, data.m_Type);
                if (guid == Guid.Empty) return false;
            }


            // Create an folder node in the project hierarchy to contain the FB_Init() method. 
            this.internalFolderNode = Helper.ObjectHelper.GetChildPSNode(this.project.Handle, guid, internalFolderName);

            if (this.internalFolderNode != null && this.internalFolderNode.IsFolder)
                this.internalFolderGuid = this.internalFolderNode.ObjectGuid;
            else
            {
                this.internalFolderGuid = Helper.ObjectHelper.CreateFolder(this.project.Handle, guid, internalFolderName);
                if (this.internalFolderGuid == Guid.Empty) this.internalFolderGuid = guid;
            }


            // Create (or get) a temporary GUID, just in case the FB_Init() is not created this time.
            if (this.fbInitGuid == Guid.Empty)
            {
                this.fbInitGuid = Helper.ObjectHelper.CreateFB_Method(this.project.Handle, this.internalFolderGuid, "FB_Init", Guid.Empty, false, "PUBLIC", "BOOL");
            }

            ProcessFBImplementation(this.project.Handle, guid);

            
            // Create a States folder node in the project hierarchy to contain the States.
            Guid statesFolder = guid;
            string statesFolderName = "States";

            // Same reuse-or-create pattern as the Internal folder, falling back to the FB's GUID
            // when the folder cannot be created.
            _3S.CoDeSys.Core.Objects.IPSNode statesFolderNode = Helper.ObjectHelper.GetChildPSNode(this.project.Handle, guid, statesFolderName);
            if (statesFolderNode != null && statesFolderNode.IsFolder)
                statesFolder = statesFolderNode.ObjectGuid;
            else
            {
                statesFolder = Helper.ObjectHelper.CreateFolder(this.project.Handle, guid, statesFolderName);
                if (statesFolder == Guid.Empty) statesFolder = guid;
            }


            // Create the state FBs and implementations.
            if (data.m_AutomaticallyCreateStates)
            {
                AddFB_States(this.project.Handle, statesFolder, this.data, data);
            }

            #endregion


            #region Read existing, create new and add to the FB_Init implementation


            // All four texts are read only now, after the folder, method and state steps, because
            // they are written back whole at the end. A copy taken earlier would discard any
            // change those steps made to these objects.
            string fbDeclarations = Helper.ObjectHelper.GetPOU_InterfaceText(this.project.Handle, guid);
            string fbImplementation = Helper.ObjectHelper.GetPOU_STImplementationText(this.project.Handle, guid);

            string fbInitDeclarations = Helper.ObjectHelper.GetPOUMethod_InterfaceText(this.project.Handle, this.fbInitGuid);
            string fbInitImplementation = Helper.ObjectHelper.GetPOUMethod_STImplementationText(this.project.Handle, this.fbInitGuid);

            // Gets isCreate, so a fresh FB and an edited one can be prepared differently before
            // any category is written.
            InitMTPServiceElements(ref fbDeclarations, ref fbImplementation, ref fbInitDeclarations, ref fbInitImplementation, this.isCreate);

            
            // Passed only to the procedure setter, which is the category tied to the
            // DefaultProcedure ID mapping.
            bool isNotServiceControl = data.m_Type.ToLower() != "servicecontrol";


            // Both dictionaries map an integer to procedure data. The same two instances go to
            // every setter in both passes, so whatever one call stores is visible to every later
            // call.
            Dictionary<int, UserInterface.CreateMTPServiceForm.MTPProcedureData_S> id2Old = new Dictionary<int, UserInterface.CreateMTPServiceForm.MTPProcedureData_S>();
            Dictionary<int, UserInterface.CreateMTPServiceForm.MTPProcedureData_S> id2New = new Dictionary<int, UserInterface.CreateMTPServiceForm.MTPProcedureData_S>();

            List<UserInterface.CreateMTPServiceForm.MTPProcedureData_S> lMTPProcedureDatas = createMTPServiceForm.GetlMTPProcedureDatas();
            // In create mode, every form item of this category gets m_Index = -1 before its setter
            // runs. In edit mode, the indexes the form carries are kept.
            if (this.isCreate)
            {
                foreach (UserInterface.CreateMTPServiceForm.MTPProcedureData_S procedureData in lMTPProcedureDatas)
                    procedureData.m_Index = -1;
            }

            // First pass, with the last argument true, over all seven categories in the same order
            // as the second pass below. Procedures come first in each pass, ahead of the
            // categories that also receive the procedure dictionaries.
            SetlMTPProcedureDatasToFB(ref fbDeclarations, ref fbImplementation, ref fbInitDeclarations, ref fbInitImplementation, this.lMTPProcedureDatas_Old, lMTPProcedureDatas, id2Old, id2New, isNotServiceControl, true);


            List<UserInterface.CreateMTPServiceForm.MTPEquipment_S> lMTPEquipments = createMTPServiceForm.GetlMTPEquipments();
            if (this.isCreate)
            {
                foreach (UserInterface.CreateMTPServiceForm.MTPEquipment_S equipment in lMTPEquipments)
                    equipment.m_Index = -1;
            }

            SetlMTPEquipmentsToFB(ref fbDeclarations, ref fbImplementation, ref fbInitDeclarations, ref fbInitImplementation, this.lMTPEquipments_Old, lMTPEquipments, id2Old, id2New, true);


            List<UserInterface.CreateMTPServiceForm.MTPProcessValues_In_S> lMTPProcessValues_Ins = createMTPServiceForm.GetlMTPProcessValues_Ins();
            if (this.isCreate)
            {
                foreach (UserInterface.CreateMTPServiceForm.MTPProcessValues_In_S processValue_In in lMTPProcessValues_Ins)
                    processValue_In.m_Index = -1;
            }

            SetlMTPProcessValues_InsToFB(ref fbDeclarations, ref fbImplementation, ref fbInitDeclarations, ref fbInitImplementation, this.lMTPProcessValues_Ins_Old, lMTPProcessValues_Ins, id2Old, id2New, true);


            List<UserInterface.CreateMTPServiceForm.MTPProcessValues_Out_S> lMTPProcessValues_Outs = createMTPServiceForm.GetlMTPProcessValues_Outs();
            if (this.isCreate)
            {
                foreach (UserInterface.CreateMTPServiceForm.MTPProcessValues_Out_S processValue_Out in lMTPProcessValues_Outs)
                    processValue_Out.m_Index = -1;
            }

            SetlMTPProcessValues_OutsToFB(ref fbDeclarations, ref fbImplementation, ref fbInitDeclarations, ref fbInitImplementation, this.lMTPProcessValues_Outs_Old, lMTPProcessValues_Outs, id2Old, id2New, true);


            List<UserInterface.CreateMTPServiceForm.MTPConfigParameter_S> lMTPConfigParameters = createMTPServiceForm.GetlMTPConfigParameters();
            if (this.isCreate)
            {
                foreach (UserInterface.CreateMTPServiceForm.MTPConfigParameter_S parameter in lMTPConfigParameters)
                    parameter.m_Index = -1;
            }

            SetlMTPConfigParametersToFB(ref fbDeclarations, ref fbImplementation, ref fbInitDeclarations, ref fbInitImplementation, this.lMTPConfigParameters_Old, lMTPConfigParameters, id2Old, id2New, true);


            List<UserInterface.CreateMTPServiceForm.MTPProcedureParameter_S> lMTPProcedureParameters = createMTPServiceForm.GetlMTPProcedureParameters();
            if (this.isCreate)
            {
                foreach (UserInterface.CreateMTPServiceForm.MTPProcedureParameter_S parameter in lMTPProcedureParameters)
                    parameter.m_Index = -1;
            }

            SetlMTPProcedureParametersToFB(ref fbDeclarations, ref fbImplementation, ref fbInitDeclarations, ref fbInitImplementation, this.lMTPProcedureParameters_Old, lMTPProcedureParameters, id2Old, id2New, true);


            List<UserInterface.CreateMTPServiceForm.MTPReportValue_S> lMTPReportValues = createMTPServiceForm.GetlMTPReportValues();
            if (this.isCreate)
            {
                foreach (UserInterface.CreateMTPServiceForm.MTPReportValue_S reportValue in lMTPReportValues)
                    reportValue.m_Index = -1;
            }

            SetlMTPReportValuesToFB(ref fbDeclarations, ref fbImplementation, ref fbInitDeclarations, ref fbInitImplementation, this.lMTPReportValues_Old, lMTPReportValues, id2Old, id2New, true);


            
            // Second pass, with the last argument false, over the same lists, buffers and
            // dictionaries. It therefore works on the texts as the first pass left them.
            SetlMTPProcedureDatasToFB(ref fbDeclarations, ref fbImplementation, ref fbInitDeclarations, ref fbInitImplementation, this.lMTPProcedureDatas_Old, lMTPProcedureDatas, id2Old, id2New, isNotServiceControl, false);

            SetlMTPEquipmentsToFB(ref fbDeclarations, ref fbImplementation, ref fbInitDeclarations, ref fbInitImplementation, this.lMTPEquipments_Old, lMTPEquipments, id2Old, id2New, false);

            SetlMTPProcessValues_InsToFB(ref fbDeclarations, ref fbImplementation, ref fbInitDeclarations, ref fbInitImplementation, this.lMTPProcessValues_Ins_Old, lMTPProcessValues_Ins, id2Old, id2New, false);

            SetlMTPProcessValues_OutsToFB(ref fbDeclarations, ref fbImplementation, ref fbInitDeclarations, ref fbInitImplementation, this.lMTPProcessValues_Outs_Old, lMTPProcessValues_Outs, id2Old, id2New, false);

            SetlMTPConfigParametersToFB(ref fbDeclarations, ref fbImplementation, ref fbInitDeclarations, ref fbInitImplementation, this.lMTPConfigParameters_Old, lMTPConfigParameters, id2Old, id2New, false);

            SetlMTPProcedureParametersToFB(ref fbDeclarations, ref fbImplementation, ref fbInitDeclarations, ref fbInitImplementation, this.lMTPProcedureParameters_Old, lMTPProcedureParameters, id2Old, id2New, false);

            SetlMTPReportValuesToFB(ref fbDeclarations, ref fbImplementation, ref fbInitDeclarations, ref fbInitImplementation, this.lMTPReportValues_Old, lMTPReportValues, id2Old, id2New, false);


            
            // All four texts are stored only after both passes finish, so an exception in any
            // setter leaves them unwritten. Objects created earlier in this method, such as
            // folders, FB_Init and state blocks, remain in the project.
            Helper.ObjectHelper.SetPOU_InterfaceText(this.project.Handle, guid, fbDeclarations);
            Helper.ObjectHelper.SetPOU_STImplementationText(this.project.Handle, guid, fbImplementation);

            Helper.ObjectHelper.SetPOUMethod_InterfaceText(this.project.Handle, this.fbInitGuid, fbInitDeclarations);
            Helper.ObjectHelper.SetPOUMethod_STImplementationText(this.project.Handle, this.fbInitGuid, fbInitImplementation);


            #endregion

            createMTPServiceForm = null;

            return true;
        }
    }

}
