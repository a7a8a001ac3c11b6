using Common;

namespace HYSYSObjects
{
    /// <summary>
    /// A compressor
    /// </summary>
    public class HYSYSCompressor : HYSYSUnitOperationBase
    {
        /// <summary>
        /// Get or set the adiabatic efficiency, percent (0: not given)
        /// </summary>
        public double AdiabaticEfficiency
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the polytropic efficiency, percent (0: not given)
        /// </summary>
        public double PolytropicEfficiency
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the speed, rpm (0: not given)
        /// </summary>
        public double RPM
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the performance curve's rates
        /// </summary>
        public UnitTypeValues CurveRate
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the performance curve's heads
        /// </summary>
        public UnitTypeValues CurveHead
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the performance curve's efficiencies
        /// </summary>
        public UnitTypeValues CurveEfficiency
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the curve efficiency's type ("ADIA" or "POLY")
        /// </summary>
        public string CurveEfficiencyType
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the outlet pressure
        /// </summary>
        public UnitTypeValue AttachedPressure
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the pressure rise
        /// </summary>
        public UnitTypeValue AttachedDP
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the pressure ratio (0: not given)
        /// </summary>
        public double AttachedPRatio
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the power
        /// </summary>
        public UnitTypeValue Duty
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the outlet temperature
        /// </summary>
        public UnitTypeValue AttachedTemperature
        {
            get;
            set;
        }
    }
}
