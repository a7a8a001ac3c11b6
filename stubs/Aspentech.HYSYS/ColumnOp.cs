// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
using System.Collections.Generic;
using System.Linq;

namespace Aspentech.HYSYS
{
    /// <summary>
    /// A column operation (type codes "DistillationObject", "LiqLiqExtractorObject") with its own
    /// column flowsheet.
    /// </summary>
    public class ColumnOp : HysysObject
    {
        public ColumnFlowsheet ColumnFlowsheet { get; set; }
        public ProcessStream TopVapourProduct { get; set; }
        public ProcessStream TopLiquidProduct { get; set; }
        public ProcessStream TopWaterProduct { get; set; }
        public ProcessStream BtmLiquidProduct { get; set; }

        public ColumnOp()
        {
            ColumnFlowsheet = new ColumnFlowsheet();
        }

        /// <summary>
        /// The feeds attached at ":Stream.500.n", then the column flowsheet's own feeds (a stream
        /// attached inside under the name of one already counted is the same feed).
        /// </summary>
        public HysysCollection AttachedFeeds
        {
            get { return WithInner(AttachedUnder(":Stream.500."), ColumnFlowsheet.Boundary(":Stream.504.")); }
        }

        /// <summary>
        /// The products set as top or bottom products, then those attached at ":Stream.511.n",
        /// then the column flowsheet's own products, each name once.
        /// </summary>
        public HysysCollection AttachedProducts
        {
            get
            {
                HysysCollection products = AttachedUnder(":Stream.511.");
                foreach (ProcessStream stream in new[] { BtmLiquidProduct, TopWaterProduct, TopLiquidProduct, TopVapourProduct })
                {
                    if (stream != null)
                    {
                        products.Items.Insert(0, stream);
                    }
                }
                return WithInner(products, ColumnFlowsheet.Boundary(":MaterialStream.505.", ":MaterialStream.506.", ":MaterialStream.507."));
            }
        }

        private static HysysCollection WithInner(HysysCollection outer, IEnumerable<HysysObject> inner)
        {
            outer.Items.AddRange(inner.Where(i => !outer.Items.Any(o => o.name == i.name)).ToList());
            return outer;
        }
    }
}
