/*
 * Turns the visualizations of a CoDeSys application into an MTP file. For each screen not excluded
 * from build, one object is built per visual element and keyed by element id. Frames are
 * classified by the name of the visualization they embed, and that visualization is scaled to get
 * geometry and nozzles. PrepareVisualObjects attaches line-end nozzles to function blocks, splits
 * and merges lines and snaps linked nozzles together. Each screen's result becomes an MTPData that
 * variable-value and service processing extend before MTPForm shows it. After OK, PrepareData
 * applies the form's nozzle choices and line connections, and MTPExportCreator writes the file.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.DeviceObject;
using _3S.CoDeSys.SymbolConfigObject;
using _3S.CoDeSys.TextDocument;
using _3S.CoDeSys.Utilities;
using _3S.CoDeSys.VisualElem;
using _3S.CoDeSys.VisualObject;
using System.Collections.Generic;
using BravoVex.Helper;
using System.Windows.Forms;

namespace BravoVex.MTP_Export
{
    /// <summary>
    /// The fields hold working state for one Export call. The per-screen fields are reset at the
    /// start of each screen, and anything that must outlive a screen is handed to that screen's
    /// MTPData. Export can be called again on the same instance because it resets every field it
    /// uses.
    /// </summary>
    class MTPExport
    {
        #region Definitions

        /// <summary>
        /// Passed as the tolerance to every block-to-line and line-to-line connection check, and to
        /// the overload of SplitLineTConnections that takes a tolerance.
        /// </summary>
        public const int ToleranceLineConnection = 2;

        #endregion

        #region Variables

        /// <summary>
        /// Every object created for the current screen, keyed by visual element id. Export replaces
        /// it with a new dictionary for each screen, because the previous one has been handed to
        /// that screen's MTPData. It is also passed to the line constructors and to
        /// SplitLineTConnections, so they receive the live dictionary of the screen being built.
        /// </summary>
        private LDictionary<ushort, AbstractVisualMTPObject> _mtpObjects = new LDictionary<ushort, AbstractVisualMTPObject>();
        /// <summary>
        /// Nozzles that touch more than one function block, each stored with its candidate blocks
        /// so the user can resolve it in MTPForm. Filled by AddFreeNozzles, cleared for each
        /// screen, and copied into the screen's MTPData as an array.
        /// </summary>
        private LList<MTPFreeNozzle> _free_nozzles = new LList<MTPFreeNozzle>();
        /// <summary>
        /// Messages for the current screen, such as an exception text prefixed with "error: " or
        /// "skipped: " plus the instance name of a nozzle that no block took. Cleared for each
        /// screen and copied into MTPData as an array.
        /// </summary>
        private LList<string> _log = new LList<string>();
        /// <summary>
        /// Function blocks of the current screen, keyed by UserInstanceName. Replaced for each
        /// screen and handed to MTPData, where ProcessesServices passes it by ref to
        /// PrepareService.
        /// </summary>
        private LDictionary<string, AbstractVisualMTPObject> _dInstanceName2MTPObject = new LDictionary<string, AbstractVisualMTPObject>();
        /// <summary>
        /// Function blocks of every screen in this Export call, keyed by UserInstanceName. It is
        /// cleared once at the start of Export, not for each screen, and a later screen overwrites
        /// an earlier one that uses the same name. PrepareService gets it by ref, so the service
        /// step of every screen shares this one map.
        /// </summary>
        private LDictionary<string, AbstractVisualMTPObject> _dInstanceName2MTPObject_Global = new LDictionary<string, AbstractVisualMTPObject>();

        #endregion

        #region Methods

        #region Export

        /// <summary>
        /// Returns true only when the user confirms MTPForm and MTPExportCreator.Save reports
        /// success; a cancelled dialog returns false and nothing is written. A null metaObject
        /// throws, and so does a null or empty file path, both as ArgumentNullException. Errors
        /// while reading a single screen do not stop the run; they end up in that screen's log or
        /// Error text.
        /// </summary>
        public bool Export(IMetaObject metaObject, string stMTPFilePath, string stProjectName)
        {
            bool bSaveSuccess = false;
            if (metaObject == null) throw new ArgumentNullException("metaObject");
            if (stMTPFilePath == null || stMTPFilePath == string.Empty) throw new ArgumentNullException("stMTPFilePath");

            // The device name is the DeviceInfo.Name of the device holding the application that
            // contains metaObject. It is read on every call, unlike the project settings below.
            MTPGlobals.DeviceName = TreeHelper.GetDevice(TreeHelper.GetApplicationNode(metaObject.ProjectHandle, metaObject.ObjectGuid).ObjectGuid).DeviceInfo.Name;

            // The globals are only set up again on the first run or when the project name changes.
            // A later call for the same project keeps the other settings from the earlier call,
            // but the file path is always taken from this call. The creator below reads
            // MTPGlobals.FileName.
            MTPGlobals.FileName = stMTPFilePath;
            if (MTPGlobals.isPrepared == false || MTPGlobals.ProjectName != stProjectName)
            {
                MTPGlobals.FileName = stMTPFilePath;
                // On the first run or for a new project, fixed defaults are set for endpoint,
                // description and package version. For a project called Pump, the description
                // becomes "Description of Pump".
                MTPGlobals.OpcUa_EP = AmlConstants.VAL_ENDPOINT;
                MTPGlobals.ProjectName = stProjectName;
                MTPGlobals.ProjectDescription = "Description of " + stProjectName;
                MTPGlobals.MTPPackageVersion = "1.0.0";
                MTPGlobals.isPrepared = true;
            }

            // Both helpers are reset before any screen is read, so each export starts them afresh
            // instead of from the state left by the previous call.
            PrecompileScopeWrapper.Reset();
            MtpFbHelper.Reset();

            LList<MTPData> data = new LList<MTPData>();

            IMetaObject[] pMetaObjects = TreeHelper.GetVisualizations(metaObject.ProjectHandle, metaObject.ObjectGuid);
            // All variable declarations of the project are read once here and passed down to every
            // element, where a UserInstance argument is resolved against them.
            List<ObjectHelper.POU_VariableDeclaration_S> lPOU_VariableDeclarations = ObjectHelper.GetAllVariableDeclarations(metaObject.ProjectHandle);

            // The global name map spans all screens of this call, so it is cleared only here and
            // not inside the loop.
            _dInstanceName2MTPObject_Global.Clear();

            foreach (var visu in pMetaObjects)
            {
                // A screen excluded from build gets no MTPData entry at all, so it never appears
                // in the form.
                if (TreeHelper.IsObjectExcludedFromBuild(metaObject.ProjectHandle, visu.ObjectGuid))
                    continue;

                bool success = true;

                // _log and _free_nozzles can be cleared in place because MTPData receives array
                // copies of them. The two dictionaries must be new objects because MTPData keeps
                // the references themselves.
                _log.Clear();
                _mtpObjects = new LDictionary<ushort, AbstractVisualMTPObject>();
                _free_nozzles.Clear();
                _dInstanceName2MTPObject = new LDictionary<string, AbstractVisualMTPObject>();

                LList<AbstractVisualMTPObject> visuObjects;

                // A failure while building objects is logged and marks the screen unsuccessful.
                // The objects created before the failure still go through PrepareVisualObjects and
                // into MTPData, so a partly built screen is still listed.
                try
                {
                    CreateMTPObjectsOfVisu(metaObject, visu, lPOU_VariableDeclarations); //create all MTP objects in this visu
                }
                catch (Exception e)
                {
                    _log.Add("error: " + e.Message);
                    success = false;
                }

                // Builds the final object list of the screen and, as a side effect, fills
                // _free_nozzles and adds to _log. That is why it runs before those two are copied
                // into MTPData below.
                visuObjects = PrepareVisualObjects();

                // MTPData receives the _mtpObjects and _dInstanceName2MTPObject instances of this
                // pass. The next pass creates new instances, so these stay with this screen.
                data.Add(new MTPData(visu, visuObjects, _free_nozzles.ToArray(), _log.ToArray(), _mtpObjects, _dInstanceName2MTPObject, success));
            }

            // Both steps run over all collected screens after the loop, so the global
            // instance-name map is complete when services are prepared. A failure in either step
            // is stored in MTPData.Error instead of being thrown.
            Process_VariableValues(metaObject, data);
            ProcessesServices(metaObject, data);

            // The form works on the same MTPData list. PrepareData reads back from it which
            // screens are selected and which block was chosen for each free nozzle.
            using (MTPForm storeForm = new MTPForm(data))
            {
                if (storeForm.ShowDialog() == DialogResult.OK)
                {
                    // Set on every confirmed export, before the creator is built.
                    MTPGlobals.UseLegacyMTPFormat = false;

                    // Must run before the creator gets the data, because it adds the user's nozzle
                    // choices to the blocks and connects lines to blocks and to each other.
                    PrepareData(data);

                    // The creator takes its path from MTPGlobals.FileName, which was set from
                    // stMTPFilePath at the start of this call.
                    MTPExportCreator creator = new MTPExportCreator(metaObject, MTPGlobals.FileName);
                    creator.SetVisuData(data);
                    creator.Create();
                    bSaveSuccess = creator.Save();
                }
            }
            // The list is cleared whether or not the dialog was confirmed.
            data.Clear();

            return bSaveSuccess;
        }

        /// <summary>
        /// Applies the form's choices to every screen marked Selected; unselected screens are left
        /// as they are. For each free nozzle, selected is an index into the candidate blocks stored
        /// with it, and a negative value means no block was chosen, so that nozzle is dropped.
        /// Example: a nozzle offered to blocks [P1, V2] with selected = 1 is added to V2.
        /// </summary>
        private void PrepareData(LList<MTPData> data)
        {
            foreach (var mtp in data)
            {
                if (mtp.Selected)
                {
                    if (mtp.Nozzles.Length > 0)
                    {
                        foreach (var elem in mtp.Nozzles)
                        {
                            if (elem.selected >= 0)
                            {
                                VisuConnectionType type;

                                // Conduction and measurement nozzles keep their kind; every other
                                // nozzle type becomes a logical connection.
                                if (elem.nozzle.ObjectType == MTPObjectType.VS_ConductionNozzle)
                                {
                                    type = VisuConnectionType.Conduction;
                                }
                                else if (elem.nozzle.ObjectType == MTPObjectType.VS_MeasurementNozzle)
                                {
                                    type = VisuConnectionType.Measurement;
                                }
                                else
                                {
                                    type = VisuConnectionType.Logical;
                                }

                                // Each assigned nozzle gets a fresh connection point id, and the
                                // nozzle's own rectangle becomes its position on the block.
                                int id = MTPManager.UUIDManager.Instance.GenerateUniqueConnectionPointId();
                                elem.blocks[elem.selected].AddFreeNozzle(new VisuNozzleDescr(elem.nozzle.SurroundingRect, type, id));
                            }
                        }
                    }

                    // Runs for every selected screen, including one without free nozzles. It uses
                    // only the objects in VisuObjects, which hold top-level lines but no sublines.
                    GetLineConnection(mtp.VisuObjects);
                }
            }
        }

        /// <summary>
        /// Merges line segments into longer lines and appends the result to visu. In each pass,
        /// every remaining line calls ConnectTo against the other lines and against all nozzles of
        /// the function blocks, and lines that then report IsSubLine are left out of the next pass.
        /// The loop stops on the first pass that removes nothing, so with n lines it runs at most
        /// n+1 times. Example: if a pass turns two of three lines into sublines, the next pass
        /// works on one line, removes nothing and ends.
        /// </summary>
        private void AddPolylines(LList<AbstractVisualMTPObject> visu, LList<AbstractVisualMTPConnectionLine> lines)
        {
            if (lines == null || visu == null)
                return;

            LList<AbstractVisualMTPConnectionLine> copy = new LList<AbstractVisualMTPConnectionLine>();
            // Works on a copy, so the list passed in still holds all lines, including those that
            // become sublines.
            copy.AddRange(lines);

            // All nozzles of all function blocks on the screen, passed to every ConnectTo call.
            LList<VisuNozzleDescr> nozzleContainer = new LList<VisuNozzleDescr>();

            foreach (var elem in visu)
            {
                var block = elem as VisualMTPFunctionBlock;

                if (block != null)
                {
                    nozzleContainer.AddRange(block.GetAllNozzles());
                }
            }

            while (true)
            {
                LList<AbstractVisualMTPConnectionLine> copyNew = new LList<AbstractVisualMTPConnectionLine>();

                foreach (var line in copy)
                {
                    line.ConnectTo(copy, nozzleContainer);

                    if (!line.IsSubLine)
                        copyNew.Add(line);
                }

                if (copy.Count == copyNew.Count)
                    break;
                else
                    copy = copyNew;
            }

            // Only lines that never became sublines are added to visu, so they are the only lines
            // in the returned screen list.
            visu.AddRange(copy);
        }

        /// <summary>
        /// Tries to give each line-end nozzle to the function block it touches, as decided by
        /// CheckForConnectedNozzle. With exactly one such block, the nozzle is added to it as a
        /// free nozzle with a new id. With several blocks, the nozzle and all candidates go to
        /// _free_nozzles for the form; with none, it stays unassigned. Returns every nozzle not
        /// added to a block, which includes the ambiguous ones. Null or empty input returns an
        /// empty list.
        /// </summary>
        private LList<VisualMTPNozzle> AddFreeNozzles(LList<AbstractVisualMTPObject> lst, LList<VisualMTPNozzle> nozzles)
        {
            LList<VisualMTPNozzle> notAssigned = new LList<VisualMTPNozzle>();

            //add nessecary output nozzles for all other equal nozzles
            if (nozzles != null && lst != null)
            {
                if (nozzles.Count > 0 && lst.Count > 0)
                {
                    foreach (var entry in nozzles)
                    {
                        VisualMTPFunctionBlock fb = null;

                        LList<VisualMTPFunctionBlock> fbs = new LList<VisualMTPFunctionBlock>();

                        // Every block on the screen is checked, so the candidate list is complete
                        // before the decision below.
                        foreach (var value in lst)
                        {
                            var fbTemp = value as VisualMTPFunctionBlock;

                            if (fbTemp != null)
                            {
                                if (fbTemp.CheckForConnectedNozzle(entry))
                                {
                                    fbs.Add(fbTemp);
                                }
                            }
                        }

                        // fb stays null for zero matches and for several matches, so both cases
                        // fall through to notAssigned.
                        if (fbs.Count > 0)
                        {
                            if (fbs.Count == 1)
                            {
                                fb = fbs[0];
                            }
                            else
                            {
                                _free_nozzles.Add(new MTPFreeNozzle(entry, fbs.ToArray()));
                            }
                        }

                        if (fb != null)
                        {
                            VisuConnectionType type;

                            // Same mapping as in PrepareData, from the nozzle's object type to the
                            // connection type on the block.
                            if (entry.ObjectType == MTPObjectType.VS_ConductionNozzle)
                            {
                                type = VisuConnectionType.Conduction;
                            }
                            else if (entry.ObjectType == MTPObjectType.VS_MeasurementNozzle)
                            {
                                type = VisuConnectionType.Measurement;
                            }
                            else
                            {
                                type = VisuConnectionType.Logical;
                            }

                            int id = MTPManager.UUIDManager.Instance.GenerateUniqueConnectionPointId();
                            fb.AddFreeNozzle(new VisuNozzleDescr(entry.SurroundingRect, type, id));
                        }
                        else
                        {
                            notAssigned.Add(entry);
                        }
                    }
                }
            }

            return notAssigned;
        }

        /// <summary>
        /// Returns the screen's objects without VisualMTPNozzle objects and with line segments
        /// merged. The steps run in a fixed order: line-end nozzles are matched to blocks, T
        /// junctions are split, segments are merged, the list is sorted, unassigned nozzles are
        /// logged, and finally linked nozzle points are aligned across all of _mtpObjects.
        /// </summary>
        private LList<AbstractVisualMTPObject> PrepareVisualObjects()
        {
            //prepare connection lines and other visu elements
            LList<AbstractVisualMTPObject> visuObjects = _mtpObjects.Values.Where(x => !(x is VisualMTPNozzle) && !(x is AbstractVisualMTPConnectionLine)).ToLList();
            // Lines are taken out separately and re-enter the list only through AddPolylines.
            LList<AbstractVisualMTPConnectionLine> lineObjects = _mtpObjects.Values.Where(x => (x is AbstractVisualMTPConnectionLine)).Cast<AbstractVisualMTPConnectionLine>().ToLList();

            LList<VisualMTPNozzle> linedNozzles = new LList<VisualMTPNozzle>();

            // Each line contributes two entries, start and end, so a line touching blocks at both
            // ends can attach a nozzle to each.
            foreach (var elem in lineObjects)
            {
                linedNozzles.Add(elem.GetNozzleStart());
                linedNozzles.Add(elem.GetNozzleEnd());
            }

            if (visuObjects != null)
            {
                LList<VisualMTPNozzle> notAssigned = AddFreeNozzles(visuObjects, linedNozzles);

                // linedNozzles was collected before this split, so only the line ends as they were
                // before splitting are matched against blocks.
                SplitLineTConnections(lineObjects);

                AddPolylines(visuObjects, lineObjects);

                //sort by object id
                visuObjects.Sort((x, y) => x.ObjectId.CompareTo(y.ObjectId));

                // Ambiguous nozzles are in notAssigned too, so they are logged as skipped even
                // though the form still offers them.
                foreach (var elem in notAssigned)
                {
                    if (elem != null)
                        _log.Add("skipped: " + elem.InstanceName);
                }
            }

            // Runs on all of _mtpObjects, including sublines that are not in the returned list. It
            // also runs before PrepareData adds the user's nozzle choices, so those choices are
            // not aligned.
            AlignNozzles();

            return visuObjects;
        }

        /// <summary>
        /// Lets every conduction line split itself at T junctions with the other lines of the
        /// screen. Logical and measurement lines only serve as candidates and are never split here.
        /// convLines is a snapshot taken before the loop, so lines the split may add are not split
        /// again in this call. Null or empty input does nothing.
        /// </summary>
        private void SplitLineTConnections(LList<AbstractVisualMTPConnectionLine> mtpLineObjects)
        {
            if (mtpLineObjects == null)
                return;

            if (mtpLineObjects.Count > 0)
            {
                LList<VisualMTPConductionLine> convLines = mtpLineObjects.Where(x => x is VisualMTPConductionLine).Cast<VisualMTPConductionLine>().ToLList();

                //all conduction lines need to be splitable if there are more than one
                if (convLines.Count > 0)
                {
                    foreach (var line in convLines)
                    {
                        line.SplitLineTConnections(mtpLineObjects, _mtpObjects);
                    }
                }
            }
        }

        /// <summary>
        /// Variant for a mixed object list. The lines are filtered out of it, and each conduction
        /// line receives the tolerance, the filtered lines, the full mixed list and the screen
        /// dictionary.
        /// </summary>
        private void SplitLineTConnections(LList<AbstractVisualMTPObject> mtpObjects)
        {
            if (mtpObjects == null)
                return;

            LList<AbstractVisualMTPConnectionLine> mtpLineObjects = mtpObjects.Where(x => x is AbstractVisualMTPConnectionLine).Cast<AbstractVisualMTPConnectionLine>().ToLList();

            if (mtpLineObjects.Count > 0)
            {
                LList<VisualMTPConductionLine> convLines = mtpLineObjects.Where(x => x is VisualMTPConductionLine).Cast<VisualMTPConductionLine>().ToLList();

                //all conduction lines need to be splitable if there are more than one
                if (convLines.Count > 0)
                {
                    foreach (var line in convLines)
                    {
                        line.SplitLineTConnections(mtpLineObjects, ToleranceLineConnection, mtpObjects, _mtpObjects);
                    }
                }
            }
        }

        /// <summary>
        /// Connects lines after the form step. Each function block collects the lines within
        /// ToleranceLineConnection of it, but only if the screen has both lines and blocks. Then
        /// the three line classes connect lines with each other; this happens whenever there are
        /// lines, even on a screen without blocks.
        /// </summary>
        private void GetLineConnection(LList<AbstractVisualMTPObject> mtpObjects)
        {
            if (mtpObjects != null)
            {
                LList<AbstractVisualMTPConnectionLine> mtpLineObjects = mtpObjects.Where(x => x is AbstractVisualMTPConnectionLine).Cast<AbstractVisualMTPConnectionLine>().ToLList();
                LList<VisualMTPFunctionBlock> mtpFunctionBlocks = mtpObjects.Where(x => x is VisualMTPFunctionBlock).Cast<VisualMTPFunctionBlock>().ToLList();

                if (mtpLineObjects.Count > 0 && mtpFunctionBlocks.Count > 0)
                {
                    foreach (var block in mtpFunctionBlocks)
                    {
                        block.AddConnectedLine(mtpLineObjects, ToleranceLineConnection);
                    }
                }

                if (mtpLineObjects.Count > 0)
                {
                    //now add all lines to possible lines
                    VisualMTPConductionLine.AddConnectedLine(mtpLineObjects, ToleranceLineConnection);
                    VisualMTPLogicalLine.AddConnectedLine(mtpLineObjects, ToleranceLineConnection);
                    VisualMTPMeasurementLine.AddConnectedLine(mtpLineObjects, ToleranceLineConnection);
                }
            }
        }

        /// <summary>
        /// Gathers every connection point of the screen by type into two parallel lists: the
        /// descriptor, and at the same index the nozzle object that must move with it. Block
        /// nozzles have no such object and get null, while a line contributes its Start and End
        /// descriptors paired with _pStart and _pEnd. Lines of any other ObjectType, and objects
        /// that are neither blocks nor lines, contribute nothing. Each type is aligned separately,
        /// so a conduction point never snaps to a logical one.
        /// </summary>
        private void AlignNozzles()
        {
            LList<VisuNozzleDescr> conNozzles = new LList<VisuNozzleDescr>();
            LList<VisuNozzleDescr> logNozzles = new LList<VisuNozzleDescr>();
            LList<VisuNozzleDescr> measNozzles = new LList<VisuNozzleDescr>();

            LList<VisualMTPNozzle> conMTPNozzles = new LList<VisualMTPNozzle>();
            LList<VisualMTPNozzle> logMTPNozzles = new LList<VisualMTPNozzle>();
            LList<VisualMTPNozzle> measMTPNozzles = new LList<VisualMTPNozzle>();

            foreach (var obj in _mtpObjects.Values)
            {
                var block = obj as VisualMTPFunctionBlock;

                if (block != null)
                {
                    foreach (var nozzle in block._nozzles)
                    {
                        if (nozzle.Type == VisuConnectionType.Conduction)
                        {
                            conNozzles.Add(nozzle);
                            conMTPNozzles.Add(null); //and block part
                        }
                        else if (nozzle.Type == VisuConnectionType.Logical)
                        {
                            logNozzles.Add(nozzle);
                            logMTPNozzles.Add(null); //and block part
                        }
                        else if (nozzle.Type == VisuConnectionType.Measurement)
                        {
                            measNozzles.Add(nozzle);
                            measMTPNozzles.Add(null); //and block part
                        }
                    }
                }
                else
                {
                    var line = obj as AbstractVisualMTPConnectionLine;
                    if (line != null)
                    {
                        if (line.ObjectType == MTPObjectType.VS_ConductionLineH || line.ObjectType == MTPObjectType.VS_ConductionLineV)
                        {
                            conNozzles.Add(line.Start);
                            conNozzles.Add(line.End);
                            conMTPNozzles.Add(line._pStart);
                            conMTPNozzles.Add(line._pEnd);
                        }
                        else if (line.ObjectType == MTPObjectType.VS_MeasurementLineH || line.ObjectType == MTPObjectType.VS_MeasurementLineV)
                        {
                            measNozzles.Add(line.Start);
                            measNozzles.Add(line.End);
                            measMTPNozzles.Add(line._pStart);
                            measMTPNozzles.Add(line._pEnd);
                        }
                        else if (line.ObjectType == MTPObjectType.VS_LogicalLineH || line.ObjectType == MTPObjectType.VS_LogicalLineV)
                        {
                            logNozzles.Add(line.Start);
                            logNozzles.Add(line.End);
                            logMTPNozzles.Add(line._pStart);
                            logMTPNozzles.Add(line._pEnd);
                        }
                    }
                }
            }

            // Each call removes entries from both lists at the same index, which keeps the pairing
            // built above intact.
            AlignNozzles(conNozzles, conMTPNozzles);
            AlignNozzles(measNozzles, measMTPNozzles);
            AlignNozzles(logNozzles, logMTPNozzles);

            // After alignment, the end nozzle objects of each top-level line get an offset
            // relative to the line: the end descriptor's rectangle origin minus the line's own
            // origin. Example: a line at X=100 with its Start descriptor at X=90 gives an X offset
            // of -10. Sublines are skipped.
            foreach (var line in _mtpObjects.Values.OfType<AbstractVisualMTPConnectionLine>().Where(l => !l.IsSubLine))
            {
                line._pStart.CorrectOffset(line.Start.SurroundingRect.X - line.SurroundingRect.X, line.Start.SurroundingRect.Y - line.SurroundingRect.Y);
                line._pEnd.CorrectOffset(line.End.SurroundingRect.X - line.SurroundingRect.X, line.End.SurroundingRect.Y - line.SurroundingRect.Y);
            }
        }

        /// <summary>
        /// Groups the descriptors into sets connected through IsLinkedWith, including chains: if A
        /// links to B and B links to C, all three form one set even when A and C do not link. Sets
        /// of one are dropped. Every remaining set is moved to a common centre point, and the
        /// paired nozzle objects follow.
        /// </summary>
        private void AlignNozzles(LList<VisuNozzleDescr> lNozzles, LList<VisualMTPNozzle> lMTPNozzles)
        {
            LList<LList<VisuNozzleDescr>> conNozzlesList = new LList<LList<VisuNozzleDescr>>();
            // Copies of the lists are consumed, so the caller's lists stay intact. The descriptors
            // themselves are shared objects, so writing _rect below moves them on the block or
            // line they belong to.
            LList<VisuNozzleDescr> temp = new LList<VisuNozzleDescr>(lNozzles);

            LList<LList<VisualMTPNozzle>> conMTPNozzlesList = new LList<LList<VisualMTPNozzle>>();
            LList<VisualMTPNozzle> tempMTPNozzle = new LList<VisualMTPNozzle>(lMTPNozzles);

            // Each pass of this loop takes the first remaining descriptor as the seed of a new
            // set.
            while (temp.Count > 0)
            {
                LList<VisuNozzleDescr> newNozzle = new LList<VisuNozzleDescr>();

                //add first nozzle
                newNozzle.Add(temp[0]);
                temp.RemoveAt(0);

                LList<VisualMTPNozzle> newMTPNozzle = new LList<VisualMTPNozzle>();

                newMTPNozzle.Add(tempMTPNozzle[0]); //same as extern nozzle
                tempMTPNozzle.RemoveAt(0);

                bool bChange = true;

                // Repeats full scans until one adds nothing, because a descriptor that did not
                // link to the set earlier may link to a member added later in the same scan.
                while (bChange)
                {
                    bChange = false;

                    // Scans backwards so that RemoveAt(i) only shifts entries that have already
                    // been visited.
                    for (int i = temp.Count - 1; i >= 0; --i)
                    {
                        //search in other nozzle
                        VisuNozzleDescr second = temp[i];

                        foreach (var first in newNozzle)
                        {
                            if (second.IsLinkedWith(first))
                            {
                                newNozzle.Add(second);
                                newMTPNozzle.Add(tempMTPNozzle[i]); //same as extern nozzle
                                bChange = true;

                                temp.RemoveAt(i);
                                tempMTPNozzle.RemoveAt(i);
                                // One link is enough to join the set; the break moves on to the
                                // next remaining descriptor.
                                break;
                            }
                        }
                    }
                }

                if (newNozzle.Count > 1)
                {
                    conNozzlesList.Add(newNozzle);
                    conMTPNozzlesList.Add(newMTPNozzle);
                }
            }

            // The common point is the smallest centre x and the smallest centre y of the set,
            // taken independently, so it need not be any member's own centre. Example: centres
            // (105, 50) and (100, 52) give (100, 50). A 21 by 21 rectangle is then placed at (90,
            // 40), since 21 / 2 is 10 in integer division.
            for (int i = 0; i < conNozzlesList.Count; ++i)
            {
                LList<VisuNozzleDescr> connectedNozzles = conNozzlesList[i];
                LList<VisualMTPNozzle> connectedMTPNozzles = conMTPNozzlesList[i];

                int xCurrent = connectedNozzles[0].SurroundingRect.X + connectedNozzles[0].SurroundingRect.Width / 2;
                int yCurrent = connectedNozzles[0].SurroundingRect.Y + connectedNozzles[0].SurroundingRect.Height / 2;

                for (int j = 1; j < connectedNozzles.Count; ++j)
                {
                    int xNew = connectedNozzles[j].SurroundingRect.X + connectedNozzles[j].SurroundingRect.Width / 2;
                    int yNew = connectedNozzles[j].SurroundingRect.Y + connectedNozzles[j].SurroundingRect.Height / 2;

                    if (xNew < xCurrent)
                        xCurrent = xNew;

                    if (yNew < yCurrent)
                        yCurrent = yNew;
                }

                foreach (var nozzle in connectedNozzles)
                {
                    nozzle._rect = new Rectangle(xCurrent - nozzle.SurroundingRect.Width / 2, yCurrent - nozzle.SurroundingRect.Height / 2, nozzle.SurroundingRect.Width, nozzle.SurroundingRect.Height);
                }

                // Each nozzle object gets a top-left corner computed from its own size. Null
                // entries, which stand for block nozzles, have nothing to move.
                foreach (var nozzle in connectedMTPNozzles)
                {
                    if (nozzle != null)
                    {
                        nozzle.CorrectOffset(xCurrent - nozzle.SurroundingRect.Width / 2, yCurrent - nozzle.SurroundingRect.Height / 2);
                    }
                }
            }
        }

        #endregion

        #region Create Objects

        /// <summary>
        /// Builds the objects of one screen. Every element must expose an id through IVisualElem7,
        /// otherwise the whole screen fails. Elements with the null id, or with an id already seen,
        /// are skipped, so the first element with a given id wins. Any error, including a failed
        /// instance lookup in a single element, is rethrown as one InvalidOperationException
        /// carrying the screen name, which Export then logs.
        /// </summary>
        private void CreateMTPObjectsOfVisu(IMetaObject metaObject, IMetaObject moVisu, List<ObjectHelper.POU_VariableDeclaration_S> lPOU_VariableDeclarations)
        {
            if (metaObject == null) throw new ArgumentNullException("metaObject");

            // moVisu must hold a visualization; anything else fails before any element is read.
            IVisualObject visu = moVisu.Object as IVisualObject;
            if (visu == null)
                throw new InvalidDataException("moVisu is no IVisualObject.");

            try
            {
                IVisualElem[] lstElems = visu.VisualElemList.Cast<IVisualElem>().ToArray();

                if (lstElems != null)
                {
                    foreach (IVisualElem elem in lstElems)
                    {
                        ushort nId;
                        if (elem is IVisualElem7)
                            nId = (ushort)(elem as IVisualElem7).Id;
                        else
                            throw new InvalidDataException(Properties.Resources.ExceptionElemIDNotSet);

                        if (nId != AbstractVisualMTPObject.MTP_NULL_OBJECT_ID && !_mtpObjects.ContainsKey(nId))
                        {
                            // The rectangle is computed first because for a frame it may be
                            // replaced by the scaled export_rect of the embedded visualization,
                            // and all geometry below uses it.
                            Rectangle rect = GetRectangleForElem(metaObject, elem);

                            AbstractVisualMTPObject mtpObject = CreateMTPVisuObject(metaObject, elem, rect, moVisu.Name, lPOU_VariableDeclarations);
                            if (mtpObject != null)
                            {
                                // CreateMTPVisuObject already stores the object under its element
                                // id, so this Add only has an effect when ObjectId differs from
                                // that id.
                                if (!_mtpObjects.ContainsKey(mtpObject.ObjectId))
                                {
                                    _mtpObjects.Add(mtpObject.ObjectId, mtpObject);
                                }

                                // Blocks with an empty UserInstanceName are not registered in
                                // either name map. A repeated name overwrites the earlier block in
                                // both maps.
                                if (mtpObject is VisualMTPFunctionBlock fb)
                                {
                                    if (!string.IsNullOrEmpty(fb.UserInstanceName))
                                    {
                                        _dInstanceName2MTPObject[fb.UserInstanceName] = mtpObject;
                                        _dInstanceName2MTPObject_Global[fb.UserInstanceName] = mtpObject;
                                    }
                                }
                            }
                            else
                                throw new InvalidDataException(Properties.Resources.ExceptionElemIDNotSet);
                        }
                    }
                }
                else
                    throw new InvalidDataException(Properties.Resources.ExceptionElemIDNotSet);

            }
            catch (Exception e)
            {
                throw new InvalidOperationException(string.Format(Properties.Resources.ExceptionInExportingMTPVisu, moVisu.Name, e.Message));
            }
        }

        /// <summary>
        /// Adds each function block's Process_VariableValues messages to the screen's log. Logs is
        /// replaced only after all blocks have succeeded. If one throws, the screen keeps its old
        /// log and gets the message in Error, and the next screen is still processed.
        /// </summary>
        private void Process_VariableValues(IMetaObject metaObject, LList<MTPData> data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            foreach (MTPData note in data)
            {
                try
                {
                    LList<string> sLog = note.Logs.ToLList();

                    foreach (var obj in note.VisuObjects)
                    {
                        if (obj is VisualMTPFunctionBlock fb)
                        {
                            sLog.AddRange(fb.Process_VariableValues());
                        }
                    }

                    note.Logs = sLog.ToArray();
                }
                catch (Exception e)
                {
                    note.Error = string.Format(Properties.Resources.ExceptionInExportingMTPVisu, note.Visu.Name, e.Message);
                }
            }
        }

        /// <summary>
        /// Lets every function block of each screen prepare its service data. It passes by ref the
        /// screen's name map, the global name map, the screen's object dictionary and a helper
        /// dictionary. Helper objects created by any block are appended to VisuObjects after the
        /// loop, at the end of the list and outside the id order set earlier. On failure, the new
        /// log lines and helper objects of that screen are dropped, but changes already made
        /// through the ref arguments remain.
        /// </summary>
        private void ProcessesServices(IMetaObject metaObject, LList<MTPData> data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            foreach (MTPData note in data)
            {
                try
                {
                    LList<string> sLog = note.Logs.ToLList();

                    // One helper dictionary per screen, shared by all blocks of that screen.
                    LDictionary<ushort, AbstractVisualMTPObject> dNewHelperVisualObjects = new LDictionary<ushort, AbstractVisualMTPObject>();

                    foreach (var obj in note.VisuObjects)
                    {
                        if (obj is VisualMTPFunctionBlock fb)
                        {
                            sLog.AddRange(fb.PrepareService(metaObject,
                                ref note._dInstanceName2MTPObject,
                                ref _dInstanceName2MTPObject_Global,
                                ref note._mtpObjectsDict,
                                ref dNewHelperVisualObjects));
                        }
                    }

                    foreach (var helper in dNewHelperVisualObjects)
                    {
                        note.VisuObjects.Add(helper.Value);
                    }

                    note.Logs = sLog.ToArray();
                }
                catch (Exception e)
                {
                    note.Error = string.Format(Properties.Resources.ExceptionInExportingMTPVisu, note.Visu.Name, e.Message);
                }
            }
        }

        /// <summary>
        /// Wraps SymCfgMTPObject creation for one symbol configuration variable. Any failure is
        /// rethrown with the variable's name and the kind text "SymbolConfigObject". A null
        /// variable throws ArgumentNullException before anything is created.
        /// </summary>
        private AbstractVisualMTPObject CreateMTPSymCfgObject(IMetaObject metaObject, ISymbolConfigVariable symCfgVar)
        {
            if (symCfgVar == null)
                throw new ArgumentNullException("symCfgVar");

            AbstractVisualMTPObject mtpObject = null;
            try
            {
                mtpObject = new SymCfgMTPObject(metaObject, symCfgVar);
            }
            catch (Exception e)
            {
                throw new InvalidOperationException(string.Format(Properties.Resources.ExceptionInExportingMTPObject, symCfgVar.Name, "SymbolConfigObject", e.Message));
            }
            return mtpObject;
        }

        /// <summary>
        /// Creates the object for one element from its classified type and stores it in _mtpObjects
        /// under the element id, replacing any earlier entry. Returns null for the null id. Any
        /// error is rethrown as InvalidOperationException naming the screen and instance as
        /// screen_instance, together with the element name.
        /// </summary>
        private AbstractVisualMTPObject CreateMTPVisuObject(IMetaObject metaObject, IVisualElem elem, Rectangle rectElem, string visuName, List<ObjectHelper.POU_VariableDeclaration_S> lPOU_VariableDeclarations)
        {
            if (metaObject == null)
                throw new ArgumentNullException("metaObject");
            if (elem == null)
                throw new ArgumentNullException("elem");

            AbstractVisualMTPObject mtpObject = null;
            ushort nId;

            if (elem is IVisualElem7)
                nId = (ushort)(elem as IVisualElem7).Id;
            else
                throw new InvalidDataException(Properties.Resources.ExceptionElemIDNotSet);
            try
            {
                if (nId != AbstractVisualMTPObject.MTP_NULL_OBJECT_ID)
                {
                    MTPObjectType type = GetMTPObjectTypeFromElem(elem, true);

                    // Unclassified elements, whether None or VS_Unknown, become plain visual
                    // elements through the VS_Other case instead of failing.
                    if (type == MTPObjectType.None || type == MTPObjectType.VS_Unknown)
                        type = MTPObjectType.VS_Other;

                    switch (type)
                    {
                        case MTPObjectType.VS_Image:
                            mtpObject = new VisualMTPImage(nId, rectElem.X, rectElem.Y, rectElem.Width, rectElem.Height, elem.ElementName, visuName + "_" + elem.InstanceName);
                            break;
                        // A horizontal logical line becomes a line one unit high through the
                        // vertical centre of the element, with a 21 by 21 nozzle area centred on
                        // each end. Example: element (100, 40, 200, 20) gives centre 50, a line at
                        // (100, 50, 200, 1), and nozzles at (90, 40) and (290, 40), centred on
                        // (100, 50) and (300, 50). Each end gets its own connection point id.
                        case MTPObjectType.VS_LogicalLineH:
                            {
                                //add standard nozzle size
                                int center = rectElem.Y + rectElem.Height / 2;

                                //left nozzle
                                Rectangle rectLeft = new Rectangle(rectElem.X - 10, center - 10, 21, 21);
                                int idLeft = MTPManager.UUIDManager.Instance.GenerateUniqueConnectionPointId();
                                VisuNozzleDescr left = new VisuNozzleDescr(rectLeft, VisuConnectionType.Logical, idLeft);

                                Rectangle rectRight = new Rectangle(rectElem.X + rectElem.Width - 10, center - 10, 21, 21);
                                int idRight = MTPManager.UUIDManager.Instance.GenerateUniqueConnectionPointId();
                                VisuNozzleDescr right = new VisuNozzleDescr(rectRight, VisuConnectionType.Logical, idRight);

                                VisuNozzleDescr[] nozzles = { left, right };

                                mtpObject = new VisualMTPLogicalLine(type, nId, rectElem.X, center, rectElem.Width, 1, elem.ElementName, elem.InstanceName, nozzles, VisuLineDirection.Horizontal, _mtpObjects);
                            }
                            break;
                        // Vertical variant: the line is one unit wide through the horizontal
                        // centre, and the two nozzle areas sit on the top and bottom ends.
                        case MTPObjectType.VS_LogicalLineV:
                            {
                                //add standard nozzle size
                                int center = rectElem.X + rectElem.Width / 2;

                                //left nozzle
                                Rectangle rectLeft = new Rectangle(center - 10, rectElem.Y - 10, 21, 21);
                                int idLeft = MTPManager.UUIDManager.Instance.GenerateUniqueConnectionPointId();
                                VisuNozzleDescr left = new VisuNozzleDescr(rectLeft, VisuConnectionType.Logical, idLeft);

                                Rectangle rectRight = new Rectangle(center - 10, rectElem.Y + rectElem.Height - 10, 21, 21);
                                int idRight = MTPManager.UUIDManager.Instance.GenerateUniqueConnectionPointId();
                                VisuNozzleDescr right = new VisuNozzleDescr(rectRight, VisuConnectionType.Logical, idRight);

                                VisuNozzleDescr[] nozzles = { left, right };

                                mtpObject = new VisualMTPLogicalLine(type, nId, center, rectElem.Y, 1, rectElem.Height, elem.ElementName, elem.InstanceName, nozzles, VisuLineDirection.Vertical, _mtpObjects);
                            }
                            break;
                        // Same geometry as the horizontal logical line, with measurement-type end
                        // nozzles.
                        case MTPObjectType.VS_MeasurementLineH:
                            {
                                //add standard nozzle size
                                int center = rectElem.Y + rectElem.Height / 2;

                                //left nozzle
                                Rectangle rectLeft = new Rectangle(rectElem.X - 10, center - 10, 21, 21);
                                int idLeft = MTPManager.UUIDManager.Instance.GenerateUniqueConnectionPointId();
                                VisuNozzleDescr left = new VisuNozzleDescr(rectLeft, VisuConnectionType.Measurement, idLeft);

                                Rectangle rectRight = new Rectangle(rectElem.X + rectElem.Width - 10, center - 10, 21, 21);
                                int idRight = MTPManager.UUIDManager.Instance.GenerateUniqueConnectionPointId();
                                VisuNozzleDescr right = new VisuNozzleDescr(rectRight, VisuConnectionType.Measurement, idRight);

                                VisuNozzleDescr[] nozzles = { left, right };

                                mtpObject = new VisualMTPMeasurementLine(type, nId, rectElem.X, center, rectElem.Width, 1, elem.ElementName, elem.InstanceName, nozzles, VisuLineDirection.Horizontal, _mtpObjects);
                            }
                            break;
                        // Same geometry as the vertical logical line, with measurement-type end
                        // nozzles.
                        case MTPObjectType.VS_MeasurementLineV:
                            {
                                //add standard nozzle size
                                int center = rectElem.X + rectElem.Width / 2;

                                //left nozzle
                                Rectangle rectLeft = new Rectangle(center - 10, rectElem.Y - 10, 21, 21);
                                int idLeft = MTPManager.UUIDManager.Instance.GenerateUniqueConnectionPointId();
                                VisuNozzleDescr left = new VisuNozzleDescr(rectLeft, VisuConnectionType.Measurement, idLeft);

                                Rectangle rectRight = new Rectangle(center - 10, rectElem.Y + rectElem.Height - 10, 21, 21);
                                int idRight = MTPManager.UUIDManager.Instance.GenerateUniqueConnectionPointId();
                                VisuNozzleDescr right = new VisuNozzleDescr(rectRight, VisuConnectionType.Measurement, idRight);

                                VisuNozzleDescr[] nozzles = { left, right };

                                mtpObject = new VisualMTPMeasurementLine(type, nId, center, rectElem.Y, 1, rectElem.Height, elem.ElementName, elem.InstanceName, nozzles, VisuLineDirection.Vertical, _mtpObjects);
                            }
                            break;
                        // Like the other horizontal lines, plus a middle area when the line is
                        // longer than 22 units. That area starts 11 units in from each end, is 11
                        // units high around the centre, and is described twice, once as a
                        // conduction point and once as a measurement point, each with its own id.
                        // Example: width 200 at X=100 with centre 50 gives the middle area (111,
                        // 45, 178, 11). A line of 22 units or less gets no middle nozzles.
                        case MTPObjectType.VS_ConductionLineH:
                            {
                                //add standard nozzle size
                                int center = rectElem.Y + rectElem.Height / 2;

                                //left nozzle
                                Rectangle rectLeft = new Rectangle(rectElem.X - 10, center - 10, 21, 21);
                                int idLeft = MTPManager.UUIDManager.Instance.GenerateUniqueConnectionPointId();
                                VisuNozzleDescr left = new VisuNozzleDescr(rectLeft, VisuConnectionType.Conduction, idLeft);

                                Rectangle rectRight = new Rectangle(rectElem.X + rectElem.Width - 10, center - 10, 21, 21);
                                int idRight = MTPManager.UUIDManager.Instance.GenerateUniqueConnectionPointId();
                                VisuNozzleDescr right = new VisuNozzleDescr(rectRight, VisuConnectionType.Conduction, idRight);

                                VisuNozzleDescr[] nozzles = { left, right };

                                VisuNozzleDescr[] nozzlesMeasurement = null;

                                if (rectElem.Width - 22 > 0)
                                {
                                    Rectangle rectMiddle = new Rectangle(rectElem.X + 11, center - 5, rectElem.Width - 22, 11);
                                    int idMiddle = MTPManager.UUIDManager.Instance.GenerateUniqueConnectionPointId();
                                    VisuNozzleDescr middle = new VisuNozzleDescr(rectMiddle, VisuConnectionType.Conduction, idMiddle);

                                    int idMiddle2 = MTPManager.UUIDManager.Instance.GenerateUniqueConnectionPointId();
                                    VisuNozzleDescr middle2 = new VisuNozzleDescr(rectMiddle, VisuConnectionType.Measurement, idMiddle2);

                                    nozzlesMeasurement = new VisuNozzleDescr[2] { middle, middle2 };
                                }

                                mtpObject = new VisualMTPConductionLine(type, nId, rectElem.X, center, rectElem.Width, 1, elem.ElementName, elem.InstanceName, nozzles, nozzlesMeasurement, VisuLineDirection.Horizontal, _mtpObjects);
                            }
                            break;
                        // Vertical conduction line: same rules as the horizontal one with width
                        // and height swapped, so the middle area needs a height above 22.
                        case MTPObjectType.VS_ConductionLineV:
                            {
                                //add standard nozzle size
                                int center = rectElem.X + rectElem.Width / 2;

                                //left nozzle
                                Rectangle rectLeft = new Rectangle(center - 10, rectElem.Y - 10, 21, 21);
                                int idLeft = MTPManager.UUIDManager.Instance.GenerateUniqueConnectionPointId();
                                VisuNozzleDescr left = new VisuNozzleDescr(rectLeft, VisuConnectionType.Conduction, idLeft);

                                Rectangle rectRight = new Rectangle(center - 10, rectElem.Y + rectElem.Height - 10, 21, 21);
                                int idRight = MTPManager.UUIDManager.Instance.GenerateUniqueConnectionPointId();
                                VisuNozzleDescr right = new VisuNozzleDescr(rectRight, VisuConnectionType.Conduction, idRight);

                                VisuNozzleDescr[] nozzles = { left, right };

                                VisuNozzleDescr[] nozzlesMeasurement = null;

                                if (rectElem.Height - 22 > 0)
                                {
                                    Rectangle rectMiddle = new Rectangle(center - 5, rectElem.Y + 11, 11, rectElem.Height - 22);
                                    int idMiddle = MTPManager.UUIDManager.Instance.GenerateUniqueConnectionPointId();
                                    VisuNozzleDescr middle = new VisuNozzleDescr(rectMiddle, VisuConnectionType.Conduction, idMiddle);

                                    int idMiddle2 = MTPManager.UUIDManager.Instance.GenerateUniqueConnectionPointId();
                                    VisuNozzleDescr middle2 = new VisuNozzleDescr(rectMiddle, VisuConnectionType.Measurement, idMiddle2);

                                    nozzlesMeasurement = new VisuNozzleDescr[2] { middle, middle2 };
                                }

                                mtpObject = new VisualMTPConductionLine(type, nId, center, rectElem.Y, 1, rectElem.Height, elem.ElementName, elem.InstanceName, nozzles, nozzlesMeasurement, VisuLineDirection.Vertical, _mtpObjects);
                            }
                            break;
                        // Standalone nozzle elements keep the element's rectangle and type;
                        // PrepareVisualObjects later leaves them out of the screen list.
                        case MTPObjectType.VS_MeasurementNozzle:
                        case MTPObjectType.VS_ConductionNozzle:
                        case MTPObjectType.VS_LogicalNozzle:
                            mtpObject = new VisualMTPNozzle(type, nId, rectElem.X, rectElem.Y, rectElem.Width, rectElem.Height, elem.ElementName, elem.InstanceName);
                            break;
                        // All these types become function blocks. Their nozzles and interface
                        // attributes come from the embedded visualization, and their arguments
                        // come from the frame's parameter values.
                        case MTPObjectType.VS_Bargraph_ProgressH:
                        case MTPObjectType.VS_Bargraph_ProgressHs:
                        case MTPObjectType.VS_Alarming:
                        case MTPObjectType.VS_Value_Primary_Digital:
                        case MTPObjectType.VS_Tag_Name_Dynamic:
                        case MTPObjectType.VS_Value_Label_Dynamic:
                        case MTPObjectType.VS_Value_Label_StaticPv:
                        case MTPObjectType.VS_Value_Number_DynamicFloat:
                        case MTPObjectType.VS_Value_Number_DynamicInt:
                        case MTPObjectType.VS_Value_Unit_Dynamic:
                        case MTPObjectType.VS_Analog_Input:
                        case MTPObjectType.VS_Analog_Operator:
                        case MTPObjectType.VS_Digital_Input:
                        case MTPObjectType.VS_Digital_Operator:
                        case MTPObjectType.VS_Binary_Input:
                        case MTPObjectType.VS_Binary_Operator:
                        case MTPObjectType.VS_Binary_Output:
                        case MTPObjectType.VS_String_Input:
                        case MTPObjectType.VS_Control:
                        case MTPObjectType.VS_Valve_Bistable:
                        case MTPObjectType.VS_Valve_Control:
                        case MTPObjectType.VS_Drive_Bistable:
                        case MTPObjectType.VS_Drive_Analog:
                        case MTPObjectType.VS_Analog_Output_DigitalH:
                        case MTPObjectType.VS_Totalizer:
                        case MTPObjectType.VS_Valve_Control_StaticH:
                        case MTPObjectType.VS_Fan:
                        case MTPObjectType.VS_Filter:
                        case MTPObjectType.VS_Hand_Armature:
                        case MTPObjectType.VS_Head_Exchanger:
                        case MTPObjectType.VS_Interlock:
                        case MTPObjectType.VS_Pump:
                        case MTPObjectType.VS_SinkH:
                        case MTPObjectType.VS_SourceH:
                        case MTPObjectType.VS_Strainer:
                        case MTPObjectType.VS_Vessel:
                        case MTPObjectType.VS_Service:
                        case MTPObjectType.VS_Static:
                        case MTPObjectType.VS_Stirrer:
                        case MTPObjectType.VS_Compressor:
                            {
                                // Nozzles are mapped into screen coordinates using the frame's
                                // scale; see GetNozzlesFromElem.
                                VisuNozzleDescr[] nozzles = GetNozzlesFromElem(metaObject, elem);
                                LDictionary<string, string> interfaceAttributes = ReadInterfaceAttrsFromElem(metaObject, elem);
                                // The dictionary is created case-insensitive, so the lookups of
                                // TagName, UserInstance and TagDescription below match whatever
                                // case the frame parameter used.
                                LDictionary<string, string> interfaceArgs = ReadInterfaceArgsFromElem(elem);

                                string InstanceName = "";
                                // A UserInstance argument must resolve to a declared variable
                                // along its path; otherwise the element fails with
                                // ErrorInstanceNotFound. The last variable on the path supplies
                                // its init values, which are merged into interfaceArgs, and its
                                // declared name.
                                if (interfaceArgs.ContainsKey("UserInstance"))
                                {
                                    // Prüfung auf gültigen Variablennamen (Deklaration)
                                    string UserInstance = interfaceArgs["UserInstance"];
                                    bool success = false;
                                    var listV = ObjectHelper.GetVariableDeclarationsFromPath(UserInstance, lPOU_VariableDeclarations, true, ref success);
                                    if (listV.Count() == 0 || success == false)
                                    {
                                        throw new InvalidDataException(string.Format(Properties.Resources.ErrorInstanceNotFound, UserInstance));
                                    }
                                    var lastVar = listV.Last();
                                    ObjectHelper.AddToLDictionary(ObjectHelper.ConvertPOU_VariableDeclaration_InitLists2LDictionary(lastVar, true), ref interfaceArgs);
                                    InstanceName = lastVar.m_Name;
                                }

                                if (!interfaceArgs.ContainsKey("TagName")) //no tag name was defined in the function block call
                                {
                                    if (interfaceArgs.ContainsKey("UserInstance"))
                                    {
                                        // The tag name is derived from the raw UserInstance value,
                                        // before its quotes are removed below.
                                        interfaceArgs.Add("TagName", VisualMTPFunctionBlock.TagNameFromInstanceName(interfaceArgs["UserInstance"]));
                                    }
                                    else
                                    {
                                        interfaceArgs.Add("TagName", elem.InstanceName);
                                    }
                                }

                                // Entfernen der umschließenden Anführungszeichen (TagName und UserInstance)
                                interfaceArgs["TagName"] = ObjectHelper.RemoveEncapsulatingQuotes(interfaceArgs["TagName"]);

                                // Without a UserInstance, the cleaned tag name stands in for it,
                                // so the key is always present from here on.
                                if (!interfaceArgs.ContainsKey("UserInstance"))
                                {
                                    interfaceArgs.Add("UserInstance", interfaceArgs["TagName"]);
                                }
                                interfaceArgs["UserInstance"] = ObjectHelper.RemoveEncapsulatingQuotes(interfaceArgs["UserInstance"]);

                                if (!interfaceArgs.ContainsKey("TagDescription")) //no description was defined in the function block call
                                {
                                    // The default description is the enum name, for example
                                    // VS_Pump.
                                    interfaceArgs.Add("TagDescription", type.ToString());
                                }

                                // Strips any run of leading and trailing single or double quotes,
                                // so a value wrapped in both kinds, such as '"P1"', becomes P1.
                                string stTagname = interfaceArgs["TagName"];
                                while (stTagname.StartsWith("'") || stTagname.StartsWith("\"")) stTagname = stTagname.Substring(1);
                                while (stTagname.EndsWith("'") || stTagname.EndsWith("\"")) stTagname = stTagname.Substring(0, stTagname.Length - 1);

                                // An empty tag name after stripping falls back to the declared
                                // instance name, then to the element's instance name.
                                if (stTagname == "")
                                {
                                    if (InstanceName != "")
                                    {
                                        stTagname = InstanceName;
                                    }
                                    else
                                    {
                                        stTagname = elem.InstanceName;
                                    }
                                }
                                interfaceArgs["TagName"] = stTagname;

                                string stTagdescription = interfaceArgs["TagDescription"];
                                while (stTagdescription.StartsWith("'") || stTagdescription.StartsWith("\"")) stTagdescription = stTagdescription.Substring(1);
                                while (stTagdescription.EndsWith("'") || stTagdescription.EndsWith("\"")) stTagdescription = stTagdescription.Substring(0, stTagdescription.Length - 1);

                                interfaceArgs["TagDescription"] = stTagdescription;

                                if (interfaceArgs.Count < 1)
                                {
                                    throw new InvalidDataException(Properties.Resources.ExceptionNoFBInstanceSet);
                                }

                                // Decided by the embedded visualization's name through a separate
                                // table; see GetMTPObjectExportRefIDFromElem.
                                bool bExportRefID = GetMTPObjectExportRefIDFromElem(elem, true);

                                // The block is named by the cleaned tag name, and its rotation is
                                // then set from the bare embedded visualization name.
                                var visuFB = new VisualMTPFunctionBlock(type, nId, rectElem.X, rectElem.Y, rectElem.Width, rectElem.Height, elem.ElementName, stTagname, nozzles, interfaceAttributes, interfaceArgs, metaObject, bExportRefID);

                                // Index 0 exists, because every function-block type is returned
                                // only for a frame with at least one contained visualization.
                                string stVisuName = GetVisuName(elem.FrameInformation.ContainedVisualizations[0], true);
                                visuFB.SetRotationFromName(stVisuName);

                                mtpObject = visuFB;
                            }
                            break;
                        // Icons and spacers become plain visual elements that keep their own type.
                        case MTPObjectType.VS_Icon_Interlock:
                        case MTPObjectType.VS_Icon_Opmode:
                        case MTPObjectType.VS_Icon_Permissive:
                        case MTPObjectType.VS_Icon_Status:
                        case MTPObjectType.VS_Helper_SpaceH:
                        case MTPObjectType.VS_Helper_SpaceV:
                            mtpObject = new VisualMTPVisuElem(type, nId, rectElem.X, rectElem.Y, rectElem.Width, rectElem.Height, elem.ElementName, elem.InstanceName);
                            break;
                        case MTPObjectType.VS_Other:
                            mtpObject = new VisualMTPVisuElem(type, nId, rectElem.X, rectElem.Y, rectElem.Width, rectElem.Height, elem.ElementName, elem.InstanceName);
                            break;
                        // Every type the classifier returns has a case above, so this is reached
                        // only by a type it does not currently produce.
                        default:
                            throw new InvalidDataException(Properties.Resources.ExceptionUnknownMTPObjectType);
                    }
                }
            }
            catch (Exception e)
            {
                throw new InvalidOperationException(string.Format(Properties.Resources.ExceptionInExportingMTPObject, visuName + "_" + elem.InstanceName, elem.ElementName, e.Message));
            }

            // Stored after the try block, so an object is stored only when creating it succeeded.
            if (mtpObject != null)
                _mtpObjects[nId] = mtpObject;

            return mtpObject;
        }

        #endregion

        #region Helper - GetMTPObjectTypeFromElem

        /// <summary>
        /// Classifies an element. Images become VS_Image, and any other non-frame becomes VS_Other.
        /// A frame is classified by the name of its first contained visualization. With bExternal,
        /// only a name from one of the two libraries checked in GetVisuName counts, and any other
        /// gives None; without it, the stored name is compared as it is. Known names map to a type,
        /// unknown names give VS_Unknown, and a frame without a contained visualization is
        /// VS_Other.
        /// </summary>
        private static MTPObjectType GetMTPObjectTypeFromElem(IVisualElem elem, bool bExternal)
        {
            if (elem == null) return MTPObjectType.None;

            switch (elem.ElementName)
            {
                case "Image":
                    return MTPObjectType.VS_Image;
                case "Frame":
                    if (elem.FrameInformation.ContainedVisualizations.Length > 0)
                    {
                        string stVisu = GetVisuName(elem.FrameInformation.ContainedVisualizations[0], bExternal);
                        if (string.IsNullOrEmpty(stVisu))
                        {
                            return MTPObjectType.None;
                        }

                        switch (stVisu)
                        {
                            // Several names share one type; the hAnaView and hAnaMon groups both
                            // give VS_Analog_Input.
                            case "hAnaViewValue":
                            case "hAnaViewDefault":
                            case "hAnaViewBargraph":
                            case "vAnaViewBargraph":
                                return MTPObjectType.VS_Analog_Input;

                            case "hAnaMonValue":
                            case "hAnaMonDefault":
                            case "hAnaMonBargraph":
                            case "vAnaMonBargraph":
                                return MTPObjectType.VS_Analog_Input;

                            case "hAnaManValue":
                                return MTPObjectType.VS_Analog_Operator;

                            case "hAnaManIntValue":
                                return MTPObjectType.VS_Analog_Operator;

                            case "AnaManIntOper":
                                return MTPObjectType.VS_Analog_Operator;

                            case "hDIntViewValue":
                            case "hDIntViewDefault":
                            case "hDIntViewBargraph":
                            case "vDIntViewBargraph":
                                return MTPObjectType.VS_Digital_Input;

                            case "hDIntMonValue":
                            case "hDIntMonDefault":
                            case "hDIntMonBargraph":
                            case "vDIntMonBargraph":
                                return MTPObjectType.VS_Digital_Input;

                            case "hDIntManValue":
                                return MTPObjectType.VS_Digital_Operator;

                            case "hDIntManIntValue":
                                return MTPObjectType.VS_Digital_Operator;


                            case "hBinViewValue":
                                return MTPObjectType.VS_Binary_Input;
                            case "hBinMonValue":
                                return MTPObjectType.VS_Binary_Input;

                            case "hBinManValue":
                                return MTPObjectType.VS_Binary_Operator;

                            case "hBinManIntValue":
                                return MTPObjectType.VS_Binary_Operator;

                            case "hStringViewValue":
                                return MTPObjectType.VS_String_Input;


                            case "hPIDCtrlDefault":
                                return MTPObjectType.VS_Control;


                            // The BinVlv, ThreeWayVlv and AnaVlv frame names, with and without
                            // Mon, all map to VS_Valve_Bistable.
                            case "hBinVlvValue":
                            case "vBinVlvValue":
                                return MTPObjectType.VS_Valve_Bistable;

                            case "dldrThreeWayVlvValue":
                            case "drdlThreeWayVlvValue":
                            case "ldluThreeWayVlvValue":
                            case "luldThreeWayVlvValue":
                            case "rdruThreeWayVlvValue":
                            case "rurdThreeWayVlvValue":
                            case "ulurThreeWayVlvValue":
                            case "urulThreeWayVlvValue":
                                return MTPObjectType.VS_Valve_Bistable;

                            case "hMonBinVlvValue":
                            case "vMonBinVlvValue":
                                return MTPObjectType.VS_Valve_Bistable;

                            case "dldrMonThreeWayVlvValue":
                            case "drdlMonThreeWayVlvValue":
                            case "ldluMonThreeWayVlvValue":
                            case "luldMonThreeWayVlvValue":
                            case "rdruMonThreeWayVlvValue":
                            case "rurdMonThreeWayVlvValue":
                            case "ulurMonThreeWayVlvValue":
                            case "urulMonThreeWayVlvValue":
                                return MTPObjectType.VS_Valve_Bistable;


                            case "hAnaVlvBargraph":
                            case "hAnaVlvValue":
                            case "vAnaVlvBargraph":
                            case "vAnaVlvValue":
                                return MTPObjectType.VS_Valve_Bistable;

                            case "hMonAnaVlvBargraph":
                            case "hMonAnaVlvValue":
                            case "vMonAnaVlvBargraph":
                            case "vMonAnaVlvValue":
                                return MTPObjectType.VS_Valve_Bistable;


                            // Binary drive names map to VS_Drive_Bistable and the analog drive
                            // names further down to VS_Drive_Analog, each with and without Mon.
                            case "hBinDrvMotorValue":
                            case "dBinDrvPumpValue":
                            case "lBinDrvPumpValue":
                            case "rBinDrvPumpValue":
                            case "uBinDrvPumpValue":
                                return MTPObjectType.VS_Drive_Bistable;

                            case "hMonBinDrvMotorValue":
                            case "dMonBinDrvPumpValue":
                            case "lMonBinDrvPumpValue":
                            case "rMonBinDrvPumpValue":
                            case "uMonBinDrvPumpValue":
                                return MTPObjectType.VS_Drive_Bistable;


                            case "hAnaDrvMotorValue":
                            case "dAnaDrvPumpValue":
                            case "lAnaDrvPumpValue":
                            case "rAnaDrvPumpValue":
                            case "uAnaDrvPumpValue":
                                return MTPObjectType.VS_Drive_Analog;

                            case "hMonAnaDrvMotorValue":
                            case "dMonAnaDrvPumpValue":
                            case "lMonAnaDrvPumpValue":
                            case "rMonAnaDrvPumpValue":
                            case "uMonAnaDrvPumpValue":
                                return MTPObjectType.VS_Drive_Analog;

                            case "hLockView4Default":
                                return MTPObjectType.VS_Interlock;

                            case "hLockView8Default":
                                return MTPObjectType.VS_Interlock;

                            case "hLockView16Default":
                                return MTPObjectType.VS_Interlock;

                            case "hTotalizerValue":
                                return MTPObjectType.VS_Totalizer;

                            case "hMonTotalizerValue":
                                return MTPObjectType.VS_Totalizer;

                            case "hDrvCtrlDefault":
                            case "vDrvCtrlDefault":
                            case "vDrvCtrlLinear":
                                return MTPObjectType.VS_Control;


                            case "ServicesMain":
                            case "hServiceDefault":
                                return MTPObjectType.VS_Service;


                            // The symbol names from here through the hVlv group, and the arrows
                            // further down, also become function blocks, but
                            // GetMTPObjectExportRefIDFromElem gives them false.
                            case "dCompressor":
                            case "lCompressor":
                            case "rCompressor":
                            case "uCompressor":
                                return MTPObjectType.VS_Compressor;


                            case "hFan":
                            case "dFan":
                            case "lFan":
                            case "rFan":
                            case "uFan":
                            case "hAxialFan":
                            case "dAxialFan":
                            case "lAxialFan":
                            case "rAxialFan":
                            case "uAxialFan":
                                return MTPObjectType.VS_Fan;


                            case "hStirrer":
                                return MTPObjectType.VS_Stirrer;


                            case "hSource":
                            case "hSourceLeft":
                            case "hSourceRight":
                                return MTPObjectType.VS_SourceH;

                            case "hSink":
                            case "hSinkLeft":
                            case "hSinkRight":
                                return MTPObjectType.VS_SinkH;


                            case "hVesselRound":
                            case "vVesselRound":
                            case "vVesselStirrer":
                            case "vVesselAngular":
                            case "vVesselJacket":
                            case "vVesselJacketStirrer":
                                return MTPObjectType.VS_Vessel;


                            case "hFilter":
                                return MTPObjectType.VS_Filter;


                            case "hHeatExchanger":
                                return MTPObjectType.VS_Head_Exchanger;


                            case "hStrainer":
                                return MTPObjectType.VS_Strainer;


                            case "hVlv":
                            case "vVlv":
                            case "hManVlv":
                            case "vManVlv":
                                return MTPObjectType.VS_Valve_Control_StaticH;



                            // Nozzle and line frames on a screen become nozzle and line objects.
                            // Inside an embedded visualization, GetNozzlesFromElem uses the same
                            // nozzle names to find its connection points.
                            case "ConductionNozzle":
                                return MTPObjectType.VS_ConductionNozzle;

                            case "LogicalNozzle":
                                return MTPObjectType.VS_LogicalNozzle;

                            case "MeasurementNozzle":
                                return MTPObjectType.VS_MeasurementNozzle;


                            case "hConductionLine":
                                return MTPObjectType.VS_ConductionLineH;

                            case "vConductionLine":
                                return MTPObjectType.VS_ConductionLineV;


                            case "hLogicalLine":
                                return MTPObjectType.VS_LogicalLineH;

                            case "vLogicalLine":
                                return MTPObjectType.VS_LogicalLineV;


                            case "hMeasurementLine":
                                return MTPObjectType.VS_MeasurementLineH;

                            case "vMeasurementLine":
                                return MTPObjectType.VS_MeasurementLineV;


                            case "dArrow":
                            case "lArrow":
                            case "rArrow":
                            case "uArrow":
                                return MTPObjectType.VS_Static;


                            // Intersections are treated as conduction lines, so they get the same
                            // end and middle nozzles.
                            case "hIntersection":
                                return MTPObjectType.VS_ConductionLineH;
                            case "vIntersection":
                                return MTPObjectType.VS_ConductionLineV;


                            // The label names map to function-block types, so they are resolved
                            // through UserInstance or fall back to the element's instance name for
                            // their tag.
                            case "Tagname":
                            case "StringTagname":
                                return MTPObjectType.VS_Tag_Name_Dynamic;

                            case "ValueLabel":
                            case "StringValueLabel":
                                return MTPObjectType.VS_Value_Label_Dynamic;

                            case "ValueUnit":
                            case "RightalignedValueUnit":
                                return MTPObjectType.VS_Value_Unit_Dynamic;

                            // Text and icon pieces classified VS_Unknown end up as plain visual
                            // elements in CreateMTPVisuObject.
                            case "ServiceState":
                            case "dValueText":
                            case "dValueText_12px":
                            case "dynValueString":
                            case "StringDescriptionLabel":
                            case "StringWQCLabel":
                            case "StringStateLabelSemibold":
                            case "StringServiceStateLabel":
                            case "StringServiceStep":
                            case "StringServiceState":
                                return MTPObjectType.VS_Unknown;

                            case "AlarmIcon":
                                return MTPObjectType.VS_Alarming;

                            case "RotationIcon":
                                return MTPObjectType.VS_Unknown;

                            case "StatusIconBar":
                                return MTPObjectType.VS_Icon_Status;

                            case "HelpIcon":
                            case "OpModeIcon":
                            case "SimulationIcon":
                                return MTPObjectType.VS_Unknown;


                            case "hDoubleProgressbar":
                                return MTPObjectType.VS_Bargraph_ProgressH;

                            case "hSingleCorridor":
                            case "vSingleCorridor":
                                return MTPObjectType.VS_Unknown;

                            // Transparent nozzles count as the same nozzle types as the visible
                            // ones.
                            case "ConductionNozzleTransparent":
                                return MTPObjectType.VS_ConductionNozzle;

                            case "LogicalNozzleTransparent":
                                return MTPObjectType.VS_LogicalNozzle;

                            case "MeasurementNozzleTransparent":
                                return MTPObjectType.VS_MeasurementNozzle;

                            case "FloatNumberValue":
                                return MTPObjectType.VS_Value_Number_DynamicFloat;

                            // Explicitly VS_Other, which gives the same result as an unknown name
                            // once CreateMTPVisuObject maps VS_Unknown to VS_Other.
                            case "hLicenseDefault":
                            case "Drive_Symbol_LinV":
                            case "Drive_Symbol_BallH":
                                {
                                    return MTPObjectType.VS_Other;
                                }

                            default:
                                return MTPObjectType.VS_Unknown;
                        }
                    }
                    else
                    {
                        // A frame without a contained visualization is a plain element.
                        return MTPObjectType.VS_Other;
                    }
                default:
                    return MTPObjectType.VS_Other;
            }
        }
        #endregion
        /// <summary>
        /// Maps a bare type name such as AnaView to an MTP type; the frame table maps a frame name
        /// such as hAnaViewValue to the same type. The four ProcessValueIn names give
        /// VS_ProcessValueIn, which the frame table never returns. Null or empty input gives None,
        /// and unknown names give VS_Unknown.
        /// </summary>
        internal static MTPObjectType GetMTPObjectTypeFromType(string type)
        {
            if (string.IsNullOrEmpty(type)) return MTPObjectType.None;

            switch (type)
            {
                // Kanalmodulattribute

                //IN
                case "AnaView":
                    return MTPObjectType.VS_Analog_Input;
                case "AnaMon":
                    return MTPObjectType.VS_Analog_Input;
                case "AnaMan":
                    return MTPObjectType.VS_Analog_Operator;
                case "AnaManInt":
                    return MTPObjectType.VS_Analog_Operator;
                case "DIntView":
                    return MTPObjectType.VS_Digital_Input;
                case "DIntMon":
                    return MTPObjectType.VS_Digital_Input;
                case "DIntMan":
                    return MTPObjectType.VS_Digital_Operator;
                case "DIntManInt":
                    return MTPObjectType.VS_Digital_Operator;
                case "BinView":
                    return MTPObjectType.VS_Binary_Input;
                case "BinMon":
                    return MTPObjectType.VS_Binary_Input;
                case "BinMan":
                    return MTPObjectType.VS_Binary_Operator;
                case "BinManInt":
                    return MTPObjectType.VS_Binary_Operator;
                case "StringView":
                    return MTPObjectType.VS_String_Input;

                // OUT
                case "PIDCtrl":
                    return MTPObjectType.VS_Control;
                case "BinVlv":
                    return MTPObjectType.VS_Valve_Bistable;
                case "MonBinVlv":
                    return MTPObjectType.VS_Valve_Bistable;
                case "AnaVlv": 
                    return MTPObjectType.VS_Valve_Bistable;
                case "MonAnaVlv":
                    return MTPObjectType.VS_Valve_Bistable;
                case "BinDrv":
                    return MTPObjectType.VS_Drive_Bistable;
                case "MonBinDrv":
                    return MTPObjectType.VS_Drive_Bistable;
                case "AnaDrv":
                    return MTPObjectType.VS_Drive_Analog;
                case "MonAnaDrv":
                    return MTPObjectType.VS_Drive_Analog;

                case "LockView4":
                    return MTPObjectType.VS_Interlock;
                case "LockView8":
                    return MTPObjectType.VS_Interlock;
                case "LockView16":
                    return MTPObjectType.VS_Interlock;
                case "Totalizer":
                    return MTPObjectType.VS_Totalizer;
                case "MonTotalizer":
                    return MTPObjectType.VS_Totalizer;

                case "DrvCtrl":
                    return MTPObjectType.VS_Control;

                case "ServiceControl":
                case "SimpleContinuousServiceControl":
                case "SimpleSelfCompletingServiceControl":
                    return MTPObjectType.VS_Service;

                // Element Modulattribute

                case "AnaProcessValueIn":
                case "BinProcessValueIn":
                case "DIntProcessValueIn":
                case "StringProcessValueIn":
                    return MTPObjectType.VS_ProcessValueIn;

                default:
                    return MTPObjectType.VS_Unknown;
            }
        }

        #region Helper - GetMTPObjectExportRefIDFromElem

        /// <summary>
        /// Parallel table to GetMTPObjectTypeFromElem that decides the bExportRefID flag of a
        /// function block. It is true for frames whose type there is an input, operator, valve,
        /// drive, control, interlock, totalizer, service, label or icon type, and false for the
        /// other symbols, nozzles, lines, arrows, images, non-frames and unknown names. A name
        /// added to one table but not the other falls into that table's default. A frame whose name
        /// gives an empty result returns true here, while the type table gives None for it.
        /// </summary>
        private static bool GetMTPObjectExportRefIDFromElem(IVisualElem elem, bool bExternal)
        {
            if (elem == null) return false;

            switch (elem.ElementName)
            {
                case "Image":
                    return false;
                case "Frame":
                    if (elem.FrameInformation.ContainedVisualizations.Length > 0)
                    {
                        string stVisu = GetVisuName(elem.FrameInformation.ContainedVisualizations[0], bExternal);

                        if (string.IsNullOrEmpty(stVisu))
                        {
                            return true;
                        }

                        switch (stVisu)
                        {
                            case "hAnaViewValue":
                            case "hAnaViewDefault":
                            case "hAnaViewBargraph":
                            case "vAnaViewBargraph":
                                return true;

                            case "hAnaMonValue":
                            case "hAnaMonDefault":
                            case "hAnaMonBargraph":
                            case "vAnaMonBargraph":
                                return true;

                            case "hAnaManValue":
                                return true;

                            case "hAnaManIntValue":
                                return true;

                            case "AnaManIntOper":
                                return true;

                            case "hDIntViewValue":
                            case "hDIntViewDefault":
                            case "hDIntViewBargraph":
                            case "vDIntViewBargraph":
                                return true;

                            case "hDIntMonValue":
                            case "hDIntMonDefault":
                            case "hDIntMonBargraph":
                            case "vDIntMonBargraph":
                                return true;

                            case "hDIntManValue":
                                return true;

                            case "hDIntManIntValue":
                                return true;


                            case "hBinViewValue":
                                return true;
                            case "hBinMonValue":
                                return true;

                            case "hBinManValue":
                                return true;

                            case "hBinManIntValue":
                                return true;

                            case "hStringViewValue":
                                return true;


                            case "hPIDCtrlDefault":
                                return true;


                            case "hBinVlvValue":
                            case "vBinVlvValue":
                                return true;

                            case "dldrThreeWayVlvValue":
                            case "drdlThreeWayVlvValue":
                            case "ldluThreeWayVlvValue":
                            case "luldThreeWayVlvValue":
                            case "rdruThreeWayVlvValue":
                            case "rurdThreeWayVlvValue":
                            case "ulurThreeWayVlvValue":
                            case "urulThreeWayVlvValue":
                                return true;

                            case "hMonBinVlvValue":
                            case "vMonBinVlvValue":
                                return true;

                            case "dldrMonThreeWayVlvValue":
                            case "drdlMonThreeWayVlvValue":
                            case "ldluMonThreeWayVlvValue":
                            case "luldMonThreeWayVlvValue":
                            case "rdruMonThreeWayVlvValue":
                            case "rurdMonThreeWayVlvValue":
                            case "ulurMonThreeWayVlvValue":
                            case "urulMonThreeWayVlvValue":
                                return true;


                            case "hAnaVlvBargraph":
                            case "hAnaVlvValue":
                            case "vAnaVlvBargraph":
                            case "vAnaVlvValue":
                                return true;

                            case "hMonAnaVlvBargraph":
                            case "hMonAnaVlvValue":
                            case "vMonAnaVlvBargraph":
                            case "vMonAnaVlvValue":
                                return true;


                            case "hBinDrvMotorValue":
                            case "dBinDrvPumpValue":
                            case "lBinDrvPumpValue":
                            case "rBinDrvPumpValue":
                            case "uBinDrvPumpValue":
                                return true;

                            case "hMonBinDrvMotorValue":
                            case "dMonBinDrvPumpValue":
                            case "lMonBinDrvPumpValue":
                            case "rMonBinDrvPumpValue":
                            case "uMonBinDrvPumpValue":
                                return true;


                            case "hAnaDrvMotorValue":
                            case "dAnaDrvPumpValue":
                            case "lAnaDrvPumpValue":
                            case "rAnaDrvPumpValue":
                            case "uAnaDrvPumpValue":
                                return true;

                            case "hMonAnaDrvMotorValue":
                            case "dMonAnaDrvPumpValue":
                            case "lMonAnaDrvPumpValue":
                            case "rMonAnaDrvPumpValue":
                            case "uMonAnaDrvPumpValue":
                                return true;

                            case "hLockView4Default":
                                return true;

                            case "hLockView8Default":
                                return true;

                            case "hLockView16Default":
                                return true;

                            case "hTotalizerValue":
                                return true;

                            case "hMonTotalizerValue":
                                return true;

                            case "hDrvCtrlDefault":
                            case "vDrvCtrlDefault":
                            case "vDrvCtrlLinear":
                                return true;


                            case "ServicesMain":
                            case "hServiceDefault":
                                return true;


                            // From here on, the static symbols return false.
                            case "dCompressor":
                            case "lCompressor":
                            case "rCompressor":
                            case "uCompressor":
                                return false;


                            case "hFan":
                            case "dFan":
                            case "lFan":
                            case "rFan":
                            case "uFan":
                            case "hAxialFan":
                            case "dAxialFan":
                            case "lAxialFan":
                            case "rAxialFan":
                            case "uAxialFan":
                                return false;


                            case "hStirrer":
                                return false;

                            case "hSource":
                            case "hSourceLeft":
                            case "hSourceRight":
                                return false;

                            case "hSink":
                            case "hSinkLeft":
                            case "hSinkRight":
                                return false;

                            case "hVesselRound":
                            case "vVesselRound":
                            case "vVesselStirrer":
                            case "vVesselAngular":
                            case "vVesselJacket":
                            case "vVesselJacketStirrer":
                                return false;

                            case "hFilter":
                                return false;

                            case "hHeatExchanger":
                                return false;

                            case "hStrainer":
                                return false;


                            case "hVlv":
                            case "vVlv":
                            case "hManVlv":
                            case "vManVlv":
                                return false;



                            // Nozzles, lines, arrows and intersections are false as well.
                            case "ConductionNozzle":
                                return false;

                            case "LogicalNozzle":
                                return false;

                            case "MeasurementNozzle":
                                return false;


                            case "hConductionLine":
                                return false;

                            case "vConductionLine":
                                return false;


                            case "hLogicalLine":
                                return false;

                            case "vLogicalLine":
                                return false;


                            case "hMeasurementLine":
                                return false;

                            case "vMeasurementLine":
                                return false;


                            case "dArrow":
                            case "lArrow":
                            case "rArrow":
                            case "uArrow":
                                return false;


                            case "hIntersection":
                                return false;
                            case "vIntersection":
                                return false;


                            // Labels, text pieces and icons return true again.
                            case "Tagname":
                            case "StringTagname":
                                return true;

                            case "ValueLabel":
                            case "StringValueLabel":
                                return true;

                            case "ValueUnit":
                            case "RightalignedValueUnit":
                                return true;

                            case "ServiceState":
                            case "dValueText":
                            case "dValueText_12px":
                            case "dynValueString":
                            case "StringDescriptionLabel":
                            case "StringWQCLabel":
                            case "StringStateLabelSemibold":
                            case "StringServiceStateLabel":
                            case "StringServiceStep":
                            case "StringServiceState":
                                return true;

                            case "AlarmIcon":
                                return true;

                            case "RotationIcon":
                                return true;

                            case "StatusIconBar":
                                return true;

                            case "HelpIcon":
                            case "OpModeIcon":
                            case "SimulationIcon":
                                return true;


                            case "hDoubleProgressbar":
                                return true;

                            case "hSingleCorridor":
                            case "vSingleCorridor":
                                return true;

                            case "ConductionNozzleTransparent":
                                return false;

                            case "LogicalNozzleTransparent":
                                return false;

                            case "MeasurementNozzleTransparent":
                                return false;

                            case "FloatNumberValue":
                                return true;

                            case "hLicenseDefault":
                            case "Drive_Symbol_LinV":
                            case "Drive_Symbol_BallH":
                                {
                                    return false;
                                }

                            // Unknown names are false.
                            default:
                                return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                default:
                    return false;
            }
        }
        #endregion

        #region Help - Visu GetName

        /// <summary>
        /// Returns the bare visualization name. With bExternal, the input must be exactly
        /// "library.name", with the library being one of the two listed. The name comes back with
        /// one trailing underscore removed, so "&lt;library&gt;.hFan_" gives hFan, while "hFan__"
        /// would keep one underscore. Any other form, such as another library or a name with two
        /// dots, gives an empty string. Without bExternal, the input comes back unchanged.
        /// </summary>
        private static string GetVisuName(string stContainedVisu, bool bExternal)
        {
            string result = string.Empty;

            if (bExternal)
            {
                string[] splits = stContainedVisu.Split('.');
                if (splits.Length == 2 && (splits[0] == "ZalleviaPAToolkit" || splits[0] == "ZalleviaPAToolkitCustom"))
                {
                    result = splits[1];

                    // Strip last "_" off...
                    if (result.EndsWith("_"))
                    {
                        result = result.Substring(0, result.Length - 1);
                    }

                }
            }
            else
            {
                result = stContainedVisu;
            }

            return result;
        }
        #endregion

        #region Helper - GetObjectIdFromInstanceName

        /// <summary>
        /// Returns the id of the first element on the screen whose instance name matches exactly.
        /// It returns nDefault for a null screen, a null or empty name, or no match.
        /// </summary>
        private static ushort GetObjectIdFromInstanceName(IVisualObject visu, string stInstanceName, ushort nDefault)
        {
            if (visu == null) return nDefault;

            if (stInstanceName == null) return nDefault;

            if (stInstanceName == string.Empty) return nDefault;
            if (stInstanceName.Length == 0) return nDefault;

            foreach (IVisualElem12 elem in visu.VisualElemList)
            {
                if (elem.InstanceName == stInstanceName)
                    return (ushort)elem.Id;
            }

            return nDefault;
        }

        #endregion

        #region Helper - GetScaleTypeFromElem
        /// <summary>
        /// Reads the element's m_nIsotropicType member as text. A missing member gives an empty
        /// string, and a present member with an empty value gives ANISOTROPIC.
        /// </summary>
        private static string GetScaleTypeFromElem(IVisualElem12 elem)
        {
            if (elem == null)
                return string.Empty;

            IVisualElemMember member = elem.GetVisualElemMember("m_nIsotropicType", true, null);

            if (member != null)
            {
                string stType = VisuHelper.GetStringFromVisualElemMemberString(member, "ANISOTROPIC");
                if (stType == string.Empty)
                    stType = "ANISOTROPIC";
                return stType;
            }
            return string.Empty;
        }
        #endregion
        #region Helper - GetPosFromElem
        /// <summary>
        /// Returns the element's rectangle. For a frame, it is replaced by the embedded
        /// visualization's element named export_rect (in any case), mapped into screen coordinates.
        /// The scale per axis is frame size divided by embedded visualization size, and the result
        /// is rounded. Example: a frame at (200, 100) sized 100 by 50 on an embedded visualization
        /// of 200 by 100 gives scale 0.5, so export_rect at (20, 10) sized 160 by 80 becomes (210,
        /// 105, 80, 40). Without such an element, or when the embedded visualization is not found,
        /// the frame's own rectangle is returned.
        /// </summary>
        private static Rectangle GetRectangleForElem(IMetaObject moVisuMgr, IVisualElem elem)
        {

            Rectangle rect = new Rectangle();
            elem.GetRect(ref rect, true, true);

            if (moVisuMgr == null || elem == null)
                return rect;

            if (elem.ElementName != "Frame")
                return rect;

            // Without a primary project no lookup is made, and the plain rectangle is used.
            if (APEnvironment.Engine.Projects.PrimaryProject == null)
            {
                return rect;
            }
            if (elem.FrameInformation.ContainedVisualizations.Length > 0)
            {
                string visu = elem.FrameInformation.ContainedVisualizations[0];

                try
                {

                    string stScaleType = GetScaleTypeFromElem((IVisualElem12)elem);

                    int nProject;
                    Guid guidVisu;

                    // The embedded visualization is looked up from the parent of moVisuMgr, which
                    // in this class is the object passed to Export.
                    if (APEnvironment.CreateVisualizationAlgorithmHelper().FindVisualization(visu, moVisuMgr.ProjectHandle, moVisuMgr.ParentObjectGuid, out nProject, out guidVisu))
                    {
                        IMetaObject moVisuInfo = APEnvironment.ObjectMgr.GetObjectToRead(nProject, guidVisu);

                        if (moVisuInfo != null)
                        {
                            IVisualObject pVisuInfo = moVisuInfo.Object as IVisualObject;
                            if (pVisuInfo == null)
                                throw new InvalidDataException("moVisu is no IVisualObject.");

                            Size sizeExternalVisu = pVisuInfo.Size;

                            Rectangle rectVisuSource = new Rectangle();
                            elem.GetRect(ref rectVisuSource, true, true);

                            float fDiffX = (float)rectVisuSource.Width / (float)sizeExternalVisu.Width;
                            float fDiffY = (float)rectVisuSource.Height / (float)sizeExternalVisu.Height;

                            IVisualElem[] lstElems = pVisuInfo.VisualElemList.Cast<IVisualElem>().ToArray();

                            List<IVisualElem> lstPotentialExportElems = new List<IVisualElem>();

                            // Top-level elements are searched. For elements classified VS_Other
                            // that have nested elements, those nested ones are searched too;
                            // nesting deeper than one level is not.
                            foreach (IVisualElem subelem in lstElems)
                            {
                                lstPotentialExportElems.Add(subelem);

                                if (GetMTPObjectTypeFromElem(subelem, false) == MTPObjectType.VS_Other &&
                                    subelem is IVisualElem5 &&
                                    (subelem as IVisualElem5).NestedElements != null)
                                {
                                    lstPotentialExportElems.AddRange((subelem as IVisualElem5).NestedElements);
                                }
                            }

                            foreach (IVisualElem subelem in lstPotentialExportElems)
                            {
                                // The first match in list order wins; ToLower makes the name
                                // comparison case-insensitive.
                                if (subelem.InstanceName.ToLower() == "export_rect")
                                {
                                    Rectangle rectElem = new Rectangle();
                                    subelem.GetRect(ref rectElem, true, true);
                                    rect = new Rectangle((int)Math.Round(rectVisuSource.X + rectElem.X * fDiffX),
                                        (int)Math.Round(rectVisuSource.Y + rectElem.Y * fDiffY),
                                        (int)Math.Round(rectElem.Width * fDiffX),
                                        (int)Math.Round(rectElem.Height * fDiffY));
                                    break;
                                }
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return rect;
        }

        /// <summary>
        /// Collects the nozzle elements of a frame's embedded visualization, at top level and one
        /// level of nesting as in GetRectangleForElem, and maps each into screen coordinates using
        /// the frame's scale. Classification uses bExternal false, so names are compared as stored.
        /// A non-frame, a missing primary project or an embedded visualization that is not found
        /// gives an empty array. Nozzles keep the order of the element list.
        /// </summary>
        private static VisuNozzleDescr[] GetNozzlesFromElem(IMetaObject moVisuMgr, IVisualElem elem)
        {
            List<VisuNozzleDescr> lstNozzles = new List<VisuNozzleDescr>();

            if (moVisuMgr == null || elem == null)
                return lstNozzles.ToArray();

            if (elem.ElementName != "Frame")
                return lstNozzles.ToArray();

            if (APEnvironment.Engine.Projects.PrimaryProject == null)
            {
                return lstNozzles.ToArray();
            }
            if (elem.FrameInformation.ContainedVisualizations.Length > 0)
            {
                string visu = elem.FrameInformation.ContainedVisualizations[0];

                try
                {
                    string stScaleType = GetScaleTypeFromElem((IVisualElem12)elem);

                    int nProject;
                    Guid guidVisu;

                    if (APEnvironment.CreateVisualizationAlgorithmHelper().FindVisualization(visu, moVisuMgr.ProjectHandle, moVisuMgr.ParentObjectGuid, out nProject, out guidVisu))
                    {
                        IMetaObject moVisuInfo = APEnvironment.ObjectMgr.GetObjectToRead(nProject, guidVisu);

                        if (moVisuInfo != null)
                        {
                            IVisualObject pVisuInfo = moVisuInfo.Object as IVisualObject;
                            if (pVisuInfo == null)
                                throw new InvalidDataException("moVisu is no IVisualObject.");

                            Size sizeExternalVisu = pVisuInfo.Size;

                            Rectangle rectVisuSource = new Rectangle();
                            elem.GetRect(ref rectVisuSource, true, true);

                            float fDiffX = (float)rectVisuSource.Width / (float)sizeExternalVisu.Width;
                            float fDiffY = (float)rectVisuSource.Height / (float)sizeExternalVisu.Height;

                            IVisualElem[] lstElems = pVisuInfo.VisualElemList.Cast<IVisualElem>().ToArray();

                            List<IVisualElem> lstPotentialExportElems = new List<IVisualElem>();

                            foreach (IVisualElem subelem in lstElems)
                            {
                                lstPotentialExportElems.Add(subelem);

                                if (GetMTPObjectTypeFromElem(subelem, false) == MTPObjectType.VS_Other &&
                                    subelem is IVisualElem5 &&
                                    (subelem as IVisualElem5).NestedElements != null)
                                {
                                    lstPotentialExportElems.AddRange((subelem as IVisualElem5).NestedElements);
                                }
                            }

                            // Only the three nozzle types add entries; every other element is
                            // ignored.
                            foreach (IVisualElem subelem in lstPotentialExportElems)
                            {
                                switch (GetMTPObjectTypeFromElem(subelem, false))
                                {
                                    case MTPObjectType.VS_LogicalNozzle:
                                        AddNewNozzle(lstNozzles, subelem, VisuConnectionType.Logical, rectVisuSource.X, rectVisuSource.Y, fDiffX, fDiffY);
                                        break;
                                    case MTPObjectType.VS_MeasurementNozzle:
                                        AddNewNozzle(lstNozzles, subelem, VisuConnectionType.Measurement, rectVisuSource.X, rectVisuSource.Y, fDiffX, fDiffY);
                                        break;
                                    case MTPObjectType.VS_ConductionNozzle:
                                        AddNewNozzle(lstNozzles, subelem, VisuConnectionType.Conduction, rectVisuSource.X, rectVisuSource.Y, fDiffX, fDiffY);
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return lstNozzles.ToArray();
        }

        /// <summary>
        /// Maps a nozzle element's rectangle from the embedded visualization into the frame's
        /// coordinates. The position is scaled and shifted by the frame origin, the size is scaled,
        /// and each value is truncated toward zero rather than rounded. Example: (20, 10, 21, 21)
        /// with scale 0.5 and origin (200, 100) gives (210, 105, 10, 10), since 10.5 truncates to
        /// 10. Each call draws a new connection point id, and a null list or element adds nothing.
        /// </summary>
        internal static void AddNewNozzle(List<VisuNozzleDescr> lstNozzles, IVisualElem nozzle, VisuConnectionType type, int xCurrent, int yCurrent, float fScaleX, float fScaleY)
        {
            if (lstNozzles == null)
                return;

            if (nozzle == null)
                return;

            Rectangle rectMeasurementSubElem = new Rectangle();
            nozzle.GetRect(ref rectMeasurementSubElem, true, true);

            //remap rectangle to current coord system
            rectMeasurementSubElem.X = (int)(rectMeasurementSubElem.X * fScaleX) + xCurrent;
            rectMeasurementSubElem.Y = (int)(rectMeasurementSubElem.Y * fScaleY) + yCurrent;
            rectMeasurementSubElem.Width = (int)(rectMeasurementSubElem.Width * fScaleX);
            rectMeasurementSubElem.Height = (int)(rectMeasurementSubElem.Height * fScaleY);

            int uniqueID = MTPManager.UUIDManager.Instance.GenerateUniqueConnectionPointId();

            VisuNozzleDescr nozzleDescr = new VisuNozzleDescr(rectMeasurementSubElem, type, uniqueID);

            lstNozzles.Add(nozzleDescr);
        }
        #endregion

        #region Helper - VisuHelper.ReadInterfaceAttrsFromElem

        /// <summary>
        /// Reads name and value attribute pairs from the interface declaration text of the frame's
        /// embedded visualization. A line counts when it contains both "attribute" and ":=" and
        /// splits on single quotes into exactly five parts; part 1 is the key and part 3 the value.
        /// Example: {attribute 'Type' := 'AnaView'} gives Type = AnaView. The first occurrence of a
        /// key wins, keys are case-insensitive, and lines with more or fewer quotes are skipped.
        /// </summary>
        private static LDictionary<string, string> ReadInterfaceAttrsFromElem(IMetaObject moVisuMgr, IVisualElem elem)
        {
            LDictionary<string, string> interfaceVars = new LDictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

            if (moVisuMgr == null || elem == null)
                return interfaceVars;

            if (elem.ElementName != "Frame")
                return interfaceVars;

            if (APEnvironment.Engine.Projects.PrimaryProject == null)
            {
                return interfaceVars;
            }
            if (elem.FrameInformation.ContainedVisualizations.Length > 0)
            {
                string visu = elem.FrameInformation.ContainedVisualizations[0];

                int nProject;
                Guid guidVisu;

                if (APEnvironment.CreateVisualizationAlgorithmHelper().FindVisualization(visu, moVisuMgr.ProjectHandle, moVisuMgr.ParentObjectGuid, out nProject, out guidVisu))
                {
                    IMetaObject moVisu = APEnvironment.ObjectMgr.GetObjectToRead(nProject, guidVisu);

                    if (moVisu != null)
                    {
                        IVisualObject visuExt = moVisu.Object as IVisualObject;

                        // Splitting on '\n' leaves the '\r' of CRLF text in the last part, which
                        // is never used as key or value.
                        string[] lstLines = visuExt.Interface.Text.Split('\n');

                        // Parse Attributes
                        for (int i = 0; i < lstLines.Length; i++)
                        {
                            string line = lstLines[i];
                            if (line.Contains("attribute") && line.Contains(":="))
                            {
                                string[] vars = lstLines[i].Split('\'');

                                if (vars.Length == 5)
                                {
                                    if (!interfaceVars.ContainsKey(vars[1]))
                                    {
                                        interfaceVars.Add(vars[1], vars[3]);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return interfaceVars;
        }

        /// <summary>
        /// Reads the frame's parameter values. For each referenced visualization with
        /// IVisualFrameReferenceParameters2, every basic-type node with a non-null value is added
        /// as its name and value.ToString(); other nodes and null values are skipped. Keys are
        /// case-insensitive, and values keep any quotes they have, which CreateMTPVisuObject strips
        /// from TagName, UserInstance and TagDescription. A non-frame, or frame information without
        /// IVisualFrameInfo4, gives an empty dictionary.
        /// </summary>
        private static LDictionary<string, string> ReadInterfaceArgsFromElem(IVisualElem elem)
        {
            LDictionary<string, string> interfaceVars = new LDictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            
            if (elem == null)
                return interfaceVars;

            if (elem.ElementName != "Frame")
                return interfaceVars;

            if (!(elem.FrameInformation is IVisualFrameInfo4 visuInfo))
                return interfaceVars;

            foreach (var refVisu in visuInfo.ReferencedVisualizations)
            {
                if (refVisu.Parameters is IVisualFrameReferenceParameters2 ipar)
                {
                    foreach (var args in ipar.VisualizationNode.Cast<ITypeNode>())
                    {
                        string name = args.Name;
                        if (args is IBasicTypeNode arg)
                        {
                            object value = arg.Value;
                            if (value != null)
                            {
                                interfaceVars.Add(name.ToString(), value.ToString());
                            }
                        }
                    }
                }
            }

            return interfaceVars;
        }
        #endregion
        #endregion
    }
}
