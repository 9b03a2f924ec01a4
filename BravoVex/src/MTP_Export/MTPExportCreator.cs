/*
 * Builds an MTP package from a manifest template embedded in the assembly and writes it as a zip
 * with an .mtp extension. The constructor loads the template, picked by
 * MTPGlobals.UseLegacyMTPFormat, and reads the plug-in version from Version.txt. SetVisuData then
 * picks the selected visualisations and their MTP objects. Create fills the header, the
 * communication SourceList and InstanceList, the HMI pictures, the services and the process
 * values, in that order, all in the one shared XDocument. Save packs that document with the fixed
 * relationship, content-type and schema resources. The calls must run in the order constructor,
 * SetVisuData, Create, Save.
 */
using BravoVex.Helper;
using BravoVex.MTPManager;
using BravoVex.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Xml.Linq;
using _3S.CoDeSys;
using _3S.CoDeSys.Components;
using _3S.CoDeSys.Core.Components;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.DeviceObject;
using _3S.CoDeSys.IECCheckObject;
using _3S.CoDeSys.LanguageModelUtilities;
using _3S.CoDeSys.ObjectManagerUtilities;
using _3S.CoDeSys.POUObject;
using _3S.CoDeSys.SymbolConfigObject;
using _3S.CoDeSys.TextDocument;
using _3S.CoDeSys.TextList;
using _3S.CoDeSys.Utilities;
using _3S.CoDeSys.VisualElemRepositoryObject;
using _3S.CoDeSys.VisualObject;

namespace BravoVex.MTP_Export
{
    /// <summary>
    /// Holds one in-memory AML document from construction to Save, and all the Create steps edit it
    /// in place.
    /// </summary>
    class MTPExportCreator
    {
        private readonly IMetaObject _metaObject;
        /// <summary>
        /// MTP objects of every selected visualisation, flattened into one list; it stays null
        /// until SetVisuData runs.
        /// </summary>
        private LList<AbstractVisualMTPObject> _mtpObjects;
        private readonly string _stMTPFilePath;
        private LList<MTPData> data;
        /// <summary>
        /// ID-to-object lookup that AddHMI and AddInternalLink use; it is replaced by the
        /// dictionary of whichever selected item was handled last.
        /// </summary>
        private LDictionary<UInt16, AbstractVisualMTPObject> _mtpObjectsDict = new LDictionary<UInt16, AbstractVisualMTPObject>();
        /// <summary>
        /// Symbol-configuration objects added to the InstanceList after the visual objects, sharing
        /// the same running offset.
        /// </summary>
        private readonly LList<SymCfgMTPObject> _mtpSymCfgObjects = new LList<SymCfgMTPObject>();
        private XDocument _xDoc;
        /// <summary>
        /// Fallbacks written to the header when Version.txt is missing or has no "PlugIn : " line.
        /// </summary>
        private string _version = "0.0.0";
        private string _release = "0.0";

        /// <summary>
        /// Rejects a null meta object and a null or empty target path, then loads the template and
        /// sets the shared namespace that every later element lookup depends on.
        /// </summary>
        public MTPExportCreator(IMetaObject metaObject, string stMTPFilePath) {
            if (metaObject is null)
            {
                throw new ArgumentNullException(nameof(metaObject));
            }

            if (string.IsNullOrEmpty(stMTPFilePath))
            {
                throw new ArgumentNullException(nameof(stMTPFilePath));
            }

            // Global setup
            _metaObject = metaObject;
            _stMTPFilePath = stMTPFilePath;

            // Build Manifest.
            var assembly = Assembly.GetExecutingAssembly();
            Stream manifest = null;
            // The legacy flag decides the CAEX template version here, and Save must pick the
            // matching schema file by the same flag.
            if (MTPGlobals.UseLegacyMTPFormat) // older version
            {
                manifest = assembly.GetManifestResourceStream("BravoVex.Resources.Manifest_2_15.aml");
            }
            else // V3.0 format
            {
                manifest = assembly.GetManifestResourceStream("BravoVex.Resources.Manifest_3_0.aml");
            }

            // Add version information into manifest Header
            string path = System.IO.Path.GetFullPath(System.IO.Path.Combine(ComponentManager.Singleton.RootFolder, @"MTP Export", "Version.txt"));
            // Version.txt is optional; without it the header keeps "0.0.0" and "0.0".
            if (File.Exists(path))
            {
                // Read the version string
                string[] fileLines = File.ReadAllLines(path);

                foreach (string line in fileLines)
                {
                    // Every matching line overwrites the earlier one, so the last "PlugIn : " line
                    // wins.
                    if (!string.IsNullOrEmpty(line) && line.Trim().StartsWith("PlugIn : "))
                    {
                        _version = (line.Trim().Substring("PlugIn : ".Length)).Trim();
                        string[] versionTetra = _version.Split('.');
                        if (versionTetra.Length > 1)
                        {
                            _release = versionTetra[0] + "." + versionTetra[1];
                        }
                    }
                }
            }

            // Load reads the whole embedded resource, so the template must be well-formed XML or
            // an exception is thrown here.
            _xDoc = XDocument.Load(manifest);
            if (_xDoc is null)
            {
                throw new InvalidDataException(Resources.ExceptionAmlTemplNotFound);
            }

            // Taken from the template root so that elements created later land in the same CAEX
            // namespace as the template.
            MTPGlobals.MTPNamespace = _xDoc.Root.Name.Namespace;
        }

