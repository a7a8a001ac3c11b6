/*
 * Builds a Gibbs reactor operation inside a HYSYS flowsheet from a HYSYSGibbsReactor data object.
 * The constructor adds the operation under the data UID, then CreateGibbsReactor pushes the fluid
 * package, streams, conditions, solver limits, component specs, reaction set and notes through
 * backdoor variable paths. Each setting sits in its own try block that logs a localized warning,
 * so one failed step does not stop the later ones. The COM references gathered along the way are
 * released in a finally block, and Dispose does nothing.
 */
using System;
using System.Text;
using Aspentech.HYSYS;
using Common;
using HYSYSObjects;
using P2Objects;

namespace HYSYSHelper
{
    /// <summary>
    /// Gibbs反应器转换工具类。
    /// </summary>
    internal class HYSYSGibbsReactorConverter : HYSYSObjectConverterBase, IDisposable
    {
        /// <summary>
        /// HYSYS operation created by the constructor; it stays null if Add fails or the cast does
        /// not match.
        /// </summary>
        private GibbsReactor _GibbsReactor;
        /// <summary>
        /// Source data that CreateGibbsReactor reads for every setting.
        /// </summary>
        private HYSYSGibbsReactor _Data;

        #region 构造/析构函数

        /// <summary>
        /// 释放Gibbs反应器。
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// 创建HYSYS Gibbs反应器。
        /// </summary>
        /// <param name="simulationCase">HYSYS计算。</param>
        /// <param name="data">Gibbs反应器数据。</param>
        public HYSYSGibbsReactorConverter(SimulationCase simulationCase, HYSYSGibbsReactor data)
            : base(simulationCase)
        {
            // Assigned before the try so that CreateGibbsReactor can read it; the catch below also
            // guards against a null data when it builds the log text.
            _Data = data;
            try
            {
                // The operation is named by the data UID. Any failure here or during setup is
                // logged by the catch below, so the converter can exist with _GibbsReactor
                // still null.
                _GibbsReactor = _Flowsheet.Operations["GibbsReactorOp"].Add(data.UID, "GibbsReactorOp") as GibbsReactor;
                // Runs only after Add has returned, because every step casts _GibbsReactor to the
                // BackDoor used for attaching.
                CreateGibbsReactor();
            }
            catch (Exception ex)
            { DebugPrint.OutputDebugString(DebugLevel.OutputOriginalInfo, WarningLevel.Normal, string.Format("{0}: {1}", data == null ? string.Empty : data.UID, ex.ToString())); }
        }

        #endregion

        #region 方法

