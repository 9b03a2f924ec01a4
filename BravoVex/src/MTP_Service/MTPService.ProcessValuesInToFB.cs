/*
 * Keeps generated function-block text in step with an edited list of incoming process values and
 * the procedures that use them. It rewrites the POU interface, the FB_init interface and the
 * FB_init body in place through the ObjectHelper add, delete and edit routines. Old and new
 * process values are matched by their stored index, procedures by their ID, and entries with a
 * negative index count as newly created. The code is built for two calls over the same data. The
 * first pass removes what is gone, creates arrays and moves surviving names to temporary names
 * ending in five underscores; the second pass turns those temporaries into final names and adds
 * new entries.
 */
using System.Collections.Generic;
using _3S.CoDeSys.Utilities;
using BravoVex.Helper;
using static BravoVex.Helper.ObjectHelper;
using static BravoVex.UserInterface.CreateMTPServiceForm;

namespace BravoVex.MTP_Service
{
    public partial class MTPService
    {

        /// <summary>
        /// Reconciles declarations and init calls for incoming process values, and for the
        /// per-procedure pointer arrays that collect them. The text blocks are rewritten through
        /// the ref parameters; the lists and dictionaries are only read. The call with isFirstPass
        /// false looks for temporary names that only the call with isFirstPass true writes. So the
        /// two calls must run in that order, with the same old and new inputs.
        /// </summary>
        protected void SetlMTPProcessValues_InsToFB(ref string     pouInterface             , ref string     pouStImplementation      , ref string     fbInitInterface
            ,                                       ref string     fbInitImplementation     , List<MTPProcessValues_In_S>    lMTPProcessValues_Ins_Old, List<MTPProcessValues_In_S>   lMTPProcessValues_Ins_New
            ,                                       Dictionary<int, MTPProcedureData_S>      dID2ProcedureData_Old    , Dictionary<int, MTPProcedureData_S>     dID2ProcedureData_New    , bool isFirstPass)
        {
            // The text blocks are normalised to empty strings first, so even the early returns
            // below leave the caller with non-null strings.
            if(pouInterface         == null)
            {
                pouInterface         = "";
            }

            if(pouStImplementation  == null)
            {
                pouStImplementation  = "";
            }

            if(fbInitInterface      == null)
            {
                fbInitInterface      = "";
            }

            if(fbInitImplementation == null)
            {
                fbInitImplementation = "";
            }
            
            // A missing list or dictionary ends the method with no edits beyond that
            // normalisation.
            if(lMTPProcessValues_Ins_Old == null)
            {
                return;
            }

            if(lMTPProcessValues_Ins_New == null)
            {
                return;
            }

            if(dID2ProcedureData_Old == null)
            {
                return;
            }

            if(dID2ProcedureData_New == null)
            {
                return;
            }

            // Maps each new process value's index to its entry, so an old entry can find its
            // successor. Entries with a negative index are left out, because they are new and only
            // added in the second pass. If two entries share an index, the later one in the list
            // wins.
            Dictionary<int, MTPProcessValues_In_S> dID2ProcessValueIn_New = new Dictionary<int, MTPProcessValues_In_S>();

            foreach(MTPProcessValues_In_S processValueIn in lMTPProcessValues_Ins_New)
            {
                if(processValueIn.m_Index >= 0)
                {
                    dID2ProcessValueIn_New[processValueIn.m_Index] = processValueIn;
                }
            }

            // Gathers every procedure ID seen in either list or either dictionary, so both count
            // tables can be given an entry for each and read later without a missing-key
            // exception.
            Set<int> sAllIDs = new Set<int>();
            // Number of old process values that reference each procedure; an ID listed twice in
            // one entry counts twice.
            Dictionary<int, int> dID2ProcedureCount_Old = new Dictionary<int, int>();

            foreach(MTPProcessValues_In_S processValueIn_Old in lMTPProcessValues_Ins_Old)
            {
                foreach(int procedureID in processValueIn_Old.m_lProcedureIDs)
                {
                    sAllIDs.Add(procedureID);

                    if(dID2ProcedureCount_Old.ContainsKey(procedureID) == false)
                    {
                        dID2ProcedureCount_Old[procedureID] = 0;
                    }

                    ++dID2ProcedureCount_Old[procedureID];
                }
            }

            // Same count for the new list; comparing it with the old count shows whether a
            // procedure gained its first, or lost its last, process value.
            Dictionary<int, int> dID2ProcedureCount_New = new Dictionary<int, int>();

            foreach(MTPProcessValues_In_S processValueIn_New in lMTPProcessValues_Ins_New)
            {
                foreach(int procedureID in processValueIn_New.m_lProcedureIDs)
                {
                    sAllIDs.Add(procedureID);

                    if(dID2ProcedureCount_New.ContainsKey(procedureID) == false)
                    {
                        dID2ProcedureCount_New[procedureID] = 0;
                    }

                    ++dID2ProcedureCount_New[procedureID];
                }
            }

            // Procedures that no process value references are still collected, so they too get
            // zero entries in both count tables.
            foreach(KeyValuePair<int, MTPProcedureData_S> kvp in dID2ProcedureData_Old)
            {
                if(sAllIDs.Contains(kvp.Key) == false)
                {
                    sAllIDs.Add(kvp.Key);
                }
            }

            foreach(KeyValuePair<int, MTPProcedureData_S> kvp in dID2ProcedureData_New)
            {
                if(sAllIDs.Contains(kvp.Key) == false)
                {
                    sAllIDs.Add(kvp.Key);
                }
            }

            // Fills in zero for IDs that one side never referenced. For example, a procedure found
            // only in the new data gets an old count of 0, and the last loop treats that as
            // gaining its first process value if its new count is above zero.
            foreach(int key in sAllIDs)
            {
                if(dID2ProcedureCount_Old.ContainsKey(key) == false)
                {
                    dID2ProcedureCount_Old[key] = 0;
                }

                if(dID2ProcedureCount_New.ContainsKey(key) == false)
                {
                    dID2ProcedureCount_New[key] = 0;
                }
            }

            //===================================================_processValuesIn===========================================================

            if(isFirstPass == true)
            {
                // Declaration of the service-wide pointer array, with one slot per new process
                // value: four new values give ARRAY[0..3]. An empty new list gives [0..0], but
                // that declaration is only used to delete by name, because no branch below adds it
                // when the new list is empty.
                POU_VariableDeclaration_S processValuesIoVariable = new POU_VariableDeclaration_S();

                processValuesIoVariable.m_Name       = "_processValuesIn";
                processValuesIoVariable.m_Attribute  = "'symbol' := 'none'";
                processValuesIoVariable.m_Type       = "ARRAY[0..";

                if(lMTPProcessValues_Ins_New.Count > 0)
                {
                    processValuesIoVariable.m_Type      += (lMTPProcessValues_Ins_New.Count - 1).ToString();
                }
                else
                {
                    processValuesIoVariable.m_Type      += "0";
                }

                processValuesIoVariable.m_Type       += "] OF POINTER TO Festopatoolkit.InputElement;";

                // Only transitions change this array. It and its init call appear when the first
                // process value arrives and vanish when the last one goes, and the array is
                // resized when the count changes; equal counts leave the text untouched.
                if(lMTPProcessValues_Ins_Old.Count == 0 && lMTPProcessValues_Ins_New.Count > 0)
                {
                    ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface            , processValuesIoVariable, "VAR"      , (int)POU_FB_VarBlocks_E.ArraysService, true);

                    // This init call is appended as raw text with its own line end, not through
                    // AddPOU_ImplementationElement.
                    fbInitImplementation += "initProcessValueInList(ADR(_processValuesIn));\n";
                }
                else if(lMTPProcessValues_Ins_Old.Count > 0 && lMTPProcessValues_Ins_New.Count == 0)
                {
                    // The declaration is removed from both interfaces by name, and the init call
                    // is matched as a method-call element built from the same method name and
                    // parameter that the add branch writes.
                    ObjectHelper.DeletePOU_VariableDeclaration   (ref pouInterface            , processValuesIoVariable   , true);
                    ObjectHelper.DeletePOU_VariableDeclaration   (ref fbInitInterface         , processValuesIoVariable   , true);

                    POU_ImplementationElement_S e = new POU_ImplementationElement_S();
                    e.m_Type                   = POU_ImplementationElement_S.Type_E.MethodCall;
                    e.m_Method                 = "initProcessValueInList";
                    e.m_Parameter              = "ADR(_processValuesIn)";

                    ObjectHelper.DeletePOU_ImplementationElement (ref fbInitImplementation  , e);
                }
                else if(lMTPProcessValues_Ins_Old.Count != lMTPProcessValues_Ins_New.Count)
                {
                    // The same declaration is passed as both the old and the new argument, so the
                    // match and the replacement share a name and the replacement carries the new
                    // upper bound.
                    ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface                  , processValuesIoVariable   , processValuesIoVariable, true);
                }
            }

