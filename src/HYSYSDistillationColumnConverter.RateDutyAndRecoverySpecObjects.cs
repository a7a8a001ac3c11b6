namespace HYSYSHelper
{
    #region using
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    using Aspentech.HYSYS;
    using Common;
    using P2Objects;
    using P2DataMapResult;
    using HYSYSObjects;
    #endregion

    public partial class HYSYSDistillationColumnConverter : HYSYSObjectConverterBase, IDisposable
    {
        #region Private Variable

        /// <summary>
        /// Create a new recovery spec.
        /// </summary>
        /// <param name="columnID">Parent column this spec will be attached to.</param>
        /// <param name="bStreamType">Flag of spec is material spec or operation spec</param>
        /// <param name="streamName">Name of stream this spec will be attached to.</param>
        /// <param name="iStage">Stream stage or operation stage.</param>
        /// <param name="phase">Phase number.</param>
        /// <param name="components">A list of components.</param>
        /// <param name="specVal">The value of component recovery spec.</param>
        /// <param name="bActive">Is this spec active.</param>
        /// <returns>Component recovery spec.</returns>
        private BackDoor ColumnComponentRecoverySpec(string columnID, bool bStreamType, string streamName,
            int iStage, string phase, List<int> components, DoubleValue specVal, bool bActive)
        {
            // Any exception in this method is caught below, logged against this converter's UID,
            // and turned into a null return, so callers must check for null.
            try
            {
                BackDoor bkSpec = null;
                HYSYSColumn parentCol = null;
                TraySection parentTray = null;
                int iStartStage = 0;
                int iStage2 = iStage;

                // This fills in the column's first stage number, the parent column and the tray
                // section. The stage offset below depends on it.
                this.InitColumnGeneralData(columnID, ref iStartStage, ref parentCol, ref parentTray);

                //Get the internal stage number of HYSYS.
                iStage2 = iStage2 - iStartStage;

                //Create the spec name.
                string specName = columnID + "_CompRecoverySpec_";
                // A spec on a stream is named after the stream, and a spec on a stage is named
                // after the converted stage number.
                if (!String.IsNullOrEmpty(streamName))
                {
                    specName += streamName;
                }
                else
                {
                    specName += iStage2.ToString();
                }

                //Add spec into column.
                ColumnSpecification recoverySpec = _ColumnFlowsheet.Specifications.Add(specName,
                    "ClmCompRecoverySpecObject") as ColumnSpecification;
                // The spec has already been added to the column at this point, so it is counted
                // even if a later step fails and null is returned.
                _specNumber++;

                // The spec is always created. When the column has no degrees of freedom left, it
                // is kept inactive and is not used as an estimate, so the caller's bActive is
                // overridden.
                if (_ColumnFlowsheet.DegreesOfFreedom == 0)
                {
                    bActive = false;
                }

                recoverySpec.IsActive = bActive;
                recoverySpec.IsUsedAsEstimate = bActive;

                bkSpec = recoverySpec as BackDoor;

                // The selection flag and the attach step below must agree: 0 means the spec is on
                // a stream, 1 means it is on a stage.
                InternalRealVariable selectionVar = bkSpec.get_BackDoorVariable(":Selection.310").Variable as InternalRealVariable;
                //This is material spec.
                if (!bStreamType)
                {
                    selectionVar.Value = 1;
                }
                else
                {
                    selectionVar.Value = 0;
                }

                // When bStreamType is true, the spec is attached to a stream and no stage or phase
                // is set. Otherwise it is attached to a stage with a phase.
                if (bStreamType)
                {                    
                    //Attach material stream.
                    ProcessStream matStrm = _ColumnFlowsheet.MaterialStreams[streamName] as ProcessStream;
                    bkSpec.SendAttachObject(":Stream.400", matStrm);
                }
                else
                {
                    //Operation spec will not have this property for top tray, we need to detect this.
                    this.SetSpecStage(iStage, iStage2, specName, bkSpec, parentCol, parentTray, ":SepStage.200");

                    //Phase number.
                    InternalRealVariable phaseVar = bkSpec.get_BackDoorVariable(":Enum.311").Variable as InternalRealVariable;
                    phaseVar.Value = this.GetHYSYSPhaseValue(phase);
                }

                //Add value.
                if (specVal != null)
                {
                    // Recovery is set without a unit string.
                    InternalRealVariable valueVar = bkSpec.get_BackDoorVariable(":ExtraData.200").Variable as InternalRealVariable;
                    valueVar.SetValue(specVal.Value, "");
                }

                // The component slot index only advances when a component is actually attached.
                // Slots stay contiguous even if some components are skipped. For example, if 3 are
                // listed and the second is not found, the slots used are 0 and 1.
                int iComponentCount = 0;
                //Attach components.
                foreach (int compsNumber in components)
                {
                    // Component numbers with no simulator name are skipped without a note.
                    string strCompName = P2Component.GetHYSYSCompName(compsNumber);
                    if (!String.IsNullOrEmpty(strCompName))
                    {
                        Component comp = GetHYSYSComponet(strCompName);
                        if (comp != null)
                        {
                            bkSpec.SendAttachObject(":Comp.500." + iComponentCount.ToString(), comp);
                            iComponentCount++;
                        }
                        else
                        {
                            // A component that is named but not found in the simulator is reported
                            // in the conversion notes, and the spec is kept without it.
                            this._Data.ConvertNotes.Add(String.Format(P2Globalization.GetString("NoCompsFound"), strCompName, specName));
                        }
                    }
                }

                return bkSpec;
            }
            catch (System.Exception)
            {
                // The failure is logged against this converter's UID, not against the columnID
                // argument.
                DebugPrint.OutputDebugString(DebugLevel.ERROR, WarningLevel.WARNING, String.Format(P2Globalization.GetString("AddComponentRecoverySpecificationFailed"),
            this._Data.UID));
                return null;
            }
        }

        /// <summary>
        /// Create a new cut point spec.
        /// </summary>
        /// <param name="columnID">The parent column this spec will be attached to.</param>
        /// <param name="sType">Cut point type(RATIO and TBP).</param>
        /// <param name="iStage">The stage number.</param>
        /// <param name="phase">Phase.</param>
        /// <param name="flowbasis">Flow basis.</param>
        /// <param name="cutPoint">The cut point.</param>
        /// <param name="specVal">Spec value.</param>
        /// <param name="bActive">Is active.</param>
        /// <returns>Cut point spec.</returns>
        /// <exception cref="System.Exception">
        /// Create spec failed.
        /// </exception>
        private BackDoor ColumnCutPointSpec(string columnID, string sType, int iStage,
            string phase, string flowbasis, double cutPoint, DoubleValue specVal, bool bActive)
        {
            // Any exception is logged and turned into a null return.
            try
            {
                BackDoor bkSpec = null;
                HYSYSColumn parentCol = null;
                TraySection parentTray = null;
                int iStartStage = 0;
                int iStage2 = iStage;

                this.InitColumnGeneralData(columnID, ref iStartStage, ref parentCol, ref parentTray);

                //Get the internal stage number of HYSYS.
                iStage2 = iStage2 - iStartStage;

                //Spec name.
                string specName = columnID + "_CutPointSpec_" + sType;

                //Add spec into column.
                ColumnSpecification cutPointSpec = _ColumnFlowsheet.Specifications.Add(specName,
                    "ClmCutPointSpecObject") as ColumnSpecification;
                _specNumber++;

                if (_ColumnFlowsheet.DegreesOfFreedom == 0)
                {
                    bActive = false;
                }

                cutPointSpec.IsActive = bActive;
                cutPointSpec.IsUsedAsEstimate = bActive;

                bkSpec = cutPointSpec as BackDoor;

                InternalRealVariable selectionVar = bkSpec.get_BackDoorVariable(":Selection.301").Variable as InternalRealVariable;
                // The cut point type is set before the stage, basis and phase, and the assay
                // correlation type is set last from the same sType.
                selectionVar.Value = this.GetHYSYSCutPointTypeValue(sType);

                // The stage is given both in the caller's numbering and in the column's internal
                // numbering. The shown comments elsewhere say the top tray needs separate handling
                // there.
                this.SetSpecStage(iStage, iStage2, specName, bkSpec, parentCol, parentTray, ":SepStage.200");

                //Flow basis.
                InternalRealVariable flowBasisVar = bkSpec.get_BackDoorVariable(":Selection.302").Variable as InternalRealVariable;
                flowBasisVar.Value = this.GetHYSYSFracBasisValue(flowbasis);

                //Material phase.
                InternalRealVariable phaseVar = bkSpec.get_BackDoorVariable(":Selection.300").Variable as InternalRealVariable;
                phaseVar.Value = this.GetHYSYSPhaseValue(phase);

                //Set cut point.
                InternalRealVariable cutPointVar = bkSpec.get_BackDoorVariable(":User.300").Variable as InternalRealVariable;
                cutPointVar.Value = cutPoint;

                //Set spec value.
                if (specVal != null)
                {
                    InternalRealVariable valueVar = bkSpec.get_BackDoorVariable(":ExtraData.200").Variable as InternalRealVariable;
                    valueVar.SetValue(specVal.Value, specVal.Unit);
                }

                // This uses the same sType as the type selection above, so the two stay
                // consistent.
                this.SetAssayCorrelationType(bkSpec, sType);

                return bkSpec;
            }
            catch (System.Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.ERROR, WarningLevel.WARNING, String.Format(P2Globalization.GetString("AddCutPointSpecificationFailed"),
            this._Data.UID));
                return null;
            }
        }

        /// <summary>
        /// Create Draw rate spec.
        /// </summary>
        /// <param name="columnID">The parent column this spec will be attached to.</param>
        /// <param name="streamName">The stream name.</param>
        /// <param name="flowbasis">Flow basis.</param>
        /// <param name="specVal">Spec value.</param>
        /// <param name="bActive">Is active</param>
        /// <returns>Draw rate spec.</returns>
        /// <exception cref="System.Exception">
        /// Create spec failed.
        /// </exception>
        private BackDoor ColumnDrawRateSpec(string columnID, string streamName,
            string flowbasis, DoubleValue specVal, bool bActive, bool bNeedStore)
        {
            // Any exception is logged and turned into a null return.
            try
            {
                ColumnSpecification drawSpec = null;

                drawSpec = _ColumnFlowsheet.Specifications.Add(columnID + "_DrawFlowRate_" + streamName,
                    "ClmDrawSpecObject") as ColumnSpecification;
                _specNumber++;

                if (_ColumnFlowsheet.DegreesOfFreedom == 0)
                {
                    bActive = false;
                }

                drawSpec.IsActive = bActive;
                drawSpec.IsUsedAsEstimate = bActive;

                BackDoor bkSpec = drawSpec as BackDoor;

                //Attach draw stream.
                ProcessStream drawStrm = _ColumnFlowsheet.MaterialStreams[streamName] as ProcessStream;
                // The stream is looked up by name in the column flowsheet's material streams.
                bkSpec.SendAttachObject(":Stream.400", drawStrm);

                //flow basis.
                InternalRealVariable flowBasisVar = bkSpec.get_BackDoorVariable(":Selection.300").Variable as InternalRealVariable;
                flowBasisVar.Value = this.GetHYSYSFlowBasisValue(flowbasis);

                //Set spec value.
                if (specVal != null && flowbasis != "GV")
                {
                    InternalRealVariable valueVar = bkSpec.get_BackDoorVariable(":ExtraData.200").Variable as InternalRealVariable;
                    valueVar.SetValue(specVal.Value, specVal.Unit);
                }

                // Only draw specs requested with bNeedStore are recorded in colStrmSpecsBeVaried.
                // Other draw specs are not tracked there.
                if (bNeedStore)
                {
                    this.colStrmSpecsBeVaried.Add(drawSpec);
                }

                return bkSpec;
            }
            catch (System.Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.ERROR, WarningLevel.WARNING, String.Format(P2Globalization.GetString("AddDrawRateSpecificationFailed"),
            this._Data.UID));
                return null;
            }
        }

        /// <summary>
        /// Create a delta t heater cooler spec.
        /// </summary>
        /// <param name="columnID">Parent column.</param>
        /// <param name="heaterCoolName">Heater coolername.</param>
        /// <param name="specVal">Spec value.</param>
        /// <param name="bActive">Is it active.</param>
        /// <returns>DT spec.</returns>
        /// <exception cref="System.Exception">
        /// Create spec failed.
        /// </exception>
        private BackDoor ColumnDTHeaterCoolerSpec(string columnID, string heaterCoolerName,
            DoubleValue specVal, bool bActive)
        {
            // Any exception is logged and turned into a null return.
            try
            {
                ColumnSpecification heaterCoolSpec = null;


                heaterCoolSpec = this._ColumnFlowsheet.Specifications.Add(columnID + "_" + heaterCoolerName + "_DT",
                    "ClmDtHeatCoolSpecObject") as ColumnSpecification;
                _specNumber++;

                if (_ColumnFlowsheet.DegreesOfFreedom == 0)
                {
                    bActive = false;
                }

                heaterCoolSpec.IsActive = bActive;
                heaterCoolSpec.IsUsedAsEstimate = bActive;

                BackDoor bkSpec = heaterCoolSpec as BackDoor;

                // The heater/cooler is looked up by name in SubObjColl, so it must be registered
                // there before this spec is created.
                BackDoor innerBk = this.SubObjColl[heaterCoolerName];
                bkSpec.SendAttachObject(":HeaterCoolerOp.500", innerBk);

                if (specVal != null)
                {
                    InternalRealVariable valueVar = bkSpec.get_BackDoorVariable(":ExtraData.200").Variable as InternalRealVariable;
                    valueVar.SetValue(specVal.Value, specVal.Unit);
                }

                return bkSpec;
            }
            catch (System.Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.ERROR, WarningLevel.WARNING, String.Format(P2Globalization.GetString("AddHeaterCoolerDTSpecificationFailed"),
            this._Data.UID));
                return null;
            }
        }

        /// <summary>
        /// Addd delta T spec between two streams.
        /// </summary>
        /// <param name="columnID">Parent column.</param>
        /// <param name="firstStreamName">First stream name.</param>
        /// <param name="secondStreamName">Second stream name.</param>
        /// <param name="specVal">Spec value.</param>
        /// <param name="bActive">Is active.</param>
        /// <returns>Delta T spec.</returns>
        /// <exception cref="System.Exception">
        /// Create spec failed.
        /// </exception>
        private BackDoor ColumnDTSpec(string columnID, string firstStreamName, string secondStreamName,
            DoubleValue specVal, bool bActive)
        {
            // Any exception is logged and turned into a null return.
            try
            {
                BackDoor bkSpec;

                // Unlike the other specs, this name is built from the two stream names only,
                // without the column ID.
                string specName = firstStreamName + "_" + secondStreamName + "_DT";
                ColumnSpecification dtspec = _ColumnFlowsheet.Specifications.Add(specName,
                    "ClmDt2DrawStreamsSpecObject") as ColumnSpecification;
                _specNumber++;

                if (_ColumnFlowsheet.DegreesOfFreedom == 0)
                {
                    bActive = false;
                }
                dtspec.IsActive = bActive;
                dtspec.IsUsedAsEstimate = bActive;

                bkSpec = dtspec as BackDoor;

                ProcessStream firstStream = _ColumnFlowsheet.MaterialStreams[firstStreamName] as ProcessStream;
                // Stream order matters: the first stream goes into slot 0 and the second into slot
                // 1.
                bkSpec.SendAttachObject(":Stream.400.0", firstStream);
                ProcessStream secondStream = _ColumnFlowsheet.MaterialStreams[secondStreamName] as ProcessStream;
                bkSpec.SendAttachObject(":Stream.400.1", secondStream);

                if (specVal != null)
                {
                    InternalRealVariable valueVar = bkSpec.get_BackDoorVariable(":ExtraData.200").Variable as InternalRealVariable;
                    valueVar.SetValue(specVal.Value, specVal.Unit);
                }

                return bkSpec;
            }
            catch (System.Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.ERROR, WarningLevel.WARNING, String.Format(P2Globalization.GetString("AddDTSpecificationFailed"),
            this._Data.UID));
                return null;
            }
        }

        /// <summary>
        /// Create duty spec based on the column and stream.
        /// </summary>
        /// <param name="columnID">The column this spec will be attached to.</param>
        /// <param name="streamName">The stream this spec will be attached to.</param>
        /// <param name="specVal">Spec value.</param>
        /// <param name="bActive">Is it active.</param>
        /// <exception cref="System.Exception">
        /// Create spec failed.
        /// </exception>
        private void ColumnDutySpec(string columnID, string streamName, DoubleValue specVal, bool bActive)
        {
            // This method returns nothing. A failure is only logged, so the caller cannot tell
            // whether the spec was created.
            try
            {
                ColumnSpecification dutySpec = _ColumnFlowsheet.Specifications.Add(columnID + "_" + streamName + "_Duty",
                    "ClmDutySpecObject") as ColumnSpecification;
                _specNumber++;

                if (_ColumnFlowsheet.DegreesOfFreedom == 0)
                {
                    bActive = false;
                }

                dutySpec.IsActive = bActive;
                dutySpec.IsUsedAsEstimate = bActive;

                BackDoor bkSpec = dutySpec as BackDoor;

                // The stream is looked up among energy streams, not material streams.
                ProcessStream energyStream = _ColumnFlowsheet.EnergyStreams[streamName] as ProcessStream;
                bkSpec.SendAttachObject(":EnergyStream.300", energyStream);

                if (specVal != null)
                {
                    InternalRealVariable valueVar = bkSpec.get_BackDoorVariable(":ExtraData.200").Variable as InternalRealVariable;
                    valueVar.SetValue(specVal.Value, specVal.Unit);
                }
            }
            catch (System.Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.ERROR, WarningLevel.WARNING, String.Format(P2Globalization.GetString("AddDutySpecificationFailed"),
            this._Data.UID));
            }
        }

        /// <summary>
        /// Create duty ratio spec.
        /// </summary>
        /// <param name="columnID">Parent column this spec will be asttach to.</param>
        /// <param name="NumeratorStream">The numerator stream.</param>
        /// <param name="DenominatorStream">The denominator stream.</param>
        /// <param name="specVal">Spec value of the ratio.</param>
        /// <param name="bActive">Is it active</param>
        /// <returns>Duty ration spec.</returns>
        /// <exception cref="System.Exception">
        /// Create spec failed.
        /// </exception>
        private BackDoor ColumnDutyRatioSpec(string columnID, string NumeratorStream,
            string DenominatorStream, DoubleValue specVal, bool bActive)
        {
            // Any exception is logged and turned into a null return.
            try
            {
                BackDoor bkSpec;


                ColumnSpecification dutySpec = _ColumnFlowsheet.Specifications.Add(columnID + "_" + NumeratorStream + "_" + DenominatorStream + "_Dutyratio",
                    "ClmDutyRatioSpecObject") as ColumnSpecification;
                _specNumber++;

                if (_ColumnFlowsheet.DegreesOfFreedom == 0)
                {
                    bActive = false;
                }

                dutySpec.IsActive = bActive;
                dutySpec.IsUsedAsEstimate = bActive;

                bkSpec = dutySpec as BackDoor;

                ProcessStream numeEnergyStream = _ColumnFlowsheet.EnergyStreams[NumeratorStream] as ProcessStream;
                // The numerator stream is attached to slot 300 and the denominator to slot 400.
                // Swapping them would invert the ratio.
                bkSpec.SendAttachObject(":EnergyStream.300", numeEnergyStream);
                ProcessStream denoEnergyStrm = _ColumnFlowsheet.EnergyStreams[DenominatorStream] as ProcessStream;
                bkSpec.SendAttachObject(":EnergyStream.400", denoEnergyStrm);

                if (specVal != null)
                {
                    InternalRealVariable valueVar = bkSpec.get_BackDoorVariable(":ExtraData.200").Variable as InternalRealVariable;
                    // A ratio is dimensionless, so the value is set without a unit string.
                    valueVar.SetValue(specVal.Value, "");
                }

                return bkSpec;
            }
            catch (System.Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.ERROR, WarningLevel.WARNING, String.Format(P2Globalization.GetString("AddDutyRatioSpecificationFailed"),
            this._Data.UID));
                return null;
            }
        }

        /// <summary>
        /// Create feed ratio spec.
        /// </summary>
        /// <param name="columnID">The column this spec will be attached to.</param>
        /// <param name="flowType">Flow type(LIQUID AMONG TRAY LIQUID DRAW VAPOR AMONG TRAY).</param>
        /// <param name="streamName">If it is for vapor liquid draw or vapor liquid feed.</param>
        /// <param name="iStage">The chosen stage.</param>
        /// <param name="iFeedStage">Feed stage.</param>
        /// <param name="flowBasis">Flow basis</param>
        /// <param name="specVal">Spec value.</param>
        /// <param name="bActive">Flag if this spec is active.</param>
        /// <returns>Feed ratio spec.</returns>
        /// <exception cref="System.Exception">
        /// Create spec failed.
        /// </exception>
        private BackDoor ColumnFeedRatiospec(string columnID, string flowType,
            string streamName, int iStage, int iFeedStage, string flowBasis,
            DoubleValue specVal, bool bActive)
        {
            // Any exception is logged and turned into a null return.
            try
            {
                BackDoor bkSpec = null;
                HYSYSColumn parentCol = null;
                TraySection parentTray = null;
                int iStartStage = 0;

                this.InitColumnGeneralData(columnID, ref iStartStage, ref parentCol, ref parentTray);

                //Get the internal stage number of HYSYS.
                int iStage2 = iStage - iStartStage;
                // Both stages are converted with the same offset. For example, with a start stage
                // of 2, stage 7 becomes 5 and feed stage 4 becomes 2.
                int iFeedStage2 = iFeedStage - iStartStage;

                string specName = string.Empty;
                // If flowType is not "TrayL", "TrayV" or "Draw", the type stays -1 and the spec
                // name stays empty.
                double type = -1;
                //Flow type.
                if (flowType == "TrayL")
                {
                    type = 1;
                    specName = columnID + "_" + iStage.ToString() + "_L_FeedRatio";
                }
                else if (flowType == "TrayV")
                {
                    type = 0;
                    specName = columnID + "_" + iStage.ToString() + "_L_FeedRatio";
                }
                else if (flowType == "Draw")
                {
                    type = 2;
                    specName = columnID + "_" + streamName + "_FeedRatio";
                }

                //Add spec into column.
                ColumnSpecification feedRatioSpec = _ColumnFlowsheet.Specifications.Add(specName,
                    "ClmFeedRatioSpecObject") as ColumnSpecification;
                _specNumber++;

                if (_ColumnFlowsheet.DegreesOfFreedom == 0)
                {
                    bActive = false;
                }

                feedRatioSpec.IsActive = bActive;
                feedRatioSpec.IsUsedAsEstimate = bActive;

                bkSpec = feedRatioSpec as BackDoor;

                InternalRealVariable typeVar = bkSpec.get_BackDoorVariable(":Selection.301").Variable as InternalRealVariable;
                typeVar.Value = type;


                //This two streams have more stages attached to them.
                if (String.IsNullOrEmpty(streamName))
                {
                    //This is the top tray, we need to detect this.
                    this.SetSpecStage(iStage, iStage2, specName, bkSpec, parentCol, parentTray, ":SepStage.200");
                }
                else
                {
                    ProcessStream numeStream = _ColumnFlowsheet.MaterialStreams[streamName] as ProcessStream;
                    bkSpec.SendAttachObject(":Stream.300", numeStream);
                }

                // The feed stage is always set, whichever numerator form is used above.
                this.SetSpecStage(iFeedStage, iFeedStage2, specName, bkSpec, parentCol, parentTray, ":SepStage.300");

                //Flow basis.
                InternalRealVariable flowBasisVar = bkSpec.get_BackDoorVariable(":Selection.300").Variable as InternalRealVariable;
                // Any basis containing "V" is collapsed to plain "V" before it is mapped, so the
                // mapping never sees the original string.
                if (flowBasis.Contains("V"))
                {
                    flowBasis = "V";
                }
                flowBasisVar.Value = this.GetHYSYSFlowBasisValue(flowBasis);

                //Set spec value.
                if (specVal != null && flowBasis != "GV")
                {
                    InternalRealVariable valueVar = bkSpec.get_BackDoorVariable(":ExtraData.200").Variable as InternalRealVariable;
                    // A ratio is set without a unit string.
                    valueVar.SetValue(specVal.Value, "");
                }

                return bkSpec;
            }
            catch (System.Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.ERROR, WarningLevel.WARNING, String.Format(
                P2Globalization.GetString("AddFeedRatioSpecificationFailed"), this._Data.UID));
                return null;
            }
        }

        /// <summary>
        /// Create gap cut point spec.
        /// </summary>
        /// <param name="columnID">The column will be use</param>
        /// <param name="sType">Cut point type(RATIO and TBP)</param>
        /// <param name="iStageA">One stage number.</param>
        /// <param name="iStageB">Another stage number.</param>
        /// <param name="phase">Phase(Mix,Liquid,Vapor)</param>
        /// <param name="flowbasis">flow basis</param>
        /// <param name="cutPointA">Specified cut point a</param>
        /// <param name="cutPointB">Specified cut point b</param>
        /// <param name="specVal">Specified value</param>
        /// <param name="bActive">Active o</param>
        /// <returns>Gap cut point spec.</returns>
        /// <exception cref="System.Exception">
        /// Create spec failed.
        /// </exception>
        private BackDoor ColumnGapCutPointSpec(string columnID, string sType, int iStageA, int iStageB,
            string phase, string flowbasis, double cutPointA, double cutPointB, DoubleValue specVal, bool bActive)
        {
            // Any exception is logged and turned into a null return.
            try
            {
                BackDoor bkSpec = null;
                HYSYSColumn parentCol = null;
                TraySection parentTray = null;
                int iStartStage = 0;

                this.InitColumnGeneralData(columnID, ref iStartStage, ref parentCol, ref parentTray);

                //Get the internal stage number of HYSYS.
                int iStage2 = iStageA - iStartStage;

                // Both stages use the same offset. For example, with a start stage of 1, stages 3
                // and 9 become 2 and 8.
                int iStage3 = iStageB - iStartStage;

                string specName = columnID + "_GapCutPointSpec_" + sType;

                //Add spec into column.
                ColumnSpecification gapCutPointSpec = this._ColumnFlowsheet.Specifications.Add(specName,
                    "ClmGapSpecObject") as ColumnSpecification;
                _specNumber++;

                if (_ColumnFlowsheet.DegreesOfFreedom == 0)
                {
                    bActive = false;
                }

                gapCutPointSpec.IsActive = bActive;
                gapCutPointSpec.IsUsedAsEstimate = bActive;

                bkSpec = gapCutPointSpec as BackDoor;

                InternalRealVariable selectionVar = bkSpec.get_BackDoorVariable(":Selection.301").Variable as InternalRealVariable;
                selectionVar.Value = this.GetHYSYSCutPointTypeValue(sType);

                //Flow basis.
                InternalRealVariable flowBasisVar = bkSpec.get_BackDoorVariable(":Selection.302").Variable as InternalRealVariable;
                flowBasisVar.Value = this.GetHYSYSFracBasisValue(flowbasis);

                //Material phase.
                InternalRealVariable phaseVar = bkSpec.get_BackDoorVariable(":Selection.300").Variable as InternalRealVariable;
                phaseVar.Value = this.GetHYSYSPhaseValue(phase);

                // Stage A with cut point A fills slots 200 and 300. Stage B with cut point B fills
                // slots 400 and 400. Each cut point is written after its own stage.
                this.SetSpecStage(iStageA, iStage2, specName, bkSpec, parentCol, parentTray, ":SepStage.200");

                //Set cut point.
                InternalRealVariable cutPointVar = bkSpec.get_BackDoorVariable(":User.300").Variable as InternalRealVariable;
                cutPointVar.Value = cutPointA;

                this.SetSpecStage(iStageB, iStage3, specName, bkSpec, parentCol, parentTray, ":SepStage.400");


                InternalRealVariable cutPointVar2 = bkSpec.get_BackDoorVariable(":User.400").Variable as InternalRealVariable;
                cutPointVar2.Value = cutPointB;

                //Set spec value.
                if (specVal != null)
                {
                    InternalRealVariable valueVar = bkSpec.get_BackDoorVariable(":ExtraData.200").Variable as InternalRealVariable;
                    valueVar.SetValue(specVal.Value, specVal.Unit);
                }

                return bkSpec;

            }
            catch (System.Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.ERROR, WarningLevel.WARNING, String.Format(P2Globalization.GetString("AddGapCutPointSpecificationFailed"),
            this._Data.UID));
                return null;
            }
        }

        /// <summary>
        /// Create liquid flow spec.
        /// </summary>
        /// <param name="columnID">Column this spec will be attached to.</param>
        /// <param name="iStage">Stage this spec will be attached to.</param>
        /// <param name="flowbasis">Flow basis.</param>
        /// <param name="specVal">Spec value.</param>
        /// <param name="bActive">Is active.</param>
        /// <returns>LiquidFlow spec.</returns>
        /// <exception cref="System.Exception">
        /// Create spec failed.
        /// </exception>
        private BackDoor ColumnLiquidFlowSpec(string columnID, int iStage,
            string flowbasis, DoubleValue specVal, bool bActive)
        {
            // Any exception is logged and turned into a null return.
            try
            {
                ColumnSpecification liquidFlowSpec = null;
                BackDoor bkSpec;
                HYSYSColumn parentCol = null;
                TraySection parentTray = null;
                int iStartStage = 0;
                int iStage2 = iStage;

                this.InitColumnGeneralData(columnID, ref iStartStage, ref parentCol, ref parentTray);

                //Get the internal stage number of HYSYS.
                iStage2 = iStage2 - iStartStage;

                string specName = string.Empty;
                // Stage 0 means the reflux rate. It gets its own name, and no stage is attached
                // below.
                if (iStage == 0)
                {
                    specName = columnID + "_RefluxRate";
                }
                else
                {
                    specName = columnID + "_" + iStage.ToString() + "_LFlow";
                }

                liquidFlowSpec = _ColumnFlowsheet.Specifications.Add(specName,
                    "ClmLiquidFlowSpecObject") as ColumnSpecification;
                _specNumber++;

                if (_ColumnFlowsheet.DegreesOfFreedom == 0)
                {
                    bActive = false;
                }

                liquidFlowSpec.IsActive = bActive;
                liquidFlowSpec.IsUsedAsEstimate = bActive;

                bkSpec = liquidFlowSpec as BackDoor;

                if (iStage > 0)
                {
                    //Top stage we need to detect this.
                    this.SetSpecStage(iStage, iStage2, specName, bkSpec, parentCol, parentTray, ":SepStage.200");
                }
                else
                {
                    // Only the reflux spec of the main column is remembered, together with its
                    // final active flag, which may already have been forced off by the
                    // degrees-of-freedom check.
                    if (columnID == this._Data.UID)
                    {
                        this.RROrRefluxSpec = liquidFlowSpec;
                        this.bRROrRefluxSpecActive = bActive;
                    }
                }

                //flow basis.
                InternalRealVariable flowBasisVar = bkSpec.get_BackDoorVariable(":Selection.300").Variable as InternalRealVariable;
                flowBasisVar.Value = this.GetHYSYSFlowBasisValue(flowbasis);

                //Set spec value.
                if (specVal != null && flowbasis != "GV")
                {
                    InternalRealVariable valueVar = bkSpec.get_BackDoorVariable(":ExtraData.200").Variable as InternalRealVariable;
                    valueVar.SetValue(specVal.Value, specVal.Unit);
                }

                return bkSpec;

            }
            catch (System.Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.ERROR, WarningLevel.WARNING, String.Format(P2Globalization.GetString("AddLiquidFlowSpecificationFailed"),
            this._Data.UID));
                return null;
            }
        }

        /// <summary>
        /// Create physical property spec.
        /// </summary>
        /// <param name="columnID">Column this spec will be attached to.</param>
        /// <param name="propName">Extensive liquid phase property.</param>
        /// <param name="iStage">Stage number.</param>
        /// <param name="flowbasis">Flow basis</param>
        /// <param name="phase">Phase</param>
        /// <param name="specVal">Spec value.</param>
        /// <param name="bActive">Is active.</param>
        /// <returns>Physcial property spec.</returns>
        /// <exception cref="System.Exception">
        /// Create spec failed.
        /// </exception>
        private BackDoor ColumnPhysicalPropertySpec(string columnID, string propName,
            int iStage, string flowbasis, string phase,
            DoubleValue specVal, bool bActive)
        {
            // Any exception is logged and turned into a null return.
            try
            {
                BackDoor bkSpec = null;
                HYSYSColumn parentCol = null;
                TraySection parentTray = null;
                int iStartStage = 0;
                int iStage2 = iStage;

                this.InitColumnGeneralData(columnID, ref iStartStage, ref parentCol, ref parentTray);

                //Get the internal stage number of HYSYS.
                iStage2 = iStage2 - iStartStage;

                // The name uses the caller's stage number, not the internal one.
                string specName = columnID + "_" + iStage.ToString() + "_" + propName;

                //Add spec into column.
                ColumnSpecification envSpec = _ColumnFlowsheet.Specifications.Add(specName,
                    "ClmPhysPropEnvObject") as ColumnSpecification;
                _specNumber++;

                if (_ColumnFlowsheet.DegreesOfFreedom == 0)
                {
                    bActive = false;
                }

                envSpec.IsActive = bActive;
                envSpec.IsUsedAsEstimate = bActive;

                bkSpec = envSpec as BackDoor;

                //This is the top tray, we need to detect this.
                this.SetSpecStage(iStage, iStage2, specName, bkSpec, parentCol, parentTray, ":SepStage.200");

                //Phsical property.
                InternalRealVariable physPropVar = bkSpec.get_BackDoorVariable(":Selection.301").Variable as InternalRealVariable;
                // A property name not listed here leaves the selection at the value it had when
                // the spec was created.
                switch (propName)
                {
                    case "Mole Den":
                        physPropVar.Value = 31;
                        break;
                    case "Molecular WT":
                        physPropVar.Value = 32;
                        break;
                    case "Actual Mass Den":
                        physPropVar.Value = 33;
                        break;
                    case "Avg. Mass Liq Den":
                        physPropVar.Value = 30;
                        break;
                }

                //Phase.
                InternalRealVariable phaseVar = bkSpec.get_BackDoorVariable(":Selection.300").Variable as InternalRealVariable;
                phaseVar.Value = this.GetHYSYSPhaseValue(phase);

                //Set spec value.
                if (specVal != null)
                {
                    InternalRealVariable valueVar = bkSpec.get_BackDoorVariable(":ExtraData.200").Variable as InternalRealVariable;
                    valueVar.SetValue(specVal.Value, specVal.Unit);
                }

                return bkSpec;

            }
            catch (System.Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.ERROR, WarningLevel.WARNING, String.Format(P2Globalization.GetString("AddPhysicalPropertySpecificationFailed"),
            this._Data.UID));
                return null;
            }
        }

        /// <summary>
        /// Create pump around spec.
        /// </summary>
        /// <param name="columnID">The column this spec will be attached to.</param>
        /// <param name="sName">Spec name.</param>
        /// <param name="paName">pump around name.</param>
        /// <param name="sType">Spec type</param>
        /// <param name="sFlowBasis">Flow basis.</param>
        /// <param name="specValue">Spec value.</param>
        /// <param name="bActive">Is it active.</param>
        /// <exception cref="System.Exception">
        /// Create spec failed.
        /// </exception>
        private void ColumnPumpAroundSpec(string columnID, string sName, string paName, string sType,
            string sFlowBasis, DoubleValue specValue, bool bActive)
        {
            // This method returns nothing. A failure is only logged.
            try
            {
                // The spec is added under sName + "_" + sType, and that same name is assigned
                // again below.
                ColumnSpecification pumpSpec = _ColumnFlowsheet.Specifications.Add(sName + "_" + sType,
                    "ClmPumpSpecObject") as ColumnSpecification;
                _specNumber++;

                if (_ColumnFlowsheet.DegreesOfFreedom == 0)
                {
                    bActive = false;
                }

                pumpSpec.IsActive = bActive;
                pumpSpec.IsUsedAsEstimate = bActive;

                BackDoor bkSpec = pumpSpec as BackDoor;

                InternalRealVariable specTypeVar = bkSpec.get_BackDoorVariable(":Selection.300").Variable as InternalRealVariable;

                // An sType not listed here leaves the type selection unchanged, and no flow basis
                // is set.
                if (sType == "DT")
                {
                    specTypeVar.Value = 1;
                }
                else if (sType == "ReturnT")
                {
                    specTypeVar.Value = 2;
                }
                else if (sType == "Duty")
                {
                    specTypeVar.Value = 3;
                }
                else if (sType == "Return Vf")
                {
                    specTypeVar.Value = 4;
                }
                else if (sType == "Rate")
                {
                    specTypeVar.Value = 0;
                    //Set flow basis.
                    double flowbasisVal = this.GetHYSYSFlowBasisValue(sFlowBasis);
                    // The flow basis is written only when the basis maps to a known value, not -1.
                    if (flowbasisVal != -1)
                    {
                        InternalRealVariable flowBasisVar = bkSpec.get_BackDoorVariable(":Selection.301").Variable as InternalRealVariable;
                        flowBasisVar.Value = flowbasisVal;
                    }
                }

                pumpSpec.name = sName + "_" + sType;

                // The pump-around is looked up by name in SubObjColl, so it must already be
                // registered there.
                BackDoor pmpBK = this.SubObjColl[paName];
                bkSpec.SendAttachObject(":ColumnUserPumpAround.300", pmpBK);

                // The "GV" check applies to every pump-around spec type, not only to "Rate".
                if (specValue != null && sFlowBasis != "GV")
                {
                    InternalRealVariable valueVar = bkSpec.get_BackDoorVariable(":ExtraData.200").Variable as InternalRealVariable;
                    valueVar.SetValue(specValue.Value, specValue.Unit);
                }
            }
            catch (System.Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.ERROR, WarningLevel.WARNING, String.Format(P2Globalization.GetString("AddPumparoundSpecificationFailed"),
            this._Data.UID));
            }
        }

        /// <summary>
        /// Create Reboiler ratio spec.
        /// </summary>
        /// <param name="columnID">The column this spec will be attached to.</param>
        /// <param name="iStage">Stage number.</param>
        /// <param name="flowbasis">Flow basis.</param>
        /// <param name="specVal">Spec value.</param>
        /// <param name="bActive">Is it active.</param>
        /// <returns>Reboiler ratio spec.</returns>
        /// <exception cref="System.Exception">
        /// Create spec failed.
        /// </exception>
        private BackDoor ColumnReboilerRatioSpec(string columnID, int iStage, string flowbasis,
            DoubleValue specVal, bool bActive)
        {
            // Any exception is logged and turned into a null return.
            try
            {
                BackDoor bkSpec = null;
                HYSYSColumn parentCol = null;
                TraySection parentTray = null;
                int iStartStage = 0;
                int iStage2 = iStage;

                this.InitColumnGeneralData(columnID, ref iStartStage, ref parentCol, ref parentTray);

                //Get the internal stage number of HYSYS.
                iStage2 = iStage2 - iStartStage;

                // The name uses the caller's stage number, not the internal one.
                string specName = columnID + "_" + iStage.ToString() + "_ReboilerRatio";

                //Spec name.
                ColumnSpecification rebRatioSpec = _ColumnFlowsheet.Specifications.Add(specName,
                    "ClmReboilRatioSpecObject") as ColumnSpecification;
                _specNumber++;

                if (_ColumnFlowsheet.DegreesOfFreedom == 0)
                {
                    bActive = false;
                }

                rebRatioSpec.IsActive = bActive;
                rebRatioSpec.IsUsedAsEstimate = bActive;

                bkSpec = rebRatioSpec as BackDoor;

                //This is the top tray, we need to detect this.
                this.SetSpecStage(iStage, iStage2, specName, bkSpec, parentCol, parentTray, ":SepStage.200");

                //flow basis.
                InternalRealVariable flowBasisVar = bkSpec.get_BackDoorVariable(":Selection.300").Variable as InternalRealVariable;
                flowBasisVar.Value = this.GetHYSYSFlowBasisValue(flowbasis);

                //Set spec value.
                if (specVal != null && flowbasis != "GV")
                {
                    InternalRealVariable valueVar = bkSpec.get_BackDoorVariable(":ExtraData.200").Variable as InternalRealVariable;
                    // A ratio is set without a unit string.
                    valueVar.SetValue(specVal.Value, "");
                }

                return bkSpec;
            }
            catch (System.Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.ERROR, WarningLevel.WARNING, String.Format(P2Globalization.GetString("AddReboilerRatioSpecificationFailed"),
            this._Data.UID));
                return null;
            }
        }

        /// <summary>
        /// Create recovery spec.
        /// </summary>
        /// <param name="columnID">Refer to parent column.</param>
        /// <exception cref="System.Exception">
        /// Create spec failed.
        /// </exception>
        private BackDoor ColumnRecoverySpec(string columnID, string streamName, string flowbasis,
            DoubleValue specVal, bool bActive)
        {
            // Any exception is logged and turned into a null return.
            try
            {
                BackDoor bkSpec;
                ColumnSpecification recSpec = _ColumnFlowsheet.Specifications.Add(columnID + "_" + streamName + "_Recovery",
                    "ClmRecoverySpecObject") as ColumnSpecification;
                _specNumber++;

                if (_ColumnFlowsheet.DegreesOfFreedom == 0)
                {
                    bActive = false;
                }

                recSpec.IsActive = bActive;
                recSpec.IsUsedAsEstimate = bActive;

                bkSpec = recSpec as BackDoor;

                ProcessStream matStrm = _ColumnFlowsheet.MaterialStreams[streamName] as ProcessStream;
                bkSpec.SendAttachObject(":Stream.400", matStrm);

                InternalRealVariable flowBasisVar = bkSpec.get_BackDoorVariable(":Selection.300").Variable as InternalRealVariable;
                flowBasisVar.Value = this.GetHYSYSFlowBasisValue(flowbasis);

                // On a "GV" flow basis no value is written. Otherwise the recovery value is set
                // without a unit string.
                if (specVal != null && flowbasis != "GV")
                {
                    InternalRealVariable valueVar = bkSpec.get_BackDoorVariable(":ExtraData.200").Variable as InternalRealVariable;
                    valueVar.SetValue(specVal.Value, "");
                }

                return bkSpec;

            }
            catch (System.Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.ERROR, WarningLevel.WARNING, String.Format(P2Globalization.GetString("AddRecoverySpecificationFailed"),
            this._Data.UID));
                return null;
            }
        }
        #endregion
    }
}
