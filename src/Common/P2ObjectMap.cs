using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// Maps of the source model's classes to the simulator's.
    /// </summary>
    public static class P2ObjectMap
    {
        /// <summary>
        /// The simulator's type code of each operation class.
        /// </summary>
        public static readonly Dictionary<P2Common.OperationClassEnum, string> HYSYSOpTypeCodeMap = new Dictionary<P2Common.OperationClassEnum, string>
        {
            { P2Common.OperationClassEnum.COMP_COMPRESSOR, "CompressorObject" },
            { P2Common.OperationClassEnum.PIPE_PIPESEG, "PipeSegObject" },
        };
    }
}
