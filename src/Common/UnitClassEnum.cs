namespace Common
{
    /// <summary>
    /// The classes of units that a value is converted in. Both spellings that the callers use
    /// are kept; members of the same meaning convert alike.
    /// </summary>
    public enum UnitClassEnum
    {
        NOTYPE,
        NUM,
        FRACTION,
        PERCENT,
        TEMPERATURE,
        Temperature,
        TEMPERATURE_DIFFERENTIAL,
        Delta,
        PRESSURE,
        Pressure,
        PRESSUREDROP,
        DELTAP,
        FlowRate,
        Flowrate,
        MolarFlow,
        MassFlow,
        MASS_FLOW,
        VOLUMEFLOW,
        DUTY,
        HEAT_FLOW,
        RPM,
        SMALL_LENGTH,
        PIPE_DIAMETER,
        CONNECTION_SIZE_DIMENSION,
        DENSITY,
        MASS_DENSITY,
        LiquidMassDensity,
        VaporMassDensity,
        VISCOSITY,
        Viscosity,
        KINEMATIC_VISCOSITY,
        KVISColStg,
        THERMAL_CONDUCTIVITY,
        ThermalConductivity,
        SURFACE_TENSION,
        SurfaceTension,
        MASS_SPECIFIC_ENTHALPY,
        MASS_SPECIFIC_ENTROPY,
        MASS_SPECIFIC_HEAT_CAPACITY,
        InverseMW,
        API,
    }
}
