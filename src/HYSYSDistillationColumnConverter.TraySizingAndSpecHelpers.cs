/*
 * Pushes a column's tray and packing hydraulics into a HYSYS tray sizing utility, and holds the
 * lookups that turn converter codes into HYSYS values. SetTraySizingUtility walks the column's
 * tray sections and then its packing sections, handing each to AddColumnTray or AddColumnPack with
 * two counters passed by ref: the section index inside the current utility and a running total
 * used to name new utilities. Both add methods share the _tsUtility and _tsUtlBD fields, so a
 * utility created for section 0 receives every later section. Anything that cannot be mapped is
 * added to ConvertNotes, which AddUnconvertedNotes later writes into the column's notes text. The
 * remaining helpers choose main or side column state, translate basis, phase and cut-point codes
 * to numbers, attach spec stages and find components.
 */
using Aspentech.HYSYS;
using Common;
using HYSYSObjects;
using P2DataMapResult;
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace HYSYSHelper
{
    public partial class HYSYSDistillationColumnConverter : HYSYSObjectConverterBase, IDisposable
    {
        /// <summary>
        /// Adds one tray-sizing section per tray entry, then one per packing entry, so the section
        /// order is all trays first, then all packs. Because both counters are passed by ref to
        /// every call, two trays and one pack that all succeed become sections 0, 1 and 2, and the
        /// caller sees the final counts afterwards.
        /// </summary>
        private void SetTraySizingUtility(HYSYSColumn columnData, bool bMain, ref int tsSectionNumber, ref int iTotalNumber)
        {
            // An empty tray list skips straight to packing; an empty packing list adds nothing, so
            // a column with neither leaves both counters unchanged.
            if (columnData.colTrays.Count > 0)
            {
                foreach (var item in columnData.colTrays)
                {
                    AddColumnTray(columnData.UID, item, bMain, ref tsSectionNumber, ref iTotalNumber);
                }
            }
            if (columnData.colPacks.Count > 0)
            {
                foreach (var item in columnData.colPacks)
                {
                    AddColumnPack(columnData.UID, item, bMain, ref tsSectionNumber, ref iTotalNumber);
                }
            }
        }

        /// <summary>
        /// Adds one tray section to the tray sizing utility and fills its stage range, tray type,
        /// calculation mode and geometry from colTray. Every section variable is addressed by a
        /// moniker ending in "." plus tsSectionNumber, so the counter must match the index HYSYS
        /// gave the section that AddSection just created. Failures are caught, logged and do not
        /// reach the caller.
        /// </summary>
        private void AddColumnTray(string columnID, ColumnTray colTray, bool bMain, ref int tsSectionNumber, ref int iTotalNumber)
        {
            // Records whether AddSection was sent, so the catch block knows if a section index was
            // used up before the failure.
            bool bSectionAdded = false;
            try
            {
                if (tsSectionNumber == 0)        //As joins one tray utility, HYSYS can only allow to create one tray sizing utility.
                {
                    // The total counter advances only when a new utility is created, which gives
                    // each utility a distinct numeric suffix.
                    iTotalNumber++;
                    // With a main column UID of T100 and iTotalNumber at 0, the new utility is
                    // named T100_TraySzg_1.
                    string tsUtilityName = _Data.UID + "_TraySzg_" + iTotalNumber.ToString();
                    _tsUtility = _SimCase.UtilityObjects.Add(tsUtilityName, "TraySizingUtilityObject") as TraySizingUtility;
                }

                // When tsSectionNumber is not 0, no utility was created above and _tsUtility still
                // holds the one made for an earlier section, which is then reused.
                _tsUtlBD = _tsUtility as BackDoor;
                // The tray section the utility links to is the main column's by default, or the
                // side column's entry keyed by columnID.
                BackDoor traySecBD = _MainTSBD;
                if (!bMain)
                {
                    traySecBD = sideTraySecBDColl[columnID];
                }

                // For trays the tray section is attached only together with the first section;
                // later tray sections rely on that earlier attachment.
                if (tsSectionNumber == 0)
                {
                    _tsUtlBD.SendAttachObject(":TraySection.500", traySecBD);
                }
                // AddSection must come before any of the section-indexed variables below are read,
                // because they refer to the section it creates.
                _tsUtlBD.SendBackDoorMessage("AddSection");
                bSectionAdded = true;

                // Stage lookups use the main or side tray section, and that column's offset
                // between stage numbers and stage positions.
                TraySection traySec = _TraySectionMainTS;
                int trayDiff = _InternalTrayNumberDiff;
                if (!bMain)
                {
                    traySec = SideColumnTraySection[columnID];
                    trayDiff = SideColumnTrayDiff[columnID];
                }
                // A start or end stage of 0 or less leaves that end of the section unset.
                if (colTray.StartStage > 0)
                {
                    int startstage = 0;
                    // Positions are StartStage minus trayDiff minus 1, clamped at 0: StartStage 5
                    // with trayDiff 1 gives position 3, while StartStage 2 or 1 with trayDiff 1
                    // gives 0 or -1 and both become 0.
                    if (colTray.StartStage - trayDiff - 1 > 0)
                        startstage = colTray.StartStage - trayDiff - 1;
                    BackDoor stageBD = traySec.SeparationStages[startstage] as BackDoor;
                    _tsUtlBD.SendAttachObject(":SepStage.500." + tsSectionNumber.ToString(), stageBD);
                }
                if (colTray.EndStage > 0)
                {
                    // The end stage has no clamp, so EndStage must be greater than trayDiff to
                    // give a position of 0 or more.
                    BackDoor stageBD = traySec.SeparationStages[colTray.EndStage - trayDiff - 1] as BackDoor;
                    _tsUtlBD.SendAttachObject(":SepStage.501." + tsSectionNumber.ToString(), stageBD);
                }
                // Only bubble-cap and sieve trays write this selection; any other tray type leaves
                // whatever value the utility already holds.
                InternalRealVariable RealVarSelection1 = _tsUtlBD.get_BackDoorVariable(":Selection.501." + tsSectionNumber.ToString()).Variable as InternalRealVariable;
                if (colTray.TrayType == TrayTypeEnum.BubbleCap)
                {
                    RealVarSelection1.Value = 3;
                }
                else if (colTray.TrayType == TrayTypeEnum.Sieve)
                {
                    RealVarSelection1.Value = 0;
                }

                // This selection is written only in Diameter mode; other modes keep the utility's
                // value.
                InternalRealVariable RealVarSelection2 = _tsUtlBD.get_BackDoorVariable(":Selection.502." + tsSectionNumber.ToString()).Variable as InternalRealVariable;
                if (colTray.CalculationMode == HydraulicsCalulationModeEnum.Diameter)
                {
                    RealVarSelection2.Value = 1;
                }


                // A flow path count of 0 or less is skipped and the utility's own value stays.
                if (colTray.NumberOfFlowPaths > 0)
                {
                    InternalRealVariable RealVarIndex = _tsUtlBD.get_BackDoorVariable(":Index.520." + tsSectionNumber.ToString()).Variable as InternalRealVariable;
                    RealVarIndex.Value = Convert.ToDouble(colTray.NumberOfFlowPaths);
                }
                // Each length below is sent with its own unit string, so the value is not
                // converted here first.
                if (colTray.TraySpacing != null)
                {
                    InternalRealVariable RealVarLength = _tsUtlBD.get_BackDoorVariable(":Length.540." + tsSectionNumber.ToString()).Variable as InternalRealVariable;
                    RealVarLength.SetValue(colTray.TraySpacing.Value, colTray.TraySpacing.Unit);
                }
                // In Flooding mode only the maximum flooding percent is written, then the counter
                // advances and the method returns. Section diameter and all tray geometry that
                // follow are therefore applied only in the other modes.
                if (colTray.CalculationMode == HydraulicsCalulationModeEnum.Flooding)
                {
                    InternalRealVariable RealVarPercent = _tsUtlBD.get_BackDoorVariable(":Percent.520." + tsSectionNumber.ToString()).Variable as InternalRealVariable;
                    RealVarPercent.SetValue(colTray.MaxFlooding, "%");
                    tsSectionNumber++;
                    return;
                }
                // The section diameter is written to the same Length.520 variable name that the
                // flooding branch writes as Percent.520.
                if (colTray.SectionDiameter != null)
                {
                    InternalRealVariable RealVarLength = _tsUtlBD.get_BackDoorVariable(":Length.520." + tsSectionNumber.ToString()).Variable as InternalRealVariable;
                    RealVarLength.SetValue(colTray.SectionDiameter.Value, colTray.SectionDiameter.Unit);
                }

                // A sieve hole area is not sent to the utility; it is only recorded as a
                // conversion note with its value.
                if (colTray.TrayType == TrayTypeEnum.Sieve && colTray.HoleArea != null)
                {
                    _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("SieveHoleNotConvert"), colTray.HoleArea.Value.ToString()));
                }

                // Geometry fields are written only when present and, for the hole diameter and
                // valve thickness, only for the matching tray type.
                if (colTray.TrayType == TrayTypeEnum.Sieve && colTray.SieveHoleDiameter != null)
                {
                    InternalRealVariable RealVarsmallLength = _tsUtlBD.get_BackDoorVariable(":SmallLength.561." + tsSectionNumber.ToString()).Variable as InternalRealVariable;
                    RealVarsmallLength.SetValue(colTray.SieveHoleDiameter.Value, colTray.SieveHoleDiameter.Unit);
                }

                if (colTray.TrayType == TrayTypeEnum.Valve && colTray.ValveThickness != null)
                {
                    InternalRealVariable RealVarsmallLength = _tsUtlBD.get_BackDoorVariable(":SmallLength.563." + tsSectionNumber.ToString()).Variable as InternalRealVariable;
                    RealVarsmallLength.SetValue(colTray.ValveThickness.Value, colTray.ValveThickness.Unit);
                }
                if (colTray.DowncomerClearaness != null)
                {
                    InternalRealVariable RealVarsmallLength = _tsUtlBD.get_BackDoorVariable(":SmallLength.541." + tsSectionNumber.ToString()).Variable as InternalRealVariable;
                    RealVarsmallLength.SetValue(colTray.DowncomerClearaness.Value, colTray.DowncomerClearaness.Unit);
                }
                if (colTray.WeirHeight != null)
                {
                    InternalRealVariable RealVarsmallLength = _tsUtlBD.get_BackDoorVariable(":SmallLength.542." + tsSectionNumber.ToString()).Variable as InternalRealVariable;
                    RealVarsmallLength.SetValue(colTray.WeirHeight.Value, colTray.WeirHeight.Unit);
                }
                if (colTray.SideDCTopWidth != null)
                {
                    InternalRealVariable RealVarsmallLength = _tsUtlBD.get_BackDoorVariable(":SmallLength.565." + tsSectionNumber.ToString()).Variable as InternalRealVariable;
                    RealVarsmallLength.SetValue(colTray.SideDCTopWidth.Value, colTray.SideDCTopWidth.Unit);
                }
                if (colTray.CenterDCTopWidth != null)
                {
                    InternalRealVariable RealVarsmallLength = _tsUtlBD.get_BackDoorVariable(":SmallLength.566." + tsSectionNumber.ToString()).Variable as InternalRealVariable;
                    RealVarsmallLength.SetValue(colTray.CenterDCTopWidth.Value, colTray.CenterDCTopWidth.Unit);
                }
                if (colTray.OffSideDCTopWidth != null)
                {
                    InternalRealVariable RealVarsmallLength = _tsUtlBD.get_BackDoorVariable(":SmallLength.568." + tsSectionNumber.ToString()).Variable as InternalRealVariable;
                    RealVarsmallLength.SetValue(colTray.OffSideDCTopWidth.Value, colTray.OffSideDCTopWidth.Unit);
                }
                if (colTray.OffCenterDCTopWidth != null)
                {
                    InternalRealVariable RealVarsmallLength = _tsUtlBD.get_BackDoorVariable(":SmallLength.567." + tsSectionNumber.ToString()).Variable as InternalRealVariable;
                    RealVarsmallLength.SetValue(colTray.OffCenterDCTopWidth.Value, colTray.OffCenterDCTopWidth.Unit);
                }

                // The counter advances when the section finishes. If an exception is thrown after
                // the section was added, the catch below advances it, so the next entry gets its
                // own section index.
                tsSectionNumber++;

            }
            catch (Exception)
            {
                // Advancing only when AddSection was sent keeps the counter equal to the number of
                // sections the utility holds; a failure before that point, for example while
                // creating the utility, leaves the index for the next entry.
                if (bSectionAdded)
                    tsSectionNumber++;
                // The warning always names the main column's UID, even when the failing section
                // belongs to a side column.
                DebugPrint.OutputDebugString(DebugLevel.NORMAL, WarningLevel.WARNING, string.Format(P2Globalization.GetString("AddTraySizingUtilityFailed"), _Data.UID));

            }
        }

        /// <summary>
        /// Adds one packed section to the tray sizing utility, or records a note and returns when
        /// the packing has no known database record. It follows the same counter and utility-reuse
        /// rules as AddColumnTray, but the packing record moniker replaces the tray geometry.
        /// </summary>
        private void AddColumnPack(string columnID, columnPack colPack, bool bMain, ref int tsSectionNumber, ref int iTotalNumber)
        {
            string packTypeMoniker = string.Empty;
            string packTypeName = string.Empty;
            bool bSectionAdded = false;
            try
            {
                // An unmapped packing returns before any utility is created or any counter moves,
                // so the next entry reuses the same section index; the note uses the name
                // IsValidPackType built, which can be empty.
                if (!IsValidPackType(colPack, ref packTypeMoniker, ref packTypeName))
                {
                    _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("PackSecNotConvert"), packTypeName));
                    return; //not valid pack type
                }

                // The utility is created only for section 0, as for trays, and the total counter
                // gives it its numeric suffix.
                if (tsSectionNumber == 0)        //As joins one tray utility, HYSYS can only allow to create one tray sizing utility.
                {
                    iTotalNumber++;
                    string tsUtilityName = _Data.UID + "_TraySzg_" + iTotalNumber.ToString();
                    _tsUtility = _SimCase.UtilityObjects.Add(tsUtilityName, "TraySizingUtilityObject") as TraySizingUtility;
                }
                _tsUtlBD = _tsUtility as BackDoor;
                BackDoor traySecBD = _MainTSBD;
                if (!bMain)
                {
                    traySecBD = sideTraySecBDColl[columnID];
                }
                // Unlike AddColumnTray, the tray section is attached again for every packing
                // section, not only for section 0.
                _tsUtlBD.SendAttachObject(":TraySection.500", traySecBD);
                _tsUtlBD.SendBackDoorMessage("AddSection");
                // From here on a failure still consumes the section index in the catch block.
                bSectionAdded = true;

                TraySection traySec = _TraySectionMainTS;
                int trayDiff = _InternalTrayNumberDiff;
                if (!bMain)
                {
                    traySec = SideColumnTraySection[columnID];
                    trayDiff = SideColumnTrayDiff[columnID];
                }
                // Stage positions are StartStage or EndStage minus trayDiff minus 1, with no
                // clamp: StartStage 4 with trayDiff 1 gives position 2.
                if (colPack.StartStage > 0)
                {
                    BackDoor stageBD = traySec.SeparationStages[colPack.StartStage - trayDiff - 1] as BackDoor;
                    _tsUtlBD.SendAttachObject(":SepStage.500." + tsSectionNumber.ToString(), stageBD);
                }
                if (colPack.EndStage > 0)
                {
                    BackDoor stageBD = traySec.SeparationStages[colPack.EndStage - trayDiff - 1] as BackDoor;
                    _tsUtlBD.SendAttachObject(":SepStage.501." + tsSectionNumber.ToString(), stageBD);
                }

                //packed
                InternalRealVariable RealVarSelection1 = _tsUtlBD.get_BackDoorVariable(":Selection.501." + tsSectionNumber.ToString()).Variable as InternalRealVariable;
                // Every packed section gets this fixed selection value, whatever the packing type.
                RealVarSelection1.Value = 2;

                InternalRealVariable RealVarSelection2 = _tsUtlBD.get_BackDoorVariable(":Selection.502." + tsSectionNumber.ToString()).Variable as InternalRealVariable;
                // In Diameter mode the section diameter, when present, is sent with its unit;
                // other modes write neither the selection nor the diameter.
                if (colPack.CalculationMode == HydraulicsCalulationModeEnum.Diameter)
                {
                    RealVarSelection2.Value = 1;
                    if (colPack.SectionDiameter != null)
                    {
                        InternalRealVariable RealVarLength = _tsUtlBD.get_BackDoorVariable(":Length.520." + tsSectionNumber.ToString()).Variable as InternalRealVariable;
                        RealVarLength.SetValue(colPack.SectionDiameter.Value, colPack.SectionDiameter.Unit);
                    }
                }

                // The moniker chosen by IsValidPackType links this section to its packing database
                // record.
                _tsUtlBD.SendAttachObject2(":PackingDBRecord.110." + tsSectionNumber.ToString(), packTypeMoniker);

                // The counter advances only when every step succeeded; the catch block covers the
                // failing path.
                tsSectionNumber++;
            }
            catch (Exception)
            {
                // Same rule as for trays: an index is consumed only once AddSection has been sent.
                if (bSectionAdded)
                    tsSectionNumber++;
                DebugPrint.OutputDebugString(DebugLevel.NORMAL, WarningLevel.WARNING, string.Format(P2Globalization.GetString("AddTraySizingUtilityFailed"), _Data.UID));

            }
        }

        /// <summary>
        /// Maps a packing description to a packing database record moniker and returns true only
        /// when one is found. When none is found, packTypeName may be filled with a readable name
        /// for the conversion note, or may stay as the caller set it.
        /// </summary>
        private bool IsValidPackType(columnPack colPack, ref string packTypeMoniker, ref string packTypeName)
        {
            // Every branch that assigns packTypeMoniker also sets this flag, so a true result
            // always comes with a moniker.
            bool bValidPack = false;
            if (colPack.IsRandomPack)
            {
                // Random packing sizes are converted to inches first, and each case below compares
                // that converted value against fixed sizes.
                DoubleValue sizeValue = HYSYSUOMMap.GetConvertedValue(UnitClassEnum.CONNECTION_SIZE_DIMENSION, colPack.RandomPackSize, "IN");
                // The type is matched by its string form against the codes "1" to "26"; any other
                // string falls to default and returns false with no name set.
                switch (colPack.RandomPackType.ToString())
                {
                    case "1": //"Metal IMTP";
                        packTypeName = "IMTP (Metal) " + sizeValue.Value + " IN";
                        break;
                    case "2": //"Metal Hy-Pak":
                        // The comparisons are exact double equality, so a converted size such as
                        // 0.9999999 instead of 1.0 matches no case and the packing is reported as
                        // not converted.
                        if (sizeValue.Value == 1.0)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.72"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 1.5)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.73"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 2.0)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.74"; bValidPack = true;
                        }
                        else
                            packTypeName = "Hy-Pak (Metal) " + sizeValue.Value + " IN";
                        break;
                    // This type and several others below set no packTypeName when the size has no
                    // match, so the note for them carries an empty name.
                    case "3": //"Plastic Super IMTP":
                        if (sizeValue.Value == 1.0)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.253"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 2.0)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.254"; bValidPack = true;
                        }
                        break;
                    case "4": //"Ceramic Intalox Saddles"
                        // Types that only build a name have no database mapping here at any size
                        // and always return false.
                        packTypeName = "Super Intalox Saddles (Ceram) " + sizeValue.Value + " IN";
                        break;
                    case "5": //"Plastic Intalox Saddles":
                        if (sizeValue.Value == 0.625)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.171"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 1.0)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.172"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 1.5)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.173"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 2.0)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.174"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 3.5)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.175"; bValidPack = true;
                        }
                        break;
                    case "6": //"Plastic Hackette":
                        if (sizeValue.Value == 0.625)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.158"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 1.0)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.159"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 1.5)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.160"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 2.0)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.161"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 3.5)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.152"; bValidPack = true;
                        }
                        break;
                    case "7": //"Metal Ring Palls":
                        if (sizeValue.Value == 0.25)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.93"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 0.375)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.94"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 0.5)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.95"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 0.75)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.96"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 1.0)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.97"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 1.5)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.98"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 2.0)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.99"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 3.0)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.100"; bValidPack = true;
                        }
                        break;
                    case "8": //"Metal Nor Pac Ring":
                        if (sizeValue.Value == 0.25)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.224"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 0.375)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.225"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 0.5)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.226"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 0.625)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.227"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 0.75)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.228"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 1.0)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.229"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 1.25)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.230"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 1.5)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.231"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 2.0)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.232"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 3.0)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.233"; bValidPack = true;
                        }
                        break;
                    case "9": //"Metal Raschig Rings":
                        if (sizeValue.Value == 0.25)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.234"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 0.375)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.235"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 0.5)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.236"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 0.625)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.237"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 0.75)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.238"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 1.0)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.239"; bValidPack = true;
                        }
                        break;
                    case "10": //"Metal Super Ring":
                        if (sizeValue.Value == 0.5)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.240"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 0.625)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.241"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 0.75)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.242"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 1.0)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.243"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 1.25)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.244"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 1.5)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.245"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 2.0)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.246"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 3.0)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.247"; bValidPack = true;
                        }
                        break;
                    case "11": //"Metal Berl Saddles":
                        if (sizeValue.Value == 0.25)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.22"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 0.5)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.23"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 0.75)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.24"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 1.0)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.25"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 1.5)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.26"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 2.0)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.27"; bValidPack = true;
                        }
                        break;
                    case "12": //"Plastic Snowflake":
                        // This name leaves out the size.
                        packTypeName = "Snowflake (Plastic) ";
                        break;
                    case "13": //"Metal Cascade Mini-Ring":
                        packTypeName = "Cascade Mini-Ring (Metal) " + sizeValue.Value + " IN";
                        break;
                    case "14": //"Plastic Cascade Mini-Ring":
                        packTypeName = "Cascade Mini-Ring (Plastic) " + sizeValue.Value + " IN";
                        break;
                    case "15":// "Metal FlexiRing":
                        // Only the 2.0 inch size of this type maps to a record; other sizes get a
                        // name that includes the size.
                        if (sizeValue.Value == 2.0)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.54";
                            bValidPack = true;
                        }
                        else
                            packTypeName = "FlexiRing (Metal) " + sizeValue.Value + " IN";
                        break;
                    case "16": //"Plastic FlexiRing":
                        packTypeName = "FlexiRing (Plastic) " + sizeValue.Value + " IN";
                        break;
                    case "17": //"Plastic Super Intalox Saddle":
                        if (sizeValue.Value == 1.0)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.255";
                            bValidPack = true;
                        }
                        else if (sizeValue.Value == 2.0)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.256";
                            bValidPack = true;
                        }
                        else
                            packTypeName = "Super Intalox Saddles (Plastic) " + sizeValue.Value + " IN";
                        break;
                    case "18":
                        packTypeName = "Flexi Saddles (Ceramic) " + sizeValue.Value + " IN";
                        break;
                    // These four types use fixed names that leave out the size.
                    case "19":
                        packTypeName = "IMTP (Metal) #25";
                        break;
                    case "20":
                        packTypeName = "IMTP (Metal) #40";
                        break;
                    case "21":
                        packTypeName = "IMTP (Metal) #50";
                        break;
                    case "22":
                        packTypeName = "IMTP (Metal) #70";
                        break;
                    case "23":  //Metal Hy-Pak
                        // This case repeats the mapping of case "2", so both codes resolve to the
                        // same records at the same sizes.
                        if (sizeValue.Value == 1.0)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.72"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 1.5)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.73"; bValidPack = true;
                        }
                        else if (sizeValue.Value == 2.0)
                        {
                            packTypeMoniker = "/PackingDBRecord.100.74"; bValidPack = true;
                        }
                        else
                            packTypeName = "Hy-Pak (Metal) " + sizeValue.Value + " IN";
                        break;
                    case "24":  //Metal IMTP 60
                        packTypeName = "IMTP (Metal) #60";
                        break;
                    case "25":  //Plastic Beta Rings
                        packTypeName = "Beta Rings (Plastic) " + sizeValue.Value + " IN";
                        break;
                    case "26":  //Ceramic Flexi Saddles LPD
                        packTypeName = "Flexi Saddles LPD (Ceramic) " + sizeValue.Value + " IN";
                        break;
                    // Unknown type codes leave both ref strings as the caller passed them.
                    default:
                        break;
                }

            }
            else
            {
                // For structured packing the detail string is only appended to the name; only one
                // structured type maps to a record, and it ignores the detail.
                string packSizeMoniker = colPack.StructurePackDetail;
                // Four of the structured types build a name and return false; a structured type
                // matching none of the branches returns false with no name.
                if (colPack.StructurePackType == StructuredPackTypeEnum.Sulzer)
                {
                    packTypeName = "SULZER " + packSizeMoniker;
                }
                else if (colPack.StructurePackType == StructuredPackTypeEnum.Flexeramic)
                {
                    packTypeName = "FLEXE " + packSizeMoniker;
                }
                else if (colPack.StructurePackType == StructuredPackTypeEnum.Flexipac)
                {
                    packTypeName = "FLEXI " + packSizeMoniker;
                }
                else if (colPack.StructurePackType == StructuredPackTypeEnum.Intalox)
                {
                    packTypeName = "INTALOX " + packSizeMoniker;
                }

                else if (colPack.StructurePackType == StructuredPackTypeEnum.InterNLockJaeger)
                {
                    packTypeMoniker = "/PackingDBRecord.100.118";
                    bValidPack = true;
                }
            }

            // False means the caller should record packTypeName as unconverted and skip the
            // section.
            return bValidPack;
        }

        /// <summary>
        /// Writes every collected conversion note into the column's notes variable, main column
        /// first and then each side column, with each block headed by a banner holding that
        /// column's UID. The variable is overwritten rather than appended to, so calling this twice
        /// does not repeat notes.
        /// </summary>
        private void AddUnconvertedNotes()
        {
            // Refreshes the column's BackDoor view from _Column before reading its notes variable.
            _ColumnBD = _Column as BackDoor;
            InternalTextVariable NoteSpace = _ColumnBD.get_BackDoorTextVariable(":Notes.400").Variable as InternalTextVariable;
            // Assigning here replaces any text already in the notes; with UID C1 and one note "a"
            // the text becomes the banner line followed by "a" and a newline.
            NoteSpace.Value = "============ Column " + _Data.UID + " ============\n";
            // Each note is appended followed by a newline, so an empty notes list leaves only the
            // banner.
            foreach (string note in _Data.ConvertNotes)
            {
                NoteSpace.Value += note + "\n";
            }

            // Side columns follow in key order of SideColumnData, each with its own banner, even
            // when it has no notes.
            foreach (string col in SideColumnData.Keys)
            {
                var columnData = SideColumnData[col];
                NoteSpace.Value += "============ Column " + columnData.UID + " ============\n";
                foreach (string note in columnData.ConvertNotes)
                {
                    NoteSpace.Value += note + "\n";
                }
            }
        }

        /// <summary>
        /// Picks the data, tray section and stage-number offset for either the main column or a
        /// side column, so later code can treat both alike. All three outputs are overwritten on
        /// every call.
        /// </summary>
        private void InitColumnGeneralData(string columnID, ref int trayDiff, ref HYSYSColumn columnData, ref TraySection traySec)
        {
            // A columnID equal to the main column's UID selects the main fields; any other ID is
            // looked up in the three side-column maps, which must all hold that key.
            if (columnID == _Data.UID)
            {
                columnData = _Data;
                traySec = _TraySectionMainTS;
                trayDiff = _InternalTrayNumberDiff;
            }
            else
            {
                columnData = SideColumnData[columnID];
                traySec = SideColumnTraySection[columnID];
                trayDiff = SideColumnTrayDiff[columnID];
            }
        }

        /// <summary>
        /// Turns a flow basis code into the number HYSYS expects. Null or empty returns 3; "W" and
        /// "WT" both give 4, "GV" gives the same 3 as "M", and any unknown code such as "X" returns
        /// -1, which callers must treat as no match.
        /// </summary>
        private double GetHYSYSFlowBasisValue(string sBasis)
        {
            if (string.IsNullOrEmpty(sBasis))
            {
                return 3;//Default Molar;
            }
            // Starts at -1 so that the default case returns a recognizable no-match value.
            double iConValue = -1;

            switch (sBasis)
            {
                case "M":
                    iConValue = 3;//Molar;
                    break;
                case "WT":
                    iConValue = 4;//Mass;
                    break;
                case "W":
                    iConValue = 4;//Mass;
                    break;
                case "LV":
                    iConValue = 1023; //Liquid Vol
                    break;
                case "GV":
                    iConValue = 3;//Molar;
                    break;
                case "V":
                    iConValue = 5;//ActVol;
                    break;
                default:
                    break;
            }
            return iConValue;
        }
        /// <summary>
        /// Turns a basis code into the matching fraction basis number. Null or empty returns 9,
        /// "GV" shares 9 with "M", and "LV" and "V" both give 11; unlike the flow basis, "W" is not
        /// listed and returns -1 like any other unknown code.
        /// </summary>
        private double GetHYSYSFracBasisValue(string sBasis)
        {
            if (string.IsNullOrEmpty(sBasis))
            {
                return 9;//Default Molar;
            }
            double iConValue = -1;

            switch (sBasis)
            {
                case "M":
                    iConValue = 9;//Molar frac;
                    break;
                case "WT":
                    iConValue = 10;//MassFrac;
                    break;
                case "LV":
                    iConValue = 11; //Liquid Vol frac
                    break;
                case "GV":
                    iConValue = 9;//Molar frac;
                    break;
                case "V":
                    iConValue = 11;//ActVolFrarc;
                    break;
                default:
                    break;
            }
            return iConValue;
        }
        /// <summary>
        /// Maps "L" to 1; "V", null and every other string return 0, so an unknown phase cannot be
        /// told apart from vapour.
        /// </summary>
        private double GetHYSYSPhaseValue(string phase)
        {
            double iConValue = 0;
            if (phase == "V")
            {
                iConValue = 0;
            }
            else if (phase == "L")
            {
                iConValue = 1;
            }
            return iConValue;
        }
        /// <summary>
        /// Maps a cut-point curve type name to its number. Names must match exactly in case, for
        /// example "TBP" gives 50 but "tbp" gives -1, and a null string also falls to default and
        /// returns -1.
        /// </summary>
        private double GetHYSYSCutPointTypeValue(string sType)
        {
            double iConValue = -1;
            switch (sType)
            {
                case "TBP":
                    iConValue = 50;
                    break;
                case "ASTMD86":
                    iConValue = 51;
                    break;
                case "D1160Vac":
                    iConValue = 52;
                    break;
                case "D1160ATM":
                    iConValue = 54;
                    break;
                case "ASTMD2887":
                    iConValue = 55;
                    break;
                default:
                    break;
            }
            return iConValue;
        }

        /// <summary>
        /// Attaches a column spec's stage reference. Stage 1 with a condenser and the last stage
        /// with a reboiler are linked through the flowsheet by moniker strings naming those unit
        /// operations; any other stage is attached directly on the spec from the tray section.
        /// </summary>
        private void SetSpecStage(int iStage, int stageNO, string sName, BackDoor columnSpecBD, HYSYSColumn columnData, TraySection traySec, string sMoniker)
        {
            // The condenser and reboiler links are sent through the column flowsheet's BackDoor,
            // because the spec is addressed there by its name in sName.
            BackDoor MainFlowSheetBD = _ColumnFlowsheet as BackDoor;
            // The branch is chosen from iStage, while the tray-section lookup below uses stageNO,
            // so the two may differ when the caller has already applied an offset.
            if (iStage == 1 && columnData.bCondenserExist)  //Stage_1
            {
                MainFlowSheetBD.SendAttachObject2("ColumnSpec.500(" + sName + ")" + sMoniker, "UnitOpObject.400(" + columnData.UID + "_Condenser)/SepStage.500");
            }
            else if (iStage == columnData.stageNumber && columnData.bReboilerExist)//Stage_N
            {
                MainFlowSheetBD.SendAttachObject2("ColumnSpec.500(" + sName + ")" + sMoniker, "UnitOpObject.400(" + columnData.UID + "_Reboiler)/SepStage.500");
            }
            else
            {
                // stageNO is one-based here: stageNO 4 attaches SeparationStages position 3.
                BackDoor StageBD = traySec.SeparationStages[stageNO - 1] as BackDoor;
                columnSpecBD.SendAttachObject(sMoniker, StageBD);
            }


        }

        /// <summary>
        /// Finds a component object by name in the column's component list. The list comes from the
        /// fluid package named in _Data.FluidPackage when the case has one by that name, otherwise
        /// from the main flowsheet's fluid package; the position is supplied by GetHysysCompIndex.
        /// </summary>
        private Aspentech.HYSYS.Component GetHYSYSComponet(string compName)
        {
            ComponentList ComponentPackageList = null;
            // An empty package name, or a name not among the case's package names, leaves the list
            // null so the flowsheet default is used.
            if (!string.IsNullOrEmpty(_Data.FluidPackage))
            {
                // Names is cast to a string array so that Contains can test membership before
                // indexing the package collection by name.
                if (((string[])_SimCase.BasisManager.FluidPackages.Names).Contains(_Data.FluidPackage))
                {
                    FluidPackage fluidPackage = _SimCase.BasisManager.FluidPackages[_Data.FluidPackage] as FluidPackage;
                    ComponentPackageList = fluidPackage.ComponentList;
                }
            }
            if (ComponentPackageList == null)
            {
                ComponentPackageList = _SimCase.Flowsheet.FluidPackage.ComponentList;
            }

            // The index returned by GetHysysCompIndex is used on whichever list was chosen above,
            // so it must be valid for that list.
            return (ComponentPackageList.Components[GetHysysCompIndex(compName)] as Component);
        }
    }
}