            // Old process values whose index has no successor in the new list are removed. The
            // variable goes from both interfaces, together with each init element that names it:
            // the THIS^ reference assignment, the service's assignProcessValueIn call, and the
            // assignProcessValueIn call of each old procedure.
            if(isFirstPass == true)
            {
                foreach(MTPProcessValues_In_S processValueIn_Old in lMTPProcessValues_Ins_Old)
                {
                    if(processValueIn_Old.m_Index >= 0)
                    {
                        if(dID2ProcessValueIn_New.ContainsKey(processValueIn_Old.m_Index) == false)
                        {
                            // The declaration to remove is rebuilt from the old entry, so it
                            // matches what was generated from that entry.
                            POU_VariableDeclaration_S processValueInVariable_Old = ConvertMTPProcessValues_In(processValueIn_Old);

                            ObjectHelper.DeletePOU_VariableDeclaration   (ref pouInterface            , processValueInVariable_Old    , false);
                            ObjectHelper.DeletePOU_VariableDeclaration   (ref fbInitInterface         , processValueInVariable_Old    , false);

                            POU_ImplementationElement_S processValueInImplementation = new POU_ImplementationElement_S();
                            processValueInImplementation.m_Type                      = POU_ImplementationElement_S.Type_E.RefAssignment;
                            processValueInImplementation.m_LeftSide                  = "THIS^." + processValueIn_Old.m_Name;
                            processValueInImplementation.m_RightSide                 = processValueIn_Old.m_Name;

                            ObjectHelper.DeletePOU_ImplementationElement (ref fbInitImplementation    , processValueInImplementation );

                            processValueInImplementation            = new POU_ImplementationElement_S();
                            processValueInImplementation.m_Type     = POU_ImplementationElement_S.Type_E.MethodCall;
                            processValueInImplementation.m_Method   = "assignProcessValueIn";
                            processValueInImplementation.m_Parameter= "ADR(" + processValueIn_Old.m_Name + ")";

                            ObjectHelper.DeletePOU_ImplementationElement (ref fbInitImplementation    , processValueInImplementation );

                            // A procedure adds a call to delete only if it is still in the old
                            // dictionary, because its name is needed to build the call text.
                            foreach(int procedureID_Old in processValueIn_Old.m_lProcedureIDs)
                            {
                                if(dID2ProcedureData_Old.ContainsKey(procedureID_Old) == true)
                                {
                                    MTPProcedureData_S procedureData_Old = dID2ProcedureData_Old[procedureID_Old];

                                    processValueInImplementation            = new POU_ImplementationElement_S();
                                    processValueInImplementation.m_Type     = POU_ImplementationElement_S.Type_E.MethodCall;
                                    processValueInImplementation.m_Method   = procedureData_Old.m_Name + ".assignProcessValueIn";
                                    processValueInImplementation.m_Parameter= "ADR(" + processValueIn_Old.m_Name + ")";

                                    ObjectHelper.DeletePOU_ImplementationElement (ref fbInitImplementation    , processValueInImplementation );
                                }
                            }
                        }
                    }
                }
            }

