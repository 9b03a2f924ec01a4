/*
 * Resolves related objects in the project tree by walking metaobject stubs through
 * APEnvironment.ObjectMgr. It walks upward via ParentObjectGuid to find the enclosing application
 * or device, and downward via SubObjectGuids to find typed children such as the PLC logic object,
 * the visualization manager, visualizations, the MTPManagerObject and its DisplayObject children.
 * GetApplicationNode is the common starting point: GetApplicationObjectToRead, GetVisualizations
 * and GetMTPManagerToRead work from the stub it returns, GetDisplayObjects builds on
 * GetMTPManagerToRead, and the selected-display methods build on GetDisplayObjects. A missing stub
 * or object usually yields null or an empty string, while explicit null arguments raise
 * ArgumentNullException.
 */
using _3S.CoDeSys.ApplicationObject;
using _3S.CoDeSys.Core;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.Core.Online;
using _3S.CoDeSys.DeviceObject;
using _3S.CoDeSys.VisualObject;
using BravoVex.MTPManager;
using System;
using System.Collections.Generic;

namespace BravoVex.Helper
{
  using System;
  using System.Collections.Generic;
  using _3S.CoDeSys.Core.Objects;
  using _3S.CoDeSys.Core;
  using _3S.CoDeSys.PlcLogicObject;
  using _3S.CoDeSys.ApplicationObject;
  using _3S.CoDeSys.DeviceObject;
  using _3S.CoDeSys.VisualObject;
  using _3S.CoDeSys.Core.Online;
  using BravoVex.MTPManager;
  using BravoVex.Properties;

    internal static class TreeHelper
    {
        /// <summary>Returns whether a node already exists within a structured view.</summary>
        /// <param name="psNode">Structured view node.</param>
        /// <param name="stName">Name to search for.</param>
        /// <param name="existingChildNode">Output find node.</param>
        /// <returns>Whether <paramref name="stName"/> exists.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="psNode"/> is null.</exception>
        internal static bool PSNodeExists( IPSNode psNode,
                                              string  stName,
                                          out IPSNode existingChildNode )
        {
            if ( psNode == null )
            {
                throw new ArgumentNullException( "psNode" );
            }

            bool bResult = false;
            // The out parameter is cleared first, so callers get null whenever the method returns
            // false.
            existingChildNode = null;

            // Only the direct children returned by GetNodes are searched, not deeper levels. The
            // comparison is exact, case-sensitive string equality, and the first match wins, so
            // later duplicates are never reported.
            IPSNode[] aNodes = psNode.GetNodes();
            foreach ( IPSNode node in aNodes )
            {
                if ( node.GetName( true ) == stName )
                {
                    existingChildNode = node;
                    bResult = true;
                    break;
                }
            }

            return bResult;
        }

        /// <summary>Returns the MetaObject of the application within the tree hierarchy.</summary>
        /// <param name="nProjectHandle"> Project handle.</param>
        /// <param name="objectGuid">Tree object guid.</param>
        internal static IMetaObjectStub GetApplicationNode(int nProjectHandle, Guid objectGuid)
        {
            // The metastub is needed to retrieve the current application object.
            IMetaObjectStub metaObjectStub = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle,objectGuid);
            // An unknown guid ends the search at once with null, before the loop dereferences the
            // stub.
            if( metaObjectStub == null )
            {
                return null;
            }

            IMetaObjectStub resultingMetaObjectStub = null;
            // Moves up one parent per pass until an IApplicationObject stub is found or a stub
            // with no parent is reached. The starting stub is tested first, so passing an
            // application's own guid returns its own stub. A top-level stub reached by walking is
            // not itself tested as an application; only the device check below handles it.
            do
            {
                // Check for an visualization application object here too.
                if( typeof( IApplicationObject ).IsAssignableFrom( metaObjectStub.ObjectType ) )
                {
                    resultingMetaObjectStub = metaObjectStub;
                }
                else if( metaObjectStub.ParentObjectGuid != Guid.Empty )
                {
                    metaObjectStub = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle,metaObjectStub.ParentObjectGuid);
                }
            }
            while( (metaObjectStub.ParentObjectGuid != Guid.Empty) &&
                   (resultingMetaObjectStub == null) );

