using System;
using System.Collections.Generic;
using System.Windows.Forms;
using _3S.CoDeSys.LogicalView;
using _3S.CoDeSys.ObjectManager;
using _3S.CoDeSys.DeviceObject;
using _3S.CoDeSys.VisualElement;
using _3S.CoDeSys.VisualObject;
using _3S.CoDeSys.VisualElementRepository;
using _3S.CoDeSys.ImagePool;
using _3S.CoDeSys.Utilities;
using _3S.CoDeSys.Core;
using _3S.CoDeSys.LogicalView.Extensibility;
using _3S.CoDeSys.TextList;
using _3S.CoDeSys.LanguageModelUtilities;
using _3S.CoDeSys.SymbolConfigObject;
using _3S.CoDeSys.ApplicationObject;
using Newtonsoft.Json;
using System.IO;
using _3S.CoDeSys.PLCopenXML;
using _3S.CoDeSys.POUObject;
using _3S.CoDeSys.ImplementationObject;
using System.Linq;
using _3S.CoDeSys.MethodObject;
using _3S.CoDeSys.GVLObject;
using _3S.CoDeSys.InterfaceObject;
using System.Xml.Serialization;
using _3S.CoDeSys.TextDocument;
using _3S.CoDeSys.VarDeclObject;

namespace BravoVex.Helper
{
    partial class ObjectHelper
    {

        #region POU_VariableDeclaration_APIs



        /// <summary>
        /// This function adds, changes, or removes, depending on which objects are given into the function, a POU_VariableDeclaration over the pouInterface which contains a POU interface as string.
        /// If pouVariableDeclaration_Old contains no object, then nothing bad happens and the source code of pouInterface will be left without changes.
        /// If pouVariableDeclaration_New contains no object, then nothing bad happens and the POU_VariableDeclaration will be removed from the source code of pouInterface.
        /// If both objects are correct then the POU_VariableDeclaration will be modified.
        /// Only the first occurence of the POU_VariableDeclaration which has the same name and type, will be changed.
        /// </summary>
        /// <param name="pouInterface">Pointer on the source code of an POU interface</param>
        /// <param name="pouVariableDeclaration_Old">Contains all information about the old POU_VariableDeclaration.</param>
        /// <param name="pouVariableDeclaration_New">Contains all information about the new POU_VariableDeclaration.</param>
        /// <param name="compareOnlyName">If set to true, then only the variable name will be compared. Type and attributes will be ignored.</param>
        public static void EditPOU_VariableDeclaration(ref string pouInterface, POU_VariableDeclaration_S pouVariableDeclaration_Old, POU_VariableDeclaration_S pouVariableDeclaration_New, bool compareOnlyName = false)
        {
            if (pouInterface == null)
            {
                // Every early return below leaves pouInterface unchanged.
                return;
            }
            if (pouVariableDeclaration_Old == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(pouVariableDeclaration_Old.m_Name))
            {
                return;
            }
            // Without a type, a match is only possible when compareOnlyName is set. Otherwise the
            // regex would need an empty type part, so the call returns here.
            if (string.IsNullOrEmpty(pouVariableDeclaration_Old.m_Type) && !compareOnlyName)
            {
                return;
            }


            string sInterface_Part1 = "";
            string sInterface_Part2 = "";

            //Search the substring which contains the POU_VariableDeclaration
            System.Text.RegularExpressions.Regex rx; //Search and match pou variable declarations like the following examples (first examples has a tab, second example has 4 spaces): "  <tab>VarName   <tab>: <tab>VarType     <tab>:= <tab>1;" or "    VarName      :           VarType       :=      1   ;"
            if (compareOnlyName == true)
            {
                // Regex.Escape makes the name match literally, so characters such as '.' or '[' in
                // a name are not read as regex syntax. The comparison ignores case, and only the
                // first match in the text is used.
                rx = new System.Text.RegularExpressions.Regex("([\\t ]*)(?<!\\w)" + System.Text.RegularExpressions.Regex.Escape(pouVariableDeclaration_Old.m_Name) + "[\\t ]*:[\\t ]*", System.Text.RegularExpressions.RegexOptions.IgnoreCase); //"  <tab>VarName   <tab>:" or "    VarName      :"
            }
            else
            {
                // The type must follow the colon directly, apart from tabs and spaces. The old
                // type is escaped and compared without case, the same as the name.
                rx = new System.Text.RegularExpressions.Regex("([\\t ]*)(?<!\\w)" + System.Text.RegularExpressions.Regex.Escape(pouVariableDeclaration_Old.m_Name) + "[\\t ]*:[\\t ]*" + System.Text.RegularExpressions.Regex.Escape(pouVariableDeclaration_Old.m_Type), System.Text.RegularExpressions.RegexOptions.IgnoreCase); //"  <tab>VarName   <tab>: <tab>VarType" or "    VarName      :           VarType"
            }

            System.Text.RegularExpressions.Match rxMatch = rx.Match(pouInterface);

            // No matching declaration means the text is left unchanged.
            if (rxMatch.Success == false)
            {
                return;
            }

            //Check if the POU declaration has an attribute
            int indexOf_LeftBracket = -1;
            string attribute = "";
            if (ParseForPOU_VariableDeclaration_Attribute(pouInterface, rxMatch.Index, ref indexOf_LeftBracket, ref attribute) == true)
            {
                sInterface_Part1 = pouInterface.Substring(0, indexOf_LeftBracket);
            }
            else
            {
                sInterface_Part1 = pouInterface.Substring(0, rxMatch.Index);
            }


            // The declaration ends at the first semicolon after the match, and the removal runs up
            // to the line feed after that semicolon. This means a trailing comment on the same
            // line is removed too, and Part2 starts at the next line.
            int indexOf_Semicolon = pouInterface.IndexOf(";", rxMatch.Index + rxMatch.Length);
            if (indexOf_Semicolon >= 0)
            {
                int indexOf_LineFeed = pouInterface.IndexOf("\n", indexOf_Semicolon); //GetIndex of line feed which ends the POU_VariableDeclaration
                if (indexOf_LineFeed >= 0)
                {
                    sInterface_Part2 = pouInterface.Substring(indexOf_LineFeed + 1); //Catch the rest of the string
                }
            }

            //Build new POU_VariableDeclaration string after cutting off the old one of the POU interface code.
            string sPOU_VariableDeclaration = BuildPOU_VariableDeclaration(pouVariableDeclaration_New);


            //Change declaration
            if (!string.IsNullOrEmpty(sPOU_VariableDeclaration))
            { //Add one indent (4 spaces)
                // The indent is added only when a new declaration exists. A deletion therefore
                // leaves Part1 and Part2 joined with no stray spaces.
                sPOU_VariableDeclaration = "    " + sPOU_VariableDeclaration;
            }
            // The result is Part1 + new declaration + Part2. With a null or empty new declaration
            // this removes the old one.
            pouInterface = sInterface_Part1;
            pouInterface = pouInterface + sPOU_VariableDeclaration;
            pouInterface = pouInterface + sInterface_Part2;
        }

