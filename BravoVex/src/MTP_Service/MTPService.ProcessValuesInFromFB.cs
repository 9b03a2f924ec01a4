/*
 * Collects a function block's process-value inputs from its init calls, and turns such an input
 * back into a variable declaration. The reader walks the init elements twice. The first pass links
 * each input variable to the IDs of the instances that call "X.assignProcessValueIn" with it. The
 * second pass makes one entry per direct assignProcessValueIn call, taking the type from the
 * block's declarations and the IDs from the first pass. The converter goes the other way and wraps
 * a stored type back into a reference declaration.
 */
using BravoVex.Helper;
using static BravoVex.UserInterface.CreateMTPServiceForm;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace BravoVex.MTP_Service {
    public partial class MTPService {
        /// <summary>
        /// Entries come out in the order of the direct calls, so each m_Index equals its list
        /// position.
        /// </summary>
        internal static List<MTPProcessValues_In_S> GetlMTPProcessValues_InsFromFB(List<ObjectHelper.POU_VariableDeclaration_S> lVariableDeclarations, List<ObjectHelper.POU_ImplementationElement_S> lImplementationElements_FBInit, Dictionary<string, int> dName2ID) {

            var returnValueIns = new List<MTPProcessValues_In_S>();
            var dName2VariableDeclaration = BuildDictionaryName2VariableDeclaration(lVariableDeclarations);

            // The ignore-case comparer lets the second pass find IDs even when a parameter is
            // written in a different case.
            var dName2ProcUnitIds = new Dictionary<string, List<int>>(StringComparer.InvariantCultureIgnoreCase);
            // Captures the instance name before the dot. This match is case-sensitive, unlike the
            // prefix test in the second pass.
            var regexVarName = new Regex(@"([\w\d_]+)\.assignProcessValueIn"); //parse var name
            Match matchMethodCall;
            foreach (var implEl in lImplementationElements_FBInit) {
                if (implEl.m_Type == ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall) {
                    matchMethodCall = regexVarName.Match(implEl.m_Method);
                    if (matchMethodCall.Success) {
                        if (matchMethodCall.Groups.Count >= 2) {
                            var varName = matchMethodCall.Groups[1].Value;
                            if (!String.IsNullOrEmpty(varName)) {
                                // Only calls on instances listed in dName2ID contribute IDs.
                                if (dName2ID.ContainsKey(varName)) {
                                    var varName2 = implEl.m_Parameter;
                                    if (varName2.Trim().ToUpper().StartsWith("ADR(")) {
                                        // Strips "ADR(" and the closing parenthesis. For example,
                                        // "ADR(pvFlow)" has length 11, so Substring(4, 6) gives
                                        // "pvFlow".
                                        varName2 = varName2.Substring(4, varName2.Length - 5);
                                    }
                                    if (!String.IsNullOrEmpty(varName2)) {
                                        // The entry is created before the ID check, so a variable
                                        // whose only IDs are negative ends up with an empty list
                                        // rather than none.
                                        if (!dName2ProcUnitIds.ContainsKey(varName2)) {
                                            dName2ProcUnitIds[varName2] = new List<int>();
                                        }
                                        if (dName2ID[varName] >= 0) {
                                            dName2ProcUnitIds[varName2].Add(dName2ID[varName]);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            var templateRegex = new Regex(@"REFERENCE[\s]+TO[\s]+"); //remove leading REFERENCE TO in front of type name
            foreach (var implEl in lImplementationElements_FBInit) {
                if (implEl.m_Type == ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall) {
                    // Index 0 means the method name itself begins with assignProcessValueIn, so
                    // only calls without an instance prefix become entries.
                    if (implEl.m_Method.IndexOf("assignProcessValueIn", StringComparison.OrdinalIgnoreCase) == 0) {
                        var mv = new MTPProcessValues_In_S();
                        mv.m_Index = returnValueIns.Count; //index is 0-based
                        mv.m_Name = implEl.m_Parameter;
                        if (mv.m_Name.Trim().ToUpper().StartsWith("ADR(")) {
                            mv.m_Name = mv.m_Name.Substring(4, mv.m_Name.Length-5);
                        }

                        if (dName2VariableDeclaration.ContainsKey(mv.m_Name)) {
                            // "REFERENCE TO pkg.T" becomes "pkg.T" before RemoveNamespaceFromType
                            // runs. A name with no declaration keeps its default type.
                            mv.m_Type = templateRegex.Replace(dName2VariableDeclaration[mv.m_Name].m_Type, "").Trim();
                            mv.m_Type = ObjectHelper.RemoveNamespaceFromType(mv.m_Type);
                        }
                        if (dName2ProcUnitIds.ContainsKey(mv.m_Name)) {
                            // The same list object is shared with the first-pass dictionary, not
                            // copied.
                            mv.m_lProcedureIDs = dName2ProcUnitIds[mv.m_Name];
                        }
                        returnValueIns.Add(mv);
                    }
                }
            }
            return returnValueIns;
        }

        /// <summary>
        /// Null input, or empty fields, leave those fields unset. The attribute is set only
        /// together with the type.
        /// </summary>
        internal static ObjectHelper.POU_VariableDeclaration_S ConvertMTPProcessValues_In(MTPProcessValues_In_S mtpProcessValues_In) {
            var pouVariableDeclaration = new ObjectHelper.POU_VariableDeclaration_S();
            if (mtpProcessValues_In != null) {
                if (!String.IsNullOrEmpty(mtpProcessValues_In.m_Name)) {
                    pouVariableDeclaration.m_Name = mtpProcessValues_In.m_Name;
                }
                if (!String.IsNullOrEmpty(mtpProcessValues_In.m_Type)) {
                    pouVariableDeclaration.m_Attribute = "'symbol' := 'none'";
                    // Re-adds the reference prefix and a namespace to the bare type stored by the
                    // reader.
                    pouVariableDeclaration.m_Type = "REFERENCE TO Festopatoolkit." + mtpProcessValues_In.m_Type;
                }
            }
            return pouVariableDeclaration;
        }
    }
}
