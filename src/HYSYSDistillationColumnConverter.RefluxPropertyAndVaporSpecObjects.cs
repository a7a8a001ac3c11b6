/*
 * Creates and configures HYSYS column specifications of many kinds on the column flowsheet: reflux
 * ratio, reflux fraction, reflux-to-feed ratio, stream property, tee split, stage temperature,
 * transport property, vapour flow, vapour fraction, vapour pressure, and end-point cut-point and
 * gap specs. It also has helpers for spec tolerances, assay correlation type, heating curves and
 * tray sizing. Each spec builder follows the same path. It resolves the main or side column data,
 * adds a named spec to _ColumnFlowsheet.Specifications and increments _specNumber, forces the spec
 * inactive when the flowsheet reports zero degrees of freedom, and casts it to BackDoor. It then
 * attaches stages or streams and writes selection variables plus the spec value in
 * ":ExtraData.200". On any exception a builder logs a localized warning and returns null, so
 * callers must handle a null BackDoor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using P2Objects;
using HYSYSObjects;
using Common;
using P2DataMapResult;
using Aspentech.HYSYS;

namespace HYSYSHelper
{
    public partial class HYSYSDistillationColumnConverter : HYSYSObjectConverterBase, IDisposable
    {
        /// <summary>
        /// reflux feed ratio spec
        /// </summary>
        private BackDoor ColumnRefluxFeedRatioSpec(string columnID, List<string> feedName, string flowbasis, bool bLight, DoubleValue specVal, bool bActive)
        {
            // Everything below runs inside the try, including the "as" casts; if a cast yields
            // null, the next member access throws and ends in the catch's null return.
            try
            {
                ColumnSpecification colSpec = null;
                BackDoor colSpecBD;

                HYSYSColumn data = null;
                TraySection traysec = null;
                int internalNum = 0;//internal number diff
                // InitColumnGeneralData fills internalNum (the offset between external and
                // internal stage numbers), the column data and its tray section for columnID,
                // whether it is the main or a side column.
                InitColumnGeneralData(columnID, ref internalNum, ref data, ref traysec);
              

                // The name is columnID plus a fixed suffix, so every reflux-to-feed ratio spec for
                // the same column gets the same name.
                string refluxFeedRatioSpecName = columnID + "_RefluxFeedRatio";
                // The type string selects which HYSYS spec object is created; "as" gives null if
                // the returned object is not a ColumnSpecification.
                colSpec = _ColumnFlowsheet.Specifications.Add(refluxFeedRatioSpecName, "ClmReflux2FeedSpecObject") as ColumnSpecification;
                // The counter is bumped right after the add, before any later step that can fail,
                // so a spec whose setup throws further down is still counted.
                _specNumber++;

                // Degrees of freedom are read after this spec was added; when the flowsheet
                // reports zero, the requested bActive is overridden to false, and that overridden
                // value is what gets stored and recorded below.
                if (_ColumnFlowsheet.DegreesOfFreedom == 0)
                {
                    bActive = false;
                }
                colSpec.IsActive = bActive;
                // IsUsedAsEstimate always mirrors IsActive, so an inactive spec is not used as an
                // estimate either.
                colSpec.IsUsedAsEstimate = bActive;

                //judge the column main flowsheet or subflowsheet


                colSpecBD = colSpec as BackDoor;

                // The spec and its final active flag are remembered only for the main column
                // (columnID equal to _Data.UID); side column specs are not recorded here.
                if (columnID == _Data.UID)
                {
                    RROrRefluxSpec = colSpec;
                    bRROrRefluxSpecActive = bActive;
                }
                // attach stream to specification
                SetSpecStage(1, 1, refluxFeedRatioSpecName, colSpecBD, data, traysec, ":SepStage.200");

                // ":Selection.300" receives the flow basis code from GetHYSYSFlowBasisValue; the
                // stage was attached just before with external and internal stage both 1.
                InternalRealVariable selectionTypeVariable = colSpecBD.get_BackDoorVariable(":Selection.300") .Variable as InternalRealVariable;
                selectionTypeVariable.Value = GetHYSYSFlowBasisValue(flowbasis);

                // The value is written only when one is given and the basis is not "GV"; for "GV",
                // or a null specVal, the spec keeps whatever value HYSYS gives it by default.
                if (specVal != null && flowbasis != "GV")
                {
                    InternalRealVariable selectionValueVariable = colSpecBD.get_BackDoorVariable(":ExtraData.200").Variable as InternalRealVariable;
                    // The value goes in without a unit, unlike the temperature and property specs
                    // further down, which pass specVal.Unit.
                    selectionValueVariable.SetValue(specVal.Value);
                }

                InternalRealVariable tempVariable = colSpecBD.get_BackDoorVariable(":Selection.301").Variable as InternalRealVariable;

                // ":Selection.301" is set to 1 when bLight is true and to 2 otherwise; no other
                // value is ever written.
                if (bLight)
                {
                     tempVariable.Value = 1;
                }
                else
                {
                    tempVariable.Value = 2;
                }
                // Each feed gets its own numbered slot ":Stream.300.0", ":Stream.300.1", … in list
                // order; for example, feeds ["F1","F2"] land in slots 0 and 1, and an empty list
                // attaches no stream.
                int streamIndex = 0;
                foreach (string streamName in feedName)
                {
                    // The stream is looked up by name among the column flowsheet's material
                    // streams.
                    ProcessStream feedPro = (_ColumnFlowsheet.MaterialStreams[streamName] as ProcessStream);
                    colSpecBD.SendAttachObject(":Stream.300." + streamIndex.ToString(), feedPro);
                    streamIndex++;
                }

                // The configured BackDoor is returned so the caller can apply further settings
                // such as tolerances.
                return colSpecBD;
            }
            catch (Exception ex)
            {
                // The exception is swallowed; the message is formatted with the main column UID
                // _Data.UID even when columnID names a side column.
                DebugPrint.OutputDebugString(DebugLevel.Debug, WarningLevel.Warning, String.Format(Common.P2Globalization.GetString("AddRefluxFeedRatioSpecificationFailed"), _Data.UID));
                return null;
            }

        }
        /// <summary>
        /// Builds a reflux fraction spec on stage 1 by the same steps as the reflux-to-feed ratio
        /// spec, but it attaches no feed streams and does not record itself in RROrRefluxSpec.
        /// </summary>
        private BackDoor ColumnRefluxFractionSpec(string columnID, string flowbasis, bool bLight, DoubleValue specVal, bool bActive)
        {
            try
            {
                BackDoor colSpecBD;
                HYSYSColumn data = null;
                TraySection traysec = null;
                int internalNum = 0;//internal number diff
                InitColumnGeneralData(columnID, ref internalNum, ref data, ref traysec);

                // The fixed suffix means one name per column, as with the other reflux specs.
                string refluxFractionSpecName = columnID + "_RefluxFraction";

                ColumnSpecification colSpec = _ColumnFlowsheet.Specifications.Add(refluxFractionSpecName, "ClmRefluxFracSpecObject") as ColumnSpecification;
                _specNumber++;

                if (_ColumnFlowsheet.DegreesOfFreedom == 0)
                {
                    bActive = false;
                }
                colSpec.IsActive = bActive;
                colSpec.IsUsedAsEstimate = bActive;

                colSpecBD = colSpec as BackDoor;

                // attach stream to specification
                SetSpecStage(1, 1, refluxFractionSpecName, colSpecBD, data, traysec, ":SepStage.200");
                //selection type:        molar, mass, std log volume
                InternalRealVariable selectionTypeVariable = colSpecBD.get_BackDoorVariable(":Selection.300") .Variable as InternalRealVariable;
                // The basis is written before the value, and the "GV" basis again suppresses
                // writing the value.
                selectionTypeVariable.Value = GetHYSYSFlowBasisValue(flowbasis);

                if (specVal != null && flowbasis != "GV")
                {
                    InternalRealVariable selectionValueVariable = colSpecBD.get_BackDoorVariable(":ExtraData.200").Variable as InternalRealVariable;
                    selectionValueVariable.SetValue(specVal.Value);
                }

                // The same light/heavy switch as in the feed ratio spec: 1 for bLight, 2
                // otherwise.
                InternalRealVariable tempVariable = colSpecBD.get_BackDoorVariable(":Selection.301").Variable as InternalRealVariable;
                if (bLight)
                {
                    tempVariable.Value = 1;
                }
                else
                {
                    tempVariable.Value = 2;
                }

                return colSpecBD;
            }
            catch (Exception ex)
            {
                // On failure the caller gets null and only a debug-level warning is emitted.
                DebugPrint.OutputDebugString(DebugLevel.Debug, WarningLevel.Warning, String.Format(Common.P2Globalization.GetString("AddRefluxFractionSpecificationFailed"), _Data.UID));
                return null;
            }

        }
        /// <summary>
        /// Builds a reflux ratio spec on stage 1. Like the feed ratio spec, it records itself as
        /// RROrRefluxSpec for the main column, and it adds two flags that choose which phases count
        /// in the ratio.
        /// </summary>
        private BackDoor ColumnRefluxRatioSpec(string columnID, string flowbasis, bool bIncludeV, bool bIncludeBothL, DoubleValue specVal, bool bActive)
        {
            try
            {
                ColumnSpecification colSpec = null;
                BackDoor colSpecBD;

                HYSYSColumn data = null;
                TraySection traysec = null;
                int internalNum = 0;//internal number diff
                InitColumnGeneralData(columnID, ref internalNum, ref data, ref traysec);

                string refluxRatioSpecName = columnID + "_RefluxRatio";

               colSpec = _ColumnFlowsheet.Specifications.Add(refluxRatioSpecName, "ClmRefluxSpecObject") as ColumnSpecification;
                _specNumber++;

                if (_ColumnFlowsheet.DegreesOfFreedom == 0)
                {
                    bActive = false;
                }
                colSpec.IsActive = bActive;
                colSpec.IsUsedAsEstimate = bActive;

                colSpecBD = colSpec as BackDoor;

                // A later reflux ratio or reflux-to-feed ratio spec for the main column replaces
                // whatever RROrRefluxSpec held before.
                if (columnID == _Data.UID)
                {
                    RROrRefluxSpec = colSpec;
                    bRROrRefluxSpecActive = bActive;
                }
                // attach stream to specification
                SetSpecStage(1, 1, refluxRatioSpecName, colSpecBD, data, traysec, ":SepStage.200");
                //selection type:        molar, mass, std log volume
                InternalRealVariable selectionTypeVariable = colSpecBD.get_BackDoorVariable(":Selection.300") .Variable as InternalRealVariable;
                selectionTypeVariable.Value = GetHYSYSFlowBasisValue(flowbasis);

                // As in the other reflux specs, the value is skipped for the "GV" basis and is
                // written without a unit.
                if (specVal != null && flowbasis != "GV")
                {
                    InternalRealVariable selectionValueVariable = colSpecBD.get_BackDoorVariable(":ExtraData.200").Variable as InternalRealVariable;
                    selectionValueVariable.SetValue(specVal.Value);
                }

                //include vapor 
                InternalRealVariable includeV = colSpecBD.get_BackDoorVariable(":Boolean.300").Variable as InternalRealVariable;
                // ":Boolean.300" holds bIncludeV as 1 or 0.
                if (bIncludeV)
                {
                    includeV.Value = 1;
                }
                else
                {
                    includeV.Value = 0;                    
                }

                // ":Boolean.301" holds bIncludeBothL as 1 or 0.
                InternalRealVariable includeBothL = colSpecBD.get_BackDoorVariable(":Boolean.301").Variable as InternalRealVariable;
                if (bIncludeBothL)
                {
                    includeBothL.Value = 1;
                }
                else
                {
                    includeBothL.Value = 0;
                }                
                return colSpecBD;
            }
            catch (Exception ex)
            {
                DebugPrint.OutputDebugString(DebugLevel.Debug, WarningLevel.Warning, String.Format(Common.P2Globalization.GetString("AddRefluxRatioSpecificationFailed"), _Data.UID));
                return null;
            }

        }


        /// <summary>
        /// Builds a spec on a property of a named stream, not of a stage. The name joins columnID,
        /// streamName and propName with underscores, so the same property on the same stream always
        /// yields the same name.
        /// </summary>
        private BackDoor ColumnStreamPropertySpec(string columnID, string streamName, string propType, string propName, DoubleValue specVal, bool bActive)
        {
            try
            {
                // Unlike the stage-based builders, this one never calls InitColumnGeneralData, so
                // columnID is used only in the spec name.
                ColumnSpecification colSpec = _ColumnFlowsheet.Specifications.Add(columnID + "_" + streamName + "_" + propName, "ColumnStreamPropertySpecObject") as ColumnSpecification;
                _specNumber++;

                if (_ColumnFlowsheet.DegreesOfFreedom == 0)
                {
                    bActive = false;
                }
                colSpec.IsActive = bActive;
                colSpec.IsUsedAsEstimate = bActive;

                BackDoor colSpecBD = colSpec as BackDoor;
               
                ProcessStream feedPro = (_ColumnFlowsheet.MaterialStreams[streamName] as ProcessStream);
                // The stream is attached at ":Stream.420" before the property is chosen.
                colSpecBD.SendAttachObject(":Stream.420", feedPro);
             
                // GetStreamPropBackDoorMsg turns propType and propName into the back-door message
                // that selects the property on the spec.
                colSpecBD.SendBackDoorMessage(GetStreamPropBackDoorMsg(propType, propName));
                // There is no "GV" check here; any non-null value is written together with its
                // unit.
                if (specVal != null)
                {
                    InternalRealVariable selectionValueVariable = colSpecBD.get_BackDoorVariable(":ExtraData.200").Variable as InternalRealVariable;
                    selectionValueVariable.SetValue(specVal.Value, specVal.Unit);
                }
             
                return colSpecBD;
            }
            catch (Exception ex)
            {
                DebugPrint.OutputDebugString(DebugLevel.Debug, WarningLevel.Warning, String.Format(Common.P2Globalization.GetString("AddStreamPropertySpecificationFailed"), _Data.UID));
                return null;
            }
        }

        /// <summary>
        /// Builds a spec on a tee split. The tee stage comes from SubObjColl by splitName and is
        /// attached first, then the material stream; the value is written without a unit.
        /// </summary>
        private BackDoor ColumnTeeSplitSpec(string columnID, string streamName, string splitName, DoubleValue specVal, bool bActive)
        {
            try
            {
                // The name is columnID plus splitName, so the same split always gives the same
                // spec name.
                ColumnSpecification colSpec = _ColumnFlowsheet.Specifications.Add(columnID + "_" + splitName, "ColumnTeeRatioSpecObject") as ColumnSpecification;
                _specNumber++;

                if (_ColumnFlowsheet.DegreesOfFreedom == 0)
                {
                    bActive = false;
                }
                colSpec.IsActive = bActive;
                colSpec.IsUsedAsEstimate = bActive;

                BackDoor colSpecBD = colSpec as BackDoor;

                //first attach tee column stage obj  SubObjColl
                BackDoor teeStageBD=  SubObjColl[splitName];
                
                // The tee stage back-door object from SubObjColl is attached at
                // ":TeeColumnStage.300".
                colSpecBD.SendAttachObject(":TeeColumnStage.300", teeStageBD);

                ProcessStream theStr = (_ColumnFlowsheet.MaterialStreams[streamName] as ProcessStream);
                // The stream is looked up by name in the column flowsheet and attached at
                // ":MaterialStream.300".
                colSpecBD.SendAttachObject(":MaterialStream.300", theStr);

         

                if (specVal != null)
                {
                    InternalRealVariable selectionValueVariable = colSpecBD.get_BackDoorVariable(":ExtraData.200").Variable as InternalRealVariable;
                    selectionValueVariable.SetValue(specVal.Value);
                }

                return colSpecBD;
            }
            catch (Exception ex)
            {
                DebugPrint.OutputDebugString(DebugLevel.Debug, WarningLevel.Warning, String.Format(Common.P2Globalization.GetString("AddTeeSplitSpecificationFailed"), _Data.UID));
                return null;
            }
        }

        /// <summary>
        /// Builds a stage temperature spec. It resolves the main or side column inline instead of
        /// through InitColumnGeneralData and turns the external stage number into an internal one.
        /// Condenser and reboiler stages are attached by path strings; trays are attached by index.
        /// </summary>
        private BackDoor ColumnTemperatureSpec(string columnID, int iStage, DoubleValue specValue, bool bActive)
        {
            try
            {
                BackDoor colSpecBD;
                int iStageInternal = 0;

                HYSYSColumn columnData;
                TraySection tsObj;

                //determine the stage number is main column or side column
                if (columnID == _Data.UID)
                {
                    // For the main column, data and tray section come from the converter's own
                    // fields and the offset from _InternalTrayNumberDiff.
                    columnData = _Data;
                    tsObj = _TraySectionMainTS;

                    // Example: iStage 5 with an offset of 1 gives internal stage 4, and the spec
                    // is named columnID + "_Tray4_Temp".
                    iStageInternal = iStage - _InternalTrayNumberDiff;

                }
                else
                {
                    // For a side column, all three values are looked up by columnID in the
                    // SideColumn dictionaries.
                    columnData = SideColumnData[columnID];
                    tsObj = SideColumnTraySection[columnID];
                    iStageInternal = iStage - SideColumnTrayDiff[columnID];
                }
                // This name is reused below inside the flowsheet path strings that address the
                // spec, so it must match the name passed to Add.
                string colSpec = columnID + "_Tray" + iStageInternal.ToString() + "_Temp";
                // add external degree of freedom.
                ColumnSpecification spec = _ColumnFlowsheet.Specifications.Add(columnID + "_Tray" + iStageInternal.ToString() + "_Temp", "ClmTempSpecObject") as ColumnSpecification;
                _specNumber++;

                // Degrees of freedom are checked only after the add, as in every other builder.
                if (_ColumnFlowsheet.DegreesOfFreedom == 0)
                {
                    bActive = false;
                }
                spec.IsActive = bActive;
                spec.IsUsedAsEstimate = bActive;

                colSpecBD = spec as BackDoor;

                //condenser and reboiler temp spec

                if (iStage == 1 && columnData.bCondenserExist)
                {
                    (_ColumnFlowsheet as BackDoor).SendAttachObject2("ColumnSpec.500(" + colSpec + "):SepStage.200", "UnitOpObject.400(" + columnID + "_Condenser)/SepStage.500");
                }
                else if (iStage == columnData.stageNumber && columnData.bReboilerExist)
                {
                    (_ColumnFlowsheet as BackDoor).SendAttachObject2("ColumnSpec.500(" + colSpec + "):SepStage.200", "UnitOpObject.400(" + columnID + "_Reboiler)/SepStage.500");
                }
                else
                {
                    // This branch handles the remaining cases; stage 1 with a condenser and the
                    // last stage (stageNumber) with a reboiler were attached above through
                    // SendAttachObject2 paths on the flowsheet. SeparationStages is indexed from
                    // zero, so internal stage 4 maps to index 3.
                    BackDoor targetStage = tsObj.SeparationStages[iStageInternal - 1] as BackDoor;
                    colSpecBD.SendAttachObject(":SepStage.200", targetStage);
                }

                // The temperature is written with its unit, so the conversion is left to the HYSYS
                // variable.
                if (specValue != null)
                {
                    InternalRealVariable selectionValueVariable = colSpecBD.get_BackDoorVariable(":ExtraData.200").Variable as InternalRealVariable;
                    selectionValueVariable.SetValue(specValue.Value, specValue.Unit);
                }

                return colSpecBD;

            }
            catch (Exception ex)
            {
                DebugPrint.OutputDebugString(DebugLevel.Debug, WarningLevel.Warning, String.Format(Common.P2Globalization.GetString("AddTemperatureSpecificationFailed"), _Data.UID));
                return null;
            }
        }


        /// <summary>
        /// Builds a transport property spec on one stage. sType picks the property code, phase
        /// picks the phase, and an optional reference temperature and value are written with their
        /// units.
        /// </summary>
        private BackDoor ColumnTransportPropertySpec(string columnID, int iStage, string sType, string phase, DoubleValue refTemp, DoubleValue specVal, bool bActive)
        {
            try
            {
                BackDoor colSpecBD;
                //determine the stage number is main column or side column
                HYSYSColumn data = null;
                TraySection traysec = null;
                int internalNum = 0;//internal number diff
                InitColumnGeneralData(columnID, ref internalNum, ref data, ref traysec);
                // Example: iStage 6 with internalNum 1 gives iStage1 5; SetSpecStage receives both
                // numbers.
                int iStage1 = iStage;
                iStage1 -= internalNum;
                // The name uses the external stage number and appends sType with no separator, for
                // example columnID + "_6Viscosity".
                string colSpec = columnID + "_" + iStage.ToString() + sType;
                // add external degree of freedom.
                ColumnSpecification transportSpec = _ColumnFlowsheet.Specifications.Add(colSpec, "ClmTransPropEnvObject") as ColumnSpecification;
                _specNumber++;

                if (_ColumnFlowsheet.DegreesOfFreedom == 0)
                {
                    bActive = false;
                }
                transportSpec.IsActive = bActive;
                transportSpec.IsUsedAsEstimate = bActive;

                colSpecBD = transportSpec as BackDoor;

                SetSpecStage(iStage, iStage1, colSpec, colSpecBD, data, traysec, ":SepStage.200");

                InternalRealVariable transportTypeVariable = colSpecBD.get_BackDoorVariable(":Selection.301").Variable as InternalRealVariable;
                // The switch maps the four accepted sType strings to the codes 20, 21, 22 and 84;
                // any other string leaves ":Selection.301" untouched.
                switch (sType)
                {
                    case "Surface Tension":
                        transportTypeVariable.Value = 20;
                        break;
                    case "Thermo Conductivity":
                        transportTypeVariable.Value = 21;
                        break;
                    case "Viscosity":
                        transportTypeVariable.Value = 22;
                        break;
                    case "Kinematic Viscosity":
                        transportTypeVariable.Value = 84;
                        break;
                }


                InternalRealVariable selectionTypeVariable = colSpecBD.get_BackDoorVariable(":Selection.300") .Variable as InternalRealVariable;
                // The phase code from GetHYSYSPhaseValue goes into ":Selection.300".
                selectionTypeVariable.Value = GetHYSYSPhaseValue(phase);

                //reference temp
                if (refTemp != null)
                {
                    // The reference temperature is written only when refTemp is given, and it
                    // carries its own unit.
                    InternalRealVariable refTempVariable = colSpecBD.get_BackDoorVariable(":Temperature.300").Variable as InternalRealVariable;
                    refTempVariable.SetValue(refTemp.Value, refTemp.Unit);
                }
                if (specVal != null)
                {
                    InternalRealVariable selectionValueVariable = colSpecBD.get_BackDoorVariable(":ExtraData.200").Variable as InternalRealVariable;
                    selectionValueVariable.SetValue(specVal.Value, specVal.Unit);
                }

                return colSpecBD;
            }
            catch (Exception ex)
            {
                DebugPrint.OutputDebugString(DebugLevel.Debug, WarningLevel.Warning, String.Format(Common.P2Globalization.GetString("AddTransportPropertySpecificationFailed"), _Data.UID));
                return null;
            }
        }

        private void ColumnUserPropertySpec()
        {
        }


        /// <summary>
        /// Builds a vapour flow spec on one stage, with the same "GV" rule as the reflux specs; the
        /// value is written with its unit.
        /// </summary>
        private BackDoor ColumnVaporFlowSpec(string columnID, int iStage, string flowbasis,  DoubleValue specVal, bool bActive)
        {
            try
            {
                BackDoor colSpecBD;
                HYSYSColumn data = null;
                TraySection traysec = null;
                int internalNum = 0;//internal number diff
                InitColumnGeneralData(columnID, ref internalNum, ref data, ref traysec);
                int iStage1 = iStage;
                iStage1 -= internalNum;
                // For example, columnID "C1" and iStage 4 give the name "C1_4_VFlow", using the
                // external stage number.
                string colSpec = columnID + "_" + iStage.ToString() + "_VFlow";
                // add external degree of freedom.
                ColumnSpecification vfSpec = _ColumnFlowsheet.Specifications.Add(colSpec, "ClmVapourFlowSpecObject") as ColumnSpecification;
                _specNumber++;
                if (_ColumnFlowsheet.DegreesOfFreedom == 0)
                {
                    bActive = false;
                }
                vfSpec.IsActive = bActive;
                vfSpec.IsUsedAsEstimate = bActive;

                colSpecBD = vfSpec as BackDoor;

                // The external and internal stage numbers are both passed; SetSpecStage decides
                // how the stage is attached at ":SepStage.200".
                SetSpecStage(iStage, iStage1, colSpec, colSpecBD, data, traysec, ":SepStage.200");            

                InternalRealVariable selectionTypeVariable = colSpecBD.get_BackDoorVariable(":Selection.300") .Variable as InternalRealVariable;
                selectionTypeVariable.Value = GetHYSYSFlowBasisValue(flowbasis);

                // A "GV" basis suppresses the value, as in the reflux specs.
                if (specVal != null && flowbasis != "GV")
                {
                    InternalRealVariable selectionValueVariable = colSpecBD.get_BackDoorVariable(":ExtraData.200").Variable as InternalRealVariable;
                    selectionValueVariable.SetValue(specVal.Value, specVal.Unit);
                }

                return colSpecBD;
            }
            catch (Exception ex)
            {
                DebugPrint.OutputDebugString(DebugLevel.Debug, WarningLevel.Warning, String.Format(Common.P2Globalization.GetString("AddVaporFlowSpecificationFailed"), _Data.UID));
                return null;
            }
        }


        /// <summary>
        /// Builds a vapour fraction spec on one stage; the name uses the external stage number with
        /// the suffix "_VaporFrac".
        /// </summary>
        private BackDoor ColumnVaporFractionSpec(string columnID, int iStage, DoubleValue specVal, bool bActive)
        {
            try
            {
                BackDoor colSpecBD;

                HYSYSColumn data = null;
                TraySection traysec = null;
                int internalNum = 0;//internal number diff
                InitColumnGeneralData(columnID, ref internalNum, ref data, ref traysec);

                string colSpec = columnID + "_" + iStage.ToString() + "_VaporFrac";
                int iStage1 = iStage;
                iStage1 -= internalNum;
                // add external degree of freedom.
                ColumnSpecification vfSpec = _ColumnFlowsheet.Specifications.Add(colSpec, "ClmVapourFractionSpecObject") as ColumnSpecification;
                _specNumber++;

                if (_ColumnFlowsheet.DegreesOfFreedom == 0)
                {
                    bActive = false;
                }
                vfSpec.IsActive = bActive;
                vfSpec.IsUsedAsEstimate = bActive;

                colSpecBD = vfSpec as BackDoor;

                SetSpecStage(iStage, iStage1, colSpec, colSpecBD, data, traysec, ":SepStage.200");


                // The fraction is written without a unit and with no basis check.
                if (specVal != null)
                {
                    InternalRealVariable selectionValueVariable = colSpecBD.get_BackDoorVariable(":ExtraData.200").Variable as InternalRealVariable;
                    selectionValueVariable.SetValue(specVal.Value);
                }

                return colSpecBD;
            }
            catch (Exception ex)
            {
                DebugPrint.OutputDebugString(DebugLevel.Debug, WarningLevel.Warning, String.Format(Common.P2Globalization.GetString("AddVaporFractionSpecificationFailed"), _Data.UID));
                return null;
            }

        }
       
        /// <summary>
        /// Builds a vapour pressure spec on one stage; sType goes into both the name and the
        /// pressure type code.
        /// </summary>
        private BackDoor ColumnVaporPressureSpec(string columnID, int iStage, string sType, string phase, DoubleValue specVal, bool bActive)
        {
            try
            {
                BackDoor colSpecBD;

                HYSYSColumn data = null;
                TraySection traysec = null;
                int internalNum = 0;//internal number diff
                InitColumnGeneralData(columnID, ref internalNum, ref data, ref traysec);
                int iStage1 = iStage;
                iStage1 -= internalNum;

                string colSpec = columnID + "_" + iStage.ToString() + "_" + sType;
                // add external degree of freedom.
                ColumnSpecification vfSpec = _ColumnFlowsheet.Specifications.Add(colSpec, "ClmVapPressEnvObject") as ColumnSpecification;
                _specNumber++;

                if (_ColumnFlowsheet.DegreesOfFreedom == 0)
                {
                    bActive = false;
                }
                vfSpec.IsActive = bActive;
                vfSpec.IsUsedAsEstimate = bActive;

                colSpecBD = vfSpec as BackDoor;
                SetSpecStage(iStage, iStage1, colSpec, colSpecBD, data, traysec, ":SepStage.200");

                InternalRealVariable selectionTypeVariable = colSpecBD.get_BackDoorVariable(":Selection.301").Variable as InternalRealVariable;
                // Only the exact string "Reid VP" selects code 11; any other sType, including
                // misspellings, falls through to code 10.
                if (sType == "Reid VP")
                {
                    selectionTypeVariable.Value = 11;
                }
                else
                {
                    selectionTypeVariable.Value = 10;
                }

                InternalRealVariable phaseTypeVariable = colSpecBD.get_BackDoorVariable(":Selection.300") .Variable as InternalRealVariable;
                // The phase code is written to ":Selection.300", as in the transport property
                // spec.
                phaseTypeVariable.Value = GetHYSYSPhaseValue(phase);


                if (specVal != null)
                {
                    InternalRealVariable selectionValueVariable = colSpecBD.get_BackDoorVariable(":ExtraData.200").Variable as InternalRealVariable;
                    // The value is written with its unit.
                    selectionValueVariable.SetValue(specVal.Value, specVal.Unit);
                }          
                return colSpecBD;
            }
            catch (Exception ex)
            {
                DebugPrint.OutputDebugString(DebugLevel.Debug, WarningLevel.Warning, String.Format(Common.P2Globalization.GetString("AddVaporPressureSpecificationFailed"), _Data.UID));
                return null;
            }
        }

        /// <summary>
        /// Builds an end-point cut-point spec for one stage. The name depends only on columnID and
        /// sType, not on the stage, so two such specs with the same sType on one column share a
        /// name.
        /// </summary>
        private BackDoor ColumnEndPointBasedColumnCutPointSpec(string columnID, string sType, int iStage, string phase, string flowbasis, double cutPoint, DoubleValue specVal, bool bActive)
        {        
            try
            {
                BackDoor colSpecBD;
                HYSYSColumn data = null;
                TraySection traysec = null;
                int internalNum = 0;//internal number diff
                InitColumnGeneralData(columnID, ref internalNum, ref data, ref traysec);
                int iStage1 = iStage;
                iStage1 -= internalNum;
                string colSpec = columnID+"_EndPointBasedCutPointSpec_"+sType ;
                // add external degree of freedom.
                ColumnSpecification endPtSpec = _ColumnFlowsheet.Specifications.Add(colSpec, "RefsysClmCutPointSpecObject") as ColumnSpecification;
                _specNumber++;

                if (_ColumnFlowsheet.DegreesOfFreedom == 0)
                {
                    bActive = false;
                }
                endPtSpec.IsActive = bActive;
                endPtSpec.IsUsedAsEstimate = bActive;

                colSpecBD = endPtSpec as BackDoor;

                InternalRealVariable selectionTypeVariable = colSpecBD.get_BackDoorVariable(":Selection.301") .Variable as InternalRealVariable;
                // The cut-point type code from GetHYSYSCutPointTypeValue goes into
                // ":Selection.301" before the stage is attached.
                selectionTypeVariable.Value = GetHYSYSCutPointTypeValue(sType);

                SetSpecStage(iStage, iStage1, colSpec, colSpecBD, data, traysec, ":SepStage.200");

                InternalRealVariable separationBasisVariable = colSpecBD.get_BackDoorVariable(":Selection.302").Variable as InternalRealVariable;
                // ":Selection.302" takes the fraction basis from GetHYSYSFracBasisValue, not the
                // flow basis helper that the flow specs use.
                separationBasisVariable.Value = GetHYSYSFracBasisValue(flowbasis);

                InternalRealVariable phaseTypeVariable = colSpecBD.get_BackDoorVariable(":Selection.300") .Variable as InternalRealVariable;
                phaseTypeVariable.Value = GetHYSYSPhaseValue(phase);

                InternalRealVariable cutPointValueVariable = colSpecBD.get_BackDoorVariable(":User.300").Variable as InternalRealVariable;
                // The cut point is stored as a bare double in ":User.300", with no unit.
                cutPointValueVariable.Value = cutPoint;

                if (specVal != null)
                {
                    InternalRealVariable selectionValueVariable = colSpecBD.get_BackDoorVariable(":ExtraData.200").Variable as InternalRealVariable;
                    selectionValueVariable.SetValue(specVal.Value, specVal.Unit);
                }
                return colSpecBD;

            }
            catch (Exception ex)
            {
                // The failure is logged, and the caller receives null.
                DebugPrint.OutputDebugString(DebugLevel.Debug, WarningLevel.Warning, String.Format(Common.P2Globalization.GetString("AddEndPointBasedColumnCutPointSpecificationFailed"), _Data.UID));
                return null;
            }

        }

        /// <summary>
        /// end point based column gap spec
        /// </summary>
        private BackDoor ColumnEndPointBasedColumnGapSpec(string columnID, string sType, int iStageA, int iStageB, string phase, string flowbasis, double cutPointA, double cutPointB, DoubleValue specVal, bool bActive)
        {        
            // The gap spec attaches two stages, A at ":SepStage.200" with cut point A in
            // ":User.300" and B at ":SepStage.400" with cut point B in ":User.400". Both stages
            // are converted with the same column offset; for example, iStageA 3 and iStageB 10
            // with internalNum 1 give internal stages 2 and 9.
            try
            {
                BackDoor colSpecBD;

                HYSYSColumn data = null;
                TraySection traysec = null;
                int internalNum = 0;//internal number diff
                InitColumnGeneralData(columnID, ref internalNum, ref data, ref traysec);
                int iStage1 = iStageA - internalNum;
                int iStage2 = iStageB - internalNum;

                // As with the cut-point spec, no stage number appears in the name.
                string colSpec = columnID + "_EndPointBasedGapCutPointSpec_" + sType;
                // add external degree of freedom.
                ColumnSpecification endPtSpec = _ColumnFlowsheet.Specifications.Add(colSpec, "RefsysClmGapSpecObject") as ColumnSpecification;
                _specNumber++;

                if (_ColumnFlowsheet.DegreesOfFreedom == 0)
                {
                    bActive = false;
                }
                endPtSpec.IsActive = bActive;
                endPtSpec.IsUsedAsEstimate = bActive;

            
                colSpecBD = endPtSpec as BackDoor;

                InternalRealVariable selectionTypeVariable = colSpecBD.get_BackDoorVariable(":Selection.301") .Variable as InternalRealVariable;
                // Type, basis and phase are set before either stage is attached, the reverse of
                // the cut-point builder, where the stage comes before the basis.
                selectionTypeVariable.Value = GetHYSYSCutPointTypeValue(sType);

                InternalRealVariable separationBasisVariable = colSpecBD.get_BackDoorVariable(":Selection.302").Variable as InternalRealVariable;
                separationBasisVariable.Value = GetHYSYSFracBasisValue(flowbasis);

                InternalRealVariable phaseTypeVariable = colSpecBD.get_BackDoorVariable(":Selection.300") .Variable as InternalRealVariable;
                phaseTypeVariable.Value = GetHYSYSPhaseValue(phase);

                SetSpecStage(iStageA, iStage1, colSpec, colSpecBD, data, traysec, ":SepStage.200");

                InternalRealVariable cutPointValueVariable = colSpecBD.get_BackDoorVariable(":User.300").Variable as InternalRealVariable;
                cutPointValueVariable.Value = cutPointA;
            
                // The second stage uses the ":SepStage.400" slot, so the first attachment at
                // ":SepStage.200" is kept.
                SetSpecStage(iStageB, iStage2, colSpec, colSpecBD, data, traysec, ":SepStage.400");

                InternalRealVariable cutPointSiulation2 = colSpecBD.get_BackDoorVariable(":User.400").Variable as InternalRealVariable;
                cutPointSiulation2.Value = cutPointB;
         

                if (specVal != null)
                {
                    InternalRealVariable selectionValueVariable = colSpecBD.get_BackDoorVariable(":ExtraData.200").Variable as InternalRealVariable;
                    selectionValueVariable.SetValue(specVal.Value, specVal.Unit);
                }

                return colSpecBD;
            }
            catch (Exception ex)
            {
                DebugPrint.OutputDebugString(DebugLevel.Debug, WarningLevel.Warning, String.Format(Common.P2Globalization.GetString("AddEndPointBasedColumnGapSpecificationFailed"), _Data.UID));
                return null;
            }

        }

     
        private void ColumnStreamSpecification()
        {
        }

        /// <summary>
        /// Nothing is written to the HYSYS spec here. A null BackDoor or both tolerances at zero
        /// return quietly; any nonzero ATOL or RTOL only produces a "ToleranceNotConverted" debug
        /// message naming the spec expression and the main column.
        /// </summary>
        private void SetSpecTolerance( Common.Specification spec, BackDoor colSpecBD,DoubleValue specValue)
        {
            if ( null == colSpecBD) return;
            if (spec.ATOL == 0 && spec.RTOL == 0) return;

            DebugPrint.OutputDebugString(DebugLevel.Debug, WarningLevel.Normal, String.Format(Common.P2Globalization.GetString("ToleranceNotConverted"), spec.P2SpecExpression, _Data.UID));
        }

        /// <summary>
        /// "ASTMD2887" writes 16 to ":Enum.302" and "ASTMD86" writes 13 to ":Enum.301"; any other
        /// assay type leaves both variables untouched.
        /// </summary>
        private void SetAssayCorrelationType(BackDoor columnSpecBD, string assayType)
        {
            if (assayType == "ASTMD2887")	
            {
                InternalRealVariable tempVariable = columnSpecBD.get_BackDoorVariable(":Enum.302").Variable as InternalRealVariable;
                tempVariable.Value = 16;
            }
            else if (assayType == "ASTMD86")
            {
                InternalRealVariable tempVariable = columnSpecBD.get_BackDoorVariable(":Enum.301").Variable as InternalRealVariable;
                tempVariable.Value = 13;
            }
        }


        //set h curve for the duty, need to judge whether the duty is condenser, side exchanger or the reboiler
        private void AddHCurve()
        {
            //main tower
            SetHCurve(_Data);

            // Side columns are handled after the main column, in the dictionary's key order; each
            // call has its own try, so a failure in one column does not stop the rest.
            foreach (string k in SideColumnData.Keys)
            {
                SetHCurve(SideColumnData[k]);
            }
  
        }

        private void SetHCurve(HYSYSColumn columnData)
        {
            // Any exception is swallowed, which silently skips the remaining heating curves of
            // this column only.
            try
            {
                // A column with no heating curve pressures is left unchanged.
                if (columnData.HCurvePressureColl.Count == 0)
                    return;


                foreach (string hCurveName in columnData.HCurvePressureColl.Keys)
                {
    
                    //1.init the pressureInfo
                    List<DoubleValue> presDVList = columnData.HCurvePressureColl[hCurveName];

                    // The defaults are a zero pressure drop with an empty unit and a null top
                    // pressure; they are kept whenever the pressure list does not hold exactly two
                    // entries.
                    DoubleValue pressInfo = new DoubleValue("", 0);
                    DoubleValue topPresDV = null;
                    int iValue, sideHeaterIdName;
                    // Both pressures are converted to bar first. Example: entries 1.0 bar and 1.4
                    // bar give a pressInfo of 1.0 - 1.4 = -0.4, in the unit of the converted top
                    // value.
                    if (presDVList.Count == 2)//only has reboiler and condenser has pressure drop
                    {

                        topPresDV = HYSYSUOMMap.GetConvertedValue(UnitClassEnum.Pressure, presDVList[0], "bar");
                        DoubleValue botPresDV = HYSYSUOMMap.GetConvertedValue(UnitClassEnum.Pressure, presDVList[1], "bar");
                        pressInfo = new DoubleValue(topPresDV.Unit, topPresDV.Value - botPresDV.Value);
                    }


                    //get duty id sequence
                    iValue = columnData.HCurveDutyNO[hCurveName];//this no is hysys duty id

                    // A curve whose duty number has no DutySpec entry is skipped without any
                    // message.
                    if (columnData.DutySpec.Keys.Contains(iValue))
                    {
                        Dictionary<int, TypeUnitValue> dutySpec = columnData.DutySpec[iValue];


                        // The first key of the duty's inner dictionary is taken as the stage the
                        // duty sits on.
                        sideHeaterIdName = dutySpec.Keys.First();
         
                        //judge the h curve is used for condenser ,reboiler or side heater/exchanger
                        if (sideHeaterIdName == 1 && columnData.bCondenserExist)//condenser
                        { 
                            // Stage 1 counts as the condenser only if the column has one;
                            // otherwise it falls through to the side heater case.
                            SetCondenserHCurve(columnData, topPresDV, pressInfo, columnData.HCurvePoints[hCurveName], hCurveName);
                        }
                        else if (sideHeaterIdName == columnData.stageNumber && columnData.bReboilerExist)//reboiler
                        {
                            // The last stage (stageNumber) counts as the reboiler only when
                            // bReboilerExist is set.
                            SetReboilerHCurve(columnData, topPresDV, pressInfo, columnData.HCurvePoints[hCurveName], hCurveName);
                        }
                        else//side heater/exchanger
                        {                      
                            // Every other stage is treated as a side heater or exchanger,
                            // identified by the duty number iValue.
                            SetSideHeaterCoolerHCurve(columnData, iValue, topPresDV, pressInfo, columnData.HCurvePoints[hCurveName], hCurveName);                        
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            
            }
        }

  

        /// <summary>
        /// For each of the three per-column lists, the name of the first entry whose Value equals
        /// dutyID is copied out. If there is no match, that ref argument keeps the caller's value,
        /// so callers should start with a known value.
        /// </summary>
        private void GetSideHeaterCoolerInfo(string columnID, int dutyID, ref string sBlockName, ref string sDrawName, ref string sEnergyName)
        {
            foreach (IntValue iValue in HysysSideExchangerType[columnID])
            {
                if (iValue.Value == dutyID)
                {
                    sBlockName = iValue.Name;
                    break;
                }
            }
            foreach (IntValue iValue in HysysSideExchangerDrawStm[columnID])
            {
                if (iValue.Value == dutyID)
                {
                    sDrawName = iValue.Name;
                    break;
                }
            }
            foreach (IntValue iValue in HysysSideExchangerEnergyStm[columnID])
            {
                if (iValue.Value == dutyID)
                {
                    sEnergyName = iValue.Name;
                    break;
                }
            }
        }

        //tray sizing
        private void AddTraySizingUtility()
        {
            // systemBasis is shared by reference, so whatever the main tower call writes is passed
            // on to every side tower call.
            int systemBasis = 0, systemSi = 0;//SI=1;other=0
            //process main tower
            SetTraySizingUtility(_Data, true, ref systemSi, ref systemBasis);

            // Side towers get tray sizing only when the main column's PhaseType is not Separation
            // and at least one side column exists.
            if (_Data.PhaseType != ColumnPhaseEnum.Separation && SideColumnData.Count > 0)
            { 
                //process side tower

                foreach (string key in SideColumnData.Keys)
                {
                    // Each side tower starts from a fresh sysSi of 0, so an SI flag set for the
                    // main tower or a previous side tower does not carry over.
                    int sysSi = 0;
                    SetTraySizingUtility(SideColumnData[key], false, ref sysSi, ref systemBasis);
                }
            }
               
        }
    }
}
