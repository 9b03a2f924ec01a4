/*
 * Keeps the generated declarations and init code of a function block in step with edits to its
 * equipment list and to the procedures each equipment is assigned to. Four code texts are passed
 * by reference and rewritten in place through ObjectHelper's add, delete and edit calls, which
 * compare the old equipment list and procedure dictionary with the new ones. The work is split
 * over two passes selected by isFirstPass. The first pass removes what is gone, adds arrays for
 * new procedures and moves every changed item to a temporary name ending in five underscores. The
 * second pass turns those temporary names into the final ones and declares newly created
 * equipment. The second pass looks for the names the first pass left, so a caller must run the
 * first pass and then the second on the same strings.
 */
using System;
using System.Collections.Generic;
using BravoVex.Helper;
using BravoVex.UserInterface;

namespace BravoVex.MTP_Service
{
    public partial class MTPService
    {
        /// <summary>
        /// Equipment is matched between the old and new lists by m_Index: an index of zero or above
        /// marks an equipment that existed before, and a negative index marks one created since the
        /// old list was taken. Procedures are matched between the two dictionaries by their integer
        /// key, and their m_Name may differ between old and new. The four texts are the main
        /// interface, the main implementation, the init interface and the init implementation;
        /// pouStImplementation is only normalized here and never edited.
        /// </summary>
        protected void SetlMTPEquipmentsToFB(ref string pouInterface, ref string pouStImplementation, ref string fbInitInterface, ref string fbInitImplementation, List<CreateMTPServiceForm.MTPEquipment_S> lMTPEquipments_Old, List<CreateMTPServiceForm.MTPEquipment_S> lMTPEquipments_New, Dictionary<int, CreateMTPServiceForm.MTPProcedureData_S> dID2ProcedureData_Old, Dictionary<int, CreateMTPServiceForm.MTPProcedureData_S> dID2ProcedureData_New, bool isFirstPass)
        {
            // The text parameters are turned from null into empty strings before the list checks,
            // so an early return still hands back non-null strings to the caller.
            if (pouInterface == null)
            {
                pouInterface = "";
            }

            if (pouStImplementation == null)
            {
                pouStImplementation = "";
            }

            if (fbInitInterface == null)
            {
                fbInitInterface = "";
            }

            if (fbInitImplementation == null)
            {
                fbInitImplementation = "";
            }

            // A missing list or dictionary ends the call with no edits beyond the empty-string
            // normalization above.
            if (lMTPEquipments_Old == null)
            {
                return;
            }

            if (lMTPEquipments_New == null)
            {
                return;
            }

            if (dID2ProcedureData_Old == null)
            {
                return;
            }

            if (dID2ProcedureData_New == null)
            {
                return;
            }

            // Scratch values reused by many branches below; each branch fills them afresh before
            // it uses them.
            ObjectHelper.POU_VariableDeclaration_S pouVariableDeclaration;
            CreateMTPServiceForm.MTPProcedureData_S procedureData;

            {
                // New equipment keyed by m_Index, with negative indices left out, so a lookup here
                // tells whether an old equipment still exists and gives its new form. If two new
                // entries share an index, the later one overwrites the earlier.
                Dictionary<int, CreateMTPServiceForm.MTPEquipment_S> dID2Equipment = new Dictionary<int, CreateMTPServiceForm.MTPEquipment_S>();
                foreach (var equipment in lMTPEquipments_New)
                {
                    if (equipment.m_Index >= 0)
                    {
                        dID2Equipment[equipment.m_Index] = equipment;
                    }
                }

                // sIDs gathers every procedure ID seen in either equipment list or either
                // dictionary. dID2CountOld counts how many references the old equipment entries
                // make to each ID; an ID listed twice by one equipment counts twice.
                _3S.CoDeSys.Utilities.Set<int> sIDs = new _3S.CoDeSys.Utilities.Set<int>();
                Dictionary<int, int> dID2CountOld = new Dictionary<int, int>();
                foreach (var equipment in lMTPEquipments_Old)
                {
                    foreach (var id in equipment.m_lProcedureIDs)
                    {
                        sIDs.Add(id);
                        if (!dID2CountOld.ContainsKey(id))
                        {
                            dID2CountOld[id] = 0;
                        }

                        dID2CountOld[id]++;
                    }
                }
                // The same reference count, taken over the new equipment list.
                Dictionary<int, int> dID2CountNew = new Dictionary<int, int>();
                foreach (var equipment in lMTPEquipments_New)
                {
                    foreach (var id in equipment.m_lProcedureIDs)
                    {
                        sIDs.Add(id);
                        if (!dID2CountNew.ContainsKey(id))
                        {
                            dID2CountNew[id] = 0;
                        }

                        dID2CountNew[id]++;
                    }
                }

                // Procedures that no equipment references are added as well, so the final loop
                // over dID2ProcedureData_Old can index both count dictionaries without a
                // KeyNotFoundException.
                foreach (var procedureEntry in dID2ProcedureData_Old)
                {
                    if (!sIDs.Contains(procedureEntry.Key))
                    {
                        sIDs.Add(procedureEntry.Key);
                    }
                }
                foreach (var procedureEntry in dID2ProcedureData_New)
                {
                    if (!sIDs.Contains(procedureEntry.Key))
                    {
                        sIDs.Add(procedureEntry.Key);
                    }
                }

                // After this loop both count dictionaries hold an entry for every ID in sIDs,
                // possibly 0. Example: a procedure 7 that is present only in dID2ProcedureData_New
                // and is referenced by no equipment ends with old count 0 and new count 0.
                foreach (var id in sIDs)
                {
                    if (!dID2CountOld.ContainsKey(id))
                    {
                        dID2CountOld[id] = 0;
                    }

                    if (!dID2CountNew.ContainsKey(id))
                    {
                        dID2CountNew[id] = 0;
                    }
                }

                // The service-level _requiredEquipment array is sized to the new equipment count.
                // Three entries give ARRAY[0..2], and an empty list still gives ARRAY[0..0]
                // because an upper bound of -1 is never written.
                if (isFirstPass)
                {
                    pouVariableDeclaration = new ObjectHelper.POU_VariableDeclaration_S();
                    pouVariableDeclaration.m_Name = "_requiredEquipment";
                    pouVariableDeclaration.m_Attribute = "'symbol' := 'none'";
                    pouVariableDeclaration.m_Type = "ARRAY[0..";
                    if (lMTPEquipments_New.Count > 0)
                    {
                        pouVariableDeclaration.m_Type += (lMTPEquipments_New.Count - 1).ToString();
                    }
                    else
                    {
                        pouVariableDeclaration.m_Type += "0";
                    }
                    pouVariableDeclaration.m_Type += "] OF POINTER TO Festopatoolkit.DataAssembly;";
                    // The array is added only when the list goes from empty to non-empty. It is
                    // removed when the list becomes empty, and it is re-declared with the new
                    // bound when both lists are non-empty but their counts differ. Equal non-zero
                    // counts leave it untouched.
                    if ((lMTPEquipments_Old.Count == 0) && (lMTPEquipments_New.Count > 0))
                    {
                        ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface, pouVariableDeclaration, "VAR", (int)POU_FB_VarBlocks_E.ArraysService, true);
                        // The init call is appended as raw text ending in a newline, not through
                        // AddPOU_ImplementationElement.
                        fbInitImplementation += "initRequiredEquipmentList(ADR(_requiredEquipment));\n";
                    }
                    else if ((lMTPEquipments_Old.Count > 0) && (lMTPEquipments_New.Count == 0))
                    {
                        // Removal takes the declaration out of both interfaces and deletes the
                        // initRequiredEquipmentList call, which is described by its method name
                        // and parameter text.
                        ObjectHelper.DeletePOU_VariableDeclaration(ref pouInterface, pouVariableDeclaration, true);
                        ObjectHelper.DeletePOU_VariableDeclaration(ref fbInitInterface, pouVariableDeclaration, true);

                        ObjectHelper.POU_ImplementationElement_S pouImplementationElement = new ObjectHelper.POU_ImplementationElement_S();
                        pouImplementationElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                        pouImplementationElement.m_Method = "initRequiredEquipmentList";
                        pouImplementationElement.m_Parameter = "ADR(_requiredEquipment)";
                        ObjectHelper.DeletePOU_ImplementationElement(ref fbInitImplementation, pouImplementationElement);
                    }
                    else if (lMTPEquipments_Old.Count != lMTPEquipments_New.Count)
                    {
                        // The new declaration is passed as both the item to find and its
                        // replacement, so the declaration keeps its name and takes the new bound
                        // in its type text.
                        ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface, pouVariableDeclaration, pouVariableDeclaration, true);
                    }
                }

