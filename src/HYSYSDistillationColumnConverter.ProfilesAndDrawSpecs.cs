/*
 * Writes the converter's column data into a HYSYS column operation through back-door variable
 * paths. It attaches the fluid package to product streams, turns on VLLE mode, and sets the
 * convergence options. It then writes the pressure profile and the temperature, flow and
 * composition estimates, creates pseudo export streams, and rebuilds the column specifications.
 * Most steps run once for the main column (_Data, _TraySectionMainTS, _InternalTrayNumberDiff) and
 * then once for each side column, found by UID in SideColumnData, SideColumnTraySection and
 * SideColumnTrayDiff. A one-based stage number becomes a zero-based tray-section index by
 * subtracting the tray diff and one. Most methods catch exceptions and log a localized error, so
 * one failed step does not stop the others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Aspentech.HYSYS;

using P2Objects;

using HYSYSObjects;

using Common;
using System.Windows;

namespace HYSYSHelper
{
    //==========================================================================================================================
    /// <summary>
    /// Converts a HYSYSDistillationColumn object into an Aspen HYSYS Distillation column operation
    /// </summary>
    public partial class HYSYSDistillationColumnConverter : HYSYSObjectConverterBase, IDisposable
    {

        #region Methods
        /// <summary>
        /// Attaches the given fluid package, through ":CompList.300", to every stream in
        /// HYSYSMainFlowsheetProducts that can be found. It does this first from the main product
        /// list, then again from the outlet lists of the side columns. Both loops only touch
        /// streams that are in the main product list.
        /// </summary>
        private void SetOutletStreamFluidPkg(BackDoor fluidpackageBD)
        {
            // 找出主塔(包括VLLE Mode),单侧线操作中所有出口物料
            foreach (string streamID in _Data.HYSYSMainFlowsheetProducts)
            {
                // A product ID that GetProcessStream cannot resolve is skipped without logging, so
                // a missing stream does not abort the loop.
                ProcessStream stream = GetProcessStream(streamID);
                if (stream == null)
                    continue;

                ((BackDoor)stream).SendAttachObject(":CompList.300", fluidpackageBD);
            }

            // 找出其他侧线操作中的所有出口物料
            foreach (var Column in SideColumnData.Values)
            {
                // Each side-column value is cast to HYSYSUnitOperationBase to reach its
                // OutletStreams. Any exception here propagates to the caller, because this method
                // has no try block.
                foreach (string streamID in (Column as HYSYSUnitOperationBase).OutletStreams)
                {
                    // Side-column outlets that are not main flowsheet products are ignored. A
                    // stream that is both a main product and a side outlet gets the attach call a
                    // second time, with the same package.
                    if (!_Data.HYSYSMainFlowsheetProducts.Contains(streamID))
                        continue;
                    ProcessStream stream = GetProcessStream(streamID);
                    if (stream == null)
                        continue;

                    ((BackDoor)stream).SendAttachObject(":CompList.300", fluidpackageBD);
                }
            }
        }

        /// <summary>
        /// Sets VLLE mode
        /// </summary>
        private void SetVLLECheck()
        {
            // The whole body is guarded, so a bad back-door path or a failed cast is logged as a
            // high-level error and the conversion goes on without VLLE mode.
            try
            {
                // When the VLLE flag is off, nothing is written, not even the column-level enum,
                // so the column keeps its existing mode.
                if (!_Data.bVLLECheckOn)
                    return;

                // This also refreshes the shared _ColumnBD field. Later methods, such as the
                // composition estimates and the condenser pressure branch, read that field without
                // reassigning it, so it must be set before they run.
                _ColumnBD = (BackDoor)_Column;

                //Put the column in VLLE mode, 6.0 VLLE:
                BackDoorVariable booleanVV = _ColumnBD.get_BackDoorVariable(@"FlowSht.600:Enum.527");
                InternalRealVariable tmpVariableVLLE = (InternalRealVariable)booleanVV.Variable;
                tmpVariableVLLE.Value = 1;

                string strConstructCheck = @"FlowSht.600/ColumnStage.530.";
                // The loop starts at stage index 1 and runs to VLLECheckTrays inclusive. For
                // example, VLLECheckTrays = 3 sets the flag on ColumnStage.530.1, .2 and .3, and
                // never on index 0. A count of zero or less sets no stage flags, but the column
                // enum above is still set.
                for (int iCount = 1; iCount <= _Data.VLLECheckTrays; iCount++)
                {
                    string strTrayCheck = strConstructCheck + iCount.ToString() + @":Boolean.301";
                    BackDoorVariable VLLECheckTraysNumberBD = _ColumnBD.get_BackDoorVariable(strTrayCheck);
                    tmpVariableVLLE = (InternalRealVariable)VLLECheckTraysNumberBD.Variable;
                    tmpVariableVLLE.Value = 1;
                }
            }
            catch (Exception e)
            {
                // The caught exception is not included in the message; only the column UID is
                // logged.
                DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.High,
                    string.Format(P2Globalization.GetString("SetVLLECheckFailed"), (_Data as HYSYSUnitOperationBase).UID));
            }
        }

        /// <summary>
        /// Sets the convergence data.
        /// </summary>
        private void SetCovergenceData()
        {
            // All writes share one try, so a failure on any path skips every write after it in
            // this method.
            try
            {
                _ColumnBD = (BackDoor)_Column;

                BackDoorVariable bdvar = _ColumnBD.get_BackDoorVariable(@"FlowSht.600:Count.500.1");
                InternalRealVariable var = (InternalRealVariable)bdvar.Variable;
                // This count is written on every call, whatever the input data holds.
                var.Value = 250;

                // A tolerance of zero or less leaves the column's existing value in place, so "no
                // value" is encoded as a non-positive number.
                if (_Data.EquilTolerance > 0)
                {
                    bdvar = _ColumnBD.get_BackDoorVariable(@"FlowSht.600:ExtraData.500.4");
                    var = (InternalRealVariable)bdvar.Variable;
                    var.Value = _Data.EquilTolerance;
                }

                // Follows the same rule as the equilibrium tolerance: the value is only written
                // when it is strictly positive.
                if (_Data.HeatSpecTolerance > 0)
                {
                    bdvar = _ColumnBD.get_BackDoorVariable(@"FlowSht.600:ExtraData.500.3");
                    var = (InternalRealVariable)bdvar.Variable;
                    var.Value = _Data.HeatSpecTolerance;
                }

                // The damping factor is nullable. It is only written when the source gave one, and
                // its Value is used directly without a range check.
                if (_Data.fixingDampFactor != null)
                {
                    bdvar = _ColumnBD.get_BackDoorVariable(@"FlowSht.600:Count.500.3");
                    var = (InternalRealVariable)bdvar.Variable;
                    var.Value = _Data.fixingDampFactor.Value;
                }

                // The flash-feed flag is only ever switched on here. A false input leaves whatever
                // the column already had.
                if (_Data.bFlashFeed)
                {
                    bdvar = _ColumnBD.get_BackDoorVariable(@"FlowSht.600:Boolean.500.55");
                    var = (InternalRealVariable)bdvar.Variable;
                    var.Value = 1.0;
                }

                // This flag is set to 1 unconditionally, on every call.
                bdvar = _ColumnBD.get_BackDoorVariable(@"FlowSht.600:Boolean.500.121");
                var = (InternalRealVariable)bdvar.Variable;
                var.Value = 1.0;
            }
            catch (Exception e)
            {
                DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.High,
                    string.Format(P2Globalization.GetString("SetConvergenceToleranceFailed"), (_Data as HYSYSUnitOperationBase).UID));
            }
        }

        //-------------------------------------
        // 
        //       Pressure profile
        //-------------------------------------
        /// <summary>
        /// Sets the pressure profile.
        /// </summary>
        private void SetPressureProfile()
        {
            try
            {
                // The main column is written first with its own UID and bMainColumn = true, then
                // each side column by key. One try wraps all the calls, so an exception in one
                // column skips the side columns after it.
                this.SetPressureData((_Data as HYSYSUnitOperationBase).UID, true);
                foreach (string columnID in SideColumnData.Keys)
                    this.SetPressureData(columnID, false);
            }
            catch (Exception e)
            {
                DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.High,
                    string.Format(P2Globalization.GetString("SetPressureProfileFailed"), (_Data as HYSYSUnitOperationBase).UID));
            }
        }

        /// <summary>
        /// Sets the pressure data.
        /// </summary>
        /// <param name="columnID">The column ID.</param>
        /// <param name="bMainColumn">if set to <c>true</c> [b main column].</param>
        private void SetPressureData(string columnID, bool bMainColumn)
        {
            // Holds the key of the most recent back-door path. It is reused by the profile, top
            // and bottom sections.
            string strKeyBD = string.Empty;
            HYSYSObjects.HYSYSColumn tmp_Data;
            TraySection tmp_TraySectionMainTS;
            int i_TrayNumberDiff = 0;

            // For the main column the data, tray section and tray diff come from fields. For a
            // side column they are looked up by columnID, so all three side dictionaries must hold
            // that key or a KeyNotFoundException reaches SetPressureProfile's catch.
            if (bMainColumn)
            {
                tmp_Data = _Data;
                tmp_TraySectionMainTS = _TraySectionMainTS;
                i_TrayNumberDiff = _InternalTrayNumberDiff;
            }
            else
            {
                tmp_Data = SideColumnData[columnID];
                tmp_TraySectionMainTS = SideColumnTraySection[columnID];
                i_TrayNumberDiff = SideColumnTrayDiff[columnID];
            }

            // Profile, top and bottom pressures are read through the tray section's back door.
            // Only the condenser fallback goes through the column's _ColumnBD.
            BackDoor tmp_colTrayBD = tmp_TraySectionMainTS as BackDoor;
            //--------------------------------------
            //
            //   set the pressure through pressure profile
            //
            //--------------------------------------
            if (tmp_Data.PressureProfile.Count > 0)
            {
                foreach (int inputStage in tmp_Data.PressureProfile.Keys)
                {
                    // Stage 1 is skipped when a condenser exists, and the last stage (stageNumber)
                    // is skipped when a reboiler exists. That keeps these stages out of the
                    // tray-section index.
                    if ((inputStage == 1) && (tmp_Data.bCondenserExist) || ((inputStage == tmp_Data.stageNumber) && (tmp_Data.bReboilerExist)))
                        continue;

                    // Stage numbers are shifted into the tray section's numbering and then made
                    // zero-based. For example, stage 5 with a tray diff of 1 gives finalStage 4
                    // and the key ":Pressure.500.3".
                    int finalStage = inputStage - i_TrayNumberDiff;
                    strKeyBD = @":Pressure.500." + (finalStage - 1).ToString();

                    BackDoorVariable backVar = tmp_colTrayBD.get_BackDoorVariable(strKeyBD);
                    InternalRealVariable tmpVariable = (InternalRealVariable)backVar.Variable;
                    tmpVariable.SetValue(
                        tmp_Data.PressureProfile[inputStage].Value,
                        tmp_Data.PressureProfile[inputStage].Unit);
                }
            }

            //--------------------------------------
            // 
            //   Set the pressure through ColumnTopPressure
            // 
            //---------------------------------------
            // --- 塔顶压力 ---
            if (!object.Equals(tmp_Data.ColumnTopPressure, null))
            {
                // A top pressure goes to tray index 0. It is written after the profile loop, so it
                // overrides any profile entry that mapped to index 0.
                strKeyBD = @":Pressure.500.0";

                BackDoorVariable backVar = tmp_colTrayBD.get_BackDoorVariable(strKeyBD);
                InternalRealVariable tmpVariable = backVar.Variable as InternalRealVariable;
                tmpVariable.SetValue(
                    tmp_Data.ColumnTopPressure.Value,
                    tmp_Data.ColumnTopPressure.Unit);
            }
            // --- 仅针对主塔 ---
            else if (bMainColumn && this._Data.CondenserPressure != null)
            {
                // The condenser fallback applies only to the main column, and only when no top
                // pressure was given. It writes the pressure on column stage 0 through _ColumnBD,
                // which must already have been set by an earlier method.
                strKeyBD = @"FlowSht.600/ColumnStage.530.0:Pressure.300";
                BackDoorVariable backVar = _ColumnBD.get_BackDoorVariable(strKeyBD);

                InternalRealVariable tmpVariable = (InternalRealVariable)backVar.Variable;
                tmpVariable.SetValue(
                    _Data.CondenserPressure.Value,
                    _Data.CondenserPressure.Unit);
            }

            //--------------------------------------
            // 
            //   Set the pressure through ColumnBottomPressure
            // 
            //---------------------------------------
            // --- 塔底压力 ---
            if (!object.Equals(tmp_Data.ColumnBottomPressure, null))
            {
                // Bottom tray index = stageNumber − tray diff − 1, minus one more when a reboiler
                // exists. For example, 20 stages with diff 1 gives 18, or 17 with a reboiler. This
                // is written after the profile loop, so it overrides a profile value at the same
                // index.
                int i_FinalStage = tmp_Data.stageNumber - i_TrayNumberDiff - 1;
                if (tmp_Data.bReboilerExist)
                    i_FinalStage = i_FinalStage - 1;
                strKeyBD = @":Pressure.500." + i_FinalStage.ToString();

                BackDoorVariable backVar = tmp_colTrayBD.get_BackDoorVariable(strKeyBD);
                InternalRealVariable tmpVariable = backVar.Variable as InternalRealVariable;
                tmpVariable.SetValue(
                    tmp_Data.ColumnBottomPressure.Value,
                    tmp_Data.ColumnBottomPressure.Unit);
            }
        }

        //-------------------------------------
        // 
        //       
        //   Temp profile estimate
        //
        //-------------------------------------
        /// <summary>
        /// Sets the temperature profile estimate.
        /// </summary>
        private void SetTempProfileEstimate()
        {
            // The main column is handled first, then each side column in SideColumnData key order.
            // Each call has its own try, so one column's failure does not stop the next.
            this.SetTemperatureData(this._Data, true);
            foreach (string columnID in SideColumnData.Keys)
                this.SetTemperatureData(SideColumnData[columnID], false);
        }
        /// <summary>
        /// Sets the temperature data.
        /// </summary>
        /// <param name="columnData">The column data.</param>
        /// <param name="bMainTS">if set to <c>true</c> [b main TS].</param>
        private void SetTemperatureData(HYSYSColumn columnData, bool bMainTS)
        {
            string strKeyBD = string.Empty;
            TraySection _TSTemp;
            int _tempTrayNumberDiff;

            if (bMainTS)
            {
                _TSTemp = _TraySectionMainTS;
                _tempTrayNumberDiff = _InternalTrayNumberDiff;
            }
            else
            {
                // The side-column lookups sit outside the try below. A UID missing from
                // SideColumnTraySection or SideColumnTrayDiff therefore throws out of this method
                // uncaught instead of being logged.
                _TSTemp = SideColumnTraySection[(columnData as HYSYSUnitOperationBase).UID];
                _tempTrayNumberDiff = SideColumnTrayDiff[(columnData as HYSYSUnitOperationBase).UID];
            }

            try
            {
                // With no estimates, a low-level message is logged and nothing is written. The
                // side-column message also names the side column's identification and the main
                // column's UID.
                if (columnData.TempProfileEstimate.Count == 0)
                {
                    if (bMainTS)
                    {
                        DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.Low, string.Format(P2Globalization.GetString("NoTemperatureEstimate"),
                            (this._Data as HYSYSUnitOperationBase).UID));
                    }
                    else
                    {
                        DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.Low, string.Format(P2Globalization.GetString("NoTemperatureEstimate1"),
                            columnData.IDENTIFICATION, (columnData as HYSYSUnitOperationBase).UID, (this._Data as HYSYSUnitOperationBase).UID));
                    }
                    return;
                }

                // Temperature keys are relative to this tray-section back door, not the column's.
                BackDoor _colTrayBD = _TSTemp as BackDoor;

                foreach (int inputStage in columnData.TempProfileEstimate.Keys)
                {
                    // The condenser and reboiler stages are left out, with the same rule as the
                    // pressure profile.
                    if (inputStage == 1 && columnData.bCondenserExist)
                        continue;
                    if (inputStage == columnData.stageNumber && columnData.bReboilerExist)
                        continue;

                    // The tray index is the one-based stage minus one minus the tray diff. For
                    // example, stage 4 with diff 1 gives "SepStage.508.2:Temperature.300".
                    strKeyBD = @"SepStage.508." + (inputStage - 1 - _tempTrayNumberDiff).ToString() + @":Temperature.300";

                    BackDoorVariable backVar = _colTrayBD.get_BackDoorVariable(strKeyBD);
                    Common.DoubleValue temp = columnData.TempProfileEstimate[inputStage];

                    InternalRealVariable tmpVariable = backVar.Variable as InternalRealVariable;
                    tmpVariable.SetValue(temp.Value, temp.Unit);
                }
            }
            catch (Exception e)
            {
                DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.High,
                    string.Format(P2Globalization.GetString("SetTemperatureProfileFailed"), (columnData as HYSYSUnitOperationBase).UID));
            }
        }


        //-------------------------------------
        // 
        //       
        //   Vapor flow profile estimate
        //
        //-------------------------------------		
        /// <summary>
        /// Sets the vapor flow profile estimate.
        /// </summary>
        private void SetVaporFlowProfileEstimate()
        {
            // Runs vapor-flow estimates for the main column, then for each side column, with the
            // same per-column isolation as the temperature estimates.
            this.SetVaporFlowData(_Data, true);
            foreach (string columnID in SideColumnData.Keys)
                this.SetVaporFlowData(SideColumnData[columnID], false);
        }

        /// <summary>
        /// Sets the vapor flow data.
        /// </summary>
        /// <param name="columnData">The column data.</param>
        /// <param name="bMainTS">if set to <c>true</c> [b main TS].</param>
        private void SetVaporFlowData(HYSYSColumn columnData, bool bMainTS)
        {
            // An empty VaporFlowProfileEstimate makes the loop below write nothing, including the
            // column flow-basis variable.
            string strKeyBD = string.Empty;
            TraySection _TSTemp;
            int _tempTrayNumberDiff;

            if (bMainTS)
            {
                _TSTemp = _TraySectionMainTS;
                _tempTrayNumberDiff = _InternalTrayNumberDiff;
            }
            else
            {
                _TSTemp = SideColumnTraySection[(columnData as HYSYSUnitOperationBase).UID];
                _tempTrayNumberDiff = SideColumnTrayDiff[(columnData as HYSYSUnitOperationBase).UID];
            }

            try
            {
                BackDoor _colTrayBD = _TSTemp as BackDoor;
                // Guards the one-time write of the column-level flow basis. It is reset for each
                // column, so each column that has estimates rewrites it.
                bool bSetFlowType = false;

                foreach (int inputStage in columnData.VaporFlowProfileEstimate.Keys)
                {
                    if (inputStage == 1 && columnData.bCondenserExist)
                        continue;
                    if (inputStage == columnData.stageNumber && columnData.bReboilerExist)
                        continue;

                    // The vapor estimate key uses the same zero-based tray index as the
                    // temperature estimate, on the ":ExtraData.300" variable.
                    strKeyBD = @"SepStage.508." + (inputStage - 1 - _tempTrayNumberDiff).ToString() + @":ExtraData.300";

                    Common.TypeUnitValue vaporFlowRate = columnData.VaporFlowProfileEstimate[inputStage];
                    // The basis is taken from the Type of the first stage that is not skipped.
                    // Later stages are assumed to share it, and their own Type is ignored.
                    if (!bSetFlowType)
                    {
                        this._ColumnBD = this._Column as BackDoor;
                        InternalRealVariable tmpVariable = this._ColumnBD.get_BackDoorVariable("FlowSht.600:ExtraData.500.20").Variable as InternalRealVariable;

                        // Each Type string is mapped to a numeric code. A Type not listed here
                        // leaves the variable unchanged, but it is still marked as set.
                        switch (vaporFlowRate.Type)
                        {
                            case "M":
                                tmpVariable.Value = 3;
                                break;
                            case "WT":
                                tmpVariable.Value = 4;
                                break;
                            case "LV":
                                tmpVariable.Value = 5;
                                break;
                            case "GV":
                                tmpVariable.Value = 1023;
                                break;
                        }
                        // The liquid-flow method writes the same "ExtraData.500.20" variable, so
                        // whichever of the two runs last, for whichever column, decides the value
                        // left on the column.
                        bSetFlowType = true;
                    }

                    BackDoorVariable backVar = _colTrayBD.get_BackDoorVariable(strKeyBD);

                    InternalRealVariable tmpVariableLast = backVar.Variable as InternalRealVariable;
                    // The flow value is written with its own unit, so no unit conversion is needed
                    // here.
                    tmpVariableLast.SetValue(vaporFlowRate.Value, vaporFlowRate.Unit);
                }
            }
            catch (Exception e)
            {
                DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.High,
                    string.Format(P2Globalization.GetString("SetVaporFlowProfileFailed"), (columnData as HYSYSUnitOperationBase).UID));
            }
        }


        //-------------------------------------
        // 
        //       
        //   Liquid flow profile estimate
        //
        //-------------------------------------	
        /// <summary>
        /// Sets the liquid flow profile estimate.
        /// </summary>
        private void SetLiquidFlowProfileEstimate()
        {
            // Runs liquid-flow estimates for the main column, then for each side column. Each call
            // shares the flow-basis variable with the vapor pass.
            this.SetLiquidFlowData(_Data, true);
            foreach (string columnID in SideColumnData.Keys)
                this.SetLiquidFlowData(SideColumnData[columnID], false);
        }
        /// <summary>
        /// Sets the liquid flow data.
        /// </summary>
        /// <param name="columnData">The column data.</param>
        /// <param name="bMainTS">if set to <c>true</c> [b main TS].</param>
        private void SetLiquidFlowData(HYSYSColumn columnData, bool bMainTS)
        {
            string strKeyBD = string.Empty;
            TraySection _TSTemp;
            int _tempTrayNumberDiff;

            if (bMainTS)
            {
                _TSTemp = _TraySectionMainTS;
                _tempTrayNumberDiff = _InternalTrayNumberDiff;
            }
            else
            {
                _TSTemp = SideColumnTraySection[(columnData as HYSYSUnitOperationBase).UID];
                _tempTrayNumberDiff = SideColumnTrayDiff[(columnData as HYSYSUnitOperationBase).UID];
            }

            try
            {
                BackDoor _colTrayBD = _TSTemp as BackDoor;
                // Reset for each column. The first stage that is not skipped sets the column-level
                // basis once.
                bool bSetFlowType = false;

                foreach (int inputStage in columnData.LiquidFlowProfileEstimate.Keys)
                {
                    if (inputStage == 1 && columnData.bCondenserExist)
                        continue;
                    if (inputStage == columnData.stageNumber && columnData.bReboilerExist)
                        continue;

                    // Liquid estimates use the same tray index rule as vapor, but on
                    // ":ExtraData.303".
                    strKeyBD = @"SepStage.508." + (inputStage - 1 - _tempTrayNumberDiff).ToString() + @":ExtraData.303";

                    Common.TypeUnitValue liqFlowRate = columnData.LiquidFlowProfileEstimate[inputStage];
                    if (!bSetFlowType)
                    {
                        this._ColumnBD = this._Column as BackDoor;
                        InternalRealVariable tmpVariable = this._ColumnBD.get_BackDoorVariable("FlowSht.600:ExtraData.500.20").Variable as InternalRealVariable;

                        // This is the same mapping from Type to code as in the vapor method. A
                        // Type not listed leaves the earlier value in place.
                        switch (liqFlowRate.Type)
                        {
                            case "M":
                                tmpVariable.Value = 3;
                                break;
                            case "WT":
                                tmpVariable.Value = 4;
                                break;
                            case "LV":
                                tmpVariable.Value = 5;
                                break;
                            case "GV":
                                tmpVariable.Value = 1023;
                                break;
                        }
                        bSetFlowType = true;
                    }
                    BackDoorVariable backVar = _colTrayBD.get_BackDoorVariable(strKeyBD);
                    InternalRealVariable tmpVariableLast = backVar.Variable as InternalRealVariable;
                    tmpVariableLast.SetValue(liqFlowRate.Value, liqFlowRate.Unit);
                }
            }
            catch (Exception e)
            {
                DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.High,
                    string.Format(P2Globalization.GetString("SetLiquidFlowProfileFailed"), (columnData as HYSYSUnitOperationBase).UID));
            }
        }

        //-------------------------------------
        // 
        //       
        //   Liquid phase composition profile estimate
        //
        //-------------------------------------	
        /// <summary>
        /// Sets the liquid phase composition profile estimate.
        /// </summary>
        private void SetLiqPhaseCompositionProfileEstimate()
        {
            // Runs liquid composition estimates for the main column, then for each side column.
            this.SetLiqPhaseCompositionData(_Data, true);
            foreach (string columnID in SideColumnData.Keys)
                this.SetLiqPhaseCompositionData(SideColumnData[columnID], false);
        }
        /// <summary>
        /// Sets the liq phase composition data.
        /// </summary>
        /// <param name="columnData">The column data.</param>
        /// <param name="bMainTS">if set to <c>true</c> [b main TS].</param>
        private void SetLiqPhaseCompositionData(HYSYSColumn columnData, bool bMainTS)
        {
            string strKeyBD = string.Empty;
            TraySection _TSTemp;
            int _tempTrayNumberDiff;

            if (bMainTS)
            {
                _TSTemp = _TraySectionMainTS;
                _tempTrayNumberDiff = _InternalTrayNumberDiff;
            }
            else
            {
                _TSTemp = SideColumnTraySection[(columnData as HYSYSUnitOperationBase).UID];
                _tempTrayNumberDiff = SideColumnTrayDiff[(columnData as HYSYSUnitOperationBase).UID];
            }

            try
            {
                BackDoor _colTrayBD = _TSTemp as BackDoor;
                // This uses _ColumnBD as already set by an earlier method, not the column itself.
                // It selects which phase the following mole fractions are read as: 1 here, 0 in
                // the vapor method.
                BackDoorVariable backVar = this._ColumnBD.get_BackDoorVariable(@"FlowSht.600:Index.500.4");
                InternalRealVariable tmpVariable = backVar.Variable as InternalRealVariable;
                // The phase selector is written before checking for estimates, so it changes even
                // when no composition is written.
                tmpVariable.Value = 1;

                foreach (int inputStage in columnData.LiqPhaseCompositionProfileEstimate.Keys)
                {
                    if (inputStage == 1 && columnData.bCondenserExist)
                        continue;
                    if (inputStage == columnData.stageNumber && columnData.bReboilerExist)
                        continue;

                    // Each stage holds a map from one-based component number to mole fraction.
                    strKeyBD = "SepStage.508." + (inputStage - 1 - _tempTrayNumberDiff).ToString();
                    Dictionary<int, double> tmp = columnData.LiqPhaseCompositionProfileEstimate[inputStage];
                    foreach (int id in tmp.Keys)
                    {
                        string strFinalKeyBD = string.Empty;
                        // Component numbers become zero-based indexes. For example, stage 3 with
                        // diff 0 and component 2 gives "SepStage.508.2:MoleFraction.301.1".
                        strFinalKeyBD = strKeyBD + @":MoleFraction.301." + (id - 1).ToString();
                        double dTemp = tmp[id];

                        BackDoorVariable backVarLast = _colTrayBD.get_BackDoorVariable(strFinalKeyBD);
                        InternalRealVariable tmpVariableLast = backVarLast.Variable as InternalRealVariable;
                        // Fractions are written raw, with no unit and no normalisation, so the
                        // caller's values must already be fractions.
                        tmpVariableLast.Value = dTemp;
                    }
                }
            }
            catch (Exception e)
            {
                DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.High,
                    string.Format(P2Globalization.GetString("SetLiquidPhaseCompositionProfiledFailed"), (columnData as HYSYSUnitOperationBase).UID));
            }
        }


        //-------------------------------------
        // 
        //       
        //   Vap phase composition profile estimate
        //
        //-------------------------------------	
        /// <summary>
        /// Sets the vap phase composition profile estimate.
        /// </summary>
        private void SetVapPhaseCompositionProfileEstimate()
        {
            // Runs vapor composition estimates for the main column, then for each side column.
            this.SetVapPhaseCompositionData(_Data, true);
            foreach (string columnID in SideColumnData.Keys)
                this.SetVapPhaseCompositionData(SideColumnData[columnID], false);
        }

        /// <summary>
        /// Sets the vap phase composition data.
        /// </summary>
        /// <param name="columnData">The column data.</param>
        /// <param name="bMainTS">if set to <c>true</c> [b main TS].</param>
        private void SetVapPhaseCompositionData(HYSYSColumn columnData, bool bMainTS)
        {
            string strKeyBD = string.Empty;
            TraySection _TSTemp;
            int _tempTrayNumberDiff;

            if (bMainTS)
            {
                _TSTemp = _TraySectionMainTS;
                _tempTrayNumberDiff = _InternalTrayNumberDiff;
            }
            else
            {
                _TSTemp = SideColumnTraySection[(columnData as HYSYSUnitOperationBase).UID];
                _tempTrayNumberDiff = SideColumnTrayDiff[(columnData as HYSYSUnitOperationBase).UID];
            }

            try
            {
                BackDoor _colTrayBD = _TSTemp as BackDoor;

                BackDoorVariable backVar = this._ColumnBD.get_BackDoorVariable(@"FlowSht.600:Index.500.4");
                InternalRealVariable tmpVariable = backVar.Variable as InternalRealVariable;
                // Sets the shared phase selector to 0 before the vapor fractions. The liquid
                // method sets it to 1, so the value left on the column is the one from the last
                // call.
                tmpVariable.Value = 0;

                foreach (int inputStage in columnData.VapPhaseCompositionProfileEstimate.Keys)
                {
                    if (inputStage == 1 && columnData.bCondenserExist)
                        continue;
                    if (inputStage == columnData.stageNumber && columnData.bReboilerExist)
                        continue;

                    strKeyBD = "SepStage.508." + (inputStage - 1 - _tempTrayNumberDiff).ToString();
                    Dictionary<int, double> tmp = columnData.VapPhaseCompositionProfileEstimate[inputStage];

                    foreach (int id in tmp.Keys)
                    {
                        string strFinalKeyBD = string.Empty;
                        // This follows the same key rule as the liquid method, but on
                        // ":MoleFraction.300". For example, component 1 on tray index 0 gives
                        // "SepStage.508.0:MoleFraction.300.0".
                        strFinalKeyBD = strKeyBD + @":MoleFraction.300." + (id - 1).ToString();
                        double dTemp = tmp[id];

                        BackDoorVariable backVarLast = _colTrayBD.get_BackDoorVariable(strFinalKeyBD);

                        InternalRealVariable tmpVariableLast = backVarLast.Variable as InternalRealVariable;
                        tmpVariableLast.Value = dTemp;
                    }
                }
            }
            catch (Exception e)
            {
                DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.High,
                    string.Format(P2Globalization.GetString("SetLiquidPhaseCompositionProfiledFailed"), (columnData as HYSYSUnitOperationBase).UID));
            }
        }
        /// <summary>
        /// Sets the export pseudo stream data.
        /// </summary>
        private void SetExportPseudoStreamData()
        {
            // One counter is shared by reference through every column's export. ExportStreamHelper
            // can then number export stages in sequence across the main and side columns, rather
            // than restarting for each column.
            int iExportCount = 0;
            // The main column is exported first, then each side column, in SideColumnData key
            // order. That order fixes which exports get the lower counter values.
            this.ExportPseudoStream((_Data as HYSYSUnitOperationBase).UID, true, ref iExportCount);
            foreach (string columnID in SideColumnData.Keys)
                this.ExportPseudoStream(columnID, false, ref iExportCount);
        }

        /// <summary>
        /// Export pseudo stream, HYSYS seems to want incrementing unique stage numbers.
        /// So mulitple export streams from multiple distillation columns has to have unique stage number.
        /// We add an internal stage number diff for the side column to make the final export stage number
        /// unique to each column.
        /// </summary>
        /// <param name="columnID">The column ID.</param>
        /// <param name="bMainTS">if set to <c>true</c> [b main TS].</param>
        /// <param name="iExportCount"></param>
        private void ExportPseudoStream(string columnID, bool bMainTS, ref int iExportCount)
        {
            // Chooses the main or side column data, tray section and tray diff. Then it walks the
            // six export dictionaries in a fixed order: net liquid, net vapor, total liquid, total
            // vapor, pump-around liquid and pump-around vapor.
            HYSYSColumn _DataTemp = null;
            TraySection _TSTemp = null;
            int iFinalStage;
            _ColumnBD = _Column as BackDoor;

            string strKeyBD = string.Empty;
            int _tempTrayNumberDiff = 0;
            string streamName = string.Empty;
            // These phase arguments are always reassigned before use; the −1 start values never
            // reach ExportStreamHelper.
            double phase1 = -1;
            double phase2 = -1;

            if (bMainTS)
            {
                _DataTemp = _Data;
                _TSTemp = _TraySectionMainTS;
                _tempTrayNumberDiff = _InternalTrayNumberDiff;
            }
            else
            {
                _DataTemp = SideColumnData[columnID];
                _TSTemp = SideColumnTraySection[columnID];
                _tempTrayNumberDiff = SideColumnTrayDiff[columnID];
            }

            try
            {

                _ColumnBD = _Column as BackDoor;
                // This is a snapshot of stream names taken once. Streams added later in this
                // method are not in it, so later name checks do not see them.
                String[] existStreamNames = (String[])_Flowsheet.Streams.Names;

                // The column's last stage in the same shifted numbering as the export stages. For
                // example, 20 stages with diff 2 gives 18.
                int pivotStage = _DataTemp.stageNumber - _tempTrayNumberDiff;

                if (_DataTemp.ExportNetLiquidFlow.Count > 0)
                {
                    // This is the NET liquid flow going to the next stage below
                    // 下采出 (下流液体)
                    foreach (string netLiquidName in _DataTemp.ExportNetLiquidFlow.Keys)
                    {
                        // A free name is used as is. A name that already exists gets a pseudo
                        // stream named, for example, "Export_C1_NET_L_S5" for column C1 and stream
                        // S5, and that pseudo stream is later joined to S5 by a valve.
                        if (!existStreamNames.Contains(netLiquidName))
                            streamName = netLiquidName;
                        else
                            streamName = @"Export_" + columnID + "_NET_L_" + netLiquidName;
                        // Each export's stage number is shifted by the same tray diff as
                        // pivotStage, so both use one numbering.
                        iFinalStage = _DataTemp.ExportNetLiquidFlow[netLiquidName] - _tempTrayNumberDiff;

                        phase1 = 2; // phase1 liquid
                        // Net exports pass 0 as the second phase argument. Total exports below
                        // pass 1.
                        phase2 = 0;

                        // The condenser and reboiler flags are passed through so the helper can
                        // place the stage relative to pivotStage.
                        ExportStreamHelper(
                            columnID, _TSTemp, streamName, ref iExportCount, iFinalStage,
                            false, phase1, phase2, pivotStage, _DataTemp.bCondenserExist, _DataTemp.bReboilerExist);

                        // net stream export a pseudo stream, that must set a valve for it to become a product stream
                        if (existStreamNames.Contains(netLiquidName))
                            AddValveForExportStream(streamName, netLiquidName);
                    }
                }

                // Net vapor follows the net-liquid steps, with "_NET_V_" in the fallback name and
                // vapor as phase1.
                if (_DataTemp.ExportNetVaporFlow.Count > 0)
                {
                    // This the the NET vapor flow going to the next stage up
                    foreach (string netVaporName in _DataTemp.ExportNetVaporFlow.Keys)
                    {
                        if (!existStreamNames.Contains(netVaporName))
                            streamName = netVaporName;
                        else
                            streamName = @"Export_" + columnID + "_NET_V_" + netVaporName;
                        iFinalStage = _DataTemp.ExportNetVaporFlow[netVaporName] - _tempTrayNumberDiff;

                        phase1 = 1; // phase1 vapor
                        phase2 = 0;

                        ExportStreamHelper(
                            columnID, _TSTemp, streamName, ref iExportCount, iFinalStage,
                            false, phase1, phase2, pivotStage, _DataTemp.bCondenserExist, _DataTemp.bReboilerExist);

                        // net stream export a pseudo stream, that must set a valve for it to become a product stream
                        if (existStreamNames.Contains(netVaporName))
                            AddValveForExportStream(streamName, netVaporName);
                    }
                }

                // Total liquid follows the same pattern, with "_TOTAL_L_" in the fallback name and
                // 1 as the second phase argument.
                if (_DataTemp.ExportTotalLiquidFlow.Count > 0)
                {
                    // 总抽出 (回流液体)
                    foreach (string totalLiquidName in _DataTemp.ExportTotalLiquidFlow.Keys)
                    {
                        if (!existStreamNames.Contains(totalLiquidName))
                            streamName = totalLiquidName;
                        else
                            streamName = @"Export_" + columnID + "_TOTAL_L_" + totalLiquidName;
                        iFinalStage = _DataTemp.ExportTotalLiquidFlow[totalLiquidName] - _tempTrayNumberDiff;

                        phase1 = 2; // phase1 liquid
                        phase2 = 1;

                        ExportStreamHelper(
                            columnID, _TSTemp, streamName, ref iExportCount, iFinalStage,
                            false, phase1, phase2, pivotStage, _DataTemp.bCondenserExist, _DataTemp.bReboilerExist);

                        // total stream export a pseudo stream, that must set a valve for it to become a product stream
                        if (existStreamNames.Contains(totalLiquidName))
                            AddValveForExportStream(streamName, totalLiquidName);
                    }
                }

                // Total vapor closes the fixed-stage exports, with "_TOTAL_V_" in the fallback
                // name.
                if (_DataTemp.ExportTotalVaporFlow.Count > 0)
                {
                    foreach (string totalVaporName in _DataTemp.ExportTotalVaporFlow.Keys)
                    {
                        if (!existStreamNames.Contains(totalVaporName))
                            streamName = totalVaporName;
                        else
                            streamName = @"Export_" + columnID + "_TOTAL_V_" + totalVaporName;
                        iFinalStage = _DataTemp.ExportTotalVaporFlow[totalVaporName] - _tempTrayNumberDiff;

                        phase1 = 1; // phase1 vapor
                        phase2 = 1;

                        ExportStreamHelper(
                            columnID, _TSTemp, streamName, ref iExportCount, iFinalStage,
                            false, phase1, phase2, pivotStage, _DataTemp.bCondenserExist, _DataTemp.bReboilerExist);

                        // total stream export a pseudo stream, that must set a valve for it to become a product stream
                        if (existStreamNames.Contains(totalVaporName))
                            AddValveForExportStream(streamName, totalVaporName);
                    }
                }

                // Pump-around exports create no pseudo stream. They switch on a flag on the
                // pump-around sub-object, then link its draw stream to the product through a
                // valve.
                if (_DataTemp.ExportPumpAroundLiquidFlow.Count > 0)
                {
                    foreach (string streamid in _DataTemp.ExportPumpAroundLiquidFlow.Keys)
                    {
                        // The stream ID is mapped to a sub-object name through
                        // ExportStmAndPANamePair. A missing key throws, and the catch then
                        // abandons this column's remaining exports.
                        BackDoorVariable backVarLast = SubObjColl[ExportStmAndPANamePair[streamid]].get_BackDoorVariable(@":Boolean.400");
                        InternalRealVariable tmpVariableLast = backVarLast.Variable as InternalRealVariable;
                        tmpVariableLast.Value = 1;

                        // The valve inlet is the draw name mapped for this stream. Unlike the
                        // exports above, the valve is added whether or not the product name
                        // already existed.
                        streamName = this.ExportStmAndPADrawNamePair[streamid];

                        // create converting stream if the stream in the flowsheet object not exist in the view
                        if (!existStreamNames.Contains(streamid))
                            _Flowsheet.MaterialStreams.Add(streamid, string.Empty);
                        // When the product stream was not in the snapshot, it is created first so
                        // the valve has an outlet to connect to.
                        AddValveForExportStream(streamName, streamid);
                    }
                }

                if (_DataTemp.ExportPumpAroundVaporFlow.Count > 0)
                {
                    foreach (string streamid in _DataTemp.ExportPumpAroundVaporFlow.Keys)
                    {
                        BackDoorVariable backVarLast = SubObjColl[ExportStmAndPANamePair[streamid]].get_BackDoorVariable(@":Boolean.400");
                        InternalRealVariable tmpVariableLast = backVarLast.Variable as InternalRealVariable;
                        tmpVariableLast.Value = 1;

                        streamName = this.ExportStmAndPADrawNamePair[streamid];

                        // create converting stream if the stream in the flowsheet object not exist in the view
                        if (!existStreamNames.Contains(streamid))
                            _Flowsheet.MaterialStreams.Add(streamid, string.Empty);
                        // Same steps as the pump-around liquid branch, for vapor pump-arounds.
                        AddValveForExportStream(streamName, streamid);
                    }
                }
            }
            catch (Exception e)
            {
                // Only the column ID is logged; exports already made before the failure stay in
                // the flowsheet.
                DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.High, string.Format(P2Globalization.GetString("SetExportPseudoStreamFailed"), columnID));
            }
        }

        //-------------------------------------
        // 
        //      规范 （DOF = 0）
        //
        //-------------------------------------
        /// <summary>
        /// Adds the column specification.
        /// </summary>
        private void AddColumnSpecification()
        {
            // All existing specs are removed first, so running this again rebuilds the set from
            // scratch instead of adding to it.
            _ColumnFlowsheet.Specifications.RemoveAll();
            this.AddReboilerSpec();
            this.AddPumparoundspec();
            this.AddDutySpec();
            this.AddHeatLossGainSpec();
            this.AddLocalSpec();
            this.AddLocalDefine();
            // Product flow specs are added after this call and after the duty, local and
            // pump-around specs. DrawFlowrateSpecGeneral reads DegreesOfFreedom, so that value
            // must already reflect the earlier specs.
            ReAnalyzeActiveOfVarySpec();
            this.SetProductFlowrateSpec();
            this.AddGlobalSpec();
            this.AddGlobalDefine();
            // A reflux or reflux-ratio spec is added last, and only when estimates exist and no
            // such spec was created by the steps above.
            if (_Data.bRROrRefluxEstExist && RROrRefluxSpec == null)
            {
                AddRefluxOrRRSpec();
            }
        }

        //-------------------------------------
        // 
        //      主侧线物料流率规范
        //
        //-------------------------------------
        /// <summary>
        /// Sets the product flowrate spec.
        /// </summary>
        private void SetProductFlowrateSpec()
        {
            // Main-column draws that feed side columns are handled first. Then come the main
            // column's own products, and then each side column's products.
            this.AddMainColumnDrawToSideColumnProdSpec();
            // false selects the main-column filter in AddProductFlowrateSpec, which keeps only
            // main flowsheet products.
            this.AddProductFlowrateSpec(this._Data, false);
            foreach (string columnID in SideColumnData.Keys)
                this.AddProductFlowrateSpec(SideColumnData[columnID], true);
        }

        /// <summary>
        /// Goal is avoid 2 duplicate spec for 1 side column draw stream.
        /// </summary>
        private void AddMainColumnDrawToSideColumnProdSpec()
        {
            try
            {
                // With no side columns, every main-column product is handled by
                // AddProductFlowrateSpec instead.
                if (this.SideColumnData.Count == 0)
                    return;

                foreach (string streamID in this._Data.ColumnProducts.Keys)
                {
                    // Main flowsheet products are skipped here because the main-column pass
                    // handles them. What remains are internal draws.
                    if (this._Data.HYSYSMainFlowsheetProducts.Contains(streamID))
                        continue;

                    // A stream that already has a spec is skipped, so one draw does not end up
                    // with two specs.
                    if (this.IsDuplicateOfSpec(streamID))
                        continue;

                    // Adds a rate spec for the internal draw.
                    this.DrawFlowrateSpecGeneral(this._Data, streamID, true);
                }
            }
            catch (System.Exception ex)
            {
                DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.High, string.Format(P2Globalization.GetString("AddProduct2SideColumnFlowSpecificationFailed"),
                    (this._Data as HYSYSUnitOperationBase).UID));
            }
        }
        /// <summary>
        /// Adds the product flowrate spec.
        /// </summary>
        /// <param name="columnData">The column data.</param>
        /// <param name="bSideCol">if set to <c>true</c> [b side col].</param>
        private void AddProductFlowrateSpec(HYSYSColumn columnData, bool bSideCol)
        {
            try
            {
                // A column with no products adds nothing. One try covers the loop, so a failure
                // skips that column's remaining products.
                if (columnData.ColumnProducts.Count > 0)
                {
                    foreach (string streamID in columnData.ColumnProducts.Keys)
                    {
                        // For side columns, a product that is also a main-column feed is skipped,
                        // since it is the same stream seen from the main column.
                        if (bSideCol && this._Data.ColumnFeeds.Keys.Contains(streamID))

                            continue;

                        // For the main column, only products that leave to the main flowsheet are
                        // specified. Internal draws were handled by
                        // AddMainColumnDrawToSideColumnProdSpec.
                        if (!bSideCol && !_Data.HYSYSMainFlowsheetProducts.Contains(streamID))
                            continue;

                        // Checks for an existing spec again, so a stream reached through more than
                        // one pass gets a single spec.
                        if (!this.IsDuplicateOfSpec(streamID))
                        {
                            this.DrawFlowrateSpecGeneral(columnData, streamID, false);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.High, string.Format(P2Globalization.GetString("AddProduct2SideColumnFlowSpecificationFailed"),
                    (columnData as HYSYSUnitOperationBase).UID));
            }
        }
        /// <summary>
        /// If there already has 1 reflux pump around, and prod of this pump around.
        /// HYSYS would add one summary spec, we must avoid duplicate record this spec.
        /// </summary>
        /// <param name="columnData"></param>
        /// <param name="streamID"></param>
        /// <param name="bSideDraw"></param>
        private void DrawFlowrateSpecGeneral(HYSYSColumn columnData, string streamID, bool bSideDraw)
        {
            // Only 1 item in the dict for each streamID.
            var ItemDict = columnData.ColumnProducts[streamID];
            // Set when a top liquid draw with a positive rate exists. It is only searched when
            // both condenser liquid and vapor draws exist.
            bool bTopLiquidDrawFound = false;
            //plateNumber is the tray #
            foreach (int plateNumber in ItemDict.Keys)
            {
                // On plate 1 with both condenser draws present, all products are scanned for a top
                // liquid draw.
                if ((plateNumber == 1) && (this.bCondLDrawExist == true) && (this.bCondVDrawExist == true))
                {
                    foreach (string id in columnData.ColumnProducts.Keys)
                    {
                        Dictionary<int, Common.TypeUnitValue> temp = columnData.ColumnProducts[id];
                        // Only products whose first key is plate 1 are checked, and their value is
                        // read at that same plate.
                        if (temp.Keys.First<int>() == 1)
                        {
                            Common.TypeUnitValue flowTempPlatenNo = temp[plateNumber];
                            // Names V, W and L2 are excluded, so any other top draw with a
                            // positive rate counts as the top liquid draw.
                            if ((flowTempPlatenNo.Name != "V") && (flowTempPlatenNo.Name != "W") && (flowTempPlatenNo.Name != "L2") && (flowTempPlatenNo.Value > 0))
                            {
                                bTopLiquidDrawFound = true;
                                break;
                            }
                        }
                    }
                }
                Common.TypeUnitValue flow = ItemDict[plateNumber];
                // Null, zero or negative flows and W draws get no spec at all.
                if ((!object.Equals(flow, null)) && (flow.Value > 0) && (flow.Name != "W"))
                {

                    bool spec = true;
                    // When the column already has zero degrees of freedom, the solver variable is
                    // switched to 0 and DegreesOfFreedom is read again. If it is still 0, the spec
                    // is added inactive. The variable is set back to 1 afterwards.
                    if (this._ColumnFlowsheet.DegreesOfFreedom == 0)
                    {
                        InternalRealVariable OnActive = (_Flowsheet as BackDoor).get_BackDoorVariable(@"SolverObject.400:Attribute.300").Variable as InternalRealVariable;
                        OnActive.Value = 0;
                        if (this._ColumnFlowsheet.DegreesOfFreedom == 0)
                        {
                            // 不需要指定
                            spec = false;
                        }

                        OnActive.Value = 1;
                    }
                    else if (_Data.VaryDrawStreamIDs.Contains(streamID) || _Data.VaryFeedStreamIDs.Contains(streamID))
                    {
                        // Draws and feeds listed as varied keep their spec inactive, since their
                        // rate is left free.
                        spec = false;
                    }
                    else if (((plateNumber == 1) && (flow.Name == "L")) || (flow.Name == "L1"))
                    {
                        // A top L draw or any L1 draw is always specified actively.
                        spec = true;
                    }
                    else if ((plateNumber == 1) && (flow.Name == "V") && (bTopLiquidDrawFound == true))
                    {
                        // When a top liquid draw was found, the top vapor draw is made inactive,
                        // so both top products are not fixed.
                        spec = false;
                    }
                    else
                    {
                        // Any other case defers to IsProductDrawSpecActive for this stream and
                        // plate.
                        spec = this.IsProductDrawSpecActive(columnData, streamID, plateNumber);
                    }

                    Common.DoubleValue tmpDouble = new Common.DoubleValue(flow.Unit, flow.Value);
                    // When the rate is converted to a mole basis, the Type is changed to "M" so
                    // the spec records the same basis as the converted value.
                    if (this.ConvertedGVValueToMoleValue(flow.Name, flow.Type, ref tmpDouble))
                        flow.Type = "M";
                    // The spec is added under this column's UID, with the active flag decided
                    // above.
                    this.ColumnDrawRateSpec((columnData as HYSYSUnitOperationBase).UID, streamID, flow.Type,
                        tmpDouble, spec, false);
                }
            }
        }


        //-------------------------------------
        // 
        //      热流规范
        //
        //-------------------------------------
        /// <summary>
        /// Adds the reboiler spec.
        /// </summary>
        public void AddReboilerSpec()
        {
            // Reboiler temperature specs are set for the main column first, then for each side
            // column. Each call has its own try.
            this.SetReboilerSpec(this._Data);
            foreach (string columnID in SideColumnData.Keys)
                this.SetReboilerSpec(SideColumnData[columnID]);
        }

        /// <summary>
        /// Sets the reboiler spec.
        /// </summary>
        /// <param name="columnData">The column data.</param>
        private void SetReboilerSpec(HYSYSColumn columnData)
        {

            try
            {

                // A column without a reboiler gets no reboiler spec.
                if (!columnData.bReboilerExist)
                    return;

                bool spec = false;

                // Only a pump-around reboiler makes the temperature spec active. Other reboiler
                // types get it as an inactive spec.
                if (columnData.ReboilerType == HYSYSReboilerTypeEnum.Pump_around)
                {
                    spec = true;
                }

                // With no reboiler temperature given, nothing is added, even for a pump-around
                // reboiler.
                if (!object.Equals(columnData.ReboilerTemperature, null))
                {
                    // The spec is placed on stageNumber itself, the column's last stage, with no
                    // tray-diff shift.
                    this.ColumnTemperatureSpec((columnData as HYSYSUnitOperationBase).UID, columnData.stageNumber,
                        columnData.ReboilerTemperature, spec);
                }
            }
            catch (Exception e)
            {
                DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.High, string.Format(P2Globalization.GetString("AddReboilerSpecificationFailed"),
                    (columnData as HYSYSUnitOperationBase).UID));
            }
        }
        //-------------------------------------
        // 
        //      Pumparound规范
        //
        //-------------------------------------
        /// <summary>
        /// Adds the pumparoundspec.
        /// </summary>
        private void AddPumparoundspec()
        {
            // Pump-around specs are set for the main column first, then for each side column in
            // key order.
            this.SetPumparoundSpec(this._Data);
            foreach (string columnID in SideColumnData.Keys)
                this.SetPumparoundSpec(SideColumnData[columnID]);
        }
        #endregion
    }
}
