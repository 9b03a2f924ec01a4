/*
 * Converts between function-block variable declarations and MTP report value records, and collects
 * the report values that a function block's initialization code registers. Collection makes two
 * passes over the initialization method calls. The first pass links each variable to procedure IDs
 * through calls of the form "<proc>.assignReportValue". The second pass builds one record per
 * direct assignReportValue call, filled from the matching declaration where there is one. In both
 * conversion directions, tag name and tag description travel as single-quoted strings in the
 * declaration's init list.
 */
using BravoVex.Helper;
using static BravoVex.UserInterface.CreateMTPServiceForm;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace BravoVex.MTP_Service
{
    public partial class MTPService
    {
        #region Methods

        /// <summary>
        /// Builds a report value from a declaration. A null input yields a default record with
        /// nothing set. Tag name and description come from init-list entries whose keys match
        /// case-insensitively, and any other keys are ignored.
        /// </summary>
        internal static MTPReportValue_S ConvertPOU_VariableDeclaration2MTPReportValue(ObjectHelper.POU_VariableDeclaration_S pouVariableDeclaration)
        {
            MTPReportValue_S mTPReportValue = new MTPReportValue_S();
            if(pouVariableDeclaration != null)
            {
                if(!string.IsNullOrEmpty(pouVariableDeclaration.m_Name))
                {
                    mTPReportValue.m_Name = pouVariableDeclaration.m_Name;
                }

                pouVariableDeclaration.m_Namespace = "Zaldavio";
                if(!string.IsNullOrEmpty(pouVariableDeclaration.m_Type))
                {
                    mTPReportValue.m_Type = ObjectHelper.RemoveNamespaceFromType(pouVariableDeclaration.m_Type);
                }

                List<Tuple<string,string>> ltInitList = ObjectHelper.GetPOU_VariableDeclaration_InitLists(pouVariableDeclaration);
                if (ltInitList != null)
                {
                    foreach(Tuple<string,string> init in ltInitList)
                    {
                        switch(init.Item1.ToLower())
                        {
                            case "tagname":
                                // The value is expected to be wrapped in single quotes, so the
                                // first and last characters are cut: "'T101'" gives "T101" and
                                // "''" gives "". A value shorter than two characters makes
                                // Substring throw.
                                mTPReportValue.m_TagName = init.Item2.Substring(1, init.Item2.Length - 2); //Remove ' at beginning and end
                            break;
                            case "tagdescription":
                                mTPReportValue.m_TagDescription = init.Item2.Substring(1, init.Item2.Length - 2); //Remove ' at beginning and end
                            break;
                        }
                    }
                }

                // Copies the raw initializer list into the record's dictionary form, independent
                // of the tag entries handled above.
                mTPReportValue.m_Initialization = ObjectHelper.ConvertList2LDictionary(pouVariableDeclaration.m_ltInitializerList, false);
            }

            return mTPReportValue;
        }

        /// <summary>
        /// Reverse of the conversion above: builds a declaration from a report value. A null input
        /// returns a fresh default declaration.
        /// </summary>
        internal static ObjectHelper.POU_VariableDeclaration_S ConvertMTPReportValue2POU_VariableDeclaration(MTPReportValue_S mtpReportValue)
        {
            ObjectHelper.POU_VariableDeclaration_S pouVariableDeclaration = new ObjectHelper.POU_VariableDeclaration_S();
            if(mtpReportValue != null)
            {
                if(!string.IsNullOrEmpty(mtpReportValue.m_Name))
                {
                    pouVariableDeclaration.m_Name = mtpReportValue.m_Name;
                }

                pouVariableDeclaration.m_Namespace = "Zaldavio";
                if(!string.IsNullOrEmpty(mtpReportValue.m_Type))
                {
                    pouVariableDeclaration.m_Type = mtpReportValue.m_Type;
                }

                if(!string.IsNullOrEmpty(mtpReportValue.m_TagName))
                {
                    // Re-adds the quotes that the forward conversion strips, so "T101" is stored
                    // as "'T101'".
                    pouVariableDeclaration.m_ltFB_InitList.Add(new Tuple<string,string>("TagName", "'" + mtpReportValue.m_TagName + "'"));
                }
                else
                {
                    // The TagName entry is always written. An empty or null tag becomes "''",
                    // which the forward conversion reads back as an empty string.
                    pouVariableDeclaration.m_ltFB_InitList.Add(new Tuple<string,string>("TagName", "''"));
                }

                if(!string.IsNullOrEmpty(mtpReportValue.m_TagDescription))
                {
                    pouVariableDeclaration.m_ltFB_InitList.Add(new Tuple<string,string>("TagDescription", "'" + mtpReportValue.m_TagDescription + "'"));
                }
                else
                {
                    pouVariableDeclaration.m_ltFB_InitList.Add(new Tuple<string,string>("TagDescription", "''"));
                }

                pouVariableDeclaration.m_ltInitializerList = ObjectHelper.ConvertLDictionary2List(mtpReportValue.m_Initialization);
            }

            return pouVariableDeclaration;
        }

        /// <summary>
        /// Returns report values in the order of their assignReportValue calls, each indexed by its
        /// position. Procedure links come only from calls whose procedure name is a key in
        /// dName2ID.
        /// </summary>
        internal static List<MTPReportValue_S> GetlMTPReportValuesFromFB(List<ObjectHelper.POU_VariableDeclaration_S> lVariableDeclarations, List<ObjectHelper.POU_ImplementationElement_S> lImplementationElements_FBInit, Dictionary<string,int> dName2ID)
        {
            List<MTPReportValue_S> retVal = new List<MTPReportValue_S>();

            Dictionary<string,ObjectHelper.POU_VariableDeclaration_S> dName2ResultDeclarations = BuildDictionaryName2VariableDeclaration(lVariableDeclarations);

            Dictionary<string,List<int>> dVariable2ProcIDs = new Dictionary<string, List<int>>();

            // Captures the identifier before ".assignReportValue", case-sensitively:
            // "Proc1.assignReportValue" gives "Proc1".
            Regex reMethodCallProcInfo = new Regex(@"([\w\d_]+)\.assignReportValue");
            foreach(ObjectHelper.POU_ImplementationElement_S implElem in lImplementationElements_FBInit)
            {
                if(implElem.m_Type == ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall)
                {
                    Match m = reMethodCallProcInfo.Match(implElem.m_Method);
                    if(m.Success && m.Groups.Count >= 2)
                    {
                        string strProcName = m.Groups[1].Value;
                        if(!string.IsNullOrEmpty(strProcName) && dName2ID.ContainsKey(strProcName))
                        {
                            string strParameter = implElem.m_Parameter;
                            if(!string.IsNullOrEmpty(strParameter))
                            {
                                // Unwraps an address expression, with the prefix matched ignoring
                                // case: "ADR(rLevel)" becomes "rLevel" after this step and the
                                // trailing-parenthesis step below.
                                if(strParameter.ToLower().StartsWith("adr("))
                                {
                                    strParameter = strParameter.Substring(4).Trim();
                                }

                                if(strParameter.EndsWith(")"))
                                {
                                    strParameter = strParameter.Substring(0, strParameter.Length - 1).Trim();
                                }

                                // The entry is created before the ID check, so a variable whose
                                // procedures all have negative IDs still ends up with an empty
                                // list.
                                if(!dVariable2ProcIDs.ContainsKey(strParameter))
                                {
                                    dVariable2ProcIDs[strParameter] = new List<int>();
                                }

                                // Negative IDs are skipped, so they never appear in a report
                                // value's procedure list.
                                if(dName2ID[strProcName] >= 0)
                                {
                                    dVariable2ProcIDs[strParameter].Add(dName2ID[strProcName]);
                                }
                            }
                        }
                    }
                }
            }

            foreach(ObjectHelper.POU_ImplementationElement_S implElem in lImplementationElements_FBInit)
            {
                // Requires the method name to start with assignReportValue, so prefixed calls such
                // as "Proc1.assignReportValue" (match at index 5) are left out here. Each
                // qualifying call adds one record, so repeated calls add repeated entries.
                if(implElem.m_Type == ObjectHelper.POU_ImplementationElement_S.Type_E.MethodCall && implElem.m_Method.IndexOf("assignReportValue", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    string strParameter = implElem.m_Parameter;
                    if(!string.IsNullOrEmpty(strParameter))
                    {
                        if(strParameter.ToLower().StartsWith("adr("))
                        {
                            strParameter = strParameter.Substring(4).Trim();
                        }

                        if(strParameter.EndsWith(")"))
                        {
                            strParameter = strParameter.Substring(0, strParameter.Length - 1).Trim();
                        }

                        // Fallback when no declaration matches: the record carries only the
                        // parameter text as its name.
                        MTPReportValue_S mtpReportValue = new MTPReportValue_S();
                        mtpReportValue.m_Name = strParameter;
                        if(dName2ResultDeclarations.ContainsKey(strParameter))
                        {
                            mtpReportValue = ConvertPOU_VariableDeclaration2MTPReportValue(dName2ResultDeclarations[strParameter]);
                        }

                        // The lookup uses the record's name. After conversion, that name comes
                        // from the declaration rather than from the parameter text. The list
                        // instance held in the dictionary is assigned itself, so all records that
                        // share a name reference the same list.
                        if(dVariable2ProcIDs.ContainsKey(mtpReportValue.m_Name))
                        {
                            mtpReportValue.m_lProcedureIDs = dVariable2ProcIDs[mtpReportValue.m_Name];
                        }

                        // Zero-based position in the returned list, for example 0 for the first
                        // call found.
                        mtpReportValue.m_Index = retVal.Count;
                        retVal.Add(mtpReportValue);
                    }
                }
            }

            return retVal;
        }

        #endregion Methods
    }
}
