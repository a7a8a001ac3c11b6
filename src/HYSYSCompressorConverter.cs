/*
 * Converts one compressor record into a compressor operation in the simulation case. The operation
 * is added under the record's UID and then configured through back-door variables and attachments.
 * The constructor adds the operation and at once calls CreateCompressor. That method resolves the
 * first inlet and outlet stream names through the base class and creates and attaches a new energy
 * stream. It then applies efficiencies, speed, performance curves, stream attachments, outlet
 * specifications, the fluid package and notes, in that order. Most steps have their own try block
 * that logs a localized warning naming the compressor, so one failed setting does not stop later
 * ones.
 */
using System;
using System.Text;
using Aspentech.HYSYS;
using Common;
using HYSYSObjects;
using P2Objects;

namespace HYSYSHelper
{
    class HYSYSCompressorConverter : HYSYSObjectConverterBase, IDisposable
    {
        /// <summary>
        /// Compressor operation added in the constructor; every step of CreateCompressor configures
        /// it, and its name fills each warning message.
        /// </summary>
        private CompressOp _Compressor = null;
        private HYSYSCompressor _Data = null;
        public HYSYSCompressorConverter(SimulationCase simulationCase, HYSYSCompressor data) : base(simulationCase)
        {
            _Data = data;
            try
            {
                // The operation type code comes from the shared map for the compressor class. Any
                // exception from Add or CreateCompressor is caught here, so constructing the
                // converter does not throw.
                _Compressor = _Flowsheet.Operations.Add(_Data.UID, P2ObjectMap.HYSYSOpTypeCodeMap[P2Common.OperationClassEnum.COMP_COMPRESSOR]) as CompressOp;
                CreateCompressor();
            }
            catch (System.Exception ex)
            {

            }
        }