        /// <summary>
        /// This function removes a POU_VariableDeclaration over the pouInterface which contains a POU interface as string.
        /// If pouVariableDeclaration contains no object, then nothing bad happens and the source code of pouInterface will be left unchanged.
        /// If only the first occurence of the POU_VariableDeclaration which has the same name and type, will be removed.
        /// </summary>
        /// <param name="pouInterface">Pointer on the source code of an POU interface</param>
        /// <param name="pouVariableDeclaration">Contains all information about an POU_VariableDeclaration.</param>
        /// <param name="compareOnlyName">If set to true, then only the variable name will be compared. Type and attributes will be ignored.</param>
        public static void DeletePOU_VariableDeclaration(ref string pouInterface, POU_VariableDeclaration_S pouVariableDeclaration, bool compareOnlyName = false)
        {
            // Passing null as the new declaration makes EditPOU_VariableDeclaration cut the old
            // declaration out without putting anything in its place.
            ObjectHelper.EditPOU_VariableDeclaration(ref pouInterface, pouVariableDeclaration, null, compareOnlyName); //Delete POU_VariableDeclaration by setting null as pouVariableDeclaration_New
        }



        /// <summary>
        /// This function cuts away the namespace (Prefix before the ".")
        /// </summary>
        /// <param name="stType"></param>
        /// <returns></returns>
        public static string RemoveNamespaceFromType(string stType)
        {
            // Only the part after the last dot is kept. Example: "Lib.Sub.MyType" becomes
            // "MyType", and "MyType" is returned unchanged.
            int index = stType.LastIndexOf(".");
            if (index < 0)
            {
                return stType;
            }
            return stType.Substring(index + 1);
        }