            // Visualizations inside a device don't have an application object as parent.
            if( (resultingMetaObjectStub == null) &&
                 typeof( IDeviceObject ).IsAssignableFrom( metaObjectStub.ObjectType ) &&
                 metaObjectStub.ParentObjectGuid == Guid.Empty )
            {
                resultingMetaObjectStub = GetApplicationObject( GetPLCLogicObjectFromPLC( metaObjectStub));
            }

            return resultingMetaObjectStub;
        }

        /// <summary>Gets the application object underneath the <see cref="IPlcLogicObject"/>.</summary>
        /// <param name="mosPlcLogic">PlcLogic metaobject.</param>
        private static IMetaObjectStub GetApplicationObject( IMetaObjectStub mosPlcLogic )
        {
            if( mosPlcLogic == null )
            {
                throw new ArgumentNullException( "mosPlcLogic" );
            }

            // Only direct children are scanned, and the first IApplicationObject in SubObjectGuids
            // order wins. A child guid that cannot be resolved ends the scan with null, even if a
            // later child would match.
            foreach( Guid subObjectGuid in mosPlcLogic.SubObjectGuids )
            {
                IMetaObjectStub metaObjectStub = APEnvironment.ObjectMgr.GetMetaObjectStub( mosPlcLogic.ProjectHandle, subObjectGuid );
                if( metaObjectStub == null )
                {
                    return null;
                }

                if( typeof( IApplicationObject ).IsAssignableFrom( metaObjectStub.ObjectType ) )
                {
                     return metaObjectStub;
                }
            }

            return null;
        }

        /// <summary>Returns the <see cref="IPlcLogicObject"/> for a <see cref="IDeviceObject"/>.
        /// </summary>
        /// <param name="mosPlc">Device metaobject.</param>
        private static IMetaObjectStub GetPLCLogicObjectFromPLC( IMetaObjectStub mosPlc )
        {
            if( mosPlc == null )
            {
                throw new ArgumentNullException( "mosPlc" );
            }

            // Uses the same scan rule as GetApplicationObject: direct children only, the first
            // IPlcLogicObject wins, and an unresolvable child aborts with null.
            foreach( Guid subObjectGuid in mosPlc.SubObjectGuids )
            {
                IMetaObjectStub metaObjectStub = APEnvironment.ObjectMgr.GetMetaObjectStub( mosPlc.ProjectHandle, subObjectGuid );
                if( metaObjectStub == null )
                {
                    return null;
                }

                if( typeof( IPlcLogicObject ).IsAssignableFrom( metaObjectStub.ObjectType ) )
                {
                     return metaObjectStub;
                }
            }

            return null;
        }

        /// <summary>Returns the VisuManager of an application</summary>
        /// <param name="application">Application object</param>
        internal static IMetaObjectStub GetVisuManager( IMetaObjectStub application )
        {
            if( application == null )
            {
                throw new ArgumentNullException( "application" );
            }

            int nProjectHandle = application.ProjectHandle;
            // Only the application's direct children are searched. An unresolvable child stops the
            // search with null, and the first IVisualManagerObject found is returned as a freshly
            // fetched stub for the same guid.
            foreach( Guid objectGuid in application.SubObjectGuids )
            {
                IMetaObjectStub metaObject = APEnvironment.ObjectMgr.GetMetaObjectStub( nProjectHandle, objectGuid );
                if( metaObject == null )
                {
                    return null;
                }

                if( typeof( IVisualManagerObject ).IsAssignableFrom( metaObject.ObjectType ) )
                {
                    return APEnvironment.ObjectMgr.GetMetaObjectStub( nProjectHandle, objectGuid );
                }
            }

            return null;
        }

        /// <summary>Retrives the <see cref="IDeviceObject"/> of the given device.</summary>
        /// <param name="guidAppl">Application guid containing the interpreted <see cref="IOnlineApplicationObject"/> object.</param>
        internal static IDeviceObject GetDevice( Guid guidAppl )
        {
            // Resolution always uses the primary project's handle, so guidAppl must belong to that
            // project. No open primary project, or an empty guid, yields null.
            if( APEnvironment.Engine.Projects.PrimaryProject == null )
            {
                return null;
            }

            if( guidAppl == Guid.Empty )
            {
                return null;
            }

            IMetaObject metaObject = APEnvironment.ObjectMgr.GetObjectToRead( APEnvironment.Engine.Projects.PrimaryProject.Handle, guidAppl );
            if( metaObject == null )
            {
                return null;
            }

            // Return the current interpreted object.
            IApplicationObject applicationObject = metaObject.Object as IApplicationObject;
            // The application records its owning device as DeviceGuid. A non-application object or
            // an unset device link gives null, and the device is then read from the same project
            // as the application.
            if( applicationObject == null || applicationObject.DeviceGuid == Guid.Empty )
            {
                return null;
            }

            IMetaObject metaObject2 = APEnvironment.ObjectMgr.GetObjectToRead( metaObject.ProjectHandle, applicationObject.DeviceGuid );
            if( metaObject2 == null )
            {
                return null;
            }

            // Returns null if the object stored under DeviceGuid is not an IDeviceObject.
            return metaObject2.Object as IDeviceObject;
        }

        /// <summary>Guid of the device structured view.</summary>
        public static readonly Guid GUID_SVDEVICES = new Guid("{92BE7B78-9F76-44F0-BF90-313D139E7D5B}");

        /// <summary>
        /// Looks up the node for objectGuid in the structured view identified by GUID_SVDEVICES. If
        /// that view does not exist in the project, null is returned instead of a node.
        /// </summary>
        public static ISVNode GetSVNode(int nProjectHandle, Guid objectGuid)
        {
            IStructuredView sv = APEnvironment.ObjectMgr.GetStructuredView(nProjectHandle, TreeHelper.GUID_SVDEVICES);
            if (sv == null)
            {
                return null;
            }
            return sv.GetNode(objectGuid);
        }

        /// <summary>Gets the selected node from the structured view and retrieves a unique visualization display name.</summary>
        /// <param name="selectedNode">Selected structured view node</param>
        internal static string GetUniqueDisplayNode( ISVNode selectedNode )
        {
            if( selectedNode == null )
            {
                throw new ArgumentNullException( "selectedNode" );
            }

            ISVNode mtpManagerObject;
            // If the selected node is itself the MTP manager, it is used directly. Otherwise the
            // manager is found through the application enclosing the selection and then mapped
            // back to its node in the device structured view.
            if( typeof( MTPManagerObject ).IsAssignableFrom(selectedNode.ObjectType) )
                mtpManagerObject = selectedNode;
            else
            {
                IMetaObject sessionObject = GetMTPManagerToRead( selectedNode.ProjectHandle, selectedNode.ObjectGuid );
                if( sessionObject == null )
                {
                    // Without an MTP manager under the enclosing application no name can be
                    // proposed, so an empty string is returned.
                    return string.Empty;
                }

                mtpManagerObject = GetSVNode( sessionObject.ProjectHandle, sessionObject.ObjectGuid);
            }

            ISVNode[] ary = mtpManagerObject.Children;

            int nCounter = 0;
            bool isUniqueName = false;

            // Tries the plain resource name first, then appends an increasing suffix until no
            // child of the manager has that name. Example: with base name N and existing children
            // N and N_1, N fails, N_1 fails and N_2 is returned. With only N_1 present, N itself
            // is returned, because the plain name is always tried first.
            string stResult = Resources.DisplayObjectName;
            string stFormat = stResult+ "_{0}";

            while( !isUniqueName )
            {
                if( ContainsName( mtpManagerObject, stResult) )
                {
                    // The counter is incremented before formatting, so the first suffixed
                    // candidate ends in _1.
                    stResult = string.Format( stFormat, ++nCounter );
                }
                else
                {
                    isUniqueName = true;
                }
            }

            return stResult;
        }

        /// <summary>Returns whether a given display-name is contained by the mtp-manager object.</summary>
        /// <param name="mtpManagerObject">Structured view node.</param>
        /// <param name="stName">Name to search for.</param>
        private static bool ContainsName( ISVNode mtpManagerObject, string stName )
        {
            if( mtpManagerObject == null )
            {
                throw new ArgumentNullException( "mtpManagerObject" );
            }

            // Only direct children are checked, comparing each child's Name with ordinal,
            // case-sensitive equality.
            foreach( ISVNode display in mtpManagerObject.Children )
            {
                if( stName.Equals(display.Name) )
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>Returns the MetaObject of the selected application within the tree hierarchy.</summary>
        /// <param name="nProjectHandle">Project handle.</param>
        /// <param name="objectGuid">Tree object guid.</param>
        internal static IMetaObject GetApplicationObjectToRead(int nProjectHandle, Guid objectGuid )
        {
            // Reads the full object for the stub found by GetApplicationNode; returns null when
            // the selection has no enclosing application.
            IMetaObjectStub application = GetApplicationNode( nProjectHandle, objectGuid );
            if( application == null )
            {
                return null;
            }

            return APEnvironment.ObjectMgr.GetObjectToRead( nProjectHandle, application.ObjectGuid );
        }

        /// <summary>Returns all visualization objects within the application.</summary>
        /// <param name="nProjectHandle">Project handle.</param>
        /// <param name="objectGuid">Tree object guid.</param>
        internal static IMetaObject[] GetVisualizations(int nProjectHandle, Guid objectGuid )
        {
            IMetaObjectStub application = GetApplicationNode( nProjectHandle, objectGuid );
            if( application == null )
            {
                return null;
            }

            var resultView = new List<IMetaObject>();

            // Only direct children of the application are considered; objects deeper in the tree
            // are not included. Unresolvable children are skipped here rather than ending the
            // search. The result is null only when no application exists, and an empty array when
            // the application has no visualizations.
            foreach( Guid objectGuid2 in application.SubObjectGuids )
            {
                IMetaObjectStub metaObject = APEnvironment.ObjectMgr.GetMetaObjectStub( nProjectHandle, objectGuid2 );
                if( metaObject == null )
                {
                    continue;
                }

                if( typeof( IVisualObject ).IsAssignableFrom( metaObject.ObjectType ) )
                {
                    IMetaObject metaObject2 = APEnvironment.ObjectMgr.GetObjectToRead( nProjectHandle, objectGuid2 );
                    if( metaObject2 != null )
                    {
                        resultView.Add( metaObject2 );
                    }
                }
            }

            return resultView.ToArray();
        }

        /// <summary>Returns the display name of the selected display. If none is selected, or the selection is invalid,
        /// returns <see cref="string.Empty"/> instead.</summary>
        /// <param name="nProjectHandle">Project handle.</param>
        /// <param name="objectGuid">Tree object guid.</param>
        internal static string GetSelectedDisplayObjectName(int nProjectHandle, Guid objectGuid )
        {
            // The returned name is taken from the active display's MetaObject.
            DisplayObject displayObject = GetSelectedDisplayObject( nProjectHandle, objectGuid );
            if( displayObject != null )
            {
                return displayObject.MetaObject.Name;
            }

            return string.Empty;
        }

        /// <summary>Returns the interpreted object of the selected display.</summary>
        /// <param name="nProjectHandle">Project handle.</param>
        /// <param name="objectGuid">Tree object guid.</param>
        internal static DisplayObject GetSelectedDisplayObject(int nProjectHandle, Guid objectGuid )
        {
            IMetaObject[] displays = GetDisplayObjects( nProjectHandle, objectGuid );
            if( displays != null )
            {
                // Selected here means activated. The first DisplayObject in SubObjectGuids order
                // whose Activated flag is set is returned, so if several are activated only the
                // first counts; null is returned when none is activated.
                foreach( IMetaObject display in displays )
                {
                    DisplayObject displayObject = display.Object as DisplayObject;
                    if( displayObject != null && displayObject.Activated )
                    {
                        return displayObject;
                    }
                }
            }

            return null;
        }

        /// <summary>Returns all display metaobjects within the mtp manager object.</summary>
        /// <param name="nProjectHandle">Project handle.</param>
        /// <param name="objectGuid">Tree object guid.</param>
        internal static IMetaObject[] GetDisplayObjects(int nProjectHandle, Guid objectGuid )
        {
            IMetaObject sessionObject = GetMTPManagerToRead( nProjectHandle, objectGuid );
            if( sessionObject == null )
            {
                return null;
            }

            var resultView = new List<IMetaObject>();
            // Only direct children of the MTP manager that are DisplayObject are read, and
            // children that cannot be resolved or read are skipped. Null means no MTP manager was
            // found; an empty array means it has no displays.
            foreach( Guid objectGuid2 in sessionObject.SubObjectGuids )
            {
                IMetaObjectStub metaObject = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, objectGuid2);
                if( metaObject == null )
                {
                    continue;
                }

                if( typeof( DisplayObject ).IsAssignableFrom( metaObject.ObjectType ) )
                {
                    IMetaObject metaObject2 = APEnvironment.ObjectMgr.GetObjectToRead(nProjectHandle, objectGuid2);
                    if( metaObject2 != null )
                    {
                        resultView.Add( metaObject2 );
                    }
                }
            }

            return resultView.ToArray();
        }

        /// <summary>Returns the interpreted MTP Manager Object.</summary>
        /// <param name="nProjectHandle">Project handle of the selected application</param>
        /// <param name="objectGuid">Tree object guid.</param>
        internal static IMetaObject GetMTPManagerToRead(int nProjectHandle, Guid objectGuid )
        {
            IMetaObjectStub application = GetApplicationNode( nProjectHandle, objectGuid );
            if( application == null )
            {
                return null;
            }

            // Returns the first MTPManagerObject among the application's direct children, read in
            // full; unresolvable children are skipped.
            foreach( Guid objectGuid2 in application.SubObjectGuids )
            {
                IMetaObjectStub metaObject = APEnvironment.ObjectMgr.GetMetaObjectStub( nProjectHandle, objectGuid2 );
                if( metaObject == null )
                {
                    continue;
                }
                if( typeof( MTPManagerObject ).IsAssignableFrom( metaObject.ObjectType ) )
                {
                    return APEnvironment.ObjectMgr.GetObjectToRead( nProjectHandle, objectGuid2 );
                }
            }

            return null;
        }

        /// <summary>Returns the first parent device of the given object as <see cref="IDeviceObject3"/>.</summary>
        internal static IDeviceObject3 GetPLCDeviceObject(int nProjectHandle, Guid objectGuid)
        {
            // The walk starts at the parent, so the object itself is never returned, even if it is
            // a device.
            IMetaObjectStub metaObjectStub = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, objectGuid);

            //Iterate upwards
            while (metaObjectStub != null && metaObjectStub.ParentObjectGuid != Guid.Empty)
            {
                metaObjectStub = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, metaObjectStub.ParentObjectGuid);
                // The nearest IDeviceObject ancestor ends the search. If that device does not
                // implement IDeviceObject3, the cast yields null and no further ancestors are
                // tried.
                if (metaObjectStub != null && typeof(IDeviceObject).IsAssignableFrom(metaObjectStub.ObjectType))
                    return APEnvironment.ObjectMgr.GetObjectToRead(nProjectHandle, metaObjectStub.ObjectGuid).Object as IDeviceObject3;
            }

            return null;
        }

        /// <summary>Returns whether a given object is excluded from building.</summary>
        /// <param name="nProjectHandle">Project handle.</param>
        /// <param name="objectGuid">Tree object guid.</param>
        internal static bool IsObjectExcludedFromBuild(int nProjectHandle, Guid objectGuid )
        {
            // Delegates directly to APEnvironment.LanguageModelMgr for the given project and
            // object.
            return APEnvironment.LanguageModelMgr.IsExcludedFromBuild( nProjectHandle, objectGuid );
        }
    }
}
