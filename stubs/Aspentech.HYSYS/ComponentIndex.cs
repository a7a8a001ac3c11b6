// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// The indexed property Components.index: a component's index by its name.
    /// </summary>
    public class ComponentIndex
    {
        private readonly Components _Owner;

        public ComponentIndex(Components owner)
        {
            _Owner = owner;
        }

        public int this[string name]
        {
            get { return _Owner.get_index(name); }
        }
    }
}
