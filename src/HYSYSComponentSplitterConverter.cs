/*
 * Builds a component-splitter operation in the HYSYS flowsheet from a HYSYSComponentSplitter
 * record, then fills in its connections and specifications through BackDoor variables. The
 * constructor adds the operation. CreateComponentSplitter then attaches the fluid package, the
 * inlet streams, the two product streams and a new energy stream, and sets product pressures,
 * temperatures, duty and per-component splits. GetFeedInfo stores the single feed's temperature
 * and pressure in fields that the later pressure-drop and temperature-difference steps read, so
 * the feeds must be attached first. Entries that cannot be carried over are collected in the
 * record's ConvertNotes list and copied into the operation's notes as the last step.
 */
using System;
using System.Text;

namespace HYSYSHelper
{
    internal class HYSYSComponentSplitterConverter : HYSYSObjectConverterBase
    {
        /// <summary>
        /// COM handle to the operation added in the constructor; CreateComponentSplitter reaches it
        /// through its BackDoor interface.
        /// </summary>
        private Aspentech.HYSYS.FractOp _componentSplitter;
        private HYSYSObjects.HYSYSComponentSplitter _data;

        /// <summary>
        /// Feed temperature and pressure read by GetFeedInfo. They stay 0 unless there is exactly
        /// one inlet stream with set values, and 0 is the value the later DP and DT steps treat as
        /// unknown.
        /// </summary>
        private double FeedTemperature;
        private double FeedPressure;

        public HYSYSComponentSplitterConverter(Aspentech.HYSYS.SimulationCase simulationCase,
                                             HYSYSObjects.HYSYSComponentSplitter data)
            : base(simulationCase)
        {
            // Any exception while adding or filling in the operation is dropped here, so a failed
            // build leaves no trace beyond what CreateComponentSplitter logs itself.
            try
            {
                _data = data;
                // The record's UID becomes the operation's name in the flowsheet.
                _componentSplitter =
                    _Flowsheet.get_Operations("FractOpObject").Add(data.UID, "FractOpObject") as Aspentech.HYSYS.FractOp;
                CreateComponentSplitter();
            }
            catch (Exception)
            {
                return ;
            }
        }