            // Counts, per procedure, the new process values that reference it, but only for IDs
            // present in the new procedure dictionary. This count sets each per-procedure array's
            // upper bound, and an ID with no such reference gets no key.
            Dictionary<int, int> dID2ProcedureCount_New_WithProcessValues = new Dictionary<int, int>();

            foreach(MTPProcessValues_In_S processValueIn_New in lMTPProcessValues_Ins_New)
            {
                foreach(int procedureID_New in processValueIn_New.m_lProcedureIDs)
                {
                    if(dID2ProcedureData_New.ContainsKey(procedureID_New) == true)
                    {
                        if(dID2ProcedureCount_New_WithProcessValues.ContainsKey(procedureID_New) == false)
                        {
                            dID2ProcedureCount_New_WithProcessValues[procedureID_New] = 0;
                        }

                        ++dID2ProcedureCount_New_WithProcessValues[procedureID_New];
                    }
                }
            }

            //===================================================ARRAYs========================================================================

            if(isFirstPass == true)
            {
                // A procedure that is new in this edit and already has at least one process value
                // gets its own pointer array, plus an init call that passes the array's address to
                // the procedure instance. Procedures that existed before are handled in the last
                // loop instead.
                foreach(KeyValuePair<int, MTPProcedureData_S> kvp_New in dID2ProcedureData_New)
                {
                    if(dID2ProcedureData_Old.ContainsKey(kvp_New.Key) == false && dID2ProcedureCount_New_WithProcessValues.ContainsKey(kvp_New.Key) == true)
                    {
                        POU_VariableDeclaration_S procedureIoVariable = new POU_VariableDeclaration_S();

                        // The array is named after the procedure, e.g. procedure Fill gives
                        // _Fill_ProcessValueIn, and the init call below passes its address under
                        // that same name.
                        procedureIoVariable.m_Name       = "_" + kvp_New.Value.m_Name + "_ProcessValueIn";
                        procedureIoVariable.m_Attribute  = "'symbol' := 'none'";
                        procedureIoVariable.m_Type       = "ARRAY[0..";

                        // The bound is the reference count minus one, e.g. two new process values
                        // using the procedure give ARRAY[0..1].
                        if(dID2ProcedureCount_New_WithProcessValues.ContainsKey(kvp_New.Key) == true && dID2ProcedureCount_New_WithProcessValues[kvp_New.Key] > 0)
                        {
                            procedureIoVariable.m_Type       += (dID2ProcedureCount_New_WithProcessValues[kvp_New.Key] - 1).ToString();
                        }
                        else
                        {
                            procedureIoVariable.m_Type       += "0";
                        }

                        procedureIoVariable.m_Type       += "] OF POINTER TO Festopatoolkit.InputElement";

                        // The declaration goes into the POU's VAR section, in the block for
                        // procedure arrays; the matching init call goes into the FB_init body.
                        ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface           , procedureIoVariable, "VAR"      , (int)POU_FB_VarBlocks_E.ArraysProcedures, true);

                        POU_ImplementationElement_S procedureIoVariableImplementation = new POU_ImplementationElement_S();
                        procedureIoVariableImplementation.m_Type                      = POU_ImplementationElement_S.Type_E.MethodCall;
                        procedureIoVariableImplementation.m_Method                    = kvp_New.Value.m_Name + ".initProcessValueInList";
                        procedureIoVariableImplementation.m_Parameter                 = "ADR(_" + kvp_New.Value.m_Name + "_ProcessValueIn)";

                        ObjectHelper.AddPOU_ImplementationElement(ref fbInitImplementation  , procedureIoVariableImplementation);
                    }
                }
            }

            //==================================================Edit-Update-Add/Delete===========================================================

            foreach(MTPProcessValues_In_S processValueIn_Old in lMTPProcessValues_Ins_Old)
            {
                // Old entries whose index is also in the new list survive and are updated in place
                // rather than deleted and re-added.
                if(processValueIn_Old.m_Index >= 0)
                {
                    if(dID2ProcessValueIn_New.ContainsKey(processValueIn_Old.m_Index) == true)
                    {
                        // Both sides go through the same conversion, so the comparison below sees
                        // every field the generated declaration holds.
                        POU_VariableDeclaration_S processValueInVariable_Old   = ConvertMTPProcessValues_In(processValueIn_Old                               );
                        POU_VariableDeclaration_S processValueInVariable_New   = ConvertMTPProcessValues_In(dID2ProcessValueIn_New[processValueIn_Old.m_Index]);

                        // If the converted declarations differ, the variable is renamed or
                        // retyped. An unchanged declaration keeps its text, but its procedure
                        // links are still reconciled below.
                        if(processValueInVariable_Old.Equals(processValueInVariable_New) == false)
                        {
                            if(isFirstPass == true)
                            {
                                // First pass: the replacement is the old declaration with five
                                // underscores added to its name, so only the name changes now. The
                                // temporary name avoids clashes when names are swapped: if A and B
                                // trade names, the first pass makes A_____ and B_____, the second
                                // turns them into B and A, and no two declarations ever share a
                                // name.
                                processValueInVariable_New = ConvertMTPProcessValues_In(processValueIn_Old);
                                processValueInVariable_New.m_Name += "_____";
                                ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface       , processValueInVariable_Old, processValueInVariable_New, true);
                                ObjectHelper.EditPOU_VariableDeclaration(ref fbInitInterface    , processValueInVariable_Old, processValueInVariable_New, true);

                                // The reference assignment and the assignProcessValueIn call in
                                // the FB_init body are renamed the same way, so they keep pointing
                                // at the temporarily renamed variable.
                                POU_ImplementationElement_S oldImplementation = new POU_ImplementationElement_S();
                                oldImplementation.m_Type                      = POU_ImplementationElement_S.Type_E.RefAssignment;
                                oldImplementation.m_LeftSide                  = "THIS^." + processValueIn_Old.m_Name;
                                oldImplementation.m_RightSide                 = processValueIn_Old.m_Name;

                                POU_ImplementationElement_S newImplementation = new POU_ImplementationElement_S();
                                newImplementation.m_Type                      = POU_ImplementationElement_S.Type_E.RefAssignment;
                                newImplementation.m_LeftSide                  = "THIS^." + processValueIn_Old.m_Name + "_____";
                                newImplementation.m_RightSide                 = processValueIn_Old.m_Name + "_____";

                                ObjectHelper.EditPOU_ImplementationElement( ref fbInitImplementation, oldImplementation, newImplementation);

                                oldImplementation                             = new POU_ImplementationElement_S();
                                oldImplementation.m_Type                      = POU_ImplementationElement_S.Type_E.MethodCall;
                                oldImplementation.m_Method                    = "assignProcessValueIn";
                                oldImplementation.m_Parameter                 = "ADR(" + processValueIn_Old.m_Name + ")";

                                newImplementation                             = new POU_ImplementationElement_S();
                                newImplementation.m_Type                      = POU_ImplementationElement_S.Type_E.MethodCall;
                                newImplementation.m_Method                    = "assignProcessValueIn";
                                newImplementation.m_Parameter                 = "ADR(" + processValueIn_Old.m_Name + "_____)";

                                ObjectHelper.EditPOU_ImplementationElement( ref fbInitImplementation, oldImplementation, newImplementation);
                            }
                            else
                            {
                                // Second pass: the search target is rebuilt with the temporary
                                // name from the first pass, and the replacement is the full new
                                // declaration, so the name, type and other fields change together.
                                processValueInVariable_Old.m_Name += "_____";
                                ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface       , processValueInVariable_Old, processValueInVariable_New, true);
                                ObjectHelper.EditPOU_VariableDeclaration(ref fbInitInterface    , processValueInVariable_Old, processValueInVariable_New, true);

                                POU_ImplementationElement_S oldImplementation = new POU_ImplementationElement_S();
                                oldImplementation.m_Type                      = POU_ImplementationElement_S.Type_E.RefAssignment;
                                oldImplementation.m_LeftSide                  = "THIS^." + processValueIn_Old.m_Name + "_____";
                                oldImplementation.m_RightSide                 = processValueIn_Old.m_Name + "_____";

                                POU_ImplementationElement_S newImplementation = new POU_ImplementationElement_S();
                                newImplementation.m_Type                      = POU_ImplementationElement_S.Type_E.RefAssignment;
                                // The final names come from the new entry with the same index.
                                newImplementation.m_LeftSide                  = "THIS^." + dID2ProcessValueIn_New[processValueIn_Old.m_Index].m_Name;
                                newImplementation.m_RightSide                 = dID2ProcessValueIn_New[processValueIn_Old.m_Index].m_Name;

                                ObjectHelper.EditPOU_ImplementationElement( ref fbInitImplementation, oldImplementation, newImplementation);

                                oldImplementation                             = new POU_ImplementationElement_S();
                                oldImplementation.m_Type                      = POU_ImplementationElement_S.Type_E.MethodCall;
                                oldImplementation.m_Method                    = "assignProcessValueIn";
                                oldImplementation.m_Parameter                 = "ADR(" + processValueIn_Old.m_Name + "_____)";

                                newImplementation                             = new POU_ImplementationElement_S();
                                newImplementation.m_Type                      = POU_ImplementationElement_S.Type_E.MethodCall;
                                newImplementation.m_Method                    = "assignProcessValueIn";
                                newImplementation.m_Parameter                 = "ADR(" + dID2ProcessValueIn_New[processValueIn_Old.m_Index].m_Name + ")";

                                ObjectHelper.EditPOU_ImplementationElement( ref fbInitImplementation, oldImplementation, newImplementation);
                            }
                        }

                        // The surviving value's procedure links are reconciled next, walking the
                        // old entry's procedure list.
                        MTPProcessValues_In_S processValueIn_New = dID2ProcessValueIn_New[processValueIn_Old.m_Index];

                        foreach(int procedureID_Old in processValueIn_Old.m_lProcedureIDs)
                        {
                            if(dID2ProcedureData_Old.ContainsKey(procedureID_Old) == true)
                            {
                                MTPProcedureData_S procedureData_Old = dID2ProcedureData_Old[procedureID_Old];

                                // A link is dropped when the new entry no longer lists the
                                // procedure, or the procedure is gone from the new dictionary.
                                // Only the first pass deletes the assign call, using the old
                                // procedure name and old value name.
                                if(processValueIn_New.m_lProcedureIDs.Contains(procedureID_Old) == false || dID2ProcedureData_New.ContainsKey(procedureID_Old) == false)
                                {
                                    if(isFirstPass == true)
                                    {
                                        POU_ImplementationElement_S processValueInImplementation_Old  = new POU_ImplementationElement_S();
                                        processValueInImplementation_Old.m_Type                       = POU_ImplementationElement_S.Type_E.MethodCall;
                                        processValueInImplementation_Old.m_Method                     = procedureData_Old.m_Name + ".assignProcessValueIn";
                                        processValueInImplementation_Old.m_Parameter                  = "ADR(" + processValueIn_Old.m_Name + ")";

                                        ObjectHelper.DeletePOU_ImplementationElement( ref fbInitImplementation  , processValueInImplementation_Old );
                                    }
                                }
                                else
                                {
                                    if(isFirstPass == true)
                                    {
                                        // A kept link has its procedure's init call and assign
                                        // call moved to temporary text: proc becomes proc_____ and
                                        // the arguments gain the suffix too. This happens even
                                        // when no name changes, so the second pass always finds
                                        // the same temporary text to rewrite.
                                        MTPProcedureData_S procedureData_New = dID2ProcedureData_New[procedureID_Old];

                                        POU_ImplementationElement_S implementation_Old  = new POU_ImplementationElement_S();
                                        implementation_Old.m_Type                       = POU_ImplementationElement_S.Type_E.MethodCall;
                                        implementation_Old.m_Method                     = procedureData_Old.m_Name + ".initProcessValueInList";
                                        implementation_Old.m_Parameter                  = "ADR(_" + procedureData_Old.m_Name + "_ProcessValueIn" + ")";

                                        POU_ImplementationElement_S implementation_New  = new POU_ImplementationElement_S();
                                        implementation_New.m_Type                       = POU_ImplementationElement_S.Type_E.MethodCall;
                                        implementation_New.m_Method                     = procedureData_Old.m_Name + "_____" + ".initProcessValueInList";
                                        implementation_New.m_Parameter                  = "ADR(_" + procedureData_Old.m_Name + "_ProcessValueIn_____)";

                                        ObjectHelper.EditPOU_ImplementationElement( ref fbInitImplementation, implementation_Old, implementation_New);

                                        implementation_Old  = new POU_ImplementationElement_S();
                                        implementation_Old.m_Type                       = POU_ImplementationElement_S.Type_E.MethodCall;
                                        implementation_Old.m_Method                     = procedureData_Old.m_Name + ".assignProcessValueIn";
                                        implementation_Old.m_Parameter                  = "ADR(" + processValueIn_Old.m_Name + ")";

                                        implementation_New  = new POU_ImplementationElement_S();
                                        implementation_New.m_Type                       = POU_ImplementationElement_S.Type_E.MethodCall;
                                        implementation_New.m_Method                     = procedureData_Old.m_Name + "_____" + ".assignProcessValueIn";
                                        implementation_New.m_Parameter                  = "ADR(" + processValueIn_Old.m_Name + "_____)";

                                        ObjectHelper.EditPOU_ImplementationElement( ref fbInitImplementation, implementation_Old, implementation_New);
                                    }
                                    else
                                    {
                                        // Second pass: the temporary texts get the new procedure
                                        // name and new value name. For example,
                                        // proc_____.assignProcessValueIn(ADR(V_____)) becomes
                                        // newProc.assignProcessValueIn(ADR(W)) when proc was
                                        // renamed newProc and V became W.
                                        MTPProcedureData_S procedureData_New = dID2ProcedureData_New[procedureID_Old];

                                        POU_ImplementationElement_S implementation_Old  = new POU_ImplementationElement_S();
                                        implementation_Old.m_Type                       = POU_ImplementationElement_S.Type_E.MethodCall;
                                        implementation_Old.m_Method                     = procedureData_Old.m_Name + "_____" + ".initProcessValueInList";
                                        implementation_Old.m_Parameter                  = "ADR(_" + procedureData_Old.m_Name + "_ProcessValueIn_____)";

                                        POU_ImplementationElement_S implementation_New  = new POU_ImplementationElement_S();
                                        implementation_New.m_Type                       = POU_ImplementationElement_S.Type_E.MethodCall;
                                        implementation_New.m_Method                     = procedureData_New.m_Name + ".initProcessValueInList";
                                        implementation_New.m_Parameter                  = "ADR(_" + procedureData_New.m_Name + "_ProcessValueIn" + ")";

                                        ObjectHelper.EditPOU_ImplementationElement( ref fbInitImplementation, implementation_Old, implementation_New);

                                        implementation_Old  = new POU_ImplementationElement_S();
                                        implementation_Old.m_Type                       = POU_ImplementationElement_S.Type_E.MethodCall;
                                        implementation_Old.m_Method                     = procedureData_Old.m_Name + "_____" + ".assignProcessValueIn";
                                        implementation_Old.m_Parameter                  = "ADR(" + processValueIn_Old.m_Name + "_____)";

                                        implementation_New  = new POU_ImplementationElement_S();
                                        implementation_New.m_Type                       = POU_ImplementationElement_S.Type_E.MethodCall;
                                        implementation_New.m_Method                     = procedureData_New.m_Name + ".assignProcessValueIn";
                                        // The value name comes from the new entry with the same
                                        // index as the old one.
                                        implementation_New.m_Parameter                  = "ADR(" + dID2ProcessValueIn_New[processValueIn_Old.m_Index].m_Name + ")";

                                        ObjectHelper.EditPOU_ImplementationElement( ref fbInitImplementation, implementation_Old, implementation_New);
                                    }
                                }
                            }
                        }

                        // Procedures that the new entry lists but the old one did not get an
                        // assign call. This happens only in the second pass, after names have
                        // settled, and only for procedures in the new dictionary.
                        if(isFirstPass == false)
                        {
                            foreach(int procedureID_New in processValueIn_New.m_lProcedureIDs)
                            {
                                if(dID2ProcedureData_New.ContainsKey(procedureID_New) == true)
                                {
                                    if(processValueIn_Old.m_lProcedureIDs.Contains(procedureID_New) == false)
                                    {
                                        MTPProcedureData_S newProcedureData = dID2ProcedureData_New[procedureID_New];

                                        POU_ImplementationElement_S newProcedureDataAssignImplementation = new POU_ImplementationElement_S();
                                        newProcedureDataAssignImplementation.m_Type                       = POU_ImplementationElement_S.Type_E.MethodCall;
                                        newProcedureDataAssignImplementation.m_Method                     = newProcedureData.m_Name + ".assignProcessValueIn";
                                        newProcedureDataAssignImplementation.m_Parameter                  = "ADR(" + processValueIn_New.m_Name + ")";

                                        ObjectHelper.AddPOU_ImplementationElement( ref fbInitImplementation, newProcedureDataAssignImplementation );
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if(isFirstPass == false)
            {
                foreach(MTPProcessValues_In_S processValueIn_New in lMTPProcessValues_Ins_New)
                {
                    // Entries with a negative index were never in the generated code, so the
                    // second pass adds them in full: the variable in the POU's VAR block and as an
                    // FB_init VAR_INPUT, the reference assignment, the service's assign call, and
                    // one assign call per known procedure.
                    if(processValueIn_New.m_Index < 0)
                    {
                        // The declaration is produced by the same conversion used for the
                        // comparisons above.
                        POU_VariableDeclaration_S newVariable = ConvertMTPProcessValues_In(processValueIn_New);

                        ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface    , newVariable, "VAR"      , (int)POU_FB_VarBlocks_E.ProcessValues_In, true);
                        ObjectHelper.AddPOU_VariableDeclaration(ref fbInitInterface , newVariable, "VAR_INPUT", 3, true);

                        POU_ImplementationElement_S newImplementations  = new POU_ImplementationElement_S();
                        newImplementations.m_Type                       = POU_ImplementationElement_S.Type_E.RefAssignment;
                        newImplementations.m_LeftSide                   = "THIS^." + processValueIn_New.m_Name;
                        newImplementations.m_RightSide                  = processValueIn_New.m_Name;

                        // This assignment binds the instance member to the FB_init input of the
                        // same name, so the two declarations added above must keep matching names.
                        ObjectHelper.AddPOU_ImplementationElement( ref fbInitImplementation, newImplementations );

                        newImplementations                              = new POU_ImplementationElement_S();
                        newImplementations.m_Type                       = POU_ImplementationElement_S.Type_E.MethodCall;
                        newImplementations.m_Method                     = "assignProcessValueIn";
                        newImplementations.m_Parameter                  = "ADR(" + processValueIn_New.m_Name + ")";

                        ObjectHelper.AddPOU_ImplementationElement( ref fbInitImplementation, newImplementations );

                        foreach(int procedureID_New in processValueIn_New.m_lProcedureIDs)
                        {
                            if(dID2ProcedureData_New.ContainsKey(procedureID_New) == true)
                            {
                                MTPProcedureData_S newProcedureData = dID2ProcedureData_New[procedureID_New];

                                POU_ImplementationElement_S newProcedureDataAssignImplementation = new POU_ImplementationElement_S();
                                newProcedureDataAssignImplementation.m_Type                       = POU_ImplementationElement_S.Type_E.MethodCall;
                                newProcedureDataAssignImplementation.m_Method                     = newProcedureData.m_Name + ".assignProcessValueIn";
                                newProcedureDataAssignImplementation.m_Parameter                  = "ADR(" + processValueIn_New.m_Name + ")";

                                ObjectHelper.AddPOU_ImplementationElement( ref fbInitImplementation, newProcedureDataAssignImplementation );
                            }
                        }
                    }
                }
            }
            
            //=======================================================================================================================================

            foreach(KeyValuePair<int, MTPProcedureData_S> kvp_Old in dID2ProcedureData_Old)
            {
                // Each procedure known before the edit is checked. A procedure missing from the
                // new dictionary loses its pointer array from both interfaces, and its init call,
                // in the first pass only.
                if(dID2ProcedureData_New.ContainsKey(kvp_Old.Key) == false)
                {
                    if(isFirstPass == true)
                    {
                        POU_VariableDeclaration_S procedureIoVariable   = new POU_VariableDeclaration_S();

                        procedureIoVariable.m_Name                      = "_" + kvp_Old.Value.m_Name + "_ProcessValueIn";

                        ObjectHelper.DeletePOU_VariableDeclaration(ref pouInterface     , procedureIoVariable, true);
                        ObjectHelper.DeletePOU_VariableDeclaration(ref fbInitInterface  , procedureIoVariable, true);

                        POU_ImplementationElement_S procedureIoVariableImplementation = new POU_ImplementationElement_S();
                        procedureIoVariableImplementation.m_Type                      = POU_ImplementationElement_S.Type_E.MethodCall;
                        procedureIoVariableImplementation.m_Method                    = kvp_Old.Value.m_Name + ".initProcessValueInList";
                        procedureIoVariableImplementation.m_Parameter                 = "ADR(_" + kvp_Old.Value.m_Name + "_ProcessValueIn" + ")";

                        ObjectHelper.DeletePOU_ImplementationElement( ref fbInitImplementation, procedureIoVariableImplementation );
                    }
                }
                else
                {
                    // Both count tables hold every key thanks to the zero-filling loop above. If
                    // the count goes from 0 to above 0, the procedure needs an array for the first
                    // time; the first pass creates it, and the second pass does nothing here.
                    if(dID2ProcedureCount_Old[kvp_Old.Key] == 0 && dID2ProcedureCount_New[kvp_Old.Key] > 0 && dID2ProcedureData_New.ContainsKey(kvp_Old.Key))
                    {
                        if(isFirstPass == true)
                        {
                            MTPProcedureData_S procedureData_New    = dID2ProcedureData_New[kvp_Old.Key];

                            POU_VariableDeclaration_S procedureIoVariable   = new POU_VariableDeclaration_S();
                            procedureIoVariable.m_Name                      = "_" + procedureData_New.m_Name + "_ProcessValueIn";
                            procedureIoVariable.m_Attribute                 = "'symbol' := 'none'";
                            procedureIoVariable.m_Type                      = "ARRAY[0..";

                            if(dID2ProcedureCount_New_WithProcessValues.ContainsKey(kvp_Old.Key) == true)
                            {
                                // The bound is the number of new references minus one.
                                procedureIoVariable.m_Type       += (dID2ProcedureCount_New_WithProcessValues[kvp_Old.Key] - 1).ToString();
                            }
                            else
                            {
                                procedureIoVariable.m_Type       += "0";
                            }

                            procedureIoVariable.m_Type      += "] OF POINTER TO InputElement";

                            ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface    , procedureIoVariable, "VAR"        , (int)POU_FB_VarBlocks_E.ArraysProcedures, true);

                            POU_ImplementationElement_S procedureIoVariableImplementation = new POU_ImplementationElement_S();
                            procedureIoVariableImplementation.m_Type                      = POU_ImplementationElement_S.Type_E.MethodCall;
                            procedureIoVariableImplementation.m_Method                    = procedureData_New.m_Name + ".initProcessValueInList";
                            procedureIoVariableImplementation.m_Parameter                 = "ADR(_" + procedureData_New.m_Name + "_ProcessValueIn)";

                            ObjectHelper.AddPOU_ImplementationElement(ref fbInitImplementation  , procedureIoVariableImplementation );
                        }
                    }
                    else if(dID2ProcedureCount_Old[kvp_Old.Key] > 0 && dID2ProcedureCount_New[kvp_Old.Key] == 0)
                    {
                        // If the count goes from above 0 to 0, the procedure's last process value
                        // is gone, so the first pass removes its array and init call.
                        if(isFirstPass == true)
                        {
                            MTPProcedureData_S procedureData_Old    = kvp_Old.Value;

                            POU_VariableDeclaration_S procedureIoVariable   = new POU_VariableDeclaration_S();
                            procedureIoVariable.m_Name                      = "_" + procedureData_Old.m_Name + "_ProcessValueIn";

                            ObjectHelper.DeletePOU_VariableDeclaration(ref pouInterface     , procedureIoVariable, true);
                            ObjectHelper.DeletePOU_VariableDeclaration(ref fbInitInterface  , procedureIoVariable, true);

                            POU_ImplementationElement_S procedureIoVariableImplementation = new POU_ImplementationElement_S();
                            procedureIoVariableImplementation.m_Type                      = POU_ImplementationElement_S.Type_E.MethodCall;
                            procedureIoVariableImplementation.m_Method                    = procedureData_Old.m_Name + ".initProcessValueInList";
                            procedureIoVariableImplementation.m_Parameter                 = "ADR(_" + procedureData_Old.m_Name + "_ProcessValueIn" + ")";

                            ObjectHelper.DeletePOU_ImplementationElement( ref fbInitImplementation, procedureIoVariableImplementation );
                        }
                    }
                    else if(isFirstPass == true)
                    {
                        // Any other surviving procedure has its array renamed in the first pass to
                        // a temporary name with five extra underscores and given the new bound.
                        // For example, _Fill_ProcessValueIn becomes _Fill______ProcessValueIn.
                        MTPProcedureData_S procedureData_Old    = kvp_Old.Value;

                        POU_VariableDeclaration_S oldProcedureIoVariable = new POU_VariableDeclaration_S();
                        oldProcedureIoVariable.m_Name                    = "_" + procedureData_Old.m_Name + "_ProcessValueIn";

                        POU_VariableDeclaration_S newProcedureIoVariable    = new POU_VariableDeclaration_S();
                        newProcedureIoVariable.m_Name                        = "_" + procedureData_Old.m_Name + "______ProcessValueIn";
                        newProcedureIoVariable.m_Attribute                   = "'symbol' := 'none'";
                        newProcedureIoVariable.m_Type                        = "ARRAY[0..";

                        if(dID2ProcedureCount_New_WithProcessValues.ContainsKey(kvp_Old.Key) == true && dID2ProcedureCount_New_WithProcessValues[kvp_Old.Key] > 0)
                        {
                            newProcedureIoVariable.m_Type       += (dID2ProcedureCount_New_WithProcessValues[kvp_Old.Key] - 1).ToString();
                        }
                        else
                        {
                            newProcedureIoVariable.m_Type       += "0";
                        }

                        newProcedureIoVariable.m_Type       += "] OF POINTER TO InputElement";

                        ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface   , oldProcedureIoVariable, newProcedureIoVariable, true);
                    }
                    else
                    {
                        // Second pass: the temporary array is renamed after the new procedure,
                        // with the same bound, finishing the two-step rename that lets procedure
                        // names be exchanged without a clash.
                        MTPProcedureData_S procedureData_New    = dID2ProcedureData_New[kvp_Old.Key];

                        POU_VariableDeclaration_S oldProcedureIoVariable   = new POU_VariableDeclaration_S();
                        // The search name is rebuilt from the old procedure name plus the
                        // temporary suffix that the first pass wrote.
                        oldProcedureIoVariable.m_Name                      = "_" + kvp_Old.Value.m_Name + "______ProcessValueIn";

                        POU_VariableDeclaration_S newProcedureIoVariable    = new POU_VariableDeclaration_S();
                        newProcedureIoVariable.m_Name                        = "_" + procedureData_New.m_Name + "_ProcessValueIn";
                        newProcedureIoVariable.m_Attribute                   = "'symbol' := 'none'";
                        newProcedureIoVariable.m_Type                        = "ARRAY[0..";

                        if(dID2ProcedureCount_New_WithProcessValues.ContainsKey(kvp_Old.Key) == true && dID2ProcedureCount_New_WithProcessValues[kvp_Old.Key] > 0)
                        {
                            newProcedureIoVariable.m_Type       += (dID2ProcedureCount_New_WithProcessValues[kvp_Old.Key] - 1).ToString();
                        }
                        else
                        {
                            newProcedureIoVariable.m_Type       += "0";
                        }

                        newProcedureIoVariable.m_Type       += "] OF POINTER TO InputElement";

                        ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface   , oldProcedureIoVariable, newProcedureIoVariable, true);
                    }
                }
            }
        }
    }
}