        /// <summary>
        /// Applies the source record to _Compressor. Only the first entry of InletStreams and
        /// OutletStreams is used, trimmed of whitespace. GetProcessStream reuses an existing
        /// material stream of that name or adds one.
        /// </summary>
        private void CreateCompressor()
        {
            BackDoor backdoorCompressor = null;
            ProcessStream streamOutlet = null, streamInlet = null,energyStream=null;
            BackDoor backdoorEnergyStream = null;

            InternalRealVariable variableInternalReal = null, variableCurveInternalReal = null;
            BackDoor backdoorStreamOutlet = null, backdoorStreamInlet = null;

            InternalRealVariable variablePressureDrop = null;
            BackDoor backdoorFluidPackage = null;
            try
            {
                backdoorCompressor = (BackDoor)_Compressor;
                // The stream lookups sit outside the per-step try blocks, so an exception here
                // skips every later step. A COMException ends the method through the outer catch,
                // and any other exception reaches the constructor's catch.
                streamOutlet = GetProcessStream(_Data.OutletStreams[0].Trim());
                streamInlet = GetProcessStream(_Data.InletStreams[0].Trim());

                //Create an temporary energy stream in the compressor
                try
                {
                    // A new energy stream is created on each conversion, named by NameHelper, and
                    // attached at ":EnergyStream.502". The Duty step further down writes into this
                    // same stream, so if creation fails here that later step fails too and logs
                    // its own warning.
                    string strName = NameHelper.CreateEnergyStreamName();
                    energyStream = _Flowsheet.EnergyStreams.Add(strName, "") as ProcessStream;
                    backdoorEnergyStream = energyStream as BackDoor;
                    backdoorCompressor.SendAttachObject(":EnergyStream.502", backdoorEnergyStream);
                }
                catch (System.Exception)
                {
                    DebugPrint.OutputDebugString(DebugLevel.Normal, WarningLevel.Serious, string.Format(P2Globalization.GetString("CompressorConverter_SetEnergyStreamFailed"), this._Compressor.name));
                }
                
                //Set Efficiency
                if (_Data.AdiabaticEfficiency != 0)
                {
                    // A zero efficiency is treated as not given and leaves the operation's value
                    // untouched. The same zero test guards polytropic efficiency, RPM and pressure
                    // ratio below.
                    try
                    {
                        variableInternalReal = backdoorCompressor.get_BackDoorVariable(":Index.500").Variable as InternalRealVariable;
                        variableInternalReal.Value = _Data.AdiabaticEfficiency;
                    }
                    catch (System.Exception)
                    {
                        DebugPrint.OutputDebugString(DebugLevel.Normal, WarningLevel.Serious, string.Format(P2Globalization.GetString("CompressorConverter_SetADIAEffFailed"), this._Compressor.name));
                    }
                }
                if (_Data.PolytropicEfficiency != 0)
                {
                    try
                    {
                        variableInternalReal = backdoorCompressor.get_BackDoorVariable(":Index.501").Variable as InternalRealVariable;
                        variableInternalReal.Value = _Data.PolytropicEfficiency;
                    }
                    catch (System.Exception)
                    {
                        DebugPrint.OutputDebugString(DebugLevel.Normal, WarningLevel.Serious, string.Format(P2Globalization.GetString("CompressorConverter_SetPolyEffFailed"), this._Compressor.name));
                    }
                }
                //Set RPM
                if (_Data.RPM != 0)
                {
                    try
                    {
                        variableInternalReal = backdoorCompressor.get_BackDoorVariable(":Frequency.500").Variable as InternalRealVariable;
                        // RPM goes through TranslateToHYSYSUnit, so it is stored with an explicit
                        // unit, unlike the efficiencies, which are written as raw values.
                        variableInternalReal.SetValue(_Data.RPM, P2UOM.TranslateToHYSYSUnit(P2Common.UnitClassEnum.RPM));
                    }
                    catch (System.Exception)
                    {
                        DebugPrint.OutputDebugString(DebugLevel.Normal, WarningLevel.Serious, string.Format(P2Globalization.GetString("CompressorConverter_SetRPMFailed"), this._Compressor.name));
                    }
                }
                //Set Curves, if the inputed data is valid
              
                try 
                {
                    //We need to use back door method to set the head and rate and efficiency
                    if (_Data.CurveHead != null)
                    {
                        // Curve points are written by index: point i of CurveRate goes to
                        // ExtraData.103.i and the matching CurveHead point to ExtraData.104.i.
                        // CurveHead therefore needs at least as many values as CurveRate; three
                        // rates, for example, write indices 0, 1 and 2.
                        _Compressor.Curves.Add("Curve-1", "");
                        for (int i = 0; i < _Data.CurveRate.Values.Length; ++i)
                        {
                            variableCurveInternalReal = backdoorCompressor.get_BackDoorVariable("CompCurve.500(Curve-1):ExtraData.103." + i.ToString()).Variable as InternalRealVariable;
                            variableCurveInternalReal.SetValue(_Data.CurveRate.Values[i], _Data.CurveRate.UnitType);
                            variableCurveInternalReal = backdoorCompressor.get_BackDoorVariable("CompCurve.500(Curve-1):ExtraData.104." + i.ToString()).Variable as InternalRealVariable;
                            variableCurveInternalReal.SetValue(_Data.CurveHead.Values[i], _Data.CurveHead.UnitType);
                        }
                    }
                    if (_Data.CurveEfficiency != null)
                    {
                        variableCurveInternalReal = backdoorCompressor.get_BackDoorVariable(":Selection.500").Variable as InternalRealVariable;
                        // The selector value is chosen from the type string: "ADIA" writes 502 and
                        // "POLY" writes 501. Any other string leaves the selector as it was, while
                        // the efficiency points are still written.
                        if (_Data.CurveEfficiencyType == "ADIA")
                        {
                            variableCurveInternalReal.Value = 502;
                        }
                        else if (_Data.CurveEfficiencyType == "POLY")
                        {
                            variableCurveInternalReal.Value = 501;
                        }
                        // "Curve-1" is added only once: by the head branch when head data exists,
                        // otherwise here.
                        if (_Data.CurveHead == null)
                        {
                            _Compressor.Curves.Add("Curve-1", "");
                        }
                        // The number of efficiency points follows CurveRate's length, so CurveRate
                        // must be set whenever CurveEfficiency is. Point i goes to ExtraData.100.i
                        // as a plain value with no unit.
                        for (int i = 0; i < _Data.CurveRate.Values.Length; ++i)
                        {
                            variableCurveInternalReal = backdoorCompressor.get_BackDoorVariable("CompCurve.500(Curve-1):ExtraData.100." + i.ToString()).Variable as InternalRealVariable;
                            variableCurveInternalReal.Value = _Data.CurveEfficiency.Values[i];
                        }
                    }
                    if (_Data.CurveEfficiency != null && _Data.CurveHead != null)
                    {
                        // Only when both head and efficiency curves are present are these two
                        // selectors set to 1; with just one of them they stay unchanged.
                        variableCurveInternalReal = backdoorCompressor.get_BackDoorVariable(":Index.502").Variable as InternalRealVariable;
                        variableCurveInternalReal.Value = 1;
                        variableCurveInternalReal = backdoorCompressor.get_BackDoorVariable("CompCurve.500(Curve-1):Selection.100").Variable as InternalRealVariable;
                        variableCurveInternalReal.Value = 1;
                    }
                }
                catch (System.Exception)
                {
                    DebugPrint.OutputDebugString(DebugLevel.Normal, WarningLevel.Serious, string.Format(P2Globalization.GetString("CompressorConverter_SetPerformanceCurveFailed"), this._Compressor.name));
                }

                //Attach product stream to compressor
                if (_Data.OutletStreams != null)
                {
                    try
                    {
                        // The outlet attaches at ":MaterialStream.501.0" and the inlet below at
                        // ":MaterialStream.500.0". Both are attached before the pressure,
                        // pressure-drop and temperature specifications that follow.
                        backdoorStreamOutlet = streamOutlet as BackDoor;
                        backdoorCompressor.SendAttachObject(":MaterialStream.501.0", backdoorStreamOutlet);
                    }
                    catch (System.Exception)
                    {
                        DebugPrint.OutputDebugString(DebugLevel.Normal, WarningLevel.Serious, string.Format(P2Globalization.GetString("CompressorConverter_SetProductStreamsFailed"), this._Compressor.name));
                    }
                }
                if (_Data.InletStreams != null)
                {
                    try
                    {
                        backdoorStreamInlet = streamInlet as BackDoor;
                        backdoorCompressor.SendAttachObject(":MaterialStream.500.0", backdoorStreamInlet);
                    }
                    catch (System.Exception)
                    {
                        DebugPrint.OutputDebugString(DebugLevel.Normal, WarningLevel.Serious, string.Format(P2Globalization.GetString("CompressorConverter_SetFeedStreamsFailed"), this._Compressor.name));
                    }
                }

                //Attach outlet value 
                //Setting of DP and Pressure should be placed after attachment of inlet/outlet streams
                if (_Data.AttachedPressure != null)
                {
                    try
                    {
                        // Outlet pressure is set on the outlet stream itself rather than on the
                        // operation, with its unit translated to the simulator's unit name.
                        streamOutlet.Pressure.SetValue(_Data.AttachedPressure.Value, P2UOM.TranslateToHYSYSUnit(_Data.AttachedPressure.UnitType));
                    }
                    catch (System.Exception)
                    {
                        DebugPrint.OutputDebugString(DebugLevel.Normal, WarningLevel.Serious, string.Format(P2Globalization.GetString("CompressorConverter_SetOutletPressureFailed"), this._Compressor.name));
                    }
                }
                if (_Data.AttachedDP != null)
                {
                    try
                    {
                        // The pressure drop goes into the operation's ":PressureDrop.500". The
                        // same local is reused for ":Ratio.501" in the pressure-ratio step.
                        variablePressureDrop = backdoorCompressor.get_BackDoorVariable(":PressureDrop.500").Variable as InternalRealVariable;
                        variablePressureDrop.SetValue(_Data.AttachedDP.Value, P2UOM.TranslateToHYSYSUnit(_Data.AttachedDP.UnitType));
                    }
                    catch (System.Exception)
                    {
                        DebugPrint.OutputDebugString(DebugLevel.Normal, WarningLevel.Serious, string.Format(P2Globalization.GetString("CompressorConverter_SetDPFailed"), this._Compressor.name));
                    }
                }
                if (_Data.AttachedPRatio != 0)
                {
                    try
                    {
                        variablePressureDrop = backdoorCompressor.get_BackDoorVariable(":Ratio.501").Variable as InternalRealVariable;
                        variablePressureDrop.Value = _Data.AttachedPRatio;
                    }
                    catch (System.Exception)
                    {
                        DebugPrint.OutputDebugString(DebugLevel.Normal, WarningLevel.Serious, string.Format(P2Globalization.GetString("CompressorConverter_SetPRatioFailed"), this._Compressor.name));
                    }
                }
                if (_Data.Duty != null)
                {
                    // Duty is written to the energy stream's ":Power.501" rather than to the
                    // compressor. If energy stream creation failed above, backdoorEnergyStream is
                    // null and this step logs the duty warning.
                    try
                    {
                        (backdoorEnergyStream.get_BackDoorVariable(":Power.501").Variable as InternalRealVariable).SetValue(_Data.Duty.Value, P2UOM.TranslateToHYSYSUnit(_Data.Duty.UnitType));
                    }
                    catch (System.Exception)
                    {
                        DebugPrint.OutputDebugString(DebugLevel.Normal, WarningLevel.Serious, string.Format(P2Globalization.GetString("CompressorConverter_SetDutyFailed"), this._Compressor.name));
                    }
                }
                if (_Data.AttachedTemperature != null)
                {
                    try
                    {
                        // Before the outlet temperature is set, ":Index.500" is overwritten with
                        // -32767. This is the variable the adiabatic efficiency was written to
                        // above, so when both are given the temperature step writes last.
                        variableInternalReal = backdoorCompressor.get_BackDoorVariable(":Index.500").Variable as InternalRealVariable;
                        variableInternalReal.Value = -32767;
                        streamOutlet.Temperature.SetValue(_Data.AttachedTemperature.Value, P2UOM.TranslateToHYSYSUnit(_Data.AttachedTemperature.UnitType));
                    }
                    catch (System.Exception)
                    {
                        DebugPrint.OutputDebugString(DebugLevel.Normal, WarningLevel.Serious, string.Format(P2Globalization.GetString("CompressorConverter_SetOutletTempFailed"), this._Compressor.name));
                    }
                }
                //Atach the fluid package to the  associated fluid package.

                if (!string.IsNullOrEmpty(_Data.FluidPackage))
                {
                    try
                    {
                        // The record's fluid package name is first mapped to a method name; an
                        // empty result skips the attachment without a warning.
                        string methodName = HYSYSFluidPackages.GetMethodName(_Data.FluidPackage);
                        if (!string.IsNullOrEmpty(methodName))
                        {
                            backdoorFluidPackage = _SimCase.BasisManager.FluidPackages[methodName] as BackDoor;
                            backdoorCompressor.SendAttachObject(":CompList.300", backdoorFluidPackage);
                        }
                    }
                    catch (System.Exception)
                    {
                        DebugPrint.OutputDebugString(DebugLevel.Normal, WarningLevel.Serious, string.Format(P2Globalization.GetString("CompressorConverter_SetFPFailed"), this._Compressor.name));
                    }
                }

                //Set conversion notes
                try
                {
                    InternalTextVariable noteInternalText = (backdoorCompressor.get_BackDoorTextVariable(":Notes.400").Variable as InternalTextVariable);
                    // Each note is appended, followed by a newline, after the text the notes
                    // variable already holds. For notes "A" and "B", existing text T becomes T +
                    // "A\n" + "B\n".
                    foreach (string strNote in _Data.ConvertNotes)
                    {
                        noteInternalText.Value += strNote + "\n";
                    }
                }
                catch (System.Exception)
                {
                    DebugPrint.OutputDebugString(DebugLevel.Normal, WarningLevel.Serious, string.Format(P2Globalization.GetString("CompressorConverter_SetConversionNotesFailed"), this._Compressor.name));
                }
                return;

            }
            catch (System.Runtime.InteropServices.COMException comEx)
            {
                //Perhaps this object has not been inputed with all informations.
                //There is no need to report the exception if this is the case.

                return;
            }
            finally
            {
                // The finally block runs on both the normal return and the COMException path and
                // releases the references collected above; a step that was skipped leaves its
                // local null.
                CleanResource.ReleaseComObjectHelper(backdoorCompressor);
                CleanResource.ReleaseComObjectHelper(streamOutlet);
                CleanResource.ReleaseComObjectHelper(streamInlet);
                CleanResource.ReleaseComObjectHelper(energyStream);
                CleanResource.ReleaseComObjectHelper(backdoorEnergyStream);
                CleanResource.ReleaseComObjectHelper(backdoorStreamOutlet);                
                CleanResource.ReleaseComObjectHelper(variablePressureDrop);
                CleanResource.ReleaseComObjectHelper(variableInternalReal);
                
                CleanResource.ReleaseComObjectHelper(backdoorFluidPackage);
                CleanResource.ReleaseComObjectHelper(backdoorStreamInlet);
                CleanResource.ReleaseComObjectHelper(variableCurveInternalReal);
            }
        }
        /// <summary>
        /// The body is empty; the COM objects used during conversion are released inside
        /// CreateCompressor.
        /// </summary>
        public void Dispose()
        {
            
        }
    }
}
