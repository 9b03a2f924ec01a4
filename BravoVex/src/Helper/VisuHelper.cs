/*
 * Reads values from CODESYS visual element members and walks type node trees.
 * GetIntFromVisualElemMemberInt and GetStringFromVisualElemMemberString return the caller's
 * default when the member or its value is missing. Otherwise the integer reader converts the value
 * through the private GetValueAsInt, and the string reader uses ToString. Two private recursive
 * helpers collect type nodes into a list that the caller supplies, matching either on an attribute
 * name or on CompletePath.
 */
using System;
using System.Collections.Generic;
using _3S.CoDeSys.VisualElem;

namespace BravoVex.Helper
{
    internal static class VisuHelper
    {
        #region private helper Functions

        /// <summary>
        /// Checks the exact runtime type, so a boxed enum, decimal, bool or char falls through to
        /// nDefault.
        /// </summary>
        private static int GetValueAsInt(object objValue, int nDefault)
        {
            if (objValue == null)
            {
                return nDefault;
            }

            Type type = objValue.GetType();
            if (type == typeof(byte))
            {
                return (byte)objValue;
            }
            if (type == typeof(sbyte))
            {
                return (sbyte)objValue;
            }
            if (type == typeof(ushort))
            {
                return (ushort)objValue;
            }
            if (type == typeof(short))
            {
                return (short)objValue;
            }
            if (type == typeof(uint))
            {
                // The casts from uint, ulong and long run unchecked by default, so they wrap
                // instead of throwing, for example uint 4294967295 gives -1.
                return (int)(uint)objValue;
            }
            if (type == typeof(int))
            {
                return (int)objValue;
            }
            if (type == typeof(ulong))
            {
                return (int)(ulong)objValue;
            }
            if (type == typeof(long))
            {
                return (int)(long)objValue;
            }
            if (type == typeof(float))
            {
                // The cast from float or double truncates toward zero, so 2.9 gives 2 and -2.9
                // gives -2.
                return (int)(float)objValue;
            }
            if (type == typeof(double))
            {
                return (int)(double)objValue;
            }
            if (type == typeof(string))
            {
                int nReturn;
                // int.TryParse uses the current culture and accepts only whole numbers, so "42"
                // gives 42, while "4.2" or "" gives nDefault.
                if (int.TryParse((string)objValue, out nReturn))
                {
                    return (nReturn);
                }
                else
                {
                    return (nDefault);
                }
            }
            return (nDefault);
        }

        /// <summary>
        /// Visits the nodes depth first, parent before children, and keeps searching below a match,
        /// so ret can hold both a node and its descendants in that order. tn and ret must not be
        /// null.
        /// </summary>
        private static void FindTypeNodesByAttributeRecursive(ITypeNode tn, string stAttr,
            List<ITypeNode> ret)
        {
            if (tn.Attributes.HasAttribute(stAttr))
            {
                ret.Add(tn);
            }
            foreach (ITypeNode tnChild in tn)
            {
                FindTypeNodesByAttributeRecursive(tnChild, stAttr, ret);
            }
        }

        private static void FindTypeNodesByNameRecursive(ITypeNode tn, string stName,
            List<ITypeNode> ret)
        {
            // The match is an exact, case-sensitive string comparison on CompletePath and not on
            // the short name.
            if (tn.CompletePath == stName)
            {
                ret.Add(tn);
            }
            foreach (ITypeNode tnChild in tn)
            {
                FindTypeNodesByNameRecursive(tnChild, stName, ret);
            }
        }

        #endregion

        /// <summary>
        /// Returns nDefault for a null member or a null value, and otherwise returns the value
        /// converted by GetValueAsInt.
        /// </summary>
        public static int GetIntFromVisualElemMemberInt(IVisualElemMember elemInt, int nDefault)
        {
            int nReturn = nDefault;

            if (elemInt != null)
            {
                nReturn = GetValueAsInt(elemInt.Value, nDefault);
            }

            return (nReturn);
        }

        public static string GetStringFromVisualElemMemberString(IVisualElemMember elemString, string stDefault)
        {
            string stReturn = stDefault;

            if (elemString != null)
            {
                // A null member or a null Value keeps stDefault, so the caller's default is
                // returned unchanged.
                if (elemString.Value != null)
                {
                    try
                    {
                        stReturn = elemString.Value.ToString();
                    }
                    catch (InvalidCastException)
                    {
                        // The InvalidCastException is replaced with a new one that has this
                        // message. Other exceptions are thrown again with throw (exc), which
                        // restarts their stack trace at this method.
                        throw new InvalidCastException("VisuElem string has no string value.");
                    }
                    catch (Exception exc)
                    {
                        throw (exc);
                    }
                }
            }

            return (stReturn);
        }
    }

}
