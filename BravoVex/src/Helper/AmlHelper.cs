/*
 * Builds AutomationML Attribute elements and appends each one to a parent XElement supplied by the
 * caller. Element names are qualified with MTPGlobals.MTPNamespace, but the XML attributes on them
 * are left unqualified. Each method works the same way: it rejects a null parent, creates the
 * Attribute with its Name and AttributeDataType, adds optional Description, DefaultValue and Value
 * children in that order, and appends the result last. MTPGlobals.UseLegacyMTPFormat affects only
 * the two ID methods, where it chooses between xs:IDREF or xs:ID and an xs:string typed by a
 * RefAttributeType path.
 */
using System;
using System.Xml.Linq;
using BravoVex.MTP_Export;

namespace BravoVex.Helper
{
    /// <summary>
    /// The class holds no state. MTPGlobals is read at each call, so changing UseLegacyMTPFormat
    /// between calls only affects elements created afterwards.
    /// </summary>
    internal static class AmlHelper
    {

        #region XML Features


        /// <summary>
        /// Writes an xs:integer attribute with an empty Unit. For example, stName "Count" with
        /// values 0 and 5 gives a DefaultValue of 0 and a Value of 5. A null stName makes the
        /// XAttribute constructor throw before anything is appended.
        /// </summary>
        public static void AddIntegerElement(XElement xel, string stName, string stDescription, int nDefValue, int nValue)
        {
            if (xel == null)
            {
                throw new ArgumentNullException("xel");
            }

            XElement xelAdd = new XElement(MTPGlobals.MTPNamespace + "Attribute",
                new XAttribute("Name", stName),
                new XAttribute("Unit", string.Empty),
                new XAttribute("AttributeDataType", "xs:integer")
            );

            // Description is left out when it is null or empty, but DefaultValue and Value are
            // always written.
            if (string.IsNullOrEmpty(stDescription) == false)
            {
                xelAdd.Add(new XElement(MTPGlobals.MTPNamespace + "Description", stDescription));
            }
            xelAdd.Add(new XElement(MTPGlobals.MTPNamespace + "DefaultValue", nDefValue));
            xelAdd.Add(new XElement(MTPGlobals.MTPNamespace + "Value", nValue));

            // The element is appended only after it is complete, so if building it throws, the
            // parent is left unchanged.
            xel.Add(xelAdd);
        }

        /// <summary>
        /// The int arguments are written as decimal text without any change, exactly as in
        /// AddIntegerElement. Only the declared AttributeDataType, xs:unsignedInt, is different.
        /// </summary>
        public static void AddUnsignedIntegerElement(XElement xel, string stName, string stDescription, int nDefValue, int nValue)
        {
            if (xel == null)
            {
                throw new ArgumentNullException("xel");
            }

            XElement xelAdd = new XElement(MTPGlobals.MTPNamespace + "Attribute",
                new XAttribute("Name", stName),
                new XAttribute("Unit", string.Empty),
                new XAttribute("AttributeDataType", "xs:unsignedInt")
            );

            if (string.IsNullOrEmpty(stDescription) == false)
            {
                xelAdd.Add(new XElement(MTPGlobals.MTPNamespace + "Description", stDescription));
            }
            xelAdd.Add(new XElement(MTPGlobals.MTPNamespace + "DefaultValue", nDefValue));
            xelAdd.Add(new XElement(MTPGlobals.MTPNamespace + "Value", nValue));

            xel.Add(xelAdd);
        }

        /// <summary>
        /// A byte argument can only hold 0 to 255, so DefaultValue and Value are always written as
        /// one to three decimal digits.
        /// </summary>
        public static void AddUnsignedByteElement(XElement xel, string stName, string stDescription, byte nDefValue, byte nValue)
        {
            if (xel == null)
            {
                throw new ArgumentNullException("xel");
            }

            XElement xelAdd = new XElement(MTPGlobals.MTPNamespace + "Attribute",
                new XAttribute("Name", stName),
                new XAttribute("Unit", string.Empty),
                new XAttribute("AttributeDataType", "xs:unsignedByte")
            );

            if (string.IsNullOrEmpty(stDescription) == false)
            {
                xelAdd.Add(new XElement(MTPGlobals.MTPNamespace + "Description", stDescription));
            }
            xelAdd.Add(new XElement(MTPGlobals.MTPNamespace + "DefaultValue", nDefValue));
            xelAdd.Add(new XElement(MTPGlobals.MTPNamespace + "Value", nValue));

            xel.Add(xelAdd);
        }

        /// <summary>
        /// Unlike the numeric methods, this one can leave out DefaultValue and Value and can add a
        /// RefAttributeType.
        /// </summary>
        public static void AddStringElement(XElement xel, string stName, string stDescription, string stDefValue, string stValue, string stRefAttributeType = null)
        {
            if (xel == null)
            {
                throw new ArgumentNullException("xel");
            }

            XElement xelAdd = new XElement(MTPGlobals.MTPNamespace + "Attribute",
                new XAttribute("Name", stName),
                new XAttribute("Unit", string.Empty),
                new XAttribute("AttributeDataType", "xs:string")
            );

            // RefAttributeType is added as an XML attribute after AttributeDataType, and only when
            // it is neither null nor empty.
            if (string.IsNullOrEmpty(stRefAttributeType) == false)
            {
                xelAdd.Add(new XAttribute("RefAttributeType", stRefAttributeType));
            }

            if (string.IsNullOrEmpty(stDescription) == false)
            {
                xelAdd.Add(new XElement(MTPGlobals.MTPNamespace + "Description", stDescription));
            }
            // Only null leaves out the child. An empty string still produces an empty DefaultValue
            // or Value element, so "" and null give different output.
            if (stDefValue != null)
            {
                xelAdd.Add(new XElement(MTPGlobals.MTPNamespace + "DefaultValue", stDefValue));
            }
            if (stValue != null)
            {
                xelAdd.Add(new XElement(MTPGlobals.MTPNamespace + "Value", stValue));
            }

            xel.Add(xelAdd);
        }