        /// <summary>
        /// 根据#Data的数据创建HYSYS Gibbs反应器。
        /// </summary>
        private void CreateGibbsReactor()
        {
            // Declared outside the try so the finally block can release whatever was obtained
            // before a failure.
            BackDoor _Tower = null;
            ProcessStream _V = null;
            ProcessStream _L = null;
            ProcessStream _W = null;
            ProcessStream[] _Feeds = null;
            ProcessStream _Q = null;
            BackDoor _HeatObj = null;
            InternalRealVariable _RealVar = null;
            BackDoor _StreamObj = null;
            BackDoor _BasisObj = null;

            try
            {
                // All later attachments and variable lookups go through this backdoor view of the
                // reactor.
                _Tower = _GibbsReactor as BackDoor;

                //设置流体包
                if (!string.IsNullOrEmpty(_Data.FluidPackage))
                {
                    try
                    { 
                        // Maps the data's fluid package to a HYSYS method name; an empty result
                        // skips the attachment and leaves the reactor on its current basis.
                        string methodName = HYSYSFluidPackages.GetMethodName(_Data.FluidPackage);
                        if (!string.IsNullOrEmpty(methodName))
                        {
                            // The basis object is looked up by that method name in the case's
                            // fluid packages and then attached to the reactor.
                            _BasisObj = (_SimCase.BasisManager.FluidPackages[methodName]) as BackDoor;
                            _Tower.SendAttachObject(":CompList.300", _BasisObj);
                        }
                    }
                    catch (Exception)
                    { DebugPrint.OutputDebugString(DebugLevel.OutputOriginalInfo, WarningLevel.Normal, string.Format(P2Globalization.GetString("GibbsRConverter_SetFPFailed"), _GibbsReactor.name)); }
                }

                //创建进料流股数组

                    _Feeds = new ProcessStream[_Data.InletStreams.Count];


                //设置3相操作
                try
                {
                    (_Tower.get_BackDoorVariable(":Selection.501.99").Variable as InternalRealVariable).Value = 1;
                }
                catch (Exception)
                { DebugPrint.OutputDebugString(DebugLevel.OutputOriginalInfo, WarningLevel.Normal, string.Format(P2Globalization.GetString("GibbsRConverter_ConvertTo3PhaseFailed"), _GibbsReactor.name)); }

                //设置进料流股
                try
                {
                    // Feed i is attached at suffix i. For example, inlets "A " and " B" are
                    // trimmed and attached at ":MaterialStream.502.0" and ".1". If one fails, the
                    // loop stops, and the later feeds stay unattached and null in the array.
                    for (int i = 0; i < _Data.InletStreams.Count; i++)
                    {
                        _Feeds[i] = GetProcessStream(_Data.InletStreams[i].Trim());
                        _StreamObj = _Feeds[i] as BackDoor;
                        _Tower.SendAttachObject(":MaterialStream.502." + i.ToString(), _StreamObj);
                    }
                }
                catch (Exception)
                { DebugPrint.OutputDebugString(DebugLevel.OutputOriginalInfo, WarningLevel.Normal, string.Format(P2Globalization.GetString("GibbsRConverter_SetFeedStreamsFailed"), _GibbsReactor.name)); }

                //设置气相
                try
                {
                    // The vapour outlet is kept in _V because the temperature and pressure steps
                    // below write to it.
                    _V = GetProcessStream(_Data.V.Trim());
                    _StreamObj = _V as BackDoor;
                    _Tower.SendAttachObject(":MaterialStream.501", _StreamObj);
                }
                catch (Exception)
                { DebugPrint.OutputDebugString(DebugLevel.OutputOriginalInfo, WarningLevel.Normal, string.Format(P2Globalization.GetString("GibbsRConverter_SetVFailed"), _GibbsReactor.name)); }

                //设置液相
                try
                {
                    // The liquid outlet is attached at its own path; nothing later reads _L except
                    // the release.
                    _L = GetProcessStream(_Data.L.Trim());
                    _StreamObj = _L as BackDoor;
                    _Tower.SendAttachObject(":MaterialStream.500", _StreamObj);
                }
                catch (Exception)
                { DebugPrint.OutputDebugString(DebugLevel.OutputOriginalInfo, WarningLevel.Normal, string.Format(P2Globalization.GetString("GibbsRConverter_SetLFailed"), _GibbsReactor.name)); }

                //设置固相
                try
                {
                    // If the lookup throws, the flowsheet flag below is not set and the solid
                    // stream is not attached.
                    _W = GetProcessStream(_Data.W.Trim());
                    _StreamObj = _W as BackDoor;
                    (((_Flowsheet as BackDoor).get_BackDoorVariable("SolverObject.400:Attribute.300").Variable) as InternalRealVariable).Value = 1;
                    _Tower.SendAttachObject(":MaterialStream.610", _StreamObj);
                }
                catch (Exception)
                { DebugPrint.OutputDebugString(DebugLevel.OutputOriginalInfo, WarningLevel.Normal, string.Format(P2Globalization.GetString("GibbsRConverter_SetWFailed"), _GibbsReactor.name)); }

                //创建代表能量流的热流股

                    try
                {
                    // A fresh energy stream with a generated name is added each time. _HeatObj
                    // keeps it for the duty step, which throws and logs if this creation failed.
                    string name = NameHelper.CreateEnergyStreamName();          //计算能量流股名称
                    _Q = _Flowsheet.EnergyStreams.Add(name, "") as ProcessStream;
                    _HeatObj = _Q as BackDoor;
                    _Tower.SendAttachObject(":EnergyStream.503", _HeatObj);
                }
                catch (Exception)
                { DebugPrint.OutputDebugString(DebugLevel.OutputOriginalInfo, WarningLevel.Normal, string.Format(P2Globalization.GetString("GibbsRConverter_SetEnergyStreamFailed"), _GibbsReactor.name)); }

                //设置压力和温度
                try
                {
                    // An explicit temperature wins. Without one, a non-adiabatic reactor takes the
                    // first feed's value in C. An adiabatic reactor gets no temperature. With no
                    // inlets, _Feeds[0] throws and only the temperature warning is logged.
                    if (_Data.AttachedTemperature != null)
                        _V.Temperature.SetValue(_Data.AttachedTemperature.Value, _Data.AttachedTemperature.Unit);
                    else if (_Data.AttachedTemperature == null && !_Data.IsAdiabatic && _Feeds[0].Temperature != null)      //没有指定温度，非绝热模拟，则温度取第一股进料温度
                        _V.Temperature.SetValue(_Feeds[0].TemperatureValue, "C");       //使用原始计算流股的单位，摄氏度
                }
                catch (Exception)
                { DebugPrint.OutputDebugString(DebugLevel.OutputOriginalInfo, WarningLevel.Normal, string.Format(P2Globalization.GetString("GibbsRConverter_SetTemperatureFailed"), _GibbsReactor.name)); }

                // Pressure is written to the vapour outlet only when the data specifies it.
                if (_Data.AttachedPressure != null)
                {
                    try
                    {
                        // Writes -32767 with an empty unit into the pressure drop before the
                        // outlet pressure is set.
                        _RealVar = _Tower.get_BackDoorVariable(":PressureDrop.500").Variable as InternalRealVariable;
                        _RealVar.SetValue(-32767, "");
                        // Uses the unit carried by the data value, so no conversion happens here.
                        _V.Pressure.SetValue(_Data.AttachedPressure.Value, _Data.AttachedPressure.Unit);
                    }
                    catch (Exception)
                    { DebugPrint.OutputDebugString(DebugLevel.OutputOriginalInfo, WarningLevel.Normal, string.Format(P2Globalization.GetString("GibbsRConverter_SetPressureFailed"), _GibbsReactor.name)); }
                }

                //设置压降
                if (_Data.DP != null)
                {
                    // Runs after the pressure step, so when both are given, the DP value replaces
                    // the -32767 written there.
                    try
                    {
                        _RealVar = _Tower.get_BackDoorVariable(":PressureDrop.500").Variable as InternalRealVariable;
                        _RealVar.SetValue(_Data.DP.Value, _Data.DP.Unit);
                    }
                    catch (Exception)
                    { DebugPrint.OutputDebugString(DebugLevel.OutputOriginalInfo, WarningLevel.Normal, string.Format(P2Globalization.GetString("GibbsRConverter_SetDPFailed"), _GibbsReactor.name)); }
                }

                //设置热负荷
                if (_Data.Duty != null)
                {
                    try
                    {
                        // Duty is set on the energy stream created above, not on the reactor.
                        _RealVar = _HeatObj.get_BackDoorVariable(":HeatFlow.501.0").Variable as InternalRealVariable;
                        _RealVar.SetValue(_Data.Duty.Value, _Data.Duty.Unit);
                    }
                    catch (Exception)
                    { DebugPrint.OutputDebugString(DebugLevel.OutputOriginalInfo, WarningLevel.Normal, string.Format(P2Globalization.GetString("GibbsRConverter_SetDutyFailed"), _GibbsReactor.name)); }
                }

                #region 计算设置

                //迭代上限
                if (_Data.MaxIteration != 0)
                {
                    // A MaxIteration of 0 skips this step and leaves the reactor's own limit
                    // unchanged.
                    try
                    {
                        _RealVar = _Tower.get_BackDoorVariable(":Count.700.0").Variable as InternalRealVariable;
                        // The integer is assigned directly to a real variable, with no unit.
                        _RealVar.Value = _Data.MaxIteration;
                    }
                    catch (Exception)
                    { DebugPrint.OutputDebugString(DebugLevel.OutputOriginalInfo, WarningLevel.Normal, string.Format(P2Globalization.GetString("GibbsRConverter_SetMaxIterationFailed"), _GibbsReactor.name)); }
                }

                //设置容差
                if (_Data.Tolerance != 0)
                {
                    // A Tolerance of 0 likewise keeps the existing value.
                    try
                    {
                        _RealVar = _Tower.get_BackDoorVariable(":Error.700.0").Variable as InternalRealVariable;
                        // Assigned as a bare value with no unit, like the iteration limit.
                        _RealVar.Value = _Data.Tolerance;
                    }
                    catch (Exception)
                    { DebugPrint.OutputDebugString(DebugLevel.OutputOriginalInfo, WarningLevel.Normal, string.Format(P2Globalization.GetString("GibbsRConverter_SetToleranceFailed"), _GibbsReactor.name)); }
                }

                //设置惰性组分
                if (_Data.InertComponents != null)
                {
                    try
                    {
                        // Component numbers in the data are 1-based and the path suffix is
                        // 0-based. For example, component 3 sets ":Boolean.609.2" to 1.
                        for (int i = 0; i < _Data.InertComponents.Length; i++)
                        {
                            // An index that resolves to no variable makes the cast null and throws
                            // on the next line. This stops the loop, so later inert components are
                            // not set.
                            _RealVar = _Tower.get_BackDoorVariable(":Boolean.609." + (_Data.InertComponents[i] - 1)).Variable as InternalRealVariable;
                            _RealVar.Value = 1;
                        }
                    }
                    catch (Exception)
                    { DebugPrint.OutputDebugString(DebugLevel.OutputOriginalInfo, WarningLevel.Normal, string.Format(P2Globalization.GetString("GibbsRConverter_SetInertComponentFailed"), _GibbsReactor.name)); }
                }

                //设置固定规定
                if (_Data.CompFixedSpec.Count != 0)
                {
                    try
                    {
                        // Keys are 1-based component numbers, so key 1 writes ":MolarFlow.608.0"
                        // with the unit stored in that entry.
                        foreach (int key in _Data.CompFixedSpec.Keys)
                        {
                            _RealVar = _Tower.get_BackDoorVariable(":MolarFlow.608." + (key - 1)).Variable as InternalRealVariable;
                            _RealVar.SetValue(_Data.CompFixedSpec[key].Value, _Data.CompFixedSpec[key].Unit);
                        }
                    }
                    catch (Exception)
                    { DebugPrint.OutputDebugString(DebugLevel.OutputOriginalInfo, WarningLevel.Normal, string.Format(P2Globalization.GetString("GibbsRConverter_SetFixedSpecFailed"), _GibbsReactor.name)); }
                }

                //设置百分比规定
                if (_Data.CompFracSpec.Count != 0)
                {
                    try
                    {
                        // Same 1-based-to-0-based mapping as the fixed specs, but the fraction is
                        // assigned as a bare value with no unit.
                        foreach (int key in _Data.CompFracSpec.Keys)
                        {
                            _RealVar = _Tower.get_BackDoorVariable(":ExtraData.608." + (key - 1)).Variable as InternalRealVariable;
                            _RealVar.Value = _Data.CompFracSpec[key];
                        }
                    }
                    catch (Exception)
                    { DebugPrint.OutputDebugString(DebugLevel.OutputOriginalInfo, WarningLevel.Normal, string.Format(P2Globalization.GetString("GibbsRConverter_SetFracSpecFailed"), _GibbsReactor.name)); }
                }

                #endregion

                #region 反应规定

                //设置反应组(活动反应组)
                if (_Data.ReactionSet != null)
                {
                    try
                    {
                        // Selection is set to 2 before the reaction set is attached by a path
                        // built from the set ID.
                        _RealVar = _Tower.get_BackDoorVariable(":Selection.601").Variable as InternalRealVariable;
                        _RealVar.Value = 2;
                        _Tower.SendAttachObject2(":RxnSet.400", "SimCase.200/FluidPkgMgr.300/RxnPackageManager.300/RxnSet.300(" + _Data.ReactionSet.ID + ")");
                    }
                    catch (Exception)
                    { DebugPrint.OutputDebugString(DebugLevel.OutputOriginalInfo, WarningLevel.Normal, string.Format(P2Globalization.GetString("GibbsRConverter_SetRXSetFailed"), _GibbsReactor.name)); }
                }

                #endregion

                #region 设置标签

                try
                {
                    // Each note is appended with a trailing newline to the existing notes text, so
                    // earlier notes are kept.
                    InternalTextVariable _TextVar = _Tower.get_BackDoorTextVariable(":Notes.400").Variable as InternalTextVariable;
                    foreach (string note in _Data.ConvertNotes)
                    {
                        _TextVar.Value = _TextVar.Value + note + "\n";
                    }
                }
                catch (Exception)
                { DebugPrint.OutputDebugString(DebugLevel.OutputOriginalInfo, WarningLevel.Normal, string.Format(P2Globalization.GetString("GibbsRConverter_SetNotesFailed"), _GibbsReactor.name)); }
                #endregion
            }
            catch (System.Runtime.InteropServices.COMException)
            {
            }
            finally
            {
                //释放
                CleanResource.ReleaseComObjectHelper(_Tower, false);
                // Every local is released whether or not its step succeeded; locals still null at
                // that point are passed in as they are.
                CleanResource.ReleaseComObjectHelper(_V, false);
                CleanResource.ReleaseComObjectHelper(_L, false);
                CleanResource.ReleaseComObjectHelper(_W, false);
                // Iterates the feed array, including entries left null when the feed loop stopped
                // early.
                for (int i = 0; i < _Feeds.Length; i++)
                    CleanResource.ReleaseComObjectHelper(_Feeds[i], false);
                CleanResource.ReleaseComObjectHelper(_Q, false);
                CleanResource.ReleaseComObjectHelper(_HeatObj, false);
                // Holds only the last stream cast, because each stream step overwrote it.
                CleanResource.ReleaseComObjectHelper(_StreamObj, false);
                // Likewise holds only the last variable fetched, since each step reused _RealVar.
                CleanResource.ReleaseComObjectHelper(_RealVar, false);
                // Set only when a fluid package method name was found and looked up.
                CleanResource.ReleaseComObjectHelper(_BasisObj, false);
            }
        }
        #endregion
    }
}
