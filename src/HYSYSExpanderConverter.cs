/*
 * Builds an expander unit operation in a HYSYS simulation case from a HYSYSExpander data object.
 * The constructor adds the operation to the flowsheet and then runs CreateExpander. CreateExpander
 * gets the operation's BackDoor and pushes each setting through backdoor monikers: fluid package,
 * a newly created energy stream, adiabatic efficiency, product and feed streams, outlet pressure,
 * pressure drop, pressure ratio, power and conversion notes. Most settings sit in their own
 * try/catch that logs a localized warning with the operation's name, so one failed setting does
 * not stop the ones after it. COM references gathered along the way are released in a finally
 * block.
 */
using Common;
using HYSYSObjects;
using System;

using System.Text;

namespace HYSYSHelper
{
    /// <summary>
    /// 转换穿透器类
    /// </summary>
    class HYSYSExpanderConverter : HYSYSObjectConverterBase, System.IDisposable
    {
        /// <summary>
        /// The HYSYS expander operation created by the constructor. CreateExpander casts it to
        /// BackDoor for every moniker call and reads its name for each warning message. It stays
        /// null if Add throws or returns an object of another type.
        /// </summary>
        Aspentech.HYSYS.ExpandOp _Expander = null;
        /// <summary>
        /// Source description of the block. It is assigned before the try so that CreateExpander
        /// can read it even though the operation is created inside the try.
        /// </summary>
        HYSYSObjects.HYSYSExpander _Data = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="simulationCase"></param>
        /// <param name="data"></param>
        public HYSYSExpanderConverter(Aspentech.HYSYS.SimulationCase simulationCase, HYSYSExpander data)
            : base(simulationCase)
        {
            _Data = data;

            try
            {
                // The operation is added under the block's UID, so that UID must be unique within
                // the flowsheet. Any exception here or escaping CreateExpander is logged as a
                // warning.
                this._Expander = this._Flowsheet.Operations["ExpandOp"].Add(data.UID, "ExpandOp") as Aspentech.HYSYS.ExpandOp;
                // Needs both _Expander and _Data to be set first, because every step inside reads
                // one or both of them.
                this.CreateExpander();
            }
            catch (Exception exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.NORMAL, WarningLevel.WARNING, exception.Message);
            }
        }
        /// <summary>
        /// dispose
        /// </summary>
        public new void Dispose()
        {
        }
        /// <summary>
        ///  创建穿透器
        /// </summary>
        void CreateExpander()
        {
            // All COM locals are declared outside the try so the finally block can reach whichever
            // of them were assigned before a failure.
            Aspentech.HYSYS.BackDoor expanderBD = null;
            Aspentech.HYSYS.ProcessStream psProduct = null;
            Aspentech.HYSYS.ProcessStream psFeed = null;

            Aspentech.HYSYS.ProcessStream psEnergyStream = null;
            Aspentech.HYSYS.BackDoor energyStreamBD = null;

            Aspentech.HYSYS.InternalRealVariable variableAdiabaticEff = null;
            Aspentech.HYSYS.InternalRealVariable variableAttachedDP = null;
            Aspentech.HYSYS.BackDoor backdoorProcessStream = null;
            Aspentech.HYSYS.BackDoor clFluid = null;

            try
            {
                expanderBD = this._Expander as Aspentech.HYSYS.BackDoor;

                #region 设置流体包
                // An empty package name skips this step. GetMethodName maps the data's name to a
                // HYSYS fluid package key, and an empty result also skips it, leaving the
                // operation's package unchanged.
                if (!string.IsNullOrEmpty(_Data.FluidPackage))
                {
                    try
                    {
                        string fluid = HYSYSFluidPackages.GetMethodName(_Data.FluidPackage);

                        if (!string.IsNullOrEmpty(fluid))
                        {
                            clFluid = this._SimCase.BasisManager.FluidPackages[fluid] as Aspentech.HYSYS.BackDoor;
                            // The package is attached through the ":CompList.300" moniker rather
                            // than through a typed property.
                            expanderBD.SendAttachObject(":CompList.300", clFluid);
                        }
                    }
                    catch (Exception e)
                    {
                        // This failure is only logged, and the conversion goes on to the streams.
                        DebugPrint.OutputDebugString(DebugLevel.NORMAL, WarningLevel.WARNING, string.Format(P2Globalization.GetString("ExpanderConverter_SetFluidPackageFailed"), _Expander.name));
                    }
                }
                #endregion

                #region 获取流股对象和流股背板对象
                // Only the first outlet and first inlet names are used. A null or empty list
                // leaves the matching stream null.
                if (_Data.OutletStreams != null && _Data.OutletStreams.Count > 0)
                    psProduct = GetProcessStream(_Data.OutletStreams[0].Trim());
                // GetProcessStream is not wrapped in its own try, so an exception from it falls to
                // the outer catch and skips every later setting.
                if (_Data.InletStreams != null && _Data.InletStreams.Count > 0)
                    psFeed = GetProcessStream(_Data.InletStreams[0].Trim());
                #endregion

                #region 创建能量背板
                try
                {
                    // A generated name is used for the new energy stream, which is then attached
                    // to the expander through ":EnergyStream.502". The power step below writes to
                    // this stream.
                    string energyStreamName = NameHelper.CreateEnergyStreamName();

                    psEnergyStream = this._Flowsheet.EnergyStreams.Add(energyStreamName, "") as Aspentech.HYSYS.ProcessStream;

                    energyStreamBD = psEnergyStream as Aspentech.HYSYS.BackDoor;
                    expanderBD.SendAttachObject(":EnergyStream.502", energyStreamBD);
                }
                catch (Exception e)
                {
                    // If this step fails, energyStreamBD can stay null, and the later power step
                    // then throws and logs its own warning.
                    DebugPrint.OutputDebugString(DebugLevel.NORMAL, WarningLevel.WARNING, string.Format(P2Globalization.GetString("ExpanderConverter_SetEnergyStreamFailed"), _Expander.name));
                }
                #endregion

                #region 设置膨胀效率
                // Zero means "not given" and leaves the variable untouched. For example, 0 skips
                // the step, while 75 writes 75 as a raw Value with no unit.
                if (_Data.AdiabaticEfficiency != 0)
                {
                    try
                    {
                        variableAdiabaticEff = expanderBD.get_BackDoorVariable(":Index.500").Variable as Aspentech.HYSYS.InternalRealVariable;
                        variableAdiabaticEff.Value = _Data.AdiabaticEfficiency;
                    }
                    catch (Exception e)
                    {
                        DebugPrint.OutputDebugString(DebugLevel.NORMAL, WarningLevel.WARNING, string.Format(P2Globalization.GetString("ExpanderConverter_SetADIAEffFailed"), _Expander.name));
                    }
                }
                #endregion
                #region 设置产品流股
                // The product stream is attached to ":MaterialStream.501.0" and the feed, below,
                // to ":MaterialStream.500.0". backdoorProcessStream is reused for both casts.
                if (_Data.OutletStreams != null)
                {
                    try
                    {
                        backdoorProcessStream = psProduct as Aspentech.HYSYS.BackDoor;
                        expanderBD.SendAttachObject(":MaterialStream.501.0", backdoorProcessStream);
                    }
                    catch (Exception e)
                    {
                        DebugPrint.OutputDebugString(DebugLevel.NORMAL, WarningLevel.WARNING, string.Format(P2Globalization.GetString("ExpanderConverter_SetProductStreamFailed"), _Expander.name));
                    }

                }
                #endregion

                #region  设置进料流股
                if (_Data.InletStreams != null)
                {
                    try
                    {
                        backdoorProcessStream = psFeed as Aspentech.HYSYS.BackDoor;
                        expanderBD.SendAttachObject(":MaterialStream.500.0", backdoorProcessStream);
                    }
                    catch (Exception e)
                    {
                        DebugPrint.OutputDebugString(DebugLevel.NORMAL, WarningLevel.WARNING, string.Format(P2Globalization.GetString("ExpanderConverter_SetFeedStreamFailed"), _Expander.name));
                    }

                }
                #endregion
                #region 设置产品流股压力
                // Outlet pressure is set on the product stream object itself, with the unit string
                // from the data, and not on the expander. If psProduct is null, the call throws
                // and is logged as a warning.
                if (this._Data.AttachedPressure != null)
                {
                    try
                    {
                        psProduct.Pressure.SetValue(this._Data.AttachedPressure.Value, this._Data.AttachedPressure.Unit);
                    }
                    catch (Exception e)
                    {
                        DebugPrint.OutputDebugString(DebugLevel.NORMAL, WarningLevel.WARNING, string.Format(P2Globalization.GetString("ExpanderConverter_SetOutletPressureFailed"), _Expander.name));
                    }
                }
                #endregion

                #region 设置压降
                // The pressure drop goes to the expander's ":PressureDrop.500" variable with its
                // unit, unlike efficiency and ratio, which are written as raw values.
                if (_Data.AttachedDP != null)
                {
                    try
                    {
                        variableAttachedDP = expanderBD.get_BackDoorVariable(":PressureDrop.500").Variable as Aspentech.HYSYS.InternalRealVariable;
                        variableAttachedDP.SetValue(this._Data.AttachedDP.Value, this._Data.AttachedDP.Unit);
                    }
                    catch (Exception e)
                    {
                        DebugPrint.OutputDebugString(DebugLevel.NORMAL, WarningLevel.WARNING, string.Format(P2Globalization.GetString("ExpanderConverter_SetDPFailed"), _Expander.name));
                    }
                }
                #endregion

                #region 设置压降比
                // As with efficiency, a ratio of 0 counts as unset. variableAttachedDP is reused
                // here for the ratio variable.
                if (this._Data.AttachedPRatio != 0)
                {
                    try
                    {
                        variableAttachedDP = expanderBD.get_BackDoorVariable(":Ratio.501").Variable as Aspentech.HYSYS.InternalRealVariable;
                        variableAttachedDP.Value = this._Data.AttachedPRatio;
                    }
                    catch (Exception e)
                    {
                        DebugPrint.OutputDebugString(DebugLevel.NORMAL, WarningLevel.WARNING, string.Format(P2Globalization.GetString("ExpanderConverter_SetPRatioFailed"), _Expander.name));
                    }
                }
                #endregion

                #region 设置发电功率
                // Power is written on the energy stream's backdoor (":Power.501"), not on the
                // expander's, so it depends on the energy stream step having succeeded.
                if (this._Data.Duty != null)
                {
                    try
                    {
                        Aspentech.HYSYS.InternalRealVariable variableDutyValue = energyStreamBD.get_BackDoorVariable(":Power.501").Variable as Aspentech.HYSYS.InternalRealVariable;
                        variableDutyValue.SetValue(this._Data.Duty.Value, this._Data.Duty.Unit);
                    }
                    catch (Exception e)
                    {
                        DebugPrint.OutputDebugString(DebugLevel.NORMAL, WarningLevel.WARNING, string.Format(P2Globalization.GetString("ExpanderConverter_SetDutyFailed"), _Expander.name));
                    }
                }
                #endregion
                #region 设置参数信息
                try
                {
                    // Notes are appended to any existing text, each one followed by a newline. For
                    // example, an empty note with ConvertNotes ["a","b"] becomes "a\nb\n". A null
                    // ConvertNotes throws here and is logged.
                    Aspentech.HYSYS.InternalTextVariable variableNote = expanderBD.get_BackDoorTextVariable(":Notes.400").Variable as Aspentech.HYSYS.InternalTextVariable;
                    foreach (string strdata in _Data.ConvertNotes)
                    {
                        variableNote.Value = variableNote.Value + strdata + "\n";
                    }
                }
                catch (Exception e)
                {
                    DebugPrint.OutputDebugString(DebugLevel.NORMAL, WarningLevel.WARNING, string.Format(P2Globalization.GetString("ExpanderConverter_SetConversionNotesFailed"), _Expander.name));
                }

                #endregion
            }
            catch (System.Runtime.InteropServices.COMException e)
            {
            }
            finally
            {
                // Releases run in the finally block, so they happen whether the settings
                // succeeded, logged a warning, or ended in the COMException catch.
                CleanResource.ReleaseComObjectHelper(expanderBD);
                CleanResource.ReleaseComObjectHelper(psProduct);
                CleanResource.ReleaseComObjectHelper(psFeed);
                CleanResource.ReleaseComObjectHelper(psEnergyStream);
                CleanResource.ReleaseComObjectHelper(energyStreamBD);
                CleanResource.ReleaseComObjectHelper(backdoorProcessStream);
                CleanResource.ReleaseComObjectHelper(variableAdiabaticEff);
                CleanResource.ReleaseComObjectHelper(variableAttachedDP);
                CleanResource.ReleaseComObjectHelper(clFluid);
            }
        }
    }
}