        private void CreateComponentSplitter()
        {
            // Every COM reference is declared before the try so the finally block can release
            // whichever ones were obtained before a failure.
            Aspentech.HYSYS.BackDoor splitterBD = null;
            Aspentech.HYSYS.ProcessStream feedStream = null;
            Aspentech.HYSYS.ProcessStream ovhdStream = null;
            Aspentech.HYSYS.ProcessStream btmsStream = null;
            Aspentech.HYSYS.BackDoor streamBD = null;
            Aspentech.HYSYS.ProcessStream duliq = null;
            Aspentech.HYSYS.BackDoor duliqBD = null;
            // bTemHasValue records a temperature or DT on the overhead product, and bDTHasValue
            // records the same on the bottoms product; together they decide whether the selection
            // at the end is forced.
            bool bTemHasValue = false;
            bool bDTHasValue = false;
            Aspentech.HYSYS.BackDoor fpBD = null;
            try
            {
                splitterBD = _componentSplitter as Aspentech.HYSYS.BackDoor;
                //the feed streams
                if (!string.IsNullOrEmpty(_data.FluidPackage))
                {
                    // The fluid package is attached only when the record names one and that name
                    // maps to a method name; otherwise the operation keeps its default component
                    // list.
                    string methodname = HYSYSObjects.HYSYSFluidPackages.GetMethodName(_data.FluidPackage);
                    if (!string.IsNullOrEmpty(methodname))
                    {
                        fpBD =
                            _SimCase.BasisManager.FluidPackages[methodname] as Aspentech.HYSYS.BackDoor;
                        splitterBD.SendAttachObject(":CompList.300", fpBD);
                    }
                }
                // Each inlet gets its own attachment key ending in its position in InletStreams,
                // so the list order is the order on the operation.
                for (int i = 0; i < _data.InletStreams.Count; i++)
                {
                    feedStream = GetProcessStream(_data.InletStreams[i]);

                    streamBD = feedStream as Aspentech.HYSYS.BackDoor;
                    splitterBD.SendAttachObject(":MaterialStream.500." + i.ToString(), streamBD);

                    // Feed conditions are read only for a single feed. With two or more feeds,
                    // FeedTemperature and FeedPressure stay 0, and every DP or DT entry below ends
                    // up as a note instead.
                    if (_data.InletStreams.Count == 1)
                    {
                        // Called before the loop releases the stream references, since it reads
                        // variables through streamBD.
                        GetFeedInfo(streamBD);
                    }

                    Common.CleanResource.ReleaseComObjectHelper(feedStream, false);
                    Common.CleanResource.ReleaseComObjectHelper(streamBD, false);
                }
                //the OVHD stream
                ovhdStream = GetProcessStream(_data.OVHDStreams[0]);

                // Only the first OVHDStreams entry is used; an empty list throws, and the catch
                // below ends the whole build.
                streamBD = ovhdStream as Aspentech.HYSYS.BackDoor;
                splitterBD.SendAttachObject(":MaterialStream.503.0", streamBD);

                // Product flow and composition are cleared before the conditions are written, so
                // the stream keeps no values of its own besides the ones set below.
                CleanProductInfo(streamBD);

                // An absolute pressure is written first; a pressure drop, when the feed pressure
                // is known, then overwrites the same variable.
                if (_data.OVHDPressure != null)
                {
                    Aspentech.HYSYS.InternalRealVariable pressBD =
                        streamBD.get_BackDoorVariable(":Pressure.501.0").Variable as Aspentech.HYSYS.InternalRealVariable;
                    pressBD.SetValue(_data.OVHDPressure.Value, _data.OVHDPressure.Unit);
                    Common.CleanResource.ReleaseComObjectHelper(pressBD, false);
                }
                
                // The drop is converted to kpa and subtracted from the feed pressure, and the
                // result is written with an empty unit string. Example: FeedPressure 500 and a
                // converted drop of 50 give 450. A drop of 600 leaves -100, which fails the check,
                // so a note is added and the pressure stays as before.
                if (_data.OVHDDP != null && FeedPressure != 0)
                {
                    Aspentech.HYSYS.InternalRealVariable pressBD =
                        streamBD.get_BackDoorVariable(":Pressure.501.0").Variable as Aspentech.HYSYS.InternalRealVariable;
                    Common.DoubleValue dpValue = P2DataMapResult.HYSYSUOMMap.GetConvertedValue(Common.UnitClassEnum.PRESSUREDROP, _data.OVHDDP, "kpa");
                    if (FeedPressure - dpValue.Value > 0)
                        pressBD.SetValue(FeedPressure - dpValue.Value, "");
                    else
                    {
                        _data.ConvertNotes.Add(string.Format(Common.P2Globalization.GetString("KeyWordWasNotConverted"),
                            "OVHDDP"));
                    }
                    Common.CleanResource.ReleaseComObjectHelper(pressBD, false);
                }
                else if (_data.OVHDDP != null && FeedPressure == 0)
                {
                    _data.ConvertNotes.Add(string.Format(Common.P2Globalization.GetString("KeyWordWasNotConverted"),
                        "OVHDDP"));
                }
                // Setting an overhead temperature or DT marks bTemHasValue, which keeps the
                // selection at the end from being forced.
                if (_data.OVHDTemperature != null)
                {
                    bTemHasValue = true;
                    Aspentech.HYSYS.InternalRealVariable tempBD =
                        streamBD.get_BackDoorVariable(":Temperature.501.0").Variable as Aspentech.HYSYS.InternalRealVariable;
                    tempBD.SetValue(_data.OVHDTemperature.Value, _data.OVHDTemperature.Unit);
                    Common.CleanResource.ReleaseComObjectHelper(tempBD, false);
                }
                // The DT is converted to c and added to the feed temperature, overwriting any
                // absolute temperature just set: FeedTemperature 80 with a DT of -10 writes 70.
                if (_data.OVHDDT != null && FeedTemperature != 0)
                {
                    bTemHasValue = true;
                    Aspentech.HYSYS.InternalRealVariable tempBD =
                        streamBD.get_BackDoorVariable(":Temperature.501.0").Variable as Aspentech.HYSYS.InternalRealVariable;
                    Common.DoubleValue dtValue = P2DataMapResult.HYSYSUOMMap.GetConvertedValue(Common.UnitClassEnum.Delta, _data.OVHDDT, "c");
                    tempBD.SetValue(FeedTemperature + dtValue.Value, "");
                    Common.CleanResource.ReleaseComObjectHelper(tempBD, false);
                }
                else if (_data.OVHDDT != null && FeedTemperature == 0)
                {
                    _data.ConvertNotes.Add(string.Format(Common.P2Globalization.GetString("KeyWordWasNotConverted"),
                        "OVHDDT"));
                }

                //the BTM stream
                btmsStream = GetProcessStream(_data.BTMStreams[0]);

                // Only the first BTMStreams entry is attached, and its flow and composition are
                // cleared the same way as the overhead's.
                streamBD = btmsStream as Aspentech.HYSYS.BackDoor;
                splitterBD.SendAttachObject(":MaterialStream.502", streamBD);

                CleanProductInfo(streamBD);

                if (_data.BTMSPressure != null)
                {
                    Aspentech.HYSYS.InternalRealVariable pressBD =
                        streamBD.get_BackDoorVariable(":Pressure.501.0").Variable as Aspentech.HYSYS.InternalRealVariable;
                    pressBD.SetValue(_data.BTMSPressure.Value, _data.BTMSPressure.Unit);
                    Common.CleanResource.ReleaseComObjectHelper(pressBD, false);
                }
                
                // Same subtraction as the overhead branch but with no positivity check, so the
                // difference is written as it is: 500 minus 600 writes -100.
                if (_data.BTMSDP != null && FeedPressure != 0)
                {
                    Aspentech.HYSYS.InternalRealVariable pressBD =
                        streamBD.get_BackDoorVariable(":Pressure.501.0").Variable as Aspentech.HYSYS.InternalRealVariable;
                    Common.DoubleValue dpValue = P2DataMapResult.HYSYSUOMMap.GetConvertedValue(Common.UnitClassEnum.PRESSUREDROP, _data.BTMSDP, "kpa");
                    pressBD.SetValue(FeedPressure - dpValue.Value, "");
                    Common.CleanResource.ReleaseComObjectHelper(pressBD, false);
                }
                else if (_data.BTMSDP != null && FeedPressure == 0)
                {
                    _data.ConvertNotes.Add(string.Format(Common.P2Globalization.GetString("KeyWordWasNotConverted"),
                        "BTMSDP"));
                }
                if (_data.BTMSTemperature != null)
                {
                    // A bottoms temperature or DT sets bDTHasValue, the bottoms counterpart of
                    // bTemHasValue.
                    bDTHasValue = true;
                    Aspentech.HYSYS.InternalRealVariable tempBD =
                        streamBD.get_BackDoorVariable(":Temperature.501.0").Variable as Aspentech.HYSYS.InternalRealVariable;
                    tempBD.SetValue(_data.BTMSTemperature.Value, _data.BTMSTemperature.Unit);
                    Common.CleanResource.ReleaseComObjectHelper(tempBD, false);
                }
                if (_data.BTMSDT != null && FeedTemperature != 0)
                {
                    bDTHasValue = true;
                    Aspentech.HYSYS.InternalRealVariable tempBD =
                        streamBD.get_BackDoorVariable(":Temperature.501.0").Variable as Aspentech.HYSYS.InternalRealVariable;
                    Common.DoubleValue dtValue = P2DataMapResult.HYSYSUOMMap.GetConvertedValue(Common.UnitClassEnum.Delta, _data.BTMSDT, "c");
                    tempBD.SetValue(FeedTemperature + dtValue.Value, "");
                    Common.CleanResource.ReleaseComObjectHelper(tempBD, false);
                }
                else if (_data.BTMSDT != null && FeedTemperature == 0)
                {
                    _data.ConvertNotes.Add(string.Format(Common.P2Globalization.GetString("KeyWordWasNotConverted"),
                        "BTMSDT"));
                }
                //the configuration select as total overhead if neither product has a temperature or DT
                if (!bTemHasValue && !bDTHasValue)
                {
                    // Selection is set to 1.0 only when neither product received a temperature or
                    // DT; otherwise it is left unchanged.
                    Aspentech.HYSYS.InternalRealVariable selectBD =
                        splitterBD.get_BackDoorVariable(":Selection.503").Variable as Aspentech.HYSYS.InternalRealVariable;
                    selectBD.Value = 1.0;
                    Common.CleanResource.ReleaseComObjectHelper(selectBD, false);
                }
              
                //energy stream
                string name = Common.NameHelper.CreateEnergyStreamName();
                // A new energy stream with a generated name is always created and attached, even
                // when no duty is given.
                duliq = _Flowsheet.EnergyStreams.Add(name, "") as Aspentech.HYSYS.ProcessStream;
                duliqBD = duliq as Aspentech.HYSYS.BackDoor;
                splitterBD.SendAttachObject(":EnergyStream.503.0", duliqBD);

                if (_data.DUTY != null)
                {
                    // Duty is written only when at least one absolute product temperature is
                    // missing; DT values do not count here. With both temperatures set, DUTY is
                    // ignored and no note is added.
                    if ( _data.BTMSTemperature == null || _data.OVHDTemperature == null)
                    {
                        Aspentech.HYSYS.InternalRealVariable heatBD =
                            duliqBD.get_BackDoorVariable(":HeatFlow.501.0").Variable as Aspentech.HYSYS.InternalRealVariable;
                        heatBD.SetValue(_data.DUTY.Value, _data.DUTY.Unit);
                        Common.CleanResource.ReleaseComObjectHelper(heatBD, false);
                    }
                }

                //splits
                foreach (Common.Specification spec in _data.OVHDSpecs)
                {
                    //OVHD
                    this.SetSplits(splitterBD, spec, false);
                }
                // Overhead specs run before bottoms specs, and both write the same MoleFraction
                // variables. Where a component appears in both lists, the bottoms value, written
                // as one minus the spec, is the one kept.
                foreach (Common.Specification spec in _data.BTMSSpecs)
                {
                    //BTM
                    this.SetSplits(splitterBD, spec, true);
                }

                //Notes:first get the existing notes
                Aspentech.HYSYS.InternalTextVariable notes =
                    splitterBD.get_BackDoorTextVariable(":Notes.400").Variable as Aspentech.HYSYS.InternalTextVariable;
                // Notes are appended last so that entries added by the DP, DT and split steps
                // above are included; each one is added on its own line after the text already
                // present.
                foreach (string each in _data.ConvertNotes)
                {
                    notes.Value += each + "\n";
                }


            }
            catch (Exception)
            {
                // Any failure ends the build at that step and logs one message naming the UID;
                // steps already done stay in place on the operation.
                Common.DebugPrint.OutputDebugString(Common.DebugLevel.Error, Common.WarningLevel.High,
                    string.Format(Common.P2Globalization.GetString("UOConverter_Failed"), "HYSYS Component Splitter unit operation block",
                    _data.UID));
                return;
            }
            finally
            {
                // Runs both on success and after the catch's return.
                Common.CleanResource.ReleaseComObjectHelper(splitterBD, false);
                Common.CleanResource.ReleaseComObjectHelper(feedStream, false);
                Common.CleanResource.ReleaseComObjectHelper(ovhdStream, false);
                Common.CleanResource.ReleaseComObjectHelper(btmsStream, false);
                Common.CleanResource.ReleaseComObjectHelper(streamBD, false);
                Common.CleanResource.ReleaseComObjectHelper(duliq, false);
                Common.CleanResource.ReleaseComObjectHelper(duliqBD, false);
            }
        }

