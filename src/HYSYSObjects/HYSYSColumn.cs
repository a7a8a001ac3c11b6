using System.Collections.Generic;
using Common;

namespace HYSYSObjects
{
    /// <summary>
    /// A column
    /// </summary>
    public class HYSYSColumn : HYSYSUnitOperationBase
    {
        /// <summary>
        /// Get or set the kind of column, by its prefix (CUnitOperation.COLUMN, SIDESTRIPPER, SIDERECTIFIER)
        /// </summary>
        public string IDENTIFICATION
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the feeds, each with its stage
        /// </summary>
        public Dictionary<string, int> ColumnFeeds
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the feeds that come from the main flowsheet
        /// </summary>
        public List<string> HYSYSMainFlowsheetFeeds
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the products that go to the main flowsheet
        /// </summary>
        public List<string> HYSYSMainFlowsheetProducts
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the side strippers built with this column
        /// </summary>
        public List<HYSYSColumn> SIDESTRIPPERS
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the side rectifiers built with this column
        /// </summary>
        public List<HYSYSColumn> SIDERECTIFIERS
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the net liquid flows exported as streams, each with its stage
        /// </summary>
        public Dictionary<string, int> ExportNetLiquidFlow
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the net vapour flows exported as streams, each with its stage
        /// </summary>
        public Dictionary<string, int> ExportNetVaporFlow
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the total liquid flows exported as streams, each with its stage
        /// </summary>
        public Dictionary<string, int> ExportTotalLiquidFlow
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the total vapour flows exported as streams, each with its stage
        /// </summary>
        public Dictionary<string, int> ExportTotalVaporFlow
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the specs that refer only to the column and its own streams
        /// </summary>
        public List<Specification> LocalSpec
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set every spec of the column; those that refer to other objects are marked bGlobalSpec
        /// </summary>
        public List<Specification> GlobalSpec
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the defines that refer only to the column and its own streams
        /// </summary>
        public List<DEFINE> LocalDefine
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor function
        /// </summary>
        public HYSYSColumn()
        {
            this.ColumnFeeds = new Dictionary<string, int>();
            this.HYSYSMainFlowsheetFeeds = new List<string>();
            this.HYSYSMainFlowsheetProducts = new List<string>();
            this.SIDESTRIPPERS = new List<HYSYSColumn>();
            this.SIDERECTIFIERS = new List<HYSYSColumn>();
            this.ExportNetLiquidFlow = new Dictionary<string, int>();
            this.ExportNetVaporFlow = new Dictionary<string, int>();
            this.ExportTotalLiquidFlow = new Dictionary<string, int>();
            this.ExportTotalVaporFlow = new Dictionary<string, int>();
            this.LocalSpec = new List<Specification>();
            this.GlobalSpec = new List<Specification>();
            this.LocalDefine = new List<DEFINE>();
        }

        /// <summary>
        /// Fills HYSYSMainFlowsheetFeeds and HYSYSMainFlowsheetProducts: of the streams of the
        /// column and of its side strippers and rectifiers, those that come from or go to the main
        /// flowsheet. A stream that joins two parts of the column (a draw to a side stripper, its
        /// return) is internal and in neither list. A stream missing from the list counts as
        /// joining the main flowsheet.
        /// </summary>
        /// <param name="streams">the flowsheet's streams</param>
        public void PickupColumnMainFeedsAndProducts(IList<HYSYSStream> streams)
        {
            List<HYSYSColumn> parts = GetParts();
            List<string> partIDs = new List<string>();
            foreach (HYSYSColumn part in parts)
            {
                partIDs.Add(part.UID);
            }

            this.HYSYSMainFlowsheetFeeds.Clear();
            this.HYSYSMainFlowsheetProducts.Clear();
            foreach (HYSYSColumn part in parts)
            {
                foreach (string inlet in part.InletStreams)
                {
                    HYSYSStream stream = FindStream(streams, inlet);
                    bool internalStream = stream != null && stream.Source != null && partIDs.Contains(stream.Source.UID);
                    if (!internalStream && !this.HYSYSMainFlowsheetFeeds.Contains(inlet))
                    {
                        this.HYSYSMainFlowsheetFeeds.Add(inlet);
                    }
                }
                foreach (string outlet in part.OutletStreams)
                {
                    HYSYSStream stream = FindStream(streams, outlet);
                    bool internalStream = stream != null && stream.Destination != null && partIDs.Contains(stream.Destination.UID);
                    if (!internalStream && !this.HYSYSMainFlowsheetProducts.Contains(outlet))
                    {
                        this.HYSYSMainFlowsheetProducts.Add(outlet);
                    }
                }
            }
        }

