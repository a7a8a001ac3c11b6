/*
 * Builds a HYSYS LNG exchanger operation from an HYSYSLNGHeatExchanger data object. The
 * constructor adds the operation under the data's UID, and CreateLNGHX then sets the exchanger
 * mode. It configures every hot side at exchanger side indexes 0 to hotCnt-1 and every cold side
 * at hotCnt+i. For each side it attaches the inlet and outlet streams, the fluid package, the
 * pressure drop, the zone count and an optional duty spec. Outlets of sides that have neither a
 * duty nor an outlet temperature are chained in pairs by DT specs, and the notes are appended
 * last.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Common;
using HYSYSObjects;

namespace HYSYSHelper
{
    public class HYSYSLNGHeatExchangerConverter : HYSYSObjectConverterBase
    {
        /// <summary>
        /// Source description; every side list, method map, temperature, duty and pressure-drop map
        /// in it is indexed by side position.
        /// </summary>
        HYSYSLNGHeatExchanger _data = null;

        /// <summary>
        /// Null when the Add result is not an LngOp, in which case CreateLNGHX throws on first use
        /// and logs the failure.
        /// </summary>
        Aspentech.HYSYS.LngOp _LNGHX = null;
        
        /// <summary>
        /// Any exception here is swallowed without logging, so a failed Add leaves the converter
        /// with no exchanger and no message.
        /// </summary>
        public HYSYSLNGHeatExchangerConverter(Aspentech.HYSYS.SimulationCase simulationCase, HYSYSLNGHeatExchanger data):base(simulationCase)
        {
            try
            {
                _data = data;
                this._LNGHX = this._Flowsheet.get_Operations("LngOpObject").Add(_data.UID, "LngOpObject") as Aspentech.HYSYS.LngOp;
                CreateLNGHX();
            }
            catch (System.Exception)
            {
            }
        }//End of the construct function

        private void CreateLNGHX()
        {
            // These are declared before the try so that the finally block can release them.
            // Because the loops reassign them, the finally releases only the objects they hold
            // when the method exits.
            Aspentech.HYSYS.BackDoor lnghx_bd = null;
            Aspentech.HYSYS.ProcessStream tmpStream = null;
            Aspentech.HYSYS.ProcessStream outTmpStream = null;
            Aspentech.HYSYS.BackDoor tmpStm_bd = null;     
            
            // Counts sides with neither a duty nor an outlet temperature spec, and serves as the
            // next key in outLetDT. The keys therefore run 0, 1, 2… across hot sides first and
            // then cold sides.
            int actPassNum = 0;
            // Maps each unspecified side's order to its outlet stream name, so that consecutive
            // keys can be paired into DT specs.
            SortedDictionary<int, string> outLetDT = new SortedDictionary<int, string>();

            try
            {
                lnghx_bd = _LNGHX as Aspentech.HYSYS.BackDoor;
                //Set LNG heat exchanger mode
                Aspentech.HYSYS.InternalRealVariable realVar = lnghx_bd.get_BackDoorVariable("ExchPerf.500:Selection.300").Variable as Aspentech.HYSYS.InternalRealVariable;
                // Writes 2.0 for heat-leak mode and 0.0 otherwise.
                if (_data.IsHeatLeak)
                {
                    realVar.Value = 2.0;
                }
                else
                {
                    realVar.Value = 0.0;
                }
                CleanResource.ReleaseComObjectHelper(realVar, false);

                //create HotSides
                for (int i = 0; i < _data.HotSidesInletStreams.Count; i++)
                {
                    bool specTempExist = false;
                    bool specDutyExist = false;

                    // A template filled later with the trimmed inlet and outlet names. For
                    // example, inlet "FEED " and outlet "HOT OUT" give "FEED-HOT OUT", which
                    // becomes the duty spec's target.
                    string DTspecID = "{0}-{1}";
                    string sideMethods = string.Empty;

                    // A side with no entry, or an empty entry, gets no fluid package attached.
                    if (_data.HotSideMethods.ContainsKey(i))
                    {
                        sideMethods = _data.HotSideMethods[i];
                    }
                    if (!string.IsNullOrEmpty(sideMethods))
                    {
                        // The mapped name is the key into the case's fluid packages. An empty
                        // mapping skips the attach.
                        string fluidName = HYSYSFluidPackages.GetMethodName(sideMethods);
                        if (!string.IsNullOrEmpty(fluidName))
                        {
                            Aspentech.HYSYS.BackDoor tmpFluid_bd = this._SimCase.BasisManager.FluidPackages[fluidName] as Aspentech.HYSYS.BackDoor;
                            lnghx_bd.SendAttachObject(string.Format("ExchSide.500.{0}:CompList.300", i), tmpFluid_bd);
                            CleanResource.ReleaseComObjectHelper(tmpFluid_bd, false);
                        }//if (!string.IsNullOrEmpty(fluidName))
                    }
                    List<string> hotCurStream = _data.HotSidesInletStreams[i];
                    // Only the first stream name of each side's list is used.
                    tmpStream = GetProcessStream(hotCurStream[0].ToString());
                    tmpStm_bd = tmpStream as Aspentech.HYSYS.BackDoor;//inlet stream
                    // Sides 0 and 1 are attached without AddSide, so a new side is requested only
                    // from the third hot side onward.
                    if (i >= 2) //add exchange side
                    {
                        lnghx_bd.SendBackDoorMessage("AddSide");
                    }
                    // Side 1 gets selection 0 here. Each cold side that is created by AddSide gets
                    // selection 1 at its own index instead.
                    if (i == 1) //only non-heat leak mode has value
                    {
                        Aspentech.HYSYS.InternalRealVariable intVaribale = lnghx_bd.get_BackDoorVariable(":Selection.501.1").Variable as Aspentech.HYSYS.InternalRealVariable;
                        intVaribale.Value = 0;
                        CleanResource.ReleaseComObjectHelper(intVaribale, false);
                    }
                    lnghx_bd.SendAttachObject(string.Format(":MaterialStream.400.{0}", i), tmpStm_bd);

                    outTmpStream = GetProcessStream(_data.HotSidesOutletStreams[i][0].ToString());
                    tmpStm_bd = outTmpStream as Aspentech.HYSYS.BackDoor;//outlet stream
                    lnghx_bd.SendAttachObject(string.Format(":MaterialStream.401.{0}", i), tmpStm_bd); 
                    // tmpStream is still the inlet here and outTmpStream the outlet, which gives
                    // the "inlet-outlet" order.
                    DTspecID = string.Format(DTspecID, tmpStream.name.Trim(), outTmpStream.name.Trim());

                    // This branch sets the temperature with no CanModify check, unlike the cold
                    // branch.
                    if (this._data.HotSideTemperatures.ContainsKey(i) && this._data.HotSideTemperatures[i] != null)
                    {
                        outTmpStream.Temperature.SetValue(this._data.HotSideTemperatures[i].Value, this._data.HotSideTemperatures[i].Unit);
                        specTempExist = true;
                    }
                    // tmpStm_bd was reassigned to the outlet above, so the cleanup acts on the
                    // outlet stream. It runs whenever the inlet pressure is not -32767.
                    if (tmpStream.Pressure.Value != -32767)
                    {
                        this.CleanOutletStreamProperty(tmpStm_bd);
                    }

                    Aspentech.HYSYS.InternalRealVariable intVar = lnghx_bd.get_BackDoorVariable(string.Format("ExchSide.500.{0}:PressureDrop.300", i)).Variable as Aspentech.HYSYS.InternalRealVariable;
                    // Indexed without a presence check, unlike temperatures and duties. A side
                    // without a pressure drop throws and ends the whole conversion in the catch
                    // block.
                    intVar.SetValue(this._data.HotSideDeltaPressures[i].Value, this._data.HotSideDeltaPressures[i].Unit);
                    CleanResource.ReleaseComObjectHelper(intVar, false);

                    Aspentech.HYSYS.InternalRealVariable tmpVar = lnghx_bd.get_BackDoorVariable(string.Format("ExchPerf.500/HCurve.300.{0}:Count.300", i)).Variable as Aspentech.HYSYS.InternalRealVariable;
                    // Every side receives the same zone count, taken from ZONES.
                    tmpVar.Value = System.Convert.ToDouble(this._data.ZONES.Value);
                    CleanResource.ReleaseComObjectHelper(tmpVar, false);

                    if (_data.HotSideDuties.ContainsKey(i))//duty
                    {
                       // The index string makes names such as "Duty_Spec_Hot0", so hot and cold
                       // specs with the same position do not collide.
                       this.AddDutySpecification(DTspecID, this._data.HotSideDuties[i], "Hot"+ i.ToString(), true);
                       specDutyExist = true;
                    }
                    // Example: hot A has a duty, hot B has nothing, cold C has nothing and cold D
                    // has a temperature. This gives outLetDT {0: B's outlet, 1: C's outlet} and
                    // actPassNum 2.
                    if (!specDutyExist && !specTempExist)
                    {
                        if (!outLetDT.ContainsKey(actPassNum))
                        {
                            outLetDT.Add(actPassNum, outTmpStream.name);
                        }
                        actPassNum++;
                    }
                }//End of the for loop for Hot side processing

                //create Cold Sides
                int hotCnt = this._data.HotSidesInletStreams.Count;
                for (int i = 0; i < this._data.ColdSidesInletStreams.Count; i++)
                {
                    bool specTempExist = false;
                    bool specDutyExist = false;

                    string DTspecID = "{0}-{1}";
                                        
                    List<string> coldCurStream = this._data.ColdSidesInletStreams[i];
                    tmpStream = GetProcessStream(coldCurStream[0]); //get the inlet process stream
                    tmpStm_bd = tmpStream as Aspentech.HYSYS.BackDoor;  //get BD object
                    // With one hot side, the first cold side takes existing side 1 without AddSide
                    // or a selection. With two hot sides, cold side 0 becomes side 2 and needs
                    // AddSide.
                    if (hotCnt > 1 || i > 0) //add exchange side
                    {
                        lnghx_bd.SendBackDoorMessage("AddSide");
                        Aspentech.HYSYS.InternalRealVariable intVariable = lnghx_bd.get_BackDoorVariable(string.Format(":Selection.501.{0}", (this._data.HotSidesInletStreams.Count + i))).Variable as Aspentech.HYSYS.InternalRealVariable;
                        intVariable.Value = 1;
                        CleanResource.ReleaseComObjectHelper(intVariable, false);
                    }
                    lnghx_bd.SendAttachObject(string.Format(":MaterialStream.400.{0}", (this._data.HotSidesInletStreams.Count + i)), tmpStm_bd);

                    outTmpStream = GetProcessStream(this._data.ColdSidesOutletStreams[i][0]);
                    DTspecID = string.Format(DTspecID, tmpStream.name.Trim(), outTmpStream.name.Trim());

                    tmpStm_bd = outTmpStream as Aspentech.HYSYS.BackDoor;
                    lnghx_bd.SendAttachObject(string.Format(":MaterialStream.401.{0}", (this._data.HotSidesInletStreams.Count + i)), tmpStm_bd);
                    if (this._data.ColdSideTemperatures.ContainsKey(i) && this._data.ColdSideTemperatures[i] != null)
                    {
                        // The temperature is set only when the outlet allows it, but the side
                        // still counts as temperature-specified either way.
                        if (outTmpStream.Temperature.CanModify)
                        {
                            outTmpStream.Temperature.SetValue(this._data.ColdSideTemperatures[i].Value, this._data.ColdSideTemperatures[i].Unit);
                        }
                        specTempExist = true;
                    }
                    // As on the hot side, tmpStm_bd now refers to the outlet stream.
                    if (tmpStream.Pressure.Value != -32767)
                    {
                        this.CleanOutletStreamProperty(tmpStm_bd);
                    }

                    Aspentech.HYSYS.InternalRealVariable tempVar = lnghx_bd.get_BackDoorVariable(string.Format("ExchSide.500.{0}:PressureDrop.300", (this._data.HotSidesInletStreams.Count + i))).Variable as Aspentech.HYSYS.InternalRealVariable;
                    // Like the hot side, this needs a pressure drop for every cold side.
                    tempVar.SetValue(this._data.ColdSideDeltaPressures[i].Value, this._data.ColdSideDeltaPressures[i].Unit);
                    CleanResource.ReleaseComObjectHelper(tempVar, false);
                    
                    string coldSideMethod = string.Empty;
                    if (_data.ColdSideMethods.ContainsKey(i))
                    {
                        coldSideMethod = this._data.ColdSideMethods[i];
                    }
                    if (!string.IsNullOrEmpty(coldSideMethod))
                    {
                        string fluidName = HYSYSFluidPackages.GetMethodName(coldSideMethod);
                        if (!string.IsNullOrEmpty(fluidName))
                        {
                            Aspentech.HYSYS.BackDoor tmpFluid_bd = this._SimCase.BasisManager.FluidPackages[fluidName] as Aspentech.HYSYS.BackDoor;
                            lnghx_bd.SendAttachObject(string.Format("ExchSide.500.{0}:CompList.300", (this._data.HotSidesInletStreams.Count + i)), tmpFluid_bd);
                            CleanResource.ReleaseComObjectHelper(tmpFluid_bd, false);
                        }//if (!string.IsNullOrEmpty(fluidName))
                    }
                    Aspentech.HYSYS.InternalRealVariable tmpVar = lnghx_bd.get_BackDoorVariable(string.Format("ExchPerf.500/HCurve.300.{0}:Count.300", (this._data.HotSidesInletStreams.Count + i))).Variable as Aspentech.HYSYS.InternalRealVariable;
                    tmpVar.Value = System.Convert.ToDouble(this._data.ZONES.Value);
                    CleanResource.ReleaseComObjectHelper(tmpVar, false);
              
                    if (this._data.ColdSideDuties.ContainsKey(i))//duty
                    {
                        // Passing false keeps the cold duty's sign as given.
                        AddDutySpecification(DTspecID, this._data.ColdSideDuties[i], "Cold"+ i.ToString(), false);
                        specDutyExist = true;
                    }
                    if (!specDutyExist && !specTempExist)
                    {
                        if (!outLetDT.ContainsKey(actPassNum))
                        {
                            outLetDT.Add(actPassNum, outTmpStream.name);
                        }
                        actPassNum++;
                    }
                }//End of the for loop for Cold side processing

                //add spec for delta temp
                if (actPassNum >= 2)
                {
                    for (int i = 0; i < actPassNum - 1; i++)
                    {
                        AddDTSpecification(outLetDT[i], outLetDT[i + 1], i.ToString());
                    }
                }

                //add notes
                Aspentech.HYSYS.InternalTextVariable notes = lnghx_bd.get_BackDoorTextVariable(":Notes.400").Variable as Aspentech.HYSYS.InternalTextVariable;
                // Each note is appended on its own line after any existing text.
                foreach (string curNote in this._data.ConvertNotes)
                {
                    notes.Value += curNote + "\n";
                }
                return;
            }
            catch (System.Exception)
            {
                // The exception detail is dropped, and the method does not rethrow, so the
                // constructor still completes.
                DebugPrint.OutputDebugString(DebugLevel.DL_ERROR, WarningLevel.L_ERROR,
                    string.Format(P2Globalization.GetString("UOConverter_Failed"), CUnitOperation.LNGHEATEXCHANGER, this._data.UID));
            }
            finally
            {
                CleanResource.ReleaseComObjectHelper(lnghx_bd, false);
                CleanResource.ReleaseComObjectHelper(tmpStm_bd, false);
                CleanResource.ReleaseComObjectHelper(tmpStream, false);
                CleanResource.ReleaseComObjectHelper(outTmpStream, false);
            }
        }//End of the CreateLNGHX

        /// <summary>
        /// Adds an active exchanger spec whose target text is the "inlet-outlet" id and whose value
        /// is the side duty. It returns false after logging on failure, but callers ignore the
        /// result.
        /// </summary>
        private bool AddDutySpecification(string target, DoubleValue value, string index, bool bHot)
        {
            Aspentech.HYSYS.HeatExchangerSpecification tmpSpec = null;
            Aspentech.HYSYS.BackDoor tmpSpec_bd = null;
            Aspentech.HYSYS.InternalTextVariable intTextVar = null;
            Aspentech.HYSYS.InternalRealVariable intRealVar = null;

            try
            {
                //add spec;
                tmpSpec = _LNGHX.Specifications.Add("Duty_Spec_" + index, "exchspec") as Aspentech.HYSYS.HeatExchangerSpecification;
                tmpSpec.IsActive = true;
                tmpSpec_bd = tmpSpec as Aspentech.HYSYS.BackDoor;

                //set BD for selection: duty
                Aspentech.HYSYS.InternalRealVariable blockVar = tmpSpec_bd.get_BackDoorVariable(":Selection.300").Variable as Aspentech.HYSYS.InternalRealVariable;
                // Selection value 5 with an empty unit, as the existing comment marks it for duty.
                blockVar.SetValue(5, "");

                //set BD for attention name: Q
                intTextVar = tmpSpec_bd.get_BackDoorTextVariable(":ExtraData.398").Variable as Aspentech.HYSYS.InternalTextVariable;
                intTextVar.Value = target;

                //set BD for attention value: duty
                intRealVar = tmpSpec_bd.get_BackDoorVariable(":ExtraData.200").Variable as Aspentech.HYSYS.InternalRealVariable;
                // Hot duties are forced non-positive: 500 becomes -500, while 0 and negative
                // values stay as they are.
                if (bHot)
                {
                    if (value.Value > 0)
                    {
                        value.Value = value.Value * -1;
                    }
                }
                // The possibly negated value is written in the duty's own unit.
                intRealVar.SetValue(value.Value, value.Unit);

                return true;
            }
            catch (System.Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.DL_ERROR, WarningLevel.L_ERROR,
                    string.Format(P2Globalization.GetString("AddLNGHXSpecFailed"), "Duty", this._data.UID));
                return false;
            }
            finally
            {
                CleanResource.ReleaseComObjectHelper(tmpSpec, false);
                CleanResource.ReleaseComObjectHelper(tmpSpec_bd, false);
                CleanResource.ReleaseComObjectHelper(intTextVar, false);
                CleanResource.ReleaseComObjectHelper(intRealVar, false);
            }
        }//AddDutySpecification

        /// <summary>
        /// Adds an active spec that links two outlet streams by their trimmed names and sets its
        /// value to 0 with an empty unit. It returns false after logging on failure.
        /// </summary>
        private bool AddDTSpecification(string stream1, string stream2, string index)
        {
            Aspentech.HYSYS.HeatExchangerSpecification tmpSpec = null;
            Aspentech.HYSYS.BackDoor tmpSpec_bd = null;
            Aspentech.HYSYS.InternalRealVariable intRealVar = null;

            try
            {
                //add spec;
                tmpSpec = _LNGHX.Specifications.Add("DT_Spec_" + index, "exchspec") as Aspentech.HYSYS.HeatExchangerSpecification;
                tmpSpec.IsActive = true;
                tmpSpec_bd = tmpSpec as Aspentech.HYSYS.BackDoor;

                Aspentech.HYSYS.InternalTextVariable interTexVar = tmpSpec_bd.get_BackDoorTextVariable(":ExtraData.398").Variable as Aspentech.HYSYS.InternalTextVariable;
                // The first name goes to :ExtraData.398 and the second to :ExtraData.399, so
                // argument order decides which stream is which.
                interTexVar.Value =  (stream1.Trim());
                interTexVar = tmpSpec_bd.get_BackDoorTextVariable(":ExtraData.399").Variable as Aspentech.HYSYS.InternalTextVariable;
                interTexVar.Value =  (stream2.Trim());

                //set BD for attention value: DT
                intRealVar = tmpSpec_bd.get_BackDoorVariable(":ExtraData.200").Variable as Aspentech.HYSYS.InternalRealVariable;
                intRealVar.SetValue(0, "");

                return true;
            }
            catch (System.Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.DL_ERROR, WarningLevel.L_ERROR,
                    string.Format(P2Globalization.GetString("AddLNGHXSpecFailed"), "Delta Temp", this._data.UID));
                return false;
            }
            finally
            {
                CleanResource.ReleaseComObjectHelper(tmpSpec, false);
                CleanResource.ReleaseComObjectHelper(tmpSpec_bd, false);
                CleanResource.ReleaseComObjectHelper(intRealVar, false);
            }
        }//AddDTSpecification

        /// <summary>
        /// Writes -32767 to the stream's :Pressure.502.0 variable when that variable can be
        /// modified, and leaves it alone otherwise. Failures are logged and swallowed so that side
        /// configuration continues.
        /// </summary>
        private void CleanOutletStreamProperty(Aspentech.HYSYS.BackDoor outletBD)
        {
            Aspentech.HYSYS.InternalRealVariable tmpVar = null;
            try
            {
                tmpVar = outletBD.get_BackDoorVariable(":Pressure.502.0").Variable as Aspentech.HYSYS.InternalRealVariable;
                if (tmpVar.CanModify)
                {
                    tmpVar.Value = -32767;
                }
                return;
            }
            catch (System.Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.DL_ERROR, WarningLevel.L_ERROR,
                    string.Format(P2Globalization.GetString("CleanLNGHXOutletPropsFailed"), this._data.UID));
                return;
            }
            finally
            {
                CleanResource.ReleaseComObjectHelper(tmpVar, false);
            }
        }//CleanOutletStreamProperty
    }//End of the class LNGHXConvert

}//End of the namespace
