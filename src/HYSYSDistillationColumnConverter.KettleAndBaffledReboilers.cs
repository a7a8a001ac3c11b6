/*
 * Builds a distillation column's reboiler inside the column subflowsheet (_ColumnFlowsheet),
 * either as a single kettle reboiler operation or as a baffled arrangement assembled from a
 * heater, two flash tanks, a mixer and a tee. In both cases inner streams link the reboiler to the
 * tray section's bottom liquid and boilup ports. Feeds, products and duty that also exist on the
 * outer flowsheet (_Flowsheet) are attached to the column through _ColumnBD at slot numbers from
 * GetAttachedFeedNumber or GetAttachedProductNumber, which overwrite the shared _AttachNumber
 * before each attach. The reboiler-stage estimates from the HYSYSColumn data are then written onto
 * the reboiler stage.
 */
using HYSYSObjects;
using System;
using System.Collections.Generic;
using System.Linq;
using Aspentech.HYSYS;
using Common;

namespace HYSYSHelper
{
    public partial class HYSYSDistillationColumnConverter : HYSYSObjectConverterBase, IDisposable
    {
        #region Private Methods

        /// <summary>
        /// Builds a kettle reboiler for either the main tray section or a side column named by
        /// columnID, wires its streams, mirrors them onto the outer flowsheet and loads stage
        /// estimates and the heating curve setting.
        /// </summary>
        private void SetKettleReboiler(string columnID, bool bMainTS)
        {
            // The reboiler is created in the column subflowsheet and registered in SubObjColl as
            // {columnID}_Reboiler, so that name must not already be taken there.
            Reboiler ThermosReb = _ColumnFlowsheet.get_Operations("BPReboiler").Add($"{columnID}_Reboiler", "BPReboilerObject") as Reboiler;
            BackDoor ThermosRebBD = ThermosReb as BackDoor;
            SubObjColl.Add($"{columnID}_Reboiler", ThermosRebBD);
            int diff;
            TraySection traySection;
            HYSYSColumn data;
            // The main column reads the converter's own fields and also stores the reboiler on
            // _Data. A side column instead looks up its data, tray section and tray offset in
            // three dictionaries, and all three must contain columnID.
            if (bMainTS)
            {
                data = _Data;
                traySection = _TraySectionMainTS;
                diff = _InternalTrayNumberDiff;
                _Data.reboiler = ThermosReb;
            }
            else
            {
                data = SideColumnData[columnID]; // why not use OO inheritance ;p
                traySection = SideColumnTraySection[columnID];
                diff = SideColumnTrayDiff[columnID];
            }

            BackDoor traySectionBD = traySection as BackDoor;

            List<string> inlets = new List<string>();
            // The tray section's bottom liquid (port 502) becomes reboiler feed slot 0. Its name
            // starts the inlet list that is recorded later.
            ProcessStream toReb = (ProcessStream)_ColumnFlowsheet.MaterialStreams.Add($"{columnID}_ToReb", "");
            inlets.Add($"{columnID}_ToReb");
            BackDoor toRebBD = (BackDoor)toReb;
            traySectionBD.SendAttachObject(":MaterialStream.502", (BackDoor)toRebBD);
            ThermosRebBD.SendAttachObject(":MaterialStream.502.0", (BackDoor)toRebBD);

            // The boilup leaves the reboiler on port 501 and returns to the tray section on its
            // own port 501, closing the bottom loop.
            ProcessStream boilup = (ProcessStream)_ColumnFlowsheet.MaterialStreams.Add($"{columnID}_Boilup", "");
            BackDoor boilupBD = (BackDoor)boilup;
            traySectionBD.SendAttachObject(":MaterialStream.501", (BackDoor)boilupBD);
            ThermosRebBD.SendAttachObject(":MaterialStream.501", (BackDoor)boilupBD);

            foreach (string oneProduct in data.ColumnProducts.Keys)
            {
                // For side columns, a product name that is also a main-column feed is skipped, so
                // that stream is not attached to the reboiler a second time as a product.
                if (!bMainTS && _Data.ColumnFeeds.Keys.Contains(oneProduct))
                {
                    continue;
                }

                Dictionary<int, TypeUnitValue> productStages = data.ColumnProducts[oneProduct];
                foreach (int stageIndex in productStages.Keys)
                {
                    // Only products drawn at the reboiler stage, which is data.stageNumber, are
                    // wired here. Draws at other stages are ignored.
                    if (stageIndex == data.stageNumber)
                    {
                        string type = productStages[stageIndex].Name.Trim();
                        // The slot number is always taken against the main column's UID and tray
                        // section, even when a side column is being built.
                        _AttachNumber = GetAttachedProductNumber(_Data.UID, _TraySectionMainTS, false, type);
                        ProcessStream TSToProduct = (ProcessStream)_ColumnFlowsheet.MaterialStreams.Add(oneProduct, "");
                        // "L" goes to the reboiler's liquid port 500 and "V" to its vapor port
                        // 600, and each is recorded per column. With any other type the inner
                        // stream is created but nothing is attached or recorded.
                        if (type == "L")
                        {
                            ThermosRebBD.SendAttachObject(":MaterialStream.500", (BackDoor)TSToProduct);
                            HysysRebLiqProdStm.Add(columnID, oneProduct);
                        }
                        else if (type == "V")
                        {
                            ThermosRebBD.SendAttachObject(":MaterialStream.600", (BackDoor)TSToProduct);
                            HysysRebVapProdStm.Add(columnID, oneProduct);
                        }

                        // The outer stream is fetched with "as", so if it is absent the outer
                        // attachment is skipped and only the inner stream remains.
                        ProcessStream ToProduct = _Flowsheet.MaterialStreams[oneProduct] as ProcessStream;
                        if (ToProduct != null)
                        {
                            _ColumnBD = (BackDoor)_Column;
                            // A main-column liquid product is set through the BtmLiquidProduct
                            // property. Main-column vapor products and all side-column products go
                            // into product slot 511.{_AttachNumber}.
                            if (bMainTS)
                            {
                                if (type == "L")
                                {
                                    _Column.BtmLiquidProduct = ToProduct;
                                }
                                else if (type == "V")
                                {
                                    _ColumnBD.SendAttachObject($":Stream.511.{_AttachNumber}", (BackDoor)ToProduct);
                                }
                            }
                            else
                            {
                                _ColumnBD.SendAttachObject($":Stream.511.{_AttachNumber}", (BackDoor)ToProduct);
                            }
                        }
                    }
                }
            }


            // Extra feeds listed for this column go straight into the reboiler rather than onto a
            // tray, and each is also attached to the column as a feed.
            if (additionalReboilerFeeds.Keys.Contains(columnID))
            {
                foreach (string eachfeed in additionalReboilerFeeds[columnID])
                {
                    inlets.Add(eachfeed);
                    // The next feed slot is the reboiler's current feed count. For example, with
                    // slots 0 and 1 in use the first extra feed goes to 502.2 and the count then
                    // rises for the next one.
                    int thirdFeedIndex = ThermosReb.AttachedFeeds.Count;  // always 2 (as Heater) - 0 and 1

                    // A column feed slot is drawn for every extra feed, so each outer stream gets
                    // its own 500.{n} slot.
                    _AttachNumber = GetAttachedFeedNumber (columnID, traySection, false);
                    ProcessStream Tmp1 = (ProcessStream)_ColumnFlowsheet.MaterialStreams.Add(eachfeed, "");
                    ThermosRebBD.SendAttachObject($":MaterialStream.502.{thirdFeedIndex}", (BackDoor)Tmp1);
                    Tmp1 = (ProcessStream)_Flowsheet.MaterialStreams[eachfeed];
                    _ColumnBD = (BackDoor)_Column;
                    _ColumnBD.SendAttachObject($":Stream.500.{_AttachNumber}", (BackDoor)Tmp1);
                }
            }

            // The recorded inlets are ToReb followed by any extra reboiler feeds, in order.
            HysysRebInletStreams.Add(columnID, inlets);

            // Bottom feeds are looked up with the indexer, not added, so the inner stream must
            // already exist in the column subflowsheet.
            if (bottomFeeds.Keys.Contains(columnID))
            {
                foreach (string eachfeed in bottomFeeds[columnID])
                {
                    _AttachNumber = GetAttachedFeedNumber(columnID, traySection, true); //change to bottom feed
                    ProcessStream Tmp1 = (ProcessStream)_ColumnFlowsheet.MaterialStreams[eachfeed];
                    traySectionBD.SendAttachObject(":Stream.504." + _AttachNumber.ToString(), (BackDoor)Tmp1);
                    // The stage index is stageNumber minus the tray offset minus 2. For example,
                    // stageNumber 12 with offset 0 gives SeparationStages[10].
                    BackDoor thermosStage = (BackDoor)traySection.SeparationStages[data.stageNumber - diff - 2];
                    traySectionBD.SendAttachObject($":SepStage.500.{_AttachNumber}", (BackDoor)thermosStage);
                }
            }

            // The feed slot is drawn before the duty stream exists. The main column uses it for
            // the outer duty stream, while a side column gets no outer duty stream and only
            // advances _internalFeedsNumber.
            _AttachNumber = GetAttachedFeedNumber(columnID, traySection, false);  // auto add for heat and reboiler
            ProcessStream reboilerHeat = (ProcessStream)_ColumnFlowsheet.EnergyStreams.Add($"{columnID}_Reb_Q", "");
            BackDoor heatBD = (BackDoor)reboilerHeat;
            ThermosRebBD.SendAttachObject(":EnergyStream.503", (BackDoor)heatBD);

            // The flag is set for both main and side columns once the inner duty stream has been
            // attached.
            bReboilerQExist = true;
            if (bMainTS)
            {
                reboilerHeat = (ProcessStream)_Flowsheet.EnergyStreams.Add($"{columnID}_Reb_Q", "");
                _ColumnBD = (BackDoor)_Column;
                _ColumnBD.SendAttachObject($":Stream.500.{_AttachNumber}", (BackDoor)reboilerHeat);
            }
            else
            {
                _internalFeedsNumber++;
            }

            // pressure drop
            if (data.ReboilerPressureDrop != null)
            {
                ((InternalRealVariable)ThermosRebBD.get_BackDoorVariable(":PressureDrop.500").Variable).SetValue(data.ReboilerPressureDrop.Value, data.ReboilerPressureDrop.Unit);
            }

            // temp profile estimate
            if (data.TempProfileEstimate.Keys.Contains(data.stageNumber))
            {
                // Each estimate below is applied only when the profile has an entry keyed by the
                // reboiler stage.
                DoubleValue reb_temp_estimate = data.TempProfileEstimate[data.stageNumber];
                ((InternalRealVariable)ThermosRebBD.get_BackDoorVariable("SepStage.500:Temperature.300").Variable).SetValue(reb_temp_estimate.Value, reb_temp_estimate.Unit);
            }

            // liquid flow estimate
            if (data.LiquidFlowProfileEstimate.Keys.Contains(data.stageNumber))
            {
                TypeUnitValue liqFlow_est = data.LiquidFlowProfileEstimate[data.stageNumber];
                ((InternalRealVariable)ThermosRebBD.get_BackDoorVariable("SepStage.500:ExtraData.303").Variable).SetValue(liqFlow_est.Value, liqFlow_est.Unit);
            }

            // vapor flow estimate
            if (data.VaporFlowProfileEstimate.Keys.Contains(data.stageNumber))
            {
                TypeUnitValue vapFlow_est = data.VaporFlowProfileEstimate[data.stageNumber];
                ((InternalRealVariable)ThermosRebBD.get_BackDoorVariable("SepStage.500:ExtraData.300").Variable).SetValue(vapFlow_est.Value, vapFlow_est.Unit);
            }
            // liquid composition profile estimate
            if (data.LiqPhaseCompositionProfileEstimate.Keys.Contains(data.stageNumber))
            {
                // Component numbers in the profile start at 1, while the variable index starts at
                // 0, so compNum 1 writes MoleFraction.301.0.
                Dictionary <int, double> reb_liq_compos_est = data.LiqPhaseCompositionProfileEstimate[data.stageNumber];
                foreach (int compNum in reb_liq_compos_est.Keys)
                {
                    string compBackId = "SepStage.500:MoleFraction.301." + (compNum - 1).ToString();
                    double value = reb_liq_compos_est[compNum];
                    ((InternalRealVariable)ThermosRebBD.get_BackDoorVariable(compBackId).Variable).Value = value;
                }
            }

            // vapor composition profile estimate
            if (data.VapPhaseCompositionProfileEstimate.Keys.Contains(data.stageNumber))
            {
                ((InternalRealVariable)_ColumnBD.get_BackDoorVariable("FlowSht.600:Index.500.4").Variable).Value = 0; //Reset Estimate Profile Type
                // Before the vapor fractions are written, the column's estimate profile index is
                // set to 0. The same compNum minus 1 mapping is used for the index.
                Dictionary<int, double> reb_vap_compos_est = data.VapPhaseCompositionProfileEstimate[data.stageNumber];
                foreach (int compNum in reb_vap_compos_est.Keys)
                {
                    string compBackId = "SepStage.500:MoleFraction.301." + (compNum - 1).ToString();
                    double value = reb_vap_compos_est[compNum];
                    ((InternalRealVariable)ThermosRebBD.get_BackDoorVariable(compBackId).Variable).Value = value;
                }
            }

            // 11 is the default passed to AddSupportForHCurve when no plot-point count is stored
            // for this stage's duty.
            int HySysCurveNO = 11;

            // The duty number for the reboiler stage selects the plot-point entry, if one exists.
            int heatingCurveNO = GetDutyNOByStage(data, data.stageNumber);
            if (data.DutyHCurvePlotPoints.Keys.Contains(heatingCurveNO))
            {
                HySysCurveNO = data.DutyHCurvePlotPoints[heatingCurveNO];
            }
            AddSupportForHCurve(ThermosRebBD, false, HySysCurveNO);
        }

