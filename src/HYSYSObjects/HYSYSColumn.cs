using System.Collections.Generic;
using Aspentech.HYSYS;
using Common;

namespace HYSYSObjects
{
    /// <summary>
    /// A distillation column, absorber, stripper or extractor, and the side strippers and side rectifiers that come with it
    /// </summary>
    public partial class HYSYSColumn : HYSYSUnitOperationBase
    {
        /// <summary>
        /// Get or set the column's phase type; a liquid-liquid column becomes an extractor
        /// </summary>
        public ColumnPhaseEnum PhaseType
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the source model's identification of the column (its kind and ID)
        /// </summary>
        public string IDENTIFICATION
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the number of stages, condenser and reboiler included
        /// </summary>
        public int stageNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the column has a condenser (stage 1)
        /// </summary>
        public bool bCondenserExist
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the column has a reboiler (the last stage)
        /// </summary>
        public bool bReboilerExist
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the condenser's kind
        /// </summary>
        public HYSYSCondenserTypeEnum CondenserType
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether water is drawn from the condenser
        /// </summary>
        public bool bDrawWaterFromCondenser
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the condenser pressure
        /// </summary>
        public DoubleValue CondenserPressure
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the condenser pressure drop
        /// </summary>
        public DoubleValue CondenserPressureDrop
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the condenser (subcooled) temperature
        /// </summary>
        public DoubleValue CondenserTemperature
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the condenser's degrees of subcooling
        /// </summary>
        public DoubleValue CondenserSubcoolDT
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the condenser temperature estimate
        /// </summary>
        public DoubleValue CondenserEstimateTemp
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the reboiler's kind
        /// </summary>
        public HYSYSReboilerTypeEnum ReboilerType
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the reboiler pressure drop
        /// </summary>
        public DoubleValue ReboilerPressureDrop
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the reboiler temperature
        /// </summary>
        public DoubleValue ReboilerTemperature
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the column's solving method
        /// </summary>
        public SolveMethodTypeEnum SolvingMethod
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether three-phase (VLLE) checking is on
        /// </summary>
        public bool bVLLECheckOn
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the property method used for the VLLE check
        /// </summary>
        public string VLLECheckSet
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the number of trays checked for a second liquid phase
        /// </summary>
        public int VLLECheckTrays
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the equilibrium error tolerance (0: the simulator's own)
        /// </summary>
        public double EquilTolerance
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the heat and spec error tolerance (0: the simulator's own)
        /// </summary>
        public double HeatSpecTolerance
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the fixed damping factor (null: the simulator's own)
        /// </summary>
        public double? fixingDampFactor
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the feeds are flashed before they enter the column
        /// </summary>
        public bool bFlashFeed
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the top stage pressure
        /// </summary>
        public DoubleValue ColumnTopPressure
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the bottom stage pressure
        /// </summary>
        public DoubleValue ColumnBottomPressure
        {
            get;
            set;
        }

        /// <summary>
        /// Get the pressure of each stage, by stage number
        /// </summary>
        public Dictionary<int, DoubleValue> PressureProfile
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the feeds that come from the main flowsheet
        /// </summary>
        public List<string> HYSYSMainFlowsheetFeeds
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the products that go to the main flowsheet
        /// </summary>
        public List<string> HYSYSMainFlowsheetProducts
        {
            get;
            set;
        }

        /// <summary>
        /// Get the stage of each feed, by stream name
        /// </summary>
        public Dictionary<string, int> ColumnFeeds
        {
            get;
            set;
        }

        /// <summary>
        /// Get each product by stream name: its stage and its draw (Name: phase V, L, L1, L2 or W; Type: flow basis; Value and Unit: the rate)
        /// </summary>
        public Dictionary<string, Dictionary<int, TypeUnitValue>> ColumnProducts
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the side strippers fed from this column
        /// </summary>
        public List<HYSYSColumn> SIDESTRIPPERS
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the side rectifiers fed from this column
        /// </summary>
        public List<HYSYSColumn> SIDERECTIFIERS
        {
            get;
            set;
        }

        /// <summary>
        /// Get the pump-arounds
        /// </summary>
        public List<PumpAround> PA
        {
            get;
            set;
        }

        /// <summary>
        /// Get the duties by duty number: the stage and the duty (Name: the duty's name)
        /// </summary>
        public Dictionary<int, Dictionary<int, TypeUnitValue>> DutySpec
        {
            get;
            set;
        }

        /// <summary>
        /// Get the heat losses or gains by number: the stage and the duty
        /// </summary>
        public Dictionary<int, Dictionary<int, DoubleValue>> HeatLossGainSpec
        {
            get;
            set;
        }

        /// <summary>
        /// Get the number of heating-curve points of each duty number
        /// </summary>
        public Dictionary<int, int> DutyHCurvePlotPoints
        {
            get;
            set;
        }

        /// <summary>
        /// Get the pressures (top, bottom) of each heating curve, by curve name
        /// </summary>
        public Dictionary<string, List<DoubleValue>> HCurvePressureColl
        {
            get;
            set;
        }

        /// <summary>
        /// Get the duty number of each heating curve, by curve name
        /// </summary>
        public Dictionary<string, int> HCurveDutyNO
        {
            get;
            set;
        }

        /// <summary>
        /// Get the number of points of each heating curve, by curve name
        /// </summary>
        public Dictionary<string, int> HCurvePoints
        {
            get;
            set;
        }

        /// <summary>
        /// Get the temperature estimates, by stage number
        /// </summary>
        public Dictionary<int, DoubleValue> TempProfileEstimate
        {
            get;
            set;
        }

        /// <summary>
        /// Get the liquid flow estimates, by stage number (Type: flow basis M, WT, LV or GV)
        /// </summary>
        public Dictionary<int, TypeUnitValue> LiquidFlowProfileEstimate
        {
            get;
            set;
        }

        /// <summary>
        /// Get the vapour flow estimates, by stage number (Type: flow basis M, WT, LV or GV)
        /// </summary>
        public Dictionary<int, TypeUnitValue> VaporFlowProfileEstimate
        {
            get;
            set;
        }

        /// <summary>
        /// Get the liquid mole fraction estimates, by stage number and component number (from 1)
        /// </summary>
        public Dictionary<int, Dictionary<int, double>> LiqPhaseCompositionProfileEstimate
        {
            get;
            set;
        }

        /// <summary>
        /// Get the vapour mole fraction estimates, by stage number and component number (from 1)
        /// </summary>
        public Dictionary<int, Dictionary<int, double>> VapPhaseCompositionProfileEstimate
        {
            get;
            set;
        }

        /// <summary>
        /// Get the net liquid flows to export, by stream name: their stage
        /// </summary>
        public Dictionary<string, int> ExportNetLiquidFlow
        {
            get;
            set;
        }

        /// <summary>
        /// Get the net vapour flows to export, by stream name: their stage
        /// </summary>
        public Dictionary<string, int> ExportNetVaporFlow
        {
            get;
            set;
        }

        /// <summary>
        /// Get the total liquid flows to export, by stream name: their stage
        /// </summary>
        public Dictionary<string, int> ExportTotalLiquidFlow
        {
            get;
            set;
        }

        /// <summary>
        /// Get the total vapour flows to export, by stream name: their stage
        /// </summary>
        public Dictionary<string, int> ExportTotalVaporFlow
        {
            get;
            set;
        }

        /// <summary>
        /// Get the liquid pump-around flows to export, by stream name: their draw (StartValue) and return (EndValue) stages
        /// </summary>
        public Dictionary<string, Boundary> ExportPumpAroundLiquidFlow
        {
            get;
            set;
        }

        /// <summary>
        /// Get the vapour pump-around flows to export, by stream name: their draw (StartValue) and return (EndValue) stages
        /// </summary>
        public Dictionary<string, Boundary> ExportPumpAroundVaporFlow
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the specs on this column
        /// </summary>
        public List<Specification> LocalSpec
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the specs that involve other units
        /// </summary>
        public List<Specification> GlobalSpec
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the defines on this column
        /// </summary>
        public List<DEFINE> LocalDefine
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the defines that involve other units
        /// </summary>
        public List<DEFINE> GlobalDefine
        {
            get;
            set;
        }

        /// <summary>
        /// Get the duty numbers that a vary adjusts
        /// </summary>
        public List<string> VaryDutyIDs
        {
            get;
            set;
        }

        /// <summary>
        /// Get the duty names that a vary adjusts
        /// </summary>
        public List<string> VaryDutyNames
        {
            get;
            set;
        }

        /// <summary>
        /// Get the draws whose rate a vary adjusts
        /// </summary>
        public List<string> VaryDrawStreamIDs
        {
            get;
            set;
        }

        /// <summary>
        /// Get the feeds whose rate a vary adjusts
        /// </summary>
        public List<string> VaryFeedStreamIDs
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether a reflux ratio or reflux rate estimate is given
        /// </summary>
        public bool bRROrRefluxEstExist
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the reflux ratio estimate (Name: its basis text; Type: flow basis)
        /// </summary>
        public TypeUnitValue EstRRatio
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the reflux rate estimate (Type: flow basis)
        /// </summary>
        public TypeUnitValue EstReflux
        {
            get;
            set;
        }

        /// <summary>
        /// Get the tray sections for tray sizing
        /// </summary>
        public List<ColumnTray> colTrays
        {
            get;
            set;
        }

        /// <summary>
        /// Get the packed sections for tray sizing
        /// </summary>
        public List<columnPack> colPacks
        {
            get;
            set;
        }

        /// <summary>
        /// Get the pump-arounds made in the case, by draw stage
        /// </summary>
        public Dictionary<string, BackDoor> paColl
        {
            get;
            set;
        }

        /// <summary>
        /// Get the energy streams made for the duties, by column ID and duty number
        /// </summary>
        public Dictionary<string, ProcessStream> QStreamForDuty
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the condenser made in the case
        /// </summary>
        public Condenser conderser
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the reboiler made in the case
        /// </summary>
        public Reboiler reboiler
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor function
        /// </summary>
        public HYSYSColumn()
        {
            this.PressureProfile = new Dictionary<int, DoubleValue>();
            this.HYSYSMainFlowsheetFeeds = new List<string>();
            this.HYSYSMainFlowsheetProducts = new List<string>();
            this.ColumnFeeds = new Dictionary<string, int>();
            this.ColumnProducts = new Dictionary<string, Dictionary<int, TypeUnitValue>>();
            this.SIDESTRIPPERS = new List<HYSYSColumn>();
            this.SIDERECTIFIERS = new List<HYSYSColumn>();
            this.PA = new List<PumpAround>();
            this.DutySpec = new Dictionary<int, Dictionary<int, TypeUnitValue>>();
            this.HeatLossGainSpec = new Dictionary<int, Dictionary<int, DoubleValue>>();
            this.DutyHCurvePlotPoints = new Dictionary<int, int>();
            this.HCurvePressureColl = new Dictionary<string, List<DoubleValue>>();
            this.HCurveDutyNO = new Dictionary<string, int>();
            this.HCurvePoints = new Dictionary<string, int>();
            this.TempProfileEstimate = new Dictionary<int, DoubleValue>();
            this.LiquidFlowProfileEstimate = new Dictionary<int, TypeUnitValue>();
            this.VaporFlowProfileEstimate = new Dictionary<int, TypeUnitValue>();
            this.LiqPhaseCompositionProfileEstimate = new Dictionary<int, Dictionary<int, double>>();
            this.VapPhaseCompositionProfileEstimate = new Dictionary<int, Dictionary<int, double>>();
            this.ExportNetLiquidFlow = new Dictionary<string, int>();
            this.ExportNetVaporFlow = new Dictionary<string, int>();
            this.ExportTotalLiquidFlow = new Dictionary<string, int>();
            this.ExportTotalVaporFlow = new Dictionary<string, int>();
            this.ExportPumpAroundLiquidFlow = new Dictionary<string, Boundary>();
            this.ExportPumpAroundVaporFlow = new Dictionary<string, Boundary>();
            this.LocalSpec = new List<Specification>();
            this.GlobalSpec = new List<Specification>();
            this.LocalDefine = new List<DEFINE>();
            this.GlobalDefine = new List<DEFINE>();
            this.VaryDutyIDs = new List<string>();
            this.VaryDutyNames = new List<string>();
            this.VaryDrawStreamIDs = new List<string>();
            this.VaryFeedStreamIDs = new List<string>();
            this.colTrays = new List<ColumnTray>();
            this.colPacks = new List<columnPack>();
            this.paColl = new Dictionary<string, BackDoor>();
            this.QStreamForDuty = new Dictionary<string, ProcessStream>();
        }

        /// <summary>
        /// Fills HYSYSMainFlowsheetFeeds and HYSYSMainFlowsheetProducts: of the streams of the
        /// column and of its side strippers and rectifiers, those that come from or go to the main
        /// flowsheet. A stream that joins two parts of the column (a draw to a side stripper, its
        /// return) is internal and in neither list. A stream missing from the list counts as
        /// joining the main flowsheet.
        /// </summary>
        /// <param name="streams">the flowsheet's streams</param>
        public void PickupColumnMainFeedsAndProducts(IList<HYSYSStream> streams)
        {
            List<HYSYSColumn> parts = GetParts();
            List<string> partIDs = new List<string>();
            foreach (HYSYSColumn part in parts)
            {
                partIDs.Add(part.UID);
            }

            this.HYSYSMainFlowsheetFeeds.Clear();
            this.HYSYSMainFlowsheetProducts.Clear();
            foreach (HYSYSColumn part in parts)
            {
                foreach (string inlet in part.InletStreams)
                {
                    HYSYSStream stream = FindStream(streams, inlet);
                    bool internalStream = stream != null && stream.Source != null && partIDs.Contains(stream.Source.UID);
                    if (!internalStream && !this.HYSYSMainFlowsheetFeeds.Contains(inlet))
                    {
                        this.HYSYSMainFlowsheetFeeds.Add(inlet);
                    }
                }
                foreach (string outlet in part.OutletStreams)
                {
                    HYSYSStream stream = FindStream(streams, outlet);
                    bool internalStream = stream != null && stream.Destination != null && partIDs.Contains(stream.Destination.UID);
                    if (!internalStream && !this.HYSYSMainFlowsheetProducts.Contains(outlet))
                    {
                        this.HYSYSMainFlowsheetProducts.Add(outlet);
                    }
                }
            }
        }

        /// <summary>
        /// Takes the named internal streams out of the column's inlets and outlets; their stages
        /// stay in ColumnFeeds.
        /// </summary>
        /// <param name="names">the internal streams' names</param>
        public void RemoveInternalStreams(List<string> names)
        {
            foreach (string name in names)
            {
                this.InletStreams.Remove(name);
                this.OutletStreams.Remove(name);
            }
        }

        /// <summary>
        /// Sorts GlobalSpec of the column and of each of its side columns: a spec whose primary
        /// and reference objects are the column, its side columns or their streams is local and
        /// copied to its column's LocalSpec; any other is marked bGlobalSpec.
        /// </summary>
        public void SeparateGlobalAndLocalSpecs()
        {
            foreach (HYSYSColumn part in GetParts())
            {
                part.LocalSpec.Clear();
                foreach (Specification spec in part.GlobalSpec)
                {
                    spec.bGlobalSpec = !(IsOwnObject(spec.PrimaryID) && IsOwnObject(spec.ReferenceID));
                    if (!spec.bGlobalSpec)
                    {
                        part.LocalSpec.Add(spec);
                    }
                }
            }
        }

        /// <summary>
        /// Sorts GlobalDefine of the column and of each of its side columns: a define whose
        /// references are the column, its side columns or their streams, and that is not linked
        /// to a calculator, is local and copied to its column's LocalDefine; any other is marked
        /// bGlobalDefine.
        /// </summary>
        public void SeparateGlobalAndLocalDefines()
        {
            foreach (HYSYSColumn part in GetParts())
            {
                part.LocalDefine.Clear();
                foreach (DEFINE define in part.GlobalDefine)
                {
                    define.bGlobalDefine = define.bLinkToCalculator || !(IsOwnObject(define.FirstRefID) && IsOwnObject(define.SecondRefID));
                    if (!define.bGlobalDefine)
                    {
                        part.LocalDefine.Add(define);
                    }
                }
            }
        }

        /// <summary>
        /// The column with its side strippers and side rectifiers.
        /// </summary>
        private List<HYSYSColumn> GetParts()
        {
            List<HYSYSColumn> parts = new List<HYSYSColumn>();
            parts.Add(this);
            parts.AddRange(this.SIDESTRIPPERS);
            parts.AddRange(this.SIDERECTIFIERS);
            return parts;
        }

        /// <summary>
        /// Whether an ID is empty, or the column, one of its side columns, or a stream of theirs
        /// (internal feeds and draws included).
        /// </summary>
        private bool IsOwnObject(string id)
        {
            if (string.IsNullOrEmpty(id) || this.ColumnFeeds.ContainsKey(id))
            {
                return true;
            }
            foreach (HYSYSColumn part in GetParts())
            {
                if (id == part.UID || part.InletStreams.Contains(id) || part.OutletStreams.Contains(id))
                {
                    return true;
                }
            }
            return false;
        }

        private static HYSYSStream FindStream(IList<HYSYSStream> streams, string name)
        {
            foreach (HYSYSStream stream in streams)
            {
                if (stream.Stream == name)
                {
                    return stream;
                }
            }
            return null;
        }

        /// <summary>
        /// Get or set the pressure drop over the column
        /// </summary>
        public DoubleValue ColumnPressureDrop
        {
            get;
            set;
        }
    }
}