        /// <summary>
        /// This function filters a list of POU_VariableDeclaration_S and extracts all POU_VariableDeclaration_Ss which are in lPOU_VariableDeclarations and has the a type which is in lWhitelist_Types.
        /// Note: Every returned POU_VariableDeclaration_S has also a type attribute =)
        /// Note2: If a type of POU_VariableDeclaration_S contains a namespace, then this can only be found by the type with namespace or the type without namespace if ignoreNamespaces is enabled
        /// </summary>
        /// <param name="lPOU_VariableDeclarations"></param>
        /// <param name="lWhitelist_Types"></param>
        /// <param name="ignoreNamespaces">If true then the POU_VariableDeclaration_S.m_Type will be treaten as it has no namespace for the filtering and only the type name will be compared. On false it will be compared inkluding the namespace.</param>
        /// <returns></returns>
        public static List<POU_VariableDeclaration_S> FilterPOU_VariableDeclarations(List<POU_VariableDeclaration_S> lPOU_VariableDeclarations, List<string> lWhitelist_Types, bool ignoreNamespaces)
        {
            List<POU_VariableDeclaration_S> lPOU_VariableDeclarations_Filtered = new List<POU_VariableDeclaration_S>();

            // A null or empty whitelist gives an empty result, not the unfiltered list.
            if (lPOU_VariableDeclarations == null) { return lPOU_VariableDeclarations_Filtered; }
            if (lWhitelist_Types == null) { return lPOU_VariableDeclarations_Filtered; }
            if (lWhitelist_Types.Count == 0) { return lPOU_VariableDeclarations_Filtered; }

            if (ignoreNamespaces)
            { //types have no namespaces
                foreach (POU_VariableDeclaration_S pouVarDecl in lPOU_VariableDeclarations)
                {
                    // Only the declaration's type loses its namespace here, not the whitelist. A
                    // whitelist entry such as "Lib.MyType" can therefore never match in this
                    // branch. The comparison ignores case.
                    if (lWhitelist_Types.Contains(RemoveNamespaceFromType(pouVarDecl.m_Type), StringComparer.OrdinalIgnoreCase) == true)
                    {
                        // The result holds the values returned by CloneWithType, not the elements
                        // of the input list.
                        lPOU_VariableDeclarations_Filtered.Add(pouVarDecl.CloneWithType());
                    }
                }
            }
            else
            {
                //types have namespaces
                foreach (POU_VariableDeclaration_S pouVarDecl in lPOU_VariableDeclarations)
                {
                    // The type must equal a whitelist entry in full, including any namespace,
                    // ignoring case.
                    if (lWhitelist_Types.Contains(pouVarDecl.m_Type, StringComparer.OrdinalIgnoreCase) == true)
                    {
                        lPOU_VariableDeclarations_Filtered.Add(pouVarDecl.CloneWithType());
                    }
                }
            }

            return lPOU_VariableDeclarations_Filtered;
        }

        /// <summary>
        /// This function returns all POU_VariableDeclaration_Ss from an object as a list.
        /// This function reads the object from the object manager. So it has only access to the except stuff.
        /// Note: The list is empty if no POU_VariableDeclaration_Ss could be found!
        /// </summary>
        /// <param name="projectHandle"></param>
        /// <param name="objectGuid"></param>
        /// <returns></returns>
        public static List<POU_VariableDeclaration_S> GetPOUObjectVariableDeclarations(int projectHandle, Guid objectGuid)
        {
            List<POU_VariableDeclaration_S> lPOU_VariableDeclarations = new List<POU_VariableDeclaration_S>();
            List<POU_VariableDeclaration_S> lPOU_VariableDeclarations_TEMP = null;
            string POU_Interface = ""; //string which contains the complete pou interface
            POU_Interface = ObjectHelper.GetPOU_InterfaceText(projectHandle, objectGuid);
            // Empty interface text returns an empty list, not null.
            if (String.IsNullOrEmpty(POU_Interface) == true)
            {
                return lPOU_VariableDeclarations;
            }
            // The object's name is handed to the parser together with its text and guid.
            string sObjectName = ObjectHelper.GetMetaObject(projectHandle, objectGuid).Name;

            // The last argument is false for POU sources and true only for GVL sources.
            lPOU_VariableDeclarations_TEMP = ObjectHelper.ParseForPOU_VariableDeclarations(POU_Interface, objectGuid, sObjectName
                , false);

            if (lPOU_VariableDeclarations_TEMP == null)
            {
                return lPOU_VariableDeclarations;
            }

            lPOU_VariableDeclarations.AddRange(lPOU_VariableDeclarations_TEMP);


            return lPOU_VariableDeclarations;
        }

