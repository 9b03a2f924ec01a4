/*
 * Keeps a function block's configuration parameters in step between its structured-text sources
 * and MTPConfigParameter_S records. GetlMTPConfigParametersFromFB reads the assignConfigParam
 * calls of the FB-init text in order, numbers them by position and fills each one from its
 * matching variable declaration through ConvertPOU_VariableDeclaration2MTPConfigParameter.
 * SetlMTPConfigParametersToFB takes a list read that way (old) and an edited list (new), and
 * rewrites the interface and FB-init texts it gets by ref, building declarations with
 * ConvertMTPConfigParameter2POU_VariableDeclaration. The rewrite takes two calls on the same
 * lists, first with isFirstPass true and then false, because changed parameters are kept under a
 * temporary name between the calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;

using BravoVex.UserInterface;
using BravoVex.Helper;
using static BravoVex.UserInterface.CreateMTPServiceForm;

namespace BravoVex.MTP_Service
{
    public partial class MTPService
    {

        /// <summary>
        /// Builds a config parameter from a parsed declaration. The name and the namespace-free
        /// type are copied when present. TagName and TagDescription come from the declaration's
        /// init list with their outer quote characters dropped, and the initializer list becomes
        /// m_Initialization. A null declaration gives a default record.
        /// </summary>
        internal static MTPConfigParameter_S ConvertPOU_VariableDeclaration2MTPConfigParameter(ObjectHelper.POU_VariableDeclaration_S pouVariableDeclaration)
        {
            MTPConfigParameter_S mtpConfigParameter = new MTPConfigParameter_S();
            if (pouVariableDeclaration != null)
            {
                if (!string.IsNullOrEmpty(pouVariableDeclaration.m_Name))
                {
                    mtpConfigParameter.m_Name = pouVariableDeclaration.m_Name;
                }
                // This sets the namespace on the caller's declaration, not on the result, before
                // the init lists are read from it.
                pouVariableDeclaration.m_Namespace = "Festopatoolkit";
                if (!string.IsNullOrEmpty(pouVariableDeclaration.m_Type))
                {
                    mtpConfigParameter.m_Type = ObjectHelper.RemoveNamespaceFromType(pouVariableDeclaration.m_Type);
                }
                List<Tuple<string, string>> ltFB_InitParameters = ObjectHelper.GetPOU_VariableDeclaration_InitLists(pouVariableDeclaration);
                if (ltFB_InitParameters != null)
                {
                    foreach (Tuple<string, string> tFB_InitParameter in ltFB_InitParameters)
                    {
                        // Keys match in any letter case, so 'TAGNAME' and 'tagName' both fill
                        // m_TagName, and any other init entry is ignored.
                        switch (tFB_InitParameter.Item1.ToLower())
                        {
                            case "tagname":
                                // Drops the first and last character, which are the quotes the
                                // reverse conversion writes: "'T101'" becomes "T101" and "''"
                                // becomes an empty string. The value needs at least two
                                // characters.
                                mtpConfigParameter.m_TagName = tFB_InitParameter.Item2.Substring(1, tFB_InitParameter.Item2.Length - 2);
                                break;
                            case "tagdescription":
                                mtpConfigParameter.m_TagDescription = tFB_InitParameter.Item2.Substring(1, tFB_InitParameter.Item2.Length - 2);
                                break;
                            default:
                                break;
                        }
                    }
                }
                mtpConfigParameter.m_Initialization = ObjectHelper.ConvertList2LDictionary(pouVariableDeclaration.m_ltInitializerList, false);
            }
            return mtpConfigParameter;
        }

        /// <summary>
        /// Inverse of the conversion above. It builds a declaration with the fixed namespace and
        /// copies the name and type when they are non-empty. It always writes both a TagName and a
        /// TagDescription init entry in quotes, so reading the result back gives the same tag
        /// strings. A null parameter gives a default declaration.
        /// </summary>
        internal static ObjectHelper.POU_VariableDeclaration_S ConvertMTPConfigParameter2POU_VariableDeclaration(MTPConfigParameter_S mtpConfigParameter)
        {
            ObjectHelper.POU_VariableDeclaration_S pouVariableDeclaration = new ObjectHelper.POU_VariableDeclaration_S();
            if (mtpConfigParameter != null)
            {
                if (!string.IsNullOrEmpty(mtpConfigParameter.m_Name))
                {
                    pouVariableDeclaration.m_Name = mtpConfigParameter.m_Name;
                }
                pouVariableDeclaration.m_Namespace = "Festopatoolkit";
                if (!string.IsNullOrEmpty(mtpConfigParameter.m_Type))
                {
                    // The type is copied as it is and gets no namespace prefix here; the namespace
                    // is set separately in m_Namespace.
                    pouVariableDeclaration.m_Type = mtpConfigParameter.m_Type;
                }
                if (!string.IsNullOrEmpty(mtpConfigParameter.m_TagName))
                {
                    pouVariableDeclaration.m_ltFB_InitList.Add(new Tuple<string, string>("TagName", "'" + mtpConfigParameter.m_TagName + "'"));
                }
                else
                {
                    // An empty or null tag still produces an entry, written as two quotes, which
                    // the reader turns back into an empty string.
                    pouVariableDeclaration.m_ltFB_InitList.Add(new Tuple<string, string>("TagName", "''"));
                }
                if (!string.IsNullOrEmpty(mtpConfigParameter.m_TagDescription))
                {
                    pouVariableDeclaration.m_ltFB_InitList.Add(new Tuple<string, string>("TagDescription", "'" + mtpConfigParameter.m_TagDescription + "'"));
                }
                else
                {
                    pouVariableDeclaration.m_ltFB_InitList.Add(new Tuple<string, string>("TagDescription", "''"));
                }
                pouVariableDeclaration.m_ltInitializerList = ObjectHelper.ConvertLDictionary2List(mtpConfigParameter.m_Initialization);
            }
            return pouVariableDeclaration;
        }

        /// <summary>
        /// Reads the config parameters from the FB-init statements in statement order. A statement
        /// counts only if it is a method call whose name starts with assignConfigParam, in any
        /// letter case. Its argument is unwrapped from ADR( ... ) and looked up among
        /// lVariableDeclarations. m_Index is the position in the returned list, so the first
        /// matching call gets 0 and the next gets 1; SetlMTPConfigParametersToFB pairs old and new
        /// entries by this index. An empty statement list gives an empty result.
        /// </summary>
        internal static List<MTPConfigParameter_S> GetlMTPConfigParametersFromFB(List<ObjectHelper.POU_VariableDeclaration_S> lVariableDeclarations, List<ObjectHelper.POU_ImplementationElement_S> lImplementationElements_FBInit, Dictionary<string, int> dName2ID)
        {
            List<MTPConfigParameter_S> lMTPConfigParameters = new List<MTPConfigParameter_S>();
            Dictionary<string, ObjectHelper.POU_VariableDeclaration_S> dName2VariableDeclaration = BuildDictionaryName2VariableDeclaration(lVariableDeclarations);
            Dictionary<string, List<int>> dPointer2ID = new Dictionary<string, List<int>>(StringComparer.InvariantCultureIgnoreCase);

            MTPConfigParameter_S mtpConfigParameter;

            foreach (ObjectHelper.POU_ImplementationElement_S implementationElement in lImplementationElements_FBInit)
            {
                // IndexOf equal to 0 is a prefix test, so longer method names that begin with
                // assignConfigParam also match.
                if (implementationElement.m_Type == ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall &&
                    implementationElement.m_Method.IndexOf("assignConfigParam", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    string configParamName = implementationElement.m_Parameter;
                    if (!string.IsNullOrEmpty(configParamName))
                    {
                        // Example: "ADR( pFlow )" first loses "ADR(" and is trimmed to "pFlow )",
                        // then loses the closing bracket and is trimmed to "pFlow". A bare name
                        // passes both checks unchanged.
                        if (configParamName.ToLower().StartsWith("adr("))
                        {
                            configParamName = configParamName.Substring(4).Trim();
                        }
                        if(configParamName.EndsWith(")"))
                        {
                            configParamName = configParamName.Substring(0, configParamName.Length - 1).Trim();
                        }

                        mtpConfigParameter = new MTPConfigParameter_S();
                        // If no declaration matches, the parameter keeps the call argument,
                        // without the ADR wrapper, as its name.
                        mtpConfigParameter.m_Name = configParamName;
                        if (dName2VariableDeclaration.ContainsKey(configParamName))
                        {
                            // The converted record replaces the one built above, so its name,
                            // type, tags and initialization all come from the declaration.
                            mtpConfigParameter = ConvertPOU_VariableDeclaration2MTPConfigParameter(dName2VariableDeclaration[configParamName]);
                        }
                        // This is set after the conversion, so both paths get the running
                        // position.
                        mtpConfigParameter.m_Index = lMTPConfigParameters.Count;
                        lMTPConfigParameters.Add(mtpConfigParameter);
                    }
                }
            }
            return lMTPConfigParameters;
        }

        /// <summary>
        /// Applies the difference between the old list and the new list to the four source texts
        /// passed by ref. Old and new entries are paired by m_Index, and new entries with a
        /// negative index are additions. The first pass resizes and refills the six bookkeeping
        /// arrays, deletes removed parameters and renames changed ones to their name plus "_____".
        /// The second pass turns those temporary names into the new declarations and adds the new
        /// parameters. Because of the split, swapping two names, A to B and B to A, never leaves
        /// two declarations with the same name between steps.
        /// </summary>
        protected void SetlMTPConfigParametersToFB(ref string pouInterface, ref string pouStImplementation, ref string fbInitInterface, ref string fbInitImplementation,
            List<MTPConfigParameter_S> lMTPConfigParameters_Old, List<MTPConfigParameter_S> lMTPConfigParameters_New,
            Dictionary<int, MTPProcedureData_S> dID2ProcedureData_Old, Dictionary<int, MTPProcedureData_S> dID2ProcedureData_New,
            bool isFirstPass)
        {
            // The texts become empty strings before any early return, so the caller's strings are
            // non-null even when nothing else is done.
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
            if (lMTPConfigParameters_Old == null)
            {
                return;
            }
            if (lMTPConfigParameters_New == null)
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

            ObjectHelper.POU_VariableDeclaration_S pouVariableDeclaration;

            // Only entries with an index go into the map, and if two entries share an index the
            // later one wins.
            Dictionary<int, MTPConfigParameter_S> dIndex2MTPConfigParameter = new Dictionary<int, MTPConfigParameter_S>();
            foreach (MTPConfigParameter_S mtpConfigParameter in lMTPConfigParameters_New)
            {
                if (mtpConfigParameter.m_Index >= 0)
                {
                    dIndex2MTPConfigParameter[mtpConfigParameter.m_Index] = mtpConfigParameter;
                }
            }

            // Each of the six arrays below is sized to the new count: three parameters give
            // ARRAY[0..2], and an empty list gives ARRAY[0..0]. The same rule picks the action for
            // each array: add it when the old list was empty and the new one is not, delete it
            // when the reverse holds, and otherwise edit it.
            if (isFirstPass)
            {
                pouVariableDeclaration = new ObjectHelper.POU_VariableDeclaration_S();
                pouVariableDeclaration.m_Name = "_configParams";
                pouVariableDeclaration.m_Attribute = "'symbol' := 'none'";
                pouVariableDeclaration.m_Type = "ARRAY[0..";
                if (lMTPConfigParameters_New.Count > 0)
                {
                    pouVariableDeclaration.m_Type += (lMTPConfigParameters_New.Count - 1).ToString();
                }
                else
                {
                    pouVariableDeclaration.m_Type += "0";
                }
                pouVariableDeclaration.m_Type += "] OF POINTER TO Festopatoolkit.ParameterElement;";
                if (lMTPConfigParameters_Old.Count == 0 && lMTPConfigParameters_New.Count > 0)
                {
                    // Adding the pointer array also appends the initConfigParamList call to the
                    // FB-init text. It is appended ahead of the name and description assignments
                    // that are added further down.
                    ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface, pouVariableDeclaration, "VAR", (int)POU_FB_VarBlocks_E.ArraysService);
                    fbInitImplementation += "initConfigParamList(ADR(_configParams));\n";
                }
                else if (lMTPConfigParameters_Old.Count > 0 && lMTPConfigParameters_New.Count == 0)
                {
                    // Removal deletes the declaration from both interface texts, and deletes the
                    // initConfigParamList call, which is described by method and argument rather
                    // than as raw text.
                    ObjectHelper.DeletePOU_VariableDeclaration(ref pouInterface, pouVariableDeclaration);
                    ObjectHelper.DeletePOU_VariableDeclaration(ref fbInitInterface, pouVariableDeclaration);
                    ObjectHelper.POU_ImplementationElement_S pouImplementationElement = new ObjectHelper.POU_ImplementationElement_S();
                    pouImplementationElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                    pouImplementationElement.m_Method = "initConfigParamList";
                    pouImplementationElement.m_Parameter = "ADR(_configParams)";
                    ObjectHelper.DeletePOU_ImplementationElement(ref fbInitImplementation, pouImplementationElement);
                }
                else if (lMTPConfigParameters_Old.Count != lMTPConfigParameters_New.Count)
                {
                    // With equal counts the bound stays the same, so this array is edited only
                    // when the count differs. The same declaration is passed both as the one to
                    // find and as its replacement.
                    ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface, pouVariableDeclaration, pouVariableDeclaration);
                }

                pouVariableDeclaration = new ObjectHelper.POU_VariableDeclaration_S();
                pouVariableDeclaration.m_Name = "_configParamsNames";
                pouVariableDeclaration.m_Type = "ARRAY[0..";
                if (lMTPConfigParameters_New.Count > 0)
                {
                    pouVariableDeclaration.m_Type += (lMTPConfigParameters_New.Count - 1).ToString();
                }
                else
                {
                    pouVariableDeclaration.m_Type += "0";
                }
                pouVariableDeclaration.m_Type += "] OF STRING";
                pouVariableDeclaration.m_Attribute = "'symbol' := 'none'";
                // Builds the initial value from the tag names. For tags A and B the loop gives "[
                // 'A' , 'B' , ", dropping the last two characters leaves "[ 'A' , 'B' ", and then
                // the closing bracket is appended.
                string s = "[ ";
                foreach (MTPConfigParameter_S mtpConfigParameter in lMTPConfigParameters_New)
                {
                    s += "'";
                    s += mtpConfigParameter.m_TagName;
                    s += "' , ";
                }
                s = s.Substring(0, s.Length - 2);
                s += " ]";
                pouVariableDeclaration.m_Assignment = s;
                // Unlike the pointer arrays, this array is also edited when the count stays the
                // same, because its initial value depends on the tag names themselves.
                if (lMTPConfigParameters_Old.Count == 0 && lMTPConfigParameters_New.Count > 0)
                {
                    ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface, pouVariableDeclaration, "VAR", (int)POU_FB_VarBlocks_E.ArraysService);
                }
                else if (lMTPConfigParameters_Old.Count > 0 && lMTPConfigParameters_New.Count == 0)
                {
                    ObjectHelper.DeletePOU_VariableDeclaration(ref pouInterface, pouVariableDeclaration);
                    ObjectHelper.DeletePOU_VariableDeclaration(ref fbInitInterface, pouVariableDeclaration);
                }
                else
                {
                    ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface, pouVariableDeclaration, pouVariableDeclaration);
                }

                pouVariableDeclaration = new ObjectHelper.POU_VariableDeclaration_S();
                pouVariableDeclaration.m_Name = "_configParamsNamesPointers";
                pouVariableDeclaration.m_Attribute = "'symbol' := 'none'";
                pouVariableDeclaration.m_Type = "ARRAY[0..";
                if (lMTPConfigParameters_New.Count > 0)
                {
                    pouVariableDeclaration.m_Type += (lMTPConfigParameters_New.Count - 1).ToString();
                }
                else
                {
                    pouVariableDeclaration.m_Type += "0";
                }
                pouVariableDeclaration.m_Type += "] OF POINTER TO STRING";
                s = "[ ";
                int index = 0;
                // Entry i points at element i of _configParamsNames, giving text of the form "[
                // ADR( _configParamsNames[ 0 ] ) , ADR( _configParamsNames[ 1 ] ) ]". It depends
                // only on the count, so the edit below is skipped when the count is unchanged.
                foreach (MTPConfigParameter_S mtpConfigParameter in lMTPConfigParameters_New)
                {
                    s += "ADR( _configParamsNames[ ";
                    s += index.ToString();
                    s += " ] ) , ";
                    index++;
                }
                s = s.Substring(0, s.Length - 2);
                s += " ]";
                pouVariableDeclaration.m_Assignment = s;
                if (lMTPConfigParameters_Old.Count == 0 && lMTPConfigParameters_New.Count > 0)
                {
                    ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface, pouVariableDeclaration, "VAR", (int)POU_FB_VarBlocks_E.ArraysService);
                    // The ConfigParamsNames assignment follows this array: it is appended when the
                    // array is added, and removed as a matching assignment when the array is
                    // deleted.
                    fbInitImplementation += "ConfigParamsNames := ADR(_configParamsNamesPointers);\n";
                }
                else if (lMTPConfigParameters_Old.Count > 0 && lMTPConfigParameters_New.Count == 0)
                {
                    ObjectHelper.DeletePOU_VariableDeclaration(ref pouInterface, pouVariableDeclaration);
                    ObjectHelper.DeletePOU_VariableDeclaration(ref fbInitInterface, pouVariableDeclaration);
                    ObjectHelper.POU_ImplementationElement_S pouImplementationElement = new ObjectHelper.POU_ImplementationElement_S();
                    pouImplementationElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.Assignment;
                    pouImplementationElement.m_LeftSide = "ConfigParamsNames";
                    pouImplementationElement.m_RightSide = "ADR(_configParamsNamesPointers)";
                    ObjectHelper.DeletePOU_ImplementationElement(ref fbInitImplementation, pouImplementationElement);
                }
                else if (lMTPConfigParameters_Old.Count != lMTPConfigParameters_New.Count)
                {
                    ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface, pouVariableDeclaration, pouVariableDeclaration);
                }

                pouVariableDeclaration = new ObjectHelper.POU_VariableDeclaration_S();
                pouVariableDeclaration.m_Name = "_configParamsDescriptions";
                pouVariableDeclaration.m_Type = "ARRAY[0..";
                if (lMTPConfigParameters_New.Count > 0)
                {
                    pouVariableDeclaration.m_Type += (lMTPConfigParameters_New.Count - 1).ToString();
                }
                else
                {
                    pouVariableDeclaration.m_Type += "0";
                }
                pouVariableDeclaration.m_Type += "] OF STRING";
                pouVariableDeclaration.m_Attribute = "'symbol' := 'none'";
                // Same scheme as the tag names, filled from m_TagDescription.
                s = "[ ";
                foreach (MTPConfigParameter_S mtpConfigParameter in lMTPConfigParameters_New)
                {
                    s += "'";
                    s += mtpConfigParameter.m_TagDescription;
                    s += "' , ";
                }
                s = s.Substring(0, s.Length - 2);
                s += " ]";
                pouVariableDeclaration.m_Assignment = s;
                if (lMTPConfigParameters_Old.Count == 0 && lMTPConfigParameters_New.Count > 0)
                {
                    ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface, pouVariableDeclaration, "VAR", (int)POU_FB_VarBlocks_E.ArraysService);
                }
                else if (lMTPConfigParameters_Old.Count > 0 && lMTPConfigParameters_New.Count == 0)
                {
                    ObjectHelper.DeletePOU_VariableDeclaration(ref pouInterface, pouVariableDeclaration);
                    ObjectHelper.DeletePOU_VariableDeclaration(ref fbInitInterface, pouVariableDeclaration);
                }
                else
                {
                    ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface, pouVariableDeclaration, pouVariableDeclaration);
                }

                pouVariableDeclaration = new ObjectHelper.POU_VariableDeclaration_S();
                pouVariableDeclaration.m_Name = "_configParamsDescriptionsPointers";
                pouVariableDeclaration.m_Attribute = "'symbol' := 'none'";
                pouVariableDeclaration.m_Type = "ARRAY[0..";
                if (lMTPConfigParameters_New.Count > 0)
                {
                    pouVariableDeclaration.m_Type += (lMTPConfigParameters_New.Count - 1).ToString();
                }
                else
                {
                    pouVariableDeclaration.m_Type += "0";
                }
                pouVariableDeclaration.m_Type += "] OF POINTER TO STRING";
                // Mirrors the name pointers, with each entry pointing at the description of the
                // same index.
                s = "[ ";
                index = 0;
                foreach (MTPConfigParameter_S mtpConfigParameter in lMTPConfigParameters_New)
                {
                    s += "ADR( _configParamsDescriptions[ ";
                    s += index.ToString();
                    s += " ] ) , ";
                    index++;
                }
                s = s.Substring(0, s.Length - 2);
                s += " ]";
                pouVariableDeclaration.m_Assignment = s;
                if (lMTPConfigParameters_Old.Count == 0 && lMTPConfigParameters_New.Count > 0)
                {
                    ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface, pouVariableDeclaration, "VAR", (int)POU_FB_VarBlocks_E.ArraysService);
                    // Appended only when the array is first added, after the initConfigParamList
                    // and ConfigParamsNames lines.
                    fbInitImplementation += "ConfigParamsDescriptions := ADR(_configParamsDescriptionsPointers);\n";
                }
                else if (lMTPConfigParameters_Old.Count > 0 && lMTPConfigParameters_New.Count == 0)
                {
                    ObjectHelper.DeletePOU_VariableDeclaration(ref pouInterface, pouVariableDeclaration);
                    ObjectHelper.DeletePOU_VariableDeclaration(ref fbInitInterface, pouVariableDeclaration);
                    ObjectHelper.POU_ImplementationElement_S pouImplementationElement = new ObjectHelper.POU_ImplementationElement_S();
                    pouImplementationElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.Assignment;
                    pouImplementationElement.m_LeftSide = "ConfigParamsDescriptions";
                    pouImplementationElement.m_RightSide = "ADR(_configParamsDescriptionsPointers)";
                    ObjectHelper.DeletePOU_ImplementationElement(ref fbInitImplementation, pouImplementationElement);
                }
                else if (lMTPConfigParameters_Old.Count != lMTPConfigParameters_New.Count)
                {
                    ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface, pouVariableDeclaration, pouVariableDeclaration);
                }
            
                pouVariableDeclaration = new ObjectHelper.POU_VariableDeclaration_S();
                pouVariableDeclaration.m_Name = "_configParamsInstNames";
                pouVariableDeclaration.m_Type = "ARRAY[0..";
                if (lMTPConfigParameters_New.Count > 0)
                {
                    pouVariableDeclaration.m_Type += (lMTPConfigParameters_New.Count - 1).ToString();
                }
                else
                {
                    pouVariableDeclaration.m_Type += "0";
                }
                pouVariableDeclaration.m_Type += "] OF STRING";
                // This is the only one of the six arrays declared with 'symbol' := 'read' instead
                // of 'none'.
                pouVariableDeclaration.m_Attribute = "'symbol' := 'read'";
                s = "[ ";
                // Filled with m_Name, the declared variable names, rather than the tags.
                foreach (MTPConfigParameter_S mtpConfigParameter in lMTPConfigParameters_New)
                {
                    s += "'";
                    s += mtpConfigParameter.m_Name;
                    s += "' , ";
                }
                s = s.Substring(0, s.Length - 2);
                s += " ]";
                pouVariableDeclaration.m_Assignment = s;
                if (lMTPConfigParameters_Old.Count == 0 && lMTPConfigParameters_New.Count > 0)
                {
                    ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface, pouVariableDeclaration, "VAR", (int)POU_FB_VarBlocks_E.ArraysService);
                }
                else if (lMTPConfigParameters_Old.Count > 0 && lMTPConfigParameters_New.Count == 0)
                {
                    ObjectHelper.DeletePOU_VariableDeclaration(ref pouInterface, pouVariableDeclaration);
                    ObjectHelper.DeletePOU_VariableDeclaration(ref fbInitInterface, pouVariableDeclaration);
                }
                else
                {
                    ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface, pouVariableDeclaration, pouVariableDeclaration);
                }
            }

            // Old parameters whose index no longer appears among the new entries are removed.
            // Their declaration is deleted from the interface, a second time with the extra false
            // argument, and their assignConfigParam(ADR(name)) call is deleted from the FB-init
            // text. Old entries with a negative index are skipped. This happens only in the first
            // pass, so the second pass finds them already gone.
            if (isFirstPass)
            {
                foreach (MTPConfigParameter_S mtpConfigParameter in lMTPConfigParameters_Old)
                {
                    if (mtpConfigParameter.m_Index >= 0 && !dIndex2MTPConfigParameter.ContainsKey(mtpConfigParameter.m_Index))
                    {
                        pouVariableDeclaration = ConvertMTPConfigParameter2POU_VariableDeclaration(mtpConfigParameter);
                        ObjectHelper.DeletePOU_VariableDeclaration(ref pouInterface, pouVariableDeclaration);
                        ObjectHelper.DeletePOU_VariableDeclaration(ref pouInterface, pouVariableDeclaration, false);
                        ObjectHelper.POU_ImplementationElement_S pouImplementationElement = new ObjectHelper.POU_ImplementationElement_S();
                        pouImplementationElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                        pouImplementationElement.m_Method = "assignConfigParam";
                        pouImplementationElement.m_Parameter = "ADR(" + mtpConfigParameter.m_Name + ")";
                        ObjectHelper.DeletePOU_ImplementationElement(ref fbInitImplementation, pouImplementationElement);
                    }
                }
            }

            // Runs in both passes for each old parameter that still has a new counterpart. Pairs
            // whose generated declarations compare equal are left alone.
            foreach (MTPConfigParameter_S mtpConfigParameter in lMTPConfigParameters_Old)
            {
                if (mtpConfigParameter.m_Index >= 0 && dIndex2MTPConfigParameter.ContainsKey(mtpConfigParameter.m_Index))
                {
                    ObjectHelper.POU_VariableDeclaration_S pouVariableDeclaration_FromFB = ConvertMTPConfigParameter2POU_VariableDeclaration(mtpConfigParameter);
                    pouVariableDeclaration = ConvertMTPConfigParameter2POU_VariableDeclaration(dIndex2MTPConfigParameter[mtpConfigParameter.m_Index]);
                    if (!pouVariableDeclaration_FromFB.Equals(pouVariableDeclaration))
                    {
                        // First pass: the old declaration is renamed to its name plus "_____" with
                        // its content unchanged, and its call becomes
                        // assignConfigParam(ADR(name_____)). For example, a parameter pSpeed whose
                        // tag changed becomes pSpeed_____ here.
                        if (isFirstPass)
                        {
                            pouVariableDeclaration = ConvertMTPConfigParameter2POU_VariableDeclaration(mtpConfigParameter);
                            pouVariableDeclaration.m_Name += "_____";
                            ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface, pouVariableDeclaration_FromFB, pouVariableDeclaration);
                            ObjectHelper.POU_ImplementationElement_S pouImplementationElement_FromFB = new ObjectHelper.POU_ImplementationElement_S();
                            pouImplementationElement_FromFB.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                            pouImplementationElement_FromFB.m_Method = "assignConfigParam";
                            pouImplementationElement_FromFB.m_Parameter = "ADR(" + mtpConfigParameter.m_Name + ")";
                            ObjectHelper.POU_ImplementationElement_S pouImplementationElement = new ObjectHelper.POU_ImplementationElement_S();
                            pouImplementationElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                            pouImplementationElement.m_Method = "assignConfigParam";
                            pouImplementationElement.m_Parameter = "ADR(" + mtpConfigParameter.m_Name + "_____)";
                            ObjectHelper.EditPOU_ImplementationElement(ref fbInitImplementation, pouImplementationElement_FromFB, pouImplementationElement);
                        }
                        else
                        {
                            // Second pass: finds the temporary pSpeed_____ left by the first pass,
                            // replaces it with the new declaration under its new name, and points
                            // the call at that name. Without a first pass on the same lists there
                            // is no suffixed declaration to find.
                            pouVariableDeclaration_FromFB.m_Name += "_____";
                            ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface, pouVariableDeclaration_FromFB, pouVariableDeclaration);
                            ObjectHelper.POU_ImplementationElement_S pouImplementationElement_FromFB = new ObjectHelper.POU_ImplementationElement_S();
                            pouImplementationElement_FromFB.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                            pouImplementationElement_FromFB.m_Method = "assignConfigParam";
                            pouImplementationElement_FromFB.m_Parameter = "ADR(" + mtpConfigParameter.m_Name + "_____)";
                            ObjectHelper.POU_ImplementationElement_S pouImplementationElement = new ObjectHelper.POU_ImplementationElement_S();
                            pouImplementationElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                            pouImplementationElement.m_Method = "assignConfigParam";
                            pouImplementationElement.m_Parameter = "ADR(" + dIndex2MTPConfigParameter[mtpConfigParameter.m_Index].m_Name + ")";
                            ObjectHelper.EditPOU_ImplementationElement(ref fbInitImplementation, pouImplementationElement_FromFB, pouImplementationElement);
                        }
                    }
                }
            }

            // New parameters are added only in the second pass, after the first pass has removed
            // the deleted ones and renamed the changed ones. Each goes into the ConfigParameter
            // block, and an assignConfigParam call is added for it.
            if (!isFirstPass)
            {
                foreach (MTPConfigParameter_S mtpConfigParameter in lMTPConfigParameters_New)
                {
                    if (mtpConfigParameter.m_Index < 0)
                    {
                        pouVariableDeclaration = ConvertMTPConfigParameter2POU_VariableDeclaration(mtpConfigParameter);
                        ObjectHelper.AddPOU_VariableDeclaration(ref pouInterface, pouVariableDeclaration, "VAR", (int)POU_FB_VarBlocks_E.ConfigParameter);
                        ObjectHelper.POU_ImplementationElement_S pouImplementationElement = new ObjectHelper.POU_ImplementationElement_S();
                        pouImplementationElement.m_Type = ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall;
                        pouImplementationElement.m_Method = "assignConfigParam";
                        pouImplementationElement.m_Parameter = "ADR(" + mtpConfigParameter.m_Name + ")";
                        ObjectHelper.AddPOU_ImplementationElement(ref fbInitImplementation, pouImplementationElement);
                    }
                }
            }
        }
    }
}
