/*
 * Keeps the declaration and FB_init text of a generated function block in step with a list of MTP
 * procedures, and reads equipment entries back out of parsed declarations and FB_init calls.
 * SetlMTPProcedureDatasToFB rewrites four text buffers passed by ref by comparing an old and a new
 * procedure list. A changed procedure is renamed to a temporary "_____" name on the first pass and
 * from that name to its new declaration on the second pass, so it is only fully updated when both
 * passes run in that order. BuildDictionaryName2ID and BuildDictionaryName2VariableDeclaration
 * build case-insensitive lookups that GetlMTPEquipmentsFromFB uses to turn assignRequiredEquipment
 * calls into equipment entries with procedure IDs. ConvertMTPEquipment goes the other way,
 * building a declaration from one equipment entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace BravoVex.MTP_Service
{
    public partial class MTPService
    {
        public void SetlMTPProcedureDatasToFB(ref string pouInterface, ref string pouStImplementation, ref string fbInitInterface, ref string fbInitImplementation, List<UserInterface.CreateMTPServiceForm.MTPProcedureData_S> lMTPProcedureDatas_Old, List<UserInterface.CreateMTPServiceForm.MTPProcedureData_S> lMTPProcedureDatas_New, Dictionary<int, UserInterface.CreateMTPServiceForm.MTPProcedureData_S> dID2ProcedureData_Old, Dictionary<int, UserInterface.CreateMTPServiceForm.MTPProcedureData_S> dID2ProcedureData_New, bool isSimpleService, bool isFirstPass)
        {
            // Null buffers become empty strings first, so the early returns below still hand
            // non-null text back to the caller.
            if (pouInterface == null) { pouInterface = ""; }
            if (pouStImplementation == null) { pouStImplementation = ""; }
            if (fbInitInterface == null) { fbInitInterface = ""; }
            if (fbInitImplementation == null) { fbInitImplementation = ""; }
            if (lMTPProcedureDatas_Old == null) { return; }
            if (lMTPProcedureDatas_New == null) { return; }
            if (dID2ProcedureData_Old == null) { return; }
            if (dID2ProcedureData_New == null) { return; }
            // Fills the caller's dictionaries as a side effect, keyed by procedure ID; IDs of zero
            // or less are skipped, and a repeated ID keeps the last entry in the list.
            foreach (var x in lMTPProcedureDatas_Old) { if (x.m_ProcedureID > 0) { dID2ProcedureData_Old[x.m_ProcedureID] = x; } }
            foreach (var x in lMTPProcedureDatas_New) { if (x.m_ProcedureID > 0) { dID2ProcedureData_New[x.m_ProcedureID] = x; } }
            Dictionary<int, UserInterface.CreateMTPServiceForm.MTPProcedureData_S> dIndex2Procedure_New = new Dictionary<int, UserInterface.CreateMTPServiceForm.MTPProcedureData_S>();
            // Old and new procedures are matched by m_Index, not by ID; new procedures with a
            // negative index are not yet in the block and are left out, so the second pass can
            // pick them up as additions.
            foreach (var x in lMTPProcedureDatas_New) { if (x.m_Index >= 0) { dIndex2Procedure_New[x.m_Index] = x; } }
            // The first pass maintains the three service arrays, whose sizes and initial values
            // follow the new list.
            if (isFirstPass == true) // _procedures
            {
                Helper.ObjectHelper.POU_VariableDeclaration_S vd = new Helper.ObjectHelper.POU_VariableDeclaration_S(); vd.m_Name = "_procedures"; vd.m_Attribute = "'symbol' := 'none'"; vd.m_Type = "ARRAY[0..";
                // The upper bound is count minus one, e.g. three procedures give ARRAY[0..2]; an
                // empty list still gives ARRAY[0..0].
                if (lMTPProcedureDatas_New.Count > 0) { vd.m_Type += (lMTPProcedureDatas_New.Count - 1).ToString(); } else { vd.m_Type += "0"; } vd.m_Type += "] OF POINTER TO Festopatoolkit.Procedure;";
                // The pointer array is added only when going from no procedures to some, together
                // with its initProcedureList call, and removed when going from some to none; it is
                // edited only when the count changes, because its declaration depends on nothing
                // else.
                if (lMTPProcedureDatas_Old.Count == 0 && lMTPProcedureDatas_New.Count > 0)
                {
                    Helper.ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface, vd, "VAR", (int)POU_FB_VarBlocks_E.ArraysService, true);
                    fbInitImplementation += "initProcedureList(ADR(_procedures));\n";
                }
                else if (lMTPProcedureDatas_Old.Count > 0 && lMTPProcedureDatas_New.Count == 0)
                {
                    // The declaration is removed from both the block interface and the FB_init
                    // interface, and the matching init call is removed from the FB_init body.
                    Helper.ObjectHelper.DeletePOU_VariableDeclaration(ref pouInterface, vd, true);
                    Helper.ObjectHelper.DeletePOU_VariableDeclaration(ref fbInitInterface, vd, true);
                    Helper.ObjectHelper.POU_ImplementationElement_S pe = new Helper.ObjectHelper.POU_ImplementationElement_S();
                    pe.m_Type = Helper.ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall; pe.m_Method = "initProcedureList"; pe.m_Parameter = "ADR(_procedures)";
                    Helper.ObjectHelper.DeletePOU_ImplementationElement(ref fbInitImplementation, pe);
                }
                else if (lMTPProcedureDatas_Old.Count != lMTPProcedureDatas_New.Count)
                {
                    Helper.ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface, vd, vd, true);
                }

                vd = new Helper.ObjectHelper.POU_VariableDeclaration_S(); vd.m_Name = "_procedureNames"; vd.m_Type = "ARRAY[0..";
                if (lMTPProcedureDatas_New.Count > 0) { vd.m_Type += (lMTPProcedureDatas_New.Count - 1).ToString(); } else { vd.m_Type += "0"; } vd.m_Type += "] OF STRING"; vd.m_Attribute = "'symbol' := 'read'";
                string leftSideOfAssignment = "[ ";
                // Each tag is quoted and followed by " , "; for tags A and B this builds "[ 'A' ,
                // 'B' , ", the next line drops the trailing ", " and the closing bracket gives "[
                // 'A' , 'B'  ]".
                foreach (var x in lMTPProcedureDatas_New) { leftSideOfAssignment += "'"; leftSideOfAssignment += x.m_TagName; leftSideOfAssignment += "' , "; }
                leftSideOfAssignment = leftSideOfAssignment.Substring(0, leftSideOfAssignment.Length - 2);
                leftSideOfAssignment += " ]";
                vd.m_Assignment = leftSideOfAssignment;
                // Unlike the pointer array, the names array is edited whenever the list does not
                // go from none to some or from some to none, because its initial value changes
                // with the tags even when the count stays the same.
                if (lMTPProcedureDatas_Old.Count == 0 && lMTPProcedureDatas_New.Count > 0)
                {
                    Helper.ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface, vd, "VAR", (int)POU_FB_VarBlocks_E.ArraysService, true);
                }
                else if (lMTPProcedureDatas_Old.Count > 0 && lMTPProcedureDatas_New.Count == 0)
                {
                    Helper.ObjectHelper.DeletePOU_VariableDeclaration(ref pouInterface, vd, true);
                    Helper.ObjectHelper.DeletePOU_VariableDeclaration(ref fbInitInterface, vd, true);
                }
                else
                {
                    Helper.ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface, vd, vd, true);
                }

                vd = new Helper.ObjectHelper.POU_VariableDeclaration_S(); vd.m_Name = "_procedureIds"; vd.m_Type = "ARRAY[0..";
                if (lMTPProcedureDatas_New.Count > 0) { vd.m_Type += (lMTPProcedureDatas_New.Count - 1).ToString(); } else { vd.m_Type += "0"; } vd.m_Type += "] OF INT"; vd.m_Attribute = "'symbol' := 'read'";
                leftSideOfAssignment = "[ ";
                // Same pattern for IDs: IDs 5 and 7 give "[ 5 , 7  ]".
                foreach (var x in lMTPProcedureDatas_New) { leftSideOfAssignment += x.m_ProcedureID.ToString(); leftSideOfAssignment += " , "; }
                leftSideOfAssignment = leftSideOfAssignment.Substring(0, leftSideOfAssignment.Length - 2);
                leftSideOfAssignment += " ]";
                vd.m_Assignment = leftSideOfAssignment;
                if (lMTPProcedureDatas_Old.Count == 0 && lMTPProcedureDatas_New.Count > 0)
                {
                    Helper.ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface, vd, "VAR", (int)POU_FB_VarBlocks_E.ArraysService, true);
                }
                else if (lMTPProcedureDatas_Old.Count > 0 && lMTPProcedureDatas_New.Count == 0)
                {
                    Helper.ObjectHelper.DeletePOU_VariableDeclaration(ref pouInterface, vd, true);
                    Helper.ObjectHelper.DeletePOU_VariableDeclaration(ref fbInitInterface, vd, true);
                }
                else
                {
                    Helper.ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface, vd, vd, true);
                }
            }
            // Old procedures whose index is absent from the new list lose both their declaration
            // and their assignProcedure call in FB_init.
            if (isFirstPass == true)
            {
                foreach (UserInterface.CreateMTPServiceForm.MTPProcedureData_S x in lMTPProcedureDatas_Old)
                {
                    if (x.m_Index >= 0 && dIndex2Procedure_New.ContainsKey(x.m_Index) == false)
                    {
                        Helper.ObjectHelper.POU_VariableDeclaration_S vd = ConvertMTPProcedureData(x);
                        Helper.ObjectHelper.DeletePOU_VariableDeclaration(ref pouInterface, vd, true);
                        Helper.ObjectHelper.POU_ImplementationElement_S pe = new Helper.ObjectHelper.POU_ImplementationElement_S();
                        pe.m_Type = Helper.ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall; pe.m_Method = "assignProcedure"; pe.m_Parameter = "ADR(" + x.m_Name + ")";
                        Helper.ObjectHelper.DeletePOU_ImplementationElement(ref fbInitImplementation, pe);
                    }
                }
            }
            // Runs on both passes; old procedures still present by index are compared through
            // their generated declarations, and only differing ones are rewritten.
            foreach (UserInterface.CreateMTPServiceForm.MTPProcedureData_S x in lMTPProcedureDatas_Old)
            {
                if (x.m_Index >= 0 && dIndex2Procedure_New.ContainsKey(x.m_Index) == true)
                {
                    Helper.ObjectHelper.POU_VariableDeclaration_S old_vd = ConvertMTPProcedureData(x);
                    Helper.ObjectHelper.POU_VariableDeclaration_S new_vd = ConvertMTPProcedureData(dIndex2Procedure_New[x.m_Index]);
                    if (old_vd.Equals(new_vd) == false)
                    {
                        if (isFirstPass == true)
                        {
                            // The first pass keeps the old contents and only renames, e.g. P1
                            // becomes P1_____, and points the assignProcedure call at the
                            // temporary name.
                            new_vd = ConvertMTPProcedureData(x); new_vd.m_Name += "_____";

                            Helper.ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface, old_vd, new_vd, true);

                            Helper.ObjectHelper.POU_ImplementationElement_S pe = new Helper.ObjectHelper.POU_ImplementationElement_S();
                            pe.m_Type = Helper.ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall; pe.m_Method = "assignProcedure"; pe.m_Parameter = "ADR(" + x.m_Name + ")";
                            Helper.ObjectHelper.POU_ImplementationElement_S pe2 = new Helper.ObjectHelper.POU_ImplementationElement_S();
                            pe2.m_Type = Helper.ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall; pe2.m_Method = "assignProcedure"; pe2.m_Parameter = "ADR(" + x.m_Name + "_____)";
                            Helper.ObjectHelper.EditPOU_ImplementationElement(ref fbInitImplementation, pe, pe2);
                        }
                        else
                        {
                            // The second pass looks for the temporary name left by the first pass
                            // and replaces that declaration with the new one, then redirects the
                            // call from ADR(P1_____) to the new procedure's name.
                            old_vd.m_Name += "_____";

                            Helper.ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface, old_vd, new_vd, true);

                            Helper.ObjectHelper.POU_ImplementationElement_S pe = new Helper.ObjectHelper.POU_ImplementationElement_S();
                            pe.m_Type = Helper.ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall; pe.m_Method = "assignProcedure"; pe.m_Parameter = "ADR(" + x.m_Name + "_____)";
                            Helper.ObjectHelper.POU_ImplementationElement_S pe2 = new Helper.ObjectHelper.POU_ImplementationElement_S();
                            pe2.m_Type = Helper.ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall; pe2.m_Method = "assignProcedure"; pe2.m_Parameter = "ADR(" + dIndex2Procedure_New[x.m_Index].m_Name + ")";
                            Helper.ObjectHelper.EditPOU_ImplementationElement(ref fbInitImplementation, pe, pe2);
                        }
                    }
                }
            }
            // The second pass adds procedures that have no index yet.
            if (isFirstPass == false)
            {
                foreach (UserInterface.CreateMTPServiceForm.MTPProcedureData_S x in lMTPProcedureDatas_New)
                {
                    if (x.m_Index < 0)
                    {
                        // For a simple service only the assignProcedure call is added, with no
                        // declaration for the procedure.
                        if (isSimpleService == false)
                        {
                            Helper.ObjectHelper.POU_VariableDeclaration_S vd = ConvertMTPProcedureData(x);
                            Helper.ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface, vd, "VAR", (int)POU_FB_VarBlocks_E.Procedures, true);//for now, its always VAR
                        }
                        Helper.ObjectHelper.POU_ImplementationElement_S pe = new Helper.ObjectHelper.POU_ImplementationElement_S();
                        pe.m_Type = Helper.ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall; pe.m_Method = "assignProcedure"; pe.m_Parameter = "ADR(" + x.m_Name + ")";
                        Helper.ObjectHelper.AddPOU_ImplementationElement(ref fbInitImplementation, pe);
                    }
                }
            }
        }

        /// <summary>
        /// Maps each procedure variable name to its ID. A declaration qualifies when its type
        /// contains "Procedure" in any case and it has a name. The ID comes from a "procedureid"
        /// entry, compared in lower case, looked up first in the initializer list and then in the
        /// FB_init list. Without such an entry the name maps to -1. Keys are case-insensitive, and
        /// a repeated name keeps the last declaration's value. For example, an initializer entry
        /// ("ProcedureId", "3") maps the name to the converted value of "3".
        /// </summary>
        internal static Dictionary<string, int> BuildDictionaryName2ID(List<Helper.ObjectHelper.POU_VariableDeclaration_S> lVariableDeclarations)
        {
            Dictionary<string, int> dName2ID = new Dictionary<string, int>(StringComparer.InvariantCultureIgnoreCase);
            if (lVariableDeclarations == null) { return dName2ID; }

            bool found = false;
            foreach (var x in lVariableDeclarations)
            {
                if (x.m_Type.IndexOf("Procedure", StringComparison.OrdinalIgnoreCase) >= 0 && string.IsNullOrEmpty(x.m_Name) == false)
                {
                    // Reset for each declaration so that a match on an earlier variable does not
                    // suppress the fallback lookups.
                    found = false;
                    foreach (var y in x.m_ltInitializerList)
                    {
                        if (string.IsNullOrEmpty(y.Item1) == false && y.Item1.ToLower() == "procedureid")
                        {
                            dName2ID[x.m_Name] = Helper.ObjectHelper.ConvertString2Int(y.Item2);
                            found = true;
                            break;
                        }
                    }
                    if (found == false)
                    {
                        foreach (var y in x.m_ltFB_InitList)
                        {
                            if (string.IsNullOrEmpty(y.Item1) == false && y.Item1.ToLower() == "procedureid")
                            {
                                dName2ID[x.m_Name] = Helper.ObjectHelper.ConvertString2Int(y.Item2);
                                found = true;
                                break;
                            }
                        }
                    }
                    if (found == false)
                    {
                        dName2ID[x.m_Name] = -1;
                    }
                }
            }
            return dName2ID;
        }

        /// <summary>
        /// Case-insensitive lookup of declarations by name; unnamed declarations are skipped, and a
        /// repeated name keeps the last one.
        /// </summary>
        internal static Dictionary<string, Helper.ObjectHelper.POU_VariableDeclaration_S> BuildDictionaryName2VariableDeclaration(List<Helper.ObjectHelper.POU_VariableDeclaration_S> lVariableDeclarations)
        {
            Dictionary<string, Helper.ObjectHelper.POU_VariableDeclaration_S> dName2VariableDeclaration = new Dictionary<string, Helper.ObjectHelper.POU_VariableDeclaration_S>(StringComparer.InvariantCultureIgnoreCase);
            if (lVariableDeclarations == null) { return dName2VariableDeclaration; }
            foreach (var x in lVariableDeclarations)
            {
                if (string.IsNullOrEmpty(x.m_Name) == false)
                {
                    dName2VariableDeclaration[x.m_Name] = x;
                }
            }
            return dName2VariableDeclaration;
        }

        /// <summary>
        /// Builds equipment entries from FB_init in two scans over the same calls. The first scan
        /// reads calls of the form "&lt;procedure&gt;.assignRequiredEquipment" to collect, for each
        /// equipment name, the IDs of the procedures that require it. The second scan turns each
        /// plain assignRequiredEquipment call into one entry and attaches those IDs. dName2ID is
        /// expected to come from BuildDictionaryName2ID over the same declarations.
        /// </summary>
        internal static List<UserInterface.CreateMTPServiceForm.MTPEquipment_S> GetlMTPEquipmentsFromFB(List<Helper.ObjectHelper.POU_VariableDeclaration_S> lVariableDeclarations, List<Helper.ObjectHelper.POU_ImplementationElement_S> lImplementationElements_FBInit, Dictionary<string, int> dName2ID)
        {
            List<UserInterface.CreateMTPServiceForm.MTPEquipment_S> lMTPEquipmentDatas = new List<UserInterface.CreateMTPServiceForm.MTPEquipment_S>();
            Dictionary<string, Helper.ObjectHelper.POU_VariableDeclaration_S> dName2VariableDeclaration = BuildDictionaryName2VariableDeclaration(lVariableDeclarations);

            Dictionary<string, List<int>> dequipmentName2lProcedureIDs = new Dictionary<string, List<int>>(StringComparer.InvariantCultureIgnoreCase);
            // The method must contain a word-character prefix followed by a literal,
            // case-sensitive ".assignRequiredEquipment"; group 1 captures that prefix, the
            // procedure variable name.
            Regex rgAssignUsesProcedure = new Regex(@"([\w\d_]+)\.assignRequiredEquipment");
            foreach (var x in lImplementationElements_FBInit)
            {
                if (x.m_Type == Helper.ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall)
                {
                    Match m = rgAssignUsesProcedure.Match(x.m_Method);
                    if (m.Success == true && m.Groups.Count >= 2)
                    {
                        string procedureName = m.Groups[1].Value;
                        // Only prefixes known as procedures count, so calls on other objects are
                        // ignored.
                        if (string.IsNullOrEmpty(procedureName) == false && dName2ID.ContainsKey(procedureName) == true)
                        {
                            string equipmentName = x.m_Parameter;
                            // Strips the ADR wrapper by dropping its first four characters and the
                            // last one, e.g. "ADR(Pump1)" becomes "Pump1".
                            if (equipmentName.Trim().ToUpper().StartsWith("ADR(")) { equipmentName = equipmentName.Substring(4, equipmentName.Length - 5); }
                            if (string.IsNullOrEmpty(equipmentName) == false)
                            {
                                // The list is created even when the procedure has ID -1, so such
                                // equipment ends up with an empty ID list rather than none.
                                if (dequipmentName2lProcedureIDs.ContainsKey(equipmentName) == false) { dequipmentName2lProcedureIDs[equipmentName] = new List<int>(); }
                                if (dName2ID[procedureName] >= 0) //-1 indicated no procedure ID
                                {
                                    dequipmentName2lProcedureIDs[equipmentName].Add(dName2ID[procedureName]);
                                }
                            }
                        }
                    }
                }
            }

            Regex regex = new Regex(@"REFERENCE[\s]+TO[\s]+");
            foreach (var x in lImplementationElements_FBInit)
            {
                // The method must begin with assignRequiredEquipment, ignoring case, so the
                // prefixed procedure calls from the first scan do not match here.
                if (x.m_Type == Helper.ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall && x.m_Method.IndexOf("assignRequiredEquipment", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    UserInterface.CreateMTPServiceForm.MTPEquipment_S x2 = new UserInterface.CreateMTPServiceForm.MTPEquipment_S();
                    // The index is the zero-based position among the collected entries, in FB_init
                    // call order.
                    x2.m_Index = lMTPEquipmentDatas.Count;
                    x2.m_Name = x.m_Parameter; if (x2.m_Name.Trim().ToUpper().StartsWith("ADR(")) { x2.m_Name = x2.m_Name.Substring(4, x2.m_Name.Length - 5); }

                    if (dName2VariableDeclaration.ContainsKey(x2.m_Name))
                    {
                        // The type is read from the declaration of the same name: "REFERENCE TO
                        // Festopatoolkit.Valve" loses its "REFERENCE TO " part, leaving
                        // "Festopatoolkit.Valve", which is trimmed and then passed through
                        // RemoveNamespaceFromType; with no declaration the type stays unset.
                        x2.m_Type = regex.Replace(dName2VariableDeclaration[x2.m_Name].m_Type, "");
                        x2.m_Type = x2.m_Type.Trim();
                        x2.m_Type = Helper.ObjectHelper.RemoveNamespaceFromType(x2.m_Type);
                    }

                    if (dequipmentName2lProcedureIDs.ContainsKey(x2.m_Name) == true)
                    {
                        // The entry receives the same list instance held in the dictionary, not a
                        // copy.
                        x2.m_lProcedureIDs = dequipmentName2lProcedureIDs[x2.m_Name];
                    }
                    lMTPEquipmentDatas.Add(x2);
                }
            }
            return lMTPEquipmentDatas;
        }

        /// <summary>
        /// Builds the declaration for one equipment entry: the name is copied when present, and the
        /// type and a 'none' symbol attribute are set only when a type is given. A type of Valve
        /// becomes "REFERENCE TO Festopatoolkit.Valve", which the regex in GetlMTPEquipmentsFromFB
        /// strips back to "Festopatoolkit.Valve". A null entry yields a default declaration.
        /// </summary>
        internal static Helper.ObjectHelper.POU_VariableDeclaration_S ConvertMTPEquipment(UserInterface.CreateMTPServiceForm.MTPEquipment_S mtpEquipment)
        {
            Helper.ObjectHelper.POU_VariableDeclaration_S vd = new Helper.ObjectHelper.POU_VariableDeclaration_S();
            if (mtpEquipment != null)
            {
                if (string.IsNullOrEmpty(mtpEquipment.m_Name) == false)
                {
                    vd.m_Name = mtpEquipment.m_Name;
                }
                if (string.IsNullOrEmpty(mtpEquipment.m_Type) == false)
                {
                    vd.m_Attribute = "'symbol' := 'none'";
                    vd.m_Type = "REFERENCE TO Festopatoolkit." + mtpEquipment.m_Type;
                }
            }
            return vd;
        }
    }
}
