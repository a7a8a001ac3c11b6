namespace HYSYSObjects
{
    /// <summary>
    /// What a heat exchanger becomes in the case
    /// </summary>
    public enum HysysHeatExchangerType
    {
        /// <summary>
        /// A two-sided heat exchanger
        /// </summary>
        HYSYS_HEATEX,
        /// <summary>
        /// A heater: the cold side only
        /// </summary>
        HYSYS_HEATER,
        /// <summary>
        /// A cooler: the hot side only
        /// </summary>
        HYSYS_COOLER,
        /// <summary>
        /// The source model's cold side curve: a heater
        /// </summary>
        COLDSECCURVE = HYSYS_HEATER,
        /// <summary>
        /// The source model's cocurrent exchanger: a cooler
        /// </summary>
        CONCURRENT = HYSYS_COOLER,
        /// <summary>
        /// The source model's countercurrent exchanger: a two-sided heat exchanger
        /// </summary>
        COUNTERFLOW = HYSYS_HEATEX,
        /// <summary>
        /// A heater (the same as HYSYS_HEATER)
        /// </summary>
        Heater = HYSYS_HEATER,
        /// <summary>
        /// A cooler (the same as HYSYS_COOLER)
        /// </summary>
        Cooler = HYSYS_COOLER,
        /// <summary>
        /// A two-sided heat exchanger (the same as HYSYS_HEATEX)
        /// </summary>
        TwoSide = HYSYS_HEATEX,
    }

    /// <summary>
    /// The utility of the energy stream of a heater or cooler
    /// </summary>
    public enum UtilityType
    {
        /// <summary>
        /// User defined
        /// </summary>
        UserDefined,
        /// <summary>
        /// Cooling water
        /// </summary>
        CoolingWater,
        /// <summary>
        /// Cryogenics
        /// </summary>
        CryoGenics,
        /// <summary>
        /// Hot oil
        /// </summary>
        HotOilFlow,
        /// <summary>
        /// Steam and condensate
        /// </summary>
        SteamCondensate,
    }

    /// <summary>
    /// The tube layout angle
    /// </summary>
    public enum TubeLayoutEnum
    {
        /// <summary>
        /// 30 degrees
        /// </summary>
        DEG_30,
        /// <summary>
        /// 60 degrees
        /// </summary>
        DEG_60,
        /// <summary>
        /// 90 degrees
        /// </summary>
        DEG_90,
        /// <summary>
        /// 45 degrees
        /// </summary>
        DEG_45,
    }

    /// <summary>
    /// Which of tube OD, ID and wall thickness is worked out from the other two
    /// </summary>
    public enum TubeDiameterCalEnum
    {
        /// <summary>
        /// The wall thickness is worked out from OD and ID
        /// </summary>
        CALCULATED,
        /// <summary>
        /// The ID is worked out from OD and wall thickness
        /// </summary>
        FROM_OD,
        /// <summary>
        /// The OD is worked out from ID and wall thickness
        /// </summary>
        FROM_ID,
    }
}
