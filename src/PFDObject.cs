using System.Collections.Generic;
using HYSYSObjects;

namespace HYSYSHelper
{
    /// <summary>
	/// PFDObject is the generic recovery the hysys file PFD view, 
	/// </summary>
    public class PFDObject
    {
        #region Public properties

        /// <summary>
        /// Get or set the instance of seraprator
        /// </summary>
        public IList<HYSYSSeparator> HysysSeparators
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the instance of Heatexchanger
        /// </summary>
        public IList<HYSYSHeatExchanger> HYSYSHeatExchanges
        {
            get;
            set;
        }
        /// <summary>
        /// Get or set the instance of Compressor
        /// </summary>
        public IList<HYSYSCompressor> HYSYSCompressors
        {
            get;
            set;
        }
        /// <summary>
        /// Get or Sets the instance of  Mixer
        /// </summary>
        public IList<HYSYSMixer> HYSYSMixers
        {
            get;
            set;
        }
        /// <summary>
        /// Get or set the instance of Column
        /// </summary>
        public IList<HYSYSBaseObject> Column
        {
            get;
            set;
        }

        /// <summary>
        /// Get or Set the instance of material streams
        /// </summary>
        public IList<HYSYSStream> Streams
        {
            get;
            set;
        }
        /// <summary>
        /// Get or Set the instance of splitter aka. Tee
        /// </summary>
        public IList<HYSYSSplitter> HYSYSSplitters
        {
            get;
            set;
        }

        /// <summary>
        /// Get or Set the instance of valve
        /// </summary>
        public IList<HYSYSValve> HYSYSValves
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or Set the instance of expander
        /// </summary>
        public IList<HYSYSExpander> HYSYSExpanders
        {
            get;
            set;
        }
        /// <summary>
        /// Get or Set the instance of pump
        /// </summary>
        public IList<HYSYSPump> HYSYSPumps
        {
            get;
            set;
        }
        /// <summary>
        /// Get or Sets the instance of Cryogenic heatexchanger
        /// </summary>
        public IList<HYSYSLNGHeatExchanger> HYSYSLNGHXs
        {
            get;
            set;
        }
        /// <summary>
        /// Get or sets the furnace instance
        /// </summary>
        public IList<HYSYSFiredHeater> HYSYSFiredHeaters
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the conversion reactor
        /// </summary>
        public IList<HYSYSConversionReactor> HYSYSConversionReactors
        {
            get;
            set;
        }
        /// <summary>
        /// Get or Sets the equilibrium reactor
        /// </summary>
        public IList<HYSYSEquilibriumReactor> HYSYSEquilibriumReactors
        {
            get;
            set;
        }
        /// <summary>
        /// Get or Sets the Gibbs reactor
        /// </summary>
        public IList<HYSYSGibbsReactor> HYSYSGibbsReactors
        {
            get;
            set;
        }
        /// <summary>
        /// Get or Sets the columns
        /// </summary>
        public IList<HYSYSColumn> HYSYSColumns
        {
            get;
            set;
        }
        /// <summary>
        /// Get or Set the side stripper operation
        /// </summary>
        public IList<HYSYSColumn> HYSYSSideStrippers
        {
            get;
            set;
        }
         /// <summary>
        /// Get or Set the side rectifier operation
        /// </summary>
        public IList<HYSYSColumn> HYSYSSideRectifiers
        {
            get;
            set;
        }
        /// <summary>
        /// Get or Set the instance of the pipe
        /// </summary>
        public IList<HYSYSPipe> HYSYSPipes
        {
            get;
            set;
        }

