/*
 * Exports a visualization manager object to an MTP manifest file, both from the UI and as a batch
 * command. CreateBatchArguments turns the project's visualization manager into a single GUID
 * argument. ExecuteBatch parses and validates that GUID, resets the shared UUIDManager and
 * SymConfigManager state for the manager, and builds a default output path when none is passed. It
 * then runs MTPExport and reports failures through the message service. Enabled and IsVisible look
 * at the current project and the navigator selection to decide when the command is offered.
 */
using System;
using System.Drawing;
using _3S.CoDeSys;
using _3S.CoDeSys.Core;
using _3S.CoDeSys.Core.Commands;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.VisualObject;
using BravoVex.MTPManager;
using BravoVex.Helper;

namespace BravoVex.MTP_Export
{
    [_3S.CoDeSys.Core.Components.TypeGuid("{1EAA47D3-80A1-4BC7-8111-0CA2A746E281}")]
    public class ExportVisuToMtpCommand : IStandardCommand
    {
        #region IStandardCommand Members

        public string[] BatchCommand
        {
            get
            {
                return BATCH_COMMAND;
            }
        }

        public Guid Category
        {
            get
            {
                return MTPManagerCommandCategory.Guid;
            }
        }

        /// <summary>
        /// Returned by BatchCommand and also passed to the batch argument exceptions, so both names
        /// identify this command in error messages.
        /// </summary>
        static readonly string[] BATCH_COMMAND = new string[] { "visuToMTP", "createMTP" };

        public string Description
        {
            get
            {
                // When disabled, a fixed hint is appended to the resource text; ToolTipText reuses
                // this, so the tooltip changes the same way.
                if (this.Enabled)
                    return Properties.Resources.MTPExportCommandDescription;
                else
                    return Properties.Resources.MTPExportCommandDescription + "\nRequires projract with VisualManager.";
            }
        }

        public bool Enabled
        {
            // Looks the manager up in the primary project, while CreateBatchArguments uses the
            // active project handle.
            get { return (ObjectHelper.GetVisualManagerObjectMOS(ObjectHelper.GetPrimaryProjectHandle()) != null); }
        }

        public Icon LargeIcon
        {
            get { return this.SmallIcon; }
        }

        public string Name
        {
            get { return Properties.Resources.MTPExportCommandName; }
        }

        public Icon SmallIcon
        {
            get
            {
                return null;
            }
        }

        public string ToolTipText
        {
            get { return this.Description; }
        }

        public void AddedToUI()
        {
        }

        public string[] CreateBatchArguments()
        {
            // Yields an empty argument array when no manager exists, which ExecuteBatch then
            // rejects with BatchTooFewArgumentsException.
            IMetaObjectStub vizMgr = ObjectHelper.GetVisualManagerObjectMOS(ObjectHelper.GetActiveProjectHandle());
            if (vizMgr == null)
                return new string[0];
            Guid guid = vizMgr.ObjectGuid;
            return new string[] { guid.ToString() };
        }

