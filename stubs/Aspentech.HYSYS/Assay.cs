// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// An assay of the oil manager: its bulk values and working curves, unknown until set.
    /// </summary>
    public class Assay : HysysObject
    {
        public RealFlexVariable UserPropertyCurveVariable = new RealFlexVariable();
        public RealFlexVariable WorkingCurveMassDensityVariable = new RealFlexVariable();
        public RealFlexVariable WorkingCurveMWVariable = new RealFlexVariable();

        public RealVariable BulkMassDensity
        {
            get { return GetVariable("BulkMassDensity"); }
        }

        public RealVariable BulkMolecularWeight
        {
            get { return GetVariable("BulkMolecularWeight"); }
        }

        public RealFlexVariable UserPropertyCurve
        {
            get { return UserPropertyCurveVariable; }
        }

        public RealFlexVariable WorkingCurveMassDensity
        {
            get { return WorkingCurveMassDensityVariable; }
        }

        public RealFlexVariable WorkingCurveMW
        {
            get { return WorkingCurveMWVariable; }
        }

        public object WorkingCurveMolesValue { get; set; }
    }

    public class AssayTBP : Assay
    {
    }

    public class AssayD86 : Assay
    {
    }

    public class AssayD86_D1160 : Assay
    {
    }

    public class AssayASTM_D2887 : Assay
    {
    }
}
