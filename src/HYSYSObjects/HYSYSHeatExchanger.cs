using System.Collections.Generic;
using System.Linq;
using Common;

namespace HYSYSObjects
{
    /// <summary>
    /// A heat exchanger: a cooler (hot side only), a heater (cold side only) or a two-sided
    /// exchanger, with its specs and its geometry
    /// </summary>
    public class HYSYSHeatExchanger : HYSYSUnitOperationBase
    {
        /// <summary>
        /// Get or set what the exchanger becomes in the case: cooler, heater or two-sided exchanger
        /// </summary>
        public HysysHeatExchangerType ExchangerType
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the two-sided exchanger is mapped to the rigorous (rating) model
        /// </summary>
        public bool MapForHXRIG
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the utility of the energy stream of a heater or cooler
        /// </summary>
        public UtilityType UTILITYTYPE
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the fluid package name of the hot side
        /// </summary>
        public string HotSideMethod
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the fluid package name of the cold side
        /// </summary>
        public string ColdSideMethod
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the hot side inlet stream names
        /// </summary>
        public List<string> HotSideInletStreams
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the hot side outlet stream names
        /// </summary>
        public List<string> HotSideOutletStreams
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the cold side inlet stream names
        /// </summary>
        public List<string> ColdSideInletStreams
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the cold side outlet stream names
        /// </summary>
        public List<string> ColdSideOutletStreams
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the hot side outlet temperature
        /// </summary>
        public DoubleValue HotSideOutletTemperature
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the cold side outlet temperature
        /// </summary>
        public DoubleValue ColdSideOutletTemperature
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the cold side outlet pressure
        /// </summary>
        public DoubleValue ColdSideOutletPressure
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the hot side pressure drop
        /// </summary>
        public DoubleValue HotSideDeltaPressure
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the cold side pressure drop
        /// </summary>
        public DoubleValue ColdSideDeltaPressure
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the liquid fraction of the hot side outlet
        /// </summary>
        public DoubleValue HLFRAC
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the liquid fraction of the cold side outlet
        /// </summary>
        public DoubleValue CLFRAC
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the duty
        /// </summary>
        public DoubleValue Duty
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the hot outlet's temperature difference above its dew point
        /// </summary>
        public DoubleValue HDTAD
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the hot outlet's temperature difference below its bubble point
        /// </summary>
        public DoubleValue HDTBB
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the cold outlet's temperature difference above its dew point
        /// </summary>
        public DoubleValue CDTAD
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the cold outlet's temperature difference below its bubble point
        /// </summary>
        public DoubleValue CDTBB
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the approach between the hot outlet and the cold inlet
        /// </summary>
        public DoubleValue HOCI
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the approach between the hot inlet and the cold outlet
        /// </summary>
        public DoubleValue HICO
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the approach between the hot outlet and the cold outlet
        /// </summary>
        public DoubleValue HOCO
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the minimum temperature approach
        /// </summary>
        public DoubleValue MITA
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the overall UA
        /// </summary>
        public DoubleValue OverallUA
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the FT correction factor
        /// </summary>
        public DoubleValue FTFactor
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the tolerance
        /// </summary>
        public DoubleValue Tolerance
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the number of zones (heat curve intervals) of each side
        /// </summary>
        public IntValue ZONES
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the flow direction: COCURRENT or COUNTERCURRENT
        /// </summary>
        public string FlowDirection
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the TEMA type: front head, rear head and shell letters
        /// </summary>
        public string TEMAType
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the orientation: HORIZONTAL or VERTICAL
        /// </summary>
        public string ExchangerOrientation
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the number of tube passes
        /// </summary>
        public int TubePasses
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the number of shell passes
        /// </summary>
        public int ShellPasses
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the number of shells in series
        /// </summary>
        public int ShellInSeries
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the number of shells in parallel
        /// </summary>
        public int ShellInParallel
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the shell inner diameter
        /// </summary>
        public DoubleValue ShellInnerDiameter
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the shell side fouling
        /// </summary>
        public DoubleValue ShellFouling
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the shell side film coefficient
        /// </summary>
        public DoubleValue ShellsideFilmCoeff
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the shell side pressure drop of one shell
        /// </summary>
        public DoubleValue SSDPSHELL
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the shell side pressure drop of the whole unit
        /// </summary>
        public DoubleValue SSDPUNIT
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the tube side pressure drop of one shell
        /// </summary>
        public DoubleValue TSDPSHELL
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the tube side pressure drop of the whole unit
        /// </summary>
        public DoubleValue TSDPUNIT
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the baffle type: SINGLE or DOUBLE
        /// </summary>
        public string ShellBaffleType
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the baffle cut (percent)
        /// </summary>
        public DoubleValue ShellBaffleCut
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the baffle spacing
        /// </summary>
        public DoubleValue ShellBaffleSpacing
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the baffle thickness
        /// </summary>
        public DoubleValue ShellBaffleThickness
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the central baffle spacing
        /// </summary>
        public DoubleValue ShellBaffleInSpacing
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the end baffle spacing
        /// </summary>
        public DoubleValue ShellBaffleOutSpacing
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the shell side inlet nozzle diameter
        /// </summary>
        public DoubleValue ShellNozzleInnerDiameter
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the shell side outlet nozzle diameter
        /// </summary>
        public DoubleValue ShellNozzleOuterDiameter
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the tube side inlet nozzle diameter
        /// </summary>
        public DoubleValue TSNozzleInsideDiameter
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the tube side outlet nozzle diameter
        /// </summary>
        public DoubleValue TSNozzleOutsideDiameter
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the tube length
        /// </summary>
        public DoubleValue TubeLength
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set which of tube OD, ID and wall thickness is worked out from the other two
        /// </summary>
        public TubeDiameterCalEnum CalculateTube
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the tube outer diameter
        /// </summary>
        public DoubleValue TubeOD
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the tube inner diameter
        /// </summary>
        public DoubleValue TubeID
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the tube wall thickness
        /// </summary>
        public DoubleValue TubeThickness
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the number of tubes in a shell
        /// </summary>
        public int TubeNumberPerShell
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the tube layout angle
        /// </summary>
        public TubeLayoutEnum TubeLayout
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the tube pitch
        /// </summary>
        public DoubleValue TubePitch
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the density of the tube material
        /// </summary>
        public DoubleValue TubeMaterialDensity
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the thermal conductivity of the tube material
        /// </summary>
        public DoubleValue TubeMaterialConductivity
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the tube side fouling
        /// </summary>
        public DoubleValue TubeFoul
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the tube side film coefficient
        /// </summary>
        public DoubleValue TubesideFilmCoeff
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the tube absolute roughness
        /// </summary>
        public DoubleValue TubeAbsoluteRoughness
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the hot fluid is in the tubes
        /// </summary>
        public bool bHotSideIsTube
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the tubes are low fin tubes
        /// </summary>
        public bool bLowFinTube
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the number of fins of a tube
        /// </summary>
        public int FinNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the fin height
        /// </summary>
        public DoubleValue FinHeight
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the fin thickness
        /// </summary>
        public DoubleValue FinThickness
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the fin root diameter
        /// </summary>
        public DoubleValue FinRootDiameter
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether there are no tubes in the baffle window
        /// </summary>
        public bool NoTubeInWindow
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor function
        /// </summary>
        public HYSYSHeatExchanger()
        {
            this.HotSideInletStreams = new List<string>();
            this.HotSideOutletStreams = new List<string>();
            this.ColdSideInletStreams = new List<string>();
            this.ColdSideOutletStreams = new List<string>();
        }