        /// <summary>
        /// This function returns all POU_VariableDeclaration_Ss from an object, which has the defined type, as a list.
        /// This function reads the object from the object manager. So it has only access to the except stuff.
        /// Note: The list is empty if no POU_VariableDeclaration_Ss could be found!
        /// </summary>
        /// <param name="projectHandle"></param>
        /// <param name="objectGuid"></param>
        /// <param name="stType">Type as string</param>
        /// <param name="ignoreNamespaces">If true, then only the type name will be compared and namespaces will be ignored.</param>
        /// <returns></returns>
        public static List<POU_VariableDeclaration_S> GetPOUObjectVariableDeclarationsForType(int projectHandle, Guid objectGuid, string stType, bool ignoreNamespaces)
        {
            List<POU_VariableDeclaration_S> lPOU_VariableDeclarations_All = ObjectHelper.GetPOUObjectVariableDeclarations(projectHandle, objectGuid);

            if (lPOU_VariableDeclarations_All == null)
            {
                return null;
            }

            List<string> lTypes = new List<string>();
            // The single type is wrapped in a list so that the shared filter can be reused.
            lTypes.Add(stType);

            return ObjectHelper.FilterPOU_VariableDeclarations(lPOU_VariableDeclarations_All, lTypes, ignoreNamespaces);
        }


        /// <summary>
        /// This function returns all POU_VariableDeclaration_Ss from all objects a list.
        /// This function reads the object from the object manager. So it has only access to the except stuff.
        /// Note: The list is empty if no POU_VariableDeclaration_Ss could be found!
        /// </summary>
        /// <param name="projectHandle"></param>
        /// <returns></returns>
        public static List<POU_VariableDeclaration_S> GetAllPOUObjectVariableDeclarations(int projectHandle)
        {
            List<POU_VariableDeclaration_S> lPOU_VariableDeclarations = new List<POU_VariableDeclaration_S>();
            List<Guid> lPOU_ObjectGuids = ObjectHelper.GetAllPOUObjectGuids(projectHandle);
            if (lPOU_ObjectGuids == null)
            {
                return lPOU_VariableDeclarations;
            }
            List<POU_VariableDeclaration_S> lPOU_VariableDeclarations_TEMP = null;
            string lPOU_Interface = "";
            foreach (Guid objectGuid in lPOU_ObjectGuids)
            {
                lPOU_Interface = ObjectHelper.GetPOU_InterfaceText(projectHandle, objectGuid);
                if (String.IsNullOrEmpty(lPOU_Interface) == false)
                {
                    //getting the object name and add it to the parsing for the variables
                    string sObjectName = ObjectHelper.GetMetaObject(projectHandle, objectGuid).Name;
                    lPOU_VariableDeclarations_TEMP = ObjectHelper.ParseForPOU_VariableDeclarations(lPOU_Interface, objectGuid, sObjectName
                        , false);

                    if (lPOU_VariableDeclarations_TEMP != null)
                    {
                        lPOU_VariableDeclarations.AddRange(lPOU_VariableDeclarations_TEMP);
                    }
                }
            }

            return lPOU_VariableDeclarations;
        }

        /// <summary>
        /// This function returns all POU_VariableDeclaration_Ss from all objects, with the defined types, as a list.
        /// This function reads the object from the object manager. So it has only access to the except stuff.
        /// Note: The list is empty if no POU_VariableDeclaration_Ss could be found!
        /// </summary>
        /// <param name="projectHandle"></param>
        /// <param name="lTypes">List of typenames</param>
        /// <param name="ignoreNamespaces">If true, then only the type name will be compared and namespaces will be ignored.</param>
        /// <returns></returns>
        public static List<POU_VariableDeclaration_S> GetAllPOUObjectVariableDeclarationsForType(int projectHandle, List<string> lTypes, bool ignoreNamespaces)
        {
            List<POU_VariableDeclaration_S> lPOU_VariableDeclarations_All = ObjectHelper.GetAllPOUObjectVariableDeclarations(projectHandle);

            if (lPOU_VariableDeclarations_All == null)
            {
                return null;
            }


            return ObjectHelper.FilterPOU_VariableDeclarations(lPOU_VariableDeclarations_All, lTypes, ignoreNamespaces);
        }

