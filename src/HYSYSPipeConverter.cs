/*
 * Converts one pipe record into a pipe segment operation. The constructor fills the nominal-size
 * and schedule tables, adds the operation under the record's UID and calls CreatePipe. CreatePipe
 * attaches the fluid package, the first inlet and outlet streams and a new energy stream, and
 * picks the pressure-drop correlation. It then applies one heat transfer mode before
 * AddAndSetSegment adds a segment and sets its geometry and nominal size. Conversion notes,
 * including those added by these steps, are written to the operation last; an exception at any
 * step skips the rest and logs one warning with the UID.
 */
using System;
using System.Linq;
using System.Text;
using Aspentech.HYSYS;
using Common;
using HYSYSObjects;

namespace HYSYSHelper
{
    public class HYSYSPipeConverter : HYSYSObjectConverterBase
    {
        private PipeSegment _pipe = null;
        private HYSYSPipe _data = null;
        //"1", "1-1/2", "2", "3", "4", OD=1.9 (1.315 is the real OD but not).
        double[] ndColumn1;//in inches
        //6,8,10,12,14
        double[] ndColumn2;
        /// <summary>
        /// Nominal sizes in inches, split into three groups. A size's group (0, 1 or 2) and its
        /// position in that group form the two arguments of "SelectNomDiam"; for example, 10 sits
        /// in ndColumn2 at position 2, giving "SelectNomDiam 1 2".
        /// </summary>
        double[] ndColumn3;
        /// <summary>
        /// Accepted schedules. A schedule's position plus one goes to the schedule selector, so 80
        /// becomes 2; any other schedule stops nominal size conversion and adds a note.
        /// </summary>
        int[] schedules;

