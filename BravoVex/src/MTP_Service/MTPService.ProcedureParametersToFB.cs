/*
 * Brings a function block's Structured Text into line with a new set of MTP procedure parameters
 * and procedures, working from the old and new versions that the form holds. The single method
 * works on source strings passed by reference: the POU interface, the init interface and the init
 * implementation. It edits them only through ObjectHelper add, edit and delete helpers or by
 * appending text. It runs in two passes. The first pass deletes what disappeared, rebuilds the
 * service-level arrays and moves every changed entry to a temporary name carrying "_____". The
 * second pass moves those temporary entries to their final names and adds brand-new parameters, so
 * it relies on text the first pass has already produced.
 */
using System;
using _3S.CoDeSys;
using _3S.CoDeSys.Utilities;
using System.Collections.Generic;
using System.Windows.Forms;
using BravoVex.Helper;
using System.Xml.Serialization;
using _3S.CoDeSys.PlcLogic;
using System.Xml.Schema;
using System.IO.Compression;
using BravoVex.UserInterface;

namespace BravoVex.MTP_Service
{
    public partial class MTPService
    {

        /// <summary>
        /// Compares old against new parameter and procedure data and edits the ref strings in
        /// place. Parameters are paired across versions by m_Index. An old parameter whose index is
        /// also carried by a new one is kept, possibly renamed or retyped. One whose non-negative
        /// index is missing is deleted, and a new parameter with a negative index is added.
        /// Procedures are paired by their integer ID keys. Call with isFirstPass true, then false
        /// on the resulting strings; until the second call, any renamed entry stays under its
        /// "_____" name.
        /// </summary>
        protected void SetlMTPProcedureParametersToFB(
            ref string pouInterface,
            ref string pouStImplementation,
            ref string fbInitInterface,
            ref string fbInitImplementation,
            List<CreateMTPServiceForm.MTPProcedureParameter_S> lMTPProcedureParameters_Old,
            List<CreateMTPServiceForm.MTPProcedureParameter_S> lMTPProcedureParameters_New,
            Dictionary<int, CreateMTPServiceForm.MTPProcedureData_S> dID2ProcedureData_Old,
            Dictionary<int, CreateMTPServiceForm.MTPProcedureData_S> dID2ProcedureData_New,
            bool isFirstPass)
        {
            // Empty strings replace null so the helper calls and concatenations below always work
            // on text. This happens before the list checks, so even an early return hands back
            // non-null strings.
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
            // Any null list or dictionary ends the method with no edits beyond the null-to-empty
            // replacement above.
            if (lMTPProcedureParameters_Old == null)
            {
                return;
            }
            if (lMTPProcedureParameters_New == null)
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

            // Reused for every declaration built below; each block assigns a fresh instance before
            // filling it.
            ObjectHelper.POU_VariableDeclaration_S structDecl;

            // Maps m_Index to the new parameter carrying it; if two new parameters share an index,
            // the later one wins. Negative indexes stay out of the map, so they can never pair
            // with an old parameter.
            Dictionary<int, CreateMTPServiceForm.MTPProcedureParameter_S> dIndex2MTPProcedureParameter = new Dictionary<int, CreateMTPServiceForm.MTPProcedureParameter_S>();
            foreach (CreateMTPServiceForm.MTPProcedureParameter_S currMTPProcedureParameter in lMTPProcedureParameters_New)
            {
                if (currMTPProcedureParameter.m_Index >= 0)
                {
                    dIndex2MTPProcedureParameter[currMTPProcedureParameter.m_Index] = currMTPProcedureParameter;
                }
            }

            // Collects every procedure ID seen in either parameter list or either procedure
            // dictionary, and counts per ID how many old parameters reference it. Example: old
            // parameters referencing {1} and {1,2} give old counts 1→2 and 2→1.
            Set<int> sProcedureIDs = new Set<int>();
            Dictionary<int, int> dProcedureID2CountParamsOld = new Dictionary<int, int>();
            foreach (CreateMTPServiceForm.MTPProcedureParameter_S currMTPProcedureParameter in lMTPProcedureParameters_Old)
            {
                foreach (int procedureID in currMTPProcedureParameter.m_lProcedureIDs)
                {
                    sProcedureIDs.Add(procedureID);
                    if (!dProcedureID2CountParamsOld.ContainsKey(procedureID))
                    {
                        dProcedureID2CountParamsOld[procedureID] = 0;
                    }
                    dProcedureID2CountParamsOld[procedureID]++;
                }
            }
            // Same tally for the new list; a parameter that lists one procedure ID twice counts
            // twice.
            Dictionary<int, int> dProcedureID2CountParamsNew = new Dictionary<int, int>();
            foreach (CreateMTPServiceForm.MTPProcedureParameter_S currMTPProcedureParameter in lMTPProcedureParameters_New)
            {
                foreach (int procedureID in currMTPProcedureParameter.m_lProcedureIDs)
                {
                    sProcedureIDs.Add(procedureID);
                    if (!dProcedureID2CountParamsNew.ContainsKey(procedureID))
                    {
                        dProcedureID2CountParamsNew[procedureID] = 0;
                    }
                    dProcedureID2CountParamsNew[procedureID]++;
                }
            }

            // Adds procedures that no parameter references, so they also get zero counts below.
            foreach (KeyValuePair<int, CreateMTPServiceForm.MTPProcedureData_S> kvp in dID2ProcedureData_Old)
            {
                if (!sProcedureIDs.Contains(kvp.Key))
                {
                    sProcedureIDs.Add(kvp.Key);
                }
            }
            foreach (KeyValuePair<int, CreateMTPServiceForm.MTPProcedureData_S> kvp in dID2ProcedureData_New)
            {
                if (!sProcedureIDs.Contains(kvp.Key))
                {
                    sProcedureIDs.Add(kvp.Key);
                }
            }
            // Every ID in the set gets an entry in both count maps, defaulting to zero. Every key
            // of the old procedure dictionary was added to the set, so the indexed count reads in
            // the final loop cannot miss a key.
            foreach (int procedureID in sProcedureIDs)
            {
                if (!dProcedureID2CountParamsOld.ContainsKey(procedureID))
                {
                    dProcedureID2CountParamsOld[procedureID] = 0;
                }
                if (!dProcedureID2CountParamsNew.ContainsKey(procedureID))
                {
                    dProcedureID2CountParamsNew[procedureID] = 0;
                }
            }

            // First pass only: maintains six service-wide arrays sized by the new parameter count.
            // Each one adds when parameters first appear, deletes from both interfaces when all
            // disappear, and otherwise edits in place. Arrays whose content depends only on the
            // count are edited only when the count changes. Arrays holding per-parameter text are
            // edited every time, because names or descriptions can change while the count stays
            // the same.
            if (isFirstPass)
            {
                //Add variablenliste to FB
                structDecl = new ObjectHelper.POU_VariableDeclaration_S();
                structDecl.m_Name = "_procedureParams";
                structDecl.m_Attribute = "'symbol' := 'none'";
                // The upper bound is the count minus one, falling back to 0 for an empty new list.
                // Example: 3 new parameters give "ARRAY[0..2] OF POINTER TO
                // Festopatoolkit.ParameterElement;".
                structDecl.m_Type = "ARRAY[0..";
                if (lMTPProcedureParameters_New.Count > 0)
                {
                    structDecl.m_Type += (lMTPProcedureParameters_New.Count - 1).ToString();
                }
                else
                {
                    structDecl.m_Type += "0";
                }
                structDecl.m_Type += "] OF POINTER TO Festopatoolkit.ParameterElement;";

                // First parameters ever: the array is declared in the ArraysService block, and a
                // call handing its address to initProcedureParamList is appended to the init code.
                if (lMTPProcedureParameters_Old.Count == 0 && lMTPProcedureParameters_New.Count > 0)
                {
                    ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface, structDecl, "VAR", (int)POU_FB_VarBlocks_E.ArraysService);
                    // The trailing "\n" makes the next appended init line start on its own line.
                    fbInitImplementation = fbInitImplementation + "initProcedureParamList(ADR(_procedureParams));\n";
                }
                else if (lMTPProcedureParameters_Old.Count > 0 && lMTPProcedureParameters_New.Count == 0)
                {
                    // Last parameters removed: the declaration goes from both interface texts. The
                    // initProcedureParamList call is removed by describing it as a method-call
                    // element with the same method and argument that the add branch appended as
                    // text.
                    ObjectHelper.DeletePOU_VariableDeclaration(ref pouInterface, structDecl);
                    ObjectHelper.DeletePOU_VariableDeclaration(ref fbInitInterface, structDecl);
                    ObjectHelper.POU_ImplementationElement_S implElement = new ObjectHelper.POU_ImplementationElement_S();
                    implElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                    implElement.m_Method = "initProcedureParamList";
                    implElement.m_Parameter = "ADR(_procedureParams)";
                    ObjectHelper.DeletePOU_ImplementationElement(ref fbInitImplementation, implElement);
                }
                else
                {
                    // Covers both lists non-empty, or both empty. No initializer is set on this
                    // array, so only its bound can differ, and the declaration is rewritten only
                    // on a count change. The new declaration is passed both as the entry to find
                    // and as its replacement.
                    if (lMTPProcedureParameters_Old.Count != lMTPProcedureParameters_New.Count)
                    {
                        ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface, structDecl, structDecl);
                    }
                }

