/*
 * Defines a batch command that takes the GUID of a visualization manager and validates it, then
 * resets UUID and symbol-configuration data for that manager. It then creates a new visualization
 * under the project's application and adds three PA toolkit frame elements to it through
 * ObjectHelper. Enabled always returns false, so IsVisible is false and the command is reachable
 * only through its batch name. CreateBatchArguments supplies the manager GUID from the navigator
 * selection. ExecuteBatch throws on malformed or unsuitable arguments but reports failures during
 * element creation through the message service.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using _3S.CoDeSys.Core;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.Core.Components;
using _3S.CoDeSys.Core.Commands;
using _3S.CoDeSys.ApplicationObject;
using _3S.CoDeSys.VisualObject;
using _3S.CoDeSys.LanguageModelUtilities;
using _3S.CoDeSys.SymbolConfigObject;
using _3S.CoDeSys.Utilities;
using _3S.CoDeSys.STObject;
using _3S.CoDeSys.MethodObject;
using _3S.CoDeSys.ObjectManagerUtilities;
using _3S.CoDeSys.VarDeclObject;
using _3S.CoDeSys.PLCopenXML;

using BravoVex.MTPManager;
using BravoVex.Properties;
using BravoVex.Helper;
using _3S.CoDeSys.POUObject;

namespace BravoVex.MTP_Import
{
    [TypeGuid("{b869faf9-4e0f-4df8-80b2-d6400682fea4}")]
    public class ImportVisuFromMTPCommand : IStandardCommand
    {
        public ImportVisuFromMTPCommand()
            : base()
        {
            //empty
        }

        /// <summary>
        /// Batch name under which ExecuteBatch is invoked; BatchCommand returns this same static
        /// array to every caller.
        /// </summary>
        private static readonly string[] BATCH_COMMAND = new string[] { "visuFromMTP", "parseMTP" };

        #region Implementation of IBatchCommand

        public string[] BatchCommand
        {
            get
            {
                return ImportVisuFromMTPCommand.BATCH_COMMAND;
            }
        }

        #endregion

        #region Implementation of ICommand

        public Guid Category
        {
            get
            {
                return MTPManagerCommandCategory.Guid;
            }
        }

        public string Description
        {
            get
            {
                return Resources.MTPImportCommandDescription;
            }
        }

        public bool Enabled
        {
            get
            {
                // Hard-wired false, which also makes IsVisible false whether or not a context menu
                // is asking.
                return false;
            }
        }

        public System.Drawing.Icon LargeIcon
        {
            get
            {
                return ((ICommand)this).SmallIcon;
            }
        }

        public System.Drawing.Icon SmallIcon
        {
            get
            {
                // No icon is provided; LargeIcon forwards to this property, so both icons are
                // null.
                return null;  
            }
        }

        public string ToolTipText
        {
            get
            {
                return ((ICommand)this).Description;
            }
        }

        public string Name
        {
            get
            {
                return Resources.MTPImportCommandName;
            }
        }

        public string[] CreateBatchArguments()
        {
            //hand over selected Visu of Project to Import MTP to        
            Guid visuManagerObjectGuid = GetVisuManagerObject();
            // If the navigator view is not active or the selection is not exactly one
            // visualization manager, this carries Guid.Empty, and ExecuteBatch then rejects it
            // with an ArgumentException.
            string[] staArguments = new string[] { visuManagerObjectGuid.ToString() };

            return staArguments;
        }

        public void ExecuteBatch(string[] arguments)
        {
            if (arguments == null)
                throw new ArgumentNullException("arguments");

            // Only the first argument is used; any further arguments are ignored.
            if (arguments.Length < 1)
                throw new BatchTooFewArgumentsException(this.BatchCommand, arguments.Length, 1);

            // first parameter: Guid of the VISU Object
            Guid ldVisuGuid = Guid.Empty;
            // A string that does not parse as a GUID fails here with a wrong-argument-type
            // exception naming argument position 1.
            if (!Guid.TryParse(arguments[0], out ldVisuGuid))
                throw new BatchWrongArgumentTypeException(this.BatchCommand, 1, "GUID");

            // With no primary project the command ends silently, without any message.
            if (APEnvironment.Engine.Projects.PrimaryProject == null)
            {                
                return;
            }

            int iHandle = APEnvironment.Engine.Projects.PrimaryProject.Handle;

            // Both the empty GUID and a GUID that names no object in the project are rejected
            // before any object is read.
            if (ldVisuGuid == Guid.Empty || !APEnvironment.ObjectMgr.ExistsObject(iHandle, ldVisuGuid))
            {
                throw new ArgumentException(
                    String.Format(Resources.ErrorInvalidObjectGuid, ldVisuGuid.ToString()));
            }

            IMetaObject ldVisuMOS = APEnvironment.ObjectMgr.GetObjectToRead(iHandle, ldVisuGuid);

            // The object must be a visualization manager; any other object type is refused before
            // either manager below is reset.
            if (ldVisuMOS.Object is IVisualManagerObject == false)
            {
                throw new ArgumentException(
                    String.Format(Resources.ErrorObjectNotAVisualizationMgr, ldVisuGuid.ToString()));
            }

            // reset the UUID management and the SymbolConfig management
            UUIDManager.Instance.ResetUUIDAndInitAllVisuElemIds(ldVisuMOS);
            // Both resets run before the try block, so an exception thrown by them reaches the
            // batch caller rather than the message service.
            SymConfigManager.Instance.ResetAndInitSymbolConfigData(ldVisuMOS);

            try
            {
                // Looks up the application of the project by handle; if none is found the command
                // returns without creating anything and without reporting.
                IMetaObjectStub moApp = ObjectHelper.GetApplicationMOS(iHandle);
                if (moApp == null)
                    return;

                // add visualization element
                Guid addedElementGuid = ObjectHelper.CreateVisulization(iHandle, moApp.ObjectGuid, "Visualization", Guid.NewGuid(), true);

                // Each frame goes into the visualization created just above, under the same
                // application GUID, so the visualization manager from arguments[0] only seeds the
                // two resets and receives no elements.
                ObjectHelper.AddVisulizationElement_Frame_PAToolkit(iHandle, addedElementGuid, moApp.ObjectGuid, "TestFrame", "ZalleviaPAToolkit.hAnaMonDefault", "UserInstance", "TagName", "TagDescription", 10, 10, 200, 200);
                ObjectHelper.AddVisulizationElement_Frame_PAToolkit(iHandle, addedElementGuid, moApp.ObjectGuid, "TestFrame2", "ZalleviaPAToolkit.hConductionLine", "", "", "", 10, 310, 200, 5);
                ObjectHelper.AddVisulizationElement_Frame_PAToolkit(iHandle, addedElementGuid, moApp.ObjectGuid, "TestFrame3", "ZalleviaPAToolkit.hHeatExchanger", "", "TagName", "TagDescription", 10, 410, 150, 150);

            }
            catch (Exception ex)
            {
                // Any failure while creating the visualization or its frames is reported with the
                // export-failure text and not rethrown, so the batch caller sees no exception.
                APEnvironment.Engine.MessageService.Error(string.Format(Resources.ErrorExportFailedReason, ex.Message));
            }


        }


        /// <summary>
        /// Always false, because Enabled is always false.
        /// </summary>
        public bool IsVisible(bool bContextMenu)
        {
            // nur anbieten wenn im Contextmenu angefragt wird
            return bContextMenu && ((ICommand)this).Enabled;
        }

        /// <summary>
        /// Nothing is registered with the UI, so both notifications are ignored.
        /// </summary>
        public void RemovedFromUI()
        {
        }

        public void AddedToUI()
        {
        }


        #endregion

        /// <summary>
        /// Konvertiert den selektierten VisualisierungsManager in eine Guid
        /// </summary>
        /// <returns></returns>
        private Guid GetVisuManagerObject()
        {
            // only allow selected VISU Object from NavigatorView
            if (APEnvironment.Engine.Frame.ActiveView.GetType().Name != "NavigatorControl")
                return Guid.Empty;

            // Exponieren
            if (       APEnvironment.Engine.Projects.PrimaryProject != null 
                    && APEnvironment.Engine.Projects.PrimaryProject.SelectedSVNodes != null 
                    && APEnvironment.Engine.Projects.PrimaryProject.SelectedSVNodes.Length == 1
                    && typeof(IVisualManagerObject).IsAssignableFrom(APEnvironment.Engine.Projects.PrimaryProject.SelectedSVNodes[0].ObjectType)
                    )
            {
                // Returned only for a single selected visualization manager while the navigator
                // view is active; any other case yields Guid.Empty.
                return APEnvironment.Engine.Projects.PrimaryProject.SelectedSVNodes[0].ObjectGuid;
            }

            // Nichts zutreffendes selektiert
            return Guid.Empty;
        }

        /// <summary>
        /// Gibt das selektierte Visu Manager-Objekt zurück
        /// </summary>
        /// <returns></returns>
        private Guid GetSelectedVisuManager()
        {
            // Exponieren
            if (APEnvironment.Engine.Projects.PrimaryProject != null
                    && APEnvironment.Engine.Projects.PrimaryProject.SelectedSVNodes != null
                    && APEnvironment.Engine.Projects.PrimaryProject.SelectedSVNodes.Length == 1
                    && typeof(IVisualManagerObject).IsAssignableFrom(APEnvironment.Engine.Projects.PrimaryProject.SelectedSVNodes[0].ObjectType)
                    )
            {
                // Same test as GetVisuManagerObject, except that the active view is not checked.
                return APEnvironment.Engine.Projects.PrimaryProject.SelectedSVNodes[0].ObjectGuid;
            }

            // Nichts zutreffendes selektiert
            return Guid.Empty;

        }
    }
}
