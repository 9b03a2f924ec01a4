/*
 * Loads a JSON file embedded in the assembly into a table of object classes, keyed by lower-cased
 * name, each with an optional parent class and per-attribute access and default-value strings. The
 * single instance is built lazily, and its constructor fills the table once. Access and
 * default-value lookups lower-case both keys. When a class has no non-empty entry for the
 * attribute, they walk up the parent chain recursively. Default values first honour a
 * caller-supplied dictionary and finally fall back to a fixed value per XML Schema type name.
 */
using System;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;
using BravoVex.Helper;
using _3S.CoDeSys;
using _3S.CoDeSys.Utilities;

namespace BravoVex.MTP_Export
{
	//###########################################################################################################
	internal class MTPDataObjectSUCLib
	{
		//#######################################################################################################
		#region static
		private static readonly Lazy<MTPDataObjectSUCLib> m_Lazy = new Lazy<MTPDataObjectSUCLib>(() => new MTPDataObjectSUCLib());
		/// <summary>
		/// The default Lazy mode runs the constructor, and so the resource load, only once, even if
		/// several threads read this first.
		/// </summary>
		public static MTPDataObjectSUCLib Instance
		{
			get
			{
				return m_Lazy.Value;
			}
		}
		#endregion
		
		//#######################################################################################################
		#region Variables
		internal class MTPDataObjectSUCLib_Object_S
		{
			/// <summary>
			/// Filled from the string "parent__" key; an empty value means the lookup chain stops
			/// at this class.
			/// </summary>
			public string m_Parent											= "";
			public System.Collections.Generic.Dictionary<string, MTPDataObjectSUCLib_Attribute_S> m_dAttributes = new System.Collections.Generic.Dictionary<string, MTPDataObjectSUCLib_Attribute_S>();
		}
		
		internal class MTPDataObjectSUCLib_Attribute_S
		{
			public string m_Access											= "";
			public string m_DefaultValue									= "";
		}
		
		/// <summary>
		/// Keys are lower-cased class names; two names differing only in case collapse into one
		/// entry, and the last one read wins.
		/// </summary>
		protected System.Collections.Generic.Dictionary<string, MTPDataObjectSUCLib_Object_S> m_dMTPDataObjectSUCLib_Objects = new System.Collections.Generic.Dictionary<string, MTPDataObjectSUCLib_Object_S>();
		#endregion
		
		//-------------------------------------------------------------------------------------------------------
		//structors
		private MTPDataObjectSUCLib()
		{
			// init assigns entries by key without clearing the table first, so calling it again
			// re-reads the resource and overwrites matching entries.
			init();
		}
		
		//#######################################################################################################
		//methods
		public void init()
		{
			//initialisiere MTPDataObjectSUCLib
			String strInput = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("BravoVex.Resources.MTPDataObjectSUCLib.json")).ReadToEnd();
			dynamic dynJSON = Newtonsoft.Json.JsonConvert.DeserializeObject(strInput);
			// Any top-level JSON value other than an object leaves the table empty.
			if(dynJSON.GetType() == typeof(JObject))
			{
				foreach (dynamic dynObject in dynJSON)
				{
					string strObject = dynObject.Name;
					
					if (dynObject.Value.GetType() != typeof(JObject))
						continue;
					
					MTPDataObjectSUCLib_Object_S st_object = null;
					MTPDataObjectSUCLib_Attribute_S st_attribute = null;
					
					st_object = new MTPDataObjectSUCLib_Object_S();
					
					if(dynObject.Value.parent__ != null && dynObject.Value.parent__.Type == JTokenType.String)
					{
						st_object.m_Parent = dynObject.Value.parent__;
					}
					
					// This also visits the "parent__" property, but a string value is not a
					// JObject, so the check below skips it.
					foreach (dynamic dynAttribut in dynObject.Value)
					{
						String strAttribut = dynAttribut.Name;
						
						if (dynAttribut.Value.GetType() != typeof(JObject))
							continue;
						
						st_attribute = new MTPDataObjectSUCLib_Attribute_S();
						
						if(dynAttribut.Value.Access != null && dynAttribut.Value.Access.Type == JTokenType.String)
						{
							st_attribute.m_Access = dynAttribut.Value.Access;
						}
						
						if(dynAttribut.Value.DefaultValue != null && dynAttribut.Value.DefaultValue.Type == JTokenType.String)
						{
							st_attribute.m_DefaultValue = dynAttribut.Value.DefaultValue;
						}
						
						st_object.m_dAttributes[strAttribut.ToLower()] = st_attribute;
					}
					
					m_dMTPDataObjectSUCLib_Objects[strObject.ToLower()] = st_object;
				}
			}
		}
		
