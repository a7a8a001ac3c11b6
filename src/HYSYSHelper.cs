/*
 * Builds a HYSYS simulation case from a parsed P2 object tree in two phases. SetP2Tree walks the
 * P2 tree and files each converted object into the HYSYSTree lists and the shared g_Map. It then
 * repairs the logical model: a default fluid package, side columns, column-internal streams,
 * reference streams, and recycles at tear streams found by the external dotear.exe tool.
 * SetHYSYSCase then drives the HYSYS application over COM: fluid packages, components and reaction
 * sets first, then streams and unit operations in a fixed order, then global defines, a save and
 * column runs. SetP2Tree must run before SetHYSYSCase; UninitHYSYS releases the COM objects and
 * empties the tree.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Linq;
using System.Runtime.InteropServices;

using Common;
using HYSYSObjects;
using P2Objects;
using P2DataMapResult;
using HYSYS = Aspentech.HYSYS;

namespace HYSYSHelper
{
    public partial class HYSYSHelper
    {
        /// <summary>
        /// Logical model shared by both phases: SetP2Tree and the fix-up steps fill its
        /// _BasicManager and _PFDObject lists, SetHYSYSCase and the converters read them, and
        /// UninitHYSYS replaces it with an empty tree.
        /// </summary>
        public HYSYSTree _HYSYSTree { get; set; }
        /// <summary>
        /// HYSYS application COM object; InitHYSYS creates it on first use and reuses it on later
        /// runs until UninitHYSYS releases it and sets it back to null.
        /// </summary>
        private HYSYS.Application _AppHYSYS = null;
        /// <summary>
        /// Simulation case that receives every converted object; nearly every COM write in this
        /// class goes through it or its basis manager, so several methods return early when it is
        /// null.
        /// </summary>
        private HYSYS.SimulationCase _SimCase = null;
        /// <summary>
        /// Main flowsheet of _SimCase, reread on every InitHYSYS call; material streams, operations
        /// and SetOps are added here, and energy streams are searched here.
        /// </summary>
        private HYSYS.Flowsheet _FlowSheet = null;
        /// <summary>
        /// Scratch folder under the user temp path; GetStreamsInfo writes Streams.dat here and
        /// dotear.exe writes CutResults.dat here, and GetCutStreams deletes both after reading.
        /// </summary>
        private readonly String _tempMvFolder = System.IO.Path.GetTempPath() + "~ConverterApTemp";
        /// <summary>
        /// HYSYS fluid packages created by CreatFluidPackage, except a "Steam84Pkg" one;
        /// SetThermoEnthalpyAndDensity adjusts exactly these, and UninitHYSYS releases each one and
        /// clears the list.
        /// </summary>
        private readonly List<HYSYS.FluidPackage> _FluidPackages = new List<HYSYS.FluidPackage>();
        /// <summary>
        /// Result of the activity-property import in SetThermoProperty; SetHYSYSCase passes it to
        /// the component converter, so SetThermoProperty must run before that converter is built.
        /// </summary>
        private Boolean _ImportSuccess = false;

        #region Public method
        /// <summary>
        /// Constructer.
        /// </summary>
        public HYSYSHelper()
        {
            // The scratch folder is created up front, so GetStreamsInfo can open Streams.dat later
            // without checking for the directory.
            if (!System.IO.Directory.Exists(_tempMvFolder))
            {
                System.IO.Directory.CreateDirectory(_tempMvFolder);
            }
            _HYSYSTree = new HYSYSTree();
        }

        /// <summary>
        /// Convert HYSYS to P2.
        /// </summary>
        public void SetHYSYSCase()
        {
            // First phase sets up the basis in a fixed order: application and case, fluid
            // packages, components, enthalpy and density options, then reaction sets. The
            // component converter needs the packages and _ImportSuccess from SetThermoProperty,
            // and the enthalpy step works only on packages already collected in _FluidPackages.
            try
            {
                // Creates or reuses the application and case; if this throws before _SimCase
                // exists, the catch below returns and nothing else is converted.
                InitHYSYS();
                SetThermoProperty(_HYSYSTree._BasicManager.Packages);
                // Each converter does its work in its constructor; the object is not kept.
                new HYSYSComponentConverter(_SimCase, _FluidPackages, _HYSYSTree._BasicManager.Components, _HYSYSTree._BasicManager.Packages, _ImportSuccess);
                SetThermoEnthalpyAndDensity(_HYSYSTree._BasicManager.Packages);
                // Reaction sets receive the default package name that CheckProperty settled during
                // SetP2Tree.
                new HYSYSReactionSetConverter(_SimCase.BasisManager, _HYSYSTree._BasicManager.HYSYSRXSets, _HYSYSTree._BasicManager.Packages.DefaultMehodeName);
            }
            catch (Exception ex)
            {
                DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.Error, ex.Message);
                // A failure after the case exists is only logged, and conversion carries on with
                // whatever the basis step managed to build.
                if (null == _SimCase)
                {
                    return;
                }
            }
            // If the basis manager is still in a basis change after the first phase, the flowsheet
            // steps wait until CanEndBasisChange is true: the user is asked to fix the issues and
            // press OK, and Cancel ends the conversion without the completion message.
            if (_SimCase.BasisManager.IsChangingBasis)
            {
                try
                {
                    while (!_SimCase.BasisManager.CanEndBasisChange)
                    {
                        MessageBoxResult result = MessageBox.Show("You can not leave basic manager, please correct the issues manually and select OK to continue, cancel to stop model conversion.", P2Globalization.GetString("P2Convert"), MessageBoxButton.OKCancel, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
                        if (result == MessageBoxResult.Cancel)
                        {
                            return;
                        }
                    }
                    // Leaves the basis change; any exception from the checks or from ending the
                    // change is shown to the user and ends the conversion.
                    _SimCase.BasisManager.EndBasisChange();
                }
                catch (Exception)
                {
                    MessageBox.Show(P2Globalization.GetString("BasicManagerInitalizeError"), P2Globalization.GetString("P2Convert"), MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
                    return;
                }
            }
            try
            {
                // Filled by each HYSYSDistillationColumnConverter through ref; the collected
                // column back doors are run only after the case has been saved at the end of this
                // block.
                Dictionary<string, HYSYS.BackDoor> Columnlist = new Dictionary<string, HYSYS.BackDoor>();

                // Streams are created before any unit operation, so the converters below can
                // connect to material streams that already exist by name.
                AddStreams();

                // Scans for a heat exchanger mapped for HX_RIG handling; when one exists while the
                // HYSYS heat-exchanger option is on, the user is warned and the warning is logged,
                // but conversion continues.
                bool hasHX_RIG = false;
                foreach (var p2HX in _HYSYSTree._PFDObject.HYSYSHeatExchanges)
                {
                    if (p2HX.MapForHXRIG == true)
                    {
                        hasHX_RIG = true;
                        break;
                    }
                }
                if (hasHX_RIG && Options.IsHYSYSHeaterExchanger)
                {
                    MessageBox.Show(P2Globalization.GetString("HCurveNotWorkMessage"),
                                        P2Globalization.GetString("P2Convert"), MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
                    DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.Warning, P2Globalization.GetString("HCurveNotWorkMessage"));
                }

                // Unit operations are created type by type in this fixed order. Each converter
                // works in its constructor; only the heat-exchanger, compressor and expander
                // converters are disposed right away.
                foreach (HYSYSColumn column in _HYSYSTree._PFDObject.HYSYSColumns)
                {
                    new HYSYSDistillationColumnConverter(_SimCase, column, ref Columnlist);
                }

                foreach (HYSYSMixer mixer in _HYSYSTree._PFDObject.HYSYSMixers)
                {
                    new HYSYSMixerConverter(_SimCase, mixer);
                }

                foreach (HYSYSFiredHeater Fy in _HYSYSTree._PFDObject.HYSYSFiredHeaters)
                {
                    new HYSYSFiredHeaterConverter(_SimCase, Fy);
                }

                foreach (HYSYSLNGHeatExchanger lng in _HYSYSTree._PFDObject.HYSYSLNGHXs)
                {
                    new HYSYSLNGHeatExchangerConverter(_SimCase, lng);
                }

                foreach (HYSYSHeatExchanger HX in _HYSYSTree._PFDObject.HYSYSHeatExchanges)
                {
                    // The third argument is the inverse of the same HYSYS heat-exchanger option
                    // tested by the warning above.
                    new HYSYSHeatExchangerConverter(_SimCase, HX, !Options.IsHYSYSHeaterExchanger).Dispose();
                }

                foreach (HYSYSCompressor Comp in _HYSYSTree._PFDObject.HYSYSCompressors)
                {
                    new HYSYSCompressorConverter(_SimCase, Comp).Dispose();
                }

                foreach (HYSYSExpander Expander in _HYSYSTree._PFDObject.HYSYSExpanders)
                {
                    new HYSYSExpanderConverter(_SimCase, Expander).Dispose();
                }

                foreach (HYSYSValve Valve in _HYSYSTree._PFDObject.HYSYSValves)
                {
                    new HYSYSValveConverter(_SimCase, Valve);
                }

                foreach (HYSYSPump Pump in _HYSYSTree._PFDObject.HYSYSPumps)
                {
                    new HYSYSPumpConverter(_SimCase, Pump);
                }

                foreach (HYSYSConversionReactor ConvReactor in _HYSYSTree._PFDObject.HYSYSConversionReactors)
                {
                    new HYSYSConversionReactorConverter(_SimCase, ConvReactor);
                }

                foreach (HYSYSEquilibriumReactor EquilReactor in _HYSYSTree._PFDObject.HYSYSEquilibriumReactors)
                {
                    new HYSYSEquilibriumReactorConverter(_SimCase, EquilReactor);
                }

                foreach (HYSYSGibbsReactor GibbsReactor in _HYSYSTree._PFDObject.HYSYSGibbsReactors)
                {
                    new HYSYSGibbsReactorConverter(_SimCase, GibbsReactor);
                }

                foreach (HYSYSPipe Pipe in _HYSYSTree._PFDObject.HYSYSPipes)
                {
                    new HYSYSPipeConverter(_SimCase, Pipe);
                }

                foreach (HYSYSPlugFlowReactor PFR in _HYSYSTree._PFDObject.HYSYSPFReactors)
                {
                    new HYSYSPlugFlowReactorConverter(_SimCase, PFR);
                }

                foreach (HYSYSAirCooler Air in _HYSYSTree._PFDObject.HYSYSAirCoolers)
                {
                    // Air coolers get the inverse of the HYSYS air-cooler option, in the same way
                    // heat exchangers get the inverse of theirs.
                    new HYSYSAirCoolerConverter(_SimCase, Air, !Options.IsHYSYSAirCooler);
                }

                foreach (HYSYSCSTReactor CSTR in _HYSYSTree._PFDObject.HYSYSCSTReactors)
                {
                    new HYSYSCSTReactorConverter(_SimCase, CSTR);
                }

                foreach (HYSYSSeparator Sep in _HYSYSTree._PFDObject.HysysSeparators)
                {
                    new SeparatorConverter(_SimCase, Sep);
                }

                foreach (HYSYSRecycle Recycle in _HYSYSTree._PFDObject.HYSYSRecycles)
                {
                    new HYSYSRecycleConverter(_SimCase, Recycle);
                }
                foreach (HYSYSSplitter Splitter in _HYSYSTree._PFDObject.HYSYSSplitters)
                {
                    new HYSYSSplitterConverter(_SimCase, Splitter);
                }
                foreach (var Splitter in _HYSYSTree._PFDObject.HYSYSComponentSplitters)
                {
                    new HYSYSComponentSplitterConverter(_SimCase, Splitter);
                }

                foreach (var Cutter in _HYSYSTree._PFDObject.HYSYSCutters)
                {
                    new HYSYSCutterConverter(_SimCase, Cutter);
                }

                // Exactly one path ties referencing streams to their reference streams: the
                // balance-and-set path, or SetRefStreamUsingMutipleStream, which adds valves or
                // exchangers between them.
                if (Options.IsBalanceStreamRef)
                {
                    SetRefStreamUsingBalanceAndSet();
                }
                else
                {
                    SetRefStreamUsingMutipleStream();
                }

                // Runs after all converters, so every StreamCutterOp in the flowsheet exists when
                // its transfer basis is set.
                SetCutterTransferBasis();

                // Global defines name unit operations and energy streams, so they can only be
                // wired once every operation above exists in the flowsheet.
                AddGlobalDefine();

                // Utilities such as property tables and phase envelopes are converted from the
                // whole tree after the defines.
                new HYSYSUtilityConverter(_SimCase, _HYSYSTree);

                HYSYS.BackDoor fsBackDoor = _FlowSheet as HYSYS.BackDoor;
                // Asks HYSYS through the flowsheet back door to auto-position every object on the
                // drawing before saving.
                fsBackDoor.SendBackDoorMessage("PFDMgrObject.400:AutoPositionAll");

                // Saves to an .hsc next to the input file; the solver variable is set to 0 and the
                // columns are run only afterwards, so the saved file holds the case as built
                // before those two steps.
                SaveHYSYSCaseBeforeSolving();

                (fsBackDoor.get_BackDoorVariable("SolverObject.400:Attribute.300").Variable as HYSYS.InternalRealVariable).Value = 0;

                // Sends the "Run" message to each column back door the column converters
                // collected, one message per column.
                foreach (var key in Columnlist.Keys)
                {
                    Columnlist[key].SendBackDoorMessage("Run");
                }
            }
            catch (Exception ex)
            {
                DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.Error, ex.Message);
            }
            finally
            {
                // Logged whenever the second phase is entered, even after an exception in it; the
                // early returns before it skip this message.
                var debugMessage = string.Format(P2Globalization.GetString("ConvertingCompleted"));
                DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.Warning, debugMessage);
            }
        }
        #endregion

        /// <summary>
        /// Saves the case next to the P2 input file, using the input name with its last four
        /// characters replaced by ".hsc". For example "model.inp" becomes "model.hsc". If that file
        /// exists, the user chooses: Yes closes any open case with the same full name and
        /// overwrites it; No opens a save-as dialog in HYSYS. Any exception is logged as
        /// SaveCaseError and conversion goes on.
        /// </summary>
        private void SaveHYSYSCaseBeforeSolving()
        {
            try
            {
                //save hsc
                string fullFileName = P2BaseObject.P2InputFileName.Trim();
                // Strips exactly four characters, matching a three-letter extension with its dot;
                // a name shorter than four characters throws and ends up in the catch below.
                fullFileName = fullFileName.Remove(fullFileName.Length - 4);
                fullFileName = fullFileName + ".hsc";
                if (System.IO.File.Exists(fullFileName))
                {
                    // Yes is also the default button of this prompt.
                    if (MessageBoxResult.Yes == MessageBox.Show(string.Format(P2Globalization.GetString("FileExists"), fullFileName),
                        P2Globalization.GetString("P2Convert"), MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.Yes, MessageBoxOptions.DefaultDesktopOnly))
                    {

                        // The open case whose FullName equals the target path, if any, is closed
                        // before overwriting; only the first match is closed.
                        foreach (HYSYS.SimulationCase simCase in _AppHYSYS.SimulationCases)
                        {
                            if (fullFileName.Equals(simCase.FullName))
                            {
                                simCase.Close(true, fullFileName);
                                break;
                            }
                        }
                        _SimCase.SaveAs(fullFileName);

                        DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.Warning, string.Format(P2Globalization.GetString("ReplaceCaseNote"), fullFileName));
                    }
                    else
                    {
                        // On No, the application back door opens its own save-as dialog and the
                        // user picks the path.
                        HYSYS.BackDoor backDoor = _AppHYSYS as HYSYS.BackDoor;

                        var ff = _SimCase.FullName;

                        backDoor.SendBackDoorMessage("SaveDocumentAs");

                        // FullName is compared before and after the dialog: an unchanged name is
                        // reported as not saved, a new one is logged with its path.
                        if (_SimCase.FullName == ff)
                        {
                            DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.Warning, P2Globalization.GetString("CaseNotSavedNote"));
                        }
                        else
                        {
                            DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.Warning, string.Format(P2Globalization.GetString("SavedCaseNote"), _SimCase.FullName));
                        }
                    }
                }
                else
                {
                    // No file exists yet, so the case is saved without asking.
                    _SimCase.SaveAs(fullFileName);

                    DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.Warning, string.Format(P2Globalization.GetString("SavedCaseNote"), fullFileName));
                }
            }
            catch (Exception)
            {
                // Errors from trimming the name, closing a case or saving all end here; the caller
                // continues without a saved file.
                var debugMessage = string.Format(P2Globalization.GetString("SaveCaseError"));
                DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.Error, debugMessage);
            }
        }

        /// <summary>
        /// intflase hysys.
        /// </summary>
        private void InitHYSYS()
        {
            // The application object is created once from the ProgID "HYSYS.Application.<n>", with
            // n taken from HYSYSVersionNumber; later calls reuse it.
            if (null == _AppHYSYS)
            {
                System.Type HYSYForm = System.Type.GetTypeFromProgID(String.Format("HYSYS.Application.{0}", HYSYSVersionNumber.versionNumber));
                _AppHYSYS = (Activator.CreateInstance(HYSYForm) as HYSYS.Application);
            }
            // The application window is made visible on every call, including when the object is
            // reused.
            _AppHYSYS.Visible = true;

            if (null == _SimCase)
            {
                // A new case is created only when none exists; Activate runs on every call so this
                // case is the active one.
                _SimCase = new HYSYS.SimulationCaseClass();
            }
            _SimCase.Activate();

            // The flowsheet is reread each time, so _FlowSheet always belongs to the current
            // _SimCase.
            _FlowSheet = _SimCase.Flowsheet;

            // A configuration variable is set to 1 through the flowsheet back door before any
            // stream or operation is added.
            HYSYS.BackDoor fsBackDoor = _FlowSheet as HYSYS.BackDoor;
            (fsBackDoor.get_BackDoorVariable("/ConfigMgr.100:ExtraData.1.389(StreamConnect)").Variable as HYSYS.InternalRealVariable).Value = 1;
        }

        /// <summary>
        /// Convert P2 objects tree structure into H2O.
        /// </summary>
        /// <param name="objTree">P2 objects tree</param>
        public void SetP2Tree(P2BaseObject objTree)
        {
            // A null tree leaves the logical model untouched.
            if (null == objTree)
            {
                return;
            }
            // Only the root's children are passed to convert, which recurses from there. The
            // fix-up steps after the walk run in a fixed order because each relies on the stream
            // and column lists left by the one before; any exception stops the remaining steps and
            // is only logged.
            try
            {

                ///P2 Tree to HYSYS Tree
                foreach (P2BaseObject childObj in objTree.Children)
                {
                    if (null != childObj)
                    {
                        convert(childObj);
                    }
                }

                ///The issues for converting.
                AddPseudoStreamToLogicTree();

                // Settles the fluid packages first, adding an auto-created "SRK" package when none
                // usable came from the P2 tree, so later steps always find a packages object.
                CheckProperty();

                // Side strippers and rectifiers are attached to their parent columns before the
                // feed and product split, which only walks the main column list.
                ResetSideStripperAndSideRectifier();

                // Column-internal streams are dropped from the global list here, so AddStreams and
                // GetStreamsInfo never see them.
                SeparateColumnMainFeedsProducts();

                SeparateColumnSpecsAndDefines();

                // Flags reactions whose reactor uses an activity property; it relies on the
                // default package name CheckProperty set above.
                SetLogicReactionsActivityProperty();

                // Must run before the two reference steps below: in one branch it moves the
                // reference to a new stream and gives the original stream a splitter source, which
                // keeps it out of both steps.
                SetRefStreamSpliterForRate();

                // Referencing streams that have a source take missing conditions and the
                // composition from their reference stream.
                CopyRefStreamInfoForHaveSouceStream();

                // Sourceless referencing streams then borrow the reference stream's source;
                // streams given a source here were not seen by the copy step above.
                SetNoSourceRefStreamSource();

                // Tear streams are computed last, so the stream file given to dotear.exe includes
                // every stream added above; a null or empty result adds no recycle.
                string[] cutStreams = GetCutStreams();
                if (cutStreams != null && cutStreams.Length != 0)
                {
                    HandleRecycles(cutStreams);
                }
            }
            catch (Exception ex)
            {
                DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.Error, ex.Message);
            }
        }

        /// <summary>
        /// Adds a splitter for each sourceless stream that has both a reference stream and a rate,
        /// fed from the reference so the rate can be set on a splitter outlet. Returns at once when
        /// no stream names a reference.
        /// </summary>
        private void SetRefStreamSpliterForRate()
        {
            bool haveRate = false;
            foreach (var stream in _HYSYSTree._PFDObject.Streams)
            {
                if (!string.IsNullOrEmpty(stream.RefStream))
                {
                    haveRate = true;
                    break;
                }
            }

            if (!haveRate)
            {
                return;
            }
            if (_HYSYSTree._PFDObject.Streams != null)
            {
                // Indexed loop because the else branch appends streams to this same list; an
                // appended stream is reached later but has no rate, so it is not processed again.
                for (int i = 0; i < _HYSYSTree._PFDObject.Streams.Count; i++)
                {
                    var stream = _HYSYSTree._PFDObject.Streams[i];

                    if (!string.IsNullOrEmpty(stream.RefStream))
                    {
                        foreach (var rateStream in _HYSYSTree._PFDObject.Streams)
                        {
                            if (rateStream.Stream == stream.RefStream)
                            {
                                break;
                            }
                        }

                        // Only sourceless streams with a rate are handled here; other referencing
                        // streams are left to the later reference steps.
                        if (stream.Source == null && stream.Rate != null)
                        {
                            var splitter = new HYSYSSplitter();
                            splitter.UID = NameHelper.CreateName(false, "Ref_Spliter");
                            // With no temperature or pressure and the balance option off, the
                            // splitter takes the reference stream in and sends out this stream
                            // plus an extra outlet. The stream keeps its reference and is marked,
                            // so SetRefStreamUsingMutipleStream adds no valve for it.
                            if (stream.Temp == null && stream.Pressure == null && !Common.Options.IsBalanceStreamRef)
                            {
                                splitter.InletStreams.Add(stream.RefStream);
                                splitter.OutletStreams.Add(stream.Stream);
                                string outletStreanName = NameHelper.CreateName(true, "_Ref");
                                splitter.OutletStreams.Add(outletStreanName);

                                stream.IsRateHaveBeenSet = true;
                            }
                            else
                            {
                                // Otherwise a new stream takes over this stream's temperature,
                                // pressure and reference and feeds the splitter. This stream loses
                                // them, becomes a splitter outlet and is flagged, so AddStreams
                                // still writes its rate although it now has a source.
                                string refStreamName = NameHelper.CreateName(true, "_Ref");

                                var stream1 = new HYSYSStream();

                                stream1.Stream = refStreamName;
                                stream1.Rate = null;
                                stream1.Temp = stream.Temp;
                                stream1.Pressure = stream.Pressure;
                                stream1.Destination = splitter;
                                // The copied source is always null, because this branch only runs
                                // for sourceless streams.
                                stream1.Source = stream.Source;
                                stream1.RefStream = stream.RefStream;

                                stream.Temp = null;
                                stream.Pressure = null;
                                stream.Source = splitter;
                                // With its reference cleared and a source set, this stream is
                                // skipped by CopyRefStreamInfoForHaveSouceStream and
                                // SetNoSourceRefStreamSource.
                                stream.RefStream = string.Empty;
                                stream.IsNeedSetRateForRefStream = true;

                                splitter.InletStreams.Add(refStreamName);
                                splitter.OutletStreams.Add(stream.Stream);
                                string tempStreanName = NameHelper.CreateName(true, "_Ref");
                                splitter.OutletStreams.Add(tempStreanName);
                                splitter.ConvertNotes.Add(string.Format(P2Globalization.GetString("Helper_HandleRefStream"), stream.Stream, stream.RefStream));
                                _HYSYSTree._PFDObject.Streams.Add(stream1);
                            }
                            // The splitter is added in both branches; SetHYSYSCase later converts
                            // it with the other splitters.
                            _HYSYSTree._PFDObject.HYSYSSplitters.Add(splitter);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Falls back to one auto-created "SRK" EOS package when packages are missing, have no
        /// property names, or have both EOS and activity lists present but empty; each unconverted
        /// property name is logged first. Then, with no default name set and exactly one package in
        /// total, that package becomes the default. Other mixes leave the default name empty.
        /// </summary>
        private void CheckProperty()
        {
            if (_HYSYSTree._BasicManager.Packages == null || _HYSYSTree._BasicManager.Packages.AllPropertyNames == null || _HYSYSTree._BasicManager.Packages.AllPropertyNames.Count == 0 ||
                (_HYSYSTree._BasicManager.Packages.EOSFluidPackages != null && _HYSYSTree._BasicManager.Packages.EOSFluidPackages.Count == 0 &&
                _HYSYSTree._BasicManager.Packages.ActivityFluidPackages != null && _HYSYSTree._BasicManager.Packages.ActivityFluidPackages.Count == 0))
            {
                if (_HYSYSTree._BasicManager.Packages != null && _HYSYSTree._BasicManager.Packages.AllPropertyNames != null)
                {
                    foreach (string propName in _HYSYSTree._BasicManager.Packages.AllPropertyNames)
                    {
                        string debugText = string.Format(P2Globalization.GetString("P2ThermoNotConverted"), propName);
                        DebugPrint.OutputDebugString(DebugLevel.Info, WarningLevel.Issue, debugText);
                    }
                }
                // The whole packages object is replaced, so anything it held is dropped;
                // IsAtuoCreatedDefault lets SetThermoProperty skip this package when the case
                // already has packages.
                _HYSYSTree._BasicManager.Packages = new HYSYSFluidPackages();
                _HYSYSTree._BasicManager.Packages.EOSFluidPackages = new List<HYSYSFluidPackage>();
                HYSYSFluidPackage defaultPkg = new HYSYSFluidPackage("SRK", false, true, "SRK", null, null, "SRK");
                _HYSYSTree._BasicManager.Packages.EOSFluidPackages.Add(defaultPkg);
                _HYSYSTree._BasicManager.Packages.DefaultMehodeName = "SRK";
                _HYSYSTree._BasicManager.Packages.AllPropertyNames.Add("SRK");
                _HYSYSTree._BasicManager.Packages.IsAtuoCreatedDefault = true;
            }
            // Example: one EOS package with an empty name and ThomoKey "K1", and no activity
            // package, gets the name "K1" and becomes the default "K1".
            if (string.IsNullOrEmpty(_HYSYSTree._BasicManager.Packages.DefaultMehodeName))
            {
                if (_HYSYSTree._BasicManager.Packages.EOSFluidPackages != null && _HYSYSTree._BasicManager.Packages.EOSFluidPackages.Count == 1 && _HYSYSTree._BasicManager.Packages.ActivityFluidPackages != null && _HYSYSTree._BasicManager.Packages.ActivityFluidPackages.Count == 0)
                {
                    if (string.IsNullOrEmpty(_HYSYSTree._BasicManager.Packages.EOSFluidPackages[0].FluidPackageName))
                    {
                        _HYSYSTree._BasicManager.Packages.DefaultMehodeName = _HYSYSTree._BasicManager.Packages.EOSFluidPackages[0].ThomoKey;
                        _HYSYSTree._BasicManager.Packages.EOSFluidPackages[0].FluidPackageName = _HYSYSTree._BasicManager.Packages.EOSFluidPackages[0].ThomoKey;
                    }
                    else
                    {
                        _HYSYSTree._BasicManager.Packages.DefaultMehodeName = _HYSYSTree._BasicManager.Packages.EOSFluidPackages[0].FluidPackageName;
                    }
                    return;
                }
                else if (_HYSYSTree._BasicManager.Packages.EOSFluidPackages != null && _HYSYSTree._BasicManager.Packages.EOSFluidPackages.Count == 0 && _HYSYSTree._BasicManager.Packages.ActivityFluidPackages != null && _HYSYSTree._BasicManager.Packages.ActivityFluidPackages.Count == 1)
                {
                    if (string.IsNullOrEmpty(_HYSYSTree._BasicManager.Packages.ActivityFluidPackages[0].FluidPackageName))
                    {
                        _HYSYSTree._BasicManager.Packages.DefaultMehodeName = _HYSYSTree._BasicManager.Packages.ActivityFluidPackages[0].ThomoKey;
                        _HYSYSTree._BasicManager.Packages.ActivityFluidPackages[0].FluidPackageName = _HYSYSTree._BasicManager.Packages.ActivityFluidPackages[0].ThomoKey;
                    }
                    else
                    {
                        _HYSYSTree._BasicManager.Packages.DefaultMehodeName = _HYSYSTree._BasicManager.Packages.ActivityFluidPackages[0].FluidPackageName;
                    }
                    return;
                }
            }
        }
        /// <summary>
        /// Convert P2 object into H2O.
        /// </summary>
        /// <param name="p2Obj">P2 object</param>
        private void convert(P2BaseObject p2Obj)
        {
            //Convert to H2O objects
            HYSYSBaseObject[] hysysObjs = p2Obj.Convert2HYSYSObj();
            // Marks the P2 object as processed right after its HYSYS objects are produced, before
            // they are filed.
            p2Obj.SetConvertStatus();

            //Assigned to Global list, according to object type. 
            if (null != hysysObjs)
            {
                // Each HYSYS object is filed by its exact runtime type; GetType() equality means a
                // subclass of a listed type matches no branch. Filed objects are also registered
                // in g_Map under a typed key: "UNITOPERATION\<UID>", "STREAM\<name>",
                // "REACTIONSET\<ID>" or "FluidPackages", which later lookups such as
                // RemoveColumnInternalStream rely on.
                foreach (var hysysObj in hysysObjs)
                {
                    if (hysysObj.GetType() == typeof(HYSYSTitle))//it also is HYSYSBaseObject type
                    {
                        // Title, components and packages are single slots, so a later object of
                        // the same type replaces an earlier one.
                        _HYSYSTree._BasicManager.Title = hysysObj as HYSYSTitle;
                    }
                    else if (hysysObj.GetType() == typeof(HYSYSComponent))
                    {
                        _HYSYSTree._BasicManager.Components = hysysObj as HYSYSComponent;
                    }
                    else if (hysysObj.GetType() == typeof(HYSYSFluidPackages))
                    {
                        _HYSYSTree._BasicManager.Packages = hysysObj as HYSYSFluidPackages;

                        string key = string.Format("FluidPackages");
                        {
                            HYSYSBaseObject.g_Map.Add(key, _HYSYSTree._BasicManager.Packages);
                        }
                    }
                    else if (hysysObj.GetType() == typeof(HYSYSReactionSet))
                    {
                        HYSYSReactionSet RXSet = hysysObj as HYSYSReactionSet;
                        _HYSYSTree._BasicManager.HYSYSRXSets.Add(RXSet);
                        // Reaction sets are keyed by ID rather than UID.
                        string key = string.Format("REACTIONSET\\{0}", RXSet.ID);
                        {
                            HYSYSBaseObject.g_Map.Add(key, RXSet);
                        }

                    }
                    else if (hysysObj.GetType() == typeof(HYSYSCompressor))
                    {
                        HYSYSCompressor Compressor = hysysObj as HYSYSCompressor;
                        _HYSYSTree._PFDObject.HYSYSCompressors.Add(Compressor);
                        string key = string.Format("UNITOPERATION\\{0}", Compressor.UID);
                        {
                            HYSYSBaseObject.g_Map.Add(key, Compressor);
                        }
                    }
                    else if (hysysObj.GetType() == typeof(HYSYSExpander))
                    {
                        HYSYSExpander Expander = hysysObj as HYSYSExpander;
                        _HYSYSTree._PFDObject.HYSYSExpanders.Add(Expander);
                        string key = string.Format("UNITOPERATION\\{0}", Expander.UID);
                        {
                            HYSYSBaseObject.g_Map.Add(key, Expander);
                        }
                    }
                    else if (hysysObj.GetType() == typeof(HYSYSSeparator))
                    {
                        HYSYSSeparator Separator = hysysObj as HYSYSSeparator;
                        _HYSYSTree._PFDObject.HysysSeparators.Add(Separator);
                        string key = string.Format("UNITOPERATION\\{0}", Separator.UID);
                        {
                            HYSYSBaseObject.g_Map.Add(key, Separator);
                        }
                    }
                    else if (hysysObj.GetType() == typeof(HYSYSFiredHeater))
                    {
                        HYSYSFiredHeater Fy = hysysObj as HYSYSFiredHeater;
                        _HYSYSTree._PFDObject.HYSYSFiredHeaters.Add(Fy);
                        string key = string.Format("UNITOPERATION\\{0}", Fy.UID);
                        {
                            HYSYSBaseObject.g_Map.Add(key, Fy);
                        }
                    }
                    else if (hysysObj.GetType() == typeof(HYSYSLNGHeatExchanger))
                    {
                        HYSYSLNGHeatExchanger lng = hysysObj as HYSYSLNGHeatExchanger;
                        _HYSYSTree._PFDObject.HYSYSLNGHXs.Add(lng);
                        string key = string.Format("UNITOPERATION\\{0}", lng.UID);
                        {
                            HYSYSBaseObject.g_Map.Add(key, lng);
                        }
                    }
                    else if (hysysObj.GetType() == typeof(HYSYSHeatExchanger))
                    {
                        HYSYSHeatExchanger exchanger = hysysObj as HYSYSHeatExchanger;
                        _HYSYSTree._PFDObject.HYSYSHeatExchanges.Add(exchanger);
                        string key = string.Format("UNITOPERATION\\{0}", exchanger.UID);
                        {
                            HYSYSBaseObject.g_Map.Add(key, exchanger);
                        }
                    }
                    else if (hysysObj.GetType() == typeof(HYSYSMixer))
                    {
                        HYSYSMixer mixer = hysysObj as HYSYSMixer;
                        _HYSYSTree._PFDObject.HYSYSMixers.Add(mixer);
                        string key = string.Format("UNITOPERATION\\{0}", mixer.UID);
                        {
                            HYSYSBaseObject.g_Map.Add(key, mixer);
                        }
                    }
                    else if (hysysObj.GetType() == typeof(HYSYSStream))
                    {
                        HYSYSStream stream = hysysObj as HYSYSStream;
                        _HYSYSTree._PFDObject.Streams.Add(stream);
                        // Unnamed streams still join the stream list but get no g_Map entry.
                        if (!string.IsNullOrEmpty(stream.Stream))
                        {
                            string key = string.Format("STREAM\\{0}", stream.Stream);
                            {
                                HYSYSBaseObject.g_Map.Add(key, stream);
                            }
                        }
                    }
                    else if (hysysObj.GetType() == typeof(HYSYSSplitter))
                    {
                        HYSYSSplitter splitter = hysysObj as HYSYSSplitter;
                        _HYSYSTree._PFDObject.HYSYSSplitters.Add(splitter);
                        string key = string.Format("UNITOPERATION\\{0}", splitter.UID);
                        {
                            HYSYSBaseObject.g_Map.Add(key, splitter);
                        }
                    }
                    else if (hysysObj.GetType() == typeof(HYSYSValve))
                    {
                        HYSYSValve valve = hysysObj as HYSYSValve;
                        _HYSYSTree._PFDObject.HYSYSValves.Add(valve);
                        string key = string.Format("UNITOPERATION\\{0}", valve.UID);
                        {
                            HYSYSBaseObject.g_Map.Add(key, valve);
                        }
                    }
                    else if (hysysObj.GetType() == typeof(HYSYSPump))
                    {
                        HYSYSPump pump = hysysObj as HYSYSPump;
                        _HYSYSTree._PFDObject.HYSYSPumps.Add(pump);
                        string key = string.Format("UNITOPERATION\\{0}", pump.UID);
                        {
                            HYSYSBaseObject.g_Map.Add(key, pump);
                        }
                    }
                    else if (hysysObj.GetType() == typeof(HYSYSConversionReactor))
                    {
                        HYSYSConversionReactor ConvReactor = hysysObj as HYSYSConversionReactor;
                        _HYSYSTree._PFDObject.HYSYSConversionReactors.Add(ConvReactor);
                        string key = string.Format("UNITOPERATION\\{0}", ConvReactor.UID);
                        {
                            HYSYSBaseObject.g_Map.Add(key, ConvReactor);
                        }
                    }
                    else if (hysysObj.GetType() == typeof(HYSYSEquilibriumReactor))
                    {
                        HYSYSEquilibriumReactor EquilReactor = hysysObj as HYSYSEquilibriumReactor;
                        _HYSYSTree._PFDObject.HYSYSEquilibriumReactors.Add(EquilReactor);
                        string key = string.Format("UNITOPERATION\\{0}", EquilReactor.UID);
                        {
                            HYSYSBaseObject.g_Map.Add(key, EquilReactor);
                        }
                    }
                    else if (hysysObj.GetType() == typeof(HYSYSGibbsReactor))
                    {
                        HYSYSGibbsReactor GibbsReactor = hysysObj as HYSYSGibbsReactor;
                        _HYSYSTree._PFDObject.HYSYSGibbsReactors.Add(GibbsReactor);
                        string key = string.Format("UNITOPERATION\\{0}", GibbsReactor.UID);
                        {
                            HYSYSBaseObject.g_Map.Add(key, GibbsReactor);
                        }
                    }
                    else if (hysysObj.GetType() == typeof(HYSYSPlugFlowReactor))
                    {
                        HYSYSPlugFlowReactor PlugFlowRe = hysysObj as HYSYSPlugFlowReactor;
                        _HYSYSTree._PFDObject.HYSYSPFReactors.Add(PlugFlowRe);
                        string key = string.Format("UNITOPERATION\\{0}", PlugFlowRe.UID);
                        {
                            HYSYSBaseObject.g_Map.Add(key, PlugFlowRe);
                        }
                    }
                    else if (hysysObj.GetType() == typeof(HYSYSCSTReactor))
                    {
                        HYSYSCSTReactor CSTR = hysysObj as HYSYSCSTReactor;
                        _HYSYSTree._PFDObject.HYSYSCSTReactors.Add(CSTR);
                        string key = string.Format("UNITOPERATION\\{0}", CSTR.UID);
                        {
                            HYSYSBaseObject.g_Map.Add(key, CSTR);
                        }
                    }
                    else if (hysysObj.GetType() == typeof(HYSYSColumn))
                    {
                        HYSYSColumn column = hysysObj as HYSYSColumn;
                        string key = string.Format("UNITOPERATION\\{0}", column.UID);
                        {
                            HYSYSBaseObject.g_Map.Add(key, column);
                        }
                        // Columns are sorted by the prefix of IDENTIFICATION into main columns,
                        // side strippers and side rectifiers; one with none of these prefixes is
                        // registered in g_Map but joins no list.
                        if (column.IDENTIFICATION.StartsWith(CUnitOperation.COLUMN))
                        {
                            _HYSYSTree._PFDObject.HYSYSColumns.Add(column);
                        }
                        else if (column.IDENTIFICATION.StartsWith(CUnitOperation.SIDESTRIPPER))
                        {
                            _HYSYSTree._PFDObject.HYSYSSideStrippers.Add(column);
                        }
                        else if (column.IDENTIFICATION.StartsWith(CUnitOperation.SIDERECTIFIER))
                        {
                            _HYSYSTree._PFDObject.HYSYSSideRectifiers.Add(column);
                        }
                    }
                    else if (hysysObj.GetType() == typeof(HYSYSPipe))
                    {
                        HYSYSPipe pipe = hysysObj as HYSYSPipe;
                        _HYSYSTree._PFDObject.HYSYSPipes.Add(pipe);
                        string key = string.Format("UNITOPERATION\\{0}", pipe.UID);
                        {
                            HYSYSBaseObject.g_Map.Add(key, pipe);
                        }
                    }
                    else if (hysysObj.GetType() == typeof(HYSYSAirCooler))
                    {
                        HYSYSAirCooler Air = hysysObj as HYSYSAirCooler;
                        _HYSYSTree._PFDObject.HYSYSAirCoolers.Add(Air);
                        string key = string.Format("UNITOPERATION\\{0}", Air.UID);
                        {
                            HYSYSBaseObject.g_Map.Add(key, Air);
                        }
                    }
                    else if (hysysObj.GetType() == typeof(HYSYSRecycle))
                    {
                        HYSYSRecycle Recycle = hysysObj as HYSYSRecycle;
                        _HYSYSTree._PFDObject.HYSYSRecycles.Add(Recycle);
                        string key = string.Format("UNITOPERATION\\{0}", Recycle.UID);
                        {
                            HYSYSBaseObject.g_Map.Add(key, Recycle);
                        }
                    }
                    else if (hysysObj.GetType() == typeof(HYSYSPropertyTableUtility))
                    {
                        HYSYSPropertyTableUtility PropertyTableUtility = hysysObj as HYSYSPropertyTableUtility;
                        _HYSYSTree._PFDObject.HYSYSPropertyTableUtilitys.Add(PropertyTableUtility);
                        string key = string.Format("UNITOPERATION\\{0}", PropertyTableUtility.UID);
                        {
                            HYSYSBaseObject.g_Map.Add(key, PropertyTableUtility);
                        }
                    }
                    else if (hysysObj.GetType() == typeof(HYSYSHydrateUtility))
                    {
                        HYSYSHydrateUtility HydrateUilty = hysysObj as HYSYSHydrateUtility;
                        _HYSYSTree._PFDObject.HYSYSHydrateUtilitys.Add(HydrateUilty);
                        string key = string.Format("UNITOPERATION\\{0}", HydrateUilty.UID);
                        {
                            HYSYSBaseObject.g_Map.Add(key, HydrateUilty);
                        }
                    }
                    else if (hysysObj.GetType() == typeof(HYSYSPhaseEnvelope))
                    {
                        HYSYSPhaseEnvelope PhaseEnvelope = hysysObj as HYSYSPhaseEnvelope;
                        _HYSYSTree._PFDObject.HYSYSPhaseEnvelopes.Add(PhaseEnvelope);
                        string key = string.Format("UNITOPERATION\\{0}", PhaseEnvelope.UID);
                        {
                            HYSYSBaseObject.g_Map.Add(key, PhaseEnvelope);
                        }
                    }
                    else if (hysysObj.GetType() == typeof(HYSYSDerpessureUtility))
                    {
                        HYSYSDerpessureUtility DerpessureU = hysysObj as HYSYSDerpessureUtility;
                        _HYSYSTree._PFDObject.HYSYSDerpessureUtilitys.Add(DerpessureU);
                        string key = string.Format("UNITOPERATION\\{0}", DerpessureU.UID);
                        {
                            HYSYSBaseObject.g_Map.Add(key, DerpessureU);
                        }
                    }
                    else if (hysysObj.GetType() == typeof(HYSYSComponentSplitter))
                    {
                        var splitter = hysysObj as HYSYSComponentSplitter;
                        _HYSYSTree._PFDObject.HYSYSComponentSplitters.Add(splitter);
                        string key = string.Format("UNITOPERATION\\{0}", splitter.UID);
                        {
                            HYSYSBaseObject.g_Map.Add(key, splitter);
                        }
                    }
                    else if (hysysObj.GetType() == typeof(HYSYSCutter))
                    {
                        var pipe = hysysObj as HYSYSCutter;
                        _HYSYSTree._PFDObject.HYSYSCutters.Add(pipe);
                        string key = string.Format("UNITOPERATION\\{0}", pipe.UID);
                        {
                            HYSYSBaseObject.g_Map.Add(key, pipe);
                        }
                    }
                }
            }

            // Children are converted after their parent's objects are filed, so the walk is
            // depth-first in child order.
            foreach (var child in p2Obj.Children)
            {
                if (null != child)
                {
                    // A stream calculator whose bConvert is false is skipped together with its
                    // whole subtree; only a note is logged.
                    if (child.GetType() == typeof(P2StreamCalculator))
                    {
                        P2StreamCalculator stcalculator = child as P2StreamCalculator;
                        if (stcalculator.bConvert)
                        {
                            convert(child);
                        }
                        else
                        {
                            DebugPrint.OutputDebugString(DebugLevel.Warning, WarningLevel.Issue, string.Format(P2Globalization.GetString("STCALNotConverted_2"), stcalculator.UID));
                        }
                    }
                    else
                    {
                        convert(child);
                    }
                }
            }
        }

        /// <summary>
        /// Reset side stripper and side rectifier for column
        /// </summary>
        private void ResetSideStripperAndSideRectifier()
        {
            // Each column claims the side strippers and rectifiers fed by one of its outlet
            // streams; claimed ones leave the global lists, so no later column can claim them
            // again.
            foreach (HYSYSColumn column in _HYSYSTree._PFDObject.HYSYSColumns)
            {
                column.SIDESTRIPPERS = FindSideStripper(column.OutletStreams);
                column.SIDERECTIFIERS = FindSideRectifier(column.OutletStreams);
            }
        }

        /// <summary>
        /// Runs only when packages exist and either some package has an activity property or the
        /// EOS uses the activity path; each reactor's reactions are then checked against the
        /// reactor's own fluid package.
        /// </summary>
        private void SetLogicReactionsActivityProperty()
        {
            try
            {
                if (_HYSYSTree._BasicManager.Packages == null || (!_HYSYSTree._BasicManager.Packages.HasAspenPlusActivityProperty && !_HYSYSTree._BasicManager.Packages.IsEOSUsingAspenPlus))
                {
                    return;
                }
                // Any exception, such as a reactor without a reaction set, ends the whole pass
                // silently; reactors after the failing one keep their flags unchanged.
                foreach (HYSYSPlugFlowReactor PFR in _HYSYSTree._PFDObject.HYSYSPFReactors)
                {
                    SetReactionThemoIsAspenPlus(PFR.FluidPackage, PFR.ReactionSet.HYSYSReactions);
                }

                foreach (HYSYSEquilibriumReactor EquilR in _HYSYSTree._PFDObject.HYSYSEquilibriumReactors)
                {
                    SetReactionThemoIsAspenPlus(EquilR.FluidPackage, EquilR.ReactionSet.HYSYSReactions);
                }

                foreach (HYSYSConversionReactor ConvertReactor in _HYSYSTree._PFDObject.HYSYSConversionReactors)
                {
                    SetReactionThemoIsAspenPlus(ConvertReactor.FluidPackage, ConvertReactor.ReactionSet.HYSYSReactions);
                }

                foreach (HYSYSGibbsReactor GibbsReactor in _HYSYSTree._PFDObject.HYSYSGibbsReactors)
                {
                    SetReactionThemoIsAspenPlus(GibbsReactor.FluidPackage, GibbsReactor.ReactionSet.HYSYSReactions);
                }

                foreach (HYSYSCSTReactor CSTR in _HYSYSTree._PFDObject.HYSYSCSTReactors)
                {
                    SetReactionThemoIsAspenPlus(CSTR.FluidPackage, CSTR.ReactionSet.HYSYSReactions);
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Sets IsAspenPlusProperty on a reaction when the reactor's package name contains any key
        /// of P2ToHYSYSThomoMap.ActivityProperties. A reactor with no package of its own falls back
        /// to the default: its reactions are flagged when a default name exists and some key is not
        /// an EOS package name. Flags are only ever set here, never cleared.
        /// </summary>
        private void SetReactionThemoIsAspenPlus(string reactorfluidPackage, List<HYSYSReaction> oHYSYSReactions)
        {
            string DefaultkFluidPackageName = _HYSYSTree._BasicManager.Packages.DefaultMehodeName;

            List<string> EOSFluidPackages = new List<string>();
            // EOS package names are gathered once per call for the default-package test below.
            foreach (var eos in _HYSYSTree._BasicManager.Packages.EOSFluidPackages)
            {
                EOSFluidPackages.Add(eos.FluidPackageName);
            }

            foreach (HYSYSReaction reaction in oHYSYSReactions)
            {
                foreach (KeyValuePair<string, string> pair in P2ToHYSYSThomoMap.ActivityProperties)
                {
                    string strTemp = pair.Key;

                    // Substring test: a reactor package named "XK1" matches a key "K1".
                    if (!string.IsNullOrEmpty(reactorfluidPackage) && reactorfluidPackage.Contains(strTemp))
                    {
                        reaction.IsAspenPlusProperty = true;
                        break;
                    }
                    else if (string.IsNullOrEmpty(reactorfluidPackage) && !string.IsNullOrEmpty(DefaultkFluidPackageName) && !EOSFluidPackages.Contains(strTemp))
                    {
                        reaction.IsAspenPlusProperty = true;
                        break;
                    }
                }

            }
        }

        /// <summary>
        /// Returns the side strippers with at least one inlet among the given product names and
        /// removes them from the global side-stripper list.
        /// </summary>
        private List<HYSYSColumn> FindSideStripper(List<string> productNames)
        {
            List<HYSYSColumn> sideColumns = new List<HYSYSColumn>();
            foreach (HYSYSColumn column in _HYSYSTree._PFDObject.HYSYSSideStrippers)
            {
                foreach (string stream in column.InletStreams)
                {
                    if (productNames.Contains(stream))
                    {
                        sideColumns.Add(column);
                    }
                }
            }

            // Removal happens after the scan, because removing inside the foreach over the same
            // list would throw.
            if (sideColumns.Count > 0)
            {
                foreach (HYSYSColumn column in sideColumns)
                {
                    _HYSYSTree._PFDObject.HYSYSSideStrippers.Remove(column);
                }
            }

            return sideColumns;

        }

        /// <summary>
        /// Same scan and removal as FindSideStripper, applied to the side-rectifier list.
        /// </summary>
        private List<HYSYSColumn> FindSideRectifier(List<string> productNames)
        {
            List<HYSYSColumn> sideColumns = new List<HYSYSColumn>();
            foreach (HYSYSColumn column in _HYSYSTree._PFDObject.HYSYSSideRectifiers)
            {
                foreach (string stream in column.InletStreams)
                {
                    if (productNames.Contains(stream))
                    {
                        sideColumns.Add(column);
                    }
                }
            }

            if (sideColumns.Count > 0)
            {
                foreach (HYSYSColumn column in sideColumns)
                {
                    _HYSYSTree._PFDObject.HYSYSSideRectifiers.Remove(column);
                }
            }

            return sideColumns;
        }

        /// <summary>
        /// Separeate the column Specs and Defines
        /// </summary>
        private void SeparateColumnSpecsAndDefines()
        {
            // Each column splits its own specs and defines into global and local parts;
            // AddColumnGlobalDefine later converts only the global ones.
            foreach (HYSYSColumn column in _HYSYSTree._PFDObject.HYSYSColumns)
            {
                column.SeparateGlobalAndLocalSpecs();
                column.SeparateGlobalAndLocalDefines();
            }
        }

        /// <summary>
        /// Separeate the column main feeds and products
        /// </summary>
        private void SeparateColumnMainFeedsProducts()
        {
            foreach (HYSYSColumn column in _HYSYSTree._PFDObject.HYSYSColumns)
            {
                // The column first picks its main feeds and products from the global streams; any
                // inlet or outlet not picked is treated as internal.
                column.PickupColumnMainFeedsAndProducts(_HYSYSTree._PFDObject.Streams);
                // Names are collected and removed from the column after both loops, because the
                // loops iterate the column's own inlet and outlet lists.
                List<string> needRemoveList = new List<string>();
                foreach (string strInlet in column.InletStreams)
                {
                    if (!column.HYSYSMainFlowsheetFeeds.Contains(strInlet))
                    {
                        needRemoveList.Add(strInlet);
                        // Internal streams also leave the global list, so they are neither created
                        // in HYSYS nor written for the tear search.
                        RemoveColumnInternalStream(strInlet);
                    }
                }

                foreach (string strOutlet in column.OutletStreams)
                {
                    if (!column.HYSYSMainFlowsheetProducts.Contains(strOutlet))
                    {
                        needRemoveList.Add(strOutlet);
                        //Remove the internal Stream from global list
                        RemoveColumnInternalStream(strOutlet);
                    }
                }

                column.RemoveInternalStreams(needRemoveList);
            }
        }

        /// <summary>
        /// Remove the internal Stream of column from global list.
        /// </summary>
        /// <param name="sName"></param>
        private void RemoveColumnInternalStream(string sName)
        {
            // Looks the stream up in g_Map by the "STREAM\<name>" key that convert used and
            // removes it from the global list when found.
            string key = string.Format("STREAM\\{0}", sName);
            HYSYSStream stream = (HYSYSStream)HYSYSBaseObject.g_Map[key];
            if (null != stream)
            {
                _HYSYSTree._PFDObject.Streams.Remove(stream);
            }
        }

        /// <summary>
        /// Find "Ref Stream" which its source has been found.
        /// </summary>
        private void CopyRefStreamInfoForHaveSouceStream()
        {
            // Referencing streams that have a source keep their own conditions and only take
            // missing temperature, pressure and rate from the reference; composition and vapour
            // fraction are always copied over.
            foreach (HYSYSStream stream in _HYSYSTree._PFDObject.Streams)
            {
                if ((!string.IsNullOrEmpty(stream.RefStream)) && stream.Source != null)
                {
                    foreach (HYSYSStream refStream in _HYSYSTree._PFDObject.Streams)
                    {
                        if (refStream.Stream == stream.RefStream)
                        {
                            // Example: a stream with no temperature and 2 bar, referencing one at
                            // 300 K and 5 bar, ends at 300 K and keeps 2 bar.
                            if (stream.Temp == null && refStream.Temp != null)
                            {
                                stream.Temp = refStream.Temp;
                            }

                            if (stream.Pressure == null && refStream.Pressure != null)
                            {
                                stream.Pressure = refStream.Pressure;
                            }

                            if (stream.Rate == null && refStream.Rate != null)
                            {
                                stream.Rate = refStream.Rate;
                            }

                            stream.Composition = refStream.Composition;
                            stream.VaporFrac = refStream.VaporFrac;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gives each sourceless referencing stream its reference stream's source, which is null
        /// when the reference has none too; a missing reference leaves the stream unchanged.
        /// </summary>
        private void SetNoSourceRefStreamSource()
        {
            foreach (HYSYSStream stream in _HYSYSTree._PFDObject.Streams)
            {
                if ((!string.IsNullOrEmpty(stream.RefStream)) && stream.Source == null)
                {
                    foreach (HYSYSStream refStream in _HYSYSTree._PFDObject.Streams)
                    {
                        if (refStream.Stream == stream.RefStream)
                        {
                            stream.Source = refStream.Source;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds or flags a stream for every export flow name of every column, across the six export
        /// flow maps.
        /// </summary>
        private void AddPseudoStreamToLogicTree()
        {
            foreach (HYSYSColumn column in _HYSYSTree._PFDObject.HYSYSColumns)
            {
                if (column.ExportNetLiquidFlow.Count > 0)
                {
                    AddPseudoStreamGeneral(column.ExportNetLiquidFlow.Keys.ToList(), column);
                }

                if (column.ExportNetVaporFlow.Count > 0)
                {
                    AddPseudoStreamGeneral(column.ExportNetVaporFlow.Keys.ToList(), column);
                }

                if (column.ExportPumpAroundLiquidFlow.Count > 0)
                {
                    AddPseudoStreamGeneral(column.ExportPumpAroundLiquidFlow.Keys.ToList(), column);
                }

                if (column.ExportPumpAroundVaporFlow.Count > 0)
                {
                    AddPseudoStreamGeneral(column.ExportPumpAroundVaporFlow.Keys.ToList(), column);
                }

                if (column.ExportTotalLiquidFlow.Count > 0)
                {
                    AddPseudoStreamGeneral(column.ExportTotalLiquidFlow.Keys.ToList(), column);
                }

                if (column.ExportTotalVaporFlow.Count > 0)
                {
                    AddPseudoStreamGeneral(column.ExportTotalVaporFlow.Keys.ToList(), column);
                }
            }
        }

        /// <summary>
        /// For each name, an existing stream that matches ignoring case and surrounding spaces is
        /// flagged bSourceIsTFlow; otherwise a pseudo stream sourced from the column is added.
        /// AddStreams skips pseudo streams entirely and skips composition and conditions for
        /// flagged ones.
        /// </summary>
        private void AddPseudoStreamGeneral(List<string> stmColl, HYSYSColumn columnData)
        {
            foreach (string strM in stmColl)
            {
                bool isFound = false;
                foreach (HYSYSStream Stream in _HYSYSTree._PFDObject.Streams)
                {
                    // Example: the name "tflow1 " matches an existing stream named "TFLOW1".
                    if (!string.IsNullOrEmpty(Stream.Stream) && Stream.Stream.ToUpper().Trim() == strM.ToUpper().Trim())
                    {
                        isFound = true;
                        Stream.bSourceIsTFlow = true;
                        break;
                    }
                }
                if (!isFound)
                {
                    HYSYSStream newPmstream = new HYSYSStream();
                    newPmstream.Stream = strM;
                    newPmstream.Source = columnData;
                    newPmstream.IsPseudoStreamWithNoTarget = true;
                    _HYSYSTree._PFDObject.Streams.Add(newPmstream);
                }
            }
        }

        /// <summary>
        /// Breaks each tear stream with a recycle: the tear stream becomes the recycle inlet, and a
        /// clone becomes the recycle outlet that now feeds the original destination. Example: tear
        /// "S5" gives recycle "R_S5" and stream "S_S5_R".
        /// </summary>
        private void HandleRecycles(string[] Tears)
        {
            for (int i = 0; i < Tears.Length; i++)
            {
                int iFeedCount = 0;
                bool bColumn = false, bHeatExchanger = false, bAirCooler = false, bFiredHeater = false, bLNGExchanger = false;

                HYSYSColumn columnDestinationFeed = null;
                HYSYSHeatExchanger heatExchanger = null;
                HYSYSAirCooler airCooler = null;
                HYSYSFiredHeater FirededHeater = null;
                HYSYSLNGHeatExchanger LNGExchanger = null;

                // The stream is looked up by name; its destination's type decides where the clone
                // is connected.
                HYSYSStream streamData = HYSYSStream.GetStreamByName(Tears[i]);
                HYSYSUnitOperationBase targetUnitOpObject = streamData.Destination;

                // Column feeds are keyed by stream name with a stage number; a tear stream missing
                // from ColumnFeeds leaves iFeedCount at 0.
                if (targetUnitOpObject.GetType() == typeof(HYSYSColumn))
                {
                    bColumn = true;
                    columnDestinationFeed = targetUnitOpObject as HYSYSColumn;
                    columnDestinationFeed.ColumnFeeds.TryGetValue(streamData.Stream, out iFeedCount);
                }
                else if (targetUnitOpObject.GetType() == typeof(HYSYSHeatExchanger))
                {
                    bHeatExchanger = true;
                    heatExchanger = targetUnitOpObject as HYSYSHeatExchanger;
                }
                else if (targetUnitOpObject.GetType() == typeof(HYSYSAirCooler))
                {
                    bAirCooler = true;
                    airCooler = targetUnitOpObject as HYSYSAirCooler;
                }
                else if (targetUnitOpObject.GetType() == typeof(HYSYSFiredHeater))
                {
                    bFiredHeater = true;
                    FirededHeater = targetUnitOpObject as HYSYSFiredHeater;
                }
                else if (targetUnitOpObject.GetType() == typeof(HYSYSLNGHeatExchanger))
                {
                    bLNGExchanger = true;
                    LNGExchanger = targetUnitOpObject as HYSYSLNGHeatExchanger;
                }
                else
                {
                    // Other unit operations are wired by position: the inlet index of the tear
                    // stream is kept so the clone can take the same slot; with repeated names the
                    // last index wins.
                    for (int iIndex = 0; iIndex < targetUnitOpObject.InletStreams.Count; iIndex++)
                    {
                        if (targetUnitOpObject.InletStreams[iIndex] == streamData.Stream)
                        {
                          iFeedCount=  iIndex;
                        }
                    }
                }


                HYSYSRecycle recyle = new HYSYSRecycle();

                recyle.UID = "R_" + streamData.Stream;

                List<HYSYSBaseObject> lstHYSYSBaseObjs = new List<HYSYSBaseObject>();

                lstHYSYSBaseObjs.Add(recyle);

                recyle.InletStreams.Add(streamData.Stream);

                //new add stream

                HYSYSStream newStreamData = HYSYSStream.Clone(streamData);

                newStreamData.Stream = "S_" + streamData.Stream + "_R";

                // The clone takes the destination's fluid package and the original takes its
                // source's package.
                newStreamData.FluidPackage = streamData.Destination.FluidPackage;

                streamData.FluidPackage = streamData.Source.FluidPackage;

                recyle.OutletStreams.Add(newStreamData.Stream);

                // Columns need both the feed map and the main-feed list renamed; the clone keeps
                // the original stage number.
                if (bColumn)
                {
                    columnDestinationFeed.ColumnFeeds.Remove(streamData.Stream);
                    columnDestinationFeed.ColumnFeeds.Add(newStreamData.Stream, iFeedCount);

                    //could has issues because there is no operations list which can indicate the column did not connect feed to it's destination as main feeds.
                    columnDestinationFeed.HYSYSMainFlowsheetFeeds.Remove(streamData.Stream);
                    columnDestinationFeed.HYSYSMainFlowsheetFeeds.Add(newStreamData.Stream);
                }
                else if (bHeatExchanger)
                {
                    // Exchangers and heaters check their inlet lists in order; only the first list
                    // holding the tear stream is rewired.
                    if (heatExchanger.ColdSideInletStreams.Contains(streamData.Stream))
                    {
                        heatExchanger.ColdSideInletStreams.Remove(streamData.Stream);
                        heatExchanger.ColdSideInletStreams.Add(newStreamData.Stream);
                    }
                    else if (heatExchanger.HotSideInletStreams.Contains(streamData.Stream))
                    {
                        heatExchanger.HotSideInletStreams.Remove(streamData.Stream);
                        heatExchanger.HotSideInletStreams.Add(newStreamData.Stream);
                    }
                }

                else if (bAirCooler)
                {
                    if (airCooler.TubeSideInletStreams.Contains(streamData.Stream))
                    {
                        airCooler.TubeSideInletStreams.Remove(streamData.Stream);
                        airCooler.TubeSideInletStreams.Add(newStreamData.Stream);
                    }
                }
                else if (bFiredHeater)
                {
                    if (FirededHeater.COMBSIDEINLETSTREAMS.Contains(streamData.Stream))
                    {
                        FirededHeater.COMBSIDEINLETSTREAMS.Remove(streamData.Stream);
                        FirededHeater.COMBSIDEINLETSTREAMS.Add(newStreamData.Stream);
                    }
                    else if (FirededHeater.TUBESIDEINLETSTREAMS.Contains(streamData.Stream))
                    {
                        FirededHeater.TUBESIDEINLETSTREAMS.Remove(streamData.Stream);
                        FirededHeater.TUBESIDEINLETSTREAMS.Add(newStreamData.Stream);
                    }
                    else if (FirededHeater.AIRSIDESTREAMS.Contains(streamData.Stream))
                    {
                        FirededHeater.AIRSIDESTREAMS.Remove(streamData.Stream);
                        FirededHeater.AIRSIDESTREAMS.Add(newStreamData.Stream);
                    }
                }
                else if (bLNGExchanger)
                {
                    // LNG exchangers keep one inlet list per pass; the first hot list and the
                    // first cold list holding the stream are rewired.
                    for (int j = 0; j < LNGExchanger.HotSidesInletStreams.Count; j++)
                    {

                        if (LNGExchanger.HotSidesInletStreams[j].Contains(streamData.Stream))
                        {
                            LNGExchanger.HotSidesInletStreams[j].Remove(streamData.Stream);
                            LNGExchanger.HotSidesInletStreams[j].Add(newStreamData.Stream);
                            break;
                        }
                    }

                    for (int j = 0; j < LNGExchanger.ColdSidesInletStreams.Count; j++)
                    {

                        if (LNGExchanger.ColdSidesInletStreams[j].Contains(streamData.Stream))
                        {
                            LNGExchanger.ColdSidesInletStreams[j].Remove(streamData.Stream);
                            LNGExchanger.ColdSidesInletStreams[j].Add(newStreamData.Stream);
                            break;
                        }
                    }

                }
                else
                {
                    // Writes the clone's name into the inlet slot found above.
                    targetUnitOpObject.InletStreams[iFeedCount] = newStreamData.Stream;
                }

                // SetCreateStreams receives a list holding only the recycle itself.
                recyle.SetCreateStreams(lstHYSYSBaseObjs);

                _HYSYSTree._PFDObject.HYSYSRecycles.Add(recyle);

                string key = string.Format("UNITOPERATION\\{0}", recyle.UID);
                {
                    // Registered like a converted recycle, so later lookups by UID find it.
                    HYSYSBaseObject.g_Map.Add(key, recyle);
                }

                // Missing conditions on the clone default to 298 K and 1 bar.
                if (newStreamData.Temp == null)
                {
                    newStreamData.Temp = new DoubleValue("K", 298.0);
                }
                if (newStreamData.Pressure == null)
                {
                    newStreamData.Pressure = new DoubleValue("bar", 1.0);
                }
                // A clone without composition gets 1 for every known HYSYS component on a FRAC
                // basis; the FRAC path in AddStreams divides by the sum, so four components end at
                // 0.25 each. The 30 gmole/s molar rate default applies only in this case.
                if (newStreamData.Composition.Data.Count == 0)
                {
                    newStreamData.Composition = new HYSYSStream.StreamComposition();
                    newStreamData.Composition.Basis = CompostionBasisTypes.FRAC;
                    if (P2Component.GetAllComponents() != null)
                    {
                        for (int i1 = 0; i1 < P2Component.GetAllComponents().Count; i1++)
                        {
                            // Component numbers start at 1, so loop index i1 maps to component i1
                            // + 1; names without a HYSYS mapping and repeats are skipped.
                            string hysysCompName = P2Component.GetHYSYSCompName(i1 + 1);
                            if (hysysCompName != null)
                            {
                                if (!newStreamData.Composition.Data.ContainsKey(hysysCompName))
                                {
                                    newStreamData.Composition.Data.Add(hysysCompName, 1);
                                }
                            }
                        }
                    }

                    if (newStreamData.Rate == null)
                    {
                        newStreamData.Rate = new TypeUnitValue("gmole/s", "M", 30.0);
                    }
                }

                // The clone joins the global stream list, so AddStreams creates it in HYSYS.
                _HYSYSTree._PFDObject.Streams.Add(newStreamData);
            }
        }


        /// <summary>
        /// Get cut streams for matrix solver
        /// </summary>
        /// <returns></returns>
        private string[] GetCutStreams()
        {
            // Finds tear streams: writes the stream graph, runs dotear.exe on it and reads the
            // names listed under the "TEAR STREAM" header. Returns null when the result file
            // cannot be read.
            bool DataFlag = false;
            String line;

            List<string> lststreams = new List<string>();

            GetStreamsInfo();

            // An exception from StartDoTear, such as its timeout, leaves this method before the
            // try, so the finally below does not run and SetP2Tree logs the error.
            StartDoTear();

            try
            {
                System.IO.FileInfo MV_File = new System.IO.FileInfo(_tempMvFolder + "\\CutResults.dat");
                System.IO.StreamReader MV_Reader = MV_File.OpenText();

                // Lines after the header are taken trimmed until the first empty line. Example:
                // "TEAR STREAM", "S5", "S9", "" gives ["S5", "S9"]; the header is not added
                // because the flag is set after the add check.
                while ((line = MV_Reader.ReadLine()) != null)
                {
                    if (DataFlag && (!string.IsNullOrEmpty(line)))
                    {
                        lststreams.Add(line.Trim());
                    }
                    if (line.Contains("TEAR STREAM"))
                    {
                        DataFlag = true;
                    }
                    if (DataFlag && line == "")
                    {
                        DataFlag = false;
                    }
                }
                MV_Reader.Close();
                return lststreams.ToArray();
            }
            catch (Exception)
            {
                // A missing result file, which follows when dotear.exe or Streams.dat is absent,
                // lands here.
                return null;
            }
            finally
            {
                // Both scratch files are removed whether reading succeeded or not.
                if (System.IO.File.Exists(_tempMvFolder + "\\Streams.dat"))
                {
                    System.IO.File.Delete((_tempMvFolder + "\\Streams.dat"));
                }
                if (System.IO.File.Exists(_tempMvFolder + "\\CutResults.dat"))
                {
                    System.IO.File.Delete((_tempMvFolder + "\\CutResults.dat"));
                }
            }
        }

        /// <summary>
        /// Writes one line per global stream to Streams.dat: name, source UID, destination UID and
        /// a record count, separated by spaces, with "----" for a missing end. Any exception ends
        /// writing silently, and StartDoTear only checks that the file exists.
        /// </summary>
        private void GetStreamsInfo()
        {
            try
            {
                int iNumberOfRecords = 0;
                int iNumberOfComp;
                int iCount = 0;
                if (P2Component.GetAllComponents() != null)
                {
                    iCount = P2Component.GetAllComponents().Count;
                }

                if (System.IO.File.Exists(_tempMvFolder + "\\Streams.dat"))
                {
                    System.IO.File.Delete((_tempMvFolder + "\\Streams.dat"));
                }
                System.IO.FileStream MV_OStream = new System.IO.FileStream(_tempMvFolder + "\\Streams.dat", System.IO.FileMode.Create);
                System.IO.StreamWriter MV_Writer = new System.IO.StreamWriter(MV_OStream);
                string tmpUID;
                foreach (HYSYSStream stream in _HYSYSTree._PFDObject.Streams)
                {

                    // The record count is based on the P2 component count plus 2: twice that for
                    // streams with composition data, four times otherwise; with 5 components that
                    // gives 14 or 28.
                    iNumberOfComp = iCount + 2;

                    if (stream.Composition.Data.Count != 0)
                    {
                        iNumberOfRecords = 2 * iNumberOfComp;
                    }
                    else
                    {
                        iNumberOfRecords = 4 * iNumberOfComp;
                    }

                    if (stream.Source != null)
                    {
                        tmpUID = stream.Source.UID;
                    }
                    else
                    {
                        tmpUID = null;
                    }
                    string strDestination;
                    if (stream.Destination != null)
                    {
                        strDestination = stream.Destination.UID;
                    }
                    else
                    {
                        strDestination = null;
                    }

                    if (tmpUID == null)
                    {
                        tmpUID = "----";
                    }
                    if (strDestination == null)
                    {
                        strDestination = "----";
                    }
                    // Example line: "S5   MIX1   ----     14" for a stream from MIX1 with no
                    // destination and composition data.
                    string strLine = stream.Stream + "   " + tmpUID + "   " + strDestination + "     " + iNumberOfRecords;

                    MV_Writer.WriteLine(strLine);
                }
                MV_Writer.Flush();
                MV_Writer.Close();
                MV_OStream.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs dotear.exe from the application folder with the stream file and result file as
        /// quoted arguments, after deleting any old result. Returns silently when the executable or
        /// stream file is missing, which leaves no result for GetCutStreams.
        /// </summary>
        private void StartDoTear()
        {
            string sFilePath = BaseObject.ApplicationFolder;

            if (System.IO.File.Exists(_tempMvFolder + "\\CutResults.dat"))
            {
                System.IO.File.Delete(_tempMvFolder + "\\CutResults.dat");
            }
            String PathName = sFilePath + "\\dotear.exe";
            String StreamFile = _tempMvFolder + "\\Streams.dat";
            String CutFile = _tempMvFolder + "\\CutResults.dat";
            if (!System.IO.File.Exists(PathName) || !System.IO.File.Exists(StreamFile))
            {
                return;
            }
            System.Diagnostics.Process p = new System.Diagnostics.Process();
            p.StartInfo.FileName = PathName;
            p.StartInfo.Arguments = "\"" + StreamFile + "\" \"" + CutFile + "\"";
            try
            {
                p.Start();
                bool TimedOut = false;
                // Polls 60 times at 50 ms, about 3 seconds in all; the flag turns true as soon as
                // the process has exited.
                for (int i = 0; i < 60; i++)
                {
                    System.Threading.Thread.Sleep(50);
                    if (p.HasExited)
                    {
                        TimedOut = true;
                        break;
                    }
                }
                // A process still running after the wait raises "DoTear Timed Out", which the
                // catch rethrows to the caller; Close is reached only when the process exited in
                // time.
                if (!TimedOut)
                {
                    throw new Exception("DoTear Timed Out");
                }
                p.Close();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Save H2O file.
        /// </summary>
        /// <param name="FilePath">H2O file path</param>
        public void Save(string FilePath)
        {
            // Saving is skipped when no case exists.
            if (null != _SimCase)
            {
                _SimCase.SaveAs(FilePath);
            }
        }

        /// <summary>
        /// Makes the same SaveAs call as Save, with the same null check.
        /// </summary>
        public void SaveXML(string FilePath)
        {
            if (null != _SimCase)
            {
                _SimCase.SaveAs(FilePath);
            }
        }

        /// <summary>
        /// Uninit HYSYS.
        /// </summary>
        public void UninitHYSYS()
        {
            // COM objects are released only when an application exists: tracked packages first,
            // then flowsheet, case and application, each field set to null so InitHYSYS creates
            // fresh ones next time.
            if (null != _AppHYSYS)
            {
                foreach (HYSYS.FluidPackage obj in _FluidPackages)
                {
                    Marshal.FinalReleaseComObject(obj);
                }
                _FluidPackages.Clear();

                Marshal.FinalReleaseComObject(_FlowSheet);
                _FlowSheet = null;
                Marshal.FinalReleaseComObject(_SimCase);
                _SimCase = null;
                Marshal.FinalReleaseComObject(_AppHYSYS);
                _AppHYSYS = null;
            }
            // The logical tree is always replaced, so a later SetP2Tree starts from empty lists.
            _HYSYSTree = new HYSYSTree();
        }

        /// <summary>
        /// Creates the HYSYS fluid packages. With no assays and an activity path in use,
        /// HYSYSActivityPropertyConverter imports the packages; a failed import clears every
        /// reaction's flag and falls back to native packages. Activity packages are created
        /// natively when the import failed, assays exist or no package has an activity property;
        /// EOS packages when the EOS does not use the activity path or the import failed.
        /// </summary>
        public void SetThermoProperty(HYSYSFluidPackages packages)
        {
            if (null == _SimCase || null == packages)
            {
                return;
            }
            // Assays in the component data turn off the activity import entirely.
            bool bExistAssay = false;
            if (_HYSYSTree._BasicManager.Components != null && _HYSYSTree._BasicManager.Components.Assays != null && _HYSYSTree._BasicManager.Components.Assays.Count > 0)
            {
                bExistAssay = true;
            }

            HYSYSActivityPropertyConverter activityConverter = null;
            if (!bExistAssay)
            {
                if (packages.IsEOSUsingAspenPlus || packages.HasAspenPlusActivityProperty)
                {
                    activityConverter = new HYSYSActivityPropertyConverter(_SimCase.BasisManager, _HYSYSTree._BasicManager.Packages);
                    // Kept for the component converter that SetHYSYSCase builds next.
                    _ImportSuccess = activityConverter.ImportSuccesse;
                    // A failed import clears IsAspenPlusProperty on every reaction of every set,
                    // undoing what SetLogicReactionsActivityProperty flagged.
                    if (activityConverter != null && !activityConverter.ImportSuccesse && _HYSYSTree._BasicManager.HYSYSRXSets != null)
                    {
                        for (int i = 0; i < _HYSYSTree._BasicManager.HYSYSRXSets.Count; i++)
                        {
                            for (int j = 0; j < _HYSYSTree._BasicManager.HYSYSRXSets[i].HYSYSReactions.Count; j++)
                            {
                                if (_HYSYSTree._BasicManager.HYSYSRXSets[i].HYSYSReactions[j].IsAspenPlusProperty)
                                {
                                    _HYSYSTree._BasicManager.HYSYSRXSets[i].HYSYSReactions[j].IsAspenPlusProperty = false;
                                }

                            }
                        }
                    }
                }
            }
            //First, add activity property.
            if ((activityConverter != null && !activityConverter.ImportSuccesse) || bExistAssay || !packages.HasAspenPlusActivityProperty)
            {
                // Reached when the import failed, assays exist, or no package has an activity
                // property; each activity package is then created natively.
                foreach (var package in packages.ActivityFluidPackages)
                {
                    CreatFluidPackage(package);
                }
            }

            //then, add EOS package.
            if (!packages.IsEOSUsingAspenPlus || (activityConverter != null && !activityConverter.ImportSuccesse))
            {
                foreach (var package in packages.EOSFluidPackages)
                {
                    // The auto-created "SRK" default from CheckProperty is skipped when the case
                    // already holds fluid packages; the return also ends the method.
                    if (packages.EOSFluidPackages.Count == 1 && package.IsDefault && packages.IsAtuoCreatedDefault && _SimCase.BasisManager.FluidPackages.Count > 0)
                    {
                        //if the default package has assay and assay has converted successfully, we dont need to all a default eos.
                        return;
                    }
                    CreatFluidPackage(package);
                }
            }
        }

        /// <summary>
        /// Adds a package to the case's basis by name, chooses its property method through
        /// back-door variables and copies its conversion notes. The listed ThomoKey values go
        /// through the selection-list variables with two name slots; any other key is set directly
        /// as PropertyPackageName.
        /// </summary>
        private void CreatFluidPackage(HYSYSFluidPackage package)
        {
            HYSYS.FluidPackage _FluidPackage = _SimCase.BasisManager.FluidPackages.Add("", package.FluidPackageName) as HYSYS.FluidPackage;
            HYSYS.BackDoor _FluidPkgBackdoor = _FluidPackage as HYSYS.BackDoor;
            // The enum variable fetched here is written by every branch below, with 3 for the
            // listed keys and 1 otherwise.
            HYSYS.InternalRealVariable _Var = _FluidPkgBackdoor.get_BackDoorVariable(":Enum.613").Variable as HYSYS.InternalRealVariable;

            // Logs which P2 key each package was mapped to.
            DebugPrint.OutputDebugString(DebugLevel.Info, WarningLevel.Warning, string.Format(P2Globalization.GetString("Helper_ThermoConvertedTo"), package.Pro2Key, package.ThomoKey));
            if (package.ThomoKey == "BraunK10")
            {
                _Var.Value = 3; //Selection list
                // The same count variable is written twice in each listed branch: 0 before the
                // first name variable and 1 before the second.
                _Var = _FluidPkgBackdoor.get_BackDoorVariable("PropPkg.300/ComPropPkgEditor.300 :Count.201").Variable as HYSYS.InternalRealVariable;
                _Var.Value = 0; //Half Binaries Count 
                (_FluidPkgBackdoor.get_BackDoorVariable("PropPkg.300/ComPropPkgEditor.300 :Name.204").Variable as HYSYS.InternalTextVariable).Value = "Braun K10"; //Half Binaries Name 
                _Var = _FluidPkgBackdoor.get_BackDoorVariable("PropPkg.300/ComPropPkgEditor.300 :Count.201").Variable as HYSYS.InternalRealVariable;
                _Var.Value = 1; //Simple Butane Binaries Count 
                (_FluidPkgBackdoor.get_BackDoorVariable("PropPkg.300/ComPropPkgEditor.300 :Name.205").Variable as HYSYS.InternalTextVariable).Value = "Braun K10";//Simple Butane Binaries Name 
            }
            else if (package.ThomoKey == "DBR Amine package")
            {
                _Var.Value = 3; //Selection list
                _Var = _FluidPkgBackdoor.get_BackDoorVariable("PropPkg.300/ComPropPkgEditor.300 :Count.201").Variable as HYSYS.InternalRealVariable;
                _Var.Value = 0; //Half Binaries Count 
                (_FluidPkgBackdoor.get_BackDoorVariable("PropPkg.300/ComPropPkgEditor.300 :Name.204").Variable as HYSYS.InternalTextVariable).Value = "DBRAmine"; //Half Binaries Name
                (_FluidPkgBackdoor.get_BackDoorVariable("PropPkg.300/ComPropPkgEditor.300 :Name.206").Variable as HYSYS.InternalTextVariable).Value = "DBRAmineFlash"; //Half Binaries Name 
                _Var = _FluidPkgBackdoor.get_BackDoorVariable("PropPkg.300/ComPropPkgEditor.300 :Count.201").Variable as HYSYS.InternalRealVariable;
                _Var.Value = 1; //Simple Butane Binaries Count 
                (_FluidPkgBackdoor.get_BackDoorVariable("PropPkg.300/ComPropPkgEditor.300 :Name.205").Variable as HYSYS.InternalTextVariable).Value = "DBRAmine";//Simple Butane Binaries Name
                (_FluidPkgBackdoor.get_BackDoorVariable("PropPkg.300/ComPropPkgEditor.300 :Name.206").Variable as HYSYS.InternalTextVariable).Value = "DBRAmineFlash";//Simple Butane Binaries Name 
                // The "DBR Amine package" branch also writes the Name.206 slot in both halves and
                // then sends the launch message.
                _FluidPkgBackdoor.SendBackDoorMessage("PropPkg.300:LaunchDBRAmine");
            }
            else if (package.ThomoKey == "van Laar")
            {
                _Var.Value = 3; //Selection list
                _Var = _FluidPkgBackdoor.get_BackDoorVariable("PropPkg.300/ComPropPkgEditor.300 :Count.201").Variable as HYSYS.InternalRealVariable;
                _Var.Value = 0; //Half Binaries Count 
                (_FluidPkgBackdoor.get_BackDoorVariable("PropPkg.300/ComPropPkgEditor.300 :Name.204").Variable as HYSYS.InternalTextVariable).Value = "Ideal Gas"; //Half Binaries Name 
                _Var = _FluidPkgBackdoor.get_BackDoorVariable("PropPkg.300/ComPropPkgEditor.300 :Count.201").Variable as HYSYS.InternalRealVariable;
                _Var.Value = 1; //Simple Butane Binaries Count 
                (_FluidPkgBackdoor.get_BackDoorVariable("PropPkg.300/ComPropPkgEditor.300 :Name.205").Variable as HYSYS.InternalTextVariable).Value = "van Laar";//Simple Butane Binaries Name 
            }
            else if (package.ThomoKey == "Margules")
            {
                _Var.Value = 3; //Selection list
                _Var = _FluidPkgBackdoor.get_BackDoorVariable("PropPkg.300/ComPropPkgEditor.300 :Count.201").Variable as HYSYS.InternalRealVariable;
                _Var.Value = 0; //Half Binaries Count 
                (_FluidPkgBackdoor.get_BackDoorVariable("PropPkg.300/ComPropPkgEditor.300 :Name.204").Variable as HYSYS.InternalTextVariable).Value = "Ideal Gas"; //Half Binaries Name 
                _Var = _FluidPkgBackdoor.get_BackDoorVariable("PropPkg.300/ComPropPkgEditor.300 :Count.201").Variable as HYSYS.InternalRealVariable;
                _Var.Value = 1; //Simple Butane Binaries Count 
                (_FluidPkgBackdoor.get_BackDoorVariable("PropPkg.300/ComPropPkgEditor.300 :Name.205").Variable as HYSYS.InternalTextVariable).Value = "Margules";//Simple Butane Binaries Name 
            }
            else if (package.ThomoKey == "Ideal Solution")
            {
                _Var.Value = 3; //Selection list
                _Var = _FluidPkgBackdoor.get_BackDoorVariable("PropPkg.300/ComPropPkgEditor.300 :Count.201").Variable as HYSYS.InternalRealVariable;
                _Var.Value = 0; //Half Binaries Count 
                (_FluidPkgBackdoor.get_BackDoorVariable("PropPkg.300/ComPropPkgEditor.300 :Name.204").Variable as HYSYS.InternalTextVariable).Value = "Ideal Gas"; //Half Binaries Name 
                _Var = _FluidPkgBackdoor.get_BackDoorVariable("PropPkg.300/ComPropPkgEditor.300 :Count.201").Variable as HYSYS.InternalRealVariable;
                _Var.Value = 1; //Simple Butane Binaries Count 
                (_FluidPkgBackdoor.get_BackDoorVariable("PropPkg.300/ComPropPkgEditor.300 :Name.205").Variable as HYSYS.InternalTextVariable).Value = "Ideal Solution";//Simple Butane Binaries Name 
            }
            else if (package.ThomoKey == "Regular Solution")
            {
                _Var.Value = 3; //Selection list
                _Var = _FluidPkgBackdoor.get_BackDoorVariable("PropPkg.300/ComPropPkgEditor.300 :Count.201").Variable as HYSYS.InternalRealVariable;
                _Var.Value = 0; //Half Binaries Count 
                (_FluidPkgBackdoor.get_BackDoorVariable("PropPkg.300/ComPropPkgEditor.300 :Name.204").Variable as HYSYS.InternalTextVariable).Value = "Ideal Gas"; //Half Binaries Name 
                _Var = _FluidPkgBackdoor.get_BackDoorVariable("PropPkg.300/ComPropPkgEditor.300 :Count.201").Variable as HYSYS.InternalRealVariable;
                _Var.Value = 1; //Simple Butane Binaries Count 
                (_FluidPkgBackdoor.get_BackDoorVariable("PropPkg.300/ComPropPkgEditor.300 :Name.205").Variable as HYSYS.InternalTextVariable).Value = "Regular Solution";//Simple Butane Binaries Name 
            }
            else if (package.ThomoKey == "UNIFAC LLE")
            {
                _Var.Value = 3; //Selection list
                _Var = _FluidPkgBackdoor.get_BackDoorVariable("PropPkg.300/ComPropPkgEditor.300 :Count.201").Variable as HYSYS.InternalRealVariable;
                _Var.Value = 0; //Half Binaries Count 
                (_FluidPkgBackdoor.get_BackDoorVariable("PropPkg.300/ComPropPkgEditor.300 :Name.204").Variable as HYSYS.InternalTextVariable).Value = "Ideal Gas"; //Half Binaries Name 
                _Var = _FluidPkgBackdoor.get_BackDoorVariable("PropPkg.300/ComPropPkgEditor.300 :Count.201").Variable as HYSYS.InternalRealVariable;
                _Var.Value = 1; //Simple Butane Binaries Count 
                (_FluidPkgBackdoor.get_BackDoorVariable("PropPkg.300/ComPropPkgEditor.300 :Name.205").Variable as HYSYS.InternalTextVariable).Value = "UNIFAC LLE";//Simple Butane Binaries Name 
            }
            else if (package.ThomoKey == "UNIFAC VLE")
            {
                _Var.Value = 3; //Selection list
                _Var = _FluidPkgBackdoor.get_BackDoorVariable("PropPkg.300/ComPropPkgEditor.300 :Count.201").Variable as HYSYS.InternalRealVariable;
                _Var.Value = 0; //Half Binaries Count 
                (_FluidPkgBackdoor.get_BackDoorVariable("PropPkg.300/ComPropPkgEditor.300 :Name.204").Variable as HYSYS.InternalTextVariable).Value = "Ideal Gas"; //Half Binaries Name 
                _Var = _FluidPkgBackdoor.get_BackDoorVariable("PropPkg.300/ComPropPkgEditor.300 :Count.201").Variable as HYSYS.InternalRealVariable;
                _Var.Value = 1; //Simple Butane Binaries Count 
                (_FluidPkgBackdoor.get_BackDoorVariable("PropPkg.300/ComPropPkgEditor.300 :Name.205").Variable as HYSYS.InternalTextVariable).Value = "UNIFAC VLE";//Simple Butane Binaries Name 
            }
            else
            {
                _Var.Value = 1; //simple mode
                // Any key not listed above is passed to HYSYS as the property package name
                // unchanged.
                _FluidPackage.PropertyPackageName = package.ThomoKey;
            }
            _FluidPackage.name = package.FluidPackageName;
            HYSYS.InternalTextVariable notes = (_FluidPackage as HYSYS.BackDoor).get_BackDoorTextVariable(":Notes.400").Variable as HYSYS.InternalTextVariable;
            // Each conversion note is appended to the package notes with its own newline.
            foreach (string note in package.ConvertNotes)
            {
                notes.Value += note + "\n";
            }
            // A "Steam84Pkg" package gets a Water component and is not tracked in _FluidPackages,
            // so SetThermoEnthalpyAndDensity never touches it.
            if (package.ThomoKey == "Steam84Pkg")
            {
                _FluidPackage.Components.Add("Water", null);
            }
            else
            {
                _FluidPackages.Add(_FluidPackage);
            }
        }

        /// <summary>
        /// For each package in _FluidPackages, finds its EOS entry and applies the "LK" enthalpy
        /// and "RACKETT" density options through back-door selections on the property package.
        /// Packages without a matching EOS entry are left unchanged.
        /// </summary>
        private void SetThermoEnthalpyAndDensity(HYSYSFluidPackages packages)
        {
            if (null == _SimCase || null == _FluidPackages)
            {
                return;
            }
            foreach (var item in _FluidPackages)
            {
                HYSYSFluidPackage package = null;
                foreach (var data in packages.EOSFluidPackages)
                {
                    // An unnamed entry matches by its ThomoKey against the HYSYS property package
                    // name, a named one by its name; the first match wins.
                    if (string.IsNullOrEmpty(data.FluidPackageName))
                    {
                        if (item.PropertyPackageName != data.ThomoKey)
                        {
                            continue;
                        }
                        package = data;

                    }
                    else
                    {
                        if (item.name != data.FluidPackageName)
                        {
                            continue;
                        }
                        package = data;
                    }
                    break;
                }
                if (package != null)
                {
                    HYSYS.BackDoor thermo = item.PropertyPackage as HYSYS.BackDoor;
                    if (package.Enthalpy != null && package.Enthalpy.Value == "LK")
                    {
                        // The selection written depends on the package name: "GLYCOLPKG" uses the
                        // qualifier to choose between two selections, "KDSRK" has its own, and all
                        // others share one.
                        if (package.FluidPackageName == "GLYCOLPKG")
                        {
                            if (package.Enthalpy.Qualifier == "L")
                            {
                                (thermo.get_BackDoorVariable(":Selection.597").Variable as HYSYS.InternalRealVariable).SetValue(1);
                            }
                            if (package.Enthalpy.Qualifier == "V")
                            {
                                (thermo.get_BackDoorVariable(":Selection.599").Variable as HYSYS.InternalRealVariable).SetValue(2);
                            }
                        }
                        else if (package.FluidPackageName == "KDSRK")
                        {
                            (thermo.get_BackDoorVariable(":Selection.300").Variable as HYSYS.InternalRealVariable).SetValue(1);
                        }
                        else
                        {
                            (thermo.get_BackDoorVariable(":Selection.390").Variable as HYSYS.InternalRealVariable).SetValue(1);
                        }
                    }
                    // The "RACKETT" density writes two selections and then sends the
                    // "EstimateVolTransForPR" message.
                    if (package.Density != null && package.Density.Value == "RACKETT")
                    {
                        (thermo.get_BackDoorVariable(":Selection.591").Variable as HYSYS.InternalRealVariable).SetValue(0);
                        (thermo.get_BackDoorVariable(":Selection.594").Variable as HYSYS.InternalRealVariable).SetValue(1);
                        thermo.SendBackDoorMessage("EstimateVolTransForPR");
                    }
                }
            }
        }

        /// <summary>
        /// Returns the index of a component in the flowsheet's component list, or -1. Tries the
        /// exact name, then the name with "*" appended, then the plus-name P2Component maps to.
        /// Example: "C1" absent but "C1*" present returns the index of "C1*".
        /// </summary>
        private int GetHysysCompIndex(string hysysCompName)
        {
            int i = -1;
            
            //some component have no this property "Components.Names", it will lead to be stopping converting 
            var compNames = (string[])((HYSYS._SimulationCase)this._SimCase).Flowsheet.FluidPackage.ComponentList.Components.Names;

            if (compNames.Contains(hysysCompName))
            {
                i = ((HYSYS._SimulationCase)this._SimCase).Flowsheet.FluidPackage.ComponentList.Components.get_index(hysysCompName);
            }
            else if (compNames.Contains(hysysCompName + "*"))
            {
                i = ((HYSYS._SimulationCase)this._SimCase).Flowsheet.FluidPackage.ComponentList.Components.get_index(hysysCompName + "*");
            }
            else
            {
                string strTemp = P2Component.GetPlusCompNameFromHYSYS(hysysCompName);
                if (compNames.Contains(strTemp))
                {
                    i = ((HYSYS._SimulationCase)this._SimCase).Flowsheet.FluidPackage.ComponentList.Components.get_index(strTemp);
                }
            }

            return i;
        }


        /// <summary>
        /// Add stream to H2O intance from global datas.
        /// </summary>
        private void AddStreams()
        {
            // Creates each named, non-pseudo stream in the flowsheet, attaches a fluid package,
            // writes its composition, then its temperature, pressure and rate. The component count
            // is read first; if the component list cannot be read, no stream is added.
            int iCount = 0;
            try
            {
                iCount = ((string[])((HYSYS._SimulationCase)_SimCase).Flowsheet.FluidPackage.ComponentList.Components.Names).Length;
            }
            catch (Exception)
            {
                return;
            }
            foreach (HYSYSStream pStream in _HYSYSTree._PFDObject.Streams)
            {
                if (!(string.IsNullOrEmpty(pStream.Stream))&&!pStream.IsPseudoStreamWithNoTarget)
                {
                    {
                        // A stream that already exists under the same name is reused rather than
                        // added twice.
                        if (!(_FlowSheet.MaterialStreams.Names as string[]).ToList().Contains(pStream.Stream))
                        {
                            _FlowSheet.MaterialStreams.Add(pStream.Stream);
                        }
                    }

                    HYSYS.ProcessStream OProcessStream = null;
                    try
                    {
                        OProcessStream = _FlowSheet.MaterialStreams[pStream.Stream] as HYSYS.ProcessStream;

                        var packages = _SimCase.BasisManager.FluidPackages.Names as string[];

                        HYSYS.BackDoor Bdkp = null;

                        // A package name of "DEFAULT", in any case, counts as none. The stream's
                        // own package is tried first; the destination's package is tried only when
                        // the first test fails.
                        if (!string.IsNullOrEmpty(pStream.FluidPackage)&&pStream.FluidPackage.ToUpper().Trim()!="DEFAULT")
                        {
                            Bdkp = _SimCase.BasisManager.FluidPackages[pStream.FluidPackage] as HYSYS.BackDoor;
                        }
                        if (packages.Contains(pStream.FluidPackage) && (OProcessStream.FluidPackage.name != pStream.FluidPackage))
                        {
                            (OProcessStream as HYSYS.BackDoor).SendAttachObject(":CompList.300", Bdkp);
                        }
                        else if (pStream.Destination != null)
                        {
                            HYSYSUnitOperationBase dest = pStream.Destination;
                            if (dest!=null&&!string.IsNullOrEmpty(dest.FluidPackage) && packages.Contains(dest.FluidPackage))
                            {

                                Bdkp = _SimCase.BasisManager.FluidPackages[dest.FluidPackage] as HYSYS.BackDoor;

                                if (OProcessStream.FluidPackage.name != dest.FluidPackage)
                                {
                                    (OProcessStream as HYSYS.BackDoor).SendAttachObject(":CompList.300", Bdkp);
                                }
                            }
                        }

                    }
                    catch (Exception)
                    {
                        // If the stream or a package cannot be reached, the stream's composition
                        // and conditions are skipped too.
                        continue;
                    }

                    try
                    {
                        if (!string.IsNullOrEmpty(pStream.ConvertNotes))
                        {
                            ((OProcessStream as HYSYS.BackDoor).get_BackDoorTextVariable(":Attribute.500").Variable as HYSYS.InternalTextVariable).Value = pStream.ConvertNotes;
                        }

                        // Values are placed by HYSYS component index into an array sized to the
                        // component list; names without an index in range are dropped.
                        double[] HYSYSComps = new double[iCount];
                        double SumValue = 0;

                        // The sum covers every entry, including ones dropped later, and is the
                        // divisor for the normalising bases; all-zero values give a zero sum and
                        // NaN results.
                        foreach (KeyValuePair<string, double> pair in pStream.Composition.Data)
                        {
                            SumValue += pair.Value;
                        }
                        if (null != pStream.Composition && null != pStream.Composition.Data)
                        {

                            bool GasUOMRefreshed = false;
                            foreach (KeyValuePair<string, double> pair in pStream.Composition.Data)
                            {
                                int iCompIndex = GetHysysCompIndex(pair.Key);
                                if (iCompIndex < iCount && iCompIndex >= 0)
                                {
                                    // Mass, mole and volume fraction bases are copied as given;
                                    // GASFLOW and unlisted bases are normalised, e.g. 2, 3 and 5
                                    // become 0.2, 0.3 and 0.5.
                                    if (pStream.Composition.Basis == CompostionBasisTypes.MASSFRAC ||
                                        pStream.Composition.Basis == CompostionBasisTypes.MOLEFRAC ||
                                        pStream.Composition.Basis == CompostionBasisTypes.VOLFRAC)
                                    {
                                        HYSYSComps[iCompIndex] = pair.Value;
                                    }
                                    else if (pStream.Composition.Basis == CompostionBasisTypes.GASVOLFLOW)
                                    {
                                        if (!pStream.IsAssayStream)
                                        {
                                            // Gas volume flows are converted to the default GV
                                            // unit and scaled by a fixed factor; after the basis
                                            // switch below they are written as molar flows in
                                            // kgmole/s.
                                            string strDefaultGVUOM = HYSYSUOMMap.GetDefault(UnitClassEnum.VOLUMEFLOW, "GV").Unit;

                                            DoubleValue convertedGV = HYSYSUOMMap.GetConvertedValue(UnitClassEnum.VOLUMEFLOW, new DoubleValue(pStream.Composition.CompositionUOM, pair.Value), strDefaultGVUOM, "GV");

                                            HYSYSComps[iCompIndex] = convertedGV.Value * 0.0422115;
                                            GasUOMRefreshed = true;
                                        }
                                    }
                                    else if (pStream.Composition.Basis == CompostionBasisTypes.GASFLOW)
                                    {
                                        GasUOMRefreshed = true;
                                        HYSYSComps[iCompIndex] = pair.Value / SumValue;
                                    }
                                    else
                                    {
                                        HYSYSComps[iCompIndex] = pair.Value / SumValue;
                                    }
                                }
                            }

                            // After a gas basis the unit becomes kgmole/s and the basis is
                            // switched, so the write below uses molar flow for gas volume and
                            // molar fractions for gas flow.
                            if (GasUOMRefreshed)
                            {
                                pStream.Composition.CompositionUOM = "kgmole/s";
                                if (pStream.Composition.Basis == CompostionBasisTypes.GASVOLFLOW)
                                {
                                    pStream.Composition.Basis = CompostionBasisTypes.MOLEFRAC;
                                }
                                else if (pStream.Composition.Basis == CompostionBasisTypes.GASFLOW)
                                {
                                    pStream.Composition.Basis = CompostionBasisTypes.FRAC;
                                }
                            }
                        }
                        // Streams matched to column export flows skip the composition write and
                        // the temperature, pressure and rate step as well.
                        if (pStream.bSourceIsTFlow)
                        {
                            continue;
                        }

                        // Composition is written only to free feed streams: no source, not an
                        // assay stream and no reference.
                        if (pStream.Source == null && !pStream.IsAssayStream && string.IsNullOrEmpty(pStream.RefStream))
                        {
                            if (pStream.Composition.Basis == CompostionBasisTypes.MASSFRAC)
                            {
                                OProcessStream.ComponentMassFlow.SetValues(HYSYSComps, pStream.Composition.CompositionUOM);
                            }
                            else if (pStream.Composition.Basis == CompostionBasisTypes.MOLEFRAC)
                            {
                                OProcessStream.ComponentMolarFlow.SetValues(HYSYSComps, pStream.Composition.CompositionUOM);
                            }
                            else if (pStream.Composition.Basis == CompostionBasisTypes.VOLFRAC)
                            {
                                OProcessStream.ComponentVolumeFlow.SetValues(HYSYSComps, pStream.Composition.CompositionUOM);
                            }
                            else if (pStream.Composition.Basis == CompostionBasisTypes.FRAC)
                            {
                                OProcessStream.ComponentMolarFraction.SetValues(HYSYSComps);
                            }
                            else if (pStream.Composition.Basis == CompostionBasisTypes.MOLAR)
                            {
                                // Each basis maps to one HYSYS component property as listed in
                                // these branches; a basis not listed writes nothing.
                                OProcessStream.ComponentMassFraction.SetValues(HYSYSComps);
                            }
                            else if (pStream.Composition.Basis == CompostionBasisTypes.RGTON)
                            {
                                OProcessStream.ComponentVolumeFraction.SetValues(HYSYSComps);
                            }
                        }
                    }
                    catch (Exception)
                    {}

                    //Convert the temp,pressure and rate
                    try
                    {
                        // The reference stream is found by name; none is found when RefStream
                        // names no stream in the list.
                        HYSYSStream refStream = null;
                        foreach (HYSYSStream stm in _HYSYSTree._PFDObject.Streams)
                        {
                            if (stm.Stream == pStream.RefStream)
                            {
                                refStream = stm;
                                break;
                            }
                        }

                        // isForSetRef is true when stream and reference have the same source UID,
                        // when both are sourceless with the reference found, or when the rate
                        // splitter flagged the stream; SetStreamTPR writes to a stream with a
                        // source only in these cases.
                        if ((pStream.Source != null && refStream != null && refStream.Source != null && refStream.Source.UID == pStream.Source.UID) ||
                            ((pStream.Source == null && refStream != null && refStream.Source == null) || pStream.IsNeedSetRateForRefStream))
                        {
                            SetStreamTPR(pStream, OProcessStream, true);
                        }
                        else
                        {
                            SetStreamTPR(pStream, OProcessStream, false);
                        }
                    }
                    catch (Exception)
                    { }
                }
            }
        }

        /// <summary>
        /// Writes temperature, pressure, vapour fraction and rate to the HYSYS stream when the
        /// logical stream has no source or isForSetRef is true; otherwise it writes nothing.
        /// </summary>
        private void SetStreamTPR(HYSYSStream stream, HYSYS.ProcessStream hysysStream, bool isForSetRef)
        {
            if (hysysStream == null)
            {
                return;
            }
            HYSYS.BackDoor hBackDooe = null;
            if (stream.Source == null || isForSetRef)
            {
                if (null != stream.Temp)
                {
                    hysysStream.Temperature.SetValue(stream.Temp.Value, stream.Temp.Unit);
                }

                if (null != stream.Pressure)
                {
                    hysysStream.Pressure.SetValue(stream.Pressure.Value, stream.Pressure.Unit);
                }

                if (null != stream.VaporFrac)
                {
                    //You can not set both Temperature and Pressure spec along with VapourFraction; Only Temperature or Pressure should be used in conjunction with VapourFraction.
                    if (null == stream.Temp || null == stream.Pressure)
                    {
                        hysysStream.VapourFraction.SetValue(stream.VaporFrac.Value, "");
                    }
                }

                // A zero-rate request writes a mass flow of 0 directly, since the rate step below
                // skips a rate whose value is 0.
                if (stream.NeedSetRateZero)
                {
                    hBackDooe = hysysStream as HYSYS.BackDoor;
                    
                    HYSYS.InternalRealVariable MassFlow = hBackDooe.get_BackDoorVariable(":MassFlow.502.0").Variable as HYSYS.InternalRealVariable;
                    MassFlow.Value = 0;

                    CleanResource.ReleaseComObjectHelper(MassFlow, false);
                }

                // The rate type picks the flow variable: W or WT mass, LV or V liquid volume, M
                // molar, G or GV gas, anything else molar.
                if (null != stream.Rate && 0 != stream.Rate.Value)
                {
                    hBackDooe = hysysStream as HYSYS.BackDoor;
                    string strUOM = stream.Rate.Type;
                    switch (strUOM)
                    {
                        case "W":
                        case "WT":
                            {
                                HYSYS.InternalRealVariable MassFlow = hBackDooe.get_BackDoorVariable(":MassFlow.502.0").Variable as HYSYS.InternalRealVariable;
                                MassFlow.SetValue(stream.Rate.Value, stream.Rate.Unit);
                                CleanResource.ReleaseComObjectHelper(MassFlow, false);
                            }
                            break;
                        case "LV":
                        case "V":
                            {
                                HYSYS.InternalRealVariable LiqVolFlow = hBackDooe.get_BackDoorVariable(":LiqVolFlow.502.0").Variable as HYSYS.InternalRealVariable;
                                LiqVolFlow.SetValue(stream.Rate.Value, stream.Rate.Unit);
                                CleanResource.ReleaseComObjectHelper(LiqVolFlow, false);
                            }
                            break;
                        case "M":
                            {
                                HYSYS.InternalRealVariable MolarFlow = hBackDooe.get_BackDoorVariable(":MolarFlow.502.0").Variable as HYSYS.InternalRealVariable;
                                MolarFlow.SetValue(stream.Rate.Value, stream.Rate.Unit);
                                CleanResource.ReleaseComObjectHelper(MolarFlow, false);
                            }
                            break;
                        case "G":
                        case "GV":
                            {
                                // Assay streams take a gas rate as liquid volume flow; others
                                // convert it as gas compositions are converted in AddStreams, to
                                // the default GV unit times the same factor, and write it as molar
                                // flow in kgmole/s.
                                if (stream.IsAssayStream)
                                {
                                    HYSYS.InternalRealVariable gvVolFlow = hBackDooe.get_BackDoorVariable(":LiqVolFlow.502.0").Variable as HYSYS.InternalRealVariable;
                                    gvVolFlow.SetValue(stream.Rate.Value, stream.Rate.Unit);
                                    CleanResource.ReleaseComObjectHelper(gvVolFlow, false);
                                }
                                else
                                {
                                    string defaultUnit = HYSYSUOMMap.GetDefault(UnitClassEnum.VOLUMEFLOW, "GV").Unit;
                                    var convertedSt60f = HYSYSUOMMap.GetConvertedValue(UnitClassEnum.VOLUMEFLOW, new DoubleValue(stream.Rate.Unit, stream.Rate.Value), defaultUnit,"GV");
                                    convertedSt60f = new DoubleValue("kgmole/s", convertedSt60f.Value * 0.0422115);
                                    if (convertedSt60f != null)
                                    {
                                        HYSYS.InternalRealVariable MolarFlow = hBackDooe.get_BackDoorVariable(":MolarFlow.502.0").Variable as HYSYS.InternalRealVariable;
                                        MolarFlow.SetValue(convertedSt60f.Value, convertedSt60f.Unit);
                                        CleanResource.ReleaseComObjectHelper(MolarFlow, false);
                                    }
                                }
                            }
                            break;
                        default://Consider "MOL/Hr"
                            HYSYS.InternalRealVariable DefaultMolarFlow = hBackDooe.get_BackDoorVariable(":MolarFlow.502.0").Variable as HYSYS.InternalRealVariable;
                            DefaultMolarFlow.SetValue(stream.Rate.Value, stream.Rate.Unit);
                            CleanResource.ReleaseComObjectHelper(DefaultMolarFlow, false);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Finds a flowsheet stream by name, falling back to the name with "-" and then "+"
        /// appended; returns null when none exists.
        /// </summary>
        private HYSYS.ProcessStream GetProcessStream(HYSYS.Flowsheet flowSheet, string streamName)
        {
            HYSYS.ProcessStream processStream = null;

            var materialStreams = flowSheet.MaterialStreams.Names as string[];
            if (materialStreams.Contains(streamName))
            {
                processStream = (flowSheet.MaterialStreams[streamName]) as HYSYS.ProcessStream;
            }
            //sometimes, the "minus" and "plus" name will be appended in Hysys material streams.
            else if (materialStreams.Contains(streamName + "-"))
            {
                processStream = (flowSheet.MaterialStreams[streamName + "-"]) as HYSYS.ProcessStream;
            }
            else if (materialStreams.Contains(streamName + "+"))
            {
                processStream = (flowSheet.MaterialStreams[streamName + "+"]) as HYSYS.ProcessStream;
            }
            return processStream;
        }

        /// <summary>
        /// Sets the fluid-package transition enum to 0 on every StreamCutterOp whose name is not
        /// the UID of a cutter in the logical model; cutters from the model keep the settings their
        /// converter gave them.
        /// </summary>
        private void SetCutterTransferBasis()
        {
            HYSYS.Operations pOs = _FlowSheet.get_Operations("StreamCutterOp");
            if (pOs == null || pOs.Count == 0)
            {
                return;
            }
            List<string> cutterList = new List<string>();
            foreach (var cutter in _HYSYSTree._PFDObject.HYSYSCutters)
            {
                cutterList.Add(cutter.UID);
            }

            foreach (HYSYS.StreamCutterOp streamCutterOp in pOs)
            {
                if (!cutterList.Contains(streamCutterOp.name))
                {
                    if (streamCutterOp == null)
                    {
                        continue;
                    }
                    HYSYS.InternalRealVariable huuf = (streamCutterOp as HYSYS.BackDoor).get_BackDoorVariable("Transition.500(FluidPkgTransitionObject) :Enum.300").Variable as HYSYS.InternalRealVariable;
                    huuf.Value = 0;
                }
            }
        }

        /// <summary>
        /// Connects each referencing stream to its reference with a unit operation: a valve when
        /// the stream has no temperature, a cold-side exchanger when it has one. It then gives the
        /// stream the reference's fluid package. Returns at once when no stream names a reference.
        /// </summary>
        private void SetRefStreamUsingMutipleStream()
        {
            bool haveRate = false;
            foreach (var stream in _HYSYSTree._PFDObject.Streams)
            {
                if (!string.IsNullOrEmpty(stream.RefStream))
                {
                    haveRate = true;
                    break;
                }
            }

            if (!haveRate)
            {
                return;
            }


            foreach (HYSYSStream pStream in _HYSYSTree._PFDObject.Streams)
            {
                if (!string.IsNullOrEmpty(pStream.RefStream))
                {
                    HYSYSStream refStream = null;
                    foreach (HYSYSStream stm in _HYSYSTree._PFDObject.Streams)
                    {
                        if (stm.Stream == pStream.RefStream)
                        {
                            refStream = stm;
                            break;
                        }
                    }
                    //If find ref stream convert it.
                    if (refStream != null)
                    {
                        // Skipped with a logged note when both have sources with different UIDs,
                        // or when the stream has a source and the reference has none.
                        if ((pStream.Source != null && refStream != null && refStream.Source != null && refStream.Source.UID != pStream.Source.UID) ||
                            ((pStream.Source != null && refStream != null && refStream.Source == null)))
                        {
                            DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.Warning, string.Format(P2Globalization.GetString("Helper_RefStreamNotConverted"), pStream.Stream, pStream.RefStream, pStream.Source.UID));
                            continue;
                        }

                        //Builed material
                        if (pStream.Temp == null && !pStream.IsRateHaveBeenSet)
                        {
                            // The valve takes the stream's pressure or a zero pressure drop;
                            // streams already fed by a rate splitter get no valve.
                            HYSYSValve hysyValve = new HYSYSValve();
                            hysyValve.UID = NameHelper.CreateName(false, "Ref_Valve");
                            hysyValve.InletStreams.Add(pStream.RefStream);
                            hysyValve.OutletStreams.Add(pStream.Stream);
                            if (pStream.Pressure!=null)
                            {
                                hysyValve.ATTACHED_PRESSURE = pStream.Pressure;
                            }
                            else
                            {
                                hysyValve.ATTACHED_PRESSUREDROP = new DoubleValue("", 0);
                            }
                            hysyValve.ConvertNotes.Add(string.Format(P2Globalization.GetString("Helper_HandleRefStream"), pStream.Stream, pStream.RefStream));
                            new HYSYSValveConverter(_SimCase, hysyValve);

                        }
                        else if (pStream.Temp != null)
                        {
                            // With a temperature, an exchanger of type COLDSECCURVE from reference
                            // to stream is built, loaded and converted at once, with the same
                            // option flag SetHYSYSCase uses.
                            HYSYSHeatExchanger heatExchanger = new HYSYSHeatExchanger(pStream.Pressure!=null);
                            heatExchanger.ExchangerType = HysysHeatExchangerType.COLDSECCURVE;
                            heatExchanger.UID = NameHelper.CreateName(false, "Ref_Exchanger");

                            heatExchanger.ColdSideOutletTemperature = pStream.Temp;

                            heatExchanger.InletStreams.Add(pStream.RefStream);
                            heatExchanger.OutletStreams.Add(pStream.Stream);
                            heatExchanger.LoadStreams();
                            heatExchanger.ConvertNotes.Add(string.Format(P2Globalization.GetString("Helper_HandleRefStream"), pStream.Stream, pStream.RefStream));
                            new HYSYSHeatExchangerConverter(_SimCase, heatExchanger, !Options.IsHYSYSHeaterExchanger);

                        }
                        // Both HYSYS streams are looked up with the name fallbacks; when their
                        // packages differ, the reference's package is attached to the stream, even
                        // when no unit was added above.
                        var mixerStream = GetProcessStream(_FlowSheet, pStream.Stream);
                        var peformStream = GetProcessStream(_FlowSheet, refStream.Stream);

                        HYSYS.FluidPackage package = peformStream.FluidPackage;
                        HYSYS.BackDoor BdpFatherkp = (package) as HYSYS.BackDoor;
                        HYSYS.BackDoor BdkperformStream = (mixerStream) as HYSYS.BackDoor;
                        if (mixerStream.FluidPackage.name != package.name)
                        {
                            BdkperformStream.SendAttachObject(":CompList.300", BdpFatherkp);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Add Global defines
        /// </summary>
        private void AddGlobalDefine()
        {
            //Reset the spreadsheet number
            HYSYSFlowsheetParameterConverter.ResetSpreadsheet();

            //Add mixer global defines
            AddMixerGlobalDefine();

            //Add heat exchanger global defines
            AddHeatExchangerGlobalDefine();

            //Add separator global defines
            AddSeparatorGlobalDefine();

            //Add pipeseg global defines.
            AddPipeSegGlobalDefine();

            //Add EquilibriumReactor global defines.
            AddEquilReactorGlobalDefine();

            //Add ConversionReactor global defines
            AddConvReactorGlobalDefine();

            //Add GibbsReactor global defines
            AddGibbsReactorGlobalDefine();

            //Add CSTR global defines
            AddCSTRGlobalDefine();

            //Add PFReactor global defines
            AddPFReactorGlobalDefine();

            //Add Compressor global defines
            AddCompressorGlobalDefine();

            //Add Expander global defines
            AddExpanderGlobalDefine();

            //Add Pump global defines
            AddPumpGlobalDefine();

            //Add Valve global defines
            AddValveGlobalDefine();

            //Add Splitter global defines
            AddSplitterGlobalDefine();

            //Add LNG global defines
            AddLNGGlobalDefine();

            //Add column global defines.
            AddColumnGlobalDefine();
            // Component splitters come last; all per-type methods run after ResetSpreadsheet and
            // before EnableSpreadsheet and ResetStaticMembers, and the call order sets the order
            // defines are added.
            AddComponentsplitterGlobalDefine();

            HYSYSFlowsheetParameterConverter.EnableSpreadsheet();
            HYSYSFlowsheetParameterConverter.ResetStaticMembers();
        }

        /// <summary>
        /// Converts component-splitter global defines through HYSYSFlowsheetParameterConverter with
        /// type argument 18. The per-type methods below share this pattern: skip defines already
        /// flagged, let a converter set bConverted, swallow exceptions, log each define left
        /// unconverted, and clear the flag of converted ones.
        /// </summary>
        private void AddComponentsplitterGlobalDefine()
        {
            foreach (HYSYSComponentSplitter HYSYSComponentSplitterData in _HYSYSTree._PFDObject.HYSYSComponentSplitters)
            {
                if (HYSYSComponentSplitterData.GlobalDefine.Count == 0)
                {
                    continue;
                }
                foreach (DEFINE defineData in HYSYSComponentSplitterData.GlobalDefine)
                {
                    // Only defines flagged before this pass are skipped.
                    if (defineData.bConverted)
                    {
                        continue;
                    }
                    try
                    {
                        new HYSYSFlowsheetParameterConverter(_SimCase, _HYSYSTree, HYSYSComponentSplitterData.UID, defineData, 18);
                    }
                    catch (Exception ex)
                    {
                    }
                    finally
                    {
                        if (!defineData.bConverted)
                        {
                            DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.Issue, string.Format(P2Globalization.GetString("ComponentSplitterDefineNotConverted"), HYSYSComponentSplitterData.UID, defineData.P2DefineExpression));
                        }
                        else
                        {
                            // A converted define has its flag cleared again, so after the pass
                            // bConverted no longer reads true for it.
                            defineData.bConverted = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Column defines use type argument 1; a define already flagged is converted again when it
        /// names a column spec.
        /// </summary>
        private void AddColumnGlobalDefine()
        {
            foreach (HYSYSColumn columnData in _HYSYSTree._PFDObject.HYSYSColumns)
            {
                if (columnData.GlobalDefine.Count == 0)
                {
                    continue;
                }
                foreach (DEFINE defineData in columnData.GlobalDefine)
                {
                    if (defineData.bConverted && string.IsNullOrEmpty(defineData.sColumnSpecName))
                    {
                        continue;
                    }
                    try
                    {
                        new HYSYSFlowsheetParameterConverter(_SimCase, _HYSYSTree, columnData.UID, defineData, 1);
                    }
                    catch (Exception ex)
                    {
                    }
                    finally
                    {
                        if (!defineData.bConverted)
                        {
                            // Unconverted defines whose main property starts with "PTOP" get their
                            // own message about incomplete pressure data.
                            if (defineData.MainProperty.ToUpper().Trim().StartsWith("PTOP"))
                            {
                                DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.Issue, string.Format(P2Globalization.GetString("PressureDataInComplete"), defineData.P2DefineExpression, columnData.UID));
                            }
                            else
                            {
                                DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.Issue, string.Format(P2Globalization.GetString("ColumnDefineNotConvert"), columnData.UID, defineData.P2DefineExpression));
                            }
                        }
                        else
                        {
                            defineData.bConverted = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mixer defines go straight to the converter with type argument 0.
        /// </summary>
        private void AddMixerGlobalDefine()
        {
            foreach (HYSYSMixer mixerData in _HYSYSTree._PFDObject.HYSYSMixers)
            {
                if (mixerData.GlobalDefine.Count == 0)
                {
                    continue;
                }
                foreach (DEFINE defineData in mixerData.GlobalDefine)
                {
                    if (defineData.bConverted)
                    {
                        continue;
                    }
                    try
                    {
                        new HYSYSFlowsheetParameterConverter(_SimCase, _HYSYSTree, mixerData.UID, defineData, 0);
                    }
                    catch (Exception ex)
                    {
                    }
                    finally
                    {
                        if (!defineData.bConverted)
                        {
                            DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.Issue, string.Format(P2Globalization.GetString("MixerDefineNotConverted"), mixerData.UID, defineData.P2DefineExpression));
                        }
                        else
                        {
                            defineData.bConverted = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Heat-exchanger defines first try a duty SetOp; the parameter converter runs only when
        /// that did not succeed, with the type argument chosen by exchanger type: 10, 9 or 11.
        /// </summary>
        private void AddHeatExchangerGlobalDefine()
        {
            foreach (HYSYSHeatExchanger exchangerData in _HYSYSTree._PFDObject.HYSYSHeatExchanges)
            {
                if (exchangerData.GlobalDefine.Count == 0)
                {
                    continue;
                }
                foreach (DEFINE defineData in exchangerData.GlobalDefine)
                {
                    if (defineData.bConverted)
                    {
                        continue;
                    }
                    try
                    {
                        if ((defineData.MainProperty.StartsWith(CUnitOperation.DUTY)) && string.IsNullOrEmpty(defineData.SecondRefID))
                        {
                            SetDutyDefine(defineData);
                        }
                        if (!defineData.bConverted)
                        {
                            // An exchanger of another type gets no converter call, so its define
                            // is logged as unconverted.
                            if (exchangerData.ExchangerType == HysysHeatExchangerType.CONCURRENT)
                            {
                                new HYSYSFlowsheetParameterConverter(_SimCase, _HYSYSTree, exchangerData.UID, defineData, 10);
                            }
                            else if (exchangerData.ExchangerType == HysysHeatExchangerType.COLDSECCURVE)
                            {
                                new HYSYSFlowsheetParameterConverter(_SimCase, _HYSYSTree, exchangerData.UID, defineData, 9);
                            }
                            else if (exchangerData.ExchangerType == HysysHeatExchangerType.COUNTERFLOW)
                            {
                                new HYSYSFlowsheetParameterConverter(_SimCase, _HYSYSTree, exchangerData.UID, defineData, 11);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                    finally
                    {
                        if (!defineData.bConverted)
                        {
                            DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.Issue, string.Format(P2Globalization.GetString("HXDefineNotConverted"), exchangerData.UID, defineData.P2DefineExpression));
                        }
                        else
                        {
                            defineData.bConverted = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Separator defines try a duty SetOp for duty properties and a temperature or pressure
        /// SetOp otherwise, then fall back to the converter with type argument 2.
        /// </summary>
        private void AddSeparatorGlobalDefine()
        {
            foreach (HYSYSSeparator sepData in _HYSYSTree._PFDObject.HysysSeparators)
            {
                if (sepData.GlobalDefine.Count == 0)
                {
                    continue;
                }
                foreach (DEFINE defineData in sepData.GlobalDefine)
                {
                    if (defineData.bConverted)
                    {
                        continue;
                    }
                    try
                    {
                        if ((defineData.MainProperty.StartsWith(CUnitOperation.DUTY)) && string.IsNullOrEmpty(defineData.SecondRefID))
                        {
                            SetDutyDefine(defineData);
                        }
                        else
                        {
                            SetSeparatorTempOrPressureDefine(defineData, sepData);
                        }

                        if (!defineData.bConverted)
                        {
                            new HYSYSFlowsheetParameterConverter(_SimCase, _HYSYSTree, sepData.UID, defineData, 2);
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                    finally
                    {
                        if (!defineData.bConverted)
                        {
                            // For an unconverted define the note also goes into the separator's
                            // HYSYS notes; a two-phase separator is looked up among flash tanks,
                            // any other among three-phase separators.
                            HYSYS.Separator hys_Tank = null;
                            if (sepData.SeparatorType == HYSYSSeparatorType.TwoPhase)
                            {
                                hys_Tank = _FlowSheet.get_Operations("FlashTankObject")[sepData.UID] as HYSYS.Separator;
                            }
                            else
                            {
                                hys_Tank = _FlowSheet.get_Operations("Sep3OpObject")[sepData.UID] as HYSYS.Separator;
                            }
                            HYSYS.InternalTextVariable nots = (hys_Tank as HYSYS.BackDoor).get_BackDoorTextVariable(":Notes.400").Variable as HYSYS.InternalTextVariable;
                            nots.Value = "\n" + nots.Value + string.Format(P2Globalization.GetString("FlashDefineNotConverted"), sepData.UID, defineData.P2DefineExpression) + "\n";
                            DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.Issue, string.Format(P2Globalization.GetString("FlashDefineNotConverted"), sepData.UID, defineData.P2DefineExpression));
                        }
                        else
                        {
                            defineData.bConverted = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Add Pipeseg Global Defines
        /// </summary>
        private void AddPipeSegGlobalDefine()
        {
            // Pipe defines try a duty SetOp first and fall back to the converter with type
            // argument 8.
            foreach (HYSYSPipe pipeData in _HYSYSTree._PFDObject.HYSYSPipes)
            {
                if (pipeData.GlobalDefine.Count == 0)
                {
                    continue;
                }
                foreach (DEFINE defineData in pipeData.GlobalDefine)
                {
                    if (defineData.bConverted)
                    {
                        continue;
                    }
                    try
                    {
                        if ((defineData.MainProperty.StartsWith(CUnitOperation.DUTY)) && string.IsNullOrEmpty(defineData.SecondRefID))
                        {
                            SetDutyDefine(defineData);
                        }
                        if (!defineData.bConverted)
                        {
                            new HYSYSFlowsheetParameterConverter(_SimCase, _HYSYSTree, pipeData.UID, defineData, 8);
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                    finally
                    {
                        if (!defineData.bConverted)
                        {
                            DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.Issue, string.Format(P2Globalization.GetString("PipeDefineNotConverted"), pipeData.UID, defineData.P2DefineExpression));
                        }
                        else
                        {
                            defineData.bConverted = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Add Equilibrium Reactor global Defines
        /// </summary>
        private void AddEquilReactorGlobalDefine()
        {
            // Equilibrium reactor defines try a duty SetOp first and fall back to the converter
            // with type argument 13.
            foreach (HYSYSEquilibriumReactor Data in _HYSYSTree._PFDObject.HYSYSEquilibriumReactors)
            {
                if (Data.GlobalDefine.Count == 0)
                {
                    continue;
                }
                foreach (DEFINE defineData in Data.GlobalDefine)
                {
                    if (defineData.bConverted)
                    {
                        continue;
                    }
                    try
                    {
                        if ((defineData.MainProperty.StartsWith(CUnitOperation.DUTY)) && string.IsNullOrEmpty(defineData.SecondRefID))
                        {
                            SetDutyDefine(defineData);
                        }
                        if (!defineData.bConverted)
                        {
                            new HYSYSFlowsheetParameterConverter(_SimCase, _HYSYSTree, Data.UID, defineData, 13);
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                    finally
                    {
                        if (!defineData.bConverted)
                        {
                            DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.Issue, string.Format(P2Globalization.GetString("EquiRDefineNotConverted"), Data.UID, defineData.P2DefineExpression));
                        }
                        else
                        {
                            defineData.bConverted = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Add Conversion Reactor Global defines.
        /// </summary>
        private void AddConvReactorGlobalDefine()
        {
            // Conversion reactor defines try a duty SetOp first and fall back to the converter
            // with type argument 14.
            foreach (HYSYSConversionReactor Data in _HYSYSTree._PFDObject.HYSYSConversionReactors)
            {
                if (Data.GlobalDefine.Count == 0)
                {
                    continue;
                }
                foreach (DEFINE defineData in Data.GlobalDefine)
                {
                    if (defineData.bConverted)
                    {
                        continue;
                    }
                    try
                    {
                        if ((defineData.MainProperty.StartsWith(CUnitOperation.DUTY)) && string.IsNullOrEmpty(defineData.SecondRefID))
                        {
                            SetDutyDefine(defineData);
                        }
                        if (!defineData.bConverted)
                        {
                            new HYSYSFlowsheetParameterConverter(_SimCase, _HYSYSTree, Data.UID, defineData, 14);
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                    finally
                    {
                        if (!defineData.bConverted)
                        {
                            DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.Issue, string.Format(P2Globalization.GetString("ConvRDefineNotConverted"), Data.UID, defineData.P2DefineExpression));
                        }
                        else
                        {
                            defineData.bConverted = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Add Gibbs Reactor global defines.
        /// </summary>
        private void AddGibbsReactorGlobalDefine()
        {
            // Gibbs reactor defines try a duty SetOp first and fall back to the converter with
            // type argument 15.
            foreach (HYSYSGibbsReactor Data in _HYSYSTree._PFDObject.HYSYSGibbsReactors)
            {
                if (Data.GlobalDefine.Count == 0)
                {
                    continue;
                }
                foreach (DEFINE defineData in Data.GlobalDefine)
                {
                    if (defineData.bConverted)
                    {
                        continue;
                    }
                    try
                    {
                        if ((defineData.MainProperty.StartsWith(CUnitOperation.DUTY)) && string.IsNullOrEmpty(defineData.SecondRefID))
                        {
                            SetDutyDefine(defineData);
                        }
                        if (!defineData.bConverted)
                        {
                            new HYSYSFlowsheetParameterConverter(_SimCase, _HYSYSTree, Data.UID, defineData, 15);
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                    finally
                    {
                        if (!defineData.bConverted)
                        {
                            DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.Issue, string.Format(P2Globalization.GetString("GibbsRDefineNotConverted"), Data.UID, defineData.P2DefineExpression));
                        }
                        else
                        {
                            defineData.bConverted = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Add CSTR global Defines.
        /// </summary>
        private void AddCSTRGlobalDefine()
        {
            // CSTR defines try a duty SetOp first and fall back to the converter with type
            // argument 17.
            foreach (HYSYSCSTReactor Data in _HYSYSTree._PFDObject.HYSYSCSTReactors)
            {
                if (Data.GlobalDefine.Count == 0)
                {
                    continue;
                }
                foreach (DEFINE defineData in Data.GlobalDefine)
                {
                    if (defineData.bConverted)
                    {
                        continue;
                    }
                    try
                    {
                        if ((defineData.MainProperty.StartsWith(CUnitOperation.DUTY)) && string.IsNullOrEmpty(defineData.SecondRefID))
                        {
                            SetDutyDefine(defineData);
                        }
                        if (!defineData.bConverted)
                        {
                            new HYSYSFlowsheetParameterConverter(_SimCase, _HYSYSTree, Data.UID, defineData, 17);
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                    finally
                    {
                        if (!defineData.bConverted)
                        {
                            DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.Issue, string.Format(P2Globalization.GetString("CSTRDefineNotConverted"), Data.UID, defineData.P2DefineExpression));
                        }
                        else
                        {
                            defineData.bConverted = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Add PFReactor Global defines
        /// </summary>
        private void AddPFReactorGlobalDefine()
        {
            // Plug flow reactor defines try a duty SetOp first and fall back to the converter with
            // type argument 16.
            foreach (HYSYSPlugFlowReactor Data in _HYSYSTree._PFDObject.HYSYSPFReactors)
            {
                if (Data.GlobalDefine.Count == 0)
                {
                    continue;
                }
                foreach (DEFINE defineData in Data.GlobalDefine)
                {
                    if (defineData.bConverted)
                    {
                        continue;
                    }
                    try
                    {
                        if ((defineData.MainProperty.StartsWith(CUnitOperation.DUTY)) && string.IsNullOrEmpty(defineData.SecondRefID))
                        {
                            SetDutyDefine(defineData);
                        }
                        if (!defineData.bConverted)
                        {
                            new HYSYSFlowsheetParameterConverter(_SimCase, _HYSYSTree, Data.UID, defineData, 16);
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                    finally
                    {
                        if (!defineData.bConverted)
                        {
                            DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.Issue, string.Format(P2Globalization.GetString("PFRDefineNotConverted"), Data.UID, defineData.P2DefineExpression));
                        }
                        else
                        {
                            defineData.bConverted = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Add Compressor Global Defines
        /// </summary>
        private void AddCompressorGlobalDefine()
        {
            // Compressor defines test for the WORK property rather than duty before the SetOp; the
            // fallback type argument is 6.
            foreach (HYSYSCompressor Data in _HYSYSTree._PFDObject.HYSYSCompressors)
            {
                if (Data.GlobalDefine.Count == 0)
                {
                    continue;
                }
                foreach (DEFINE defineData in Data.GlobalDefine)
                {
                    if (defineData.bConverted)
                    {
                        continue;
                    }
                    try
                    {
                        if ((defineData.MainProperty.StartsWith(CUnitOperation.WORK)) && string.IsNullOrEmpty(defineData.SecondRefID))
                        {
                            SetDutyDefine(defineData);
                        }
                        if (!defineData.bConverted)
                        {
                            new HYSYSFlowsheetParameterConverter(_SimCase, _HYSYSTree, Data.UID, defineData, 6);
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                    finally
                    {
                        if (!defineData.bConverted)
                        {
                            DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.Issue, string.Format(P2Globalization.GetString("CompressorDefineNotConverted"), Data.UID, defineData.P2DefineExpression));
                        }
                        else
                        {
                            defineData.bConverted = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Add Expander Global defines
        /// </summary>
        private void AddExpanderGlobalDefine()
        {
            // Expander defines try a work SetOp, then an efficiency link to another expander, then
            // the converter with type argument 7.
            foreach (HYSYSExpander Expander in _HYSYSTree._PFDObject.HYSYSExpanders)
            {
                if (Expander.GlobalDefine.Count == 0)
                {
                    continue;
                }
                foreach (DEFINE defineData in Expander.GlobalDefine)
                {
                    if (defineData.bConverted)
                    {
                        continue;
                    }
                    try
                    {
                        if ((defineData.MainProperty.StartsWith(CUnitOperation.WORK)) && string.IsNullOrEmpty(defineData.SecondRefID))
                        {
                            SetDutyDefine(defineData);
                        }
                        //hysys special, it has ectra define "Expander 1 EFF"  = SetOp ,Hysys can not accept "EFF" define only it include product, and SETOP accepte define's need must use xref variable.
                        //Four steps.
                        if (defineData.FirstRefType.ToUpper() == "EXPANDER")
                        {
                            // Both expanders come from the flowsheet's ExpandOp operations by UID:
                            // this one and the one the define refers to.
                            HYSYS.ExpandOp hysysExpandeOp = _FlowSheet.get_Operations("ExpandOp")[Expander.UID] as HYSYS.ExpandOp;
                            HYSYS.ExpandOp XrfExpandeOp = _FlowSheet.get_Operations("ExpandOp")[defineData.FirstRefID] as HYSYS.ExpandOp;
                            HYSYS.BackDoor hysysExpander = null;
                            HYSYS.BackDoor XrfExpander = null;
                            // Only an "EFF" reference gets the efficiency SetOp; other expander
                            // references fall through to the parameter converter.
                            if (defineData.FirstRefProperty.ToUpper() == "EFF")
                            {
                                //First null the eff
                                if (hysysExpandeOp.ExpAdiabaticEff != null)
                                {
                                    hysysExpandeOp.ExpAdiabaticEff.Value = -32767;
                                }
                                //Second, add setop
                                HYSYS.SetOp Drc = _FlowSheet.get_Operations("SetOpObject").Add("Set_" + Expander.UID + "_EFF", "SetOpObject") as HYSYS.SetOp;
                                //Third, Bind target variable
                                Drc.TargetVariable = hysysExpandeOp.ExpAdiabaticEff;
                                hysysExpander = Drc as HYSYS.BackDoor;
                                XrfExpander = XrfExpandeOp as HYSYS.BackDoor;
                                //Forth, Bing source object
                                hysysExpander.SendAttachObject(":FlowSheetObject.501", XrfExpander);
                                // The define counts as converted once the SetOp has its target and
                                // source bound.
                                defineData.bConverted = true;
                                CleanResource.ReleaseComObjectHelper(Drc, false);
                            }
                            CleanResource.ReleaseComObjectHelper(hysysExpander, false);
                            CleanResource.ReleaseComObjectHelper(XrfExpander, false);
                            CleanResource.ReleaseComObjectHelper(hysysExpandeOp, false);
                            CleanResource.ReleaseComObjectHelper(XrfExpandeOp, false);
                        }
                        if (!defineData.bConverted)
                        {
                            new HYSYSFlowsheetParameterConverter(_SimCase, _HYSYSTree, Expander.UID, defineData, 7);
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                    finally
                    {
                        if (!defineData.bConverted)
                        {
                            DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.Issue, string.Format(P2Globalization.GetString("ExpanderDefineNotConverted"), Expander.UID, defineData.P2DefineExpression));
                        }
                        else
                        {
                            defineData.bConverted = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Add Pump Global Define.
        /// </summary>
        private void AddPumpGlobalDefine()
        {
            foreach (HYSYSPump pumpData in _HYSYSTree._PFDObject.HYSYSPumps)
            {
                if (pumpData.GlobalDefine.Count == 0)
                {
                    continue;
                }
                foreach (DEFINE defineData in pumpData.GlobalDefine)
                {
                    if (defineData.bConverted)
                    {
                        continue;
                    }
                    try
                    {
                        new HYSYSFlowsheetParameterConverter(_SimCase, _HYSYSTree, pumpData.UID, defineData, 3);
                    }
                    catch (Exception ex)
                    {
                    }
                    finally
                    {
                        if (!defineData.bConverted)
                        {
                            DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.Issue, string.Format(P2Globalization.GetString("PumpDefineNotConverted"), pumpData.UID, defineData.P2DefineExpression));
                        }
                        else
                        {
                            defineData.bConverted = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Add Valve Global Defines to H2O.
        /// </summary>
        private void AddValveGlobalDefine()
        {
            foreach (HYSYSValve valveData in _HYSYSTree._PFDObject.HYSYSValves)
            {
                if (valveData.GlobalDefine.Count == 0)
                {
                    continue;
                }
                foreach (DEFINE defineData in valveData.GlobalDefine)
                {
                    if (defineData.bConverted)
                    {
                        continue;
                    }
                    try
                    {
                        new HYSYSFlowsheetParameterConverter(_SimCase, _HYSYSTree, valveData.UID, defineData, 4);
                    }
                    catch (Exception ex)
                    {
                    }
                    finally
                    {
                        if (!defineData.bConverted)
                        {
                            DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.Issue, string.Format(P2Globalization.GetString("ValveDefineNotConverted"), valveData.UID, defineData.P2DefineExpression));
                        }
                        else
                        {
                            defineData.bConverted = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Add Splitter Global Defines
        /// </summary>
        private void AddSplitterGlobalDefine()
        {
            foreach (HYSYSSplitter splitterData in _HYSYSTree._PFDObject.HYSYSSplitters)
            {
                if (splitterData.GlobalDefine.Count == 0)
                {
                    continue;
                }
                foreach (DEFINE defineData in splitterData.GlobalDefine)
                {
                    if (defineData.bConverted)
                    {
                        continue;
                    }
                    try
                    {
                        new HYSYSFlowsheetParameterConverter(_SimCase, _HYSYSTree, splitterData.UID, defineData, 5);
                    }
                    catch (Exception ex)
                    {
                    }
                    finally
                    {
                        if (!defineData.bConverted)
                        {
                            DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.Issue, string.Format(P2Globalization.GetString("SplitterDefineNotConverted"), splitterData.UID, defineData.P2DefineExpression));
                        }
                        else
                        {
                            defineData.bConverted = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Add LNG Exchanger Global Defines
        /// </summary>
        private void AddLNGGlobalDefine()
        {
            foreach (HYSYSLNGHeatExchanger lngData in _HYSYSTree._PFDObject.HYSYSLNGHXs)
            {
                if (lngData.GlobalDefine.Count == 0)
                {
                    continue;
                }
                foreach (DEFINE defineData in lngData.GlobalDefine)
                {
                    if (defineData.bConverted)
                    {
                        continue;
                    }
                    try
                    {
                        new HYSYSFlowsheetParameterConverter(_SimCase, _HYSYSTree, lngData.UID, defineData, 12);
                    }
                    catch (Exception ex)
                    {
                    }
                    finally
                    {
                        if (!defineData.bConverted)
                        {
                            DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.Issue, string.Format(P2Globalization.GetString("LNGDefineNotConverted"), lngData.UID, defineData.P2DefineExpression));
                        }
                        else
                        {
                            defineData.bConverted = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Set the Duty define.
        /// </summary>
        /// <param name="def">Duty DEFINE</param>
        private void SetDutyDefine(DEFINE def)
        {
            // Links the main object's energy stream to the referenced object's energy stream
            // through a SetOp on heat flow named "Set_<MainObjID>_Duty". Only a missing operator
            // or one containing MULT or TIME is handled; other cases return with the define
            // unconverted.
            HYSYS.ProcessStream srcStream = GetEnergyStreamFromUID(def.MainObjID);
            // A heat flow of exactly 0 on the target is erased; any other value is left in place.
            if (srcStream.HeatFlow.Value == 0)
            {
                srcStream.HeatFlow.Erase();
            }
            HYSYS.ProcessStream xrfStream = GetEnergyStreamFromUID(def.FirstRefID);
            if (srcStream == null || xrfStream == null || (def.OperatorName != null && !def.OperatorName.ToUpper().Contains("MULT") && !def.OperatorName.ToUpper().Contains("TIME")))
            {
                return;
            }

            HYSYS.SetOp Drc = _FlowSheet.get_Operations("SetOpObject").Add("Set_" + def.MainObjID + "_Duty", "SetOpObject") as HYSYS.SetOp;
            Drc.TargetVariable = srcStream.HeatFlow;
            HYSYS.BackDoor hysysStream = Drc as HYSYS.BackDoor;
            HYSYS.BackDoor DutyValue = xrfStream as HYSYS.BackDoor;
            hysysStream.SendAttachObject(":FlowSheetObject.501", DutyValue);
            // The multiplier is 1 without an operator, else the define's Value, else
            // SecondRefProperty. Example: MULT with an empty Value and "0.5" gives 0.5.
            // double.Parse throws on text that is not a number, which the callers catch and log as
            // unconverted.
            double iMutidier = -100;
            if (string.IsNullOrEmpty(def.OperatorName))
            {
                iMutidier = 1;
            }
            else if (!string.IsNullOrEmpty(def.Value))
            {
                iMutidier = double.Parse(def.Value);
            }
            else
            {
                iMutidier = double.Parse(def.SecondRefProperty);
            }
            Drc.MultiplierValue = iMutidier;
            def.bConverted = true;
        }

        /// <summary>
        /// Links a separator's vapour outlet temperature or pressure to a referenced stream through
        /// a SetOp named "Set_&lt;FirstRefID&gt;_Temp" or "_Pres", with offset and multiplier taken
        /// from the operator. Only temperature or pressure defines without a second reference and
        /// with a stream reference are handled; anything else, and any exception, leaves the define
        /// unconverted.
        /// </summary>
        private void SetSeparatorTempOrPressureDefine(DEFINE def,HYSYSSeparator separator)
        {
            try
            {
                bool bForTemp = false;
                bool bForPressure = false;
                if ((def.MainProperty.StartsWith(CUnitOperation.TEMPERATURE)) && string.IsNullOrEmpty(def.SecondRefID))
                {
                    bForTemp = true;
                }
                else if ((def.MainProperty.StartsWith(CUnitOperation.PRESSURE)) && string.IsNullOrEmpty(def.SecondRefID))
                {
                    bForPressure = true;
                }

                if (!bForTemp && !bForPressure)
                {
                    return;
                }

                HYSYS.ProcessStream targetStream = GetProcessStream(_FlowSheet, separator.VapourOutletStream);

                if (null == targetStream)
                {
                    return;
                }
                HYSYS.ProcessStream xrfStream = GetProcessStream(_FlowSheet, def.FirstRefID);

                // The reference type must be "STRM" or start with "STRE".
                if (xrfStream == null || (def.FirstRefType != "STRM" && !def.FirstRefType.StartsWith("STRE")))
                {
                    return;
                }

                HYSYS.SetOp Drc=null;
                if (bForTemp)
                {
                     Drc = _FlowSheet.get_Operations("SetOpObject").Add("Set_" + def.FirstRefID + "_Temp", "SetOpObject") as HYSYS.SetOp;
                    Drc.TargetVariable = targetStream.Temperature;
                }
                if (bForPressure)
                {
                     Drc = _FlowSheet.get_Operations("SetOpObject").Add("Set_" + def.FirstRefID + "_Pres", "SetOpObject") as HYSYS.SetOp;
                    Drc.TargetVariable = targetStream.Pressure;
                }
                Drc.SourceObject = (HYSYS._IFlowsheetObject)xrfStream;
              
                if (!string.IsNullOrEmpty(def.OperatorName))
                {
                    // Operator prefixes here are case-sensitive. Subtracting operators give a
                    // negative offset and adding ones a positive offset, parsed from
                    // SecondRefProperty; text that does not parse gives 0.
                    if (def.OperatorName.StartsWith("MINU") || def.OperatorName.StartsWith("DIFF") || def.OperatorName.StartsWith("SUBT"))
                    {
                        double iOffset;
                        double.TryParse(def.SecondRefProperty, out iOffset);
                        Drc.OffsetValue = -1 * iOffset;
                    }
                    else if (def.OperatorName.StartsWith("PLUS") || def.OperatorName.StartsWith("SUM") || def.OperatorName.StartsWith("ADD"))
                    {
                        double iOffset;
                        double.TryParse(def.SecondRefProperty, out iOffset);
                        Drc.OffsetValue = iOffset;
                    }
                }
                // Multiplying operators use SecondRefProperty as the multiplier, dividing ones its
                // reciprocal: DIVI with "4" gives 0.25. All other operators, including the offset
                // ones, keep 1.
                double iMutidier = 1;
                if (string.IsNullOrEmpty(def.OperatorName))
                {
                    iMutidier = 1;
                }
                else if (def.OperatorName.StartsWith("MULT") || def.OperatorName.StartsWith("TIME"))
                {
                    double iMuti;
                    double.TryParse(def.SecondRefProperty, out iMuti);
                    iMutidier = iMuti;
                }
                else if (def.OperatorName.StartsWith("DIVI") || def.OperatorName.StartsWith("RATI"))
                {
                    double iDiv;
                    double.TryParse(def.SecondRefProperty, out iDiv);
                    iMutidier = (1 / iDiv);
                }
                Drc.MultiplierValue = iMutidier;
                def.bConverted = true;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Get HYSYS energy stream from P2 object UID.
        /// </summary>
        /// <param name="strUID">P2 object UID</param>
        /// <returns>HYSYS Energy strea</returns>
        private HYSYS.ProcessStream GetEnergyStreamFromUID(string strUID)
        {
            // A UID that belongs to a main column always gives null.
            foreach (HYSYSColumn HYSYSColumnData in _HYSYSTree._PFDObject.HYSYSColumns)
            {
                if (HYSYSColumnData.UID == strUID)
                {
                    return null;
                }
            }
            HYSYS.ProcessStream hysysStream = null;

            // Otherwise the first energy stream whose attached operations include the UID is
            // returned, or null when none does.
            foreach (string streamName in _FlowSheet.EnergyStreams.Names as string[])
            {
                hysysStream = _FlowSheet.EnergyStreams[streamName] as HYSYS.ProcessStream;

                if ((hysysStream.AttachedOpers.Names as string[]).Contains(strUID))
                {
                    return hysysStream;
                }
            }

            return null;
        }
    }
}