        /// <summary>
        /// Throws on null. Only items with Selected set add their VisuObjects; unselected ones add
        /// nothing, and with none selected the list is empty, so Create still runs but adds no
        /// objects.
        /// </summary>
        public void SetVisuData(LList<MTPData> mtpData)
        {
            if (mtpData is null)
            {
                throw new ArgumentNullException(nameof(mtpData));
            }

            this.data = mtpData;
            this._mtpObjects = new LList<AbstractVisualMTPObject>();
            foreach (var item in this.data)
            {
                if (item.Selected)
                {
                    this._mtpObjects.AddRange(item.VisuObjects);
                    // Each selected item replaces the dictionary rather than merging into it, so
                    // only the last selected item's dictionary stays after the loop.
                    this._mtpObjectsDict = item._mtpObjectsDict;
                }
            }
        }

        /// <summary>
        /// The header goes first, then the communication set, HMI, services and process values,
        /// each inserted into the shared document. Missing template sections throw
        /// InvalidDataException instead of returning false, so the result is true whenever the
        /// method returns.
        /// </summary>
        public bool Create()
        {
            UpdateHeader();
            CompleteInstanceHierarchyMTP();
            CompleteInstanceHierarchyHMI();
            CompleteInstanceHierarchySERVICE();
            CompleteInstanceHierarchyProcessValue();
            return true;
        }

