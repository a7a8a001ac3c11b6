/*
 * Builds the condenser, pump-arounds, side strippers, side rectifiers and reboiler of a HYSYS
 * column. It does this by adding operations and streams to the column sub-flowsheet
 * `_ColumnFlowsheet` and wiring them together through `BackDoor.SendAttachObject` monikers. The
 * `bMainTS` flag selects between the main column (`_Data`, `_TraySectionMainTS`) and a side column
 * looked up by ID in `SideColumnData` and `SideColumnTraySection`. Those two lookups must be
 * filled, as `SetSideStripper` and `SetSideRectifier` do, before `AddStripperOrRectifier` runs.
 * Every tray-section attach first takes a fresh slot number into the shared `_AttachNumber` from
 * `GetAttachedProductNumber` or `GetAttachedFeedNumber`, and the `_internalProductsNumber` and
 * `_internalFeedsNumber` counters are bumped as side units are added. Results are recorded per
 * column ID in dictionaries such as `HysysCondType` and `HysysSideExchangerType`, and each method
 * catches and logs its own exceptions rather than rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aspentech.HYSYS;
using Common;
using HYSYSObjects;

namespace HYSYSHelper
{
    public partial class HYSYSDistillationColumnConverter : HYSYSObjectConverterBase
    {
        private void SetCondenser(string columnID,  bool bMainTS)
        {
            // Stays null if `CondenserType` matches none of the three branches below; the first
            // call through `condenserBD` then throws, and the catch at the end logs it.
            Aspentech.HYSYS.Condenser hyCondenser = null;
            HYSYSColumn data = null;

            // The main column reads its settings from `_Data`; a side column reads the
            // `HYSYSColumn` registered under its ID by `SetSideStripper` or `SetSideRectifier`.
            if (bMainTS)
            {
                data = _Data;
            }
            else
            {
                data = SideColumnData[columnID];
            }

            try
            {
                // In all three condenser types a water draw selects the three-phase condenser and
                // records code 2. Otherwise the partial condenser is used (code 1) for the vapour
                // types and the total condenser (code 0) for `OverheadLiquid`. `HysysCondType.Add`
                // with an ID already present makes a second call for the same column fail into the
                // catch.
                if (data.CondenserType == HYSYSCondenserTypeEnum.PartialVaporPhase)
                {
                    if (data.bDrawWaterFromCondenser)
                    {
                        hyCondenser = _ColumnFlowsheet.Operations["Condenser3Op"].Add(columnID + "_Condenser", "Condenser3OpObject") as Aspentech.HYSYS.Condenser;
                        HysysCondType.Add(columnID, 2);
                    }
                    else
                    {
                        hyCondenser = _ColumnFlowsheet.Operations["PartialCondenser"].Add(columnID + "_Condenser", "PartialCondenserObject") as Aspentech.HYSYS.Condenser;
                        HysysCondType.Add(columnID, 1);
                    }
                }
                else if (data.CondenserType == HYSYSCondenserTypeEnum.OverheadVapourLiquid)
                {
                    if (data.bDrawWaterFromCondenser)
                    {
                        hyCondenser = _ColumnFlowsheet.Operations["Condenser3Op"].Add(columnID + "_Condenser", "Condenser3OpObject") as Aspentech.HYSYS.Condenser;
                        HysysCondType.Add(columnID, 2);
                    }
                    else
                    {
                        hyCondenser = _ColumnFlowsheet.Operations["PartialCondenser"].Add(columnID + "_Condenser", "PartialCondenserObject") as Aspentech.HYSYS.Condenser;
                        HysysCondType.Add(columnID, 1);
                    }
                }
                else if (data.CondenserType == HYSYSCondenserTypeEnum.OverheadLiquid)
                {
                    if (data.bDrawWaterFromCondenser)
                    {
                        hyCondenser = _ColumnFlowsheet.Operations["Condenser3Op"].Add(columnID + "_Condenser", "Condenser3OpObject") as Aspentech.HYSYS.Condenser;
                        HysysCondType.Add(columnID, 2);
                    }
                    else
                    {
                        hyCondenser = _ColumnFlowsheet.Operations["TotalCondenser"].Add(columnID + "_Condenser", "TotalCondenserObject") as Aspentech.HYSYS.Condenser;
                        HysysCondType.Add(columnID, 0);
                    }
                }

                // Collects the names of streams that enter the condenser: the tray-section vapour
                // stream plus any additional condenser feeds. It is stored in
                // `HysysCondInletStreams` after those feeds are attached.
                List<string> bd = new List<string>( );
                Aspentech.HYSYS.BackDoor condenserBD = hyCondenser as Aspentech.HYSYS.BackDoor;
                SubObjColl.Add(columnID + "_Condenser", condenserBD);

                // For the main column the condenser is also kept on `_Data.conderser`; side
                // columns only register it in `SubObjColl`.
                Aspentech.HYSYS.TraySection hyColTS;
                if (bMainTS)
                {
                    hyColTS = _TraySectionMainTS;
                    _Data.conderser = hyCondenser;
                }
                else
                {
                    hyColTS = SideColumnTraySection[columnID];
                }

                Aspentech.HYSYS.BackDoor BDcosToTNO = (hyColTS) as Aspentech.HYSYS.BackDoor;

                 // The same `_ToCon` stream is attached to the tray section at
                 // `:MaterialStream.503` and as the condenser's feed slot 0 at
                 // `:MaterialStream.502.0`. This single object is the link between the two
                 // operations.
                 Aspentech.HYSYS.ProcessStream condenserToCos = (
                     _ColumnFlowsheet.MaterialStreams.Add(columnID + "_ToCon", "") as Aspentech.HYSYS.ProcessStream);
                bd.Add(columnID + "_ToCon");
                BDcosToTNO.SendAttachObject(":MaterialStream.503", condenserToCos);
                condenserBD.SendAttachObject(":MaterialStream.502.0", condenserToCos);

                // The reflux stream runs the other way: condenser outlet `:MaterialStream.600` to
                // tray-section inlet `:MaterialStream.500`.
                Aspentech.HYSYS.ProcessStream condenserFromCos = _ColumnFlowsheet.MaterialStreams.Add(columnID + "Reflux", "") as Aspentech.HYSYS.ProcessStream;
                condenserBD.SendAttachObject(":MaterialStream.600", condenserFromCos);
                BDcosToTNO.SendAttachObject(":MaterialStream.500", condenserFromCos);

                // Only product entries whose phase key is 1 are treated as condenser products;
                // other phase keys are skipped. A new attach number is taken for each such entry,
                // before its type is checked.
                foreach (string streamName in data.ColumnProducts.Keys)
                {
                    Dictionary<int, TypeUnitValue> prod = data.ColumnProducts[streamName];
                    foreach (int phase in prod.Keys)
                    {
                        if (phase == 1)
                        {
                            _AttachNumber = GetAttachedProductNumber(columnID, hyColTS, false, "");

                            Aspentech.HYSYS.ProcessStream OverHeadOutStream = _ColumnFlowsheet.MaterialStreams.Add(streamName, "") as Aspentech.HYSYS.ProcessStream;

                            TypeUnitValue typeUnit = prod[phase];

                            // The type name picks the condenser outlet: `V` goes to the vapour
                            // outlet, `L` and `L1` to the liquid outlet, and `L2` or `W` to the
                            // water outlet. For the main column, the same-named stream in the
                            // outer `_Flowsheet` becomes the column's matching top product.
                            if (typeUnit.Name == "V")
                            {
                                HysysCondVapOutStm.Add(columnID, streamName);
                                condenserBD.SendAttachObject(":MaterialStream.501", OverHeadOutStream);
                                if (bMainTS == true)
                                {
                                    Aspentech.HYSYS.ProcessStream prodStm = this._Flowsheet.MaterialStreams[streamName] as Aspentech.HYSYS.ProcessStream;
                                    this._Column.TopVapourProduct = prodStm;
                                    bCondVDrawExist = true;
                                }
                            }
                            else if (typeUnit.Name == "L")
                            {
                                HysysCondHCOutStm.Add(columnID, streamName);
                                condenserBD.SendAttachObject(":MaterialStream.500", OverHeadOutStream);
                                if (bMainTS == true)
                                {
                                    Aspentech.HYSYS.ProcessStream prodStm = this._Flowsheet.MaterialStreams[streamName] as Aspentech.HYSYS.ProcessStream;
                                    this._Column.TopLiquidProduct = prodStm;
                                    bCondLDrawExist = true;
                                }
                            }
                            else if (typeUnit.Name == "L1")
                            {
                                HysysCondHCOutStm.Add(columnID, streamName);
                                condenserBD.SendAttachObject(":MaterialStream.500", OverHeadOutStream);
                                if (bMainTS == true)
                                {
                                    Aspentech.HYSYS.ProcessStream prodStm = this._Flowsheet.MaterialStreams[streamName] as Aspentech.HYSYS.ProcessStream;
                                    this._Column.TopLiquidProduct = prodStm;
                                    bCondLDrawExist = true;
                                }
                            }
                            else if (typeUnit.Name == "L2" || typeUnit.Name == "W")
                            {
                                HysysCondWaterOutStm.Add(columnID, streamName);
                                condenserBD.SendAttachObject(":MaterialStream.710", OverHeadOutStream);
                                if (bMainTS == true)
                                {
                                    Aspentech.HYSYS.ProcessStream prodStm = this._Flowsheet.MaterialStreams[streamName] as Aspentech.HYSYS.ProcessStream;
                                    this._Column.TopWaterProduct = prodStm;
                                }
                            }

                            // A side column has no top-product properties to set, so its condenser
                            // product is instead attached to the outer column under `:Stream.511.`
                            // plus the attach number taken above.
                            if (bMainTS == false)
                            {
                                this._ColumnBD = this._Column as Aspentech.HYSYS.BackDoor;


                                this._ColumnBD.SendAttachObject(":Stream.511." + _AttachNumber.ToString(), OverHeadOutStream);
                            }

                        }
                    }
                }

                // Each extra condenser feed gets the next feed slot on the condenser, numbered
                // from the condenser's current attached-feed count. For example, a count of 1
                // gives `:MaterialStream.502.1`. The outer-flowsheet stream of the same name is
                // attached to the column under `:Stream.500.N`.
                if(additionalCondenserFeeds.Keys.Contains(columnID))
                {
                    foreach (string condenserfeedName in additionalCondenserFeeds[columnID])
                    {
                        bd.Add(condenserfeedName);
                        int index = hyCondenser.AttachedFeeds.Count;
                        _AttachNumber = GetAttachedFeedNumber(columnID, hyColTS, false);
                        ProcessStream cdreflux = (
                            _ColumnFlowsheet.MaterialStreams.Add(condenserfeedName, "") as Aspentech.HYSYS.ProcessStream);

                        condenserBD.SendAttachObject(":MaterialStream.502." + index.ToString(), cdreflux);
                        
                         ProcessStream refStm = (
                          _Flowsheet.MaterialStreams[condenserfeedName] as Aspentech.HYSYS.ProcessStream);
                        _ColumnBD = _Column as Aspentech.HYSYS.BackDoor;
                        _ColumnBD.SendAttachObject(":Stream.500." + _AttachNumber.ToString(), refStm);
                    }
                }

                HysysCondInletStreams.Add(columnID, bd);

                // Overhead feeds are not condenser inlets: each is attached to the tray section at
                // `:Stream.504.N` and routed to stage index 0 of that section. They are looked up
                // by name in the column flowsheet, so they must already exist there.
                if (overheadFeeds.Keys.Contains(columnID))
                {

                    foreach (string feedName in overheadFeeds[columnID])
                    {
                        _AttachNumber = GetAttachedFeedNumber(columnID, hyColTS, true);

                        ProcessStream prodStm = (
                          (_ColumnFlowsheet.MaterialStreams[feedName] as Aspentech.HYSYS.ProcessStream) as Aspentech.HYSYS.ProcessStream);
                        BDcosToTNO.SendAttachObject(":Stream.504." + _AttachNumber.ToString(), prodStm);

                        BackDoor bd1 = hyColTS.SeparationStages[0] as Aspentech.HYSYS.BackDoor;
                        BDcosToTNO.SendAttachObject(":SepStage.500." + _AttachNumber.ToString(), bd1);
                    }
                }

                // The condenser duty takes its own product attach number; it is used only by the
                // main-column branch below.
                _AttachNumber = GetAttachedProductNumber(columnID, hyColTS, false, "");

                ProcessStream QCondenser = (
                    _ColumnFlowsheet.EnergyStreams.Add("Q-Condenser_" + columnID, "") as Aspentech.HYSYS.ProcessStream);
                condenserBD.SendAttachObject(":EnergyStream.504", QCondenser);

                if (bMainTS == true)
                {
                    ProcessStream QCondenser2 = (
                        this._Flowsheet.EnergyStreams.Add("Q-Condenser_" + columnID, "") as Aspentech.HYSYS.ProcessStream);
                    this._ColumnBD = this._Column as Aspentech.HYSYS.BackDoor;
                    this._ColumnBD.SendAttachObject(":Stream.511." + _AttachNumber.ToString(), QCondenser2);
                }
                else
                {
                    // For a side column the duty is not attached to the outer column, but the
                    // internal product counter is still advanced. This mirrors how the cooler
                    // branch of `SetPumparound` counts its cooler.
                    _internalProductsNumber++;
                }

                // Pressure Drop
                InternalRealVariable pressDrop = condenserBD.get_BackDoorVariable(":PressureDrop.500").Variable as Aspentech.HYSYS.InternalRealVariable;
                // With no pressure drop given, the value -32767 is written directly instead of
                // calling `SetValue` with a unit.
                if (data.CondenserPressureDrop != null)
                {
                    pressDrop.SetValue(data.CondenserPressureDrop.Value, data.CondenserPressureDrop.Unit);
                }
                else
                {
                    pressDrop.Value = -32767;
                }

                if (data.CondenserTemperature != null)
                {
                    hyCondenser.SeparationStage.SubCoolTemperature.SetValue(data.CondenserTemperature.Value, data.CondenserTemperature.Unit);
                }

                if (data.CondenserSubcoolDT != null)
                {
                    hyCondenser.SeparationStage.SubCoolDeltaTemperature.SetValue(data.CondenserSubcoolDT.Value, data.CondenserSubcoolDT.Unit);
                }

                // Estimates
                if (data.CondenserEstimateTemp != null)
                {
                    InternalRealVariable estTemp = condenserBD.get_BackDoorVariable("SepStage.500:Temperature.300").Variable as Aspentech.HYSYS.InternalRealVariable;
                    estTemp.SetValue(data.CondenserEstimateTemp.Value, data.CondenserEstimateTemp.Unit);
                }
                else if (data.TempProfileEstimate.Keys.Contains(1))
                {
                    DoubleValue tempEstimate = data.TempProfileEstimate[1];
                    InternalRealVariable estTemp = condenserBD.get_BackDoorVariable("SepStage.500:Temperature.300").Variable as Aspentech.HYSYS.InternalRealVariable;
                    estTemp.SetValue(tempEstimate.Value, tempEstimate.Unit);
                }

                // Liquid and vapour flow estimates for stage 1 go to different `ExtraData`
                // variables, `.303` and `.300` respectively.
                if (data.LiquidFlowProfileEstimate.Keys.Contains(1))
                {
                    TypeUnitValue liqEstimate = data.LiquidFlowProfileEstimate[1];
                    InternalRealVariable estTemp = condenserBD.get_BackDoorVariable("SepStage.500:ExtraData.303").Variable as Aspentech.HYSYS.InternalRealVariable;
                    estTemp.SetValue(liqEstimate.Value, liqEstimate.Unit);
                }

                if (data.VaporFlowProfileEstimate.Keys.Contains(1))
                {
                    TypeUnitValue vapEstimate = data.VaporFlowProfileEstimate[1];
                    InternalRealVariable estTemp = condenserBD.get_BackDoorVariable("SepStage.500:ExtraData.300").Variable as Aspentech.HYSYS.InternalRealVariable;
                    estTemp.SetValue(vapEstimate.Value, vapEstimate.Unit);
                }

                // Profile keys are 1-based component numbers and the backdoor index is 0-based.
                // For example, key 3 writes `SepStage.500:MoleFraction.301.2`. Values are written
                // raw, without a unit.
                if (data.LiqPhaseCompositionProfileEstimate.Keys.Contains(1))
                {
                    Dictionary<int, double> profile = data.LiqPhaseCompositionProfileEstimate[1];

                    foreach (int t in profile.Keys)
                    {
                        string bdVariableName = "SepStage.500:MoleFraction.301." + (t - 1).ToString();
                        double value = profile[t];
                        InternalRealVariable estCompoMolFrac = condenserBD.get_BackDoorVariable(bdVariableName).Variable as Aspentech.HYSYS.InternalRealVariable;

                        estCompoMolFrac.Value = value;
                    }
                }

                // Before writing the vapour composition, the column-level index variable is reset
                // to 0 through `_ColumnBD`, which this method assigns in several branches above.
                if (data.VapPhaseCompositionProfileEstimate.Keys.Contains(1))
                {
                    // clear variable 500.4
                    InternalRealVariable liqPhaseVar280 = _ColumnBD.get_BackDoorVariable("FlowSht.600:Index.500.4").Variable as Aspentech.HYSYS.InternalRealVariable;
                    liqPhaseVar280.Value = 0;

                    Dictionary<int, double> profile = data.VapPhaseCompositionProfileEstimate[1];

                    foreach (int t in profile.Keys)
                    {
                        string bdVariableName = "SepStage.500:MoleFraction.301." + (t - 1).ToString();
                        double value = profile[t];
                        InternalRealVariable estCompoMolFrac = condenserBD.get_BackDoorVariable(bdVariableName).Variable as Aspentech.HYSYS.InternalRealVariable;

                        estCompoMolFrac.Value = value;
                    }
                }

                // 11 is the default passed to `AddSupportForHCurve` unless `DutyHCurvePlotPoints`
                // has an entry for the duty number that `GetDutyNOByStage` returns for stage 1.
                int HnoForCondenser = 11;

                int condThermoDutyStage = GetDutyNOByStage(data, 1);
                if (data.DutyHCurvePlotPoints.Keys.Contains(condThermoDutyStage))
                {
                    HnoForCondenser = data.DutyHCurvePlotPoints[condThermoDutyStage];
                }

                AddSupportForHCurve(condenserBD, false, HnoForCondenser);
            }
            catch (Exception ex)
            {
                // The failure is logged with the column ID and the method returns; objects and
                // dictionary entries added before the failure are not undone here.
                DebugPrint.OutputDebugString(DebugLevel.Medium, WarningLevel.Exception, string.Format(
                    Common.P2Globalization.GetString("SetCondenserFailed"), columnID));
            }
        }

        /// <summary>
        /// Creates one HYSYS pump-around for each `PumpAround` in the column data. Each is either a
        /// bare draw and return pair or a loop through a heater or cooler. All HYSYS pump-around
        /// objects are renamed, and the exchangers are recorded in the side-exchanger dictionaries.
        /// </summary>
        private void SetPumparound(string columnID, bool bMainTS)
        {
            ProcessStream QPA;
            BackDoor paBD;
            HYSYSColumn data;
            Aspentech.HYSYS.TraySection tsMainTS;

            // Counts pump-arounds processed in this call. It pairs the i-th entry of `data.PA`
            // with the i-th entry of `_ColumnFlowsheet.LiquidPumpArounds`.
            int index = 0;

            if (bMainTS == true)
            {
                data = _Data;
                tsMainTS = _TraySectionMainTS;
            }
            else
            {
                data = SideColumnData[columnID];
                tsMainTS = SideColumnTraySection[columnID];
            }

            try
            {
                //add supper Draw and Return
                BackDoor TNOBD = tsMainTS as BackDoor;

                // Per-column lists of `IntValue` entries (name, stage) for exchanger kind, draw
                // stream and energy stream. They are filled only by the heater and cooler branches
                // and stored after the loop only if non-empty.
                List<IntValue> sideExT = new List<IntValue>();
                List<IntValue> drawStmT = new List<IntValue>();
                List<IntValue> engStmT = new List<IntValue>();

                List<int> stageList = new List<int>();

                foreach (PumpAround tempPA in data.PA)
                {
                    bool noDuty = false;

                    int sourceTrayNo = tempPA.SourceTrayNo;
                    int topTrayNo = tempPA.TargetTrayNo;

                    string drawType = tempPA.DrawPhase;

                    // May append to `stageList` through the ref parameter; the stage used below is
                    // its last element. An empty list makes `Last()` throw, which ends the whole
                    // loop in the catch.
                    TypeUnitValue duty = GetDutySpecValueByStage(data, tempPA.TargetTrayNo, ref stageList);

                    double dutyV = 0;
                    if (duty != null)
                    {
                        dutyV = duty.Value;
                    }
                    else if (tempPA.PumparoundRate == null && tempPA.ReturnStreamLiqFrac == null && tempPA.ReturnStreamTemp == null && tempPA.ReturnStreamTempChange == null)
                    {
                        noDuty = true;
                    }

                    // Converts external tray numbers to tray-section numbering. For example,
                    // source tray 5 with a difference of 1 becomes tray 4, which is
                    // `SeparationStages[3]` below.
                    sourceTrayNo = sourceTrayNo - _InternalTrayNumberDiff;
                    topTrayNo = topTrayNo - _InternalTrayNumberDiff;

                    string paName = string.Empty;
                    // Unnamed pump-arounds are named from the shifted tray numbers. For example,
                    // column `T1`, trays 10 to 8 and difference 0 give `T1_PA_10_TO_8`. With draw
                    // phase `l`, the draw stream is then `T1_PA_10_TO_8_Draw_L`.
                    if (string.IsNullOrEmpty(tempPA.Name) == true)
                    {
                        paName = columnID + "_PA_" + sourceTrayNo.ToString() + "_TO_" + topTrayNo.ToString();
                    }
                    else
                    {
                        paName = columnID + "_PA_" + tempPA.Name;
                    }

                    string draw = paName + "_Draw_" + tempPA.DrawPhase.ToUpper().Trim();
                    string ret = paName + "_Return_" + tempPA.DrawPhase.ToUpper().Trim();
                    string qpa = paName + "_" + tempPA.DrawPhase.ToUpper().Trim() + "_Q";

                    string attachStreamObjectName = string.Empty;
                    string drawObjName = string.Empty;
                    string retObjName = string.Empty;

                    // `drawType` is compared as given, so only an exact `V` selects the vapour
                    // draw monikers. The stream names built above use the upper-cased, trimmed
                    // phase instead.
                    if (drawType == "V")
                    {
                        drawObjName = "MaterialStream.506";
                        retObjName = "SepStage.502";
                    }
                    else
                    {
                        drawObjName = "MaterialStream.505";
                        retObjName = "SepStage.501";
                    }
                    int stage = stageList.Last();

                    IntValue stg = new IntValue();
                    IntValue def = new IntValue();

                    // Without an exchanger, one stream serves as both draw and return. It is
                    // attached as a product from the source stage and as a feed to the target
                    // stage.
                    if (noDuty == true)
                    {
                        _AttachNumber = this.GetAttachedProductNumber(columnID, tsMainTS, true, drawType);

                        QPA = (_ColumnFlowsheet.MaterialStreams.Add(draw, "") as Aspentech.HYSYS.ProcessStream);
                        attachStreamObjectName = string.Format(":{0}.{1}", drawObjName, _AttachNumber);
                        TNOBD.SendAttachObject(attachStreamObjectName, QPA);
                        // Stages are indexed on tsMainTS, which is the main or the side
                        // tray section.
                        paBD = tsMainTS.SeparationStages[(sourceTrayNo - 1)] as Aspentech.HYSYS.BackDoor;
                        attachStreamObjectName = string.Format(":{0}.{1}", retObjName, _AttachNumber);
                        TNOBD.SendAttachObject(attachStreamObjectName, paBD);

                        _AttachNumber = GetAttachedFeedNumber(columnID, tsMainTS, true);
                        attachStreamObjectName = string.Format(":Stream.504.{0}", _AttachNumber);
                        TNOBD.SendAttachObject(attachStreamObjectName, QPA);
                        paBD = tsMainTS.SeparationStages[(topTrayNo - 1)] as Aspentech.HYSYS.BackDoor;
                        attachStreamObjectName = string.Format(":SepStage.500.{0}", _AttachNumber);
                        TNOBD.SendAttachObject(attachStreamObjectName, paBD);
                    }
                    else if (dutyV > 0 || (tempPA.TargetTrayNo > tempPA.SourceTrayNo) || (tempPA.TargetTrayNo == tempPA.SourceTrayNo && tempPA.DrawPhase.Contains("L")))
                    {
                        Aspentech.HYSYS.HeaterOp HeaterOp = this._ColumnFlowsheet.Operations["HeaterOpObject"].Add(paName, "HeaterOpObject") as Aspentech.HYSYS.HeaterOp;

                        Aspentech.HYSYS.BackDoor HeaterBD = HeaterOp as Aspentech.HYSYS.BackDoor;
                        // The exchanger is created with zero pressure drop, so the pump-around's
                        // pressure change comes only from the column stages.
                        HeaterOp.PressureDropValue = 0.0;

                        ///Attach Heater Object to TNO
                        ///Re-write the function because of the stream attach object number is differnent with HYSYS 2004 and 2006.
                        _AttachNumber = this.GetAttachedProductNumber(columnID, tsMainTS, true,drawType);

                        // Draw stream path: tray-section product slot to heater inlet `400`. The
                        // return stream goes from heater outlet `401` into a tray-section feed
                        // slot on the target stage, and the duty stream attaches to `300`.
                        QPA = (_ColumnFlowsheet.MaterialStreams.Add(draw, "") as Aspentech.HYSYS.ProcessStream);
                        HeaterBD.SendAttachObject(":MaterialStream.400", QPA);
                        attachStreamObjectName = string.Format(":{0}.{1}", drawObjName, _AttachNumber);
                        TNOBD.SendAttachObject(attachStreamObjectName, QPA);
                        paBD = tsMainTS.SeparationStages[(sourceTrayNo - 1)] as Aspentech.HYSYS.BackDoor;
                        attachStreamObjectName = string.Format(":{0}.{1}", retObjName, _AttachNumber);
                        TNOBD.SendAttachObject(attachStreamObjectName, paBD);


                        _AttachNumber = GetAttachedFeedNumber(columnID, tsMainTS, true);
                        QPA = (_ColumnFlowsheet.MaterialStreams.Add(ret, "") as Aspentech.HYSYS.ProcessStream);
                        HeaterBD.SendAttachObject(":MaterialStream.401", QPA);
                        attachStreamObjectName = string.Format(":Stream.504.{0}", _AttachNumber);
                        TNOBD.SendAttachObject(attachStreamObjectName, QPA);
                        paBD = tsMainTS.SeparationStages[(topTrayNo - 1)] as Aspentech.HYSYS.BackDoor;
                        attachStreamObjectName = string.Format(":SepStage.500.{0}", _AttachNumber);
                        TNOBD.SendAttachObject(attachStreamObjectName, paBD);


                        QPA = (_ColumnFlowsheet.EnergyStreams.Add(qpa, "") as Aspentech.HYSYS.ProcessStream);
                        HeaterBD.SendAttachObject(":EnergyStream.300", QPA);

                        // A heater is counted as an internal feed, while the cooler branch counts
                        // a cooler as an internal product.
                        _internalFeedsNumber++;
                        int HnoForHeater = 11;

                        // `H` point count defaults to 11 and is overridden by the entry in
                        // `DutyHCurvePlotPoints` for this pump-around's stage.
                        if (data.DutyHCurvePlotPoints.Keys.Contains(stage))
                        {
                            HnoForHeater = data.DutyHCurvePlotPoints[stage];
                        }

                        AddSupportForHCurve(HeaterBD, true, HnoForHeater);

                        IntValue indexT = new IntValue();
                        indexT.Name = "HEATER";
                        indexT.Value = stage;
                        sideExT.Add(indexT);

                        def.Name = draw;
                        def.Value = stage;
                        drawStmT.Add(def);

                        stg.Value = stage;
                        stg.Name = qpa;
                        engStmT.Add(stg);
                    }
                    else if (dutyV < 0 || (tempPA.TargetTrayNo < tempPA.SourceTrayNo) || (tempPA.TargetTrayNo == tempPA.SourceTrayNo && tempPA.DrawPhase.Contains("V")))
                    {
                        // Mirrors the heater branch, with a cooler operation between the draw and
                        // return streams.
                        Aspentech.HYSYS.CoolerOp CoolerOp = this._ColumnFlowsheet.Operations["CoolerOpObject"].Add(paName, "CoolerOpObject") as Aspentech.HYSYS.CoolerOp;

                        Aspentech.HYSYS.BackDoor CoolerBD = CoolerOp as Aspentech.HYSYS.BackDoor;
                        CoolerOp.PressureDropValue = 0.0;

                        ///Attach Cooler Object to TNO
                        ///Re-write the function because of the stream attach object number is differnent with HYSYS 2004 and 2006.

                        _AttachNumber = this.GetAttachedProductNumber(columnID, tsMainTS, true,drawType);

                        QPA = (_ColumnFlowsheet.MaterialStreams.Add(draw, "") as Aspentech.HYSYS.ProcessStream);
                        CoolerBD.SendAttachObject(":MaterialStream.400", QPA);
                        attachStreamObjectName = string.Format(":{0}.{1}", drawObjName, _AttachNumber);
                        TNOBD.SendAttachObject(attachStreamObjectName, QPA);
                        paBD = tsMainTS.SeparationStages[(sourceTrayNo - 1)] as Aspentech.HYSYS.BackDoor;
                        attachStreamObjectName = string.Format(":{0}.{1}", retObjName, _AttachNumber);
                        TNOBD.SendAttachObject(attachStreamObjectName, paBD);


                        _AttachNumber = GetAttachedFeedNumber(columnID, tsMainTS, true);
                        QPA = (_ColumnFlowsheet.MaterialStreams.Add(ret, "") as Aspentech.HYSYS.ProcessStream);
                        CoolerBD.SendAttachObject(":MaterialStream.401", QPA);
                        attachStreamObjectName = string.Format(":Stream.504.{0}", _AttachNumber);
                        TNOBD.SendAttachObject(attachStreamObjectName, QPA);
                        paBD = tsMainTS.SeparationStages[(topTrayNo - 1)] as Aspentech.HYSYS.BackDoor;
                        attachStreamObjectName = string.Format(":SepStage.500.{0}", _AttachNumber);
                        TNOBD.SendAttachObject(attachStreamObjectName, paBD);


                        QPA = (_ColumnFlowsheet.EnergyStreams.Add(qpa, "") as Aspentech.HYSYS.ProcessStream);
                        CoolerBD.SendAttachObject(":EnergyStream.300", QPA);

                        //Cooler is considered as product in TNO, Add number here to calculate attached number.
                        _internalProductsNumber += 1;
                        int HnoForCooler = 11;

                        if (data.DutyHCurvePlotPoints.Keys.Contains(stage))
                        {
                            HnoForCooler = data.DutyHCurvePlotPoints[stage];
                        }

                        AddSupportForHCurve(CoolerBD, true, HnoForCooler);

                        IntValue indexT = new IntValue();
                        indexT.Name = "COOLER";
                        indexT.Value = stage;
                        sideExT.Add(indexT);

                        def.Name = draw;
                        def.Value = stage;
                        drawStmT.Add(def);

                        stg.Value = stage;
                        stg.Name = qpa;
                        engStmT.Add(stg);
                    }

                    // Taken by position, not by name; the object at this index is then renamed to
                    // the pump-around name built above.
                    Aspentech.HYSYS.ColumnUserPumpAround hyPA = _ColumnFlowsheet.LiquidPumpArounds[index] as Aspentech.HYSYS.ColumnUserPumpAround;
                    hyPA.name = paName;
                    Aspentech.HYSYS.BackDoor PaBD = hyPA as Aspentech.HYSYS.BackDoor;

                    SubObjColl.Add(paName, PaBD);

                    // Keyed by stage on the main column's `_Data` even for side columns. The first
                    // pump-around for a stage wins and later ones on the same stage are not
                    // stored.
                    if (!_Data.paColl.Keys.Contains(stage.ToString()))
                    {
                        _Data.paColl.Add(stage.ToString(), PaBD);
                    }

                    string pairExportStm = string.Empty;
                    // `PANeedsToExport` fills `pairExportStm`. Only the first pump-around for a
                    // given export stream name is recorded in the two pair dictionaries.
                    if (PANeedsToExport(data, tempPA.SourceTrayNo, tempPA.TargetTrayNo, drawType, ref pairExportStm) && !ExportStmAndPANamePair.Keys.Contains(pairExportStm))
                    {
                        ExportStmAndPANamePair.Add(pairExportStm, paName);
                        ExportStmAndPADrawNamePair.Add(pairExportStm, draw);
                    }

                    // Incremented before use as the key, so `paDic` keys start at 1 while the
                    // `LiquidPumpArounds` lookup above started at 0.
                    index = index + 1;
                    this.paDic.Add(index, tempPA);
                }

                if (sideExT.Count > 0)
                {
                    HysysSideExchangerType.Add(columnID, sideExT);
                }

                if (drawStmT.Count > 0)
                {
                    HysysSideExchangerDrawStm.Add(columnID, drawStmT);
                }

                if (engStmT.Count > 0)
                {
                    HysysSideExchangerEnergyStm.Add(columnID, engStmT);
                }
            }
            catch (Exception ex)
            {
                DebugPrint.OutputDebugString(DebugLevel.Medium, WarningLevel.Exception, string.Format(
                    Common.P2Globalization.GetString("SetPumparoundFailed"), _Data.UID));
            }
        }

        /// <summary>
        /// Builds every side stripper listed on the main column. One failing stripper is logged and
        /// the loop continues with the next.
        /// </summary>
        private void SetSideStripper()
        {
            int index = 0;
            foreach (HYSYSColumn data in _Data.SIDESTRIPPERS)
            {
                string id = data.UID;

                try
                {
                    // The new tray section is named by the stripper's UID, and its backdoor is
                    // kept in `sideTraySecBDColl` under that UID.
                    Aspentech.HYSYS.TraySection hyTs = _ColumnFlowsheet.Operations["TraySection"].Add(id, "TraySectionObject") as Aspentech.HYSYS.TraySection;
                    Aspentech.HYSYS.BackDoor hyBD = hyTs as Aspentech.HYSYS.BackDoor;
                    sideTraySecBDColl.Add(id, hyBD);
                    InternalRealVariable irv = hyBD.get_BackDoorVariable(":ExtraData.500.1").Variable as Aspentech.HYSYS.InternalRealVariable;

                    irv.Value = 1;

                    // Both lookups must be registered before `AddStripperOrRectifier`, because the
                    // condenser, reboiler, feed and product setters read the side column's data
                    // and tray section by ID.
                    SideColumnData.Add(id, data);
                    SideColumnTraySection.Add(id, hyTs);

                    AddStripperOrRectifier(id, true);

                    // Renames the flowsheet's side-stripper entry only when exactly one new entry
                    // exists past `index`. For example, after the first stripper the count is 1
                    // and `index` is 0, so entry 0 gets the UID and `index` becomes 1.
                    if (_ColumnFlowsheet.SideStrippers.Count - index == 1)
                    {
                        (_ColumnFlowsheet.SideStrippers[index] as Aspentech.HYSYS.ColumnUserSideStripper).name = id;
                        index++;
                    }
                }
                catch (Exception ex)
                {
                    DebugPrint.OutputDebugString(DebugLevel.Medium, WarningLevel.Exception, string.Format(
                        Common.P2Globalization.GetString("SetSideStripperFailed"), id, _Data.UID));
                }
            }
        }

        /// <summary>
        /// Same steps as `SetSideStripper`, for side rectifiers: 2 is written to the tray-section
        /// flag and `AddStripperOrRectifier` runs with `bStripper` false.
        /// </summary>
        private void SetSideRectifier()
        {
            int index = 0;
            foreach (HYSYSColumn data in _Data.SIDERECTIFIERS)
            {
                string id = data.UID;

                try
                {
                    Aspentech.HYSYS.TraySection hyTs = _ColumnFlowsheet.Operations["TraySection"].Add(id, "TraySectionObject") as Aspentech.HYSYS.TraySection;
                    Aspentech.HYSYS.BackDoor hyBD = hyTs as Aspentech.HYSYS.BackDoor;
                    sideTraySecBDColl.Add(id, hyBD);
                    InternalRealVariable irv = hyBD.get_BackDoorVariable(":ExtraData.500.1").Variable as Aspentech.HYSYS.InternalRealVariable;

                    irv.Value = 2;

                    SideColumnData.Add(id, data);
                    SideColumnTraySection.Add(id, hyTs);

                    AddStripperOrRectifier(id, false);

                    if (_ColumnFlowsheet.SideRectifiers.Count - index == 1)
                    {
                        (_ColumnFlowsheet.SideRectifiers[index] as Aspentech.HYSYS.ColumnUserSideRectifier).name = id;
                        index++;
                    }
                }
                catch (Exception ex)
                {
                    DebugPrint.OutputDebugString(DebugLevel.Medium, WarningLevel.Exception, string.Format(
                        Common.P2Globalization.GetString("SetSideRectifierFailed"), id, _Data.UID));
                }
            }
        }

        /// <summary>
        /// Sets tray numbers first, then the side column's reboiler or condenser, then feeds and
        /// products. The reboiler is used only for strippers and wins over a condenser, so a
        /// stripper with both gets only a reboiler. A rectifier gets a condenser only if
        /// `bCondenserExist` is set. The condenser step runs before the products step and uses the
        /// product attach numbers and `_internalProductsNumber`.
        /// </summary>
        private void AddStripperOrRectifier(string columnID, bool bStripper)
        {
            // Set TN
            SetTrayNumber(columnID, false);

            if (bStripper && SideColumnData[columnID].bReboilerExist == true)
            {
                SetKettleReboiler(columnID, false);
            }
            else if (SideColumnData[columnID].bCondenserExist == true)
            {
                SetCondenser(columnID, false);
            }

            SetSideColumnFeeds(columnID);
            SetSideColumnProducts(columnID);
        }

        /// <summary>
        /// Always builds a kettle reboiler for the main column. For any other reboiler type, a
        /// modal warning box is shown first on the default desktop. The warning text is written to
        /// the debug log in every case.
        /// </summary>
        private void SetReboiler()
        {
            try
            {
                if (_Data.ReboilerType != HYSYSReboilerTypeEnum.KettleReboiler)
                {
                    System.Windows.MessageBox.Show(string.Format(Common.P2Globalization.GetString("ThermosyphonRebConvertMsg"), _Data.UID),
                        Common.P2Globalization.GetString("P2Convert"), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning,
                        System.Windows.MessageBoxResult.OK, System.Windows.MessageBoxOptions.DefaultDesktopOnly);
                }
                DebugPrint.OutputDebugString(DebugLevel.Medium, WarningLevel.Warning, string.Format(
                    Common.P2Globalization.GetString("ThermosyphonRebConvertMsg"), _Data.UID));

                SetKettleReboiler(_Data.UID, true);
            }
            catch (Exception ex)
            {
                DebugPrint.OutputDebugString(DebugLevel.Medium, WarningLevel.Exception, string.Format(
                    Common.P2Globalization.GetString("SetReboilerFailed"), _Data.UID));
            }
        }
    }
}
