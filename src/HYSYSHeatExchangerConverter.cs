/*
 * Builds one HYSYS unit operation on the open flowsheet from a shadowed heat-exchanger record: a
 * cooler that uses only the hot side, a heater that uses only the cold side, or a two-sided
 * exchanger. The two-sided case splits into a plain path and an HXRIG path, and the HXRIG path can
 * also fill the EDR design data. All the work happens in the constructor, which picks one builder
 * from the record's exchanger type. Each builder creates the operation, attaches fluid packages
 * and the first inlet and outlet stream of the sides it uses, writes specifications through
 * back-door variable monikers, and lets local DEFINE entries add Set operations before pressure
 * drops are written. Items that cannot be mapped go into the record's ConvertNotes list, and each
 * builder copies that list into the operation's notes as its final step; a failure inside a
 * builder is logged rather than thrown.
 */
using System;
using Aspentech.HYSYS;
using Common;
using HYSYSObjects;
using P2Objects;
using System.Collections.Generic;
using P2DataMapResult;
using System.Linq;

namespace HYSYSHelper
{
    /// <summary>
    /// This class converts P2 heat exchanger to Hysys cooler, heater or exchanger.
    /// </summary>
    public class HYSYSHeatExchangerConverter : HYSYSObjectConverterBase, IDisposable
    {
        /// <summary>
        /// This shadows P2 heat exchanger.
        /// </summary>
        private HYSYSHeatExchanger _Data;

        /// <summary>
        /// The default constructor of the converter.
        /// </summary>
        /// <param name="simulationCase">The reference to Hysys SimCase object.</param>
        /// <param name="data">This parameter shadows the input P2 heat exchanger object.</param>
        /// <param name="bEDR">True to convert HX to HXRIG EDR else exchanger.</param>
        public HYSYSHeatExchangerConverter(SimulationCase simulationCase, HYSYSHeatExchanger data, bool bEDR)
            : base(simulationCase)
        {
            // The record is stored before any builder runs because every builder and helper reads
            // it through this field, and several of them write back into it (ConvertNotes, DEFINE
            // bConverted flags, derived tube dimensions). The conversion happens entirely here, so
            // a constructed instance already has its operation in the flowsheet.
            _Data = data;
            // Exactly one branch runs. An ExchangerType other than cooler, heater or exchanger
            // creates nothing and adds no note, so the record is silently left unconverted.
            if (_Data.ExchangerType == HysysHeatExchangerType.HYSYS_COOLER)
            {
                CreateCooler();
            }
            else if (_Data.ExchangerType == HysysHeatExchangerType.HYSYS_HEATER)
            {
                CreateHeater();
            }
            else if (_Data.ExchangerType == HysysHeatExchangerType.HYSYS_HEATEX)
            {
                if (_Data.MapForHXRIG)
                {
                    // A flowsheet-level solver attribute is fetched through the back-door
                    // interface and raised to 1 only for the duration of the HXRIG build. It is
                    // set back to 0 afterwards, so the raised value does not carry over to later
                    // operations.
                    InternalRealVariable ds01 = (_Flowsheet as BackDoor).get_BackDoorVariable("SolverObject.400:Attribute.300").Variable as InternalRealVariable;
                    ds01.Value = 1;

                    // CreateHeatExchangerForHXRIG catches every exception itself, so control
                    // always returns here and the reset to 0 on the following lines runs even when
                    // the build fails part way.
                    CreateHeatExchangerForHXRIG(bEDR);

                    // Reset
                    ds01.Value = 0;

                }
                else
                {
                    // The plain path receives no EDR flag; bEDR only affects the HXRIG builder.
                    CreateHeatExchangerForHX();
                }
            }
        }

        /// <summary>
        /// Create a Hysys cooler object to shadow P2 heat exchanger object.
        /// </summary>
        private void CreateCooler()
        {
            // Builds a cooler from the hot side of the record. The order is: create the operation,
            // attach the fluid package, attach the inlet and outlet streams, set the outlet state,
            // create and type an energy stream, pick one duty-style specification, apply local
            // DEFINEs, then write the pressure drop unless a DEFINE already covered it. The locals
            // are declared outside the try so that the finally block can release whichever of them
            // were assigned.
            CoolerOp cooler = null;
            ProcessStream tempStm = null;
            BackDoor coolerBD = null;
            BackDoor stmBD = null;
            ProcessStream Q = null;
            BackDoor QBD = null;

            // If any step throws, the catch blocks only log, and the cooler added to the flowsheet
            // so far stays there in its partly specified state.
            try
            {
                // Create a cooler.
                cooler = _Flowsheet.get_Operations("CoolerOpObject").Add(_Data.UID, "CoolerOpObject") as CoolerOp;
                coolerBD = cooler as BackDoor;

                // If fluid package is specified.
                // Attach fluid package to the Cooler.
                if (!string.IsNullOrEmpty(_Data.HotSideMethod))
                {
                    // HotSideMethod is a record-side name. An empty result from GetMethodName
                    // means no matching HYSYS fluid package, and then the cooler keeps its default
                    // package instead of failing.
                    string methodName = HYSYSObjects.HYSYSFluidPackages.GetMethodName(_Data.HotSideMethod);
                    if (!string.IsNullOrEmpty(methodName))
                    {
                        BackDoor heatMethod = _SimCase.BasisManager.FluidPackages[methodName] as BackDoor;
                        // Coolers and heaters take their single fluid package on side index 0 of
                        // the exchanger-side moniker. The two-sided builders use separate side
                        // monikers for cold and hot.
                        coolerBD.SendAttachObject("ExchSide.500.0:CompList.300", heatMethod);
                        CleanResource.ReleaseComObjectHelper(heatMethod);
                    }
                }
                
                AddHCurveSetting(coolerBD, HysysHeatExchangerType.HYSYS_COOLER);

                // Attach the feed stream to the cooler.
                if (_Data.HotSideInletStreams != null)
                {
                    // Only the first listed inlet stream is attached, trimmed of surrounding
                    // spaces. A null list skips the attachment, but an empty non-null list throws
                    // on the index and ends the build in the catch block.
                    tempStm = GetProcessStream(_Data.HotSideInletStreams[0].Trim());
                    stmBD = tempStm as BackDoor;
                    coolerBD.SendAttachObject(":MaterialStream.400", stmBD);
                }

                // Attach the product stream to the cooler.
                if (_Data.HotSideOutletStreams != null)
                {
                    // The same stream variable is reused for the outlet, so after this point
                    // tempStm and stmBD refer to the product stream, which then receives the
                    // outlet specification.
                    tempStm = GetProcessStream(_Data.HotSideOutletStreams[0].Trim());
                    stmBD = tempStm as BackDoor;
                    coolerBD.SendAttachObject(":MaterialStream.401", stmBD);

                    // Outlet temperature takes precedence, and vapour fraction is used only when
                    // no temperature is given. HLFRAC is a liquid fraction, so it is complemented.
                    // For example, HLFRAC 0.25 writes a vapour fraction of 0.75.
                    if (_Data.HotSideOutletTemperature != null)
                    {
                        // Add a cooler out temperature set.
                        tempStm.Temperature.SetValue(_Data.HotSideOutletTemperature.Value, _Data.HotSideOutletTemperature.Unit);
                    }
                    else if (_Data.HLFRAC != null)
                    {
                        // Add a cooler out vapour fraction set.
                        tempStm.VapourFractionValue = 1.0 - _Data.HLFRAC.Value;
                    }
                }

                // Attach an energy flow stream to the cooler. 
                string Q_Name = NameHelper.CreateEnergyStreamName();
                // Each conversion adds a new energy stream under a generated name. It is not
                // looked up or reused, so every cooler gets its own duty stream.
                Q = _Flowsheet.EnergyStreams.Add(Q_Name, "") as ProcessStream;
                QBD = Q as BackDoor;
                // The utility type is written into an enumeration variable on the energy stream
                // before that stream is attached. UserDefined writes 0 and CoolingWater writes 11.
                // Any UTILITYTYPE not listed in the chain below leaves the variable at the value
                // the new stream was created with.
                InternalRealVariable keyVar = QBD.get_BackDoorVariable(":Enum.905").Variable as InternalRealVariable;

                // Set the utility type
                if (_Data.UTILITYTYPE == UtilityType.UserDefined)
                {
                    keyVar.Value = 0;
                }
                else if (_Data.UTILITYTYPE == UtilityType.CoolingWater)
                {
                    keyVar.Value = 11;
                }
                else if (_Data.UTILITYTYPE == UtilityType.CryoGenics)
                {
                    keyVar.Value = 12;
                }
                else if (_Data.UTILITYTYPE == UtilityType.HotOilFlow)
                {
                    keyVar.Value = 3;
                }
                else if (_Data.UTILITYTYPE == UtilityType.SteamCondensate)
                {
                    keyVar.Value = 7;
                }

                CleanResource.ReleaseComObjectHelper(keyVar);

                // The energy stream is attached only after its type is set, so the cooler is
                // connected to an already configured duty stream.
                coolerBD.SendAttachObject(":EnergyStream.300", QBD);

                // Add a cooler duty specification.
                if (_Data.Duty != null)
                {
                    // Duty takes precedence over the temperature-approach fields, and only one of
                    // the three branches applies. With Duty given, HDTAD and HDTBB are ignored
                    // here and add no note.
                    InternalRealVariable DutyVar = coolerBD.get_BackDoorVariable(":HeatFlow.510").Variable as InternalRealVariable;
                    DutyVar.SetValue(_Data.Duty.Value, _Data.Duty.Unit);
                    CleanResource.ReleaseComObjectHelper(DutyVar);
                }
                else if (_Data.HDTAD != null)
                {
                    // HDTAD builds a reference cooler whose duplicate outlet has vapour fraction
                    // 1.0, then ties the real outlet temperature to it plus HDTAD. This needs both
                    // hot-side stream lists to have a first entry.
                    SetDeltaTOperation("Oper_Set_" + _Data.UID, false, _Data.HotSideInletStreams[0].Trim(), _Data.HotSideOutletStreams[0].Trim(), 1.0, _Data.HDTAD);
                }
                else if (_Data.HDTBB != null)
                {
                    // HDTBB uses vapour fraction 0.0 and a negated value, so the outlet lands
                    // below the reference temperature. For example, HDTBB 5 in some unit becomes
                    // an offset of -5 in the same unit.
                    SetDeltaTOperation("Oper_Set_" + _Data.UID, false, _Data.HotSideInletStreams[0].Trim(), _Data.HotSideOutletStreams[0].Trim(), 0.0, new DoubleValue(_Data.HDTBB.Unit, _Data.HDTBB.Value * -1));
                }

                // Both flags start false and are set only by AddLocalDefineForHX when a
                // pressure-drop DEFINE was turned into a Set operation. The cooler only consults
                // the hot-side flag.
                bool hotSetByDef = false;
                bool coldSetByDef = false;
                AddLocalDefineForHX(coolerBD, ref coldSetByDef, ref hotSetByDef);

                // When a DEFINE already ties outlet pressure to inlet pressure, writing a pressure
                // drop as well would specify the same quantity twice, so the drop is skipped.
                if (!hotSetByDef)
                {
                    // With no HotSideDeltaPressure, AddHXHotOrColdSideDP writes 0 when the
                    // variable accepts a value.
                    AddHXHotOrColdSideDP(coolerBD, ":PressureDrop.511", _Data.HotSideDeltaPressure);
                }

                // Add unconverted notes from heat exchanger to cooler.
                AddUnconvertNotes(coolerBD);
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                // The COM and general handlers log the same localized message with the record UID,
                // so the log does not tell the two failure kinds apart.
                DebugPrint.OutputDebugString(DebugLevel.ERROR, WarningLevel.WARNING_2, string.Format(P2Globalization.GetString("CreateHysysCoolerForHXFailed"), _Data.UID));
            }
            catch (Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.ERROR, WarningLevel.WARNING_2, string.Format(P2Globalization.GetString("CreateHysysCoolerForHXFailed"), _Data.UID));
            }
            finally
            {
                // Release happens whether or not the build succeeded. Objects that were never
                // assigned are still null here, and the helper is called for them as well.
                CleanResource.ReleaseComObjectHelper(cooler);
                CleanResource.ReleaseComObjectHelper(tempStm);
                CleanResource.ReleaseComObjectHelper(coolerBD);
                CleanResource.ReleaseComObjectHelper(stmBD);
                CleanResource.ReleaseComObjectHelper(Q);
                CleanResource.ReleaseComObjectHelper(QBD);
            }
        }

