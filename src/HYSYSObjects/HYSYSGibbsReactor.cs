using System.Collections.Generic;
using Common;

namespace HYSYSObjects
{
    /// <summary>
    /// A Gibbs reactor
    /// </summary>
    public class HYSYSGibbsReactor : HYSYSUnitOperationBase
    {
        /// <summary>
        /// Get or set the vapour product stream name
        /// </summary>
        public string V
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the liquid product stream name
        /// </summary>
        public string L
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the solid product stream name
        /// </summary>
        public string W
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the outlet temperature
        /// </summary>
        public DoubleValue AttachedTemperature
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the reactor is adiabatic (no outlet temperature from the feed)
        /// </summary>
        public bool IsAdiabatic
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the outlet pressure
        /// </summary>
        public DoubleValue AttachedPressure
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the pressure drop
        /// </summary>
        public DoubleValue DP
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
        /// Get or set the maximum number of iterations (0: not given)
        /// </summary>
        public int MaxIteration
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the tolerance (0: not given)
        /// </summary>
        public double Tolerance
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the inert components' numbers, from 1
        /// </summary>
        public int[] InertComponents
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the fixed molar flow of components, by component number from 1
        /// </summary>
        public Dictionary<int, DoubleValue> CompFixedSpec
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the fraction specification of components, by component number from 1
        /// </summary>
        public Dictionary<int, double> CompFracSpec
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the reaction set of the reactor
        /// </summary>
        public HYSYSReactionSet ReactionSet
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor function
        /// </summary>
        public HYSYSGibbsReactor()
        {
            this.CompFixedSpec = new Dictionary<int, DoubleValue>();
            this.CompFracSpec = new Dictionary<int, double>();
        }
    }
}
