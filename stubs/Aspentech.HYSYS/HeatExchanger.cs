// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// The model of a two-sided exchanger; the code sets it by number.
    /// </summary>
    public enum HeatExchangerModelEnum_enum
    {
    }

    /// <summary>
    /// A two-sided heat exchanger. A new one holds two active default specifications; the code
    /// treats the second (index 1) as its UA spec.
    /// </summary>
    public class HeatExchanger : HysysObject
    {
        public HeatExchangerModelEnum_enum HeatExchangerModel { get; set; }
        public HeatExchangerSpecifications Specifications { get; set; }

        public HeatExchanger()
        {
            Specifications = new HeatExchangerSpecifications();
            ((HeatExchangerSpecification)Specifications.Add("Default_Spec_0", "exchspec")).IsActive = true;
            ((HeatExchangerSpecification)Specifications.Add("Default_Spec_1", "exchspec")).IsActive = true;
        }

        public RealVariable ShellFouling
        {
            get { return GetVariable("ShellFouling"); }
        }

        public RealVariable TubeFouling
        {
            get { return GetVariable("TubeFouling"); }
        }

        public RealVariable Lmtd
        {
            get { return GetVariable("Lmtd"); }
        }

        public RealVariable UA
        {
            get { return GetVariable("UA"); }
        }

        public RealVariable Area
        {
            get { return GetVariable("Area"); }
        }

        public RealVariable Duty
        {
            get { return GetVariable("Duty"); }
        }

        public RealVariable ShellSidePressureDrop
        {
            get { return GetVariable("ShellSidePressureDrop"); }
        }

        public RealVariable TubeSidePressureDrop
        {
            get { return GetVariable("TubeSidePressureDrop"); }
        }

        public ProcessStream ShellSideProduct;

        public ProcessStream ShellSideFeed;

        public ProcessStream TubeSideProduct;

        public ProcessStream TubeSideFeed;
    }

    /// <summary>
    /// One specification of an exchanger; its values are back-door variables.
    /// </summary>
    public class HeatExchangerSpecification : HysysObject
    {
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// The specifications of an exchanger: Add makes a HeatExchangerSpecification.
    /// </summary>
    public class HeatExchangerSpecifications : HysysCollection
    {
        protected override HysysObject Create(string type)
        {
            return new HeatExchangerSpecification();
        }
    }
}
