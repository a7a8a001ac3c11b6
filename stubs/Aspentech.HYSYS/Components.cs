// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    public partial class Components
    {
        /// <summary>
        /// The index of a component by its name (-1 when none has it).
        /// </summary>
        public ComponentIndex index
        {
            get { return new ComponentIndex(this); }
        }

        /// <summary>
        /// Adds a component; a name already in the list is refused, as the code expects.
        /// </summary>
        public override object Add(string name, object type)
        {
            if (get_index(name) >= 0)
            {
                throw new System.ArgumentException("The component " + name + " is already in the list.");
            }
            return base.Add(name, type);
        }

        protected override HysysObject Create(string type)
        {
            return new Component();
        }
    }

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