        /// <summary>
        /// Constructor function for an exchanger made by the converter itself: without a fixed
        /// outlet pressure both sides keep the inlet pressure (no pressure drop).
        /// </summary>
        /// <param name="bOutletPressureFixed">whether the outlet pressure is given</param>
        public HYSYSHeatExchanger(bool bOutletPressureFixed)
            : this()
        {
            if (!bOutletPressureFixed)
            {
                this.HotSideDeltaPressure = new DoubleValue("", 0);
                this.ColdSideDeltaPressure = new DoubleValue("", 0);
            }
        }

        /// <summary>
        /// Puts the inlet and outlet streams on their sides: a heater's on the cold side, a
        /// cooler's on the hot side, and a two-sided exchanger's first pair on the hot side and
        /// its second on the cold side.
        /// </summary>
        public void LoadStreams()
        {
            if (this.ExchangerType == HysysHeatExchangerType.HYSYS_HEATER)
            {
                this.ColdSideInletStreams.AddRange(this.InletStreams);
                this.ColdSideOutletStreams.AddRange(this.OutletStreams);
            }
            else if (this.ExchangerType == HysysHeatExchangerType.HYSYS_COOLER)
            {
                this.HotSideInletStreams.AddRange(this.InletStreams);
                this.HotSideOutletStreams.AddRange(this.OutletStreams);
            }
            else
            {
                this.HotSideInletStreams.AddRange(this.InletStreams.Take(1));
                this.HotSideOutletStreams.AddRange(this.OutletStreams.Take(1));
                this.ColdSideInletStreams.AddRange(this.InletStreams.Skip(1).Take(1));
                this.ColdSideOutletStreams.AddRange(this.OutletStreams.Skip(1).Take(1));
            }
        }
    }
}