        /// <summary>
        /// This function returns all POU_VariableDeclaration_Ss from all GVLs a list.
        /// This function reads the object from the object manager. So it has only access to the except stuff.
        /// Note: The list is empty if no POU_VariableDeclaration_Ss could be found!
        /// </summary>
        /// <param name="projectHandle"></param>
        /// <returns></returns>
        public static List<POU_VariableDeclaration_S> GetAllGlobalVariableListVariableDeclarations(int projectHandle)
        {
            List<POU_VariableDeclaration_S> lPOU_VariableDeclarations = new List<POU_VariableDeclaration_S>();
            List<Guid> lGlobalVariableList_ObjectGuids = ObjectHelper.GetAllGlobalVariableListGuids(projectHandle);
            if (lGlobalVariableList_ObjectGuids == null)
            {
                return lPOU_VariableDeclarations;
            }
            List<POU_VariableDeclaration_S> lPOU_VariableDeclarations_TEMP = null;
            string lGlobalVariableList_Interface = "";
            foreach (Guid objectGuid in lGlobalVariableList_ObjectGuids)
            {
                lGlobalVariableList_Interface = ObjectHelper.GetGlobalVariableList_InterfaceText(projectHandle, objectGuid);
                if (String.IsNullOrEmpty(lGlobalVariableList_Interface) == false)
                {
                    //getting the object name and add it to the parsing for the variables
                    string sObjectName = ObjectHelper.GetMetaObject(projectHandle, objectGuid).Name;
                    // true marks these as GVL sources, unlike the POU parsing, which passes false.
                    lPOU_VariableDeclarations_TEMP = ObjectHelper.ParseForPOU_VariableDeclarations(lGlobalVariableList_Interface, objectGuid, sObjectName
                        , true);

                    if (lPOU_VariableDeclarations_TEMP != null)
                    {
                        lPOU_VariableDeclarations.AddRange(lPOU_VariableDeclarations_TEMP);
                    }
                }
            }


            return lPOU_VariableDeclarations;
        }

        /// <summary>
        /// This function returns all POU_VariableDeclaration_Ss from all GVLs, with the defined types, as a list.
        /// This function reads the object from the object manager. So it has only access to the except stuff.
        /// Note: The list is empty if no POU_VariableDeclaration_Ss could be found!
        /// </summary>
        /// <param name="projectHandle"></param>
        /// <param name="lTypes">List of typenames</param>
        /// <param name="ignoreNamespaces">If true, then only the type name will be compared and namespaces will be ignored.</param>
        /// <returns></returns>
        public static List<POU_VariableDeclaration_S> GetAllGlobalVariableListVariableDeclarationsForType(int projectHandle, List<string> lTypes, bool ignoreNamespaces)
        {
            List<POU_VariableDeclaration_S> lPOU_VariableDeclarations_All = ObjectHelper.GetAllGlobalVariableListVariableDeclarations(projectHandle);

            if (lPOU_VariableDeclarations_All == null)
            {
                return null;
            }


            return ObjectHelper.FilterPOU_VariableDeclarations(lPOU_VariableDeclarations_All, lTypes, ignoreNamespaces);
        }




        /// <summary>
        /// This function returns all POU_VariableDeclaration_Ss from all objects and GVLs as a list.
        /// Note: The list is empty if no POU_VariableDeclaration_Ss could be found!
        /// </summary>
        /// <param name="projectHandle"></param>
        /// <returns></returns>
        public static List<POU_VariableDeclaration_S> GetAllVariableDeclarations(int projectHandle)
        {
            List<POU_VariableDeclaration_S> lPOU_VariableDeclarations = new List<POU_VariableDeclaration_S>();

            //##### Read all from POUs and add them
            List<POU_VariableDeclaration_S> lPOU_VariableDeclarations_TEMP = ObjectHelper.GetAllPOUObjectVariableDeclarations(projectHandle);
            if (lPOU_VariableDeclarations_TEMP != null)
            {
                lPOU_VariableDeclarations.AddRange(lPOU_VariableDeclarations_TEMP);
            }

            //##### Read all from GVL and add them
            List<POU_VariableDeclaration_S> lGlobalVariableList_VariableDeclarations_TEMP = ObjectHelper.GetAllGlobalVariableListVariableDeclarations(projectHandle);
            if (lGlobalVariableList_VariableDeclarations_TEMP != null)
            {
                lPOU_VariableDeclarations.AddRange(lGlobalVariableList_VariableDeclarations_TEMP);
            }



            return lPOU_VariableDeclarations;
        }

