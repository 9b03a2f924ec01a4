/*
 * Compares and extends the state actions and procedure data of an MTP service function block in a
 * CODESYS project. CreateMTPService_CheckOldVsCurrent re-reads the function block's declarations
 * and its FB_Init calls and rebuilds seven current element lists. It then reports any named
 * element from the instance's *_Old lists that has disappeared, optionally asking the user whether
 * to go on. InitCreateMTPServiceVariables fills the shared state-name list that AddFB_ActionsSFC
 * walks, while AddFB_States adds only states newly switched on between two service data snapshots.
 * Both create each action through AddFB_ActionSFC, which generates PLCopen XML and imports it. The
 * helper region turns AssignProcedure calls and their variable declarations into procedure records
 * and back.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using _3S.CoDeSys.Core;

using BravoVex.Helper;

using _3S.CoDeSys.PlcLogicObject;
using _3S.CoDeSys.GVLObject;


namespace BravoVex.MTP_Service
{
    public partial class MTPService
    {
        #region CreateMTPService

        /// <summary>
        /// Returns true when every named element in the *_Old lists still has a same-named
        /// counterpart in the freshly parsed function block, or when the user answers Yes to the
        /// warning; otherwise returns false. Names are compared with ordinal, case-sensitive
        /// equality, so renaming "Pump" to "pump" counts as a removal. Each of the seven categories
        /// is checked with a nested loop costing old count times current count comparisons.
        /// </summary>
        public bool CreateMTPService_CheckOldVsCurrent(bool showWarningDialog)
        {
            // The current lists start empty and stay empty if the function block cannot be read,
            // in which case every named old element is reported as missing.
            List<BravoVex.UserInterface.CreateMTPServiceForm.MTPProcedureData_S> lMTPProcedureDatas_Current = new List<BravoVex.UserInterface.CreateMTPServiceForm.MTPProcedureData_S>();
            List<BravoVex.UserInterface.CreateMTPServiceForm.MTPEquipment_S> lMTPEquipments_Current = new List<BravoVex.UserInterface.CreateMTPServiceForm.MTPEquipment_S>();
            List<BravoVex.UserInterface.CreateMTPServiceForm.MTPProcessValues_In_S> lMTPProcessValues_Ins_Current = new List<BravoVex.UserInterface.CreateMTPServiceForm.MTPProcessValues_In_S>();
            List<BravoVex.UserInterface.CreateMTPServiceForm.MTPProcessValues_Out_S> lMTPProcessValues_Outs_Current = new List<BravoVex.UserInterface.CreateMTPServiceForm.MTPProcessValues_Out_S>();
            List<BravoVex.UserInterface.CreateMTPServiceForm.MTPConfigParameter_S> lMTPConfigParameters_Current = new List<BravoVex.UserInterface.CreateMTPServiceForm.MTPConfigParameter_S>();
            List<BravoVex.UserInterface.CreateMTPServiceForm.MTPProcedureParameter_S> lMTPProcedureParameters_Current = new List<BravoVex.UserInterface.CreateMTPServiceForm.MTPProcedureParameter_S>();
            List<BravoVex.UserInterface.CreateMTPServiceForm.MTPReportValue_S> lMTPReportValues_Current = new List<BravoVex.UserInterface.CreateMTPServiceForm.MTPReportValue_S>();

            // fbCheckOk collects the overall result, b marks whether the current old element was
            // found, s1 is the growing dialog text and s2 holds the missing names of one category.
            bool fbCheckOk = true, b = false;
            string s1 = "", s2 = ""; //Die aktuellen Daten der MTPService-FB überprüfen.
            // Both the function block at parentGUID2 and its FB_Init method at fbInitGuid must be
            // valid before parsing; if the block exists but fbInitGuid is not a method, control
            // falls through with empty current lists.
            if (ObjectHelper.IsPOUObject(project.Handle, parentGUID2) && ObjectHelper.IsFB_Method(project.Handle, fbInitGuid))
            {
                string interfaceText_MTPService_FB = ObjectHelper.GetPOU_InterfaceText(project.Handle, parentGUID2);
                string stImplementationText_MTPService_FB = ObjectHelper.GetPOU_STImplementationText(project.Handle, parentGUID2);
                // Declarations come from the block's interface, while the assignments that tie
                // elements to the block come from the FB_Init body parsed below.
                List<ObjectHelper.POU_VariableDeclaration_S> lVariableDeclarations_MTPService_FB = ObjectHelper.ParseForPOU_VariableDeclarations(interfaceText_MTPService_FB, parentGUID2, data.m_Name, false);

                string interfaceText_MTPService_FB_Init = ObjectHelper.GetPOUMethod_InterfaceText(project.Handle, fbInitGuid);
                string stImplementationText_MTPService_FB_Init = ObjectHelper.GetPOUMethod_STImplementationText(project.Handle, fbInitGuid);
                List<ObjectHelper.POU_ImplementationElement_S> lImplementationElements_MTPService_FB_Init = ObjectHelper.ParseForPOU_ImplementationElements(stImplementationText_MTPService_FB_Init);

                // dName2ID maps declared names to IDs and is shared by all seven extractors below.
                Dictionary<string, int> dName2ID = BuildDictionaryName2ID(lVariableDeclarations_MTPService_FB);
                // Every type except a service control, matched case-insensitively, gets a
                // DefaultProcedure entry with ID 1, overriding any ID taken from the declarations.
                if (data.m_Type.ToLower() != "servicecontrol") 
                    dName2ID["DefaultProcedure"] = 1;

                // The seven extractors all read the same declarations, FB_Init elements and ID
                // map; each yields one category that is compared against its *_Old list below.
                lMTPProcedureDatas_Current = 
                    MTPService.GetlMTPProcedureDatasFromFB(lVariableDeclarations_MTPService_FB, lImplementationElements_MTPService_FB_Init, dName2ID);

                lMTPEquipments_Current =
                    MTPService.GetlMTPEquipmentsFromFB(lVariableDeclarations_MTPService_FB, lImplementationElements_MTPService_FB_Init, dName2ID);
                
                lMTPProcessValues_Ins_Current =
                    MTPService.GetlMTPProcessValues_InsFromFB(lVariableDeclarations_MTPService_FB, lImplementationElements_MTPService_FB_Init, dName2ID);

                lMTPProcessValues_Outs_Current =
                    MTPService.GetlMTPProcessValues_OutsFromFB(lVariableDeclarations_MTPService_FB, lImplementationElements_MTPService_FB_Init, dName2ID);
                
                lMTPConfigParameters_Current =
                    MTPService.GetlMTPConfigParametersFromFB(lVariableDeclarations_MTPService_FB, lImplementationElements_MTPService_FB_Init, dName2ID);
                
                lMTPProcedureParameters_Current =
                    MTPService.GetlMTPProcedureParametersFromFB(lVariableDeclarations_MTPService_FB, lImplementationElements_MTPService_FB_Init, dName2ID);

                lMTPReportValues_Current =
                    MTPService.GetlMTPReportValuesFromFB(lVariableDeclarations_MTPService_FB, lImplementationElements_MTPService_FB_Init, dName2ID);
            }
            else if (!ObjectHelper.IsPOUObject(project.Handle, parentGUID2) && showWarningDialog)
            {
                // Reached only when the function block object is missing and a dialog was
                // requested: the comparison is skipped and true is returned without a warning.
                // Without a dialog request, a missing block instead leaves the current lists empty
                // and the check below fails for any named old element.
                return true;
            }

            #region Check if no dedicated FB element is removed compared to old one

            // The header stays in s1 even when nothing is missing; it is shown only once fbCheckOk
            // turns false.
            fbCheckOk = true;
            b = false;
            s1 = "The following elements are no longer in the current FB. This may lead to inconsistent FB.\n";
            s2 = "";

            //ProcedureDatas
            s2 = "";
            // Old entries with an empty or null name are ignored, so unnamed rows never produce a
            // warning.
            foreach (BravoVex.UserInterface.CreateMTPServiceForm.MTPProcedureData_S old in lMTPProcedureDatas_Old)
            {
                if (!string.IsNullOrEmpty(old.m_Name))
                {
                    b = false;
                    foreach (BravoVex.UserInterface.CreateMTPServiceForm.MTPProcedureData_S current in lMTPProcedureDatas_Current)
                    {
                        if (!string.IsNullOrEmpty(current.m_Name) && old.m_Name == current.m_Name)
                        {
                            b = true;
                            break;
                        }
                    }
                    if (!b)
                    {
                        // Names are joined with ",\n", so missing P1 and P2 give "P1,\nP2".
                        if (s2 != "")
                            s2 += ",\n";
                        s2 += old.m_Name;
                    }
                }
            }
            // A category with missing names appends its heading and list, e.g.
            // "\nProcedures:\nP1,\nP2", and makes the result false.
            if (s2 != "")
            {
                fbCheckOk = false;

                s1 += "\n";
                s1 += "Procedures:\n";
                s1 += s2;
            }

            //Equipments
            s2 = "";
            // Same search as for procedures; each category resets s2 first so its names appear
            // only under its own heading.
            foreach (BravoVex.UserInterface.CreateMTPServiceForm.MTPEquipment_S old in lMTPEquipments_Old)
            {
                if (!string.IsNullOrEmpty(old.m_Name))
                {
                    b = false;
                    foreach (BravoVex.UserInterface.CreateMTPServiceForm.MTPEquipment_S current in lMTPEquipments_Current)
                    {
                        if (!string.IsNullOrEmpty(current.m_Name) && old.m_Name == current.m_Name)
                        {
                            b = true;
                            break;
                        }
                    }
                    if (!b)
                    {
                        if (s2 != "")
                            s2 += ",\n";
                        s2 += old.m_Name;
                    }
                }
            }
            if (s2 != "")
            {
                fbCheckOk = false;

                s1 += "\n";
                s1 += "Equipments:\n";
                s1 += s2;
            }

            //ProcessValueIns
            s2 = "";
            // Process input values are matched by name only, like every other category.
            foreach (BravoVex.UserInterface.CreateMTPServiceForm.MTPProcessValues_In_S old in lMTPProcessValues_Ins_Old)
            {
                if (!string.IsNullOrEmpty(old.m_Name))
                {
                    b = false;
                    foreach (BravoVex.UserInterface.CreateMTPServiceForm.MTPProcessValues_In_S current in lMTPProcessValues_Ins_Current)
                    {
                        if (!string.IsNullOrEmpty(current.m_Name) && old.m_Name == current.m_Name)
                        {
                            b = true;
                            break;
                        }
                    }
                    if (!b)
                    {
                        if (s2 != "")
                            s2 += ",\n";
                        s2 += old.m_Name;
                    }
                }
            }
            if (s2 != "")
            {
                fbCheckOk = false;

                s1 += "\n";
                s1 += "Process Values Ins:\n";
                s1 += s2;
            }

            //ProcessValueOuts
            s2 = "";
            foreach (BravoVex.UserInterface.CreateMTPServiceForm.MTPProcessValues_Out_S old in lMTPProcessValues_Outs_Old)
            {
                if (!string.IsNullOrEmpty(old.m_Name))
                {
                    b = false;
                    foreach (BravoVex.UserInterface.CreateMTPServiceForm.MTPProcessValues_Out_S current in lMTPProcessValues_Outs_Current)
                    {
                        if (!string.IsNullOrEmpty(current.m_Name) && old.m_Name == current.m_Name)
                        {
                            b = true;
                            break;
                        }
                    }
                    if (!b)
                    {
                        if (s2 != "")
                            s2 += ",\n";
                        s2 += old.m_Name;
                    }
                }
            }
            if (s2 != "")
            {
                fbCheckOk = false;

                s1 += "\n";
                s1 += "Process Values Outs:\n";
                s1 += s2;
            }

            //ConfigParameter
            s2 = "";
            foreach (BravoVex.UserInterface.CreateMTPServiceForm.MTPConfigParameter_S old in lMTPConfigParameters_Old)
            {
                if (!string.IsNullOrEmpty(old.m_Name))
                {
                    b = false;
                    foreach (BravoVex.UserInterface.CreateMTPServiceForm.MTPConfigParameter_S current in lMTPConfigParameters_Current)
                    {
                        if (!string.IsNullOrEmpty(current.m_Name) && old.m_Name == current.m_Name)
                        {
                            b = true;
                            break;
                        }
                    }
                    if (!b)
                    {
                        if (s2 != "")
                            s2 += ",\n";
                        s2 += old.m_Name;
                    }
                }
            }
            if (s2 != "")
            {
                fbCheckOk = false;

                s1 += "\n";
                s1 += "Config Parameters:\n";
                s1 += s2;
            }

            //ProcedureParameter
            s2 = "";
            foreach (BravoVex.UserInterface.CreateMTPServiceForm.MTPProcedureParameter_S old in lMTPProcedureParameters_Old)
            {
                if (!string.IsNullOrEmpty(old.m_Name))
                {
                    b = false;
                    foreach (BravoVex.UserInterface.CreateMTPServiceForm.MTPProcedureParameter_S current in lMTPProcedureParameters_Current)
                    {
                        if (!string.IsNullOrEmpty(current.m_Name) && old.m_Name == current.m_Name)
                        {
                            b = true;
                            break;
                        }
                    }
                    if (!b)
                    {
                        if (s2 != "")
                            s2 += ",\n";
                        s2 += old.m_Name;
                    }
                }
            }
            if (s2 != "")
            {
                fbCheckOk = false;

                s1 += "\n";
                s1 += "Procedure Parameters:\n";
                s1 += s2;
            }

            //ReportValue
            s2 = "";
            // Report values are the last category checked before the result is decided.
            foreach (BravoVex.UserInterface.CreateMTPServiceForm.MTPReportValue_S old in lMTPReportValues_Old)
            {
                if (!string.IsNullOrEmpty(old.m_Name))
                {
                    b = false;
                    foreach (BravoVex.UserInterface.CreateMTPServiceForm.MTPReportValue_S current in lMTPReportValues_Current)
                    {
                        if (!string.IsNullOrEmpty(current.m_Name) && old.m_Name == current.m_Name)
                        {
                            b = true;
                            break;
                        }
                    }
                    if (!b)
                    {
                        if (s2 != "")
                            s2 += ",\n";
                        s2 += old.m_Name;
                    }
                }
            }
            if (s2 != "")
            {
                fbCheckOk = false;

                s1 += "\n";
                s1 += "Report Values:\n";
                s1 += s2;
            }

            // Without showWarningDialog, any missing element leaves the result false with no
            // prompt; with it, the user's choice decides.
            if (!fbCheckOk && showWarningDialog)
            {
                s1 += "\n";
                s1 += "Do you want to continue?";

                // Only the Yes button turns the result back to true; No keeps it false so the
                // caller can stop.
                if (MessageBox.Show(s1, "Warning: Inconsistencies in FB", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    fbCheckOk = true;
                }
            }

            #endregion

            return fbCheckOk;
        }


        /// <summary>
        /// Appends the sixteen state names in a fixed order that AddFB_ActionsSFC later follows
        /// when creating actions. The list is not cleared first, so calling this twice repeats
        /// every name.
        /// </summary>
        protected void InitCreateMTPServiceVariables()
        {
            m_lCreateMTPService_States.Add("STOPPED");
            m_lCreateMTPService_States.Add("STARTING");
            m_lCreateMTPService_States.Add("IDLE");
            m_lCreateMTPService_States.Add("PAUSED");
            m_lCreateMTPService_States.Add("EXECUTE");
            m_lCreateMTPService_States.Add("STOPPING");
            m_lCreateMTPService_States.Add("ABORTING");
            m_lCreateMTPService_States.Add("ABORTED");
            m_lCreateMTPService_States.Add("HOLDING");
            m_lCreateMTPService_States.Add("HELD");
            m_lCreateMTPService_States.Add("UNHOLDING");
            m_lCreateMTPService_States.Add("PAUSING");
            m_lCreateMTPService_States.Add("RESUMING");
            m_lCreateMTPService_States.Add("RESETTING");
            m_lCreateMTPService_States.Add("COMPLETING");
            m_lCreateMTPService_States.Add("COMPLETED");
        }

        /// <summary>
        /// Sets each of the sixteen state flags on data according to whether ExistsName_POU finds
        /// an object of that state's name under objectGuid. Passing the result as dataOld to
        /// AddFB_States then limits it to states whose flag was false here.
        /// </summary>
        public void GetMTPServiceDataStatesExists(
            int projectHandle,
            Guid objectGuid,
            BravoVex.UserInterface.CreateMTPServiceForm.MTPServiceData_S data)
        {
            data.m_States_Idle = ObjectHelper.ExistsName_POU(projectHandle, objectGuid, "IDLE");
            data.m_States_Resetting = ObjectHelper.ExistsName_POU(projectHandle, objectGuid, "RESETTING");
            data.m_States_Unholding = ObjectHelper.ExistsName_POU(projectHandle, objectGuid, "UNHOLDING");
            data.m_States_Holding = ObjectHelper.ExistsName_POU(projectHandle, objectGuid, "HOLDING");
            data.m_States_Held = ObjectHelper.ExistsName_POU(projectHandle, objectGuid, "HELD");
            data.m_States_Execute = ObjectHelper.ExistsName_POU(projectHandle, objectGuid, "EXECUTE");
            data.m_States_Starting = ObjectHelper.ExistsName_POU(projectHandle, objectGuid, "STARTING");
            data.m_States_Completing = ObjectHelper.ExistsName_POU(projectHandle, objectGuid, "COMPLETING");
            data.m_States_Completed = ObjectHelper.ExistsName_POU(projectHandle, objectGuid, "COMPLETED");
            data.m_States_Resuming = ObjectHelper.ExistsName_POU(projectHandle, objectGuid, "RESUMING");
            data.m_States_Paused = ObjectHelper.ExistsName_POU(projectHandle, objectGuid, "PAUSED");
            data.m_States_Pausing = ObjectHelper.ExistsName_POU(projectHandle, objectGuid, "PAUSING");
            data.m_States_Stopped = ObjectHelper.ExistsName_POU(projectHandle, objectGuid, "STOPPED");
            data.m_States_Stopping = ObjectHelper.ExistsName_POU(projectHandle, objectGuid, "STOPPING");
            data.m_States_Aborting = ObjectHelper.ExistsName_POU(projectHandle, objectGuid, "ABORTING");
            data.m_States_Aborted = ObjectHelper.ExistsName_POU(projectHandle, objectGuid, "ABORTED");
        }


        /// <summary>
        /// Creates one SFC action called name under the object at objectGuid and returns whether
        /// the import succeeded. It returns false without importing for an empty GUID, an empty
        /// name or a name ExistsName_POU already reports, so a second call for the same state
        /// reports false.
        /// </summary>
        public bool AddFB_ActionSFC(int projectHandle, Guid objectGuid, string name)
        {
            if (objectGuid == Guid.Empty)
                return false;

            if (string.IsNullOrEmpty(name))
                return false;

            if (ObjectHelper.ExistsName_POU(projectHandle, objectGuid, name)) 
                return false;

            // The action is wrapped in a function block container with a fresh GUID that holds an
            // empty ST implementation and the action itself.
            PLCopenHelper.Object_S os = new PLCopenHelper.Object_S();

            os.m_Guid = PLCopenHelper.CreateGuid();
            os.m_Type = PLCopenHelper.ObjectType_E.ObjectType_FunctionBlock_e;

            PLCopenHelper.Object_S subOS;

            // This ST implementation sub-object gets no GUID or name of its own.
            subOS = new PLCopenHelper.Object_S();
            subOS.m_Type = PLCopenHelper.ObjectType_E.ObjectType_ImplementationST_e;
            os.m_lSubObjects.Add(subOS);

            // The action gets its own GUID and carries the requested name, which is what
            // ExistsName_POU finds on later calls.
            subOS = new PLCopenHelper.Object_S();
            subOS.m_Guid = PLCopenHelper.CreateGuid();
            subOS.m_Type = PLCopenHelper.ObjectType_E.ObjectType_Action_e;
            subOS.m_Name = name;
            // The action body is SFC with its own init and current step; AddSFCSequence fills it
            // with a sequence, given the action name and 1.
            PLCopenHelper.Object_S subOS2 = new PLCopenHelper.Object_S();
            subOS2.m_Type = PLCopenHelper.ObjectType_E.ObjectType_ImplementationSFC_e;
            subOS2.m_SFC_OwnInitAndCurrentStep = true;
            PLCopenHelper.AddSFCSequence(ref subOS2, name, 1);
            subOS.m_lSubObjects.Add(subOS2);
            os.m_lSubObjects.Add(subOS);

            // GeneratePLCopen takes a list, here holding only the one block.
            List<PLCopenHelper.Object_S> lOS = new List<PLCopenHelper.Object_S>();
            lOS.Add(os);
            PLCopenHelper plCopenHelper = new PLCopenHelper();
            string plCopenFileContent = plCopenHelper.GeneratePLCopen(lOS);
            // An empty document means generation failed, so nothing is imported.
            if (string.IsNullOrEmpty(plCopenFileContent))
                return false;

            // The generated XML is imported under objectGuid with the final flag set to true, and
            // the import result becomes the method's result.
            return ObjectHelper.ImportPLCopen(projectHandle, objectGuid, plCopenFileContent, true);
        }

        /// <summary>
        /// Tries to create an action for every name in m_lCreateMTPService_States, in list order,
        /// so InitCreateMTPServiceVariables must run first or nothing is added and true is
        /// returned. The non-short-circuiting &amp;= keeps going after a failure: if the IDLE call
        /// returns false, the overall result is false, yet the other fifteen actions are still
        /// attempted.
        /// </summary>
        public bool AddFB_ActionsSFC(int projectHandle, Guid objectGuid)
        {
            bool b = true;

            foreach (string state_str in m_lCreateMTPService_States)
            {
                b &= AddFB_ActionSFC(projectHandle, objectGuid, state_str);
            }

            return b;
        }

        /// <summary>
        /// Adds an action only for states whose flag is true in dataNew and false in dataOld;
        /// states turned off in dataNew are not touched. With identical snapshots nothing is called
        /// and true is returned. As in AddFB_ActionsSFC, &amp;= keeps going after a failed add, so
        /// the result is true only if every attempted add succeeded.
        /// </summary>
        public bool AddFB_States(
            int projectHandle, 
            Guid objectGuid,
            BravoVex.UserInterface.CreateMTPServiceForm.MTPServiceData_S dataOld,
            BravoVex.UserInterface.CreateMTPServiceForm.MTPServiceData_S dataNew)
        {
            bool b = true;

            #region States: Add

            // These checks run in their own fixed order, independent of the order in
            // m_lCreateMTPService_States.
            if (dataNew.m_States_Idle && !dataOld.m_States_Idle)
            {
                b &= AddFB_ActionSFC(projectHandle, objectGuid, "IDLE");
            }
            if (dataNew.m_States_Resetting && !dataOld.m_States_Resetting)
            {
                b &= AddFB_ActionSFC(projectHandle, objectGuid, "RESETTING");
            }
            if (dataNew.m_States_Unholding && !dataOld.m_States_Unholding)
            {
                b &= AddFB_ActionSFC(projectHandle, objectGuid, "UNHOLDING");
            }
            if (dataNew.m_States_Holding && !dataOld.m_States_Holding)
            {
                b &= AddFB_ActionSFC(projectHandle, objectGuid, "HOLDING");
            }
            if (dataNew.m_States_Held && !dataOld.m_States_Held)
            {
                b &= AddFB_ActionSFC(projectHandle, objectGuid, "HELD");
            }

            if (dataNew.m_States_Execute && !dataOld.m_States_Execute)
            {
                b &= AddFB_ActionSFC(projectHandle, objectGuid, "EXECUTE");
            }
            if (dataNew.m_States_Starting && !dataOld.m_States_Starting)
            {
                b &= AddFB_ActionSFC(projectHandle, objectGuid, "STARTING");
            }
            if (dataNew.m_States_Completing && !dataOld.m_States_Completing)
            {
                b &= AddFB_ActionSFC(projectHandle, objectGuid, "COMPLETING");
            }
            if (dataNew.m_States_Completed && !dataOld.m_States_Completed)
            {
                b &= AddFB_ActionSFC(projectHandle, objectGuid, "COMPLETED");
            }
            if (dataNew.m_States_Resuming && !dataOld.m_States_Resuming)
            {
                b &= AddFB_ActionSFC(projectHandle, objectGuid, "RESUMING");
            }
            if (dataNew.m_States_Paused && !dataOld.m_States_Paused)
            {
                b &= AddFB_ActionSFC(projectHandle, objectGuid, "PAUSED");
            }
            if (dataNew.m_States_Pausing && !dataOld.m_States_Pausing)
            {
                b &= AddFB_ActionSFC(projectHandle, objectGuid, "PAUSING");
            }

            if (dataNew.m_States_Stopped && !dataOld.m_States_Stopped)
            {
                b &= AddFB_ActionSFC(projectHandle, objectGuid, "STOPPED");
            }
            if (dataNew.m_States_Stopping && !dataOld.m_States_Stopping)
            {
                b &= AddFB_ActionSFC(projectHandle, objectGuid, "STOPPING");
            }
            if (dataNew.m_States_Aborting && !dataOld.m_States_Aborting)
            {
                b &= AddFB_ActionSFC(projectHandle, objectGuid, "ABORTING");
            }
            if (dataNew.m_States_Aborted && !dataOld.m_States_Aborted)
            {
                b &= AddFB_ActionSFC(projectHandle, objectGuid, "ABORTED");
            }

            #endregion

            return b;
        }


        /// <summary>
        /// Ensures the function block's ST body calls the base implementation by writing a call in
        /// front of it when none is present. The search is case-insensitive and matches SUPER^()
        /// anywhere in the text, so a body already containing super^() is left unchanged and
        /// repeated calls write at most once.
        /// </summary>
        public void ProcessFBImplementation(int projectHandle, Guid objectGuid)
        {
            string stImplementationText = ObjectHelper.GetPOU_STImplementationText(projectHandle, objectGuid);

            if (stImplementationText.IndexOf("SUPER^()", StringComparison.OrdinalIgnoreCase) < 0)
            {
                // The call goes on its own line at the top so it runs before the existing body.
                stImplementationText = "SUPER^();\n" + stImplementationText;

                ObjectHelper.SetPOU_STImplementationText(projectHandle, objectGuid, stImplementationText);
            }
        }

        #endregion



        #region Helper

        /// <summary>
        /// Reads procedures in the order of AssignProcedure calls in FB_Init, not in declaration
        /// order. Each call's parameter names the procedure variable. When that name has a
        /// declaration, its init values supply tag name, description, ID and self-completing flag;
        /// otherwise only the name is set. m_Index is the position in the result, starting at 0.
        /// </summary>
        internal static List<BravoVex.UserInterface.CreateMTPServiceForm.MTPProcedureData_S> 
            GetlMTPProcedureDatasFromFB(
            List<ObjectHelper.POU_VariableDeclaration_S> lVariableDeclarations, 
            List<ObjectHelper.POU_ImplementationElement_S> lImplementationElements_FBInit,
            Dictionary<string, int> dName2ID)
        {
            List<BravoVex.UserInterface.CreateMTPServiceForm.MTPProcedureData_S> lMTPProcedureDatas = 
                new List<BravoVex.UserInterface.CreateMTPServiceForm.MTPProcedureData_S>();

            // This lookup lets each AssignProcedure parameter be matched to its declaration by
            // variable name.
            Dictionary<string, ObjectHelper.POU_VariableDeclaration_S> dName2VariableDeclaration =
                MTPService.BuildDictionaryName2VariableDeclaration(lVariableDeclarations);
            Dictionary<string, List<int>> dTypeName2IDs = new Dictionary<string, List<int>>(StringComparer.InvariantCultureIgnoreCase);

            foreach (ObjectHelper.POU_ImplementationElement_S ie in lImplementationElements_FBInit)
            {
                // The method name is matched case-insensitively via ToLower; any other call or
                // element type is skipped.
                if ((ie.m_Type == ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall) &&
                    (ie.m_Method.ToLower() == "assignprocedure"))
                {
                    string name = ie.m_Parameter;

                    // Calls with an empty parameter produce no entry and do not take an index.
                    if (!string.IsNullOrEmpty(name))
                    {
                        // Strips an ADR( wrapper case-insensitively: "ADR( P1 )" becomes " P1 )",
                        // then "P1 )" after Trim, and finally "P1" after the closing parenthesis
                        // is removed below.
                        if (name.ToLower().StartsWith("adr("))
                        {
                            name = name.Substring(4).Trim();
                        }
                        // This runs even without ADR(, so a parameter such as "P1)" also loses its
                        // final parenthesis.
                        if (name.EndsWith(")"))
                        {
                            name = name.Substring(0, name.Length - 1).Trim();
                        }

                        BravoVex.UserInterface.CreateMTPServiceForm.MTPProcedureData_S mtpProcedureData = new BravoVex.UserInterface.CreateMTPServiceForm.MTPProcedureData_S();
                        mtpProcedureData.m_Name = name;
                        if (dName2VariableDeclaration.ContainsKey(mtpProcedureData.m_Name))
                        {
                            // The converted record replaces the name-only one entirely; its name
                            // now comes from the declaration.
                            mtpProcedureData = MTPService.ConvertPOU_VariableDeclaration(dName2VariableDeclaration[mtpProcedureData.m_Name]);
                        }
                        // Set after the replacement, because ConvertPOU_VariableDeclaration
                        // returns a fresh record without an index.
                        mtpProcedureData.m_Index = lMTPProcedureDatas.Count;
                        lMTPProcedureDatas.Add(mtpProcedureData);
                    }
                }
            }

            return lMTPProcedureDatas;
        }


        /// <summary>
        /// Builds a procedure record from a declaration's init list, the reverse of
        /// ConvertMTPProcedureData. A null declaration yields an empty record. Keys are matched
        /// case-insensitively and unknown keys are ignored; if a key appears twice, the later value
        /// wins.
        /// </summary>
        internal static BravoVex.UserInterface.CreateMTPServiceForm.MTPProcedureData_S ConvertPOU_VariableDeclaration(ObjectHelper.POU_VariableDeclaration_S pouVariableDeclaration)
        {
            BravoVex.UserInterface.CreateMTPServiceForm.MTPProcedureData_S mtpProcedureData = 
                new BravoVex.UserInterface.CreateMTPServiceForm.MTPProcedureData_S();

            if (pouVariableDeclaration != null)
            {
                if (!string.IsNullOrEmpty(pouVariableDeclaration.m_Name))
                {
                    mtpProcedureData.m_Name = pouVariableDeclaration.m_Name;
                }

                List<Tuple<string, string>> lInitElements = ObjectHelper.GetPOU_VariableDeclaration_InitLists(pouVariableDeclaration);
                if (lInitElements != null)
                {
                    foreach (Tuple<string, string> tuple in lInitElements)
                    {
                        string name = tuple.Item1.ToLower();
                        // TagName and TagDescription values are expected as single-quoted strings
                        // and lose their first and last characters, e.g. "'Tank fill'" becomes
                        // "Tank fill" and "''" becomes an empty string. IsSelfCompleting is true
                        // only for the text true in any letter case; any other text gives false.
                        if (name == "tagname")
                            mtpProcedureData.m_TagName = tuple.Item2.Substring(1, tuple.Item2.Length - 2);
                        else if (name == "tagdescription")
                            mtpProcedureData.m_TagDescription = tuple.Item2.Substring(1, tuple.Item2.Length - 2);
                        else if (name == "procedureid")
                            mtpProcedureData.m_ProcedureID = ObjectHelper.ConvertString2Int(tuple.Item2);
                        else if (name == "isselfcompleting")
                            mtpProcedureData.m_IsSelfCompleting = tuple.Item2.ToLower() == "true";
                    }
                }
            }
            return mtpProcedureData;
        }

        /// <summary>
        /// Builds the declaration that represents a procedure in the function block's interface,
        /// typed Procedure in a fixed namespace. All four init entries are always written, in the
        /// order TagName, TagDescription, ProcedureID, IsSelfCompleting, so
        /// ConvertPOU_VariableDeclaration can read each one back. A null record returns a bare
        /// declaration with no type and no init entries.
        /// </summary>
        internal static ObjectHelper.POU_VariableDeclaration_S
            ConvertMTPProcedureData(BravoVex.UserInterface.CreateMTPServiceForm.MTPProcedureData_S mtpProcedureData)
        {
            ObjectHelper.POU_VariableDeclaration_S pouVariableDeclaration = new ObjectHelper.POU_VariableDeclaration_S();

            if (mtpProcedureData != null)
            {
                if (!string.IsNullOrEmpty(mtpProcedureData.m_Name))
                {
                    pouVariableDeclaration.m_Name = mtpProcedureData.m_Name;
                }

                pouVariableDeclaration.m_Namespace = "Festopatoolkit";
                pouVariableDeclaration.m_Type = "Procedure";

                // String values are wrapped in single quotes, and empty or null becomes the empty
                // literal ''. For example, TagName P1, an empty description, ID 3 and
                // self-completing give TagName='P1', TagDescription='', ProcedureID=3,
                // IsSelfCompleting=TRUE.
                if (!string.IsNullOrEmpty(mtpProcedureData.m_TagName))
                {
                    pouVariableDeclaration.m_ltFB_InitList.Add(new Tuple<string, string>("TagName", "'" + mtpProcedureData.m_TagName + "'"));
                }
                else
                {
                    pouVariableDeclaration.m_ltFB_InitList.Add(new Tuple<string, string>("TagName", "''"));
                }
                if (!string.IsNullOrEmpty(mtpProcedureData.m_TagDescription))
                {
                    pouVariableDeclaration.m_ltFB_InitList.Add(new Tuple<string, string>("TagDescription", "'" + mtpProcedureData.m_TagDescription + "'"));
                }
                else
                {
                    pouVariableDeclaration.m_ltFB_InitList.Add(new Tuple<string, string>("TagDescription", "''"));
                }
                // The ID is written as plain decimal text and is read back through
                // ConvertString2Int.
                pouVariableDeclaration.m_ltFB_InitList.Add(new Tuple<string, string>("ProcedureID", mtpProcedureData.m_ProcedureID.ToString()));
                // Booleans use the uppercase literals TRUE and FALSE, which the reader accepts
                // because it compares case-insensitively.
                if (mtpProcedureData.m_IsSelfCompleting)
                {
                    pouVariableDeclaration.m_ltFB_InitList.Add(new Tuple<string, string>("IsSelfCompleting", "TRUE"));
                }
                else
                {
                    pouVariableDeclaration.m_ltFB_InitList.Add(new Tuple<string, string>("IsSelfCompleting", "FALSE"));
                }
            }

            return pouVariableDeclaration;
        }


        #endregion
    }
}
