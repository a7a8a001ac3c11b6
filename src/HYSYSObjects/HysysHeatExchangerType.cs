namespace HYSYSObjects
{
    /// <summary>
    /// The kind of a heat exchanger
    /// </summary>
    public enum HysysHeatExchangerType
    {
        Heater,
        Cooler,
        TwoSide,
    }
}