                // An old equipment whose m_Index no longer appears among the new entries has been
                // deleted. Its declaration, its THIS^ reference assignment and its
                // assignRequiredEquipment call are removed, together with the
                // assignRequiredEquipment call it had on each referenced procedure that exists in
                // the old dictionary.
                if (isFirstPass)
                {
                    foreach (var equipment in lMTPEquipments_Old)
                    {
                        if ((equipment.m_Index >= 0) && (!dID2Equipment.ContainsKey(equipment.m_Index)))
                        {
                            // The declaration is built from the old entry, because a deleted
                            // equipment has no new one.
                            pouVariableDeclaration = ConvertMTPEquipment(equipment);
                            ObjectHelper.DeletePOU_VariableDeclaration(ref pouInterface, pouVariableDeclaration, false);
                            ObjectHelper.DeletePOU_VariableDeclaration(ref fbInitInterface, pouVariableDeclaration, false);

                            var pouImplementationElement = new ObjectHelper.POU_ImplementationElement_S();
                            pouImplementationElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.RefAssignment;
                            pouImplementationElement.m_LeftSide = "THIS^." + equipment.m_Name;
                            pouImplementationElement.m_RightSide = equipment.m_Name;
                            ObjectHelper.DeletePOU_ImplementationElement(ref fbInitImplementation, pouImplementationElement);

                            pouImplementationElement = new ObjectHelper.POU_ImplementationElement_S();
                            pouImplementationElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                            pouImplementationElement.m_Method = "assignRequiredEquipment";
                            pouImplementationElement.m_Parameter = "ADR(" + equipment.m_Name + ")";
                            ObjectHelper.DeletePOU_ImplementationElement(ref fbInitImplementation, pouImplementationElement);

                            // Procedure calls are described with the old procedure name, since the
                            // text still holds old names during the first pass.
                            foreach (int procedureId in equipment.m_lProcedureIDs)
                            {
                                if (dID2ProcedureData_Old.ContainsKey(procedureId))
                                {
                                    var procedureData_Old = dID2ProcedureData_Old[procedureId];

                                    pouImplementationElement = new ObjectHelper.POU_ImplementationElement_S();
                                    pouImplementationElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                    pouImplementationElement.m_Method = procedureData_Old.m_Name + ".assignRequiredEquipment";
                                    pouImplementationElement.m_Parameter = "ADR(" + equipment.m_Name + ")";
                                    ObjectHelper.DeletePOU_ImplementationElement(ref fbInitImplementation, pouImplementationElement);
                                }
                            }
                        }
                    }
                }

