/*
 * Wraps one parameter variable of an MTP export and writes its AutomationML entries in several
 * passes. Check sorts the declared type into short and full MTP class paths and a service path,
 * and collects error texts. SourceList then emits an OPC UA external interface for each
 * function-block variable. InstanceList writes the data-assembly instance, whose variables refer
 * to GUIDs that SourceList registered, and ServiceList writes the service-side reference. The
 * passes share state through PrecompileScopeWrapper: a RefID registered under the dotted FullName
 * links the instance and service entries, and string keys marked as exported keep each pass from
 * emitting the same parameter twice.
 */
using _3S.CoDeSys.Core;
using _3S.CoDeSys.Core.LanguageModel;
using _3S.CoDeSys.Utilities;
using BravoVex.Helper;
using BravoVex.Properties;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace BravoVex.MTP_Export
{
    internal class ParameterObject
    {
        /// <summary>
        /// Name parts of the parameter. FullName joins all of them with dots, and the export passes
        /// index parts 0 to 3 directly.
        /// </summary>
        private string[] _names;
        private IVariable _var;

        private AmlFbDescription _fbDescr;
        private string _short_mtp_type;
        private string _full_mtp_type;
        private string _full_serv_type;

        /// <summary>
        /// Declaration attributes such as TagName, UserInstance and ProcedureID, looked up by key
        /// during Check and the export passes.
        /// </summary>
        private LDictionary<string, string> _dict;

        private string _type;
        private string _orgName;
        /// <summary>
        /// These flags are set only through the second constructor. _onlyService skips SourceList
        /// and InstanceList, while _isEquipment and _isProcessValueOut choose fixed paths in Check
        /// ahead of the type table.
        /// </summary>
        private bool _onlyService;
        private bool _isEquipment;
        private bool _isProcessValueOut;

        private string _stTagName;
        private string _stUserInstance;

        public string FullName { get; private set; }
        public string LinkProcedureID { get; private set; }

        public bool isServiceParameter { get; private set; } = true;
        /// <summary>
        /// When non-empty, InstanceList writes nothing, and ServiceList waits until the
        /// InstanceList pass of the named parameter has been marked as exported.
        /// </summary>
        public string NeedsExternalInstance;

        /// <summary>
        /// Reads type, name and declaration attributes from the variable itself and registers a
        /// fresh RefID under FullName; this path leaves the three flags false.
        /// </summary>
        public ParameterObject(IVariable var, params string[] ns)
        {
            _var = var;
            _names = ns;
            FullName = string.Join(".",_names);

            Guid newRefId = Guid.NewGuid();
            PrecompileScopeWrapper.SetRefID( FullName, newRefId );

            _dict = PrecompileScopeWrapper.GetDeclaration( var );
            _type = _var.Type.ToString();
            _orgName = _var.OrgName;
        }

        public ParameterObject(string type, string orgName, bool onlyService, bool isEquipment, bool isProcessValueOut, LDictionary<string, string> dict, params string[] ns)
        {
            _names = ns;
            FullName = string.Join(".", _names);

            Guid newRefId = Guid.NewGuid();
            PrecompileScopeWrapper.SetRefID( FullName, newRefId );
            _dict = dict;
            _type = type;
            _orgName = orgName;
            _onlyService = onlyService;
            _isEquipment = isEquipment;
            _isProcessValueOut = isProcessValueOut;

            // Both TagName and UserInstance are required on this path; a missing key stops
            // construction with an InvalidDataException that names the key and FullName.
            if (!dict.TryGetValue( "TagName", out _stTagName ))
            {
                throw new InvalidDataException( string.Format( Properties.Resources.ExceptionVisuArgsNotFound, "TagName", FullName ) );
            }
            char[] arrChar = {'"', '\''};
            // Quotes of either kind are trimmed from both ends only when the value begins with
            // one; for example, 'Tank01' becomes Tank01, while a value that only ends in a quote
            // is kept as it is.
            if (_stTagName.StartsWith( "\"" ) || _stTagName.StartsWith( "'" ))
            {
                _stTagName = _stTagName.Trim( arrChar );
            }
            if (!dict.TryGetValue( "UserInstance", out _stUserInstance ))
            {
                throw new InvalidDataException( string.Format( Properties.Resources.ExceptionVisuArgsNotFound, "UserInstance", FullName ) );
            }
            if (_stUserInstance.StartsWith( "\"" ) || _stUserInstance.StartsWith( "'" ))
            {
                _stUserInstance = _stUserInstance.Trim( arrChar );
            }
        }

        /// <summary>
        /// Overwrites the RefID registered in the constructor, so InstanceList and ServiceList
        /// write this GUID once it is set before those passes.
        /// </summary>
        public void SetGuid(Guid guid)
        {
            PrecompileScopeWrapper.SetRefID( FullName, guid );
        }

        /// <summary>
        /// Must run before SourceList, InstanceList and ServiceList, because those passes read the
        /// paths it sets; returns the collected error texts, which is an empty array when there are
        /// none.
        /// </summary>
        public string[] Check()
        {
            LList<string> lstErr = new LList<string>();

            string stMdoCmpr = _type.ToLowerInvariant();
            // The match ignores case, and an optional library prefix is stripped first, so
            // "ZalleviaPAToolkit.AnaServParam" is compared as "anaservparam".
            if (stMdoCmpr.StartsWith( "ZalleviaPAToolkit".ToLowerInvariant() + "." ))
            {
                stMdoCmpr = stMdoCmpr.Substring( "ZalleviaPAToolkit".Length + 1 );
            }

            string[] arrStVarType = { "Ana", "Bin", "DInt", "String" };
            string[] arrStVarPurpose = { "ConfigParam", "ProcedureParam", "ServParam", "ProcessValueIn", "ProcessValueOut", "ReportValue" };

            // The equipment and process-value-out flags take precedence and use the declared type
            // unchanged as the short name; for example, type X yields MTPSUCLib/LinkedObject/X.
            if (_isEquipment)
            {
                _short_mtp_type = _type;
                _full_mtp_type = "MTPSUCLib/LinkedObject/" + _short_mtp_type;
                _full_serv_type = "MTPServiceSUCLib/RequiredEquipment";
            }
            else if (_isProcessValueOut)
            {
                _short_mtp_type = _type;
                _full_mtp_type = "MTPDataObjectSUCLib/DataAssembly/IndicatorElement/" + _short_mtp_type;
                _full_serv_type = "MTPProcessValueSUCLib/ProcessValue/ProcessValueOut";
            }
            else
            {
                // Tries each type prefix against each purpose suffix; for example,
                // "binprocedureparam" matches Bin plus ProcedureParam. A type that matches no pair
                // leaves all three paths null and adds no error, so SourceList later stops on the
                // empty short type.
                bool bAssigned = false;
                foreach (var stType in arrStVarType) //Ana, Bin, DInt, String
                {
                    foreach (var stPurp in arrStVarPurpose) //ConfigParam, ProcedureParam, ServParam, ProcessValueIn, ProcessValueOut, ReportValue
                    {
                        if (!stMdoCmpr.Equals( (stType + stPurp).ToLowerInvariant() ))
                            continue;

                        string stTypeMTP = stType.Equals( "Str" ) ? "String" : stType;
                        switch (stPurp)
                        {
                            case "ConfigParam":
                                // ConfigParam, ProcedureParam and ServParam all map to the same
                                // ServParam data class, so BinProcedureParam becomes BinServParam;
                                // the three differ only in the service path.
                                _short_mtp_type = stType + "ServParam";
                                _full_mtp_type = "MTPDataObjectSUCLib/DataAssembly/ServiceElement/ParameterElement/" + _short_mtp_type;
                                _full_serv_type = "MTPServiceSUCLib/ServiceParameter/ConfigurationParameter";
                                break;
                            case "ProcedureParam":
                                _short_mtp_type = stType + "ServParam";
                                _full_mtp_type = "MTPDataObjectSUCLib/DataAssembly/ServiceElement/ParameterElement/" + _short_mtp_type;
                                _full_serv_type = "MTPServiceSUCLib/ServiceParameter/ProcedureParameter";
                                break;
                            case "ServParam":
                                _short_mtp_type = stType + "ServParam";
                                _full_mtp_type = "MTPDataObjectSUCLib/DataAssembly/ServiceElement/ParameterElement/" + _short_mtp_type;

                                // A non-empty ProcedureID selects the procedure-parameter service
                                // path; an empty or absent one selects the configuration-parameter
                                // path.
                                if (_dict.ContainsKey( "ProcedureID" ) && _dict["ProcedureID"] != "")
                                {
                                    isServiceParameter = false;
                                    _full_serv_type = "MTPServiceSUCLib/ServiceParameter/ProcedureParameter";
                                }
                                else
                                {
                                    isServiceParameter = true;
                                    _full_serv_type = "MTPServiceSUCLib/ServiceParameter/ConfigurationParameter";
                                }
                                break;
                            case "ProcessValueIn":
                                _short_mtp_type = stType + "ProcessValueIn";
                                _full_mtp_type = "MTPDataObjectSUCLib/DataAssembly/InputElement/" + _short_mtp_type;
                                // In the legacy format, a string input element is reported as an
                                // error, but its paths are still set.
                                if (stType.Equals( "String" ) && MTPGlobals.UseLegacyMTPFormat)
                                {
                                    lstErr.Add( "parameter : " + FullName + " : not defined : " + _short_mtp_type );
                                }
                                _full_serv_type = "MTPProcessValueSUCLib/ProcessValue/ProcessValueIn";
                                break;
                            case "ProcessValueOut":
                                // Output and report values map to a View indicator class; for
                                // example, DIntProcessValueOut becomes DIntView.
                                _short_mtp_type = stTypeMTP + "View";
                                _full_mtp_type = "MTPDataObjectSUCLib/DataAssembly/IndicatorElement/" + _short_mtp_type;
                                _full_serv_type = "MTPProcessValueSUCLib/ProcessValue/ProcessValueOut";
                                break;
                            case "ReportValue":
                                _short_mtp_type = stTypeMTP + "View";
                                _full_mtp_type = "MTPDataObjectSUCLib/DataAssembly/IndicatorElement/" + _short_mtp_type;
                                _full_serv_type = "MTPServiceSUCLib/ReportValue";
                                break;
                        }
                        if (stPurp != "ConfigParam") //no ProcedureId for ConfigParams expected
                        {
                            // This step runs after the switch, so isServiceParameter ends false
                            // for every purpose except ConfigParam, including the ServParam case
                            // that set it true above. A ProcedureID key is then required, and its
                            // value, which may be empty, becomes LinkProcedureID.
                            isServiceParameter = false;

                            if (!_dict.ContainsKey( "ProcedureID" ))
                            {
                                lstErr.Add( "parameter : " + FullName + " : ProcedureID was not set" );
                            }
                            else
                            {
                                LinkProcedureID = this._dict["ProcedureID"];
                            }
                        }
                        // The flag also ends the outer loop, so only the first matching pair is
                        // used.
                        bAssigned = true;
                        break;
                    }
                    if ( bAssigned )
                        break;
                }
            }
            
            // With the second constructor this error cannot occur, because that constructor
            // already throws when TagName is missing.
            if (!_dict.ContainsKey( "TagName" ))
            {
                lstErr.Add( "parameter : " + FullName + " : TagName was not set" );
            }

            return lstErr.ToArray();
        }

        /// <summary>
        /// Requires a prior Check that set the short type; writes one OPC UA external interface for
        /// each variable of that data class that passes the OPC UA test.
        /// </summary>
        public void SourceList( XDocument xDoc, XElement xel )
        {
            if (_onlyService)
                return;            

            // The exported key is set before the checks below, so if one of them throws, later
            // calls for the same FullName skip silently.
            if (!PrecompileScopeWrapper.IsExported( "ParameterObject:SourceList:" + FullName ))
            {
                PrecompileScopeWrapper.SetExported( "ParameterObject:SourceList:" + FullName );

                // throw null raises a NullReferenceException, which stops the pass here when Check
                // found no type.
                if (string.IsNullOrEmpty(_short_mtp_type))
                {
                    throw null;
                }

                // The data class element is found in the document by its short type, and its
                // function-block description supplies the variables to expose.
                XElement xReferenceMTPDataObjectSUCLibElement = XDocHelper.GetMTPDataObjectSUCLibElement( xDoc, _short_mtp_type );
                if (xReferenceMTPDataObjectSUCLibElement == null)
                {
                    throw null;
                }

                _fbDescr = XDocHelper.GetFbDescrFromMTPDataObjectSUCLibElement( xDoc, xReferenceMTPDataObjectSUCLibElement );

                if (_fbDescr == null)
                {
                    throw null;
                }

                foreach (AmlVariableDescription fbDescrVar in _fbDescr.FbVariables)
                {
                    try
                    {
                        Guid newRefId = Guid.NewGuid();

                        // InstanceList reads back this same key, built from name parts 1 to 3 and
                        // the variable name, so the GUID registered here links the instance
                        // variable to this interface.
                        string refId = _names[1] + "_" + _names[2] + "_" + _names[3] + "_" + fbDescrVar.Name;
                        PrecompileScopeWrapper.SetRefID( refId, newRefId );

                        // The test here uses the variable name, as InstanceList does.
                        if( MtpFbHelper.isOpcUaVariable( fbDescrVar.AttributeDataType, fbDescrVar.Name ) )
                        {
                            XElement xelExternalInterface = new XElement( MTPGlobals.MTPNamespace + "ExternalInterface",
                                                                            new XAttribute( "Name"               , refId ),
                                                                            new XAttribute( "RefBaseClassPath"   , "MTPCommunicationICLib/DataItem/OPCUAItem" ),
                                                                            new XAttribute( "ID"                 , newRefId.ToString() ) );

                            string description = string.Format( Properties.Resources.AmlDescrRefIDSourceList, refId, _orgName );
                            XElement xelDescr = new XElement( MTPGlobals.MTPNamespace + "Description", description );
                            xelExternalInterface.Add( xelDescr );

                            // For example, device Dev, parts App and Prg, user instance fb1 and
                            // variable V give |var|Dev.App.Prg.fb1.V.
                            string valueId = "|var|" + MTPGlobals.DeviceName + "." + _names[0] + "." + _names[1] + "." + _stUserInstance + "." + fbDescrVar.Name;

                            AmlHelper.AddStringElement( xelExternalInterface, "Identifier", string.Empty, string.Empty, valueId, "MTPCommunicationATLib/OPCUAStringNodeIDType" );
                            AmlHelper.AddStringElement( xelExternalInterface, "Namespace", string.Empty, string.Empty, AmlConstants.VAL_NAMESPACE, null );

                            string objectClass = this._short_mtp_type;
                            // Access is looked up from the data class and the attribute name taken
                            // from the value id, then written as a byte.
                            string objectClassAttributeName = MTPDataObjectSUCLib.getAttributeFromValueID( valueId );
                            string accessString = MTPDataObjectSUCLib.Instance.getAccess( objectClass, objectClassAttributeName );
                            AmlHelper.AddUnsignedByteElement(xelExternalInterface, "Access", string.Empty, 0, MTPDataObjectSUCLib.convertAccessToByte( accessString ) );

                            xel.Add( xelExternalInterface );
                        }
                    }
                    catch (Exception exc)
                    {
                        // A failure on one variable is reported and the loop moves on to the next,
                        // so the interface list can be partial.
                        APEnvironment.Engine.MessageService.Error( string.Format( Properties.Resources.ErrorExportSrcListFailedReason, exc.Message ) );
                    }
                }
            }
        }

        /// <summary>
        /// Depends on SourceList having run first, since it needs the function-block description
        /// SourceList stored and the per-variable GUIDs it registered.
        /// </summary>
        public void InstanceList( XElement xel )
        {
            if (_onlyService)
                return;
            if (!String.IsNullOrEmpty(NeedsExternalInstance))
                return;
            if (!PrecompileScopeWrapper.IsExported( "ParameterObject:InstanceList:" + FullName ))
            {
                PrecompileScopeWrapper.SetExported( "ParameterObject:InstanceList:" + FullName );
                if (_fbDescr == null)
                {
                    throw null;
                }

                if (string.IsNullOrEmpty(_full_mtp_type))
                {
                    throw null;
                }

                // For example, name parts App, Prg and fb with tag T1 give Prg_fb_T1_Instance.
                string stIntName = _names[1] + "_" + _names[2] + "_" + _stTagName + "_Instance";

                XElement xelInstance = new XElement( MTPGlobals.MTPNamespace + "InternalElement",
                                                               new XAttribute( "Name"               , stIntName ),
                                                               new XAttribute( "RefBaseSystemUnitPath", _full_mtp_type ),
                                                               new XAttribute( "ID"                 , Guid.NewGuid().ToString() ) );

                XElement refIdAttribute;
                // The legacy format types the RefID as xs:ID; the newer format uses xs:string with
                // a RefIDAttributeType reference.
                if (MTPGlobals.UseLegacyMTPFormat)
                {
                    refIdAttribute = new XElement( MTPGlobals.MTPNamespace + "Attribute",
                                                    new XAttribute( "Name", "RefID" ),
                                                    new XAttribute( "AttributeDataType", "xs:ID" ) );
                }
                else
                {
                    refIdAttribute = new XElement( MTPGlobals.MTPNamespace + "Attribute",
                                                    new XAttribute( "Name", "RefID" ),
                                                    new XAttribute( "AttributeDataType", "xs:string" ),
                                                    new XAttribute( "RefAttributeType", "MTPATLib/IDReferenceType/RefIDAttributeType" ) );
                }
                XElement refIdAttributeVal = new XElement(MTPGlobals.MTPNamespace + "Value");
                // The value is the RefID registered under FullName in the constructor or SetGuid,
                // the same one ServiceList writes, which ties the two entries together.
                refIdAttributeVal.Value = PrecompileScopeWrapper.GetRefID( FullName ).ToString();
                refIdAttribute.Add( refIdAttributeVal );
                xelInstance.Add( refIdAttribute );

                XElement addEle;

                foreach (AmlVariableDescription fbVar in _fbDescr.FbVariables)
                {
                    try
                    {
                        Guid refIdIVar = PrecompileScopeWrapper.GetRefID( _names[1] + "_" + _names[2] + "_" + _names[3] + "_" + fbVar.Name );

                        // OPC UA variables get a link to their external interface and a default
                        // value from the data class library; the continue skips the plain
                        // attribute path below.
                        if (MtpFbHelper.isOpcUaVariable( fbVar.AttributeDataType, fbVar.Name ))
                        {
                            string objectClass = MTPDataObjectSUCLib.getObjectClassFromUnitPath( _fbDescr.SystemUnitPath );
                            string defaultVal = MTPDataObjectSUCLib.Instance.getDefaultValue( objectClass, fbVar.Name, fbVar.AttributeDataType, _dict );
                            AmlHelper.AddFbVarElement( xelInstance, fbVar.Name, refIdIVar, null, defaultVal, fbVar.AttributeDataType );
                            continue;
                        }

                        refIdAttribute = new XElement( MTPGlobals.MTPNamespace + "Attribute",
                                                       new XAttribute( "Name", fbVar.Name ),
                                                       new XAttribute( "AttributeDataType", "xs:string" ) );
                        // Plain variables take their value from the declaration dictionary, and
                        // TagName and TagDescription also receive it as a default value; a
                        // variable that was not set gets an XML comment instead.
                        if (_dict.ContainsKey( fbVar.Name ))
                        {
                            if (fbVar.Name == "TagName")
                            {
                                addEle = new XElement( MTPGlobals.MTPNamespace + "DefaultValue" );
                                addEle.Value = _dict[fbVar.Name];
                                refIdAttribute.Add( addEle );
                            }
                            else if (fbVar.Name == "TagDescription")
                            {
                                addEle = new XElement( MTPGlobals.MTPNamespace + "DefaultValue" );
                                addEle.Value = _dict[fbVar.Name];
                                refIdAttribute.Add( addEle );
                            }

                            refIdAttributeVal = new XElement( MTPGlobals.MTPNamespace + "Value" );
                            refIdAttributeVal.Value = _dict[fbVar.Name];
                            refIdAttribute.Add( refIdAttributeVal );
                        }
                        else
                        {
                            refIdAttribute.Add( new XComment( fbVar.Name  + " was not set" ) );
                        }

                        xelInstance.Add( refIdAttribute );
                    }
                    catch (Exception exc)
                    {
                        APEnvironment.Engine.MessageService.Error( string.Format( Properties.Resources.ErrorExportSrcListFailedReason, exc.Message ) );
                    }
                }

                refIdAttribute = new XElement( MTPGlobals.MTPNamespace + "SupportedRoleClass",
                                               new XAttribute( "RefRoleClassPath", "AutomationMLBaseRoleClassLib/AutomationMLBaseRole" ) );
                xelInstance.Add( refIdAttribute );

                // When the target already has a RoleRequirements child, the instance is inserted
                // just before it instead of being appended.
                XElement roleReqEl = xel.Element( MTPGlobals.MTPNamespace + "RoleRequirements" );
                if (roleReqEl != null)
                {
                    roleReqEl.AddBeforeSelf( xelInstance );
                }
                else
                {
                    xel.Add( xelInstance );
                }
            }
        }

        /// <summary>
        /// This pass does not check _onlyService, so service-only parameters are still written
        /// here.
        /// </summary>
        public void ServiceList(XDocument xDoc, XElement xel)
        {
            string stProcedureID = "";

            // A parameter that depends on another instance is written only after that instance's
            // InstanceList pass has run; until then this call neither writes nor marks anything.
            if (!String.IsNullOrEmpty(NeedsExternalInstance))
            {
                if( !PrecompileScopeWrapper.IsExported( "ParameterObject:InstanceList:" + NeedsExternalInstance ) )
                    return;            
                
            }
            if (_dict.ContainsKey( "ProcedureID" ))
            {
                stProcedureID = _dict["ProcedureID"];
            }

            // The ProcedureID is part of the key, so the same parameter can be listed once per
            // procedure; for example, FullName A.B.C.D with procedure 2 uses the key
            // ParameterObject:ServiceList:A.B.C.D2.
            if (!PrecompileScopeWrapper.IsExported( "ParameterObject:ServiceList:" + FullName + stProcedureID ))
            {
                PrecompileScopeWrapper.SetExported( "ParameterObject:ServiceList:" + FullName + stProcedureID );

                // The service entry is named by the tag name alone and typed by the service path
                // that Check chose.
                string stIntName = _stTagName;

                string stRefSystemUnitPath = _full_serv_type;

                XElement xelInstance = new XElement( MTPGlobals.MTPNamespace + "InternalElement",
                                                               new XAttribute( "Name"               , stIntName ),
                                                               new XAttribute( "RefBaseSystemUnitPath", stRefSystemUnitPath ),
                                                               new XAttribute( "ID"                 , Guid.NewGuid().ToString() ) );

                XElement refIdAttribute;
                if (MTPGlobals.UseLegacyMTPFormat)
                {
                    refIdAttribute = new XElement( MTPGlobals.MTPNamespace + "Attribute",
                                                    new XAttribute( "Name", "RefID" ),
                                                    new XAttribute( "AttributeDataType", "xs:ID" ) );
                }
                else
                {
                    refIdAttribute = new XElement( MTPGlobals.MTPNamespace + "Attribute",
                                                    new XAttribute( "Name", "RefID" ),
                                                    new XAttribute( "AttributeDataType", "xs:string" ),
                                                    new XAttribute( "RefAttributeType", "MTPATLib/IDReferenceType/RefIDAttributeType" ) );
                }

                XElement refIdAttributeVal = new XElement(MTPGlobals.MTPNamespace + "Value");
                refIdAttributeVal.Value = PrecompileScopeWrapper.GetRefID( FullName ).ToString();
                refIdAttribute.Add( refIdAttributeVal );
                xelInstance.Add( refIdAttribute );

                refIdAttribute = new XElement( MTPGlobals.MTPNamespace + "SupportedRoleClass",
                                                new XAttribute( "RefRoleClassPath", "AutomationMLBaseRoleClassLib/AutomationMLBaseRole" ) );
                xelInstance.Add( refIdAttribute );

                // Unlike in InstanceList, the entry is always appended at the end of the target.
                xel.Add( xelInstance );
            }
        }
    }
}