        /// <summary>
        /// Create a Hysys heater object to shadow P2 heat exchanger object.
        /// </summary>
        private void CreateHeater()
        {
            // Builds a heater from the cold side of the record, in the same order as the cooler.
            // The heater also tracks whether outlet pressure is already determined, and uses that
            // to decide whether the cold-side pressure drop is written at the end.
            HeaterOp heater = null;
            ProcessStream tempStm = null;
            BackDoor heaterBD = null;
            BackDoor stmBD = null;
            ProcessStream Q = null;
            BackDoor QBD = null;
            // Becomes true when outlet pressure is fixed by the stream itself, by an explicit
            // outlet pressure, or by two outlet specifications. When true, the pressure drop is
            // not written later.
            bool bSetColdPres = false;
            try
            {
                // Create a heater.
                heater = _Flowsheet.get_Operations("HeaterOpObject").Add(_Data.UID, "HeaterOpObject") as HeaterOp;
                heaterBD = heater as BackDoor;

                // If fluid package is specified.
                // Attach fluid package to the Heater.
                if (!string.IsNullOrEmpty(_Data.ColdSideMethod))
                {
                    // The cold-side method selects the heater's package on side index 0, as the
                    // hot-side method does for a cooler.
                    string methodName = HYSYSObjects.HYSYSFluidPackages.GetMethodName(_Data.ColdSideMethod);
                    if (!string.IsNullOrEmpty(methodName))
                    {
                        BackDoor heatMethod = _SimCase.BasisManager.FluidPackages[methodName] as BackDoor;
                        heaterBD.SendAttachObject("ExchSide.500.0:CompList.300", heatMethod);
                        CleanResource.ReleaseComObjectHelper(heatMethod);
                    }
                }

                AddHCurveSetting(heaterBD, HysysHeatExchangerType.HYSYS_HEATER);

                // Attach the feed stream to the Heater.
                if (_Data.ColdSideInletStreams != null)
                {
                    // Only the first cold-side inlet stream is used, trimmed. Additional inlets in
                    // the record are ignored.
                    tempStm = GetProcessStream(_Data.ColdSideInletStreams[0].Trim());
                    stmBD = tempStm as BackDoor;
                    heaterBD.SendAttachObject(":MaterialStream.400", stmBD);
                }

                // Attach the product stream to the Heater.
                if (_Data.ColdSideOutletStreams != null)
                {
                    tempStm = GetProcessStream(_Data.ColdSideOutletStreams[0].Trim());
                    // A product stream that already carries a positive pressure counts as
                    // pressure-specified before any value from the record is applied.
                    if (tempStm.Pressure.Value > 0)
                    {
                        bSetColdPres = true;
                    }
                    stmBD = tempStm as BackDoor;
                    heaterBD.SendAttachObject(":MaterialStream.401", stmBD);

                    // Counts how many outlet-state specifications are applied. Unlike the cooler,
                    // temperature and vapour fraction are not exclusive here, so both can be set.
                    int iSpecNum = 0;
                    if (_Data.ColdSideOutletTemperature != null)
                    {
                        // Add a heater out temperature set.
                        tempStm.Temperature.SetValue(_Data.ColdSideOutletTemperature.Value, _Data.ColdSideOutletTemperature.Unit);
                        iSpecNum++;
                    }

                    // CLFRAC is complemented into a vapour fraction. For example, CLFRAC 0.6
                    // writes 0.4.
                    if (_Data.CLFRAC != null)
                    {
                        // Add a heater out vapour fraction set.
                        tempStm.VapourFractionValue = 1.0 - _Data.CLFRAC.Value;
                        iSpecNum++;
                    }

                    // An explicit outlet pressure is written onto the product stream and marks
                    // pressure as fixed.
                    if (_Data.ColdSideOutletPressure != null)
                    {
                        // Add heater out pressure specification
                        tempStm.Pressure.SetValue(_Data.ColdSideOutletPressure.Value, _Data.ColdSideOutletPressure.Unit);
                        bSetColdPres = true;
                    }

                    // With both temperature and vapour fraction written (iSpecNum reaches 2), the
                    // outlet state is already fixed, so it is treated like a pressure
                    // specification and the drop is not written.
                    if (iSpecNum == 2)
                    {
                        bSetColdPres = true;
                    }
                }

                // Attach an energy flow stream to the Heater. 
                string Q_Name = NameHelper.CreateEnergyStreamName();
                Q = _Flowsheet.EnergyStreams.Add(Q_Name, "") as ProcessStream;
                QBD = Q as BackDoor;
                // Same utility-type codes as the cooler. Types outside the chain leave the new
                // energy stream's value untouched.
                InternalRealVariable keyVar = QBD.get_BackDoorVariable(":Enum.905").Variable as InternalRealVariable;

                // Set the utility type
                if (_Data.UTILITYTYPE == UtilityType.UserDefined)
                {
                    keyVar.Value = 0;
                }
                else if (_Data.UTILITYTYPE == UtilityType.CoolingWater)
                {
                    keyVar.Value = 11;
                }
                else if (_Data.UTILITYTYPE == UtilityType.CryoGenics)
                {
                    keyVar.Value = 12;
                }
                else if (_Data.UTILITYTYPE == UtilityType.HotOilFlow)
                {
                    keyVar.Value = 3;
                }
                else if (_Data.UTILITYTYPE == UtilityType.SteamCondensate)
                {
                    keyVar.Value = 7;
                }

                CleanResource.ReleaseComObjectHelper(keyVar);

                heaterBD.SendAttachObject(":EnergyStream.300", QBD);
                
                // Set Duty on Heater
                if (_Data.Duty != null)
                {
                    // Duty again wins over the approach fields. CDTAD uses a dew-side reference
                    // (fraction 1.0) and CDTBB a bubble-side one (fraction 0.0), and both build a
                    // reference heater because bHeater is true.
                    InternalRealVariable DutyVar = heaterBD.get_BackDoorVariable(":HeatFlow.510").Variable as InternalRealVariable;
                    DutyVar.SetValue(_Data.Duty.Value, _Data.Duty.Unit);
                    CleanResource.ReleaseComObjectHelper(DutyVar);
                }
                else if (_Data.CDTAD != null)
                {
                    SetDeltaTOperation("Oper_Set_" + _Data.UID, true, _Data.ColdSideInletStreams[0].Trim(), _Data.ColdSideOutletStreams[0].Trim(), 1.0, _Data.CDTAD);
                }
                else if (_Data.CDTBB != null)
                {
                    // The negation mirrors the cooler. For example, CDTBB 4 becomes an offset of
                    // -4, so the real outlet is held 4 below the reference stream's temperature.
                    SetDeltaTOperation("Oper_Set_" + _Data.UID, true, _Data.ColdSideInletStreams[0].Trim(), _Data.ColdSideOutletStreams[0].Trim(), 0.0, new DoubleValue(_Data.CDTBB.Unit, _Data.CDTBB.Value * -1));
                }

                bool hotSetByDef = false;
                bool coldSetByDef = false;
                // Only the cold-side flag matters for a heater. The hot-side flag is filled but
                // not read.
                AddLocalDefineForHX(heaterBD, ref coldSetByDef, ref hotSetByDef);

                // The cold-side drop is written only when neither a DEFINE nor an outlet-pressure
                // condition already determines outlet pressure.
                if (!coldSetByDef)
                {
                    if (!bSetColdPres)
                        AddHXHotOrColdSideDP(heaterBD, ":PressureDrop.511", _Data.ColdSideDeltaPressure);
                }

                // Add unconverted notes from heat exchanger to heater.
                AddUnconvertNotes(heaterBD);
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                DebugPrint.OutputDebugString(DebugLevel.ERROR, WarningLevel.WARNING_2, string.Format(P2Globalization.GetString("CreateHysysHeaterForHXFailed"), _Data.UID));
            }
            catch (Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.ERROR, WarningLevel.WARNING_2, string.Format(P2Globalization.GetString("CreateHysysHeaterForHXFailed"), _Data.UID));
            }
            finally
            {
                CleanResource.ReleaseComObjectHelper(heater);
                CleanResource.ReleaseComObjectHelper(tempStm);
                CleanResource.ReleaseComObjectHelper(heaterBD);
                CleanResource.ReleaseComObjectHelper(stmBD);
                CleanResource.ReleaseComObjectHelper(Q);
                CleanResource.ReleaseComObjectHelper(QBD);
            }
        }

        /// <summary>
        /// Create a Hysys heat exchanger object to shadow P2 heat exchanger object.
        /// </summary>
        private void CreateHeatExchangerForHX()
        {
            // Builds a two-sided exchanger on the plain path. Cold streams go to connection index
            // 0 and hot streams to index 1. Specifications are then layered on: pressure drops,
            // flow direction, zone count, passes, tolerance and UA, followed by one added
            // exchanger specification for each approach, duty or minimum-approach value present in
            // the record.
            HeatExchanger heatEx = null;
            ProcessStream tempStm = null;
            BackDoor heatExBD = null;
            BackDoor stmBD = null;

            try
            {
                // Create a heat exchanger.
                heatEx = _Flowsheet.get_Operations("HeatExOpObject").Add(_Data.UID, "HeatExOpObject") as HeatExchanger;
                // A fixed model value is assigned through an enum cast before the back-door view
                // is taken. The HXRIG builder assigns a different value at the same point.
                heatEx.HeatExchangerModel = (HeatExchangerModelEnum_enum)823;
                heatExBD = heatEx as BackDoor;

                // The two curve-count variables that follow are set to 6 for both curve indices.
                // ZONES, when present, overwrites them later in this method.
                AddHCurveSetting(heatExBD, HysysHeatExchangerType.HYSYS_HEATEX);
                ((heatExBD.get_BackDoorVariable("ExchPerf.500/HCurve.300.0:Count.300").Variable as InternalRealVariable)).Value = 6;
                ((heatExBD.get_BackDoorVariable("ExchPerf.500/HCurve.300.1:Count.300").Variable as InternalRealVariable)).Value = 6;

                // If fluid package is specified.
                // Attach fluid package to the heat exchanger.
                // The cold method is attached to Side1. 
                if (!string.IsNullOrEmpty(_Data.ColdSideMethod))
                {
                    string methodName = HYSYSObjects.HYSYSFluidPackages.GetMethodName(_Data.ColdSideMethod);
                    if (!string.IsNullOrEmpty(methodName))
                    {
                        BackDoor heatMethod = _SimCase.BasisManager.FluidPackages[methodName] as BackDoor;
                        // The cold method attaches to the side moniker ending in 501 and the hot
                        // method to the one ending in 502. Together with the .0 and .1 stream
                        // indices, this keeps each package on the same side as its streams.
                        heatExBD.SendAttachObject("ExchSide.501:CompList.300", heatMethod);
                        CleanResource.ReleaseComObjectHelper(heatMethod);
                    }
                }

                // Attach the cold steam to the heat exchanger.
                if (_Data.ColdSideInletStreams != null)
                {
                    tempStm = GetProcessStream(_Data.ColdSideInletStreams[0].Trim());
                    stmBD = tempStm as BackDoor;
                    // Cold streams use connection index .0 on the inlet and outlet monikers. The
                    // hot streams below use .1.
                    heatExBD.SendAttachObject(":MaterialStream.400.0", stmBD);
                }

                // Attach the cold product stream to the heat exchanger.
                if (_Data.ColdSideOutletStreams != null)
                {
                    tempStm = GetProcessStream(_Data.ColdSideOutletStreams[0].Trim());
                    stmBD = tempStm as BackDoor;
                    heatExBD.SendAttachObject(":MaterialStream.401.0", stmBD);

                    // Temperature wins over vapour fraction on the cold outlet, as in the cooler,
                    // so at most one of them is written.
                    if (_Data.ColdSideOutletTemperature != null)
                    {
                        // Add a cold side out temperature set.
                        tempStm.Temperature.SetValue(_Data.ColdSideOutletTemperature.Value, _Data.ColdSideOutletTemperature.Unit);
                    }
                    else if (_Data.CLFRAC != null)
                    {
                        // Add a cold side out vapour fraction set.
                        tempStm.VapourFractionValue = 1.0 - _Data.CLFRAC.Value;
                    }
                }

                // If fluid package is specified.
                // Attach fluid package to the heat exchanger.
                // The hot method is attached to Side2.
                if (!string.IsNullOrEmpty(_Data.HotSideMethod))
                {
                    string methodName = HYSYSObjects.HYSYSFluidPackages.GetMethodName(_Data.HotSideMethod);
                    if (!string.IsNullOrEmpty(methodName))
                    {
                        BackDoor heatMethod = _SimCase.BasisManager.FluidPackages[methodName] as BackDoor;
                        heatExBD.SendAttachObject("ExchSide.502:CompList.300", heatMethod);
                        CleanResource.ReleaseComObjectHelper(heatMethod);
                    }
                }

                // Attach the hot steam to the heat exchanger.
                if (_Data.HotSideInletStreams != null)
                {
                    tempStm = GetProcessStream(_Data.HotSideInletStreams[0].Trim());
                    stmBD = tempStm as BackDoor;
                    heatExBD.SendAttachObject(":MaterialStream.400.1", stmBD);
                }

                // Attach the hot product stream to the heat exchanger.
                if (_Data.HotSideOutletStreams != null)
                {
                    tempStm = GetProcessStream(_Data.HotSideOutletStreams[0].Trim());
                    stmBD = tempStm as BackDoor;
                    heatExBD.SendAttachObject(":MaterialStream.401.1", stmBD);

                    // The hot outlet follows the same rule: temperature first, otherwise the
                    // complement of HLFRAC.
                    if (_Data.HotSideOutletTemperature != null)
                    {
                        tempStm.Temperature.SetValue(_Data.HotSideOutletTemperature.Value, _Data.HotSideOutletTemperature.Unit);
                    }
                    else if (_Data.HLFRAC != null)
                    {
                        // Add a hot side out vapour fraction set.
                        tempStm.VapourFractionValue = 1.0 - _Data.HLFRAC.Value;
                    }
                }

                bool hotSetByDef = false;
                bool coldSetByDef = false;
                // DEFINE processing may add pressure Set operations. It runs before the drops are
                // written, so the flags can suppress a conflicting drop.
                AddLocalDefineForHX(heatExBD, ref coldSetByDef, ref hotSetByDef);

                // The cold-side drop goes to the moniker ending in 541 and the hot-side drop to
                // 540. Each is skipped independently when its own DEFINE flag is set.
                if (!coldSetByDef)
                {
                    AddHXHotOrColdSideDP(heatExBD, ":PressureDrop.541", _Data.ColdSideDeltaPressure);
                }

                if (!hotSetByDef)
                {
                    AddHXHotOrColdSideDP(heatExBD, ":PressureDrop.540", _Data.HotSideDeltaPressure);
                }

                if (!string.IsNullOrEmpty(_Data.FlowDirection))
                {
                    // Only COCURRENT writes a value. Any other text, including a counter-current
                    // label, leaves the selection at the exchanger's default.
                    if (_Data.FlowDirection == "COCURRENT")
                    {
                        InternalRealVariable tmpRVar = heatExBD.get_BackDoorVariable(":Selection.517").Variable as InternalRealVariable;
                        tmpRVar.Value = 0;
                        CleanResource.ReleaseComObjectHelper(tmpRVar);
                    }

                }

                // The record's zone count replaces the default of 6 set earlier, and it is written
                // to both curve indices.
                if (_Data.ZONES != null)
                {
                    InternalRealVariable tmpRVar1 = heatExBD.get_BackDoorVariable("ExchPerf.500/HCurve.300.0:Count.300").Variable as InternalRealVariable;
                    tmpRVar1.Value = System.Convert.ToDouble(_Data.ZONES.Value);
                    CleanResource.ReleaseComObjectHelper(tmpRVar1);

                    InternalRealVariable tmpRVar2 = heatExBD.get_BackDoorVariable("ExchPerf.500/HCurve.300.1:Count.300").Variable as InternalRealVariable;
                    tmpRVar2.Value = System.Convert.ToDouble(_Data.ZONES.Value);
                    CleanResource.ReleaseComObjectHelper(tmpRVar2);
                }

                // Passes are converted only when both counts are positive. A zero or negative
                // value on either count skips this block entirely, and no note is added.
                if (_Data.TubePasses > 0 && _Data.ShellPasses > 0)
                {
                    int iTubePass = _Data.TubePasses;
                    int iShellPass = _Data.ShellPasses;
                    InternalRealVariable eng1PassVar = null;
                    /// recalculate the number of tube.
                    InternalRealVariable tubeNumVar = heatExBD.get_BackDoorVariable(":Index.521").Variable as InternalRealVariable;

                    ///P2 value "ShellPasses" represents the number of shell sections in the heat exchanger.
                    if (iShellPass == 1)
                    {
                        // One shell section: the tube-pass count goes straight to the index
                        // variable.
                        tubeNumVar.SetValue(iTubePass, "");
                    }
                    else if (iShellPass == 2)
                    {
                        // Two shell sections: the count is halved with integer division before
                        // writing, and a selection variable is set to 70. For example, 8 tube
                        // passes write 4, and 7 write 3.
                        iTubePass = iTubePass / iShellPass;
                        tubeNumVar.SetValue(iTubePass, "");
                        eng1PassVar = heatExBD.get_BackDoorVariable(":Selection.514").Variable as InternalRealVariable;
                        eng1PassVar.Value = 70;
                    }
                    else
                    {
                        // Three or more shell sections are not mapped. A note is recorded and no
                        // pass variable is written.
                        _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("HXTubeShellPassNotConvert"), _Data.UID));
                    }

                    // eng1PassVar is only assigned in the two-shell branch, so here it may still
                    // be null.
                    CleanResource.ReleaseComObjectHelper(eng1PassVar);
                    CleanResource.ReleaseComObjectHelper(tubeNumVar);
                }

                // An F-factor in the record is only reported as an informational debug line. It is
                // not written to the exchanger and is not added to ConvertNotes.
                if (_Data.FTFactor != null)
                {
                    DebugPrint.OutputDebugString(DebugLevel.TEXT, WarningLevel.INFORM, string.Format(P2Globalization.GetString("HXFTNotConvert"), _Data.UID));
                }

                if (_Data.Tolerance != null)
                {
                    // The tolerance is written as a bare value with no unit conversion, unlike the
                    // unit-bearing fields that use SetValue.
                    InternalRealVariable tmpRVar = heatExBD.get_BackDoorVariable(":Ratio.300").Variable as InternalRealVariable;
                    tmpRVar.Value = _Data.Tolerance.Value;
                    CleanResource.ReleaseComObjectHelper(tmpRVar);
                }

                // With a UA from the record the UA variable is set. Without one, the specification
                // at index 1 is removed, so the exchanger does not carry that default
                // specification alongside the ones added below.
                if (_Data.OverallUA != null)
                {
                    InternalRealVariable tmpRVar = heatExBD.get_BackDoorVariable(":UA.500").Variable as InternalRealVariable;
                    tmpRVar.SetValue(_Data.OverallUA.Value, _Data.OverallUA.Unit);
                    CleanResource.ReleaseComObjectHelper(tmpRVar);
                }
                else
                {
                    ///Remove the default spec if UA spec is not defined in P2.
                    heatEx.Specifications.Remove(1);
                }

                if (_Data.HOCI != null)
                {
                    // Each added specification is created active. ExtraData.398 and ExtraData.399
                    // receive the two stream names and ExtraData.200 the value with its unit. Here
                    // they are the hot outlet and the cold inlet, so both of those lists must have
                    // a first entry.
                    HeatExchangerSpecification tmpSpec = heatEx.Specifications.Add("HOCI_Spec", "exchspec") as HeatExchangerSpecification;
                    tmpSpec.IsActive = true;
                    BackDoor tmpSpecBD = tmpSpec as BackDoor;
                    InternalTextVariable tmpTR1 = tmpSpecBD.get_BackDoorTextVariable(":ExtraData.398").Variable as InternalTextVariable;
                    tmpTR1.Value = _Data.HotSideOutletStreams[0].Trim();

                    InternalTextVariable tmpTR2 = tmpSpecBD.get_BackDoorTextVariable(":ExtraData.399").Variable as InternalTextVariable;
                    tmpTR2.Value = _Data.ColdSideInletStreams[0].Trim();
                
                    InternalRealVariable tmpRVar = tmpSpecBD.get_BackDoorVariable(":ExtraData.200").Variable as InternalRealVariable;
                    tmpRVar.SetValue(_Data.HOCI.Value, _Data.HOCI.Unit);
                }

                if (_Data.HICO != null)
                {
                    // Same layout as the previous specification, with the hot inlet and the cold
                    // outlet as the stream pair.
                    HeatExchangerSpecification tmpSpec = heatEx.Specifications.Add("HICO_Spec", "exchspec") as HeatExchangerSpecification;
                    tmpSpec.IsActive = true;
                    BackDoor tmpSpecBD = tmpSpec as BackDoor;

                    InternalTextVariable tmpTR1 = tmpSpecBD.get_BackDoorTextVariable(":ExtraData.398").Variable as InternalTextVariable;
                    tmpTR1.Value = _Data.HotSideInletStreams[0].Trim();

                    InternalTextVariable tmpTR2 = tmpSpecBD.get_BackDoorTextVariable(":ExtraData.399").Variable as InternalTextVariable;
                    tmpTR2.Value = _Data.ColdSideOutletStreams[0].Trim();

                    InternalRealVariable tmpRVar = tmpSpecBD.get_BackDoorVariable(":ExtraData.200").Variable as InternalRealVariable;
                    tmpRVar.SetValue(_Data.HICO.Value, _Data.HICO.Unit);
                }

                if (_Data.HOCO != null)
                {
                    // Same layout again, with the hot outlet and the cold outlet.
                    HeatExchangerSpecification tmpSpec = heatEx.Specifications.Add("HOCO_Spec", "exchspec") as HeatExchangerSpecification;
                    tmpSpec.IsActive = true;
                    BackDoor tmpSpecBD = tmpSpec as BackDoor;
                    
                    InternalTextVariable tmpTR1 = tmpSpecBD.get_BackDoorTextVariable(":ExtraData.398").Variable as InternalTextVariable;
                    tmpTR1.Value = _Data.HotSideOutletStreams[0].Trim();

                    InternalTextVariable tmpTR2 = tmpSpecBD.get_BackDoorTextVariable(":ExtraData.399").Variable as InternalTextVariable;
                    tmpTR2.Value = _Data.ColdSideOutletStreams[0].Trim();

                    InternalRealVariable tmpRVar = tmpSpecBD.get_BackDoorVariable(":ExtraData.200").Variable as InternalRealVariable;
                    tmpRVar.SetValue(_Data.HOCO.Value, _Data.HOCO.Unit);
                }

                if (_Data.HDTBB != null)
                {
                    // The single-stream specifications set a page number of 1 and a selection
                    // type, then name one stream in ExtraData.398. Unlike the cooler path, HDTBB
                    // is passed through without negation.
                    HeatExchangerSpecification tmpSpec = heatEx.Specifications.Add("HDTBB_Spec", "exchspec") as HeatExchangerSpecification;
                    tmpSpec.IsActive = true;
                    BackDoor tmpSpecBD = tmpSpec as BackDoor;

                    InternalRealVariable tmpRVar = tmpSpecBD.get_BackDoorVariable(":PageNumber.0").Variable as InternalRealVariable;
                    tmpRVar.SetValue(1, "");

                    tmpRVar = tmpSpecBD.get_BackDoorVariable(":Selection.300").Variable as InternalRealVariable;
                    tmpRVar.SetValue(11, "");

                    InternalTextVariable tmpTR = tmpSpecBD.get_BackDoorTextVariable(":ExtraData.398").Variable as InternalTextVariable;
                    tmpTR.Value = _Data.HotSideOutletStreams[0].Trim();

                    tmpRVar = tmpSpecBD.get_BackDoorVariable(":ExtraData.200").Variable as InternalRealVariable;
                    tmpRVar.SetValue(_Data.HDTBB.Value, _Data.HDTBB.Unit);
                }

                if (_Data.CDTBB != null)
                {
                    // Same as the HDTBB specification, but naming the cold outlet stream and using
                    // CDTBB.
                    HeatExchangerSpecification tmpSpec = heatEx.Specifications.Add("CDTBB_Spec", "exchspec") as HeatExchangerSpecification;
                    tmpSpec.IsActive = true;
                    BackDoor tmpSpecBD = tmpSpec as BackDoor;

                    InternalRealVariable tmpRVar = tmpSpecBD.get_BackDoorVariable(":PageNumber.0").Variable as InternalRealVariable;
                    tmpRVar.SetValue(1, "");

                    tmpRVar = tmpSpecBD.get_BackDoorVariable(":Selection.300").Variable as InternalRealVariable;
                    tmpRVar.SetValue(11, "");

                    InternalTextVariable tmpTR = tmpSpecBD.get_BackDoorTextVariable(":ExtraData.398").Variable as InternalTextVariable;
                    tmpTR.Value = _Data.ColdSideOutletStreams[0].Trim();

                    tmpRVar = tmpSpecBD.get_BackDoorVariable(":ExtraData.200").Variable as InternalRealVariable;
                    tmpRVar.SetValue(_Data.CDTBB.Value, _Data.CDTBB.Unit);                
                                   
                }

                if (_Data.HDTAD != null)
                {
                    // The other temperature-approach kind uses selection 12 instead of 11, and
                    // otherwise follows the HDTBB layout.
                    HeatExchangerSpecification tmpSpec = heatEx.Specifications.Add("HDTAD_Spec", "exchspec") as HeatExchangerSpecification;
                    tmpSpec.IsActive = true;
                    BackDoor tmpSpecBD = tmpSpec as BackDoor;

                    InternalRealVariable tmpRVar = tmpSpecBD.get_BackDoorVariable(":PageNumber.0").Variable as InternalRealVariable;
                    tmpRVar.SetValue(1, "");

                    tmpRVar = tmpSpecBD.get_BackDoorVariable(":Selection.300").Variable as InternalRealVariable;
                    tmpRVar.SetValue(12, "");

                    InternalTextVariable tmpTR = tmpSpecBD.get_BackDoorTextVariable(":ExtraData.398").Variable as InternalTextVariable;
                    tmpTR.Value = _Data.HotSideOutletStreams[0].Trim();

                    tmpRVar = tmpSpecBD.get_BackDoorVariable(":ExtraData.200").Variable as InternalRealVariable;
                    tmpRVar.SetValue(_Data.HDTAD.Value, _Data.HDTAD.Unit);
                }

                if (_Data.CDTAD != null)
                {
                    // Mirrors the HDTAD specification for the cold outlet stream.
                    HeatExchangerSpecification tmpSpec = heatEx.Specifications.Add("CDTAD_Spec", "exchspec") as HeatExchangerSpecification;
                    tmpSpec.IsActive = true;
                    BackDoor tmpSpecBD = tmpSpec as BackDoor;

                    InternalRealVariable tmpRVar = tmpSpecBD.get_BackDoorVariable(":PageNumber.0").Variable as InternalRealVariable;
                    tmpRVar.SetValue(1, "");

                    tmpRVar = tmpSpecBD.get_BackDoorVariable(":Selection.300").Variable as InternalRealVariable;
                    tmpRVar.SetValue(12, "");

                    InternalTextVariable tmpTR = tmpSpecBD.get_BackDoorTextVariable(":ExtraData.398").Variable as InternalTextVariable;
                    tmpTR.Value = _Data.ColdSideOutletStreams[0].Trim();

                    tmpRVar = tmpSpecBD.get_BackDoorVariable(":ExtraData.200").Variable as InternalRealVariable;
                    tmpRVar.SetValue(_Data.CDTAD.Value, _Data.CDTAD.Unit);
                }

                if (_Data.Duty != null)
                {
                    // The duty specification sets two selection variables and takes the duty with
                    // its unit. On this path no existing specification is deactivated first.
                    HeatExchangerSpecification tmpSpec = heatEx.Specifications.Add("Duty_Spec", "exchspec") as HeatExchangerSpecification;
                    tmpSpec.IsActive = true;
                    BackDoor tmpSpecBD = tmpSpec as BackDoor;

                    InternalRealVariable tmpRVar = tmpSpecBD.get_BackDoorVariable(":PageNumber.0").Variable as InternalRealVariable;
                    tmpRVar.SetValue(1, "");

                    tmpRVar = tmpSpecBD.get_BackDoorVariable(":Selection.300").Variable as InternalRealVariable;
                    tmpRVar.SetValue(5, "");

                    tmpRVar = tmpSpecBD.get_BackDoorVariable(":Selection.400").Variable as InternalRealVariable;
                    tmpRVar.SetValue(13, "");

                    tmpRVar = tmpSpecBD.get_BackDoorVariable(":ExtraData.200").Variable as InternalRealVariable;
                    tmpRVar.SetValue(_Data.Duty.Value, _Data.Duty.Unit);
                }

                if (_Data.MITA != null)
                {
                    // The minimum-approach specification writes its selections and value without
                    // touching the page number.
                    HeatExchangerSpecification tmpSpec = heatEx.Specifications.Add("Mita_Spec", "exchspec") as HeatExchangerSpecification;
                    tmpSpec.IsActive = true;
                    BackDoor tmpSpecBD = tmpSpec as BackDoor;

                    InternalRealVariable tmpRVar = tmpSpecBD.get_BackDoorVariable(":Selection.300").Variable as InternalRealVariable;
                    tmpRVar.SetValue(6, "");

                    tmpRVar = tmpSpecBD.get_BackDoorVariable(":Selection.400").Variable as InternalRealVariable;
                    tmpRVar.SetValue(11, "");

                    tmpRVar = tmpSpecBD.get_BackDoorVariable(":ExtraData.200").Variable as InternalRealVariable;
                    tmpRVar.SetValue(_Data.MITA.Value, _Data.MITA.Unit);
                }

                // Add unconverted notes from heat exchanger to heat exchanger.
                AddUnconvertNotes(heatExBD);
            }
            catch (Exception)
            {
                // Only the general handler is present here, so COM failures and other exceptions
                // log the same message, and the partly built exchanger stays in the flowsheet.
                DebugPrint.OutputDebugString(DebugLevel.ERROR, WarningLevel.WARNING_2, string.Format(P2Globalization.GetString("CreateHysysHeatExchangerForHXFailed"), _Data.UID));
            }
            finally
            {
                // tempStm and stmBD hold only the last stream that was attached. heatEx and its
                // back-door view are released last.
                CleanResource.ReleaseComObjectHelper(tempStm);
                CleanResource.ReleaseComObjectHelper(stmBD);
                CleanResource.ReleaseComObjectHelper(heatExBD);
                CleanResource.ReleaseComObjectHelper(heatEx);

            }
        }

        /// <summary>
        /// Create a Hysys heat exchanger object to shadow P2 heat exchanger object.
        /// </summary>
        private void CreateHeatExchangerForHXRIG(bool bConvertToEDR)
        {
            // Builds the HXRIG form of the two-sided exchanger. It attaches the hot side first and
            // then the cold side, maps TEMA letters, orientation, shell and tube geometry, derives
            // the missing tube dimension, and writes pressure drops, nozzles and baffles. When
            // bConvertToEDR is true it switches to the EDR sub-model and writes extra design data;
            // otherwise each such field becomes a note between two separator lines.
            HeatExchanger heatEx = null;
            ProcessStream tempStm = null;
            BackDoor heatExBD = null;
            BackDoor stmBD = null;

            try
            {
                // Create a heat exchanger.
                heatEx = _Flowsheet.get_Operations("HeatExOpObject").Add(_Data.UID, "HeatExOpObject") as HeatExchanger;
                // This path uses a different model value from the plain exchanger. It must be set
                // before the back-door view is used for the monikers below.
                heatEx.HeatExchangerModel = (HeatExchangerModelEnum_enum)824;
                heatExBD = heatEx as BackDoor;

                AddHCurveSetting(heatExBD, HysysHeatExchangerType.HYSYS_HEATEX);

                // If fluid package is specified.
                // Attach fluid package to the heat exchanger.
                // The hot method is attached to Side2.
                if (!string.IsNullOrEmpty(_Data.HotSideMethod))
                {
                    string methodName = HYSYSObjects.HYSYSFluidPackages.GetMethodName(_Data.HotSideMethod);
                    if (!string.IsNullOrEmpty(methodName))
                    {
                        BackDoor heatMethod = _SimCase.BasisManager.FluidPackages[methodName] as BackDoor;
                        // Side monikers and stream indices match the plain path (hot on 502 and
                        // .1, cold on 501 and .0), even though the hot side is handled first here.
                        heatExBD.SendAttachObject("ExchSide.502:CompList.300", heatMethod);
                        CleanResource.ReleaseComObjectHelper(heatMethod);
                    }
                }
                // Attach the hot steam to the heat exchanger.
                if (_Data.HotSideInletStreams != null)
                {
                    tempStm = GetProcessStream(_Data.HotSideInletStreams[0].Trim());
                    stmBD = tempStm as BackDoor;
                    heatExBD.SendAttachObject(":MaterialStream.400.1", stmBD);
                }


                // Attach the product stream to the heat exchanger.
                if (_Data.HotSideOutletStreams != null)
                {
                    tempStm = GetProcessStream(_Data.HotSideOutletStreams[0].Trim());
                    stmBD = tempStm as BackDoor;
                    heatExBD.SendAttachObject(":MaterialStream.401.1", stmBD);

                    // Giving an outlet temperature on either side deactivates the specification at
                    // index 1 before the stream temperature is set, so the fixed temperature
                    // replaces that specification instead of adding to it.
                    if (_Data.HotSideOutletTemperature != null)
                    {
                        (heatEx.Specifications[1] as HeatExchangerSpecification).IsActive = false;
                        tempStm.Temperature.SetValue(_Data.HotSideOutletTemperature.Value, _Data.HotSideOutletTemperature.Unit);
                    }
                }

                // If fluid package is specified.
                // Attach fluid package to the heat exchanger.
                // The cold method is attached to Side1. 
                if (!string.IsNullOrEmpty(_Data.ColdSideMethod))
                {
                    string methodName = HYSYSObjects.HYSYSFluidPackages.GetMethodName(_Data.ColdSideMethod);
                    if (!string.IsNullOrEmpty(methodName))
                    {
                        BackDoor heatMethod = _SimCase.BasisManager.FluidPackages[methodName] as BackDoor;
                        heatExBD.SendAttachObject("ExchSide.501:CompList.300", heatMethod);
                        CleanResource.ReleaseComObjectHelper(heatMethod);
                    }
                }
                // Attach the cold steam to the heat exchanger.
                if (_Data.ColdSideInletStreams != null)
                {
                    tempStm = GetProcessStream(_Data.ColdSideInletStreams[0].Trim());
                    stmBD = tempStm as BackDoor;
                    heatExBD.SendAttachObject(":MaterialStream.400.0", stmBD);
                }

                // Attach the cold product stream to the heat exchanger.
                if (_Data.ColdSideOutletStreams != null)
                {
                    tempStm = GetProcessStream(_Data.ColdSideOutletStreams[0].Trim());
                    stmBD = tempStm as BackDoor;
                    heatExBD.SendAttachObject(":MaterialStream.401.0", stmBD);

                    // The cold side repeats the deactivation. If both outlets have temperatures,
                    // the same specification is simply set inactive twice.
                    if (_Data.ColdSideOutletTemperature != null)
                    {
                        (heatEx.Specifications[1] as HeatExchangerSpecification).IsActive = false;
                        tempStm.Temperature.SetValue(_Data.ColdSideOutletTemperature.Value, _Data.ColdSideOutletTemperature.Unit);
                    }
                }

                if (!string.IsNullOrEmpty(_Data.TEMAType))
                {
                    // The TEMA code is read by position: first letter front, second letter rear,
                    // third letter shell. For example, "AES" maps A, E and S. A code shorter than
                    // three characters throws here and ends the build in the catch block.
                    string frontSection = _Data.TEMAType.Substring(0, 1);
                    string rearSection = _Data.TEMAType.Substring(1, 1);
                    string shellType = _Data.TEMAType.Substring(2, 1);
                    // One flag collects failures from all three positions. Letters that are
                    // recognized are still written even when another position is invalid.
                    bool bInvalidTEMAType = false;

                    // The three selection variables are fetched before parsing and released
                    // together after the checks.
                    InternalRealVariable frontHeadTypeVar = heatExBD.get_BackDoorVariable(":Selection.513").Variable as InternalRealVariable;
                    InternalRealVariable rearHeadTypeVar = heatExBD.get_BackDoorVariable(":Selection.514").Variable as InternalRealVariable;
                    InternalRealVariable shellTypeVar = heatExBD.get_BackDoorVariable(":Selection.515").Variable as InternalRealVariable;
										
                    ///A : A
                    ///B : B
                    ///C : C
                    ///N : N
                    ///D : D
                    if (frontSection == "A")
                    {
                        // Each recognized front letter writes a fixed numeric code, for example A
                        // writes 65 and D writes 68. An unlisted letter leaves the variable
                        // unchanged and sets the invalid flag.
                        frontHeadTypeVar.Value = 65;
                    }
                    else if (frontSection == "B")
                    {
                        frontHeadTypeVar.Value = 66;
                    }
                    else if (frontSection == "C")
                    {
                        frontHeadTypeVar.Value = 67;
                    }
                    else if (frontSection == "N")
                    {
                        frontHeadTypeVar.Value = 78;
                    }
                    else if (frontSection == "D")
                    {
                        frontHeadTypeVar.Value = 68;
                    }
                    else
                    {
                        bInvalidTEMAType = true;
                    }

                    ///E : E
                    ///F : F
                    if (rearSection == "E")
                    {
                        // Only E and F are accepted in the second position. For example, "AXS"
                        // flags X but still writes A and S.
                        rearHeadTypeVar.Value = 69;
                    }
                    else if (rearSection == "F")
                    {
                        rearHeadTypeVar.Value = 70;
                    }
                    else
                    {
                        bInvalidTEMAType = true;
                    }

                    ///L : L
                    ///M : M
                    ///N : N
                    ///P : P
                    ///S : S
                    ///T : T
                    ///U : U
                    ///W : W
                    if (shellType == "L")
                    {
                        // The shell position accepts eight letters. Any other letter, including
                        // lowercase, marks the code invalid because the comparisons are exact.
                        shellTypeVar.Value = 76;
                    }
                    else if (shellType == "M")
                    {
                        shellTypeVar.Value = 77;
                    }
                    else if (shellType == "N")
                    {
                        shellTypeVar.Value = 78;
                    }
                    else if (shellType == "P")
                    {
                        shellTypeVar.Value = 80;
                    }
                    else if (shellType == "S")
                    {
                        shellTypeVar.Value = 83;
                    }
                    else if (shellType == "T")
                    {
                        shellTypeVar.Value = 84;
                    }
                    else if (shellType == "U")
                    {
                        shellTypeVar.Value = 85;
                    }
                    else if (shellType == "W")
                    {
                        shellTypeVar.Value = 87;
                    }
                    else
                    {
                        bInvalidTEMAType = true;
                    }

                    // A single note carries the whole TEMA string, whether one position or several
                    // failed.
                    if (bInvalidTEMAType)
                    {
                        _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("InvalidTEMATypeNotConvert"), _Data.UID, _Data.TEMAType));
                    }

                    CleanResource.ReleaseComObjectHelper(frontHeadTypeVar);
                    CleanResource.ReleaseComObjectHelper(rearHeadTypeVar);
                    CleanResource.ReleaseComObjectHelper(shellTypeVar);
                }

                if (!string.IsNullOrEmpty(_Data.ExchangerOrientation))
                {
                    ///Horizontal : 0;
                    ///Vertical   : 1;					
                    InternalRealVariable heatExOrientationVar = heatExBD.get_BackDoorVariable(":Selection.516").Variable as InternalRealVariable;
                    // The orientation comparison is exact and case-sensitive. Text other than the
                    // two listed values leaves the selection at its default.
                    if (_Data.ExchangerOrientation == "HORIZONTAL")
                    {
                        heatExOrientationVar.Value = 0;
                    }
                    else if (_Data.ExchangerOrientation == "VERTICAL")
                    {
                        heatExOrientationVar.Value = 1;
                    }

                    CleanResource.ReleaseComObjectHelper(heatExOrientationVar);
                }

                if (!string.IsNullOrEmpty(_Data.FlowDirection))
                {
                    ///COCURRENT : 0
                    ///COUNTERCURRENT : 1					
                    InternalRealVariable heatExFlowDirVar = heatExBD.get_BackDoorVariable(":Selection.517").Variable as InternalRealVariable;
                    // Unlike the plain path, both directions are mapped here, to 0 and 1. Any
                    // other text writes nothing.
                    if (_Data.FlowDirection == "COCURRENT")
                    {
                        heatExFlowDirVar.Value = 0;
                    }
                    else if (_Data.FlowDirection == "COUNTERCURRENT")
                    {
                        heatExFlowDirVar.Value = 1;
                    }

                    CleanResource.ReleaseComObjectHelper(heatExFlowDirVar);
                }

                if (_Data.ShellInnerDiameter != null)
                {
                    // Shell inner diameter is written with its own unit. The variable is only
                    // fetched when the value exists.
                    InternalRealVariable varShellDiameter = heatExBD.get_BackDoorVariable(":SmallLength.520").Variable as InternalRealVariable;
                    varShellDiameter.SetValue(_Data.ShellInnerDiameter.Value, _Data.ShellInnerDiameter.Unit);
                    CleanResource.ReleaseComObjectHelper(varShellDiameter);
                }

                // Series and parallel shell counts are written only when positive, so 0 keeps the
                // exchanger default. The series count is also reused below to scale the per-shell
                // pressure drops.
                if (_Data.ShellInSeries > 0)
                {
                    InternalRealVariable varShellInSeries = heatExBD.get_BackDoorVariable(":Index.500").Variable as InternalRealVariable;
                    varShellInSeries.SetValue(_Data.ShellInSeries, "");
                    CleanResource.ReleaseComObjectHelper(varShellInSeries);
                }

                if (_Data.ShellInParallel > 0)
                {
                    InternalRealVariable varShellInParallel = heatExBD.get_BackDoorVariable(":Index.501").Variable as InternalRealVariable;
                    varShellInParallel.SetValue(_Data.ShellInParallel, "");
                    CleanResource.ReleaseComObjectHelper(varShellInParallel);
                }

                if (_Data.ShellFouling != null)
                {
                    InternalRealVariable varShellFouling = heatExBD.get_BackDoorVariable(":Fouling.500.0").Variable as InternalRealVariable;
                    varShellFouling.SetValue(_Data.ShellFouling.Value, _Data.ShellFouling.Unit);
                    CleanResource.ReleaseComObjectHelper(varShellFouling);
                }

                if (_Data.ShellsideFilmCoeff != null)
                {
                    InternalRealVariable varShellSideFilmCoeff = heatExBD.get_BackDoorVariable(":HeatTranCoeff.510").Variable as InternalRealVariable;
                    varShellSideFilmCoeff.SetValue(_Data.ShellsideFilmCoeff.Value, _Data.ShellsideFilmCoeff.Unit);
                    CleanResource.ReleaseComObjectHelper(varShellSideFilmCoeff);
                }

                // The shell-side drop variable is fetched even when neither drop value is given.
                // In that case nothing is written and it is simply released.
                InternalRealVariable varSSidePressureDrop = heatExBD.get_BackDoorVariable(":PressureDrop.540").Variable as InternalRealVariable;
                if (_Data.SSDPSHELL != null)
                {
                    // The per-shell drop is scaled by the number of shells in series; parallel
                    // shells add no drop. For example, 10 kPa with 2 in series gives 20 kPa. A
                    // series count of 0 is treated as 1.
                    varSSidePressureDrop.SetValue(_Data.SSDPSHELL.Value * Math.Max(_Data.ShellInSeries, 1), _Data.SSDPSHELL.Unit);
                }

                // When both a per-shell and a per-unit drop exist, the per-unit value is written
                // second and overwrites the scaled one.
                if (_Data.SSDPUNIT != null)
                {
                    varSSidePressureDrop.SetValue(_Data.SSDPUNIT.Value, _Data.SSDPUNIT.Unit);
                }

                CleanResource.ReleaseComObjectHelper(varSSidePressureDrop);

                // Tube length is written as the overall exchanger length. The EDR fin density
                // further down divides by this value without converting its unit.
                if (_Data.TubeLength != null)
                {
                    /// The representation variable(overall exchanger length) of heat exchanger tube lenght in P2.
                    InternalRealVariable varTubeLength = heatExBD.get_BackDoorVariable(":Length.522").Variable as InternalRealVariable;
                    varTubeLength.SetValue(_Data.TubeLength.Value, _Data.TubeLength.Unit);
                    CleanResource.ReleaseComObjectHelper(varTubeLength);
                }

                // Exactly one tube dimension is derived from the other two, depending on which
                // pair the record treats as given. The result is stored back into the record, so
                // the OD, ID and thickness writes later in this method use it.
                if (_Data.CalculateTube != TubeDiameterCalEnum.CALCULATED)
                {
                    if (_Data.CalculateTube == TubeDiameterCalEnum.FROM_OD)
                    {
                        ///If the attribute of the "tube diameter" is accurate, calculate the other tube attribute.
                        /// Calculate the tube ID on the basis of tube OD and wall thickness, 
                        DoubleValue tubeODTransform = HYSYSUOMMap.GetConvertedValue(UnitClassEnum.PIPE_DIAMETER, _Data.TubeOD, _Data.TubeThickness.Unit);
                        // The OD is first converted into the thickness unit, so the subtraction
                        // uses one unit. For example, OD 1 in and thickness 2 mm give 25.4 - 4 =
                        // 21.4 mm for the ID.
                        _Data.TubeID = new DoubleValue(_Data.TubeThickness.Unit, tubeODTransform.Value - (_Data.TubeThickness.Value * 2.0));
                    }
                    else if (_Data.CalculateTube == TubeDiameterCalEnum.FROM_ID)
                    {
                        /// Calculate the tube OD on the basis of tube ID and wall thickness, 
                        DoubleValue tubeIDTransform = HYSYSUOMMap.GetConvertedValue(UnitClassEnum.PIPE_DIAMETER, _Data.TubeID, _Data.TubeThickness.Unit);
                        // The reverse case: for example, ID 21 mm and thickness 2 mm give an OD of
                        // 25 mm, stored in the thickness unit.
                        _Data.TubeOD = new DoubleValue(_Data.TubeThickness.Unit, tubeIDTransform.Value + (_Data.TubeThickness.Value * 2.0));
                    }
                }
                else
                {
                    /// Calculate the tube wall thickness on the basis of tube ID and tube OD. 
                    DoubleValue tubeODTransform = HYSYSUOMMap.GetConvertedValue(UnitClassEnum.PIPE_DIAMETER, _Data.TubeOD, _Data.TubeID.Unit);
                    // The OD is converted into the ID unit before halving the difference. For
                    // example, OD 25 mm and ID 21 mm give a thickness of 2 mm.
                    _Data.TubeThickness = new DoubleValue(_Data.TubeID.Unit, (tubeODTransform.Value - _Data.TubeID.Value) / 2.0);
                }

                // OD and ID are written only after the derivation above, so a derived value
                // reaches the exchanger as well.
                if (_Data.TubeOD != null)
                {
                    /// The representation variable of heat exchanger OD in HYSYS.
                    InternalRealVariable varTubeOD = heatExBD.get_BackDoorVariable(":SmallLength.523").Variable as InternalRealVariable;
                    varTubeOD.SetValue(_Data.TubeOD.Value, _Data.TubeOD.Unit);
                    CleanResource.ReleaseComObjectHelper(varTubeOD);
                }

                if (_Data.TubeID != null)
                {
                    /// The representation variable of heat exchanger ID in HYSYS.
                    InternalRealVariable varTubeID = heatExBD.get_BackDoorVariable(":SmallLength.524").Variable as InternalRealVariable;
                    varTubeID.SetValue(_Data.TubeID.Value, _Data.TubeID.Unit);
                    CleanResource.ReleaseComObjectHelper(varTubeID);
                }

                // The tube-pass count is written unchanged on this path. It is not halved for two
                // shells as on the plain path.
                if (_Data.TubePasses > 0)
                {
                    InternalRealVariable varTubePasses = heatExBD.get_BackDoorVariable(":Index.521").Variable as InternalRealVariable;
                    varTubePasses.Value = _Data.TubePasses;
                    CleanResource.ReleaseComObjectHelper(varTubePasses);
                }

                // A tube count of 1 or less is not written and leaves the default in place.
                if (_Data.TubeNumberPerShell > 1)
                {
                    InternalRealVariable varTubeNumberPerShell = heatExBD.get_BackDoorVariable(":Index.530").Variable as InternalRealVariable;
                    varTubeNumberPerShell.SetValue(_Data.TubeNumberPerShell, "");
                    CleanResource.ReleaseComObjectHelper(varTubeNumberPerShell);
                }

                if (_Data.TubeLayout.ToString().Length > 0)
                {
                    // The layout enum is written as its angle in degrees, for example DEG_45
                    // writes 45. An enum value outside the four listed leaves the selection
                    // untouched.
                    InternalRealVariable varTubeLayout = heatExBD.get_BackDoorVariable(":Selection.512").Variable as InternalRealVariable;
                    if (_Data.TubeLayout == TubeLayoutEnum.DEG_30)
                    {
                        varTubeLayout.Value = 30;
                    }
                    else if (_Data.TubeLayout == TubeLayoutEnum.DEG_60)
                    {
                        varTubeLayout.Value = 60;
                    }
                    else if (_Data.TubeLayout == TubeLayoutEnum.DEG_90)
                    {
                        varTubeLayout.Value = 90;
                    }
                    else if (_Data.TubeLayout == TubeLayoutEnum.DEG_45)
                    {
                        varTubeLayout.Value = 45;
                    }

                    CleanResource.ReleaseComObjectHelper(varTubeLayout);
                }

                if (_Data.TubePitch != null)
                {
                    InternalRealVariable varTubePitch = heatExBD.get_BackDoorVariable(":SmallLength.526").Variable as InternalRealVariable;
                    varTubePitch.SetValue(_Data.TubePitch.Value, _Data.TubePitch.Unit);
                    CleanResource.ReleaseComObjectHelper(varTubePitch);
                }

                if (_Data.TubeMaterialDensity != null)
                {
                    // Tube material density lives under a heat-model sub-object, so its moniker
                    // carries that prefix instead of starting with a colon.
                    InternalRealVariable varTubeMatDensity = heatExBD.get_BackDoorVariable("HeatModel.400:MassDensity.600").Variable as InternalRealVariable;
                    varTubeMatDensity.SetValue(_Data.TubeMaterialDensity.Value, _Data.TubeMaterialDensity.Unit);
                    CleanResource.ReleaseComObjectHelper(varTubeMatDensity);
                }

                if (_Data.TubeMaterialConductivity != null)
                {
                    // Tube conductivity, tube fouling and tube-side film coefficient are each
                    // written only when present, with their own units.
                    InternalRealVariable varTubeMatConduct = heatExBD.get_BackDoorVariable(":ThermCond.530").Variable as InternalRealVariable;
                    varTubeMatConduct.SetValue(_Data.TubeMaterialConductivity.Value, _Data.TubeMaterialConductivity.Unit);
                    CleanResource.ReleaseComObjectHelper(varTubeMatConduct);
                }

                if (_Data.TubeFoul != null)
                {
                    InternalRealVariable varTubeFoul = heatExBD.get_BackDoorVariable(":Fouling.500.1").Variable as InternalRealVariable;
                    varTubeFoul.SetValue(_Data.TubeFoul.Value, _Data.TubeFoul.Unit);
                    CleanResource.ReleaseComObjectHelper(varTubeFoul);
                }

                if (_Data.TubesideFilmCoeff != null)
                {
                    InternalRealVariable varTubeSideFilmCoeff = heatExBD.get_BackDoorVariable(":HeatTranCoeff.511").Variable as InternalRealVariable;
                    varTubeSideFilmCoeff.SetValue(_Data.TubesideFilmCoeff.Value, _Data.TubesideFilmCoeff.Unit);
                    CleanResource.ReleaseComObjectHelper(varTubeSideFilmCoeff);
                }

                InternalRealVariable varTSidePressureDrop = heatExBD.get_BackDoorVariable(":PressureDrop.541").Variable as InternalRealVariable;
                if (_Data.TSDPSHELL != null)
                {
                    // The tube-side drop uses the same series scaling as the shell side. For
                    // example, 5 kPa per shell with 3 in series writes 15 kPa, and a per-unit
                    // value overrides it when both exist.
                    varTSidePressureDrop.SetValue(_Data.TSDPSHELL.Value * Math.Max(_Data.ShellInSeries, 1), _Data.TSDPSHELL.Unit);
                }

                if (_Data.TSDPUNIT != null)
                {
                    varTSidePressureDrop.SetValue(_Data.TSDPUNIT.Value, _Data.TSDPUNIT.Unit);
                }

                CleanResource.ReleaseComObjectHelper(varTSidePressureDrop);

                if (_Data.TSNozzleInsideDiameter != null)
                {
                    // Nozzle diameters share one moniker and differ by index: .0 and .2 for
                    // tube-side inside and outside, and .1 and .3 for shell-side.
                    InternalRealVariable varTSNozzleInsideDiameter = heatExBD.get_BackDoorVariable(@"HeatModelManager.100:Length.600.0").Variable as InternalRealVariable;
                    varTSNozzleInsideDiameter.SetValue(_Data.TSNozzleInsideDiameter.Value, _Data.TSNozzleInsideDiameter.Unit);
                    CleanResource.ReleaseComObjectHelper(varTSNozzleInsideDiameter);
                }

                if (_Data.TSNozzleOutsideDiameter != null)
                {
                    InternalRealVariable varTSNozzleOutsideDiameter = heatExBD.get_BackDoorVariable(@"HeatModelManager.100:Length.600.2").Variable as InternalRealVariable;
                    varTSNozzleOutsideDiameter.SetValue(_Data.TSNozzleOutsideDiameter.Value, _Data.TSNozzleOutsideDiameter.Unit);
                    CleanResource.ReleaseComObjectHelper(varTSNozzleOutsideDiameter);
                }

                if (!string.IsNullOrEmpty(_Data.ShellBaffleType))
                {
                    InternalRealVariable varShellBaffleType = heatExBD.get_BackDoorVariable(":Selection.510").Variable as InternalRealVariable;
                    // Only SINGLE and DOUBLE are mapped, to 0 and 1. Other text leaves the baffle
                    // type unchanged.
                    if (_Data.ShellBaffleType == "SINGLE")
                    {
                        varShellBaffleType.Value = 0;
                    }
                    else if (_Data.ShellBaffleType == "DOUBLE")
                    {
                        varShellBaffleType.Value = 1;
                    }

                    CleanResource.ReleaseComObjectHelper(varShellBaffleType);
                }

                if (_Data.ShellBaffleCut != null)
                {
                    InternalRealVariable varShellBaffleCut = heatExBD.get_BackDoorVariable(":Percent.500").Variable as InternalRealVariable;
                    // The baffle cut is written as a bare number with no unit conversion, so the
                    // record value must already be on the scale the percent variable expects.
                    varShellBaffleCut.Value = _Data.ShellBaffleCut.Value;
                    CleanResource.ReleaseComObjectHelper(varShellBaffleCut);
                }

                if (_Data.ShellBaffleSpacing != null)
                {
                    InternalRealVariable varShellBaffleSpacing = heatExBD.get_BackDoorVariable(":SmallLength.521").Variable as InternalRealVariable;
                    varShellBaffleSpacing.SetValue(_Data.ShellBaffleSpacing.Value, _Data.ShellBaffleSpacing.Unit);
                    CleanResource.ReleaseComObjectHelper(varShellBaffleSpacing);
                }

                if (_Data.ShellNozzleInnerDiameter != null)
                {
                    InternalRealVariable varShellNozzleInnerDiameter = heatExBD.get_BackDoorVariable(@"HeatModelManager.100:Length.600.1").Variable as InternalRealVariable;
                    varShellNozzleInnerDiameter.SetValue(_Data.ShellNozzleInnerDiameter.Value, _Data.ShellNozzleInnerDiameter.Unit);
                    CleanResource.ReleaseComObjectHelper(varShellNozzleInnerDiameter);
                }

                if (_Data.ShellNozzleOuterDiameter != null)
                {
                    InternalRealVariable varShellNozzleOuterDiameter = heatExBD.get_BackDoorVariable(@"HeatModelManager.100:Length.600.3").Variable as InternalRealVariable;
                    varShellNozzleOuterDiameter.SetValue(_Data.ShellNozzleOuterDiameter.Value, _Data.ShellNozzleOuterDiameter.Unit);
                    CleanResource.ReleaseComObjectHelper(varShellNozzleOuterDiameter);
                }

                // Here the specification at index 1 is deactivated before the duty specification
                // is added, so the duty replaces it rather than competing with it. The plain path
                // does not do this.
                if (_Data.Duty != null)
                {
                    (heatEx.Specifications[1] as HeatExchangerSpecification).IsActive = false;
                    HeatExchangerSpecification tmpSpec = heatEx.Specifications.Add("Duty_Spec", "exchspec") as HeatExchangerSpecification;
                    tmpSpec.IsActive = true;
                    BackDoor tmpSpecBD = tmpSpec as BackDoor;

                    InternalRealVariable tmpRVar = tmpSpecBD.get_BackDoorVariable(":PageNumber.0").Variable as InternalRealVariable;
                    tmpRVar.SetValue(1, "");

                    tmpRVar = tmpSpecBD.get_BackDoorVariable(":Selection.300").Variable as InternalRealVariable;
                    tmpRVar.SetValue(5, "");

                    tmpRVar = tmpSpecBD.get_BackDoorVariable(":Selection.400").Variable as InternalRealVariable;
                    tmpRVar.SetValue(13, "");

                    tmpRVar = tmpSpecBD.get_BackDoorVariable(":ExtraData.200").Variable as InternalRealVariable;
                    tmpRVar.SetValue(_Data.Duty.Value, _Data.Duty.Unit);
                }

                // The EDR branch switches a sub-model enumeration, sets a page number and sends a
                // transfer message. The HTFS-plus variables below are written after that message.
                if (bConvertToEDR)
                {
                    InternalRealVariable subModelVar = heatExBD.get_BackDoorVariable("ExchPerf.500:Enum.305").Variable as InternalRealVariable;
                    subModelVar.Value = 828;

                    InternalRealVariable tabelVar = heatExBD.get_BackDoorVariable(":PageNumber.0").Variable as InternalRealVariable;
                    tabelVar.Value = 6;

                    heatExBD.SendBackDoorMessage(@"ExchPerf.500/ExchangerDesign.300/HTFSplusCalculation.300:Transfer");

                    // TubeThickness may have been derived earlier in this method from OD and ID,
                    // so it can be present here even if the record did not supply it.
                    if (_Data.TubeThickness != null)
                    {
                        /// Tube wall thickness.
                        InternalRealVariable varTubeWallThk = heatExBD.get_BackDoorVariable("ExchPerf.500/ExchangerDesign.300/HTFSplusCalculation.300:ExtraData.800.0(TubeWallThk)").Variable as InternalRealVariable;
                        varTubeWallThk.SetValue(_Data.TubeThickness.Value, _Data.TubeThickness.Unit);
                        CleanResource.ReleaseComObjectHelper(varTubeWallThk);
                    }

                    if (_Data.ShellNozzleInnerDiameter != null)
                    {
                        // The EDR nozzle monikers use the indices 0.0 and 1.0 under one suffix,
                        // one for shell-side and one for tube-side. The suffixes differ only in
                        // their final letters, so any edit must keep them paired correctly.
                        InternalRealVariable varShellNozzleInnerDiameter = heatExBD.get_BackDoorVariable("ExchPerf.500/ExchangerDesign.300/HTFSplusCalculation.300:ExtraData.859.0.0(NozActualIDSS)").Variable as InternalRealVariable;
                        varShellNozzleInnerDiameter.SetValue(_Data.ShellNozzleInnerDiameter.Value, _Data.ShellNozzleInnerDiameter.Unit);
                        CleanResource.ReleaseComObjectHelper(varShellNozzleInnerDiameter);
                    }

                    if (_Data.ShellNozzleOuterDiameter != null)
                    {
                        InternalRealVariable varShellNozzleOuterDiameter = heatExBD.get_BackDoorVariable("ExchPerf.500/ExchangerDesign.300/HTFSplusCalculation.300:ExtraData.859.1.0(NozActualIDSS)").Variable as InternalRealVariable;
                        varShellNozzleOuterDiameter.SetValue(_Data.ShellNozzleOuterDiameter.Value, _Data.ShellNozzleOuterDiameter.Unit);
                        CleanResource.ReleaseComObjectHelper(varShellNozzleOuterDiameter);
                    }

                    if (_Data.TSNozzleInsideDiameter != null)
                    {
                        InternalRealVariable varTSNozzleInsideDiameter = heatExBD.get_BackDoorVariable(@"ExchPerf.500/ExchangerDesign.300/HTFSplusCalculation.300:ExtraData.859.0.0(NozActualIDTS)").Variable as InternalRealVariable;
                        varTSNozzleInsideDiameter.SetValue(_Data.TSNozzleInsideDiameter.Value, _Data.TSNozzleInsideDiameter.Unit);
                        CleanResource.ReleaseComObjectHelper(varTSNozzleInsideDiameter);
                    }

                    if (_Data.TSNozzleOutsideDiameter != null)
                    {
                        InternalRealVariable varTSNozzleOutsideDiameter = heatExBD.get_BackDoorVariable(@"ExchPerf.500/ExchangerDesign.300/HTFSplusCalculation.300:ExtraData.859.1.0(NozActualIDTS)").Variable as InternalRealVariable;
                        varTSNozzleOutsideDiameter.SetValue(_Data.TSNozzleOutsideDiameter.Value, _Data.TSNozzleOutsideDiameter.Unit);
                        CleanResource.ReleaseComObjectHelper(varTSNozzleOutsideDiameter);
                    }

                    // The flag is 2 when the hot fluid is on the tube side and 1 otherwise.
                    // Fouling values are copied into the EDR fouling slots only in the second
                    // case, with shell fouling at index 1 and tube fouling at index 0.
                    InternalRealVariable varFoulingFlag = heatExBD.get_BackDoorVariable("ExchPerf.500/ExchangerDesign.300/HTFSplusCalculation.300:ExtraData.800.0(LocFluidHS)").Variable as InternalRealVariable;
                    if (_Data.bHotSideIsTube)
                    {
                        varFoulingFlag.Value = 2;
                    }
                    else
                    {
                        varFoulingFlag.Value = 1;

                        if (_Data.ShellFouling != null)
                        {
                            InternalRealVariable varShellFouling = heatExBD.get_BackDoorVariable("ExchPerf.500/ExchangerDesign.300/HTFSplusCalculation.300:Fouling.500.1").Variable as InternalRealVariable;
                            varShellFouling.SetValue(_Data.ShellFouling.Value, _Data.ShellFouling.Unit);
                            CleanResource.ReleaseComObjectHelper(varShellFouling);
                        }


                        if (_Data.TubeFoul != null)
                        {
                            InternalRealVariable varTubeFoul = heatExBD.get_BackDoorVariable("ExchPerf.500/ExchangerDesign.300/HTFSplusCalculation.300:Fouling.500.0").Variable as InternalRealVariable;
                            varTubeFoul.SetValue(_Data.TubeFoul.Value, _Data.TubeFoul.Unit);
                            CleanResource.ReleaseComObjectHelper(varTubeFoul);
                        }

                    }

                }

                // Without EDR, a header note opens the block of fields that cannot be converted,
                // and a separator line follows it. Each field note added below sits inside this
                // block until the closing separator.
                if (!bConvertToEDR)
                {
                    _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("SpecialEDRDataNotConvert"), _Data.UID));
                    _Data.ConvertNotes.Add("******************************************************************************************");
                }

                // The EDR-only fields all follow one pattern: with EDR the value is written to its
                // HTFS-plus variable, otherwise a note with the UID and the value (and unit where
                // there is one) is added.
                if (_Data.TubeAbsoluteRoughness != null)
                {
                    if (bConvertToEDR)
                    {
                        /// Tube Absolute Roughness
                        InternalRealVariable varTubeWallRough = heatExBD.get_BackDoorVariable("ExchPerf.500/ExchangerDesign.300/HTFSplusCalculation.300:ExtraData.800.0(TubeWallRough)").Variable as InternalRealVariable;
                        varTubeWallRough.SetValue(_Data.TubeAbsoluteRoughness.Value, _Data.TubeAbsoluteRoughness.Unit);
                        CleanResource.ReleaseComObjectHelper(varTubeWallRough);
                    }
                    else
                    {
                        _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("TubeAROUGHNotConvert"), _Data.UID, _Data.TubeAbsoluteRoughness.Value.ToString()));
                    }
                }

                // A low-fin tube flag writes a fixed tube-type code of 2 in EDR mode. A false flag
                // writes nothing, leaving the default tube type.
                if (_Data.bLowFinTube)
                {
                    if (bConvertToEDR)
                    {
                        /// Tube Type, In the current design, the type of unfinned tube is default.
                        InternalRealVariable varTubeType = heatExBD.get_BackDoorVariable("ExchPerf.500/ExchangerDesign.300/HTFSplusCalculation.300:ExtraData.800.0(TubeType)").Variable as InternalRealVariable;
                        varTubeType.Value = 2;
                        CleanResource.ReleaseComObjectHelper(varTubeType);
                    }
                    else
                    {
                        _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LowFinTubeTypeNotConvert"), _Data.UID));
                    }
                }

                if (_Data.FinNumber > 0)
                {
                    if (bConvertToEDR)
                    {
                        /// Tube Fin Density
                        InternalRealVariable varTubeFinDensity = heatExBD.get_BackDoorVariable("ExchPerf.500/ExchangerDesign.300/HTFSplusCalculation.300:ExtraData.800.0(TubeFinDen)").Variable as InternalRealVariable;
                        // Fin count divided by tube length gives fins per length, truncated toward
                        // zero by the cast. For example, 1000 fins over length 3 give 333. This
                        // divides by TubeLength.Value, so a record with fins but no tube length
                        // throws and ends in the catch block.
                        int tubeFinDensity = (int)(_Data.FinNumber / _Data.TubeLength.Value);
                        varTubeFinDensity.SetValue(tubeFinDensity, "");
                        CleanResource.ReleaseComObjectHelper(varTubeFinDensity);
                    }
                    else
                    {
                        _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("FinNumberNotConvert"), _Data.UID, _Data.FinNumber.ToString()));
                    }
                }

                if (_Data.FinHeight != null)
                {
                    if (bConvertToEDR)
                    {
                        /// Tube Fin Height
                        InternalRealVariable varFinHeight = heatExBD.get_BackDoorVariable("ExchPerf.500/ExchangerDesign.300/HTFSplusCalculation.300:ExtraData.800.0(TubeFinHt)").Variable as InternalRealVariable;
                        varFinHeight.SetValue(_Data.FinHeight.Value, _Data.FinHeight.Unit);
                        CleanResource.ReleaseComObjectHelper(varFinHeight);
                    }
                    else
                    {
                        _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("FinHeightNotConvert"), _Data.UID, _Data.FinHeight.Value.ToString(), _Data.FinHeight.Unit));
                    }
                }

                if (_Data.FinThickness != null)
                {
                    if (bConvertToEDR)
                    {
                        /// Tube Fin Thickness
                        InternalRealVariable varFinThickness = heatExBD.get_BackDoorVariable("ExchPerf.500/ExchangerDesign.300/HTFSplusCalculation.300:ExtraData.800.0(TubeFinThk)").Variable as InternalRealVariable;
                        varFinThickness.SetValue(_Data.FinThickness.Value, _Data.FinThickness.Unit);
                        CleanResource.ReleaseComObjectHelper(varFinThickness);
                    }
                    else
                    {
                        _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("FinThickNotConvert"), _Data.UID, _Data.FinThickness.Value.ToString(), _Data.FinThickness.Unit));
                    }
                }

                if (_Data.FinRootDiameter != null)
                {
                    if (bConvertToEDR)
                    {
                        /// Tube Fin Root Diameter
                        InternalRealVariable varFinRootDiameter = heatExBD.get_BackDoorVariable("ExchPerf.500/ExchangerDesign.300/HTFSplusCalculation.300:ExtraData.800.0(TubeRootDiam)").Variable as InternalRealVariable;
                        varFinRootDiameter.SetValue(_Data.FinRootDiameter.Value, _Data.FinRootDiameter.Unit);
                        CleanResource.ReleaseComObjectHelper(varFinRootDiameter);
                    }
                    else
                    {
                        _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("FinRootDiamNotConvert"), _Data.UID, _Data.FinRootDiameter.Value.ToString(), _Data.FinRootDiameter.Unit));
                    }
                }

                // Only a true NoTubeInWindow is acted on; false neither writes nor notes anything.
                if (_Data.NoTubeInWindow)
                {
                    if (bConvertToEDR)
                    {
                        /// No tubes in baffle window
                        InternalRealVariable varTubesInBafWindow = heatExBD.get_BackDoorVariable("ExchPerf.500/ExchangerDesign.300/HTFSplusCalculation.300:ExtraData.800.0(TubesInBafWindow)").Variable as InternalRealVariable;
                        varTubesInBafWindow.Value = 1;
                        CleanResource.ReleaseComObjectHelper(varTubesInBafWindow);
                    }
                    else
                    {
                        _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("NTIWNotConvert"), _Data.UID, _Data.NoTubeInWindow.ToString()));
                    }
                }

                if (_Data.ShellBaffleThickness != null)
                {
                    if (bConvertToEDR)
                    {
                        /// Baffle Thickness
                        InternalRealVariable varBafThk = heatExBD.get_BackDoorVariable("ExchPerf.500/ExchangerDesign.300/HTFSplusCalculation.300:ExtraData.800.0(BafThk)").Variable as InternalRealVariable;
                        varBafThk.SetValue(_Data.ShellBaffleThickness.Value, _Data.ShellBaffleThickness.Unit);
                        CleanResource.ReleaseComObjectHelper(varBafThk);
                    }
                    else
                    {
                        _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("ShellBaffleThickNotConvert"), _Data.UID, _Data.ShellBaffleThickness.Value.ToString(), _Data.ShellBaffleThickness.Unit));
                    }
                }

                if (_Data.ShellBaffleInSpacing != null)
                {
                    if (bConvertToEDR)
                    {
                        /// Central Baffle Spacing
                        InternalRealVariable varBafSpcIn = heatExBD.get_BackDoorVariable("ExchPerf.500/ExchangerDesign.300/HTFSplusCalculation.300:ExtraData.800.0(BafSpcIn)").Variable as InternalRealVariable;
                        varBafSpcIn.SetValue(_Data.ShellBaffleInSpacing.Value, _Data.ShellBaffleInSpacing.Unit);
                        CleanResource.ReleaseComObjectHelper(varBafSpcIn);
                    }
                    else
                    {
                        _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("ShellBaffleInSpacNotConvert"), _Data.UID, _Data.ShellBaffleInSpacing.Value.ToString(), _Data.ShellBaffleInSpacing.Unit));
                    }
                }

                if (_Data.ShellBaffleOutSpacing != null)
                {
                    if (bConvertToEDR)
                    {
                        /// End Baffle Spacing
                        InternalRealVariable varBafSpcOut = heatExBD.get_BackDoorVariable("ExchPerf.500/ExchangerDesign.300/HTFSplusCalculation.300:ExtraData.800.0(BafSpcOut)").Variable as InternalRealVariable;
                        varBafSpcOut.SetValue(_Data.ShellBaffleOutSpacing.Value, _Data.ShellBaffleOutSpacing.Unit);
                        CleanResource.ReleaseComObjectHelper(varBafSpcOut);
                    }
                    else
                    {
                        _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("ShellBaffleOutSpacNotConvert"), _Data.UID, _Data.ShellBaffleOutSpacing.Value.ToString(), _Data.ShellBaffleOutSpacing.Unit));
                    }
                }

                // Closes the note block opened before the EDR-only fields, so the notes show a
                // header, the skipped items and a separator.
                if (!bConvertToEDR)
                {
                    _Data.ConvertNotes.Add("******************************************************************************************");
                }

                // Add unconverted notes from heat exchanger to heat exchanger.
                AddUnconvertNotes(heatExBD);
            }
            catch (Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.ERROR, WarningLevel.WARNING_2, string.Format(P2Globalization.GetString("CreateHysysHeatExchangerForHXRIGFailed"), _Data.UID));
            }
            finally
            {
                CleanResource.ReleaseComObjectHelper(tempStm);
                CleanResource.ReleaseComObjectHelper(stmBD);
                CleanResource.ReleaseComObjectHelper(heatExBD);
                CleanResource.ReleaseComObjectHelper(heatEx);

            }
        }

        /// <summary>
        /// Add unconverted notes to simulator.
        /// </summary>
        private void AddUnconvertNotes(BackDoor heatExchangerBD)
        {
            // Appends each pending note plus a newline to whatever text the operation's notes
            // already hold. Nothing is cleared from ConvertNotes, so a second call on the same
            // operation would repeat every line. For example, two notes produce "note1\nnote2\n"
            // after any existing text.
            InternalTextVariable noteVar = heatExchangerBD.get_BackDoorTextVariable(":Notes.400").Variable as InternalTextVariable;
            foreach (string note in _Data.ConvertNotes)
            {
                noteVar.Value += note + "\n";
            }

            CleanResource.ReleaseComObjectHelper(noteVar);
        }

        /// <summary>
        /// AddHCurveSetting
        /// </summary>
        private void AddHCurveSetting(BackDoor heatExchangerBD, HysysHeatExchangerType exType)
        {
        }

        /// <summary>
        /// Add the settings of HCurve Plot Data   
        /// </summary>
        private void SetHCurvePlotData(BackDoor heatExchangerBD, HysysHeatExchangerType exType)
        {
            string pageNumVarKeyWord = ":Selection.302";
            string tableVarKeyWord = ":Selection.303";
            if (exType != HysysHeatExchangerType.HYSYS_HEATEX)
            {
                InternalRealVariable hCurveTabelVar = heatExchangerBD.get_BackDoorVariable(":Count.502").Variable as InternalRealVariable;
                hCurveTabelVar.Value = 11;
                CleanResource.ReleaseComObjectHelper(hCurveTabelVar);
                pageNumVarKeyWord = ":Selection.501";
                tableVarKeyWord = ":Selection.502";
            }
            InternalRealVariable pageNumVar = heatExchangerBD.get_BackDoorVariable(pageNumVarKeyWord).Variable as InternalRealVariable;
            pageNumVar.Value = 3;
            CleanResource.ReleaseComObjectHelper(pageNumVar);

            InternalRealVariable tableVar = heatExchangerBD.get_BackDoorVariable(tableVarKeyWord).Variable as InternalRealVariable;
            tableVar.Value = 0;
            CleanResource.ReleaseComObjectHelper(tableVar);
        }

        /// <summary>
        /// AddLocalDefineForHX
        /// </summary>
        private void AddLocalDefineForHX(BackDoor heatExBD, ref bool bCSDPSetByDef, ref bool bHSDPSetByDef)
        {
            // Walks every DEFINE in the record. Cold- or hot-side pressure-drop DEFINEs of the
            // form "outlet pressure = inlet pressure minus a constant" become Set operations and
            // raise the matching ref flag. Each other DEFINE, or any that does not fit this shape,
            // gets a note. The caller then skips writing the pressure drop on a side whose flag is
            // set.
            foreach (DEFINE def in _Data.GlobalDefine)
            {
                string unit = string.Empty;
                DoubleValue specOffset = null;

                // A unit in parentheses on the first referenced property is taken as the unit of
                // the constant offset. Without parentheses the unit stays empty.
                if (def.FirstRefProperty.Contains('('))
                {
                    unit = ParseUtilty.GetParentheses(def.FirstRefProperty);
                }

                // Main property and operator are upper-cased and trimmed, so matching is by prefix
                // and not case-sensitive. An absent operator becomes an empty key, which matches
                // no operator prefix.
                string expParseKey = def.MainProperty.ToUpper().Trim();
                string oprKey = string.Empty;

                if (!string.IsNullOrEmpty(def.OperatorName))
                {
                    oprKey = def.OperatorName.ToUpper().Trim();
                }

                // A cold-side drop qualifies only with a subtraction-style operator (MIN, DIF or
                // SUB prefix).
                if (expParseKey.StartsWith("CDP"))
                {
                    // CDP
                    if (oprKey.StartsWith("MIN") || oprKey.StartsWith("DIF") || oprKey.StartsWith("SUB"))
                    {
                        // The Set operation pairs one inlet with one outlet, so a side with
                        // several streams is noted as not converted. The continue also skips the
                        // generic note at the end of the loop.
                        if (_Data.ColdSideInletStreams.Count > 1 || _Data.ColdSideOutletStreams.Count > 1)
                        {
                            _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("HXLDNotConverted"), def.P2DefineExpression));
                            continue;
                        }

                        // The DEFINE must reference a cold inlet stream, have no second stream,
                        // and give a constant in SecondRefProperty. Otherwise the DEFINE falls
                        // through to the generic note.
                        if (_Data.ColdSideInletStreams.Contains(def.FirstRefID) && string.IsNullOrEmpty(def.SecondRefID) && !string.IsNullOrEmpty(def.SecondRefProperty))
                        {
                            // CDP : 0              | MIN : 1 2 3        | 10              | P U
                            // HDP : HotSideDeltaP  | MIN : ColdSideDeltaP  | CP_StreamNumber | P U (default)

                            double tempOffest = System.Convert.ToDouble(def.SecondRefProperty);		
                            specOffset = UnitConverter.GetHysysValue(UnitClassEnum.DELTAP, tempOffest, unit);							
                            AddSetForDP(_Data.ColdSideOutletStreams[0].Trim(), _Data.ColdSideInletStreams[0].Trim(), specOffset);
                            def.bConverted = true;
                            // Raising the ref flag tells the caller that outlet pressure is
                            // already tied to inlet pressure on the cold side.
                            bCSDPSetByDef = true;
                        }
                    }
                }
                else if (expParseKey.StartsWith("HDP"))
                {
                    // On the hot side the stream-count check comes before the operator check, so
                    // an HDP DEFINE with several hot streams is noted as not converted whatever
                    // its operator.
                    if (_Data.HotSideInletStreams.Count > 1 || _Data.HotSideOutletStreams.Count > 1)
                    {
                        _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("HXLDNotConverted"), def.P2DefineExpression));
                        continue;
                    }
                    if (oprKey.StartsWith("MIN") || oprKey.StartsWith("DIF") || oprKey.StartsWith("SUB"))
                    {
                        // Same shape test as the cold side, with the hot inlet as the first
                        // reference.
                        if (_Data.HotSideInletStreams.Contains(def.FirstRefID) && string.IsNullOrEmpty(def.SecondRefID) && !string.IsNullOrEmpty(def.SecondRefProperty))
                        {
                            double tempOffest = System.Convert.ToDouble(def.SecondRefProperty);
                            specOffset = UnitConverter.GetHysysValue(UnitClassEnum.DELTAP, tempOffest,unit);
                            AddSetForDP(_Data.HotSideOutletStreams[0].Trim(), _Data.HotSideInletStreams[0].Trim(), specOffset);
                            def.bConverted = true;
                            bHSDPSetByDef = true;
                        }
                    }
                }

                // A DEFINE whose bConverted flag is still false here gets a generic note naming
                // the UID and the original expression. This includes DEFINEs that were never
                // pressure drops.
                if (!def.bConverted)
                {
                    _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("HXDefineNotConverted"), _Data.UID, def.P2DefineExpression));
                }
            } 
        }

        /// <summary>
        /// AddSetForDP
        /// </summary>
        private void AddSetForDP(string targetStm, string sourceStm, DoubleValue specVal)
        {
            ProcessStream tempStm = null;
            // The Set name suffix is _HDP when the target is the first hot outlet and _CDP
            // otherwise, including when the hot list is null. For example, UID "E1" targeting the
            // hot outlet yields "Set_E1_HDP".
            string dpSuffix = (_Data.HotSideOutletStreams != null && targetStm == _Data.HotSideOutletStreams[0].Trim()) ? "_HDP" : "_CDP";
            SetOp setForDP = _Flowsheet.get_Operations("SetOpObject").Add("Set_" + _Data.UID + dpSuffix, "SetOpObject") as SetOp;
            tempStm = GetProcessStream(targetStm);
            // The target is the outlet stream's pressure. The source stream is attached through
            // the Set operation's flowsheet-object connection.
            setForDP.TargetVariable = tempStm.Pressure;
            tempStm = GetProcessStream(sourceStm);
            BackDoor srcProperty = tempStm as BackDoor;
            (setForDP as BackDoor).SendAttachObject(":FlowSheetObject.501", srcProperty);
            setForDP.MultiplierValue = 1;
            // With multiplier 1 and a negated offset, the outlet pressure follows the inlet
            // pressure minus the DEFINE constant. For example, an inlet at 500 kPa and a constant
            // of 10 kPa give 490 kPa.
            setForDP.Offset.SetValue(specVal.Value * -1, specVal.Unit);
        }

        /// <summary>
        /// AddHXHotOrColdSideDP
        /// </summary> 
        private void AddHXHotOrColdSideDP(BackDoor heatExBD, string sMoniker, DoubleValue dpVal)
        {
            // Writes a side's pressure drop under the given moniker. A missing value becomes 0,
            // but only when the variable reports that it can be modified; otherwise the variable
            // is left as it is.
            InternalRealVariable dpFlowSheetVar = heatExBD.get_BackDoorVariable(sMoniker).Variable as InternalRealVariable;
            if (dpVal != null)
            {
                dpFlowSheetVar.SetValue(dpVal.Value, dpVal.Unit);
            }
            else
            {
                // The CanModify check keeps the default-zero write away from a variable that does
                // not accept input.
                if (dpFlowSheetVar.CanModify)
                {
                    dpFlowSheetVar.SetValue(0, "");
                }
            }
            CleanResource.ReleaseComObjectHelper(dpFlowSheetVar);
        }

        /// <summary>
        /// SetDeltaTOperation
        /// </summary>
        private void SetDeltaTOperation(string setName, bool bHeater, string inletStm, string outletStm, double OutStmFrac, DoubleValue dTVal)
        {
            // Builds the approach-temperature construct for a cooler or heater. A reference
            // operation runs from the real inlet to a duplicate outlet stream with a fixed vapour
            // fraction, and a Set operation then holds the real outlet temperature at the
            // duplicate's temperature plus dTVal. A flowsheet configuration variable is raised to
            // 1 before the streams are fetched.
            BackDoor flowSheetBD = _Flowsheet as BackDoor;
            InternalRealVariable localVar = flowSheetBD.get_BackDoorVariable("/ConfigMgr.100:ExtraData.1.389(StreamConnect)").Variable as InternalRealVariable;
            localVar.Value = 1;
            CleanResource.ReleaseComObjectHelper(localVar);
            ProcessStream sfStm = GetProcessStream(inletStm);
            // The duplicate outlet is named by prefixing "Dupl_" to the real outlet name, and the
            // reference energy stream by prefixing "Q_Ref_" to the UID. So for outlet "S2" and UID
            // "E1" these are "Dupl_S2" and "Q_Ref_E1".
            ProcessStream stm1 = GetProcessStream("Dupl_" + outletStm);
            ProcessStream stm2 = GetProcessStream(outletStm);
            ProcessStream Q_Ref = GetEnergyStream("Q_Ref_" + _Data.UID);
            string refOprName = "Ref_" + _Data.UID;

            BackDoor refOpBD;
            DoubleValue tempDpVal = null;
            // The reference operation matches the converted one: a heater takes the cold-side
            // pressure drop and a cooler the hot-side drop, under the name "Ref_" plus the UID.
            if (bHeater)
            {
                tempDpVal = _Data.ColdSideDeltaPressure;
                HeaterOp refHtOp = _Flowsheet.get_Operations("HeaterOpObject").Add(refOprName, "HeaterOpObject") as HeaterOp;
                refOpBD = refHtOp as BackDoor;
            }
            else
            {
                tempDpVal = _Data.HotSideDeltaPressure;
                CoolerOp refClOp = _Flowsheet.get_Operations("CoolerOpObject").Add(refOprName, "CoolerOpObject") as CoolerOp;
                refOpBD = refClOp as BackDoor;
            }

            refOpBD.SendAttachObject(":MaterialStream.400", sfStm as BackDoor);
            refOpBD.SendAttachObject(":MaterialStream.401", stm1 as BackDoor);
            refOpBD.SendAttachObject(":EnergyStream.300", Q_Ref as BackDoor);

            // A missing side drop becomes an explicit zero in an empty unit, so the reference
            // operation always receives a written drop.
            if (tempDpVal == null)
            {
                tempDpVal = new DoubleValue("", 0);
            }
            AddHXHotOrColdSideDP(refOpBD, ":PressureDrop.511", tempDpVal);
            // Fixing the duplicate outlet's vapour fraction (1.0 or 0.0 from the caller) pins it
            // at a phase boundary. Its temperature then serves as the reference for the approach.
            stm1.VapourFractionValue = OutStmFrac;

            SetOp dtSet = _Flowsheet.get_Operations("SetOpObject").Add(setName, "SetOpObject") as SetOp;
            // The real outlet temperature is the target, and the duplicate stream is attached as
            // the source.
            dtSet.TargetVariable = stm2.Temperature;
            (dtSet as BackDoor).SendAttachObject(":FlowSheetObject.501", stm1 as BackDoor);
            dtSet.MultiplierValue = 1;
            // The offset is written as given, and callers negate the below-boundary cases
            // beforehand. For example, a reference at 80 with dTVal -5 holds the outlet at 75 in
            // the same unit.
            dtSet.Offset.SetValue(dTVal.Value, dTVal.Unit);
        }

        /// <summary>
        /// Dispose internal resource.
        /// </summary>
        public void Dispose()
        {

        }
    }
}
