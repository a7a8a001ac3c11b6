/*
 * Creates one petroleum assay in a HYSYS simulation case from a HYSYSAssay object, filling it
 * through back-door variables and messages. The constructor runs everything: CreateAssay adds an
 * assay of the matching distillation type, takes the newest collection entry, calls the Set
 * methods in a fixed order and sends ExecuteAssay. Curve points go into indexed ExtraData slots
 * between InitModal and SubmitModal messages, and each fetched variable is released right after it
 * is set. Light-ends composition is then converted to a HYSYS basis, stored back in the input's
 * LightEndData, written to the assay and executed again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static HYSYSObjects.HYSYSComponent;
using Common;
using P2Objects;
using P2DataMapResult;

namespace HYSYSHelper
{
    /// <summary>
    /// Has no public methods, so an instance does its work once, inside the constructor, and adds
    /// at most one assay. Nothing here repeats or removes that assay afterwards.
    /// </summary>
    public class HYSYSAssayConverter
    {
        /// <summary>
        /// Simulation case the assay is added to. It is cast to _SimulationCase whenever the oil
        /// manager or the fluid package component list is needed.
        /// </summary>
        private Aspentech.HYSYS.SimulationCase m_SimCase;
        private Aspentech.HYSYS.OilManager m_OilManager;
        /// <summary>
        /// Source data for the assay. The light-ends conversion also writes its results into
        /// LightEndData on this object (HyssyComposition, HysysBasis, HysysPercent,
        /// LightEndsIsConverted), so the object is changed as well as read.
        /// </summary>
        private HYSYSAssay m_AssayData;
        /// <summary>
        /// The oil manager cast to the BackDoor interface, set in the constructor.
        /// </summary>
        private Aspentech.HYSYS.BackDoor m_BdOilManager;
        /// <summary>
        /// Back-door handle of the assay added by CreateAssay. It stays null when nothing was
        /// added, and CreateAssay then returns before any Set method runs, so every Set method can
        /// use it without a null check.
        /// </summary>
        private Aspentech.HYSYS.BackDoor m_BdAssay;
        /// <summary>
        /// Scratch holder shared by all writes: each back-door lookup overwrites it, a value is
        /// set, and CleanResource.ReleaseComObjectHelper releases it before the next lookup reuses
        /// the field.
        /// </summary>
        private Aspentech.HYSYS.InternalRealVariable m_InterRealVal;
        private Aspentech.HYSYS.InternalTextVariable m_InterTextVal;
        /// <summary>
        /// Assigned only when a TBP assay is created, from that assay's UserPropertyCurve.
        /// </summary>
        private Aspentech.HYSYS.RealFlexVariable m_UserPropCurve;
        /// <summary>
        /// Name of the oil-manager correlation set that SetAssaySettings attaches to the assay when
        /// a set of that name exists.
        /// </summary>
        private readonly string AssayCorrSet="AssayCorrSet";
        /// <summary>
        /// Fields are assigned before CreateAssay because it reads all of them. Any exception not
        /// caught inside the Set methods leaves this constructor, possibly after the assay was
        /// already added to the case.
        /// </summary>
        public HYSYSAssayConverter( Aspentech.HYSYS.SimulationCase simuCase ,HYSYSAssay assayData)
        {
            m_SimCase = simuCase;
            // The BasisManager, and through it the OilManager, is reached through the
            // _SimulationCase interface, so the case is cast before use.
            m_OilManager = ((Aspentech.HYSYS._SimulationCase)simuCase).BasisManager.OilManager;
            m_AssayData = assayData;
            m_BdOilManager = m_OilManager as Aspentech.HYSYS.BackDoor;
           
            CreateAssay();
        }
        /// <summary>
        /// Adds the assay, configures it from m_AssayData, and runs it twice: once after the curve
        /// data and settings, once after the light ends. The order of the Set calls below is the
        /// order the assay receives its input.
        /// </summary>
        private void CreateAssay()
        {       
            // Count before adding, used below to tell whether an Add actually happened.
            int nAssayCountBefore = m_OilManager.Assays.Count;
            // Each of the four distillation types passes its own type string to Assays.Add. Any
            // other DistillationType adds nothing, and the method later returns without touching
            // the case.
            if (m_AssayData.DistillationType == DistillationTypeEnum.TBP)
            {
                // Only the TBP branch keeps the returned object, to read its UserPropertyCurve;
                // the other branches find their new assay by position below.
                Aspentech.HYSYS.AssayTBP  hysysAssay = m_OilManager.Assays.Add(m_AssayData.AssayName, "TBP") as Aspentech.HYSYS.AssayTBP;
                m_UserPropCurve = hysysAssay.UserPropertyCurve;
            }
            else if (m_AssayData.DistillationType == DistillationTypeEnum.D86)
            {
                m_OilManager.Assays.Add(m_AssayData.AssayName, "D86");
            }
            else if (m_AssayData.DistillationType == DistillationTypeEnum.D1160)
            {
                m_OilManager.Assays.Add(m_AssayData.AssayName, "D1160");
            }
            else if (m_AssayData.DistillationType == DistillationTypeEnum.D2887_GAS_OIL)
            {
                m_OilManager.Assays.Add(m_AssayData.AssayName, "ASTMD2887");
            }                
            // The assay just added is taken to be the last one in the collection. If no
            // distillation type matched above, nothing was added, so no assay is picked.
            int nAssayIndex = m_OilManager.Assays.Count - 1;
            // Example: with 3 assays before, one Add makes Count 4, so index 3 ≥ 3 and that assay
            // is used. With no Add, index 2 < 3 and m_BdAssay stays null.
            if (nAssayIndex >= nAssayCountBefore)
            {
                m_BdAssay = m_OilManager.Assays[nAssayIndex] as Aspentech.HYSYS.BackDoor;
            }
            // Also null when the added object does not expose the BackDoor interface, because the
            // 'as' cast gives null rather than throwing.
            if (m_BdAssay == null)
            {
                return;
            }           
            // Besides the name passed to Add, the assay name is written through ":Name.200".
            // CacuLightEndsPercentWithRate later looks the assay up by AssayName, so the name must
            // resolve there.
            m_InterTextVal = m_BdAssay.get_BackDoorVariable(":Name.200").Variable as Aspentech.HYSYS.InternalTextVariable;
            m_InterTextVal.Value = m_AssayData.AssayName;
            CleanResource.ReleaseComObjectHelper(m_InterTextVal, false);

            // ":Boolean.210" is set to 1 before any curve data is written.
            m_InterRealVal =m_BdAssay.get_BackDoorVariable(":Boolean.210").Variable as Aspentech.HYSYS.InternalRealVariable;            
            m_InterRealVal.Value = 1;
            CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
           
            // Distillation, density, molecular weight, viscosity, user properties and settings are
            // all written before the first ExecuteAssay.
            SetDistillationData();
            SetDensityCurveData();
            SetMWData();
            SetKivs();
            SetUserProperties();
            SetAssaySettings();         
            m_BdAssay.SendBackDoorMessage("ExecuteAssay");

            // Light ends come after the first execution. Their percent calculation reads this
            // assay's bulk density, bulk molecular weight and working curves, so those values come
            // from an assay that has already run once. The second ExecuteAssay then applies the
            // light-ends input.
            SetLightendsData();
            m_BdAssay.SendBackDoorMessage("ExecuteAssay");
        }
        /// <summary>
        /// Writes the distillation basis, the boiling curve table and the distillation pressure.
        /// The table uses the shared modal pattern: InitModalAssayInput, x values into
        /// ":ExtraData.230.i", y values into ":ExtraData.231.i", then SubmitModalAssayInput.
        /// </summary>
        private void SetDistillationData()
        {
            // Each table-filling method writes its own number to ":Selection.207" before opening
            // the modal input: 0 here, 2 for density, 1 for molecular weight, 3 and 4 for the
            // viscosity tables, 2 for light ends.
            m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Selection.207").Variable as Aspentech.HYSYS.InternalRealVariable;
            m_InterRealVal.Value = 0;
            CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
            // Basis strings are compared exactly, "LV" or "WT". Any other value, including null,
            // leaves ":Selection.201" untouched.
            if (m_AssayData.AssayBasis == "LV")
            {
                m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Selection.201").Variable as Aspentech.HYSYS.InternalRealVariable;
                m_InterRealVal.Value = -1;
                CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
            }
            else if (m_AssayData.AssayBasis == "WT")
            {
                m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Selection.201").Variable as Aspentech.HYSYS.InternalRealVariable;
                m_InterRealVal.Value = -3;
                CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
            }

            //set boiling point percent value and temperature
            if ((null == m_AssayData.AssayBoillingPercent || m_AssayData.AssayBoillingPercent.Length < 2))
            {
                return;
            }
            // Opens modal input; the indexed ExtraData slots are written between this message and
            // SubmitModalAssayInput.
            m_BdAssay.SendBackDoorMessage("InitModalAssayInput");

            if (m_AssayData.AssayBoillingPercent != null && m_AssayData.AssayBoillingPercent.Length >= 2)
            {
                // Percentage i goes to slot ":ExtraData.230.i". For example, {0, 50, 100} fill
                // slots .0, .1 and .2.
                for (int i = 0; i < m_AssayData.AssayBoillingPercent.Length; i++)
                {
                    m_InterRealVal = m_BdAssay.get_BackDoorVariable(":ExtraData.230." + i.ToString()).Variable as Aspentech.HYSYS.InternalRealVariable;
                    m_InterRealVal.Value = m_AssayData.AssayBoillingPercent[i];
                    CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
                }
            }
            // Temperatures are written with DistillationTempUnit, independently of the
            // percentages. The two array lengths are not compared, so each array fills as many
            // slots as it has entries, provided it has at least two.
            if (m_AssayData.BoilingTempValues != null && m_AssayData.BoilingTempValues.Length >= 2)
            {
                for (int i = 0; i < m_AssayData.BoilingTempValues.Length; i++)
                {
                    m_InterRealVal = m_BdAssay.get_BackDoorVariable(":ExtraData.231." + i.ToString()).Variable as Aspentech.HYSYS.InternalRealVariable;
                    m_InterRealVal.SetValue(m_AssayData.BoilingTempValues[i], m_AssayData.DistillationTempUnit);
                    CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
                }
            }
            // Closes the modal input opened above, after both columns are written.
            m_BdAssay.SendBackDoorMessage("SubmitModalAssayInput");
            //set distillation pressure
            if (m_AssayData.DistillationPressure != null)
            {
                // ":Boolean.202" is set to 1 first, then the pressure goes to ":Pressure.201" in
                // its own unit.
                m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Boolean.202").Variable as Aspentech.HYSYS.InternalRealVariable;
                m_InterRealVal.Value = 1;
                CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);

                m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Pressure.201").Variable as Aspentech.HYSYS.InternalRealVariable;
                m_InterRealVal.SetValue(m_AssayData.DistillationPressure.Value, m_AssayData.DistillationPressure.Unit);
                CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
            }
        }
        /// <summary>
        /// Converts and writes the light-ends composition and percent. It relies on
        /// PreHandleLightEndsData to fill HyssyComposition, HysysBasis, HysysPercent and
        /// LightEndsIsConverted on LightEndData.
        /// </summary>
        private void SetLightendsData()
        {
            // No light-ends data means nothing is written, and the second ExecuteAssay in
            // CreateAssay runs on the assay as it is.
            if (null == m_AssayData.LightEndData)
            {
                return;
            }
            // Any exception below ends the light-ends input at that point and is absorbed here.
            // CreateAssay then still sends the second ExecuteAssay.
            try
            {
                // With no RATE, PERCENT or FRACTION, a RATE is built from the sum of the
                // composition, using the composition basis as its qualifier. For example, {1: 0.3,
                // 2: 0.2} gives RATE "0.5", and the rate-based conversion path then runs.
                if (null == m_AssayData.LightEndData.RATE && null == m_AssayData.LightEndData.PERCENT &&
                   null == m_AssayData.LightEndData.FRACTION)
                {
                    double dRate = 0;
                    foreach (KeyValuePair<int, double> c in m_AssayData.LightEndData.COMPOSITION)
                    {
                        dRate += c.Value;
                    }
                    m_AssayData.LightEndData.RATE = new QualifierValue(m_AssayData.LightEndData.COMPOSITIONBasis, dRate.ToString());
                }
                // Fills the converted composition, basis, percent and converted flag that the rest
                // of this method reads.
                PreHandleLightEndsData();
                // No converted composition means nothing is sent to HYSYS.
                if (null == m_AssayData.LightEndData.HyssyComposition)
                {
                    return;
                }
                // The conversion marked the data unusable, for example when no percent could be
                // derived. A warning naming the stream is logged and nothing is written to the
                // assay.
                if (false == m_AssayData.LightEndData.LightEndsIsConverted)
                {
                    DebugPrint.OutputDebugString(DebugLevel.USER, WarningLevel.MEDIUM,
                        string.Format("PROPERTY STREAM \"{0}\"  LIGHTEND {1}", m_AssayData.LightEndData.StreamName, P2Globalization.GetString("WasNotConverted")));
                    return;
                }
                // ":Selection.210" is set to -1 and ":Selection.207" to 2 before the basis and
                // composition values.
                m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Selection.210").Variable as Aspentech.HYSYS.InternalRealVariable;
                m_InterRealVal.Value = -1;
                CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);

                m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Selection.207").Variable as Aspentech.HYSYS.InternalRealVariable;
                m_InterRealVal.Value = 2;
                CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);

                // HysysBasis selects the number written to ":Selection.211": MassFraction -6,
                // LiquidVolumeFraction -5, LiquidVolume -7, LiquidMolarFraction -1, WeightFraction
                // -3, MolarFraction -2. Any other value leaves it unchanged.
                if (m_AssayData.LightEndData.HysysBasis == HYSYSObjects.HYSYSComponent.LightEndsBasis.MassFraction)
                {
                    m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Selection.211").Variable as Aspentech.HYSYS.InternalRealVariable;
                    m_InterRealVal.Value = -6;
                    CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
                }
                else if (m_AssayData.LightEndData.HysysBasis == HYSYSObjects.HYSYSComponent.LightEndsBasis.LiquidVolumeFraction)
                {
                    m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Selection.211").Variable as Aspentech.HYSYS.InternalRealVariable;
                    m_InterRealVal.Value = -5;
                    CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
                }
                else if (m_AssayData.LightEndData.HysysBasis == HYSYSObjects.HYSYSComponent.LightEndsBasis.LiquidVolume)
                {
                    m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Selection.211").Variable as Aspentech.HYSYS.InternalRealVariable;
                    m_InterRealVal.Value = -7;
                    CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
                }
                else if (m_AssayData.LightEndData.HysysBasis == HYSYSObjects.HYSYSComponent.LightEndsBasis.LiquidMolarFraction)
                {
                    m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Selection.211").Variable as Aspentech.HYSYS.InternalRealVariable;
                    m_InterRealVal.Value = -1;
                    CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
                }
                else if (m_AssayData.LightEndData.HysysBasis == HYSYSObjects.HYSYSComponent.LightEndsBasis.WeightFraction)
                {
                    m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Selection.211").Variable as Aspentech.HYSYS.InternalRealVariable;
                    m_InterRealVal.Value = -3;
                    CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
                }
                else if (m_AssayData.LightEndData.HysysBasis == HYSYSObjects.HYSYSComponent.LightEndsBasis.MolarFraction)
                {
                    m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Selection.211").Variable as Aspentech.HYSYS.InternalRealVariable;
                    m_InterRealVal.Value = -2;
                    CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
                }
                if (m_AssayData.LightEndData.HyssyComposition.Count >= 0)
                {
                    // Each converted value goes to ":ExtraData.200.<HYSYS index>". Components that
                    // GetHysysCompIndex cannot place (index -1) are skipped.
                    foreach (KeyValuePair<int, double> p in m_AssayData.LightEndData.HyssyComposition)
                    {
                        int hysysIndex = GetHysysCompIndex(p.Key);
                        if (hysysIndex >= 0)
                        {
                            m_InterRealVal = m_BdAssay.get_BackDoorVariable(":ExtraData.200." + hysysIndex.ToString()).Variable as Aspentech.HYSYS.InternalRealVariable;
                            // With a RATE (given or built above), values are written as converted.
                            // Without one, each normalized fraction is scaled by HysysPercent; for
                            // example, 0.4 × 5 = 2.
                            if (m_AssayData.LightEndData.RATE != null)
                            {
                                m_InterRealVal.Value = p.Value;
                            }
                            else
                            {
                                m_InterRealVal.SetValue(p.Value * m_AssayData.LightEndData.HysysPercent, "");// mole fraction, no unit
                            }
                            CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
                        }
                    }
                }
                // The percent reaches ":Index.207" only when positive, so the -1 marker from a
                // failed rate conversion is never written.
                if (m_AssayData.LightEndData.HysysPercent > 0)
                {
                    m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Index.207").Variable as Aspentech.HYSYS.InternalRealVariable;
                    m_InterRealVal.Value = m_AssayData.LightEndData.HysysPercent;
                    CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
                }
                m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Boolean.243").Variable as Aspentech.HYSYS.InternalRealVariable;
                m_InterRealVal.Value = 1;//measured

            }
            catch
            {
                
            }

        }
        /// <summary>
        /// The rate conversion runs first, then PERCENT, or else FRACTION. When RATE and one of
        /// those are both present, the second conversion replaces the composition, percent and
        /// converted flag, and usually the basis, set by the first.
        /// </summary>
        private void PreHandleLightEndsData()
        {
            ConvertLitghtEndsRate();
            if (null != m_AssayData.LightEndData.PERCENT)
            {
                ConvertLitghtEndsPERCENTorFRACTION(m_AssayData.LightEndData.PERCENT, false);
            }
            else if (null != m_AssayData.LightEndData.FRACTION)
            {
                // FRACTION passes isFraction = true, so its value is multiplied by 100 to become a
                // percent.
                ConvertLitghtEndsPERCENTorFRACTION(m_AssayData.LightEndData.FRACTION, true);
            }

        }
        /// <summary>
        /// Converts COMPOSITION to the HYSYS basis implied by the first letters of the RATE
        /// qualifier and the composition basis, and chooses HysysBasis. It then derives the
        /// light-ends percent of the stream through CacuLightEndsPercentWithRate.
        /// </summary>
        private void ConvertLitghtEndsRate()
        {
            // Without both a rate and a composition, LightEndData is left unchanged.
            if (null == m_AssayData.LightEndData.RATE || null == m_AssayData.LightEndData.COMPOSITION)
            {
                return;
            }
            // The composition unit comes from UnitConverter for the FRACTION class and the
            // composition basis. Each value is then converted in place to an empty target unit
            // before the case analysis below.
            m_AssayData.LightEndData.COMPOSITIONUnit = UnitConverter.GetHysysUnit(Common.UnitClassEnum.FRACTION,
                string.Empty, m_AssayData.LightEndData.COMPOSITIONBasis);
            for (int i = 0; i < m_AssayData.LightEndData.COMPOSITION.Count; i++)
            {
                // Looping by index over a copied key list lets each key's value be replaced in
                // place.
                int iKeyp2 = m_AssayData.LightEndData.COMPOSITION.Keys.ToList()[i];
                DoubleValue temp = new DoubleValue(m_AssayData.LightEndData.COMPOSITIONUnit, m_AssayData.LightEndData.COMPOSITION[iKeyp2]);
                DoubleValue newValue = HYSYSUOMMap.GetConvertedValue(UnitClassEnum.FRACTION, temp, "",
                        m_AssayData.LightEndData.COMPOSITIONBasis);
                m_AssayData.LightEndData.COMPOSITION[iKeyp2] = (double)newValue.Value;
            }
            Dictionary<int, double> HysysComposition = new Dictionary<int, double>();
            // Qualifiers are compared only by their first letter. When rate and composition share
            // the same letter (L, V, G, M or W), values are just converted to the HYSYS default
            // fraction unit, with no density or molecular-weight factor.
            if (m_AssayData.LightEndData.RATE.Qualifier.StartsWith("L") &&
                m_AssayData.LightEndData.COMPOSITIONBasis.StartsWith("L") ||
                m_AssayData.LightEndData.RATE.Qualifier.StartsWith("V") &&
                m_AssayData.LightEndData.COMPOSITIONBasis.StartsWith("V") ||
                m_AssayData.LightEndData.RATE.Qualifier.StartsWith("G") &&
                m_AssayData.LightEndData.COMPOSITIONBasis.StartsWith("G")||
                m_AssayData.LightEndData.RATE.Qualifier.StartsWith("M") &&
                m_AssayData.LightEndData.COMPOSITIONBasis.StartsWith("M") ||
                m_AssayData.LightEndData.RATE.Qualifier.StartsWith("W") &&
                m_AssayData.LightEndData.COMPOSITIONBasis.StartsWith("W"))

            {
                 foreach (KeyValuePair<int, double> c in m_AssayData.LightEndData.COMPOSITION)
                {
                    DoubleValue temp = new DoubleValue(m_AssayData.LightEndData.COMPOSITIONUnit, c.Value);
                    string hysysUnit = HYSYSUOMMap.GetDefault(UnitClassEnum.FRACTION,
                        m_AssayData.LightEndData.COMPOSITIONBasis).Unit;
                    temp =  HYSYSUOMMap.GetConvertedValue(UnitClassEnum.FRACTION, temp, hysysUnit,
                        m_AssayData.LightEndData.COMPOSITIONBasis);
                    HysysComposition.Add(c.Key, (double)temp.Value);

                }
                // Mapping used in the matching case: M gives MassFraction; L, G or V give
                // LiquidVolumeFraction; W gives LiquidVolume.
                if (m_AssayData.LightEndData.RATE.Qualifier.StartsWith("M"))
                {
                    m_AssayData.LightEndData.HysysBasis = HYSYSObjects.HYSYSComponent.LightEndsBasis.MassFraction;
                }
                else if (m_AssayData.LightEndData.RATE.Qualifier.StartsWith("L") ||
                    m_AssayData.LightEndData.RATE.Qualifier.StartsWith("G") ||
                    m_AssayData.LightEndData.RATE.Qualifier.StartsWith("V"))
                {
                    m_AssayData.LightEndData.HysysBasis = HYSYSObjects.HYSYSComponent.LightEndsBasis.LiquidVolumeFraction;
                }
                else if (m_AssayData.LightEndData.RATE.Qualifier.StartsWith("W"))
                {
                    m_AssayData.LightEndData.HysysBasis = HYSYSObjects.HYSYSComponent.LightEndsBasis.LiquidVolume;
                }

            }
            else if (m_AssayData.LightEndData.RATE.Qualifier.StartsWith("L")
                && m_AssayData.LightEndData.COMPOSITIONBasis.StartsWith("M")) //Molar
            {

                // L rate with M composition: each value becomes value × molecular weight /
                // standard liquid density. For example, 0.1 × 44 / 500 = 0.0088. Components
                // GetHysysComponent cannot find are left out.
                m_AssayData.LightEndData.HysysBasis = HYSYSObjects.HYSYSComponent.LightEndsBasis.LiquidVolumeFraction;
                foreach (KeyValuePair<int, double> c in m_AssayData.LightEndData.COMPOSITION)
                {
                    Aspentech.HYSYS.Component hysysComponent = GetHysysComponent(c.Key);
                    if (null != hysysComponent)
                    {
                        DoubleValue temp = new DoubleValue(m_AssayData.LightEndData.COMPOSITIONUnit, c.Value);
                        string hysysUnit = HYSYSUOMMap.GetDefault(UnitClassEnum.FRACTION,
                            m_AssayData.LightEndData.COMPOSITIONBasis).Unit;
                        temp = HYSYSUOMMap.GetConvertedValue(UnitClassEnum.FRACTION, temp, hysysUnit,
                            m_AssayData.LightEndData.COMPOSITIONBasis);
                        double values = temp.Value * hysysComponent.MolecularWeightValue / hysysComponent.StdLiquidDensityValue;
                        HysysComposition.Add(c.Key, values);
                    }
                }
            }
            
            else if (m_AssayData.LightEndData.RATE.Qualifier.StartsWith("L")&& m_AssayData.LightEndData.COMPOSITIONBasis.StartsWith("W")) 
            {
                // L rate with W composition: each value is divided by the component's standard
                // liquid density.
                m_AssayData.LightEndData.HysysBasis = HYSYSObjects.HYSYSComponent.LightEndsBasis.LiquidVolumeFraction;
                foreach (KeyValuePair<int, double> c in m_AssayData.LightEndData.COMPOSITION)
                {
                    Aspentech.HYSYS.Component hysysComponent = GetHysysComponent(c.Key);
                    if (null != hysysComponent)
                    {                        
                        DoubleValue temp = new DoubleValue(m_AssayData.LightEndData.COMPOSITIONUnit, c.Value);
                        string hysysUnit = HYSYSUOMMap.GetDefault(UnitClassEnum.FRACTION,
                            m_AssayData.LightEndData.COMPOSITIONBasis).Unit;
                        temp = HYSYSUOMMap.GetConvertedValue(UnitClassEnum.FRACTION, temp, hysysUnit,
                            m_AssayData.LightEndData.COMPOSITIONBasis);
                        double values = temp.Value / hysysComponent.StdLiquidDensityValue;
                        HysysComposition.Add(c.Key, values);
                    }
                }
            }
            else if (m_AssayData.LightEndData.RATE.Qualifier.StartsWith("W") &&
                m_AssayData.LightEndData.COMPOSITIONBasis.StartsWith("M"))
            {
                // W rate with M composition: each value is multiplied by the component's molecular
                // weight, and the basis becomes LiquidVolume.
                m_AssayData.LightEndData.HysysBasis = HYSYSObjects.HYSYSComponent.LightEndsBasis.LiquidVolume;
                foreach (KeyValuePair<int, double> c in m_AssayData.LightEndData.COMPOSITION)
                {
                    Aspentech.HYSYS.Component hysysComponent = GetHysysComponent(c.Key);
                    if (null != hysysComponent)
                    {
                        DoubleValue temp = new DoubleValue(m_AssayData.LightEndData.COMPOSITIONUnit, c.Value);
                        string hysysUnit = HYSYSUOMMap.GetDefault(UnitClassEnum.FRACTION,
                            m_AssayData.LightEndData.COMPOSITIONBasis).Unit;
                        temp = HYSYSUOMMap.GetConvertedValue(UnitClassEnum.FRACTION, temp, hysysUnit,
                            m_AssayData.LightEndData.COMPOSITIONBasis);
                        double values = temp.Value * hysysComponent.MolecularWeightValue;
                        HysysComposition.Add(c.Key, values);
                    }
                }
            }
            else
            {
                // W rate with L, G or V composition: each value is multiplied by the standard
                // liquid density.
                if (m_AssayData.LightEndData.RATE.Qualifier.StartsWith("W") &&
                    (m_AssayData.LightEndData.COMPOSITIONBasis.StartsWith("L") ||
                    m_AssayData.LightEndData.COMPOSITIONBasis.StartsWith("G") ||
                    m_AssayData.LightEndData.COMPOSITIONBasis.StartsWith("V")))
                {
                    m_AssayData.LightEndData.HysysBasis = HYSYSObjects.HYSYSComponent.LightEndsBasis.LiquidVolume;
                    foreach (KeyValuePair<int, double> c in m_AssayData.LightEndData.COMPOSITION)
                    {
                        Aspentech.HYSYS.Component hysysComponent = GetHysysComponent(c.Key);
                        if (null != hysysComponent)
                        {
                            DoubleValue temp = new DoubleValue(m_AssayData.LightEndData.COMPOSITIONUnit, c.Value);
                            string hysysUnit = HYSYSUOMMap.GetDefault(UnitClassEnum.FRACTION,
                                m_AssayData.LightEndData.COMPOSITIONBasis).Unit;
                            temp = HYSYSUOMMap.GetConvertedValue(UnitClassEnum.FRACTION, temp, hysysUnit,
                                m_AssayData.LightEndData.COMPOSITIONBasis);
                            double values = temp.Value * hysysComponent.StdLiquidDensityValue;
                            HysysComposition.Add(c.Key, values);
                        }
                    }
                }
                else if (m_AssayData.LightEndData.RATE.Qualifier.StartsWith("M") &&
                    m_AssayData.LightEndData.COMPOSITIONBasis.StartsWith("W"))
                {
                    // M rate with W composition: each value is divided by the molecular weight,
                    // and the basis becomes MassFraction.
                    m_AssayData.LightEndData.HysysBasis = HYSYSObjects.HYSYSComponent.LightEndsBasis.MassFraction;
                    foreach (KeyValuePair<int, double> c in m_AssayData.LightEndData.COMPOSITION)
                    {
                        Aspentech.HYSYS.Component hysysComponent = GetHysysComponent(c.Key);
                        if (null != hysysComponent)
                        {
                            DoubleValue temp = new DoubleValue(m_AssayData.LightEndData.COMPOSITIONUnit, c.Value);
                            string hysysUnit = HYSYSUOMMap.GetDefault(UnitClassEnum.FRACTION,
                                m_AssayData.LightEndData.COMPOSITIONBasis).Unit;
                            temp = HYSYSUOMMap.GetConvertedValue(UnitClassEnum.FRACTION, temp, hysysUnit,
                                m_AssayData.LightEndData.COMPOSITIONBasis);
                            double values = temp.Value / hysysComponent.MolecularWeightValue;
                            HysysComposition.Add(c.Key, values);
                        }
                    }
                }
                else if (m_AssayData.LightEndData.RATE.Qualifier.StartsWith("M"))
                {
                    // M rate with L or V composition: value × density / molecular weight. An M
                    // rate with any other composition letter, or a rate letter not handled above,
                    // adds nothing, so the composition stays empty.
                    if (m_AssayData.LightEndData.COMPOSITIONBasis.StartsWith("L") ||
                        m_AssayData.LightEndData.COMPOSITIONBasis.StartsWith("V"))
                    {
                        m_AssayData.LightEndData.HysysBasis = HYSYSObjects.HYSYSComponent.LightEndsBasis.MassFraction;
                        foreach (KeyValuePair<int, double> c in m_AssayData.LightEndData.COMPOSITION)
                        {
                            Aspentech.HYSYS.Component hysysComponent = GetHysysComponent(c.Key);
                            if (null != hysysComponent)
                            {
                                DoubleValue temp = new DoubleValue(m_AssayData.LightEndData.COMPOSITIONUnit, c.Value);
                                string hysysUnit = HYSYSUOMMap.GetDefault(UnitClassEnum.FRACTION,
                                    m_AssayData.LightEndData.COMPOSITIONBasis).Unit;
                                temp = HYSYSUOMMap.GetConvertedValue(UnitClassEnum.FRACTION, temp, hysysUnit,
                                    m_AssayData.LightEndData.COMPOSITIONBasis);
                                double values = temp.Value * hysysComponent.StdLiquidDensityValue/hysysComponent.MolecularWeightValue;
                                HysysComposition.Add(c.Key, values);
                            }
                        }
                    }
                }
            }
           
            // Stored even when empty. Whether the data counts as converted depends only on the
            // percent computed next.
            m_AssayData.LightEndData.HyssyComposition = HysysComposition;
            // A positive percent marks the data converted and stores it. Otherwise the flag is
            // cleared and HysysPercent becomes -1, which makes SetLightendsData log a warning and
            // skip writing.
            double percent = CacuLightEndsPercentWithRate();
            if (percent > 0)
            {
                m_AssayData.LightEndData.LightEndsIsConverted = true;
                m_AssayData.LightEndData.HysysPercent = percent;
            }
            else
            {
                m_AssayData.LightEndData.LightEndsIsConverted = false;
                m_AssayData.LightEndData.HysysPercent = -1;
            }
      
        }
        /// <summary>
        /// Returns the light-ends rate as a percent of the owning stream's rate, adjusted by the
        /// assay's bulk density and molecular weight when the two rates use different bases.
        /// Returns -1 when the rate or composition is missing, the stream is not found or the
        /// density is not positive. It also stays -1 for unhandled basis pairs, or when a needed
        /// molecular weight is not positive.
        /// </summary>
        private double CacuLightEndsPercentWithRate()
        {
            double dPercent = -1;
            if (null == m_AssayData.LightEndData.RATE || null == m_AssayData.LightEndData.COMPOSITION)
            {
                return -1;
            }
            // The stream is found by name among the streams in the global map under
            // Categories.Stream. The first match is used, and it must be an AssayStream.
            P2Stream p2Stream = P2BaseObject.g_Map[Categories.Stream] as P2Stream;
            P2Stream.AssayStream p2AssayStream = null;
            foreach(P2Stream.BaseStream bs in p2Stream.Streams)
            {
                if(bs.Stream == m_AssayData.LightEndData.StreamName)
                {
                    p2AssayStream = bs as P2Stream.AssayStream;
                    break;
                }
            }
            if (null == p2AssayStream)
            {
                return -1;
            }

            double totalMW = 0.0;
            double TotalDensity = 0.0;
            // The four distillation branches do the same work and differ only in the HYSYS assay
            // interface they cast to. Each looks the assay up by AssayName.
            if(m_AssayData.DistillationType== DistillationTypeEnum.TBP)
            {
                Aspentech.HYSYS.AssayTBP hyassay = m_OilManager.Assays[m_AssayData.AssayName] as Aspentech.HYSYS.AssayTBP;
               
                // Bulk values come from the executed assay. When density is not positive, it falls
                // back to the sum of working-curve density × moles value; for example, [800, 900]
                // with [0.4, 0.6] gives 320 + 540 = 860.
                TotalDensity = hyassay.BulkMassDensity.Value;
                totalMW = hyassay.BulkMolecularWeight.Value;

                if (TotalDensity <=0)
                {
                    double[] dCurve = (double[])hyassay.WorkingCurveMassDensity.Values;
                    double[] dMoles = (double[])hyassay.WorkingCurveMolesValue;
                    if(null != dCurve && dCurve.Length !=0)
                    {
                        double totalValue = 0;
                        for (int i = 0; i < dCurve.Length; i++)
                        {
                            totalValue += dCurve[i] * dMoles[i];
                        }
                        TotalDensity = totalValue;
                    } 
                }

                // Same fallback for molecular weight: [100, 200] with moles [0.4, 0.6] gives 40 +
                // 120 = 160.
                if (totalMW <= 0)
                {
                    double[] dMWCurve = (double[])hyassay.WorkingCurveMW.Values;
                    double[] dMoles = (double[])hyassay.WorkingCurveMolesValue;
                    if(null !=dMWCurve && dMWCurve.Length !=0)
                    {
                        double totalValue = 0;
                        for (int i = 0; i < dMWCurve.Length; i++)
                        {
                            totalValue += dMWCurve[i] * dMoles[i];
                        }
                        totalMW = totalValue;
                    }
                }

            }
            else if (m_AssayData.DistillationType == DistillationTypeEnum.D86)
            {
                // D86 branch: the same bulk-value reads and curve fallbacks as the TBP branch.
                Aspentech.HYSYS.AssayD86 hyassay = m_OilManager.Assays[m_AssayData.AssayName] as Aspentech.HYSYS.AssayD86;
                TotalDensity = hyassay.BulkMassDensity.Value;
                totalMW = hyassay.BulkMolecularWeight.Value;
                if (TotalDensity <= 0)
                {
                    double[] dCurve = (double[])hyassay.WorkingCurveMassDensity.Values;
                    double[] dMoles = (double[])hyassay.WorkingCurveMolesValue;
                    if (null != dCurve && dCurve.Length != 0)
                    {
                        double totalValue = 0;
                        for (int i = 0; i < dCurve.Length; i++)
                        {
                            totalValue += dCurve[i] * dMoles[i];
                        }
                        TotalDensity = totalValue;
                    }
                }
                if (totalMW <= 0)
                {
                    double[] dMWCurve = (double[])hyassay.WorkingCurveMW.Values;
                    double[] dMoles = (double[])hyassay.WorkingCurveMolesValue;
                    if (null != dMWCurve && dMWCurve.Length != 0)
                    {
                        double totalValue = 0;
                        for (int i = 0; i < dMWCurve.Length; i++)
                        {
                            totalValue += dMWCurve[i] * dMoles[i];
                        }
                        totalMW = totalValue;
                    }
                }
            }
            else if (m_AssayData.DistillationType == DistillationTypeEnum.D1160)
            {
                Aspentech.HYSYS.AssayD86_D1160 hyassay = m_OilManager.Assays[m_AssayData.AssayName] as Aspentech.HYSYS.AssayD86_D1160;
                TotalDensity = hyassay.BulkMassDensity.Value;
                totalMW = hyassay.BulkMolecularWeight.Value;
                if (TotalDensity <= 0)
                {
                    double[] dCurve = (double[])hyassay.WorkingCurveMassDensity.Values;
                    double[] dMoles = (double[])hyassay.WorkingCurveMolesValue;
                    if (null != dCurve && dCurve.Length != 0)
                    {
                        double totalValue = 0;
                        for (int i = 0; i < dCurve.Length; i++)
                        {
                            totalValue += dCurve[i] * dMoles[i];
                        }
                        TotalDensity = totalValue;
                    }
                }
                if (totalMW <= 0)
                {
                    double[] dMWCurve = (double[])hyassay.WorkingCurveMW.Values;
                    double[] dMoles = (double[])hyassay.WorkingCurveMolesValue;
                    if (null != dMWCurve && dMWCurve.Length != 0)
                    {
                        double totalValue = 0;
                        for (int i = 0; i < dMWCurve.Length; i++)
                        {
                            totalValue += dMWCurve[i] * dMoles[i];
                        }
                        totalMW = totalValue;
                    }
                }

            }
            else if (m_AssayData.DistillationType == DistillationTypeEnum.D2887_GAS_OIL)
            {
                Aspentech.HYSYS.AssayASTM_D2887 hyassay = m_OilManager.Assays[m_AssayData.AssayName] as Aspentech.HYSYS.AssayASTM_D2887;
                TotalDensity = hyassay.BulkMassDensity.Value;
                totalMW = hyassay.BulkMolecularWeight.Value;
                if (TotalDensity <= 0)
                {
                    double[] dCurve = (double[])hyassay.WorkingCurveMassDensity.Values;
                    double[] dMoles = (double[])hyassay.WorkingCurveMolesValue;
                    if (null != dCurve && dCurve.Length != 0)
                    {
                        double totalValue = 0;
                        for (int i = 0; i < dCurve.Length; i++)
                        {
                            totalValue += dCurve[i] * dMoles[i];
                        }
                        TotalDensity = totalValue;
                    }
                }
                if (totalMW <= 0)
                {
                    double[] dMWCurve = (double[])hyassay.WorkingCurveMW.Values;
                    double[] dMoles = (double[])hyassay.WorkingCurveMolesValue;
                    if (null != dMWCurve && dMWCurve.Length != 0)
                    {
                        double totalValue = 0;
                        for (int i = 0; i < dMWCurve.Length; i++)
                        {
                            totalValue += dMWCurve[i] * dMoles[i];
                        }
                        totalMW = totalValue;
                    }
                }
            }
            // A non-positive density returns -1 even for same-basis pairs whose formula below does
            // not use density.
            if (TotalDensity <= 0)
            {
                return -1;
            }


            // The light-ends rate and the stream rate are each converted by
            // UnitConverter.GetHysysValue and then to the HYSYS default fraction unit of their own
            // qualifier before the ratio is taken.
            QualifierValue q = m_AssayData.LightEndData.RATE;
            TypeUnitValue temp = P2Objects.UnitConverter.GetHysysValue(UnitClassEnum.FRACTION, q.GetValueAsDouble(), "", m_AssayData.LightEndData.RATE.Qualifier);
            TypeUnitValue valueStream = P2Objects.UnitConverter.GetHysysValue(UnitClassEnum.FRACTION, p2AssayStream.Rate.Value, p2AssayStream.Rate.Unit, p2AssayStream.Rate.Type);
            DoubleValue convertedValue = new DoubleValue(temp.Unit, temp.Value);
            DoubleValue convertedValueStream = new DoubleValue(valueStream.Unit, valueStream.Value);
            string unit = HYSYSUOMMap.GetDefault(UnitClassEnum.FRACTION, m_AssayData.LightEndData.RATE.Qualifier).Unit;
            convertedValue = HYSYSUOMMap.GetConvertedValue(UnitClassEnum.FRACTION, convertedValue, unit, m_AssayData.LightEndData.RATE.Qualifier);
            unit = HYSYSUOMMap.GetDefault(UnitClassEnum.FRACTION, p2AssayStream.Rate.Type).Unit;
            convertedValueStream = HYSYSUOMMap.GetConvertedValue(UnitClassEnum.FRACTION, convertedValueStream, unit, p2AssayStream.Rate.Type);
            // The stream rate must be positive because it is the divisor in every formula below.
            if (null != convertedValue && null != convertedValueStream && convertedValueStream.Value >0)
            {
                // Same first letter on both sides: a plain ratio. For example, 5 / 100 × 100 = 5
                // percent.
                if (q.Qualifier.StartsWith("W") && p2AssayStream.Rate.Type.StartsWith("W")
                ||q.Qualifier.StartsWith("L") && p2AssayStream.Rate.Type.StartsWith("L")
                || q.Qualifier.StartsWith("V") && p2AssayStream.Rate.Type.StartsWith("V")
                || q.Qualifier.StartsWith("G") && p2AssayStream.Rate.Type.StartsWith("G")
                || q.Qualifier.StartsWith("M") && p2AssayStream.Rate.Type.StartsWith("M"))
                {
                    dPercent = (double)convertedValue.Value / (double)convertedValueStream.Value*100.0;
                }
                else if (m_AssayData.LightEndData.RATE.Qualifier.StartsWith("L") && p2AssayStream.Rate.Type.StartsWith("M"))
                {
                    // L light ends against an M stream: ratio × density / molecular weight × 100.
                    // With ratio 0.05, density 860 and molecular weight 160, this gives 26.875.
                    if(totalMW >0)
                    {
                        dPercent = ((double)convertedValue.Value / (double)convertedValueStream.Value) * TotalDensity / totalMW * 100.0;
                    }
                                       
                }
                
                else if (m_AssayData.LightEndData.RATE.Qualifier.StartsWith("L") && p2AssayStream.Rate.Type.StartsWith("W"))
                {

                    // L light ends against a W stream: ratio × density × 100.
                    dPercent = ((double)convertedValue.Value / (double)convertedValueStream.Value)
                        * TotalDensity * 100.0;
                   
                }
                else if (m_AssayData.LightEndData.RATE.Qualifier.StartsWith("W") && p2AssayStream.Rate.Type.StartsWith("M"))
                {
                    // W light ends against an M stream: ratio / molecular weight × 100.
                    if (totalMW > 0)
                    {
                        dPercent = (double)convertedValue.Value / (double)convertedValueStream.Value / totalMW * 100.0;
                    }                 
                   
                }
                else
                {
                    if (m_AssayData.LightEndData.RATE.Qualifier.StartsWith("W")
                        && (p2AssayStream.Rate.Type.StartsWith("L")
                        || p2AssayStream.Rate.Type.StartsWith("L") || p2AssayStream.Rate.Type.StartsWith("G")
                        || p2AssayStream.Rate.Type.StartsWith("V")))
                    {
                        // W light ends against an L, G or V stream: ratio / density × 100.
                        dPercent = ((double)convertedValue.Value / (double)convertedValueStream.Value)
                           / TotalDensity * 100.0;
                      
                    }
                    else if (m_AssayData.LightEndData.RATE.Qualifier.StartsWith("M") && p2AssayStream.Rate.Type.StartsWith("W"))
                    {
                        if (totalMW > 0)
                        {
                            // M light ends against a W stream: ratio × molecular weight × 100,
                            // computed only when the molecular weight is positive.
                            dPercent = (double)convertedValue.Value / (double)convertedValueStream.Value * totalMW * 100.0;
                        }                    
                       
                    }
                    else if(m_AssayData.LightEndData.RATE.Qualifier.StartsWith("M"))
                    {
                        // M light ends against an L or V stream: ratio × molecular weight /
                        // density × 100. An M rate against a G stream leaves the result at -1.
                        if (p2AssayStream.Rate.Type.StartsWith("L") || p2AssayStream.Rate.Type.StartsWith("L")|| p2AssayStream.Rate.Type.StartsWith("V"))
                        {
                            if (totalMW > 0)
                            {
                                dPercent =
                                    (double)convertedValue.Value / (double)convertedValueStream.Value * totalMW/TotalDensity* 100.0;
                            }                                                       
                        }
                    }
                }
            }
            return dPercent;
        }        
        /// <summary>
        /// Turns COMPOSITION into fractions on a HYSYS basis chosen from the first letters of the
        /// given PERCENT or FRACTION qualifier and the composition basis. It then sets HysysPercent
        /// from that qualified value.
        /// </summary>
        private void ConvertLitghtEndsPERCENTorFRACTION(QualifierValue qulifiedInput, bool isFraction)
        {
            if (null == qulifiedInput || null == m_AssayData.LightEndData.COMPOSITION)
            {
                return;
            }
            // Set before the case analysis and cleared only in the final branch for unhandled
            // pairs.
            m_AssayData.LightEndData.LightEndsIsConverted = true;
            // The raw total is used only by the same-basis branch; the other branches sum their
            // converted values.
            double dTotall = 0;
            foreach(KeyValuePair<int,double> kp in m_AssayData.LightEndData.COMPOSITION)
            {
                dTotall += kp.Value;
            }
            Dictionary<int, double> HysysComposition = new Dictionary<int, double>();
            // Same basis (W, L or V on both sides): each value is divided by the raw total, so {1:
            // 2, 2: 3} gives 0.4 and 0.6. M with M is not in this list and falls through to the
            // final else.
            if ( qulifiedInput.Qualifier.StartsWith("W") && m_AssayData.LightEndData.COMPOSITIONBasis.StartsWith("W") ||
                qulifiedInput.Qualifier.StartsWith("L") && m_AssayData.LightEndData.COMPOSITIONBasis.StartsWith("L") ||
                qulifiedInput.Qualifier.StartsWith("V") && m_AssayData.LightEndData.COMPOSITIONBasis.StartsWith("V" ) )
            {
                foreach(KeyValuePair<int,double> kp in m_AssayData.LightEndData.COMPOSITION)
                {
                    HysysComposition.Add(kp.Key, kp.Value/dTotall);
                }
                // W gives WeightFraction; L or V gives LiquidMolarFraction.
                if (qulifiedInput.Qualifier.StartsWith("W"))
                {
                    m_AssayData.LightEndData.HysysBasis = HYSYSObjects.HYSYSComponent.LightEndsBasis.WeightFraction;
                }
                else if (qulifiedInput.Qualifier.StartsWith("L") || qulifiedInput.Qualifier.StartsWith("V"))
                {
                    m_AssayData.LightEndData.HysysBasis = HYSYSObjects.HYSYSComponent.LightEndsBasis.LiquidMolarFraction;
                }                                                            
            }
            else if (qulifiedInput.Qualifier.StartsWith("L") && m_AssayData.LightEndData.COMPOSITIONBasis.StartsWith("M")) 
            {
                // L with M composition: value × molecular weight / standard liquid density, then
                // divided by the sum. For example, converted values [0.2, 0.6] become 0.25 and
                // 0.75. Components not in the fluid package are left out before the sum, so the
                // remaining ones add up to 1.
                double dMolarTotal = 0;
                m_AssayData.LightEndData.HysysBasis = HYSYSObjects.HYSYSComponent.LightEndsBasis.LiquidMolarFraction;
                foreach (KeyValuePair<int, double> kp in m_AssayData.LightEndData.COMPOSITION)
                {
                    Aspentech.HYSYS.Component hysysComp = GetHysysComponent(kp.Key);
                    if (null != hysysComp)
                    {
                        double dvalue = kp.Value * hysysComp.MolecularWeightValue / hysysComp.StdLiquidDensityValue;
                        dMolarTotal += dvalue;
                        HysysComposition.Add(kp.Key, dvalue);
                    }
                }
                for(int i = 0;i < HysysComposition.Count;i++)
                {
                    int iKeyp2 = HysysComposition.Keys.ToList()[i];
                    // Normalizing happens only when the total is positive; otherwise the values
                    // stay as converted.
                    if (dMolarTotal > 0)
                    {
                        HysysComposition[iKeyp2] /= dMolarTotal;    
                    }
                    
                }
            }
            else if(qulifiedInput.Qualifier.StartsWith("L") && m_AssayData.LightEndData.COMPOSITIONBasis.StartsWith("W"))
            {
                // L with W composition: each value is divided by density, then normalized the same
                // way.
                m_AssayData.LightEndData.HysysBasis = HYSYSObjects.HYSYSComponent.LightEndsBasis.LiquidMolarFraction;
                double dTotal = 0;
                foreach (KeyValuePair<int, double> kp in m_AssayData.LightEndData.COMPOSITION)
                {
                    Aspentech.HYSYS.Component hysysComp = GetHysysComponent(kp.Key);
                    if (null != hysysComp)
                    {
                        double dvalue = kp.Value / hysysComp.StdLiquidDensityValue;
                        dTotal += dvalue;
                        HysysComposition.Add(kp.Key, dvalue);
                    }
                }
                for (int i = 0; i < HysysComposition.Count; i++)
                {
                    int iKeyp2 = HysysComposition.Keys.ToList()[i];
                    if (dTotal > 0)
                    {
                        HysysComposition[iKeyp2] /= dTotal;
                    }
                }

            }
            else if(qulifiedInput.Qualifier.StartsWith("W") && m_AssayData.LightEndData.COMPOSITIONBasis.StartsWith("M"))
            {
                // W with M composition: each value is multiplied by molecular weight, normalized,
                // and the basis becomes WeightFraction.
                m_AssayData.LightEndData.HysysBasis = HYSYSObjects.HYSYSComponent.LightEndsBasis.WeightFraction;
                double dTotal = 0;
                foreach (KeyValuePair<int, double> kp in m_AssayData.LightEndData.COMPOSITION)
                {
                    Aspentech.HYSYS.Component hysysComp = GetHysysComponent(kp.Key);
                    if (null != hysysComp)
                    {
                        double dvalue =kp.Value*hysysComp.MolecularWeightValue;
                        dTotal += dvalue;
                        HysysComposition.Add(kp.Key, dvalue);
                    }
                }
                for (int i = 0; i < HysysComposition.Count; i++)
                {
                    int iKeyp2 = HysysComposition.Keys.ToList()[i];
                    if (dTotal > 0)
                    {
                        HysysComposition[iKeyp2] /= dTotal;
                    }
                }
            }
            else 
            {
                if (qulifiedInput.Qualifier.StartsWith("W") && 
                    (m_AssayData.LightEndData.COMPOSITIONBasis.StartsWith("L") ||
                    m_AssayData.LightEndData.COMPOSITIONBasis.StartsWith("L") || m_AssayData.LightEndData.COMPOSITIONBasis.StartsWith("V")))
                {
                    // W with L or V composition: each value is multiplied by density, normalized,
                    // and the basis becomes WeightFraction.
                    m_AssayData.LightEndData.HysysBasis = HYSYSObjects.HYSYSComponent.LightEndsBasis.WeightFraction;
                    double dtotal = 0;
                    foreach (KeyValuePair<int, double> kp in m_AssayData.LightEndData.COMPOSITION)
                    {
                        Aspentech.HYSYS.Component hysysComp = GetHysysComponent(kp.Key);
                        if (null != hysysComp)
                        {
                            double dvalue = kp.Value * hysysComp.StdLiquidDensityValue ;
                            dtotal += dvalue;
                            HysysComposition.Add(kp.Key, dvalue);
                        }
                    }
                    for (int i = 0; i < HysysComposition.Count; i++)
                    {
                        int iKeyp2 = HysysComposition.Keys.ToList()[i];
                        if (dtotal > 0)
                        {
                            HysysComposition[iKeyp2] /= dtotal;
                        }
                    }
                }
                else
                {
                    // Any other pair leaves the composition empty and clears the flag, so
                    // SetLightendsData logs a warning and writes nothing.
                    m_AssayData.LightEndData.LightEndsIsConverted = false;
                }                   
            }
            // Stored in every branch, including the empty result of an unhandled pair.
            m_AssayData.LightEndData.HyssyComposition = HysysComposition;
            // A fraction of 0.05 becomes 5, while a percent of 5 stays 5. SetLightendsData writes
            // this value to ":Index.207" and, without a RATE, scales each fraction by it.
            if(isFraction)
            {
                m_AssayData.LightEndData.HysysPercent = qulifiedInput.GetValueAsDouble() * 100;
            }
            else
            {
                m_AssayData.LightEndData.HysysPercent = qulifiedInput.GetValueAsDouble();
            }

        }
        /// <summary>
        /// Maps a P2 component index to its HYSYS name and returns the fluid-package component only
        /// on an exact name match, otherwise null. The density and molecular-weight branches drop
        /// any component it cannot find; the same-basis branches keep every key and leave placement
        /// to GetHysysCompIndex.
        /// </summary>
        private Aspentech.HYSYS.Component GetHysysComponent(int p2CompIndex)
        {
            string name = P2Component.GetHYSYSCompName(p2CompIndex);
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }          
            if ((((Aspentech.HYSYS._SimulationCase)m_SimCase).Flowsheet.FluidPackage.ComponentList.Components.Names as string[]).Contains(name))
            {
                return (((Aspentech.HYSYS._SimulationCase)m_SimCase).Flowsheet.FluidPackage.ComponentList.Components[name] as Aspentech.HYSYS.Component);
            }
            return null;           
        }
        /// <summary>
        /// Finds a component's position in the fluid-package list by trying the exact name, then
        /// the name with "*" appended, then the name from P2Component.GetPlusCompNameFromHYSYS.
        /// Returns -1 when none match, and SetLightendsData skips such components.
        /// </summary>
        private int GetHysysCompIndex(int p2index)
        {
            string name = P2Component.GetHYSYSCompName(p2index);
            int index = -1;

            string[] compNames = (string[])((Aspentech.HYSYS._SimulationCase)m_SimCase).Flowsheet.FluidPackage.ComponentList.Components.Names;            
            if (compNames.Contains(name))
            {
                index = ((Aspentech.HYSYS._SimulationCase)m_SimCase).Flowsheet.FluidPackage.ComponentList.Components.index[name];
            }
            else if (compNames.Contains(name + "*"))
            {
                index = ((Aspentech.HYSYS._SimulationCase)m_SimCase).Flowsheet.FluidPackage.ComponentList.Components.index[name + "*"];
            }
            else
            {
                string curvename = P2Component.GetPlusCompNameFromHYSYS(name);
                if (compNames.Contains(curvename))
                {
                    index = ((Aspentech.HYSYS._SimulationCase)m_SimCase).Flowsheet.FluidPackage.ComponentList.Components.index[curvename];
                }
            }
            return index;
        }
        
    

        /// <summary>
        /// Writes the bulk density or Watson K value and, when present, the density curve as a
        /// modal table.
        /// </summary>
        private void SetDensityCurveData()
        {
            // With the Watson K flag, the BulkMassDensity value goes to ":WatsonK.200" as a plain
            // number without a unit. Otherwise it goes to ":StdLiqMassDen.200" in its own unit.
            // Nothing is written when BulkMassDensity is null.
            if (m_AssayData.IsWATSONK && null != m_AssayData.BulkMassDensity)
            {
                m_InterRealVal = m_BdAssay.get_BackDoorVariable(":WatsonK.200").Variable as Aspentech.HYSYS.InternalRealVariable;
                m_InterRealVal.Value = m_AssayData.BulkMassDensity.Value;
                CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);

            }
            else if (null != m_AssayData.BulkMassDensity)
            {   m_InterRealVal = null;           
                m_InterRealVal = m_BdAssay.get_BackDoorVariable(":StdLiqMassDen.200").Variable as Aspentech.HYSYS.InternalRealVariable;
                m_InterRealVal.SetValue(m_AssayData.BulkMassDensity.Value, m_AssayData.BulkMassDensity.Unit);
                CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
               
            }
            

            // The curve needs at least two percentages, and it is never written for Watson K
            // input.
            if ( null == m_AssayData.DensityPercent || m_AssayData.DensityPercent.Length < 2)
            {
                return;
            }
            if (m_AssayData.IsWATSONK)
            {
                return;
            }

            // ":Selection.205" and ":Selection.207" are both set to 2 before the modal input
            // opens.
            m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Selection.205").Variable as Aspentech.HYSYS.InternalRealVariable;
            m_InterRealVal.Value = 2;
            CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);

            m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Selection.207").Variable as Aspentech.HYSYS.InternalRealVariable;
            m_InterRealVal.Value = 2;
            CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);

            m_BdAssay.SendBackDoorMessage("InitModalAssayInput");
            if (m_AssayData.DensityPercent != null && m_AssayData.DensityPercent.Length >= 2)
            {
                for (int i = 0; i < m_AssayData.DensityPercent.Length; i++)
                {
                    m_InterRealVal = m_BdAssay.get_BackDoorVariable(":ExtraData.230." + i.ToString()).Variable as Aspentech.HYSYS.InternalRealVariable;
                    m_InterRealVal.Value = m_AssayData.DensityPercent[i];
                    CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
                }
            }
            // Density values use the unit "API" when the bulk density unit starts with "API", and
            // the bulk unit itself otherwise. The curve therefore takes its unit from
            // BulkMassDensity.
            if (m_AssayData.DensityValues != null && m_AssayData.DensityValues.Length >= 2)
            {
                // A failure while writing any value is logged with its stack trace. The remaining
                // points are skipped, but the modal input is still submitted below.
                try
                {
                    for (int i = 0; i < m_AssayData.DensityValues.Length; i++)
                    {
                        m_InterRealVal = m_BdAssay.get_BackDoorVariable(":ExtraData.231." + i.ToString()).Variable as Aspentech.HYSYS.InternalRealVariable;
                        if (m_AssayData.BulkMassDensity.Unit.StartsWith("API"))
                        {
                            m_InterRealVal.SetValue(m_AssayData.DensityValues[i], "API");
                        }
                        else
                        {
                            m_InterRealVal.SetValue(m_AssayData.DensityValues[i], m_AssayData.BulkMassDensity.Unit);
                        }
                        CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
                    }
                }
                catch(Exception e)
                {
                    DebugPrint.OutputDebugString(DebugLevel.DEVELOPER, WarningLevel.HIGH, 
                        string.Format(P2Globalization.GetString("SetAssayDataOfDensityFailed"), e.StackTrace));
                }
               
            }
            // Sent even after the catch above, so the modal input opened for this curve is always
            // closed.
            m_BdAssay.SendBackDoorMessage("SubmitModalAssayInput");
        }
        /// <summary>
        /// Writes the average molecular weight and, when enough points exist, the molecular-weight
        /// curve.
        /// </summary>
        private void SetMWData()
        {
            // An average of 0 is treated as absent and is not written.
            if (m_AssayData.MWAverage != 0)
            {
                m_InterRealVal = m_BdAssay.get_BackDoorVariable(":MoleWeight.200").Variable as Aspentech.HYSYS.InternalRealVariable;
                m_InterRealVal.Value = m_AssayData.MWAverage;
                CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
            }
            // The curve needs more than two points; the distillation and density curves accept
            // two.
            if (null == m_AssayData.MWData || m_AssayData.MWData.Count <= 2)
            {
                return;
            }
            // ":Selection.204" is set to 2 and ":Selection.207" to 1 before the modal input opens.
            m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Selection.204").Variable as Aspentech.HYSYS.InternalRealVariable;
            m_InterRealVal.Value = 2;
            CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);

            m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Selection.207").Variable as Aspentech.HYSYS.InternalRealVariable;
            m_InterRealVal.Value = 1;
            CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);

           
            m_BdAssay.SendBackDoorMessage("InitModalAssayInput");
            // Starts at -1 and is incremented before use, so the first entry goes to slot .0. Keys
            // go to ":ExtraData.230.i" and values to ":ExtraData.231.i", with a null unit.
            int iMDataIndex = -1;
            foreach (KeyValuePair<double, double> de in m_AssayData.MWData)
            {
                iMDataIndex++;   
                m_InterRealVal = m_BdAssay.get_BackDoorVariable(":ExtraData.230." + iMDataIndex.ToString()).Variable as Aspentech.HYSYS.InternalRealVariable;
                m_InterRealVal.Value = de.Key;
                CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
                m_InterRealVal = m_BdAssay.get_BackDoorVariable(":ExtraData.231." + iMDataIndex.ToString()).Variable as Aspentech.HYSYS.InternalRealVariable;
                m_InterRealVal.SetValue(de.Value, null);
                CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
            }
            m_BdAssay.SendBackDoorMessage("SubmitModalAssayInput");
        }
        /// <summary>
        /// Writes kinematic viscosity reference temperatures, averages and up to two viscosity
        /// tables.
        /// </summary>
        private void SetKivs()
        {
            if (null == m_AssayData.KVIS)
            {
                return;
            }
            // ":Selection.207" is set to 6 and ":Selection.243" to 2 whenever KVIS is present,
            // before any temperature or average.
            m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Selection.207").Variable as Aspentech.HYSYS.InternalRealVariable;
            m_InterRealVal.Value = 6;
            CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
            m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Selection.243").Variable as Aspentech.HYSYS.InternalRealVariable;
            m_InterRealVal.Value = 2;
            CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
            // Temp1, Temp2, Average1 and Average2 are each written only if present, each in its
            // own unit.
            if (null != m_AssayData.KVIS.Temp1)
            {
                m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Temperature.200").Variable as Aspentech.HYSYS.InternalRealVariable;
                m_InterRealVal.SetValue(m_AssayData.KVIS.Temp1.Value, m_AssayData.KVIS.Temp1.Unit);
                CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
            }
            if (null != m_AssayData.KVIS.Temp2)
            {
                m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Temperature.201").Variable as Aspentech.HYSYS.InternalRealVariable;
                m_InterRealVal.SetValue(m_AssayData.KVIS.Temp2.Value, m_AssayData.KVIS.Temp2.Unit);
                CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
            }
            if (null != m_AssayData.KVIS.Average1)
            {
                m_InterRealVal = m_BdAssay.get_BackDoorVariable(":ExtraData.201").Variable as Aspentech.HYSYS.InternalRealVariable;
                m_InterRealVal.SetValue(m_AssayData.KVIS.Average1.Value, m_AssayData.KVIS.Average1.Unit);
                CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
            }
            if (null != m_AssayData.KVIS.Average2)
            {
                m_InterRealVal = m_BdAssay.get_BackDoorVariable(":ExtraData.202").Variable as Aspentech.HYSYS.InternalRealVariable;
                m_InterRealVal.SetValue(m_AssayData.KVIS.Average2.Value, m_AssayData.KVIS.Average2.Unit);
                CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
            }
            // Tables are written only when the first table has more than two points; the second
            // table is reached only after that check passes.
            if (null == m_AssayData.KVIS || null == m_AssayData.KVIS.DataTemp1 || m_AssayData.KVIS.DataTemp1.Count <= 2)
            {
                return;
            }
            m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Selection.206").Variable as Aspentech.HYSYS.InternalRealVariable;
            m_InterRealVal.Value = 2;
            CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
            // ":Enum.222" is set to 0 when only the first table is present and to 2 when both are.
            if (null != m_AssayData.KVIS.DataTemp1 && null == m_AssayData.KVIS.DataTemp2)
            {
                m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Enum.222").Variable as Aspentech.HYSYS.InternalRealVariable;
                m_InterRealVal.Value = 0;
                CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
            }
            else if (null == m_AssayData.KVIS.DataTemp1 && null != m_AssayData.KVIS.DataTemp2)
            {
                m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Enum.222").Variable as Aspentech.HYSYS.InternalRealVariable;
                m_InterRealVal.Value = 1;
                CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
            }
            else if (null != m_AssayData.KVIS.DataTemp1 && null != m_AssayData.KVIS.DataTemp2)
            {
                m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Enum.222").Variable as Aspentech.HYSYS.InternalRealVariable;
                m_InterRealVal.Value = 2;
                CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
            }
            // First table: ":Selection.207" is set to 3 and ":Selection.208" to 2, the points are
            // written in a modal input, and Temp1 is written again to ":Temperature.202" after the
            // submit.
            if (null != m_AssayData.KVIS.DataTemp1)
            {
                m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Selection.207").Variable as Aspentech.HYSYS.InternalRealVariable;
                m_InterRealVal.Value = 3;
                CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);

                m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Selection.208").Variable as Aspentech.HYSYS.InternalRealVariable;
                m_InterRealVal.Value = 2;
                CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
                m_BdAssay.SendBackDoorMessage("InitModalAssayInput");
                // Point i is taken as the i-th key (temperature slot ":ExtraData.230.i") and the
                // i-th value (viscosity slot ":ExtraData.231.i", in KinematicViscosityUnit).
                for (int i = 0; i < m_AssayData.KVIS.DataTemp1.Count; i++)
                {
                    m_InterRealVal = m_BdAssay.get_BackDoorVariable(":ExtraData.230." + i.ToString()).Variable as Aspentech.HYSYS.InternalRealVariable;
                    m_InterRealVal.Value = m_AssayData.KVIS.DataTemp1.Keys.ToArray()[i];
                    CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
                    m_InterRealVal = m_BdAssay.get_BackDoorVariable(":ExtraData.231." + i.ToString()).Variable as Aspentech.HYSYS.InternalRealVariable;
                    m_InterRealVal.SetValue(m_AssayData.KVIS.DataTemp1.Values.ToArray()[i], m_AssayData.KVIS.KinematicViscosityUnit);
                    CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
                }
                m_BdAssay.SendBackDoorMessage("SubmitModalAssayInput");
                m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Temperature.202").Variable as Aspentech.HYSYS.InternalRealVariable;
                m_InterRealVal.SetValue(m_AssayData.KVIS.Temp1.Value, m_AssayData.KVIS.Temp1.Unit);
                CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
            }
            // Second table: the same steps with ":Selection.207" set to 4 and Temp2 written to
            // ":Temperature.203".
            if (null != m_AssayData.KVIS.DataTemp2)
            {
                m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Selection.207").Variable as Aspentech.HYSYS.InternalRealVariable;
                m_InterRealVal.Value = 4;
                CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);

                m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Selection.208").Variable as Aspentech.HYSYS.InternalRealVariable;
                m_InterRealVal.Value = 2;
                CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);

                m_BdAssay.SendBackDoorMessage("InitModalAssayInput");
                for (int i = 0; i < m_AssayData.KVIS.DataTemp2.Count; i++)
                {
                    m_InterRealVal = m_BdAssay.get_BackDoorVariable(":ExtraData.230." + i.ToString()).Variable as Aspentech.HYSYS.InternalRealVariable;
                    m_InterRealVal.Value = m_AssayData.KVIS.DataTemp2.Keys.ToArray()[i];
                    CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
                    m_InterRealVal = m_BdAssay.get_BackDoorVariable(":ExtraData.231." + i.ToString()).Variable as Aspentech.HYSYS.InternalRealVariable;
                    m_InterRealVal.SetValue(m_AssayData.KVIS.DataTemp2.Values.ToArray()[i], m_AssayData.KVIS.KinematicViscosityUnit);
                    CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
                }
                m_BdAssay.SendBackDoorMessage("SubmitModalAssayInput");
                m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Temperature.203").Variable as Aspentech.HYSYS.InternalRealVariable;
                m_InterRealVal.SetValue(m_AssayData.KVIS.Temp2.Value, m_AssayData.KVIS.Temp2.Unit);
                CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
            }
        }

        /// <summary>
        /// Works in two passes. The first creates missing oil-manager user properties; the second
        /// adds a user curve per property to the assay and fills its average and data points.
        /// </summary>
        private void SetUserProperties()
        {
            if (null == m_AssayData.UserProperties || m_AssayData.UserProperties.Count == 0)
            {
                return;
            }
            // A property whose plain name already exists is reused. Any other gets a new
            // oil-manager entry created as "UP-" + name, which is then given the plain name.
            string[] userNames = (string[])m_OilManager.UserProperties.Names;
            foreach (HYSYSObjects.HYSYSComponent.HYSYSUserProperty up in m_AssayData.UserProperties)
            {
                if (!userNames.Contains(up.Name))
                {
                    Aspentech.HYSYS.UserProperty upHysys = m_OilManager.UserProperties.Add("UP-" + up.Name, "UserProperty") as Aspentech.HYSYS.UserProperty;
                    upHysys.name = up.Name;
                    // The variable type string is compared with the enum names NUM, TEMPERATURE
                    // and PERCENT. Any other type leaves the new property's default type.
                    if (up.VariableType == UnitClassEnum.NUM.ToString())
                    {
                        upHysys.UserPropertyVariableType = Aspentech.HYSYS.evtVariableType_enum.evtVariableType_RealVariable;
                    }
                    else if (up.VariableType == UnitClassEnum.TEMPERATURE.ToString())
                    {
                        upHysys.UserPropertyVariableType = Aspentech.HYSYS.evtVariableType_enum.evtVariableType_Temperature;
                    }
                    else if (up.VariableType == UnitClassEnum.PERCENT.ToString())
                    {
                        upHysys.UserPropertyVariableType = Aspentech.HYSYS.evtVariableType_enum.evtVariableType_Fraction;
                    }
                }
            }

            // Names are read again so the second pass sees the properties added by the first.
            userNames = (string[])m_OilManager.UserProperties.Names;
            foreach (HYSYSObjects.HYSYSComponent.HYSYSUserProperty userPrp in m_AssayData.UserProperties)
            {
                // Each property has its own try, so one failure is logged with its stack trace and
                // the loop moves on to the next.
                try
                {
                    string cmd = string.Empty;
                    // The plain name is tried first, then the "UP-" prefixed one. The name is sent
                    // in quotes inside the AddUSerCurve message.
                    if (userNames.Contains(userPrp.Name))
                    {
                        cmd = "AddUSerCurve \"" + userPrp.Name + "\"";
                    }
                    else if (userNames.Contains("UP-" + userPrp.Name))
                    {
                        cmd = "AddUSerCurve \"UP-" + userPrp.Name + "\"";
                    }
                
                    // A property found under neither name is logged and skipped.
                    if (string.IsNullOrEmpty(cmd))
                    {
                        DebugPrint.OutputDebugString(DebugLevel.DEVELOPER, WarningLevel.NORMAL, "user property " + userPrp.Name + "is not converted");
                        continue;
                    }
                    m_BdAssay.SendBackDoorMessage(cmd);
                    // The average goes to ":ExtraData.205" after the AddUSerCurve message, in the
                    // property's average unit.
                    m_InterRealVal = m_BdAssay.get_BackDoorVariable(":ExtraData.205").Variable as Aspentech.HYSYS.InternalRealVariable;
                    m_InterRealVal.SetValue(userPrp.Average.Value, userPrp.Average.Unit);
                    CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
                    // Data points are written only when there are more than two.
                    if (null == userPrp.Data || userPrp.Data.Count <= 2)
                    {
                        continue;
                    }

                    // User curves use their own modal messages and slots: x values in
                    // ":ExtraData.233.i", y values in ":ExtraData.234.i", in DataUnit.
                    m_BdAssay.SendBackDoorMessage("InitModalUserCurveAssayInput");
                    for (int i = 0; i < userPrp.Data.Count; i++)
                    {
                        m_InterRealVal = m_BdAssay.get_BackDoorVariable(":ExtraData.233." + i.ToString()).Variable as Aspentech.HYSYS.InternalRealVariable;
                        m_InterRealVal.Value = userPrp.Data.Keys.ToList()[i];
                        CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
                        m_InterRealVal = m_BdAssay.get_BackDoorVariable(":ExtraData.234." + i.ToString()).Variable as Aspentech.HYSYS.InternalRealVariable;
                        m_InterRealVal.SetValue(userPrp.Data.Values.ToArray()[i], userPrp.DataUnit);
                        CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
                    }
                    m_BdAssay.SendBackDoorMessage("SubmitModalUserCurveAssayInput");
                }
                catch(Exception e)
                {
                    DebugPrint.OutputDebugString(DebugLevel.DEVELOPER, WarningLevel.HIGH,
                         string.Format(P2Globalization.GetString("SetComponentUserPropertyFailed"), e.StackTrace));
                }
            }

        }
        /// <summary>
        /// Applies the conversion method, curve-fit selection and correlation set.
        /// </summary>
        private void SetAssaySettings()
        {
            if (null == m_AssayData.Settings)
            {
                return;
            }

            // Conversion is matched exactly as "API87", "EDOK" or "API94". Any other value leaves
            // ":Selection.203" and ":Selection.212" unchanged.
            if (m_AssayData.Settings.Conversion == "API87")
            {
                m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Selection.203").Variable as Aspentech.HYSYS.InternalRealVariable;
                m_InterRealVal.Value = 1;//True Boiling Point in "Assay Setting" section
                CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);

                m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Selection.212").Variable as Aspentech.HYSYS.InternalRealVariable;
                m_InterRealVal.Value = 0;//"User Options" in "Right-click" "Settings"
                CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
            }
            else if (m_AssayData.Settings.Conversion == "EDOK")
            {
                m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Selection.203").Variable as Aspentech.HYSYS.InternalRealVariable;
                m_InterRealVal.Value = 4;//EdOk in "Assay Setting" section
                CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
            }
            else if (m_AssayData.Settings.Conversion == "API94")
            {
                m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Selection.203").Variable as Aspentech.HYSYS.InternalRealVariable;
                m_InterRealVal.Value = 3;//API in "Assay Setting" section
                CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);

                m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Selection.212").Variable as Aspentech.HYSYS.InternalRealVariable;
                m_InterRealVal.Value = 1;//HYSYS Defaults(API94)" in "Right-click" "Settings"
                CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
            }
            // "CURRENT" or "VER6" sets ":Selection.214.0" to 1, and "VER8" sets it to 2. Both
            // paths set ":Selection.216" through ":Selection.219" to 1. Other values write none of
            // them.
            if (m_AssayData.Settings.Curvefit== "CURRENT"
                ||m_AssayData.Settings.Curvefit== "VER6")
            {
                m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Selection.214.0").Variable as Aspentech.HYSYS.InternalRealVariable;
                m_InterRealVal.Value = 1;
                CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);

                m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Selection.216").Variable as Aspentech.HYSYS.InternalRealVariable;
                m_InterRealVal.Value = 1;
                CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);

                m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Selection.217").Variable as Aspentech.HYSYS.InternalRealVariable;
                m_InterRealVal.Value = 1;
                CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);

                m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Selection.218").Variable as Aspentech.HYSYS.InternalRealVariable;
                m_InterRealVal.Value = 1;
                CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);

                m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Selection.219").Variable as Aspentech.HYSYS.InternalRealVariable;
                m_InterRealVal.Value = 1;
                CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
            }
            else if(m_AssayData.Settings.Curvefit == "VER8")
            {
                m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Selection.214.0").Variable as Aspentech.HYSYS.InternalRealVariable;
                m_InterRealVal.Value = 2;
                CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);

                m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Selection.216").Variable as Aspentech.HYSYS.InternalRealVariable;
                m_InterRealVal.Value = 1;
                CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);

                m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Selection.217").Variable as Aspentech.HYSYS.InternalRealVariable;
                m_InterRealVal.Value = 1;
                CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);

                m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Selection.218").Variable as Aspentech.HYSYS.InternalRealVariable;
                m_InterRealVal.Value = 1;
                CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);

                m_InterRealVal = m_BdAssay.get_BackDoorVariable(":Selection.219").Variable as Aspentech.HYSYS.InternalRealVariable;
                m_InterRealVal.Value = 1;
                CleanResource.ReleaseComObjectHelper(m_InterRealVal, false);
            }
            // The set named by AssayCorrSet is attached to ":CorrelationSet.201" only when the oil
            // manager has it. This runs whenever Settings is non-null, whatever its field values.
            if (((string[])m_OilManager.CorrelationSets.Names).Contains(AssayCorrSet))
            {
                Aspentech.HYSYS.BackDoor m_BdCorSet = (m_OilManager.CorrelationSets[AssayCorrSet] as Aspentech.HYSYS.CorrelationSet) as Aspentech.HYSYS.BackDoor;
                m_BdAssay.SendAttachObject(":CorrelationSet.201", m_BdCorSet);
            }          
        }      
    }
}