        /// <summary>
        /// This function returns all POU_VariableDeclaration_Ss with the eefined types from all objects and GVLs as a list.
        /// Note: The list is empty if no POU_VariableDeclaration_Ss could be found!
        /// </summary>
        /// <param name="projectHandle"></param>
        /// <param name="lTypes">List of typenames</param>
        /// <param name="ignoreNamespaces">If true, then only the type name will be compared and namespaces will be ignored.</param>
        /// <returns></returns>
        public static List<POU_VariableDeclaration_S> GetAllVariableDeclarationsForType(int projectHandle, List<string> lTypes, bool ignoreNamespaces)
        {
            List<POU_VariableDeclaration_S> lPOU_VariableDeclarations = new List<POU_VariableDeclaration_S>();

            //##### Read all from POUs and add them
            List<POU_VariableDeclaration_S> lPOU_VariableDeclarations_TEMP = ObjectHelper.GetAllPOUObjectVariableDeclarationsForType(projectHandle, lTypes, ignoreNamespaces);
            if (lPOU_VariableDeclarations_TEMP != null)
            {
                lPOU_VariableDeclarations.AddRange(lPOU_VariableDeclarations_TEMP);
            }

            //##### Read all from GVL and add them
            List<POU_VariableDeclaration_S> lGlobalVariableList_VariableDeclarations_TEMP = ObjectHelper.GetAllGlobalVariableListVariableDeclarationsForType(projectHandle, lTypes, ignoreNamespaces);
            if (lGlobalVariableList_VariableDeclarations_TEMP != null)
            {
                lPOU_VariableDeclarations.AddRange(lGlobalVariableList_VariableDeclarations_TEMP);
            }



            return lPOU_VariableDeclarations;
        }



        /// <summary>
        /// This function trys to find by a path and its type (full name with namespace(s)) a variable declaration in lPOU_VariableDeclarations
        /// e.g. System.String.Length -> String and Length needed. For this a path gets parsed and searched in lPOU_VariableDeclarations.
        /// </summary>
        /// <param name="fullPath"></param>
        /// <param name="lPOU_VariableDeclarations"></param>
        /// <param name="hasFound"></param>
        /// <returns></returns>
        public static List<POU_VariableDeclaration_S> GetVariableDeclarationsFromPath(string fullPath, List<POU_VariableDeclaration_S> lPOU_VariableDeclarations, bool tryGVLWithoutNamespace, ref bool hasFound)
        {
            hasFound = false;

            List<POU_VariableDeclaration_S> lPOU_VariableDeclarations_Found = new List<POU_VariableDeclaration_S>();
            if (string.IsNullOrEmpty(fullPath))
            {
                return lPOU_VariableDeclarations_Found;
            }
            if (lPOU_VariableDeclarations == null)
            {
                return lPOU_VariableDeclarations_Found;
            }

            string[] sArray = fullPath.Split('.');
            if (sArray == null || sArray.Count() < 1)
            {
                return lPOU_VariableDeclarations_Found;
            }
            if (sArray.Count() == 1)
            {
                // A single segment such as "Counter" becomes {"", "Counter"}. Its lookup then has
                // an empty path and can only succeed through the GVL fallback in
                // GetVariableDeclarationFromPathAndName.
                sArray = new string[] { "", sArray[0] };
            }


            // The first segment is the path of the first lookup. After that, each found variable's
            // type becomes the path for the next segment. Example: "GVL_Main.Axis.Pos" looks up
            // Axis with path "GVL_Main", then looks up Pos with path set to Axis's m_Type.
            string sPath = sArray[0]; //Because the first element has no reference
            string sName = "";
            POU_VariableDeclaration_S pouVarDecl = null;
            // hasFound starts as true and is cleared by the first segment that cannot be resolved.
            // The list then holds only the declarations resolved before that segment.
            hasFound = true;
            for(int i = 1; i < sArray.Count(); i++)
            {
                sName = sArray[i];
                pouVarDecl = ObjectHelper.GetVariableDeclarationFromPathAndName(sPath, sName, lPOU_VariableDeclarations, tryGVLWithoutNamespace);
                if(pouVarDecl == null)
                {
                    hasFound = false;
                    break;
                }

                lPOU_VariableDeclarations_Found.Add(pouVarDecl);
                sPath = pouVarDecl.m_Type;
            }



            //If the path could not be traversed, then
            //retry if wanted without full arry. Means that the global variable list name has to be added fix as the namespace
            if((hasFound == false) && (tryGVLWithoutNamespace == true))
            {
                // The retry starts at index 0 with an empty path, so the first segment is itself
                // looked up as a GVL variable name. Example: "Counter.Value" finds Counter in any
                // GVL, then finds Value with path set to Counter's type.
                lPOU_VariableDeclarations_Found.Clear();
                sPath = ""; //Because the first element has no reference
                hasFound = true;
                for (int i = 0; i < sArray.Count(); i++)
                {
                    sName = sArray[i];
                    pouVarDecl = ObjectHelper.GetVariableDeclarationFromPathAndName(sPath, sName, lPOU_VariableDeclarations, tryGVLWithoutNamespace);
                    if (pouVarDecl == null)
                    {
                        hasFound = false;
                        break;
                    }

                    lPOU_VariableDeclarations_Found.Add(pouVarDecl);
                    sPath = pouVarDecl.m_Type;
                }
            }




            return lPOU_VariableDeclarations_Found;
        }

