/*
 * Supports building a HYSYS distillation column from parsed column data. Lookups walk the column
 * dictionaries (duty specs, products, feeds, pump-around export ranges) to find the duties, draw
 * stages, phases and streams tied to a stage. Classifiers decide how a specification is treated,
 * and string builders produce BackDoor messages and distillation curve property names. Other
 * helpers drive the HYSYS BackDoor interface to create internal column streams, valves and heat
 * curve settings. The helpers share instance state: _Data (the main column), SideColumnData, the
 * column and flowsheet objects, and the condenser draw flags, which IsProductDrawSpecActive
 * changes, so the order of its calls matters.
 */
using Aspentech.HYSYS;
using Common;
using P2Objects;
using System;
using System.Collections.Generic;
using System.Linq;
using HYSYSObjects;
using P2DataMapResult;

namespace HYSYSHelper
{
    public partial class HYSYSDistillationColumnConverter : HYSYSObjectConverterBase, IDisposable
    {
        #region Helper functions

        /// <summary>
        /// Walks the duty IDs in DutySpec order and returns the first value recorded for the stage
        /// whose duty ID is not yet in paDutyIDFound, adding that ID to the list. Repeated calls
        /// for the same stage therefore yield successive duties. For example, with {1:{3:a},
        /// 2:{3:b}}, three calls for stage 3 return a, then b, then null. Returns null when
        /// DutySpec is empty or every matching duty has already been used.
        /// </summary>
        private TypeUnitValue GetDutySpecValueByStage(HYSYSColumn columnData, int StageNO, ref List<int> paDutyIDFound)
        {
            if (columnData.DutySpec.Count == 0) { return null; }

            TypeUnitValue unitval = null;
            foreach (int DutyID in columnData.DutySpec.Keys)
            {
                // Each DutySpec entry is a stage-keyed map of duty values.
                Dictionary<int, TypeUnitValue> valueList = (Dictionary<int, TypeUnitValue>)columnData.DutySpec[DutyID];
                if (valueList.Keys.Contains(StageNO) && !paDutyIDFound.Contains(DutyID))
                {
                    unitval = valueList[StageNO];
                    paDutyIDFound.Add(DutyID);
                    break;
                }
            }

            return unitval;
        }
        /// <summary>
        /// Returns the first duty ID whose stage map contains the stage, or -1 if none does. It
        /// does not consult or update a used-ID list, so repeated calls always return the same ID.
        /// </summary>
        private int GetDutyNOByStage(HYSYSColumn columnData, int StageNO)
        {
            if (columnData.DutySpec.Count == 0) { return -1; }

            int res = -1;
            foreach (int DutyID in columnData.DutySpec.Keys)
            {
                if (columnData.DutySpec[DutyID].Keys.Contains(StageNO))
                {
                    res = DutyID;
                    break;
                }
            }
            return res;
        }