        /// <summary>
        /// Get or Set the in PFD the plugflow reactors
        /// </summary>
        public IList<HYSYSPlugFlowReactor> HYSYSPFReactors
        {
            get;
            set;
        }
        /// <summary>
        /// Get or Set the air cooler objects
        /// </summary>
        public IList<HYSYSAirCooler> HYSYSAirCoolers
        {
            get;
            set;
        }
        /// <summary>
        /// Get or Set the CSTReactor unit operations
        /// </summary>
        public IList<HYSYSCSTReactor> HYSYSCSTReactors
        {
            get;
            set;
        }
        /// <summary>
        /// Get or set the HYSYSRecycles unitoperation
        /// </summary>
        public IList<HYSYSRecycle> HYSYSRecycles
        {
            get;
            set;
        }


        /// <summary>
        /// Get or sets the HYSYSPhaseEnvelope
        /// </summary>
        public IList<HYSYSPhaseEnvelope> HYSYSPhaseEnvelopes
        {
            get;
            set;
        }

        /// <summary>
        /// Get or sets the hysys hydrate utility
        /// </summary>
        public IList<HYSYSHydrateUtility> HYSYSHydrateUtilitys
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the hysys property table utility
        /// </summary>
        public IList<HYSYSPropertyTableUtility> HYSYSPropertyTableUtilitys
        {
            get;
            set;
        }


        /// <summary>
        /// Get or set the Component splitter
        /// </summary>
        public IList<HYSYSComponentSplitter> HYSYSComponentSplitters
        {
            get;
            set;
        }

		/// <summary>
		/// Gets or sets the depressuring utility instance
		/// </summary>
		public IList<HYSYSDerpessureUtility> HYSYSDerpessureUtilitys
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the Cutter instance
		/// </summary>
		public IList<HYSYSCutter> HYSYSCutters
		{
			get;
			set;
		}
        #endregion

        /// <summary>
        ///  Constructor function , initializes a new instance of the <see cref="PFDObject">PFDObject</see> PFDObjet.
        /// </summary>
        public PFDObject()
        {
            this.HysysSeparators = new List<HYSYSSeparator>();
            this.HYSYSHeatExchanges = new List<HYSYSHeatExchanger>();
            this.HYSYSCompressors = new List<HYSYSCompressor>();
            this.Column = new List<HYSYSBaseObject>();
            this.Streams = new List<HYSYSStream>();
            this.HYSYSMixers = new List<HYSYSMixer>();
            this.HYSYSSplitters = new List<HYSYSSplitter>();
            this.HYSYSExpanders = new List<HYSYSExpander>();
            this.HYSYSValves = new List<HYSYSValve>();
            this.HYSYSPumps = new List<HYSYSPump>();
            this.HYSYSLNGHXs = new List<HYSYSLNGHeatExchanger>();
            this.HYSYSFiredHeaters = new List<HYSYSFiredHeater>();
            this.HYSYSConversionReactors = new List<HYSYSConversionReactor>();
            this.HYSYSEquilibriumReactors = new List<HYSYSEquilibriumReactor>();
            this.HYSYSGibbsReactors = new List<HYSYSGibbsReactor>();
            this.HYSYSColumns = new List<HYSYSColumn>();
            this.HYSYSSideStrippers = new List<HYSYSColumn>();
            this.HYSYSSideRectifiers = new List<HYSYSColumn>();
            this.HYSYSPipes = new List<HYSYSPipe>();
            this.HYSYSPFReactors = new List<HYSYSPlugFlowReactor>();
            this.HYSYSAirCoolers = new List<HYSYSAirCooler>();
            this.HYSYSCSTReactors = new List<HYSYSCSTReactor>();
            this.HYSYSRecycles = new List<HYSYSRecycle>();
            this.HYSYSPhaseEnvelopes = new List<HYSYSPhaseEnvelope>();
            this.HYSYSHydrateUtilitys = new List<HYSYSHydrateUtility>();
            this.HYSYSPropertyTableUtilitys = new List<HYSYSPropertyTableUtility>();
            this.HYSYSComponentSplitters = new List<HYSYSComponentSplitter>();
			this.HYSYSDerpessureUtilitys = new List<HYSYSDerpessureUtility>();
			this.HYSYSCutters = new List<HYSYSCutter>();
        }
    }
}