                // Counts, for each procedure present in the new dictionary, how many references
                // the new equipment entries make to it. This count sets the bound of each
                // procedure's required-equipment array. Example: two new equipment referencing
                // procedure 4 give 2, hence ARRAY[0..1].
                Dictionary<int, int> dID2CountNewProcedures = new Dictionary<int, int>();
                foreach (var equipment in lMTPEquipments_New)
                {
                    foreach (int procedureId in equipment.m_lProcedureIDs)
                    {
                        if (dID2ProcedureData_New.ContainsKey(procedureId))
                        {
                            if (!dID2CountNewProcedures.ContainsKey(procedureId))
                            {
                                dID2CountNewProcedures[procedureId] = 0;
                            }

                            dID2CountNewProcedures[procedureId]++;
                        }
                    }
                }
                // A procedure whose key appears only in the new dictionary and that some new
                // equipment references gets its own _<name>_RequiredEquipment array in the
                // procedure-array block. It also gets an initRequiredEquipmentList call that
                // passes the array's address. A new procedure that no equipment references gets
                // neither.
                if (isFirstPass)
                {
                    foreach (var olddata in dID2ProcedureData_New)
                    {
                        if (!dID2ProcedureData_Old.ContainsKey(olddata.Key))
                        {
                            if (dID2CountNewProcedures.ContainsKey(olddata.Key))
                            {
                                pouVariableDeclaration = new ObjectHelper.POU_VariableDeclaration_S();
                                pouVariableDeclaration.m_Name = "_" + olddata.Value.m_Name + "_RequiredEquipment";
                                pouVariableDeclaration.m_Attribute = "'symbol' := 'none'";
                                pouVariableDeclaration.m_Type = "ARRAY[0..";
                                if (dID2CountNewProcedures[olddata.Key] > 0)
                                {
                                    pouVariableDeclaration.m_Type += (dID2CountNewProcedures[olddata.Key] - 1).ToString();
                                }
                                else
                                {
                                    pouVariableDeclaration.m_Type += "0";
                                }
                                pouVariableDeclaration.m_Type += "] OF POINTER TO Festopatoolkit.DataAssembly";
                                ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface, pouVariableDeclaration, "VAR", (int)POU_FB_VarBlocks_E.ArraysProcedures, true);

                                var pouImplementationElement = new ObjectHelper.POU_ImplementationElement_S();
                                pouImplementationElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                pouImplementationElement.m_Method = olddata.Value.m_Name + ".initRequiredEquipmentList";
                                pouImplementationElement.m_Parameter = "ADR(_" + olddata.Value.m_Name + "_RequiredEquipment)";
                                ObjectHelper.AddPOU_ImplementationElement(ref fbInitImplementation, pouImplementationElement);
                            }
                        }
                    }
                }