        public HYSYSPipeConverter(SimulationCase simulationCase, HYSYSObjects.HYSYSPipe data) : base(simulationCase)
        {
            ndColumn1 = new double[] { 1, 1.5, 2, 3, 4 };
            ndColumn2 = new double[] { 6, 8, 10, 12, 14 };
            ndColumn3 = new double[] {16, 18, 20, 24};
            schedules = new int[] { 40, 80, 160};
            try
            {
                _data = data;
                // Any exception from adding the operation or from CreatePipe is caught here, so
                // constructing the converter does not throw.
                _pipe = _Flowsheet.Operations.Add(_data.UID, P2ObjectMap.HYSYSOpTypeCodeMap[P2Common.OperationClassEnum.PIPE_PIPESEG]) as PipeSegment;
                CreatePipe();
            }
            catch (System.Exception ex)
            {

            }
        }
        private void CreatePipe()
        {
            ProcessStream streamInlet = null, streamOutlet = null, streamNode = null;

            BackDoor backdoorPipe = null, streamBackDoor = null;
            BackDoor backdoorFluidPackage = null;
            try
            {
                backdoorPipe = _pipe as BackDoor;

                //Attach the fluid package to the HYSYSFluidPackage

                if (!string.IsNullOrEmpty(_data.FluidPackage))
                {
                    // The attachment happens only when the package name maps to a non-empty method
                    // name; otherwise this step is skipped.
                    string methodName = HYSYSFluidPackages.GetMethodName(_data.FluidPackage);
                    if (!string.IsNullOrEmpty(methodName))
                    {
                        backdoorFluidPackage = _SimCase.BasisManager.FluidPackages[methodName] as BackDoor;
                        backdoorPipe.SendAttachObject(":CompList.300", backdoorFluidPackage);
                    }
                }

                // Only the first inlet and outlet names are used, passed without trimming.
                streamInlet = GetProcessStream(_data.InletStreams[0]);
                streamBackDoor = streamInlet as BackDoor;
                backdoorPipe.SendAttachObject(":MaterialStream.500", streamBackDoor);

                streamOutlet = GetProcessStream(_data.OutletStreams[0]);
                streamBackDoor = streamOutlet as BackDoor;
                backdoorPipe.SendAttachObject(":MaterialStream.501", streamBackDoor);

                string name = NameHelper.CreateEnergyStreamName();
                // A new energy stream is created for this pipe and attached at
                // ":EnergyStream.502"; the duty branch below writes its heat flow.
                streamNode = _Flowsheet.EnergyStreams.Add(name, "") as ProcessStream;
                streamBackDoor = streamNode as BackDoor;
                backdoorPipe.SendAttachObject(":EnergyStream.502", streamBackDoor);


                
                string pipeCorr = _pipe.GetPipeCorr();

                // The correlation depends only on BBDPCORR: true selects Beggs and Brill and
                // clears ":Boolean.601" when ACCEL is false; false selects the homogeneous HTFS
                // correlation.
                if (_data.BBDPCORR)
                {
                    pipeCorr = "Beggs and Brill (1979)";
                    _pipe.SetPipeCorr(pipeCorr);
                    if (!_data.ACCEL)
                    {
                        InternalRealVariable variableACCEL = backdoorPipe.get_BackDoorVariable(":Boolean.601").Variable as InternalRealVariable;
                        variableACCEL.Value = 0;
                        CleanResource.ReleaseComObjectHelper(variableACCEL);
                    }
                }
                else
                {
                    pipeCorr = "HTFS, Homogeneous Flow";
                    _pipe.SetPipeCorr(pipeCorr);
                }
                // The pressure drop is written only when UseDP is set, and AddAndSetSegment then
                // skips the length, so DP and length are never both written.
                if (_data.UseDP)
                {
                    InternalRealVariable variableDP = backdoorPipe.get_BackDoorVariable(":PressureDrop.500").Variable as InternalRealVariable;
                    variableDP.SetValue(_data.DP.Value, _data.DP.UnitType.ToString());
                    CleanResource.ReleaseComObjectHelper(variableDP);
                }

                // The heat transfer modes are exclusive and checked in order: HTC wins over
                // ISOTHERMAL, and duty is used only when neither applies. With HTC, the selector
                // is set to 1, the coefficient and ambient temperature TAMB are written, and a
                // warning note is queued for the notes step.
                if (_data.HTC != null)
                {
                    InternalRealVariable variableUValueSelect = backdoorPipe.get_BackDoorVariable(":Selection.509").Variable as InternalRealVariable;
                    variableUValueSelect.Value = 1;
                    InternalRealVariable variableUValue = backdoorPipe.get_BackDoorVariable(":HeatTranCoeff.500").Variable as InternalRealVariable;
                    variableUValue.SetValue(_data.HTC.Value, (_data.HTC.UnitType.ToString()));
                    _data.ConvertNotes.Add(P2Globalization.GetString("PipeUValueWarning"));

                    InternalRealVariable variableTAMB = backdoorPipe.get_BackDoorVariable(":Temperature.500").Variable as InternalRealVariable;
                    variableTAMB.SetValue(_data.TAMB.Value, (_data.TAMB.UnitType.ToString()));
                    CleanResource.ReleaseComObjectHelper(variableUValueSelect);
                    CleanResource.ReleaseComObjectHelper(variableUValue);
                    CleanResource.ReleaseComObjectHelper(variableTAMB);

                }
                else if (_data.ISOTHERMAL)
                {
                    // The set operation is named from the UID, e.g. "Set_P1_Temperature" for UID
                    // "P1". It targets the outlet stream's temperature, with the inlet stream as
                    // its source.
                    SetOp setOp = _Flowsheet.Operations.Add("Set_" + _data.UID + "_Temperature", "SetOpObject") as SetOp;
                    setOp.TargetVariable = streamOutlet.Temperature;
                    BackDoor setOpBackDoor = setOp as BackDoor;
                    BackDoor streamInletBackDoor = streamInlet as BackDoor;
                    setOpBackDoor.SendAttachObject(":FlowSheetObject.501", streamInletBackDoor);
                    setOp.MultiplierValue = 1; //Set the MutliplierValue to 1 to avoid the default error. Its default value is 0.
                    CleanResource.ReleaseComObjectHelper(setOp);
                    CleanResource.ReleaseComObjectHelper(setOpBackDoor);
                    CleanResource.ReleaseComObjectHelper(streamInletBackDoor);
                }
                else
                {
                    // The duty is negated before it is written to the heat flow, so a DUTY of 50
                    // is stored as -50 in the same units.
                    streamNode.HeatFlow.SetValue(-_data.DUTY.Value, _data.DUTY.UnitType.ToString());
                }
                // The segment is added after the streams, correlation and heat transfer settings,
                // and before the notes are written, so notes it adds are included.
                AddAndSetSegment(backdoorPipe);

                //Set conversion notes
                InternalTextVariable noteInternalText = (backdoorPipe.get_BackDoorTextVariable(":Notes.400").Variable as InternalTextVariable);
                foreach (string strNote in _data.ConvertNotes)
                {
                    noteInternalText.Value += strNote + "\n";
                }

                
            }
            catch (System.Exception ex)
            {
                // A failure at any step above skips all later steps and logs this single warning;
                // the finally block still releases the references obtained.
                DebugPrint.OutputDebugString(DebugLevel.Normal, WarningLevel.Serious, string.Format(P2Globalization.GetString("UOConverter_Failed"),
                    "HYSYS Pipe unit operation block", _data.UID));
                
                
            }
            finally
            {
                CleanResource.ReleaseComObjectHelper(backdoorPipe);
                CleanResource.ReleaseComObjectHelper(streamInlet);
                CleanResource.ReleaseComObjectHelper(streamOutlet);
                CleanResource.ReleaseComObjectHelper(streamNode);
                CleanResource.ReleaseComObjectHelper(streamBackDoor);
                CleanResource.ReleaseComObjectHelper(backdoorFluidPackage);
            }
                
        }

