using System;
using System.Collections.Generic;
using System.Linq;
using _3S.CoDeSys.Core;
using _3S.CoDeSys.Core.Components;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.VisualElem;
using _3S.CoDeSys.VisualObject;

namespace BravoVex.Helper
{
    partial class ObjectHelper
    {
        /// <summary>
        /// Adds the visulization element frame.
        /// </summary>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="parentGuid">The parent GUID.</param>
        /// <param name="applicationGuid">The application GUID.</param>
        /// <param name="name">The name.</param>
        /// <param name="ltltFrameVisualizations">The visualizations, which are contained within the Frame element. First parameter is the name of the visualizations within the project, second is a list of all its specific parameters and values</param>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <returns></returns>
        public static bool AddVisulizationElement_Frame(int projectHandle, Guid parentGuid, Guid applicationGuid, string name, List<Tuple<string, List<Tuple<string, string>>>> ltltFrameVisualizations, int x, int y, int width, int height)
        {
            // A missing name or an empty parent GUID fails before any SDK object is created.
            if (string.IsNullOrEmpty(name))
                return false;
            if (Guid.Empty == parentGuid)
                return false;

            // Any exception thrown by the SDK or by a cast is turned into a false result, so
            // callers only see success or failure.
            try
            {
                IObjectManager objManager = SystemInstances.ObjectMgr;
                Guid visuElemCreatorFactoryGuid = new Guid("{c089b9cc-f170-4570-8ec0-f6acf1116d4c}"); //Default Visuelement
                IVisualElemCreatorFactory iVisualElemCreatorFactory = (IVisualElemCreatorFactory)ComponentManager.Singleton.CreateInstance(visuElemCreatorFactoryGuid);
                if (null == iVisualElemCreatorFactory)
                    return false;
                IFrameCreator frameCreator = (IFrameCreator)iVisualElemCreatorFactory.CreateInstance("VisuFbFrame");
                if (null == frameCreator)
                    return false;

                // In Frame typ kind of visualization will be placed 
                if (ltltFrameVisualizations != null)
                {
                    List<string> lstOfStrVisualizations = new List<string>();
                    for (int i = 0; i < ltltFrameVisualizations.Count(); i++)
                    {
                        if (!string.IsNullOrEmpty(ltltFrameVisualizations[i].Item1))
                        {
                            lstOfStrVisualizations.Add(ltltFrameVisualizations[i].Item1);
                        }
                    }

                    // The contained visualizations must be registered before their parameters are
                    // set, because each parameter is addressed by the visualization name. Entries
                    // with a null or empty name are left out here and skipped again below, so both
                    // loops see the same names.
                    frameCreator.SetContainedVisualizations(lstOfStrVisualizations.ToArray(), projectHandle, applicationGuid);
                    for (int i = 0; i < ltltFrameVisualizations.Count(); i++)
                    {
                        if (!string.IsNullOrEmpty(ltltFrameVisualizations[i].Item1))
                        {
                            // Item2 is read without a null check; a null parameter list throws and
                            // the whole call returns false.
                            for (int j = 0; j < ltltFrameVisualizations[i].Item2.Count; j++)
                            {
                                frameCreator.SetVisualizationParameter(ltltFrameVisualizations[i].Item1, ltltFrameVisualizations[i].Item2[j].Item1, ltltFrameVisualizations[i].Item2[j].Item2);
                            }
                        }
                    }
                }
                
                IVisualElem visualFrameElem = frameCreator.CreateVisualElement(name);
                if (null == visualFrameElem)
                    return false;

                // Position and size are set before the element is attached to the parent screen.
                visualFrameElem.SetRect(x, y, width, height);

                IMetaObject parentObject = SystemInstances.ObjectMgr.GetObjectToModify(projectHandle, parentGuid);
                if (null == parentObject)
                    return false;

                IVisualObject iVisualObjectParent = (IVisualObject)parentObject.Object;
                if (null == iVisualObjectParent)
                    return false;
                // The new frame is added to the element list of the object obtained through
                // GetObjectToModify, and the object is stored back into the project.
                iVisualObjectParent.VisualElemList.Add(visualFrameElem);
                SystemInstances.ObjectMgr.SetObject(parentObject, true, null);
                
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Wraps a single process-automation template into a one-entry frame list with the fixed
        /// parameters UserInstance, TagName and TagDescription, so it follows the same success
        /// rules as the general frame method.
        /// </summary>
        public static bool AddVisulizationElement_Frame_PAToolkit(int projectHandle, Guid parentGuid, Guid applicationGuid, string name, string element, string userInstance, string tagName, string tagDescription, int x, int y, int width, int height)
        {
            List<Tuple<string, List<Tuple<string, string>>>> ltltFrameVisualizations = new List<Tuple<string, List<Tuple<string, string>>>>()
            {
                Tuple.Create(element, new List<Tuple<string, string>>()
                {
                    Tuple.Create("UserInstance",userInstance),
                    Tuple.Create("TagName", tagName),
                    Tuple.Create("TagDescription", tagDescription)
                })
            };
            return AddVisulizationElement_Frame(projectHandle, parentGuid, applicationGuid, name, ltltFrameVisualizations, x, y, width, height);
        }
    }
}
