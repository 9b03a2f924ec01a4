/*
 * Hands out per-run ids for visualization elements, connection points and FB variables, plus Guids
 * for FB instances. Each numeric id is the index of a newly generated Guid in a list, so the Guid
 * can be looked up by id afterwards, and it differs on every run. One shared instance comes from
 * Instance. ResetUUIDAndInitAllVisuElemIds clears the state, stores the meta object, writes the
 * null id into every top-level and nested element of the visualizations found from it, and saves
 * them. UpdateAllVisuElemIds then numbers each element that still has the null id.
 */
using System;
using System.Xml.Schema;
using _3S.CoDeSys;
using _3S.CoDeSys.Core;
using _3S.CoDeSys.Utilities;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.GVLObject;
using _3S.CoDeSys.DeviceObject;
using _3S.CoDeSys.ApplicationObject;
using _3S.CoDeSys.PlcLogicObject;
using _3S.CoDeSys.VisualObject;
using BravoVex.MTP_Export;
using BravoVex.MTPManagerEditor;
using BravoVex.Helper;
using _3S.CoDeSys.VisualElem;
using _3S.CoDeSys.Core.Components;
using _3S.CoDeSys.Core.ComponentModel;
using _3S.CoDeSys.VarDeclObject;
using BravoVex.Properties;
using _3S.CoDeSys.Core.LanguageModel;

namespace BravoVex.MTPManager
{
    [TypeGuid("{04F8D7FC-C073-47B0-B524-7E35C9DC193D}")]
    [StorageVersion("0.0.0.1")]
    internal class UUIDManager
    {
        private static UUIDManager _instance = null;
        private IMetaObject _metaObject = null;
        /// <summary>
        /// Shared by element and connection point ids. After Reset index 0 holds Guid.Empty, so the
        /// first id handed out is 1.
        /// </summary>
        LList<Guid> _handledElements = new LList<Guid>();
        /// <summary>
        /// Has no placeholder entry, so the first FB variable id is 0.
        /// </summary>
        LList<Guid> _handledFbVars = new LList<Guid>(); 
        /// <summary>
        /// Keyed by upper-cased instance name, which makes lookups case-insensitive.
        /// </summary>
        LDictionary<string, Guid> _handledFbRefIDs = new LDictionary<string, Guid>(); 
        private bool _bVisuPropertyChanged;
        private bool _bInitialized = false;

        internal static UUIDManager Instance
        {
            get 
            {
                if (_instance == null)
                {
                    _instance = new UUIDManager();
                    // Reset sets up the placeholder entry, so ids from a new instance start at 1.
                    _instance.Reset();
                }
                return _instance;
            }
        }

        internal bool Initialized
        {
            set { _bInitialized = value; }
            get { return _bInitialized; }
        }

        /// <summary>
        /// Starts a new numbering run; ids handed out before become meaningless because their list
        /// entries are cleared.
        /// </summary>
        internal void Reset()
        {
            _metaObject = null;
            _handledElements.Clear();
            _handledFbVars.Clear();
            _handledFbRefIDs.Clear();
            _handledElements.Add(Guid.Empty); //to begin counting at 1, "Empty" pretends to be the 0th element
            Initialized = true;
        }

        /// <summary>
        /// Out-of-range indexes yield Guid.Empty, and after Reset so does index 0.
        /// </summary>
        public Guid GetGuidByIndex(int nIndex)
        {
            if (nIndex < 0 || nIndex >= _handledElements.Count)
                return Guid.Empty;
            return _handledElements[nIndex];
        }

        /// <summary>
        /// Reads the element list, because connection point ids are drawn from the same counter as
        /// element ids.
        /// </summary>
        public Guid GetGuidByConnectionPointIndex(int nIndex)
        {
            if (nIndex < 0 || nIndex >= _handledElements.Count)
                return Guid.Empty;
            return _handledElements[nIndex];
        }

