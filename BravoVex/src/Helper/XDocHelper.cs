/*
 * Searches and edits AutomationML-style XDocument trees in the namespace given by
 * MTPGlobals.MTPNamespace. Lookups walk descendants in document order and return the first
 * matching element; several of them look only at the first XML attribute, so attribute order in
 * the file matters. GetFbDescrFromMTPDataObjectSUCLibElement and GetDescrFromMTPMTPServiceSUCLib
 * climb from a SystemUnitClass element through its SystemUnitClass ancestors, use
 * GetFbVarDescrUnderneathThisSUCLibElement to collect Attribute declarations, and build a
 * slash-separated path into an AmlFbDescription. UpdateProject writes project metadata into the
 * package element and, outside legacy mode, copies the single PeaInformationLabel declaration's
 * initial values into it and appends a matching function block to the object list.
 */
using _3S.CoDeSys.Utilities;
using BravoVex.MTP_Export;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace BravoVex.Helper
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Linq;
    using _3S.CoDeSys.Utilities;
    using BravoVex.MTP_Export;

    internal static class XDocHelper
    {
        /// <summary>Returns the first element to be found with the associated attribute value.</summary>
        /// <param name="xdoc">XML Document.</param>
        /// <param name="stAttributeValueName">Attribute value that is searched for.</param>
        internal static XElement GetElement( XDocument xdoc, string stAttributeValueName )
        {
            if( xdoc == null )
            {
                throw new ArgumentNullException( "xdoc" );
            }

            // An element matches only when its first XML attribute is Name and equals the value
            // exactly. A Name attribute in any other position is ignored, any element tag
            // qualifies, and the first match in document order is returned.
            foreach( XNode node in xdoc.DescendantNodes() )
            {
                XElement element = node as XElement;
                if (element != null)
                {
                    if( element.HasAttributes )
                    {
                        XAttribute attr = element.FirstAttribute;
                        if( attr.Name == "Name" &&
                            attr.Value == stAttributeValueName )
                            return element;
                    }
                }
            }

            return null;
        }

        /// <summary>Returns the SystemUnitClass variable matching the given name. Returns null if no element was found.</summary>
        /// <param name="xdoc">XML Document.</param>
        /// <param name="stAttributeValueName">Attribute value that is searched for.</param>
        internal static XElement GetMTPDataObjectSUCLibElement( XDocument xdoc, string stAttributeValueName )
        {
            if( xdoc == null )
            {
                throw new ArgumentNullException( "xdoc" );
            }

            // The comparison is case-insensitive through invariant lowercasing, so searching for
            // abc also matches Name="ABC". Only SystemUnitClass elements in the MTP namespace
            // whose first attribute is Name are considered.
            string value2 = stAttributeValueName.ToLowerInvariant();
            foreach( XNode node in xdoc.DescendantNodes() )
            {
                XElement element = node as XElement;
                if (element != null)
                {
                    if (element.Name == MTPGlobals.MTPNamespace + "SystemUnitClass" &&
                         element.HasAttributes )
                    {
                        XAttribute attr = element.FirstAttribute;
                        if (attr.Name == "Name" &&
                            attr.Value.ToLowerInvariant() == value2 )
                            return element;
                    }
                }
            }

            return null;
        }

        /// <summary> AmlFbDescription </summary>
        /// Offers the complete attributes underneath a given function block with additional
        /// information about its parents
        /// <param name="xdoc">XML Document.</param>
        /// <param name="xel">Handle to the xelement underneath.</param>
        internal static AmlFbDescription GetFbDescrFromMTPDataObjectSUCLibElement( XDocument xdoc,XElement xel)
        {
            if( xdoc == null )
            {
                throw new ArgumentNullException( "xdoc" );
            }
            if( xel == null )
            {
                throw new ArgumentNullException("xel");
            }

            var parentsAndSelf = new LList<AmlVariableDescription>();
            var names = new LList<string>();
            string stFbPath = string.Empty;

            XElement element = xel;
            // Climbs from xel through consecutive SystemUnitClass ancestors. Each level's
            // Attribute declarations are appended to the same list, starting with xel, and each
            // level's name is recorded until a level named DataAssembly is reached. Example: Leaf
            // inside Mid inside DataAssembly collects the names Leaf, Mid and DataAssembly.
            while (element.Name == MTPGlobals.MTPNamespace + "SystemUnitClass" &&
                    element.HasAttributes)
            {
                GetFbVarDescrUnderneathThisSUCLibElement(xdoc, element, parentsAndSelf );

                XAttribute attr = element.FirstAttribute;
                // A level whose first attribute is not Name still contributes its variables, but
                // no path segment.
                if (attr.Name == "Name")
                {
                    names.Add(attr.Value);
                    if (attr.Value == "DataAssembly")
                    {
                        // Names were gathered child-first, so reversing puts DataAssembly at the
                        // front, giving DataAssembly/Mid/Leaf in the example above; the trailing
                        // slash left by the loop is then trimmed.
                        names.Reverse();
                        foreach (var name in names)
                        {
                            stFbPath += (name + "/");
                        }
                        stFbPath = stFbPath.TrimEnd(new[] { '/' });


                        return new AmlFbDescription(stFbPath, parentsAndSelf);
                    }
                }
                // Reaching an ancestor that is not a SystemUnitClass, or has no attributes, before
                // DataAssembly ends the loop, and the method returns null.
                element = element.Parent;
            }

            return null;
        }

        /// <summary> See GetFbDescrFromMTPDataObjectSUCLibElement</summary>
        /// <param name="xdoc">XML Document.</param>
        /// <param name="xelSUCLib">Handle to the xelement underneath.</param>
        /// <param name="amlFbVars">Receives an AmlVariableDescription for each variable found.</param>
        private static void GetFbVarDescrUnderneathThisSUCLibElement(XDocument xdoc, XElement xelSUCLib, LList<AmlVariableDescription> amlFbVars)
        {
            if (xdoc == null)
            {
                throw new ArgumentNullException("xdoc");
            }
            if (xelSUCLib == null)
            {
                throw new ArgumentNullException("xelSUCLib");
            }
            if (amlFbVars == null)
            {
                throw new ArgumentNullException("amlFbVars");
            }

            XNode parentFirstNode = xelSUCLib.FirstNode;

            // Scans all descendants in document order, including those inside nested elements, and
            // stops at the first SupportedRoleClass. Only Attribute elements that come before it
            // in the document are collected.
            foreach ( var nNode in xelSUCLib.DescendantNodes() )
            {
                if (nNode is XElement element)
                {

                    if (element.Name == MTPGlobals.MTPNamespace + "Attribute" &&
                        element.HasAttributes)
                    {
                        XAttribute attr = element.FirstAttribute;
                        // The variable name is taken only when Name is the first XML attribute;
                        // otherwise an empty name is recorded.
                        string sName = attr.Name == "Name" ? attr.Value : string.Empty;
                        string sAttributeDataType = "";
                        string sRefAttributeType = "";

                        try
                        {
                            // Only the second and third XML attributes are inspected for
                            // AttributeDataType or RefAttributeType. Either may sit in either
                            // position, and anything after the third attribute is ignored.
                            // Example: <Attribute Name="V" AttributeDataType="T"/> yields V, T and
                            // an empty reference type.
                            attr = attr.NextAttribute;
                            if (attr != null)
                            {
                                if (attr.Name == "AttributeDataType")
                                    sAttributeDataType = attr.Value;
                                else
                                    if (attr.Name == "RefAttributeType")
                                        sRefAttributeType = attr.Value;

                                attr = attr.NextAttribute;
                                if (attr != null)
                                {
                                    if (attr.Name == "AttributeDataType")
                                        sAttributeDataType = attr.Value;
                                    else
                                        if (attr.Name == "RefAttributeType")
                                            sRefAttributeType = attr.Value;
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }

                        
                        // Every Attribute element with at least one XML attribute produces an
                        // entry, even when its name and both types are empty.
                        var amlVariable = new AmlVariableDescription(sName, sAttributeDataType, sRefAttributeType);
                        amlFbVars.Add(amlVariable);
                    }
                    if (element.Name == MTPGlobals.MTPNamespace + "SupportedRoleClass")
                    {
                        //We found the end
                        return;
                    }
                }
            }
            return;
        }

        /// <summary> Sets a new value for a header tag as given by /// stNewValue </summary>
        /// <param name="xdoc">XML Document.</param>
        /// <param name="stHeaderTagName">Value to set for example (MTP, Name)</param>
        /// <param name="stNewValue">The text displayed as this tag's value</param>
        internal static bool SetNewValueInHeaderElement(XDocument xdoc, string stHeaderTagName, string stNewValue)
        {
            if (xdoc == null)
            {
                throw new ArgumentNullException("xdoc");
            }            

            // The tag name is combined with the MTP namespace, so only elements in that namespace
            // match. Only the first match in document order is changed, and setting Value replaces
            // all of its child content with the text.
            foreach (var nNode in xdoc.DescendantNodes())
            {
                var element= nNode as XElement;
                if (element != null)
                {
                    if (element.Name == MTPGlobals.MTPNamespace + stHeaderTagName)
                    {
                        element.Value = stNewValue;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary> Sets a new value for a header tag as given by stNewValue </summary>
        /// <param name="xdoc">XML Document.</param>
        /// <param name="stStartValue">AdditionalInformation value that should be changed</param>
        /// <param name="stNewValue">The text displayed as this tag's value</param>
        internal static bool SetNewValueInAddInfoElement(XDocument xdoc, string stStartValue, string stNewValue )
        {
            if( xdoc == null )
            {
                throw new ArgumentNullException( "xdoc" );
            }   

            foreach (var nNode in xdoc.DescendantNodes())
            {
                var element = nNode as XElement;
                if (element != null)
                {
                    // Matches on the element's concatenated text starting with stStartValue, using
                    // culture-sensitive StartsWith. The whole text is rewritten as prefix, one
                    // space and the new value: with start Version and new value 2, Version 1
                    // becomes Version 2. Only the first matching element changes.
                    if (element.Name == MTPGlobals.MTPNamespace + "AdditionalInformation" &&
                          element.Value.StartsWith(stStartValue))
                    {
                        element.Value = stStartValue + " " + stNewValue;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary> A FB found in MTPDataObjectSUCLib must also be included as a variable in
        /// MTPService_SUCLib. This will be done</summary>
        /// <param name="xdoc">XML Document.</param>
        /// <param name="xel">XElement to start from</param>
        internal static AmlFbDescription GetDescrFromMTPMTPServiceSUCLib(XDocument xdoc, XElement xel)
        {
            if( xdoc == null )
            {
                throw new ArgumentNullException( "xdoc" );
            }
            if( xel == null )
            {
                throw new ArgumentNullException( "xel" );
            }

            var lAmlVariable = new LList<AmlVariableDescription>();
            var names = new LList<string>();
            string stFbPath = string.Empty;

            XElement element = xel;
            // Unlike GetFbDescrFromMTPDataObjectSUCLibElement, the first level whose first
            // attribute is Name ends the walk. The path therefore holds that single name with no
            // slash. Variables come from that level plus any levels climbed through before it that
            // lacked a leading Name attribute.
            while( element.Name == MTPGlobals.MTPNamespace + "SystemUnitClass" &&
                    element.HasAttributes)
            {

                GetFbVarDescrUnderneathThisSUCLibElement(xdoc, element, lAmlVariable );

                XAttribute attr = element.FirstAttribute;
                if (attr.Name == "Name")
                {
                    names.Add(attr.Value);
                    names.Reverse();
                    foreach (var name in names)
                    {
                        stFbPath += ( name + "/");
                    }
                    stFbPath = stFbPath.TrimEnd(new[] { '/' });


                    return new AmlFbDescription(stFbPath, lAmlVariable);
                }
                element = element.Parent;
            }
            // Returns null when no SystemUnitClass level with a leading Name attribute is reached.
            return null;
        }

        /// <summary>GetAttributeSubElement </summary>
        /// <param name="xElement">Attribute being evaluated.</param>
        /// <param name="stAttributeValueName">Value assigned to the name attribute.</param>
        internal static XElement GetAttributeSubElement( XElement xElement, string stAttributeValueName )
        {
            if( xElement == null )
            {
                throw new ArgumentNullException( "xElement" );
            }

            // Searches Attribute elements at any depth below xElement and, unlike GetElement,
            // accepts the Name attribute in any position. The first exact match in document order
            // is returned.
            foreach( XNode node in xElement.Descendants( MTPGlobals.MTPNamespace + "Attribute" ) )
            {
                XElement element = node as XElement;
                if (element != null)
                {
                    if (element.HasAttributes)
                    {
                        XAttribute attr = element.Attribute("Name");
                        if (attr != null && attr.Value == stAttributeValueName)
                            return element;
                    }
                }
            }

            return null;
        }

        /// <summary>Sets the subvalues from the given element, identified through its AttributeValueName.
        /// Returns whether the operation was successful.</summary>
        internal static bool SetAttributeSubElementValue( XElement xElement, string stAttributeValueName, string stValue )
        {
            var attrElement = GetAttributeSubElement(xElement, stAttributeValueName );
            if( attrElement == null )
            {
                return false;
            }

            // The value lives in a direct child Value element. An Attribute without one is left
            // unchanged and reported as false; no Value element is created.
            XElement valueElement = attrElement.Element( MTPGlobals.MTPNamespace + "Value" );
            if( valueElement == null )
            {
                return false;
            }

            valueElement.Value = stValue;
            return true;
        }

        /// <summary>
        /// Mutates both arguments in place: the package element receives project metadata, and the
        /// object list may gain one function block. It can throw InvalidDataException after the
        /// name, description and version have already been written.
        /// </summary>
        internal static void UpdateProject(XDocument xdoc, LList<AbstractVisualMTPObject> mtpObjects)
        {
            // A null document is ignored silently here, unlike the helpers above, which throw.
            if (xdoc == null)
                return;

            // The package root is found by its first XML attribute Name=ModuleTypePackage. Without
            // it, or without a direct InternalElement child, nothing is changed.
            XElement xel = GetElement(xdoc, "ModuleTypePackage");
            if (xel == null)
            {
                return;
            }
         
            //Note: ModuleTypePackage only has 1 sub-node (of interest) "AutomationML"
            XElement xelAutomationML = xel.Element(MTPGlobals.MTPNamespace + "InternalElement");
            if (xelAutomationML == null)
            {
                return;
            }

            //-- Update Name of MTP Package
            xelAutomationML.Attribute("Name").SetValue(MTPGlobals.ProjectName);

            //-- Update Description of MTP Package
            XElement xelDescription = xelAutomationML.Element(MTPGlobals.MTPNamespace + "Description");
            if (xelDescription != null)
                xelDescription.Value = MTPGlobals.ProjectDescription;

            //-- Update Package Version
            SetAttributeSubElementValue(xelAutomationML, "Version", MTPGlobals.MTPPackageVersion);



            // Outside legacy format the package data comes from the one PeaInformationLabel
            // declaration in the primary project. A null search result skips this whole section
            // without error, while zero or several declarations raise InvalidDataException.
            if (MTPGlobals.UseLegacyMTPFormat == false)
            {
                // Retrieve the primary application.
                var project = APEnvironment.Engine.Projects.PrimaryProject;

                // Retrieves all found POUs containing a variable of type PeaInformationLabel
                var peaInformationLabels = ObjectHelper.GetAllVariableDeclarationsForType(project.Handle, new List<string> { "PeaInformationLabel" }, true);


                if (peaInformationLabels != null)
                {
                    if (peaInformationLabels.Count == 0)
                        throw new InvalidDataException(global::BravoVex.Properties.Resources.ExceptionNoPeaInformationLabel);
                    if (peaInformationLabels.Count > 1)
                        throw new InvalidDataException(global::BravoVex.Properties.Resources.ExceptionMoreThanOnePeaInformationLabel);


                    //-- Check Manufacturer URI
                    string manURI = ObjectHelper.GetPOU_VariableDeclaration_InitLists_ElementValue(peaInformationLabels[0], "ManufacturerURI");
                    // ManufacturerURI counts as missing when it is null, empty, or an empty quoted
                    // literal ('' or ""). These checks run before any label value is written to
                    // the document.
                    if (string.IsNullOrEmpty(manURI) || manURI == "''" || manURI == "\"\"")
                        throw new InvalidDataException(string.Format( global::BravoVex.Properties.Resources.ErrorMissingInstanceInputData, "PeaInformationLabel", "ManufacturerURI" ) );


                    //-- Check Product Code
                    string prodCode = ObjectHelper.GetPOU_VariableDeclaration_InitLists_ElementValue(peaInformationLabels[0], "ProductCode");
                    if (string.IsNullOrEmpty(prodCode) || prodCode == "''" || prodCode == "\"\"")
                        throw new InvalidDataException(string.Format(global::BravoVex.Properties.Resources.ErrorMissingInstanceInputData, "PeaInformationLabel", "ProductCode"));


                    //-- Update variable initialization
                    var ltVarInitList = peaInformationLabels[0].m_ltInitializerList;
                    // Each init-list pair holds an attribute name and an initial value. Every
                    // single and double quote character is removed, not only the enclosing ones,
                    // so 'ABC' is stored as ABC. Pairs without a matching Attribute or Value
                    // element are skipped silently, because the result of
                    // SetAttributeSubElementValue is ignored.
                    if (ltVarInitList != null)
                    {
                        foreach (Tuple<string, string> iSingleVar in ltVarInitList)
                        {
                            string stInitValue = iSingleVar.Item2;
                            stInitValue = stInitValue.Replace("\"", "");
                            stInitValue = stInitValue.Replace("'", "");
                            SetAttributeSubElementValue(xelAutomationML, iSingleVar.Item1, stInitValue);
                        }
                    }


                    //-- Update FBInterfaceMethods
                    var FBInitList = peaInformationLabels[0].m_ltFB_InitList;
                    // The function-block init list is written the same way, so a name that appears
                    // in both lists ends up with the value from this second pass.
                    if (FBInitList != null)
                    {
                        foreach (Tuple<string, string> iSingleVar in FBInitList)
                        {
                            string stInitValue = iSingleVar.Item2;
                            stInitValue = stInitValue.Replace("\"", "");
                            stInitValue = stInitValue.Replace("'", "");
                            SetAttributeSubElementValue(xelAutomationML, iSingleVar.Item1, stInitValue);
                        }
                    }


                    //-- Create the PEA information function block
                    var metaObject = ObjectHelper.GetMetaObject(project.Handle, peaInformationLabels[0].m_ParentPOU_Guid);
                    // The interface path joins the parent POU name and the variable name with a
                    // dot, as in P.L. If the parent POU cannot be resolved, the bare variable name
                    // is used.
                    string strInterfacePath = peaInformationLabels[0].m_Name;
                    if (metaObject != null)
                        strInterfacePath = metaObject.Name + "." + peaInformationLabels[0].m_Name;

                    // Keys are compared case-insensitively. The values are fixed literals passed
                    // unchanged to the new function block.
                    var aPeaInformationLabel = new LDictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
                    aPeaInformationLabel["eClassVersion"] = "ECLASS-11.1";
                    aPeaInformationLabel["eClassClassificationClass"] = "27000000";
                    aPeaInformationLabel["eClassIRDI"] = "0173-1#01-AAB572#006";


                    var aPeaInformationProperties = new LDictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
                  
                    aPeaInformationProperties["UserInstance"] = strInterfacePath;
                    aPeaInformationProperties["TagName"] = peaInformationLabels[0].m_Name;
                    aPeaInformationProperties["TagDescription"] = "";

                    // The block receives mtpObjects.Count + 1 (6 when five objects already exist),
                    // so this must be computed before the Add below changes Count.
                    var peaInformationBlock = new VisualMTPFunctionBlock(MTPObjectType.VS_Unknown, mtpObjects.Count + 1, 0, 0, 0, 0, peaInformationLabels[0].m_Name, peaInformationLabels[0].m_Name,
                        new VisuNozzleDescr[0], aPeaInformationLabel, aPeaInformationProperties, metaObject, true);

                    // After this Add the caller's list contains the block. Its _instanceGuid is
                    // then written into the PeaInformation attribute, which is why the block must
                    // be created first.
                    mtpObjects.Add(peaInformationBlock);

                    //Add PeaInformation link to PEA Information Block
                    SetAttributeSubElementValue(xelAutomationML, "PeaInformation", peaInformationBlock._instanceGuid.ToString());
                }
            }
            
        }

    }
}
