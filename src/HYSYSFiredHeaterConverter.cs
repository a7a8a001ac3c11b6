/*
 * Builds a fired heater unit operation in a HYSYS simulation case from a HYSYSFiredHeater data
 * object. The constructor adds the operation under the data's UID and calls CreateFiredHeater.
 * CreateFiredHeater works through the operation's BackDoor: it attaches the fluid package, the
 * combustion-side inlet and outlet, the tube-side inlet and outlet, and the air-side stream, then
 * writes fixed combustion settings and appends notes. All steps share one try block, so the first
 * exception skips every later step and logs a single conversion-failure warning with the UID. COM
 * references are released in a finally block.
 */
using Aspentech.HYSYS;
using Common;
using HYSYSObjects;
using System;
using System.Text;

namespace HYSYSHelper
{
    /// <summary>
    /// 转换加热炉类
    /// </summary>
    public class HYSYSFiredHeaterConverter : HYSYSObjectConverterBase
    {
        /// <summary>
        /// The operation created by the constructor, used both as a BackDoor for moniker calls and
        /// directly for the combustion properties.
        /// </summary>
        Aspentech.HYSYS.FiredHeater _firedHeater = null;
        HYSYSFiredHeater _data = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="simulationCase"></param>
        /// <param name="data"></param>
        public HYSYSFiredHeaterConverter(Aspentech.HYSYS.SimulationCase simulationCase, HYSYSFiredHeater data)
            : base(simulationCase)
        {
            // Exceptions from Add or from CreateFiredHeater end in this catch with nothing logged.
            try
            {
                this._data = data;
                this._firedHeater = this._Flowsheet.Operations["DynamicFiredHeaterOpObject"].Add(data.UID, "DynamicFiredHeaterOpObject") as FiredHeater;
            CreateFiredHeater();
        }
            catch (Exception e)
            {
            }
        }