        /// <summary>
        /// Adds one segment and fills it from the record. Length is written only when UseDP is
        /// false and LENGTH is nonzero; a zero LENGTH attaches a fitting type instead.
        /// ":Selection.510" is set to 0 in every case.
        /// </summary>
        private void AddAndSetSegment(BackDoor pipeBD)
        {
            //Set up the calculation flag, DP or outlet stream or Tout or Duty??
            //whether this pipe is topologically a "Micro Hydraulic" or not
            bool DZFlag = false; //Hydraulic 
            bool LengthFlag = false; //whether Length is 0 or none
            if (!_data.UseDP)
            {
                DZFlag = true;
            }
            // LENGTH.Value is read without a null check, so the record must carry a LENGTH; a zero
            // value overrides the DZFlag set just above.
            if (_data.LENGTH.Value.Equals(0))//This value can't be none!
            {
                DZFlag = false;
                LengthFlag = true;
            }
            // "AddSegment" is sent before any of the segment variables below, whose names end in
            // ".0", are read.
            pipeBD.SendBackDoorMessage("AddSegment");
            InternalRealVariable variableDZFlag = pipeBD.get_BackDoorVariable(":Selection.510").Variable as InternalRealVariable;
            variableDZFlag.Value = 0;
            if (DZFlag)
            {
                //Set Length
                InternalRealVariable variableLength = pipeBD.get_BackDoorVariable(":Length.551.0").Variable as InternalRealVariable;
                variableLength.SetValue(this._data.LENGTH.Value, this._data.LENGTH.UnitType.ToString());
            }

            if (LengthFlag)//No legth
            {
                pipeBD.SendAttachObject2(":FittingType.500.0", "/FittingType.100.68"); //This value can't be none!
            }

            //Set ELEVATION
            if (this._data.ELEVATION != null)
            {
                InternalRealVariable variableElevation = pipeBD.get_BackDoorVariable(":Length.550.0").Variable as InternalRealVariable;
                variableElevation.SetValue(this._data.ELEVATION.Value, this._data.ELEVATION.UnitType.ToString());
            }

            //Set diameter
            if (this._data.DIAMETER != null)
            {
                //Inlet
                InternalRealVariable variableInDia = pipeBD.get_BackDoorVariable(":SmallLength.550.0").Variable as InternalRealVariable;
                // The diameter is written as given, then converted to inches to pick an outside
                // diameter from DetermineODFromID. A result of 0 means the value fell outside the
                // table, and the second variable is left unset; a 3 in diameter, for example,
                // gives 3.5 in.
                variableInDia.SetValue(this._data.DIAMETER.Value, this._data.DIAMETER.UnitType.ToString());

                
                //Convert to inch first
                DoubleValue valueID = P2DataMapResult.HYSYSUOMMap.GetConvertedValue(UnitClassEnum.SMALL_LENGTH, this._data.DIAMETER, "in");
                double outsideDiamInch = DetermineODFromID(valueID.Value);
                if (!outsideDiamInch.Equals(0))
                {
                    
                    InternalRealVariable variableDia = pipeBD.get_BackDoorVariable(":SmallLength.551.0").Variable as InternalRealVariable;
                    variableDia.SetValue(outsideDiamInch, "in");//We need to judge the pipe dia type
                }
            }
            
            //Roughness
            pipeBD.SendBackDoorMessage("ViewSegment 1 0");
            if (this._data.ROUGHNESS != null)
            {
                // Roughness is set only after the "ViewSegment 1 0" message has been sent.
                InternalRealVariable variableRough = pipeBD.get_BackDoorVariable(":Length.552").Variable as InternalRealVariable;
                variableRough.SetValue(this._data.ROUGHNESS.Value, this._data.ROUGHNESS.UnitType.ToString());
            }           

            //NPS attached
            if (_data.NPS != null && _data.NPS.Count > 0)
            {
                // Only the first NPS entry is ever handled, because every path through the loop
                // body returns or breaks. An unknown schedule adds a note before any selector is
                // written; an unknown size adds one after the schedule selector is set. Size 3
                // with schedule 40 sets the selector to 1 and sends "SelectNomDiam 0 3".
                System.Collections.IDictionaryEnumerator enumerator = (System.Collections.IDictionaryEnumerator)_data.NPS.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    double nps = ((DoubleValue)enumerator.Key).Value;
                    int sch = Convert.ToInt32(enumerator.Value);
                    if (!schedules.Contains(sch))
                    {
                        _data.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "Schedule"));
                        return;
                    }
                    InternalRealVariable variableSch = pipeBD.get_BackDoorVariable(":Selection.513").Variable as InternalRealVariable;
                    variableSch.Value = Array.IndexOf(schedules, sch) + 1;
                    
