/*
 * Creates a HYSYS air cooler operation in the flowsheet from a parsed HYSYSAirCooler record and
 * sets it up through HYSYS back-door variables. The constructor adds the operation and calls
 * CreateAirCooler. That method attaches the fluid package and the tube streams, copies the air
 * inlet conditions, totals the air flow into _airFlow, and then runs either SetEDRModelParameters
 * or SetSimpleModelParameters. Both parameter methods append to _data.ConvertNotes for keywords
 * they do not map, so CreateAirCooler writes the notes into the operation only after the chosen
 * one returns. The three methods each catch exceptions, log a localized error and return; the
 * constructor catches and returns without logging.
 */
using System;
using System.Linq;
using System.Text;
using Common;
using HYSYSObjects;
using Aspentech.HYSYS;

namespace HYSYSHelper
{
    /// <summary>
    /// Converts one air cooler record; all work happens inside the constructor, and every other
    /// member is private.
    /// </summary>
    internal class HYSYSAirCoolerConverter : HYSYSObjectConverterBase
    {
        /// <summary>
        /// Operation returned by the flowsheet Add call, or null if that object is not an
        /// AirCoolerOp; in that case the first back-door call in CreateAirCooler throws and is
        /// logged there.
        /// </summary>
        private AirCoolerOp _aircooler;
        /// <summary>
        /// Source record. It is read for settings and also changed, because the parameter methods
        /// append to its ConvertNotes list.
        /// </summary>
        private HYSYSAirCooler _data;

        /// <summary>
        /// Sum of ActualGasFlow over every air-side inlet stream, filled by CreateAirCooler and
        /// read by SetSimpleModelParameters. It stays zero when there is no air inlet, and the
        /// simple model then writes no fan flow.
        /// </summary>
        private double _airFlow;

        /// <summary>
        /// bEDR chooses the model that CreateAirCooler sets up. An exception while adding the
        /// operation ends construction without a log entry; CreateAirCooler handles its own errors.
        /// </summary>
        public HYSYSAirCoolerConverter(SimulationCase simulationCase, HYSYSAirCooler data, bool bEDR)
            : base(simulationCase)
        {
            try
            {
                _data = data;
                // Adds a new AirCoolerOpObject operation named with the record's UID.
                object myObj = _Flowsheet.get_Operations("AirCoolerOpObject").Add(data.UID, "AirCoolerOpObject");
                _aircooler = myObj as AirCoolerOp;
                CreateAirCooler(bEDR);
            }
            catch (Exception exc)
            {
                return;
            }
        }