        /// <summary>
        /// This function tries to find a variable declaration by a path and name.
        /// e.g. GlobalVariableList.PositionCounter and a GlobalVariableList called "GlobalVariableList" would be a valid path and name for a variable declaration of GlobalVariableList which has a name PositionCounter.
        /// e.g. if best guess GVL filtering should be used (tryGVLWithoutNamespace = true), then even without splitting the GVL the same path and name could be used for the GVL said example.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="name"></param>
        /// <param name="lPOU_VariableDeclarations"></param>
        /// <param name="tryGVLWithoutNamespace"></param>
        /// <returns></returns>
        public static POU_VariableDeclaration_S GetVariableDeclarationFromPathAndName(string path, string name, List<POU_VariableDeclaration_S> lPOU_VariableDeclarations, bool tryGVLWithoutNamespace)
        {
            if (String.IsNullOrEmpty(name))
            {
                return null;
            }
            if(lPOU_VariableDeclarations == null)
            {
                return null;
            }

            // An empty path skips the path search, so only the GVL fallback can find a result.
            if (String.IsNullOrEmpty(path) == false)
            {
                foreach (POU_VariableDeclaration_S pouVariableDeclaration in lPOU_VariableDeclarations)
                {
                    // Path and name are compared without case, and the first declaration in list
                    // order wins. For lists from GetAllVariableDeclarations, POU declarations come
                    // before GVL declarations.
                    if ((pouVariableDeclaration.m_Path.Equals(path, StringComparison.OrdinalIgnoreCase) == true) && (pouVariableDeclaration.m_Name.Equals(name, StringComparison.OrdinalIgnoreCase) == true))
                    {
                        return pouVariableDeclaration;
                    }
                }
            }

            // The fallback ignores the path completely. It returns the first GVL declaration with
            // that name, even when a later GVL has a variable with the same name.
            if(tryGVLWithoutNamespace == true)
            {
                foreach (POU_VariableDeclaration_S pouVariableDeclaration in lPOU_VariableDeclarations)
                {
                    if ((pouVariableDeclaration.m_InGVL == true) && (pouVariableDeclaration.m_Name.Equals(name, StringComparison.OrdinalIgnoreCase) == true))
                    {
                        return pouVariableDeclaration;
                    }
                }
            }


            return null;
        }

        #endregion



        #region Interface_APIs

        /// <summary>
        /// This function returns the Interface of an interface object as string
        /// This function reads the object from the object manager. So it has only access to the except stuff.
        /// Note: The string is empty if no interface could not be found.
        /// </summary>
        /// <param name="projectHandle"></param>
        /// <param name="objectGuid"></param>
        public static string GetInterface_InterfaceText(int projectHandle, Guid objectGuid)
        {
            // An empty guid returns "" without asking the object manager.
            if (objectGuid == Guid.Empty)
            {
                return "";
            }


            IObjectPointer objectPointer;
            IInterfaceObject interfaceObject;


            try
            {
                //Get read access to the interface object.
                objectPointer = SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, objectGuid);
                // If the object is not an interface object, the cast throws. The exception is
                // caught below and "" is returned.
                interfaceObject = (IInterfaceObject)objectPointer.Object;



                if (interfaceObject == null)
                {
                    return "";
                }



                // Only textual declarations give text. Any other kind of declaration falls through
                // and returns "".
                if (interfaceObject.Interface is ITextVarDeclObject)
                {
                    return ((ITextVarDeclObject)interfaceObject.Interface).TextDocument.Text;
                }
            }
            catch (Exception)
            {

            }
            return "";

        }