        void CreateFiredHeater()
        {
            Aspentech.HYSYS.BackDoor firedHeaterBD = null;
            Aspentech.HYSYS.BackDoor bdProcessStream = null;
            Aspentech.HYSYS.ProcessStream psTubesideInlet = null;
            Aspentech.HYSYS.ProcessStream psTubesideOutlet = null;
            Aspentech.HYSYS.ProcessStream psCombsideInlet = null;
            Aspentech.HYSYS.ProcessStream psCombsideOutlet = null;
            Aspentech.HYSYS.ProcessStream psAirside = null;
            Aspentech.HYSYS.BackDoor clFluidBD = null;
            // Set when a tube-side outlet temperature is supplied. It decides whether that
            // temperature is written once the tube outlet stream is attached.
            bool isWaterSideOutOpen = false;

            try
            {
                firedHeaterBD = this._firedHeater as Aspentech.HYSYS.BackDoor;

                #region 设置流体包
                if (!string.IsNullOrEmpty(_data.FluidPackage))
                {
                    string fluid = HYSYSFluidPackages.GetMethodName(_data.FluidPackage);
                    if (!string.IsNullOrEmpty(fluid))
                    {
                        clFluidBD = this._SimCase.BasisManager.FluidPackages[fluid] as Aspentech.HYSYS.BackDoor;
                        firedHeaterBD.SendAttachObject(":CompList.300", clFluidBD);
                    }
                }
                #endregion



                #region 设置炉边进料流股
                // Only the first name in each stream list is used, read at index 0 with no check.
                // A null or empty list throws to the outer catch.
                psCombsideInlet = GetProcessStream(_data.COMBSIDEINLETSTREAMS[0].Trim());
                bdProcessStream = psCombsideInlet as Aspentech.HYSYS.BackDoor;
                firedHeaterBD.SendAttachObject(":MaterialStream.523.0", bdProcessStream);
                // When a tube-side outlet temperature is given, -32767 is written to both the
                // molar and mass flow of the combustion-side inlet.
                if (_data.TUBESIDETOUT != null)
                {
                    isWaterSideOutOpen = true;
                    psCombsideInlet.MolarFlowValue = -32767;
                    psCombsideInlet.MassFlowValue = -32767;
                }
                #endregion

                #region 设置炉边出料流股
                // The combustion outlet (":MaterialStream.510") and air inlet
                // (":MaterialStream.507") monikers have no ".0" suffix, unlike the inlet and
                // tube-side monikers.
                psCombsideOutlet = GetProcessStream(_data.COMBSIDEOUTLETSTREAMS[0].Trim());
                bdProcessStream = psCombsideOutlet as Aspentech.HYSYS.BackDoor;
                firedHeaterBD.SendAttachObject(":MaterialStream.510", bdProcessStream);
                #endregion
                #region 设置管边进料流股
                psTubesideInlet = GetProcessStream(_data.TUBESIDEINLETSTREAMS[0].Trim());
                bdProcessStream = psTubesideInlet as Aspentech.HYSYS.BackDoor;
                firedHeaterBD.SendAttachObject(":MaterialStream.500.0", bdProcessStream);
                #endregion
                #region 设置管边出料流股
                psTubesideOutlet = GetProcessStream(_data.TUBESIDEOUTLETSTREAMS[0].Trim());
                bdProcessStream = psTubesideOutlet as Aspentech.HYSYS.BackDoor;
                firedHeaterBD.SendAttachObject(":MaterialStream.501.0", bdProcessStream);

                // The temperature goes on the tube outlet only after that stream is attached,
                // using the unit string from the data.
                if (isWaterSideOutOpen)
                {
                    psTubesideOutlet.Temperature.SetValue(_data.TUBESIDETOUT.Value, _data.TUBESIDETOUT.Unit);
                }
                #endregion

                #region 设置空气侧进料流股
                psAirside = GetProcessStream(_data.AIRSIDESTREAMS[0].Trim());
                bdProcessStream = psAirside as Aspentech.HYSYS.BackDoor;
                firedHeaterBD.SendAttachObject(":MaterialStream.507", bdProcessStream);
                // The air-side stream copies the combustion inlet's current temperature and
                // pressure values, so these lines need psCombsideInlet to have been fetched above.
                psAirside.Temperature.SetValue(psCombsideInlet.Temperature.Value, "");
                psAirside.Pressure.SetValue(psCombsideInlet.Pressure.Value, "");
                #endregion

                // Combustion efficiency 60 and excess air 70 are written on every conversion,
                // whatever the source data holds.
                _firedHeater.CombustionEfficiencyValue = 60;
                _firedHeater.ExcessAirPercentValue = 70;

                //设置Note
                Aspentech.HYSYS.InternalTextVariable variableNote = firedHeaterBD.get_BackDoorTextVariable(":Notes.400").Variable as Aspentech.HYSYS.InternalTextVariable;
                // Two localized info lines are appended before the per-block ConvertNotes, each
                // ending in a newline, after any text already in the note.
                string strNote = P2Globalization.GetString("FiredHeater_Parameter_Info_1") + "\n" +
                                        P2Globalization.GetString("FiredHeater_Parameter_Info_2");
                variableNote.Value = variableNote.Value + strNote + "\n";
                //设置Notes中参数转换的说明
                foreach (string strdata in _data.ConvertNotes)
                {
                    variableNote.Value = variableNote.Value + strdata + "\n";
                }
            }
            catch (Exception e)
            {
                // The message names the block type and the data's UID, not the operation's name,
                // so it can be logged even if the operation is missing.
                DebugPrint.OutputDebugString(DebugLevel.NORMAL, WarningLevel.WARNING, string.Format(P2Globalization.GetString("UOConverter_Failed"), "HYSYS FiredHeater unit operation block", _data.UID));
            }
            finally
            {
                CleanResource.ReleaseComObjectHelper(firedHeaterBD);
                CleanResource.ReleaseComObjectHelper(bdProcessStream);
                CleanResource.ReleaseComObjectHelper(psTubesideInlet);
                CleanResource.ReleaseComObjectHelper(psTubesideOutlet);
                CleanResource.ReleaseComObjectHelper(psCombsideInlet);
                CleanResource.ReleaseComObjectHelper(psCombsideOutlet);
                CleanResource.ReleaseComObjectHelper(psAirside);
            }
        }
    }
}
