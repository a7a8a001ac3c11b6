/*
 * Converts one column specification from the source model into a HYSYS column specification, or
 * records a "not converted" note when it cannot. SetStreamTypeSpec first takes the flow basis,
 * unit and assay value out of the primary property name. It then branches on that name's prefix:
 * rate specs are sorted by operator into recovery, ratio, fraction, feed-ratio, component-flow or
 * draw-rate builders, and other names go to temperature, fraction or stream and petroleum property
 * builders. A spec that cannot be mapped only adds a note to _Data.ConvertNotes. Every path,
 * including note-only ones, ends at SetSpecTolerance with the built spec and converted value,
 * either of which may be null.
 */
using System;
using Aspentech.HYSYS;
using Common;
using HYSYSObjects;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using P2DataMapResult;
using P2Objects;
using System.Text;

namespace HYSYSHelper
{
    public partial class HYSYSDistillationColumnConverter : HYSYSObjectConverterBase, IDisposable
        {
/// <summary>
/// Reads spec.PrimaryPropertyName and spec.PrimaryPHASE with ToUpper, so both must be non-null on
/// entry. Most branches also read spec.Value without a null check.
/// </summary>
private void SetStreamTypeSpec(Common.Specification spec, HYSYSColumn columnData)
{
    //Flow Basis    
    string strFlowBasis = "M";
    // Stays empty unless the parser finds a unit in the property name; the cut-point and petroleum
    // branches below convert with it.
    string strUnit = String.Empty;
    DoubleValue dv = null;
    // -1 is the "not given" marker; the check after parsing fetches a value only when the parser
    // leaves something below it.
    double dAssayIPEP = -1;
    // Stays null unless a branch builds a spec, and is handed to SetSpecTolerance in either case.
    BackDoor columnSpec = null;
    // The basis defaults to "M" and the value to -1; the parser overwrites each only when the
    // property name carries it.
    ParseUtilty.GetFlowbasisAndUnit(spec.PrimaryPropertyName, ref strFlowBasis, ref strUnit, ref dAssayIPEP);
    // The parsed unit replaces the spec's own unit only when one was found and a value exists, so
    // later conversions that read spec.Value.Unit see it.
    if (!String.IsNullOrEmpty(strUnit) && spec.Value != null)
    {
        spec.Value.Unit = strUnit;
    }
    // The default -1 fails this test, so GetAssayIPEPValue runs only when the parser set a value
    // below -1.
    if(dAssayIPEP < -1)
    {
       GetAssayIPEPValue(ref dAssayIPEP); 
    }
    // A total-phase ("T...") spec on a product whose first entry is named "V" is rewritten to
    // vapour. Contains is checked before the index, but First() still needs that product to hold
    // at least one entry.
    if (spec.PrimaryPHASE.ToUpper().Trim().StartsWith("T") && columnData.ColumnProducts.Keys.Contains(spec.PrimaryID) && columnData.ColumnProducts[spec.PrimaryID].Values.First().Name == "V")
    {
        spec.PrimaryPHASE = "V";
    }
    // Rate properties are sorted by operator; every other property goes to the prefix chain in the
    // else block.
    if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.RATE))
    {
        switch(spec.Operator)
        {
            // Inequality rate specs (GE, GT, LE) have no mapping and only log a note holding the
            // expression and the column UID.
            case Common.Specification.OperatorType.GE:
                _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
                break;
            case Common.Specification.OperatorType.GT:
                _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
                break;
            case Common.Specification.OperatorType.LE:
                _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
                break;
            case Common.Specification.OperatorType.EQ:
                // EQ needs a reference side; an equation with only a primary side and a number
                // cannot be expressed and is noted.
                if (String.IsNullOrEmpty(spec.ReferenceName))
                {
                    //equation=FEED.RATE(W) = 10
                    _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
                    break;
                }

                // dv starts as the spec value, and ConvertedGVValueToMoleValue may change it
                // through ref. When that call reports a conversion, the basis becomes molar for
                // the builders below.
                dv = spec.Value;
                
                if (ConvertedGVValueToMoleValue(spec.PrimaryPHASE, strFlowBasis, ref dv))
                    strFlowBasis = "M";

                // The checks run in a fixed order: recovery, then a component ratio or fraction on
                // the same stream, then a draw-to-feed ratio. The first match builds its spec and
                // breaks out of the switch.
                if (IsRecoverySpec(columnData, spec))
                {
                    // Component ranges are inclusive, so start 3 and end 5 give [3, 4, 5]. A start
                    // of 0 means the whole stream, which takes the plain recovery spec.
                    if (spec.PrimaryStartComponent > 0)
                    {
                        List<int> comps = new List<int>();
                        for (int i = spec.PrimaryStartComponent; i <= spec.PrimaryEndComponent; ++i)
                        {
                            comps.Add(i);
                        }
                        columnSpec = ColumnComponentRecoverySpec(columnData.UID, true, spec.PrimaryID, -1, spec.PrimaryPHASE, comps, spec.Value, !spec.bInactiveSpec);
                        break;
                    }
                    else
                    {
                        //equation = yd21.W / FEED.W = 0.95
                        columnSpec = ColumnRecoverySpec(columnData.UID, spec.PrimaryID, strFlowBasis, spec.Value, !spec.bInactiveSpec);
                        break;
                    }
                }

                // Both sides name the same stream and the primary side names components, so the
                // spec compares parts of one stream.
                if (spec.PrimaryID == spec.ReferenceID && (spec.PrimaryStartComponent > 0))
                {
                    List<int> primaryComps = new List<int>();
                    List<int> refComps = new List<int>();
                    for (int i = spec.PrimaryStartComponent; i <= spec.PrimaryEndComponent; ++i)
                    {
                        primaryComps.Add(i);
                    }
                    // A component range on the reference side gives a ratio between two component
                    // groups of that stream.
                    if (spec.ReferenceStartComponent > 0)
                    {                        
                        for (int i = spec.ReferenceStartComponent; i <= spec.ReferenceEndComponent; ++i)
                        {
                            refComps.Add(i);
                        }
                        //equation = FEED[H2S+CO2].W /FEED[C1-NC24].W = 0.7
                        columnSpec = ColumnComponentRatioSpec(columnData.UID, true, spec.PrimaryID, 0, spec.PrimaryPHASE, strFlowBasis, primaryComps, refComps, spec.Value, !spec.bInactiveSpec);
                        break;
                    }
                    else
                    {
                        // With no reference components, only a total-phase reference gives a
                        // fraction spec; the break then leaves the switch whether or not a spec
                        // was built.
                        if (spec.ReferencePHASE.ToUpper().StartsWith("T"))
                        {
                            //equation = FEED[H2S+CO2].W /FEED.W = 0.7
                            columnSpec = ColumnComponentFractionSpec(columnData.UID, true, spec.PrimaryID, -1, spec.PrimaryPHASE, strFlowBasis, primaryComps, spec.Value, !spec.bInactiveSpec);
                        }
                        
                        break;
                    }
                }

                // A feed as reference with a whole-stream primary gives a draw-to-feed ratio. The
                // feed's stage number is looked up in ColumnFeeds by reference ID.
                if (columnData.ColumnFeeds.Keys.Contains(spec.ReferenceID) && spec.PrimaryStartComponent == 0)
                {
                    int nFeedStageNo = columnData.ColumnFeeds[spec.ReferenceID];
                    //equation = colA PV22[EP]/FEED1.W = 0.99
                    columnSpec = ColumnFeedRatiospec(columnData.UID, "Draw", spec.PrimaryID, 0, nFeedStageNo, strFlowBasis, spec.Value, !spec.bInactiveSpec);
                    break;
                }
                // Reached when the EQ spec has a reference but none of the recovery, same-stream
                // or feed cases above applied.
                _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
                break;
            // FUNC sets a flow directly. The value is converted in the mass-flow class, and the
            // converter's returned Type becomes the new basis.
            case Common.Specification.OperatorType.FUNC:
                TypeUnitValue realValue = null;

                // With a unit on the value, the basis argument is empty and the converter works
                // the type out from the unit. Without one, the basis parsed from the property name
                // is passed instead.
                if (!String.IsNullOrEmpty(spec.Value.Unit))
                {
                    realValue = UnitConverter.GetHysysValue(UnitClassEnum.MASS_FLOW, spec.Value.Value, spec.Value.Unit, "");
                }
                else
                {
                    realValue = UnitConverter.GetHysysValue(UnitClassEnum.MASS_FLOW, spec.Value.Value, spec.Value.Unit, strFlowBasis);
                }
                strFlowBasis = realValue.Type;
                dv = new DoubleValue(realValue.Unit, realValue.Value);

                // A gas-volume value may then be turned into moles, which switches the basis to
                // "M".
                if (ConvertedGVValueToMoleValue(spec.PrimaryPHASE, strFlowBasis, ref dv))                
                    strFlowBasis = "M";

                // A component range gives a component flow spec on the draw with an empty phase. A
                // whole stream gives a draw rate spec.
                if (spec.PrimaryStartComponent > 0)
                {
                    List<int> comps = new List<int>();
                    for (int i = spec.PrimaryStartComponent; i <= spec.PrimaryEndComponent; ++i)
                    {
                        comps.Add(i);
                    }
                    columnSpec = ColumnComponentFlowSpec(columnData.UID, true, spec.PrimaryID, -1, "", strFlowBasis, comps, dv, !spec.bInactiveSpec);
                    break;
                }
                else
                {
                    // An inactive spec leaves both flags false. An active spec is a full vary only
                    // when the draw is in neither the column's nor the converter's
                    // VaryDrawStreamIDs list; otherwise it is partial.
                    bool isVary = false;
                    bool isPartialVary = false;
                    if (!spec.bInactiveSpec)
                    {
                        if(!columnData.VaryDrawStreamIDs.Contains(spec.PrimaryID) && !_Data.VaryDrawStreamIDs.Contains(spec.PrimaryID))
                        {
                            isVary = true;
                        }
                        else
                        {
                            isPartialVary = true;
                        }
                    }
                    columnSpec = ColumnDrawRateSpec(columnData.UID, spec.PrimaryID, strFlowBasis, dv, isVary, isPartialVary);
                    break;
                }                
            // EQ and FUNC are the only rate operators with a mapping; any operator not listed in
            // this switch is noted.
            default:
                _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
                break;
        }
    }
    else
    {            
    // GT is read as a temperature difference between the primary and reference streams. Every
    // other operator sets the temperature at the product's draw stage.
    if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CUnitOperation.TEMPERATURE))
    {
        if (spec.Operator == Common.Specification.OperatorType.GT)
        {
            dv = UnitConverter.GetHysysValue(UnitClassEnum.TEMPERATURE_DIFFERENTIAL, spec.Value);
            columnSpec = ColumnDTSpec(columnData.UID, spec.PrimaryID, spec.ReferenceID, dv, !spec.bInactiveSpec);
        }
        else
        {
            string drawpos = "";
            int nDrawNo = GetProductDrawNO(columnData, spec.PrimaryID, ref drawpos);
            // GetProductDrawNO returns -1 when it cannot place the product, and then only a note
            // is written.
            if (nDrawNo == -1)
            {
                _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
            }
            else
            {
                dv = UnitConverter.GetHysysValue(UnitClassEnum.TEMPERATURE, spec.Value);
                columnSpec = ColumnTemperatureSpec(drawpos, nDrawNo, dv, !spec.bInactiveSpec);
            }
        }
    }
    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CUnitOperation.FRACTION) || spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("PPM") || spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("PCT"))
    {
        // A new DoubleValue holds the value, so the ppm and percent scaling below leaves
        // spec.Value unchanged.
        dv = new DoubleValue(spec.Value.Unit, spec.Value.Value);

        // FUNC needs a component range; without one the fraction is noted as not converted.
        if (spec.Operator == Common.Specification.OperatorType.FUNC)
        {
            if (spec.PrimaryStartComponent > 0)
            {
                List<int> comps = new List<int>();
                for (int i = spec.PrimaryStartComponent; i <= spec.PrimaryEndComponent; ++i)
                {
                    comps.Add(i);
                }

                // Scales to a plain fraction: 500 ppm gives 0.0005 and 2.5 pct gives 0.025.
                // FRACTION values pass through unchanged.
                if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("PPM"))
                {
                    dv.Value = spec.Value.Value / 1.0E6;
                }
                else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("PCT"))
                {
                    dv.Value = spec.Value.Value / 100;
                }

                // The gas-volume-to-mole step runs after scaling and can switch the basis to "M".
                if (ConvertedGVValueToMoleValue(spec.PrimaryPHASE, strFlowBasis, ref dv))                
                                strFlowBasis = "M";

                columnSpec = ColumnComponentFractionSpec(columnData.UID, true, spec.PrimaryID, -1, spec.PrimaryPHASE, strFlowBasis, comps, dv, !spec.bInactiveSpec);                
            }
            else
            {
                _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
                
            }
        }
        else if (spec.Operator == Common.Specification.OperatorType.EQ)
        {
            // Unlike the rate branch, the ranges are not checked for a start above 0 here. A range
            // whose start exceeds its end gives an empty list.
            List<int> primaryComps = new List<int>();
            List<int> refComps = new List<int>();

            for (int i = spec.PrimaryStartComponent; i <= spec.PrimaryEndComponent; ++i)
            {
                primaryComps.Add(i);
            }

            for (int i = spec.ReferenceStartComponent; i <= spec.ReferenceEndComponent; ++i)
            {
                refComps.Add(i);
            }

            // The EQ ratio uses the unscaled value; a ratio needs no ppm or percent scaling.
            columnSpec = ColumnComponentRatioSpec(columnData.UID, true, spec.PrimaryID, 0, spec.PrimaryPHASE, strFlowBasis, primaryComps, refComps, dv, !spec.bInactiveSpec);
        }
        else
        {
            _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
        }
    }
    else if (spec.Operator != Common.Specification.OperatorType.FUNC)
    {
        // From here on, only FUNC specs are mapped; any other operator is noted before the
        // property name is looked at.
        _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
    }
    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("VISC"))
    {
        // Transport properties are converted to HYSYS units, then re-expressed in the class's
        // default unit from HYSYSUOMMap. The unit is then cleared so the number is read as already
        // being in that base unit.
        DoubleValue baseUnitDV = P2DataMapResult.HYSYSUOMMap.GetDefault(UnitClassEnum.VISCOSITY);
        DoubleValue realValue = UnitConverter.GetHysysValue(UnitClassEnum.VISCOSITY, spec.Value);

        dv = P2DataMapResult.HYSYSUOMMap.GetConvertedValue(UnitClassEnum.VISCOSITY, realValue, baseUnitDV.Unit);
        dv.Unit = "";
        // Phase and draw location come from the product, because transport specs are placed on a
        // stage rather than on a stream.
        string phase = GetProductPhase(columnData, spec.PrimaryID);
        string drawpos = "";
        int drawno = GetProductDrawNO(columnData, spec.PrimaryID, ref drawpos);
        columnSpec = ColumnTransportPropertySpec(drawpos, drawno, "Viscosity", phase, null, dv, !spec.bInactiveSpec);
    }
    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("COND"))
    {
        // Same conversion and placement as viscosity, using the thermal conductivity class.
        DoubleValue baseUnitDV = P2DataMapResult.HYSYSUOMMap.GetDefault(UnitClassEnum.THERMAL_CONDUCTIVITY);
        DoubleValue realValue = UnitConverter.GetHysysValue(UnitClassEnum.THERMAL_CONDUCTIVITY, spec.Value);

        dv = P2DataMapResult.HYSYSUOMMap.GetConvertedValue(UnitClassEnum.THERMAL_CONDUCTIVITY, realValue, baseUnitDV.Unit);
        dv.Unit = "";
        string phase = GetProductPhase(columnData, spec.PrimaryID);
        string drawpos = "";
        int drawno = GetProductDrawNO(columnData, spec.PrimaryID, ref drawpos);
        columnSpec = ColumnTransportPropertySpec(drawpos, drawno, "Thermo Conductivity", phase, null, dv, !spec.bInactiveSpec);
    }
    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("SURF"))
    {
        // Same conversion and placement as viscosity, using the surface tension class.
        DoubleValue baseUnitDV = P2DataMapResult.HYSYSUOMMap.GetDefault(UnitClassEnum.SURFACE_TENSION);
        DoubleValue realValue = UnitConverter.GetHysysValue(UnitClassEnum.SURFACE_TENSION, spec.Value);

        dv = P2DataMapResult.HYSYSUOMMap.GetConvertedValue(UnitClassEnum.SURFACE_TENSION, realValue, baseUnitDV.Unit);
        dv.Unit = "";
        string phase = GetProductPhase(columnData, spec.PrimaryID);
        string drawpos = "";
        int drawno = GetProductDrawNO(columnData, spec.PrimaryID, ref drawpos);
        columnSpec = ColumnTransportPropertySpec(drawpos, drawno, "Surface Tension", phase, null, dv, !spec.bInactiveSpec);
    }
    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("ENTR"))
    {
        // Entropy, Cp and Cv become stream property specs in the "Standard" group. Cp and Cv share
        // the heat capacity class and differ only in the property name.
        dv = UnitConverter.GetHysysValue(UnitClassEnum.MASS_SPECIFIC_ENTROPY, spec.Value);
        columnSpec = ColumnStreamPropertySpec(columnData.UID, spec.PrimaryID, "Standard", "Mass Entropy", dv, !spec.bInactiveSpec);
    }
    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("CP"))
    {
        dv = UnitConverter.GetHysysValue(UnitClassEnum.MASS_SPECIFIC_HEAT_CAPACITY, spec.Value);
        columnSpec = ColumnStreamPropertySpec(columnData.UID, spec.PrimaryID, "Standard", "Mass Heat Capacity", dv, !spec.bInactiveSpec);
    }
    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("CV"))
    {
        dv = UnitConverter.GetHysysValue(UnitClassEnum.MASS_SPECIFIC_HEAT_CAPACITY, spec.Value);
        columnSpec = ColumnStreamPropertySpec(columnData.UID, spec.PrimaryID, "Standard", "Mass Cv", dv, !spec.bInactiveSpec);
    }
    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("MW"))
    {
        // Molecular weight has no unit, so only the number is kept.
        dv = new DoubleValue("", spec.Value.Value);
        columnSpec = ColumnStreamPropertySpec(columnData.UID, spec.PrimaryID, "Standard", "Molecular Weight", dv, !spec.bInactiveSpec);
    }
    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("DENS"))
    {
        // Converted the same way as the transport properties but set as a stream property on the
        // standard liquid density.
        DoubleValue baseUnitDV = P2DataMapResult.HYSYSUOMMap.GetDefault(UnitClassEnum.DENSITY);
        DoubleValue realValue = UnitConverter.GetHysysValue(UnitClassEnum.DENSITY, spec.Value);

        dv = P2DataMapResult.HYSYSUOMMap.GetConvertedValue(UnitClassEnum.DENSITY, realValue, baseUnitDV.Unit);
        dv.Unit = "";
        columnSpec = ColumnStreamPropertySpec(columnData.UID, spec.PrimaryID, "Standard", "Liq. Mass Density (Std. Cond)", dv, !spec.bInactiveSpec);
    }
    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("MOLV"))
    {
        //1/ MOLV's P2 unit is kgmole/m3, and corresponding to HYSYS stream property  "Molar Density"
        //2/ Problem is HYSYS Molar Density unit as kgmole/m3, not standard PPC unit M3Y/MOL.
        //3/ As a workaround, set MOLV  == LIQV's MW / LIQV.

        DoubleValue baseUnitMassDensityDV = P2DataMapResult.HYSYSUOMMap.GetDefault(UnitClassEnum.DENSITY);
        // Swaps the two sides of the unit around its first "/", so "M3/KGMOL" becomes "KGMOL/M3",
        // and inverts the value, so 0.5 becomes 2. A unit with no "/" makes IndexOf return -1, and
        // Substring(0, -1) then throws.
        string molunit = spec.Value.Unit.Substring(spec.Value.Unit.IndexOf("/") + 1) + "/" + spec.Value.Unit.Substring(0, spec.Value.Unit.IndexOf("/"));
        // The inverted value is read in the DENSITY class and then re-expressed in the default
        // density unit through the MASS_DENSITY class.
        DoubleValue realvalue = UnitConverter.GetHysysValue(UnitClassEnum.DENSITY, new DoubleValue(molunit, 1.0 / spec.Value.Value));
        dv = P2DataMapResult.HYSYSUOMMap.GetConvertedValue(UnitClassEnum.MASS_DENSITY, realvalue, baseUnitMassDensityDV.Unit);
        dv.Unit = "";
        columnSpec = ColumnStreamPropertySpec(columnData.UID, spec.PrimaryID, "Standard", "Liq. Mass Density (Std. Cond)", dv, !spec.bInactiveSpec);
    }
    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("HOTV"))
    {
        // Forcing basis "V" makes the converter treat the value as a volume flow, which matches
        // the actual volume flow property.
        TypeUnitValue realValue = UnitConverter.GetHysysValue(UnitClassEnum.MASS_FLOW, spec.Value.Value, spec.Value.Unit, "V");
        dv = new DoubleValue(realValue.Unit, realValue.Value);

        columnSpec = ColumnStreamPropertySpec(columnData.UID, spec.PrimaryID, "Standard", "Act. Volume Flow", dv, !spec.bInactiveSpec);
    }
  
    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("ZVAL"))
    {
        // Z factor has no unit and passes through unchanged; dv is set so the tolerance step sees
        // the same value.
        dv = spec.Value;
        columnSpec = ColumnStreamPropertySpec(columnData.UID, spec.PrimaryID, "Standard", "Z Factor", spec.Value, !spec.bInactiveSpec);
    }
    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("LHV"))
    {
        // LHV and Wobbe index are converted in the HEAT_FLOW class and set in the "Gas" property
        // group.
        dv = UnitConverter.GetHysysValue(UnitClassEnum.HEAT_FLOW, spec.Value);
        columnSpec = ColumnStreamPropertySpec(columnData.UID, spec.PrimaryID, "Gas", "LHV Vol. Basis", dv, !spec.bInactiveSpec);
    }
    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("WOBB"))
    {
        dv = UnitConverter.GetHysysValue(UnitClassEnum.HEAT_FLOW, spec.Value);
        columnSpec = ColumnStreamPropertySpec(columnData.UID, spec.PrimaryID, "Gas", "Wobbe Index", dv, !spec.bInactiveSpec);
    }
    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("TBP("))   /// TBP(FBP), TBP(IBP), TBP(10)
    {
        // Cut-point specs are placed on the product's draw stage and phase, and the temperature is
        // converted with the parsed unit rather than spec.Value.Unit.
        string drawpos = "";
        int drawno = GetProductDrawNO(columnData, spec.PrimaryID, ref drawpos);
        string drawphase = GetProductPhase(columnData, spec.PrimaryID);
        dv = UnitConverter.GetHysysValue(UnitClassEnum.TEMPERATURE, spec.Value.Value, strUnit);
        // TBP keeps a basis given in the name, such as WT, but the molar default is changed to
        // volume.
        if (strFlowBasis == "M")
        {
            strFlowBasis = "V";
        }
        columnSpec = ColumnCutPointSpec(drawpos, "TBP", drawno, drawphase, strFlowBasis, dAssayIPEP, dv, !spec.bInactiveSpec);        
    }
    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("D86"))  /// D86
    {
        string drawpos = "";
        int drawno = GetProductDrawNO(columnData, spec.PrimaryID, ref drawpos);
        string drawphase = GetProductPhase(columnData, spec.PrimaryID);
        dv = UnitConverter.GetHysysValue(UnitClassEnum.TEMPERATURE, spec.Value.Value, strUnit);
        // D86 always uses a volume basis, whatever the name gave.
        strFlowBasis = "V";
        columnSpec = ColumnCutPointSpec(drawpos, "ASTMD86", drawno, drawphase, strFlowBasis,dAssayIPEP, dv, !spec.bInactiveSpec);        
    }
    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("D2887")) /// D2887
    {
        string drawpos = "";
        int drawno = GetProductDrawNO(columnData, spec.PrimaryID, ref drawpos);
        string drawphase = GetProductPhase(columnData, spec.PrimaryID);
        dv = UnitConverter.GetHysysValue(UnitClassEnum.TEMPERATURE, spec.Value.Value, strUnit);
        // D2887 always uses a weight basis.
        strFlowBasis = "WT";
        columnSpec = ColumnCutPointSpec(drawpos, "ASTMD2887", drawno, drawphase, strFlowBasis, dAssayIPEP, dv, !spec.bInactiveSpec);        
    }
    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("D1160"))    /// D1160(Vac) or D1160@760(ATM)
    {
        // D1160 defaults to the vacuum variant; a name containing "P760" selects the atmospheric
        // one.
        string cutPointType = "D1160Vac";

        if (spec.PrimaryPropertyName.ToUpper().Trim().Contains("P760"))
        {
            cutPointType = "D1160ATM";
        }
        string drawpos = "";
        int drawno = GetProductDrawNO(columnData, spec.PrimaryID, ref drawpos);
        string drawphase = GetProductPhase(columnData, spec.PrimaryID);
        dv = UnitConverter.GetHysysValue(UnitClassEnum.TEMPERATURE, spec.Value.Value, strUnit);
        strFlowBasis = "V";
        columnSpec = ColumnCutPointSpec(drawpos, cutPointType, drawno, drawphase, strFlowBasis, dAssayIPEP, dv, !spec.bInactiveSpec);
    }
    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("ANIL"))    /// Aniline Pt (API1)
    {
        // Temperature-type petroleum properties convert the number with the unit parsed from the
        // name.
        dv = UnitConverter.GetHysysValue(UnitClassEnum.TEMPERATURE, spec.Value.Value, strUnit);
        columnSpec = ColumnStreamPropertySpec(columnData.UID, spec.PrimaryID, "Petroleum", "Aniline Point", dv, !spec.bInactiveSpec);
    }
    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("CHRA"))
    {
        // Ratio with no unit, passed through unchanged.
        dv = spec.Value;
        columnSpec = ColumnStreamPropertySpec(columnData.UID, spec.PrimaryID, "Petroleum", "C to H Ratio", spec.Value, !spec.bInactiveSpec);
    }
    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("CLOU"))
    {
        dv = UnitConverter.GetHysysValue(UnitClassEnum.TEMPERATURE, spec.Value.Value, strUnit);
        columnSpec = ColumnStreamPropertySpec(columnData.UID, spec.PrimaryID, "Petroleum", "Cloud Point", dv, !spec.bInactiveSpec);
    }
    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("CCR"))
    {
        // Passed through unchanged, like the other properties that have no unit.
        dv = spec.Value;
        columnSpec = ColumnStreamPropertySpec(columnData.UID, spec.PrimaryID, "Petroleum", "Conradson Carbon Content", spec.Value, !spec.bInactiveSpec);
    }
    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("FLPO") && (!spec.PrimaryPropertyName.ToUpper().Contains("OC")))  //// Flash Point (CC)!!!
    {
        // Names containing "OC" anywhere fail the prefix test, pass through the later branches and
        // end at the final note.
        dv = UnitConverter.GetHysysValue(UnitClassEnum.TEMPERATURE, spec.Value.Value, strUnit);
        columnSpec = ColumnStreamPropertySpec(columnData.UID, spec.PrimaryID, "Petroleum", "Flash Point", dv, !spec.bInactiveSpec);
    }
    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("FRZP"))
    {
        dv = UnitConverter.GetHysysValue(UnitClassEnum.TEMPERATURE, spec.Value.Value, strUnit);
        columnSpec = ColumnStreamPropertySpec(columnData.UID, spec.PrimaryID, "Petroleum", "Freeze Point", dv, !spec.bInactiveSpec);
    }
    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("H2"))  // // H2 Content (WT)
    {
        // Hydrogen and iron contents are converted in the FRACTION class with the parsed unit.
        dv = UnitConverter.GetHysysValue(UnitClassEnum.FRACTION, spec.Value.Value, strUnit);
        columnSpec = ColumnStreamPropertySpec(columnData.UID, spec.PrimaryID, "Petroleum", "Hydrogen Content", dv, !spec.bInactiveSpec);
    }
    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("IRON"))
    {
        dv = UnitConverter.GetHysysValue(UnitClassEnum.FRACTION, spec.Value.Value, strUnit);
        columnSpec = ColumnStreamPropertySpec(columnData.UID, spec.PrimaryID, "Petroleum", "Iron Content", dv, !spec.bInactiveSpec);
    }
    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("KVIS"))
    {
    
        BackDoor kviscorrelation = ((_SimulationCase)_SimCase).CorrelationManager as BackDoor;

        object customref = kviscorrelation.get_BackDoorVariable(":Selection.503").Variable; 
        // The reference temperature comes from spec.PrimPropRefTemp with an empty unit and is
        // passed to the transport spec with the viscosity.
        DoubleValue refvalue = UnitConverter.GetHysysValue(UnitClassEnum.TEMPERATURE, Convert.ToDouble(spec.PrimPropRefTemp), "");  
        dv = UnitConverter.GetHysysValue(UnitClassEnum.KINEMATIC_VISCOSITY, spec.Value.Value, strUnit);
        string drawpos = "";
        int drawno = GetProductDrawNO(columnData, spec.PrimaryID, ref drawpos);
        string drawphase = GetProductPhase(columnData, spec.PrimaryID);
        columnSpec = ColumnTransportPropertySpec(drawpos, drawno, "Kinematic Viscosity", drawphase, refvalue, dv, !spec.bInactiveSpec);
    }
    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("LUMI"))
    {
        dv = spec.Value;
        columnSpec = ColumnStreamPropertySpec(columnData.UID, spec.PrimaryID, "Petroleum", "Luminometer Number", spec.Value, !spec.bInactiveSpec);
    }
    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("MEAB"))
    {
        dv = UnitConverter.GetHysysValue(UnitClassEnum.TEMPERATURE, spec.Value.Value, strUnit);
        columnSpec = ColumnStreamPropertySpec(columnData.UID, spec.PrimaryID, "Petroleum", "Mean Average Boiling Point", dv, !spec.bInactiveSpec);
    }
    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("NAPH"))
    {
        // Content properties are converted by GetContentValueByPercent. Naphthenes keep the unit
        // that helper returns, while the later content branches overwrite it.
        dv = GetContentValueByPercent(spec.Value, strUnit);
        columnSpec = ColumnStreamPropertySpec(columnData.UID, spec.PrimaryID, "Petroleum", "Naphthenes by Weight", dv, !spec.bInactiveSpec);
    }
    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("NICK"))
    {
        dv = GetContentValueByPercent(spec.Value, strUnit);
        // Metal and nitrogen contents are labelled "wt %".
        dv.Unit = "wt %";
        columnSpec = ColumnStreamPropertySpec(columnData.UID, spec.PrimaryID, "Petroleum", "Nickel Content", dv, !spec.bInactiveSpec);
    }
    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("NITR(TOT"))
    {
        dv = GetContentValueByPercent(spec.Value, strUnit);
        dv.Unit = "wt %";
        columnSpec = ColumnStreamPropertySpec(columnData.UID, spec.PrimaryID, "Petroleum", "Nitrogen Content", dv, !spec.bInactiveSpec);
    }
    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("OLEF"))
    {
        dv = GetContentValueByPercent(spec.Value, strUnit);
        // Olefins, paraffins, sulfur and wax are labelled "%".
        dv.Unit = "%";
        columnSpec = ColumnStreamPropertySpec(columnData.UID, spec.PrimaryID, "Petroleum", "Olefins by Weight", dv, !spec.bInactiveSpec);
    }
    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("PARA(TOT"))
    {
        dv = GetContentValueByPercent(spec.Value, strUnit);
        dv.Unit = "%";
        columnSpec = ColumnStreamPropertySpec(columnData.UID, spec.PrimaryID, "Petroleum", "Paraffins by Wt", dv, !spec.bInactiveSpec);
    }
    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("POUR"))
    {
        dv = UnitConverter.GetHysysValue(UnitClassEnum.TEMPERATURE, spec.Value.Value, strUnit);
        columnSpec = ColumnStreamPropertySpec(columnData.UID, spec.PrimaryID, "Petroleum", "Pour Point", dv, !spec.bInactiveSpec);
    }
    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("SULF"))
    {
        dv = GetContentValueByPercent(spec.Value, strUnit);
        dv.Unit = "%";
        columnSpec = ColumnStreamPropertySpec(columnData.UID, spec.PrimaryID, "Petroleum", "Sulfur Wt Pct", dv, !spec.bInactiveSpec);
    }
    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("VANA"))
    {
        dv = GetContentValueByPercent(spec.Value, strUnit);
        dv.Unit = "wt %";
        columnSpec = ColumnStreamPropertySpec(columnData.UID, spec.PrimaryID, "Petroleum", "Vanadium Content", dv, !spec.bInactiveSpec);
    }
    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("WAX"))
    {
        dv = GetContentValueByPercent(spec.Value, strUnit);
        dv.Unit = "%";
        columnSpec = ColumnStreamPropertySpec(columnData.UID, spec.PrimaryID, "Petroleum", "Wax Content", dv, !spec.bInactiveSpec);        
    }
    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("RVP"))
    {
        // API 5B1.1 is the default method, and the caller's value unit is overwritten with psi
        // before conversion.
        string rvpmethod = "API 5B1.1";
        spec.Value.Unit = "psi";
        // Reads the title object from the shared global map, so one RVP basis applies to every
        // column spec converted.
        P2Objects.P2Title titlea = P2Objects.P2BaseObject.g_Map[Categories.Title] as P2Objects.P2Title;

        // An empty basis, or a prefix not listed below, keeps the default method.
        if (!String.IsNullOrEmpty(titlea.RVPBasis))
        {
            string strvpbasis = titlea.RVPBasis.ToUpper();
            if (strvpbasis.StartsWith("APIC"))
            {
                rvpmethod = "API 5B1.2";
            }
            else if (strvpbasis.StartsWith("P323"))
            {
                rvpmethod = "ASTM_D323-73/79";
            }
            else if (strvpbasis.StartsWith("D323"))
            {
                rvpmethod = "ASTM D323-82";
            }
            else if (strvpbasis.StartsWith("D4953"))
            {
                rvpmethod = "ASTM D4953-91";
            }
            else if (strvpbasis.StartsWith("D5191"))
            {
                rvpmethod = "ASTM D5191-91";
            }
        }

        // The chosen method name becomes the property name within the "RVP" group.
        dv = UnitConverter.GetHysysValue(UnitClassEnum.PRESSURE, spec.Value);
        columnSpec = ColumnStreamPropertySpec(columnData.UID, spec.PrimaryID, "RVP", rvpmethod, dv, !spec.bInactiveSpec);
    }
    else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith("TVP"))
    {
        P2Objects.P2Title titlea = P2Objects.P2BaseObject.g_Map[Categories.Title] as P2Objects.P2Title;

        // The true vapour pressure spec needs a reference temperature from the title; without one
        // it is noted.
        if (null == titlea.TVPBasis)
        {
            _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
        }
        else
        {
            DoubleValue baseTemp = UnitConverter.GetHysysValue(UnitClassEnum.TEMPERATURE, titlea.TVPBasis);
            DoubleValue realtemp = P2DataMapResult.HYSYSUOMMap.GetConvertedValue(UnitClassEnum.TEMPERATURE, baseTemp, "C");

            // Only a reference within 0.1 °C of 37.8 °C maps onto the fixed property. For example,
            // 100 °F converts to about 37.78 °C and is accepted, while 40 °C is noted.
            if (Math.Abs(realtemp.Value - 37.8) < 0.1)
            {
                dv = UnitConverter.GetHysysValue(UnitClassEnum.PRESSURE, spec.Value);
                columnSpec = ColumnStreamPropertySpec(columnData.UID, spec.PrimaryID, "Standard", "True VP at 37.8C", dv, !spec.bInactiveSpec);
            }
            else
            {
                _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
            }
        }
    }
    else
    {
        // Any property prefix not matched above is noted as not converted.
        _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
    }
    }

    // Runs on every path, including note-only ones where columnSpec and possibly dv are still
    // null. dv holds the converted value, not the raw spec value.
    SetSpecTolerance(spec, columnSpec, dv);
  }       
    }
}