        /// <summary>
        /// Writes an ID link attribute with no Unit. Its Value is the Guid text and its
        /// DefaultValue is always present.
        /// </summary>
        public static void AddFbVarElement(XElement xel, string stName, Guid refId, string stRefDescr, string stDefaultValue, string stAttributeDataType)
        {
            if (xel == null)
            {
                throw new ArgumentNullException("xel");
            }

            XElement xelAdd = null;

            // In legacy format the link is typed as xs:IDREF and no RefAttributeType is added.
            if (MTPGlobals.UseLegacyMTPFormat == true)
            {
                xelAdd = new XElement(MTPGlobals.MTPNamespace + "Attribute",
                    new XAttribute("Name", stName),
                    new XAttribute("AttributeDataType", "xs:IDREF")
                    );
            }
            else
            {
                // In the current format the link is typed as xs:string and qualified by the
                // IDLinkAttributeType path.
                xelAdd = new XElement(MTPGlobals.MTPNamespace + "Attribute",
                    new XAttribute("Name", stName),
                    new XAttribute("AttributeDataType", "xs:string"),
                    new XAttribute("RefAttributeType", "MTPATLib/IDReferenceType/IDLinkAttributeType")
                    );

            }

            if (string.IsNullOrEmpty(stRefDescr) == false)
            {
                xelAdd.Add(new XElement(MTPGlobals.MTPNamespace + "Description", stRefDescr));
            }
            // A null or empty default still writes a DefaultValue element, with empty text, so the
            // element is always present.
            if ((string.IsNullOrEmpty(stDefaultValue) == false))
            {
                xelAdd.Add(new XElement(MTPGlobals.MTPNamespace + "DefaultValue", stDefaultValue));
            }
            else
            {
                xelAdd.Add(new XElement(MTPGlobals.MTPNamespace + "DefaultValue", ""));
            }
            // Guid.ToString() gives the 36-character hyphenated form. An empty Guid is written in
            // that form here and is not blanked as it is in AddRefIDElement.
            xelAdd.Add(new XElement(MTPGlobals.MTPNamespace + "Value", refId.ToString()));

            xel.Add(xelAdd);
        }

        /// <summary>
        /// Writes the attribute that carries an element's own ID. Its Name is always "RefID", and
        /// it never has a DefaultValue child.
        /// </summary>
        public static void AddRefIDElement(XElement xel, Guid refId, string stRefDescr)
        {

            if (xel == null)
            {
                throw new ArgumentNullException("xel");
            }

            XElement xelAdd = null;

            // In legacy format the ID is typed as xs:ID. Otherwise it is an xs:string qualified by
            // the RefIDAttributeType path.
            if (MTPGlobals.UseLegacyMTPFormat == true)
            {
                xelAdd = new XElement(MTPGlobals.MTPNamespace + "Attribute",
                    new XAttribute("Name", "RefID"),
                    new XAttribute("AttributeDataType", "xs:ID")
                    );
            }
            else
            {
                xelAdd = new XElement(MTPGlobals.MTPNamespace + "Attribute",
                    new XAttribute("Name", "RefID"),
                    new XAttribute("AttributeDataType", "xs:string"),
                    new XAttribute("RefAttributeType", "MTPATLib/IDReferenceType/RefIDAttributeType")
                    );
            }

            if (string.IsNullOrEmpty(stRefDescr) == false)
            {
                xelAdd.Add(new XElement(MTPGlobals.MTPNamespace + "Description", stRefDescr));
            }

            // An empty Guid gives an empty Value. Any other Guid is written in its hyphenated text
            // form.
            if (refId == Guid.Empty)
            {
                xelAdd.Add(new XElement(MTPGlobals.MTPNamespace + "Value", ""));
            }
            else
            {
                xelAdd.Add(new XElement(MTPGlobals.MTPNamespace + "Value", refId.ToString()));
            }


            xel.Add(xelAdd);
        }

        /// <summary>
        /// Appends a SupportedRoleClass element that points at the fixed AutomationMLBaseRole path.
        /// Nothing checks for an existing one, so calling it twice adds two.
        /// </summary>
        internal static void AddSupportedRoleClass(XElement xel)
        {
            if (xel == null)
            {
                throw new ArgumentNullException("xel");
            }

            XElement xelAdd = new XElement(MTPGlobals.MTPNamespace + "SupportedRoleClass",
                new XAttribute("RefRoleClassPath", "AutomationMLBaseRoleClassLib/AutomationMLBaseRole"));

            xel.Add(xelAdd);
        }

        #endregion
    }
}