        /// <summary>
        /// This function returns the Name, Extends Name and Implements Name(s) of an interface object over reference parameters.
        /// This function reads the object from the object manager. So it has only access to the except stuff.
        /// Note: Every reference parameter has an empty string if no interface could not be found.
        /// </summary>
        /// <param name="projectHandle"></param>
        /// <param name="objectGuid"></param>
        /// <param name="name"></param>
        /// <param name="extends"></param>
        /// <param name="lImplements"></param>
        public static void GetInterface_NameAndExtendsImplements(int projectHandle, Guid objectGuid, ref string name, ref string extends, ref List<string> lImplements)
        {
            // All outputs are reset first, so callers get empty values rather than stale ones when
            // nothing is found.
            name = "";
            extends = "";
            lImplements = new List<string>();

            string sInterfaceText = GetInterface_InterfaceText(projectHandle, objectGuid);
            if (String.IsNullOrEmpty(sInterfaceText))
            {
                return;
            }

            sInterfaceText = sInterfaceText.Trim();
            // The keyword is searched with a trailing space so that a name merely starting with
            // "INTERFACE" is not taken. The text is trimmed first, so leading blank lines do not
            // matter.
            int indexOf_INTERFACE = sInterfaceText.IndexOf("INTERFACE ", StringComparison.OrdinalIgnoreCase);
            if (indexOf_INTERFACE < 0)
            {
                return;
            }

            // All header matches below are limited to this line. Without a line feed, the line
            // runs to the end of the text.
            int indexOf_LineFeed = sInterfaceText.IndexOf("\n", indexOf_INTERFACE);
            if (indexOf_LineFeed < 0)
            {
                indexOf_LineFeed = sInterfaceText.Length;
            }

            //Get Name from interface
            System.Text.RegularExpressions.Regex rx_Name = new System.Text.RegularExpressions.Regex("INTERFACE[ \t]+([_\\w\\d\\.]+)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            // Match(text, start, length) searches only the header line. Example: "INTERFACE
            // I_Motor EXTENDS I_Base" gives name "I_Motor".
            System.Text.RegularExpressions.Match rxMatch_Name = rx_Name.Match(sInterfaceText, indexOf_INTERFACE, indexOf_LineFeed - indexOf_INTERFACE);
            if (rxMatch_Name.Success && rxMatch_Name.Groups.Count > 1)
            {
                name = rxMatch_Name.Groups[1].Value.Trim();
            }


            //Get Extends from interface
            System.Text.RegularExpressions.Regex rx_EXTENDS = new System.Text.RegularExpressions.Regex("[ \t]+EXTENDS[ \t]+([_\\w\\d\\.]+)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            // The leading tabs or spaces make sure EXTENDS stands as its own word after the name.
            // In the example above, extends becomes "I_Base".
            System.Text.RegularExpressions.Match rxMatch_EXTENDS = rx_EXTENDS.Match(sInterfaceText, indexOf_INTERFACE, indexOf_LineFeed - indexOf_INTERFACE);
            if (rxMatch_EXTENDS.Success && rxMatch_EXTENDS.Groups.Count > 1)
            {
                extends = rxMatch_EXTENDS.Groups[1].Value.Trim();
            }


            //Search for implements
            System.Text.RegularExpressions.Regex rx_Implements = new System.Text.RegularExpressions.Regex("[ \t]+IMPLEMENTS[ \t]+", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            System.Text.RegularExpressions.Match rxMatch_Implements = rx_Implements.Match(sInterfaceText, indexOf_INTERFACE, indexOf_LineFeed - indexOf_INTERFACE);
            if (rxMatch_Implements.Success)
            {
                // The name scan starts right after the IMPLEMENTS keyword and stops at the header
                // line end.
                int substringIndex = rxMatch_Implements.Index + rxMatch_Implements.Length;

                //Implements can have more than 1 interfaces
                System.Text.RegularExpressions.Regex rx_ImplementsName = new System.Text.RegularExpressions.Regex("[ \t]*([_\\w\\d\\.]+)[ \t]*\r?[\n,]?", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                // Each match takes one name and an optional comma, so "IMPLEMENTS I_A, I_B" adds
                // "I_A" and then "I_B". The loop ends at the first position where no name follows.
                for (System.Text.RegularExpressions.Match rxMatch_ImplementsName = rx_ImplementsName.Match(sInterfaceText, substringIndex, indexOf_LineFeed - substringIndex); rxMatch_ImplementsName.Success && rxMatch_ImplementsName.Groups.Count > 1; rxMatch_ImplementsName = rxMatch_ImplementsName.NextMatch())
                {
                    lImplements.Add(rxMatch_ImplementsName.Groups[1].Value.Trim());
                }
            }



        }

        #endregion



        #region tempHelper
        /// <summary>
        /// This function generates a stream from a string
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static Stream GenerateStreamFromString(string s)
        {
            var stream = new MemoryStream();
            // The writer is not disposed, because disposing it would also close the returned
            // stream.
            var writer = new StreamWriter(stream);
            writer.Write(s);
            writer.Flush();
            // The position is reset so that a reader starts at the beginning of the written text.
            stream.Position = 0;
            return stream;
        }
        #endregion


    }


}
