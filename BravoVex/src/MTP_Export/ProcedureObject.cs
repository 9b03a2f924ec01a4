/*
 * Builds the MTP/AutomationML export elements for one procedure: OPC UA external interfaces for
 * the source list, an InternalElement for the instance list, and a Procedure element for the
 * service list. The name path's dot-joined form keys both a ref id and the per-list exported flags
 * in PrecompileScopeWrapper, which link the lists to each other and stop repeated export. Check
 * must run first because it sets the MTP type strings. SourceList must run before InstanceList
 * because SourceList loads the function block description and registers the per-variable ref ids
 * that InstanceList reads back. Each list method then forwards to the attached parameters.
 */
using _3S.CoDeSys.Core.LanguageModel;
using _3S.CoDeSys.Utilities;
using BravoVex.Helper;
using BravoVex.Properties;
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace BravoVex.MTP_Export
{
    class ProcedureObject
    {
        /// <summary>
        /// Dot-joined name path; it is the key for this procedure's ref id and for the exported
        /// flags of all three list methods.
        /// </summary>
        public string FullName { get; private set; }
        /// <summary>
        /// Set only by Check, and only when the declaration contains ProcedureID; otherwise it
        /// stays null.
        /// </summary>
        public string ProcedureID { get; private set; }

        /// <summary>
        /// SourceList reads segments 0 to 3 and InstanceList segments 1 to 3, so at least four
        /// segments are expected when those methods run.
        /// </summary>
        string[] _names;
        /// <summary>
        /// Filled by SourceList from the ProcedureHealthView library element; InstanceList throws
        /// while it is still null.
        /// </summary>
        AmlFbDescription _fbDescr;
        LList<ParameterObject> _parameter;

        /// <summary>
        /// Used as the Name of the service list element and in the source list descriptions; falls
        /// back to "DefaultProcedure" when no name or variable is given.
        /// </summary>
        private string _var_org_name = "DefaultProcedure";

        /// <summary>
        /// Declaration values keyed by variable name; Check tests keys here, and the list methods
        /// copy values from it into Value and DefaultValue elements.
        /// </summary>
        LDictionary<string, string> _dict;
        string _short_mtp_type;
        string _full_mtp_type;
        /// <summary>
        /// Instance segment of the OPC UA identifier, with surrounding quotes removed.
        /// </summary>
        string _stUserInstance;

        /// <summary>
        /// Takes its declaration from the variable; a null variable only changes the name, and
        /// UserInstance is not read here but later in SourceList.
        /// </summary>
        public ProcedureObject(IVariable var, params string[] ns)
        {
            _names = ns;
            _parameter = new LList<ParameterObject>();
            FullName = String.Join(".", _names);

            //push to do range to avoid multiple refid for the same function block
            Guid g = Guid.NewGuid();
            // A fresh Guid is stored under FullName; InstanceList and ServiceList both read it
            // back as their RefID value, so the two elements carry the same id.
            PrecompileScopeWrapper.SetRefID(FullName, g);

            _var_org_name = (var != null) ? var.OrgName : "DefaultProcedure";
            _dict = PrecompileScopeWrapper.GetDeclaration(var);
        }

        /// <summary>
        /// Uses the given declaration directly and requires a UserInstance entry, throwing
        /// InvalidDataException when it is absent.
        /// </summary>
        public ProcedureObject(string name, LDictionary<string, string> dict, params string[] ns)
        {
            _names = ns;
            _parameter = new LList<ParameterObject>();
            FullName = String.Join(".", _names);

            //push to do range to avoid multiple refid for the same function block
            Guid g = Guid.NewGuid();
            PrecompileScopeWrapper.SetRefID(FullName, g);

            _var_org_name = (name != null) ? name : "DefaultProcedure";
            _dict = dict;


            if (!dict.TryGetValue("UserInstance", out _stUserInstance))
            {
                throw new InvalidDataException(String.Format(Resources.ExceptionVisuArgsNotFound, "UserInstance", FullName));
            }

            //remove leading and ending '"'
            if (_stUserInstance.StartsWith("\"") || _stUserInstance.StartsWith("'"))
                _stUserInstance = _stUserInstance.Trim(new char[] { '\"', '\'' });
        }

        /// <summary>
        /// Adds or overwrites one declaration entry, which the later Check and list calls then see.
        /// </summary>
        public void SetVarVal(String var, String val)
        {
            _dict[var] = val;
            return;
        }


        /// <returns>the error messages as a string array</returns>
        public string[] Check()
        {
            LList<string> errMsgList = new LList<string>();

            _short_mtp_type = "ProcedureHealthView";
            _full_mtp_type = "MTPDataObjectSUCLib/DataAssembly/ServiceElement/ProcedureHealthView";


            if (!_dict.ContainsKey("ProcedureID"))
            {
                errMsgList.Add("procedure : " + FullName + " : ProcedureID was not set");
            }
            else
            {
                ProcedureID = _dict["ProcedureID"];
            }

            if (!_dict.ContainsKey("IsSelfCompleting"))
            {
                errMsgList.Add("procedure : " + FullName + " : IsSelfCompleting was not set");
            }

            if (!_dict.ContainsKey("TagName"))
            {
                //not allowed to rename as "TagName" is an inherited variable of procedure
                errMsgList.Add("procedure : " + FullName + " : TagName was not set");
            }
            return errMsgList.ToArray();
        }

        /// <summary>
        /// Parameters are exported after the procedure in each list, in the order they were added.
        /// </summary>
        public void SetParameter(ParameterObject p)
        {
            _parameter.Add(p);
        }


        /// <summary>
        /// Runs once per FullName. It throws if Check has not set the type or if the library
        /// element or its description cannot be found.
        /// </summary>
        public void SourceList(XDocument xDoc, XElement xel)
        {
            if (PrecompileScopeWrapper.IsExported("ProcedureObject:SourceList:" + FullName))
                return;
            PrecompileScopeWrapper.SetExported("ProcedureObject:SourceList:" + FullName);
            if (string.IsNullOrEmpty(_short_mtp_type))
                throw null;
            XElement mtpElem = XDocHelper.GetMTPDataObjectSUCLibElement(xDoc, _short_mtp_type);
            if (mtpElem == null)
                throw null;
            _fbDescr = XDocHelper.GetFbDescrFromMTPDataObjectSUCLibElement(xDoc, mtpElem);
            if (_fbDescr == null)
                throw null;
            //take UserInstance from the declaration when the constructor did not set it
            if (_stUserInstance == null && _dict.TryGetValue("UserInstance", out _stUserInstance))
            {
                if (_stUserInstance.StartsWith("\"") || _stUserInstance.StartsWith("'"))
                    _stUserInstance = _stUserInstance.Trim(new char[] { '\"', '\'' });
            }
            // Each variable is handled inside its own try block, so one failure is logged and the
            // remaining variables are still exported.
            foreach (var v in _fbDescr.FbVariables)
            {
                try
                {
                    Guid gVarId = Guid.NewGuid();
                    // With names A, B, C, D and a variable X, the id is "B_C_D_X"; InstanceList
                    // rebuilds exactly this key, so both compositions must stay in step.
                    string sVarId = _names[1]/*needs to be unique*/ + "_" + _names[2]/*origin*/ + "_" + _names[3]/*name*/ + "_" + v.Name;

                    //push to do range to avoid multiple refid for the same function block                
                    PrecompileScopeWrapper.SetRefID(sVarId, gVarId);

                    if (!MtpFbHelper.isOpcUaVariable(v.AttributeDataType, v.Name))
                        continue;

                    //take directly from hidden variable defined by ourselves
                    XElement xelExternalInterface = new XElement(MTPGlobals.MTPNamespace + "ExternalInterface",
                        new XAttribute("Name", sVarId),
                        new XAttribute("RefBaseClassPath", @"MTPCommunicationICLib/DataItem/OPCUAItem"),
                        new XAttribute("ID", gVarId.ToString()));

                    string description = string.Format(Resources.AmlDescrRefIDSourceList, sVarId, _var_org_name);
                    XElement xelDescr = new XElement(MTPGlobals.MTPNamespace + "Description", description);
                    xelExternalInterface.Add(xelDescr);


                    // With names A, B, C, D, the identifier is "|var|" + DeviceName + ".A.B." +
                    // UserInstance + ".X" for variable X.
                    string Identifier = "|var|" + MTPGlobals.DeviceName + "." + _names[0] + "." + _names[1] + "." + _stUserInstance + "." + v.Name;

                    AmlHelper.AddStringElement(xelExternalInterface, "Identifier", string.Empty, string.Empty, Identifier, @"MTPCommunicationATLib/OPCUAStringNodeIDType");
                    AmlHelper.AddStringElement(xelExternalInterface, "Namespace", string.Empty, string.Empty, AmlConstants.VAL_NAMESPACE);

                    string mtpType = _short_mtp_type;
                    // The Access byte comes from the library's default access for this MTP type
                    // and the attribute part of the identifier.
                    string valueID = MTPDataObjectSUCLib.getAttributeFromValueID(Identifier);
                    string defaultAccessType = MTPDataObjectSUCLib.Instance.getAccess(mtpType, valueID);
                    AmlHelper.AddUnsignedByteElement(xelExternalInterface, "Access", string.Empty, 0, MTPDataObjectSUCLib.convertAccessToByte(defaultAccessType));

                    xel.Add(xelExternalInterface);
                }
                catch (Exception e)
                {
                    APEnvironment.Engine.MessageService.Error(String.Format(Resources.ErrorExportSrcListFailedReason, e.Message));
                }

            }

            // Parameter interfaces go into the same parent element as the procedure's own
            // interfaces.
            foreach (var p in _parameter)
            {
                p.SourceList(xDoc, xel);
            }
        }

        /// <summary>
        /// Runs once per FullName and needs both Check and SourceList to have run first. It builds
        /// an InternalElement named from name segments 1 to 3 plus "_Instance".
        /// </summary>
        public void InstanceList(XElement xel)
        {
            if (PrecompileScopeWrapper.IsExported("ProcedureObject:InstanceList:" + FullName))
                return;
            PrecompileScopeWrapper.SetExported("ProcedureObject:InstanceList:" + FullName);
            if (_fbDescr == null)
                throw null;
            if (string.IsNullOrEmpty(_full_mtp_type))
                throw null;

            XElement xelProcedureInstance = null;
            string inst_name = _names[1] + "_" + _names[2] + "_" + _names[3] + "_Instance";
            {
                xelProcedureInstance = new XElement(MTPGlobals.MTPNamespace + "InternalElement",
                new XAttribute("Name", inst_name),
                new XAttribute("RefBaseSystemUnitPath", _full_mtp_type),
                new XAttribute("ID", Guid.NewGuid().ToString()));

                XElement xelAttributeRefID;
                // The legacy format types RefID as xs:ID; the other format uses xs:string with a
                // RefAttributeType reference.
                if (MTPGlobals.UseLegacyMTPFormat)
                {
                    xelAttributeRefID = new XElement(MTPGlobals.MTPNamespace + "Attribute",
                        new XAttribute("Name", "RefID"),
                        new XAttribute("AttributeDataType", "xs:ID"));
                }
                else
                {
                    xelAttributeRefID = new XElement(MTPGlobals.MTPNamespace + "Attribute",
                        new XAttribute("Name", "RefID"),
                        new XAttribute("AttributeDataType", "xs:string"),
                        new XAttribute("RefAttributeType", @"MTPATLib/IDReferenceType/RefIDAttributeType"));
                }
                XElement xelValue = new XElement(MTPGlobals.MTPNamespace + "Value");
                xelValue.Value = PrecompileScopeWrapper.GetRefID(FullName).ToString();
                xelAttributeRefID.Add(xelValue);

                xelProcedureInstance.Add(xelAttributeRefID);
            }
           
            foreach (var v in _fbDescr.FbVariables)
            {
                try
                {
                    //read the refid of the hidden variable
                    Guid gVarRefId = PrecompileScopeWrapper.GetRefID(_names[1] + "_" + _names[2] + "_" + _names[3] + "_" + v.Name);

                    // OPC UA variables become function block variable elements linked to their ref
                    // id, with a default value that the library derives from the object class, the
                    // variable and the declaration.
                    if (MtpFbHelper.isOpcUaVariable(v.AttributeDataType, v.Name))
                    {
                        //take directly from hidden variable defined by ourselves
                        string mtpObjectClass = MTPDataObjectSUCLib.getObjectClassFromUnitPath(_fbDescr.SystemUnitPath);
                        string defaultValue = MTPDataObjectSUCLib.Instance.getDefaultValue(mtpObjectClass, v.Name, v.AttributeDataType, _dict);
                        AmlHelper.AddFbVarElement(xelProcedureInstance, v.Name, gVarRefId, null, defaultValue, v.AttributeDataType);
                    }
                    else
                    {
                        // Variables that are not OPC UA become plain string attributes whose
                        // values are copied from the declaration.
                        XElement xelAttributeAttr = new XElement(MTPGlobals.MTPNamespace + "Attribute",
                            new XAttribute("Name", v.Name),
                            new XAttribute("AttributeDataType", "xs:string"/* in case of bool must default to "xs:string" -> override value with DefaultValue and Value*/));

                        if (_dict.ContainsKey(v.Name))
                        {
                            // TagName and TagDescription get a DefaultValue as well as a Value;
                            // other declared variables get only a Value.
                            if (v.Name == "TagName")
                            {
                                XElement xelValueDefaultValue = new XElement(MTPGlobals.MTPNamespace + "DefaultValue");
                                xelValueDefaultValue.Value = _dict[v.Name];
                                xelAttributeAttr.Add(xelValueDefaultValue);
                            }
                            else if (v.Name == "TagDescription")
                            {
                                XElement xelValueDefaultValue = new XElement(MTPGlobals.MTPNamespace + "DefaultValue");
                                xelValueDefaultValue.Value = _dict[v.Name];
                                xelAttributeAttr.Add(xelValueDefaultValue);
                            }

                            XElement xelValue = new XElement(MTPGlobals.MTPNamespace + "Value");
                            xelValue.Value = _dict[v.Name];
                            xelAttributeAttr.Add(xelValue);

                        }
                        else
                        {
                            // A missing declaration value leaves an XML comment in the output
                            // instead of raising an error.
                            xelAttributeAttr.Add(new XComment(v.Name + " was not set"));
                        }

                        xelProcedureInstance.Add(xelAttributeAttr);
                    }

                }
                catch (Exception e)
                {
                    APEnvironment.Engine.MessageService.Error(String.Format(Resources.ErrorExportSrcListFailedReason, e.Message));
                }

            }

            var xelAttributeSupportedRole = new XElement(MTPGlobals.MTPNamespace + "SupportedRoleClass",
            new XAttribute("RefRoleClassPath", @"AutomationMLBaseRoleClassLib/AutomationMLBaseRole"));
            xelProcedureInstance.Add(xelAttributeSupportedRole);
            // The instance is inserted before an existing RoleRequirements child so that child
            // stays last; otherwise it is appended.
            XElement roleRequirementElement = xel.Element(MTPGlobals.MTPNamespace + "RoleRequirements");

            if (roleRequirementElement != null)
            {
                roleRequirementElement.AddBeforeSelf(xelProcedureInstance);
            }
            else
            {
                xel.Add(xelProcedureInstance);
            }

            // Parameters are added to the parent element, not nested inside the procedure
            // instance.
            foreach (var p in _parameter)
            {
                p.InstanceList(xel);
            }
        }


        /// <summary>
        /// Runs once per FullName and depends on neither Check nor SourceList. Its attribute list
        /// comes from the service library's procedure description, and its RefID matches the
        /// instance list element.
        /// </summary>
        public void ServiceList(XDocument xDoc, XElement xel)
        {
            if (PrecompileScopeWrapper.IsExported("ProcedureObject:ServiceList:" + FullName))
                return;
            PrecompileScopeWrapper.SetExported("ProcedureObject:ServiceList:" + FullName);

            XElement xelService = new XElement(MTPGlobals.MTPNamespace + "InternalElement",
            new XAttribute("Name", _var_org_name),
            new XAttribute("RefBaseSystemUnitPath", "MTPServiceSUCLib/Service/Procedure"),
            new XAttribute("ID", Guid.NewGuid().ToString()));

            XElement xelAttributeRefID;
            if (MTPGlobals.UseLegacyMTPFormat)
            {
                xelAttributeRefID = new XElement(MTPGlobals.MTPNamespace + "Attribute",
                    new XAttribute("Name", "RefID"),
                    new XAttribute("AttributeDataType", "xs:ID"));
            }
            else
            {
                xelAttributeRefID = new XElement(MTPGlobals.MTPNamespace + "Attribute",
                    new XAttribute("Name", "RefID"),
                    new XAttribute("AttributeDataType", "xs:string"),
                    new XAttribute("RefAttributeType", @"MTPATLib/IDReferenceType/RefIDAttributeType"));
            }

            //string access proceduce does not accept a Procedure=Tag_TagName.Instance instead we must use Procedure=RefTagNameInstance
            XElement xelValue = new XElement(MTPGlobals.MTPNamespace + "Value");
            xelValue.Value = PrecompileScopeWrapper.GetRefID(FullName).ToString();

            xelAttributeRefID.Add(xelValue);

            xelService.Add(xelAttributeRefID);

            string sProcedure;
            // The library element name differs between the legacy and the current format.
            if (MTPGlobals.UseLegacyMTPFormat)
            {
                sProcedure = "ServiceProcedure";
            }
            else
            {
                sProcedure = "Procedure";
            }

            var procElem = XDocHelper.GetMTPDataObjectSUCLibElement(xDoc, sProcedure);
            var fbDescr = XDocHelper.GetDescrFromMTPMTPServiceSUCLib(xDoc, procElem);

            foreach (var v in fbDescr.FbVariables)
            {
                try
                {
                    string attributeDataType = v.AttributeDataType.ToString();

                    string refAttributeType = v.RefAttributeType.ToString();

                    //create empty Attribute element
                    XElement xelAttributeAttr = new XElement(MTPGlobals.MTPNamespace + "Attribute",
                        new XAttribute("Name", v.Name));

                    // Type attributes are written only when the description supplies a non-empty
                    // value.
                    if (!string.IsNullOrEmpty(attributeDataType))
                        xelAttributeAttr.SetAttributeValue("AttributeDataType", attributeDataType);
                    if (!string.IsNullOrEmpty(refAttributeType))
                        xelAttributeAttr.SetAttributeValue("RefAttributeType", refAttributeType);

                    //now fill the procedure instance attributes with the values of the declaration
                    if (_dict.ContainsKey(v.Name))
                    {
                        xelValue = new XElement(MTPGlobals.MTPNamespace + "Value");
                        xelValue.Value = _dict[v.Name];

                        //convert bool 'True' to 'true'
                        if (attributeDataType.Equals("xs:boolean"))//used for 'IsSelfCompleting'
                            xelValue.Value = xelValue.Value.ToLower();

                        xelAttributeAttr.Add(xelValue);
                    }
                    else
                    {
                        xelAttributeAttr.Add(new XComment(v.Name + " was not set"));
                    }
                    xelService.Add(xelAttributeAttr);

                }
                catch (Exception e)
                {
                    APEnvironment.Engine.MessageService.Error(String.Format(Resources.ErrorExportSrcListFailedReason, e.Message));
                }

            }

            // Unlike the other lists, parameters nest inside the service element, ahead of its
            // SupportedRoleClass.
            foreach (var p in _parameter)
            {
                p.ServiceList(xDoc, xelService);
            }

            var xelAttributeSupportedRole = new XElement(MTPGlobals.MTPNamespace + "SupportedRoleClass",
            new XAttribute("RefRoleClassPath", @"AutomationMLBaseRoleClassLib/AutomationMLBaseRole"));
            xelService.Add(xelAttributeSupportedRole);

            xel.Add(xelService);
        }

        /// <summary>
        /// Builds a procedure without a variable and fills the three keys that Check tests. For
        /// example, passing true stores IsSelfCompleting as "TRUE" and ProcedureID as "1".
        /// </summary>
        static public ProcedureObject CreateSimple(bool is_self_compl, params string[] ns)
        {
            return new ProcedureObject((IVariable)null, ns)
            {
                _dict =
                {
                    ["ProcedureID"] = 1.ToString(),
                    ["IsSelfCompleting"] = is_self_compl.ToString().ToUpper(),
                    ["TagName"] = "Default Procedure"
                }
            };
        }
    }
}