        /// <summary>
        /// Builds a baffled reboiler for the main column only, using a heater, a sump and a flash
        /// tank, a mixer that forms the boilup and a tee that splits the flash liquid. It then
        /// wires duty, products, feeds and the stage estimates.
        /// </summary>
        private void SetThermosReboilerWithBaffle()
        {
            // The heater supplies the reboiler duty. It is registered as {UID}_Reboiler, like the
            // kettle reboiler.
            BackDoor reb = ((BackDoor)_ColumnFlowsheet.get_Operations("HeaterOpObject").Add(_Data.UID + "_Reboiler", "HeaterOpObject"));
            SubObjColl.Add(_Data.UID + "_Reboiler", reb);

            _MainTSBD = (BackDoor)_TraySectionMainTS;

            // The flash tank and sump use the fixed names "Flsh" and "Sump", not names prefixed
            // with the column UID.
            BackDoor flsh = ((BackDoor)_ColumnFlowsheet.get_Operations("FlashTankObject").Add("Flsh", "FlashTankObject"));
            SubObjColl.Add("Flsh", flsh);

            Separator _sump = (Separator)_ColumnFlowsheet.get_Operations("FlashTankObject").Add("Sump", "FlashTankObject");
            BackDoor sump = (BackDoor)_sump;
            SubObjColl.Add("Sump", sump);

            // MixBoilup joins the flash vapor and the sump vapor, and BtmSplit splits the flash
            // liquid between recycle and product.
            BackDoor mix = ((BackDoor)_ColumnFlowsheet.get_Operations("MixerOpObject").Add("MixBoilup", "MixerOpObject"));
            SubObjColl.Add("MixBoilup", mix);

            BackDoor div = ((BackDoor)_ColumnFlowsheet.get_Operations("TeeOpObject").Add("BtmSplit", "TeeOpObject"));
            SubObjColl.Add("BtmSplit", div);

            // The tray section's bottom liquid enters the sump as feed 0.
            ProcessStream toReb = (ProcessStream)_ColumnFlowsheet.MaterialStreams.Add(_Data.UID + "_ToReb", "");
            BackDoor toRebBD = (BackDoor)toReb;
            _MainTSBD.SendAttachObject(":MaterialStream.502", (BackDoor)toRebBD);
            sump.SendAttachObject(":MaterialStream.502.0", (BackDoor)toRebBD);

            // Tee outlet 0 recycles liquid back to the sump as feed 1.
            toReb = (ProcessStream)_ColumnFlowsheet.MaterialStreams.Add("ToSump", "");
            toRebBD = (BackDoor)toReb;
            div.SendAttachObject(":MaterialStream.501.0", (BackDoor)toRebBD);
            sump.SendAttachObject(":MaterialStream.502.1", (BackDoor)toRebBD);
            // The flash tank's liquid outlet (500) is the tee's inlet.
            toReb = (ProcessStream)_ColumnFlowsheet.MaterialStreams.Add("ToTee", "");
            toRebBD = (BackDoor)toReb;
            div.SendAttachObject(":MaterialStream.500", (BackDoor)toRebBD);
            flsh.SendAttachObject(":MaterialStream.500", (BackDoor)toRebBD);
            // Sump liquid (500) feeds the heater inlet (400).
            toReb = (ProcessStream)_ColumnFlowsheet.MaterialStreams.Add("ToReb", "");
            toRebBD = (BackDoor)toReb;
            sump.SendAttachObject(":MaterialStream.500", (BackDoor)toRebBD);
            reb.SendAttachObject(":MaterialStream.400", (BackDoor)toRebBD);
            // The heater outlet (401) feeds the flash tank.
            toReb = (ProcessStream)_ColumnFlowsheet.MaterialStreams.Add("ToFlsh", "");
            toRebBD = (BackDoor)toReb;
            flsh.SendAttachObject(":MaterialStream.502.0", (BackDoor)toRebBD);
            reb.SendAttachObject(":MaterialStream.401", (BackDoor)toRebBD);

            // Flash vapor enters the mixer as inlet 0.
            toReb = (ProcessStream)_ColumnFlowsheet.MaterialStreams.Add("FlshV", "");
            toRebBD = (BackDoor)toReb;
            flsh.SendAttachObject(":MaterialStream.501", (BackDoor)toRebBD);
            mix.SendAttachObject(":Stream.501.0", (BackDoor)toRebBD);

            // Sump vapor enters the mixer as inlet 1.
            toReb = (ProcessStream)_ColumnFlowsheet.MaterialStreams.Add("SumpV", "");
            toRebBD = (BackDoor)toReb;
            sump.SendAttachObject(":MaterialStream.501", (BackDoor)toRebBD);
            mix.SendAttachObject(":Stream.501.1", (BackDoor)toRebBD);

            // The mixer outlet is the boilup returned to the tray section on port 501.
            toReb = (ProcessStream)_ColumnFlowsheet.MaterialStreams.Add(_Data.UID + "_Boilup", "");
            toRebBD = (BackDoor)toReb;
            mix.SendAttachObject(":Stream.500", (BackDoor)toRebBD);
            _MainTSBD.SendAttachObject(":MaterialStream.501", (BackDoor)toRebBD);

            // The duty stream is attached on the heater's energy port 300, and a same-named outer
            // stream takes the column feed slot drawn just before it.
            _AttachNumber = GetAttachedFeedNumber(_Data.UID, _TraySectionMainTS, false);
            toReb = (ProcessStream)_ColumnFlowsheet.EnergyStreams.Add(_Data.UID + "_Reb_Q", "");
            toRebBD = (BackDoor)toReb;
            reb.SendAttachObject(":EnergyStream.300", (BackDoor)toRebBD);
            toReb = (ProcessStream)_Flowsheet.EnergyStreams.Add(_Data.UID + "_Reb_Q", "");
            _ColumnBD = (BackDoor)_Column;
            _ColumnBD.SendAttachObject($":Stream.500.{_AttachNumber}", (BackDoor)toReb);

            // Products at the reboiler stage are taken from tee outlet 1 whatever their type. The
            // outer stream is cast directly, so it must exist in _Flowsheet.
            foreach (string oneProduct in _Data.ColumnProducts.Keys)
            {
                Dictionary<int, TypeUnitValue> productStages = _Data.ColumnProducts[oneProduct];
                foreach (int stageIndex in productStages.Keys)
                {
                    if (stageIndex == _Data.stageNumber)
                    {
                        // An empty type is passed because the bottoms draw here has no liquid or
                        // vapor split.
                        _AttachNumber = GetAttachedProductNumber(_Data.UID, _TraySectionMainTS, false, "");
                        ProcessStream TSToProduct = (ProcessStream)_ColumnFlowsheet.MaterialStreams.Add(oneProduct, "");
                        div.SendAttachObject(":MaterialStream.501.1", (BackDoor)TSToProduct);

                        ProcessStream ToProduct = (ProcessStream)_Flowsheet.MaterialStreams[oneProduct];
                        _ColumnBD = (BackDoor)_Column;
                        _ColumnBD.SendAttachObject($":Stream.511.{_AttachNumber}", (BackDoor)ToProduct);
                    }
                }
            }

            if (additionalReboilerFeeds.Keys.Contains(_Data.UID))
            {
                foreach (string eachfeed in additionalReboilerFeeds[_Data.UID])
                {
                    // The sump's current feed count is the next slot; the tray liquid and the tee
                    // recycle were attached at 0 and 1 above.
                    int thirdFeedIndex = _sump.AttachedFeeds.Count;
                    _AttachNumber = GetAttachedFeedNumber(_Data.UID, _TraySectionMainTS, false);
                    ProcessStream Tmp1 = (ProcessStream)_ColumnFlowsheet.MaterialStreams.Add(eachfeed, "");
                    sump.SendAttachObject($":MaterialStream.502.{thirdFeedIndex}", (BackDoor)Tmp1);
                    Tmp1 = (ProcessStream)_Flowsheet.MaterialStreams[eachfeed];
                    _ColumnBD = (BackDoor)_Column;
                    _ColumnBD.SendAttachObject($":Stream.500.{_AttachNumber}", (BackDoor)Tmp1);
                }
            }

            // Bottom feeds are handled as in the kettle reboiler, using the main column's tray
            // section and offset.
            if (bottomFeeds.Keys.Contains(_Data.UID))
            {
                foreach (string eachfeed in bottomFeeds[_Data.UID])
                {
                    _AttachNumber = GetAttachedFeedNumber(_Data.UID, _TraySectionMainTS, true); //change to bottom feed
                    ProcessStream Tmp1 = (ProcessStream)_ColumnFlowsheet.MaterialStreams[eachfeed];
                    _MainTSBD.SendAttachObject(":Stream.504." + _AttachNumber.ToString(), (BackDoor)Tmp1);
                    // This index uses stageNumber minus the offset minus 2. For example,
                    // stageNumber 20 with offset 3 gives SeparationStages[15].
                    BackDoor thermosStage = (BackDoor)_TraySectionMainTS.SeparationStages[_Data.stageNumber - _InternalTrayNumberDiff - 2];
                    _MainTSBD.SendAttachObject($":SepStage.500.{_AttachNumber}", (BackDoor)thermosStage);
                }
            }

            // temp profile estimate
            if (_Data.TempProfileEstimate.Keys.Contains(_Data.stageNumber))
            {
                // The estimates are written on the flash tank after the heater, not on the sump.
                DoubleValue reb_temp_estimate = _Data.TempProfileEstimate[_Data.stageNumber];
                ((InternalRealVariable)flsh.get_BackDoorVariable("SepStage.500:Temperature.300").Variable).SetValue(reb_temp_estimate.Value, reb_temp_estimate.Unit);
            }

            // liquid flow estimate
            if (_Data.LiquidFlowProfileEstimate.Keys.Contains(_Data.stageNumber))
            {
                TypeUnitValue liqFlow_est = _Data.LiquidFlowProfileEstimate[_Data.stageNumber];

                // The column estimate type code is set from the flow basis: "M"→3, "WT"→4, "LV"→5,
                // "GV"→1023. Any other type leaves the code as it was before the flow value is
                // written.
                InternalRealVariable estimateType = (InternalRealVariable)_ColumnBD.get_BackDoorVariable("FlowSht.600:ExtraData.500.20").Variable;
                if (liqFlow_est.Type == "M")
                {
                    estimateType.Value = 3;
                }
                else if (liqFlow_est.Type == "WT")
                {
                    estimateType.Value = 4;
                }
                else if (liqFlow_est.Type == "LV")
                {
                    estimateType.Value = 5;
                }
                else if (liqFlow_est.Type == "GV")
                {
                    estimateType.Value = 1023;
                }
                ((InternalRealVariable)flsh.get_BackDoorVariable("SepStage.500:ExtraData.303").Variable).SetValue(liqFlow_est.Value, liqFlow_est.Unit);
            }

            // vapor flow estimate
            if (_Data.VaporFlowProfileEstimate.Keys.Contains(_Data.stageNumber))
            {
                TypeUnitValue vapFlow_est = _Data.VaporFlowProfileEstimate[_Data.stageNumber];
                // The vapor flow estimate uses the same basis-to-code mapping on the same column
                // variable, so it overwrites whatever the liquid estimate set.
                InternalRealVariable estimateType = (InternalRealVariable)_ColumnBD.get_BackDoorVariable("FlowSht.600:ExtraData.500.20").Variable;
                if (vapFlow_est.Type == "M")
                {
                    estimateType.Value = 3;
                }
                else if (vapFlow_est.Type == "WT")
                {
                    estimateType.Value = 4;
                }
                else if (vapFlow_est.Type == "LV")
                {
                    estimateType.Value = 5;
                }
                else if (vapFlow_est.Type == "GV")
                {
                    estimateType.Value = 1023;
                }
                ((InternalRealVariable)flsh.get_BackDoorVariable("SepStage.500:ExtraData.300").Variable).SetValue(vapFlow_est.Value, vapFlow_est.Unit);
            }
            // liquid composition profile estimate
            if (_Data.LiqPhaseCompositionProfileEstimate.Keys.Contains(_Data.stageNumber))
            {
                // The component index is converted from 1-based to 0-based, as in the kettle
                // reboiler.
                Dictionary<int, double> reb_liq_compos_est = _Data.LiqPhaseCompositionProfileEstimate[_Data.stageNumber];
                foreach (int compNum in reb_liq_compos_est.Keys)
                {
                    string compBackId = "SepStage.500:MoleFraction.301." + (compNum - 1).ToString();
                    double value = reb_liq_compos_est[compNum];
                    ((InternalRealVariable)flsh.get_BackDoorVariable(compBackId).Variable).Value = value;
                }
            }

            // vapor composition profile estimate
            if (_Data.VapPhaseCompositionProfileEstimate.Keys.Contains(_Data.stageNumber))
            {
                ((InternalRealVariable)_ColumnBD.get_BackDoorVariable("FlowSht.600:Index.500.4").Variable).Value = 0; //Reset Estimate Profile Type
                // The profile index is reset to 0 before the vapor fractions are written to the
                // flash tank's stage.
                Dictionary<int, double> reb_vap_compos_est = _Data.VapPhaseCompositionProfileEstimate[_Data.stageNumber];
                foreach (int compNum in reb_vap_compos_est.Keys)
                {
                    string compBackId = "SepStage.500:MoleFraction.301." + (compNum - 1).ToString();
                    double value = reb_vap_compos_est[compNum];
                    ((InternalRealVariable)flsh.get_BackDoorVariable(compBackId).Variable).Value = value;
                }
            }
        }

        #endregion
    }
}
