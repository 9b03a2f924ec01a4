/*
 * Offers a command that passes the GUID of a selected application, POU or folder inside an
 * application to MTPService.CreateMTPService, and reports any failure through the message service
 * instead of rethrowing it. The command's state comes from the primary project's current
 * selection. Enabled and IsVisible depend on GetAcceptsPOUChildObject, while Name and Description
 * switch between create and edit text when the first selected node is a POU. CreateBatchArguments
 * captures the accepted node's GUID as the single batch argument that ExecuteBatch later consumes.
 */
using System;

using _3S.CoDeSys.Core;
using _3S.CoDeSys.VisualObject;
using _3S.CoDeSys.Core.Commands;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.ApplicationObject;
using _3S.CoDeSys.Utilities;
using _3S.CoDeSys.Core.Components;

using BravoVex.Properties;
using BravoVex.MTP_Service;
using BravoVex.MTPManager;
using _3S.CoDeSys.POUObject;
using System.Windows.Forms;


namespace BravoVex.MTP_Export
{
    /// <summary>
    /// Legt einen MTP-Service in der selektierten Applikation an bzw. bearbeitet die selektierte POU.
    /// </summary>
    [TypeGuid("{83f9845c-b172-4e59-aa1c-e49b17b246fb}")]
    public class CreateMTPServiceCommand : IStandardCommand
    {
        public CreateMTPServiceCommand()
            : base()
        {
            //empty
        }

        /// <summary>
        /// Two-part batch name returned by BatchCommand; the same static array instance is handed
        /// to every caller, so callers must not modify its elements.
        /// </summary>
        private static readonly string[] BATCH_COMMAND = new string[] { "MTP_Service", "createMTPService" };

        #region Implementation of IBatchCommand

        public string[] BatchCommand
        {
            get
            {
                return CreateMTPServiceCommand.BATCH_COMMAND;
            }
        }

        #endregion

        #region Implementation of ICommand

        public Guid Category
        {
            get
            {
                // Shares the category GUID returned by MTPManagerCommandCategory, so this command
                // is grouped with the other commands using that category.
                return MTPManagerCommandCategory.Guid;
            }
        }

        public string Description
        {
            get
            {
                // Falls back to "create" when nothing is selected. The label switches to "edit" when
                // a POU is selected.
                if (APEnvironment.Engine.Projects.PrimaryProject != null && APEnvironment.Engine.Projects.PrimaryProject.SelectedSVNodes != null && APEnvironment.Engine.Projects.PrimaryProject.SelectedSVNodes.Length > 0 && typeof(IPOUObject).IsAssignableFrom(APEnvironment.Engine.Projects.PrimaryProject.SelectedSVNodes[0].ObjectType))
                {
                    return Resources.EditMTPServiceCommandDescription;
                }
                return Resources.CreateMTPServiceCommandDescription;
            }
        }

        public bool Enabled
        {
            get
            {
                // True whenever the selection helper yields a non-empty GUID, that is, the
                // navigator view is active and exactly one application, POU or folder below an
                // application is selected.
                return     this.GetAcceptsPOUChildObject() != Guid.Empty;
                        
            }
        }

        public System.Drawing.Icon LargeIcon
        {
            get
            {
                // SmallIcon returns null, so both icons are null and the command is shown without
                // an image.
                return ((ICommand)this).SmallIcon;
            }
        }

        public System.Drawing.Icon SmallIcon
        {
            get
            {
                return null;
            }
        }

        public string ToolTipText
        {
            get
            {
                // The tooltip reuses the selection-dependent Description, so it switches between
                // the create and edit text along with the label.
                return ((ICommand)this).Description;
            }
        }

        public string Name
        {
            get
            {
                // Same test as in Description: only the first selected node decides the text, even
                // when several are selected, whereas Enabled accepts exactly one node; with a POU
                // first in a multi-selection the label reads as edit while the command is
                // disabled.
                if (APEnvironment.Engine.Projects.PrimaryProject != null && APEnvironment.Engine.Projects.PrimaryProject.SelectedSVNodes != null && APEnvironment.Engine.Projects.PrimaryProject.SelectedSVNodes.Length > 0 && typeof(IPOUObject).IsAssignableFrom(APEnvironment.Engine.Projects.PrimaryProject.SelectedSVNodes[0].ObjectType))
                {
                    return Resources.EditMTPServiceCommandName;
                }
                return Resources.CreateMTPServiceCommandName;
            }
        }

        public string[] CreateBatchArguments()
        {
            // The only argument is the accepted node's GUID; if nothing suitable is selected,
            // Guid.Empty's string form is produced and still handed on.
            Guid visuManagerObjectGuid = this.GetAcceptsPOUChildObject();
            string[] staArguments = new String[] { visuManagerObjectGuid.ToString() };

            return staArguments;
        }

        public void ExecuteBatch(string[] arguments)
        {
            if (arguments == null)
                throw new ArgumentNullException("arguments");

            // Only the first argument is read; any further arguments are ignored.
            if (arguments.Length < 1)
                throw new BatchTooFewArgumentsException(this.BatchCommand, arguments.Length, 1);
    

            try
            {     
                // A new MTPService instance is created for each execution. The argument string is
                // passed on as given and is not parsed as a GUID here.
                MTPService mtpService = new MTPService();

                    mtpService.CreateMTPService(arguments[0]);

            }
            catch (Exception ex)
            {
                // The edit-failure text is chosen by the same POU test that Name uses; the
                // create-failure message below is reported in either case.
                if (APEnvironment.Engine.Projects.PrimaryProject != null && typeof(IPOUObject).IsAssignableFrom(APEnvironment.Engine.Projects.PrimaryProject.SelectedSVNodes[0].ObjectType))
                {
                    APEnvironment.Engine.MessageService.Error(string.Format(Resources.ErrorEditMTPServiceFailedReason, ex.Message));
                }

                
                APEnvironment.Engine.MessageService.Error(string.Format(Resources.ErrorCreateMTPServiceFailedReason, ex.Message));
                    
            }
        }