        /// <summary>
        /// Returns false only when there is no document. Otherwise it writes a new archive next to
        /// the given path and reports the written path to the user.
        /// </summary>
        public bool Save()
        {
            if (!(_xDoc is null))
            {
                // Create mtp file name
                string stMTPPath = System.IO.Path.GetDirectoryName(_stMTPFilePath);
                string stMTPName = System.IO.Path.GetFileNameWithoutExtension(_stMTPFilePath);
                string stStFileName = System.IO.Path.GetFileName(_stMTPFilePath);
                // Only the extension changes: "D:\out\plant.aml" becomes "D:\out\plant.mtp" in the
                // same folder.
                string stMTPFilePath = System.IO.Path.Combine(stMTPPath, stMTPName + ".mtp");

                Assembly a = Assembly.GetExecutingAssembly();
                Stream t_manifestRel = a.GetManifestResourceStream("BravoVex.Resources.rels.rels");
                Stream t_manifestContentType = a.GetManifestResourceStream("BravoVex.Resources.Content_Types.xml");

                // ZipArchiveMode.Create cannot open an existing file, so any earlier package at
                // that path is removed first.
                if (System.IO.File.Exists(stMTPFilePath))
                {
                    System.IO.File.Delete(stMTPFilePath);
                }

                // Open Zipfile
                using (ZipArchive archive = ZipFile.Open(stMTPFilePath, ZipArchiveMode.Create))
                {
                    // AML manifest: Manifest.aml
                    Stream writerM = archive.CreateEntry("Manifest.aml").Open();
                    // ZipArchive in Create mode allows only one open entry stream at a time, so
                    // each entry is written and closed before the next entry is created.
                    _xDoc.Save(writerM);
                    writerM.Flush();
                    writerM.Close();

                    // AML manifest ref.: _rels/.rels
                    Stream writerRel = archive.CreateEntry(@"_rels/.rels").Open();
                    t_manifestRel.CopyTo(writerRel);
                    writerRel.Flush();
                    writerRel.Close();

                    // AML manifest ContentType: [Content_Types].xml
                    Stream writerCT = archive.CreateEntry(@"[Content_Types].xml").Open();
                    t_manifestContentType.CopyTo(writerCT);
                    writerCT.Flush();
                    writerCT.Close();

                    // The schema file in the package matches the template version chosen in the
                    // constructor.
                    if (MTPGlobals.UseLegacyMTPFormat) // older version
                    {
                        // AML class lib.: CAEX_ClassModel_V2.15.xsd
                        Stream schema = a.GetManifestResourceStream("BravoVex.Resources.CAEX_ClassModel_V2_15.xsd");
                        Stream writerXSD = archive.CreateEntry("CAEX_ClassModel_V2.15.xsd").Open();
                        schema.CopyTo(writerXSD);
                        writerXSD.Flush();
                        writerXSD.Close();
                    }
                    else // V3.0 format
                    {
                        // AML class lib.: CAEX_ClassModel_V3.0.xsd
                        Stream schema = a.GetManifestResourceStream("BravoVex.Resources.CAEX_ClassModel_V3_0.xsd");
                        Stream writerXSD = archive.CreateEntry("CAEX_ClassModel_V3.0.xsd").Open();
                        schema.CopyTo(writerXSD);
                        writerXSD.Flush();
                        writerXSD.Close();
                    }
                }

                // Inform user.
                APEnvironment.Engine.MessageService.Information("File written to: " + stMTPFilePath);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the header file name to the given path's name, fills the writer fields from the
        /// primary project's file name and the parsed version, and adds the project profile version
        /// as extra info. It then has XDocHelper update the project parameters from _mtpObjects, so
        /// SetVisuData must have run first.
        /// </summary>
        private void UpdateHeader()
        {
            // Fill header element
            _xDoc.Element(MTPGlobals.MTPNamespace + "CAEXFile").Attribute("FileName").Value = System.IO.Path.GetFileName(_stMTPFilePath);
            string codesysVersion = System.IO.Path.GetFileNameWithoutExtension(APEnvironment.Engine.Projects.PrimaryProject.Path);
            XDocHelper.SetNewValueInHeaderElement(_xDoc, "WriterProjectTitle", System.IO.Path.GetFileNameWithoutExtension(APEnvironment.Engine.Projects.PrimaryProject.Path));
            XDocHelper.SetNewValueInHeaderElement(_xDoc, "WriterProjectID", System.IO.Path.GetFileNameWithoutExtension(APEnvironment.Engine.Projects.PrimaryProject.Path));
            XDocHelper.SetNewValueInHeaderElement(_xDoc, "WriterName", "Zallevia MTP Exporter");
            XDocHelper.SetNewValueInHeaderElement(_xDoc, "WriterVersion", this._version);
            XDocHelper.SetNewValueInHeaderElement(_xDoc, "WriterRelease", this._release);
            XDocHelper.SetNewValueInHeaderElement(_xDoc, "LastWritingDateTime", DateTime.Now.ToString());
            
            // Add addition header tag with Codesys version informations available for reference only
            APEnvironment.ObjectMgr.GetProfile(this._metaObject.ProjectHandle, out Profile profile, out codesysVersion);
            // The value here is the one that GetProfile returns through its out argument, not the
            // project file name assigned earlier.
            XDocHelper.SetNewValueInAddInfoElement(_xDoc, "Codesys Project version:", codesysVersion);

            // Fill Oarameter PVs
            XDocHelper.UpdateProject(_xDoc, this._mtpObjects);
        }

        private void CompleteInstanceHierarchyMTP()
        {
            // Order matters: CreateInstanceList depends on the IDs collected in CreateSourceList
            CompleteCommunicationSet();
        }

        private void CompleteInstanceHierarchyHMI()
        {
            CreateHMI();
        }

        private void CompleteInstanceHierarchySERVICE()
        {
            CreateSERVICE();
        }

        private void CompleteInstanceHierarchyProcessValue()
        {
            CreateProcessValue();
        }

        /// <summary>
        /// One list of object IDs is shared by both steps: CreateSourceList fills it and
        /// CreateInstanceList reads it.
        /// </summary>
        private void CompleteCommunicationSet()
        {
            LList<int> objectIDs = new LList<int>();
            CreateSourceList(objectIDs);
            CreateInstanceList(objectIDs);
        }

        /// <summary>
        /// Builds the CPX_CEC server element with endpoint and session limits, adds each MTP
        /// object's source entries under it together with the IDs they record, appends the basic
        /// server profile, and inserts the whole element into the template's SourceList.
        /// </summary>
        private void CreateSourceList(LList<int> objectIDs)
        {
            // Create root Element CPX_CEC
            XElement topLevelInternalElement = new XElement(MTPGlobals.MTPNamespace + "InternalElement",
                new XAttribute("Name", "CPX_CEC"),
                new XAttribute("RefBaseSystemUnitPath", "MTPCommunicationSUCLib/ServerAssembly/OPCUAServer"),
                new XAttribute("ID", Guid.NewGuid()));

            // Endpoint Element
            AmlHelper.AddStringElement(topLevelInternalElement, "Endpoint", Resources.AMLDescrEndpoint, string.Empty, MTPGlobals.OpcUa_EP);
            // The same constant is passed twice, as default and as value.
            AmlHelper.AddUnsignedIntegerElement(topLevelInternalElement, "MaxSessions", Resources.AMLDescrMaxSessions, AmlConstants.VAL_MAX_SESSIONS, AmlConstants.VAL_MAX_SESSIONS);

            // Create object structure
            foreach (var obj in this._mtpObjects)
            {
                // Each object adds its own source nodes and appends to objectIDs, so list order
                // follows _mtpObjects order.
                obj.AddSource(this._xDoc, topLevelInternalElement, objectIDs);
            }

            // Create OPCUA server profile
            XElement opcUaBasicProfileInternalElement;
            opcUaBasicProfileInternalElement = new XElement(MTPGlobals.MTPNamespace + "InternalElement",
                new XAttribute("Name", "OPCUABasicServerProfile"),
                new XAttribute("RefBaseSystemUnitPath", "MTPCommunicationSUCLib/ServerProfile/BasicServerProfile/OPCUABasicServerProfile"),
                new XAttribute("ID", Guid.NewGuid()));

            topLevelInternalElement.Add(opcUaBasicProfileInternalElement);

            // Symbol configuration
            SymConfigManager.Instance.GetNotExportedSymbols();
            // The symbol-configuration list is emptied here, before CreateInstanceList loops over
            // it.
            this._mtpSymCfgObjects.Clear();

            // Insert InternalElement in SourceList
            XElement sourceList = XDocHelper.GetElement(this._xDoc, "SourceList");
            if (sourceList is null)
            {
                throw new InvalidDataException(string.Format(Resources.ExceptionXElemNotFound, "SourceList"));
            }

            // Putting the new element ahead of RoleRequirements keeps the element order that CAEX
            // expects; without that child the element is appended at the end.
            XElement position = sourceList.Element(MTPGlobals.MTPNamespace + "RoleRequirements");
            if (!(position is null))
            {
                position.AddBeforeSelf(topLevelInternalElement);
            }
            else
            {
                sourceList.Add(topLevelInternalElement);
            }
        }

        /// <summary>
        /// Throws when the template has no InstanceList.
        /// </summary>
        private void CreateInstanceList(LList<int> objectIDs)
        {
            XElement instanceList = XDocHelper.GetElement(this._xDoc, "InstanceList");
            if (instanceList is null)
            {
                throw new InvalidDataException(string.Format(Resources.ExceptionXElemNotFound, "InstanceList"));
            }

            // Passed by reference, so each object carries on from where the one before it stopped,
            // and the same count continues into the symbol-configuration objects.
            int offset = 0;
            foreach (var obj in this._mtpObjects)
            {
                obj.AddInstance(instanceList, objectIDs, ref offset);
            }

            foreach (SymCfgMTPObject item in this._mtpSymCfgObjects)
            {
                item.AddInstance(instanceList, objectIDs, ref offset);
            }
        }

        /// <summary>
        /// Adds one Picture element per selected visualisation to the template's HMI section, sized
        /// from the visualisation and filled with every item's HMI element and internal links.
        /// </summary>
        private void CreateHMI()
        {
            // Create Must-Have in InternaElement "HMI"
            XElement hmiElement = XDocHelper.GetElement(this._xDoc, "HMI");
            if (hmiElement is null)
            {
                throw new InvalidDataException(string.Format(Resources.ExceptionXElemNotFound, "HMI"));
            }

            // Loop for all Visualization
            foreach (var dataobj in this.data)
            {
                if (dataobj.Selected)
                {
                    // The lookup is switched to this visualisation's own dictionary so that its
                    // items resolve IDs within their own picture.
                    this._mtpObjectsDict = dataobj._mtpObjectsDict;

                    XElement hmiImagePictureElement = new XElement(MTPGlobals.MTPNamespace + "InternalElement",
                        new XAttribute("Name", dataobj.Name),
                        new XAttribute("RefBaseSystemUnitPath", "MTPHMISUCLib/Picture"),
                        new XAttribute("ID", Guid.NewGuid().ToString()));

                    // Width and Height of Background picture
                    Size dim = ((IVisualObject)dataobj.Visu.Object).Size;
                    // The size comes from casting the visualisation object to IVisualObject; any
                    // other object type throws InvalidCastException here.
                    AmlHelper.AddIntegerElement(hmiImagePictureElement, "Width", string.Format(Resources.AMLDescrWidth, AmlConstants.VAL_OVERVIEW_NAME), dim.Width, dim.Width);
                    AmlHelper.AddIntegerElement(hmiImagePictureElement, "Height", string.Format(Resources.AMLDescrHeight, AmlConstants.VAL_OVERVIEW_NAME), dim.Height, dim.Height);

                    AmlHelper.AddStringElement(hmiImagePictureElement, "HierarchyLevel", Resources.AMLDescrImageHierarchyLevel, string.Empty, dataobj.Name);

                    // Add all HMI items
                    foreach (AbstractVisualMTPObject mtpDataObj in dataobj.VisuObjects)
                    {
                        // Every item's HMI element is added before any internal link, so links
                        // between items are made only once all the items are in the picture.
                        mtpDataObj.AddHMI(hmiImagePictureElement, this._mtpObjectsDict);
                    }

                    // Add all internal links
                    foreach (AbstractVisualMTPObject mtpDataObj in dataobj.VisuObjects)
                    {
                        mtpDataObj.AddInternalLink(hmiImagePictureElement, this._mtpObjectsDict);
                    }

                    // Insert InternalElement in HMI
                    XElement position = hmiElement.Element(MTPGlobals.MTPNamespace + "RoleRequirements");
                    // Same placement rule as in the SourceList: ahead of RoleRequirements when
                    // present, otherwise appended.
                    if (!(position is null))
                    {
                        position.AddBeforeSelf(hmiImagePictureElement);
                    }
                    else
                    {
                        hmiElement.Add(hmiImagePictureElement);
                    }
                }
            }
        }

        /// <summary>
        /// Throws when the template has no SERVICE element; otherwise each MTP object adds its own
        /// service data under it.
        /// </summary>
        private void CreateSERVICE()
        {
            // Get InternalElement "SERVICE"
            XElement serviceElement = XDocHelper.GetElement(this._xDoc, "SERVICE");
            if (serviceElement is null)
            {
                throw new InvalidDataException(string.Format(Resources.ExceptionXElemNotFound, "SERVICE"));
            }

            // Create Instances
            foreach (var obj in this._mtpObjects)
            {
                // Receives the whole document as well as the SERVICE element, so an object can
                // look up or change other parts of the document.
                obj.AddService(this._xDoc, serviceElement);
            }
        }

        /// <summary>
        /// Throws when the template lacks ProcessValues; otherwise each object writes its
        /// process-value entries there, in _mtpObjects order.
        /// </summary>
        private void CreateProcessValue()
        {
            // Get parameter element
            XElement parameterListElement = XDocHelper.GetElement(this._xDoc, "ProcessValues");
            if (parameterListElement is null)
            {
                throw new InvalidDataException(string.Format(Resources.ExceptionXElemNotFound, "ProcessValues"));
            }

            // Create PV structure
            foreach (var obj in this._mtpObjects)
            {
                obj.AddProcessValue(this._xDoc, parameterListElement);
            }
        }
    }
}