		/// <summary>
		/// For example, if class "b" has parent "a" and only "a" gives attribute "x" the Access
		/// "1", getAccess("B", "X") returns "1". Unknown classes, or chains with no entry, give "".
		/// </summary>
		public string getAccess(string objectClass, string attribute)
		{
			objectClass = objectClass.ToLower();
			attribute = attribute.ToLower();
			
			if(m_dMTPDataObjectSUCLib_Objects.ContainsKey(objectClass))
			{
				MTPDataObjectSUCLib_Object_S obj = m_dMTPDataObjectSUCLib_Objects[objectClass];
				if(obj.m_dAttributes.ContainsKey(attribute))
				{
					MTPDataObjectSUCLib_Attribute_S attr = obj.m_dAttributes[attribute];
					if(attr != null && !String.IsNullOrEmpty(attr.m_Access))
					{
						return attr.m_Access;
					}
				}
				
				// Also reached when the attribute exists but its Access is empty, so an empty
				// entry inherits from the parent.
				if(!String.IsNullOrEmpty(obj.m_Parent))
				{
					return getAccess(obj.m_Parent, attribute);
				}
			}
		
			return "";
		}
		
		public string getDefaultValue(string objectClass, string attribute, string attributeDataType, LDictionary<string, string> dict)
		{
			objectClass = objectClass.ToLower();
			attribute = attribute.ToLower();
			
			// Caller-supplied values override the library, matched regardless of key case; the
			// original dict is passed down, so it is re-lowered at each parent level.
			LDictionary<string, string> dictLower = ObjectHelper.ConvertListKeysToLower(dict);
			
			if(dictLower.ContainsKey(attribute))
			{
				return dictLower[attribute];
			}
			
			if(m_dMTPDataObjectSUCLib_Objects.ContainsKey(objectClass))
			{
				MTPDataObjectSUCLib_Object_S obj = m_dMTPDataObjectSUCLib_Objects[objectClass];
				if(obj.m_dAttributes.ContainsKey(attribute))
				{
					MTPDataObjectSUCLib_Attribute_S attr = obj.m_dAttributes[attribute];
					if(attr != null && !String.IsNullOrEmpty(attr.m_DefaultValue))
					{
						return attr.m_DefaultValue;
					}
				}
				
				if(!String.IsNullOrEmpty(obj.m_Parent))
				{
					// The whole result comes from the parent call. The type fallback below
					// therefore runs in the call for the last class of the chain, or for a class
					// not in the table.
					return getDefaultValue(obj.m_Parent, attribute, attributeDataType, dict);
				}
			}
			
			// Boolean, numeric and ID types get zero-like values, and string-like types get "_"
			// instead of an empty string. Any other type name returns "".
			if(attributeDataType == "xs:boolean")
			{
				return "FALSE";
			}
			else if(attributeDataType == "xs:string")
			{
				return "_";
			}
			else if(attributeDataType == "xs:float")
			{
				return "0.0";
			}
			else if(attributeDataType == "xs:short")
			{
				return "0";
			}
			else if(attributeDataType == "xs:unsignedByte")
			{
				return "0";
			}
			else if(attributeDataType == "xs:unsignedInt")
			{
				return "0";
			}
			else if(attributeDataType == "xs:int")
			{
				return "0";
			}
			else if(attributeDataType == "xs:double")
			{
				return "0.0";
			}
			else if(attributeDataType == "xs:integer")
			{
				return "0";
			}
			else if(attributeDataType == "xs:byte")
			{
				return "0";
			}
			else if(attributeDataType == "xs:anyURI")
			{
				return "_";
			}
			else if(attributeDataType == "xs:token")
			{
				return "_";
			}
			else if(attributeDataType == "xs:dateTime")
			{
				return "_";
			}
			else if(attributeDataType == "xs:ID")
			{
				return "0";
			}
			
			return "";
		}
		
		/// <summary>
		/// For example, "a/b/Valve" gives "Valve", a path without '/' is returned whole, and a
		/// trailing '/' gives "".
		/// </summary>
		public static string getObjectClassFromUnitPath(string unitPath)
		{
			if(String.IsNullOrEmpty(unitPath))
			{
				return "";
			}
			
			int idx = unitPath.LastIndexOf('/');
			if(idx >= 0)
			{
				return unitPath.Substring(idx + 1);
			}
			
			return unitPath;
		}
		
		/// <summary>
		/// For example, "Unit.Sub.Attr" gives "Attr", and an ID without '.' is returned whole.
		/// </summary>
		public static string getAttributeFromValueID(string valueID)
		{
			if(String.IsNullOrEmpty(valueID))
			{
				return "";
			}
			
			int idx = valueID.LastIndexOf('.');
			if(idx >= 0)
			{
				return valueID.Substring(idx + 1);
			}
			
			return valueID;
		}
		
		/// <summary>
		/// For example, "1" gives 1. Null, empty, non-numeric or out-of-range text such as "256"
		/// gives 3.
		/// </summary>
		public static byte convertAccessToByte(string access)
		{
			byte b = 0;
			
			if(byte.TryParse(access, out b))
			{
				return b;
			}
			
			return 3;
		}
	}
}
