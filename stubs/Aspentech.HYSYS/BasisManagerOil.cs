// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
using System.Collections.Generic;

namespace Aspentech.HYSYS
{
    public partial class BasisManager
    {
        /// <summary>
        /// The oil manager, the hypo groups and the component lists (the master one first);
        /// StartOilChange opens the oil manager for change and EndOilChange closes it.
        /// </summary>
        public OilManager OilManager { get; set; } = new OilManager();
        public HypoGroups HypoGroups { get; set; } = new HypoGroups();
        public HysysCollection ComponentLists { get; set; } = new HysysCollection(new List<HysysObject> { new ComponentList { name = "Master Component List" } });
        public bool IsChangingOil;

        public void StartOilChange()
        {
            IsChangingOil = true;
        }

        public void EndOilChange()
        {
            IsChangingOil = false;
        }
    }
}
