using Aspentech.HYSYS;
using Common;
using HYSYSObjects;

namespace HYSYSHelper
{
    /// <summary>
    /// The heating curves of the column's exchangers, which SetHCurve hands to the
    /// condenser, the reboiler or the side heater or cooler of the curve's duty.
    /// </summary>
    public partial class HYSYSDistillationColumnConverter
    {
        /// <summary>
        /// Sets the plot data of the condenser's heating curve. The points and pressures of the
        /// source curve are not carried over: the simulator computes its own curve.
        /// </summary>
        private void SetCondenserHCurve(HYSYSColumn columnData, DoubleValue topPressure, DoubleValue pressureDrop, int points, string hCurveName)
        {
            SetHCurvePlotData(SubObjColl[columnData.UID + "_Condenser"], "Condenser");
        }

        /// <summary>
        /// Sets the plot data of the reboiler's heating curve, as for the condenser.
        /// </summary>
        private void SetReboilerHCurve(HYSYSColumn columnData, DoubleValue topPressure, DoubleValue pressureDrop, int points, string hCurveName)
        {
            SetHCurvePlotData(SubObjColl[columnData.UID + "_Reboiler"], "Reboiler");
        }

        /// <summary>
        /// Sets the plot data of the heating curve of the pump-around whose heater or cooler has
        /// the duty dutyID; a duty that no pump-around exchanger has is left alone.
        /// </summary>
        private void SetSideHeaterCoolerHCurve(HYSYSColumn columnData, int dutyID, DoubleValue topPressure, DoubleValue pressureDrop, int points, string hCurveName)
        {
            if (!HysysSideExchangerDrawStm.ContainsKey(columnData.UID))
            {
                return;
            }
            string blockName = string.Empty;
            string drawName = string.Empty;
            string energyName = string.Empty;
            GetSideHeaterCoolerInfo(columnData.UID, dutyID, ref blockName, ref drawName, ref energyName);
            // The draw stream is named after its pump-around: <pump-around>_Draw_<phase>.
            int at = drawName.LastIndexOf("_Draw_");
            if (at > 0 && SubObjColl.ContainsKey(drawName.Substring(0, at)))
            {
                SetHCurvePlotData(SubObjColl[drawName.Substring(0, at)], "PA");
            }
        }
    }
}