        public Guid GetGuidByFbVarIndex(int nIndex) 
        {
            if (nIndex < 0 || nIndex >= _handledFbVars.Count)
                return Guid.Empty;
            return _handledFbVars[nIndex];
        }

        public Guid GetGuidByFbInstanceName(string stName) 
        {
            Guid valOut;
            // Upper-cases the name so that it matches the key written by GenerateUniqueFbRefId.
            if (_handledFbRefIDs.TryGetValue(stName.ToUpperInvariant(), out valOut))
                return valOut;
            else
                return Guid.Empty;
        }

        public bool VisuPropertyChanged
        {
            get { return _bVisuPropertyChanged; }
            set { _bVisuPropertyChanged = value; }
        }
        

        /// <summary>
        /// returns all EmbeddedObjects (GVLs, Methods, ...) of the object or null
        /// </summary>
        public IEmbeddedObject[] EmbeddedObjects
        {
            get
            {
                return null;
            }
        }

        internal IMetaObject MetaObject
        {
            set { _metaObject = value; }
            get { return _metaObject; }
        }

        internal void ResetUUIDAndInitAllVisuElemIds(IMetaObject metaObject)
        {
            Reset();
            MetaObject = metaObject;
            InitAllVisuElemIds();
        }

        /// <summary>
        /// Requires MetaObject. Each visualization is checked out for modification, every element
        /// and its nested elements get the null id, and the object is written back.
        /// </summary>
        internal void InitAllVisuElemIds()
        {
            if (_metaObject == null)
                throw new ArgumentNullException("_metaObject");
            IMetaObject[] visualizations = TreeHelper.GetVisualizations(_metaObject.ProjectHandle, _metaObject.ObjectGuid);

            foreach (IMetaObject nextVisu in visualizations)
            {
                IMetaObject mo = APEnvironment.ObjectMgr.GetObjectToModify(nextVisu);
                try
                {
                    foreach (IVisualElem nextElem in (mo.Object as IVisualObject).VisualElemList)
                    {
                        (nextElem as IVisualElem6).Id = AbstractVisualMTPObject.MTP_NULL_OBJECT_ID;
                        //and reset it for the nested ones:
                        IVisualElem[] nested = (nextElem as IVisualElem5).NestedElements;
                        if (nested != null)
                        {
                            foreach (IVisualElem nestedElem in nested)
                            {
                                // A nested list may contain the element itself, which is skipped
                                // here because it was already handled.
                                if (nestedElem != nextElem)
                                {
                                    (nestedElem as IVisualElem6).Id = AbstractVisualMTPObject.MTP_NULL_OBJECT_ID;
                                }
                            }
                        }
                    }
                }
                finally
                {
                    // Runs in finally, so a checked-out object is written back even if a cast
                    // fails during the loop.
                    if (mo != null && mo.IsToModify)
                        APEnvironment.ObjectMgr.SetObject(mo, true, null);
                }

                
            }
        }

        //for the VisuElems
        internal int GenerateUniqueElementId(IVisualElem7 elem) //the generated vis elem guids are different for every run
        {
            // The element is only checked for null; the id is the new list length minus one. After
            // Reset the count is 1, so the first call returns 1 and the next returns 2.
            if(elem==null)
                throw new ArgumentNullException("elem");
            _handledElements.Add(Guid.NewGuid());
            return _handledElements.Count - 1;
        }

        /// <summary>
        /// Uses the same list as elements, so element and connection point ids never collide within
        /// a run.
        /// </summary>
        internal int GenerateUniqueConnectionPointId()
        {
            _handledElements.Add(Guid.NewGuid());
            return _handledElements.Count - 1;
        }

        internal int GenerateUniqueFbVarId()
        {
            // The first call after Reset returns 0, since this list starts empty.
            _handledFbVars.Add(Guid.NewGuid());
            return _handledFbVars.Count - 1;
        }

