using System.Collections.Generic;
using Common;

namespace HYSYSObjects
{
    /// <summary>
    /// A reaction of a reaction set: its components and their stoichiometric coefficients
    /// </summary>
    public class HYSYSReaction : HYSYSBaseObject
    {
        /// <summary>
        /// Get or set the reaction's name in the case
        /// </summary>
        public string ID
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the reaction's components take their properties from the source model
        /// </summary>
        public bool IsAspenPlusProperty
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the stoichiometric coefficient of each component (reactants negative)
        /// </summary>
        public Dictionary<string, double> Stoichiometry
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor function
        /// </summary>
        public HYSYSReaction()
        {
            this.Stoichiometry = new Dictionary<string, double>();
        }
    }

    /// <summary>
    /// A conversion reaction
    /// </summary>
    public class HYSYSConversionReaction : HYSYSReaction
    {
        /// <summary>
        /// Get or set the base component and the reaction phase
        /// </summary>
        public HYSYSConversionReactionBasis ReactionBasis
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the constant term of the conversion (fraction)
        /// </summary>
        public double C0
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the linear term of the conversion (fraction)
        /// </summary>
        public double C1
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the quadratic term of the conversion (fraction)
        /// </summary>
        public double C2
        {
            get;
            set;
        }
    }

    /// <summary>
    /// The base component and phase of a conversion reaction
    /// </summary>
    public class HYSYSConversionReactionBasis
    {
        /// <summary>
        /// Get or set the base component
        /// </summary>
        public string BaseComponent
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the reaction phase
        /// </summary>
        public HYSYSConversionReactionPhase ReactionPhase
        {
            get;
            set;
        }
    }

    /// <summary>
    /// The phase a conversion reaction takes place in
    /// </summary>
    public enum HYSYSConversionReactionPhase
    {
        Overall,
        VaporLiquidEquilibria,
        Heterogeneous,
    }

    /// <summary>
    /// An equilibrium reaction
    /// </summary>
    public class HYSYSEquilibriumReaction : HYSYSReaction
    {
        /// <summary>
        /// Get or set the base component
        /// </summary>
        public string BaseComponent
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the reaction phase
        /// </summary>
        public EquilibriumReactionPhase Phase
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the parameters of ln(Keq) as a function of temperature
        /// </summary>
        public HYSYSKeqParameters KeqParams
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the temperature approach
        /// </summary>
        public DoubleValue DT
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the constant term of the fractional approach (fraction)
        /// </summary>
        public double C0
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the linear term of the fractional approach (fraction)
        /// </summary>
        public double C1
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the quadratic term of the fractional approach (fraction)
        /// </summary>
        public double C2
        {
            get;
            set;
        }
    }

    /// <summary>
    /// The phase an equilibrium reaction takes place in
    /// </summary>
    public enum EquilibriumReactionPhase
    {
        Overall,
        VaporLiquidEquilibria,
        Heterogeneous,
    }

    /// <summary>
    /// The parameters A to H of ln(Keq) as a function of temperature
    /// </summary>
    public class HYSYSKeqParameters
    {
        /// <summary>
        /// Get or set A
        /// </summary>
        public double A
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set B
        /// </summary>
        public double B
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set C
        /// </summary>
        public double C
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set D
        /// </summary>
        public double D
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set E
        /// </summary>
        public double E
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set F
        /// </summary>
        public double F
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set G
        /// </summary>
        public double G
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set H
        /// </summary>
        public double H
        {
            get;
            set;
        }
    }

    /// <summary>
    /// A kinetic reaction
    /// </summary>
    public class HYSYSKineticReaction : HYSYSReaction
    {
        /// <summary>
        /// Get or set the frequency factor of the forward reaction
        /// </summary>
        public double FrequencyFactor
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the activation energy of the forward reaction
        /// </summary>
        public DoubleValue ActivationEnergy
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the extra factor of the forward rate constant
        /// </summary>
        public double ExtReacRateConst
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the basis of the rate expression
        /// </summary>
        public RXBasis Basis
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the base component
        /// </summary>
        public string BaseComponent
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the reaction phase ("Liquid", "Vapour", ...; the first letter counts)
        /// </summary>
        public string RxnPhase
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the forward order of each component
        /// </summary>
        public Dictionary<string, double> FwdOrder
        {
            get;
            set;
        }
    }

    /// <summary>
    /// The basis of a kinetic rate expression
    /// </summary>
    public enum RXBasis
    {
        Pressure,
        Mole,
        MoleByVol,
        MoleMassByVol,
        Mass,
        LiquidVolume,
    }
}
