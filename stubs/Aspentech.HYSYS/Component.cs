// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// A component of a component list.
    /// </summary>
    public class Component : HysysObject
    {
        // A component of a hypo group too; its properties are variables named after them.
        public RealVariable MolecularWeight
        {
            get { return GetVariable("MolecularWeight"); }
        }

        public RealVariable StdLiquidDensity
        {
            get { return GetVariable("StdLiquidDensity"); }
        }

        public RealVariable NormalBoilingPoint
        {
            get { return GetVariable("NormalBoilingPoint"); }
        }

        public RealVariable Acentricity
        {
            get { return GetVariable("Acentricity"); }
        }

        public RealVariable CriticalVolume
        {
            get { return GetVariable("CriticalVolume"); }
        }

        public RealVariable CriticalTemperature
        {
            get { return GetVariable("CriticalTemperature"); }
        }

        public RealVariable CriticalPressure
        {
            get { return GetVariable("CriticalPressure"); }
        }

        public RealVariable RackettZra
        {
            get { return GetVariable("RackettZra"); }
        }

        public RealVariable DipoleMoment
        {
            get { return GetVariable("DipoleMoment"); }
        }

        public RealVariable RadiusOfGyration
        {
            get { return GetVariable("RadiusOfGyration"); }
        }

        public RealVariable CNSolubility
        {
            get { return GetVariable("CNSolubility"); }
        }

        public RealVariable MolarVolume
        {
            get { return GetVariable("MolarVolume"); }
        }

        public RealVariable HeatOfCombustion
        {
            get { return GetVariable("HeatOfCombustion"); }
        }

        /// <summary>
        /// The number held by MolecularWeight.
        /// </summary>
        public double MolecularWeightValue
        {
            get { return GetVariable("MolecularWeight").Number; }
        }

        /// <summary>
        /// The number held by StdLiquidDensity.
        /// </summary>
        public double StdLiquidDensityValue
        {
            get { return GetVariable("StdLiquidDensity").Number; }
        }
    }
}
