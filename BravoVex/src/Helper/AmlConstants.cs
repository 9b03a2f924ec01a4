namespace BravoVex.Helper
{
	/// <summary>
	/// Abstract class for static values for data output in AML format.
	/// </summary>
	public abstract class AmlConstants
	{
		#region AML constants
		/// <summary>
		/// Name of the main directory for all relevant AutomationML files which will be created in the target directory.
		/// </summary>
		public const string MANIFEST_DIRNAME = "MTP Export";
		/// <summary>
		/// Name of the file in which the relationships to all other created AML files are stored.
		/// </summary>
		public const string MANIFEST_FILENAME = "Manifest.aml";
		/// <summary>
		/// Name of the de-DE documentation file.
		/// </summary>
		public const string DOC_DE_FILENAME = "Handbuch_PA-Toolkit_de.pdf";
		#endregion // AML Constants


		#region AML tags
		/// <summary>
		/// "InternalElement" tag.
		/// </summary>
		public const string TAG_INTERNAL_ELEMENT = "InternalElement";
		/// <summary>
		/// "ExternalInterface" tag.
		/// </summary>
		public const string TAG_EXTERNAL_INTERFACE = "ExternalInterface";
		/// <summary>
		/// "SupportedRoleClass" tag.
		/// </summary>
		public const string TAG_SUPPORTED_ROLE_CLASS = "SupportedRoleClass";
		/// <summary>
		/// "Description" tag.
		/// </summary>
		public const string TAG_DESCRIPTION = "Description";
		/// <summary>
		/// "Attribute" tag.
		/// </summary>
		public const string TAG_ATTRIBUTE = "Attribute";
		/// <summary>
		/// "DefaultValue" tag.
		/// </summary>
		public const string TAG_DEFAULT_VALUE = "DefaultValue";
		/// <summary>
		/// "Value" tag.
		/// </summary>
		public const string TAG_VALUE = "Value";
		/// <summary>
		/// "InternalLink" tag.
		/// </summary>
		public const string TAG_INTERNAL_LINK = "InternalLink";
		/// <summary>
		/// "LastWritingDateTime" tag.
		/// </summary>
		public const string TAG_LAST_WRITING_TIME = "LastWritingDateTime";
		/// <summary>
		/// "WriterName" tag.
		/// </summary>
		public const string TAG_WRITER_NAME = "WriterName";
		/// <summary>
		/// "WriterVersion" tag.
		/// </summary>
		public const string TAG_WRITER_VERSION = "WriterVersion";
		/// <summary>
		/// "WriterRelease" tag.
		/// </summary>
		public const string TAG_WRITER_RELEASE = "WriterRelease";
		/// <summary>
		/// "WriterProjectTitle" tag.
		/// </summary>
		public const string TAG_WRITER_PROJECT_TITLE = "WriterProjectTitle";
		/// <summary>
		/// "WriterProjectID" tag.
		/// </summary>
		public const string TAG_WRITER_PROJECT_ID = "WriterProjectID";
		/// <summary>
		/// "AdditionalInformation" tag.
		/// </summary>
		public const string TAG_ADDITIONAL_INFORMATION = "AdditionalInformation";
		/// <summary>
		/// "SystemUnitClass" tag.
		/// </summary>
		public const string TAG_SYSTEM_UNIT_CLASS = "SystemUnitClass";

		/// <summary>
		/// "PEAInformationLabel" label for color information for PEA.
		/// </summary>
		public const string TAG_PEA_INFORMATION_LABEL = "PeaInformationLabel";
		#endregion // AML Tags


		#region AML attributes
		/// <summary>
		/// "Name" attribute name.
		/// </summary>
		public const string ATTR_NAME = "Name";
		/// <summary>
		/// "RefBaseSystemUnitPath" attribute name.
		/// </summary>
		public const string ATTR_REFBASE_SYSTEMUNIT_PATH = "RefBaseSystemUnitPath";
		/// <summary>
		/// "RefBaseClassPath" attribute name.
		/// </summary>
		public const string ATTR_REFBASE_CLASS_PATH = "RefBaseClassPath";
		/// <summary>
		/// "RefRoleClassPath" attribute name.
		/// </summary>
		public const string ATTR_REFROLE_CLASS_PATH = "RefRoleClassPath";
		/// <summary>
		/// "ID" attribute name.
		/// </summary>
		public const string ATTR_ID = "ID";
		/// <summary>
		/// Unit attribute name.
		/// </summary>
		public const string ATTR_UNIT = "Unit";
		/// <summary>
		/// AttributeDataType attribute name.
		/// </summary>
		public const string ATTR_DATA_TYPE = "AttributeDataType";
		/// <summary>
		/// RefPartnerSideA attribute name.
		/// </summary>
		public const string ATTR_REF_PARTNER_SIDE_A = "RefPartnerSideA";
		/// <summary>
		/// RefPartnerSideB attribute name.
		/// </summary>
		public const string ATTR_REF_PARTNER_SIDE_B = "RefPartnerSideB";
		/// <summary>
		/// RefAttributeType attribute name.
		/// </summary>
		public const string ATTR_REF_ATTRIBUTE_TYPE = "RefAttributeType";
		#endregion // Attributes


		#region data types
		/// <summary>
		/// ID data type value.
		/// </summary>
		public const string DATATYPE_ID = "xs:ID";
		/// <summary>
		/// IDREF data type value.
		/// </summary>
		public const string DATATYPE_IDREF = "xs:IDREF";
		/// <summary>
		/// String data type value.
		/// </summary>
		public const string DATATYPE_STR = "xs:string";
		/// <summary>
		/// Integer data type value.
		/// </summary>
		public const string DATATYPE_INT = "xs:integer";
		/// <summary>
		/// Unsigned byte data type value.
		/// </summary>
		public const string DATATYPE_USBYTE = "xs:unsignedByte";
		/// <summary>
		/// Unsigned integer data type value.
		/// </summary>
		public const string DATATYPE_USINT = "xs:unsignedInt";
		#endregion // Attribute Data Types


		#region Special variable names
		/// <summary>
		/// Variable name for a tag name.
		/// </summary>
		public const string SPECIAL_VAR_TAGNAME = "TagName";
		/// <summary>
		/// Variable name for the tag description attribute.
		/// </summary>
		public const string SPECIAL_VAR_TAGDESCR = "TagDescription";
		#endregion // Special variable names


		#region Attribute values
		/// <summary>
		/// AML attribute name for CPX-CEC.
		/// </summary>
		public const string VAL_ATTRNAME_CPX = "CPX_CEC";
		/// <summary>
		/// AML attribute name for OPC-UA.
		/// </summary>
		public const string VAL_ATTRNAME_OPC_UA_BASIC_SERVER_PROFILE = "OPCUABasicServerProfile";
		/// <summary>
		/// AML attribute name for SourceList.
		/// </summary>
		public const string VAL_ATTRNAME_SOURCELIST = "SourceList";
		/// <summary>
		/// AML attribute name for InstanceList.
		/// </summary>
		public const string VAL_ATTRNAME_INSTANCELIST = "InstanceList";
		/// <summary>
		/// AML attribute name for Overview.
		/// </summary>
		public const string VAL_ATTRNAME_OVERVIEW = "Overview";
        /// <summary>
        /// AML attribute name for HMI.
        /// </summary>
        public const string VAL_ATTRNAME_HMI = "HMI";
		/// <summary>
		/// AML attribute name for Identifier.
		/// </summary>
		public const string VAL_ATTRNAME_IDENTIFIER = "Identifier";
		/// <summary>
		/// AML attribute name for RefID.
		/// </summary>
		public const string VAL_ATTRNAME_REFID = "RefID";
		/// <summary>
		/// AML attribute name for X value.
		/// </summary>
		public const string VAL_ATTRNAME_X = "X";
		/// <summary>
		/// AML attribute name for Y value.
		/// </summary>
		public const string VAL_ATTRNAME_Y = "Y";
		/// <summary>
		/// AML attribute name for width value.
		/// </summary>
		public const string VAL_ATTRNAME_WIDTH = "Width";
		/// <summary>
		/// AML attribute name for height value.
		/// </summary>
		public const string VAL_ATTRNAME_HEIGHT = "Height";
		/// <summary>
		/// AML attribute name for rotation.
		/// </summary>
		public const string VAL_ATTRNAME_ROTATION = "Rotation";
		/// <summary>
		/// AML attribute name for view type.
		/// </summary>
		public const string VAL_ATTRNAME_VIEW_TYPE = "ViewType";
		/// <summary>
		/// AML attribute name for eClass version.
		/// </summary>
		public const string VAL_ATTRNAME_ECLASS_VERSION = "eClassVersion";
		/// <summary>
		/// AML attribute name for eClassClassificationClass.
		/// </summary>
		public const string VAL_ATTRNAME_ECLASS_CLASS = "eClassClassificationClass";
		/// <summary>
		/// AML attribute name for eClassIRDI.
		/// </summary>
		public const string VAL_ATTRNAME_ECLASS_IRDI = "eClassIRDI";
		/// <summary>
		/// AML attribute name for Instance variable.
		/// </summary>
		public const string VAL_ATTRNAME_INSTANCE = "_Instance";
		/// <summary>
		/// Starting character for an AML attribute name for a function block variable connection.
		/// </summary>
		public const string VAL_ATTRNAME_FB_VAR_CONNECTION = "_";
		/// <summary>
		/// AML attribute name for Namespace.
		/// </summary>
		public const string VAL_ATTRNAME_NAMESPACE = "Namespace";
		/// <summary>
		/// AML attribute name for Access.
		/// </summary>
		public const string VAL_ATTRNAME_ACCESS = "Access";
        /// <summary>
        /// AML attribute name for Edgepath.
        /// </summary>
        public const string VAL_ATTRNAME_EDGEPATH = "Edgepath";
        /// <summary>
        /// AML attribute name for Connector.
        /// </summary>
        public const string VAL_ATTRNAME_CONNECTOR = "Connector";
		/// <summary>
		/// AML attribute name for Endpoint.
		/// </summary>
		public const string VAL_ATTRNAME_ENDPOINT = "Endpoint";
		/// <summary>
		/// AML attribute name for MaxSessions
		/// </summary>
		public const string VAL_ATTRNAME_MAX_SESSIONS = "MaxSessions";
		/// <summary>
		/// AML attribute name for HierarchyLevel
		/// </summary>
		public const string VAL_ATTRNAME_HIERARCHY_LEVEL = "HierarchyLevel";
		/// <summary>
		/// AML attribute name for RefPartner connection.
		/// </summary>
		public const string VAL_ATTRREFPARTNER_CONNECTION = ":Connector";
        /// <summary>
        /// Additional information constant name for CoDeSys version.
        /// </summary>
        public const string VAL_ADDINFO_CODESYS_VERSION = "Codesys Project version:";
        /// <summary>
        /// Constant name for unknown application.
        /// </summary>
        public const string VAL_UNKNOWN_APP = "Unknown_App";
        /// <summary>
        /// Name of the service attribute.
        /// </summary>
        public const string VAL_ATTRNAME_SERVICE = "SERVICE";
        /// <summary>
        /// Name of the ProcessValues attribute for PEA tags.
        /// </summary>
        public const string VAL_ATTRNAME_PROCESSVALUES = "ProcessValues";
        /// <summary>
        /// Name of the PEA Information attribute.
        /// </summary>
        public const string VAL_ATTRNAME_PEA_INFORMATION = "PeaInformation";
        #endregion //Attribute values

        #region Misc values
        /// <summary>
        /// Endpoint attribute value.
        /// </summary>
        public const string VAL_ENDPOINT = "opc.tcp://192.168.2.20:4840";
        /// <summary>
        /// Maximum sessions attribute value.
        /// </summary>
        public const int VAL_MAX_SESSIONS = 100;
		/// <summary>
		/// Refbase template path for HMI SystemUnitClasses.
		/// </summary>
		public const string VAL_HMI_REFBASE_SYSTEMUNIT_PATH = "MTPHMISUCLib/";
        /// <summary>
        /// Refbase template path end for HMI Picture.
        /// </summary>
        public const string VAL_HMI_REFBASE_PICTURE = "Picture";
        /// <summary>
        /// Refbase template path end for HMI VisualObject.
        /// </summary>
        public const string VAL_HMI_REFBASE_VISUALOBJECT = "VisualObject";
        /// <summary>
        /// Refbase template path end for HMI Sink.
        /// </summary>
        public const string VAL_HMI_REFBASE_SINK = "TopologyObject/Termination/Sink";
        /// <summary>
        /// Refbase template path end for HMI Source.
        /// </summary>
        public const string VAL_HMI_REFBASE_SOURCE = "TopologyObject/Termination/Source";
        /// <summary>
        /// Refbase template path end for HMI CodesysObject.
        /// </summary>
        public const string VAL_HMI_REFBASE_CODESYSOBJECT = "CodesysObject";
        /// <summary>
        /// Refbase template path end for HMI Faceplate.
        /// </summary>
        public const string VAL_HMI_REFBASE_FACEPLATE = "Faceplate";
        /// <summary>
        /// Refbase template path end for HMI PortObject.
        /// </summary>
        public const string VAL_HMI_REFBASE_PORTOBJECT = "PortObject/";
        /// <summary>
        /// Refbase template path end for HMI LogicalPort.
        /// </summary>
        public const string VAL_HMI_REFBASE_LOGICALPORT = "LogicalPort";
        /// <summary>
        /// Refbase template path end for HMI MeasurementPoint.
        /// </summary>
        public const string VAL_HMI_REFBASE_MEASUREMENTPOINT = "MeasurementPoint";
        /// <summary>
        /// Refbase template path end for HMI Nozzle.
        /// </summary>
        public const string VAL_HMI_REFBASE_NOZZLE = "Nozzle";
        /// <summary>
        /// Refbase template path end for HMI Connection.
        /// </summary>
        public const string VAL_HMI_REFBASE_CONNECTION = "Connection/";
        /// <summary>
        /// Refbase template path end for HMI MeasurementLine.
        /// </summary>
        public const string VAL_HMI_REFBASE_MEASUREMENTLINE = "MeasurementLine";
        /// <summary>
        /// Refbase template path end for HMI FunctionLine.
        /// </summary>
        public const string VAL_HMI_REFBASE_FUNCTIONLINE = "FunctionLine";
        /// <summary>
        /// Refbase template path end for HMI Pipe.
        /// </summary>
        public const string VAL_HMI_REFBASE_PIPE = "Pipe";
        /// <summary>
        /// Refbase template path for Communication SourceList SystemUnitClasses.
        /// </summary>
        public const string VAL_SRCLIST_REFBASE_SYSTEMUNIT_PATH = "MTPCommunicationSUCLib/";
		/// <summary>
		/// Refbase template path assembly for Communication SourceLit SystemUnitClasses.
		/// </summary>
		public const string VAL_SRCLIST_REFBASE_SERVERASSEMBLY = "ServerAssembly/";
		/// <summary>
		/// Refbase template path end for Communication SourceLit SystemUnitClasses.
		/// </summary>
		public const string VAL_SRCLIST_REFBASE_OPCUASERVER = "OPCUAServer";
		/// <summary>
		/// Refbase template path end for Communication SourceLit SystemUnitClasses.
		/// </summary>
		public const string VAL_SRCLIST_REFBASE_OPCUA_BASIC_SERVER_PROFILE = "ServerProfile/BasicServerProfile/OPCUABasicServerProfile";
		/// <summary>
		/// Refbase template path for Communication InstanceList SystemUnitClasses.
		/// </summary>
		public const string VAL_INSTLIST_REFBASE_SYSTEMUNIT_PATH = "MTPDataObjectSUCLib/";
		/// <summary>
		/// Refbase template path end for Communication InstanceList SystemUnitClasses.
		/// </summary>
		public const string VAL_INSTLIST_REFBASE_DATAASSEMBLY = "DataAssembly"; 
		/// <summary>
		/// Refbase template InternalLink character for Communication InstanceList SystemUnitClasses.
		/// </summary>
		public const char VAL_INSTLIST_REFBASE_FB_CONNECTION = '/';
		/// <summary>
		/// Refbase template class path for Communication SourceList InterfaceClasses.
		/// </summary>
		public const string VAL_SRCLIST_REFBASE_CLASS_PATH = "MTPCommunicationICLib/";
		/// <summary>
		/// Refbase template path end for Communication SourceList DataItem InterfaceClasses.
		/// </summary>
		public const string VAL_SRCLIST_REFBASE_DATAITEM = "DataItem/";
		/// <summary>
		/// Refbase template path end for Communication SourceList OPC-UA InterfaceClasses.
		/// </summary>
		public const string VAL_SRCLIST_REFBASE_OPCUAITEM = "OPCUAItem";
		/// <summary>
		/// Refbase template class path for HMI InterfaceClasses.
		/// </summary>
		public const string VAL_HMI_REFBASE_CLASS_PATH = "MTPHMIICLib/";
		/// <summary>
		/// Refbase template class path for HMI ConnectorInerface InterfaceClasses.
		/// </summary>
		public const string VAL_HMI_REFBASE_CONNECTOR = "ConnectorInterface/";
		/// <summary>
		/// Refbase template class path for HMI ConnectorInerface MassFlowConnector.
		/// </summary>
		public const string VAL_HMI_REFBASE_MASSFLOW = "MassFlowConnector";
		/// <summary>
		/// Refbase template class path for HMI ConnectorInerface InformationFlowConnector.
		/// </summary>
		public const string VAL_HMI_REFBASE_INFORMATIONFLOW = "InformationFlowConnector";
		/// <summary>
		/// Refbase template class path for RoleClass.
		/// </summary>
		public const string VAL_REFROLE_CLASS_PATH = "AutomationMLBaseRoleClassLib/AutomationMLBaseRole";
		/// <summary>
		/// RefAttibutePath for AttributeType RefID.
		/// </summary>
		public const string VAL_REF_ATTRIBUTE_TYPE_REF_ID = "MTPATLib/IDReferenceType/RefIDAttributeType";
        /// <summary>
        /// RefAttibutePath for AttributeType IDLink.
        /// </summary>
        public const string VAL_REF_ATTRIBUTE_TYPE_ID_LINK = "MTPATLib/IDReferenceType/IDLinkAttributeType";
        /// <summary>
        /// RefAttibutePath for AttributeType OPCUAStringNodeIDType.
        /// </summary>
        public const string VAL_OPC_UA_STRING_NODE_ID_TYPE = "MTPCommunicationATLib/OPCUAStringNodeIDType";

        /// <summary>
        /// AML file overview picture name.
        /// </summary>
        public const string VAL_OVERVIEW_NAME = "Overview picture";
		/// <summary>
		/// Default width value for p_oj_base of overview picture.
		/// </summary>
		public const int DEFVAL_OVERWIEV_WIDTH = 1920;
		/// <summary>
		/// Width attribute value for size/coordinates of overview picture.
		/// </summary>
		public const int VAL_OVERVIEW_WIDTH = 1024;
		/// <summary>
		/// Default height value for p_oj_base of overview picture.
		/// </summary>
		public const int DEFVAL_OVERVIEW_HEIGHT = 1080;
		/// <summary>
		/// Height attribute value for size/coordinates of overview picture.
		/// </summary>
		public const int VAL_OVERVIEW_HEIGHT = 768;
		/// <summary>
		/// Default value for x, y of p_oj_base of display objects.
		/// </summary>
		public const int DEFVAL_COORDINATES = 0;
		/// <summary>
		/// Default value for width / height of p_oj_base of display objects.
		/// </summary>
		public const int DEFVAL_SIZE = 0;
		/// <summary>
		/// Default value for rotation of p_oj_base of display objects.
		/// </summary>
		public const int DEFVAL_ROTATION = 0;
		/// <summary>
		/// Rotation attribute value of display objects.
		/// </summary>
		public const int VAL_ROTATION = 0;
		/// <summary>
		/// eClass value.
		/// </summary>
		public const string VAL_ECLASS = "unknown";
        /// <summary>
        /// Customer identification.
        /// Used for the namespace.
        /// </summary>
        public static string VAL_NAMESPACE = "CODESYSSPV3/3S/IecVarAccess";
        #endregion // Misc. Values
    }
}
