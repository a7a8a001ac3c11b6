/*
 * Builds a conversion-reactor operation in the HYSYS flowsheet from a HYSYSConversionReactor
 * record. The constructor adds the operation and calls CreateConversionReactor. That method
 * attaches the fluid package, the feeds, the V and L products and a new energy stream, then writes
 * temperature, pressure, pressure drop, duty, reaction set and notes. Each step sits in its own
 * try block that logs a named message and moves on, so one failed step does not stop the later
 * ones. Later steps depend on earlier ones through shared locals: the DTFEED step reads the first
 * feed, the temperature and pressure steps need V and L, and the duty step needs the energy
 * stream.
 */
using System;
using System.Text;
using Aspentech.HYSYS;
using System.Runtime.InteropServices;

namespace HYSYSHelper
{
    internal class HYSYSConversionReactorConverter : HYSYSObjectConverterBase, IDisposable
    {
        #region Field
        private Aspentech.HYSYS.ConversionReactor _ConversionReactor;
        private HYSYSObjects.HYSYSConversionReactor _Data;

        /// <summary>
        /// The simulation case passed to the constructor, kept here as well as handed to the base
        /// constructor.
        /// </summary>
        private Aspentech.HYSYS.SimulationCase _SimulationCase;

        #endregion

        public void Dispose()
        {
        }
        public HYSYSConversionReactorConverter(Aspentech.HYSYS.SimulationCase simulationCase, HYSYSObjects.HYSYSConversionReactor data)
            : base(simulationCase)
        {
            _Data = data;
            _SimulationCase = simulationCase;
            // Exceptions from adding the operation are dropped here; CreateConversionReactor logs
            // its own failures step by step.
            try
            {
                // The record's UID names the operation in the flowsheet.
                _ConversionReactor =
                    _Flowsheet.get_Operations("ConversionReactorOp").Add(data.UID, "ConversionReactorOp") as Aspentech.HYSYS.ConversionReactor;
                CreateConversionReactor();
            }
            catch (Exception)
            {
                return;
            }
        }

