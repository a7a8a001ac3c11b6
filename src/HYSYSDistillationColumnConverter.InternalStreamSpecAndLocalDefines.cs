/*
 * Translates column specifications and local defines from the source model into HYSYS column
 * specifications on the converted column. SetInternalStreamTypeSpec parses one spec's primary
 * property name into a flow basis, unit and assay API value. It then picks a spec builder from the
 * name's prefix and the spec's operator (unary, binary or Has), and passes the resulting BackDoor
 * and converted value to SetSpecTolerance. Specs it cannot map are added to the column's
 * ConvertNotes as a localized LSNotConvert message. AddLocalDefine runs SetLocalDefine on the main
 * column and then on each side column. SetLocalDefine turns qualifying product-rate defines into
 * draw-rate specs and moves every other define out of the column's local list, flagging it as
 * global.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Common;
using HYSYSObjects;
using ASPCASE = Aspentech.HYSYS;  
using ASPCOMMON = Aspentech.Aspen.Common;
using SplitRatio = Aspentech.HYSYS.SplitRatio;
using HYSYSColumn = HYSYSObjects.HYSYSColumn;
using HYSYSSimpleShortCutColumn = HYSYSObjects.HYSYSSimpleShortCutColumn;
using P2Column = Common.P2Column;
using System.Windows.Forms;
using P2DataMapResult;
using Boundary = Common.Boundary;
using SepEffMass = Common.SepEffMass;
using DrawRateSpec = Common.DrawRateSpec;
using P2Objects;
using DataBank;
using System.Runtime.InteropServices.ComTypes;

namespace HYSYSHelper
{
    public partial class HYSYSDistillationColumnConverter : HYSYSObjectConverterBase, IDisposable
    {
        /// <summary>
        /// Converts one internal-stream spec of a column into a HYSYS spec. The primary property
        /// name picks the family: a rate, a boiling-point cut, a composition, or a single physical
        /// or transport property. spec.Operator picks the form. Each builder receives
        /// !spec.bInactiveSpec as its last argument, so a spec marked inactive is still built, with
        /// false in that position.
        /// </summary>
        private void SetInternalStreamTypeSpec(Common.Specification spec, HYSYSColumn columnData)
        {
            // These defaults are mole basis "M", no unit and -1.0 as the API sentinel. They are
            // passed by ref so GetFlowbasisAndUnit can replace them from the property name.
            string massFlowBasis = "M";
            string unit = string.Empty;
            DoubleValue hysysValue = null;
            double AssayAPIValue = -1.0;
            ParseUtilty.GetFlowbasisAndUnit(spec.PrimaryPropertyName, ref massFlowBasis, ref unit, ref AssayAPIValue);
            // A unit parsed from the property name takes precedence over the unit on the spec
            // value. It is written back into spec.Value, so the spec object itself changes.
            if (!string.IsNullOrEmpty(unit))
            {
                spec.Value.Unit = unit;
            }
            // A value below the -1.0 default is resolved through GetAssayIPEPValue. Exactly -1.0,
            // the untouched default, is left as it is.
            if (AssayAPIValue < -1.0)
            {
                GetAssayIPEPValue(ref AssayAPIValue);
            }
            // Set by whichever builder runs and handed to SetSpecTolerance at the end. It stays
            // null when the spec only produces a conversion note.
            ASPCASE.BackDoor backDoor = null;
            // For rate specs, the operator chooses between ratio-type specs (binary) and plain
            // flow specs (unary).
            if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.RATE))
            {
                switch (spec.Operator)
                {
                    // The Default, Has and Not operators have no rate counterpart, so each only
                    // records the expression as not converted.
                    case Specification.OperatorType.Default:
                        _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
                        break;
                    case Specification.OperatorType.Has:
                        _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
                        break;
                    case Specification.OperatorType.Not:
                        _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
                        break;
                    case Specification.OperatorType.BinaryOperation:
                        // A binary rate spec needs a reference. Without a reference name it is
                        // noted and nothing is built.
                        if (string.IsNullOrEmpty(spec.ReferenceName))
                        {
                            _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
                            break;
                        }
                        // hysysValue starts as the spec's own value. If
                        // ConvertedGVValueToMoleValue reports a conversion for this phase and
                        // basis, later builders switch to mole basis "M" to match the converted
                        // number.
                        hysysValue = spec.Value;
                        if (ConvertedGVValueToMoleValue(spec.PrimaryPHASE, massFlowBasis, ref hysysValue))
                        {
                            massFlowBasis = "M";
                        }
                        // Recovery specs pass spec.Value directly rather than hysysValue. With a
                        // component range they become a component recovery spec; without one they
                        // become a feed ratio spec.
                        if (IsRecoverySpec(columnData,spec))
                        {
                            if (spec.PrimaryStartComponent > 0)
                            {
                                // The inclusive range becomes an explicit list of component
                                // numbers. For example, start 3 and end 5 give [3, 4, 5], and an
                                // end below the start gives an empty list.
                                List<int> cutPt = new List<int>();
                                for (int i = spec.PrimaryStartComponent; i <= spec.PrimaryEndComponent; i++)
                                {
                                    cutPt.Add(i);
                                }
                                backDoor = ColumnComponentRecoverySpec(columnData.UID, false, spec.PrimaryID,
                                    spec.PrimaryTrayNumber, spec.PrimaryPHASE, cutPt, spec.Value, !spec.bInactiveSpec);
                            }
                            else
                            {
                                // Liquid and vapor phases select "TrayL" or "TrayV". Any other
                                // phase passes an empty type string.
                                string feedRateSpecType = string.Empty;
                                if (spec.PrimaryPHASE == "L")
                                {
                                    feedRateSpecType = "TrayL";
                                }
                                else if (spec.PrimaryPHASE == "V")
                                {
                                    feedRateSpecType = "TrayV";
                                }
                                // The value stored in ColumnFeeds under the reference ID is passed
                                // as the feed argument.
                                int feedPt = columnData.ColumnFeeds[spec.ReferenceID];
                                backDoor = ColumnFeedRatiospec(columnData.UID, feedRateSpecType, string.Empty, spec.PrimaryTrayNumber,
                                    feedPt, massFlowBasis, spec.Value, !spec.bInactiveSpec);
                            }                                                        
                        }
                        else if (IsRefluxFeedRatioSpec(columnData, spec))
                        {
                            // A reflux-to-feed ratio spans the column's feeds, so the whole
                            // ColumnFeeds key list is passed along with the possibly converted
                            // hysysValue.
                            backDoor = ColumnRefluxFeedRatioSpec(columnData.UID, columnData.ColumnFeeds.Keys.ToList(), massFlowBasis, true,
                                hysysValue, !spec.bInactiveSpec);
                        }
                        else if (spec.PrimaryTrayNumber == spec.ReferenceTrayNumber && !spec.ReferenceName.ToUpper().Trim().StartsWith("REFF")
                            && spec.PrimaryStartComponent > 0)
                        {
                            // Reached for a ratio of two component ranges on the same tray when
                            // the reference name does not start with "REFF" and the primary side
                            // names components. Both ranges are expanded inclusively: primary 1..2
                            // and reference 1..4 give [1, 2] and [1, 2, 3, 4].
                            List<int> prim = new List<int>();
                            List<int> @ref = new List<int>();
                            for (int i = spec.PrimaryStartComponent; i <= spec.PrimaryEndComponent; i++)
                            {
                                prim.Add(i);
                            }
                            for (int i = spec.ReferenceStartComponent; i <= spec.ReferenceEndComponent; i++)
                            {
                                @ref.Add(i);
                            }
                            backDoor = ColumnComponentRatioSpec(columnData.UID, false, spec.PrimaryID,
                                spec.PrimaryTrayNumber, spec.PrimaryPHASE, massFlowBasis, prim, @ref, spec.Value, !spec.bInactiveSpec);
                        }
                        else if (columnData.ColumnFeeds.Keys.Contains(spec.ReferenceID))
                        {
                            // When the reference is a column feed, a feed ratio spec of type TrayL
                            // or TrayV is built against it. A phase other than "L" or "V" builds
                            // nothing and adds no note, which leaves backDoor null.
                            int feedPt = columnData.ColumnFeeds[spec.ReferenceID];
                            if (spec.PrimaryPHASE == "L")
                            {
                                backDoor = ColumnFeedRatiospec(columnData.UID, "TrayL", string.Empty, spec.PrimaryTrayNumber,
                                    feedPt, massFlowBasis, spec.Value, !spec.bInactiveSpec);
                            }
                            else if (spec.PrimaryPHASE == "V")
                            {
                                backDoor = ColumnFeedRatiospec(columnData.UID, "TrayV", string.Empty, spec.PrimaryTrayNumber,
                                  feedPt, massFlowBasis, spec.Value, !spec.bInactiveSpec);
                            }
                        }
                        else if (columnData.ColumnProducts.ContainsKey(spec.ReferenceID) &&
                            IsInternalStageVFSpec(columnData, spec.PrimaryTrayNumber, spec.PrimaryPHASE))
                        {
                            // Reached when the reference is a product and IsInternalStageVFSpec
                            // accepts the tray and phase. The ratio R becomes R / (1 + R); for
                            // example, R = 3 gives 3 / 4 = 0.75. The result is passed with an
                            // empty unit.
                            double vRValue = spec.Value.Value;
                            vRValue /= (1.0 + vRValue);
                            backDoor = ColumnVaporFractionSpec(columnData.UID, spec.PrimaryTrayNumber,
                                new DoubleValue(string.Empty, vRValue), !spec.bInactiveSpec);
                        }
                        else
                        {
                            // No binary rate pattern matched, so the spec is recorded as not
                            // converted.
                            _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
                        }
                        break;
                    case Specification.OperatorType.UnaryOperation:
                        // For a unary rate, the value is first converted to a HYSYS molar-flow
                        // value on the parsed basis. It may then switch to mole basis, as in the
                        // binary case.
                        TypeUnitValue draw = UnitConverter.GetHysysValue(UnitClassEnum.MolarFlow, spec.Value.Value, spec.Value.Unit, massFlowBasis);
                        hysysValue = new DoubleValue(draw.Unit, draw.Value);
                        if (ConvertedGVValueToMoleValue(spec.PrimaryPHASE, massFlowBasis, ref hysysValue))
                        {
                            massFlowBasis = "M";
                        }
                        // A component range gives a component flow spec. Otherwise the tray's
                        // liquid or vapor flow is set by phase, and any other phase builds
                        // nothing.
                        if (spec.PrimaryStartComponent > 0)
                        {
                            List<int> component = new List<int>();
                            for (int i = spec.PrimaryStartComponent; i <= spec.PrimaryEndComponent; i++)
                            {
                                component.Add(i);
                            }
                            backDoor = ColumnComponentFlowSpec(columnData.UID, false, spec.PrimaryID, spec.PrimaryTrayNumber, spec.PrimaryPHASE,
                                massFlowBasis, component, hysysValue, !spec.bInactiveSpec);
                        }
                        else
                        {
                            if (spec.PrimaryPHASE == "L")
                            {
                                backDoor = ColumnLiquidFlowSpec(columnData.UID, spec.PrimaryTrayNumber, massFlowBasis, hysysValue, !spec.bInactiveSpec);
                            }
                            else if (spec.PrimaryPHASE == "V")
                            {
                                backDoor = ColumnVaporFlowSpec(columnData.UID, spec.PrimaryTrayNumber, massFlowBasis, hysysValue, !spec.bInactiveSpec);
                            }
                        }
                        break;
                    // Any operator value not handled above is also noted as not converted.
                    default:
                        _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
                        break;
                }
            }
            else
                if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("TBP"))
                {
                    // The TBP temperature is converted with the unit parsed from the property
                    // name, which is empty when the name gave none.
                    hysysValue = UnitConverter.GetHysysValue(UnitClassEnum.Temperature, spec.Value.Value, unit);
                    // Has relates two trays, so it builds a gap cut point. The basis is forced to
                    // volume "V". The reference property is parsed separately, and its API value
                    // is resolved the same way as the primary one.
                    if (spec.Operator == Specification.OperatorType.Has)
                    {
                        massFlowBasis = "V";
                        string refMassFlowBasis = "V";
                        string refUnit = string.Empty;
                        double refAssayAPIValue = -1.0;
                        ParseUtilty.GetFlowbasisAndUnit(spec.ReferencePropertyName, ref refMassFlowBasis, ref refUnit, ref refAssayAPIValue);
                        if (refAssayAPIValue < -1.0)
                        {
                            GetAssayIPEPValue(ref refAssayAPIValue);
                        }
                        backDoor = ColumnGapCutPointSpec(columnData.UID, "TBP", spec.PrimaryTrayNumber, spec.ReferenceTrayNumber, spec.PrimaryPHASE,
                            massFlowBasis, AssayAPIValue, refAssayAPIValue, hysysValue, !spec.bInactiveSpec);
                    }
                    else if (spec.Operator == Specification.OperatorType.UnaryOperation)
                    {
                        // A single-tray TBP cut point replaces only mole basis with volume basis.
                        // Any other parsed basis, such as "WT", is kept.
                        if (massFlowBasis == "M")
                        {
                            massFlowBasis = "V";
                        }
                        backDoor = ColumnCutPointSpec(columnData.UID, "TBP", spec.PrimaryTrayNumber, spec.PrimaryPHASE, massFlowBasis,
                            AssayAPIValue, hysysValue, !spec.bInactiveSpec);
                    }
                    else
                    {
                        _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
                    }
                }
                else
                    if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("D86"))
                    {
                        // ASTM D86 follows the TBP pattern, but it forces volume basis for both
                        // the gap and the single cut point.
                        hysysValue = UnitConverter.GetHysysValue(UnitClassEnum.Temperature, spec.Value.Value, unit);
                        if (spec.Operator == Specification.OperatorType.Has)
                        {
                            massFlowBasis = "V";
                            string refMassFlowBasis = "V";
                            string refUnit = string.Empty;
                            double refAssayAPIValue = -1.0;
                            ParseUtilty.GetFlowbasisAndUnit(spec.ReferencePropertyName, ref refMassFlowBasis, ref refUnit, ref refAssayAPIValue);
                            if (refAssayAPIValue < -1.0)
                            {
                                GetAssayIPEPValue(ref refAssayAPIValue);
                            }
                            backDoor = ColumnGapCutPointSpec(columnData.UID, "ASTMD86", spec.PrimaryTrayNumber, spec.ReferenceTrayNumber, spec.PrimaryPHASE,
                                massFlowBasis, AssayAPIValue, refAssayAPIValue, hysysValue, !spec.bInactiveSpec);
                        }
                        else if (spec.Operator == Specification.OperatorType.UnaryOperation)
                        {
                            massFlowBasis = "V";
                            backDoor = ColumnCutPointSpec(columnData.UID, "ASTMD86", spec.PrimaryTrayNumber, spec.PrimaryPHASE, massFlowBasis,
                            AssayAPIValue, hysysValue, !spec.bInactiveSpec);
                        }
                        else
                        {
                            _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
                        }
                    }
                    else
                        if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("D1160"))
                        {
                            // The type is the text after the last comma of the property name: a
                            // suffix "P10" becomes "D1160Vac" and "P760" becomes "D1160ATM". Any
                            // other suffix is passed unchanged. A name without a comma yields the
                            // whole name, because LastIndexOf returns -1 and Substring(0) keeps
                            // everything.
                            int pos = spec.PrimaryPropertyName.LastIndexOf(",");
                            string type = spec.PrimaryPropertyName.Substring(pos + 1);
                            if (type.ToUpper().Trim() == "P10")
                            {
                                type = "D1160Vac";
                            }
                            else
                                if (type.ToUpper().Trim() == "P760")
                                {
                                    type = "D1160ATM";
                                }
                            hysysValue = UnitConverter.GetHysysValue(UnitClassEnum.Temperature, spec.Value.Value, unit);
                            if (spec.Operator == Specification.OperatorType.Has)
                            {
                                massFlowBasis = "V";
                                string refMassFlowBasis = "V";
                                string refUnit = string.Empty;
                                double refAssayAPIValue = -1.0;
                                ParseUtilty.GetFlowbasisAndUnit(spec.ReferencePropertyName, ref refMassFlowBasis, ref refUnit, ref refAssayAPIValue);
                                if (refAssayAPIValue < -1.0)
                                {
                                    GetAssayIPEPValue(ref refAssayAPIValue);
                                }
                                backDoor = ColumnGapCutPointSpec(columnData.UID, type, spec.PrimaryTrayNumber, spec.ReferenceTrayNumber, spec.PrimaryPHASE,
                                    massFlowBasis, AssayAPIValue, refAssayAPIValue, hysysValue, !spec.bInactiveSpec);
                            }
                            else if (spec.Operator == Specification.OperatorType.UnaryOperation)
                            {
                                massFlowBasis = "V";
                                backDoor = ColumnCutPointSpec(columnData.UID, type, spec.PrimaryTrayNumber, spec.PrimaryPHASE, massFlowBasis,
                                AssayAPIValue, hysysValue, !spec.bInactiveSpec);
                            }
                            else
                            {
                                _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
                            }
                        }
                        else
                            if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("D2887"))
                            {
                                // ASTM D2887 uses weight basis "WT" for both the primary and the
                                // reference parse.
                                hysysValue = UnitConverter.GetHysysValue(UnitClassEnum.Temperature, spec.Value.Value, unit);
                                if (spec.Operator == Specification.OperatorType.Has)
                                {
                                    massFlowBasis = "WT";
                                    string refMassFlowBasis = "WT";
                                    string refUnit = string.Empty;
                                    double refAssayAPIValue = -1.0;
                                    ParseUtilty.GetFlowbasisAndUnit(spec.ReferencePropertyName, ref refMassFlowBasis, ref refUnit, ref refAssayAPIValue);
                                    if (refAssayAPIValue < -1.0)
                                    {
                                        GetAssayIPEPValue(ref refAssayAPIValue);
                                    }
                                    backDoor = ColumnGapCutPointSpec(columnData.UID, "ASTMD2887", spec.PrimaryTrayNumber, spec.ReferenceTrayNumber, spec.PrimaryPHASE,
                                        massFlowBasis, AssayAPIValue, refAssayAPIValue, hysysValue, !spec.bInactiveSpec);
                                }
                                else if (spec.Operator == Specification.OperatorType.UnaryOperation)
                                {
                                    massFlowBasis = "WT";
                                    backDoor = ColumnCutPointSpec(columnData.UID, "ASTMD2887", spec.PrimaryTrayNumber, spec.PrimaryPHASE, massFlowBasis,
                                    AssayAPIValue, hysysValue, !spec.bInactiveSpec);
                                }
                                else
                                {
                                    _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
                                }
                            }
                            else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CUnitOperation.FRACTION) || 
                                spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("PPM") ||
                                spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("PCT"))
                            {
                                // A new DoubleValue is built from the spec's unit and value, so
                                // the scaling below changes hysysValue and leaves spec.Value
                                // alone.
                                hysysValue = new DoubleValue(spec.Value.Unit, spec.Value.Value);
                                if (spec.Operator == Specification.OperatorType.UnaryOperation)
                                {
                                    // A unary composition spec needs a component range. Without
                                    // one it is noted as not converted.
                                    if (spec.PrimaryStartComponent > 0)
                                    {
                                        List<int> component = new List<int>();
                                        for (int i = spec.PrimaryStartComponent; i <= spec.PrimaryEndComponent; i++)
                                        {
                                            component.Add(i);
                                        }
                                        // Parts per million and percent are scaled to fractions:
                                        // 250 PPM gives 0.00025 and 12.5 PCT gives 0.125. A
                                        // FRACTION value passes unchanged.
                                        if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("PPM"))
                                        {
                                            hysysValue.Value = spec.Value.Value / 1000000.0;
                                        }
                                        else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("PCT"))
                                        {
                                            hysysValue.Value = spec.Value.Value / 100.0;
                                        }
                                        // The GV-to-mole check runs after scaling, so it sees the
                                        // fraction rather than the raw PPM or percent number.
                                        if (ConvertedGVValueToMoleValue(spec.PrimaryPHASE, massFlowBasis, ref hysysValue))
                                        {
                                            massFlowBasis = "M";
                                        }
                                        backDoor = ColumnComponentFractionSpec(columnData.UID, false, spec.PrimaryID, spec.PrimaryTrayNumber,
                                            spec.PrimaryPHASE, massFlowBasis, component, hysysValue, !spec.bInactiveSpec);
                                    }
                                    else
                                    {
                                        _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
                                    }
                                }
                                else if (spec.Operator == Specification.OperatorType.BinaryOperation)
                                {
                                    // Binary composition specs become component ratio specs. They
                                    // use the unscaled value and skip the GV-to-mole check, and
                                    // both ranges are expanded inclusively as above.
                                    List<int> prim = new List<int>();
                                    List<int> @ref = new List<int>();
                                    for (int i = spec.PrimaryStartComponent; i <= spec.PrimaryEndComponent; i++)
                                    {
                                        prim.Add(i);
                                    }
                                    for (int i = spec.ReferenceStartComponent; i <= spec.ReferenceEndComponent; i++)
                                    {
                                        @ref.Add(i);
                                    }
                                    backDoor = ColumnComponentRatioSpec(columnData.UID, false, spec.PrimaryID,
                                        spec.PrimaryTrayNumber, spec.PrimaryPHASE, massFlowBasis, prim, @ref, hysysValue, !spec.bInactiveSpec);
                                }
                                else
                                {
                                    _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
                                }
                            }
                            else
                            {
                                // The remaining properties are handled only in unary form. Any
                                // other operator is noted and the method returns here, which is
                                // the one path that skips SetSpecTolerance.
                                if (spec.Operator != Specification.OperatorType.UnaryOperation)
                                {
                                    _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
                                    return;
                                }
                                if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CUnitOperation.TEMPERATURE))
                                {
                                    // Temperature and the transport properties below convert
                                    // spec.Value with its own unit. That unit already holds any
                                    // unit parsed from the property name.
                                    hysysValue = UnitConverter.GetHysysValue(UnitClassEnum.Temperature, spec.Value);
                                    backDoor = ColumnTemperatureSpec(columnData.UID, spec.PrimaryTrayNumber, hysysValue, !spec.bInactiveSpec);
                                }
                                else
                                    if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("VISC"))
                                    {
                                        hysysValue = UnitConverter.GetHysysValue(UnitClassEnum.Viscosity, spec.Value);
                                        // Viscosity, thermal conductivity and surface tension
                                        // share one transport-property builder. They differ only
                                        // in label and unit class, and each passes null for the
                                        // reference temperature.
                                        backDoor = ColumnTransportPropertySpec(columnData.UID, spec.PrimaryTrayNumber, "Viscosity",
                                            spec.PrimaryPHASE, null, hysysValue, !spec.bInactiveSpec);
                                    }
                                    else
                                        if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("COND"))
                                        {
                                            hysysValue = UnitConverter.GetHysysValue(UnitClassEnum.ThermalConductivity, spec.Value);
                                            backDoor = ColumnTransportPropertySpec(columnData.UID, spec.PrimaryTrayNumber, "Thermo Conductivity",
                                                spec.PrimaryPHASE, null, hysysValue, !spec.bInactiveSpec);
                                        }
                                        else
                                            if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("SURF"))
                                            {
                                                hysysValue = UnitConverter.GetHysysValue(UnitClassEnum.SurfaceTension, spec.Value);
                                                backDoor = ColumnTransportPropertySpec(columnData.UID, spec.PrimaryTrayNumber, "Surface Tension",
                                                    spec.PrimaryPHASE, null, hysysValue, !spec.bInactiveSpec);
                                            }
                                            else
                                                if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("KVIS"))
                                                {
                                                    // Kinematic viscosity can carry a reference
                                                    // temperature in PrimPropRefTemp, split by
                                                    // ParseUtilty.CutByEqual. A unit in parentheses may
                                                    // sit in the first piece. The second piece must
                                                    // exist and must parse with double.Parse.
                                                    string[] isStringList = ParseUtilty.CutByEqual(spec.PrimPropRefTemp);
                                                    unit = string.Empty;
                                                    // -1000 marks the absence of a reference
                                                    // temperature. Only a parsed value above it produces
                                                    // tempV; otherwise null goes to the builder.
                                                    double temp = -1000.0;
                                                    if (isStringList.Length != 0)
                                                    {
                                                        if (isStringList[0].Contains("("))
                                                        {
                                                            unit = ParseUtilty.GetParentheses(isStringList[0]);
                                                        }
                                                        temp = double.Parse(isStringList[1]);
                                                    }
                                                    DoubleValue tempV = null;
                                                    if (temp > -1000)
                                                        tempV = UnitConverter.GetHysysValue(UnitClassEnum.Temperature, temp, unit);
                                                    hysysValue = UnitConverter.GetHysysValue(UnitClassEnum.KVISColStg, spec.Value);
                                                    backDoor = ColumnTransportPropertySpec(columnData.UID, spec.PrimaryTrayNumber, "Kinematic Viscosity",
                                                        spec.PrimaryPHASE, tempV, hysysValue, !spec.bInactiveSpec);
                                                }
                                                else
                                                    if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("MW"))
                                                    {
                                                        // Molecular weight is converted with the InverseMW
                                                        // unit class and sent as the "Molecular WT" physical
                                                        // property on the parsed basis.
                                                        hysysValue = UnitConverter.GetHysysValue(UnitClassEnum.InverseMW, spec.Value);
                                                        backDoor = ColumnPhysicalPropertySpec(columnData.UID, "Molecular WT", 
                                                            spec.PrimaryTrayNumber, massFlowBasis, spec.PrimaryPHASE, hysysValue, !spec.bInactiveSpec);
                                                    }
                                                    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("API"))
                                                    {
                                                        // API gravity is converted with unit "API" and set
                                                        // as the "Avg. Mass Liq Den" property.
                                                        hysysValue = UnitConverter.GetHysysValue(UnitClassEnum.API, spec.Value.Value, "API");
                                                        backDoor = ColumnPhysicalPropertySpec(columnData.UID, "Avg. Mass Liq Den",
                                                            spec.PrimaryTrayNumber, massFlowBasis, spec.PrimaryPHASE, hysysValue, !spec.bInactiveSpec);
                                                    }
                                                    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("SPGR"))
                                                    {
                                                        // Specific gravity becomes a density by multiplying
                                                        // by 1000 with unit KG/M3, so 0.85 gives 850 KG/M3,
                                                        // then it is converted as a vapor or liquid density
                                                        // by phase. spec.Value.Unit is overwritten on the
                                                        // spec itself. hysysValue is not assigned on this
                                                        // path, so SetSpecTolerance receives the null it
                                                        // started with.
                                                        spec.Value.Unit = "KG/M3";
                                                        DoubleValue tempV = new DoubleValue();
                                                        tempV.Value = spec.Value.Value * 1000;
                                                        tempV.Unit = spec.Value.Unit;
                                                        if (spec.PrimaryPHASE == "V")
                                                        {
                                                            tempV = UnitConverter.GetHysysValue(UnitClassEnum.VaporMassDensity, tempV);
                                                        }
                                                        else
                                                        {
                                                            tempV = UnitConverter.GetHysysValue(UnitClassEnum.LiquidMassDensity, tempV);
                                                        }
                                                        backDoor = ColumnPhysicalPropertySpec(columnData.UID, "Avg. Mass Liq Den",
                                                            spec.PrimaryTrayNumber, massFlowBasis, spec.PrimaryPHASE, tempV,
                                                            !spec.bInactiveSpec);
                                                    }
                                                    else
                                                        if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("DENS"))
                                                        {
                                                            // Density is converted with the vapor class for
                                                            // phase "V" and with the liquid class for every
                                                            // other phase.
                                                            if (spec.PrimaryPHASE == "V")
                                                            {
                                                                hysysValue = UnitConverter.GetHysysValue(UnitClassEnum.VaporMassDensity, spec.Value);
                                                            }
                                                            else
                                                            {
                                                                hysysValue = UnitConverter.GetHysysValue(UnitClassEnum.LiquidMassDensity, spec.Value);
                                                            }
                                                            backDoor = ColumnPhysicalPropertySpec(columnData.UID, "Avg. Mass Liq Den",
                                                            spec.PrimaryTrayNumber, massFlowBasis, spec.PrimaryPHASE, hysysValue, !spec.bInactiveSpec);
                                                        }
                                                        else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("MOLV"))
                                                        {
                                                            // Molar volume is inverted into a density as 1 / v,
                                                            // so 0.002 gives 500. A zero value gives positive
                                                            // infinity.
                                                            DoubleValue tempV = new DoubleValue();
                                                            // Without a unit, the P2 global density unit for the
                                                            // phase is used. Otherwise the two halves around "/"
                                                            // are swapped, so "M3/KGMOL" becomes "KGMOL/M3";
                                                            // this requires the unit to contain a slash.
                                                            if (string.IsNullOrEmpty(spec.Value.Unit))
                                                            {
                                                                if (spec.PrimaryPHASE == "V")
                                                                {
                                                                    tempV.Unit = UnitConverter.GetP2GlobalUnit(UnitClassEnum.VaporMassDensity);
                                                                }
                                                                else
                                                                {
                                                                    tempV.Unit = UnitConverter.GetP2GlobalUnit(UnitClassEnum.LiquidMassDensity);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                unit = spec.Value.Unit;
                                                                string[] tempArray = unit.Split('/');
                                                                tempV.Unit = tempArray[1].Trim() + "/" + tempArray[0].Trim();
                                                            }
                                                            tempV.Value = 1 / spec.Value.Value;
                                                            // As with SPGR, the converted density goes only to
                                                            // the builder, and hysysValue keeps its earlier
                                                            // value.
                                                            if (spec.PrimaryPHASE == "V")
                                                            {
                                                                tempV = UnitConverter.GetHysysValue(UnitClassEnum.VaporMassDensity, tempV);
                                                            }
                                                            else
                                                            {
                                                                tempV = UnitConverter.GetHysysValue(UnitClassEnum.LiquidMassDensity, tempV);
                                                            }
                                                            backDoor = ColumnPhysicalPropertySpec(columnData.UID, "Avg. Mass Liq Den",
                                                                spec.PrimaryTrayNumber, massFlowBasis, spec.PrimaryPHASE, tempV, !spec.bInactiveSpec);
                                                        }
                                                        else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("HOTV"))
                                                        {
                                                            // Hot volume flow ignores the parsed basis. It uses
                                                            // GV for vapor and LV for every other phase, and
                                                            // sets the tray's vapor or liquid flow to match.
                                                            TypeUnitValue flow = null;
                                                            if (spec.PrimaryPHASE == "V")
                                                            {
                                                                flow = UnitConverter.GetHysysValue(UnitClassEnum.MolarFlow,
                                                                    spec.Value.Value, spec.Value.Unit, "GV");
                                                                hysysValue = new DoubleValue(flow.Unit, flow.Value);
                                                                backDoor = ColumnVaporFlowSpec(columnData.UID, spec.PrimaryTrayNumber, "GV", hysysValue, !spec.bInactiveSpec);
                                                            }
                                                            else
                                                            {
                                                                flow = UnitConverter.GetHysysValue(UnitClassEnum.MolarFlow,
                                                                    spec.Value.Value, spec.Value.Unit, "LV");
                                                                hysysValue = new DoubleValue(flow.Unit, flow.Value);
                                                                backDoor = ColumnLiquidFlowSpec(columnData.UID, spec.PrimaryTrayNumber, "LV", hysysValue, !spec.bInactiveSpec);
                                                            }
                                                        }
                                                        else if (spec.PrimaryPropertyName.ToUpper().Trim() == "RVP")
                                                        {
                                                            // RVP and TVP must match the whole trimmed name, not
                                                            // just a prefix. RVP forces the spec's own unit to
                                                            // psi before conversion, while TVP keeps its unit.
                                                            spec.Value.Unit = "psi";
                                                            hysysValue = UnitConverter.GetHysysValue(UnitClassEnum.Pressure, spec.Value);
                                                            backDoor = ColumnVaporPressureSpec(columnData.UID, spec.PrimaryTrayNumber, "Reid VP",
                                                                spec.PrimaryPHASE, hysysValue, !spec.bInactiveSpec);
                                                        }
                                                        else if (spec.PrimaryPropertyName.ToUpper().Trim() == "TVP")
                                                        {
                                                            hysysValue = UnitConverter.GetHysysValue(UnitClassEnum.Pressure, spec.Value);
                                                            backDoor = ColumnVaporPressureSpec(columnData.UID, spec.PrimaryTrayNumber, "TVP",
                                                                spec.PrimaryPHASE, hysysValue, !spec.bInactiveSpec);
                                                        }
                                                        else
                                                        {
                                                            // Any other property name is recorded as not
                                                            // converted, and backDoor stays null for
                                                            // SetSpecTolerance.
                                                            _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
                                                        }
                            }

            // Reached by every path except the early non-unary return, including paths that only
            // added a note. backDoor and hysysValue may both be null here.
            SetSpecTolerance(spec, backDoor, hysysValue);
        }

        /// <summary>
        /// The main column's defines are processed first, then those of each entry in
        /// SideColumnData.
        /// </summary>
        private void AddLocalDefine()
        {
            SetLocalDefine(this._Data);
            foreach (string columnID in this.SideColumnData.Keys)
            {
                SetLocalDefine(this.SideColumnData[columnID]);
            }
        }

        /// <summary>
        /// Turns a column's local defines that set a product rate from a source stream's component
        /// flows into draw-rate specs. Every other define leaves the column's local list and is
        /// flagged global.
        /// </summary>
        private void SetLocalDefine(HYSYSColumn columnData)
        {
            try
            {
                // An empty list has nothing to convert or move.
                if (columnData.LocalDefine.Count == 0)
                {
                    return;
                }
                // Defines to move are collected first and removed after the loop, so LocalDefine
                // is not changed while it is being enumerated. If an exception occurs mid-loop,
                // nothing is removed.
                List<DEFINE> remove = new List<DEFINE>();
                foreach (var local in columnData.LocalDefine)
                {
                    // A define qualifies only if all of these hold: the main property starts with
                    // PROD, there is no operator, the first reference property starts with RATE,
                    // there is a component range, and there is no literal value. The reference
                    // property is upper-cased but not trimmed before the prefix test.
                    if (local.MainProperty.ToUpper().Trim().StartsWith("PROD") &&
                        string.IsNullOrEmpty(local.OperatorName) && local.FirstRefProperty.ToUpper().StartsWith("RATE")
                        && local.FirstRefCStartComp > 0 && string.IsNullOrEmpty(local.Value))
                    {
                        // The referenced stream must exist, have no Source and carry composition
                        // data. A matching process stream must also be found; otherwise the define
                        // stays unconverted and moves to the global list.
                        HYSYSStream stream = HYSYSStream.GetStreamByName(local.FirstRefID);
                        if (stream != null && stream.Source == null && stream.Composition.Data.Count > 0)
                        {
                            ASPCASE.ProcessStream pStream = GetProcessStream(local.FirstRefID);
                            if (pStream != null)
                            {
                                DoubleValue tempV = new DoubleValue();
                                // Component numbers are 1-based while the ComponentMolarFlow array
                                // is 0-based, hence i - 1. For example, components 2 to 4 sum
                                // array entries 1, 2 and 3.
                                for (int i = local.FirstRefCStartComp; i <= local.FirstRefCEndComp; i++)
                                {
                                    tempV.Value += ((double[])pStream.ComponentMolarFlow.Values)[i - 1];
                                }
                                // The summed flow is labelled with the default HYSYS molar-flow
                                // unit on mole basis, matching the "M" basis passed to
                                // ColumnDrawRateSpec.
                                tempV.Unit = HYSYSUOMMap.GetDefault(UnitClassEnum.MolarFlow, "M").Unit;
                                // The draw name comes from the main property via
                                // ParseUtilty.GetStringValue. The builder's return value is not
                                // kept, and the define is marked converted right after the call.
                                ColumnDrawRateSpec(columnData.UID, ParseUtilty.GetStringValue(local.MainProperty), "M", tempV,
                                    true, false);
                                local.bConverted = true;
                            }
                        }
                    }
                    // A define keeps its place only if bConverted is true, which includes a flag
                    // that was already set before this call.
                    if (!local.bConverted)
                    {
                        remove.Add(local);
                    }
                }
                // Each moved define leaves the column's local list and gets bGlobalDefine set.
                foreach (DEFINE dataDef in remove)
                {
                    columnData.LocalDefine.Remove(dataDef);
                    dataDef.bGlobalDefine = true;
                }
            }
            catch (Exception error)
            {
                // The message always names _Data.UID, the main column, even when a side column was
                // being processed.
                DebugPrint.OutputDebugString(DebugLevel.P2DebugOnly, WarningLevel.Error, string.Format(P2Globalization.GetString("AddLocalDefineFailed"), _Data.UID));
            }
        }        
    }
}
