/*
 * Builds a HYSYS separator operation inside a simulation case from a converted separator
 * description, as a flash tank or a three-phase separator depending on the separator type. The
 * constructor adds the operation to the flowsheet and then runs one creation routine. That routine
 * attaches the fluid package and the streams, applies each condition mode whose flag is set
 * (isothermal, adiabatic, dew, bubble, fixed spec), then entrainment and a global specification,
 * and finally appends the conversion notes. Most settings are written through BackDoor monikers on
 * the separator or on its streams, and the field _InternalVal is reused as a scratch handle for
 * each write. Specifications that cannot be mapped are recorded as text in the data's ConvertNotes
 * list instead of being applied.
 */
using System;
using System.Linq;
using Aspentech.HYSYS;
using HYSYSObjects;
using P2Objects;
using Common;
using P2DataMapResult;

namespace HYSYSHelper
{
    /// <summary>
    /// Converts one HYSYSSeparator description into a live separator operation; _Flowsheet,
    /// _SimCase, GetProcessStream and GetEnergyStream come from HYSYSObjectConverterBase. All work
    /// happens during construction, and the class exposes no public members beyond the constructor.
    /// </summary>
    public class SeparatorConverter : HYSYSObjectConverterBase
    {
        /// <summary>
        /// The operation added to the flowsheet. It stays null when the type is neither Tank nor
        /// Three, or when the Add call fails or returns a different type; the creation methods
        /// return at their guard in that case.
        /// </summary>
        private Separator _Separator = null;
        /// <summary>
        /// Source description read by every step; SetSpec also appends to its ConvertNotes list,
        /// which is later copied into the separator notes.
        /// </summary>
        private HYSYSSeparator _Data = null;
        /// <summary>
        /// The same object as _Separator viewed as a BackDoor; every moniker read or write on the
        /// separator goes through it.
        /// </summary>
        private BackDoor _SepBD;
        /// <summary>
        /// Scratch handle overwritten by each moniker write, so it only holds the variable touched
        /// last and carries no meaning between steps.
        /// </summary>
        private InternalRealVariable _InternalVal = null;
        
