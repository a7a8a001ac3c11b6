/*
 * Carries column specifications from the P2 model onto a HYSYS column flowsheet. Global specs are
 * only logged as conversion notes, and global defines become HYSYS duty, pumparound or draw-rate
 * specs when their property prefix is recognised. Reflux, cold-property and component flow,
 * fraction and ratio specs are added through the column flowsheet's Specifications collection; the
 * builders shown bump the shared _specNumber counter and set IsActive and IsUsedAsEstimate
 * together. Define conversion then records the path of the just-added spec in sColumnSpecName,
 * built from _specNumber - 1, so it must run straight after its spec is added. The main column
 * (_Data) is handled before the side columns in SideColumnData, and the bConverted flag keeps a
 * define from being converted twice.
 */
using Aspentech.HYSYS;
using Common;
using HYSYSObjects;
using P2Objects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace HYSYSHelper
{
    public partial class HYSYSDistillationColumnConverter : HYSYSObjectConverterBase, IDisposable
    {
        /// <summary>
        /// Add global specification to HYSYS as comments.
        /// </summary>
        private void AddGlobalSpec()
        {
            try
            {
                // Global specs are never created in HYSYS. Each one flagged bGlobalSpec only
                // produces a warning and a note in the main column's ConvertNotes, and entries
                // with the flag off are passed over.
                foreach (Specification globalSpec in _Data.GlobalSpec)
                {
                    if (globalSpec.bGlobalSpec)
                    {
                        DebugPrint.OutputDebugString(DebugLevel.ErrorReport, WarningLevel.Warning, string.Format(P2Globalization.GetString("GSNotConvert"), globalSpec.P2SpecExpression, _Data.UID));

                        _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("GSNotConvert"), globalSpec.P2SpecExpression, _Data.UID));
                    }
                }

                // Side column notes go into that side column's own ConvertNotes and use the
                // GSNotConvert1 text, which takes the side column's SideColumnData key as a third
                // argument.
                if (SideColumnData.Count > 0)
                {
                    foreach (string key in SideColumnData.Keys)
                    {
                        HYSYSColumn columnData = SideColumnData[key];
                        foreach (Specification globalSpec in columnData.GlobalSpec)
                        {
                            if (globalSpec.bGlobalSpec)
                            {
                                DebugPrint.OutputDebugString(DebugLevel.ErrorReport, WarningLevel.Warning, string.Format(P2Globalization.GetString("GSNotConvert1"), globalSpec.P2SpecExpression, _Data.UID, key));

                                columnData.ConvertNotes.Add(string.Format(P2Globalization.GetString("GSNotConvert1"), globalSpec.P2SpecExpression, _Data.UID, key));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends processing of the remaining specs and is reported against the
                // main column UID only.
                DebugPrint.OutputDebugString(DebugLevel.ErrorReport, WarningLevel.Error, string.Format(P2Globalization.GetString("AddGlobalSpecificationFailed"), _Data.UID));
            }
        }

        /// <summary>
        /// Converts the main column's defines first with bMain true, then each side column's with
        /// bMain false. Since converted defines are flagged, a define object already handled by an
        /// earlier column is skipped if it is met again later.
        /// </summary>
        private void AddGlobalDefine()
        {
            //Add the define in main column
            SetGlobalDefine(_Data, true);
            //Add the define in sideStrippers.
            if (SideColumnData.Count > 0)
            {
                foreach (string key in SideColumnData.Keys)
                {
                    HYSYSColumn columnData = SideColumnData[key];

                    //Do not display define error in the sub-column.
                    SetGlobalDefine(columnData, false);
                }
            }
        }

        /*
         * Add global defines too active specs in Aspen Plus
         * 1. Pressure: not yet
         * 2. Duty: convert
         * 3. Pumparound: convert 
         * 4. Sidedraw: only the active define is support. 
         * 5. Temperature: not yet
         * 
         * */
        private void SetGlobalDefine(HYSYSColumn columnData, bool bMain)
        {
            // Each define is dispatched on the prefix of its upper-cased, trimmed MainProperty.
            // Recognised duty, pumparound and draw defines add a HYSYS spec and get bConverted
            // set. The empty branches (PTOP, DPCO, TSVF, TSTE, TSDT) and unknown prefixes leave
            // bConverted false, so the define stays open for a later column's pass. An exception
            // anywhere aborts the rest of this column's defines.
            try
            {
                foreach (DEFINE define in columnData.GlobalDefine)
                {
                    //ignore the define which has been converted in other column
                    if (define.bGlobalDefine && !define.bConverted)
                    {
                        // Only defines not linked to a calculator are converted. Linked ones fall
                        // to the else branch, where they are reported as not converted and still
                        // marked converted, so no later column reports them again.
                        if (!define.bLinkToCalculator)
                        {

                            if (define.MainProperty.ToUpper().Trim().StartsWith("PTOP"))    //top pressure.
                            {
                                //Do nothing for top pressure,  currently, HYSYS can't support 

                            }
                            else if (define.MainProperty.ToUpper().Trim().StartsWith("DUTY") || define.MainProperty.ToUpper().Trim().StartsWith("HEAT"))    //duty 
                            {
                                // The duty number is the first comma-separated piece of the text
                                // that GetParentheses returns; for example "3,2" gives "3" and
                                // dutyID 3. If that piece isn't an integer, int.Parse throws and
                                // the outer catch logs AddGlobalDefineFailed.
                                string duty = ParseUtilty.GetParentheses(define.MainProperty);

                                duty = ParseUtilty.CutByComma(duty)[0];

                                int dutyID = int.Parse(duty);

                                // A duty ID listed in paDutyID belongs to a pumparound, so a
                                // pumparound duty spec is built instead of a heat-stream duty
                                // spec.
                                if (paDutyID.Keys.Contains(dutyID))
                                {
                                    //PumpAround Import Heat from HYSYS, there is some different semantics with P2.
                                    //P2: duty of pumparound is imported to IH-PumpAround, means the heat which PA it is importing.
                                    //HYSYS: duty of pumparound is import to Liquid draw stream, means the heat of the stream to remove from column. 
                                    string specName = columnData.UID;
                                    // Both names start as the column UID, and GetPumparoundInfo
                                    // appends the pumparound suffixes to them.
                                    string paName = columnData.UID;

                                    // Passing false makes the lookup go by duty ID in paDutyID
                                    // rather than by pumparound number in paDic.
                                    GetPumparoundInfo(duty, ref specName, ref paName, false);

                                    ColumnPumpAroundSpec(columnData.UID, specName, paName, "Duty", string.Empty, null, true);

                                    //update the object name to convert the following SQC.
                                    define.sColumnSpecName = "Flowsht.600/ColumnSpec.500." + (_specNumber - 1).ToString() + "(" + specName + "_Duty):ExtraData.200";

                                }
                                else
                                {
                                    // The heat stream name depends on the stage the duty sits on,
                                    // for example the reboiler or condenser energy stream.
                                    string heatName = GetHeatStreamNameFromDutyID(columnData, dutyID);

                                    ColumnDutySpec(columnData.UID, heatName, null, true);

                                    // The path is computed right after ColumnDutySpec, so
                                    // _specNumber - 1 points at the most recently counted spec.
                                    // For example, with _specNumber now 5, UID C1 and heat name
                                    // C1_Reb_Q, it becomes
                                    // Flowsht.600/ColumnSpec.500.4(C1_C1_Reb_Q_Duty):ExtraData.200.
                                    define.sColumnSpecName = "Flowsht.600/ColumnSpec.500." + (_specNumber - 1).ToString() + "(" + columnData.UID + "_" + heatName + "_Duty):ExtraData.200";

                                }
                                // Setting the flag stops the side columns' pass from building a
                                // second spec for this define.
                                define.bConverted = true;


                            }
                            else if (define.MainProperty.ToUpper().Trim().StartsWith("DNAM"))  //duty name
                            {
                                // If no duty has this name, an empty string comes back and
                                // the define is left unconverted for another column.
                                string duty = GetDutyIDFromDutyName(columnData, define.MainProperty);

                                int dutyID;
                                if (!int.TryParse(duty, out dutyID))
                                {
                                    continue;
                                }

                                // From here the steps match the DUTY branch; only the way the duty
                                // ID is found differs.
                                if (paDutyID.Keys.Contains(dutyID))
                                {
                                    string specName = columnData.UID;
                                    string paName = columnData.UID;

                                    GetPumparoundInfo(duty, ref specName, ref paName, false);

                                    ColumnPumpAroundSpec(columnData.UID, specName, paName, "Duty", string.Empty, null, true);

                                    //update the object nae to convert the folllowing SQC.
                                    define.sColumnSpecName = "Flowsht.600/ColumnSpec.500." + (_specNumber - 1).ToString() + "(" + specName + "_Duty):ExtraData.200";
                                }
                                else
                                {
                                    string heatName = GetHeatStreamNameFromDutyID(columnData, dutyID);

                                    ColumnDutySpec(columnData.UID, heatName, null, true);

                                    define.sColumnSpecName = "Flowsht.600/ColumnSpec.500." + (_specNumber - 1).ToString() + "(" + columnData.UID + "_" + heatName + "_Duty):ExtraData.200";

                                }
                                define.bConverted = true;
                            }
                            else if (define.MainProperty.ToUpper().Trim().StartsWith("DPCO"))  //pressure drop

                            {

                            }
                            else if (define.MainProperty.ToUpper().Trim().StartsWith("PARA"))    //pumparound rate
                            {
                                //this number Pumparound define, is not P2 PumpAround ID.
                                string specName = columnData.UID;
                                string pAName = columnData.UID;

                                // Passing true makes GetPumparoundInfo read the number from the
                                // parentheses of MainProperty and look it up in paDic.
                                GetPumparoundInfo(define.MainProperty, ref specName, ref pAName, true);

                                // The rate spec receives the basis string "M", the same string the
                                // draw-rate spec below passes.
                                ColumnPumpAroundSpec(columnData.UID, specName, pAName, "Rate","M", null, true);

                                define.sColumnSpecName = "Flowsht.600/ColumnSpec.500." + (_specNumber - 1).ToString() + "(" + specName + "_Rate):ExtraData.200";

                                define.bConverted = true;
                                
                                
                            }
                            else if (define.MainProperty.ToUpper().Trim().StartsWith("PATE"))    //pumparound return temperature
                            {
                                string specName = columnData.UID;
                                string pAName = columnData.UID;

                                // The pumparound is looked up the same way as for the rate define
                                // above.
                                GetPumparoundInfo(define.MainProperty, ref specName, ref pAName, true);

                                //Note: PA return temperature in P2, is the return stream temperature measured. or the lowest temperature of downstream produces.
                                //      In HYSYS, return temperature is the property of pumparound stream.
                                ColumnPumpAroundSpec(columnData.UID, specName, pAName, "ReturnT", string.Empty, null, true);

                                // The recorded path ends in _ReturnT, matching the name given to
                                // the return-temperature spec.
                                define.sColumnSpecName = "Flowsht.600/ColumnSpec.500." + (_specNumber - 1).ToString() + "(" + specName + "_ReturnT):ExtraData.200";

                                define.bConverted = true;
                                
                            }
                            else if (define.MainProperty.ToUpper().Trim().StartsWith("PROD"))    //Stream rate
                            {
                                // GetStringValue extracts the draw stream name from MainProperty,
                                // and that name becomes part of the spec name; for example, UID C1
                                // and draw D1 give C1_DrawFlowRate_D1.
                                string drawName = ParseUtilty.GetStringValue(define.MainProperty);

                                ColumnDrawRateSpec(columnData.UID, drawName,"M", null, true, false);

                                define.sColumnSpecName = "Flowsht.600/ColumnSpec.500." + (_specNumber - 1).ToString() + "(" + columnData.UID + "_DrawFlowRate_" + drawName + "):ExtraData.200";

                                define.bConverted = true;

                            }
                            else if (define.MainProperty.ToUpper().Trim().StartsWith("TSVF"))    //Side stripper vapor traffic
                            {

                            }
                            else if (define.MainProperty.ToUpper().Trim().StartsWith("TSTE"))    //Side stripper Temperature

                            {

                            }
                            else if (define.MainProperty.ToUpper().Trim().StartsWith("TSDT"))    //Side stripper Temperature difference.

                            {

                            }
                        }
                        else
                        {
                            // For the main column the expression and the main UID are reported.
                            // For a side column both UIDs are reported, and the note goes to that
                            // side column.
                            if (bMain)
                            {
                                if (define.MainProperty.ToUpper().Trim().StartsWith("PTOP"))
                                {
                                    // A calculator-linked top-pressure define logs the
                                    // PressureDataInComplete warning. The note added below still
                                    // uses the ColumnDefineNotConvert text for every main-column
                                    // case.
                                    DebugPrint.OutputDebugString(DebugLevel.ErrorReport, WarningLevel.Warning, string.Format(P2Globalization.GetString("PressureDataInComplete"), define.P2DefineExpression, _Data.UID));

                                }
                                else
                                {
                                    DebugPrint.OutputDebugString(DebugLevel.ErrorReport, WarningLevel.Warning, string.Format(P2Globalization.GetString("ColumnDefineNotConvert"), _Data.UID, define.P2DefineExpression));

                                }

                                _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("ColumnDefineNotConvert"), _Data.UID, define.P2DefineExpression));
                            }
                            else
                            {
                                DebugPrint.OutputDebugString(DebugLevel.ErrorReport, WarningLevel.Warning, string.Format(P2Globalization.GetString("GDNotConvert1"), _Data.UID, columnData.UID, define.P2DefineExpression));

                                columnData.ConvertNotes.Add(string.Format(P2Globalization.GetString("GDNotConvert1"), _Data.UID, columnData.UID, define.P2DefineExpression));


                            }
                            define.bConverted = true;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Reports the failure against the main column UID even when the define belonged to
                // a side column.
                DebugPrint.OutputDebugString(DebugLevel.ErrorReport, WarningLevel.Error, string.Format(P2Globalization.GetString("AddGlobalDefineFailed"), _Data.UID));

            }
        }

        /// <summary>
        /// Appends pumparound suffixes to specName and paName, which callers seed with the column
        /// UID. With bPumpAround true, sProp is a define property whose first parenthesised
        /// argument is a paDic key. Otherwise sProp is a duty ID string used as a paDutyID key. If
        /// the parsed text is empty, for example because sProp has no parentheses, int.Parse
        /// throws.
        /// </summary>
        private void GetPumparoundInfo(string sProp, ref string specName, ref string paName, bool bPumpAround)
        {
            PumpAround tmpPA = null;

            if (bPumpAround)
            {
                string TextInParentheses = string.Empty;

                if (sProp.Contains("("))
                {
                    TextInParentheses = ParseUtilty.GetParentheses(sProp);
                }

                //pumparound has parameter b
                if (TextInParentheses.Contains(','))
                {
                    TextInParentheses = ParseUtilty.CutByComma(TextInParentheses)[0];
                }

                tmpPA = paDic[int.Parse(TextInParentheses)];
            }
            else
            {
                tmpPA = paDutyID[int.Parse(sProp)];
            }

            int sourceTy = tmpPA.SourceTrayNo;
            int targetTy = tmpPA.TargetTrayNo;

            // Shifts the tray numbers by _InternalTrayNumberDiff into this column's own numbering;
            // for example, source 12, target 10 and a difference of 2 give 10 and 8.
            sourceTy -= _InternalTrayNumberDiff;
            targetTy -= _InternalTrayNumberDiff;


            // An unnamed pumparound is identified by its trays: with UID C1 and the trays above,
            // specName becomes C1_PA_8 and paName C1_PA_10_TO_8. A pumparound named P1 gives C1_P1
            // and C1_PA_P1 instead.
            if (string.IsNullOrEmpty(tmpPA.Name))
            {
                specName = specName + "_PA_" + targetTy.ToString();
                paName = paName + "_PA_" + sourceTy.ToString() + "_TO_" + targetTy.ToString();
            }
            else
            {
                specName = specName + "_" + tmpPA.Name;
                paName = paName + "_PA_" + tmpPA.Name;
            }
        }

        /// <summary>
        /// Builds the energy stream name for a duty from the stages keyed under DutySpec[dutyID].
        /// The last stage visited decides the name: the last stage with a reboiler gives UID_Reb_Q,
        /// stage 1 with a condenser gives Q-Condenser_UID, and any other stage gives UID_Duty_ID.
        /// For example, UID C1, stageNumber 20, a reboiler and stage 20 give C1_Reb_Q. With no
        /// stages the result stays empty.
        /// </summary>
        private string GetHeatStreamNameFromDutyID(HYSYSColumn columnData, int dutyID)
        {
            string heatName = string.Empty;

            foreach (int iStage in columnData.DutySpec[dutyID].Keys)
            {
                if (iStage == columnData.stageNumber && columnData.bReboilerExist)
                {
                    heatName = columnData.UID + "_Reb_Q";
                }
                else if (iStage == 1 && columnData.bCondenserExist)
                {
                    heatName = "Q-Condenser_" + columnData.UID;
                }
                else
                {
                    heatName = columnData.UID + "_Duty_" + dutyID.ToString();
                }
            }
            return heatName;
        }

        /// <summary>
        /// Compares the name only with the first entry of each duty's collection, using exact,
        /// case-sensitive equality. It returns the first matching key as text, or an empty string
        /// when nothing matches. First() throws if a duty's collection has no entries.
        /// </summary>
        private string GetDutyIDFromDutyName(HYSYSColumn columnData, string sProp)
        {
            string dutyID = string.Empty;

            string dutyName = ParseUtilty.GetStringValue(sProp);

            foreach (int key in columnData.DutySpec.Keys)
            {
                if (columnData.DutySpec[key].Values.First().Name == dutyName)
                {
                    dutyID = key.ToString();
                    break;
                }
            }
            return dutyID;
        }


        /// <summary>
        /// Add reflux ratio or reflux rates specification.
        ///        
        /// </summary>
        private void AddRefluxOrRRSpec()
        {
            DoubleValue specVal = null;
            bool bActive = false;


            // The reflux spec is requested as active only while the column flowsheet still reports
            // free degrees of freedom.
            if (_ColumnFlowsheet.DegreesOfFreedom > 0)
            {
                bActive = true;
            }


            // An estimated reflux ratio takes precedence; the reflux-rate estimate is used only
            // when no ratio exists.
            if (_Data.EstRRatio != null)
            {
                //HYSYS does not distinguish the different reflux basis, always on mole basis.
                bool bMole = true;
                bool bReflux = false;
                string basis = _Data.EstRRatio.Type;

                //HYSYS only specify the reflux ratio, not the reflux rate.
                bool bRatio = true;


                // GetRRSpecproperty can rewrite basis, bMole and bReflux based on the ratio's
                // name. The defaults are the estimate's Type as basis, mole basis and bReflux
                // false.
                GetRRSpecproperty(_Data.EstRRatio.Name, ref basis, ref bMole, ref bReflux);

                // The ratio is converted with UnitClassEnum.NOTYPE, that is, with no unit class.
                specVal = P2Objects.UnitConverter.GetHysysValue(UnitClassEnum.NOTYPE, _Data.EstRRatio.Value, _Data.EstRRatio.Unit);

                // The name LF selects the reflux-feed ratio builder, which also receives the main
                // flowsheet feeds; every other name goes to the reflux ratio builder.
                if (_Data.EstRRatio.Name == "LF")
                {
                    ColumnRefluxFeedRatioSpec(_Data.UID, _Data.HYSYSMainFlowsheetFeeds, basis, bMole, specVal, bActive);

                }
                else
                {
                    ColumnRefluxRatioSpec(_Data.UID, basis, bRatio, bReflux, specVal,bActive);
                }
            }
            else if (_Data.EstReflux != null)
            {

                // The reflux rate keeps its own unit and value without going through
                // UnitConverter. It is passed to the liquid flow builder with 0 as the stage
                // argument and the estimate's Type as the basis.
                specVal = new DoubleValue(_Data.EstReflux.Unit, _Data.EstReflux.Value);
                ColumnLiquidFlowSpec(_Data.UID, 0, _Data.EstReflux.Type, specVal,bActive);

            }
        }

        /// <summary>
        /// Reports whether any column already carries an equality rate spec on streamID, checking
        /// the main column first and then each side column. The search stops at the first hit.
        /// </summary>
        private bool IsDuplicateOfSpec(string streamID)
        {
            bool bDup = false;

            bDup = FoundStreamSpec(_Data, streamID);
            if (!bDup)
            {
                foreach (HYSYSColumn columnData in SideColumnData.Values)
                {
                    bDup = FoundStreamSpec(columnData, streamID);
                    if (bDup)
                    {
                        break;
                    }
                }
            }
            return bDup;
        }



        /// <summary>
        /// A spec counts as a duplicate when it is a FLOW spec on the same PrimaryID, its property
        /// starts with CUnitOperation.RATE, and its operator is EQUAL. Local specs count only when
        /// PrimaryStartComponent is 0, so component-level rate specs are not matched; global specs
        /// are matched without that check.
        /// </summary>
        private bool FoundStreamSpec(HYSYSColumn columnData, string streamID)
        {
            bool bDup = false;


            foreach (var spec in columnData.LocalSpec)
            {
                if (spec.SpecType == SpecificationType.FLOW &&
                    spec.PrimaryID == streamID &&
                    spec.PrimaryPropertyName.StartsWith(CUnitOperation.RATE) &&
                    spec.PrimaryStartComponent == 0 &&
                    spec.Operator == Specification.OperatorType.EQUAL
                    )
                {
                    bDup = true;
                    break;
                }
            }

            if (!bDup)
            {
                foreach (var spec in columnData.GlobalSpec)
                {
                    if (spec.SpecType == SpecificationType.FLOW &&
                        spec.PrimaryID == streamID &&
                        spec.PrimaryPropertyName.StartsWith(CUnitOperation.RATE) &&
                        spec.Operator == Specification.OperatorType.EQUAL
                        )
                    {
                        bDup = true;
                        break;
                    }
                }
            }
            return bDup;
        }


        private bool IsActiveDutyspec(string dutyNO, string dutyName)
        {
            //if the dutyNO or dutyName is value of vary spec on Aspeh Plus
            //They could not set active.
            if (_Data.VaryDutyIDs.Contains(dutyNO))
            {
                //skip active, continue analyze.
                return false;
            }

            // A null or empty name skips the name check; otherwise the trimmed name is compared
            // with _Data.VaryDutyNames.
            if (!string.IsNullOrEmpty(dutyName))
            {
                if (_Data.VaryDutyNames.Contains(dutyName.Trim()))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// A draw spec may be made active only when its stream is not listed in
        /// _Data.VaryDrawStreamIDs.
        /// </summary>
        private bool IsActiveDrawSpec(string streamID)
        {
            bool bActive = false;

            if (!_Data.VaryDrawStreamIDs.Contains(streamID))
            {
                bActive = true;
            }

            return bActive;
           
        }

        /// <summary>
        /// Makes a second pass over the stream specs collected in colStrmSpecsBeVaried. While the
        /// column reports free degrees of freedom, each spec is switched to active and used as
        /// estimate, in list order.
        /// </summary>
        private void ReAnalyzeActiveOfVarySpec()
        {

            if (colStrmSpecsBeVaried.Count == 0)
            {
                return;
            }
            if (_ColumnFlowsheet.DegreesOfFreedom <= 0)
            {
                return;
            }

            foreach (var spec in colStrmSpecsBeVaried)
            {
                // DegreesOfFreedom is read again before each spec, so activation stops as soon as
                // the flowsheet reports none left; later specs in the list keep their previous
                // state.
                if (_ColumnFlowsheet.DegreesOfFreedom <= 0)
                {
                    break;
                }
                spec.IsActive = true;
                spec.IsUsedAsEstimate = true;

            }
        }

        /// <summary>
        /// Adds a cold-property spec on one stage and returns its BackDoor handle, or null after
        /// logging if any step throws. The spec is named columnID_sName.
        /// </summary>
        private BackDoor ColumnColdPropertiesSpec(string columnID, string sName, int iStage, string sType, string sPhase, DoubleValue specValue, bool bActive)
        {
            try
            {
                BackDoor objColPropSpec;
                HYSYSColumn columnData = null;
                TraySection objTray = null;
                int iTrayDiff = 0;

                // InitColumnGeneralData supplies the column data, its tray section and the tray
                // offset for columnID. The offset turns stage 25 into stage 5 when it is 20.
                InitColumnGeneralData(columnID, ref iTrayDiff, ref columnData, ref objTray);

                //convert the iTray to new index.
                int newStageNumber = iStage;

                newStageNumber -= iTrayDiff;

                //Different to the simulator, hysys has taken main column and side column as independent sequence.
                ColumnSpecification colSpec = _ColumnFlowsheet.Specifications.Add(columnID + "_" + sName,
                    "ClmColdPropEnvObject") as ColumnSpecification;
                // SetGlobalDefine reads this counter as _specNumber - 1. It is incremented before
                // the remaining setup, so a later failure still leaves it advanced.
                _specNumber++;
                // With no degrees of freedom left, the spec is forced inactive whatever the caller
                // asked, and IsUsedAsEstimate follows IsActive.
                if (_ColumnFlowsheet.DegreesOfFreedom == 0)
                {
                    bActive = false;
                }
                colSpec.IsActive = bActive;
                colSpec.IsUsedAsEstimate = bActive;

                objColPropSpec = colSpec as BackDoor;


                //New stage number for side column spec.
                SetSpecStage(iStage, newStageNumber, sName, objColPropSpec, columnData, objTray, ":SepStage.200");

          
                InternalRealVariable objStream = objColPropSpec.get_BackDoorVariable(":Selection.301").Variable as
                    InternalRealVariable;

                // The property type selects a fixed code for Selection.301; any type other than
                // these three leaves the variable unchanged.
                if (sType == "Pour Point")
                {
                    objStream.Value = 41.0;
                }
                else if (sType == "RON")
                {
                    objStream.Value = 42.0;
                }
                else if (sType == "Flash Point")
                {
                    objStream.Value = 40.0;
                }


                InternalRealVariable objPhase = objColPropSpec.get_BackDoorVariable(":Selection.300").Variable as
                    InternalRealVariable;

                // GetHYSYSPhaseValue maps the phase text to the value stored in Selection.300.
                objPhase.Value = GetHYSYSPhaseValue(sPhase);


                // A null specValue leaves the target value unset; otherwise the value and unit are
                // passed through as given.
                if (specValue != null)
                {
                    InternalRealVariable objValue = objColPropSpec.get_BackDoorVariable(":ExtraData.200").Variable as
                        InternalRealVariable;

                    objValue.SetValue(specValue.Value, specValue.Unit);
                }

                return objColPropSpec;
            }
            catch (Exception ex)
            {
                DebugPrint.OutputDebugString(DebugLevel.ErrorReport, WarningLevel.Error, string.Format(P2Globalization.GetString("AddColdPropertySpecificationFailed"), _Data.UID));

                return null;
            }
        }

        /// <summary>
        /// Adds a component flow spec on either a named material stream or a stage phase and
        /// attaches the listed components. Returns the BackDoor handle, or null after logging if
        /// any step throws.
        /// </summary>
        private BackDoor ColumnComponentFlowSpec(string columnID, bool bStreamType,  string streamName, int iStage, string phase, string flowbasis, List<int> components, DoubleValue specVal, bool bActive)
        {
            try
            {
                BackDoor objCompFlowSpec;
                HYSYSColumn columnData = null;
                TraySection objTray = null;
                int iTrayDiff = 0;

                InitColumnGeneralData(columnID, ref iTrayDiff, ref columnData, ref objTray);

                //convert the iTray to new index.
                int newStageNumber = iStage;

                newStageNumber -= iTrayDiff;

                //Different to the simulator, hysys has taken main column and side column as independent sequence.
                string SpecName = columnID + "_" + "CompFlowSpec_";

                // The spec name ends with the stream name when one is given, and otherwise with
                // the shifted stage number; for example, stage 25 with offset 20 on column C1
                // gives C1_CompFlowSpec_5.
                if (!string.IsNullOrEmpty(streamName))
                {
                    SpecName += streamName;
                }
                else
                {
                    SpecName += newStageNumber.ToString();
                }
                ColumnSpecification colSpec = _ColumnFlowsheet.Specifications.Add(SpecName,
                    "ClmCompFlowSpecObject") as ColumnSpecification;
                _specNumber++;
                if (_ColumnFlowsheet.DegreesOfFreedom == 0)
                {
                    bActive = false;
                }
                colSpec.IsActive = bActive;
                colSpec.IsUsedAsEstimate = bActive;

                objCompFlowSpec = colSpec as BackDoor;


                InternalRealVariable objStreamType = objCompFlowSpec.get_BackDoorVariable(":Selection.310").Variable as
                    InternalRealVariable;

                // Selection.310 encodes the target kind: 0 for a stream, 1 for a stage.
                if (!bStreamType)
                {
                    objStreamType.Value = 1;
                }
                else
                {
                    objStreamType.Value = 0;
                }

                if (bStreamType)
                {

                    // The stream is looked up by name in the column flowsheet's MaterialStreams
                    // and attached at Stream.400; no stage or phase is set in this case.
                    ProcessStream attachedStream = _ColumnFlowsheet.MaterialStreams[streamName] as ProcessStream;

                    objCompFlowSpec.SendAttachObject(":Stream.400", attachedStream);
                }
                else
                {
                    //New stage number for side column spec.
                    SetSpecStage(iStage, newStageNumber, SpecName, objCompFlowSpec, columnData, objTray, ":SepStage.200");

                    //The value should be between Vapour, Liquid1, Liquid2, Mixed.
                    InternalRealVariable objPhase = objCompFlowSpec.get_BackDoorVariable(":Enum.311").Variable as
                        InternalRealVariable;

                    objPhase.Value = GetHYSYSPhaseValue(phase);
                }


                InternalRealVariable objFlowBasis = objCompFlowSpec.get_BackDoorVariable(":Selection.300").Variable as
                    InternalRealVariable;


                // GetHYSYSFlowBasisValue maps the P2 flow basis text to the value stored in
                // Selection.300.
                objFlowBasis.Value = GetHYSYSFlowBasisValue(flowbasis);


                //GV does not need to put a value in. it will be a fixed value, determined by other specs.
                if (specVal != null && flowbasis != "GV")
                {
                    InternalRealVariable objValue = objCompFlowSpec.get_BackDoorVariable(":ExtraData.200").Variable as
                        InternalRealVariable;

                    objValue.SetValue(specVal.Value, specVal.Unit);
                }


                // iIndex advances only when a component is attached, so the slots stay contiguous.
                // For example, with three mapped components where the second isn't found in HYSYS,
                // attachments land at slots 0 and 1, and one NoCompsFound note is added.
                // Components without a HYSYS name are dropped without a note.
                int iIndex = 0;


                foreach (int compID in components)
                {
                    //Since HYSYS does not support CompGroup in P2. ignore the CompGroup.
                    string HYSYSCompName = P2Component.GetHYSYSCompName(compID);

                    if (!string.IsNullOrEmpty(HYSYSCompName))
                    {
                        Component hysysComp = GetHYSYSComponet(HYSYSCompName);

                        if (hysysComp != null)
                        {
                            objCompFlowSpec.SendAttachObject(":AbstractComp.500." + iIndex.ToString(), hysysComp);
                            iIndex++;
                        }
                        else
                        {
                            // The note goes to the main column's ConvertNotes even when columnID
                            // names a side column.
                            _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("NoCompsFound"), HYSYSCompName, SpecName));
                        }
                    }
                }
                return objCompFlowSpec;
            }
            catch (Exception ex)
            {
                DebugPrint.OutputDebugString(DebugLevel.ErrorReport, WarningLevel.Error, string.Format(P2Globalization.GetString("AddComponentFlowSpecificationFailed"), _Data.UID));

                return null;
            }
        }

        /// <summary>
        /// Follows the same steps as the flow builder but creates a ClmCompFracSpecObject. The
        /// stream goes to Stream.300, the phase to Selection.301 and the components to
        /// AbstractComp.300.n.
        /// </summary>
        private BackDoor ColumnComponentFractionSpec(string columnID, bool bStreamType, string streamName, int iStage, string phase, string flowbasis, List<int> components, DoubleValue specVal, bool bActive)
        {
            try
            {
                BackDoor objCompFracSpec;
                HYSYSColumn columnData = null;
                TraySection objTray = null;
                int iTrayDiff = 0;

                InitColumnGeneralData(columnID, ref iTrayDiff, ref columnData, ref objTray);

                //convert the iTray to new index.
                int newStageNumber = iStage;

                newStageNumber -= iTrayDiff;


                //Different to the simulator, hysys has taken main column and side column as independent sequence.
                string SpecName = columnID + "_" + "CompFracSpec_";

                if (!string.IsNullOrEmpty(streamName))
                {
                    SpecName += streamName;
                }
                else
                {
                    SpecName += newStageNumber.ToString();
                }
                ColumnSpecification colSpec = _ColumnFlowsheet.Specifications.Add(SpecName,
                    "ClmCompFracSpecObject") as ColumnSpecification;
                _specNumber++;

                if (_ColumnFlowsheet.DegreesOfFreedom == 0)
                {
                    bActive = false;
                }
                colSpec.IsActive = bActive;
                colSpec.IsUsedAsEstimate = bActive;


                objCompFracSpec = colSpec as BackDoor;


                InternalRealVariable objStreamType = objCompFracSpec.get_BackDoorVariable(":Selection.310").Variable as
                    InternalRealVariable;

                if (!bStreamType)
                {
                    objStreamType.Value = 1;
                }
                else
                {
                    objStreamType.Value = 0;
                }

                if (bStreamType)
                {
                    ProcessStream attachedStream = _ColumnFlowsheet.MaterialStreams[streamName] as ProcessStream;
                    objCompFracSpec.SendAttachObject(":Stream.300", attachedStream);
                }
                else
                {
                    //New stage number for side column spec.
                    SetSpecStage(iStage, newStageNumber, SpecName, objCompFracSpec, columnData, objTray,
                        ":SepStage.200");


                    //The value should be between Vapour, Liquid1, Liquid2, Mixed.
                    InternalRealVariable objPhase = objCompFracSpec.get_BackDoorVariable(":Selection.301").Variable as
                        InternalRealVariable;

                    objPhase.Value = GetHYSYSPhaseValue(phase);
                }





                InternalRealVariable objFracBasis = objCompFracSpec.get_BackDoorVariable(":Selection.300").Variable as
                    InternalRealVariable;

                // GetHYSYSFracBasisValue maps the basis text. Unlike the flow spec, there is no GV
                // exception, so any non-null value is written.
                objFracBasis.Value = GetHYSYSFracBasisValue(flowbasis);
                if (specVal != null)
                {
                    InternalRealVariable objValue = objCompFracSpec.get_BackDoorVariable(":ExtraData.200").Variable as
                        InternalRealVariable;

                    // An empty unit string is passed, so the fraction is set as a plain number and
                    // specVal.Unit is not used.
                    objValue.SetValue(specVal.Value, "");
                }

                // Components are attached under the same rules as the flow spec: slots advance
                // only on a successful attach, and unmapped IDs are dropped.
                int iIndex = 0;

                foreach (int compID in components)
                {
                    //Since HYSYS does not support CompGroup in P2. ignore the CompGroup.
                    string HYSYSCompName = P2Component.GetHYSYSCompName(compID);

                    if (!string.IsNullOrEmpty(HYSYSCompName))
                    {
                        Component hysysComp = GetHYSYSComponet(HYSYSCompName);

                        if (hysysComp != null)
                        {
                            objCompFracSpec.SendAttachObject(":AbstractComp.300." + iIndex.ToString(), hysysComp);
                            iIndex++;
                        }
                        else
                        {
                            _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("NoCompsFound"), HYSYSCompName, SpecName));
                        }
                    }
                }
                return objCompFracSpec;
            }
            catch (Exception ex)
            {
                DebugPrint.OutputDebugString(DebugLevel.ErrorReport, WarningLevel.Error, string.Format(P2Globalization.GetString("AddComponentFractionSpecificationFailed"), _Data.UID));

                return null;

            }
        }

        /// <summary>
        /// Ratio variant of the component builders: the stream or stage target is chosen the same
        /// way, numerator components are attached at Comp.300.n and denominator components at
        /// Comp.400.n.
        /// </summary>
        private BackDoor ColumnComponentRatioSpec(string columnID, bool bStreamType, string streamName, int iStage, string phase, string flowbasis, List<int> NumeratorComps, List<int> DenominatorComps, DoubleValue specVal, bool bActive)
        {
            try
            {
                BackDoor objCompRatioSpec;
                HYSYSColumn columnData = null;
                TraySection objTray = null;
                int iTrayDiff = 0;

                InitColumnGeneralData(columnID, ref iTrayDiff, ref columnData, ref objTray);

                //convert the iTray to new index.
                int newStageNumber = iStage;

                newStageNumber -= iTrayDiff;

                //Different to the simulator, hysys has taken main column and side column as independent sequence.
                string SpecName = columnID + "_" + "CompRatioSpec_";

                if (!string.IsNullOrEmpty(streamName))
                {
                    SpecName += streamName;
                }
                else
                {
                    SpecName += newStageNumber.ToString();
                }
                ColumnSpecification colSpec = _ColumnFlowsheet.Specifications.Add(SpecName,
                    "ClmCompRatioSpecObject") as ColumnSpecification;
                _specNumber++;
                if (_ColumnFlowsheet.DegreesOfFreedom == 0)
                {
                    bActive = false;
                }
                colSpec.IsActive = bActive;
                colSpec.IsUsedAsEstimate = bActive;


                objCompRatioSpec = colSpec as BackDoor;


                InternalRealVariable objStreamType = objCompRatioSpec.get_BackDoorVariable(":Selection.310").Variable as
                    InternalRealVariable;

                if (!bStreamType)
                {
                    objStreamType.Value = 1;
                }
                else
                {
                    objStreamType.Value = 0;
                }


                if (bStreamType)
                {
                    ProcessStream attachedStream = _ColumnFlowsheet.MaterialStreams[streamName] as ProcessStream;

                    objCompRatioSpec.SendAttachObject(":Stream.300", attachedStream);
                }
                else
                {
                    //New stage number for side column spec.
                    SetSpecStage(iStage, newStageNumber, SpecName, objCompRatioSpec, columnData, objTray,
                        ":SepStage.200");

                    //The value should be between Vapour, Liquid1, Liquid2, Mixed.
                    InternalRealVariable objPhase = objCompRatioSpec.get_BackDoorVariable(":Selection.301").Variable as
                        InternalRealVariable;

                    objPhase.Value = GetHYSYSPhaseValue(phase);
                }

                InternalRealVariable objFracBasis = objCompRatioSpec.get_BackDoorVariable(":Selection.300").Variable as
                    InternalRealVariable;

                objFracBasis.Value = GetHYSYSFracBasisValue(flowbasis);
                if (specVal != null)
                {
                    InternalRealVariable objValue = objCompRatioSpec.get_BackDoorVariable(":ExtraData.200").Variable as
                        InternalRealVariable;

                    // As with the fraction spec, the ratio value is set with an empty unit string.
                    objValue.SetValue(specVal.Value, "");
                }


                //Note the index begin from 0
                int iIndex = 0;

                // Components with no HYSYS name are skipped without a note, so they simply drop
                // out of the numerator.
                foreach (int compID in NumeratorComps)
                {
                    //Since HYSYS does not support CompGroup in P2. ignore the CompGroup.
                    string HYSYSCompName = P2Component.GetHYSYSCompName(compID);

                    if (!string.IsNullOrEmpty(HYSYSCompName))
                    {
                        Component hysysComp = GetHYSYSComponet(HYSYSCompName);

                        if (hysysComp != null)
                        {
                            objCompRatioSpec.SendAttachObject(":Comp.300." + iIndex.ToString(), hysysComp);
                            iIndex++;
                        }
                        else
                        {
                            _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("NoCompsFound"), HYSYSCompName, SpecName));
                        }
                    }
                }

                iIndex = 0;
                foreach (int compID in DenominatorComps)
                {
                    //Since HYSYS does not support CompGroup in P2. ignore the CompGroup.
                    string HYSYSCompName = P2Component.GetHYSYSCompName(compID);

                    if (!string.IsNullOrEmpty(HYSYSCompName))
                    {
                        Component hysysComp = GetHYSYSComponet(HYSYSCompName);

                        if (hysysComp != null)
                        {
                            // Denominator components restart at index 0 in their own list. For
                            // example, 2 numerator components use slots 0 and 1, and the first
                            // denominator component is attached at ":Comp.400.0".
                            objCompRatioSpec.SendAttachObject(":Comp.400." + iIndex.ToString(), hysysComp);
                            iIndex++;
                        }
                        else
                        {
                            _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("NoCompsFound"), HYSYSCompName, SpecName));
                        }
                    }
                }

                return objCompRatioSpec;
            }
            catch (Exception ex)
            {
                // Callers receive null, while the spec may already have been added to the
                // flowsheet and counted in _specNumber.
                DebugPrint.OutputDebugString(DebugLevel.ErrorReport, WarningLevel.Error, string.Format(P2Globalization.GetString("AddComponentRatioSpecificationFailed"), _Data.UID));

                return null;
            }
        }
    }
}
