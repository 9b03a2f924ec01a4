/*
 * Reads and edits a CoDeSys project in two ways: through the object manager's project tree, and
 * through the plain-text declaration part of POUs and global variable lists. The tree helpers find
 * a child node that holds sub-objects with given names, test for folders, create IEC folders, and
 * list the GVL, POU and visualisation objects of the active application. The text helpers go both
 * ways. ParseForPOU_VariableDeclarations scans VAR…END_VAR sections into POU_VariableDeclaration_S
 * records. BuildPOU_VariableDeclaration turns a record back into one declaration line, and the
 * AddPOU_VariableDeclaration overloads insert such a line into the nth section of a given kind,
 * creating sections when needed. The dictionary helpers flatten a record's two init lists into
 * case-insensitive key/value maps, normalise quoted or enum-qualified values, and filter keys
 * against a whitelist.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using _3S.CoDeSys.Core;
using _3S.CoDeSys.Core.Components;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.DeviceObject;
using _3S.CoDeSys.Utilities;

namespace BravoVex.Helper
{
    internal partial class ObjectHelper
    {
        /// <summary>
        /// Returns the first direct child of the parent node that itself has a direct child whose
        /// name is in lSubObjectNames. Only two tree levels are searched. It returns null on an
        /// empty parent GUID, an empty name list, no match, a manager that is not IObjectManager18,
        /// or any exception.
        /// </summary>
        public static IPSNode GetChildPSNodeWithSubObjects(int projectHandle, Guid parentGuid, List<string> lSubObjectNames)
        {
            if (parentGuid == Guid.Empty)
            {
                return null;
            }
            if (lSubObjectNames == null || lSubObjectNames.Count == 0)
            {
                return null;
            }

            try
            {
                IObjectManager18 iObjectManager = SystemInstances.ObjectMgr as IObjectManager18;
                if (iObjectManager != null)
                {
                    // If this lookup yields no node, the GetNodes call below throws and the catch
                    // turns that into a null result.
                    IPSNode parentNode = iObjectManager.GetProjectStructure(projectHandle).FindNode(parentGuid, true);

                    IPSNode IPSNodeWithSubObjects = null;
                    foreach (IPSNode childNode in parentNode.GetNodes())
                    {
                        foreach(IPSNode subObjectNode in childNode.GetNodes())
                        {
                            // Names are compared with OrdinalIgnoreCase, so "Config" matches a
                            // list entry "config".
                            if (lSubObjectNames.Contains(subObjectNode.GetName(false), StringComparer.OrdinalIgnoreCase))
                            {
                                IPSNodeWithSubObjects = childNode;
                                // This break leaves only the inner loop; the check below then
                                // stops the outer loop, so the first matching child in GetNodes
                                // order wins.
                                break;
                            }
                        }
                        if (IPSNodeWithSubObjects != null)
                        {
                            break;
                        }
                    }

                    return IPSNodeWithSubObjects;
                }
            }
            catch (Exception)
            {
                return null;
            }

            // Reached only when the object manager cannot be cast to IObjectManager18.
            return null;
        }

        /// <summary>
        /// Reports the IsFolder flag of the node with this GUID. An empty GUID, a manager that is
        /// not IObjectManager18, or any exception during the lookup all give false.
        /// </summary>
        public static bool IsFolderObject(int projectHandle, Guid objectGuid)
        {
            if (objectGuid == Guid.Empty)
            {
                return false;
            }

            try
            {
                IObjectManager18 iObjectManager = SystemInstances.ObjectMgr as IObjectManager18;
                if (iObjectManager != null)
                {
                    return iObjectManager.GetProjectStructure(projectHandle).FindNode(objectGuid, true).IsFolder;
                }
            }
            catch (Exception ex)
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// Creates an IEC folder object under the node parentGuid and returns the new object's
        /// GUID, or Guid.Empty on bad input or failure. A name clash either fails or, with fixName,
        /// takes the unique name the manager proposes.
        /// </summary>
        public static Guid CreateFolder(int projectHandle, Guid parentGuid, string name, bool fixName = false)
        {
            if (string.IsNullOrEmpty(name))
            {
                return Guid.Empty;
            }

            if (parentGuid == Guid.Empty)
            {
                return Guid.Empty;
            }

            try
            {
                IObjectManager iObjectManager = SystemInstances.ObjectMgr;
                Guid folderGUID = new Guid();
                Guid physFolderGUID = new Guid("{E5B60C93-5445-4e40-ADA9-CD9C005549B4}"); //Physical folder
                // GetUniqueName checks the name against the siblings under parentGuid for the
                // given type GUID. If the name is free it comes back unchanged; otherwise a
                // different, unique name is returned.
                string existingName = iObjectManager.GetUniqueName(projectHandle, parentGuid, physFolderGUID, name, out folderGUID);
                // A changed name means a clash. Without fixName the method stops here and creates
                // nothing; with fixName the proposed unique name is used for the new folder.
                if (name != existingName)
                {
                    if (fixName)
                    {
                        name = existingName;
                    }
                    else
                    {
                        return Guid.Empty;
                    }
                }
                
                Guid GUID_FolderObject = new Guid("{738BEA1E-99BB-4f04-90BB-A7A567E74E3A}"); //IEC folder
                // The parent must resolve to a tree node, because the folder is attached through
                // that node's AddNode.
                IPSNode folderNode = ObjectHelper.GetPSNode(projectHandle, parentGuid);
                if (folderNode == null)
                {
                    return Guid.Empty;
                }
                // The folder object is created from its component GUID and cast to IFolderObject;
                // the cast gives null if the created instance does not implement that interface.
                IFolderObject folderObject = ComponentManager.Singleton.CreateInstance(GUID_FolderObject) as IFolderObject;

                // A fresh GUID is passed for the new node, and the returned node's ObjectGuid is
                // what callers receive.
                IPSNode subFolderNode = folderNode.AddNode(Guid.NewGuid(), folderObject, name, -1);
                return subFolderNode.ObjectGuid;
            }
            catch (Exception ex)
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Collects the GUIDs of all objects in the project that belong to the active application
        /// and whose object type implements IGVLObject.
        /// </summary>
        public static List<Guid> GetAllGlobalVariableListGuids(int projectHandle)
        {
            List<Guid> lGVLGuids = new List<Guid>();

            try
            {
                Guid[] allObjectGuids = SystemInstances.ObjectMgr.GetAllObjects(projectHandle);
                if (allObjectGuids == null)
                {
                    return lGVLGuids;
                }

                foreach (Guid objectGuid in allObjectGuids)
                {
                    // IsPartOfActiveApplication is applied before the type test, so objects
                    // outside the active application are never loaded as stubs.
                    if (!ObjectHelper.IsPartOfActiveApplication(projectHandle, objectGuid))
                    {
                        continue;
                    }

                    IMetaObjectStub objectStub = SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, objectGuid);
                    // IsAssignableFrom also accepts types that derive from or implement
                    // IGVLObject, not only the interface itself.
                    if (typeof(_3S.CoDeSys.GVLObject.IGVLObject).IsAssignableFrom(objectStub.ObjectType))
                    {
                        lGVLGuids.Add(objectStub.ObjectGuid);
                    }
                }
            }
            catch (Exception ex)
            {
                //nothing to do
            }

            // An exception in the middle of the loop ends the scan, and the GUIDs gathered up to
            // that point are still returned.
            return lGVLGuids;
        }

        /// <summary>
        /// Same scan as GetAllGlobalVariableListGuids, but it keeps objects whose type implements
        /// IPOUObject.
        /// </summary>
        public static List<Guid> GetAllPOUObjectGuids(int projectHandle)
        {
            List<Guid> lPOUGuids = new List<Guid>();

            try
            {
                Guid[] allObjectGuids = SystemInstances.ObjectMgr.GetAllObjects(projectHandle);
                if (allObjectGuids == null)
                {
                    return lPOUGuids;
                }

                foreach (Guid objectGuid in allObjectGuids)
                {
                    if (!ObjectHelper.IsPartOfActiveApplication(projectHandle, objectGuid))
                    {
                        continue;
                    }

                    IMetaObjectStub objectStub = SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, objectGuid);
                    if (typeof(_3S.CoDeSys.POUObject.IPOUObject).IsAssignableFrom(objectStub.ObjectType))
                    {
                        lPOUGuids.Add(objectStub.ObjectGuid);
                    }
                }
            }
            catch (Exception ex)
            {
                //nothing to do
            }

            return lPOUGuids;
        }

        /// <summary>
        /// Same scan as GetAllGlobalVariableListGuids, but it keeps objects whose type implements
        /// IVisualObject.
        /// </summary>
        public static List<Guid> GetAllVisualObjectGuids(int projectHandle)
        {
            List<Guid> lVisuGuids = new List<Guid>();

            try
            {
                Guid[] allObjectGuids = SystemInstances.ObjectMgr.GetAllObjects(projectHandle);
                if (allObjectGuids == null)
                {
                    return lVisuGuids;
                }

                foreach (Guid objectGuid in allObjectGuids)
                {
                    if (!ObjectHelper.IsPartOfActiveApplication(projectHandle, objectGuid))
                    {
                        continue;
                    }

                    IMetaObjectStub objectStub = SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, objectGuid);
                    if (typeof(_3S.CoDeSys.VisualObject.IVisualObject).IsAssignableFrom(objectStub.ObjectType))
                    {
                        lVisuGuids.Add(objectStub.ObjectGuid);
                    }
                }
            }
            catch (Exception ex)
            {
                //nothing to do
            }

            return lVisuGuids;
        }

        /// <summary>
        /// Strips at most one leading and one trailing quote character, each of either kind, and
        /// maps null to "". The two ends are checked separately, so "'abc\"" becomes "abc" and
        /// "'abc" becomes "abc".
        /// </summary>
        public static string RemoveEncapsulatingQuotes(string text)
        {
            string retVal = text;

            if (string.IsNullOrEmpty(retVal))
            {
                retVal = "";
            }

            if (retVal.StartsWith("'") || retVal.StartsWith("\""))
            {
                retVal = retVal.Substring(1);
            }
            // This test runs on the already shortened string, so a lone "'" becomes "" after the
            // first strip and is not cut again.
            if (retVal.EndsWith("'") || retVal.EndsWith("\""))
            {
                retVal = retVal.Substring(0, retVal.Length - 1);
            }

            return retVal;
        }

        /// <summary>
        /// Copies the dictionary with each key lowercased into a new case-insensitive LDictionary.
        /// Because of that comparer, keys that differ only in case end up in one entry.
        /// </summary>
        public static LDictionary<string, string> ConvertListKeysToLower(LDictionary<string, string> dict)
        {
            var retVal = new LDictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            foreach(string key in dict.Keys)
            {
                retVal[key.ToLower()] = dict[key];
            }
            return retVal;
        }

        /// <summary>
        /// Turns a list of name/value pairs into a case-insensitive LDictionary, optionally passing
        /// each value through RemoveEncapsulatingQuotes. Each pair is written through the indexer
        /// in list order.
        /// </summary>
        public static LDictionary<string, string> ConvertList2LDictionary(List<Tuple<string, string>> lElements, bool removeStringQuotes = false)
        {
            var retVal = new LDictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

            if (removeStringQuotes)
            {
                foreach (Tuple<string, string> element in lElements)
                {
                    string setValue = element.Item2;
                    setValue = ObjectHelper.RemoveEncapsulatingQuotes(setValue);
                    retVal[element.Item1] = setValue;
                }
            }
            else
            {
                foreach (Tuple<string, string> element in lElements)
                {
                    retVal[element.Item1] = element.Item2;
                }
            }

            return retVal;
        }
        /// <summary>
        /// Inverse of ConvertList2LDictionary: one tuple per key, in the dictionary's key
        /// enumeration order.
        /// </summary>
        public static List<Tuple<string, string>> ConvertLDictionary2List(LDictionary<string, string> dict)
        {
            var retVal = new List<Tuple<string, string>>();
            foreach (string key in dict.Keys)
            {
                retVal.Add(new Tuple<string, string>(key, dict[key]));
            }

            return retVal;
        }

        /// <summary>
        /// Copies every source entry into target through the indexer, so target values for the same
        /// keys are replaced. A null source or target leaves everything unchanged.
        /// </summary>
        public static void AddToLDictionary(LDictionary<string, string> source, ref LDictionary<string, string> target)
        {
            if(source == null)
            {
                return;
            }
            if(target == null)
            {
                return;
            }

            foreach (var kvp in source)
            {
                target[kvp.Key] = kvp.Value;
            }
        }

        /// <summary>
        /// Normalises each value in place. Values wrapped in matching single or double quotes are
        /// unwrapped. Numeric-looking and empty values are kept. Names qualified as UnitSettings.X
        /// or ChannelAutOp.X, optionally behind a toolkit prefix, are replaced by the entry for X
        /// in the matching table.
        /// </summary>
        public static string[] Process_VariableValues(ref LDictionary<string, string> rDict)
        {
            var lInvalids = new LList<string>();
            // The number pattern is not anchored, so Match succeeds when a digit appears anywhere
            // in the value, for example "12,5", "3" or "x1".
            System.Text.RegularExpressions.Regex regexNumber = new System.Text.RegularExpressions.Regex(@"[\d]+[,\.]?[\d]*", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            // The keys are copied with ToList so the loop can assign new values to rDict while
            // iterating.
            foreach (string key in rDict.Keys.ToList())
            {
                string setValue = rDict[key].Trim();

                // "'abc'" becomes "abc" and the loop moves on; a value in quotes is never checked
                // against the tables below.
                if (setValue.StartsWith("'") && setValue.EndsWith("'"))
                {
                    rDict[key] = setValue.Substring(1, setValue.Length - 2);
                    continue;
                }
                if (setValue.StartsWith("\"") && setValue.EndsWith("\""))
                {
                    rDict[key] = setValue.Substring(1, setValue.Length - 2);
                    continue;
                }

                if (regexNumber.Match(setValue).Success || setValue == "")
                {
                    continue;
                }

                if (setValue.ToLower().StartsWith("festopatoolkit."))
                {
                    // 15 is the length of "festopatoolkit.". Cutting this prefix lets a qualified
                    // name such as "ZalleviaPAToolkit.UnitSettings.X" reach the checks below as
                    // "UnitSettings.X".
                    setValue = setValue.Substring(15);
                }

                // "unitsettings." is 13 characters long, so for "UnitSettings.Bar" the lookup key
                // is "Bar". When that key is not in dPA_Toolkit_Enum_UnitSettings, the value is
                // left unchanged.
                if (setValue.ToLower().StartsWith("unitsettings."))
                {
                    setValue = setValue.Substring(13);
                    if (dPA_Toolkit_Enum_UnitSettings.ContainsKey(setValue))
                    {
                        rDict[key] = dPA_Toolkit_Enum_UnitSettings[setValue];
                        continue;
                    }
                }
                // "channelautop." is also 13 characters. This check runs on setValue as the steps
                // above left it, and a miss leaves the dictionary value unchanged.
                if (setValue.ToLower().StartsWith("channelautop."))
                {
                    setValue = setValue.Substring(13);
                    if (dPA_Toolkit_Enum_ChannelAutOp.ContainsKey(setValue))
                    {
                        rDict[key] = dPA_Toolkit_Enum_ChannelAutOp[setValue];
                    }
                }
            }

            return lInvalids.ToArray();
        }

        /// <summary>
        /// Removes every key not in lWhitelist. List.Contains uses the default, case-sensitive
        /// string equality, so "Speed" is dropped when the whitelist holds only "speed", even
        /// though rDict's own comparer may ignore case.
        /// </summary>
        public static void Filter_VariableValues(ref LDictionary<string, string> rDict, List<string> lWhitelist)
        {
            // The keys are snapshotted with ToList, because removing entries while enumerating the
            // live key collection would invalidate the enumerator.
            foreach (string key in rDict.Keys.ToList())
            {
                if(!lWhitelist.Contains(key))
                {
                    rDict.Remove(key);
                }
            }
        }



        /// <summary>
        /// Merges both init lists of a declaration into one case-insensitive dictionary. The
        /// initializer list is added first and the FB_init list second, so for a shared name the
        /// FB_init value is the one written last.
        /// </summary>
        public static LDictionary<string, string> ConvertPOU_VariableDeclaration_InitLists2LDictionary(POU_VariableDeclaration_S pouVariableDeclaration, bool removeStringQuotes = false)
        {
            LDictionary<string, string> retVal = ObjectHelper.ConvertList2LDictionary(pouVariableDeclaration.m_ltInitializerList, removeStringQuotes);
            ObjectHelper.AddToLDictionary(ObjectHelper.ConvertList2LDictionary(pouVariableDeclaration.m_ltFB_InitList, removeStringQuotes), ref retVal);

            return retVal;
        }

        /// <summary>
        /// Returns the FB_init pairs followed by the initializer pairs. This is the reverse of the
        /// order used by the dictionary version above, and duplicate names are kept.
        /// </summary>
        public static List<Tuple<string, string>> GetPOU_VariableDeclaration_InitLists(POU_VariableDeclaration_S pouVariableDeclaration)
        {
            var retVal = new List<Tuple<string, string>>();

            if (pouVariableDeclaration == null)
            {
                return retVal;
            }
            retVal.AddRange(pouVariableDeclaration.m_ltFB_InitList);
            retVal.AddRange(pouVariableDeclaration.m_ltInitializerList);

            return retVal;
        }
        /// <summary>
        /// Case-insensitive lookup in the initializer list only. The first matching name wins, and
        /// "" comes back for no match as well as for a null declaration or an empty name, so an
        /// empty value cannot be told apart from a missing one.
        /// </summary>
        public static string GetPOU_VariableDeclaration_InitializerList_ElementValue(POU_VariableDeclaration_S pouVariableDeclaration, string elementName)
        {
            if (pouVariableDeclaration == null)
            {
                return "";
            }

            if (string.IsNullOrEmpty(elementName))
            {
                return "";
            }

            // Both sides are lowered with ToLower, which uses the current culture, so "Speed" and
            // "SPEED" compare equal.
            string elementNameLowerCase = elementName.ToLower();
            foreach(Tuple<string, string> element in pouVariableDeclaration.m_ltInitializerList)
            {
                if(element.Item1.ToLower() == elementNameLowerCase)
                {
                    return element.Item2;
                }
            }

            return "";
        }

        /// <summary>
        /// Same lookup as the initializer-list version, but over m_ltFB_InitList.
        /// </summary>
        public static string GetPOU_VariableDeclaration_FB_InitList_ElementValue(POU_VariableDeclaration_S pouVariableDeclaration, string elementName)
        {
            if (pouVariableDeclaration == null)
            {
                return "";
            }

            if (string.IsNullOrEmpty(elementName))
            {
                return "";
            }

            string elementNameLowerCase = elementName.ToLower();
            foreach (Tuple<string, string> element in pouVariableDeclaration.m_ltFB_InitList)
            {
                if (element.Item1.ToLower() == elementNameLowerCase)
                {
                    return element.Item2;
                }
            }

            return "";
        }

        /// <summary>
        /// Looks in the initializer list first and the FB_init list second, so a name present in
        /// both returns the initializer value.
        /// </summary>
        public static string GetPOU_VariableDeclaration_InitLists_ElementValue(POU_VariableDeclaration_S pouVariableDeclaration, string elementName)
        {
            if (pouVariableDeclaration == null)
            {
                return "";
            }

            if(string.IsNullOrEmpty(elementName))
            {
                return "";
            }

            string elementNameLowerCase = elementName.ToLower();
            foreach (Tuple<string, string> element in pouVariableDeclaration.m_ltInitializerList)
            {
                if (element.Item1.ToLower() == elementNameLowerCase)
                {
                    return element.Item2;
                }
            }
            foreach (Tuple<string, string> element in pouVariableDeclaration.m_ltFB_InitList)
            {
                if (element.Item1.ToLower() == elementNameLowerCase)
                {
                    return element.Item2;
                }
            }

            return "";
        }

        /// <summary>
        /// Returns the text between the first openBracket and its balanced closing bracket,
        /// counting nested pairs. Example with "a(b(c)d)e" and "(" and ")": iStart is 2; the nested
        /// "(" at 3 raises the count to 2, the ")" at 5 lowers it to 1, the ")" at 7 lowers it to 0
        /// with i at 8, and Substring(2, 5) gives "b(c)d".
        /// </summary>
        public static string ParseForContentBetweenBrackets(string text, string openBracket, string closeBracket)
        {
            if (string.IsNullOrEmpty(text))
            {
                return "";
            }

            if (string.IsNullOrEmpty(openBracket))
            {
                return "";
            }

            if (string.IsNullOrEmpty(closeBracket))
            {
                return "";
            }

            // Equal delimiters are rejected because nesting cannot be counted when every match is
            // both an opening and a closing bracket.
            if (openBracket == closeBracket)
            {
                return "";
            }

            int iStart = text.IndexOf(openBracket);
            if (iStart < 0)
            {
                return "";
            }
            // iStart now points at the first character inside the brackets, which is where the
            // result begins.
            iStart = iStart + openBracket.Length;

            int iOpen = -1;
            int iClose = -1;
            int iCount = 1;
            int i = iStart;

            while (i < text.Length)
            {
                // Both searches run from i on each pass, and whichever delimiter comes first
                // decides whether the depth goes up or down.
                iOpen = text.IndexOf(openBracket, i);
                
                iClose = text.IndexOf(closeBracket, i);
                // With no closing bracket left the brackets cannot balance, so the method gives
                // "".
                if (iClose < 0)
                {
                    return "";
                }

                // An opening bracket at index 0 cannot come after iStart, so only positive indexes
                // count as a nested opening; without one, the closing bracket is taken.
                if (iOpen > 0)
                {
                    if (iOpen < iClose)
                    {
                        iCount++;
                        i = iOpen + openBracket.Length;
                    }
                    else
                    {
                        iCount--;
                        i = iClose + closeBracket.Length;
                    }
                }
                else
                {
                    iCount--;
                    i = iClose + closeBracket.Length;
                }

                if (iCount == 0)
                {
                    // i is just past the closing bracket; subtracting 1 drops a one-character
                    // closing bracket from the result.
                    return text.Substring(iStart, i - iStart - 1);
                }
            }

            return "";
        }

        public static bool ParseForPOU_VariableDeclaration_Attribute(string pouInterface, int posVariable, ref int posAttribute, ref string attribute)
        {
            System.Text.RegularExpressions.Regex regexAtrribute;
            // Group 1 captures the quoted part, so for "{attribute 'hide'}" the attribute becomes
            // "'hide'"; BuildPOU_VariableDeclaration later writes it back inside "{attribute " and
            // "}".
            regexAtrribute = new System.Text.RegularExpressions.Regex(@"{attribute [\s]*('[_\w\d\s':=]+')[\s]*}", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            System.Text.RegularExpressions.Match matchAttribute = null;


            // When posVariable is the start of a line, the first search lands on the newline just
            // before it. The second finds the newline that ends the line before that, so the
            // window covers exactly the preceding line.
            posAttribute = pouInterface.LastIndexOf("\n", posVariable - 1);
            posAttribute = pouInterface.LastIndexOf("\n", posAttribute - 1);
            if (posAttribute < -1)
            {
                posAttribute = -1;
            }
            // Adding 1 moves from that newline to the first character of the line; a result of -1
            // becomes 0, the start of the text.
            posAttribute = posAttribute + 1;

            matchAttribute = regexAtrribute.Match(pouInterface.Substring(posAttribute, posVariable - posAttribute));
            if (matchAttribute.Success)
            {
                if (matchAttribute.Groups.Count > 1)
                {
                    attribute = matchAttribute.Groups[1].Value.Trim();
                }
                else
                {
                    posAttribute = -1;
                    attribute = "";
                }
            }
            else
            {
                posAttribute = -1;
                attribute = "";
            }

            return matchAttribute.Success;
        }

        /// <summary>
        /// Parses every VAR…END_VAR section of a declaration text into POU_VariableDeclaration_S
        /// records. Each record carries name, optional namespace, type, section header, FB_init
        /// pairs from "T(a := 1)", initializer pairs from ":= (a := 1)", and any attribute on the
        /// line above. parentPOU_Guid, path and inGVL are copied into every record unchanged.
        /// </summary>
        public static List<POU_VariableDeclaration_S> ParseForPOU_VariableDeclarations(string pouInterface, Guid parentPOU_Guid, string path, bool inGVL = false)
        {
            List<POU_VariableDeclaration_S> retVal = new List<POU_VariableDeclaration_S>();

            if (string.IsNullOrEmpty(pouInterface))
            {
                return retVal;
            }

            // Group 1 is the section header, such as "VAR_INPUT" or "VAR_GLOBAL CONSTANT"; it must
            // end its line. The lookbehind stops matches inside longer names such as "MYVAR".
            System.Text.RegularExpressions.Regex regexVarOpen = new System.Text.RegularExpressions.Regex(@"(?<![_\w])(VAR[_\w\d]*(?:[\t ]+(?:CONSTANT|RETAIN|PERSISTENT|NON_RETAIN))*)[\t ]*\r?\n", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            System.Text.RegularExpressions.Regex regexVarClose = new System.Text.RegularExpressions.Regex(@"END_VAR[\t ]*\r?[\n]?", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            // The type group allows dots, whitespace, array bounds and string lengths, and stops at
            // characters such as ';', ':' or a '(' that opens an FB_init list. Anything after the
            // type is read separately as partString.
            System.Text.RegularExpressions.Regex regexVariable = new System.Text.RegularExpressions.Regex(@"([_\w\d]+)\s*:\s*((?:[_\w\d\.\s]|\[[^\]]*\]|(?<=\bW?STRING\s*)\([^\)]*\))+)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            System.Text.RegularExpressions.Regex regexBlockAssignValue = new System.Text.RegularExpressions.Regex(@"^\s*(?::=)\s*\(\s*([_\w\d\s,:=\.\$\^?/\\!§$%&\{\[\]\}\+\*#\<\>\-""\'\(\)/]+\s*\))", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            // Group 1 is the element name and group 2 its value. The value class contains ')' and
            // ':' but no ',', so a value ends at the next comma, and the last value of a list
            // keeps its closing bracket unless that bracket is cut off later.
            System.Text.RegularExpressions.Regex regexAssignValue = new System.Text.RegularExpressions.Regex(@"\s*([_\w\d\s]+)\s*:=\s*([_\w\d\s\.\$\^?/\\!§$%&\{\[\]\}\+\*#\<\>\-""\'\(\):/]+)\s*(?:,\s*//[^\n]*\n|,|\))?", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            System.Text.RegularExpressions.Regex regexCommentSingleLine = new System.Text.RegularExpressions.Regex(@"[\s]*//", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            System.Text.RegularExpressions.Regex regexCommentMultiLineOpen = new System.Text.RegularExpressions.Regex(@"[\s]*\(\*", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            System.Text.RegularExpressions.Regex regexCommentMultiLineClose = new System.Text.RegularExpressions.Regex(@"[\s]*\*\)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            // Removes "(* … *)" block comments and "//" line comments together with their newline.
            // Without RegexOptions.Singleline, '.' does not cross newlines, so only block comments
            // on a single line are removed.
            string cleanupString = @"\(\*.*?\*\)|//[^\n]*\n?";

            System.Text.RegularExpressions.Match matchVarOpen = regexVarOpen.Match(pouInterface);
            System.Text.RegularExpressions.Match matchVarClose = null;
            System.Text.RegularExpressions.Match matchVariable = null;
            System.Text.RegularExpressions.Match matchBlockAssignValue = null;
            System.Text.RegularExpressions.Match matchFBInit = null;
            System.Text.RegularExpressions.Match matchCommentSingleLine = null;
            System.Text.RegularExpressions.Match matchCommentMultiLineOpen = null;
            System.Text.RegularExpressions.Match matchCommentMultiLineClose = null;

            int i = 0;
            int iVarOpen = 0;
            int iStart = 0;
            int iAttribute = 0;
            bool emptyValue = false;
            string partString = "";
            string partStringFinal = "";
            POU_VariableDeclaration_S OPU_VariableDeclaration = null;
            while (matchVarOpen.Success)
            {
                // The END_VAR search starts at the header, so each section is paired with the
                // first END_VAR after it.
                matchVarClose = regexVarClose.Match(pouInterface, matchVarOpen.Index);
                if (!matchVarClose.Success) //if no var block close found we cannot find any variables and end here
                {
                    break;
                }
                // Scanning starts right after the header's newline, so i is always the start of a
                // line when a variable search begins.
                i = matchVarOpen.Index + matchVarOpen.Length;

                // i becomes negative or runs past END_VAR when no further line of this section can
                // be read.
                while ((i >= 0) && (i < matchVarClose.Index))
                {
                    // The match may lie on any later line, even past END_VAR; the checks below
                    // decide whether it belongs to this section.
                    matchVariable = regexVariable.Match(pouInterface, i);

                    // Both comment searches also look forward from i without limit, so they report
                    // the first comment anywhere ahead; they only matter when that comment starts
                    // before the variable match.
                    matchCommentSingleLine = regexCommentSingleLine.Match(pouInterface, i);
                    matchCommentMultiLineOpen = regexCommentMultiLineOpen.Match(pouInterface, i);

                    if (!matchVariable.Success)
                    {
                        break;
                    }
                    // Moving i past END_VAR makes the inner loop condition fail, so the section is
                    // finished and the outer loop searches for the next header after this END_VAR.
                    if (matchVariable.Index >= matchVarClose.Index) //if var section stops break down here and try next
                    {
                        i = matchVarClose.Index + matchVarClose.Length;
                        matchVarOpen = regexVarOpen.Match(pouInterface, i);
                        continue;
                    }

                    // emptyValue stays true only when no comment begins ahead of the variable
                    // match; otherwise this pass only moves iStart to the line after the comment,
                    // and the next pass searches again from there.
                    emptyValue = true;

                    // detect traps (line comments between variable name declaration and end of line)
                    if (matchCommentSingleLine.Success && (matchCommentMultiLineOpen.Success == false))
                    {
                        // Example: for "// speed : INT" followed by "x : INT;", the variable
                        // pattern first matches inside the comment. Skipping to the next line lets
                        // the real declaration be found on the next pass.
                        if (matchCommentSingleLine.Index < matchVariable.Index)
                        {
                            // variable end for loop uses semicolons which would be situated inside a comment in this specific case
                            iStart = pouInterface.IndexOf("\n", matchCommentSingleLine.Index + matchCommentSingleLine.Length); // find next line which continues the variable declaration
                            emptyValue = false; // do not process the variable in this while loop
                        }
                    }
                    else if ((matchCommentSingleLine.Success == false) && matchCommentMultiLineOpen.Success)
                    {
                        // A block comment only counts when its closing "*)" exists and it opens
                        // before the variable match; scanning then resumes on the line after "*)".
                        matchCommentMultiLineClose = regexCommentMultiLineClose.Match(pouInterface, matchCommentMultiLineOpen.Index + matchCommentMultiLineOpen.Length);
                        if (matchCommentMultiLineClose.Success && (matchCommentMultiLineOpen.Index < matchVariable.Index))
                        {
                            // variable end for loop uses semicolons which would be situated inside a comment in this specific case
                            iStart = pouInterface.IndexOf("\n", matchCommentMultiLineClose.Index + matchCommentMultiLineClose.Length); // find next line which continues the variable declaration
                            emptyValue = false; // do not process the variable in this while loop
                        }
                    }
                    // both kinds of comments
                    else if(matchCommentSingleLine.Success && matchCommentMultiLineOpen.Success)
                    {
                        // With both comment kinds present, whichever starts first decides, and it
                        // is handled just like the single-kind cases above.
                        if (matchCommentSingleLine.Index < matchCommentMultiLineOpen.Index)
                        {
                            if (matchCommentSingleLine.Index < matchVariable.Index)
                            {
                                // variable end for loop uses semicolons which would be situated inside a comment in this specific case
                                iStart = pouInterface.IndexOf("\n", matchCommentSingleLine.Index + matchCommentSingleLine.Length); // find next line which continues the variable declaration
                                emptyValue = false; // do not process the variable in this while loop
                            }
                        }
                        else // matchCommentSingleLine.Index > matchCommentMultiLineOpen.Index
                        {
                            matchCommentMultiLineClose = regexCommentMultiLineClose.Match(pouInterface, matchCommentMultiLineOpen.Index + matchCommentMultiLineOpen.Length);
                            if (matchCommentMultiLineClose.Success && (matchCommentMultiLineOpen.Index < matchVariable.Index))
                            {
                                // variable end for loop uses semicolons which would be situated inside a comment in this specific case
                                iStart = pouInterface.IndexOf("\n", matchCommentMultiLineClose.Index + matchCommentMultiLineClose.Length); // find next line which continues the variable declaration
                                emptyValue = false; // do not process the variable in this while loop
                            }
                        }
                    }

                    if (emptyValue)
                    {
                        // The variable pattern has two capture groups, so this test holds for
                        // every successful match.
                        if (matchVariable.Groups.Count > 2)
                        {
                            OPU_VariableDeclaration = new POU_VariableDeclaration_S();
                            OPU_VariableDeclaration.m_Name = matchVariable.Groups[1].Value.Trim();
                            OPU_VariableDeclaration.m_Type = matchVariable.Groups[2].Value.Trim();
                            // Example: "MyLib.FB_Motor" splits into namespace "MyLib" and type
                            // "FB_Motor". In "ARRAY[1..2] OF INT" the last dot is inside the
                            // brackets, before the last ']', so the type stays whole.
                            int posDot = OPU_VariableDeclaration.m_Type.LastIndexOf(".");
                            int posOpenArrayBracket = OPU_VariableDeclaration.m_Type.LastIndexOf("]"); // we need this to count the '.' inside the '[a..b]' part if existing
                            if (posDot >= 0)
                            {
                                if ((posOpenArrayBracket < 0) || (posOpenArrayBracket < posDot))
                                { // to parse array infos we need to keep the '.' inside the type string
                                    OPU_VariableDeclaration.m_Namespace = OPU_VariableDeclaration.m_Type.Substring(0, posDot);
                                    OPU_VariableDeclaration.m_Type = OPU_VariableDeclaration.m_Type.Substring(posDot + 1);
                                }
                            }
                            OPU_VariableDeclaration.m_ParentPOU_Guid = parentPOU_Guid;
                            OPU_VariableDeclaration.m_Path = path;
                            OPU_VariableDeclaration.m_InGVL = inGVL;
                            // m_VarSection records the header of the section the variable was
                            // found in, for example "VAR_INPUT".
                            if (matchVarOpen.Groups.Count > 1)
                            {
                                OPU_VariableDeclaration.m_VarSection = matchVarOpen.Groups[1].Value;
                            }

                            // The declaration is taken to end at the next ';'; partString is
                            // everything between the end of the type and that semicolon.
                            iStart = pouInterface.IndexOf(";", matchVariable.Index + matchVariable.Length);
                            partString = pouInterface.Substring(matchVariable.Index + matchVariable.Length, iStart - matchVariable.Index - matchVariable.Length);
                            partString = partString.Trim();

                            // Function Block init
                            if (partString.StartsWith("("))
                            {
                                // Comments are removed before bracket matching so that brackets or
                                // ":=" inside them do not count.
                                partString = System.Text.RegularExpressions.Regex.Replace(partString, cleanupString, "");
                                // Example: for "(a := 1, b := 'v')", partStringFinal is "a := 1, b
                                // := 'v'", and the loop below adds the pairs (a, 1) and (b, 'v')
                                // to m_ltFB_InitList.
                                partStringFinal = ParseForContentBetweenBrackets(partString, "(", ")");
                                matchFBInit = regexAssignValue.Match(partStringFinal);
                                while (matchFBInit.Success)
                                {
                                    if (matchFBInit.Groups.Count > 2)
                                    {
                                        string setValue = matchFBInit.Groups[2].Value.Trim();
                                        if (setValue.StartsWith("'"))
                                        {
                                            // this is a hack to remove arbitrary comments
                                            int fromIndex = setValue.IndexOf("'", 1);
                                            // The value is cut after its second quote, so "'v'
                                            // rest" keeps only "'v'".
                                            if (fromIndex > 0)
                                            {
                                                setValue = setValue.Substring(0, fromIndex + 1);
                                            }
                                        }
                                        else
                                        {
                                            setValue = System.Text.RegularExpressions.Regex.Replace(setValue, cleanupString, "");
                                        }
                                        // A closing bracket captured by the value pattern is cut
                                        // off here, so "b := 2)" gives the value "2".
                                        if (setValue.EndsWith(")"))
                                        {
                                            setValue = setValue.Substring(0, setValue.Length - 1);
                                        }
                                        OPU_VariableDeclaration.m_ltFB_InitList.Add(new Tuple<string, string>(matchFBInit.Groups[1].Value.Trim(), setValue));
                                    }

                                    matchFBInit = matchFBInit.NextMatch();
                                }

                                // Adding 2 skips the opening and closing brackets around
                                // partStringFinal, leaving any ":= (…)" initializer that follows,
                                // for example "(a := 1) := (b := 2)" leaves ":= (b := 2)".
                                partString = partString.Substring(partStringFinal.Length + 2);
                            }

                            // Block assign value
                            matchBlockAssignValue = regexBlockAssignValue.Match(partString);
                            // Example: ":= (x := 1, y := 2)" captures "x := 1, y := 2)" in group
                            // 1, and the loop below stores (x, 1) and (y, 2) after cutting the
                            // bracket off "2)".
                            if (matchBlockAssignValue.Success)
                            {
                                if (matchBlockAssignValue.Groups.Count > 1)
                                {
                                    partStringFinal = matchBlockAssignValue.Groups[1].Value;

                                    matchFBInit = regexAssignValue.Match(partStringFinal);
                                    while (matchFBInit.Success)
                                    {
                                        if (matchFBInit.Groups.Count > 2)
                                        {
                                            string setValue = matchFBInit.Groups[2].Value.Trim();
                                            if (setValue.EndsWith(")"))
                                            {
                                                setValue = setValue.Substring(0, setValue.Length - 1);
                                            }
                                            OPU_VariableDeclaration.m_ltInitializerList.Add(new Tuple<string, string>(matchFBInit.Groups[1].Value.Trim(), setValue));
                                        }

                                        matchFBInit = matchFBInit.NextMatch();
                                    }
                                }
                            }

                            // The position passed is i, the start of the line where this search
                            // began, so the attribute must be on the line directly above that one.
                            ParseForPOU_VariableDeclaration_Attribute(pouInterface, i, ref iAttribute, ref OPU_VariableDeclaration.m_Attribute);

                            retVal.Add(OPU_VariableDeclaration);

                            // After a complete declaration the scan jumps to the end of the line
                            // holding the ';'.
                            if (iStart >= 0)
                            {
                                iStart = pouInterface.IndexOf("\n", iStart);
                            }
                        }
                        else // should not happen because we are here because of a match with two groups
                        {
                            // Fallback that only advances past the declaration without recording
                            // it.
                            iStart = pouInterface.IndexOf(";", matchVariable.Index + matchVariable.Length);
                            if (iStart >= 0)
                            {
                                iStart = pouInterface.IndexOf("\n", iStart);
                            }
                        }
                    }

                    // No further ';' or newline means the rest of the text cannot hold another
                    // complete declaration, so this section ends.
                    if (iStart < 0)
                    {
                        break;
                    }
                    i = iStart + 1;
                }

                // The next header is searched after this section's END_VAR, so a VAR inside a
                // section is never taken as a new header.
                matchVarOpen = regexVarOpen.Match(pouInterface, matchVarClose.Index + matchVarClose.Length);
            }

            return retVal;
        }

        /// <summary>
        /// Builds one declaration line ending in ";\n", or "" when the record, its name or its type
        /// is missing. Example: name "x", namespace "Lib", type "FB_T", FB_init (a, 1), initializer
        /// (b, 2) gives "x : Lib.FB_T( a := 1 ) := ( b := 2 );\n".
        /// </summary>
        public static string BuildPOU_VariableDeclaration(POU_VariableDeclaration_S pouVariableDeclaration)
        {
            if (pouVariableDeclaration == null)
            {
                return "";
            }

            if (string.IsNullOrEmpty(pouVariableDeclaration.m_Name))
            {
                return "";
            }
            if (string.IsNullOrEmpty(pouVariableDeclaration.m_Type))
            {
                return "";
            }

            string retVal = "";

            // The attribute goes on its own line, and the four spaces indent the declaration below
            // it to match the indent AddPOU_VariableDeclaration puts in front of the whole text.
            if (!string.IsNullOrEmpty(pouVariableDeclaration.m_Attribute))
            {
                retVal = retVal + "{attribute ";
                retVal = retVal + pouVariableDeclaration.m_Attribute;
                retVal = retVal + "}";
                retVal = retVal + "\n";
                retVal = retVal + "    ";
            }

            retVal = retVal + pouVariableDeclaration.m_Name;
            retVal = retVal + " : ";
            if (!string.IsNullOrEmpty(pouVariableDeclaration.m_Namespace))
            {
                retVal = retVal + pouVariableDeclaration.m_Namespace;
                retVal = retVal + ".";
            }
            retVal = retVal + pouVariableDeclaration.m_Type;
            if (pouVariableDeclaration.m_ltFB_InitList.Count > 0)
            {
                retVal = retVal + "( ";
                foreach (Tuple<string, string> initValue in pouVariableDeclaration.m_ltFB_InitList)
                {
                    retVal = retVal + initValue.Item1;
                    retVal = retVal + " := ";
                    retVal = retVal + initValue.Item2;
                    retVal = retVal + " , ";
                }
                // Removing the last two characters drops the trailing ", " of " , ", leaving one
                // space before the closing bracket.
                retVal = retVal.Substring(0, retVal.Length - 2);
                retVal = retVal + ")";
            }

            if (pouVariableDeclaration.m_ltInitializerList.Count > 0)
            {
                retVal = retVal + " := ( ";
                foreach (Tuple<string, string> initValue in pouVariableDeclaration.m_ltInitializerList)
                {
                    retVal = retVal + initValue.Item1;
                    retVal = retVal + " := ";
                    retVal = retVal + initValue.Item2;
                    retVal = retVal + " , ";
                }
                retVal = retVal.Substring(0, retVal.Length - 2);
                retVal = retVal + ")";
            }

            // A plain value is written after any initializer list, as " := value".
            if (pouVariableDeclaration.m_Assignment != "")
            {
                retVal = retVal + " := ";
                retVal = retVal + pouVariableDeclaration.m_Assignment;
            }

            retVal = retVal + ";";
            retVal = retVal + "\n";

            return retVal;
        }

        /// <summary>
        /// Inserts the declaration built from the record as the last line of the nth section whose
        /// header line is exactly varGroup. nthVarGroup is zero-based. With createGroup, missing
        /// sections are appended as empty varGroup…END_VAR blocks at the end of the text until the
        /// nth exists; without it nothing changes.
        /// </summary>
        public static void AddPOU_VariableDeclaration(ref string pouInterface, POU_VariableDeclaration_S pouVariableDeclaration, string varGroup, int nthVarGroup = 0, bool createGroup = true)
        {
            if (pouInterface == null)
            {
                return;
            }

            if (pouVariableDeclaration == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(varGroup))
            {
                return;
            }

            // varGroup is placed into the pattern as is, so it is read as regex syntax. A plain
            // header such as "VAR_INPUT" matches literally, and the header must be alone on its
            // line apart from spaces or tabs.
            System.Text.RegularExpressions.Regex regexVarGroup = new System.Text.RegularExpressions.Regex(@"(^|\n)[\t ]*" + varGroup + @"[\t ]*\r?\n", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            System.Text.RegularExpressions.Regex regexVarGroupClose = new System.Text.RegularExpressions.Regex(@"END_VAR[\t ]*\r?[\n]?", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            // goupCount holds the zero-based index of the last section found, so -1 means none.
            // Example: nthVarGroup 1 with one matching section ends the search with goupCount 0,
            // and one new section is appended.
            int goupCount = -1;
            System.Text.RegularExpressions.Match matchVarGroup = regexVarGroup.Match(pouInterface);
            System.Text.RegularExpressions.Match matchVarGroupClose = null;
            int closeVarGroupPos = -1;
            while (matchVarGroup.Success)
            {
                // Pairs the section with the first END_VAR after its header; without one the
                // search stops and the sections counted so far stand.
                matchVarGroupClose = regexVarGroupClose.Match(pouInterface, matchVarGroup.Index);
                if (!matchVarGroupClose.Success) //if no var block close found we cannot add the variable and end here
                {
                    break;
                }
                goupCount++;
                if (goupCount >= nthVarGroup)
                {
                    // The insert point is the start of the END_VAR line, so the new declaration
                    // becomes the last entry of the section.
                    closeVarGroupPos = matchVarGroupClose.Index;
                    break;
                }

                // The search resumes on the last character of the END_VAR match, usually its
                // newline, so that character can serve as the "\n" the header pattern needs in
                // front of the next section.
                matchVarGroup = regexVarGroup.Match(pouInterface, matchVarGroupClose.Index + matchVarGroupClose.Length - 1); // minus 1 to get in case of a missing new line at the EOF
            }

            //var group missing?
            if (nthVarGroup > goupCount && !createGroup)
            {
                return;
            }

            // Each pass appends one empty section. closeVarGroupPos ends up at the END_VAR of the
            // last section added, which is the nth one.
            while (nthVarGroup > goupCount)
            {
                //add new var group at the end of file
                if (pouInterface.Length > 0 && !pouInterface.EndsWith("\n"))
                {
                    pouInterface = pouInterface + "\n";
                }
                pouInterface = pouInterface + varGroup;
                pouInterface = pouInterface + "\n";
                closeVarGroupPos = pouInterface.Length;
                pouInterface = pouInterface + "END_VAR";
                pouInterface = pouInterface + "\n";
                goupCount++;
            }

            // Still negative when a matching section had no END_VAR, so nothing is inserted.
            if (closeVarGroupPos < 0)
            {
                return;
            }

            string varDeclaration = "    " + BuildPOU_VariableDeclaration(pouVariableDeclaration);
            if (string.IsNullOrEmpty(varDeclaration))
            {
                return;
            }

            // The four-space indent plus the built line, which ends in "\n", goes directly before
            // END_VAR.
            pouInterface = pouInterface.Insert(closeVarGroupPos, varDeclaration);
        }

        /// <summary>
        /// Same section search and creation as the record overload, but it inserts raw text plus
        /// "\n". With addAtEnd false the text goes right after the section's header line instead of
        /// before END_VAR; a newly created section always receives it before END_VAR.
        /// </summary>
        public static void AddPOU_VariableDeclaration(ref string pouInterface, string text, bool addAtEnd, string varGroup, int nthVarGroup = 0, bool createGroup = true)
        {
            if (pouInterface == null)
            {
                return;
            }

            if (text == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(varGroup))
            {
                return;
            }

            System.Text.RegularExpressions.Regex regexVarGroup = new System.Text.RegularExpressions.Regex(@"(^|\n)[\t ]*" + varGroup + @"[\t ]*\r?\n", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            System.Text.RegularExpressions.Regex regexVarGroupClose = new System.Text.RegularExpressions.Regex(@"END_VAR[\t ]*\r?[\n]?", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            int goupCount = -1;
            System.Text.RegularExpressions.Match matchVarGroup = regexVarGroup.Match(pouInterface);
            System.Text.RegularExpressions.Match matchVarGroupClose = null;
            int closeVarGroupPos = -1;
            while (matchVarGroup.Success)
            {
                matchVarGroupClose = regexVarGroupClose.Match(pouInterface, matchVarGroup.Index);
                if (!matchVarGroupClose.Success) //if no var block close found we cannot add the variable and end here
                {
                    break;
                }
                goupCount++;
                if (goupCount >= nthVarGroup)
                {
                    if (addAtEnd)
                    {
                        closeVarGroupPos = matchVarGroupClose.Index;
                    }
                    else
                    {
                        // Index plus Length of the header match is just past the header's newline,
                        // so the text becomes the first line of the section.
                        closeVarGroupPos = matchVarGroup.Index + matchVarGroup.Length;
                    }
                    break;
                }

                matchVarGroup = regexVarGroup.Match(pouInterface, matchVarGroupClose.Index + matchVarGroupClose.Length - 1); // minus 1 to get in case of a missing new line at the EOF
            }

            //var group missing?
            if (nthVarGroup > goupCount && !createGroup)
            {
                return;
            }

            while (nthVarGroup > goupCount)
            {
                //add new var group at the end of file
                if (pouInterface.Length > 0 && !pouInterface.EndsWith("\n"))
                {
                    pouInterface = pouInterface + "\n";
                }
                pouInterface = pouInterface + varGroup;
                pouInterface = pouInterface + "\n";
                closeVarGroupPos = pouInterface.Length;
                pouInterface = pouInterface + "END_VAR";
                pouInterface = pouInterface + "\n";
                goupCount++;
            }

            if (closeVarGroupPos < 0)
            {
                return;
            }

            // A newline is added here because raw text, unlike BuildPOU_VariableDeclaration's
            // output, is not expected to end in one.
            string varDeclaration = "    " + text + "\n";
            if (string.IsNullOrEmpty(varDeclaration))
            {
                return;
            }

            pouInterface = pouInterface.Insert(closeVarGroupPos, varDeclaration);
        }
    }
}