        public void ExecuteBatch(string[] arguments)
        {
            if (arguments == null)
                throw new ArgumentNullException("arguments");
            if (arguments.Length < 1)
                throw new BatchTooFewArgumentsException(BatchCommand, arguments.Length, 1);

            Guid visuGuid = Guid.Empty;
            // The first argument must parse as a GUID; a second, optional argument is taken as the
            // output file path.
            if (!Guid.TryParse(arguments[0], out visuGuid))
                throw new BatchWrongArgumentTypeException(BatchCommand, 1, "GUID");

            // Without a primary project the command ends silently, with no exception and no
            // message.
            if(APEnvironment.Engine.Projects.PrimaryProject == null)
            {
                return;
            }

            int projectHandle = APEnvironment.Engine.Projects.PrimaryProject.Handle;

            // Guid.Empty parses successfully, so it is rejected here explicitly along with GUIDs
            // that name no object.
            if (visuGuid == Guid.Empty || !APEnvironment.ObjectMgr.ExistsObject(projectHandle, visuGuid))
                throw new ArgumentException(string.Format(Properties.Resources.ErrorInvalidObjectGuid, visuGuid.ToString()));
            IMetaObject mo = APEnvironment.ObjectMgr.GetObjectToRead(projectHandle, visuGuid);
            if (!(mo.Object is IVisualManagerObject))
                throw new ArgumentException(string.Format(Properties.Resources.ErrorObjectNotAVisualizationMgr, visuGuid.ToString()));

            // Both managers are reset for this manager object before the export;
            // UpdateAllVisuElemIds inside the try relies on this initialised state.
            UUIDManager.Instance.ResetUUIDAndInitAllVisuElemIds(mo);
            SymConfigManager.Instance.ResetAndInitSymbolConfigData(mo);

            IVisualManagerObject vizMgr = mo.Object as IVisualManagerObject;
            string path;
            string projectName = System.IO.Path.GetFileNameWithoutExtension(APEnvironment.Engine.Projects.PrimaryProject.Path);

            if (arguments.Length > 1)
                path = arguments[1];
            else
            {
                string dir = System.IO.Path.GetDirectoryName(APEnvironment.Engine.Projects.PrimaryProject.Path);
                // Example: project path "C:\p\Plant.project" and a parent dotted name "Device.App"
                // give "C:\p\Manifest_Plant_Device_App.mtp".
                string name = "Manifest_" + projectName + "_" + APEnvironment.ObjectMgr.GetDottedFullName(projectHandle, mo.ParentObjectGuid).Replace('.', '_') + ".mtp";
                path = System.IO.Path.Combine(dir, name);
            }

            try
            { 
                MTPExport exporter = new MTPExport();

                // Update UUIDs of all VisuElems
                UUIDManager.Instance.UpdateAllVisuElemIds();

                // A false result only produces a generic error, and exceptions from the export are
                // caught below, so export failures never leave ExecuteBatch; argument errors above
                // still throw.
                if (!exporter.Export(mo, path, projectName))
                    APEnvironment.Engine.MessageService.Error(Properties.Resources.ErrorExportFailed);
            }
            catch (Exception ex)
            {
                APEnvironment.Engine.MessageService.Error(string.Format(Properties.Resources.ErrorExportFailedReason, ex.Message));
            }
        }

        public bool IsVisible(bool bContextMenu)
        {
            // Outside a context menu the command is always visible; in a context menu it needs
            // exactly one selected visualization manager in the navigator.
            return !bContextMenu || GetVisuManagerObject() != Guid.Empty;
        }

        public void RemovedFromUI()
        {
        }

        #endregion IStandardCommand Members

        private Guid GetVisuManagerObject()
        {
            // The view is identified by its runtime type name, so any other active view hides the
            // context-menu entry.
            if (APEnvironment.Engine.Frame.ActiveView.GetType().Name != "NavigatorControl")
                return Guid.Empty;
            // Requires exactly one selected node whose object type implements
            // IVisualManagerObject; zero or several selected nodes give Guid.Empty.
            if (APEnvironment.Engine.Projects.PrimaryProject != null
                && APEnvironment.Engine.Projects.PrimaryProject.SelectedSVNodes != null
                && APEnvironment.Engine.Projects.PrimaryProject.SelectedSVNodes.Length == 1 && typeof(IVisualManagerObject).IsAssignableFrom(APEnvironment.Engine.Projects.PrimaryProject.SelectedSVNodes[0].ObjectType))
            {
                return APEnvironment.Engine.Projects.PrimaryProject.SelectedSVNodes[0].ObjectGuid;
            }
            return Guid.Empty;
        }

        private Guid GetSelectedVisuManager()
        {
            // Same selection test as GetVisuManagerObject, but without the check on the active
            // view.
            if (APEnvironment.Engine.Projects.PrimaryProject != null
                && APEnvironment.Engine.Projects.PrimaryProject.SelectedSVNodes != null
                && APEnvironment.Engine.Projects.PrimaryProject.SelectedSVNodes.Length == 1 && typeof(IVisualManagerObject).IsAssignableFrom(APEnvironment.Engine.Projects.PrimaryProject.SelectedSVNodes[0].ObjectType))
            {
                return APEnvironment.Engine.Projects.PrimaryProject.SelectedSVNodes[0].ObjectGuid;
            }
            return Guid.Empty;
        }
    }
}
