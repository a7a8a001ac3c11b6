/*
 * Builds part of a HYSYS column's internal flowsheet through BackDoor attach calls. It covers an
 * unbaffled reboiler made of a heater, two flash tanks, a mixer and a tee; the feeds and products
 * of side columns; duty and heat loss/gain energy streams; and the column's fluid package. Each
 * connection adds a stream to the column or parent flowsheet and sends it to an attach slot. The
 * slot index comes from GetAttachedFeedNumber or GetAttachedProductNumber, which read live counts
 * of attached feeds, products or draws, so the order of attach calls decides every index.
 * SetSideColumnFeeds fills additionalReboilerFeeds and bottomFeeds, which the reboiler setup
 * reads, so those feeds are wired there only if it has run first. The fields _AttachNumber,
 * _StreamBD and _ColumnBD are overwritten as scratch values throughout.
 */
using Aspentech.HYSYS;
using Common;
using HYSYSObjects;
using HYSYSObjects.DataMap;
using P2Objects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace HYSYSHelper
{
    /// <summary>
    /// 蒸馏塔转换器
    /// </summary>
    public partial class HYSYSDistillationColumnConverter : HYSYSObjectConverterBase, IDisposable
    {
        #region 无挡板的再沸器相关

        /// <summary>
        /// 设定无挡板的再沸器
        /// 再沸器
        /// 闪蒸罐Flsh:用于分离气液
        /// 闪蒸罐Sump:模拟挡板为0的分离过程
        /// 混合器：MixBoilup用于分离后气液相合并
        /// 三通BtmSplit:液相分离
        /// </summary>
        private void SetThermosReboilerWithoutBaffle()
        {
            //再沸器
            var heater = _ColumnFlowsheet.Operations["HeaterOpObject"].Add($"{_Data.UID}_Reboiler", "HeaterOpObject") as HeaterOp as BackDoor;
            // The reboiler is keyed in SubObjColl by the column UID, while the four helper
            // operations below are keyed by fixed names.
            SubObjColl.Add($"{_Data.UID}_Reboiler", heater);
            // Caches the main tray section's BackDoor view; it is used to attach the draw into the
            // reboiler, the returning boilup and the bottom side feeds.
            _MainTSBD = _TraySectionMainTS as BackDoor;
            //添加分离罐
            var flash1 = _ColumnFlowsheet.Operations["FlashTankObject"].Add("Flsh", "FlashTankObject") as Separator as BackDoor;
            SubObjColl.Add("Flsh", flash1);
            //添加较大分离罐
            var flash2 = _ColumnFlowsheet.Operations["FlashTankObject"].Add("Sump", "FlashTankObject") as Separator;
            var sump = flash2 as BackDoor;
            SubObjColl.Add("Sump", sump);
            //添加混合器
            var mixer1 = _ColumnFlowsheet.Operations["MixerOpObject"].Add("MixBoilup", "MixerOpObject") as MixerOp as BackDoor;
            SubObjColl.Add("MixBoilup", mixer1);
            //添加三通
            var tee1 = _ColumnFlowsheet.Operations["TeeOpObject"].Add("BtmSplit", "TeeOpObject") as TeeOp as BackDoor;
            SubObjColl.Add("BtmSplit", tee1);
            //连接气液流股到塔
            //液体到再沸器的流股：502;气体流股到Sump:501
            var stream = _ColumnFlowsheet.MaterialStreams.Add($"{_Data.UID}_ToReb", "") as ProcessStream;
            _StreamBD = stream as BackDoor;
            _MainTSBD.SendAttachObject(":MaterialStream.502", _StreamBD);
            //气体到Sump的流股：502.0
            sump.SendAttachObject(":MaterialStream.502.0", _StreamBD);
            //连接管路
            //连接再沸器～顶到三通的液体流股：500；连接三通～底到再沸器的液体流股：501.0
            stream = _ColumnFlowsheet.MaterialStreams.Add("ToTee", "") as ProcessStream;
            _StreamBD = stream as BackDoor;
            tee1.SendAttachObject(":MaterialStream.500", _StreamBD);
            sump.SendAttachObject(":MaterialStream.500", _StreamBD);
            stream = _ColumnFlowsheet.MaterialStreams.Add("ToReb", "") as ProcessStream;
            _StreamBD = stream as BackDoor;
            tee1.SendAttachObject(":MaterialStream.501.0", _StreamBD);
            heater.SendAttachObject(":MaterialStream.400", _StreamBD);
            //连接三通～底到闪蒸罐/再沸器～顶到闪蒸罐的气体流股：500.0
            stream = _ColumnFlowsheet.MaterialStreams.Add("ToFlsh", "") as ProcessStream;
            _StreamBD = stream as BackDoor;
            flash1.SendAttachObject(":MaterialStream.502.0", _StreamBD);
            heater.SendAttachObject(":MaterialStream.401", _StreamBD);
            //连接闪蒸罐～底到Mixer的气体流股：501；连接Sump～顶到Mixer的气体流股：501.1
            stream = _ColumnFlowsheet.MaterialStreams.Add("FlshV", "") as ProcessStream;
            _StreamBD = stream as BackDoor;
            flash1.SendAttachObject(":MaterialStream.501", _StreamBD);
            mixer1.SendAttachObject(":Stream.501.0", _StreamBD);
            stream = _ColumnFlowsheet.MaterialStreams.Add("SumpV", "") as ProcessStream;
            _StreamBD = stream as BackDoor;
            sump.SendAttachObject(":MaterialStream.501", _StreamBD);
            mixer1.SendAttachObject(":Stream.501.1", _StreamBD);
            stream = _ColumnFlowsheet.MaterialStreams.Add("ToSump", "") as ProcessStream;
            _StreamBD = stream as BackDoor;
            flash1.SendAttachObject(":MaterialStream.500", _StreamBD);
            sump.SendAttachObject(":MaterialStream.502.1", _StreamBD);
            // The mixer product is the boilup sent back into the main tray section; like the draw
            // stream, its name carries the column UID.
            stream = _ColumnFlowsheet.MaterialStreams.Add($"{_Data.UID}_Boilup", "") as ProcessStream;
            _StreamBD = stream as BackDoor;
            mixer1.SendAttachObject(":Stream.500", _StreamBD);
            _MainTSBD.SendAttachObject(":MaterialStream.501", _StreamBD);
            //连接热流(再沸器热流必须添加否则无挡板求解报错)
            _AttachNumber = GetAttachedFeedNumber(_Data.UID, _TraySectionMainTS, false);
            // Two energy streams share the name UID_Reb_Q: one in the column flowsheet on the
            // heater's energy slot, and one in the parent flowsheet attached to the column itself.
            var energyStream = _ColumnFlowsheet.EnergyStreams.Add($"{_Data.UID}_Reb_Q", "") as ProcessStream;
            _StreamBD = energyStream as BackDoor;
            heater.SendAttachObject(":EnergyStream.300", _StreamBD);
            energyStream = _Flowsheet.EnergyStreams.Add($"{_Data.UID}_Reb_Q", "") as ProcessStream;
            _ColumnBD = _Column as BackDoor;
            _ColumnBD.SendAttachObject($":Stream.500.{_AttachNumber}", energyStream);
            //连接再沸器产物流股
            foreach (var prodUID in _Data.ColumnProducts.Keys)
            {
                foreach (var key in _Data.ColumnProducts[prodUID].Keys)//对于再沸器相连的产品我们就需要添加流股用于连接
                {
                    if (key == _Data.stageNumber)
                    {
                        // The product index is the column's attached product count plus
                        // _internalProductsNumber, read before this product is attached.
                        _AttachNumber = GetAttachedProductNumber(_Data.UID, _TraySectionMainTS, false, "");
                        stream = _ColumnFlowsheet.MaterialStreams.Add(prodUID, "") as ProcessStream;
                        tee1.SendAttachObject(":MaterialStream.501.1", stream);
                        // The external product stream is looked up under prodUID in the parent
                        // flowsheet, not added, so it has to exist there already.
                        stream = _Flowsheet.MaterialStreams[prodUID] as ProcessStream;
                        _ColumnBD = _Column as BackDoor;
                        _ColumnBD.SendAttachObject($":Stream.511.{_AttachNumber}", stream);
                    }
                }
            }
            // Feeds that SetSideColumnFeeds recorded as entering at the reboiler stage become
            // extra Sump feeds. The index comes from flash2's current feed count, so it follows
            // the 502.0 and 502.1 slots used above and rises by one with each feed.
            if (additionalReboilerFeeds.Keys.Contains(_Data.UID))
            {
                foreach (var strID in additionalReboilerFeeds[_Data.UID])
                {
                    int feeds = flash2.AttachedFeeds.Count;
                    // Each extra feed also takes a column feed slot at the column's current feed
                    // count. The parent-flowsheet stream is looked up by the same ID.
                    _AttachNumber = GetAttachedFeedNumber(_Data.UID, _TraySectionMainTS, false);
                    stream = _ColumnFlowsheet.MaterialStreams.Add(strID, "") as ProcessStream;
                    sump.SendAttachObject($":MaterialStream.502.{feeds}", stream);
                    stream = _Flowsheet.MaterialStreams[strID] as ProcessStream;
                    _ColumnBD = _Column as BackDoor;
                    _ColumnBD.SendAttachObject($":Stream.500.{_AttachNumber}", stream);
                }
            }
            // Feeds recorded for the stage just above the reboiler are attached as tray section
            // side feeds; the stream is looked up in the column flowsheet, where
            // SetSideColumnFeeds adds streams under these IDs.
            if (bottomFeeds.Keys.Contains(_Data.UID))
            {
                foreach (var strID in bottomFeeds[_Data.UID])
                {
                    // The tray section feed count is read once, so the stream and the stage
                    // attached next share one index.
                    _AttachNumber = GetAttachedFeedNumber(_Data.UID, _TraySectionMainTS, true);
                    stream = _ColumnFlowsheet.MaterialStreams[strID] as ProcessStream;
                    _MainTSBD.SendAttachObject($":Stream.504.{_AttachNumber}", stream);
                    // Tray section stages are zero-based, and the column's stage numbering may
                    // include stages outside the tray section, so the shift is removed before the
                    // index is taken. For example, a reboiler at stage 20 with a difference of 1
                    // gives index 17 for the stage above it, which is the 18th tray.
                    var Stage = _TraySectionMainTS.SeparationStages[_Data.stageNumber - _InternalTrayNumberDiff - 2] as BackDoor;
                    _MainTSBD.SendAttachObject($":SepStage.500.{_AttachNumber}", Stage);
                }
            }
            //设置例如温度估算和其他的估算值
            if (_Data.TempProfileEstimate.Keys.Contains(_Data.stageNumber))
            {
                // The temperature estimate for the reboiler stage is written into the Flsh stage
                // variable, with SetValue given the unit stored alongside the value.
                DoubleValue tempValue = _Data.TempProfileEstimate[_Data.stageNumber];
                (flash1.get_BackDoorVariable("SepStage.500:Temperature.300").Variable as InternalRealVariable).SetValue(tempValue.Value, tempValue.Unit);
            }
            #region Flow and Composition Estimate
            // A liquid flow estimate also sets the column's flow-basis selector from the
            // estimate's type code. An unrecognised code leaves the selector as it was, but the
            // flow value is still written.
            if (_Data.LiquidFlowProfileEstimate.Keys.Contains(_Data.stageNumber))
            {
                TypeUnitValue tuv = _Data.LiquidFlowProfileEstimate[_Data.stageNumber];
                // _ColumnBD still holds the column's BackDoor from the duty stream attach above;
                // the estimate code depends on that assignment.
                var dataFormatVar = _ColumnBD.get_BackDoorVariable("FlowSht.600:ExtraData.500.20").Variable as InternalRealVariable;
                if (tuv.Type == "M")
                {
                    dataFormatVar.Value = 3;
                }
                else if (tuv.Type == "WT")
                {
                    dataFormatVar.Value = 4;
                }
                else if (tuv.Type == "LV")
                {
                    dataFormatVar.Value = 5;
                }
                else if (tuv.Type == "GV")
                {
                    dataFormatVar.Value = 1023;
                }
                (flash1.get_BackDoorVariable("SepStage.500:ExtraData.303").Variable as InternalRealVariable).SetValue(tuv.Value, tuv.Unit);
            }
            // The vapour estimate writes the same selector as the liquid one, so when both exist
            // the vapour type is the one left in place.
            if (_Data.VaporFlowProfileEstimate.Keys.Contains(_Data.stageNumber))
            {
                TypeUnitValue tuv = _Data.VaporFlowProfileEstimate[_Data.stageNumber];
                var dataFormatVar = _ColumnBD.get_BackDoorVariable("FlowSht.600:ExtraData.500.20").Variable as InternalRealVariable;
                if (tuv.Type == "M")
                {
                    dataFormatVar.Value = 3;
                }
                else if (tuv.Type == "WT")
                {
                    dataFormatVar.Value = 4;
                }
                else if (tuv.Type == "LV")
                {
                    dataFormatVar.Value = 5;
                }
                else if (tuv.Type == "GV")
                {
                    dataFormatVar.Value = 1023;
                }
                (flash1.get_BackDoorVariable("SepStage.500:ExtraData.300").Variable as InternalRealVariable).SetValue(tuv.Value, tuv.Unit);
            }
            if (_Data.LiqPhaseCompositionProfileEstimate.Keys.Contains(_Data.stageNumber))
            {
                // The composition keys are one-based component numbers and are shifted to
                // zero-based variable suffixes. For example, component 1 writes MoleFraction.301.0
                // and component 3 writes MoleFraction.301.2.
                var compVal = _Data.LiqPhaseCompositionProfileEstimate[_Data.stageNumber];
                foreach (var index in compVal.Keys)
                {
                    var set = $"SepStage.500:MoleFraction.301.{index - 1}";
                    var val = compVal[index];
                    (flash1.get_BackDoorVariable(set).Variable as InternalRealVariable).Value = val;
                }
            }
            if (_Data.VapPhaseCompositionProfileEstimate.Keys.Contains(_Data.stageNumber))
            {
                //set Liquid Only Flag Index as False
                (_ColumnBD.get_BackDoorVariable("FlowSht.600:Index.500.4").Variable as InternalRealVariable).Value = 0;
                // Uses the same one-based to zero-based shift as the liquid composition; for
                // example, key 2 goes to suffix 1.
                var compVal = _Data.VapPhaseCompositionProfileEstimate[_Data.stageNumber];
                foreach (var index in compVal.Keys)
                {
                    var set = $"SepStage.500:MoleFraction.301.{index - 1}";
                    var val = compVal[index];
                    (flash1.get_BackDoorVariable(set).Variable as InternalRealVariable).Value = val;
                }
            }
            #endregion
        }
        #endregion

        #region 旁侧塔相关

        /// <summary>
        /// 设置侧线进料
        /// </summary>
        /// <param name="columnID"></param>
        private void SetSideColumnFeeds(string columnID)
        {
            // Any exception is caught and logged. Streams attached before the failure stay
            // attached, and none of the four feed dictionaries is filled for this column, because
            // they are only filled after the loop.
            try
            {
                // A side column with no inlet streams returns before any stream is created or any
                // dictionary is touched.
                if (SideColumnData[columnID].InletStreams.Count == 0)
                    return;
                var data1 = SideColumnData[columnID];
                string strLink = string.Empty;
                string strPrdLink = string.Empty;
                string strPrdIDLink = string.Empty;
                int stageNumber = 0;
                var condenserlst = new List<string>();
                var reboilerlst = new List<string>();
                var condensertoplst = new List<string>();
                var reboilerbtmlst = new List<string>();
                // Each inlet is sorted by its stage in the side column's numbering.
                // Condenser-stage and reboiler-stage feeds are only collected and skip all
                // attaching. Every other feed is attached to the side tray section and then either
                // drawn as a main tray section product or attached as a column feed.
                foreach (string strID in data1.InletStreams)
                {
                    stageNumber = data1.ColumnFeeds[strID];
                    if ((stageNumber == 1) && data1.bCondenserExist)//如果进料是冷凝器
                    {
                        condenserlst.Add(strID);
                        continue;
                    }
                    else if ((stageNumber == data1.stageNumber) && data1.bReboilerExist)//如果进料是再沸器
                    {
                        reboilerlst.Add(strID);
                        continue;
                    }
                    else
                    {
                        // Stage 2 with a condenser and the stage before the last with a reboiler
                        // are recorded in overheadFeeds and bottomFeeds. Unlike the stage 1 and
                        // last-stage cases, they are still attached normally below.
                        if ((stageNumber == 2) && data1.bCondenserExist)
                        {
                            condensertoplst.Add(strID);
                        }
                        if ((stageNumber == (data1.stageNumber - 1)) && data1.bReboilerExist)
                        {
                            reboilerbtmlst.Add(strID);
                        }
                        #region Dump Feeds in TraySection
                        var oStream = _ColumnFlowsheet.MaterialStreams.Add(strID, "") as ProcessStream;
                        // Converts the stage to tray section numbering by subtracting the side
                        // column's tray offset. For example, feed stage 5 with offset 1 gives tray
                        // 4, which is attached at SeparationStages[3].
                        stageNumber = data1.ColumnFeeds[strID] - SideColumnTrayDiff[columnID];
                        TraySection tsec = SideColumnTraySection[columnID];
                        // Without a reboiler, a feed at the raw last stage becomes the tray
                        // section's vapour feed. Without a condenser, a feed at shifted stage 1
                        // becomes its liquid feed.
                        if ((data1.ColumnFeeds[strID] == data1.stageNumber) && !data1.bReboilerExist)
                        {
                            tsec.VapourFeedStream = oStream;
                        }
                        else if ((stageNumber == 1) && !data1.bCondenserExist)
                        {
                            tsec.LiquidFeedStream = oStream;
                        }
                        else
                        {
                            // Other feeds take the next tray section feed index. The stream and
                            // its stage are attached under that same index, so no attach may come
                            // between the two sends.
                            _AttachNumber = GetAttachedFeedNumber(columnID, tsec, true);
                            var tsec_BD = tsec as BackDoor;
                            strLink = ":Stream.504." + _AttachNumber;
                            tsec_BD.SendAttachObject(strLink, oStream);
                            var stage = tsec.SeparationStages[stageNumber - 1] as BackDoor;
                            strLink = ":SepStage.500." + _AttachNumber;
                            tsec_BD.SendAttachObject(strLink, stage);
                        }
                        #endregion
                        #region Accept Product/Dump Feed in Main TS
                        // If the inlet ID is also a main column product, the stream is drawn from
                        // the main tray section. Phase V uses the 506/502 slot pair, and any other
                        // phase uses 505/501.
                        if (_Data.ColumnProducts.Keys.Contains(strID))
                        {
                            var ColProd = _Data.ColumnProducts[strID];
                            // Only the first stage entry of the product is used, shifted by
                            // _InternalTrayNumberDiff into tray numbering before indexing
                            // SeparationStages.
                            stageNumber = ColProd.ToList()[0].Key;
                            var ColPhase = ColProd[stageNumber].Name;
                            stageNumber = stageNumber - _InternalTrayNumberDiff;
                            TraySection tsec1 = _TraySectionMainTS;
                            if (ColPhase == "V")
                            {
                                strPrdLink = "MaterialStream.506";
                                strPrdIDLink = "SepStage.502";
                            }
                            else
                            {
                                strPrdLink = "MaterialStream.505";
                                strPrdIDLink = "SepStage.501";
                            }
                            var tsec1_BD = tsec1 as BackDoor;
                            // The draw index is the main tray section's current count of draws for
                            // that phase, so its first liquid draw gets index 0.
                            _AttachNumber = GetAttachedProductNumber(_Data.UID, tsec1, true, ColPhase);
                            strLink = ":" + strPrdLink + "." + _AttachNumber;
                            tsec1_BD.SendAttachObject(strLink, oStream);
                            var stage = tsec1.SeparationStages[stageNumber - 1] as BackDoor;
                            strLink = ":" + strPrdIDLink + "." + _AttachNumber;
                            tsec1_BD.SendAttachObject(strLink, stage);
                        }
                        else
                        {
                            // Otherwise the parent-flowsheet stream becomes a column feed. While
                            // bReboilerQExist is set, the index is lowered by one and the flag is
                            // cleared, so only the next such feed gets the shift until the flag is
                            // set again.
                            _AttachNumber = GetAttachedFeedNumber(_Data.UID, _TraySectionMainTS, false);
                            if (bReboilerQExist)
                            {
                                _AttachNumber -= 1;
                                bReboilerQExist = false;
                            }
                            var iStream = _Flowsheet.MaterialStreams[strID] as ProcessStream;
                            _ColumnBD = _Column as BackDoor;
                            _ColumnBD.SendAttachObject($":Stream.500.{_AttachNumber}", iStream);
                        }
                        #endregion
                    }
                }
                // Each list is stored only when non-empty, keyed by the side column ID rather than
                // the main column UID.
                if (condenserlst.Count > 0)
                    additionalCondenserFeeds.Add(columnID, condenserlst);
                if (reboilerlst.Count > 0)
                    additionalReboilerFeeds.Add(columnID, reboilerlst);
                if (condensertoplst.Count > 0)
                    overheadFeeds.Add(columnID, condensertoplst);
                if (reboilerbtmlst.Count > 0)
                    bottomFeeds.Add(columnID, reboilerbtmlst);
            }
            catch (Exception)
            {
                // The log message is formatted with the side column ID and the main column UID.
                DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.High_3, string.Format(P2Globalization.GetString("SetSideStripperFailed"), columnID, _Data.UID));
            }
        }

        /// <summary>
        /// 设置侧线出料
        /// </summary>
        /// <param name="columnID"></param>
        private void SetSideColumnProducts(string columnID)
        {
            // As with the feeds, any exception ends the loop and is only logged, leaving earlier
            // attachments in place.
            try
            {
                if (SideColumnData[columnID].OutletStreams.Count == 0)
                    return;
                var data1 = SideColumnData[columnID];
                string strLink = string.Empty;
                string strPrdLink = string.Empty;
                string strPrdIDLink = string.Empty;
                int stageNumber = 0;
                foreach (string strID in data1.OutletStreams)
                {
                    // The route for each outlet is decided by the first stage of its product
                    // entry. Condenser-stage and reboiler-stage products of a side column that has
                    // those units are skipped entirely.
                    var tsec = SideColumnTraySection[columnID];
                    var ColProd = data1.ColumnProducts[strID];
                    stageNumber = ColProd.ToList()[0].Key;
                    if ((stageNumber == 1) && data1.bCondenserExist)//如果进料是冷凝器
                        continue;
                    if ((stageNumber == data1.stageNumber) && data1.bReboilerExist)//如果进料是再沸器
                        continue;
                    else
                    {
                        // Phase V picks the 506/502 draw pair, and any other phase picks 505/501,
                        // matching the main column's choice.
                        var ColPhase = ColProd[stageNumber].Name;
                        if (ColPhase == "V")
                        {
                            strPrdLink = "MaterialStream.506";
                            strPrdIDLink = "SepStage.502";
                        }
                        else
                        {
                            strPrdLink = "MaterialStream.505";
                            strPrdIDLink = "SepStage.501";
                        }
                        // The stream is created in the column flowsheet under the outlet ID. If
                        // that ID is also a main column feed, the same object is then attached to
                        // the main tray section.
                        var oStream = _ColumnFlowsheet.MaterialStreams.Add(strID, "") as ProcessStream;
                        //Vapour Product Stream
                        //SetSideColumnProducts中的冷凝器出料并不存在，此处效果类似于进料位置设置，依旧需要进行判断
                        if ((stageNumber == 1) && !data1.bCondenserExist)
                        {
                            tsec.VapourProductStream = oStream;
                        }
                        else if ((stageNumber == data1.stageNumber) && !data1.bReboilerExist)
                        {
                            // Without a reboiler, a draw at the last stage becomes the tray
                            // section's liquid product.
                            tsec.LiquidProductStream = oStream;
                        }
                        else
                        {
                            //stageNumber为出料产品位置，需要对齐基础数据和原图
                            //在基础数据中会出现1-9,11-19,21-29等值，但实际用到的是1-4,6-8,11-13等数据
                            //并且以传入的坐标为准，总数量为实际使用数量；
                            //此处以1、3，1、6等实际数量为出料产物中的最小值、最大值，最终精馏塔内部实际数据为stageNumber-SideColumnTrayDiff
                            stageNumber -= SideColumnTrayDiff[columnID];
                            var tsec_BD = tsec as BackDoor;
                            // The index is the side tray section's current draw count for this
                            // phase, so the draw stream and its stage share one slot.
                            _AttachNumber = GetAttachedProductNumber(columnID, tsec, true, ColPhase);
                            strLink = ":" + strPrdLink + "." + _AttachNumber;
                            tsec_BD.SendAttachObject(strLink, oStream);//TraySection-下部分各变量
                            var stage = tsec.SeparationStages[stageNumber - 1] as BackDoor;//如果计算侧线抽出位置时出错，那么下面的抽出将存在问题
                            strLink = ":" + strPrdIDLink + "." + _AttachNumber;
                            tsec_BD.SendAttachObject(strLink, stage);//在精馏塔主塔计算中-504流股未设置时会导致侧线出料位置无法正常连接到精馏塔上
                        }
                        //SetSideColumnProducts中的冷凝器、再沸器进料并不存在
                        if (_Data.ColumnFeeds.Keys.Contains(strID))
                        {
                            stageNumber = _Data.ColumnFeeds[strID];
                            tsec = _TraySectionMainTS;
                            //如果进料为再沸器/冷凝器，那么直接连接到塔的再沸器/冷凝器上
                            if (stageNumber == _Data.stageNumber)
                            {
                                tsec.VapourFeedStream = oStream;
                            }
                            //如果原料并非再沸器/冷凝器，则需要直接连接到侧线的再沸器/冷凝器上
                            else if (stageNumber == 1)
                            {
                                tsec.LiquidFeedStream = oStream;
                            }
                            else
                            {
                                // Reading the main tray section's feed count before the attach
                                // gives the index that this stream and its stage both use.
                                _AttachNumber = GetAttachedFeedNumber(_Data.UID, _TraySectionMainTS, true);
                                var tsec_BD = tsec as BackDoor;
                                strPrdLink = ":" + "Stream.504" + "." + _AttachNumber;
                                tsec_BD.SendAttachObject(strPrdLink, oStream);
                                //stageNumber此处在获取了Radfrac当中的原料顺序之后实际还需要转换为对齐用的全数据值，然后才能在精馏塔上创建新的原料接口；
                                stageNumber -= _InternalTrayNumberDiff;
                                var stage = _TraySectionMainTS.SeparationStages[stageNumber - 1] as BackDoor;//如果计算侧线抽出位置时出错，那么下面的抽出将存在问题
                                strPrdIDLink = ":" + "SepStage.500" + "." + _AttachNumber;
                                tsec_BD.SendAttachObject(strPrdIDLink, stage);
                            }
                        }
                        else
                        {
                            //如果主塔原料包含侧塔/冷凝器/再沸器产物进料，则前面的AttachedFeeds.Count将包括了侧塔产品，故要减1
                            _AttachNumber = GetAttachedProductNumber(_Data.UID, _TraySectionMainTS, false, "");
                            // For example, with 4 attached column products and
                            // _internalProductsNumber 0, the computed index 4 becomes 3.
                            _AttachNumber--;
                            var iStream = _Flowsheet.MaterialStreams[strID] as ProcessStream;
                            _ColumnBD = _Column as BackDoor;
                            _ColumnBD.SendAttachObject($":Stream.511.{_AttachNumber}", iStream);
                        }
                    }
                }
            }
            catch (Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.High_3, string.Format(P2Globalization.GetString("SetSideStripperFailed"), columnID, _Data.UID));
            }
        }

        /// <summary>
        /// 获取与内部精馏塔相连接的产品数量
        /// </summary>
        /// <param name="bSideDraw">true:侧线;false:主塔</param>
        /// <param name="phase">{L:液相；V:气相；W:水相}</param>
        /// <returns></returns>
        private int GetAttachedProductNumber(string columnID, TraySection traySec, bool bSideDraw, string phase)
        {
            // Returns the index for the next product attach. For the main column it is the
            // column's product count plus _internalProductsNumber; for a side draw it is the tray
            // section's draw count for the given phase.
            int attachedProductNo = 0;
            if (!bSideDraw)
            {
                // columnID and traySec are ignored on this path.
                attachedProductNo = _Column.AttachedProducts.Count + _internalProductsNumber;
            }
            else
            {//侧线塔抽出 TraySection--side streams->liquid/vapour/water
             //侧线塔如果存在独立的冷凝器或再沸器，那么精馏塔上第一块板抽出的流股，其连接数号为0，从0开始类推
             //如果没有则为1，从1开始类推
                switch (phase)
                {
                    case "L":
                        attachedProductNo = traySec.LiquidDrawStreams.Count;
                        break;

                    case "V":
                        attachedProductNo = traySec.VapourDrawStreams.Count;
                        break;

                    case "W":
                        attachedProductNo = traySec.WaterDrawStreams.Count;
                        break;

                    // Any other phase, including the empty string that main-column callers pass,
                    // leaves the result at 0.
                    default:
                        break;
                }
            }
            return attachedProductNo;
        }

        /// <summary>
        /// 获取进料#编号
        /// </summary>
        /// <param name="columnID"></param>
        /// <param name="traySec">myColumn.main;TraySections["Tsect-1"];</param>
        /// <param name="bSideFeed">侧线进料：true;塔进料</param>
        /// <returns></returns>
        private int GetAttachedFeedNumber(string columnID, TraySection traySec, bool bSideFeed)
        {
            // columnID is never used. The count is read at call time, so calling this just before
            // an attach gives the index that the attach will take.
            if (!bSideFeed)//column进料没什么区别，可直接转换为：wdColumn.AttachedFeeds.Count
            {
                return _Column.AttachedFeeds.Count;
            }
            else//侧线情况比较复杂：1.有冷凝器 2.无冷凝器
            {
                return traySec.TraySectionFeeds.Count;
            }
        }
        #endregion 旁侧塔相关

        #region 热流设置 duty-main&side,heatloss-main&side

        /// <summary>
        /// 设置其余热流【DutySpec上连接的热流必须添加】
        /// 热流设置的目的是为了将DutySpec中的值赋予要设置到塔中的热流中；
        /// </summary>
        private void SetAdditionalEnergyStream()
        {
            //Duty Spec
            SetQStreamForDutySpec(_Data.UID, true);
            // Heat loss/gain streams for the main column are attached after its duty streams, so
            // they see any feed counts the duty attaches changed.
            SetQStreamForHeatLossGain(_Data.UID, true);
            // Side columns follow in the key order of SideColumnData. Because slot numbers come
            // from live counts, this order decides the indices each stream gets.
            foreach (var side in SideColumnData.Keys)
            {
                SetQStreamForDutySpec(side, false);
                SetQStreamForHeatLossGain(side, false);
            }
        }

        /// <summary>
        /// 为DutySpec设置热流
        /// </summary>
        /// <param name="columnID"></param>
        /// <param name="bMainTS">主塔：true;侧线塔false</param>
        private void SetQStreamForDutySpec(string columnID, bool bMainTS)
        {
            try
            {
                HYSYSColumn data1;
                TraySection tsec;
                int stageNumber, trayDifference;
                // The flag selects the data, tray section and tray offset, either from the main
                // column fields or from the side column dictionaries keyed by columnID.
                if (bMainTS)
                {
                    data1 = _Data;
                    tsec = _TraySectionMainTS;
                    trayDifference = _InternalTrayNumberDiff;
                }
                else
                {
                    data1 = SideColumnData[columnID];
                    tsec = SideColumnTraySection[columnID];
                    trayDifference = SideColumnTrayDiff[columnID];
                }
                if (data1.DutySpec.Count == 0)
                    return;
                foreach (int dutyNO in data1.DutySpec.Keys)
                {
                    // NeedsQStream leaves out duty specs on a condenser or reboiler stage and
                    // those whose stage matches a target tray in data1.PA.
                    if (NeedsQStream(data1, dutyNO))
                    {
                        var spec = data1.DutySpec[dutyNO];
                        // Only the first stage key of each duty spec is used.
                        stageNumber = spec.Keys.First();
                        _AttachNumber = GetAttachedFeedNumber(columnID, tsec, true);
                        // Two energy streams share the name UID_Duty_n: this one in the column
                        // flowsheet, attached to the tray section and a stage, and a second in the
                        // parent flowsheet attached to the column.
                        var energyStream = _ColumnFlowsheet.EnergyStreams.Add($"{data1.UID}_Duty_{dutyNO}", "") as ProcessStream;
                        //在名称上创建了Q流后，直接使用流股名称+Q来存储Q流
                        var key = columnID + $"_{dutyNO}";
                        // The column flowsheet stream is stored in _Data.QStreamForDuty under
                        // columnID_n. Side columns store theirs there too, and an existing key
                        // keeps its first stream.
                        if (!_Data.QStreamForDuty.Keys.Contains(key))
                        {
                            _Data.QStreamForDuty.Add(key, energyStream);
                        }
                        (tsec as BackDoor).SendAttachObject($":Stream.504.{_AttachNumber}", energyStream);
                        // For example, a duty at stage 10 with offset 1 attaches to
                        // SeparationStages[8], the ninth tray.
                        stageNumber = stageNumber - trayDifference;
                        var apStage = (tsec as BackDoor);
                        var strdsq = tsec.SeparationStages[stageNumber - 1] as BackDoor;
                        apStage.SendAttachObject($":SepStage.500.{_AttachNumber}", strdsq);
                        // The column feed count is read after the tray section attach, and the
                        // column slot used is one below it; for example, a count of 5 gives slot
                        // 500.4.
                        _AttachNumber = GetAttachedFeedNumber(columnID, tsec, false);
                        _ColumnBD = _Column as BackDoor;
                        energyStream = _Flowsheet.EnergyStreams.Add($"{data1.UID}_Duty_{dutyNO}", "") as ProcessStream;
                        _ColumnBD.SendAttachObject($":Stream.500.{_AttachNumber - 1}", energyStream);
                    }
                }
            }
            catch (Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.High_3, string.Format(P2Globalization.GetString("SetQStreamFailed"), columnID));
            }
        }

        /// <summary>
        /// 设置热流损失通用接口
        /// </summary>
        /// <param name="columnID"></param>
        /// <param name="bMainTS"></param>
        private void SetQStreamForHeatLossGain(string columnID, bool bMainTS)
        {
            try
            {
                HYSYSColumn data1;
                TraySection tsec;
                int stageNumber, trayDifference;
                if (bMainTS)
                {
                    data1 = _Data;
                    tsec = _TraySectionMainTS;
                    trayDifference = _InternalTrayNumberDiff;
                }
                else
                {
                    data1 = SideColumnData[columnID];
                    tsec = SideColumnTraySection[columnID];
                    trayDifference = SideColumnTrayDiff[columnID];
                }
                if (data1.HeatLossGainSpec.Count == 0)
                    return;
                // Counts the heat loss/gain streams attached in this call, starting from 0 for
                // each column.
                int hlgAttached = 0;
                foreach (int j in data1.HeatLossGainSpec.Keys)
                {
                    var spec = data1.HeatLossGainSpec[j];
                    stageNumber = spec.Keys.First();
                    // Zero-valued specs, and specs on the condenser or reboiler stage of a column
                    // that has one, are skipped and do not use up an index.
                    if (spec[stageNumber].Value == 0)
                        continue;
                    if ((stageNumber == 1) && data1.bCondenserExist)
                        continue;
                    if ((stageNumber == data1.stageNumber) && data1.bReboilerExist)
                        continue;
                    // The slot number comes from the tray section's feed count plus the heat-loss
                    // streams already attached in this call, and the stream and stage are attached
                    // on the column's 607 slots under that number.
                    _AttachNumber = GetAttachedFeedNumber(columnID, tsec, true) + hlgAttached;
                    hlgAttached++;
                    // Only a parent-flowsheet energy stream is created here, attached through the
                    // column's BackDoor. Duty specs, by contrast, also get a column flowsheet
                    // stream.
                    var energyStream = _Flowsheet.EnergyStreams.Add($"{data1.UID}_HLG_{j}", "") as ProcessStream;
                    _ColumnBD = _Column as BackDoor;
                    _ColumnBD.SendAttachObject($":Stream.607.{_AttachNumber}", energyStream);
                    //Tray Section stage
                    stageNumber = stageNumber - trayDifference;
                    var apStage = tsec.SeparationStages[stageNumber - 1] as BackDoor;
                    _ColumnBD.SendAttachObject($":SepStage.607.{_AttachNumber}", apStage);
                }
            }
            catch (Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.High_3, string.Format(P2Globalization.GetString("SetQStreamFailed1"), columnID));
            }
        }

        /// <summary>
        /// 热流相关设置
        /// </summary>
        /// <param name="columnData"></param>
        /// <param name="dutyNO"></param>
        /// <returns></returns>
        private bool NeedsQStream(HYSYSColumn columnData, int dutyNO)
        {
            // Returns false when the spec's first stage is stage 1 with a condenser, or the last
            // stage with a reboiler, or equals the TargetTrayNo of any entry in columnData.PA.
            // Otherwise it returns true.
            var dutySpecs = columnData.DutySpec[dutyNO];
            bool bLink = true;
            var stageNumber = dutySpecs.Keys.First();
            if (((stageNumber == 1) && (columnData.bCondenserExist))
                || ((stageNumber == columnData.stageNumber) && columnData.bReboilerExist))
                return false;
            foreach (var j in columnData.PA)
            {
                if (j.TargetTrayNo == stageNumber)
                {
                    bLink = false;
                    break;
                }
            }
            return bLink;
        }
        #endregion

        #region Convert

        /// <summary>
        /// 设置当前转换对象的数据
        /// </summary>
        private void SetColumnData()
        {
            //先设置流体包，不然会提示冷凝器模式错误
            SetThermodynamicMethod();
            //设置VLLE的检查
            SetVLLECheck();
            // Convergence and pressure data follow the thermodynamic method and the VLLE check.
            // The profile estimates and export data come next, and AddHCurve runs last.
            SetCovergenceData();
            SetPressureProfile();
            //其他的估算值设置
            SetTempProfileEstimate();
            SetVaporFlowProfileEstimate();
            SetLiquidFlowProfileEstimate();
            SetLiqPhaseCompositionProfileEstimate();
            SetVapPhaseCompositionProfileEstimate();
            SetExportPseudoStreamData();
            //Set HCurve of Column
            AddHCurve();
        }

        /// <summary>
        /// 设置蒸馏塔的热力学方法
        /// </summary>
        private void SetThermodynamicMethod()
        {
            try
            {
                // Returns without changes when neither a fluid package nor a VLLE check setting is
                // given. When both are given, the VLLE setting wins.
                if (string.IsNullOrEmpty(_Data.FluidPackage) && string.IsNullOrEmpty(_Data.VLLECheckSet))
                    return;
                if (!string.IsNullOrEmpty(_Data.VLLECheckSet))
                {
                    // method is a field, so the chosen name stays available after this method
                    // returns.
                    method = _Data.VLLECheckSet;
                }
                else
                {
                    method = _Data.FluidPackage;
                }
                // The stored name is mapped to a HYSYS fluid package name, and an empty result
                // leaves the column's package unchanged. The package is looked up by that name in
                // BasisManager, not created.
                var name = HYSYSFluidPackages.GetMethodName(method);
                if (!string.IsNullOrEmpty(name))
                {
                    _ColumnBD = _Column as BackDoor;
                    var fluidPackage = _SimCase.BasisManager.FluidPackages[name] as BackDoor;
                    // The same package object is then passed on so the outlet streams get it as
                    // well.
                    _ColumnBD.SendAttachObject(":CompList.400", fluidPackage);
                    SetOutletStreamFluidPkg(fluidPackage);
                }
            }
            catch (Exception)
            {
                // Errors are logged with the column UID and not rethrown, so the caller goes on
                // with the remaining settings.
                DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.High_3, string.Format(P2Globalization.GetString("SetthermodynamicFailed"), _Data.UID));
            }
        }
        #endregion
    }
}
