namespace HYSYSObjects
{
    /// <summary>
    /// The kind of a separator: a two-phase flash tank or a three-phase separator
    /// </summary>
    public enum HYSYSSeparatorType
    {
        /// <summary>
        /// A two-phase flash tank
        /// </summary>
        Tank,

        /// <summary>
        /// A two-phase flash tank (the same as Tank)
        /// </summary>
        TwoPhase = Tank,

        /// <summary>
        /// A three-phase separator
        /// </summary>
        Three,

        /// <summary>
        /// A three-phase separator (the same as Three)
        /// </summary>
        ThreePhase = Three,
    }
}
