/*
 * Converts between a parsed variable declaration and an MTPProcedureParameter_S in both
 * directions, by the same scheme as the config-parameter conversions. Name and type are copied,
 * TagName and TagDescription travel as quoted init-list entries, and the initializer list maps to
 * m_Initialization. Writing a parameter and reading it back gives the same tag strings, with an
 * empty tag stored as two quotes.
 */
using System;
using System.Collections.Generic;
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
        /// A null declaration gives a default record. The type is returned without its namespace.
        /// Setting m_Namespace below changes the caller's declaration, not the result.
        /// </summary>
        internal static MTPProcedureParameter_S ConvertPOU_VariableDeclaration2MTPProcedureParameter(ObjectHelper.POU_VariableDeclaration_S pouVariableDeclaration)
        {
            MTPProcedureParameter_S mtpProcedureParameter = new MTPProcedureParameter_S();
            if (pouVariableDeclaration != null)
            {
                if (!string.IsNullOrEmpty(pouVariableDeclaration.m_Name))
                {
                    mtpProcedureParameter.m_Name = pouVariableDeclaration.m_Name;
                }
                pouVariableDeclaration.m_Namespace = "Festopatoolkit";
                if (!string.IsNullOrEmpty(pouVariableDeclaration.m_Type))
                {
                    mtpProcedureParameter.m_Type = ObjectHelper.RemoveNamespaceFromType(pouVariableDeclaration.m_Type);
                }
                List<Tuple<string, string>> ltFB_InitParameters = ObjectHelper.GetPOU_VariableDeclaration_InitLists(pouVariableDeclaration);
                if (ltFB_InitParameters != null)
                {
                    foreach (Tuple<string, string> tFB_InitParameter in ltFB_InitParameters)
                    {
                        // Keys match in any letter case, and any init entry other than the two tag
                        // keys is ignored.
                        switch (tFB_InitParameter.Item1.ToLower())
                        {
                            case "tagname":
                                // Strips the surrounding quotes, so "'P1'" becomes "P1" and "''"
                                // becomes empty; the value must be at least two characters long.
                                mtpProcedureParameter.m_TagName = tFB_InitParameter.Item2.Substring(1, tFB_InitParameter.Item2.Length - 2);
                                break;
                            case "tagdescription":
                                mtpProcedureParameter.m_TagDescription = tFB_InitParameter.Item2.Substring(1, tFB_InitParameter.Item2.Length - 2);
                                break;
                            default:
                                break;
                        }
                    }
                }
                mtpProcedureParameter.m_Initialization = ObjectHelper.ConvertList2LDictionary(pouVariableDeclaration.m_ltInitializerList, false);
            }
            return mtpProcedureParameter;
        }

        /// <summary>
        /// Always writes both tag entries in quotes, with "''" for a missing tag, so the reverse
        /// conversion can strip one character from each end. A null parameter gives a default
        /// declaration.
        /// </summary>
        internal static ObjectHelper.POU_VariableDeclaration_S ConvertMTPProcedureParameter2POU_VariableDeclaration(MTPProcedureParameter_S mtpProcedureParameter)
        {
            ObjectHelper.POU_VariableDeclaration_S pouVariableDeclaration = new ObjectHelper.POU_VariableDeclaration_S();
            if (mtpProcedureParameter != null)
            {
                if (!string.IsNullOrEmpty(mtpProcedureParameter.m_Name))
                {
                    pouVariableDeclaration.m_Name = mtpProcedureParameter.m_Name;
                }
                pouVariableDeclaration.m_Namespace = "Festopatoolkit";
                if (!string.IsNullOrEmpty(mtpProcedureParameter.m_Type))
                {
                    // Copied without a namespace prefix; the namespace is set separately in
                    // m_Namespace.
                    pouVariableDeclaration.m_Type = mtpProcedureParameter.m_Type;
                }
                if (!string.IsNullOrEmpty(mtpProcedureParameter.m_TagName))
                {
                    pouVariableDeclaration.m_ltFB_InitList.Add(new Tuple<string, string>("TagName", "'" + mtpProcedureParameter.m_TagName + "'"));
                }
                else
                {
                    pouVariableDeclaration.m_ltFB_InitList.Add(new Tuple<string, string>("TagName", "''"));
                }
                if (!string.IsNullOrEmpty(mtpProcedureParameter.m_TagDescription))
                {
                    pouVariableDeclaration.m_ltFB_InitList.Add(new Tuple<string, string>("TagDescription", "'" + mtpProcedureParameter.m_TagDescription + "'"));
                }
                else
                {
                    pouVariableDeclaration.m_ltFB_InitList.Add(new Tuple<string, string>("TagDescription", "''"));
                }
                // Initial values are rebuilt from the dictionary form kept in m_Initialization.
                pouVariableDeclaration.m_ltInitializerList = ObjectHelper.ConvertLDictionary2List(mtpProcedureParameter.m_Initialization);
            }
            return pouVariableDeclaration;
        }
    }
}
