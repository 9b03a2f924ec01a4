/*
 * Defines record types nested in ObjectHelper that describe POU variable declarations, function
 * block inheritance links and single implementation statements. The variable declaration record
 * provides value equality in which an empty namespace matches any namespace and both initializer
 * lists are compared as unordered key/value sets. The inheritance record is marked for
 * data-contract serialization. The inheritance and implementation records copy themselves with a
 * shallow MemberwiseClone.
 */
using ARRAY_OF_STRING = System.String;
namespace BravoVex.Helper
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;





    internal partial class ObjectHelper
    {

        public partial class POU_VariableDeclaration_S : ICloneable, IEquatable<POU_VariableDeclaration_S>
        {
            /// <summary>
            /// Equals compares the name, type, path, var section and attribute with ordinal,
            /// case-sensitive string equality.
            /// </summary>
            public string m_Name = "";
            /// <summary>
            /// An empty namespace on either side acts as a wildcard in Equals, so it never causes a
            /// mismatch.
            /// </summary>
            public string m_Namespace = "";
            public string m_Type = "";
            public System.Guid m_ParentPOU_Guid = Guid.Empty;
            /// <summary>
            /// In Equals, Item1 is treated as a key matched without regard to case and Item2 as its
            /// value matched with case; m_ltFB_InitList follows the same rules.
            /// </summary>
            public List<System.Tuple<string, string>> m_ltInitializerList = new List<System.Tuple<string, string>>();
            public List<System.Tuple<string, string>> m_ltFB_InitList = new List<System.Tuple<string, string>>();
            public string m_Assignment = "";
            public string m_Path = "";
            public string m_VarSection = ""; //z.B. VAR_INPUOT
            public string m_Attribute = ""; //z.B. {attribute 'Monitoring' := 'variable'}

            /// <summary>
            /// Checks run cheapest first, from null and identity to runtime type to scalar fields,
            /// then the two initializer lists, then the remaining strings. The first difference
            /// found returns false.
            /// </summary>
            public bool Equals(POU_VariableDeclaration_S p)
            {
                // Check whether the compared object is null. 
                if (p == null)
                {
                    return false;
                }

                // Check whether the compared object references the same data. 
                if (ReferenceEquals(this, p))
                {
                    return true;
                }

                // Check to see if the child classes are the same
                if (GetType() != p.GetType())
                {
                    return false;
                }

                // Check whether the products' properties are equal.
                if (m_Name != p.m_Name) { return false; }
                // For example, "" against "Lib" passes, while "LibA" against "LibB" returns false.
                if (!String.IsNullOrEmpty(m_Namespace) && !String.IsNullOrEmpty(p.m_Namespace) && m_Namespace != p.m_Namespace) { return false; }
                if (m_Type != p.m_Type) { return false; }
                if (m_ParentPOU_Guid != p.m_ParentPOU_Guid) { return false; }
                // The list comparison is skipped only when all four list references are null.
                if ((m_ltInitializerList != null) || (p.m_ltInitializerList != null) || (m_ltFB_InitList != null) || (p.m_ltFB_InitList != null))
                { // Falls eine der beiden Listen leer ist
                    if ((m_ltInitializerList != null) && (p.m_ltInitializerList == null))
                    {// einmal Nullreferenz der 2. Referenz (p) entfernt
                        if (m_ltInitializerList.Count > 0) { return false; }
                    }
                    else if ((m_ltInitializerList == null) && (p.m_ltInitializerList != null))
                    {// einmal Nullreferenz der 1. Referenz (this) entfernt
                        if (p.m_ltInitializerList.Count > 0) { return false; }
                    }
                    else if ((m_ltFB_InitList == null) && (p.m_ltFB_InitList != null))
                    {// einmal Nullreferenz der 1. Referenz (this) entfernt
                        if (p.m_ltFB_InitList.Count > 0) { return false; }
                    }
                    { // Listen abgleichen, null gilt als leer
                        // Counts are compared first, with null read as an empty list, so a null
                        // list equals an empty one. Lists of unequal size fail before any element
                        // is inspected.
                        if ((m_ltInitializerList ?? new List<Tuple<string, string>>()).Count != (p.m_ltInitializerList ?? new List<Tuple<string, string>>()).Count) { return false; }
                        if ((m_ltFB_InitList ?? new List<Tuple<string, string>>()).Count != (p.m_ltFB_InitList ?? new List<Tuple<string, string>>()).Count) { return false; }

                        // Alle Elemente der thisClass abgleichen
                        foreach (Tuple<string, string> tFirst in (m_ltInitializerList ?? new List<Tuple<string, string>>()))
                        {
                            bool bFound = false;
                            foreach (Tuple<string, string> tSecound in p.m_ltInitializerList)
                            {
                                if (string.Equals(tFirst.Item1, tSecound.Item1, StringComparison.OrdinalIgnoreCase))
                                {
                                    if (!string.Equals(tFirst.Item2, tSecound.Item2)) { return false; }
                                    bFound = true;
                                }
                            }
                            if (!bFound) { return false; } // Element einer Liste hat kein Partner in der anderen Liste
                        }
                        // Alle Elemente der pClass abgleichen
                        foreach (Tuple<string, string> tSecound in (p.m_ltInitializerList ?? new List<Tuple<string, string>>()))
                        {
                            bool bFound = false;
                            foreach (Tuple<string, string> tFirst in m_ltInitializerList)
                            {
                                if (string.Equals(tFirst.Item1, tSecound.Item1, StringComparison.OrdinalIgnoreCase))
                                {
                                    if (!string.Equals(tFirst.Item2, tSecound.Item2)) { return false; }
                                    bFound = true;
                                }
                            }
                            if (!bFound) { return false; } // Element einer Liste hat kein Partner in der anderen Liste
                        }

                        // Alle Elemente der thisClass abgleichen
                        foreach (Tuple<string, string> tFirst in (m_ltFB_InitList ?? new List<Tuple<string, string>>()))
                        {
                            bool bFound = false;
                            foreach (Tuple<string, string> tSecound in p.m_ltFB_InitList)
                            {
                                if (string.Equals(tFirst.Item1, tSecound.Item1, StringComparison.OrdinalIgnoreCase))
                                {
                                    if (!string.Equals(tFirst.Item2, tSecound.Item2)) { return false; }
                                    bFound = true;
                                }
                            }
                            if (!bFound) { return false; } // Element einer Liste hat kein Partner in der anderen Liste
                        }
                        // Alle Elemente der pClass abgleichen
                        foreach (Tuple<string, string> tSecound in (p.m_ltFB_InitList ?? new List<Tuple<string, string>>()))
                        {
                            bool bFound = false;
                            foreach (Tuple<string, string> tFirst in m_ltFB_InitList)
                            {
                                if (string.Equals(tFirst.Item1, tSecound.Item1, StringComparison.OrdinalIgnoreCase))
                                {
                                    if (!string.Equals(tFirst.Item2, tSecound.Item2)) { return false; }
                                    bFound = true;
                                }
                            }
                            if (!bFound) { return false; } // Element einer Liste hat kein Partner in der anderen Liste
                        }
                    }
                }
                // These are compared only after both lists have matched.
                if (m_Path != p.m_Path) { return false; }
                if (m_VarSection != p.m_VarSection) { return false; }
                if (m_InGVL != p.m_InGVL) { return false; }
                if (m_Attribute != p.m_Attribute) { return false; }
                return true;
            }
        }

        [DataContract]
        public class FB_Inherits_S : ICloneable
        {
            /// <summary>
            /// Only members marked DataMember take part in data-contract serialization.
            /// </summary>
            [DataMember]
            public string m_Name = "";
            [DataMember]
            public string m_Extends = "";
            [DataMember]
            public List<string> m_lImplements = new List<string>();
            /// <summary>
            /// Starts at -1 until a project ID is assigned.
            /// </summary>
            [DataMember]
            public int m_ProjectID = -1;
            /// <summary>
            /// Has no DataMember attribute, so the parent GUID is neither written nor read during
            /// data-contract serialization.
            /// </summary>
            public System.Guid m_ParentPOU_Guid = Guid.Empty;
            [DataMember]
            public List<string> m_lInherits = new List<string>();
            [DataMember]
            public List<string> m_lParentOf = new List<string>();

            /// <summary>
            /// MemberwiseClone is shallow, so the clone shares all three lists with the original.
            /// Adding to m_lImplements on the copy also changes the source.
            /// </summary>
            public object Clone()
            {
                return this.MemberwiseClone();
            }
            /// <summary>
            /// Makes the same shallow copy as Clone, but returns it already typed so callers need
            /// no cast.
            /// </summary>
            public FB_Inherits_S CloneWithType()
            {
                return (FB_Inherits_S)this.MemberwiseClone();
            }
        }

        public class POU_ImplementationElement_S : ICloneable
        {

            public enum Type_E // Typ des Sprungziels
            {
                Undefined,
                Assignment,
                MethodCall,
                RefAssignment
            }
            /// <summary>
            /// Defaults to Undefined, the first member with value 0, until it is set.
            /// </summary>
            public Type_E m_Type;
            public string m_LeftSide = "";
            public string m_RightSide = "";
            public string m_Method = "";
            public string m_Parameter = "";

            /// <summary>
            /// Every field is an enum or an immutable string, so this shallow copy yields an
            /// independent element.
            /// </summary>
            public object Clone()
            {
                return this.MemberwiseClone();
            }
            public POU_ImplementationElement_S CloneWithType()
            {
                return (POU_ImplementationElement_S)this.MemberwiseClone();
            }
        }
    }
}
