/*
 * Keeps the generated text of an MTP function block in step with an edited set of report values
 * and procedures. It compares the old and new lists and adds, deletes or rewrites variable
 * declarations in the block interfaces and method calls in the init implementation. All output
 * lives in the ref strings, which the ObjectHelper Add, Delete and Edit helpers rewrite in place.
 * The method runs twice over the same inputs. The first pass removes what is gone and renames
 * changed entries to a placeholder name ending in five underscores. The second pass adds new
 * entries and renames those placeholders to their final names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.CoDeSys.Utilities;
using BravoVex.Helper;
using static BravoVex.UserInterface.CreateMTPServiceForm;


namespace BravoVex.MTP_Service {
    public partial class MTPService {

        /// <summary>
        /// Applies one pass of the old-to-new comparison. Call it first with isFirstPass true, then
        /// with false on the strings the first call produced, using the same old and new inputs.
        /// The second pass searches for the "_____" placeholders the first pass wrote, so skipping
        /// a pass leaves placeholders behind or misses additions. Old and new report values are
        /// matched by m_Index, and procedures by their dictionary key.
        /// </summary>
        protected void SetlMTPReportValuesToFB(ref string pouInterface, ref string pouStImplementation, ref string fbInitInterface, ref string fbInitImplementation, List<UserInterface.CreateMTPServiceForm.MTPReportValue_S> lMTPReportValues_Old, List<UserInterface.CreateMTPServiceForm.MTPReportValue_S> lMTPReportValues_New, Dictionary<int, UserInterface.CreateMTPServiceForm.MTPProcedureData_S> dID2ProcedureData_Old, Dictionary<int, UserInterface.CreateMTPServiceForm.MTPProcedureData_S> dID2ProcedureData_New, bool isFirstPass) {
            // Null strings are replaced by empty ones before the input checks. So even when the
            // method returns early, the caller's ref strings are no longer null, and later appends
            // and helper calls have text to work on.
            if (pouInterface == null) {
                pouInterface = "";
            }
            if (pouStImplementation == null) {
                pouStImplementation = "";
            }
            if (fbInitInterface == null) {
                fbInitInterface = "";
            }
            if (fbInitImplementation == null) {
                fbInitImplementation = "";
            }
            // A missing list or dictionary ends the pass without any edit, leaving declarations
            // and calls as they were.
            if (lMTPReportValues_Old == null) {
                return;
            }
            if (lMTPReportValues_New == null) {
                return;
            }
            if (dID2ProcedureData_Old == null) {
                return;
            }
            if (dID2ProcedureData_New == null) {
                return;
            }




            // map new MTPReportValues by index
            Dictionary<int, UserInterface.CreateMTPServiceForm.MTPReportValue_S> dIndex2MTPReportValueNew = new Dictionary<int, UserInterface.CreateMTPServiceForm.MTPReportValue_S>();
            // Scratch values that each step fills again before handing them to a helper, so
            // nothing carries over between steps.
            Helper.ObjectHelper.POU_VariableDeclaration_S tVariableDecl;
            Helper.ObjectHelper.POU_ImplementationElement_S tImplementation;
            UserInterface.CreateMTPServiceForm.MTPProcedureData_S tMTPProcedure;
            // Only values with a non-negative index enter the map, because a negative index marks
            // a value that has not been placed yet (those are added separately in the second
            // pass). If two new values share an index, the later one in the list wins.
            foreach (UserInterface.CreateMTPServiceForm.MTPReportValue_S _MTPReportValue
             in lMTPReportValues_New) {
                if (_MTPReportValue.m_Index < 0) {
                    continue;
                }
                dIndex2MTPReportValueNew[_MTPReportValue.m_Index] = _MTPReportValue;
            }

            // determine all relevant procedure IDs, create counter dictionaries
            Set<int> lProcedureID = new Set<int>();
            // Counts how many old report values reference each procedure ID, whatever their index
            // and whether or not the ID has a procedure entry. For example, old values A{1,2} and
            // B{1} give {1:2, 2:1}.
            Dictionary<int, int> dProcedureIDCountOld = new Dictionary<int, int>();
            foreach(UserInterface.CreateMTPServiceForm.MTPReportValue_S _MTPReportValue in lMTPReportValues_Old) {
                foreach (int _i in _MTPReportValue.m_lProcedureIDs) {
                    // The set gathers every procedure ID seen anywhere, so both counters can later
                    // be filled for the same keys.
                    lProcedureID.Add(_i);
                    if (!dProcedureIDCountOld.ContainsKey(_i)) {
                        dProcedureIDCountOld[_i] = 0;
                    }
                    dProcedureIDCountOld[_i]++;
                }
            }
            Dictionary<int, int> dProcedureIDCountNew = new Dictionary<int, int>();
            // Same counting over the new values, including new values that still have a negative
            // index.
            foreach (UserInterface.CreateMTPServiceForm.MTPReportValue_S _MTPReportValue in lMTPReportValues_New) {
                foreach (int _i
                    in _MTPReportValue.m_lProcedureIDs) {
                    lProcedureID.Add(_i);
                    if (!dProcedureIDCountNew.ContainsKey(_i)) {
                        dProcedureIDCountNew[_i] = 0;
                    }
                    dProcedureIDCountNew[_i]++;
                }
            }

            // Procedure keys from both dictionaries join the set too, so a procedure that no value
            // references still gets counter entries.
            foreach (KeyValuePair<int, UserInterface.CreateMTPServiceForm.MTPProcedureData_S> _KeyValuePair in dID2ProcedureData_Old) {
                if (!lProcedureID.Contains(_KeyValuePair.Key)) {
                    lProcedureID.Add(_KeyValuePair.Key);
                }
            }
            foreach (KeyValuePair<int, UserInterface.CreateMTPServiceForm.MTPProcedureData_S> _KeyValuePair in dID2ProcedureData_New) {
                if (!lProcedureID.Contains(_KeyValuePair.Key)) {
                    lProcedureID.Add(_KeyValuePair.Key);
                }
            }
            // Every collected ID gets a zero in whichever counter lacks it. This way the later
            // indexer reads of dProcedureIDCountOld and dProcedureIDCountNew by an old procedure
            // key cannot throw KeyNotFoundException.
            foreach (int _i in lProcedureID) {
                if (!dProcedureIDCountOld.ContainsKey(_i)) {
                    dProcedureIDCountOld[_i] = 0;
                }
                if (!dProcedureIDCountNew.ContainsKey(_i)) {
                    dProcedureIDCountNew[_i] = 0;
                }
            }

            // handle MTPReportValues

            if (isFirstPass) {
                // handle _reportValues array and initReportValueList
                tVariableDecl = new Helper.ObjectHelper.POU_VariableDeclaration_S();
                tVariableDecl.m_Name = "_reportValues";
                tVariableDecl.m_Attribute = "'symbol' := 'none'";
                // The upper bound is the new value count minus one. Three values give "ARRAY[0..2]
                // OF POINTER TO Festopatoolkit.IReportValue;", and an empty list falls back to
                // ARRAY[0..0].
                tVariableDecl.m_Type = "ARRAY[0..";
                if (lMTPReportValues_New.Count > 0) {
                    tVariableDecl.m_Type += (lMTPReportValues_New.Count - 1);
                }
                else {
                    tVariableDecl.m_Type += "0";
                }
                tVariableDecl.m_Type += "] OF POINTER TO Festopatoolkit.IReportValue;";
                // The array and its initReportValueList call exist only while the list is
                // non-empty. Going from empty to non-empty adds both. Going to empty removes the
                // declaration from both interface strings along with the call. A change between
                // two non-empty sizes only rewrites the declaration with its new bound. Equal
                // counts, including both empty, change nothing.
                if (lMTPReportValues_Old.Count == 0 && lMTPReportValues_New.Count > 0) {
                    Helper.ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface/*FB_MTPEventPOU_impl*/, tVariableDecl, "VAR", (int)POU_FB_VarBlocks_E.ArraysService, true);
                    // The call is appended as raw text with its own newline. The removal branch
                    // finds it through a POU_ImplementationElement_S with the same method and
                    // parameter.
                    fbInitImplementation += "initReportValueList(ADR(_reportValues));\n";
                }
                else if (lMTPReportValues_Old.Count > 0 && lMTPReportValues_New.Count == 0) {
                    // Removal is tried on both pouInterface and fbInitInterface, so the
                    // declaration is dropped from whichever of the two holds it.
                    Helper.ObjectHelper.DeletePOU_VariableDeclaration(ref pouInterface/*FB_MTPEventPOU_impl*/, tVariableDecl, true);
                    Helper.ObjectHelper.DeletePOU_VariableDeclaration(ref fbInitInterface, tVariableDecl, true);
                    // only handle top level entry of _reportValues initialization here
                    tImplementation = new Helper.ObjectHelper.POU_ImplementationElement_S();
                    tImplementation.m_Type = Helper.ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                    tImplementation.m_Method = "initReportValueList";
                    tImplementation.m_Parameter = "ADR(_reportValues)";
                    Helper.ObjectHelper.DeletePOU_ImplementationElement(ref fbInitImplementation, tImplementation);
                }
                else if (lMTPReportValues_Old.Count != lMTPReportValues_New.Count) {
                    // The same declaration is passed as both the entry to find and its
                    // replacement, so only its content, here the new bound, is rewritten.
                    Helper.ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface/*FB_MTPEventPOU_impl*/, tVariableDecl, tVariableDecl, true);
                }

                // handle _reportValueInstNames array
                tVariableDecl = new Helper.ObjectHelper.POU_VariableDeclaration_S();
                tVariableDecl.m_Name = "_reportValueInstNames";
                tVariableDecl.m_Type = "ARRAY[0..";
                if (lMTPReportValues_New.Count > 0) {
                    tVariableDecl.m_Type += (lMTPReportValues_New.Count - 1);
                }
                else {
                    tVariableDecl.m_Type += "0";
                }
                tVariableDecl.m_Type += "] OF STRING";
                // Unlike the pointer array marked 'symbol' := 'none', this name array is marked
                // 'symbol' := 'read'.
                tVariableDecl.m_Attribute = "'symbol' := 'read'";
                // Builds the initializer from the names in list order. For A and B the loop yields
                // "[ 'A' , 'B' , ". The Substring cuts the trailing ", ", and " ]" closes it to "[
                // 'A' , 'B'  ]".
                string sAssignment = "[ ";
                foreach (UserInterface.CreateMTPServiceForm.MTPReportValue_S _MTPReportValue in lMTPReportValues_New) {
                    sAssignment += "'";
                    sAssignment += _MTPReportValue.m_Name;
                    sAssignment += "' , ";
                }
                sAssignment = sAssignment.Substring(0, sAssignment.Length - 2);
                sAssignment += " ]";
                tVariableDecl.m_Assignment = sAssignment;
                // Follows the same add and delete rule as _reportValues. This array has no init
                // call, though, so only declarations are touched.
                if (lMTPReportValues_Old.Count == 0 && lMTPReportValues_New.Count > 0) {
                    Helper.ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface/*FB_MTPEventPOU_impl*/, tVariableDecl, "VAR", (int)POU_FB_VarBlocks_E.ArraysService, true);
                }
                else if (lMTPReportValues_Old.Count > 0 && lMTPReportValues_New.Count == 0) {
                    Helper.ObjectHelper.DeletePOU_VariableDeclaration(ref pouInterface/*FB_MTPEventPOU_impl*/, tVariableDecl, true);
                    Helper.ObjectHelper.DeletePOU_VariableDeclaration(ref fbInitInterface, tVariableDecl, true);
                }
                else {
                    // assignment depends on ordering in lMTPReportValues_New list, so always refresh
                    Helper.ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface/*FB_MTPEventPOU_impl*/, tVariableDecl, tVariableDecl, true);
                }
            }

            if (isFirstPass) {
                // handle deleted MTPReportValues
                foreach (UserInterface.CreateMTPServiceForm.MTPReportValue_S _MTPReportValue_Old
                    in lMTPReportValues_Old) {
                    if (_MTPReportValue_Old.m_Index < 0) {
                        continue;
                    }
                    // An old value counts as deleted when no new value has its index. Its
                    // declaration is removed with both settings of the helper's flag. Then its
                    // top-level assignReportValue call is removed, followed by one call per
                    // procedure it referenced.
                    if (!dIndex2MTPReportValueNew.ContainsKey(_MTPReportValue_Old.m_Index)) {
                        tVariableDecl = ConvertMTPReportValue2POU_VariableDeclaration(_MTPReportValue_Old);
                        Helper.ObjectHelper.DeletePOU_VariableDeclaration(ref pouInterface/*FB_MTPEventPOU_impl*/, tVariableDecl, true);
                        Helper.ObjectHelper.DeletePOU_VariableDeclaration(ref pouInterface/*FB_MTPEventPOU_impl*/, tVariableDecl, false);

                        // only handle top level entries of _reportValues initialization here
                        tImplementation = new Helper.ObjectHelper.POU_ImplementationElement_S();
                        tImplementation.m_Type = Helper.ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                        tImplementation.m_Method = "assignReportValue";
                        tImplementation.m_Parameter = "ADR(" + _MTPReportValue_Old.m_Name + ")";
                        Helper.ObjectHelper.DeletePOU_ImplementationElement(ref fbInitImplementation, tImplementation);
                        // Only IDs with an entry in the old procedure dictionary give a procedure
                        // name to rebuild the call text from. Other IDs are passed over.
                        foreach (int _i in _MTPReportValue_Old.m_lProcedureIDs) {
                            if (dID2ProcedureData_Old.ContainsKey(_i)) {
                                tMTPProcedure = dID2ProcedureData_Old[_i];
                                tImplementation = new Helper.ObjectHelper.POU_ImplementationElement_S();
                                tImplementation.m_Type = Helper.ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                // The call is named after the old procedure, e.g.
                                // P.assignReportValue(ADR(Temp)), so it matches the text generated
                                // from the old state.
                                tImplementation.m_Method = tMTPProcedure.m_Name + ".assignReportValue";
                                tImplementation.m_Parameter = "ADR(" + _MTPReportValue_Old.m_Name + ")";
                                Helper.ObjectHelper.DeletePOU_ImplementationElement(ref fbInitImplementation, tImplementation);
                            }
                        }
                    }
                }
            }

            // Counts references per procedure like dProcedureIDCountNew, but only for IDs present
            // in dID2ProcedureData_New. This count sizes each procedure's pointer array. For
            // example, new values A{1,2} and B{1} with only procedure 1 defined give {1:2}, so
            // that procedure's array becomes ARRAY[0..1].
            Dictionary<int, int> dProcedureIDCountNewRelevant = new Dictionary<int, int>();
            foreach (UserInterface.CreateMTPServiceForm.MTPReportValue_S _MTPReportValue in lMTPReportValues_New) {
                foreach (int _i in _MTPReportValue.m_lProcedureIDs) {
                    if (dID2ProcedureData_New.ContainsKey(_i)) { // only take care of IDs present in dID2ProcedureData_New
                        if (!dProcedureIDCountNewRelevant.ContainsKey(_i)) {
                            dProcedureIDCountNewRelevant[_i] = 0;
                        }
                        dProcedureIDCountNewRelevant[_i]++;
                    }
                }
            }

            // Second pass only. A procedure key that is new and is referenced by at least one new
            // value gets its pointer array and its initReportValueList call. Procedures that
            // already existed are handled in the loop over old procedures at the end.
            if (!isFirstPass) {
                foreach (KeyValuePair<int, UserInterface.CreateMTPServiceForm.MTPProcedureData_S> KeyValuePair in dID2ProcedureData_New) {
                    if (!dID2ProcedureData_Old.ContainsKey(KeyValuePair.Key)) { // ony handle IDs not present in dID2ProcedureData_Old
                        if (dProcedureIDCountNewRelevant.ContainsKey(KeyValuePair.Key)) { // only handle if procedure has referenced MTPReportValues
                            // handle _<TAGNAME>_reportValues array and initReportValueList
                            tVariableDecl = new Helper.ObjectHelper.POU_VariableDeclaration_S();
                            tVariableDecl.m_Name = "_" + KeyValuePair.Value.m_Name + "_reportValues";
                            tVariableDecl.m_Attribute = "'symbol' := 'none'";
                            tVariableDecl.m_Type = "ARRAY[0..";
                            // The key is known to be in dProcedureIDCountNewRelevant, so its count
                            // is at least 1 and the bound is count minus one.
                            if (dProcedureIDCountNewRelevant[KeyValuePair.Key] > 0) {
                                tVariableDecl.m_Type += (dProcedureIDCountNewRelevant[KeyValuePair.Key] - 1);
                            }
                            else {
                                tVariableDecl.m_Type += "0";
                            }
                            tVariableDecl.m_Type += "] OF POINTER TO Festopatoolkit.IReportValue";
                            // Procedure arrays go into the ArraysProcedures block, while the
                            // service-wide arrays use ArraysService.
                            Helper.ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface/*FB_MTPEventPOU_impl*/, tVariableDecl, "VAR", (int)POU_FB_VarBlocks_E.ArraysProcedures, true);
                            tImplementation = new Helper.ObjectHelper.POU_ImplementationElement_S();
                            tImplementation.m_Type = Helper.ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                            // Builds the call P.initReportValueList(ADR(_P_reportValues)) for a
                            // procedure named P, linking the procedure to its own array.
                            tImplementation.m_Method = KeyValuePair.Value.m_Name + ".initReportValueList";
                            tImplementation.m_Parameter = "ADR(_" + KeyValuePair.Value.m_Name + "_reportValues)";
                            Helper.ObjectHelper.AddPOU_ImplementationElement(ref fbInitImplementation, tImplementation);
                        }
                    }
                }
            }

            // Each old value with an index that a new value also holds is a modified (or
            // unchanged) value. Its declaration, top-level call and per-procedure calls are
            // carried over in two steps.
            foreach (UserInterface.CreateMTPServiceForm.MTPReportValue_S _MTPReportValue_Old
                in lMTPReportValues_Old) {
                if (_MTPReportValue_Old.m_Index < 0) {
                    continue;
                }
                if (dIndex2MTPReportValueNew.ContainsKey(_MTPReportValue_Old.m_Index)) {

                    // handle modified MTPReportValues

                    // assignReportValue(); // handling of MTPReportValue, assigned to _reportValues[%index%]
                    Helper.ObjectHelper.POU_VariableDeclaration_S tOldVariableDecl = ConvertMTPReportValue2POU_VariableDeclaration(_MTPReportValue_Old);
                    tVariableDecl = ConvertMTPReportValue2POU_VariableDeclaration(dIndex2MTPReportValueNew[_MTPReportValue_Old.m_Index]);
                    // When the declarations built from the old and new value are not Equal, the
                    // two-step rename runs. An unchanged value keeps its declaration and top-level
                    // call as they are.
                    if (!tOldVariableDecl.Equals(tVariableDecl)) { // detect changes
                        // First pass: the old declaration is rewritten to a copy whose name ends
                        // in "_____", and the top-level call is pointed at it. For example, Temp
                        // becomes Temp_____, and assignReportValue(ADR(Temp)) becomes
                        // assignReportValue(ADR(Temp_____)). Because of this placeholder step, no
                        // entry is renamed directly onto a name that another entry may still hold
                        // until its own turn.
                        if (isFirstPass) {
                            // Rebuilt from the old value, so in this pass only the name changes.
                            // The type and other fields wait for the second pass.
                            tVariableDecl = ConvertMTPReportValue2POU_VariableDeclaration(_MTPReportValue_Old);
                            tVariableDecl.m_Name += "_____";
                            Helper.ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface/*FB_MTPEventPOU_impl*/, tOldVariableDecl, tVariableDecl, true);
                            // only handle top level entry of _reportValues initialization here
                            Helper.ObjectHelper.POU_ImplementationElement_S tImplementationOld = new Helper.ObjectHelper.POU_ImplementationElement_S();
                            tImplementationOld.m_Type = Helper.ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                            tImplementationOld.m_Method = "assignReportValue";
                            tImplementationOld.m_Parameter = "ADR(" + _MTPReportValue_Old.m_Name + ")";
                            Helper.ObjectHelper.POU_ImplementationElement_S tImplementationNew = new Helper.ObjectHelper.POU_ImplementationElement_S();
                            tImplementationNew.m_Type = Helper.ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                            tImplementationNew.m_Method = "assignReportValue";
                            tImplementationNew.m_Parameter = "ADR(" + _MTPReportValue_Old.m_Name + "_____)";
                            // Moves the existing call to the placeholder so the second pass can
                            // find it by that name.
                            Helper.ObjectHelper.EditPOU_ImplementationElement(ref fbInitImplementation, tImplementationOld, tImplementationNew);
                        }
                        else {
                            // Second pass: finds the placeholder Temp_____ written by the first
                            // pass and replaces it with the full new declaration. The call gets
                            // the new name as well, so Temp_____ may become Pressure with a new
                            // type.
                            tOldVariableDecl.m_Name += "_____";
                            Helper.ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface/*FB_MTPEventPOU_impl*/, tOldVariableDecl, tVariableDecl, true);
                            // only handle top level entry of _reportValues initialization here
                            Helper.ObjectHelper.POU_ImplementationElement_S tImplementationOld = new Helper.ObjectHelper.POU_ImplementationElement_S();
                            tImplementationOld.m_Type = Helper.ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                            tImplementationOld.m_Method = "assignReportValue";
                            tImplementationOld.m_Parameter = "ADR(" + _MTPReportValue_Old.m_Name + "_____)";
                            Helper.ObjectHelper.POU_ImplementationElement_S tImplementationNew = new Helper.ObjectHelper.POU_ImplementationElement_S();
                            tImplementationNew.m_Type = Helper.ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                            tImplementationNew.m_Method = "assignReportValue";
                            tImplementationNew.m_Parameter = "ADR(" + dIndex2MTPReportValueNew[_MTPReportValue_Old.m_Index].m_Name + ")";
                            Helper.ObjectHelper.EditPOU_ImplementationElement(ref fbInitImplementation, tImplementationOld, tImplementationNew);
                        }
                    }

                    // The per-procedure calls of this value come next, checked against every
                    // procedure the old value referenced.
                    UserInterface.CreateMTPServiceForm.MTPReportValue_S tMTPReportValueNew = dIndex2MTPReportValueNew[_MTPReportValue_Old.m_Index];
                    // assignReportValue(); // assigned to _<TAGNAME>_reportValues[%index%]
                    foreach (int _i in _MTPReportValue_Old.m_lProcedureIDs) {
                        if (dID2ProcedureData_Old.ContainsKey(_i)) {
                            UserInterface.CreateMTPServiceForm.MTPProcedureData_S tMTPProcedureDataOLD = dID2ProcedureData_Old[_i];
                            // A reference is dropped when the new value no longer lists the
                            // procedure or the procedure itself is gone. Its call is removed in
                            // the first pass under the old names, and nothing remains for the
                            // second pass.
                            if (!tMTPReportValueNew.m_lProcedureIDs.Contains(_i) || !dID2ProcedureData_New.ContainsKey(_i)) { // deleted reference
                                if (isFirstPass) {
                                    tImplementation = new Helper.ObjectHelper.POU_ImplementationElement_S();
                                    tImplementation.m_Type = Helper.ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                    tImplementation.m_Method = tMTPProcedureDataOLD.m_Name + ".assignReportValue";
                                    tImplementation.m_Parameter = "ADR(" + _MTPReportValue_Old.m_Name + ")";
                                    Helper.ObjectHelper.DeletePOU_ImplementationElement(ref fbInitImplementation, tImplementation);
                                }
                            }
                            else { // modified reference
                                // For a kept reference, the first pass moves both the procedure's
                                // init call and this value's assign call to placeholder names,
                                // even when nothing changed. The second pass then maps those
                                // placeholders to the new procedure and value names, so renames on
                                // either side are picked up.
                                if (isFirstPass) {
                                    tMTPProcedure = dID2ProcedureData_New[_i];
                                    // initReportValueList();
                                    Helper.ObjectHelper.POU_ImplementationElement_S tImplementationOld = new Helper.ObjectHelper.POU_ImplementationElement_S();
                                    tImplementationOld.m_Type = Helper.ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                    // For example, P.initReportValueList(ADR(_P_reportValues))
                                    // becomes
                                    // P_____.initReportValueList(ADR(_P_reportValues_____)).
                                    tImplementationOld.m_Method = tMTPProcedureDataOLD.m_Name + ".initReportValueList";
                                    tImplementationOld.m_Parameter = "ADR(_" + tMTPProcedureDataOLD.m_Name + "_reportValues)";
                                    Helper.ObjectHelper.POU_ImplementationElement_S tImplementationNew = new Helper.ObjectHelper.POU_ImplementationElement_S();
                                    tImplementationNew.m_Type = Helper.ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                    tImplementationNew.m_Method = tMTPProcedureDataOLD.m_Name + "_____.initReportValueList";
                                    tImplementationNew.m_Parameter = "ADR(_" + tMTPProcedureDataOLD.m_Name + "_reportValues_____)";
                                    Helper.ObjectHelper.EditPOU_ImplementationElement(ref fbInitImplementation, tImplementationOld, tImplementationNew);
                                    // assignReportValue();
                                    tImplementationOld = new Helper.ObjectHelper.POU_ImplementationElement_S();
                                    tImplementationOld.m_Type = Helper.ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                    tImplementationOld.m_Method = tMTPProcedureDataOLD.m_Name + ".assignReportValue";
                                    tImplementationOld.m_Parameter = "ADR(" + _MTPReportValue_Old.m_Name + ")";
                                    tImplementationNew = new Helper.ObjectHelper.POU_ImplementationElement_S();
                                    tImplementationNew.m_Type = Helper.ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                    // For example, P.assignReportValue(ADR(Temp)) becomes
                                    // P_____.assignReportValue(ADR(Temp_____)).
                                    tImplementationNew.m_Method = tMTPProcedureDataOLD.m_Name + "_____.assignReportValue";
                                    tImplementationNew.m_Parameter = "ADR(" + _MTPReportValue_Old.m_Name + "_____)";
                                    Helper.ObjectHelper.EditPOU_ImplementationElement(ref fbInitImplementation, tImplementationOld, tImplementationNew);
                                }
                                else {
                                    // tMTPProcedure holds the new data for this key, and its name
                                    // is the target of both rewrites below.
                                    tMTPProcedure = dID2ProcedureData_New[_i];
                                    // initReportValueList();
                                    Helper.ObjectHelper.POU_ImplementationElement_S tImplementationOld = new Helper.ObjectHelper.POU_ImplementationElement_S();
                                    tImplementationOld.m_Type = Helper.ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                    tImplementationOld.m_Method = tMTPProcedureDataOLD.m_Name + "_____.initReportValueList";
                                    tImplementationOld.m_Parameter = "ADR(_" + tMTPProcedureDataOLD.m_Name + "_reportValues_____)";
                                    Helper.ObjectHelper.POU_ImplementationElement_S tImplementationNew = new Helper.ObjectHelper.POU_ImplementationElement_S();
                                    tImplementationNew.m_Type = Helper.ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                    tImplementationNew.m_Method = tMTPProcedure.m_Name + ".initReportValueList";
                                    tImplementationNew.m_Parameter = "ADR(_" + tMTPProcedure.m_Name + "_reportValues)";
                                    // Turns P_____.initReportValueList(ADR(_P_reportValues_____))
                                    // into Q.initReportValueList(ADR(_Q_reportValues)) when
                                    // procedure P is now named Q.
                                    Helper.ObjectHelper.EditPOU_ImplementationElement(ref fbInitImplementation, tImplementationOld, tImplementationNew);
                                    // assignReportValue();
                                    tImplementationOld = new Helper.ObjectHelper.POU_ImplementationElement_S();
                                    tImplementationOld.m_Type = Helper.ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                    tImplementationOld.m_Method = tMTPProcedureDataOLD.m_Name + "_____.assignReportValue";
                                    tImplementationOld.m_Parameter = "ADR(" + _MTPReportValue_Old.m_Name + "_____)";
                                    tImplementationNew = new Helper.ObjectHelper.POU_ImplementationElement_S();
                                    tImplementationNew.m_Type = Helper.ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                    tImplementationNew.m_Method = tMTPProcedure.m_Name + ".assignReportValue";
                                    // The value name comes from the new value with the same index.
                                    // So P_____.assignReportValue(ADR(Temp_____)) may end as
                                    // Q.assignReportValue(ADR(Pressure)).
                                    tImplementationNew.m_Parameter = "ADR(" + dIndex2MTPReportValueNew[_MTPReportValue_Old.m_Index].m_Name + ")";
                                    Helper.ObjectHelper.EditPOU_ImplementationElement(ref fbInitImplementation, tImplementationOld, tImplementationNew);
                                }
                            }
                        }
                    }

                    // assignReportValue(); added reference
                    if (!isFirstPass) {
                        // Second pass only: each procedure in the new dictionary that the new
                        // value lists but the old value did not gets a fresh assignReportValue
                        // call. It needs no placeholder because no earlier text exists for it.
                        foreach (int _i in tMTPReportValueNew.m_lProcedureIDs) {
                            if (dID2ProcedureData_New.ContainsKey(_i)) {
                                if (!_MTPReportValue_Old.m_lProcedureIDs.Contains(_i)) { // added reference
                                    tMTPProcedure = dID2ProcedureData_New[_i];
                                    Helper.ObjectHelper.POU_ImplementationElement_S tImplementation2 = new Helper.ObjectHelper.POU_ImplementationElement_S();
                                    tImplementation2.m_Type = Helper.ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                    tImplementation2.m_Method = tMTPProcedure.m_Name + ".assignReportValue";
                                    tImplementation2.m_Parameter = "ADR(" + tMTPReportValueNew.m_Name + ")";
                                    Helper.ObjectHelper.AddPOU_ImplementationElement(ref fbInitImplementation, tImplementation2);
                                }
                            }
                        }
                    }
                }
            }

            // assignReportValue(); new MTPReportValues not assigned to any index
            if (!isFirstPass) {
                // Second pass only: values without an index are new. Each one gets its declaration
                // in the ReportValue block, a top-level assignReportValue call, and one call per
                // referenced procedure present in dID2ProcedureData_New. IDs without a procedure
                // entry are skipped.
                foreach (UserInterface.CreateMTPServiceForm.MTPReportValue_S _MTPReportValue in lMTPReportValues_New) {
                    if (_MTPReportValue.m_Index < 0) {
                        tVariableDecl = ConvertMTPReportValue2POU_VariableDeclaration(_MTPReportValue);
                        Helper.ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface/*FB_MTPEventPOU_impl*/, tVariableDecl, "VAR", (int)POU_FB_VarBlocks_E.ReportValue, true);
                        tImplementation = new Helper.ObjectHelper.POU_ImplementationElement_S();
                        tImplementation.m_Type = Helper.ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                        tImplementation.m_Method = "assignReportValue";
                        tImplementation.m_Parameter = "ADR(" + _MTPReportValue.m_Name + ")";
                        Helper.ObjectHelper.AddPOU_ImplementationElement(ref fbInitImplementation, tImplementation);
                        foreach (int _i in _MTPReportValue.m_lProcedureIDs) {
                            if (dID2ProcedureData_New.ContainsKey(_i)) {
                                tMTPProcedure = dID2ProcedureData_New[_i];
                                tImplementation = new Helper.ObjectHelper.POU_ImplementationElement_S();
                                tImplementation.m_Type = Helper.ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                tImplementation.m_Method = tMTPProcedure.m_Name + ".assignReportValue";
                                tImplementation.m_Parameter = "ADR(" + _MTPReportValue.m_Name + ")";
                                Helper.ObjectHelper.AddPOU_ImplementationElement(ref fbInitImplementation, tImplementation);
                            }
                        }
                    }
                }
            }

            // Walks the old procedures to keep each _<name>_reportValues array and its init call
            // in line with the reference counts. The branches are tried in order, so a removed
            // procedure is handled before any count comparison.
            foreach (KeyValuePair<int, UserInterface.CreateMTPServiceForm.MTPProcedureData_S> KeyValuePair in dID2ProcedureData_Old) {

                // A procedure missing from the new dictionary loses its array in both interface
                // strings, and its init call, in the first pass.
                if (!dID2ProcedureData_New.ContainsKey(KeyValuePair.Key)) {
                    if (isFirstPass) {
                        // // handle deleted procedures
                        // handle _<TAGNAME>_reportValues array and initReportValueList
                        tVariableDecl = new Helper.ObjectHelper.POU_VariableDeclaration_S();
                        tVariableDecl.m_Name = "_" + KeyValuePair.Value.m_Name + "_reportValues";
                        // Only the name is set, which is enough for the delete helper to locate
                        // the declaration here.
                        Helper.ObjectHelper.DeletePOU_VariableDeclaration(ref pouInterface/*FB_MTPEventPOU_impl*/, tVariableDecl, true);
                        Helper.ObjectHelper.DeletePOU_VariableDeclaration(ref fbInitInterface, tVariableDecl, true);
                        tImplementation = new Helper.ObjectHelper.POU_ImplementationElement_S();
                        tImplementation.m_Type = Helper.ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                        tImplementation.m_Method = KeyValuePair.Value.m_Name + ".initReportValueList";
                        tImplementation.m_Parameter = "ADR(_" + KeyValuePair.Value.m_Name + "_reportValues)";
                        Helper.ObjectHelper.DeletePOU_ImplementationElement(ref fbInitImplementation, tImplementation);
                    }
                }
                else if (dProcedureIDCountOld[KeyValuePair.Key] == 0 && dProcedureIDCountNew[KeyValuePair.Key] > 0 && dID2ProcedureData_New.ContainsKey(KeyValuePair.Key)) {
                    if (isFirstPass) {
                        // // handle added procedures that now have references
                        tMTPProcedure = dID2ProcedureData_New[KeyValuePair.Key];
                        // handle _<TAGNAME>_reportValues array and initReportValueList
                        tVariableDecl = new Helper.ObjectHelper.POU_VariableDeclaration_S();
                        tVariableDecl.m_Name = "_" + tMTPProcedure.m_Name + "_reportValues";
                        tVariableDecl.m_Attribute = "'symbol' := 'none'";
                        tVariableDecl.m_Type = "ARRAY[0..";
                        // Since this procedure is in the new dictionary, its relevant count equals
                        // its new count. Two referencing values therefore give ARRAY[0..1].
                        if (dProcedureIDCountNewRelevant.ContainsKey(KeyValuePair.Key)) {
                            tVariableDecl.m_Type += (dProcedureIDCountNewRelevant[KeyValuePair.Key] - 1);
                        }
                        else {
                            tVariableDecl.m_Type += "0";
                        }
                        tVariableDecl.m_Type += "] OF POINTER TO IReportValue";
                        Helper.ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface/*FB_MTPEventPOU_impl*/, tVariableDecl, "VAR", (int)POU_FB_VarBlocks_E.ArraysProcedures, true);
                        tImplementation = new Helper.ObjectHelper.POU_ImplementationElement_S();
                        tImplementation.m_Type = Helper.ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                        tImplementation.m_Method = tMTPProcedure.m_Name + ".initReportValueList";
                        tImplementation.m_Parameter = "ADR(_" + tMTPProcedure.m_Name + "_reportValues)";
                        Helper.ObjectHelper.AddPOU_ImplementationElement(ref fbInitImplementation, tImplementation);
                    }
                }
                else if (dProcedureIDCountOld[KeyValuePair.Key] > 0 && dProcedureIDCountNew[KeyValuePair.Key] == 0) {
                    if (isFirstPass) {
                        // // handle procedures that are no longer referenced
                        // handle _<TAGNAME>_reportValues array and initReportValueList
                        tVariableDecl = new Helper.ObjectHelper.POU_VariableDeclaration_S();
                        tVariableDecl.m_Name = "_" + KeyValuePair.Value.m_Name + "_reportValues";
                        Helper.ObjectHelper.DeletePOU_VariableDeclaration(ref pouInterface/*FB_MTPEventPOU_impl*/, tVariableDecl, true);
                        Helper.ObjectHelper.DeletePOU_VariableDeclaration(ref fbInitInterface, tVariableDecl, true);
                        tImplementation = new Helper.ObjectHelper.POU_ImplementationElement_S();
                        tImplementation.m_Type = Helper.ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                        tImplementation.m_Method = KeyValuePair.Value.m_Name + ".initReportValueList";
                        tImplementation.m_Parameter = "ADR(_" + KeyValuePair.Value.m_Name + "_reportValues)";
                        Helper.ObjectHelper.DeletePOU_ImplementationElement(ref fbInitImplementation, tImplementation);
                    }
                }
                else {
                    // The remaining procedures had references in both versions, or in neither. The
                    // first pass renames _P_reportValues to the placeholder _P______reportValues,
                    // which is the name plus five underscores before _reportValues, and gives it
                    // the new size. The second pass renames that placeholder to the new
                    // procedure's name.
                    if (isFirstPass) {
                        // // handle procedures with references where either the procedure name has changed, or the number of references
                        tVariableDecl = new Helper.ObjectHelper.POU_VariableDeclaration_S();
                        tVariableDecl.m_Name = "_" + KeyValuePair.Value.m_Name + "_reportValues";
                        Helper.ObjectHelper.POU_VariableDeclaration_S tNewVariableDecl = new Helper.ObjectHelper.POU_VariableDeclaration_S();
                        tNewVariableDecl.m_Name = "_" + KeyValuePair.Value.m_Name + "______reportValues";
                        tNewVariableDecl.m_Attribute = "'symbol' := 'none'";
                        tNewVariableDecl.m_Type = "ARRAY[0..";
                        // With no relevant reference, the bound falls back to 0, giving
                        // ARRAY[0..0].
                        if (dProcedureIDCountNewRelevant.ContainsKey(KeyValuePair.Key) && dProcedureIDCountNewRelevant[KeyValuePair.Key] > 0) {
                            tNewVariableDecl.m_Type += (dProcedureIDCountNewRelevant[KeyValuePair.Key] - 1);
                        }
                        else {
                            tNewVariableDecl.m_Type += "0";
                        }
                        tNewVariableDecl.m_Type += "] OF POINTER TO IReportValue";
                        // For example, P with three new references becomes _P______reportValues
                        // with type ARRAY[0..2] OF POINTER TO IReportValue.
                        Helper.ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface/*FB_MTPEventPOU_impl*/, tVariableDecl, tNewVariableDecl, true);
                    }
                    else {
                        // The key is in the new dictionary, because the first branch already
                        // handled keys missing from it, so this lookup finds the new procedure
                        // data.
                        tMTPProcedure = dID2ProcedureData_New[KeyValuePair.Key];
                        Helper.ObjectHelper.POU_VariableDeclaration_S tOldVariableDecl = new Helper.ObjectHelper.POU_VariableDeclaration_S();
                        tOldVariableDecl.m_Name = "_" + KeyValuePair.Value.m_Name + "______reportValues";
                        tVariableDecl = new Helper.ObjectHelper.POU_VariableDeclaration_S();
                        tVariableDecl.m_Name = "_" + tMTPProcedure.m_Name + "_reportValues";
                        tVariableDecl.m_Attribute = "'symbol' := 'none'";
                        tVariableDecl.m_Type = "ARRAY[0..";
                        if (dProcedureIDCountNewRelevant.ContainsKey(KeyValuePair.Key) && dProcedureIDCountNewRelevant[KeyValuePair.Key] > 0) {
                            tVariableDecl.m_Type += (dProcedureIDCountNewRelevant[KeyValuePair.Key] - 1);
                        }
                        else {
                            tVariableDecl.m_Type += "0";
                        }
                        tVariableDecl.m_Type += "] OF POINTER TO IReportValue";
                        // Replaces the placeholder with the final declaration, so
                        // _P______reportValues becomes _Q_reportValues when P was renamed to Q,
                        // sized from the new relevant count.
                        Helper.ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface/*FB_MTPEventPOU_impl*/, tOldVariableDecl, tVariableDecl, true);
                    }
                }
            }
        }
    }
}