        /// <summary>
        /// Copies the feed's temperature and pressure into FeedTemperature and FeedPressure,
        /// skipping either one whose value is -32767, which leaves that field at 0.
        /// </summary>
        private void GetFeedInfo(Aspentech.HYSYS.BackDoor feedBD)
        {
            Aspentech.HYSYS.InternalRealVariable item = null;
            try
            {
                item = feedBD.get_BackDoorVariable(":Temperature.501.0").Variable as Aspentech.HYSYS.InternalRealVariable;
                if (item.Value != -32767d)
                {
                    FeedTemperature = item.Value;
                }

                item = feedBD.get_BackDoorVariable(":Pressure.501.0").Variable as Aspentech.HYSYS.InternalRealVariable;
                if (item.Value != -32767d)
                {
                    FeedPressure = item.Value;
                }
            }
            catch (Exception)
            {
                // A failure is logged and swallowed; any field already set keeps its value, and
                // the caller continues as if the read had succeeded.
                Common.DebugPrint.OutputDebugString(Common.DebugLevel.Error, Common.WarningLevel.High,
                            string.Format(Common.P2Globalization.GetString("GetUOFeedInfoFailed"),
                            "Component Splitter", _data.UID));
            }
            finally
            {
                Common.CleanResource.ReleaseComObjectHelper(item, false);
            }
        }

