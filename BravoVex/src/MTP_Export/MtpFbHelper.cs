/*
 * Builds MTP AutomationML export elements for function block instances of the Zallevia PA Toolkit
 * library. It writes eClass string attributes, taken either from FB signature attributes or from
 * an interface attribute dictionary, OPCUAItem ExternalInterface entries for the source list, and
 * InternalElement entries for the instance list. A static cache maps a lower-case FB type name,
 * stripped of the library prefix, to the AmlFbDescription found in the target XDocument; Reset
 * clears it. Only AddFbVarsToSourceList fills that cache and objectIDs. AddFbVarsToInstanceList
 * adds nothing for a type missing from the cache and reads objectIDs in order through its ref
 * index, so the source-list calls must run first and in the same FB order.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization.Json;

using BravoVex;
using BravoVex.Helper;
using BravoVex.MTPManager;

using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.Utilities;
using _3S.CoDeSys.Core.LanguageModel;

namespace BravoVex.MTP_Export
{
    class MtpFbHelper
    {
        #region Data

        //name of the library that holds the FBs; used as optional namespace prefix of FB types
        private const string SucLibraryName = "ZalleviaPAToolkit";

        //this dictionary caches the descriptions of all FBs
        //within the Zallevia PA Toolkit library
        private static LDictionary<string, AmlFbDescription> _varDescrFromMtpSUCLib = new LDictionary<string, AmlFbDescription>();
        #endregion


        /// <summary>
        /// Both arguments must be non-empty for a true result, and the type and name checks ignore
        /// case. Example: ("xs:string", "TagName") gives false, ("xs:boolean", "TagName") gives
        /// true, and ("xs:string", "") gives false.
        /// </summary>
        public static bool isOpcUaVariable(string type, string name)
        {
            bool isOpcUaVar = false;
            if (!String.IsNullOrEmpty(type)
                        && !String.IsNullOrEmpty(name))
            {
                isOpcUaVar = true;
                if (type.ToLower().Equals("xs:string"))
                {
                    // leave these two as AMLString for famos access
                    if (name.ToLower().Equals("tagname")
                        || name.ToLower().Equals("tagdescription"))
                    {
                        isOpcUaVar = false;
                    }
                }
            }
            return isOpcUaVar;
        }

        /// <summary>
        /// Empties the FB description cache, so the next export reads descriptions from its own
        /// XDocument again instead of reusing those found in an earlier one.
        /// </summary>
        public static void Reset()
        {
            _varDescrFromMtpSUCLib.Clear();
        }

        //--------------------------------------------------------------------------------------------------------
        //Add eClass properties

        public static void AddEClassFromFBAttributes(XElement xel, string stUserInstanceName,
                                                     IPrecompileScope precompScope)
        {
            // Resolves the instance name in precompScope and, if it is declared with a
            // user-defined type, appends eClassVersion, eClassClassificationClass and eClassIRDI
            // string elements to xel. Each defaults to "unknown" when the FB type's signature
            // lacks the matching attribute; nothing is added for other declarations.
            // stUserInstanceName is not checked and must not be null.
            if (xel == null)
            {
                throw new ArgumentNullException("xel");
            }
            if (precompScope == null)
            {
                throw new ArgumentNullException("precompScope");
            }

            IVariable varDecl = null;
            ISignature varDeclSignature = null;
            IPrecompileScope foundPrecompScope = null;
            
            string stTypeName;
            // Upper-cased before the lookup, the same way the other methods key instance names;
            // example "Tank1.Valve" becomes "TANK1.VALVE".
            stTypeName = stUserInstanceName.ToUpperInvariant();
            precompScope.FindDeclaration(stTypeName, out varDecl, out varDeclSignature, out foundPrecompScope);

            if (varDecl != null 
                && varDecl.Type != null
                && varDecl.Type is IUserdefType)
            {
                // This is the signature of the FB type itself, looked up by the type's
                // SignatureId, not that of the scope the instance lives in; its attributes supply
                // the eClass values.
                ISignature6 sign = APEnvironment.LanguageModelMgr.GetSignatureForPrecompileID(((IUserdefType)varDecl.Type).SignatureId);
                string stObjectClass = "unknown";
                string eClassVersion = "unknown";
                string eClassClassification = "unknown";
                string eClassIRDI = "unknown";

                string stObjectCaption = string.Empty;
                // With no signature, all three elements are still written, each with the value
                // "unknown".
                if (sign != null)
                {
                    if (sign.HasAttribute("AutomationML_Type"))
                    {
                        stObjectClass = sign.GetAttributeValue("AutomationML_Type");
                    }
                    if (sign.HasAttribute("eClassVersion"))
                    {
                        eClassVersion = sign.GetAttributeValue("eClassVersion");
                    }
                    if (sign.HasAttribute("eClassClassificationClass"))
                    {
                        eClassClassification = sign.GetAttributeValue("eClassClassificationClass");
                    }
                    if (sign.HasAttribute("eClassIRDI"))
                    {
                        eClassIRDI = sign.GetAttributeValue("eClassIRDI");
                    }
                }
                AmlHelper.AddStringElement(xel, "eClassVersion",
                    BravoVex.Properties.Resources.AMLDescrEClassVersion, string.Empty, eClassVersion);
                AmlHelper.AddStringElement(xel, "eClassClassificationClass",
                    BravoVex.Properties.Resources.AMLDescrEClassClassification, string.Empty, eClassClassification);
                AmlHelper.AddStringElement(xel, "eClassIRDI",
                    BravoVex.Properties.Resources.AMLDescrEClassIRDI, string.Empty, eClassIRDI);
            }
        }

        /// <summary>
        /// Writes the same three eClass elements as AddEClassFromFBAttributes, but takes them from
        /// an already collected attribute dictionary; each key missing from allInterfaceAttrs is
        /// written as "unknown". allInterfaceAttrs must not be null, since only xel is checked.
        /// </summary>
        public static void AddEClassFromVisuAttributes(XElement xel,
                                    LDictionary<string,string> allInterfaceAttrs)
        {
            if (xel == null)
            {
                throw new ArgumentNullException("xel");
            }

            string eClassVersion;
            string eClassClassification;
            string eClassIRDI;
            string stObjectClass;

            if (!allInterfaceAttrs.TryGetValue("eClassVersion", out eClassVersion)) {
                eClassVersion = "unknown";
            }
            if (!allInterfaceAttrs.TryGetValue("eClassClassificationClass", out eClassClassification)) {
                eClassClassification = "unknown";
            }
            if (!allInterfaceAttrs.TryGetValue("eClassIRDI", out eClassIRDI)) {
                eClassIRDI = "unknown";
            }
            if (!allInterfaceAttrs.TryGetValue("AutomationML_Type", out stObjectClass)) {
                stObjectClass = "unknown";
            }
            AmlHelper.AddStringElement(xel, "eClassVersion",
                BravoVex.Properties.Resources.AMLDescrEClassVersion, string.Empty, eClassVersion);
            AmlHelper.AddStringElement(xel, "eClassClassificationClass",
                BravoVex.Properties.Resources.AMLDescrEClassClassification, string.Empty, eClassClassification);
            AmlHelper.AddStringElement(xel, "eClassIRDI",
                BravoVex.Properties.Resources.AMLDescrEClassIRDI, string.Empty, eClassIRDI);
        }

        //--------------------------------------------------------------------------------------------------------
        //Export OPC UA variables which are in the SourceList of the SUC
        //That is, all FBs that have at least one OPC UA variable

        public static void AddFbVarsToSourceList(XDocument xDoc, XElement xel, IMetaObjectStub mosApplication,
                                                string stUserInstanceName, IPrecompileScope precompScope,
                                                LList<int> objectIDs, string tagName)
        {
            // For one FB instance, resolves its type and finds or caches the FB description. For
            // each description variable that isOpcUaVariable accepts, it adds an OPCUAItem
            // ExternalInterface to xel and records one new index in objectIDs. An empty tagName
            // defaults to the declared instance name.
            if (xDoc == null)
            {
                throw new ArgumentNullException("xDoc");
            }
            if (xel == null)
            {
                throw new ArgumentNullException("xel");
            }
            if (mosApplication == null)
            {
                throw new ArgumentNullException("mosApplication");
            }
            if (precompScope == null)
            {
                throw new ArgumentNullException("precompScope");
            }

            IVariable varDecl = null;
            ISignature varDeclSignature = null;
            IPrecompileScope foundPrecompScope = null;
            // Stays true only if the wrapper had no scope for this name; the export body below
            // runs only in that case, so a name whose scope is already registered produces no
            // interfaces.
            bool toplevel = true;

            string stTypeName;
            stTypeName = stUserInstanceName.ToUpperInvariant();
            // A scope already registered for the name takes precedence over precompScope for the
            // declaration lookup.
            IPrecompileScope foundPcs = PrecompileScopeWrapper.GetPCS(stTypeName);
            if (foundPcs == null)
            {
                foundPcs = precompScope;
            }
            else
            {
                toplevel = false;
            }

            //	In CodeSys v3.5.9.30, calling precompScope.FindUnitDeclaration() for Instances of Userdefined Types, will crash the app.			
            //	Workaround is to call precompScope.FindDeclaration()
            foundPcs.FindDeclaration(stTypeName, out varDecl, out varDeclSignature, out foundPrecompScope);

            if (toplevel && varDecl != null && varDecl.Type != null && varDecl.Type is IUserdefType)
            {
                if (String.IsNullOrEmpty(tagName))
                {
                    tagName = varDecl.OrgName;
                }

                // Registers the scope that resolved the name under the upper-cased instance name.
                PrecompileScopeWrapper.AddUI(stTypeName, foundPcs);
                // If this signature lookup returns null, the method ends with InvalidDataException
                // instead of exporting anything.
                ISignature6 sign = APEnvironment.LanguageModelMgr.GetSignatureForPrecompileID(((IUserdefType)varDecl.Type).SignatureId);
                if (sign != null)
                {
                    // Runs before any description lookup, so the instance is marked even when the
                    // method later returns without adding interfaces.
                    SymConfigManager.Instance.SetSymbolToExported(varDecl.OrgName);
                    AmlFbDescription FB = null;

                    // Example: "ZalleviaPAToolkit.AnaMon" becomes "zalleviapatoolkit.anamon" and,
                    // after removing the prefix, "anamon".
                    string stFbType = varDecl.Type.ToString().ToLowerInvariant();
                    // remove the (optional) namespace name
                    if (stFbType.StartsWith(SucLibraryName.ToLowerInvariant() + "."))
                    {
                        stFbType = stFbType.Substring(SucLibraryName.Length + 1).Trim();
                    }

                    // Only the first instance of a type reaches the XDocument lookups; later
                    // instances of the same type read the cached description.
                    if (!_varDescrFromMtpSUCLib.ContainsKey(stFbType))
                    { 
                        // First try: an element for the exact, prefix-free, lower-case FB type
                        // name.
                        XElement dataObjElem = XDocHelper.GetMTPDataObjectSUCLibElement(xDoc, stFbType);
                        // No entry for the exact type. Fall back to the base FB: any base ending
                        // in "servicecontrol" maps to ServiceControl, "totalizer" maps to
                        // ActiveElement, and anything still not found, such as a block that
                        // extends nothing (its base is ""), uses the generic DataAssembly entry.
                        if (dataObjElem == null)
                        {
                            // Example: a signature extending
                            // "ZalleviaPAToolkit.PumpServiceControl" gives
                            // "zalleviapatoolkit.pumpservicecontrol", then "pumpservicecontrol",
                            // which ends in "servicecontrol" and so selects ServiceControl.
                            string stFbBase = Convert.ToString((IExpression)sign.BaseExpression).ToLowerInvariant();
                            // remove the (optional) namespace name
                            if (stFbBase.StartsWith(SucLibraryName.ToLowerInvariant() + "."))
                            {
                                stFbBase = stFbBase.Substring(SucLibraryName.Length + 1).Trim();
                            }
                            if (stFbBase.EndsWith("servicecontrol"))
                            {
                                dataObjElem = XDocHelper.GetMTPDataObjectSUCLibElement(xDoc, "ServiceControl");
                            }
                            else if (stFbBase.Equals("totalizer"))
                            {
                                dataObjElem = XDocHelper.GetMTPDataObjectSUCLibElement(xDoc, "ActiveElement");
                            }
                            else
                            {
                                dataObjElem = XDocHelper.GetMTPDataObjectSUCLibElement(xDoc, stFbBase);
                            }
                            if (dataObjElem == null)
                            {
                                dataObjElem = XDocHelper.GetMTPDataObjectSUCLibElement(xDoc, "DataAssembly");
                            }
                        }
                        // Builds the description from whichever element was selected; the result
                        // can be null, and the branch below handles that case.
                        FB = XDocHelper.GetFbDescrFromMTPDataObjectSUCLibElement(xDoc, dataObjElem);
                        if (FB != null)
                        {
                            // Cached under the instance's own type name, even when the element
                            // came from a base-type fallback.
                            _varDescrFromMtpSUCLib.Add(stFbType, FB);
                        } 
                        else
                        {
                            //Try to match based on signature base type
                            string stFbBase = Convert.ToString((IExpression)sign.BaseExpression).ToLowerInvariant();
                            // remove the (optional) namespace name
                            if (stFbBase.StartsWith(SucLibraryName.ToLowerInvariant() + "."))
                            {
                                stFbBase = stFbBase.Substring(SucLibraryName.Length + 1).Trim();
                            }
                            if (stFbBase.EndsWith("servicecontrol"))
                            {
                                dataObjElem = XDocHelper.GetMTPDataObjectSUCLibElement(xDoc, "ServiceControl");
                            }
                            else if (stFbBase.Equals("totalizer"))
                            {
                                dataObjElem = XDocHelper.GetMTPDataObjectSUCLibElement(xDoc, "ActiveElement");
                            }
                            else
                            {
                                dataObjElem = XDocHelper.GetMTPDataObjectSUCLibElement(xDoc, stFbBase);
                            }

                            if (dataObjElem == null)
                            {
                                dataObjElem = XDocHelper.GetMTPDataObjectSUCLibElement(xDoc, "DataAssembly");
                            }
                            // The base-type mapping is applied here to pick another element when
                            // the first choice yielded no description.
                            FB = XDocHelper.GetFbDescrFromMTPDataObjectSUCLibElement(xDoc, dataObjElem);
                            if (FB != null)
                            {
                                _varDescrFromMtpSUCLib.Add(stFbType, FB);
                            }
                            else
                            {
                                // If even this yields no description, the method returns without
                                // caching or adding interfaces, so the same lookups run again for
                                // the next instance of this type.
                                return;
                            }
                        }
                    } 
                    else if (!_varDescrFromMtpSUCLib.TryGetValue(stFbType, out FB))
                    {
                        // Reached only when the cache reports the key but TryGetValue does not
                        // return its value.
                        throw new InvalidDataException(string.Format(BravoVex.Properties.Resources.ExceptionFbDescrNotFound, stFbType));
                    }
                    
                    // Each variable is handled in its own try block: a failure is reported through
                    // the message service and the loop goes on with the next variable.
                    foreach (AmlVariableDescription attrVar in FB.FbVariables)
                    {
                        try
                        {
                            if (!IsVariableMemberOfSignature(attrVar.Name, sign)) {
                                string.Format(BravoVex.Properties.Resources.ExceptionFbVarNotFoundInSignature,
                                attrVar.Name, stFbType, tagName);
                            }
                            if (isOpcUaVariable(attrVar.AttributeDataType, attrVar.Name)) {
                                // The new index is appended to objectIDs in the order of
                                // FB.FbVariables; AddFbVarsToInstanceList later reads the indexes
                                // back in that same order, one per OPC UA variable.
                                int nExternInterfaceIndex = BravoVex.MTPManager.UUIDManager.Instance.GenerateUniqueFbVarId();
                                objectIDs.Add(nExternInterfaceIndex);

                                Guid ifguid = BravoVex.MTPManager.UUIDManager.Instance.GetGuidByFbVarIndex(nExternInterfaceIndex);
                                // The name joins the signature name returned by FindDeclaration,
                                // the tag and the variable; for example "PEA1", "LIC100" and "V"
                                // give "PEA1_LIC100_V". The ID is the GUID paired with the index
                                // just generated.
                                XElement xelIF = new XElement(MTPGlobals.MTPNamespace + "ExternalInterface",
                                                    new XAttribute("Name", varDeclSignature.OrgName + "_" + tagName + "_" + attrVar.Name),
                                                    new XAttribute("RefBaseClassPath", "MTPCommunicationICLib/DataItem/OPCUAItem"),
                                                    new XAttribute("ID", ifguid.ToString()));

                                string stDescr = String.Format(BravoVex.Properties.Resources.AmlDescrRefIDSourceList,
                                    (tagName + "_" + attrVar.Name), tagName);
                                XElement xelDescr = new XElement(MTPGlobals.MTPNamespace + "Description", stDescr);
                                xelIF.Add(xelDescr);

                                // Builds the OPC UA string node identifier from the device,
                                // application, signature, instance and variable names through a
                                // format resource; the same string is parsed again below to get
                                // the attribute name for the access lookup.
                                string stAttrValue = String.Format(BravoVex.Properties.Resources.AMLValueIdentifierSourceList,
                                    MTPGlobals.DeviceName, mosApplication.Name, varDeclSignature.OrgName, varDecl.OrgName, attrVar.Name);

                                AmlHelper.AddStringElement(xelIF, "Identifier", string.Empty, string.Empty, stAttrValue, "MTPCommunicationATLib/OPCUAStringNodeIDType");
                                AmlHelper.AddStringElement(xelIF, "Namespace", string.Empty, string.Empty,
                                    AmlConstants.VAL_NAMESPACE);

                                // Access is looked up by the object class derived from the FB's
                                // system unit path and by the attribute name taken from the
                                // identifier, then stored as an unsigned byte.
                                string stObjectClass = MTPDataObjectSUCLib.getObjectClassFromUnitPath(FB.SystemUnitPath);
                                string stAttrName = MTPDataObjectSUCLib.getAttributeFromValueID(stAttrValue);
                                string stOpAcess = MTPDataObjectSUCLib.Instance.getAccess(stObjectClass, stAttrName);
                                AmlHelper.AddUnsignedByteElement(xelIF, "Access", string.Empty, 0, MTPDataObjectSUCLib.convertAccessToByte(stOpAcess));
                            
                                // Inserting before an existing RoleRequirements child keeps that
                                // child after all added interfaces; without one, the interface is
                                // appended at the end.
                                XElement xelRoles = xel.Element(MTPGlobals.MTPNamespace + "RoleRequirements");
                                if (xelRoles != null)
                                {
                                    xelRoles.AddBeforeSelf(xelIF);
                                }
                                else
                                {
                                    xel.Add(xelIF);
                                }
                            }
                        }
                        catch (Exception exc)
                        {
                            APEnvironment.Engine.MessageService.Error(string.Format(
                            BravoVex.Properties.Resources.ErrorExportSrcListFailedReason, exc.Message));
                        }
                    }
                } 
                else
                {
                    // A user-defined type whose signature cannot be found aborts the whole call,
                    // while errors on single variables above are only reported.
                    throw new InvalidDataException(BravoVex.Properties.Resources.ExceptionSignatureNotFound);
                }
            } 
        }

        /// <summary>
        /// Checks if the variable stVarName (unqualified name) is member of the given signature or one of its bases.
        /// </summary>
        /// <param name="stVarName"></param>
        /// <param name="sign"></param>
        /// <returns></returns>
        private static bool IsVariableMemberOfSignature(string stVarName, ISignature6 sign)
        {

            // A null signature counts as not containing the variable.
            if (sign == null)
            {
                return false;
            }
            // OrgName is compared with the == operator, so the match is exact and case-sensitive:
            // "tagname" does not match "TagName".
            foreach (IVariable uiVariable in sign.All)
            {
                if (uiVariable.OrgName == stVarName)
                {
                    return true;
                }
            }
            if (sign.PrecompileBaseSignatureId != -1)
            {
                ISignature6 baseSign = APEnvironment.LanguageModelMgr.GetSignatureForPrecompileID(sign.PrecompileBaseSignatureId);
            }
            return false;
        }


        //--------------------------------------------------------------------------------------------------------
        //Export OPC UA variables which are in the InstanceList of the SUC
        //That is, all FBs that have at least one OPC UA variable

        public static void AddFbVarsToInstanceList(XElement xel, IMetaObjectStub mosApplication, string stUserInstanceName,
                                                IPrecompileScope precompScope, string stTagName, string stTagDescription,
                                                bool bGenerateGuid, LList<int> objectIDs, ref int nObjectIndex,
                                                Guid instanceGuid, string tagName, LDictionary<string, string> dict)
        {

            // Builds one InternalElement for an FB instance, typed by the cached description's
            // system unit path and identified by instanceGuid. It holds one attribute per
            // description variable: a plain string attribute for a non-OPC UA variable, an FB
            // variable element for an OPC UA one. Nothing is added unless the name resolves
            // through PrecompileScopeWrapper, is not yet marked, and its type is already cached.
            if (xel == null)
            {
                throw new ArgumentNullException("xel");
            }
            if (mosApplication == null)
            {
                throw new ArgumentNullException("mosApplication");
            }
            if (precompScope == null)
            {
                throw new ArgumentNullException("precompScope");
            }

            string baseIEC_SUC;
            IVariable varDecl = null;
            ISignature varDeclSignature = null;
            IPrecompileScope foundPrecompScope = null;
            string stTypeName;

            stTypeName = stUserInstanceName.ToUpperInvariant();

            IPrecompileScope foundPcs = PrecompileScopeWrapper.GetPCS(stTypeName);
            // With no registered scope or with an existing marker, varDecl stays null and the
            // method adds nothing; precompScope itself is never searched here.
            if (foundPcs != null && !PrecompileScopeWrapper.HasMarker(stTypeName)) {
                // PEAs which implement the same interface more than once lead to a problem
                // (see OnSaveObjectEx calls of parent folders), so the use of FBs is marked
                foundPcs.FindDeclaration(stTypeName, out varDecl, out varDeclSignature, out foundPrecompScope);
            }

            if (varDecl != null && varDecl.Type != null && varDecl.Type is IUserdefType) {
                if (String.IsNullOrEmpty(tagName))
                {
                    tagName = varDecl.OrgName;
                }

                // The marker is set before the element is built, so a second call for the same
                // name does nothing, even if this call returns below because the type is not
                // cached.
                PrecompileScopeWrapper.SetMarker(stTypeName, true);
                AmlFbDescription FB = null;
                string stFbType = varDecl.Type.ToString().ToLowerInvariant();
                // remove the (optional) namespace name
                if (stFbType.ToUpperInvariant().StartsWith(SucLibraryName.ToUpperInvariant() + "."))
                {
                    // Example: "ZalleviaPAToolkit.Totalizer" lowers to
                    // "zalleviapatoolkit.totalizer", and its upper-cased copy starts with
                    // "ZALLEVIAPATOOLKIT.", so 18 characters are cut, leaving "totalizer".
                    stFbType = stFbType.Substring(SucLibraryName.Length + 1).Trim();
                }
                // A type that AddFbVarsToSourceList has not cached since the last Reset produces
                // no element.
                if (_varDescrFromMtpSUCLib.ContainsKey(stFbType)) {
                    if (!_varDescrFromMtpSUCLib.TryGetValue(stFbType, out FB)) {
                        return;
                    }
                } else {
                    return;
                }

                // Example: a SystemUnitPath of "AnaMon" gives "MTPDataObjectSUCLib/AnaMon".
                baseIEC_SUC = "MTPDataObjectSUCLib/" + FB.SystemUnitPath;

                // Named like the source-list interfaces but with an "_Instance" suffix, for
                // example "PEA1_LIC100_Instance".
                XElement xelIntElement = new XElement(MTPGlobals.MTPNamespace + "InternalElement",
                                    new XAttribute("Name", varDeclSignature.OrgName + "_" + tagName + "_Instance"),
                                    new XAttribute("RefBaseSystemUnitPath", baseIEC_SUC),
                                    new XAttribute("ID", instanceGuid.ToString()));

                ISignature6 sign = APEnvironment.LanguageModelMgr.GetSignatureForPrecompileID(((IUserdefType)varDecl.Type).SignatureId);
                // Walks FB.FbVariables in the same order and with the same isOpcUaVariable test as
                // AddFbVarsToSourceList, which keeps each index read here paired with the
                // interface created there for the same variable.
                foreach (AmlVariableDescription attrVar in FB.FbVariables)
                {
                    try
                    {
                        if (!IsVariableMemberOfSignature(attrVar.Name, sign))
                        {
                            string.Format(BravoVex.Properties.Resources.ExceptionFbVarNotFoundInSignature,
                            attrVar.Name, stFbType, tagName);
                        }
                        if (!isOpcUaVariable(attrVar.AttributeDataType, attrVar.Name))
                        {
                            // These name comparisons are case-sensitive, unlike those in
                            // isOpcUaVariable; TagName and TagDescription reach this branch when
                            // their type is xs:string.
                            if (attrVar.Name == "TagName")
                            {
                                // export default values for TagName and TagDescription
                                if (stTagName == "") {
                                    // Only an empty string triggers the default, not null; the tag
                                    // name is then derived from the instance name by the same
                                    // parser used on value identifiers.
                                    stTagName = MTPDataObjectSUCLib.getAttributeFromValueID(stUserInstanceName);
                                }
                                AmlHelper.AddStringElement(xelIntElement, attrVar.Name, string.Empty, stTagName, stTagName);
                            }
                            else if (attrVar.Name == "TagDescription")
                            {
                                AmlHelper.AddStringElement(xelIntElement, attrVar.Name, string.Empty, stTagDescription, stTagDescription);
                            }
                            else
                            { 
                                // Any other non-OPC UA variable gets an attribute whose default
                                // and value are both empty.
                                AmlHelper.AddStringElement(xelIntElement, attrVar.Name, string.Empty, string.Empty, string.Empty);
                            }
                        }
                        else
                        {
                            // Takes the next index from objectIDs and advances the caller's
                            // counter through the ref parameter; if the list is too short, the
                            // indexer throws and the catch below reports it for this variable.
                            Guid guid = BravoVex.MTPManager.UUIDManager.Instance.GetGuidByFbVarIndex(objectIDs[nObjectIndex]);
                            nObjectIndex = nObjectIndex + 1;

                            string stDescr = String.Format(BravoVex.Properties.Resources.AMLDescrRefIDFbVar,
                                attrVar.Name, tagName);
                            string stObjectClass = MTPDataObjectSUCLib.getObjectClassFromUnitPath(FB.SystemUnitPath);
                            // The default value depends on the object class, the variable name,
                            // its data type and the caller's dict.
                            string stDefaultValue = MTPDataObjectSUCLib.Instance.getDefaultValue(stObjectClass, attrVar.Name,
                                attrVar.AttributeDataType, dict);

                            AmlHelper.AddFbVarElement(xelIntElement, attrVar.Name, guid, stDescr,
                                stDefaultValue, attrVar.AttributeDataType);
                        }
                    } catch (Exception exc)
                    {
                        APEnvironment.Engine.MessageService.Error(string.Format(
                            BravoVex.Properties.Resources.ErrorExportInstListFailedReason, exc.Message));
                    }
                }

                // The RefID GUID is generated once per instance name and stored in the wrapper, so
                // later exports of the same name reuse it; Guid.Empty means none is stored yet.
                Guid refIdFb = PrecompileScopeWrapper.GetRefID(stTypeName);
                if (refIdFb == Guid.Empty)
                {
                    refIdFb = BravoVex.MTPManager.UUIDManager.Instance.GenerateUniqueFbRefId(varDecl.Name);
                    PrecompileScopeWrapper.SetRefID(stTypeName, refIdFb);
                }
                var stDescr2 = String.Format(BravoVex.Properties.Resources.AMLDescrRefIDFbInstance,
                    (tagName + "_Instance"));
                AmlHelper.AddRefIDElement(xelIntElement, refIdFb, stDescr2);

                AmlHelper.AddSupportedRoleClass(xelIntElement);
                {
                    // As in the source list, the element goes before RoleRequirements when that
                    // child is present.
                    XElement xelRoles = xel.Element(MTPGlobals.MTPNamespace + "RoleRequirements");
                    if (xelRoles != null)
                    {
                        xelRoles.AddBeforeSelf(xelIntElement);
                    }
                    else
                    {
                        xel.Add(xelIntElement);
                    }
                }

                // Records the instance as exported under a key prefixed with
                // "ParameterObject:InstanceList:"; this runs only after the element has been
                // attached to xel.
                PrecompileScopeWrapper.SetExported("ParameterObject:InstanceList:" + stUserInstanceName);
            }
        }
    }
}
