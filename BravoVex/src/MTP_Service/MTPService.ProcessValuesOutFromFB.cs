/*
 * Collects a function block's outgoing process values from its init code and turns them back into
 * variable declarations. GetlMTPProcessValues_OutsFromFB walks the same init elements twice. The
 * first pass maps each process value name to the procedure IDs whose local instances call
 * assignProcessValueOut with it. The second pass builds one entry per direct assignProcessValueOut
 * call, taking its type from the declarations and its procedure IDs from that map.
 * ConvertMTPProcessValues_Out maps one entry to a reference declaration.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System;
using BravoVex.Helper;
using static BravoVex.UserInterface.CreateMTPServiceForm;
using System.Windows.Forms;
using System.Diagnostics;
using BravoVex.UserInterface;
using Newtonsoft.Json.Linq;

namespace BravoVex.MTP_Service
{
	public partial class MTPService
	{
        #region Process Values Out
        internal static List<MTPProcessValues_Out_S> GetlMTPProcessValues_OutsFromFB(List<ObjectHelper.POU_VariableDeclaration_S> lVariableDeclarations,
                                                                                     List<ObjectHelper.POU_ImplementationElement_S> lImplementationElements_FBInit,
                                                                                     Dictionary<string,int> dName2ID)
        {
            List<MTPProcessValues_Out_S> lMTPProcessValues_Out_S = new List<MTPProcessValues_Out_S>();
            Dictionary<string, ObjectHelper.POU_VariableDeclaration_S> dName2VariableDeclaration = BuildDictionaryName2VariableDeclaration(lVariableDeclarations);
            // Keys ignore case, so "PV1" and "pv1" collect into one list.
            Dictionary<string, List<int>> dName2ID_Procedures = new Dictionary<string, List<int>>(StringComparer.InvariantCultureIgnoreCase);
            // Group 1 captures the identifier before the call, so "Proc1.assignProcessValueOut"
            // yields "Proc1"; the match may sit anywhere in the method text.
            Regex sLocalNameExtractRegex = new Regex(@"([\w\d_]+)\.assignProcessValueOut");
            foreach (ObjectHelper.POU_ImplementationElement_S element in lImplementationElements_FBInit)
            {
                if (element.m_Type == ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall)
                {
                    Match localNameMatch = sLocalNameExtractRegex.Match(element.m_Method);
                    if (localNameMatch.Success && localNameMatch.Groups.Count >= 2)
                    {
                        string localName = localNameMatch.Groups[1].Value;
                        // Only locals with an entry in dName2ID contribute procedure IDs.
                        if (!string.IsNullOrEmpty(localName) && dName2ID.ContainsKey(localName))
                        {
                            string processValueName = element.m_Parameter;
                            if (processValueName.Trim().ToUpper().StartsWith("ADR("))
                            {
                                // Strips the address wrapper: "ADR(pv1)" has length 8, so
                                // Substring(4, 3) gives "pv1".
                                processValueName = processValueName.Substring(4, processValueName.Length - 5);
                            }
                            if (!string.IsNullOrEmpty(processValueName))
                            {
                                // The list is created before the ID check, so a value whose only
                                // callers have negative IDs still maps to an empty list.
                                if (!dName2ID_Procedures.ContainsKey(processValueName))
                                {
                                    dName2ID_Procedures[processValueName] = new List<int>();
                                }
                                // Negative IDs are skipped rather than stored.
                                if (dName2ID[localName] >= 0)
                                {
                                    dName2ID_Procedures[processValueName].Add(dName2ID[localName]);
                                }
                            }
                        }
                    }
                }
            }

            // Removes a "REFERENCE TO" prefix with any whitespace between and after the words,
            // leaving the bare type name.
            Regex sRemoveReference = new Regex(@"REFERENCE[\s]+TO[\s]+");
            foreach (ObjectHelper.POU_ImplementationElement_S element in lImplementationElements_FBInit)
            {
                // The method must start with assignProcessValueOut, so calls on a local such as
                // "Proc1.assignProcessValueOut" are not entries here; they only fed the ID map
                // above.
                if (element.m_Type == ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall &&
                    element.m_Method.IndexOf("assignProcessValueOut", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    MTPProcessValues_Out_S processValues_Out = new MTPProcessValues_Out_S();
                    // The index is the 0-based position in the result, in call order.
                    processValues_Out.m_Index = lMTPProcessValues_Out_S.Count;
                    processValues_Out.m_Name = element.m_Parameter;
                    if (processValues_Out.m_Name.Trim().ToUpper().StartsWith("ADR("))
                    {
                        processValues_Out.m_Name = processValues_Out.m_Name.Substring(4, processValues_Out.m_Name.Length - 5);
                    }
                    // Without a matching declaration, m_Type keeps its default.
                    if (dName2VariableDeclaration.ContainsKey(processValues_Out.m_Name))
                    {
                        processValues_Out.m_Type = sRemoveReference.Replace(dName2VariableDeclaration[processValues_Out.m_Name].m_Type, "").Trim();
                        processValues_Out.m_Type = ObjectHelper.RemoveNamespaceFromType(processValues_Out.m_Type);
                    }
                    if (dName2ID_Procedures.ContainsKey(processValues_Out.m_Name))
                    {
                        // The list object from the map is assigned, not a copy, so entries and the
                        // map share it.
                        processValues_Out.m_lProcedureIDs = dName2ID_Procedures[processValues_Out.m_Name];
                    }
                    lMTPProcessValues_Out_S.Add(processValues_Out);
                }
            }
            return lMTPProcessValues_Out_S;
        }

        /// <summary>
        /// A null input or empty fields leave the returned declaration at its defaults.
        /// </summary>
        internal static ObjectHelper.POU_VariableDeclaration_S ConvertMTPProcessValues_Out(MTPProcessValues_Out_S mtpProcessValues_Out)
        {
            ObjectHelper.POU_VariableDeclaration_S mtpVariableDeclaration = new ObjectHelper.POU_VariableDeclaration_S();
            if (mtpProcessValues_Out != null)
            {
                if (!string.IsNullOrEmpty(mtpProcessValues_Out.m_Name))
                {
                    mtpVariableDeclaration.m_Name = mtpProcessValues_Out.m_Name;
                }
                if (!string.IsNullOrEmpty(mtpProcessValues_Out.m_Type))
                {
                    // The attribute and reference type are set only when a type is known; "MyType"
                    // becomes "REFERENCE TO Festopatoolkit.MyType".
                    mtpVariableDeclaration.m_Attribute = "'symbol' := 'none'";
                    mtpVariableDeclaration.m_Type = "REFERENCE TO Festopatoolkit." + mtpProcessValues_Out.m_Type;
                }
            }
            return mtpVariableDeclaration;
        }
        #endregion
    }
}
