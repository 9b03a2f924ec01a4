/*
 * Builds and edits CoDeSys project objects through the platform's object manager and component
 * factory: PLCopen XML export and import, creation of function blocks, methods and global variable
 * lists, and reading or writing their declaration and ST implementation text. Creation helpers
 * share one path: reject an empty name or parent, check the name with GetUniqueName, build the
 * object from a component class GUID, seed its declaration text, then add it to the project
 * structure under the parent node. Text setters pair GetObjectToModify with SetObject so the
 * object is handed back. The function block header helpers parse and rebuild the first
 * FUNCTION_BLOCK line with regular expressions. Most helpers swallow exceptions and return an
 * empty value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.IO;

using _3S.CoDeSys.Core;
using _3S.CoDeSys.Core.Components;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.PLCopenXML;

using _3S.CoDeSys.POUObject;
using _3S.CoDeSys.ImplementationObject;
using _3S.CoDeSys.MethodObject;

using _3S.CoDeSys.VarDeclObject;

using _3S.CoDeSys.GVLObject;

using _3S.CoDeSys.STObject;

namespace BravoVex.Helper
{
    partial class ObjectHelper
    {
        /// <summary>
        /// Walks the export tree depth first and sets MarkedForExport on every node, so the whole
        /// subtree below the root is included when only the root is passed to Export. A null child
        /// ends that branch without error.
        /// </summary>
        public static void MarkAllForExport(IPLCopenXMLExportObject exportObject)
        {
            if (exportObject == null)
                return;

            exportObject.MarkedForExport = true;

            if (exportObject.Children != null)
            {
                // Recursion has no depth limit, so its depth equals the depth of the object tree
                // the export service builds.
                foreach (IPLCopenXMLExportObject child in exportObject.Children)
                {
                    MarkAllForExport(child);
                }
            }
        }

        /// <summary>
        /// Exports one object and all of its descendants as PLCopen XML and returns the text. There
        /// is no try block here, so failures from the service or the cast reach the caller.
        /// </summary>
        public static string ExportPLCopen(int projectHandle, Guid objectGuid)
        {
            // The 10,000 byte capacity is only a starting size; the stream grows as the export
            // writes past it.
            MemoryStream outStream = new MemoryStream(10 * 1000);

            Guid exportServiceGuid = new Guid("{47B44770-18B8-4f47-92CC-AD8DD6B5B1B9}");
            Guid exportServiceNameGuid = new Guid("{6acc2eb0-195f-4884-b197-68ad1d6fb791}");

            // The service instance comes from exportServiceNameGuid; exportServiceGuid is not
            // passed to any call.
            IPLCopenXMLExportService export = (IPLCopenXMLExportService)ComponentManager.Singleton.CreateInstance(exportServiceNameGuid);
            IPLCopenXMLExportObject xmlExport = export.CreateExportObject(projectHandle, objectGuid);
            // Must run before Export, since only marked nodes of the tree are taken into the
            // output.
            MarkAllForExport(xmlExport);

            List<IPLCopenXMLExportObject> exportObjects = new List<IPLCopenXMLExportObject>();
            exportObjects.Add(xmlExport);

            IPLCopenXMLExportReporter reporter = new PLCopenXMLExportReporter();
            export.Export(projectHandle, exportObjects, outStream, reporter);

            // The writer leaves the position at the end of the data, and reading from there would
            // give an empty string, so it is reset to the start.
            outStream.Position = 0;

            // StreamReader decodes as UTF-8 unless a byte order mark names another encoding.
            string str = new StreamReader(outStream).ReadToEnd();

            return str;
        }

        /// <summary>
        /// Imports PLCopen XML text below parentGuid. With importOnlyChildren set, the top-level
        /// objects in the file are skipped and their children are placed directly under parentGuid.
        /// Any exception is swallowed and gives false.
        /// </summary>
        public static bool ImportPLCopen(int projectHandle, Guid parentGuid, string data, bool importOnlyChildren)
        {
            // The text declares utf-8, so it is encoded as UTF-8 and names or comments reach the
            // import unchanged.
            MemoryStream xmlStream = new MemoryStream(Encoding.UTF8.GetBytes(data));

            Guid importServiceGuid = new Guid("{6a91e8fb-0a23-4085-93d7-2079acc8df8a}");
            // The service is created per call; the same instance is handed to every recursive
            // import so all objects go through one service and one reporter.
            IPLCopenXMLImportService3 import = (IPLCopenXMLImportService3)ComponentManager.Singleton.CreateInstance(importServiceGuid);

            bool success = true;
            try
            {
                // Parses the whole stream into an object tree; the recursive overload then walks
                // that tree.
                IPLCopenXMLFile xmlFile = import.Open(xmlStream);

                PLCopenXMLImportReporter importReporter = new PLCopenXMLImportReporter();

                // Example: a file holding one folder with children A and B, imported with
                // importOnlyChildren, places A and B directly under parentGuid and never creates
                // the folder itself.
                if (importOnlyChildren)
                {
                    foreach (IPLCopenXMLImportObject xmlToImport in xmlFile.Objects)
                    {
                        // With &= the result stays false once any top-level object fails; a
                        // top-level object whose Children is null makes the overload return false.
                        success &= ObjectHelper.ImportPLCopen(projectHandle, parentGuid, xmlFile, xmlToImport.Children, import, importReporter);
                    }
                }
                else
                {
                    success = ObjectHelper.ImportPLCopen(projectHandle, parentGuid, xmlFile, xmlFile.Objects, import, importReporter);
                }
            }
            catch (Exception ex)
            {
                // The exception is dropped; callers only learn that the import did not finish.
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Imports each object of aObjects under parentGuid, then recurses into its children with
        /// the reporter's LastGuid as their parent, so the project tree mirrors the XML tree. A
        /// null argument gives false before anything is imported.
        /// </summary>
        public static bool ImportPLCopen(int projectHandle, Guid parentGuid, IPLCopenXMLFile xmlFile, IPLCopenXMLImportObject[] aObjects, IPLCopenXMLImportService3 import, PLCopenXMLImportReporter importReporter)
        {
            if (xmlFile == null)
                return false;
            if (aObjects == null)
                return false;
            if (import == null)
                return false;
            if (importReporter == null)
                return false;

            bool success = true;

            // A one-element array is reused so each Import call handles exactly one object, which
            // keeps LastGuid tied to the object just imported when the children are placed.
            IPLCopenXMLImportObject[] aSingleObject = new IPLCopenXMLImportObject[1];

            foreach (IPLCopenXMLImportObject objToImport in aObjects)
            {
                aSingleObject[0] = objToImport;
                import.Import(projectHandle, parentGuid, xmlFile, aSingleObject, false, true, importReporter);

                // Children must be imported after their parent, because the parent's new GUID is
                // only known from the reporter once its own Import call has returned. The returned
                // flag is built only from these nested results; nothing returned by Import itself
                // is read here.
                if (objToImport.Children != null)
                    success &= ObjectHelper.ImportPLCopen(projectHandle, importReporter.LastGuid, xmlFile, objToImport.Children, import, importReporter);
            }

            return success;
        }

        /// <summary>
        /// Creates a function block with an empty VAR_INPUT, VAR_OUTPUT and VAR section, optionally
        /// derived from extends, and adds it under parentGuid. Returns the GUID of the new node, or
        /// Guid.Empty on bad input, a name clash without fixName, a missing parent node or any
        /// exception.
        /// </summary>
        public static Guid CreatePOU_FB(int projectHandle, Guid parentGuid, string name, Guid objectGuid, string extends, bool fixName = false)
        {
            if (String.IsNullOrEmpty(name))
                return Guid.Empty;
            if (parentGuid == Guid.Empty)
                return Guid.Empty;

            try
            {
                IObjectManager objMgr = SystemInstances.ObjectMgr;
                Guid dummyGuid = new Guid();

                // {E5B60C93-5445-4e40-ADA9-CD9C005549B4} OBJECTTYPE_POUOBJECT
                Guid objectTypeGuid = new Guid("{E5B60C93-5445-4e40-ADA9-CD9C005549B4}");
                // GetUniqueName returns the requested name when it is free below parentGuid and
                // another name otherwise; the out GUID is not used.
                string unique_name = objMgr.GetUniqueName(projectHandle, parentGuid, objectTypeGuid, name, out dummyGuid);
                // The comparison is ordinal and case-sensitive, so any difference from the
                // suggested name counts as a clash.
                if (name != unique_name)
                {
                    if (fixName)
                        name = unique_name;
                    else
                        return Guid.Empty;
                }

                // A caller may pass a fixed GUID to get a known identity; an empty one is replaced
                // by a fresh random GUID.
                if (objectGuid == Guid.Empty)
                    objectGuid = Guid.NewGuid();

                // {6F9DAC99-8DE1-4efc-8465-68AC443B7D08} OBJECTTYPE_POUOBJECT_CLASS
                Guid objectGuid_POUOBJECT_CLASS = new Guid("{6F9DAC99-8DE1-4efc-8465-68AC443B7D08}");
                // {3B83B776-FB25-43b8-99F2-3C507C9143FC} OBJECTTYPE_IMPLEMENTEATIONOBJECT_CLASS
                Guid objectGuid_IMPLEMENTATIONOBJECT_CLASS = new Guid("{3B83B776-FB25-43b8-99F2-3C507C9143FC}");

                // create pou object
                IPOUObject pouObj = (IPOUObject)ComponentManager.Singleton.CreateInstance(objectGuid_POUOBJECT_CLASS);        // create pou

                IImplementationObject implObj = (IImplementationObject)ComponentManager.Singleton.CreateInstance(objectGuid_IMPLEMENTATIONOBJECT_CLASS);    // create implementation
                // The implementation object is attached before the node is added, so the function
                // block is added to the project already holding an implementation.
                pouObj.Implementation = implObj;

                // EXTEND: derive FB from FB
                if (pouObj.Interface is ITextVarDeclObject)
                {
                    string declText;
                    // Example: name "Motor", extends "Base" gives the first line "FUNCTION_BLOCK
                    // Motor EXTENDS Base"; with extends empty or null it is just "FUNCTION_BLOCK
                    // Motor". The extends text is inserted as given, without checks.
                    if (String.IsNullOrEmpty(extends))
                    {
                        declText = "FUNCTION_BLOCK " + name +
                            "\nVAR_INPUT" +
                            "\nEND_VAR" +
                            "\nVAR_OUTPUT" +
                            "\nEND_VAR" +
                            "\nVAR" +
                            "\nEND_VAR" +
                            "\n";
                    }
                    else
                    {
                        declText = "FUNCTION_BLOCK " + name + " EXTENDS " + extends +
                             "\nVAR_INPUT" +
                             "\nEND_VAR" +
                             "\nVAR_OUTPUT" +
                             "\nEND_VAR" +
                             "\nVAR" +
                             "\nEND_VAR" +
                             "\n";
                    }

                    ((ITextVarDeclObject)pouObj.Interface).TextDocument.Text = declText;
                }

                // The creation path needs the IObjectManager18 interface for GetProjectStructure;
                // the later null check only matters if that cast yields null.
                IObjectManager18 objMgr18 = (IObjectManager18)objMgr;

                if (objMgr18 != null)
                {
                    // The parent is looked up in the project structure rather than through the
                    // object manager, because nodes are added through IPSNode.AddNode.
                    IPSNode parentNode = objMgr18.GetProjectStructure(projectHandle).FindNode(parentGuid, true);
                    if (parentNode != null)
                    {
                        // add pou
                        IPSNode mainNode = parentNode.AddNode(objectGuid, pouObj, name, -1);   // sub position

                        // The GUID is read back from the node that AddNode returned rather than
                        // taken from objectGuid.
                        return mainNode.ObjectGuid;
                    }
                    return Guid.Empty;
                }
            }
            catch (Exception ex)
            {
                return Guid.Empty;
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Tells whether the object's stub type is a method object; an empty GUID or any lookup
        /// that throws gives false.
        /// </summary>
        public static bool IsFB_Method(int projectHandle, Guid objectGuid)
        {
            if (objectGuid == Guid.Empty)
                return false;

            try
            {
                IMetaObjectStub objMeta = SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, objectGuid);

                // IsAssignableFrom also accepts any type that implements IPOUMethodObject, not
                // only that exact interface.
                return typeof(IPOUMethodObject).IsAssignableFrom(objMeta.ObjectType);
            }
            catch (Exception ex)
            {
            }

            return false;
        }

        /// <summary>
        /// Creates a method object with empty variable sections under parentGuid, following the
        /// same steps and failure results as CreatePOU_FB. The name check passes the same object
        /// type GUID that CreatePOU_FB uses.
        /// </summary>
        public static Guid CreateFB_Method(int projectHandle, Guid parentGuid, string name, Guid objectGuid, bool fixName, string visibility, string returnType)
        {
            if (String.IsNullOrEmpty(name))
                return Guid.Empty;
            if (parentGuid == Guid.Empty)
                return Guid.Empty;

            try
            {
                IObjectManager objMgr = SystemInstances.ObjectMgr;
                Guid dummyGuid = new Guid();

                // {E5B60C93-5445-4e40-ADA9-CD9C005549B4} OBJECTTYPE_POUOBJECT
                Guid objectTypeGuid = new Guid("{E5B60C93-5445-4e40-ADA9-CD9C005549B4}");
                string unique_name = objMgr.GetUniqueName(projectHandle, parentGuid, objectTypeGuid, name, out dummyGuid);
                if (name != unique_name)
                {
                    if (fixName)
                        name = unique_name;
                    else
                        return Guid.Empty;
                }

                if (objectGuid == Guid.Empty)
                    objectGuid = Guid.NewGuid();

                // {3B83B776-FB25-43b8-99F2-3C507C9143FC} OBJECTTYPE_IMPLEMENTATIONOBJECT_CLASS
                Guid objectGuid_IMPLEMENTATIONOBJECT_CLASS = new Guid("{3B83B776-FB25-43b8-99F2-3C507C9143FC}");
                // {f8a58466-d7f6-439f-bbb8-d4600e41d099} OBJECTTYPE_POUMETHOD_CLASS
                Guid objectGuid_POUMETHOD_CLASS = new Guid("{f8a58466-d7f6-439f-bbb8-d4600e41d099}");

                // create method object
                IPOUMethodObject methObj = (IPOUMethodObject)ComponentManager.Singleton.CreateInstance(objectGuid_POUMETHOD_CLASS);        // create method

                IImplementationObject implObj = (IImplementationObject)ComponentManager.Singleton.CreateInstance(objectGuid_IMPLEMENTATIONOBJECT_CLASS);    // create implementation
                methObj.Implementation = implObj;

                // default declaration
                if (methObj.Interface is ITextVarDeclObject)
                {
                    string declText;
                    string returnTypeString = "";
                    // Example: visibility "PUBLIC", name "Start", returnType "BOOL" give the first
                    // line "METHOD PUBLIC Start : BOOL"; with both empty it is "METHOD Start".
                    // Both values are inserted verbatim.
                    if (!String.IsNullOrEmpty(returnType))
                        returnTypeString = " : " + returnType;

                    if (String.IsNullOrEmpty(visibility))
                    {
                        declText = "METHOD " + name + returnTypeString +
                            "\nVAR_INPUT" +
                            "\nEND_VAR" +
                            "\nVAR_OUTPUT" +
                            "\nEND_VAR" +
                            "\nVAR" +
                            "\nEND_VAR" +
                            "\n";
                    }
                    else
                    {
                        declText = "METHOD " + visibility + " " + name + returnTypeString +
                            "\nVAR_INPUT" +
                            "\nEND_VAR" +
                            "\nVAR_OUTPUT" +
                            "\nEND_VAR" +
                            "\nVAR" +
                            "\nEND_VAR" +
                            "\n";
                    }

                    ((ITextVarDeclObject)methObj.Interface).TextDocument.Text = declText;
                }

                // Adding the method goes through the project structure node of parentGuid, so the
                // method appears as a child of that node.
                IObjectManager18 objMgr18 = (IObjectManager18)objMgr;

                if (objMgr18 != null)
                {
                    IPSNode parentNode = objMgr18.GetProjectStructure(projectHandle).FindNode(parentGuid, true);
                    if (parentNode != null)
                    {
                        // add method
                        IPSNode mainNode = parentNode.AddNode(objectGuid, methObj, name, -1);   // sub position

                        return mainNode.ObjectGuid;
                    }
                    return Guid.Empty;
                }
            }
            catch (Exception ex)
            {
                return Guid.Empty;
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Creates a global variable list with an empty VAR_GLOBAL block under parentGuid; no
        /// implementation object is attached, and the name check, GUID handling and failure results
        /// match CreatePOU_FB.
        /// </summary>
        public static Guid CreateGVL(int projectHandle, Guid parentGuid, string name, Guid objectGuid, bool fixName)
        {
            if (String.IsNullOrEmpty(name))
                return Guid.Empty;
            if (parentGuid == Guid.Empty)
                return Guid.Empty;

            try
            {
                IObjectManager objMgr = SystemInstances.ObjectMgr;
                Guid dummyGuid = new Guid();

                // {E5B60C93-5445-4e40-ADA9-CD9C005549B4} OBJECTTYPE_POUOBJECT
                Guid objectTypeGuid = new Guid("{E5B60C93-5445-4e40-ADA9-CD9C005549B4}");
                string unique_name = objMgr.GetUniqueName(projectHandle, parentGuid, objectTypeGuid, name, out dummyGuid);
                if (name != unique_name)
                {
                    if (fixName)
                        name = unique_name;
                    else
                        return Guid.Empty;
                }

                if (objectGuid == Guid.Empty)
                    objectGuid = Guid.NewGuid();

                // create gvl object
                // {ffbfa93a-b94d-45fc-a329-229860183b1d} OBJECTTYPE_GVLOBJECT_CLASS
                Guid objectGuid_GVLOBJECT_CLASS = new Guid("{ffbfa93a-b94d-45fc-a329-229860183b1d}");
                IGVLObject gvlObj = (IGVLObject)ComponentManager.Singleton.CreateInstance(objectGuid_GVLOBJECT_CLASS);        // create gvl

                // default declaration
                if (gvlObj.Interface is ITextVarDeclObject)
                {
                    // Unlike the function block and method templates, this text has no trailing
                    // newline.
                    string declText = "VAR_GLOBAL" +
                        "\nEND_VAR";

                    ((ITextVarDeclObject)gvlObj.Interface).TextDocument.Text = declText;
                }

                IObjectManager18 objMgr18 = (IObjectManager18)objMgr;

                if (objMgr18 != null)
                {
                    // A parentGuid that is not in the project structure gives Guid.Empty without
                    // creating anything.
                    IPSNode parentNode = objMgr18.GetProjectStructure(projectHandle).FindNode(parentGuid, true);
                    if (parentNode != null)
                    {
                        // add gvl
                        IPSNode mainNode = parentNode.AddNode(objectGuid, gvlObj, name, -1);   // sub position

                        return mainNode.ObjectGuid;
                    }
                    return Guid.Empty;
                }
            }
            catch (Exception ex)
            {
                return Guid.Empty;
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Returns the declaration text of a global variable list, or "" for an empty GUID, an
        /// unavailable object, a non-text declaration or any exception. Callers cannot tell an
        /// empty declaration from a failure.
        /// </summary>
        public static string GetGlobalVariableList_InterfaceText(int projectHandle, Guid objectGuid)
        {
            if (objectGuid == Guid.Empty)
                return "";

            try
            {
                // The cast throws if the GUID names an object that is not a GVL; the catch turns
                // that into "".
                IGVLObject gvlObj = (IGVLObject)SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, objectGuid).Object;

                // gvlObj is null if it is not possible to get access to the object, that means the user could be editing the object at this time
                if (gvlObj == null)
                    return "";

                // Only text-based declarations are read; any other kind of interface object falls
                // through to "".
                if (gvlObj.Interface is ITextVarDeclObject)
                {
                    return ((ITextVarDeclObject)gvlObj.Interface).TextDocument.Text;
                }
            }
            catch (Exception ex)
            {
            }

            return "";
        }

        /// <summary>
        /// Replaces the declaration text of a global variable list; nothing is returned, so callers
        /// cannot see whether the write happened. A null text or empty GUID leaves the object
        /// untouched.
        /// </summary>
        public static void SetGlobalVariableList_InterfaceText(int projectHandle, Guid objectGuid, string text)
        {
            if (objectGuid == Guid.Empty)
                return;

            if (text == null)
                return;

            IMetaObject metaObj = null;
            IObjectManager objMgr = SystemInstances.ObjectMgr;

            try
            {
                metaObj = objMgr.GetObjectToModify(projectHandle, objectGuid);

                // A non-GVL object makes this cast throw, and the finally block still hands the
                // object back.
                IGVLObject gvlObj = (IGVLObject)metaObj.Object;

                // gvlObj is null if it is not possible to get access to the object, that means the user could be editing the object at this time
                if (gvlObj == null)
                {
                    // Hands back the object that GetObjectToModify returned before leaving early.
                    objMgr.SetObject(metaObj, true, null);
                    return;
                }

                // A declaration that is not text based is left unchanged but is still handed back
                // in finally.
                if (gvlObj.Interface is ITextVarDeclObject)
                {
                    ((ITextVarDeclObject)gvlObj.Interface).TextDocument.Text = text;
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                // The finally block hands the object back with SetObject, so it is not left
                // checked out after an exception. metaObj is still null if GetObjectToModify
                // threw, and then there is nothing to hand back.
                if (metaObj != null)
                    objMgr.SetObject(metaObj, true, null);
            }
        }

        /// <summary>
        /// Returns a POU's declaration text, or "" in the same cases as the GVL reader. The header
        /// parsers below depend on this text.
        /// </summary>
        public static string GetPOU_InterfaceText(int projectHandle, Guid objectGuid)
        {
            if (objectGuid == Guid.Empty)
                return "";

            try
            {
                IPOUObject pouObj = (IPOUObject)SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, objectGuid).Object;

                // pouObj is null if it is not possible to get access to the object, that means the user could be editing the object at this time
                if (pouObj == null)
                    return "";

                // The object may not offer its declaration as text; then "" is returned.
                if (pouObj.Interface is ITextVarDeclObject)
                {
                    return ((ITextVarDeclObject)pouObj.Interface).TextDocument.Text;
                }
            }
            catch (Exception ex)
            {
            }

            return "";
        }

        /// <summary>
        /// Writes a POU's declaration text, pairing GetObjectToModify with SetObject like the GVL
        /// setter; failures are silent.
        /// </summary>
        public static void SetPOU_InterfaceText(int projectHandle, Guid objectGuid, string text)
        {
            if (objectGuid == Guid.Empty)
                return;

            if (text == null)
                return;

            IMetaObject metaObj = null;
            IObjectManager objMgr = SystemInstances.ObjectMgr;

            try
            {
                // The modify request stays outside the local null check; if it throws, metaObj
                // stays null and finally skips SetObject.
                metaObj = objMgr.GetObjectToModify(projectHandle, objectGuid);

                IPOUObject pouObj = (IPOUObject)metaObj.Object;

                // pouObj is null if it is not possible to get access to the object, that means the user could be editing the object at this time
                if (pouObj == null)
                {
                    // Hands the object back before the early return.
                    objMgr.SetObject(metaObj, true, null);
                    return;
                }

                if (pouObj.Interface is ITextVarDeclObject)
                {
                    ((ITextVarDeclObject)pouObj.Interface).TextDocument.Text = text;
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                // Runs on success and after a caught exception alike, so every object taken with
                // GetObjectToModify here is handed back.
                if (metaObj != null)
                    objMgr.SetObject(metaObj, true, null);
            }
        }

        /// <summary>
        /// Parses the first FUNCTION_BLOCK line of a POU declaration into the block name, its
        /// EXTENDS base and the IMPLEMENTS list. Example: "FUNCTION_BLOCK Motor EXTENDS Base
        /// IMPLEMENTS I1, I2" gives "Motor", "Base" and [I1, I2].
        /// </summary>
        public static void GetPOU_FB_NameAndExtendsImplements(int projectHandle, Guid objectGuid, ref string name, ref string extends, ref List<string> lImplements)
        {
            // The ref arguments are reset first, so on any early return the caller gets "", "" and
            // an empty list, never the values it passed in.
            name = "";
            extends = "";
            lImplements = new List<string>();

            // aquire read access to object
            string text = GetPOU_InterfaceText(projectHandle, objectGuid);

            if (String.IsNullOrEmpty(text))
                return;

            // Trimming does not change what the patterns find; it only changes the positions FBpos
            // and EOLpos refer to.
            text = text.Trim();

            // The trailing space avoids matching a longer word that starts with FUNCTION_BLOCK;
            // the search ignores case, so "function_block " is found too.
            int FBpos = text.IndexOf("FUNCTION_BLOCK ", StringComparison.OrdinalIgnoreCase);
            if (FBpos < 0)
                return;

            // calculate end of line
            int EOLpos = text.IndexOf("\n", FBpos);
            // A declaration with no newline after the keyword is one line, so the search range
            // runs to the end of the text.
            if (EOLpos < 0)
                EOLpos = text.Length;

            // find name after "FUNCTION_BLOCK" with an regex
            // something like "FUNCTION_BLOCK Cell_Rfid_Sick_RFU680i"
            System.Text.RegularExpressions.Regex rNamePattern = new System.Text.RegularExpressions.Regex(@"FUNCTION_BLOCK[ \t]+([_\w\d\.]+)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            // Match(text, start, length) limits every search to the header line, so EXTENDS or
            // IMPLEMENTS in later lines or comments is ignored.
            System.Text.RegularExpressions.Match matchName = rNamePattern.Match(text, FBpos, EOLpos - FBpos);

            if (matchName.Success && matchName.Groups.Count > 1)
            {
                name = matchName.Groups[1].Value.Trim();
            }

            // find extends after "EXTENDS" with an regex
            // something like "FUNCTION_BLOCK Cell_Rfid_Sick_RFU680i EXTENDS Cell_Rfid"
            System.Text.RegularExpressions.Regex rExtendsPattern = new System.Text.RegularExpressions.Regex(@"[ \t]+EXTENDS[ \t]+([_\w\d\.]+)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            // The pattern needs whitespace before EXTENDS and captures one identifier that may
            // contain dots; a dot lets qualified names such as "Lib.Base" pass whole.
            System.Text.RegularExpressions.Match matchExtends = rExtendsPattern.Match(text, FBpos, EOLpos - FBpos);

            if (matchExtends.Success && matchExtends.Groups.Count > 1)
            {
                extends = matchExtends.Groups[1].Value.Trim();
            }

            // find implements after "IMPLEMENTS" with an regex
            // something like "FUNCTION_BLOCK Cell_Storage_Module IMPLEMENTS SiLa_Central_Service, SiLa_Core, SiLa_Hold_Operate_Abort, SiLa_Resume_Operate_Abort"
            System.Text.RegularExpressions.Regex rImplementsPattern = new System.Text.RegularExpressions.Regex(@"[ \t]+IMPLEMENTS[ \t]+", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            System.Text.RegularExpressions.Match matchImplements = rImplementsPattern.Match(text, FBpos, EOLpos - FBpos);

            if (matchImplements.Success)
            {
                // The list is parsed from just after "IMPLEMENTS " up to the end of the line.
                int NextPos = matchImplements.Index + matchImplements.Length;

                // Each match takes one identifier plus optional spaces, an optional carriage
                // return and an optional comma or newline, so "I1, I2\r" gives two matches and the
                // \r is never part of a name.
                System.Text.RegularExpressions.Regex rSinglePattern = new System.Text.RegularExpressions.Regex(@"[ \t]*([_\w\d\.]+)[ \t]*\r?[\n,]?", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                System.Text.RegularExpressions.Match matchSingle = rSinglePattern.Match(text, NextPos, EOLpos - NextPos);
                while (matchSingle.Success && matchSingle.Groups.Count > 1)
                {
                    lImplements.Add(matchSingle.Groups[1].Value.Trim());

                    matchSingle = matchSingle.NextMatch();
                }
            }
        }

        /// <summary>
        /// Rewrites the first FUNCTION_BLOCK line from the given name, extends and lImplements and
        /// keeps all text before and after it. It reads the current header with the same patterns
        /// as GetPOU_FB_NameAndExtendsImplements to decide whether a write is needed.
        /// </summary>
        public static void SetPOU_FB_NameAndExtendsImplements(int projectHandle, Guid objectGuid, string name, string extends, List<string> lImplements)
        {
            string old_name = "";
            string old_extends = "";
            List<string> l_old_Implements = new List<string>();
            // A null list is treated as "no interfaces", so the rebuilt header then has no
            // IMPLEMENTS part.
            if (lImplements == null)
                lImplements = new List<string>();

            // aquire read access to object
            string text = GetPOU_InterfaceText(projectHandle, objectGuid);

            if (String.IsNullOrEmpty(text))
                return;

            text = text.Trim();

            // Here the keyword is searched without the trailing space, so FBpos can also land on a
            // longer word that starts with FUNCTION_BLOCK.
            int FBpos = text.IndexOf("FUNCTION_BLOCK", StringComparison.OrdinalIgnoreCase);
            if (FBpos < 0)
                return;

            // calculate end of line
            int EOLpos = text.IndexOf("\n", FBpos);
            if (EOLpos < 0)
                EOLpos = text.Length;

            // These patterns are the same as in the getter, so old and new values are compared on
            // the same terms.
            System.Text.RegularExpressions.Regex rNamePattern = new System.Text.RegularExpressions.Regex(@"FUNCTION_BLOCK[ \t]+([_\w\d\.]+)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            System.Text.RegularExpressions.Match matchName = rNamePattern.Match(text, FBpos, EOLpos - FBpos);

            if (matchName.Success && matchName.Groups.Count > 1)
            {
                old_name = matchName.Groups[1].Value.Trim();
            }

            System.Text.RegularExpressions.Regex rExtendsPattern = new System.Text.RegularExpressions.Regex(@"[ \t]+EXTENDS[ \t]+([_\w\d\.]+)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            System.Text.RegularExpressions.Match matchExtends = rExtendsPattern.Match(text, FBpos, EOLpos - FBpos);

            if (matchExtends.Success && matchExtends.Groups.Count > 1)
            {
                old_extends = matchExtends.Groups[1].Value.Trim();
            }

            System.Text.RegularExpressions.Regex rImplementsPattern = new System.Text.RegularExpressions.Regex(@"[ \t]+IMPLEMENTS[ \t]+", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            System.Text.RegularExpressions.Match matchImplements = rImplementsPattern.Match(text, FBpos, EOLpos - FBpos);

            if (matchImplements.Success)
            {
                int NextPos = matchImplements.Index + matchImplements.Length;

                System.Text.RegularExpressions.Regex rSinglePattern = new System.Text.RegularExpressions.Regex(@"[ \t]*([_\w\d\.]+)[ \t]*\r?[\n,]?", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                System.Text.RegularExpressions.Match matchSingle = rSinglePattern.Match(text, NextPos, EOLpos - NextPos);
                while (matchSingle.Success && matchSingle.Groups.Count > 1)
                {
                    l_old_Implements.Add(matchSingle.Groups[1].Value.Trim());

                    matchSingle = matchSingle.NextMatch();
                }
            }

            // no changes are required
            if (!String.IsNullOrEmpty(name) && !String.IsNullOrEmpty(old_name) && name == old_name &&
                !String.IsNullOrEmpty(extends) && !String.IsNullOrEmpty(old_extends) && extends == old_extends &&
                lImplements.SequenceEqual(l_old_Implements))
                return;

            // replace old name & extends with the new name & extends
            string textBefore = text.Substring(0, FBpos);
            // Reached unless name and extends are both non-empty and equal to the parsed values
            // and the interface lists match element by element in order. The header is then
            // rebuilt from the given values alone: an empty name or extends is left out rather
            // than kept from the old header.
            string newHeaderLine = "FUNCTION_BLOCK ";
            // Starts at the newline ending the header, or is empty when the declaration was a
            // single line.
            string textAfter = text.Substring(EOLpos); // should start with '\n' (or may be a '\r\n' in future?!)

            if (!String.IsNullOrEmpty(name))
                newHeaderLine += name;

            if (!String.IsNullOrEmpty(extends))
            {
                newHeaderLine += " EXTENDS ";
                newHeaderLine += extends;
            }

            // Example: name "Motor", extends "", lImplements [I1, I2] give "FUNCTION_BLOCK Motor
            // IMPLEMENTS I1, I2".
            if (lImplements.Count > 0)
            {
                newHeaderLine += " IMPLEMENTS ";
                for (int i = 0; i < lImplements.Count; i++)
                {
                    if (i > 0)
                        newHeaderLine += ", ";
                    newHeaderLine += lImplements[i];
                }
            }

            // The text is rebuilt from the trimmed copy, so leading and trailing whitespace of the
            // stored declaration is lost on write.
            string newText = textBefore + newHeaderLine + textAfter;

            // The write goes through the setter, which reacquires the object for modification; the
            // earlier read was a separate access.
            SetPOU_InterfaceText(projectHandle, objectGuid, newText);
        }

        /// <summary>
        /// Returns the ST body text of a POU, or "" when the implementation is not an ST object,
        /// the object is unavailable or any call throws.
        /// </summary>
        public static string GetPOU_STImplementationText(int projectHandle, Guid objectGuid)
        {
            if (objectGuid == Guid.Empty)
                return "";

            try
            {
                IPOUObject pouObj = (IPOUObject)SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, objectGuid).Object;

                // pouObj is null if it is not possible to get access to the object, that means the user could be editing the object at this time
                if (pouObj == null)
                    return "";

                // The type test on Implementation returns "" for POUs whose implementation is not
                // an ST object.
                if (pouObj.Implementation is ISTImplementationObject)
                {
                    return ((ISTImplementationObject)pouObj.Implementation).TextDocument.Text;
                }
            }
            catch (Exception ex)
            {
            }

            return "";
        }

        /// <summary>
        /// Replaces the ST body of a POU, handing the object back in finally as the declaration
        /// setters do; bodies that are not ST are left unchanged.
        /// </summary>
        public static void SetPOU_STImplementationText(int projectHandle, Guid objectGuid, string text)
        {
            if (objectGuid == Guid.Empty)
                return;

            if (text == null)
                return;

            IMetaObject metaObj = null;
            IObjectManager objMgr = SystemInstances.ObjectMgr;

            try
            {
                metaObj = objMgr.GetObjectToModify(projectHandle, objectGuid);
                // A GUID of a non-POU object makes this cast throw; finally still hands the object
                // back.
                IPOUObject pouObj = (IPOUObject)metaObj.Object;

                // pouObj is null if it is not possible to get access to the object, that means the user could be editing the object at this time
                if (pouObj == null)
                {
                    objMgr.SetObject(metaObj, true, null);
                    return;
                }

                if (pouObj.Implementation is ISTImplementationObject)
                {
                    ((ISTImplementationObject)pouObj.Implementation).TextDocument.Text = text;
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                // metaObj is null only when GetObjectToModify threw.
                if (metaObj != null)
                    objMgr.SetObject(metaObj, true, null);
            }
        }

        /// <summary>
        /// Tells whether the object's stub type is assignable to IPOUObject; errors give false.
        /// </summary>
        public static bool IsPOUObject(int projectHandle, Guid objectGuid)
        {
            if (objectGuid == Guid.Empty)
                return false;

            try
            {
                IMetaObjectStub objMeta = SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, objectGuid);

                return typeof(IPOUObject).IsAssignableFrom(objMeta.ObjectType);
            }
            catch (Exception ex)
            {
            }

            return false;
        }

        /// <summary>
        /// Finds a POU anywhere in the project by name, ignoring case, and returns the first match
        /// in GetAllObjects order, or Guid.Empty.
        /// </summary>
        public static Guid GetPOUobjectWithName(int projectHandle, string name)
        {
            if (String.IsNullOrEmpty(name))
                return Guid.Empty;

            try
            {
                // Every object in the project is visited and a stub fetched for each, so the cost
                // grows with project size.
                Guid[] currentObjects = SystemInstances.ObjectMgr.GetAllObjects(projectHandle);
                if (currentObjects == null)
                    return Guid.Empty;

                foreach (var objectGuid in currentObjects)
                {
                    IMetaObjectStub objMeta = SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, objectGuid);

                    // The type is checked first so objects of other kinds with the same name are
                    // skipped.
                    if (typeof(IPOUObject).IsAssignableFrom(objMeta.ObjectType))
                    {
                        // "motor" matches "Motor"; if several POUs share a name in different
                        // folders, only the first found is returned.
                        if (objMeta.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                        {
                            return objMeta.ObjectGuid;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Tells whether name is already taken below objectGuid, which is used here as the parent.
        /// A null name throws inside the try and gives false.
        /// </summary>
        public static bool ExistsName_POU(int projectHandle, Guid objectGuid, string name)
        {
            try
            {
                IObjectManager objMgr = SystemInstances.ObjectMgr;
                Guid dummyGuid = new Guid();

                // {E5B60C93-5445-4e40-ADA9-CD9C005549B4} OBJECTTYPE_POUOBJECT
                Guid objectTypeGuid = new Guid("{E5B60C93-5445-4e40-ADA9-CD9C005549B4}");
                // The name check passes the POU object type GUID.
                string unique_name = objMgr.GetUniqueName(projectHandle, objectGuid, objectTypeGuid, name, out dummyGuid);

                // The name counts as taken when the suggested unique name differs; the comparison
                // ignores case, unlike the ordinal check in the create helpers.
                return !name.Equals(unique_name, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception ex)
            {
            }

            return false;
        }

        /// <summary>
        /// Renames through the object manager; exceptions are dropped, so a failed rename is
        /// invisible to the caller.
        /// </summary>
        public static void RenameObject(int projectHandle, Guid objectGuid, string name)
        {
            try
            {
                SystemInstances.ObjectMgr.RenameObject(projectHandle, objectGuid, name);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Returns the read view of an object from GetObjectToRead, or null on an empty GUID or any
        /// exception.
        /// </summary>
        public static IMetaObject GetMetaObject(int projectHandle, Guid objectGuid)
        {
            if (objectGuid == Guid.Empty)
                return null;

            try
            {
                // The cast to IObjectManager18 is inside the try, so a failure there also gives
                // null.
                IObjectManager18 objectManager = (IObjectManager18)SystemInstances.ObjectMgr;

                if (objectManager != null)
                {
                    return objectManager.GetObjectToRead(projectHandle, objectGuid);
                }
            }
            catch (Exception ex)
            {
                return null;
            }

            return null;
        }

        /// <summary>
        /// Looks up the project structure node of any object by GUID; null on an empty GUID, when
        /// nothing is found or on any exception.
        /// </summary>
        public static IPSNode GetPSNode(int projectHandle, Guid objectGuid)
        {
            if (objectGuid == Guid.Empty)
                return null;

            try
            {
                IObjectManager18 objectManager = (IObjectManager18)SystemInstances.ObjectMgr;

                if (objectManager != null)
                {
                    // FindNode gets true as its second argument, as in the create helpers.
                    return objectManager.GetProjectStructure(projectHandle).FindNode(objectGuid, true);
                }
            }
            catch (Exception ex)
            {
                return null;
            }

            return null;
        }

        /// <summary>
        /// Returns the first direct child of parentGuid whose name equals childName exactly, case
        /// included, or null.
        /// </summary>
        public static IPSNode GetChildPSNode(int projectHandle, Guid parentGuid, string childName)
        {
            if (parentGuid == Guid.Empty)
                return null;

            if (String.IsNullOrEmpty(childName))
                return null;

            try
            {
                IObjectManager18 objectManager = (IObjectManager18)SystemInstances.ObjectMgr;

                if (objectManager != null)
                {
                    IPSNode parentNode = objectManager.GetProjectStructure(projectHandle).FindNode(parentGuid, true);
                    IPSNode retNode = null;

                    // If the parent is not found, parentNode is null and GetNodes throws; the
                    // catch returns null.
                    foreach (var child in parentNode.GetNodes())
                    {
                        // GetName(false) is compared with ordinal string equality, so "Motor" and
                        // "motor" are different children.
                        if (child.GetName(false) == childName)
                        {
                            retNode = child;
                            break;
                        }
                    }

                    // Stays null when no child matched.
                    return retNode;
                }
            }
            catch (Exception ex)
            {
                return null;
            }

            return null;
        }
    }
}
