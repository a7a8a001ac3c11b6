namespace Common
{
    /// <summary>
    /// Classes of the source model: its operation classes and unit classes.
    /// </summary>
    public static class P2Common
    {
        /// <summary>
        /// Operation classes of the source model.
        /// </summary>
        public enum OperationClassEnum
        {
            COMP_COMPRESSOR,
            PIPE_PIPESEG,
        }

        /// <summary>
        /// Unit classes of the source model.
        /// </summary>
        public enum UnitClassEnum
        {
            RPM,
        }
    }
}