        #region ####Create####
        /// <summary>
        /// Only the Tank and Three separator types produce an operation; any other type leaves the
        /// converter with null fields. An exception thrown while adding or configuring ends setup
        /// at that point without reaching the caller, and any settings already applied stay in the
        /// flowsheet.
        /// </summary>
        public SeparatorConverter(SimulationCase simulationCase, HYSYSSeparator data) : base(simulationCase)
        {
            _Data = data;
            if (_Data.SeparatorType == HYSYSSeparatorType.Tank)
            {
                try
                {
                    // The operation is named after the data's UID. The result is cast with 'as',
                    // so a non-Separator result gives null, and CreateSeparator then returns at
                    // its first check.
                    _Separator = _Flowsheet.Operations["FlashTankObject"].Add(data.UID, "FlashTankObject") as Separator;
                    _SepBD = _Separator as BackDoor;
                    CreateSeparator();
                }
                catch (Exception)
                {
                }
            }
            else if (_Data.SeparatorType == HYSYSSeparatorType.Three)
            {
                try
                {
                    // Same as the tank path, but using the three-phase operation type, followed by
                    // the three-phase creation routine.
                    _Separator = _Flowsheet.Operations["Sep3OpObject"].Add(data.UID, "Sep3OpObject") as Separator;
                    _SepBD = _Separator as BackDoor;
                    CreateThreePhaseSep();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Fixed order of steps: fluid package, streams, the five condition-mode methods,
        /// entrainment, global spec, notes, then the pressure-define check. Streams are attached
        /// before the mode methods set values on them. Notes are copied after SetSpec, so the notes
        /// SetSpec adds are included. The pressure check runs last, so its pressure-drop write is
        /// the final one.
        /// </summary>
        private void CreateSeparator()
        {
            if (_Separator == null || _Data == null)
                return;

            // Maps the data's package to a HYSYS package name; a null or empty result skips the
            // attach and leaves the separator with whatever package it already had.
            var fluidPackage = HYSYSFluidPackages.GetMethodName(_Data.FluidPackage);
            if (!string.IsNullOrEmpty(fluidPackage))
            {
                // The package is attached only when a basis package has exactly this name; LINQ
                // Contains on strings compares case-sensitively.
                if (((string[])_SimCase.BasisManager.FluidPackages.Names).Contains(fluidPackage))
                {
                    var fluidPackageBD = _SimCase.BasisManager.FluidPackages[fluidPackage] as BackDoor;
                    // Attaches the basis package to the separator through the ":CompList.300"
                    // moniker.
                    _SepBD.SendAttachObject(":CompList.300", fluidPackageBD);
                }
            }

            //add stream
            SetSeparatorStreams();

            // Each mode method checks its own flag and returns at once when the flag is off, so
            // all of them can be called in turn. If several flags are set, a later method
            // overwrites the vapour temperature, pressure or pressure drop written by an earlier
            // one.
            SetIsoThermal();

            SetAdiabatic();

            SetSeparatorDew();

            SetBubble();

            SetSeparatorTPSpec();

            //set entrainment
            SetEntrainment();

            // Runs after the streams are attached, because both the rate Set operation and the
            // direct stream assignment look up streams by ID.
            SetSpec();

            //add notes
            InternalTextVariable noteArea = _SepBD.get_BackDoorTextVariable(":Notes.400").Variable as InternalTextVariable;
            // Each note is appended with a trailing newline, and existing note text is kept; for
            // example, notes "A" and "B" add "A\nB\n" to whatever text is already there.
            foreach (var note in _Data.ConvertNotes)
            {
                noteArea.Value += note + "\n";
            }

            // Scans the global defines for the first entry whose main property starts with
            // CUnitOperation.PRESSURE and has no second reference. On a match, the value -32767 is
            // written to ":PressureDrop.500" and the method ends. This is the last step, so the
            // early return only stops the scan.
            if (_Data.GlobalDefine != null && _Data.GlobalDefine.Count > 0)
            {
                foreach (var item in _Data.GlobalDefine)
                {
                    if(item.MainProperty.StartsWith(CUnitOperation.PRESSURE) && string.IsNullOrEmpty(item.SecondRefID))
                    {
                        _InternalVal = _SepBD.get_BackDoorVariable(":PressureDrop.500").Variable as InternalRealVariable;
                        _InternalVal.Value = -32767;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Inlets are attached at ":MaterialStream.502.&lt;n&gt;" with n counting from 0 in list
        /// order; for example, three inlets go to .502.0, .502.1 and .502.2. The vapour outlet goes
        /// to 501, the liquid outlet to 500 and the energy stream to 503. A null inlet list or an
        /// empty name skips that connection.
        /// </summary>
        private void SetSeparatorStreams()
        {
            if (_Data.InletStreams != null)
            {
                int nIndex = 0;
                foreach (var inletStream in _Data.InletStreams)
                {
                    // The looked-up stream is cast with 'as', so a non-BackDoor result is passed
                    // on as null.
                    BackDoor inletBD = GetProcessStream(inletStream) as BackDoor;
                    _SepBD.SendAttachObject(":MaterialStream.502." + nIndex.ToString(), inletBD);
                    nIndex++;
                }
            }

            if (!string.IsNullOrEmpty(_Data.VapourOutletStream))
            {
                var vapBD = GetProcessStream(_Data.VapourOutletStream) as BackDoor;
                _SepBD.SendAttachObject(":MaterialStream.501", vapBD);
            }

            if (!string.IsNullOrEmpty(_Data.LiquidOutletStream))
            {
                var liqBD = GetProcessStream(_Data.LiquidOutletStream) as BackDoor;
                _SepBD.SendAttachObject(":MaterialStream.500", liqBD);
            }

            if (!string.IsNullOrEmpty(_Data.EnergyStream))
            {
                var energyBD = GetEnergyStream(_Data.EnergyStream) as BackDoor;
                _SepBD.SendAttachObject(":EnergyStream.503", energyBD);
            }
        }
        #endregion

        #region ####Type####
        /// <summary>
        /// Runs only when IsDew is set and a vapour outlet is named. Priority: outlet temperature,
        /// else outlet pressure, else inlet pressure delta. The temperature and pressure branches
        /// first write -32767 to the separator pressure drop and then set the value on the vapour
        /// stream. The delta branch writes the delta, with its unit, as the pressure drop.
        /// </summary>
        private void SetSeparatorDew()
        {
            if (!_Data.IsDew)
                return;

            if (!string.IsNullOrEmpty(_Data.VapourOutletStream))
            {
                var vapStrem = GetProcessStream(_Data.VapourOutletStream);
                var liqStrem = GetProcessStream(_Data.LiquidOutletStream);
                var energyStream = GetEnergyStream(_Data.EnergyStream);

                if (_Data.OutLetStreamTemp != null)
                {
                    _InternalVal = _SepBD.get_BackDoorVariable(":PressureDrop.500").Variable as InternalRealVariable;
                    _InternalVal.Value = -32767;
                    vapStrem.Temperature.SetValue(_Data.OutLetStreamTemp.Value, _Data.OutLetStreamTemp.Unit);
                }
                else if (_Data.OutletStreamPressure != null)
                {
                    _InternalVal = _SepBD.get_BackDoorVariable(":PressureDrop.500").Variable as InternalRealVariable;
                    _InternalVal.Value = -32767;
                    vapStrem.Pressure.SetValue(_Data.OutletStreamPressure.Value, _Data.OutletStreamPressure.Unit);
                }
                else if (_Data.InletDeltaPressure != null)
                {
                    _InternalVal = _SepBD.get_BackDoorVariable(":PressureDrop.500").Variable as InternalRealVariable;
                    _InternalVal.SetValue(_Data.InletDeltaPressure.Value, _Data.InletDeltaPressure.Unit);
                }

                // The liquid outlet molar flow is set to zero whichever branch ran, including when
                // none of the three values was given.
                liqStrem.MolarFlow.Value = 0;
            }
        }

        /// <summary>
        /// Same priority order as the dew case (temperature, pressure, pressure delta) but gated by
        /// HasSpec, and it changes no flow.
        /// </summary>
        private void SetSeparatorTPSpec()
        {
            if (!_Data.HasSpec)
                return;

            if (!string.IsNullOrEmpty(_Data.VapourOutletStream))
            {
                var vapStrem = GetProcessStream(_Data.VapourOutletStream);

                if (_Data.OutLetStreamTemp != null)
                {
                    _InternalVal = _SepBD.get_BackDoorVariable(":PressureDrop.500").Variable as InternalRealVariable;
                    _InternalVal.Value = -32767;
                    vapStrem.Temperature.SetValue(_Data.OutLetStreamTemp.Value, _Data.OutLetStreamTemp.Unit);
                }
                else if (_Data.OutletStreamPressure != null)
                {
                    _InternalVal = _SepBD.get_BackDoorVariable(":PressureDrop.500").Variable as InternalRealVariable;
                    _InternalVal.Value = -32767;
                    vapStrem.Pressure.SetValue(_Data.OutletStreamPressure.Value, _Data.OutletStreamPressure.Unit);
                }
                else if (_Data.InletDeltaPressure != null)
                {
                    _InternalVal = _SepBD.get_BackDoorVariable(":PressureDrop.500").Variable as InternalRealVariable;
                    _InternalVal.SetValue(_Data.InletDeltaPressure.Value, _Data.InletDeltaPressure.Unit);
                }
            }
        }
        #endregion

        #region ####ThreePhaseSep####
        /// <summary>
        /// Mirrors CreateSeparator using the three-phase stream, dew and spec variants; unlike the
        /// flash tank routine, it does not scan the global defines for a pressure entry.
        /// </summary>
        private void CreateThreePhaseSep()
        {
            if (_Separator == null || _Data == null)
                return;

            var fluidPackage = HYSYSFluidPackages.GetMethodName(_Data.FluidPackage);
            if (!string.IsNullOrEmpty(fluidPackage))
            {
                // As in the flash tank path, the package is attached only if a package of that
                // name already exists in the basis.
                if (((string[])_SimCase.BasisManager.FluidPackages.Names).Contains(fluidPackage))
                {
                    var fluidPackageBD = _SimCase.BasisManager.FluidPackages[fluidPackage] as BackDoor;
                    _SepBD.SendAttachObject(":CompList.300", fluidPackageBD);
                }
            }

            //add stream
            SetThreeSepStreams();

            SetIsoThermal();

            SetAdiabatic();

            SetThreeSepDew();

            SetBubble();

            SetThreeSepTPSpec();

            //set entrainment
            SetEntrainment();

            SetSpec();

            //add notes
            InternalTextVariable noteArea = _SepBD.get_BackDoorTextVariable(":Notes.400").Variable as InternalTextVariable;
            foreach (var note in _Data.ConvertNotes)
            {
                noteArea.Value += note + "\n";
            }
        }

        /// <summary>
        /// Same connections as the flash tank, plus the heavy liquid outlet at
        /// ":MaterialStream.610"; empty names are skipped.
        /// </summary>
        private void SetThreeSepStreams()
        {
            if (_Data.InletStreams != null)
            {
                int nIndex = 0;
                foreach (var inletStream in _Data.InletStreams)
                {
                    BackDoor inletBD = GetProcessStream(inletStream) as BackDoor;
                    _SepBD.SendAttachObject(":MaterialStream.502." + nIndex.ToString(), inletBD);
                    nIndex++;
                }
            }

            if (!string.IsNullOrEmpty(_Data.VapourOutletStream))
            {
                var vapBD = GetProcessStream(_Data.VapourOutletStream) as BackDoor;
                _SepBD.SendAttachObject(":MaterialStream.501", vapBD);
            }

            if (!string.IsNullOrEmpty(_Data.LiquidOutletStream))
            {
                var liqBD = GetProcessStream(_Data.LiquidOutletStream) as BackDoor;
                _SepBD.SendAttachObject(":MaterialStream.500", liqBD);
            }

            if (!string.IsNullOrEmpty(_Data.HeavyLiquidtStream))
            {
                var draftWaterBD = GetProcessStream(_Data.HeavyLiquidtStream) as BackDoor;
                _SepBD.SendAttachObject(":MaterialStream.610", draftWaterBD);
            }

            if (!string.IsNullOrEmpty(_Data.EnergyStream))
            {
                var energyBD = GetEnergyStream(_Data.EnergyStream) as BackDoor;
                _SepBD.SendAttachObject(":EnergyStream.503", energyBD);
            }
        }

        /// <summary>
        /// Three-phase dew case: same temperature, pressure, pressure delta priority as the flash
        /// tank version. Afterwards it zeroes the molar flow of both the liquid outlet and the
        /// heavy liquid outlet.
        /// </summary>
        private void SetThreeSepDew()
        {
            if (!_Data.IsDew)
                return;

            if (!string.IsNullOrEmpty(_Data.VapourOutletStream))
            {
                var vapStrem = GetProcessStream(_Data.VapourOutletStream);
                var liqStrem = GetProcessStream(_Data.LiquidOutletStream);
                var draftWater = GetProcessStream(_Data.HeavyLiquidtStream);

                var energyStream = GetEnergyStream(_Data.EnergyStream);

                if (_Data.OutLetStreamTemp != null)
                {
                    _InternalVal = _SepBD.get_BackDoorVariable(":PressureDrop.500").Variable as InternalRealVariable;
                    _InternalVal.Value = -32767;
                    vapStrem.Temperature.SetValue(_Data.OutLetStreamTemp.Value, _Data.OutLetStreamTemp.Unit);
                }
                else if (_Data.OutletStreamPressure != null)
                {
                    _InternalVal = _SepBD.get_BackDoorVariable(":PressureDrop.500").Variable as InternalRealVariable;
                    _InternalVal.Value = -32767;
                    vapStrem.Pressure.SetValue(_Data.OutletStreamPressure.Value, _Data.OutletStreamPressure.Unit);
                }
                else if (_Data.InletDeltaPressure != null)
                {
                    _InternalVal = _SepBD.get_BackDoorVariable(":PressureDrop.500").Variable as InternalRealVariable;
                    _InternalVal.SetValue(_Data.InletDeltaPressure.Value, _Data.InletDeltaPressure.Unit);
                }

                liqStrem.MolarFlow.Value = 0;
                // The heavy liquid outlet is zeroed as well, so only the vapour outlet keeps flow
                // in this mode.
                draftWater.MolarFlow.Value = 0;
            }
        }

        /// <summary>
        /// Gated by HasSpec. It applies the temperature, pressure, pressure delta priority and then
        /// attaches the fluid package a second time.
        /// </summary>
        private void SetThreeSepTPSpec()
        {
            if (!_Data.HasSpec)
                return;

            if (!string.IsNullOrEmpty(_Data.VapourOutletStream))
            {
                var vapStrem = GetProcessStream(_Data.VapourOutletStream);

                if (_Data.OutLetStreamTemp != null)
                {
                    _InternalVal = _SepBD.get_BackDoorVariable(":PressureDrop.500").Variable as InternalRealVariable;
                    _InternalVal.Value = -32767;
                    vapStrem.Temperature.SetValue(_Data.OutLetStreamTemp.Value, _Data.OutLetStreamTemp.Unit);
                }
                else if (_Data.OutletStreamPressure != null)
                {
                    _InternalVal = _SepBD.get_BackDoorVariable(":PressureDrop.500").Variable as InternalRealVariable;
                    _InternalVal.Value = -32767;
                    vapStrem.Pressure.SetValue(_Data.OutletStreamPressure.Value, _Data.OutletStreamPressure.Unit);
                }
                else if (_Data.InletDeltaPressure != null)
                {
                    _InternalVal = _SepBD.get_BackDoorVariable(":PressureDrop.500").Variable as InternalRealVariable;
                    _InternalVal.SetValue(_Data.InletDeltaPressure.Value, _Data.InletDeltaPressure.Unit);
                }

                // The fluid package is attached again here with the same existence check that the
                // three-phase creation step already applied.
                var fluidPackage = HYSYSFluidPackages.GetMethodName(_Data.FluidPackage);
                if (!string.IsNullOrEmpty(fluidPackage))
                {
                    if (((string[])_SimCase.BasisManager.FluidPackages.Names).Contains(fluidPackage))
                    {
                        var fluidPackageBD = _SimCase.BasisManager.FluidPackages[fluidPackage] as BackDoor;
                        _SepBD.SendAttachObject(":CompList.300", fluidPackageBD);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Handles only system specifications that have a primary ID. A divide between two stream
        /// rates becomes a HYSYS Set operation. An assignment writes directly to the primary
        /// stream. Any other operator adds a "not converted" note. If building the Set operation
        /// throws, control falls through to the assignment handling.
        /// </summary>
        private void SetSpec()
        {
            if (_Data.SPEC == null || string.IsNullOrEmpty(_Data.SPEC.PrimaryID))
                return;

            if (_Data.SPEC.SpecType != SpecificationType.SystemSpec)
                return;

            Specification spec = _Data.SPEC;
            // Defaults passed by ref to the parser, which may overwrite them; type starts as molar
            // "M".
            string type = "M";
            string isPercent = string.Empty;
            double tempValue = -1;
            // The primary stream is the target for the assignment path below.
            var stream = GetProcessStream(spec.PrimaryID);

            HYSYSStream hysysStream = new HYSYSStream();
            bool isAssignment = spec.Operator == Specification.OperatorType.AssignmentOperator;
            // Ratio case: the divide operator, both names starting with CUnitOperation.STREAM, and
            // both property names starting with CUnitOperation.RATE.
            if (spec.Operator == Specification.OperatorType.DivOperator && spec.PrimaryName.StartsWith(CUnitOperation.STREAM) && spec.ReferenceName.StartsWith(CUnitOperation.STREAM)
                && spec.PrimaryPropertyName.StartsWith(CUnitOperation.RATE) && spec.ReferencePropertyName.StartsWith(CUnitOperation.RATE))
            {
                try
                {
                    Aspentech.HYSYS.ProcessStream inletStrem = GetProcessStream(spec.PrimaryID);
                    Aspentech.HYSYS.ProcessStream outStrem = GetProcessStream(spec.ReferenceID);
                    // If either stream cannot be found, the method returns with neither an
                    // operation nor a note.
                    if (inletStrem == null || outStrem == null)
                        return;
                    SetOp setOp = null;
                    // The Set operation is named from the UID; for example, UID "V1" gives
                    // "Set_V1_Rate".
                    setOp = _Flowsheet.Operations["SetOpObject"].Add("Set_" + _Data.UID + "_Rate", "SetOpObject") as SetOp;
                    string TypeDe = string.Empty, isPercentDe = string.Empty;
                    double tempValueDe = 0;
                    // Parses the primary property name into a flow basis type and a percent flag,
                    // used only to choose the target variable.
                    ParseUtilty.GetFlowbasisAndUnit(spec.PrimaryPropertyName, ref TypeDe, ref isPercentDe, ref tempValueDe);
                    // Converted with a placeholder value of 1, because only the resulting HYSYS
                    // type code is used.
                    TypeUnitValue de = UnitConverter.GetHysysValue(UnitClassEnum.Flowrate, new TypeUnitValue(isPercentDe, TypeDe, 1d));

                    // Type code to target: W or WT to mass flow, M to molar flow, V, L or LV to
                    // standard liquid volume flow; any other code leaves TargetVariable unset.
                    switch (de.Type)
                    {
                        case "W":
                        case "WT":
                            setOp.TargetVariable = inletStrem.MassFlow;
                            break;
                        case "M":
                            setOp.TargetVariable = inletStrem.MolarFlow;
                            break;
                        case "V":
                        case "L":
                        case "LV":
                            setOp.TargetVariable = inletStrem.StdLiqVolFlow;
                            break;
                    }

                    // The reference stream becomes the source object whose matching variable
                    // drives the target.
                    setOp.SourceObject = outStrem as _IFlowsheetObject;

                    // DIVI or RATI operators use the spec value directly as the multiplier; for
                    // example, 0.25 gives 0.25.
                    if (!string.IsNullOrEmpty(spec.OperatorName))
                    {
                        if (spec.OperatorName.StartsWith("DIVI") || spec.OperatorName.StartsWith("RATI"))
                        {
                            setOp.Multiplier.Value = spec.Value.Value;
                        }
                    }

                    // MULT or TIME operators use the reciprocal; for example, 4 gives a multiplier
                    // of 0.25. An operator name matching neither prefix leaves the multiplier
                    // unchanged.
                    if (!string.IsNullOrEmpty(spec.OperatorName))
                    {
                        if (spec.OperatorName.StartsWith("MULT") || spec.OperatorName.StartsWith("TIME"))
                        {
                            setOp.Multiplier.Value = 1 / spec.Value.Value;
                        }
                    }
                }
                catch
                {
                    // Any failure while building the ratio operation switches to the direct
                    // assignment handling below, applied to the primary stream.
                    isAssignment = true;
                }
            }
            else if (!isAssignment)
            {
                // Anything other than a rate ratio or an assignment is recorded as a note and
                // skipped.
                _Data.ConvertNotes.Add("Global specification \"" + spec.P2SpecExpression + "\"  was not converted");
                return;
            }

            // A successful ratio path ends here, so the assignment chain runs only for assignments
            // or a failed ratio.
            if (!isAssignment)
                return;

            // Parses the basis again, this time into the defaults above, for use in the rate
            // conversion.
            ParseUtilty.GetFlowbasisAndUnit(spec.PrimaryPropertyName, ref type, ref isPercent, ref tempValue);
            // Each branch tests the upper-cased, trimmed property name by prefix, and the first
            // match wins. Rate without COMP, TEMP and PRESSURE are applied to the stream. The
            // other listed prefixes add the localized "LSNotConvert" note, formatted with the
            // expression and the UID. A name matching no prefix is dropped with no note.
            if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.RATE) && !(spec.PrimaryPropertyName.ToUpper().IndexOf("COMP") > -1))
            {
                // Converts the spec value to HYSYS flow units, carrying the parsed basis type and
                // percent flag into the Rate.
                hysysStream.Rate = UnitConverter.GetHysysValue(UnitClassEnum.Flowrate, spec.Value.Value, isPercent, type);
                // The temporary description holds only the rate, so SetStreamTPR writes just that
                // flow variable.
                SetStreamTPR(hysysStream, stream);
            }
            else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.RATE) && spec.PrimaryPropertyName.ToUpper().IndexOf("COMP") > -1)
            {
                // Component rates, fractions, percents and ppm (names containing COMP) are noted
                // as not converted rather than applied.
                _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
            }
            else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.FRACTION) && spec.PrimaryPropertyName.ToUpper().IndexOf("COMP") > -1)
            {
                _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
            }
            else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.PERCENT) && spec.PrimaryPropertyName.ToUpper().IndexOf("COMP") > -1)
            {
                _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
            }
            else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.PPM) && spec.PrimaryPropertyName.ToUpper().IndexOf("COMP") > -1)
            {
                _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
            }
            else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.GRAINS))
            {
                // GRAINS is noted whether or not the name contains COMP.
                _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
            }
            else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.TEMP))
            {
                // Temperature assignments go through the same SetStreamTPR path, with only Temp
                // filled in.
                hysysStream.Temp = UnitConverter.GetHysysValue(UnitClassEnum.Temperature, spec.Value);
                SetStreamTPR(hysysStream, stream);
            }
            else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.PRESSURE))
            {
                // Pressure assignments set only Pressure on the temporary description before the
                // stream write.
                hysysStream.Pressure = UnitConverter.GetHysysValue(UnitClassEnum.Pressure, spec.Value);
                SetStreamTPR(hysysStream, stream);
            }
            else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.MOISTURE))
            {
                // The remaining property prefixes, from MOISTURE down to SPROPERTY, are all noted
                // as not converted in the same way.
                _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
            }
            else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.LFACT))
            {
                _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
            }
            else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.VFRAC))
            {
                _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
            }
            else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.WFRAC))
            {
                _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
            }
            else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.MW))
            {
                _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
            }
            else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.SPGR))
            {
                _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
            }
            else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.API))
            {
                _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
            }
            else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.DENSITY))
            {
                _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
            }
            else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.MOLVOL))
            {
                _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
            }
            else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.HOTVOL))
            {
                _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
            }
            else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.ENTHALPY))
            {
                _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
            }
            else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.TBP))
            {
                _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
            }
            else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.D86))
            {
                _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
            }
            else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.D1160))
            {
                _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
            }
            else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.RVP))
            {
                _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
            }
            else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.TVP))
            {
                _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
            }
            else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.VISCOSITY))
            {
                _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
            }
            else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.CONDUCTIVITY))
            {
                _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
            }
            else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.SURFACE))
            {
                _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
            }
            else if (spec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.SPROPERTY))
            {
                _Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), spec.P2SpecExpression, _Data.UID));
            }
        }

        /// <summary>
        /// The first parameter is the source description and the second is the HYSYS stream. Values
        /// are written only when the description has no Source. Order: temperature, pressure,
        /// vapour fraction, an optional zero mass flow, then the rate.
        /// </summary>
        private void SetStreamTPR(HYSYSObjects.HYSYSStream stream, Aspentech.HYSYS.ProcessStream hysysStream)
        {
            if (hysysStream == null)
                return;

            BackDoor bd = null;

            //strem from DWB must set temp, pressure at first
            if (stream.Source == null)
            {
                if (stream.Temp != null)
                {
                    hysysStream.Temperature.SetValue(stream.Temp.Value, stream.Temp.Unit);
                }

                if (stream.Pressure != null)
                {
                    hysysStream.Pressure.SetValue(stream.Pressure.Value, stream.Pressure.Unit);
                }

                if (stream.VaporFrac != null)
                {
                    // Vapour fraction is set only when temperature or pressure is missing; for
                    // example, T with VF sets both, while T, P and VF leave VF unset.
                    if (stream.Temp == null || stream.Pressure == null)
                        hysysStream.VapourFraction.SetValue(stream.VaporFrac.Value, "");
                }

                // When requested, the mass flow at ":MassFlow.502.0" is set to 0 before any rate
                // is applied, and the COM handle is then released.
                if (stream.NeedSetRateZero)
                {
                    bd = hysysStream as BackDoor;
                    InternalRealVariable internalRateM = bd.get_BackDoorVariable(":MassFlow.502.0").Variable as InternalRealVariable;
                        internalRateM.Value = 0;
                    CleanResource.ReleaseComObjectHelper(internalRateM);
                }

                if (stream.Rate != null)
                {
                    // A zero rate is skipped, so it never overwrites the zero or the previous
                    // flow.
                    if (stream.Rate.Value != 0)
                    {
                        bd = hysysStream as BackDoor;
                        // Rate type selects the flow variable: W or WT mass flow, LV or V liquid
                        // volume flow, M molar flow, GV or G gas volume. Any other type sets
                        // nothing.
                        switch (stream.Rate.Type)
                        {
                            case "W":
                            case "WT":
                                //massflow
                                InternalRealVariable internalRateM = bd.get_BackDoorVariable(":MassFlow.502.0").Variable as InternalRealVariable;
                                internalRateM.SetValue(stream.Rate.Value, stream.Rate.Unit);
                                CleanResource.ReleaseComObjectHelper(internalRateM);
                                break;
                            case "LV":
                            case "V":
                                //Volumeflow
                                InternalRealVariable internalRateV = bd.get_BackDoorVariable(":LiqVolFlow.502.0").Variable as InternalRealVariable;
                                internalRateV.SetValue(stream.Rate.Value, stream.Rate.Unit);
                                CleanResource.ReleaseComObjectHelper(internalRateV);
                                break;
                            case "M":
                                InternalRealVariable internalRateMole = bd.get_BackDoorVariable(":MolarFlow.502.0").Variable as InternalRealVariable;
                                internalRateMole.SetValue(stream.Rate.Value, stream.Rate.Unit);
                                CleanResource.ReleaseComObjectHelper(internalRateMole);
                                break;
                            case "GV":
                            case "G":
                                //if is assay stream , directly set LiqVolFlow
                                if (stream.IsAssayStream)
                                {
                                    InternalRealVariable internalRateM2 = bd.get_BackDoorVariable(":LiqVolFlow.502.0").Variable as InternalRealVariable;
                                    internalRateM2.SetValue(stream.Rate.Value, stream.Rate.Unit);
                                    CleanResource.ReleaseComObjectHelper(internalRateM2);
                                    break;
                                }
                                // The gas volume is converted to the default GV unit, divided by
                                // 22.414 and labelled kgmole/s; for example, a converted 44.828
                                // becomes 2 kgmole/s written as molar flow.
                                string defaultUnit = HYSYSUOMMap.GetDefault(UnitClassEnum.Flowrate, "GV").Unit;
                                DoubleValue convertedValue = HYSYSUOMMap.GetConvertedValue(UnitClassEnum.Flowrate, new DoubleValue(stream.Rate.Unit, stream.Rate.Value), defaultUnit, "GV");
                                convertedValue = new DoubleValue("kgmole/s", convertedValue.Value / 22.414);
                                if (convertedValue != null)
                                {
                                    InternalRealVariable internalRateM2 = bd.get_BackDoorVariable(":MolarFlow.502.0").Variable as InternalRealVariable;
                                    internalRateM2.SetValue(convertedValue.Value, convertedValue.Unit);
                                    CleanResource.ReleaseComObjectHelper(internalRateM2);
                                }
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a composition array sized to the component count of the flowsheet fluid package.
        /// Each entry is placed at the index GetHysysCompIndex returns for its key. The array is
        /// written as flows or fractions according to the composition basis. Notes go to the
        /// stream's ":Attribute.500" text. Exceptions inside are absorbed.
        /// </summary>
        private void SetCompostion(HYSYSObjects.HYSYSStream stream, Aspentech.HYSYS.ProcessStream hysysStream)
        {
            try
            {
                var componentLength = ((string[])(_SimCase as _SimulationCase).Flowsheet.FluidPackage.ComponentList.Components.Names).Length;

                if (!string.IsNullOrEmpty(stream.ConvertNotes))
                {
                    string noteName = ":Attribute.500";
                    var mybd = hysysStream as BackDoor;
                    var noteVarible = mybd.get_BackDoorTextVariable(noteName).Variable as InternalTextVariable;
                    noteVarible.Value = stream.ConvertNotes;
                }

                // The new array is zero-filled, so components absent from the data are written as
                // 0.
                var composition = new double[componentLength];

                if (stream.Composition != null && stream.Composition.Data != null)
                {
                    foreach (var item in stream.Composition.Data)
                    {
                        var componentIndex = GetHysysCompIndex(item.Key);

                        // Indexes outside the component list are dropped; with five components, an
                        // index of 5 or -1 is ignored.
                        if (componentIndex < componentLength && componentIndex >= 0)
                        {
                            composition[componentIndex] = item.Value;
                        }
                    }
                }

                // Flow bases pass the composition unit; fraction bases pass an empty unit. A basis
                // outside these six writes nothing.
                if (stream.Composition.Basis == CompostionBasisTypes.Weight)
                {
                    hysysStream.ComponentMassFlow.SetValues(composition, stream.Composition.CompositionUOM);
                }
                else if (stream.Composition.Basis == CompostionBasisTypes.Mole)
                {
                    hysysStream.ComponentMolarFlow.SetValues(composition, stream.Composition.CompositionUOM);
                }
                else if (stream.Composition.Basis == CompostionBasisTypes.Volume)
                {
                    hysysStream.ComponentVolumeFlow.SetValues(composition, stream.Composition.CompositionUOM);
                }
                else if (stream.Composition.Basis == CompostionBasisTypes.MoleFraction)
                {
                    hysysStream.ComponentMolarFraction.SetValues(composition, "");
                }
                else if (stream.Composition.Basis == CompostionBasisTypes.WeightFraction)
                {
                    hysysStream.ComponentMassFraction.SetValues(composition, "");
                }
                else if (stream.Composition.Basis == CompostionBasisTypes.VolumeFraction)
                {
                    hysysStream.ComponentVolumeFraction.SetValues(composition, "");
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs only when IsIsothermal is set and a vapour outlet is named. Temperature is set on
        /// its own, with no pressure-drop write. Then outlet pressure (after writing -32767 as the
        /// pressure drop) or, failing that, the inlet delta is applied independently, so
        /// temperature and pressure can both be set.
        /// </summary>
        private void SetIsoThermal()
        {
            if (!_Data.IsIsothermal)
                return;

            if (!string.IsNullOrEmpty(_Data.VapourOutletStream))
            {
                var vapStrem = GetProcessStream(_Data.VapourOutletStream);

                if (_Data.OutLetStreamTemp != null)
                {
                    vapStrem.Temperature.SetValue(_Data.OutLetStreamTemp.Value, _Data.OutLetStreamTemp.Unit);
                }
                if (_Data.OutletStreamPressure != null)
                {
                    _InternalVal = _SepBD.get_BackDoorVariable(":PressureDrop.500").Variable as InternalRealVariable;
                    _InternalVal.Value = -32767;
                    vapStrem.Pressure.SetValue(_Data.OutletStreamPressure.Value, _Data.OutletStreamPressure.Unit);
                }
                else if (_Data.InletDeltaPressure != null)
                {
                    _InternalVal = _SepBD.get_BackDoorVariable(":PressureDrop.500").Variable as InternalRealVariable;
                    _InternalVal.SetValue(_Data.InletDeltaPressure.Value, _Data.InletDeltaPressure.Unit);
                }
            }
        }

        /// <summary>
        /// Runs only when IsAdiabatic is set and a vapour outlet is named. It applies the
        /// temperature, pressure, delta priority, and the temperature branch also writes -32767 as
        /// the pressure drop. If a duty is given, it is written with its unit to the energy
        /// stream's ":HeatFlow.501.0".
        /// </summary>
        private void SetAdiabatic()
        {
            if (!_Data.IsAdiabatic)
                return;

            if (!string.IsNullOrEmpty(_Data.VapourOutletStream))
            {
                var vapStrem = GetProcessStream(_Data.VapourOutletStream);
                var energyStream = GetEnergyStream(_Data.EnergyStream);

                if (_Data.OutLetStreamTemp != null)
                {
                    vapStrem.Temperature.SetValue(_Data.OutLetStreamTemp.Value, _Data.OutLetStreamTemp.Unit);
                    _InternalVal = _SepBD.get_BackDoorVariable(":PressureDrop.500").Variable as InternalRealVariable;
                    _InternalVal.Value = -32767;
                }
                else if(_Data.OutletStreamPressure != null)
                {
                    _InternalVal = _SepBD.get_BackDoorVariable(":PressureDrop.500").Variable as InternalRealVariable;
                    _InternalVal.Value = -32767;
                    vapStrem.Pressure.SetValue(_Data.OutletStreamPressure.Value, _Data.OutletStreamPressure.Unit);
                }
                else if(_Data.InletDeltaPressure != null)
                {
                    _InternalVal = _SepBD.get_BackDoorVariable(":PressureDrop.500").Variable as InternalRealVariable;
                    _InternalVal.SetValue(_Data.InletDeltaPressure.Value, _Data.InletDeltaPressure.Unit);
                }

                if (_Data.Duty != null)
                {
                    var bd = energyStream as BackDoor;
                    _InternalVal = bd.get_BackDoorVariable(":HeatFlow.501.0").Variable as InternalRealVariable;
                    _InternalVal.SetValue(_Data.Duty.Value, _Data.Duty.Unit);
                }
            }
        }

        /// <summary>
        /// Runs only when IsBubble is set and a vapour outlet is named. It applies the same
        /// temperature, pressure, delta priority and then zeroes the vapour outlet molar flow.
        /// </summary>
        private void SetBubble()
        {
            if (!_Data.IsBubble)
                return;

            if (!string.IsNullOrEmpty(_Data.VapourOutletStream))
            {
                var vapStrem = GetProcessStream(_Data.VapourOutletStream);

                if (_Data.OutLetStreamTemp != null)
                {
                    _InternalVal = _SepBD.get_BackDoorVariable(":PressureDrop.500").Variable as InternalRealVariable;
                    _InternalVal.Value = -32767;
                    vapStrem.Temperature.SetValue(_Data.OutLetStreamTemp.Value, _Data.OutLetStreamTemp.Unit);
                }
                else if(_Data.OutletStreamPressure != null)
                {
                    _InternalVal = _SepBD.get_BackDoorVariable(":PressureDrop.500").Variable as InternalRealVariable;
                    _InternalVal.Value = -32767;
                    vapStrem.Pressure.SetValue(_Data.OutletStreamPressure.Value, _Data.OutletStreamPressure.Unit);
                }
                else if (_Data.InletDeltaPressure != null)
                {
                    _InternalVal = _SepBD.get_BackDoorVariable(":PressureDrop.500").Variable as InternalRealVariable;
                    _InternalVal.SetValue(_Data.InletDeltaPressure.Value, _Data.InletDeltaPressure.Unit);
                }

                vapStrem.MolarFlow.Value = 0;
            }
        }

        /// <summary>
        /// Writes carry-over settings per entrainment entry. An entry with a RATE uses rate mode;
        /// one without uses fraction mode. Each entry rewrites the mode variables, so with several
        /// entries the last entry's mode wins, while the per-pair slots accumulate.
        /// </summary>
        private void SetEntrainment()
        {
            if (_Data.Entrainments == null)
                return;

            foreach (HYSYSSeparator.HYSYSEntrainment entrainment in _Data.Entrainments)
            {
                if (entrainment.RATE != null)
                {
                    // Rate mode: ":Selection.504" is set to 2 and the carry-over ":Selection.602"
                    // to 1.
                    _InternalVal = _SepBD.get_BackDoorVariable(":Selection.504").Variable as InternalRealVariable;
                    _InternalVal.Value = 2;

                    _InternalVal = _SepBD.get_BackDoorVariable("CarryOverCalculation.500 :Selection.602").Variable as InternalRealVariable;
                    _InternalVal.Value = 1;

                    // The first letter of the rate type chooses the Enum.600 value: M gives 3, W
                    // gives 4, and L or G gives 1. Any other letter leaves it unchanged.
                    if (entrainment.RATE.Type.StartsWith("M"))
                    {
                        _InternalVal = _SepBD.get_BackDoorVariable("CarryOverCalculation.500:Enum.600").Variable as InternalRealVariable;
                        _InternalVal.Value = 3;
                    }
                    else if (entrainment.RATE.Type.StartsWith("W"))
                    {
                        _InternalVal = _SepBD.get_BackDoorVariable("CarryOverCalculation.500:Enum.600").Variable as InternalRealVariable;
                        _InternalVal.Value = 4;
                    }
                    else if (entrainment.RATE.Type.StartsWith("L") || entrainment.RATE.Type.StartsWith("G"))
                    {
                        _InternalVal = _SepBD.get_BackDoorVariable("CarryOverCalculation.500:Enum.600").Variable as InternalRealVariable;
                        _InternalVal.Value = 1;
                    }

                    // The FROM/TO pair picks the ExtraData slot: L to V is 0, W to V is 1, V to L
                    // is 2, W to L is 3, V to W is 4 and L to W is 5. Other pairs write no value.
                    if (entrainment.FROM == "L" && entrainment.TO == "V")
                    {
                       
                        _InternalVal = _SepBD.get_BackDoorVariable("CarryOverCalculation.500 :ExtraData.600.0").Variable as InternalRealVariable;
                        _InternalVal.SetValue(entrainment.RATE.Value, entrainment.RATE.Unit);
                    }
                    else if (entrainment.FROM == "W" && entrainment.TO == "V")
                    {
                        _InternalVal = _SepBD.get_BackDoorVariable("CarryOverCalculation.500 :ExtraData.600.1").Variable as InternalRealVariable;
                        _InternalVal.SetValue(entrainment.RATE.Value, entrainment.RATE.Unit);
                    }
                    else if (entrainment.FROM == "V" && entrainment.TO == "L")
                    {
                        _InternalVal = _SepBD.get_BackDoorVariable("CarryOverCalculation.500 :ExtraData.600.2").Variable as InternalRealVariable;
                        _InternalVal.SetValue(entrainment.RATE.Value, entrainment.RATE.Unit);
                    }
                    else if (entrainment.FROM == "W" && entrainment.TO == "L")
                    {
                        _InternalVal = _SepBD.get_BackDoorVariable("CarryOverCalculation.500 :ExtraData.600.3").Variable as InternalRealVariable;
                        _InternalVal.SetValue(entrainment.RATE.Value, entrainment.RATE.Unit);
                    }
                    else if (entrainment.FROM == "V" && entrainment.TO == "W")
                    {
                        _InternalVal = _SepBD.get_BackDoorVariable("CarryOverCalculation.500 :ExtraData.600.4").Variable as InternalRealVariable;
                        _InternalVal.SetValue(entrainment.RATE.Value, entrainment.RATE.Unit);
                    }
                    else if (entrainment.FROM == "L" && entrainment.TO == "W")
                    {
                        _InternalVal = _SepBD.get_BackDoorVariable("CarryOverCalculation.500 :ExtraData.600.5").Variable as InternalRealVariable;
                        _InternalVal.SetValue(entrainment.RATE.Value, entrainment.RATE.Unit);
                    }
                }
                else
                {
                    // Fraction mode: ":Selection.504" is set to 1, the separator ":Enum.600" to 3
                    // and the carry-over ":Selection.602" to 0.
                    _InternalVal = _SepBD.get_BackDoorVariable(":Selection.504").Variable as InternalRealVariable;
                    _InternalVal.Value = 1;

                    _InternalVal = _SepBD.get_BackDoorVariable(":Enum.600").Variable as InternalRealVariable;
                    _InternalVal.Value = 3;

                    _InternalVal = _SepBD.get_BackDoorVariable("CarryOverCalculation.500 :Selection.602").Variable as InternalRealVariable;
                    _InternalVal.Value = 0;

                    // The same six FROM/TO slots receive the plain FRACTION value, with no unit,
                    // in the Fraction.600 variables.
                    if (entrainment.FROM == "L" && entrainment.TO == "V")
                    {
                        _InternalVal = _SepBD.get_BackDoorVariable("CarryOverCalculation.500 :Fraction.600.0").Variable as InternalRealVariable;
                        _InternalVal.Value = entrainment.FRACTION;
                    }
                    else if (entrainment.FROM == "W" && entrainment.TO == "V")
                    {
                        _InternalVal = _SepBD.get_BackDoorVariable("CarryOverCalculation.500 :Fraction.600.1").Variable as InternalRealVariable;
                        _InternalVal.Value = entrainment.FRACTION;
                    }
                    else if (entrainment.FROM == "V" && entrainment.TO == "L")
                    {
                        _InternalVal = _SepBD.get_BackDoorVariable("CarryOverCalculation.500 :Fraction.600.2").Variable as InternalRealVariable;
                        _InternalVal.Value = entrainment.FRACTION;
                    }
                    else if (entrainment.FROM == "W" && entrainment.TO == "L")
                    {
                        _InternalVal = _SepBD.get_BackDoorVariable("CarryOverCalculation.500 :Fraction.600.3").Variable as InternalRealVariable;
                        _InternalVal.Value = entrainment.FRACTION;
                    }
                    else if (entrainment.FROM == "V" && entrainment.TO == "W")
                    {
                        _InternalVal = _SepBD.get_BackDoorVariable("CarryOverCalculation.500 :Fraction.600.4").Variable as InternalRealVariable;
                        _InternalVal.Value = entrainment.FRACTION;
                    }
                    else if (entrainment.FROM == "L" && entrainment.TO == "W")
                    {
                        _InternalVal = _SepBD.get_BackDoorVariable("CarryOverCalculation.500 :Fraction.600.5").Variable as InternalRealVariable;
                        _InternalVal.Value = entrainment.FRACTION;
                    }
                }
            }
        }
    }
}