                    string strMsg = "SelectNomDiam {0} {1}";                    
                    int hCategory = -1;
                    if (ndColumn1.Contains(nps))
                    {
                        hCategory = 0;
                        strMsg = string.Format(strMsg, hCategory.ToString(), Array.IndexOf(ndColumn1, nps).ToString());
                    }
                    else if (ndColumn2.Contains(nps))
                    {
                        hCategory = 1;
                        strMsg = string.Format(strMsg, hCategory.ToString(), Array.IndexOf(ndColumn2, nps).ToString());
                    }
                    else if (ndColumn3.Contains(nps))
                    {
                        hCategory = 2;
                        strMsg = string.Format(strMsg, hCategory.ToString(), Array.IndexOf(ndColumn3, nps).ToString());
                    }
                    else//No kown associcated values
                    {
                        _data.ConvertNotes.Add(string.Format(P2Globalization.GetString("KeyWordWasNotConverted"), "Nominal Diameter"));
                    }
                    if (hCategory == -1)
                    {
                        break;
                    }
                    else
                    {
                        pipeBD.SendBackDoorMessage(strMsg);
                        return;
                    }
                }
            }
            
        }
        /// <summary>
        /// Maps an inside diameter in inches to an outside diameter using brackets whose upper
        /// bound is inclusive: 1.049 gives 1.315, 1.05 gives 1.9 and 2.5 gives 3.5. Zero, negative
        /// values and anything above 22.620 return 0.
        /// </summary>
        double DetermineODFromID(double id)
        {
            if (0 < id && id <= 1.049)
                return 1.315;
            else if (1.049 < id && id <= 1.610)
                return 1.9;
            else if (1.610 < id && id <= 2.067)
                return 2.375;
            else if (2.067 < id && id <= 3.068)
                return 3.5;
            else if (3.068 < id && id <= 4.026)
                return 4.5;
            else if (4.026 < id && id <= 6.065)
                return 6.625;
            else if (6.065 < id && id <= 7.981)
                return 8.625;
            else if (7.981 < id && id <= 10.020)
                return 10.75;
            else if (10.020 < id && id <= 11.940)
                return 12.75;
            else if (11.940 < id && id <= 13.120)
                return 14;
            else if (13.120 < id && id <= 15.000)
                return 16;
            else if (15.000 < id && id <= 16.880)
                return 18;
            else if (16.880 < id && id <= 18.810)
                return 20;
            else if (18.810 < id && id <= 22.620)
                return 24;
            return 0;
        }
    }
}
