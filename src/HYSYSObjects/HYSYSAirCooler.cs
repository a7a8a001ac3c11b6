using System.Collections.Generic;
using Common;

namespace HYSYSObjects
{
    /// <summary>
    /// An air cooler: its tube (process) side, air side, fans, specs and geometry
    /// </summary>
    public class HYSYSAirCooler : HYSYSUnitOperationBase
    {
        /// <summary>
        /// Get the tube side inlet stream names
        /// </summary>
        public List<string> TubeSideInletStreams
        {
            get;
            set;
        }

        /// <summary>
        /// Get the tube side outlet stream names
        /// </summary>
        public List<string> TubeSideOutletStreams
        {
            get;
            set;
        }

        /// <summary>
        /// Get the air side inlet stream names
        /// </summary>
        public List<string> AirSideInletStreams
        {
            get;
            set;
        }

        /// <summary>
        /// Get the names of the streams removed from the case once the air cooler is built
        /// </summary>
        public List<string> TobeDeletedStreams
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the number of fans
        /// </summary>
        public int FanNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the fan efficiency
        /// </summary>
        public double FanEfficiency
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the fan diameter
        /// </summary>
        public DoubleValue FanDiameter
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the fans are forced draft (otherwise induced)
        /// </summary>
        public bool IsFanForced
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the number of tubes in a bundle
        /// </summary>
        public int TubeNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the number of tube rows
        /// </summary>
        public int TubeRowNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the number of tube passes
        /// </summary>
        public int TubePassNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Get the tube configurations of the simple model, each "rows-passes" (for example "4-2"), in the model's order
        /// </summary>
        public List<string> TubeConfiguration
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the number of bundles in a bay
        /// </summary>
        public int BundleNumberPerBay
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the number of bays in the unit
        /// </summary>
        public int BayNumberPerUnit
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the flow is co-current
        /// </summary>
        public bool IsCoCurrent
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the tube bundle is inline
        /// </summary>
        public bool IsInlineBundle
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the tube side pressure drop
        /// </summary>
        public DoubleValue DP
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the minimum tube side pressure drop
        /// </summary>
        public DoubleValue MINDP
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the maximum tube side pressure drop
        /// </summary>
        public DoubleValue MAXDP
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the tube outlet temperature spec
        /// </summary>
        public DoubleValue TTempSpec
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the air outlet temperature spec
        /// </summary>
        public DoubleValue ATempSpec
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the approach of the tube outlet over the air inlet
        /// </summary>
        public DoubleValue HOCISpec
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the rise of the air outlet over the air inlet
        /// </summary>
        public DoubleValue COCISpec
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the drop of the tube outlet below the tube inlet
        /// </summary>
        public DoubleValue HIHOSpec
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the approach of the air outlet below the tube inlet
        /// </summary>
        public DoubleValue HICOSpec
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the liquid fraction of the tube outlet
        /// </summary>
        public DoubleValue TLFracSpec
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
        /// Get or set the tube inner diameter
        /// </summary>
        public DoubleValue TubeID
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
        /// Get or set the tube wall thickness
        /// </summary>
        public DoubleValue TubeThickness
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the transverse tube pitch
        /// </summary>
        public DoubleValue TransPitch
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the longitudinal tube pitch
        /// </summary>
        public DoubleValue LongPitch
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the tube material
        /// </summary>
        public string TubeMaterial
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the thermal conductivity of the tube
        /// </summary>
        public DoubleValue TubeTCond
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
        /// Get or set the fin material
        /// </summary>
        public string FinMaterial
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
        /// Get or set the thermal conductivity of the fins
        /// </summary>
        public DoubleValue FinTCond
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the air side fouling
        /// </summary>
        public DoubleValue AirFouling
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the inner diameter of the inlet nozzle
        /// </summary>
        public DoubleValue NozInID
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the inner diameter of the outlet nozzle
        /// </summary>
        public DoubleValue NozOutID
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor function
        /// </summary>
        public HYSYSAirCooler()
        {
            this.TubeSideInletStreams = new List<string>();
            this.TubeSideOutletStreams = new List<string>();
            this.AirSideInletStreams = new List<string>();
            this.TobeDeletedStreams = new List<string>();
            this.TubeConfiguration = new List<string>();
        }
    }
}
