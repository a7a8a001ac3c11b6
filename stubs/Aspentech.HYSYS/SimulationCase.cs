// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
using System.Collections.Generic;
using System.Linq;

namespace Aspentech.HYSYS
{
    public interface _SimulationCase
    {
        Flowsheet Flowsheet { get; }
        BasisManager BasisManager { get; }
        UtilityObjects UtilityObjects { get; }
        HysysObject CorrelationManager { get; }
    }

    public interface SimulationCase : _SimulationCase
    {
        string FullName { get; }
        void Activate();
        void SaveAs(string fileName);
        void Close(bool saveChanges, object fileName);
    }

    /// <summary>
    /// An in-memory case with its flowsheet and basis manager.
    /// </summary>
    public class SimulationCaseClass : HysysObject, SimulationCase
    {
        public Flowsheet Flowsheet { get; set; }
        public BasisManager BasisManager { get; set; }
        public UtilityObjects UtilityObjects { get; set; }
        public HysysObject CorrelationManager { get; set; }

        public SimulationCaseClass()
        {
            UtilityObjects = new UtilityObjects();
            CorrelationManager = new HysysObject();
            BasisManager = new BasisManager();
            Flowsheet = new Flowsheet();
            Flowsheet.Owner = this;
        }

        /// <summary>
        /// The file the case was last saved as; SaveAs only keeps the name.
        /// </summary>
        public string FullName { get; set; }
        public bool Active;

        /// <summary>
        /// Activate only sets Active here, while the simulator makes this case the active one of
        /// the application.
        /// </summary>
        public void Activate()
        {
            Active = true;
        }

        public void SaveAs(string fileName)
        {
            FullName = fileName;
        }

        public bool Closed;

        /// <summary>
        /// Both arguments are ignored here and only Closed is set, so nothing is written even when
        /// saveChanges is true, whereas the simulator saves the case before closing it when asked
        /// to.
        /// </summary>
        public void Close(bool saveChanges, object fileName)
        {
            Closed = true;
        }
    }

    public class Flowsheet : HysysObject
    {
        public List<HysysObject> OperationList = new List<HysysObject>();
        public List<HysysObject> MaterialStreamList = new List<HysysObject>();
        public List<HysysObject> EnergyStreamList = new List<HysysObject>();

        public FluidPackage FluidPackage { get; set; }

        public Flowsheet()
        {
            FluidPackage = new FluidPackage();
        }

        public FlowsheetOperations Operations
        {
            get { return new FlowsheetOperations(this); }
        }

        public Operations get_Operations(object type)
        {
            return new Operations(OperationList, type as string) { Owner = this };
        }

        public Streams MaterialStreams
        {
            get { return new Streams(MaterialStreamList) { Owner = this }; }
        }

        public Streams EnergyStreams
        {
            get { return new Streams(EnergyStreamList) { Owner = this }; }
        }

        /// <summary>
        /// Material and energy streams together.
        /// </summary>
        public Streams Streams
        {
            get
            {
                List<HysysObject> all = new List<HysysObject>(MaterialStreamList);
                all.AddRange(EnergyStreamList);
                return new Streams(all) { Owner = this };
            }
        }

        /// <summary>
        /// The application, as an object over COM.
        /// </summary>
        public object Application { get; set; } = new ApplicationClass();
    }

    public partial class BasisManager : HysysObject
    {
        public FluidPackages FluidPackages { get; set; }
        public ReactionPackageManager ReactionPackageManager { get; set; }

        public BasisManager()
        {
            FluidPackages = new FluidPackages();
            ReactionPackageManager = new ReactionPackageManager();
        }

        /// <summary>
        /// Whether the basis is open for change; EndBasisChange closes it.
        /// </summary>
        public bool IsChangingBasis { get; set; }
        public bool CanEndBasisChange { get; set; } = true;

        /// <summary>
        /// Only the flag is cleared here, while the simulator leaves the basis environment and goes
        /// back to the flowsheet.
        /// </summary>
        public void EndBasisChange()
        {
            IsChangingBasis = false;
        }
    }

    public class FluidPackages : HysysCollection
    {
        protected override HysysObject Create(string type)
        {
            return new FluidPackage();
        }
    }

    public class FluidPackage : HysysObject
    {
        public ComponentList ComponentList { get; set; }

        public FluidPackage()
        {
            ComponentList = new ComponentList();
        }

        public string PropertyPackageName { get; set; }
        public HysysObject PropertyPackage { get; set; } = new HysysObject();

        public Components Components
        {
            get { return ComponentList.Components; }
        }
    }

    public class ComponentList : HysysObject
    {
        public Components Components { get; set; }

        public ComponentList()
        {
            Components = new Components();
        }
    }

    public partial class Components : HysysCollection
    {
    }

    public partial class ProcessStream : HysysObject, _IFlowsheetObject
    {
        public FluidPackage FluidPackage { get; set; }
        public RealFlexVariable ComponentMolarFlow = new RealFlexVariable();

        public RealVariable Pressure
        {
            get { return GetVariable("Pressure"); }
        }

        public RealVariable Temperature
        {
            get { return GetVariable("Temperature"); }
        }

        public double TemperatureValue
        {
            get { return GetVariable("Temperature").Number; }
        }

        public double MolarFlowValue
        {
            get { return GetVariable("MolarFlow").Value; }
            set { GetVariable("MolarFlow").Value = value; }
        }

        public double MassFlowValue
        {
            get { return GetVariable("MassFlow").Value; }
            set { GetVariable("MassFlow").Value = value; }
        }

        public double VapourFractionValue
        {
            get { return GetVariable("VapourFraction").Value; }
            set { GetVariable("VapourFraction").Value = value; }
        }

        public RealVariable ActualGasFlow
        {
            get { return GetVariable("ActualGasFlow"); }
        }

        public RealVariable MolarFlow
        {
            get { return GetVariable("MolarFlow"); }
        }

        public RealVariable VapourFraction
        {
            get { return GetVariable("VapourFraction"); }
        }

        public RealVariable MassFlow
        {
            get { return GetVariable("MassFlow"); }
        }

        public RealVariable StdLiqVolFlow
        {
            get { return GetVariable("StdLiqVolFlow"); }
        }

        public RealVariable HeatFlow
        {
            get { return GetVariable("HeatFlow"); }
        }

        public RealFlexVariable ComponentMassFlow = new RealFlexVariable();
        public RealFlexVariable ComponentVolumeFlow = new RealFlexVariable();
        public RealFlexVariable ComponentMolarFraction = new RealFlexVariable();
        public RealFlexVariable ComponentMassFraction = new RealFlexVariable();
        public RealFlexVariable ComponentVolumeFraction = new RealFlexVariable();

        public RealVariable StdGasFlow
        {
            get { return GetVariable("StdGasFlow"); }
        }
    }

    public partial class ProcessStream
    {
        /// <summary>
        /// The operations of the stream's flowsheet that the stream is attached to.
        /// </summary>
        public HysysCollection AttachedOpers
        {
            get
            {
                Flowsheet flowsheet = Owner as Flowsheet;
                List<HysysObject> opers = new List<HysysObject>();
                if (flowsheet != null)
                {
                    opers.AddRange(flowsheet.OperationList.Where(o => o.Attached.ContainsValue(this)));
                }
                return new HysysCollection(opers);
            }
        }
    }

    public class Recycle : HysysObject
    {
    }
}