                // Holds tag names, one per new parameter in list order, so position i lines up
                // with the i-th entry of the other service arrays.
                structDecl = new ObjectHelper.POU_VariableDeclaration_S();
                structDecl.m_Name = "_procedureParamsNames";
                structDecl.m_Type = "ARRAY[0..";
                if (lMTPProcedureParameters_New.Count > 0)
                {
                    structDecl.m_Type += (lMTPProcedureParameters_New.Count - 1).ToString();
                }
                else
                {
                    structDecl.m_Type += "0";
                }
                structDecl.m_Type += "] OF STRING";
                structDecl.m_Attribute = "'symbol' := 'none'";
                // Builds an ST array initializer of quoted tag names. Each element adds "'name' ,
                // "; Substring drops the final two characters (", "), and " ]" closes the list.
                // Example: tags A and B give "[ 'A' , 'B'  ]".
                string assignment = "[ ";
                foreach (CreateMTPServiceForm.MTPProcedureParameter_S currMTPProcedureParameter in lMTPProcedureParameters_New)
                {
                    assignment += "'";
                    assignment += currMTPProcedureParameter.m_TagName;
                    assignment += "' , ";
                }
                assignment = assignment.Substring(0, assignment.Length - 2);
                assignment += " ]";
                structDecl.m_Assignment = assignment;
                if (lMTPProcedureParameters_Old.Count == 0 && lMTPProcedureParameters_New.Count > 0)
                {
                    ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface, structDecl, "VAR", (int)POU_FB_VarBlocks_E.ArraysService);
                }
                else if (lMTPProcedureParameters_Old.Count > 0 && lMTPProcedureParameters_New.Count == 0)
                {
                    ObjectHelper.DeletePOU_VariableDeclaration(ref pouInterface, structDecl);
                    ObjectHelper.DeletePOU_VariableDeclaration(ref fbInitInterface, structDecl);
                }
                else
                {
                    // Edited even when the count is unchanged, because the initializer carries tag
                    // names that may differ.
                    ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface, structDecl, structDecl);
                }


                structDecl = new ObjectHelper.POU_VariableDeclaration_S();
                structDecl.m_Name = "_procedureParamsNamesPointers";
                structDecl.m_Attribute = "'symbol' := 'none'";
                structDecl.m_Type = "ARRAY[0..";
                if (lMTPProcedureParameters_New.Count > 0)
                {
                    structDecl.m_Type += (lMTPProcedureParameters_New.Count - 1).ToString();
                }
                else
                {
                    structDecl.m_Type += "0";
                }
                structDecl.m_Type += "] OF POINTER TO STRING";
                // Initializer of addresses into _procedureParamsNames, one per new parameter.
                // Example: two parameters give "[ ADR( _procedureParamsNames[ 0 ] ) , ADR(
                // _procedureParamsNames[ 1 ] )  ]". It depends only on the count, which is why the
                // edit below is skipped when the count is unchanged.
                assignment = "[ ";
                int counter = 0;
                foreach (CreateMTPServiceForm.MTPProcedureParameter_S currMTPProcedureParameter in lMTPProcedureParameters_New)
                {
                    assignment += "ADR( _procedureParamsNames[ ";
                    assignment += counter.ToString();
                    assignment += " ] ) , ";
                    counter++;
                }
                assignment = assignment.Substring(0, assignment.Length - 2);
                assignment += " ]";
                structDecl.m_Assignment = assignment;
                if (lMTPProcedureParameters_Old.Count == 0 && lMTPProcedureParameters_New.Count > 0)
                {
                    ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface, structDecl, "VAR", (int)POU_FB_VarBlocks_E.ArraysService);
                    // The assignment publishing the pointer table is appended together with the
                    // declaration.
                    fbInitImplementation = fbInitImplementation + "ProcedureParamsNames := ADR(_procedureParamsNamesPointers);\n";
                }
                else if (lMTPProcedureParameters_Old.Count > 0 && lMTPProcedureParameters_New.Count == 0)
                {
                    ObjectHelper.DeletePOU_VariableDeclaration(ref pouInterface, structDecl);
                    ObjectHelper.DeletePOU_VariableDeclaration(ref fbInitInterface, structDecl);
                    // Described as an assignment with the same left and right sides as the text
                    // appended in the add branch.
                    ObjectHelper.POU_ImplementationElement_S implElement = new ObjectHelper.POU_ImplementationElement_S();
                    implElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.Assignment;
                    implElement.m_LeftSide = "ProcedureParamsNames";
                    implElement.m_RightSide = "ADR(_procedureParamsNamesPointers)";
                    ObjectHelper.DeletePOU_ImplementationElement(ref fbInitImplementation, implElement);
                }
                else
                {
                    if (lMTPProcedureParameters_Old.Count != lMTPProcedureParameters_New.Count)
                    {
                        ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface, structDecl, structDecl);
                    }
                }


                // Same pattern as the names array, filled from m_TagDescription in list order.
                structDecl = new ObjectHelper.POU_VariableDeclaration_S();
                structDecl.m_Name = "_procedureParamsDescriptions";
                structDecl.m_Type = "ARRAY[0..";
                if (lMTPProcedureParameters_New.Count > 0)
                {
                    structDecl.m_Type += (lMTPProcedureParameters_New.Count - 1).ToString();
                }
                else
                {
                    structDecl.m_Type += "0";
                }
                structDecl.m_Type += "] OF STRING";
                structDecl.m_Attribute = "'symbol' := 'none'";
                assignment = "[ ";
                foreach (CreateMTPServiceForm.MTPProcedureParameter_S currMTPProcedureParameter in lMTPProcedureParameters_New)
                {
                    assignment += "'";
                    assignment += currMTPProcedureParameter.m_TagDescription;
                    assignment += "' , ";
                }
                assignment = assignment.Substring(0, assignment.Length - 2);
                assignment += " ]";
                structDecl.m_Assignment = assignment;
                if (lMTPProcedureParameters_Old.Count == 0 && lMTPProcedureParameters_New.Count > 0)
                {
                    ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface, structDecl, "VAR", (int)POU_FB_VarBlocks_E.ArraysService);
                }
                else if (lMTPProcedureParameters_Old.Count > 0 && lMTPProcedureParameters_New.Count == 0)
                {
                    ObjectHelper.DeletePOU_VariableDeclaration(ref pouInterface, structDecl);
                    ObjectHelper.DeletePOU_VariableDeclaration(ref fbInitInterface, structDecl);
                }
                else
                {
                    // Rewritten every time, since descriptions may change without the count
                    // changing.
                    ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface, structDecl, structDecl);
                }


                // Address table over _procedureParamsDescriptions, built like the names pointer
                // table and likewise edited only on a count change.
                structDecl = new ObjectHelper.POU_VariableDeclaration_S();
                structDecl.m_Name = "_procedureParamsDescriptionsPointers";
                structDecl.m_Attribute = "'symbol' := 'none'";
                structDecl.m_Type = "ARRAY[0..";
                if (lMTPProcedureParameters_New.Count > 0)
                {
                    structDecl.m_Type += (lMTPProcedureParameters_New.Count - 1).ToString();
                }
                else
                {
                    structDecl.m_Type += "0";
                }
                structDecl.m_Type += "] OF POINTER TO STRING";
                assignment = "[ ";
                counter = 0;
                foreach (CreateMTPServiceForm.MTPProcedureParameter_S currMTPProcedureParameter in lMTPProcedureParameters_New)
                {
                    assignment += "ADR( _procedureParamsDescriptions[ ";
                    assignment += counter.ToString();
                    assignment += " ] ) , ";
                    counter++;
                }
                assignment = assignment.Substring(0, assignment.Length - 2);
                assignment += " ]";
                structDecl.m_Assignment = assignment;
                if (lMTPProcedureParameters_Old.Count == 0 && lMTPProcedureParameters_New.Count > 0)
                {
                    ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface, structDecl, "VAR", (int)POU_FB_VarBlocks_E.ArraysService);
                    // Appended init assignment publishing the description pointer table; the
                    // delete branch below removes it again.
                    fbInitImplementation = fbInitImplementation + "ProcedureParamsDescriptions := ADR(_procedureParamsDescriptionsPointers);\n";
                }
                else if (lMTPProcedureParameters_Old.Count > 0 && lMTPProcedureParameters_New.Count == 0)
                {
                    ObjectHelper.DeletePOU_VariableDeclaration(ref pouInterface, structDecl);
                    ObjectHelper.DeletePOU_VariableDeclaration(ref fbInitInterface, structDecl);
                    ObjectHelper.POU_ImplementationElement_S implElement = new ObjectHelper.POU_ImplementationElement_S();
                    implElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.Assignment;
                    implElement.m_LeftSide = "ProcedureParamsDescriptions";
                    implElement.m_RightSide = "ADR(_procedureParamsDescriptionsPointers)";
                    ObjectHelper.DeletePOU_ImplementationElement(ref fbInitImplementation, implElement);
                }
                else
                {
                    if (lMTPProcedureParameters_Old.Count != lMTPProcedureParameters_New.Count)
                    {
                        ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface, structDecl, structDecl);
                    }
                }



                // Instance names come from m_Name, the same name used in the "ADR(<name>)"
                // arguments of assignProcedureParam. Among the arrays here, this is the only one
                // declared with the 'read' symbol attribute.
                structDecl = new ObjectHelper.POU_VariableDeclaration_S();
                structDecl.m_Name = "_procedureParamsInstNames";
                structDecl.m_Type = "ARRAY[0..";
                if (lMTPProcedureParameters_New.Count > 0)
                {
                    structDecl.m_Type += (lMTPProcedureParameters_New.Count - 1).ToString();
                }
                else
                {
                    structDecl.m_Type += "0";
                }
                structDecl.m_Type += "] OF STRING";
                structDecl.m_Attribute = "'symbol' := 'read'";
                assignment = "[ ";
                foreach (CreateMTPServiceForm.MTPProcedureParameter_S currMTPProcedureParameter in lMTPProcedureParameters_New)
                {
                    assignment += "'";
                    assignment += currMTPProcedureParameter.m_Name;
                    assignment += "' , ";
                }
                assignment = assignment.Substring(0, assignment.Length - 2);
                assignment += " ]";
                structDecl.m_Assignment = assignment;
                if (lMTPProcedureParameters_Old.Count == 0 && lMTPProcedureParameters_New.Count > 0)
                {
                    ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface, structDecl, "VAR", (int)POU_FB_VarBlocks_E.ArraysService);
                }
                else if (lMTPProcedureParameters_Old.Count > 0 && lMTPProcedureParameters_New.Count == 0)
                {
                    ObjectHelper.DeletePOU_VariableDeclaration(ref pouInterface, structDecl);
                    ObjectHelper.DeletePOU_VariableDeclaration(ref fbInitInterface, structDecl);
                }
                else
                {
                    // Edited on every run because instance names may change while the count does
                    // not.
                    ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface, structDecl, structDecl);
                }
            }


            // First pass: removes every old parameter whose index no new parameter carries. This
            // covers its declaration, its service-level assignProcedureParam call, and each
            // procedure-level call for procedures found in the old data.
            if (isFirstPass)
            {
                foreach (CreateMTPServiceForm.MTPProcedureParameter_S currMTPProcedureParameter in lMTPProcedureParameters_Old)
                {
                    // Old parameters with a negative index are never removed here.
                    if (currMTPProcedureParameter.m_Index >= 0 && !dIndex2MTPProcedureParameter.ContainsKey(currMTPProcedureParameter.m_Index))
                    {
                        // Built from the old parameter, because in the first pass the text still
                        // holds the old declaration.
                        structDecl = ConvertMTPProcedureParameter2POU_VariableDeclaration(currMTPProcedureParameter);
                        ObjectHelper.DeletePOU_VariableDeclaration(ref pouInterface, structDecl);
                        ObjectHelper.DeletePOU_VariableDeclaration(ref pouInterface, structDecl, false);
                        ObjectHelper.POU_ImplementationElement_S implElement = new ObjectHelper.POU_ImplementationElement_S();
                        implElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                        implElement.m_Method = "assignProcedureParam";
                        implElement.m_Parameter = "ADR(" + currMTPProcedureParameter.m_Name + ")";
                        ObjectHelper.DeletePOU_ImplementationElement(ref fbInitImplementation, implElement);

                        foreach (int procedureID in currMTPProcedureParameter.m_lProcedureIDs)
                        {
                            if (dID2ProcedureData_Old.ContainsKey(procedureID))
                            {
                                CreateMTPServiceForm.MTPProcedureData_S currData = dID2ProcedureData_Old[procedureID];
                                implElement = new ObjectHelper.POU_ImplementationElement_S();
                                implElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                implElement.m_Method = currData.m_Name + ".assignProcedureParam";
                                implElement.m_Parameter = "ADR(" + currMTPProcedureParameter.m_Name + ")";
                                ObjectHelper.DeletePOU_ImplementationElement(ref fbInitImplementation, implElement);
                            }
                        }
                    }
                }
            }

            // Counts, per procedure ID present in the new procedure data, how many new parameters
            // reference it; these counts size the per-procedure pointer arrays. IDs missing from
            // the new data are never counted, and every stored count is at least 1. Example: three
            // new parameters referencing procedure 5 give 5→3 and a bound of 2.
            Dictionary<int, int> dMTPProcedureDataIDs2Amount = new Dictionary<int, int>();
            foreach (CreateMTPServiceForm.MTPProcedureParameter_S currMTPProcedureParameter in lMTPProcedureParameters_New)
            {
                foreach (int procedureID in currMTPProcedureParameter.m_lProcedureIDs)
                {
                    if (dID2ProcedureData_New.ContainsKey(procedureID))
                    {
                        if (!dMTPProcedureDataIDs2Amount.ContainsKey(procedureID))
                        {
                            dMTPProcedureDataIDs2Amount[procedureID] = 0;
                        }
                        dMTPProcedureDataIDs2Amount[procedureID]++;
                    }
                }
            }


            // First pass: a procedure that is new and referenced by at least one new parameter
            // gets its own pointer array in the ArraysProcedures block, plus a
            // "<name>.initProcedureParamList" call on it. Because the ID must be in the amount
            // map, the 0 fallback bound is not reached here.
            if (isFirstPass)
            {
                foreach (KeyValuePair<int, CreateMTPServiceForm.MTPProcedureData_S> kvp in dID2ProcedureData_New)
                {
                    if (!dID2ProcedureData_Old.ContainsKey(kvp.Key) && dMTPProcedureDataIDs2Amount.ContainsKey(kvp.Key))
                    {
                        structDecl = new ObjectHelper.POU_VariableDeclaration_S();
                        // Per-procedure arrays are named "_" + procedure name +
                        // "_procedureParams"; the deletion and rename code further down builds the
                        // same string to find it. Example: procedure Fill gives
                        // "_Fill_procedureParams".
                        structDecl.m_Name = "_" + kvp.Value.m_Name + "_procedureParams";
                        structDecl.m_Attribute = "'symbol' := 'none'";
                        structDecl.m_Type = "ARRAY[0..";
                        if (dMTPProcedureDataIDs2Amount[kvp.Key] > 0)
                        {
                            structDecl.m_Type += (dMTPProcedureDataIDs2Amount[kvp.Key] - 1).ToString();
                        }
                        else
                        {
                            structDecl.m_Type += "0";
                        }
                        structDecl.m_Type += "] OF POINTER TO Festopatoolkit.ParameterElement";

                        ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface, structDecl, "VAR", (int)POU_FB_VarBlocks_E.ArraysProcedures);

                        ObjectHelper.POU_ImplementationElement_S implElement = new ObjectHelper.POU_ImplementationElement_S();
                        implElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                        implElement.m_Method = kvp.Value.m_Name + ".initProcedureParamList";
                        implElement.m_Parameter = "ADR(_" + kvp.Value.m_Name + "_procedureParams)";
                        // Added as a structured element, unlike the service-level init calls,
                        // which are appended as text.
                        ObjectHelper.AddPOU_ImplementationElement(ref fbInitImplementation, implElement);
                    }
                }
            }

            // Handles parameters present in both versions. A changed declaration is renamed in two
            // steps through a temporary "<name>_____". This way a new name cannot clash with
            // another parameter's old name still in the text, as in a swap of two names. Example:
            // Speed renamed to Velocity. Pass one turns the declaration and
            // "assignProcedureParam(ADR(Speed))" into Speed_____, and pass two turns both into
            // Velocity with the new declaration.
            foreach (CreateMTPServiceForm.MTPProcedureParameter_S currOldMTPProcedureParameter in lMTPProcedureParameters_Old)
            {
                if (currOldMTPProcedureParameter.m_Index >= 0 && dIndex2MTPProcedureParameter.ContainsKey(currOldMTPProcedureParameter.m_Index))
                {
                    ObjectHelper.POU_VariableDeclaration_S structDeclOld = ConvertMTPProcedureParameter2POU_VariableDeclaration(currOldMTPProcedureParameter);
                    structDecl = ConvertMTPProcedureParameter2POU_VariableDeclaration(dIndex2MTPProcedureParameter[currOldMTPProcedureParameter.m_Index]);
                    // When the converted declarations compare equal, the variable and its
                    // service-level call stay as they are; only procedure links are reconciled
                    // below.
                    if (!structDeclOld.Equals(structDecl))
                    {
                        if (isFirstPass)
                        {
                            // Rebuilt from the old parameter, so the first pass changes only the
                            // name and keeps the old type and other fields until the second pass.
                            structDecl = ConvertMTPProcedureParameter2POU_VariableDeclaration(currOldMTPProcedureParameter);
                            structDecl.m_Name = structDecl.m_Name + "_____";
                            ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface, structDeclOld, structDecl);

                            ObjectHelper.POU_ImplementationElement_S implElementOld = new ObjectHelper.POU_ImplementationElement_S();
                            implElementOld.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                            implElementOld.m_Method = "assignProcedureParam";
                            implElementOld.m_Parameter = "ADR(" + currOldMTPProcedureParameter.m_Name + ")";
                            ObjectHelper.POU_ImplementationElement_S implElement = new ObjectHelper.POU_ImplementationElement_S();
                            implElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                            implElement.m_Method = "assignProcedureParam";
                            implElement.m_Parameter = "ADR(" + currOldMTPProcedureParameter.m_Name + "_____)";
                            // Only the service-level call is renamed here; procedure-level calls
                            // follow in the loop below.
                            ObjectHelper.EditPOU_ImplementationElement(ref fbInitImplementation, implElementOld, implElement);
                        }
                        else
                        {
                            // Second pass: finds the temporary declaration, whose other fields are
                            // still the old ones, and replaces it with the new parameter's full
                            // declaration. The service-level call is then repointed from the
                            // temporary name to the new name.
                            structDeclOld.m_Name = structDeclOld.m_Name + "_____";
                            ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface, structDeclOld, structDecl);

                            ObjectHelper.POU_ImplementationElement_S implElementOld = new ObjectHelper.POU_ImplementationElement_S();
                            implElementOld.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                            implElementOld.m_Method = "assignProcedureParam";
                            implElementOld.m_Parameter = "ADR(" + currOldMTPProcedureParameter.m_Name + "_____)";
                            ObjectHelper.POU_ImplementationElement_S implElement = new ObjectHelper.POU_ImplementationElement_S();
                            implElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                            implElement.m_Method = "assignProcedureParam";
                            implElement.m_Parameter = "ADR(" + dIndex2MTPProcedureParameter[currOldMTPProcedureParameter.m_Index].m_Name + ")";
                            ObjectHelper.EditPOU_ImplementationElement(ref fbInitImplementation, implElementOld, implElement);
                        }
                    }

                    // Walks each procedure link of the old parameter. A link whose procedure the
                    // new parameter no longer lists, or which is gone from the new data, loses its
                    // assign call in the first pass. A surviving link has its
                    // initProcedureParamList and assignProcedureParam calls moved to "_____" names
                    // in the first pass, then to the new names in the second.
                    CreateMTPServiceForm.MTPProcedureParameter_S currNewMTPProcedureParameter = dIndex2MTPProcedureParameter[currOldMTPProcedureParameter.m_Index];
                    foreach (int procedureID in currOldMTPProcedureParameter.m_lProcedureIDs)
                    {
                        // Links to IDs absent from the old procedure data are skipped, since there
                        // is no old procedure name to build the call text from.
                        if (dID2ProcedureData_Old.ContainsKey(procedureID))
                        {
                            CreateMTPServiceForm.MTPProcedureData_S currProcedureData = dID2ProcedureData_Old[procedureID];
                            if (!currNewMTPProcedureParameter.m_lProcedureIDs.Contains(procedureID) || !dID2ProcedureData_New.ContainsKey(procedureID))
                            {
                                if (isFirstPass)
                                {
                                    ObjectHelper.POU_ImplementationElement_S implElement = new ObjectHelper.POU_ImplementationElement_S();
                                    implElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                    implElement.m_Method = currProcedureData.m_Name + ".assignProcedureParam";
                                    implElement.m_Parameter = "ADR(" + currOldMTPProcedureParameter.m_Name + ")";
                                    // A dropped link is handled only here; the second pass does
                                    // nothing for it.
                                    ObjectHelper.DeletePOU_ImplementationElement(ref fbInitImplementation, implElement);
                                }
                            }
                            else
                            {
                                if (isFirstPass)
                                {
                                    CreateMTPServiceForm.MTPProcedureData_S currNewProcedureData = dID2ProcedureData_New[procedureID];
                                    ObjectHelper.POU_ImplementationElement_S implElementOld = new ObjectHelper.POU_ImplementationElement_S();
                                    implElementOld.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                    implElementOld.m_Method = currProcedureData.m_Name + ".initProcedureParamList";
                                    implElementOld.m_Parameter = "ADR(_" + currProcedureData.m_Name + "_procedureParams)";
                                    ObjectHelper.POU_ImplementationElement_S implElement = new ObjectHelper.POU_ImplementationElement_S();
                                    implElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                    // Temporary forms append "_____" to the procedure name and to
                                    // the parameter or array name, and the second pass searches
                                    // for exactly these strings. Example: procedure Fill with
                                    // parameter Speed gives
                                    // "Fill_____.assignProcedureParam(ADR(Speed_____))".
                                    implElement.m_Method = currProcedureData.m_Name + "_____.initProcedureParamList";
                                    implElement.m_Parameter = "ADR(_" + currProcedureData.m_Name + "_procedureParams_____)";
                                    ObjectHelper.EditPOU_ImplementationElement(ref fbInitImplementation, implElementOld, implElement);

                                    implElementOld = new ObjectHelper.POU_ImplementationElement_S();
                                    implElementOld.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                    implElementOld.m_Method = currProcedureData.m_Name + ".assignProcedureParam";
                                    implElementOld.m_Parameter = "ADR(" + currOldMTPProcedureParameter.m_Name + ")";
                                    implElement = new ObjectHelper.POU_ImplementationElement_S();
                                    implElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                    implElement.m_Method = currProcedureData.m_Name + "_____.assignProcedureParam";
                                    implElement.m_Parameter = "ADR(" + currOldMTPProcedureParameter.m_Name + "_____)";
                                    ObjectHelper.EditPOU_ImplementationElement(ref fbInitImplementation, implElementOld, implElement);
                                }
                                else
                                {
                                    CreateMTPServiceForm.MTPProcedureData_S currNewProcedureData = dID2ProcedureData_New[procedureID];
                                    ObjectHelper.POU_ImplementationElement_S implElementOld = new ObjectHelper.POU_ImplementationElement_S();
                                    implElementOld.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                    // Second pass: swaps the temporary names for those in the new
                                    // procedure data, so a renamed procedure is updated as well.
                                    // Example: if Fill is now named Fill2,
                                    // "Fill_____.initProcedureParamList(ADR(_Fill_procedureParams_____))"
                                    // becomes
                                    // "Fill2.initProcedureParamList(ADR(_Fill2_procedureParams))".
                                    implElementOld.m_Method = currProcedureData.m_Name + "_____.initProcedureParamList";
                                    implElementOld.m_Parameter = "ADR(_" + currProcedureData.m_Name + "_procedureParams_____)";
                                    ObjectHelper.POU_ImplementationElement_S implElement = new ObjectHelper.POU_ImplementationElement_S();
                                    implElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                    implElement.m_Method = currNewProcedureData.m_Name + ".initProcedureParamList";
                                    implElement.m_Parameter = "ADR(_" + currNewProcedureData.m_Name + "_procedureParams)";
                                    ObjectHelper.EditPOU_ImplementationElement(ref fbInitImplementation, implElementOld, implElement);

                                    implElementOld = new ObjectHelper.POU_ImplementationElement_S();
                                    implElementOld.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                    implElementOld.m_Method = currProcedureData.m_Name + "_____.assignProcedureParam";
                                    implElementOld.m_Parameter = "ADR(" + currOldMTPProcedureParameter.m_Name + "_____)";
                                    implElement = new ObjectHelper.POU_ImplementationElement_S();
                                    implElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                    implElement.m_Method = currNewProcedureData.m_Name + ".assignProcedureParam";
                                    // The parameter name comes from the paired new parameter, so a
                                    // renamed parameter is picked up here too.
                                    implElement.m_Parameter = "ADR(" + dIndex2MTPProcedureParameter[currOldMTPProcedureParameter.m_Index].m_Name + ")";
                                    ObjectHelper.EditPOU_ImplementationElement(ref fbInitImplementation, implElementOld, implElement);
                                }
                            }
                        }
                    }
                    // Second pass: adds a fresh "<procedure>.assignProcedureParam" call for each
                    // procedure in the new parameter's list that is in the new data but was absent
                    // from the old parameter's list.
                    if (!isFirstPass)
                    {
                        foreach (int procedureID in currNewMTPProcedureParameter.m_lProcedureIDs)
                        {
                            if (dID2ProcedureData_New.ContainsKey(procedureID) && !currOldMTPProcedureParameter.m_lProcedureIDs.Contains(procedureID))
                            {
                                CreateMTPServiceForm.MTPProcedureData_S currNewProcedureData = dID2ProcedureData_New[procedureID];
                                ObjectHelper.POU_ImplementationElement_S implElement = new ObjectHelper.POU_ImplementationElement_S();
                                implElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                implElement.m_Method = currNewProcedureData.m_Name + ".assignProcedureParam";
                                implElement.m_Parameter = "ADR(" + currNewMTPProcedureParameter.m_Name + ")";
                                ObjectHelper.AddPOU_ImplementationElement(ref fbInitImplementation, implElement);
                            }
                        }
                    }
                }
            }


            // Second pass: a parameter with a negative m_Index has no old counterpart. It gets a
            // declaration in the ProcedureParameter block, a service-level assignProcedureParam
            // call, and one call per procedure found in the new data. These are added only after
            // the first pass has moved changed names aside.
            if (!isFirstPass)
            {
                foreach (CreateMTPServiceForm.MTPProcedureParameter_S currNewMTPProcedureParameter in lMTPProcedureParameters_New)
                {
                    if (currNewMTPProcedureParameter.m_Index < 0)
                    {
                        structDecl = ConvertMTPProcedureParameter2POU_VariableDeclaration(currNewMTPProcedureParameter);
                        ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface, structDecl, "VAR", (int)POU_FB_VarBlocks_E.ProcedureParameter);
                        ObjectHelper.POU_ImplementationElement_S implElement = new ObjectHelper.POU_ImplementationElement_S();
                        implElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                        implElement.m_Method = "assignProcedureParam";
                        implElement.m_Parameter = "ADR(" + currNewMTPProcedureParameter.m_Name + ")";
                        ObjectHelper.AddPOU_ImplementationElement(ref fbInitImplementation, implElement);

                        // Procedure IDs missing from the new procedure data are skipped, so a link
                        // to an unknown procedure produces no call.
                        foreach (int procedureID in currNewMTPProcedureParameter.m_lProcedureIDs)
                        {
                            if (dID2ProcedureData_New.ContainsKey(procedureID))
                            {
                                CreateMTPServiceForm.MTPProcedureData_S currProcedureData = dID2ProcedureData_New[procedureID];
                                implElement = new ObjectHelper.POU_ImplementationElement_S();
                                implElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                                implElement.m_Method = currProcedureData.m_Name + ".assignProcedureParam";
                                implElement.m_Parameter = "ADR(" + currNewMTPProcedureParameter.m_Name + ")";
                                ObjectHelper.AddPOU_ImplementationElement(ref fbInitImplementation, implElement);
                            }
                        }
                    }
                }
            }


            // Reconciles the per-procedure pointer arrays by procedure ID. A procedure dropped
            // from the data, or one that lost all its parameters, has its array and init call
            // deleted in the first pass. One that gained its first parameters gets them added. Any
            // other procedure present in both versions has its array renamed through a temporary
            // name, then to its final name with the new bound.
            foreach (KeyValuePair<int, CreateMTPServiceForm.MTPProcedureData_S> kvp in dID2ProcedureData_Old)
            {
                // Procedure gone from the new data.
                if (!dID2ProcedureData_New.ContainsKey(kvp.Key))
                {
                    if (isFirstPass)
                    {
                        structDecl = new ObjectHelper.POU_VariableDeclaration_S();
                        structDecl.m_Name = "_" + kvp.Value.m_Name + "_procedureParams";
                        // Deletion needs only the name; the array goes from both interface texts,
                        // and its init call goes from the init code.
                        ObjectHelper.DeletePOU_VariableDeclaration(ref pouInterface, structDecl);
                        ObjectHelper.DeletePOU_VariableDeclaration(ref fbInitInterface, structDecl);
                        ObjectHelper.POU_ImplementationElement_S implElement = new ObjectHelper.POU_ImplementationElement_S();
                        implElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                        implElement.m_Method = kvp.Value.m_Name + ".initProcedureParamList";
                        implElement.m_Parameter = "ADR(_" + kvp.Value.m_Name + "_procedureParams)";
                        ObjectHelper.DeletePOU_ImplementationElement(ref fbInitImplementation, implElement);
                    }
                }
                else
                {
                    // Reads the counts gathered at the start; both maps hold every key of the old
                    // procedure dictionary, so these indexed reads cannot throw.
                    if (dProcedureID2CountParamsOld[kvp.Key] == 0 && dProcedureID2CountParamsNew[kvp.Key] > 0 && dID2ProcedureData_New.ContainsKey(kvp.Key))
                    {
                        if (isFirstPass)
                        {
                            CreateMTPServiceForm.MTPProcedureData_S currData = dID2ProcedureData_New[kvp.Key];
                            structDecl = new ObjectHelper.POU_VariableDeclaration_S();
                            structDecl.m_Name = "_" + currData.m_Name + "_procedureParams";
                            structDecl.m_Attribute = "'symbol' := 'none'";
                            structDecl.m_Type = "ARRAY[0..";
                            // A procedure present in the new data and referenced by a new
                            // parameter always has an entry here, with a count of at least 1.
                            if (dMTPProcedureDataIDs2Amount.ContainsKey(kvp.Key))
                            {
                                structDecl.m_Type += (dMTPProcedureDataIDs2Amount[kvp.Key] - 1).ToString();
                            }
                            else
                            {
                                structDecl.m_Type += "0";
                            }
                            structDecl.m_Type += "] OF POINTER TO ParameterElement";

                            ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface, structDecl, "VAR", (int)POU_FB_VarBlocks_E.ArraysProcedures);

                            ObjectHelper.POU_ImplementationElement_S implElement = new ObjectHelper.POU_ImplementationElement_S();
                            implElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                            implElement.m_Method = currData.m_Name + ".initProcedureParamList";
                            implElement.m_Parameter = "ADR(_" + currData.m_Name + "_procedureParams)";
                            ObjectHelper.AddPOU_ImplementationElement(ref fbInitImplementation, implElement);
                        }
                    }
                    else if (dProcedureID2CountParamsOld[kvp.Key] > 0 && dProcedureID2CountParamsNew[kvp.Key] == 0)
                    {
                        // Procedure still present but no longer referenced by any new parameter.
                        if (isFirstPass)
                        {
                            structDecl = new ObjectHelper.POU_VariableDeclaration_S();
                            structDecl.m_Name = "_" + kvp.Value.m_Name + "_procedureParams";
                            ObjectHelper.DeletePOU_VariableDeclaration(ref pouInterface, structDecl);
                            ObjectHelper.DeletePOU_VariableDeclaration(ref fbInitInterface, structDecl);
                            ObjectHelper.POU_ImplementationElement_S implElement = new ObjectHelper.POU_ImplementationElement_S();
                            implElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                            implElement.m_Method = kvp.Value.m_Name + ".initProcedureParamList";
                            implElement.m_Parameter = "ADR(_" + kvp.Value.m_Name + "_procedureParams)";
                            ObjectHelper.DeletePOU_ImplementationElement(ref fbInitImplementation, implElement);
                        }
                    }
                    else
                    {
                        // Remaining case: references on both sides, or on neither. The first pass
                        // renames the array to "_<old name>______procedureParams" with the new
                        // bound; the second finds that name and renames it to "_<new
                        // name>_procedureParams". Example: Fill with 2 new references first
                        // becomes "_Fill______procedureParams" of type "ARRAY[0..1] OF POINTER TO
                        // ParameterElement", then "_Fill_procedureParams".
                        if (isFirstPass)
                        {
                            structDecl = new ObjectHelper.POU_VariableDeclaration_S();
                            structDecl.m_Name = "_" + kvp.Value.m_Name + "_procedureParams";
                            ObjectHelper.POU_VariableDeclaration_S structDeclNew = new ObjectHelper.POU_VariableDeclaration_S();
                            structDeclNew.m_Name = "_" + kvp.Value.m_Name + "______procedureParams";
                            structDeclNew.m_Attribute = "'symbol' := 'none'";
                            structDeclNew.m_Type = "ARRAY[0..";
                            // Falls back to bound 0 when no new parameter references the
                            // procedure.
                            if (dMTPProcedureDataIDs2Amount.ContainsKey(kvp.Key) && dMTPProcedureDataIDs2Amount[kvp.Key] > 0)
                            {
                                structDeclNew.m_Type += (dMTPProcedureDataIDs2Amount[kvp.Key] - 1).ToString();
                            }
                            else
                            {
                                structDeclNew.m_Type += "0";
                            }
                            structDeclNew.m_Type += "] OF POINTER TO ParameterElement";

                            // The declaration found under the current name is replaced by the
                            // temporary one, which already carries the new bound.
                            ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface, structDecl, structDeclNew);
                        }
                        else
                        {
                            // Reads the new procedure data so a renamed procedure gets its new
                            // name in the final array name.
                            CreateMTPServiceForm.MTPProcedureData_S currData = dID2ProcedureData_New[kvp.Key];
                            structDecl = new ObjectHelper.POU_VariableDeclaration_S();
                            structDecl.m_Name = "_" + kvp.Value.m_Name + "______procedureParams";
                            ObjectHelper.POU_VariableDeclaration_S structDeclNew = new ObjectHelper.POU_VariableDeclaration_S();
                            structDeclNew.m_Name = "_" + currData.m_Name + "_procedureParams";
                            structDeclNew.m_Attribute = "'symbol' := 'none'";
                            structDeclNew.m_Type = "ARRAY[0..";
                            if (dMTPProcedureDataIDs2Amount.ContainsKey(kvp.Key) && dMTPProcedureDataIDs2Amount[kvp.Key] > 0)
                            {
                                structDeclNew.m_Type += (dMTPProcedureDataIDs2Amount[kvp.Key] - 1).ToString();
                            }
                            else
                            {
                                structDeclNew.m_Type += "0";
                            }
                            structDeclNew.m_Type += "] OF POINTER TO ParameterElement";

                            // The bound is recomputed by the same rule as in the first pass, so
                            // only the name changes in this step.
                            ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface, structDecl, structDeclNew);
                        }
                    }
                }
            }
        }

    }
}