        /// <summary>
        /// Wires the new operation into the flowsheet and fills it: fluid package, tube inlet and
        /// outlet, and air inlet temperature, pressure and total flow. It then sets the model enum
        /// and calls the matching parameter method. After that it removes the streams listed for
        /// deletion and appends the conversion notes. A failure at any step logs and skips every
        /// later step.
        /// </summary>
        private void CreateAirCooler(bool bUsingEDR)
        {
            ProcessStream tubeIn = null;
            ProcessStream tubeOut = null;
            ProcessStream airIn = null;
            BackDoor bdObj = null;
            BackDoor aircoolerBD = null;
            BackDoor fluidpkgBD = null;
            try
            {
                // The same operation viewed as a BackDoor, used for all variable access by path;
                // released in finally.
                aircoolerBD = _aircooler as BackDoor;

                // A package is attached only when the record names one and
                // HYSYSFluidPackages.GetMethodName maps it to a non-empty name.
                if (!String.IsNullOrEmpty(_data.FluidPackage))
                {
                    string fluidPackageName = HYSYSFluidPackages.GetMethodName(_data.FluidPackage);
                    if (!String.IsNullOrEmpty(fluidPackageName))
                    {
                        object myObj = _SimCase.BasisManager.FluidPackages[fluidPackageName];
                        fluidpkgBD = myObj as BackDoor;
                        aircoolerBD.SendAttachObject("ExchSide.500.0:CompList.300", fluidpkgBD);
                    }
                }

                // Only the first tube inlet and the first tube outlet are used. An empty list
                // throws here, and the catch logs it as a conversion failure.
                tubeIn = GetProcessStream(_data.TubeSideInletStreams[0]);
                bdObj = tubeIn as BackDoor;
                // Attaches the tube inlet at :MaterialStream.400; the outlet goes to
                // :MaterialStream.401 below.
                aircoolerBD.SendAttachObject(":MaterialStream.400", bdObj);

                tubeOut = GetProcessStream(_data.TubeSideOutletStreams[0]);
                bdObj = tubeOut as BackDoor;
                aircoolerBD.SendAttachObject(":MaterialStream.401", bdObj);

                // Temperature and pressure come from the first air inlet only, while the flow is
                // summed over all air inlets. With no air inlet, airIn stays null, and later steps
                // test for that.
                if (_data.AirSideInletStreams.Count > 0)
                {
                    airIn = GetProcessStream(_data.AirSideInletStreams[0]);
                    // Each variable fetched here is released right after its value is written,
                    // because the variable objects are fetched again for each path.
                    InternalRealVariable real = aircoolerBD.get_BackDoorVariable(":Temperature.500").Variable as InternalRealVariable;
                    real.SetValue(airIn.Temperature.Value, "");
                    CleanResource.ReleaseComObjectHelper(real);

                    real = aircoolerBD.get_BackDoorVariable(":Pressure.500").Variable as InternalRealVariable;
                    real.SetValue(airIn.Pressure.Value, "");
                    CleanResource.ReleaseComObjectHelper(real);

                    // Example: two air inlets with actual gas flows 120 and 80 give _airFlow =
                    // 200; each child stream is released as soon as its flow is read.
                    foreach (string childID in _data.AirSideInletStreams)
                    {
                        ProcessStream childStream = GetProcessStream(childID);
                        _airFlow += childStream.ActualGasFlow.Value;
                        CleanResource.ReleaseComObjectHelper(childStream);
                    }
                }

                // :Enum.500 selects the model. The EDR branch writes 2.0 and the simple branch
                // writes 0.0.
                InternalRealVariable enumReal = aircoolerBD.get_BackDoorVariable(":Enum.500").Variable as InternalRealVariable;
                //specify the Model as EDR if the design details are available
                if (bUsingEDR)
                {
                    enumReal.Value = 2.0;
                    // In EDR mode, outlet temperature and pressure are overwritten with -32767
                    // where HYSYS allows it. SetSimpleModelParameters compares variables against
                    // that same value.
                    if (tubeOut.Temperature.CanModify)
                    {
                        tubeOut.Temperature.Value = -32767;
                    }
                    if (tubeOut.Pressure.CanModify)
                    {
                        tubeOut.Pressure.Value = -32767;
                    }
                    // The air mass flow is copied to :MassFlow.501 only when an air inlet exists;
                    // otherwise it is left as HYSYS has it.
                    if (airIn != null)
                    {
                        InternalRealVariable real = aircoolerBD.get_BackDoorVariable(":MassFlow.501").Variable as InternalRealVariable;
                        real.SetValue(airIn.MassFlowValue, "");
                        CleanResource.ReleaseComObjectHelper(real);
                    }
                    SetEDRModelParameters(aircoolerBD);
                }
                else
                {
                    enumReal.Value = 0.0;
                    SetSimpleModelParameters(aircoolerBD, tubeIn, airIn, tubeOut);
                }

                // Stream removal runs after the model is set up, in both modes, and only if no
                // earlier step threw.
                foreach (string stream_ID in _data.TobeDeletedStreams)
                {
                    RemoveStream(stream_ID);
                }

                // Notes are written last so that entries added by SetEDRModelParameters or
                // SetSimpleModelParameters are included.
                InternalTextVariable noteText = aircoolerBD.get_BackDoorTextVariable(":Notes.400").Variable as InternalTextVariable;

                // Each note is appended to the existing text with a trailing newline. Existing
                // "A\n" plus notes X and Y gives "A\nX\nY\n".
                foreach (string sNote in _data.ConvertNotes)
                {
                    noteText.Value = noteText.Value + sNote + "\n";
                }
            }
            catch (Exception exc)
            {
                // Logs the failure with the block description and UID, then returns without
                // rethrowing. Stream removal and notes are skipped if they had not run yet.
                DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.High, String.Format(P2Globalization.GetString("UOConverter_Failed"), "HYSYS Aircooler unit operation block", _data.UID));
                return;
            }
            finally
            {
                // Releases every COM reference this method obtained; airIn is still null here when
                // there were no air inlets.
                CleanResource.ReleaseComObjectHelper(airIn);
                CleanResource.ReleaseComObjectHelper(tubeIn);
                CleanResource.ReleaseComObjectHelper(tubeOut);
                CleanResource.ReleaseComObjectHelper(aircoolerBD);
                CleanResource.ReleaseComObjectHelper(bdObj);
                CleanResource.ReleaseComObjectHelper(fluidpkgBD);
            }
        }

