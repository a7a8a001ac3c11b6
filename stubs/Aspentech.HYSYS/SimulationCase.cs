// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
using System.Collections.Generic;

namespace Aspentech.HYSYS
{
    public interface _SimulationCase
    {
        Flowsheet Flowsheet { get; }
        BasisManager BasisManager { get; }
        UtilityObjects UtilityObjects { get; }
    }

    public interface SimulationCase : _SimulationCase
    {
    }

    /// <summary>
    /// An in-memory case with its flowsheet and basis manager.
    /// </summary>
    public class SimulationCaseClass : HysysObject, SimulationCase
    {
        public Flowsheet Flowsheet { get; set; }
        public BasisManager BasisManager { get; set; }
        public UtilityObjects UtilityObjects { get; set; } = new UtilityObjects();

        public SimulationCaseClass()
        {
            BasisManager = new BasisManager();
            Flowsheet = new Flowsheet();
        }
    }

    public class Flowsheet : HysysObject
    {
        public List<HysysObject> OperationList = new List<HysysObject>();
        public List<HysysObject> MaterialStreamList = new List<HysysObject>();
        public List<HysysObject> EnergyStreamList = new List<HysysObject>();

        public FluidPackage FluidPackage { get; set; }

        /// <summary>
        /// The application, as an object over COM.
        /// </summary>
        public object Application { get; set; } = new Application();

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
            return new Operations(OperationList, type as string);
        }

        public Streams MaterialStreams
        {
            get { return new Streams(MaterialStreamList); }
        }

        public Streams EnergyStreams
        {
            get { return new Streams(EnergyStreamList); }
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
                return new Streams(all);
            }
        }
    }

    public class BasisManager : HysysObject
    {
        public HysysCollection FluidPackages { get; set; }

        public BasisManager()
        {
            FluidPackages = new HysysCollection();
        }
    }

    public class FluidPackage : HysysObject
    {
        public ComponentList ComponentList { get; set; }

        public FluidPackage()
        {
            ComponentList = new ComponentList();
        }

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

    public class Components : HysysCollection
    {
    }

    public class ProcessStream : HysysObject
    {
        public FluidPackage FluidPackage { get; set; }

        public RealVariable Pressure
        {
            get { return GetVariable("Pressure"); }
        }

        public RealVariable Temperature
        {
            get { return GetVariable("Temperature"); }
        }

        public HysysCollection AttachedOpers = new HysysCollection();

        public double VapourFractionValue = Variable.Empty;

        public RealVariable VapourFraction
        {
            get { return GetVariable("VapourFraction"); }
        }

        public RealVariable MolarFlow
        {
            get { return GetVariable("MolarFlow"); }
        }

        public RealVariable MassFlow
        {
            get { return GetVariable("MassFlow"); }
        }

        public RealVariable StdLiqVolFlow
        {
            get { return GetVariable("StdLiqVolFlow"); }
        }

        public RealVariable StdGasFlow
        {
            get { return GetVariable("StdGasFlow"); }
        }

        public RealVariable HeatFlow
        {
            get { return GetVariable("HeatFlow"); }
        }
    }

    public class Recycle : HysysObject
    {
    }
}
