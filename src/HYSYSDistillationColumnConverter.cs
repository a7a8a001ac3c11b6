/*
 * Builds a HYSYS column operation in a simulation case from a HYSYSColumn data object. A
 * liquid-liquid phase type gives a liquid-liquid extractor loaded from a palette template; any
 * other type gives a distillation column built from a new template, with its own main tray section
 * and sub-flowsheet equipment. Both paths follow the same sequence: create the operation, size the
 * main tray section, attach main-flowsheet feeds and product draws to separation stages, then set
 * column data, specifications, tray sizing and notes. At the end, the column flowsheet's BackDoor
 * is stored in the caller's dictionary under the column UID. Fields such as _Column,
 * _ColumnFlowsheet, _TraySectionMainTS and _InternalTrayNumberDiff are set by earlier steps and
 * read by later ones, so the call order matters.
 */
using Aspentech.HYSYS;
using Common;
using HYSYSObjects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace HYSYSHelper
{
    public partial class HYSYSDistillationColumnConverter : HYSYSObjectConverterBase, IDisposable
    {
        /// <summary>
        /// Chooses the extractor or distillation path from _Data.PhaseType, then applies the ignore
        /// flag. columnColl gains an entry keyed by _Data.UID. A UID already in the dictionary
        /// makes Dictionary.Add throw. On the extractor path that exception is caught and logged;
        /// on the distillation path it escapes the constructor.
        /// </summary>
        public HYSYSDistillationColumnConverter(SimulationCase simulationCase, HYSYSColumn data, ref Dictionary<string, BackDoor> columnColl)
            : base(simulationCase)
        {
        
            // Must be assigned first, because both creation paths and SetIgnoreCheckBox read
            // _Data.
            _Data = data;
            if (_Data.PhaseType==ColumnPhaseEnum.Liquid_Liquid)
            {
                CreateExtractor(ref columnColl);
            }
            else
            {
                CreateColumn(ref columnColl);
            }
            // Runs after creation so that _ColumnBD has been set by whichever path ran.
            SetIgnoreCheckBox();
        }
        private void SetIgnoreCheckBox()
        {
            // _ColumnBD stays null when extractor creation fails before it is assigned, so there
            // is nothing to flag.
            if (_ColumnBD == null)
            {
                return;
            }
            try
            {
                // If the backdoor variable cannot be cast to InternalRealVariable, the "as" gives
                // null and the assignment throws. The catch below turns that into a logged
                // warning.
                if (Options.IgnoreSolvingColumn)
                {
                    (_ColumnBD.get_BackDoorVariable(":Ignored.300").Variable as InternalRealVariable).Value = 1;
                }
            }
            catch (Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.HYSYSConverter, WarningLevel.Warning, string.Format(string.Format(P2Globalization.GetString("SetIgnoreCheckboxErr"), _Data.UID)));
            }
        }

        private void CreateExtractor(ref Dictionary<string, BackDoor> columnColl)
        {

            // One try covers template loading and the whole SetLLExtractor sequence. Any failure
            // is only logged, which can leave the extractor partly configured and without an entry
            // in columnColl.
            try
            {
                _Column = _Flowsheet.Operations["LiqLiqExtractorObject"].Add(_Data.UID, "LiqLiqExtractorObject") as ColumnOp;
                _ColumnBD = _Column as BackDoor;
                _ColumnBD.SendBackDoorMessage("ReadPaletteTemplate liqliqex.COL");
                _ColumnFlowsheet = _Column.ColumnFlowsheet;
                // Takes the first tray section already present in the column flowsheet after the
                // template is read, instead of adding one as the distillation path does.
                _TraySectionMainTS = _ColumnFlowsheet.Operations["traysection"][0] as TraySection;
                _MainTSBD = _TraySectionMainTS as BackDoor;
                SetLLExtractor(ref columnColl);
            }
            catch (Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.HYSYSConverter, WarningLevel.Warning, string.Format(P2Globalization.GetString("CreateLLExtractorFailed"), _Data.UID));
            }

        }
        /// <summary>
        /// Unlike the distillation path, this sets no solving method and builds no sub-flowsheet
        /// equipment. SetTrayNumber must come before the feed and product steps, because both
        /// subtract _InternalTrayNumberDiff.
        /// </summary>
        private void SetLLExtractor(ref Dictionary<string, BackDoor> columnColl)
        {
            SetTrayNumber(_Data.UID, true);
            SetColumnMainFlowsheetFeeds();
            SetColumnMainFlowsheetProducts();
            SetColumnData();//pressure, number of verts, number of stages, etc
            // This solver backdoor variable is held at 1 while specifications, the sizing utility
            // and notes are added, and returned to 0 afterwards.
            InternalRealVariable igVar = (_Flowsheet as BackDoor).get_BackDoorVariable("SolverObject.400:Attribute.300").Variable as InternalRealVariable;
            igVar.Value = 1;
            AddColumnSpecification();
            AddTraySizingUtility();
            AddUnconvertedNotes();
            igVar.Value = 0;
            BackDoor bd = _ColumnFlowsheet as BackDoor;
            columnColl.Add(_Data.UID, bd);
        }

        /// <summary>
        /// Has no try/catch, so an exception from any step here propagates out of the constructor.
        /// </summary>
        private void CreateColumn(ref Dictionary<string, BackDoor> columnColl)
        {
            _Column = _Flowsheet.Operations["ColumnOp"].Add(_Data.UID, "DistillationObject") as ColumnOp;
            //获取侧线抽出和侧线再沸器中Vary的信息
            GetVarysInSidecolumns();

            InternalRealVariable igVar = (_Flowsheet as BackDoor).get_BackDoorVariable("SolverObject.400:Attribute.300").Variable as InternalRealVariable;
            // Held at 0 during customisation and set to 1 for the energy-stream, data and
            // specification steps, then reset to 0 at the end.
            igVar.Value = 0;
            //更改Column
            CustomizeColumn();
            igVar.Value = 1;
            SetAdditionalEnergyStream();
            SetColumnData();//pressure, number of verts, number of stages, etc

            igVar.Value = 1;
            AddColumnSpecification();
            AddTraySizingUtility();
            AddUnconvertedNotes();
            igVar.Value = 0;
            // _ColumnFlowsheet was assigned inside CustomizeColumn.
            BackDoor bd = _ColumnFlowsheet as BackDoor;
            columnColl.Add(_Data.UID, bd);
        }
        private void CustomizeColumn()
        {
            //主flowsheet的操作：
            //1) Solver method，
            //2) number of tray
            //3) Main tray section
            //    3.1) HYSYSMainFlowsheetFeeds，FeedsAndProducts
            //    3.2) HYSYSMainFlowsheetProducts，FeedsAndProducts
            //ConfigureMainFlowsheetColumn
            ((_Column as BackDoor)).SendBackDoorMessage("StartNewTemplate");


            _ColumnFlowsheet = _Column.ColumnFlowsheet;
            _TraySectionMainTS = _ColumnFlowsheet.Operations["traysection"].Add("TS-1", "TraySectionObject") as TraySection;


            ConfigureMainFlowsheet();
            //sub flowsheet里面操作：
            //1) Condenser
            //2) Reboiler
            //3) Pumparound
            //4) Side cut
            ConfigureSubFlowsheet();
        }

        /// <summary>
        /// 获取侧线抽出和侧线再沸器的Var信息，如果VaryDutyID,VaryDutyName,VaryDrawStreamIDs,VaryFeedStreamIDs
        /// </summary>
        private void GetVarysInSidecolumns()
        {
            // For every side stripper and then every side rectifier, passes each vary duty ID,
            // duty name, draw stream ID and feed stream ID to Add on the matching collection of
            // the main column's _Data.
            foreach (HYSYSColumn sideCol in _Data.SIDESTRIPPERS)
            {
                foreach (string dutyIdName in sideCol.VaryDutyIDs)
                {
                    _Data.VaryDutyIDs.Add(dutyIdName);
                }
                foreach (string dutyName in sideCol.VaryDutyNames)
                {
                    _Data.VaryDutyNames.Add(dutyName);
                }
                foreach (string name in sideCol.VaryDrawStreamIDs)
                {
                    _Data.VaryDrawStreamIDs.Add(name);
                }
                foreach (string name in sideCol.VaryFeedStreamIDs)
                {
                    _Data.VaryFeedStreamIDs.Add(name);
                }
            }
            foreach (HYSYSColumn sideCol in _Data.SIDERECTIFIERS)
            {
                foreach (string dutyIdName in sideCol.VaryDutyIDs)
                {
                    _Data.VaryDutyIDs.Add(dutyIdName);
                }
                foreach (string dutyName in sideCol.VaryDutyNames)
                {
                    _Data.VaryDutyNames.Add(dutyName);
                }
                foreach (string name in sideCol.VaryDrawStreamIDs)
                {
                    _Data.VaryDrawStreamIDs.Add(name);
                }
                foreach (string name in sideCol.VaryFeedStreamIDs)
                {
                    _Data.VaryFeedStreamIDs.Add(name);
                }
            }
        }

        private void ConfigureMainFlowsheet()
        {
            // SetSolvingMethod assigns _ColumnBD, and SetTrayNumber sets _InternalTrayNumberDiff.
            // The feed and product steps that follow depend on both.
            SetSolvingMethod();
            SetTrayNumber(_Data.UID, true);
            SetColumnMainFlowsheetFeeds();
            SetColumnMainFlowsheetProducts();
        }

        /// <summary>
        /// Offset between data stage numbers and tray-section tray numbers for the main column: 1
        /// when a condenser exists, otherwise 0.
        /// </summary>
        private int _InternalTrayNumberDiff = 0;
        /// <summary>
        /// The tray count is the stage count minus one for a condenser and minus one for a
        /// reboiler. For example, 20 stages with both gives 18 trays and an offset of 1, so data
        /// stage 2 maps to tray 1. For a side column, both lookups throw if columnID is missing,
        /// and SideColumnTrayDiff.Add throws if the ID was already recorded.
        /// </summary>
        private void SetTrayNumber(string columnID, bool bMainTray)
        {
            HYSYSColumn hysysColObj = null;
            TraySection traySection = null;
            if (bMainTray)
            {
                hysysColObj = _Data;
                traySection= _TraySectionMainTS;
            }
            else
            {
                hysysColObj = SideColumnData[columnID];
                traySection = SideColumnTraySection[columnID];
            }
            int trayNumber = hysysColObj.stageNumber;
            int attachedDiff=0;
            if (hysysColObj.bCondenserExist)
            {
                attachedDiff = 1;
                trayNumber--;
            }
            if (hysysColObj.bReboilerExist)
            {
                trayNumber--;
            }
            traySection.NumberOfTrays=trayNumber;

            if (bMainTray)
            {
                _InternalTrayNumberDiff = attachedDiff;
            }
            else
            {
                SideColumnTrayDiff.Add(columnID, attachedDiff);
            }
  
        }
        /// <summary>
        /// Writes 5 to the backdoor enum variable only when the method is OptionReactive and the
        /// VLLE check is on; otherwise it writes 1. A failed lookup or cast is logged as a warning.
        /// </summary>
        private void SetSolvingMethod()
        {
            _ColumnBD = _Column as BackDoor;
            try
            {
                InternalRealVariable iElement = (_ColumnBD.get_BackDoorVariable("FlowSht.600:Enum.502")).Variable as InternalRealVariable;
                if (_Data.SolvingMethod == SolveMethodTypeEnum.OptionReactive && _Data.bVLLECheckOn)
                {
                    iElement.Value = 5;
                }
                else
                {
                    iElement.Value = 1;
                }
            }
            catch (Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.HYSYSConverter, WarningLevel.Warning, string.Format(string.Format(P2Globalization.GetString("SetColumnMethodFailed"), _Data.UID)));
            }        
        }

        /// <summary>
        /// Streams missing from ColumnFeeds are skipped. A feed on stage 1 with a condenser, or on
        /// the last stage with a reboiler, is only collected for later and not attached here.
        /// Stage-2 and next-to-last-stage feeds are recorded in topFeeds or bottomFeeds and still
        /// attached.
        /// </summary>
        private void SetColumnMainFlowsheetFeeds()
        {

            _ColumnBD = _Column as BackDoor;
            _MainTSBD = _TraySectionMainTS as BackDoor;
            try
            {
                if (_Data.HYSYSMainFlowsheetFeeds.Count == 0)
                {
                    return ;
                }
                List<string> topFeeds = new List<string>();
                List<string> bottomFeeds = new List<string>();
                List<string> additionalCondFeeds = new List<string>();
                List<string> additionalReboilFeeds = new List<string>();
                foreach (string key in _Data.HYSYSMainFlowsheetFeeds)
                {
                    if (_Data.ColumnFeeds.Keys.Contains(key))
                    {
                        int trayNr = _Data.ColumnFeeds[key];
                        if (trayNr == 1 && _Data.bCondenserExist)
                        {
                            additionalCondFeeds.Add(key);
                            continue;
                        }
                        if (trayNr == _Data.stageNumber && _Data.bReboilerExist)
                        {
                            additionalReboilFeeds.Add(key);
                            continue;
                        }
                        if (trayNr == 2 && _Data.bCondenserExist)
                        {
                            topFeeds.Add(key);
                        }
                        if (trayNr == _Data.stageNumber - 1 && _Data.bReboilerExist)
                        {
                            bottomFeeds.Add(key);
                        }
                        // Example: with 20 stages and a condenser, a feed on stage 10 becomes tray
                        // 9 and attaches to SeparationStages[8].
                        trayNr = trayNr - _InternalTrayNumberDiff;
                        // The same attach number keys both the stream link and the stage link,
                        // which pairs the feed with its stage.
                        _AttachNumber = GetAttachedFeedNumber(_Data.UID, _TraySectionMainTS, false);
                        _StreamBD = _Flowsheet.MaterialStreams[key] as BackDoor;
                        _ColumnBD.SendAttachObject(":Stream.500." + _AttachNumber.ToString(), _StreamBD);
                        BackDoor bdsep = _TraySectionMainTS.SeparationStages[trayNr - 1] as BackDoor;
                        _ColumnBD.SendAttachObject(":SepStage.500." + _AttachNumber.ToString(), bdsep);
                    }
                }
                // These dictionaries are keyed by column UID. A UID already present makes Add
                // throw, and the catch below logs it after any earlier feeds were already
                // attached.
                if (additionalCondFeeds.Count > 0)
                {
                    this.additionalCondenserFeeds.Add(_Data.UID, additionalCondFeeds);
                }
                if (additionalReboilFeeds.Count > 0)
                {
                    this.additionalReboilerFeeds.Add(_Data.UID, additionalReboilFeeds);
                }
                if (topFeeds.Count > 0)
                {
                    overheadFeeds.Add(_Data.UID, topFeeds);
                }
                if (bottomFeeds.Count > 0)
                {
                    this.bottomFeeds.Add(_Data.UID, bottomFeeds);
                }
            }
            catch (Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.HYSYSConverter, WarningLevel.Warning, string.Format(P2Globalization.GetString("SetFlowSheetFeedsFailed"), _Data.UID));
            }
        }
        /// <summary>
        /// Handles streams listed in ColumnProducts that are not outlets of a side stripper or side
        /// rectifier. Each tray entry of such a stream is processed separately. Condenser and
        /// reboiler stages are skipped.
        /// </summary>
        private void SetColumnMainFlowsheetProducts()
        {
            _ColumnBD = _Column as BackDoor;
            _MainTSBD = _TraySectionMainTS as BackDoor;
            try
            {
                if (_Data.HYSYSMainFlowsheetProducts.Count == 0)
                {
                    return;
                }
                foreach (string key in _Data.HYSYSMainFlowsheetProducts)
                {
                    if (_Data.ColumnProducts.Keys.Contains(key) && DrawForSideColumn(key))
                    //列的出口产品是创建物流：该物流可能是侧线物流
                    {
                        
                        Dictionary<int, TypeUnitValue> productProps = _Data.ColumnProducts[key];
                        foreach (int trayNr in productProps.Keys)
                        {
                            string strPrdLink = string.Empty;
                            string strPrdIDLink = string.Empty;
                            string strLink = string.Empty;
                            if (trayNr == 1 && _Data.bCondenserExist)
                            {
                                continue;
                            }
                            if (trayNr == _Data.stageNumber && _Data.bReboilerExist)
                            {
                                continue;
                            }
                            TypeUnitValue value = productProps[trayNr];
                            // A phase name other than V, L or W leaves strPrdLink and strPrdIDLink
                            // empty, so the attach keys would be malformed.
                            if (value.Name == "V")
                            {
                                strPrdLink = "MaterialStream.506";
                                strPrdIDLink = "SepStage.502";
                            }
                            else if (value.Name == "L")
                            {
                                strPrdLink = "MaterialStream.505";
                                strPrdIDLink = "SepStage.501";
                            }
                            else if (value.Name == "W")
                            {
                                strPrdLink = "MaterialStream.507";
                                strPrdIDLink = "SepStage.503";
                            }
                            // Stage 1 is only reached here when no condenser exists. A vapour draw
                            // there becomes the column's top vapour product instead of a tray
                            // draw.
                            if (trayNr == 1 && value.Name == "V")
                            {
                                _Column.TopVapourProduct = _Flowsheet.MaterialStreams[key] as ProcessStream;
                                continue;
                            }
                            // The last stage is only reached here when no reboiler exists. A
                            // liquid draw there becomes the bottom liquid product.
                            if (trayNr == _Data.stageNumber && value.Name == "L")
                            {
                                _Column.BtmLiquidProduct = _Flowsheet.MaterialStreams[key] as ProcessStream;
                                continue;
                            }
                            int columnTrayNr = trayNr - _InternalTrayNumberDiff;

                            _MainTSBD = _TraySectionMainTS as BackDoor;
                            _AttachNumber = GetAttachedProductNumber(_Data.UID, _TraySectionMainTS, true, value.Name);
                            strLink = ":" + strPrdLink + "." + _AttachNumber.ToString();
                            // Creates a stream with the same name inside the column flowsheet.
                            // That stream, not the main-flowsheet stream, is linked to the tray
                            // section through the phase-specific keys.
                            ProcessStream tempStream = _ColumnFlowsheet.MaterialStreams.Add(key, "")as ProcessStream;
                            _MainTSBD.SendAttachObject(strLink, tempStream);
                            BackDoor bdsep = _TraySectionMainTS.SeparationStages[columnTrayNr - 1] as BackDoor;
                            strLink = ":" + strPrdIDLink + "." + _AttachNumber.ToString();
                            _MainTSBD.SendAttachObject(strLink, bdsep);

                            // The main-flowsheet stream is then attached to the column under a
                            // second attach number. The index used is one less than the value
                            // returned.
                            _AttachNumber = GetAttachedProductNumber(_Data.UID, _TraySectionMainTS, false, "");
                            tempStream = _Flowsheet.MaterialStreams[key] as ProcessStream;
                            _ColumnBD = _Column as BackDoor;
                            _ColumnBD.SendAttachObject(":Stream.511." + (_AttachNumber - 1).ToString(), tempStream);
                        }
                    }
                }
            }
            catch (Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.HYSYSConverter, WarningLevel.Warning, string.Format(P2Globalization.GetString("SetFlowSheetProductsFailed"), _Data.UID));
            }
        }

        /// <summary>
        /// Scratch value that is overwritten by each attach step. It is only meaningful right after
        /// GetAttachedFeedNumber or GetAttachedProductNumber sets it.
        /// </summary>
        private int _AttachNumber;
        private int _internalFeedsNumber;
        private int _internalProductsNumber;
        private string method;
        /// <summary>
        /// This method is used to check whether the stream is not an outlet of a side stripper or side rectifier
        /// </summary>
        /// <param name="sName">This is the stream name</param>
        /// <returns></returns>
        private bool DrawForSideColumn(string sName)
        {
            // Side rectifiers are checked after side strippers. The first match returns false, so
            // that stream is not attached as a main-column draw.
            foreach (HYSYSColumn sideCol in _Data.SIDESTRIPPERS)
            {
                if (sideCol.OutletStreams.Contains(sName))
                {
                    return false; 
                }
            }
            foreach (HYSYSColumn sideCol in _Data.SIDERECTIFIERS)
            {
                if (sideCol.OutletStreams.Contains(sName))
                {
                    return false;
                }
            }
            return true;
        }
        #region sub flowsheet

        /// <summary>
        /// Equipment is added in this order: condenser, reboiler, pumparounds, side strippers, side
        /// rectifiers. Each step runs only when the data contains that equipment.
        /// </summary>
        private void ConfigureSubFlowsheet()
        {
            if (_Data.bCondenserExist)
            {
                SetCondenser(_Data.UID,true);
            }
            if (_Data.bReboilerExist)
            {
                SetReboiler();
            }
            if (_Data.PA.Count > 0)
            {
                SetPumparound(_Data.UID,true);
            }
            if (_Data.SIDESTRIPPERS.Count > 0)
            {
                SetSideStripper();
            }
            if (_Data.SIDERECTIFIERS.Count > 0)
            {
                SetSideRectifier();
            }
        }

        private Dictionary<string, BackDoor> SubObjColl = new Dictionary<string, BackDoor>();

        /// <summary>
        /// Keyed by side-column ID. SetTrayNumber reads the data and tray section from these for
        /// side columns and records the tray offset in SideColumnTrayDiff.
        /// </summary>
        private Dictionary<string, HYSYSColumn> SideColumnData = new Dictionary<string, HYSYSColumn>();
        private Dictionary<string, TraySection> SideColumnTraySection = new Dictionary<string, TraySection>();
        private Dictionary<string, int> SideColumnTrayDiff = new Dictionary<string, int>();

        /// <summary>
        /// Keyed by column UID and filled by SetColumnMainFlowsheetFeeds with feeds on stage 2 when
        /// a condenser exists.
        /// </summary>
        private Dictionary<string, List<string>> overheadFeeds = new Dictionary<string, List<string>>();
        /// <summary>
        /// Keyed by column UID and holds feeds on the next-to-last stage when a reboiler exists.
        /// </summary>
        private Dictionary<string, List<string>> bottomFeeds = new Dictionary<string, List<string>>();
        /// <summary>
        /// 在第一层或者最后一层添加新的物流
        /// </summary>
        private Dictionary<string, List<string>> additionalCondenserFeeds = new Dictionary<string, List<string>>();
        /// <summary>
        /// 在第一层或者最后一层添加新的物流
        /// </summary>
        private Dictionary<string, List<string>> additionalReboilerFeeds = new Dictionary<string, List<string>>();

        private Dictionary<string, BackDoor> sideTraySecBDColl = new Dictionary<string, BackDoor>();
        #region Specs and Temperature Estimate For Sided Columns

        private List<ColumnSpecification> colStrmSpecsBeVaried = new List<ColumnSpecification>();
        #endregion
        #endregion

        private Dictionary<string, int> HysysCondType = new Dictionary<string,int>();
        private Dictionary<string, List<string>> HysysCondInletStreams= new Dictionary<string,List<string>>();
        private Dictionary<string, string> HysysCondVapOutStm=new Dictionary<string,string>();
        private Dictionary<string, string> HysysCondWaterOutStm=new Dictionary<string,string>();
        private Dictionary<string, string> HysysCondHCOutStm=new Dictionary<string,string>();

        private Dictionary<string, List<string>> HysysRebInletStreams= new Dictionary<string,List<string>>();
        private Dictionary<string, string> HysysRebLiqProdStm = new Dictionary<string, string>();
         private Dictionary<string, string> HysysRebVapProdStm= new Dictionary<string,string>();

        ///////////////////////////////////////////////////////////////////////////////////////////////

        private Dictionary<string, List<IntValue>> HysysSideExchangerType = new Dictionary<string, List<IntValue>>();
        private Dictionary<string, List<IntValue>> HysysSideExchangerDrawStm = new Dictionary<string, List<IntValue>>();
        private Dictionary<string, List<IntValue>> HysysSideExchangerEnergyStm = new Dictionary<string, List<IntValue>>();
        ///////////////////////////////////////////////////////////////////////////////////////////////

        private bool bCondVDrawExist = false;
        private bool bCondLDrawExist = false;
        private bool bCondDrawAdded = false;
        private bool bRROrRefluxSpecActive = false;
        private ColumnSpecification RROrRefluxSpec;
        private bool bReboilerQExist = false;
        private Dictionary<string, string> ExportStmAndPANamePair = new Dictionary<string, string>();
        private Dictionary<string, string> ExportStmAndPADrawNamePair = new Dictionary<string, string>();
        private Dictionary<int, PumpAround> paDutyID = new Dictionary<int, PumpAround>();
        private Dictionary<int,PumpAround> paDic=new Dictionary<int,PumpAround>();

        /// <summary>
        /// Input description of the column. GetVarysInSidecolumns adds side-column vary entries to
        /// its collections.
        /// </summary>
        private HYSYSColumn _Data;
        private ColumnFlowsheet _ColumnFlowsheet;
        private ColumnOp _Column;
        private TraySection _TraySectionMainTS;
        /// <summary>
        /// Reassigned from _Column by several methods. The extractor path assigns it directly after
        /// creating the operation.
        /// </summary>
        private BackDoor _ColumnBD;
        /// <summary>
        /// BackDoor view of the main tray section, used for the product-draw links.
        /// </summary>
        private BackDoor _MainTSBD;
        /// <summary>
        /// Holds the main-flowsheet feed stream currently being attached.
        /// </summary>
        private BackDoor _StreamBD;
        
        private TraySizingUtility _tsUtility;
        private BackDoor _tsUtlBD;
        private int _specNumber;
    }
}