        /// <summary>
        /// Sets up the simple model. It writes fan air flows, the tube row/pass configuration
        /// index, pressure drop, air outlet temperature, tube outlet temperature and vapour
        /// fraction, each only where the target variable reads -32767. It then appends notes for
        /// keywords this model does not take. tubeOut must be non-null, while airIn may be null.
        /// </summary>
        private void SetSimpleModelParameters(BackDoor aircoolerBD, ProcessStream tubeIn, ProcessStream airIn, ProcessStream tubeOut)
        {
            BackDoor tubeOutBD = null;
            // bSetAirOutputFlag means an air outlet temperature spec is given, and the fans then
            // get -32767 instead of a share of _airFlow. bSetDPFlag and bSetOutletTempFlag record
            // whether a pressure drop or outlet temperature was written, for the vapour fraction
            // decision.
            bool bSetAirOutputFlag = false;
            bool bSetDPFlag = false;
            bool bSetOutletTempFlag = false;
            // && binds tighter than ||, so airIn != null qualifies only COCISpec. ATempSpec or
            // HICOSpec alone sets the flag even without an air inlet.
            if (_data.ATempSpec != null || _data.HICOSpec != null || _data.COCISpec != null && airIn != null)
            {
                bSetAirOutputFlag = true;
            }
            try
            {
                tubeOutBD = tubeOut as BackDoor;
                InternalRealVariable real = null;

                // With no fans, :Boolean.520.0 is set to 1 and no ActGasFlow entry is written in
                // this branch.
                if (_data.FanNumber == 0)
                {
                    (aircoolerBD.get_BackDoorVariable(":Boolean.520.0").Variable as InternalRealVariable).Value = 1.0;
                    bSetAirOutputFlag = true;
                }
                else if (_data.FanNumber > 1)
                {
                    // For more than one fan, the fan count goes to :Index.501 first, and then each
                    // fan's flow is addressed by its zero-based index.
                    InternalRealVariable fanCount = aircoolerBD.get_BackDoorVariable(":Index.501").Variable as InternalRealVariable;
                    fanCount.Value = Convert.ToDouble(_data.FanNumber);
                    CleanResource.ReleaseComObjectHelper(fanCount);

                    if (bSetAirOutputFlag)
                    {
                        for (int i = 0; i < _data.FanNumber; i++)
                        {
                            real = aircoolerBD.get_BackDoorVariable(":ActGasFlow.501." + i.ToString()).Variable as InternalRealVariable;
                            real.SetValue(-32767, "");
                        }
                    }
                    else if (airIn != null)
                    {
                        // A zero total, as when no air inlet stream had flow, leaves the fan flows
                        // untouched.
                        if (_airFlow != 0)
                        {
                            // The total is split evenly: _airFlow 300 with FanNumber 3 writes 100
                            // to :ActGasFlow.501.0, .1 and .2.
                            double airFlow = _airFlow / Convert.ToDouble(_data.FanNumber);
                            for (int i = 0; i < _data.FanNumber; i++)
                            {
                                real = aircoolerBD.get_BackDoorVariable(":ActGasFlow.501." + i.ToString()).Variable as InternalRealVariable;
                                real.SetValue(airFlow, "");
                            }
                        }
                    }
                }
                else
                {
                    // Reached for FanNumber 1 or any value not caught above; only fan index 0 is
                    // written.
                    real = aircoolerBD.get_BackDoorVariable(":ActGasFlow.501.0").Variable as InternalRealVariable;
                    if (bSetAirOutputFlag)
                    {
                        real.Value = -32767;
                    }
                    else if (airIn != null)
                    {
                        if (_airFlow != 0)
                        {
                            real.SetValue(_airFlow, "");
                        }
                    }

                }
                // Releases the last variable held in real from the fan branches.
                CleanResource.ReleaseComObjectHelper(real);

                bool bConfiguration = false;

                // Key into the tube configuration table: TubeRowNumber 4 and TubePassNumber 2 give
                // "4-2".
                string matchedIndex = _data.TubeRowNumber.ToString() + "-" + _data.TubePassNumber.ToString();

                //index for (TubeRow,TubePass) table
                if (_data.TubeConfiguration.Contains(matchedIndex))
                {
                    // The position returned by IndexOf is written to :Index.500. When there is no
                    // match, nTubeRow and nTubePass are noted as not converted further down.
                    bConfiguration = true;
                    int index = _data.TubeConfiguration.IndexOf(matchedIndex);
                    InternalRealVariable configIndex = aircoolerBD.get_BackDoorVariable(":Index.500").Variable as InternalRealVariable;
                    configIndex.Value = Convert.ToDouble(index);
                    CleanResource.ReleaseComObjectHelper(configIndex);
                }

                //	dPUnit				dPUnit
                InternalRealVariable pDropVar = aircoolerBD.get_BackDoorVariable(":PressureDrop.500.0").Variable as InternalRealVariable;
                // The pressure drop is written only if it reads -32767. DP wins; otherwise, and
                // only if the outlet pressure also reads -32767, MINDP and MAXDP are used. Each
                // write is preceded by setting the outlet pressure to -32767.
                if (pDropVar.Value == -32767)
                {
                    if (_data.DP != null)
                    {
                        tubeOut.Pressure.Value = -32767;
                        pDropVar.SetValue(_data.DP.Value, _data.DP.Unit);
                        bSetDPFlag = true;
                    }
                    else
                    {
                        InternalRealVariable outPressVar = tubeOutBD.get_BackDoorVariable(":Pressure.502.0").Variable as InternalRealVariable;
                        if (outPressVar.Value == -32767)
                        {
                            if (_data.MINDP != null && _data.MAXDP != null)
                            {
                                tubeOut.Pressure.Value = -32767;
                                // Both limits are averaged and written in MAXDP's unit, with
                                // MINDP's unit ignored: 10 and 30 give 20.
                                pDropVar.SetValue((_data.MINDP.Value + _data.MAXDP.Value) / 2.0, _data.MAXDP.Unit);
                                bSetDPFlag = true;
                            }
                            else if (_data.MINDP != null)
                            {
                                tubeOut.Pressure.Value = -32767;
                                pDropVar.SetValue(_data.MINDP.Value, _data.MINDP.Unit);
                                bSetDPFlag = true;
                            }
                            else if (_data.MAXDP != null)
                            {
                                tubeOut.Pressure.Value = -32767;
                                pDropVar.SetValue(_data.MAXDP.Value, _data.MAXDP.Unit);
                                bSetDPFlag = true;
                            }
                        }
                        CleanResource.ReleaseComObjectHelper(outPressVar);
                    }
                }
                //	TTempSpec	
                //	ATempSpec			ATempSpec
                //	HOCISpec			HOCISpec
                //	COCISpec			COCISpec
                //	HIHOSpec			HIHOSpec
                //	HICOSpec			HICOSpec

                InternalRealVariable airTempVar = aircoolerBD.get_BackDoorVariable(":Temperature.501").Variable as InternalRealVariable;
                // Applied in order, each overwriting the last: ATempSpec, then the air inlet
                // temperature plus COCISpec, then the tube inlet temperature minus HICOSpec.
                // HICOSpec wins when several are given; tube inlet 90 with HICOSpec 15 writes 75,
                // in the spec's unit.
                if (airTempVar.Value == -32767)
                {
                    if (_data.ATempSpec != null)
                    {
                        airTempVar.SetValue(_data.ATempSpec.Value, _data.ATempSpec.Unit);
                    }
                    if (_data.COCISpec != null && airIn != null)
                    {
                        airTempVar.SetValue(airIn.TemperatureValue + _data.COCISpec.Value, _data.COCISpec.Unit);
                    }
                    if (_data.HICOSpec != null)
                    {
                        airTempVar.SetValue(tubeIn.TemperatureValue - _data.HICOSpec.Value, _data.HICOSpec.Unit);
                    }
                    CleanResource.ReleaseComObjectHelper(airTempVar);
                }

                InternalRealVariable outTempVar = tubeOutBD.get_BackDoorVariable(":Temperature.502.0").Variable as InternalRealVariable;
                // The same overwrite order applies to the tube outlet: TTempSpec, then air inlet
                // plus HOCISpec, then tube inlet minus HIHOSpec. tubeOut.Temperature is reset to
                // -32767 before each write through hysysTemp, and each write sets
                // bSetOutletTempFlag.
                if (outTempVar.Value == -32767)
                {
                    RealVariable hysysTemp = tubeOut.Temperature;
                    if (_data.TTempSpec != null)
                    {
                        tubeOut.Temperature.Value = -32767;
                        hysysTemp.SetValue(_data.TTempSpec.Value, _data.TTempSpec.Unit);
                        bSetOutletTempFlag = true;
                    }
                    if (_data.HOCISpec != null && airIn != null)
                    {
                        tubeOut.Temperature.Value = -32767;
                        hysysTemp.SetValue(airIn.Temperature.Value + _data.HOCISpec.Value, _data.HOCISpec.Unit);
                        bSetOutletTempFlag = true;
                    }
                    if (_data.HIHOSpec != null)
                    {
                        tubeOut.Temperature.Value = -32767;
                        hysysTemp.SetValue(tubeIn.Temperature.Value - _data.HIHOSpec.Value, _data.HIHOSpec.Unit);
                        bSetOutletTempFlag = true;
                    }
                    CleanResource.ReleaseComObjectHelper(hysysTemp);

                    // The vapour fraction is one minus the liquid fraction spec (0.25 gives 0.75).
                    // It is written only when the pressure drop and outlet temperature were not
                    // both set, and only inside this block, so an outlet temperature that was
                    // already set skips it.
                    if (_data.TLFracSpec != null)
                    {
                        if (!bSetDPFlag || !bSetOutletTempFlag)
                        {
                            tubeOut.VapourFraction.SetValue(1.0 - _data.TLFracSpec.Value, _data.TLFracSpec.Unit);
                        }
                    }
                }
                CleanResource.ReleaseComObjectHelper(outTempVar);

                // Some keywords are always noted as not converted (IfCoCurrent, nTubes, iPattern,
                // NBunParallel, nBayParallel, iDraft, FanEff). nTubePass and nTubeRow are noted
                // only without a configuration match, and the geometry keywords only when the
                // record holds them.
                _data.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "IfCoCurrent"));
                //	IfCoCurrent			logical
                _data.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "nTubes"));
                //	nTubes				int
                if (!bConfiguration)
                {
                    _data.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "nTubePass"));
                }
                //	nTubePass			int
                _data.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "iPattern"));
                //	iPattern			int      
                if (!bConfiguration)
                {
                    _data.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "nTubeRow"));
                }
                //	nTubeRow			int
                _data.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "NBunParallel"));
                //	nBunParallel		int
                _data.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "nBayParallel"));
                //	nBayParallel		int
                _data.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "iDraft"));
                // The simple path writes none of these geometry values to HYSYS. It only records
                // that they were present, while SetEDRModelParameters writes them.
                if (_data.TubeLength != null)
                    _data.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "TubeLength"));

                if (_data.TubeID != null)
                    _data.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "TubeID"));

                if (_data.TubeOD != null)
                    _data.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "TubeOD"));

                if (_data.TubeThickness != null)
                    _data.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "TubeThick"));

                if (_data.TransPitch != null)
                    _data.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "TransPitch"));

                if (_data.LongPitch != null)
                    _data.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "LongPitch"));

                if (_data.TubeTCond != null)
                    _data.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "TubeTCond"));

                if (_data.TubeFoul != null)
                    _data.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "TubeFoul"));

                if (_data.FinThickness != null)
                    _data.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "FinThick"));

                if (_data.FinTCond != null)
                    _data.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "FinTCond"));

                if (_data.AirFouling != null)
                    _data.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "AFoulResist"));

                if (_data.FanDiameter != null)
                    _data.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "FanDiam"));

                _data.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "FanEff"));

                if (_data.NozInID != null)
                    _data.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "NozInID"));

                if (_data.NozOutID != null)
                    _data.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "NozOutID"));
            }
            catch (Exception exc)
            {
                // Notes added before the failure stay in ConvertNotes and are still written by
                // CreateAirCooler; tubeOutBD is released in finally either way.
                DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.High, String.Format(P2Globalization.GetString("SetAIRCSimpleParasFailed"), _data.UID));
                return;
            }
            finally
            {
                CleanResource.ReleaseComObjectHelper(tubeOutBD);
            }
        }

        /// <summary>
        /// Writes geometry and design data into ExtraData back-door entries under
        /// AirCoolerDesign.300/ACOLPlusCalculation.300. Count values are skipped when zero and
        /// dimension values when null, while process specs are only recorded as notes. One variable
        /// reference, real, is reused throughout and released in finally.
        /// </summary>
        private void SetEDRModelParameters(BackDoor aircoolerBD)
        {
            InternalRealVariable real = null;
            try
            {
                //TubePerBund!Int
                if (_data.TubeNumber != 0)
                {
                    // The code comments above each block name the EDR field; the path's
                    // parenthesised name selects the ExtraData entry.
                    real = aircoolerBD.get_BackDoorVariable("AirCoolerDesign.300/ACOLPlusCalculation.300:ExtraData.800(TubePerBund)").Variable as InternalRealVariable;
                    real.Value = Convert.ToDouble(_data.TubeNumber);
                }

                //TubePassPerBund!Int
                if (_data.TubePassNumber != 0)
                {
                    real = aircoolerBD.get_BackDoorVariable("AirCoolerDesign.300/ACOLPlusCalculation.300:ExtraData.800(TubePassPerBund)").Variable as InternalRealVariable;
                    real.Value = Convert.ToDouble(_data.TubePassNumber);
                }

                //FlowOrientation
                real = aircoolerBD.get_BackDoorVariable("AirCoolerDesign.300/ACOLPlusCalculation.300:ExtraData.800(FlowOrientation)").Variable as InternalRealVariable;
                // IsCoCurrent writes 2, otherwise 1; the TypeBundle entry below gets 1 for
                // IsInlineBundle, otherwise 0.
                real.Value = Convert.ToDouble(_data.IsCoCurrent ? 2 : 1);

                //TypeBundle
                real = aircoolerBD.get_BackDoorVariable("AirCoolerDesign.300/ACOLPlusCalculation.300:ExtraData.800(TypeBundle)").Variable as InternalRealVariable;
                real.Value = Convert.ToDouble(_data.IsInlineBundle ? 1 : 0);

                //TubeRowDeep!Int
                if (_data.TubeRowNumber != 0)
                {
                    real = aircoolerBD.get_BackDoorVariable("AirCoolerDesign.300/ACOLPlusCalculation.300:ExtraData.800(TubeRowDeep)").Variable as InternalRealVariable;
                    real.Value = Convert.ToDouble(_data.TubeRowNumber);
                }

                //TubeThCo!Double!ThermalConductivityMetal_new
                if (String.IsNullOrEmpty(_data.TubeMaterial))
                {
                    // A missing tube material name is only noted; the tube conductivity is handled
                    // further down from the same field.
                    _data.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "TubeMaterial"));
                }

                //BundPar
                real = aircoolerBD.get_BackDoorVariable("AirCoolerDesign.300/ACOLPlusCalculation.300:ExtraData.800(BundPar)").Variable as InternalRealVariable;
                // BundleNumberPerBay is written even when it is zero, unlike the tube counts
                // above.
                real.Value = Convert.ToDouble(_data.BundleNumberPerBay);

                //FinThCo!Double!ThermalConductivityMetal_new
                if (String.IsNullOrEmpty(_data.FinMaterial))
                {
                    _data.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "FinMaterial"));
                }
                //fin material type
                else
                {
                    // Any non-empty fin material name writes the same value 1 to arTubeFinMtl,
                    // whatever the name is.
                    real = aircoolerBD.get_BackDoorVariable("AirCoolerDesign.300/ACOLPlusCalculation.300:ExtraData.857.0(arTubeFinMtl)").Variable as InternalRealVariable;
                    real.Value = 1;
                }

                //BayPar
                if (_data.BayNumberPerUnit != 0)
                {
                    real = aircoolerBD.get_BackDoorVariable("AirCoolerDesign.300/ACOLPlusCalculation.300:ExtraData.800(BayPar)").Variable as InternalRealVariable;
                    real.Value = Convert.ToDouble(_data.BayNumberPerUnit);
                }

                //iAirOrient	
                real = aircoolerBD.get_BackDoorVariable("AirCoolerDesign.300/ACOLPlusCalculation.300:ExtraData.800(DraftType)").Variable as InternalRealVariable;
                // DraftType gets 3 when there are no fans; otherwise it gets 1 for IsFanForced and
                // 2 if not.
                if (_data.FanNumber == 0)
                {
                    real.Value = 3;
                }
                else
                {
                    real.Value = Convert.ToDouble(_data.IsFanForced ? 1 : 2);
                }

                //TubeLng
                if (_data.TubeLength != null)
                {
                    real = aircoolerBD.get_BackDoorVariable("AirCoolerDesign.300/ACOLPlusCalculation.300:ExtraData.800(TubeLng)").Variable as InternalRealVariable;
                    real.SetValue(_data.TubeLength.Value, _data.TubeLength.Unit);
                }
                //TubeID
                if (_data.TubeID != null)
                {
                    real = aircoolerBD.get_BackDoorVariable("AirCoolerDesign.300/ACOLPlusCalculation.300:ExtraData.857.0(arTubeID)").Variable as InternalRealVariable;
                    real.SetValue(_data.TubeID.Value, _data.TubeID.Unit);
                }
                //TubeOD
                if (_data.TubeOD != null)
                {
                    real = aircoolerBD.get_BackDoorVariable("AirCoolerDesign.300/ACOLPlusCalculation.300:ExtraData.857.0(arTubeOD)").Variable as InternalRealVariable;
                    real.SetValue(_data.TubeOD.Value, _data.TubeOD.Unit);
                }
                //TubeThick
                if (_data.TubeThickness != null)
                {
                    real = aircoolerBD.get_BackDoorVariable("AirCoolerDesign.300/ACOLPlusCalculation.300:ExtraData.857.0(arTubeWallThk)").Variable as InternalRealVariable;
                    real.SetValue(_data.TubeThickness.Value, _data.TubeThickness.Unit);
                }
                //TransPitch
                if (_data.TransPitch != null)
                {
                    real = aircoolerBD.get_BackDoorVariable("AirCoolerDesign.300/ACOLPlusCalculation.300:ExtraData.800(TubePitFR)").Variable as InternalRealVariable;
                    real.SetValue(_data.TransPitch.Value, _data.TransPitch.Unit);
                }
                //LongPitch
                if (_data.LongPitch != null)
                {
                    real = aircoolerBD.get_BackDoorVariable("AirCoolerDesign.300/ACOLPlusCalculation.300:ExtraData.800(TubePitRD)").Variable as InternalRealVariable;
                    real.SetValue(_data.LongPitch.Value, _data.LongPitch.Unit);
                }
                //TubeTCond
                if (!String.IsNullOrEmpty(_data.TubeMaterial))
                {
                    // When a tube material is named, a fixed 51.9 W/m-K is written whatever the
                    // material. The record's own TubeTCond is mentioned only when no material is
                    // named.
                    real = aircoolerBD.get_BackDoorVariable("AirCoolerDesign.300/ACOLPlusCalculation.300:ExtraData.800(TubeThCo)").Variable as InternalRealVariable;
                    real.SetValue(51.9, "W/m-K");
                }
                else if (_data.TubeTCond != null)
                {
                    // This note is built by string concatenation, not through the localized
                    // KeyWordWasNotConverted format used elsewhere.
                    _data.ConvertNotes.Add("TubeTCond(Value=" + _data.TubeTCond.Value + "was not converted");
                }
                //TubeFoul
                if (_data.TubeFoul != null)
                {
                    real = aircoolerBD.get_BackDoorVariable("AirCoolerDesign.300/ACOLPlusCalculation.300:ExtraData.803(FoulResTS)").Variable as InternalRealVariable;
                    real.SetValue(_data.TubeFoul.Value, _data.TubeFoul.Unit);
                }
                //FinThick
                if (_data.FinThickness != null)
                {
                    real = aircoolerBD.get_BackDoorVariable("AirCoolerDesign.300/ACOLPlusCalculation.300:ExtraData.857.0(arFinthk)").Variable as InternalRealVariable;
                    real.SetValue(_data.FinThickness.Value, _data.FinThickness.Unit);
                }
                //FinTCond
                if (!String.IsNullOrEmpty(_data.FinMaterial))
                {
                    // The fin conductivity uses the same fixed 51.9 W/m-K when a fin material is
                    // named; FinTCond is noted only when no material is named.
                    real = aircoolerBD.get_BackDoorVariable("AirCoolerDesign.300/ACOLPlusCalculation.300:ExtraData.857.0(arTubeFinThCo)").Variable as InternalRealVariable;
                    real.SetValue(51.9, "W/m-K");
                }
                else if (_data.FinTCond != null)
                {
                    _data.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "FinTCond"));
                }
                //AirFouling
                if (_data.AirFouling != null)
                {
                    real = aircoolerBD.get_BackDoorVariable("AirCoolerDesign.300/ACOLPlusCalculation.300:ExtraData.803(FoulResOT)").Variable as InternalRealVariable;
                    real.SetValue(_data.AirFouling.Value, _data.AirFouling.Unit);
                }
                //FanDiam
                if (_data.FanDiameter != null)
                {
                    real = aircoolerBD.get_BackDoorVariable("AirCoolerDesign.300/ACOLPlusCalculation.300:ExtraData.800(FanOD)").Variable as InternalRealVariable;
                    real.SetValue(_data.FanDiameter.Value, _data.FanDiameter.Unit);
                }
                //FanEff
                real = aircoolerBD.get_BackDoorVariable("AirCoolerDesign.300/ACOLPlusCalculation.300:ExtraData.800(FanDvEffy)").Variable as InternalRealVariable;
                // FanEfficiency is assigned directly to Value with no unit, and it is written even
                // when zero.
                real.Value = _data.FanEfficiency;
                //NozInID
                if (_data.NozInID != null)
                {
                    real = aircoolerBD.get_BackDoorVariable("AirCoolerDesign.300/ACOLPlusCalculation.300:ExtraData.856(NozActualIDTS)").Variable as InternalRealVariable;
                    real.SetValue(_data.NozInID.Value, _data.NozInID.Unit);
                }
                //NozOutID
                if (_data.NozOutID != null)
                {
                    real = aircoolerBD.get_BackDoorVariable("AirCoolerDesign.300/ACOLPlusCalculation.300:ExtraData.856(NozActualODTS)").Variable as InternalRealVariable;
                    real.SetValue(_data.NozOutID.Value, _data.NozOutID.Unit);
                }

                //FanPerBay
                if (_data.FanNumber != 0)
                {
                    // Fans per bay are written only when FanNumber is non-zero, matching the
                    // DraftType choice above.
                    real = aircoolerBD.get_BackDoorVariable("AirCoolerDesign.300/ACOLPlusCalculation.300:ExtraData.800(FanPerBay)").Variable as InternalRealVariable;
                    real.Value = Convert.ToDouble(_data.FanNumber);
                }

                // The EDR path does not apply pressure drop or temperature and liquid fraction
                // specs; each one present is recorded in ConvertNotes instead.
                if (_data.DP != null)
                {
                    _data.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "dPUnit"));
                }
                if (_data.TTempSpec != null)
                {
                    _data.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "TTempSpec"));
                }
                if (_data.ATempSpec != null)
                {
                    _data.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "ATempSpec"));
                }

                if (_data.HOCISpec != null)
                {
                    _data.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "HOCISpec"));
                }
                if (_data.COCISpec != null)
                {
                    _data.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "COCISpec"));
                }
                if (_data.HIHOSpec != null)
                {
                    _data.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "HIHOSpec"));
                }
                if (_data.HICOSpec != null)
                {
                    _data.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "HICOSpec"));
                }
                if (_data.TLFracSpec != null)
                {
                    _data.ConvertNotes.Add(String.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "TLFracSpec"));
                }
            }
            catch (Exception exc) 
            {
                // Logs and returns; the finally block releases whatever variable real last held.
                DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.High, String.Format(P2Globalization.GetString("SetAIRCEDRParasFailed"), _data.UID));
                return;
            }
            finally
            {
                CleanResource.ReleaseComObjectHelper(real);
            }

        }


    }
}