        /// <summary>
        /// Generates a uniqueID for the FB Var instance for the passed instance name of the FB.
        /// Only one FbRef-ID is created for every instance name of a Fb (case-insensitive).
        /// </summary>
        /// <param name="stFbInstanceName"></param>
        /// <returns></returns>
        internal Guid GenerateUniqueFbRefId(String stFbInstanceName)
        {
            // An empty name gets Guid.Empty and is not recorded.
            if (stFbInstanceName == string.Empty)
                return Guid.Empty;
            // For example, "Motor1" and later "MOTOR1" map to one key, so the second call returns
            // the Guid made for the first.
            if (!_handledFbRefIDs.ContainsKey(stFbInstanceName.ToUpperInvariant()))
            {
                Guid guid = Guid.NewGuid();
                _handledFbRefIDs.Add(stFbInstanceName.ToUpperInvariant(), guid);
                return guid;
            }
            else
            {
                return this.GetGuidByFbInstanceName(stFbInstanceName.ToUpperInvariant());
            }
            
        }
        
        #region Update VisuElem Ids

        /// <summary>
        /// Only elements that still have the null id are numbered; their nested elements are then
        /// numbered regardless of current id. Nested elements of already numbered elements are left
        /// alone. Each visualization is written back in finally.
        /// </summary>
        public void UpdateVisuElemIdsFromVisus(IMetaObject[] visualizations)
        {
            if (visualizations == null)
                throw new ArgumentNullException("visualizations");
            for (int i = 0; i < visualizations.Length; i++)
            {
                IMetaObject mo = APEnvironment.ObjectMgr.GetObjectToModify(visualizations[i]);
                try
                {
                    foreach (IVisualElem7 nextElem in (mo.Object as IVisualObject).VisualElemList)
                    {
                        if (nextElem.Id == AbstractVisualMTPObject.MTP_NULL_OBJECT_ID)
                        {
                            int nNextId = GenerateUniqueElementId(nextElem);
                            // Stops the run if a generated index equals the null id, since that
                            // element would then look unnumbered.
                            if (nNextId == AbstractVisualMTPObject.MTP_NULL_OBJECT_ID)
                                throw new InvalidOperationException(String.Format(Resources.ExceptionInCreatingNewElemID, nextElem.InstanceName, nextElem.ElementName));
                            nextElem.Id = nNextId;

                            IVisualElem[] nested = (nextElem as IVisualElem5).NestedElements;
                            if (nested != null)
                            {
                                foreach (IVisualElem nestedElem in nested)
                                {
                                    if (nestedElem != nextElem)
                                    {
                                        // A nested element that is not an IVisualElem7 reaches
                                        // GenerateUniqueElementId as null and raises
                                        // ArgumentNullException.
                                        nNextId = GenerateUniqueElementId(nestedElem as IVisualElem7);
                                        if (nNextId == AbstractVisualMTPObject.MTP_NULL_OBJECT_ID)
                                            throw new InvalidOperationException(String.Format(Resources.ExceptionInCreatingNewElemID, nestedElem.InstanceName, nestedElem.ElementName));
                                        (nestedElem as IVisualElem6).Id = nNextId;

                                    }
                                }
                            }
                        }
                    }
                }
                finally
                {
                    if (mo != null && mo.IsToModify)
                        APEnvironment.ObjectMgr.SetObject(mo, true, null);
                }


            }
        }
        
        /// <summary>
        /// Finds the visualizations with the same TreeHelper query as InitAllVisuElemIds, so both
        /// passes cover the same set.
        /// </summary>
        internal void UpdateAllVisuElemIds()
        {
            if (_metaObject == null)
                throw new ArgumentNullException("_metaObject");
            IMetaObject[] visualizations = TreeHelper.GetVisualizations(_metaObject.ProjectHandle, _metaObject.ObjectGuid);
            UpdateVisuElemIdsFromVisus(visualizations);
        }
        
        #endregion

    }
}
