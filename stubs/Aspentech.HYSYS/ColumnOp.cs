// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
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
        /// The feeds attached at ":Stream.500.n".
        /// </summary>
        public HysysCollection AttachedFeeds
        {
            get { return AttachedUnder(":Stream.500."); }
        }

        /// <summary>
        /// The products set as top or bottom products, then those attached at ":Stream.511.n".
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
                return products;
            }
        }
    }
}
