using BravoVex.Helper;
using BravoVex.UserInterface;
using System;
using static BravoVex.Helper.ObjectHelper;
using static BravoVex.UserInterface.CreateMTPServiceForm;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using System.Runtime.Serialization.Json;

namespace BravoVex.MTP_Service
{
    public partial class MTPService
    {
        #region ProcedureParameter related methods

        /// <summary>
        /// Builds the procedure parameter list from the FB_Init calls. Each assignProcedureParam
        /// call yields one entry, whose position in the result is its m_Index. An empty FB_Init
        /// list yields an empty result.
        /// </summary>
        internal static List<MTPProcedureParameter_S> GetlMTPProcedureParametersFromFB(List<POU_VariableDeclaration_S> lVariableDeclarations, List<POU_ImplementationElement_S> lImplementationElements_FBInit, Dictionary<String, Int32> dName2ID)
        {
            // normaly MTPParameters are declared as complete complex types so that following conversion is not necessary
            List<MTPProcedureParameter_S> lMTPProcedureParameters = new List<MTPProcedureParameter_S>();
            // Get all name infos from FB_Init
            //  - from AssignProcedureParam(VISAPi1Implementation.<Name>, ADR(<ParameterName>)
            //  - from declarations of the parameters
            //  i.e.
            // m_Procedure.AssignProcedureParam(Repeat, ADR(REPEAT));
            // The index of the MTPProcedureParameter is the index in the lMTPProcedureParameters list itself!!!!!!

            // build Dictionary for elements of lVariableDeclarations
            Dictionary<String, POU_VariableDeclaration_S> dName2VariableDeclaration = BuildDictionaryName2VariableDeclaration(lVariableDeclarations);
            // Parameter names are matched case-insensitively, so "Repeat" and "REPEAT" share one
            // entry and one ID list.
            Dictionary<String, List<Int32>> dProcedureParameterName2ProcedureIDs = new Dictionary<String, List<Int32>>(StringComparer.InvariantCultureIgnoreCase);
            // The match is case-sensitive, so only a lowercase "assignProcedureParam" preceded by
            // an instance name counts here. Group 1 is the instance name, e.g. "m_Procedure" in
            // "m_Procedure.assignProcedureParam".
            Regex regExInterface = new Regex("([\\w\\d_]+)\\.assignProcedureParam");
            // first pass to fill the dProcedureParameterName2ProcedureIDs dictionary
            foreach (POU_ImplementationElement_S ie in lImplementationElements_FBInit)
            {
                if (ie.m_Type == POU_ImplementationElement_S.Type_E.MethodCall)
                {
                    Match match = regExInterface.Match(ie.m_Method);
                    if ((match.Success == true) && (match.Groups.Count >= 2))
                    {
                        // Get the procedure ID from the instance name - 
                        //    the name is the Parameter of POU_ImplementationElement_S Element for this method
                        String strInstanceName = match.Groups[1].Value;
                        if (String.IsNullOrEmpty(strInstanceName) == false)
                        {
                            // Instances missing from dName2ID are ignored and add no entry for
                            // their parameter.
                            if (dName2ID.ContainsKey(strInstanceName))
                            {
                                String strParameterName = ie.m_Parameter;
                                // remove "ADR(" at the beginning of parameter string if exists
                                if (String.IsNullOrEmpty(strParameterName) == false)
                                {
                                    // Only the prefix is compared in lower case, so "ADR(", "adr("
                                    // and "Adr(" are all stripped. For example, "ADR(REPEAT)"
                                    // becomes "REPEAT" after both trims.
                                    if (strParameterName.ToLower().StartsWith("adr(") == true)
                                    {
                                        strParameterName = strParameterName.Substring(4).Trim();
                                    }
                                    // remove ")" at the end of parameter string if exists
                                    if (strParameterName.EndsWith(")") == true)
                                    {
                                        strParameterName = strParameterName.Substring(0, strParameterName.Length - 1).Trim();
                                    }


                                    // The entry is created even when no ID is added below. A
                                    // parameter used only by procedures with negative IDs
                                    // therefore still gets an empty ID list rather than none.
                                    if (dProcedureParameterName2ProcedureIDs.ContainsKey(strParameterName) == false)
                                    {
                                        dProcedureParameterName2ProcedureIDs[strParameterName] = new List<Int32>();
                                    }
                                    // if the instance name (= Procedure has negative ID 
                                    // keep the parameter 
                                    // it could happen that this parameter is usede with two procedures one with negative ID
                                    // it is my understanding that in this case we have to keep this parameter as MTPProcedureParameter elemet 
                                    // in the MTPService interface
                                    if (dName2ID[strInstanceName] >= 0)
                                    {
                                        // The same parameter assigned twice to one procedure adds
                                        // that ID twice; no duplicate check is made.
                                        dProcedureParameterName2ProcedureIDs[strParameterName].Add(dName2ID[strInstanceName]);
                                    }
                                }
                            }


                        }
                    }
                }
            }
            // second pass 
            // use all members of lVariableDeclarations and get all AssignProcedureParam(<Procedurename>, ADR(<Parametername>)
            // to create ProcedureParameter_V1_5 with name and if assigned ProcedureIDs
            foreach (POU_ImplementationElement_S ie in lImplementationElements_FBInit)
            {
                // This pass only takes method names that begin with "assignProcedureParam", in any
                // case. Every such call creates a new entry, so repeated calls produce repeated
                // parameters.
                if ((ie.m_Type == POU_ImplementationElement_S.Type_E.MethodCall) && (ie.m_Method.IndexOf("assignProcedureParam", StringComparison.OrdinalIgnoreCase) == 0))
                {
                    String strParameterName = ie.m_Parameter;
                    // remove "ADR(" at the beginning of parameter string if exists
                    if (String.IsNullOrEmpty(strParameterName) == false)
                    {
                        if (strParameterName.ToLower().StartsWith("adr(") == true)
                        {
                            strParameterName = strParameterName.Substring(4).Trim();
                        }
                        // remove ")" at the end of parameter string if exists
                        if (strParameterName.EndsWith(")") == true)
                        {
                            strParameterName = strParameterName.Substring(0, strParameterName.Length - 1).Trim();
                        }

                        MTPProcedureParameter_S mtpProcedureParameter = new MTPProcedureParameter_S();
                        // This parameter text, with any "ADR(...)" removed, is the name used when
                        // no declaration is found. It is also the key for the ID lookup below.
                        mtpProcedureParameter.m_Name = strParameterName;
                        // When a declaration exists, the converted declaration replaces the object
                        // created above, including its name.
                        if (dName2VariableDeclaration.ContainsKey(strParameterName))
                        {
                            // convert the declaration
                            mtpProcedureParameter = ConvertPOU_VariableDeclaration2MTPProcedureParameter(dName2VariableDeclaration[strParameterName]);
                        }
                        // find ids in created dProcedureParameterName2ProcedureIDs dictionary
                        if (dProcedureParameterName2ProcedureIDs.ContainsKey(mtpProcedureParameter.m_Name))
                        {
                            // set ids
                            mtpProcedureParameter.m_lProcedureIDs = dProcedureParameterName2ProcedureIDs[mtpProcedureParameter.m_Name];
                        }

                        // The index must equal the position in the result list, because callers
                        // identify parameters by that position.
                        mtpProcedureParameter.m_Index = lMTPProcedureParameters.Count;
                        lMTPProcedureParameters.Add(mtpProcedureParameter);
                    }


                }
            }
            return lMTPProcedureParameters;
        }


        #endregion
    }
}