                // This loop handles equipment present in both lists, matched by m_Index. When the
                // declaration built from the old entry differs from the one built from the new
                // entry, the change is made through a temporary name in two steps.
                foreach (var equipment in lMTPEquipments_Old)
                {
                    if ((equipment.m_Index >= 0) && (dID2Equipment.ContainsKey(equipment.m_Index)))
                    {
                        // Both declarations come from ConvertMTPEquipment, so any field it derives
                        // from the entry, such as the name, can mark a change.
                        var lVariable = ConvertMTPEquipment(equipment);
                        pouVariableDeclaration = ConvertMTPEquipment(dID2Equipment[equipment.m_Index]);
                        if (!lVariable.Equals(pouVariableDeclaration))
                        {
                            // In the first pass, the old declaration in both interfaces, the THIS^
                            // reference assignment and the assignRequiredEquipment call move to
                            // the old name with five underscores appended. Example: equipment Pump
                            // renamed to Valve becomes Pump_____ here.
                            if (isFirstPass)
                            {
                                pouVariableDeclaration = ConvertMTPEquipment(equipment);
                                pouVariableDeclaration.m_Name += "_____";
                                ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface, lVariable, pouVariableDeclaration, true);
                                ObjectHelper.EditPOU_VariableDeclaration(ref fbInitInterface, lVariable, pouVariableDeclaration, true);

                                // Each edit is described as the element to find, built from the
                                // old name, plus its replacement, built from the temporary name.
                                var pouImplementationElement = new ObjectHelper.POU_ImplementationElement_S();
                                pouImplementationElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.RefAssignment;
                                pouImplementationElement.m_LeftSide = "THIS^." + equipment.m_Name;
                                pouImplementationElement.m_RightSide = equipment.m_Name;
                                var pouImplementationElement_New = new ObjectHelper.POU_ImplementationElement_S();
                                pouImplementationElement_New.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.RefAssignment;
                                pouImplementationElement_New.m_LeftSide = "THIS^." + equipment.m_Name + "_____";
                                pouImplementationElement_New.m_RightSide = equipment.m_Name + "_____";
                                ObjectHelper.EditPOU_ImplementationElement(ref fbInitImplementation, pouImplementationElement, pouImplementationElement_New);

                                pouImplementationElement = new ObjectHelper.POU_ImplementationElement_S();
                                pouImplementationElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                pouImplementationElement.m_Method = "assignRequiredEquipment";
                                pouImplementationElement.m_Parameter = "ADR(" + equipment.m_Name + ")";
                                pouImplementationElement_New = new ObjectHelper.POU_ImplementationElement_S();
                                pouImplementationElement_New.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                pouImplementationElement_New.m_Method = "assignRequiredEquipment";
                                pouImplementationElement_New.m_Parameter = "ADR(" + equipment.m_Name + "_____)";
                                ObjectHelper.EditPOU_ImplementationElement(ref fbInitImplementation, pouImplementationElement, pouImplementationElement_New);
                            }
                            else
                            {
                                // In the second pass, the temporary items are found by appending
                                // the suffix to the old name again. They are replaced by the new
                                // entry's declaration, reference assignment and
                                // assignRequiredEquipment call, so Pump_____ becomes Valve.
                                lVariable.m_Name += "_____";
                                ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface, lVariable, pouVariableDeclaration, true);
                                ObjectHelper.EditPOU_VariableDeclaration(ref fbInitInterface, lVariable, pouVariableDeclaration, true);

                                var pouImplementationElement = new ObjectHelper.POU_ImplementationElement_S();
                                pouImplementationElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.RefAssignment;
                                pouImplementationElement.m_LeftSide = "THIS^." + equipment.m_Name + "_____";
                                pouImplementationElement.m_RightSide = equipment.m_Name + "_____";
                                var pouImplementationElement_New = new ObjectHelper.POU_ImplementationElement_S();
                                pouImplementationElement_New.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.RefAssignment;
                                pouImplementationElement_New.m_LeftSide = "THIS^." + dID2Equipment[equipment.m_Index].m_Name;
                                pouImplementationElement_New.m_RightSide = dID2Equipment[equipment.m_Index].m_Name;
                                ObjectHelper.EditPOU_ImplementationElement(ref fbInitImplementation, pouImplementationElement, pouImplementationElement_New);

                                pouImplementationElement = new ObjectHelper.POU_ImplementationElement_S();
                                pouImplementationElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                pouImplementationElement.m_Method = "assignRequiredEquipment";
                                pouImplementationElement.m_Parameter = "ADR(" + equipment.m_Name + "_____)";
                                pouImplementationElement_New = new ObjectHelper.POU_ImplementationElement_S();
                                pouImplementationElement_New.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                pouImplementationElement_New.m_Method = "assignRequiredEquipment";
                                pouImplementationElement_New.m_Parameter = "ADR(" + dID2Equipment[equipment.m_Index].m_Name + ")";
                                ObjectHelper.EditPOU_ImplementationElement(ref fbInitImplementation, pouImplementationElement, pouImplementationElement_New);
                            }
                        }