        /// <summary>
        /// Takes the named internal streams out of the column's inlets and outlets; their stages
        /// stay in ColumnFeeds.
        /// </summary>
        /// <param name="names">the internal streams' names</param>
        public void RemoveInternalStreams(List<string> names)
        {
            foreach (string name in names)
            {
                this.InletStreams.Remove(name);
                this.OutletStreams.Remove(name);
            }
        }

        /// <summary>
        /// Sorts GlobalSpec of the column and of each of its side columns: a spec whose primary
        /// and reference objects are the column, its side columns or their streams is local and
        /// copied to its column's LocalSpec; any other is marked bGlobalSpec.
        /// </summary>
        public void SeparateGlobalAndLocalSpecs()
        {
            foreach (HYSYSColumn part in GetParts())
            {
                part.LocalSpec.Clear();
                foreach (Specification spec in part.GlobalSpec)
                {
                    spec.bGlobalSpec = !(IsOwnObject(spec.PrimaryID) && IsOwnObject(spec.ReferenceID));
                    if (!spec.bGlobalSpec)
                    {
                        part.LocalSpec.Add(spec);
                    }
                }
            }
        }

        /// <summary>
        /// Sorts GlobalDefine of the column and of each of its side columns: a define whose
        /// references are the column, its side columns or their streams, and that is not linked
        /// to a calculator, is local and copied to its column's LocalDefine; any other is marked
        /// bGlobalDefine.
        /// </summary>
        public void SeparateGlobalAndLocalDefines()
        {
            foreach (HYSYSColumn part in GetParts())
            {
                part.LocalDefine.Clear();
                foreach (DEFINE define in part.GlobalDefine)
                {
                    define.bGlobalDefine = define.bLinkToCalculator || !(IsOwnObject(define.FirstRefID) && IsOwnObject(define.SecondRefID));
                    if (!define.bGlobalDefine)
                    {
                        part.LocalDefine.Add(define);
                    }
                }
            }
        }

        /// <summary>
        /// The column with its side strippers and side rectifiers.
        /// </summary>
        private List<HYSYSColumn> GetParts()
        {
            List<HYSYSColumn> parts = new List<HYSYSColumn>();
            parts.Add(this);
            parts.AddRange(this.SIDESTRIPPERS);
            parts.AddRange(this.SIDERECTIFIERS);
            return parts;
        }

        /// <summary>
        /// Whether an ID is empty, or the column, one of its side columns, or a stream of theirs
        /// (internal feeds and draws included).
        /// </summary>
        private bool IsOwnObject(string id)
        {
            if (string.IsNullOrEmpty(id) || this.ColumnFeeds.ContainsKey(id))
            {
                return true;
            }
            foreach (HYSYSColumn part in GetParts())
            {
                if (id == part.UID || part.InletStreams.Contains(id) || part.OutletStreams.Contains(id))
                {
                    return true;
                }
            }
            return false;
        }

        private static HYSYSStream FindStream(IList<HYSYSStream> streams, string name)
        {
            foreach (HYSYSStream stream in streams)
            {
                if (stream.Stream == name)
                {
                    return stream;
                }
            }
            return null;
        }
    }
}