        /// <summary>
        /// Looks for a pump-around export stream whose start and end stage match the draw and
        /// return stages. On a match it writes the stream name to exportStmName and returns true. A
        /// phase of "L" searches the liquid map; any other phase searches the vapor map.
        /// </summary>
        private bool PANeedsToExport(HYSYSColumn columnData, int drawStage, int retStage, string sPhase, ref string exportStmName)
        {
            // These early exits apply only to "L" and "V". Any other phase goes straight to the
            // vapor loop.
            if (sPhase == "L" && columnData.ExportPumpAroundLiquidFlow.Count == 0) return false;
            if (sPhase == "V" && columnData.ExportPumpAroundVaporFlow.Count == 0) return false;

            if (sPhase == "L")
            {
                foreach (string stmName in columnData.ExportPumpAroundLiquidFlow.Keys)
                {
                    // Start and end values pass through Convert.ToInt16, so they must fit in a
                    // 16-bit integer.
                    short iStart = Convert.ToInt16(columnData.ExportPumpAroundLiquidFlow[stmName].StartValue);
                    int iEnd = Convert.ToInt16(columnData.ExportPumpAroundLiquidFlow[stmName].EndValue);

                    if (iStart == drawStage && iEnd == retStage)
                    {
                        exportStmName = stmName;
                        return true;
                    }
                }
            }
            else
            {
                foreach (string stmName in columnData.ExportPumpAroundVaporFlow.Keys)
                {
                    short iStart = Convert.ToInt16(columnData.ExportPumpAroundVaporFlow[stmName].StartValue);
                    int iEnd = Convert.ToInt16(columnData.ExportPumpAroundVaporFlow[stmName].EndValue);

                    if (iStart == drawStage && iEnd == retStage)
                    {
                        exportStmName = stmName;
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Creates one internal column stream through BackDoor. It asks the column for a new
        /// internal stream, adds a ColumnIntStream named streamName to the column subflowsheet, and
        /// attaches it at slot iExportCount. It then connects the stream to a stage and writes
        /// phaseValue, ntValue and a flag of 1 into it. The slot index comes from iExportCount,
        /// which is incremented at the end. The caller must therefore keep one counter across calls
        /// that matches the number of internal streams already created.
        /// </summary>
        private void ExportStreamHelper(string columnID, TraySection traySec, string streamName, ref int iExportCount, int stageNO, bool bReboiler, double phaseValue, double ntValue,
                                    int totalStage, bool bCondExist, bool bRebExist)
        {
            // _ColumnBD is refreshed from _Column on every call before any messages are sent.
            _ColumnBD = _Column as BackDoor;
            _ColumnBD.SendBackDoorMessage("FlowSht.600:CreateInternalStream");
            string objectPath = "FlowSht.600/ColumnIntrnlStream.500." + iExportCount.ToString() + ":ColumnIntStream.300";

            BackDoor internalStream = _ColumnFlowsheet.Streams.Add(streamName, "ColumnIntStream") as BackDoor;
            _ColumnBD.SendAttachObject(objectPath, internalStream);

            // Chooses the stage to attach. The reboiler is used when bReboiler is set or stageNO
            // is the last stage and a reboiler exists. The condenser is used for stage 0 when a
            // condenser exists. Otherwise a tray of the section is used.
            if (bReboiler || (stageNO == totalStage & bRebExist))
            {
                _ColumnBD.SendAttachObject2("FlowSht.600/ColumnIntrnlStream.500." + iExportCount.ToString() + ":SepStage.300", "FlowSht.600/UnitOpObject.400(" + columnID + "_Reboiler)/SepStage.500");
            }
            else if (stageNO == 0 & bCondExist)
            {
                _ColumnBD.SendAttachObject2("FlowSht.600/ColumnIntrnlStream.500." + iExportCount.ToString() + ":SepStage.300", "FlowSht.600/UnitOpObject.400(" + columnID + "_Condenser)/SepStage.500");
            }
            else
            {
                // Stage numbers are 1-based here, so stageNO 5 maps to SeparationStages[4]. On
                // this path stageNO must lie between 1 and the section's stage count.
                BackDoor curStage = traySec.SeparationStages[stageNO - 1] as BackDoor;
                objectPath = "FlowSht.600/ColumnIntrnlStream.500." + iExportCount.ToString() + ":SepStage.300";
                _ColumnBD.SendAttachObject(objectPath, curStage);
            }

            // The three variable writes address the same slot index as the stream attached above,
            // so they must run before iExportCount is incremented.
            objectPath = "FlowSht.600/ColumnIntrnlStream.500." + iExportCount.ToString() + ":ExtraData.302";
            InternalRealVariable irVariable = (_ColumnBD.get_BackDoorVariable(objectPath).Variable as InternalRealVariable);
            irVariable.Value = phaseValue;

            objectPath = "FlowSht.600/ColumnIntrnlStream.500." + iExportCount.ToString() + ":ExtraData.301";
            irVariable = (_ColumnBD.get_BackDoorVariable(objectPath).Variable as InternalRealVariable);
            irVariable.Value = ntValue;

            objectPath = "FlowSht.600/ColumnIntrnlStream.500." + iExportCount.ToString() + ":Boolean.301";
            irVariable = (_ColumnBD.get_BackDoorVariable(objectPath).Variable as InternalRealVariable);
            irVariable.Value = 1;

            iExportCount++;
        }

        /// <summary>
        /// Adds a valve with a generated name to the main flowsheet. If the fluid package name
        /// resolved from method is non-empty, it attaches that package. It connects inletStream as
        /// feed (500) and outletStream as product (501), then sets the pressure drop to 0 with an
        /// empty unit string.
        /// </summary>
        private void AddValveForExportStream(string inletStream, string outletStream)
        {
            string valveName = NameHelper.CreateName(false);
            BackDoor newEqp = _Flowsheet.get_Operations("ValveOpObject").Add(valveName, "ValveOpObject") as BackDoor;

            string fpName = HYSYSFluidPackages.GetMethodName(method);

            if (!string.IsNullOrEmpty(fpName))
            {
                BackDoor fluidPackage = _SimCase.BasisManager.FluidPackages[fpName] as BackDoor;
                newEqp.SendAttachObject(":CompList.300", fluidPackage);
            }

            BackDoor stream = GetProcessStream(inletStream) as BackDoor;
            newEqp.SendAttachObject(":MaterialStream.500", stream);

            stream = GetProcessStream(outletStream) as BackDoor;
            newEqp.SendAttachObject(":MaterialStream.501", stream);

            InternalRealVariable rVar = (newEqp.get_BackDoorVariable(":PressureDrop.500").Variable as InternalRealVariable);
            rVar.SetValue(0, "");
        }

        /// <summary>
        /// Get the  product number which indicts the tray product withdraw from
        /// </summary>
        private int GetPASerialNumber(HYSYSColumn columnData, int iStage)
        {
            // Counts the products drawn at iStage that also appear in the main flowsheet product
            // list. Each product's map is keyed by tray, so a product counts at most once. Two
            // listed products drawn at stage 4 give 2; a stage with no listed products gives 0.
            int iNumber = 0;
            foreach  (string sProductName in columnData.ColumnProducts.Keys)
            {
                foreach (int iTray in columnData.ColumnProducts[sProductName].Keys)
                {
                    if (iTray == iStage && _Data.HYSYSMainFlowsheetProducts.Contains(sProductName))
                    {
                        iNumber++;
                    }
                }
            }

            return iNumber;
        }

        /// <summary>
        /// Check if the this spec is a recovery spec for some feed or product
        /// </summary>
        /// <param name="spec"></param>
        /// <returns></returns>
        private bool IsRecoverySpec(HYSYSColumn columnData, Specification spec)
        {
            // A reference name starting with "REFF" (case-insensitive, trimmed) with an empty
            // ReferenceID is a product recovery spec: true when PrimaryID is a product of this
            // column. Any other spec is checked as a feed recovery spec. The main column (matching
            // UID) uses the main flowsheet feed list, and a side column uses its own feeds. Either
            // list must hold exactly one feed, and that feed must be ReferenceID.
            bool bRes = false;
            if (spec.ReferenceName.ToUpper().Trim().StartsWith("REFF") && string.IsNullOrEmpty(spec.ReferenceID))
            {
                if (columnData.ColumnProducts.Keys.Contains(spec.PrimaryID))
                {
                    bRes = true;
                }
            }
            else
            {
                //get the recovery spec of feed
                if (columnData.UID == _Data.UID)
                {
                    if (_Data.HYSYSMainFlowsheetFeeds.Count == 1 && _Data.HYSYSMainFlowsheetFeeds.Contains(spec.ReferenceID))
                    {
                        bRes = true;
                    }
                }
                else
                //side table object
                {
                    if (columnData.ColumnFeeds.Count == 1 && columnData.ColumnFeeds.Keys.Contains(spec.ReferenceID))
                    {
                        bRes = true;
                    }
                }
            }


            return bRes;
        }

        /// <summary>
        /// Check if the product flow spec is active or not. You should control the order of function call, because it is strongly related to bCondLDrawExist
        /// and bCondVDrawExist
        /// </summary>
        /// <param name="streamID"></param>
        /// <returns></returns>
        private bool IsProductDrawSpecActive(HYSYSColumn columnData, string streamID, int trayNO)
        {
            // Side columns are always active; only the main column's tray 1 and last tray are
            // filtered.
            if (columnData.UID != _Data.UID) { return true; }

            bool bActive = true;
            // Tray 1 is active only on the first call after both condenser liquid and vapor draws
            // are known to exist. That call sets bCondDrawAdded, so later tray 1 calls return
            // false, and tray 1 is never active if either draw is missing. For example, with both
            // flags true and bCondDrawAdded false, the first call returns true and the second
            // returns false.
            if (trayNO == 1)
            {
                if (bCondLDrawExist && bCondVDrawExist && !bCondDrawAdded) 
                {
                    bCondDrawAdded = true;
                }
                else
                {
                    bActive = false; // so one of the two draws on first stage is active
                }
            }

            //the last tray is headless in HYSYS, so do not add it 
            if (trayNO == _Data.stageNumber)
            {
                bActive = false;
            }
            return bActive;
        }

        /// <summary>
        /// Reads the basis tokens inside the parentheses and updates only the ref values a token
        /// names; unknown tokens and expressions without "(" leave all three untouched. L, LD and
        /// LF set bTotalLiq, L2 clears bLight, and M, WT, LV or GV become flowbasis in upper case.
        /// If the tokens come back as WT and LD, flowbasis becomes "WT" and bTotalLiq becomes true.
        /// </summary>
        private void GetRRSpecproperty(string strExpress, ref string flowbasis, ref bool bLight, ref bool bTotalLiq)
        {
            // if exists basis  string (parentheses)
            //RRmol (M) -> flowbasis 
            //RRmol (WT)
            //RRmol (LV)
            //RRmol (GV)
            //RRliq (L2) -> bLight
            //RRliq (LD) ->bTotalLiq
            //RRliq (L)   ->ttoal liquid
            //RRliq (LF)
            if (strExpress.Contains("("))
            {
                string strBasis = Common.ParseUtilty.GetParentheses(strExpress);
                List<string> splitvalues = Common.ParseUtilty.CutBySpaceOrComma(strBasis);
                foreach (string basis in splitvalues)
                {
                    string upperBasis = basis.ToUpper();
                    switch (upperBasis)
                    {
                        case "L":
                            bTotalLiq = true;
                            break;
                        case "LD":
                            bTotalLiq = true;
                            break;
                        case "L2":
                            bLight = false;
                            break;
                        case "LF":
                            bTotalLiq = true;
                            break;
                        case "M":
                            flowbasis = upperBasis;
                            break;
                        case "WT":
                            flowbasis = upperBasis;
                            break;
                        case "LV":
                            flowbasis = upperBasis;
                            break;
                        case "GV":
                            flowbasis = upperBasis;
                            break;
                    }

                }
            }
        }

        /// <summary>
        /// This method is to judge if current spec a FY spec instead of VF
        /// The condition is, fraction do not have a entry in col.result, the current stage 
        /// is not the feed stage, no other production drawn on the same stage
        /// </summary>
        private bool IsInternalStageVFSpec(HYSYSColumn columnData, int stageNO, string phase)
        {
            // return false if found feed at tray stageNO
            if (columnData.ColumnFeeds.ContainsValue(stageNO))
            {
                // there should be a case which is to control vapor / liquid 
                // flow in a feed stage may be feed BT
                return false;
            }

            // A vapor fraction spec can only be internal on the last stage, and a liquid one only
            // on stage 1. A phase other than "V" or "L" skips both checks.
            if (phase == "V" && stageNO != columnData.stageNumber)
            {
                return false;
            }

            if (phase == "L" && stageNO != 1)
            {
                return false;
            }

            // Condenser and reboiler stages are excluded, so the spec qualifies only on a stage
            // with no condenser or reboiler attached.
            if (stageNO == 1 && columnData.bCondenserExist)
            {
                return false;
            }

            if (stageNO == columnData.stageNumber && columnData.bReboilerExist)
            {
                return false;
            }

            bool bProdctDraw = false;

            //If multiple products are withdrawn from the same stage 
            // for example, Vapor ,Liquid-out, Heavey Liquid-out and Heavey Liquid2-out 
            //in a side stripper, then vapor fraction is specified 
            foreach (string prodID in columnData.ColumnProducts.Keys)
            {
                // The first product drawn on the stage is allowed and a second one returns false,
                // so true means zero or one product draw on this stage.
                if(columnData.ColumnProducts[prodID].ContainsKey(stageNO))
                {
                    if (bProdctDraw == false)
                    {
                        bProdctDraw = true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Get the prop message  by its name. for example  UserProperty/AssayUD1 You may have a problem in deal with asssay property 
        /// </summary>
        /// <param name="propName">user input name</param>
        /// <param name="propType">type like"ComponentProperty"</param>
        /// <returns></returns>

        private string GetStreamPropBackDoorMsg(string propType, string propName)
        {
            // The property name is quoted when it contains a space. For example,
            // ("ComponentProperty", "Mass Density") yields SelectNewProperty "Mass Density"
            // ComponentProperty.
            string msg = "SelectNewProperty ";
            //here can not use ParseUtilty the package does not have a definition for "\""
            if (propName.Contains(" "))
            {
                msg = msg + "\"" + propName + "\" " + propType;
            }
            else
            {
                msg = msg + propName + " " + propType;
            }
            return msg;
        }

        /// <summary>
        /// Rounds primaryRefVal to a 16-bit integer and maps only 0, 5, 10, 30, 50, 70, 90, 95 and
        /// 100 to a property name; any other value returns an empty string. DCType is compared with
        /// a trailing space, as in "TBP " and "D86 ". For example, ("D86 ", 100) gives "D86 FBP",
        /// ("TBP ", 0) gives "TBP 0%", and 4.6 rounds to 5 and gives DCType + "5%".
        /// </summary>
        private string GetDistCurveProp(string DCType, double primaryRefVal)
        {
            string val = string.Empty;

            int curveVal = Convert.ToInt16(primaryRefVal);
            switch (curveVal)
            {
                case 0:
                    if (DCType == "TBP ")
                        val = DCType + "0%";
                    else
                        val = DCType + "IBP";
                    break;
                case 5:
                    val = DCType + "5%";
                    break;
                case 10:
                    val = DCType + "10%";
                    break;
                case 30:
                    val = DCType + "30%";
                    break;
                case 50:
                    val = DCType + "50%";
                    break;
                case 70:
                    val = DCType + "70%";
                    break;
                case 90:
                    val = DCType + "90%";
                    break;
                case 95:
                    val = DCType + "95%";
                    break;
                case 100:
                    if (DCType == "D86 ")
                        val = DCType + "FBP";
                    else
                        val = DCType + "100%";
                    break;
                    
            }
            return val;
        }

        /// <summary>
        /// An empty unit or exactly "FRAC" (case-sensitive) multiplies by 100, so 0.25 becomes 25.
        /// "PPM" (any case) multiplies by 1,000,000. Any other unit keeps the value. The result
        /// always carries an empty unit string.
        /// </summary>
        private DoubleValue GetContentValueByPercent(DoubleValue val, string sUnit)
        {
            DoubleValue res = null;

            if (string.IsNullOrEmpty(sUnit) || sUnit == "FRAC")
            {
                res = new DoubleValue("", (val.Value) * 100);
            }
            else if (sUnit.ToUpper() == "PPM")
            {
                res = new DoubleValue("", (val.Value) * 1000000);
            }
            else
            {
                res = new DoubleValue("", val.Value);
            }

            return res;
        }

        // the specification is in form of "reflux / feed ratio" to set specificication value
        // so the primary and secondary is exchanged, we need to divide the value by total feed rate
        private bool IsRefluxFeedRatioSpec(HYSYSColumn columnData, Specification spec)
        {
            bool bRes = false;
            // True only when a condenser exists, the spec's primary tray is 1, the condenser is a
            // simple condenser and no water is drawn from it.
            if (!columnData.bCondenserExist || spec.PrimaryTrayNumber != 1) { return false; }

            if (columnData.CondenserType == HYSYSCondenserTypeEnum.SimpleCondenser && !columnData.bDrawWaterFromCondenser)
            {
                bRes = true;
            }
            return bRes;
        }

        // whether the value has been pre-converted (times 100)
        // this judegement is applied for specification if it has been converted from FMPV / FMPL because the output file could
        // provide two types of values 
        // in the specification if isTransfered = true, the ID will be set to 2
        private bool ConvertedGVValueToMoleValue(string sPhase,string flowbasis, ref DoubleValue originValue)
        {
            // For vapor phase (trimmed, case-insensitive) with a GV or V basis, converts the value
            // and writes the new value and unit into the existing originValue object, so the
            // caller's reference sees the change. The return value tells whether that conversion
            // happened.
            bool isConverted = false;

            if (sPhase.ToUpper().Trim() == "V")
            {
                if (flowbasis.ToUpper().Trim() == "GV" || flowbasis.ToUpper().Trim() == "V")
                {
                    isConverted = true;
                    DoubleValue newValue = UnitConverter.CovertGVToMV(originValue);
                    originValue.Value = newValue.Value;
                    originValue.Unit = newValue.Unit;
                }
            }
            return isConverted;
        }

        private void AddSupportForHCurve(BackDoor exchangerBD, bool bPumpAround, int plotPoints)
        {
        }

        private void SetHCurvePlotData(BackDoor heatExchangerBD, string typeName)
        {
            // The point-count variable differs by exchanger type: Count.502 for "PA" and Count.603
            // for every other type name.
            string sNumberOP = ":Count.502";

            if (typeName != "PA")
            {
                sNumberOP = ":Count.603";
            }
            
            InternalRealVariable iReal = heatExchangerBD.get_BackDoorVariable(sNumberOP).Variable as InternalRealVariable;
            iReal.Value = 11;

            // Releases the COM wrapper of the variable once the value is written.
            Common.CleanResource.ReleaseComObjectHelper(iReal, false);
        }

        /// <summary>
        /// To get the draw number of a product
        /// </summary>
        /// <param name="columnData"></param>
        /// <param name="stmName"></param>
        /// <param name="ColUID"></param>
        /// <returns></returns>
        private int GetProductDrawNO(HYSYSColumn columnData, string stmName, ref string ColUID)
        {
            // Searches the main column's products first, then each side column in SideColumnData
            // order, and returns the first tray key of the first match. ColUID receives the UID of
            // the owning column. When nothing matches, the result is -1 and ColUID keeps its
            // incoming value.
            int iStage = -1;
            if (_Data.ColumnProducts.Keys.Contains(stmName))
            {
                // First() takes the first tray in the product's map and throws if that map is
                // empty.
                iStage = _Data.ColumnProducts[stmName].Keys.First();
                ColUID = _Data.UID;
            }
            else
            {
                foreach (HYSYSColumn sColumnData in SideColumnData.Values)
                {
                    if (sColumnData.ColumnProducts.Keys.Contains(stmName))
                    {
                        iStage = sColumnData.ColumnProducts[stmName].Keys.First();
                        ColUID = sColumnData.UID;
                        break;
                    }
                }
            }

            return iStage;
        }

        /// <summary>
        /// To get the phase of a product
        /// </summary>
        /// <param name="columnData"></param>
        /// <param name="stmName"></param>
        /// <returns></returns>
        private string GetProductPhase(HYSYSColumn columnData, string stmName)
        {
            // Uses the same search order as GetProductDrawNO and returns the Name of the first
            // value in the product's tray map, or an empty string if none is found.
            string sPhase = string.Empty;
            if (_Data.ColumnProducts.Keys.Contains(stmName))
            {
                TypeUnitValue val = (TypeUnitValue)_Data.ColumnProducts[stmName].Values.First();
                if (val != null)
                {
                    sPhase = val.Name;
                }
            }
            else
            {
                foreach (HYSYSColumn sColumnData in SideColumnData.Values)
                {
                    if (sColumnData.ColumnProducts.Keys.Contains(stmName))
                    {
                        // In side columns a match whose first value is null does not stop the
                        // loop, so later side columns are still searched.
                        TypeUnitValue val = (TypeUnitValue)sColumnData.ColumnProducts[stmName].Values.First();
                        if (val != null)
                        {
                            sPhase = val.Name;
                            break;
                        }
                    }
                }
            }

            return sPhase;
        }

        private void GetAssayIPEPValue(ref double primaryRefVal)
        {
            // Only the two sentinel values are replaced: -10 with the assay's TBPIP and -100 with
            // its TBPEP. Any other value is left as is.
            P2Component assay = (P2BaseObject.g_Map[Categories.Component] as P2Component);
            if (primaryRefVal == -10)
            {
                primaryRefVal = assay.ASSAY.TBPIP;
            }
            else if (primaryRefVal == -100)
            {
                primaryRefVal = assay.ASSAY.TBPEP;
            }
        }
        #endregion

        #region IDisposable
        public void Dispose()
        {
        }
        #endregion
    }
}