        private void CreateConversionReactor()
        {
            Aspentech.HYSYS.BackDoor unitBD = null;
            Aspentech.HYSYS.ProcessStream V = null;
            Aspentech.HYSYS.ProcessStream L = null;
            // Sized to the inlet count before any stream is looked up, so the finally loop walks
            // every slot, including ones left null by a failed lookup.
            Aspentech.HYSYS.ProcessStream[] feedstreams = null;
            Aspentech.HYSYS.ProcessStream qjr = null;
            Aspentech.HYSYS.BackDoor qjrBD = null;
            Aspentech.HYSYS.BackDoor streamBD = null;
            Aspentech.HYSYS.InternalRealVariable dp = null;
            Aspentech.HYSYS.BackDoor fpBD = null;
            try
            {
                unitBD = _ConversionReactor as Aspentech.HYSYS.BackDoor;
                // A missing method name only skips the attachment; an exception here is logged,
                // and the feeds are still attached afterwards.
                try
                {
                    //attached FP
                    if (!string.IsNullOrEmpty(_Data.FluidPackage))
                    {
                        string methodname = HYSYSObjects.HYSYSFluidPackages.GetMethodName(_Data.FluidPackage);

                        if (!string.IsNullOrEmpty(methodname))
                        {
                            fpBD =
                                _SimCase.BasisManager.FluidPackages[methodname] as Aspentech.HYSYS.BackDoor;
                            unitBD.SendAttachObject(":CompList.300", fpBD);
                        }
                    }
                }
                catch (Exception)
                {
                    Common.DebugPrint.OutputDebugString(Common.DebugLevel.Error, Common.WarningLevel.High,
                        string.Format(Common.P2Globalization.GetString("ConvRConverter_SetFPFailed"), _ConversionReactor.name));
                }
                //feed streams
                feedstreams = new ProcessStream[_Data.InletStreams.Count];
                try
                {
                    // Feed names are trimmed before lookup, and each feed's key ends in its list
                    // position. If one lookup fails, the loop stops and the later feeds stay
                    // unattached.
                    for (int i = 0; i < _Data.InletStreams.Count; i++)
                    {
                        feedstreams[i] = GetProcessStream(_Data.InletStreams[i].Trim());
                        streamBD = feedstreams[i] as Aspentech.HYSYS.BackDoor;
                        unitBD.SendAttachObject(":MaterialStream.502." + i.ToString(), streamBD);
                    }
                }
                catch (Exception)
                {
                    Common.DebugPrint.OutputDebugString(Common.DebugLevel.Error, Common.WarningLevel.High,
                        string.Format(Common.P2Globalization.GetString("ConvRConverter_SetFeedStreamsFailed"), _ConversionReactor.name));
                }
                //v
                try
                {
                    // V and L are each attached in their own block, so a failure on one still lets
                    // the other be attached.
                    V = GetProcessStream(_Data.V.Trim());
                    streamBD = V as Aspentech.HYSYS.BackDoor;
                    unitBD.SendAttachObject(":MaterialStream.501", streamBD);
                }
                catch (Exception)
                {
                    Common.DebugPrint.OutputDebugString(Common.DebugLevel.Error, Common.WarningLevel.High,
                        string.Format(Common.P2Globalization.GetString("ConvRConverter_SetVFailed"), _ConversionReactor.name));
                }
                //l
                try
                {
                    L = GetProcessStream(_Data.L.Trim());
                    streamBD = L as Aspentech.HYSYS.BackDoor;
                    unitBD.SendAttachObject(":MaterialStream.500", streamBD);
                }
                catch (Exception)
                {
                    Common.DebugPrint.OutputDebugString(Common.DebugLevel.Error, Common.WarningLevel.High,
                        string.Format(Common.P2Globalization.GetString("ConvRConverter_SetLFailed"), _ConversionReactor.name));
                }
                //qjr
                try
                {
                    // A new energy stream with a generated name is always created. If this fails,
                    // qjrBD stays null, and the duty step below then fails and logs its own
                    // message.
                    string name = Common.NameHelper.CreateEnergyStreamName();
                    qjr = _Flowsheet.EnergyStreams.Add(name, "") as Aspentech.HYSYS.ProcessStream;
                    qjrBD = qjr as Aspentech.HYSYS.BackDoor;
                    unitBD.SendAttachObject(":EnergyStream.503", qjrBD);
                }
                catch (Exception)
                {
                    Common.DebugPrint.OutputDebugString(Common.DebugLevel.Error, Common.WarningLevel.High,
                        string.Format(Common.P2Globalization.GetString("ConvRConverter_SetEnergyStreamFailed"), _ConversionReactor.name));
                }
                //dtfeed
                try
                {
                    // The first feed's temperature plus DTFEED converted to C is written to both
                    // products. Example: a first feed at 60 and a DT of 15 give 75 C on V and L. A
                    // first feed whose temperature is -32767 only logs DTFEEDNotSet.
                    if (_Data.AttachedDTFEED != null && feedstreams[0].Temperature != null)
                    {
                        if (feedstreams[0].Temperature.Value == -32767d)
                        {
                            Common.DebugPrint.OutputDebugString(Common.DebugLevel.Error, Common.WarningLevel.High,
                            string.Format(Common.P2Globalization.GetString("DTFEEDNotSet"), _ConversionReactor.name));
                        }
                        else
                        {
                            Common.DoubleValue temp = new Common.DoubleValue();
                            temp.Value = feedstreams[0].Temperature.Value + P2DataMapResult.HYSYSUOMMap.GetConvertedValue(Common.UnitClassEnum.Delta,
                                _Data.AttachedDTFEED, "C").Value;
                            temp.Unit = "C";
                            V.Temperature.SetValue(temp.Value, temp.Unit);
                            L.Temperature.SetValue(temp.Value, temp.Unit);
                        }
                    }
                }
                catch (Exception)
                {
                    Common.DebugPrint.OutputDebugString(Common.DebugLevel.Error, Common.WarningLevel.High,
                        string.Format(Common.P2Globalization.GetString("ConvRConverter_SetDTFEEDFailed"), _ConversionReactor.name));
                }
                //temparature
                try
                {
                    // Runs after the DTFEED step, so an explicit temperature overwrites the one
                    // derived from DTFEED.
                    if (_Data.AttachedTemperature != null)
                    {
                        V.Temperature.SetValue(_Data.AttachedTemperature.Value, _Data.AttachedTemperature.Unit);
                        L.Temperature.SetValue(_Data.AttachedTemperature.Value, _Data.AttachedTemperature.Unit);
                    }
                }
                catch (Exception)
                {
                    Common.DebugPrint.OutputDebugString(Common.DebugLevel.Error, Common.WarningLevel.High,
                        string.Format(Common.P2Globalization.GetString("ConvRConverter_SetTemperatureFailed"), _ConversionReactor.name));
                }
                //pressure
                try
                {
                    // Sets the same pressure on both products, then writes -32767 with an empty
                    // unit to the operation's pressure-drop variable.
                    if (_Data.AttachedPressure != null)
                    {
                        //pressure
                        V.Pressure.SetValue(_Data.AttachedPressure.Value, _Data.AttachedPressure.Unit);
                        L.Pressure.SetValue(_Data.AttachedPressure.Value, _Data.AttachedPressure.Unit);

                        //DP
                        dp =
                            unitBD.get_BackDoorVariable(":PressureDrop.500").Variable as Aspentech.HYSYS.InternalRealVariable;
                        dp.SetValue(-32767d, "");
                    }
                }
                catch (Exception)
                {
                    Common.DebugPrint.OutputDebugString(Common.DebugLevel.Error, Common.WarningLevel.High,
                        string.Format(Common.P2Globalization.GetString("ConvRConverter_SetPressureFailed"), _ConversionReactor.name));
                }
                //dp
                try
                {
                    // Runs after the pressure step, so a given DP replaces the -32767 written
                    // there even when a pressure was also given.
                    if (_Data.DP != null)
                    {
                        dp =
                         unitBD.get_BackDoorVariable(":PressureDrop.500").Variable as Aspentech.HYSYS.InternalRealVariable;
                        dp.SetValue(_Data.DP.Value, _Data.DP.Unit);
                    }
                }
                catch (Exception)
                {
                    Common.DebugPrint.OutputDebugString(Common.DebugLevel.Error, Common.WarningLevel.High,
                        string.Format(Common.P2Globalization.GetString("ConvRConverter_SetDPFailed"), _ConversionReactor.name));
                }
                //duty
                try
                {
                    if (_Data.Duty != null)
                    {
                        // The dp local is reused for the energy stream's heat-flow variable; the
                        // duty goes on the stream, not on the operation.
                        dp =
                         qjrBD.get_BackDoorVariable(":HeatFlow.501.0").Variable as Aspentech.HYSYS.InternalRealVariable;
                        dp.SetValue(_Data.Duty.Value, _Data.Duty.Unit);
                    }
                }
                catch (Exception)
                {
                    Common.DebugPrint.OutputDebugString(Common.DebugLevel.Error, Common.WarningLevel.High,
                        string.Format(Common.P2Globalization.GetString("ConvRConverter_SetDutyFailed"), _ConversionReactor.name));
                }
                //reaction set
                try
                {
                    if (_Data.ReactionSet != null)
                    {
                        // The reaction set is attached by a path string that ends in the set's ID
                        // in parentheses.
                        unitBD.SendAttachObject2(":RxnSet.400", "SimCase.200/FluidPkgMgr.300/RxnPackageManager.300/RxnSet.300(" + _Data.ReactionSet.ID + ")");
                    }
                }
                catch (Exception)
                {
                    Common.DebugPrint.OutputDebugString(Common.DebugLevel.Error, Common.WarningLevel.High,
                        string.Format(Common.P2Globalization.GetString("ConvRConverter_SetRXSetFailed"), _ConversionReactor.name));
                }
                //Notes
                try
                {
                    Aspentech.HYSYS.InternalTextVariable notes =
                           unitBD.get_BackDoorTextVariable(":Notes.400").Variable as Aspentech.HYSYS.InternalTextVariable;
                    // Each note is appended on its own line after any text already in the notes.
                    foreach (string each in _Data.ConvertNotes)
                    {
                        notes.Value += each + "\n";
                    }
                }
                catch (Exception)
                {
                    Common.DebugPrint.OutputDebugString(Common.DebugLevel.Error, Common.WarningLevel.High,
                        string.Format(Common.P2Globalization.GetString("ConvRConverter_SetNotesFailed"), _ConversionReactor.name));
                }
            }
            catch (COMException)
            {
                // Only COM errors that escape the per-step blocks end here. Other exception types,
                // such as a null inlet list, propagate to the constructor, which drops them.
                return;
            }
            finally
            {
                // Releases run on every path: the operation, the products, each feed slot in turn,
                // the energy stream, the last dp variable and the fluid package.
                Common.CleanResource.ReleaseComObjectHelper(unitBD, false);
                Common.CleanResource.ReleaseComObjectHelper(V, false);
                Common.CleanResource.ReleaseComObjectHelper(L, false);
                for (int i = 0; i < feedstreams.Length; i++)
                {
                    Common.CleanResource.ReleaseComObjectHelper(feedstreams[i], false);
                }
                Common.CleanResource.ReleaseComObjectHelper(qjr, false);
                Common.CleanResource.ReleaseComObjectHelper(qjrBD, false);
                Common.CleanResource.ReleaseComObjectHelper(streamBD, false);
                Common.CleanResource.ReleaseComObjectHelper(dp, false);
                Common.CleanResource.ReleaseComObjectHelper(fpBD, false);
            }

        }


    }
}
