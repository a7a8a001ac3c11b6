// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// A group of hypothetical components.
    /// </summary>
    public class HypoGroup : HysysObject
    {
        public HypoComponents HypoComponents { get; set; }

        public HypoGroup()
        {
            HypoComponents = new HypoComponents();
        }
    }

    public class HypoGroups : HysysCollection
    {
        protected override HysysObject Create(string type)
        {
            return new HypoGroup();
        }
    }

    public class HypoComponents : HysysCollection
    {
        protected override HysysObject Create(string type)
        {
            return new Component();
        }
    }
}
