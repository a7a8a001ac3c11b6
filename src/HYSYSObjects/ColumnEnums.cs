namespace HYSYSObjects
{
    /// <summary>
    /// The phases a column separates.
    /// </summary>
    public enum ColumnPhaseEnum
    {
        Vapor_Liquid,
        Liquid_Liquid,
        Separation,
    }

    /// <summary>
    /// How a column is solved.
    /// </summary>
    public enum SolveMethodTypeEnum
    {
        Standard,
        OptionReactive,
    }

    /// <summary>
    /// The kinds of condenser.
    /// </summary>
    public enum HYSYSCondenserTypeEnum
    {
        SimpleCondenser,
        PartialVaporPhase,
        OverheadVapourLiquid,
        OverheadLiquid,
    }

    /// <summary>
    /// The kinds of reboiler.
    /// </summary>
    public enum HYSYSReboilerTypeEnum
    {
        KettleReboiler,
        Pump_around,
    }

    /// <summary>
    /// The kinds of tray.
    /// </summary>
    public enum TrayTypeEnum
    {
        Sieve,
        Valve,
        BubbleCap,
    }

    /// <summary>
    /// What tray sizing computes: the diameter, or the flooding of a given diameter.
    /// </summary>
    public enum HydraulicsCalulationModeEnum
    {
        Diameter,
        Flooding,
    }

    /// <summary>
    /// The vendors of structured packing.
    /// </summary>
    public enum StructuredPackTypeEnum
    {
        Sulzer,
        Flexeramic,
        Flexipac,
        Intalox,
        InterNLockJaeger,
    }
}