        /// <summary>
        /// Writes one product's split fractions for the component range of a spec; bBottom chooses
        /// whether the spec value is written directly or as its complement.
        /// </summary>
        private void SetSplits(Aspentech.HYSYS.BackDoor target, Common.Specification spec, bool bBottom)
        {
            Aspentech.HYSYS.InternalRealVariable item = null;
            try
            {
                //spec type
                string type = spec.STCASPECTYPE;
                //comp index
                int fComp = -1;
                int lComp = -1;
                // Component numbers in the spec are 1-based and parsed with Convert.ToInt32; a
                // non-numeric value throws, nothing is written, and the catch below logs it.
                fComp = Convert.ToInt32(spec.STCASPECFIRSTCOMP);
                if (!string.IsNullOrEmpty(spec.STCASPECLASTCOMP))
                {
                    lComp = Convert.ToInt32(spec.STCASPECLASTCOMP);
                }
                else
                {
                    lComp = fComp;
                }
                //value
                string v = spec.STCASPECVALUE;
                // Example: first 2 and last 4 run i = 1, 2, 3 and look up components 2, 3 and 4;
                // first 5 with an empty last runs once, for component 5.
                for (int i = fComp - 1; i < lComp; i++)
                {
                    // Only spec types starting with F or X are written. Any other type adds one
                    // note for each component in the range, so a range of three gives three
                    // identical notes.
                    if (type.StartsWith("F") || type.StartsWith("X"))
                    {
                        int hysysindex = -1;
                        // Components with no HYSYS counterpart are skipped without a note.
                        if (IsComponentConverted(i + 1, out hysysindex))
                        {
                            item =
                                target.get_BackDoorVariable(":MoleFraction.503.0" + "." + hysysindex.ToString()).
                                Variable as Aspentech.HYSYS.InternalRealVariable;
                            // The variable is written only when it can be modified; otherwise the
                            // spec is dropped without a note.
                            if (item != null && item.CanModify)
                            {
                                if (bBottom)
                                {
                                    // Bottoms specs are turned into the overhead fraction: a
                                    // bottoms value of 0.3 writes 0.7.
                                    item.Value = 1 - Convert.ToDouble(v);
                                }
                                else
                                {
                                    item.Value = Convert.ToDouble(v);
                                }
                            }
                        }
                    }
                    else
                    {
                        _data.ConvertNotes.Add(Common.P2Globalization.GetString("STCALRateNotConverted"));
                    }
                }
            }
            catch (Exception)
            {
                // A failure stops the rest of this spec's range. Components already written keep
                // their values, and the caller goes on with the next spec.
                Common.DebugPrint.OutputDebugString(Common.DebugLevel.Error, Common.WarningLevel.High,
                                       string.Format(Common.P2Globalization.GetString("SetUOSplitsFailed"),
                                       "Component Splitter", _data.UID));
            }
            finally
            {
                Common.CleanResource.ReleaseComObjectHelper(item, false);
            }
        }