                        // Each old procedure link of a kept equipment is either dropped or carried
                        // over. Only links to procedures that exist in the old dictionary are
                        // considered, because the text only holds calls for those.
                        var newEquipment = dID2Equipment[equipment.m_Index];
                        foreach (int procedureId in equipment.m_lProcedureIDs)
                        {
                            if (dID2ProcedureData_Old.ContainsKey(procedureId))
                            {
                                var oldData = dID2ProcedureData_Old[procedureId];

                                // A link is dropped when the new entry no longer lists the
                                // procedure or when the procedure is gone from the new dictionary.
                                // Only that link's assignRequiredEquipment call is deleted here;
                                // the procedure's array and init call are settled in the final
                                // loop.
                                if ((!newEquipment.m_lProcedureIDs.Contains(procedureId)) || (!dID2ProcedureData_New.ContainsKey(procedureId)))
                                {
                                    if (isFirstPass)
                                    {
                                        var pouImplementationElement = new ObjectHelper.POU_ImplementationElement_S();
                                        pouImplementationElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                        pouImplementationElement.m_Method = oldData.m_Name + ".assignRequiredEquipment";
                                        pouImplementationElement.m_Parameter = "ADR(" + equipment.m_Name + ")";
                                        ObjectHelper.DeletePOU_ImplementationElement(ref fbInitImplementation, pouImplementationElement);
                                    }
                                }
                                else
                                {
                                    // A carried-over link goes through the same temporary naming.
                                    // In the first pass, the procedure's initRequiredEquipmentList
                                    // call and its assignRequiredEquipment call for this equipment
                                    // get five underscores appended to the procedure name, the
                                    // array parameter and the equipment parameter. This happens
                                    // whether or not the equipment itself was renamed.
                                    if (isFirstPass)
                                    {
                                        procedureData = dID2ProcedureData_New[procedureId];
                                        var pouImplementationElement = new ObjectHelper.POU_ImplementationElement_S();
                                        pouImplementationElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                        pouImplementationElement.m_Method = oldData.m_Name + ".initRequiredEquipmentList";
                                        pouImplementationElement.m_Parameter = "ADR(_" + oldData.m_Name + "_RequiredEquipment)";
                                        var pouImplementationElement_New = new ObjectHelper.POU_ImplementationElement_S();
                                        pouImplementationElement_New.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                        pouImplementationElement_New.m_Method = oldData.m_Name + "_____.initRequiredEquipmentList";
                                        pouImplementationElement_New.m_Parameter = "ADR(_" + oldData.m_Name + "_RequiredEquipment_____)";
                                        ObjectHelper.EditPOU_ImplementationElement(ref fbInitImplementation, pouImplementationElement, pouImplementationElement_New);

                                        pouImplementationElement = new ObjectHelper.POU_ImplementationElement_S();
                                        pouImplementationElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                        pouImplementationElement.m_Method = oldData.m_Name + ".assignRequiredEquipment";
                                        pouImplementationElement.m_Parameter = "ADR(" + equipment.m_Name + ")";
                                        pouImplementationElement_New = new ObjectHelper.POU_ImplementationElement_S();
                                        pouImplementationElement_New.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                        pouImplementationElement_New.m_Method = oldData.m_Name + "_____.assignRequiredEquipment";
                                        pouImplementationElement_New.m_Parameter = "ADR(" + equipment.m_Name + "_____)";
                                        ObjectHelper.EditPOU_ImplementationElement(ref fbInitImplementation, pouImplementationElement, pouImplementationElement_New);
                                    }
                                    else
                                    {
                                        // In the second pass, the temporary calls become calls on
                                        // the new procedure name, with the new array name and the
                                        // new equipment name. Example: procedure Fill renamed to
                                        // Dose, with equipment Pump renamed to Valve, ends as
                                        // Dose.assignRequiredEquipment(ADR(Valve)).
                                        procedureData = dID2ProcedureData_New[procedureId];
                                        var pouImplementationElement = new ObjectHelper.POU_ImplementationElement_S();
                                        pouImplementationElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                        pouImplementationElement.m_Method = oldData.m_Name + "_____.initRequiredEquipmentList";
                                        pouImplementationElement.m_Parameter = "ADR(_" + oldData.m_Name + "_RequiredEquipment_____)";
                                        var pouImplementationElement_New = new ObjectHelper.POU_ImplementationElement_S();
                                        pouImplementationElement_New.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                        pouImplementationElement_New.m_Method = procedureData.m_Name + ".initRequiredEquipmentList";
                                        pouImplementationElement_New.m_Parameter = "ADR(_" + procedureData.m_Name + "_RequiredEquipment)";
                                        ObjectHelper.EditPOU_ImplementationElement(ref fbInitImplementation, pouImplementationElement, pouImplementationElement_New);

                                        pouImplementationElement = new ObjectHelper.POU_ImplementationElement_S();
                                        pouImplementationElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                        pouImplementationElement.m_Method = oldData.m_Name + "_____.assignRequiredEquipment";
                                        pouImplementationElement.m_Parameter = "ADR(" + equipment.m_Name + "_____)";
                                        pouImplementationElement_New = new ObjectHelper.POU_ImplementationElement_S();
                                        pouImplementationElement_New.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                        pouImplementationElement_New.m_Method = procedureData.m_Name + ".assignRequiredEquipment";
                                        pouImplementationElement_New.m_Parameter = "ADR(" + dID2Equipment[equipment.m_Index].m_Name + ")";
                                        ObjectHelper.EditPOU_ImplementationElement(ref fbInitImplementation, pouImplementationElement, pouImplementationElement_New);
                                    }
                                }
                            }
                        }

