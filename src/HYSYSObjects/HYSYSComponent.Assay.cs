using System.Collections.Generic;
using Common;

namespace HYSYSObjects
{
    public partial class HYSYSComponent
    {
        /// <summary>
        /// The type of an assay's distillation curve
        /// </summary>
        public enum DistillationTypeEnum
        {
            TBP,
            D86,
            D1160,
            D2887_GAS_OIL,
        }

        /// <summary>
        /// The basis of the light ends' composition in the case
        /// </summary>
        public enum LightEndsBasis
        {
            MassFraction,
            LiquidVolumeFraction,
            LiquidVolume,
            LiquidMolarFraction,
            WeightFraction,
            MolarFraction,
        }

        /// <summary>
        /// An assay
        /// </summary>
        public class HYSYSAssay
        {
            /// <summary>
            /// Get or set the assay's name
            /// </summary>
            public string AssayName
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the type of the distillation curve
            /// </summary>
            public DistillationTypeEnum DistillationType
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the basis of the distillation curve: "LV" or "WT"
            /// </summary>
            public string AssayBasis
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the percents distilled of the distillation curve
            /// </summary>
            public double[] AssayBoillingPercent
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the temperatures of the distillation curve
            /// </summary>
            public double[] BoilingTempValues
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the unit of the distillation temperatures
            /// </summary>
            public string DistillationTempUnit
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the pressure of the distillation
            /// </summary>
            public DoubleValue DistillationPressure
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set whether BulkMassDensity holds the Watson K factor
            /// </summary>
            public bool IsWATSONK
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the bulk density (or Watson K factor)
            /// </summary>
            public DoubleValue BulkMassDensity
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the percents of the density curve
            /// </summary>
            public double[] DensityPercent
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the densities of the density curve, in the unit of BulkMassDensity
            /// </summary>
            public double[] DensityValues
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the average molecular weight; 0 when not given
            /// </summary>
            public double MWAverage
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the molecular weight curve: percent and molecular weight
            /// </summary>
            public Dictionary<double, double> MWData
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the kinematic viscosity data
            /// </summary>
            public HYSYSKVIS KVIS
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the user properties of the assay
            /// </summary>
            public List<HYSYSUserProperty> UserProperties
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the assay's settings
            /// </summary>
            public HYSYSAssaySettings Settings
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the light ends
            /// </summary>
            public HYSYSLightEnds LightEndData
            {
                get;
                set;
            }
        }

        /// <summary>
        /// The settings of an assay
        /// </summary>
        public class HYSYSAssaySettings
        {
            /// <summary>
            /// Get or set the characterisation method ("CAVETT", "LK", ...)
            /// </summary>
            public string Characterize
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the molecular weight method ("LK", ...)
            /// </summary>
            public string MW
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the distillation conversion method ("API87", "EDOK", "API94")
            /// </summary>
            public string Conversion
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the curve fit method ("CURRENT", "VER6", "VER8")
            /// </summary>
            public string Curvefit
            {
                get;
                set;
            }
        }

        /// <summary>
        /// The kinematic viscosity data of an assay
        /// </summary>
        public class HYSYSKVIS
        {
            /// <summary>
            /// Get or set the first reference temperature
            /// </summary>
            public DoubleValue Temp1
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the second reference temperature
            /// </summary>
            public DoubleValue Temp2
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the average viscosity at the first temperature
            /// </summary>
            public DoubleValue Average1
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the average viscosity at the second temperature
            /// </summary>
            public DoubleValue Average2
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the viscosity curve at the first temperature: percent and viscosity
            /// </summary>
            public Dictionary<double, double> DataTemp1
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the viscosity curve at the second temperature: percent and viscosity
            /// </summary>
            public Dictionary<double, double> DataTemp2
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the unit of the viscosity curves
            /// </summary>
            public string KinematicViscosityUnit
            {
                get;
                set;
            }
        }

        /// <summary>
        /// A user property of an assay
        /// </summary>
        public class HYSYSUserProperty
        {
            /// <summary>
            /// Get or set the property's name
            /// </summary>
            public string Name
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the property's unit class name ("NUM", "TEMPERATURE", "PERCENT")
            /// </summary>
            public string VariableType
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the property's average
            /// </summary>
            public DoubleValue Average
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the property curve: percent and value
            /// </summary>
            public Dictionary<double, double> Data
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the unit of the curve's values
            /// </summary>
            public string DataUnit
            {
                get;
                set;
            }
        }

        /// <summary>
        /// The light ends of an assay
        /// </summary>
        public class HYSYSLightEnds
        {
            /// <summary>
            /// Get or set the stream the light ends belong to
            /// </summary>
            public string StreamName
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the light ends' rate, qualified by its basis
            /// </summary>
            public QualifierValue RATE
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the light ends' percent of the assay, qualified by its basis
            /// </summary>
            public QualifierValue PERCENT
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the light ends' fraction of the assay, qualified by its basis
            /// </summary>
            public QualifierValue FRACTION
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the composition: one-based component index in the source model and value
            /// </summary>
            public Dictionary<int, double> COMPOSITION
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the basis of the composition ("M", "W", "LV", ...)
            /// </summary>
            public string COMPOSITIONBasis
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the unit of the composition
            /// </summary>
            public string COMPOSITIONUnit
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the composition converted to the HYSYS basis
            /// </summary>
            public Dictionary<int, double> HyssyComposition
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the HYSYS basis of the converted composition; null when not chosen
            /// </summary>
            public LightEndsBasis? HysysBasis
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the light ends' percent of the assay; -1 when it could not be derived
            /// </summary>
            public double HysysPercent
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set whether the light ends were converted
            /// </summary>
            public bool LightEndsIsConverted
            {
                get;
                set;
            }
        }
    }
}