        /// <summary>
        /// Because Enabled is part of the test, an unaccepted selection hides the command from the
        /// context menu rather than only greying it out, and outside the context menu it is never
        /// offered.
        /// </summary>
        public bool IsVisible(bool bContextMenu)
        {
            // nur anbieten wenn im Contextmenu angefragt wird
            return bContextMenu && ((ICommand)this).Enabled;
        }

        /// <summary>
        /// No resources are registered, so neither UI notification needs any work.
        /// </summary>
        public void RemovedFromUI()
        {

        }

        public void AddedToUI()
        {
        }

        #endregion


        #region selection helper
        /// <summary>
        /// Gibt die Guid der ersten POU zurück in der Servive eingebunden werden kann (POU mit Methoden)
        /// </summary>
        /// <returns>Guid der POU</returns>
        
        private Guid GetAcceptsPOUChildObject()
        {
            // only allow call from NavigatorView
            if (BravoVex.APEnvironment.Engine.Frame.ActiveView.GetType().Name != "NavigatorControl")
                return Guid.Empty;

            // Exactly one node must be selected; an empty selection or a multi-selection falls
            // through to Guid.Empty.
            if (       APEnvironment.Engine.Projects.PrimaryProject != null 
                    && APEnvironment.Engine.Projects.PrimaryProject.SelectedSVNodes != null
                    && APEnvironment.Engine.Projects.PrimaryProject.SelectedSVNodes.Length == 1)
            {
                // export if a IApplicationObject is selected
                if (typeof(IApplicationObject).IsAssignableFrom(APEnvironment.Engine.Projects.PrimaryProject.SelectedSVNodes[0].ObjectType))
                {
                    return APEnvironment.Engine.Projects.PrimaryProject.SelectedSVNodes[0].ObjectGuid;
                }

                if (typeof(IPOUObject).IsAssignableFrom(APEnvironment.Engine.Projects.PrimaryProject.SelectedSVNodes[0].ObjectType))
                {
                    return APEnvironment.Engine.Projects.PrimaryProject.SelectedSVNodes[0].ObjectGuid;
                }


                // Any other node is looked up in the project structure of the primary project so
                // that its ancestors can be walked.
                IPSNode node = APEnvironment.ObjectMgr.GetProjectStructure(APEnvironment.Engine.Projects.PrimaryProject.Handle).FindNode(APEnvironment.Engine.Projects.PrimaryProject.SelectedSVNodes[0].ObjectGuid, true);

                // Climbs past folders only: the loop stops at the first non-folder node, which for
                // a selected non-folder object is the node itself.
                for (; node != null && node.IsFolder;)
                {

                    node = node.ParentNode;
                }

                // Example: a folder directly below an application climbs one step to the
                // application and is accepted, and a folder nested in another folder climbs two
                // steps. A selected non-folder object stays on itself, is not an application, and
                // is rejected.
                if (node != null && typeof(IApplicationObject).IsAssignableFrom(node.ObjectType))
                {
                    // The selected folder's own GUID is returned, not the GUID of the application
                    // found above it.
                    return APEnvironment.Engine.Projects.PrimaryProject.SelectedSVNodes[0].ObjectGuid;
                }
            }

            return Guid.Empty;
            
        }

        
        /// <summary>
        /// Gibt das selektierte Applikations-Objekt zurück
        /// </summary>        
        /// <returns></returns>

        private Guid GetApplicationObject()
        {
            // Returns the GUID only for a single selected application. Unlike
            // GetAcceptsPOUChildObject, it does not require the navigator view.
            if (APEnvironment.Engine.Projects.PrimaryProject != null && APEnvironment.Engine.Projects.PrimaryProject.SelectedSVNodes != null && APEnvironment.Engine.Projects.PrimaryProject.SelectedSVNodes.Length == 1 && typeof(IApplicationObject).IsAssignableFrom(APEnvironment.Engine.Projects.PrimaryProject.SelectedSVNodes[0].ObjectType))
            {
                return APEnvironment.Engine.Projects.PrimaryProject.SelectedSVNodes[0].ObjectGuid;
            }
            return Guid.Empty;
        }


        /// <summary>
        /// Konvertiert den selektierten VisualisierungsManager in eine Guid
        /// </summary>
        /// <returns></returns>
        private Guid GetVisuManagerObject()
        {
            // Exponieren
            if (APEnvironment.Engine.Projects.PrimaryProject != null
                    && APEnvironment.Engine.Projects.PrimaryProject.SelectedSVNodes != null
                    && APEnvironment.Engine.Projects.PrimaryProject.SelectedSVNodes.Length == 1
                    && typeof(IVisualManagerObject).IsAssignableFrom(APEnvironment.Engine.Projects.PrimaryProject.SelectedSVNodes[0].ObjectType))
            {
                // GetVisuManagerObject and GetSelectedVisuManager apply the same single-selection
                // visualization-manager test and return the same result.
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
                    && typeof(IVisualManagerObject).IsAssignableFrom(APEnvironment.Engine.Projects.PrimaryProject.SelectedSVNodes[0].ObjectType))
            {
                return APEnvironment.Engine.Projects.PrimaryProject.SelectedSVNodes[0].ObjectGuid;
            }

            // Nichts zutreffendes selektiert
            return Guid.Empty;

        }
        #endregion

    }
}
