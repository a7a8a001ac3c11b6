using System.Collections.Generic;
using Common;

namespace HYSYSObjects
{
    public partial class HYSYSComponent
    {
        /// <summary>
        /// A component made as a hypothetical one from the properties the data gives
        /// </summary>
        public class HYSYSHypoComponent
        {
            /// <summary>
            /// Get or set the component's name
            /// </summary>
            public string Name
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the keys of the properties the data gives ("MW", "NBP", "TC", ...)
            /// </summary>
            public List<string> AddedProperties
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the molecular weight; 0 when not given
            /// </summary>
            public double MW
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the normal boiling point
            /// </summary>
            public DoubleValue NBP
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the acentric factor
            /// </summary>
            public double ACENTRIC
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the critical volume
            /// </summary>
            public DoubleValue VC
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the critical temperature
            /// </summary>
            public DoubleValue TC
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the critical pressure
            /// </summary>
            public DoubleValue PC
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the Rackett parameter
            /// </summary>
            public double RACKETT
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the dipole moment
            /// </summary>
            public DoubleValue DIPOLE
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the radius of gyration
            /// </summary>
            public DoubleValue RADIUS
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the solubility parameter
            /// </summary>
            public double SOLUPARA
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the molar volume
            /// </summary>
            public DoubleValue MOLVOL
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the heat of combustion
            /// </summary>
            public DoubleValue HCOMBUST
            {
                get;
                set;
            }

            /// <summary>
            /// Constructor function
            /// </summary>
            public HYSYSHypoComponent()
            {
                this.AddedProperties = new List<string>();
            }
        }

        /// <summary>
        /// A petroleum component
        /// </summary>
        public class HYSYSPetrol : HYSYSHypoComponent
        {
            /// <summary>
            /// Get or set the standard liquid density
            /// </summary>
            public DoubleValue StdLiqDensity
            {
                get;
                set;
            }
        }

        /// <summary>
        /// A non-library component
        /// </summary>
        public class HYSYSNoLibrary : HYSYSHypoComponent
        {
            /// <summary>
            /// Get or set the specific gravity, written as the standard liquid density
            /// </summary>
            public DoubleValue SPGR
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the API gravity, written as the standard liquid density
            /// </summary>
            public DoubleValue API
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the standard liquid density
            /// </summary>
            public DoubleValue STDDENSITY
            {
                get;
                set;
            }
        }
    }
}