        /// <summary>
        /// Maps a 1-based component index to the HYSYS component position by name. Returns false
        /// and -1 when there is no HYSYS name or GetHysysCompIndex does not find the name.
        /// </summary>
        private bool IsComponentConverted(int p2index, out int hysysindex)
        {
            bool bconvert = false;
            hysysindex = -1;
            string compname = P2Objects.P2Component.GetHYSYSCompName(p2index);

            if (!string.IsNullOrEmpty(compname))
            {
                hysysindex = GetHysysCompIndex(compname);
                if (!hysysindex.Equals(-1))
                {
                    bconvert = true;
                }
            }
            return bconvert;
        }

        /// <summary>
        /// Clears a product stream's own flow and composition. The flow step runs only when molar
        /// flow holds a value other than -32767; it then writes -32767 into the first of molar,
        /// mass or liquid volume flow that can be modified.
        /// </summary>
        private void CleanProductInfo(Aspentech.HYSYS.BackDoor productBD)
        {
            Aspentech.HYSYS.InternalRealVariable flowVariable = null;
            Aspentech.HYSYS.InternalRealVariable fractionVariable = null;
            try
            {
                flowVariable = productBD.get_BackDoorVariable(":MolarFlow.502.0").Variable as Aspentech.HYSYS.InternalRealVariable;
                if (flowVariable.Value != -32767d)
                {
                    if (flowVariable.CanModify)
                    {
                        flowVariable.Value = -32767d;
                    }
                    else
                    {
                        // flowVariable is reassigned here, so the earlier molar flow reference is
                        // not released by the finally block.
                        flowVariable = productBD.get_BackDoorVariable(":MassFlow.502.0").Variable as Aspentech.HYSYS.InternalRealVariable;
                        if (flowVariable.CanModify)
                        {
                            flowVariable.Value = -32767d;
                        }
                        else
                        {
                            flowVariable = productBD.get_BackDoorVariable(":LiqVolFlow.502.0").Variable as Aspentech.HYSYS.InternalRealVariable;
                            if (flowVariable.CanModify)
                            {
                                flowVariable.Value = -32767d;
                            }
                        }
                    }
                }

                // The first mole fraction decides whether the composition is cleared; when it is,
                // -32767 is written to it before the messages below.
                fractionVariable = productBD.get_BackDoorVariable(":MoleFraction.530.0.0").Variable as Aspentech.HYSYS.InternalRealVariable;
                if (fractionVariable.Value != -32767d)
                {
                    fractionVariable.Value = -32767d;
                    // EraseComp is sent before AcceptComp, and only after the fraction has been
                    // written.
                    productBD.SendBackDoorMessage("EraseComp");
                    productBD.SendBackDoorMessage("AcceptComp");
                }
            }
            catch (Exception)
            {
                // Failures are logged with the UID and swallowed, so the caller goes on to set
                // pressures and temperatures on the stream.
                Common.DebugPrint.OutputDebugString(Common.DebugLevel.Error, Common.WarningLevel.High,
                                      string.Format(Common.P2Globalization.GetString("CleanCompSplitterProductInfoFailed"),
                                       _data.UID));
            }
            finally
            {
                Common.CleanResource.ReleaseComObjectHelper(flowVariable, false);
                Common.CleanResource.ReleaseComObjectHelper(fractionVariable, false);
            }
        }
    }
}
