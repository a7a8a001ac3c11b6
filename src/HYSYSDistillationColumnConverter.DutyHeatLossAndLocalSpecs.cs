/*
 * Converts a column's pumparound, stage duty, heat loss/gain and local (reflux and ratio)
 * specifications into HYSYS column specs, passing each result to the ColumnPumpAroundSpec,
 * ColumnDutySpec and related helpers. Each Add method runs its Set method on the main column data
 * `_Data` first and then on every side column in `SideColumnData`. SetPumparoundSpec fills
 * `paDutyID` with the stages whose duty belongs to a pumparound, and SetDutySpec skips those
 * stages, so pumparounds must be converted before duties. Each Set method catches any exception
 * and logs one high-level error, which stops the rest of that column's specs of that kind.
 */
namespace HYSYSHelper
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Aspentech.HYSYS;
    using Common;
    using HYSYSObjects;
    using P2Objects;

    public partial class HYSYSDistillationColumnConverter:HYSYSObjectConverterBase,IDisposable
    {
        /// <summary>
        /// Gives each pumparound at most two active specs, counted in iSpecExist, with Rate and
        /// Return Vf taking the first places. A DT, ReturnT or Duty spec that arrives once two are
        /// counted is still added, but with bConverged false, and that flag stays false for the
        /// rest of that pumparound.
        /// </summary>
        private void SetPumparoundSpec(HYSYSObjects.HYSYSColumn columnData)
        {
            if (columnData.PA.Count == 0)
            {
                return;
            }

            try
            {
                var stageID = new List<int>();
                foreach (var pa in columnData.PA)
                {
                    // check if the following specification exists or not
                    var iSpecExist = 0;
                    var bConverged = true;

                    // Get original tray No
                    var sourceTray = pa.SourceTrayNo;
                    var targetTray = pa.TargetTrayNo;

                    // HYSYS number the tray from 1 to column stage number
                    sourceTray = sourceTray - _InternalTrayNumberDiff;
                    targetTray = targetTray - _InternalTrayNumberDiff;

                    var sKeyPA = string.Empty;
                    var sNamePA = columnData.UID;
                    // Builds the spec name and key. With UID "C1", no name, shifted source 5 and
                    // target 3, the name is "C1_PA_3" and the key is "C1_PA_5_TO_3". With name
                    // "P1", they are "C1_P1" and "C1_PA_P1".
                    if (string.IsNullOrEmpty(pa.Name))
                    {
                        sNamePA = sNamePA + "_PA_" + targetTray.ToString();
                        sKeyPA = columnData.UID + "_PA_" + sourceTray.ToString() + "_TO_" + targetTray.ToString();
                    }
                    else
                    {   
                        sNamePA = sNamePA + "_" + pa.Name;
                        sKeyPA = columnData.UID + "_PA_" + pa.Name;
                    }
                    if (pa.PumparoundRate != null)
                    {
                        var paRate =new DoubleValue(pa.PumparoundRate.Unit,pa.PumparoundRate.Value);
                        // When the rate can be converted to a mole basis, the rate type on the
                        // pumparound object itself is changed to "M", so the spec is sent with the
                        // converted value and mole type.
                        if ( ConvertedGVValueToMoleValue( pa.DrawPhase,pa.PumparoundRate.Type, ref paRate))
                        {
                            pa.PumparoundRate.Type = "M";
                        }
                        ColumnPumpAroundSpec(columnData.UID, sNamePA, sKeyPA, "Rate", pa.PumparoundRate.Type, paRate, bConverged);
                        iSpecExist++;
                    }

                    if (pa.ReturnStreamLiqFrac != null)
                    {
                        // The input holds the return stream's liquid fraction, while the spec
                        // takes its vapour fraction, so a liquid fraction of 0.8 is sent as 0.2.
                        ColumnPumpAroundSpec(columnData.UID, sNamePA, sKeyPA, "Return Vf", string.Empty,new DoubleValue(string.Empty,1.0- pa.ReturnStreamLiqFrac.Value), bConverged);
                        iSpecExist = iSpecExist + 1;
                    }

                    if (pa.ReturnStreamTempChange != null)
                    {
                        // Once Rate and Return Vf fill both places, this DT spec is added as not
                        // converged. Otherwise it takes a place and stays active.
                        if (iSpecExist == 2)
                        {
                            bConverged = false;
                        }
                        else
                        {
                            iSpecExist++;
                        }

                        ColumnPumpAroundSpec(columnData.UID, sNamePA, sKeyPA, "DT", string.Empty, pa.ReturnStreamTempChange, bConverged);
                    }
                    
                    if (pa.ReturnStreamTemp !=null)
                    {
                        // Same counting as DT: with Rate plus DT already counted, ReturnT is added
                        // but marked not converged.
                        if (iSpecExist == 2)
                        {
                            bConverged = false;
                        }
                        else
                        {
                            iSpecExist++;
                        }

                        ColumnPumpAroundSpec(columnData.UID, sNamePA, sKeyPA, "ReturnT", string.Empty, pa.ReturnStreamTemp, bConverged);
                    }

                    // stageID is passed by reference, and only its last entry is read afterwards
                    // as the stage index for this pumparound's duty.
                    var dutyValue = GetDutySpecValueByStage(columnData, pa.TargetTrayNo, ref stageID);
                    // Records the stage whose duty belongs to this pumparound, even when that duty
                    // is zero, so SetDutySpec never converts it a second time as a plain stage
                    // duty.
                    if (dutyValue!= null && stageID.Last()>-1)
                    {
                        paDutyID.Add(stageID.Last(), pa);
                    }

                    // A zero duty is not converted here. Because dutyValue is not null, the
                    // default DT fallback below is also skipped.
                    if (dutyValue !=null && dutyValue.Value !=0.0)
                    {
                        int stageIndex = stageID.Last();
                        if (iSpecExist == 2)
                        {
                            bConverged = false;
                        }
                        else
                        {
                            //find stage number
                            if (stageIndex<= -1)
                            {
                                // No valid stage index means no duty spec, and `continue` also
                                // skips the DT fallback for this pumparound.
                                continue;
                            }
                            // Whether the duty is active comes from IsActiveDutyspec, keyed by the
                            // stage index text and the duty name, instead of from the spec count.
                            bConverged = IsActiveDutyspec(stageIndex.ToString(), dutyValue.Name);
                        }
                        var dutyValueobj = new DoubleValue(dutyValue.Unit, dutyValue.Value);                      
                        ColumnPumpAroundSpec(columnData.UID, sNamePA, sKeyPA, "Duty", string.Empty, dutyValueobj, bConverged);                        
                    }

                    // When fewer than two specs were counted and no duty was found, an active DT
                    // of 0 C is added as a default. For example, a pumparound with only a Rate
                    // gets Rate plus DT = 0.
                    if (iSpecExist < 2 && dutyValue == null)
                    {
                        ColumnPumpAroundSpec(columnData.UID, sNamePA, sKeyPA, "DT", string.Empty, new DoubleValue("C", 0.0), true);
                    }
                }
            }
            catch (Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.Error,WarningLevel.High, string.Format(P2Globalization.GetString("AddPumparoundSpecificationFailed"), columnData.UID));
            }
        }

        //Add Duty
        private void AddDutySpec()
        {
            // The main column is handled before the side columns, using the same `paDutyID` filter
            // for all of them.
            SetDutySpec(_Data);

            foreach (var item in SideColumnData.Keys)
            {
                SetDutySpec(SideColumnData[item]);
            }
        }

        private void SetDutySpec(HYSYSObjects.HYSYSColumn columnData)
        {
            try
            {
                if (columnData.DutySpec.Count > 0)
                {
                    foreach (var iSideStage in columnData.DutySpec.Keys)
                    {
                        // Stages already claimed by a pumparound duty are skipped, so a stage's
                        // duty is not sent once as a pumparound duty and again as a column duty.
                        if (!paDutyID.Keys.Contains(iSideStage))
                        {
                            var dutyCondition = columnData.DutySpec[iSideStage];
                            foreach (var iTargetStage in dutyCondition.Keys)
                            {
                                var dutyValue = dutyCondition[iTargetStage];

                                //Only convert the specification that is non zero
                                if (dutyValue.Value != 0.0)
                                {
                                    // The active flag is looked up per side stage and duty name,
                                    // the same way as for pumparound duties.
                                    var bConverged = IsActiveDutyspec(iSideStage.ToString(), dutyValue.Name);
                                    var sName = string.Empty;
                                    // The reboiler name is chosen when the target stage is the
                                    // last stage and a reboiler exists, and the condenser name
                                    // when it is stage 1 with a condenser. Any other stage is
                                    // named from the side stage, e.g. "C1_Duty_7" for UID "C1" and
                                    // side stage 7.
                                    if (iTargetStage == columnData.stageNumber && columnData.bReboilerExist)
                                    {
                                        sName = columnData.UID + "_Reb_Q";
                                    }
                                    else if (iTargetStage == 1 && columnData.bCondenserExist)
                                    {
                                        sName = "Q-Condenser_" + columnData.UID;
                                    }
                                    else
                                    {
                                        sName = columnData.UID + "_Duty_" + iSideStage.ToString();
                                    }

                                    var enthalpyValue = new DoubleValue(dutyValue.Unit, dutyValue.Value);
                                    ColumnDutySpec(columnData.UID, sName, enthalpyValue, bConverged);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.Error,WarningLevel.High, string.Format(P2Globalization.GetString("AddDutySpecificationFailed"), columnData.UID));
            }
        }

        //Add HeatLossGain
        private void AddHeatLossGainSpec()
        {
            SetHeatLossGainSpec(_Data);

            foreach (var item in SideColumnData.Keys)
            {
                SetHeatLossGainSpec(SideColumnData[item]);
            }
        }

        private void SetHeatLossGainSpec(HYSYSObjects.HYSYSColumn columnData)
        {
            try
            {
                if (columnData.HeatLossGainSpec.Count > 0)
                {
                    foreach (var iSideStage in columnData.HeatLossGainSpec.Keys)
                    {
                        var hlgCondition = columnData.HeatLossGainSpec[iSideStage];
                        foreach (var iTargetStage in hlgCondition.Keys)
                        {
                            // Heat loss/gain on the condenser stage, and on the reboiler stage
                            // below, is left out when that equipment exists. Only tray-level heat
                            // loss/gain is converted.
                            if (iTargetStage == 1 && columnData.bCondenserExist)
                            {
                                continue;
                            }

                            if (iTargetStage == columnData.stageNumber && columnData.bReboilerExist)
                            {
                                continue;
                            }

                            var hlgValue = hlgCondition[iTargetStage];

                            //Only convert the specification that is non zero
                            if (hlgValue.Value != 0.0)
                            {
                                var sHLGName = columnData.UID + "_HLG_" + iSideStage.ToString();
                                var hlg = new DoubleValue(hlgValue.Unit, hlgValue.Value);
                                // Heat loss/gain specs are always added as active, with no check
                                // against other specs.
                                ColumnDutySpec(columnData.UID, sHLGName, hlg, true);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.Error,WarningLevel.High, string.Format(P2Globalization.GetString("AddHeatLossGainSpecificationFailed"), columnData.UID));
            }
        }

        private void AddLocalSpec()
        {
            SetLocalSpec(_Data);
            foreach (var item in SideColumnData.Keys)
            {
                SetLocalSpec(SideColumnData[item]);
            }
        }

        private void SetLocalSpec(HYSYSObjects.HYSYSColumn columnData)
        {
            try
            {
                if (columnData.LocalSpec.Count == 0)
                {
                    return;
                }

                // Each local spec is dispatched by its type: unit operation, material stream or
                // internal stream. Any other type is ignored without a note.
                foreach (var p2Spec in columnData.LocalSpec)
                {
                    if (p2Spec.SpecType == SpecificationType.UO)
                    {
                        //perform Specification collection type 
                        SetUnitOperationTypeSpec(p2Spec, columnData);
                    }
                    else if (p2Spec.SpecType == SpecificationType.MS)
                    {
                        SetStreamTypeSpec(p2Spec, columnData);
                    }
                    else if (p2Spec.SpecType == SpecificationType.IS)
                    {
                        SetInternalStreamTypeSpec(p2Spec, columnData);
                    }
                }
            }
            catch (Exception)
            {
                // The error message names the main column UID even when the failing column is a
                // side column.
                DebugPrint.OutputDebugString(DebugLevel.Error,WarningLevel.High, string.Format(P2Globalization.GetString("AddLocalSpecificationFailed"), _Data.UID));
            }
        }

        /// <summary>
        /// Converts reflux-flow and reflux-ratio unit operation specs. A property name matching
        /// neither branch leaves pBack and specValue null, and they are still passed to
        /// SetSpecTolerance.
        /// </summary>
        private void SetUnitOperationTypeSpec(Specification spec,HYSYSObjects.HYSYSColumn columnData)
        {
            DoubleValue specValue = null;
            BackDoor pBack = null;
            // The property name is upper-cased and trimmed before the prefix test, so matching
            // ignores case and surrounding spaces.
            if( spec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CUnitOperation.REFLUX))
            {
                //if reflux specification exist, 
                string flowBasic = "M";
                string unit = string.Empty;
                double scale = -1;
                // The flow basis and unit are parsed from the property name. The flow basis starts
                // as "M", and that default is kept when parsing supplies no basis.
                ParseUtilty.GetFlowbasisAndUnit(spec.PrimaryPropertyName, ref flowBasic, ref unit, ref scale);
                if (string.IsNullOrEmpty(spec.OperatorName))
                {
                    //spec is in format of Reflux= mole flow/volume flow/weight flow : 0 is hard coded for the edge
                    var ret = UnitConverter.GetHysysValue(UnitClassEnum.MassFlow, spec.Value.Value, unit, flowBasic);
                    
                    // The spec value is converted to a HYSYS unit through the mass-flow unit
                    // class, with the parsed unit and flow basis.
                    specValue = new DoubleValue(ret.Unit, ret.Value);
                     // The spec is active unless the source marks it inactive, and this rule
                     // applies to every spec created in this method.
                     pBack = ColumnLiquidFlowSpec(columnData.UID, 0, flowBasic, specValue, !spec.bInactiveSpec);
                }
                else if (spec.Operator == Specification.OperatorType.Ratio && _Data.HYSYSMainFlowsheetFeeds.Contains(spec.ReferenceID))
                {
                    //Reflux Value can be applied to main flowsheet feed
                    var isMassFlow = true;
                    var isMainFlowsheetStream = false;
                    GetRRSpecproperty(spec.PrimaryPropertyName, ref flowBasic, ref isMassFlow, ref isMainFlowsheetStream);
                    var flowList = new List<string>();
                    flowList.Add(spec.ReferenceID);
                    // In this reflux-to-feed ratio branch specValue stays null, so the tolerance
                    // step receives the spec object but no value.
                    pBack = ColumnRefluxFeedRatioSpec(columnData.UID, flowList, flowBasic, isMassFlow, new DoubleValue(string.Empty, spec.Value.Value), !spec.bInactiveSpec);
                }
                else
                {
                   
                    // Reflux specs with any other operator or reference are not converted and are
                    // only listed in the main column's conversion notes.
                    _Data.ConvertNotes.Add(string.Format(Common.P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
                }
            }
            else if(spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("RATI") ||
                spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("RRAT"))
            {
                //check if Ratio/RRat is given, if not, assume the value is in terms of mass flow basis
                string flowBasic = "M";
                var isMassFlow = true;
                var isMainFlowsheetStream = false;
                GetRRSpecproperty(spec.PrimaryPropertyName, ref flowBasic, ref isMassFlow, ref isMainFlowsheetStream);
                specValue = new DoubleValue(string.Empty, spec.Value.Value);

                // A reference that is not a main flowsheet feed is treated as a column product,
                // and a reflux ratio spec is made on the main distillate or bottoms flow.
                if (!_Data.HYSYSMainFlowsheetFeeds.Contains(spec.ReferenceID))
                {
                    //If spec is applied to column product stream
                    //ProductName is either distillate stream or bottoms stream
                    //HYSYS is using main distillate/bottom product flow 
                    bool Overwrite = true;
                    pBack = ColumnRefluxRatioSpec(columnData.UID, flowBasic, Overwrite, isMainFlowsheetStream, specValue, !spec.bInactiveSpec);
                }
                else if(columnData.UID == _Data.UID && _Data.ColumnFeeds.ContainsKey(spec.ReferenceID))
                {
                    var flowList = new List<string>();
                    flowList.Add(spec.ReferenceID);
                    pBack = ColumnRefluxFeedRatioSpec(columnData.UID, flowList, flowBasic, isMassFlow, specValue, !spec.bInactiveSpec);
                }
                else
                {
                    //spec is applied to feed , but this feed is not main column feed
                    _Data.ConvertNotes.Add(string.Format(Common.P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
                }
            }

            // Tolerance is set after every branch, including those that created no spec and left
            // pBack null.
            SetSpecTolerance(spec, pBack ,specValue);
        }
    }
}