                        // Procedure links that the new entry adds to a kept equipment are written
                        // only in the second pass, so they use the final procedure and equipment
                        // names directly.
                        if (!isFirstPass)
                        {
                            foreach (int procedureId in newEquipment.m_lProcedureIDs)
                            {
                                if (dID2ProcedureData_New.ContainsKey(procedureId))
                                {
                                    if (!equipment.m_lProcedureIDs.Contains(procedureId))
                                    {
                                        // Only procedures present in the new dictionary get a
                                        // call, so a link to an unknown ID adds nothing.
                                        procedureData = dID2ProcedureData_New[procedureId];
                                        var pouImplementationElement = new ObjectHelper.POU_ImplementationElement_S();
                                        pouImplementationElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                        pouImplementationElement.m_Method = procedureData.m_Name + ".assignRequiredEquipment";
                                        pouImplementationElement.m_Parameter = "ADR(" + newEquipment.m_Name + ")";
                                        ObjectHelper.AddPOU_ImplementationElement(ref fbInitImplementation, pouImplementationElement);
                                    }
                                }
                            }
                        }
                    }
                }

                // Equipment with a negative m_Index was created since the old list and is declared
                // only in the second pass. It goes into the equipment block of the main interface
                // and the VAR_INPUT block of the init interface. It also gets a THIS^ reference
                // assignment, an assignRequiredEquipment call, and one call for each referenced
                // procedure that exists in the new dictionary.
                if (!isFirstPass)
                {
                    foreach (var equipment in lMTPEquipments_New)
                    {
                        if (equipment.m_Index < 0)
                        {
                            pouVariableDeclaration = ConvertMTPEquipment(equipment);
                            ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface, pouVariableDeclaration, "VAR", (int)POU_FB_VarBlocks_E.Equipment, true);
                            ObjectHelper.AddPOU_VariableDeclaration(ref fbInitInterface, pouVariableDeclaration, "VAR_INPUT", 2, true);

                            var pouImplementationElement = new ObjectHelper.POU_ImplementationElement_S();
                            pouImplementationElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.RefAssignment;
                            pouImplementationElement.m_LeftSide = "THIS^." + equipment.m_Name;
                            pouImplementationElement.m_RightSide = equipment.m_Name;
                            ObjectHelper.AddPOU_ImplementationElement(ref fbInitImplementation, pouImplementationElement);

                            pouImplementationElement = new ObjectHelper.POU_ImplementationElement_S();
                            pouImplementationElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                            pouImplementationElement.m_Method = "assignRequiredEquipment";
                            pouImplementationElement.m_Parameter = "ADR(" + equipment.m_Name + ")";
                            ObjectHelper.AddPOU_ImplementationElement(ref fbInitImplementation, pouImplementationElement);

                            foreach (int procedureId in equipment.m_lProcedureIDs)
                            {
                                if (dID2ProcedureData_New.ContainsKey(procedureId))
                                {
                                    var procedureData_New = dID2ProcedureData_New[procedureId];

                                    pouImplementationElement = new ObjectHelper.POU_ImplementationElement_S();
                                    pouImplementationElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                    pouImplementationElement.m_Method = procedureData_New.m_Name + ".assignRequiredEquipment";
                                    pouImplementationElement.m_Parameter = "ADR(" + equipment.m_Name + ")";
                                    ObjectHelper.AddPOU_ImplementationElement(ref fbInitImplementation, pouImplementationElement);
                                }
                            }
                        }
                    }
                }

                // This loop settles each old procedure's array and init call. The count lookups
                // cannot miss, because sIDs filled both count dictionaries for every old key.
                foreach (var olddata in dID2ProcedureData_Old)
                {
                    // A procedure removed from the dictionary loses its array declaration,
                    // described by name alone, from both interfaces, and it loses its
                    // initRequiredEquipmentList call.
                    if (!dID2ProcedureData_New.ContainsKey(olddata.Key))
                    {
                        if (isFirstPass)
                        {
                            pouVariableDeclaration = new ObjectHelper.POU_VariableDeclaration_S();
                            pouVariableDeclaration.m_Name = "_" + olddata.Value.m_Name + "_RequiredEquipment";
                            ObjectHelper.DeletePOU_VariableDeclaration(ref pouInterface, pouVariableDeclaration, true);
                            ObjectHelper.DeletePOU_VariableDeclaration(ref fbInitInterface, pouVariableDeclaration, true);

                            var pouImplementationElement = new ObjectHelper.POU_ImplementationElement_S();
                            pouImplementationElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                            pouImplementationElement.m_Method = olddata.Value.m_Name + ".initRequiredEquipmentList";
                            pouImplementationElement.m_Parameter = "ADR(_" + olddata.Value.m_Name + "_RequiredEquipment)";
                            ObjectHelper.DeletePOU_ImplementationElement(ref fbInitImplementation, pouImplementationElement);
                        }
                    }
                    else
                    {
                        // A kept procedure that had no equipment and now has some gets a new array
                        // and init call. The bound comes from dID2CountNewProcedures, which holds
                        // at least 1 here because the new count is positive and the key is in the
                        // new dictionary.
                        if ((dID2CountOld[olddata.Key] == 0) && (dID2CountNew[olddata.Key] > 0) && (dID2ProcedureData_New.ContainsKey(olddata.Key)))
                        {
                            if (isFirstPass)
                            {
                                var newdata = dID2ProcedureData_New[olddata.Key];
                                pouVariableDeclaration = new ObjectHelper.POU_VariableDeclaration_S();
                                pouVariableDeclaration.m_Name = "_" + newdata.m_Name + "_RequiredEquipment";
                                pouVariableDeclaration.m_Attribute = "'symbol' := 'none'";
                                pouVariableDeclaration.m_Type = "ARRAY[0..";
                                if (dID2CountNewProcedures.ContainsKey(olddata.Key))
                                {
                                    pouVariableDeclaration.m_Type += (dID2CountNewProcedures[olddata.Key] - 1).ToString();
                                }
                                else
                                {
                                    pouVariableDeclaration.m_Type += "0";
                                }
                                pouVariableDeclaration.m_Type += "] OF POINTER TO DataAssembly";
                                ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface, pouVariableDeclaration, "VAR", (int)POU_FB_VarBlocks_E.ArraysProcedures, true);

                                var pouImplementationElement = new ObjectHelper.POU_ImplementationElement_S();
                                pouImplementationElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                pouImplementationElement.m_Method = newdata.m_Name + ".initRequiredEquipmentList";
                                pouImplementationElement.m_Parameter = "ADR(_" + newdata.m_Name + "_RequiredEquipment)";
                                ObjectHelper.AddPOU_ImplementationElement(ref fbInitImplementation, pouImplementationElement);
                            }
                        }
                        else if ((dID2CountOld[olddata.Key] > 0) && (dID2CountNew[olddata.Key] == 0))
                        {
                            if (isFirstPass)
                            {
                                pouVariableDeclaration = new ObjectHelper.POU_VariableDeclaration_S();
                                pouVariableDeclaration.m_Name = "_" + olddata.Value.m_Name + "_RequiredEquipment";
                                ObjectHelper.DeletePOU_VariableDeclaration(ref pouInterface, pouVariableDeclaration, true);
                                ObjectHelper.DeletePOU_VariableDeclaration(ref fbInitInterface, pouVariableDeclaration, true);

                                var pouImplementationElement = new ObjectHelper.POU_ImplementationElement_S();
                                pouImplementationElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                pouImplementationElement.m_Method = olddata.Value.m_Name + ".initRequiredEquipmentList";
                                pouImplementationElement.m_Parameter = "ADR(_" + olddata.Value.m_Name + "_RequiredEquipment)";
                                ObjectHelper.DeletePOU_ImplementationElement(ref fbInitImplementation, pouImplementationElement);
                            }
                        }
                        else
                        {
                            if (isFirstPass)
                            {
                                // Example: procedure Fill now referenced by three new equipment
                                // becomes _Fill______RequiredEquipment with ARRAY[0..2]. A count
                                // of 0 or a missing count gives ARRAY[0..0].
                                pouVariableDeclaration = new ObjectHelper.POU_VariableDeclaration_S();
                                pouVariableDeclaration.m_Name = "_" + olddata.Value.m_Name + "_RequiredEquipment";
                                var pouVariableDeclaration_New = new ObjectHelper.POU_VariableDeclaration_S();
                                pouVariableDeclaration_New.m_Name = "_" + olddata.Value.m_Name + "______RequiredEquipment";
                                pouVariableDeclaration_New.m_Attribute = "'symbol' := 'none'";
                                pouVariableDeclaration_New.m_Type = "ARRAY[0..";
                                if (dID2CountNewProcedures.ContainsKey(olddata.Key) && dID2CountNewProcedures[olddata.Key] > 0)
                                {
                                    pouVariableDeclaration_New.m_Type += (dID2CountNewProcedures[olddata.Key] - 1).ToString();
                                }
                                else
                                {
                                    pouVariableDeclaration_New.m_Type += "0";
                                }
                                pouVariableDeclaration_New.m_Type += "] OF POINTER TO DataAssembly";
                                ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface, pouVariableDeclaration, pouVariableDeclaration_New, true);
                            }
                            else
                            {
                                // The second pass takes the final name from the new dictionary and
                                // recomputes the bound. Example: _Fill______RequiredEquipment
                                // becomes _Dose_RequiredEquipment when the procedure is now named
                                // Dose.
                                procedureData = dID2ProcedureData_New[olddata.Key];
                                var pouVariableDeclaration_old = new ObjectHelper.POU_VariableDeclaration_S();
                                pouVariableDeclaration_old.m_Name = "_" + olddata.Value.m_Name + "______RequiredEquipment";
                                var pouVariableDeclaration_New = new ObjectHelper.POU_VariableDeclaration_S();
                                pouVariableDeclaration_New.m_Name = "_" + procedureData.m_Name + "_RequiredEquipment";
                                pouVariableDeclaration_New.m_Attribute = "'symbol' := 'none'";
                                pouVariableDeclaration_New.m_Type = "ARRAY[0..";
                                if (dID2CountNewProcedures.ContainsKey(olddata.Key) && dID2CountNewProcedures[olddata.Key] > 0)
                                {
                                    pouVariableDeclaration_New.m_Type += (dID2CountNewProcedures[olddata.Key] - 1).ToString();
                                }
                                else
                                {
                                    pouVariableDeclaration_New.m_Type += "0";
                                }
                                pouVariableDeclaration_New.m_Type += "] OF POINTER TO DataAssembly";
                                ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface, pouVariableDeclaration_old, pouVariableDeclaration_New, true);
                            }
                        }
                    }
                }
            }
            return;
        }
    }
}
