/*
 * Builds a HYSYS mixer operation from an HYSYSMixer data object, except when the UID is the
 * air-cooler placeholder. CreateMixer attaches the fluid package, the inlets in list order and the
 * first outlet. It then converts matching pressure or pressure-drop DEFINE entries and appends the
 * notes. A converted define inserts a generated stream and a valve between the mixer and its real
 * outlet. It also adds a Set operation that ties the outlet pressure to the referenced inlet's
 * pressure minus the spec.
 */
using System;
using System.Linq;
using System.Text;
using Aspentech.HYSYS;

using Common;
using HYSYSObjects;

namespace HYSYSHelper
{
    public class HYSYSMixerConverter : HYSYSObjectConverterBase
    {
        Aspentech.HYSYS.MixerOp _Mixer = null;
        HYSYSMixer _Data = null;

        public HYSYSMixerConverter(Aspentech.HYSYS.SimulationCase simulationCase, HYSYSMixer data):base(simulationCase)
        {       
            try
            {
                // Workaround for air cooler bug
                if (0 != string.Compare(data.UID, "To be deleted for air cooler", true))
                {
                    this._Data = data;                    
                    this._Mixer = this._Flowsheet.get_Operations("MixerOpObject").Add(data.UID, "MixerOpObject") as Aspentech.HYSYS.MixerOp;
                    CreateMixer();
                }
            }
            catch (System.Exception)
            {
                // Exceptions from CreateMixer, including a failed number parse in AddLocalDefine,
                // end up here. They are logged with the UID and not rethrown.
                DebugPrint.OutputDebugString(DebugLevel.DL_ERROR, WarningLevel.L_ERROR,
                    string.Format(P2Globalization.GetString("CreateMixerFailed"), this._Data.UID));
            }
        }//End of the construct function

        private void CreateMixer()
        {
            //Add information from DiagramObject and UnitOperationBase of HYSYSUnitOperationBase such as name, fluid package, inlet and outlet streams, convert notes
            Aspentech.HYSYS.BackDoor bdMixer = this._Mixer as Aspentech.HYSYS.BackDoor;
            // The second test only checks that the name maps. The lookup itself uses FluidPackage
            // directly, not the mapped name.
            if (!string.IsNullOrEmpty(this._Data.FluidPackage) && !string.IsNullOrEmpty(HYSYSFluidPackages.GetMethodName(this._Data.FluidPackage)))
            {
                Aspentech.HYSYS.BackDoor bd_FluidPackage = this._SimCase.BasisManager.FluidPackages[this._Data.FluidPackage] as Aspentech.HYSYS.BackDoor;
                bdMixer.SendAttachObject(":CompList.300", bd_FluidPackage);
                CleanResource.ReleaseComObjectHelper(bd_FluidPackage, false);
            }
            //add inlet streams
            if (this._Data.InletStreams != null)
            {
                // The inlet port index follows list order: the first name goes to :Stream.501.0,
                // the second to :Stream.501.1 and so on.
                int j = 0;
                foreach (string StName in this._Data.InletStreams)
                {
                    //get PS
                    Aspentech.HYSYS.ProcessStream tempPS = this.GetProcessStream(StName) as Aspentech.HYSYS.ProcessStream;
                    Aspentech.HYSYS.BackDoor PS_bd = tempPS as Aspentech.HYSYS.BackDoor;
                    bdMixer.SendAttachObject(string.Format(":Stream.501.{0}", j), PS_bd);
                    j++;
                }
            }
            //add outlet stream
            if (this._Data.OutletStreams != null)
            {
                //get PS
                Aspentech.HYSYS.ProcessStream tempPS = this.GetProcessStream(this._Data.OutletStreams[0].Trim()) as Aspentech.HYSYS.ProcessStream;
                Aspentech.HYSYS.BackDoor PS_bd = tempPS as Aspentech.HYSYS.BackDoor;
                bdMixer.SendAttachObject(":Stream.500", PS_bd);
            }

            //convert globaldefine
            AddLocalDefine();

            Aspentech.HYSYS.InternalTextVariable notes = bdMixer.get_BackDoorTextVariable(":Notes.400").Variable as Aspentech.HYSYS.InternalTextVariable;
            foreach (string curNote in this._Data.ConvertNotes)
            {
                notes.Value += curNote + "\n";
            }
            CleanResource.ReleaseComObjectHelper(notes, false);
        }//End of the CreateMixer

        private void AddLocalDefine()
        {
            // Each define is checked against the DP branch, and only then against the PRE branch.
            // A property starting with "DP" never reaches the pressure branch.
            foreach (DEFINE curDef in this._Data.GlobalDefine)
            {
                string unit = string.Empty;
                // The unit is read only when the first referenced property holds '('. Otherwise it
                // stays empty.
                if (curDef.FirstRefProperty.Contains('('))
                {
                    unit = ParseUtilty.GetParentheses(curDef.FirstRefProperty);
                }


                #region spec define convert

                string refProp = curDef.MainProperty.ToUpper().Trim();
                string formulaStr = string.Empty;
                if (!string.IsNullOrEmpty(curDef.OperatorName))
                {
                    formulaStr = curDef.OperatorName.ToUpper().Trim();
                }

                DoubleValue pressDrop = null;
                if (refProp.StartsWith("DP"))   //pressure drop
                {
                    if (formulaStr.StartsWith("MIN") || formulaStr.StartsWith("DIF") || formulaStr.StartsWith("SUB"))
                    {
                        // The DP branch converts only when the first reference is one of this
                        // mixer's inlets, there is no second stream, and a literal second property
                        // holds the value.
                        if (this._Data.InletStreams.Contains(curDef.FirstRefID) && string.IsNullOrEmpty(curDef.SecondRefID) && !string.IsNullOrEmpty(curDef.SecondRefProperty))
                        {
                            // This throws when the text is not a number, which aborts CreateMixer
                            // before the notes are written.
                            double curPress = System.Convert.ToDouble(curDef.SecondRefProperty);
                            //convert to SI Unit
                            pressDrop = P2Objects.UnitConverter.GetHysysValue(UnitClassEnum.PRESSUREDROP, curPress, unit);

                            // add valve
                            AddValveToCorrectDefineOutPressure(curDef.FirstRefID, pressDrop);
                            // Marks the define as handled and records that an outlet valve now
                            // exists.
                            curDef.bConverted = true;
                            this._Data.OutletValveAdded = true;
                        }
                    }

                }
                else if (refProp.StartsWith("PRE"))//pressure
                {
                    // A plain pressure define, with no operator on one of this mixer's inlets,
                    // gets a zero spec. The offset is then 0, and the outlet pressure follows the
                    // source stream's.
                    if (this._Data.InletStreams.Contains(curDef.FirstRefID) && string.IsNullOrEmpty(formulaStr))
                    {
                        // add valve 
                        AddValveToCorrectDefineOutPressure(curDef.FirstRefID, new DoubleValue("", 0));
                        curDef.bConverted = true;
                        this._Data.OutletValveAdded = true;
                    }
                }
                #endregion
            }
        }//AddLocalDefine

        // This part is DP convertion related.
        private void AddValveToCorrectDefineOutPressure(string sourceStm, DoubleValue specVal)
        {
            //find correct out pressure
            Aspentech.HYSYS.BackDoor mixer_bd = this._Mixer as Aspentech.HYSYS.BackDoor;
            // The generated name gives a new intermediate stream. It becomes the mixer's outlet
            // and the valve's inlet.
            string pName = NameHelper.CreateName(true);
            Aspentech.HYSYS.BackDoor outletBd = GetProcessStream(pName) as Aspentech.HYSYS.BackDoor;
            Aspentech.HYSYS.Valve valve = this._Flowsheet.get_Operations("ValveOpObject").Add("V_" + this._Data.UID, "ValveOpObject") as Aspentech.HYSYS.Valve;
            Aspentech.HYSYS.BackDoor valveBD = valve as Aspentech.HYSYS.BackDoor;

            //attach temp stream
            mixer_bd.SendAttachObject(":Stream.500", outletBd);
            // The resulting flow is mixer → generated stream → valve → original outlet, so the
            // valve can set the outlet pressure.
            valveBD.SendAttachObject(":MaterialStream.500", outletBd);
            outletBd = GetProcessStream(this._Data.OutletStreams[0].Trim()) as Aspentech.HYSYS.BackDoor;
            valveBD.SendAttachObject(":MaterialStream.501", outletBd);
           
            //Attach the P2 Outlet Material stream to a Set operation; add a set operation
            AddSetForDP(this._Data.OutletStreams[0].Trim(), sourceStm, specVal);
        }//AddValveToCorrectDefineOutPressure

        /// <summary>
        /// Creates a Set named "Set_&lt;UID&gt;_DP" whose target is the outlet stream's pressure
        /// and whose source is the inlet stream attached through :FlowSheetObject.501.
        /// </summary>
        private void AddSetForDP(string targetStm, string sourceStm, DoubleValue specVal)
        {
           Aspentech.HYSYS.ProcessStream tmpStm = null;

            Aspentech.HYSYS.SetOp tempSet = this._Flowsheet.get_Operations("SetOpObject").Add("Set_" + this._Data.UID+"_DP", "SetOpObject") as Aspentech.HYSYS.SetOp;
           tmpStm = this.GetProcessStream(targetStm);
           tempSet.TargetVariable = tmpStm.Pressure;

            //set OpBDObj on the ProcessStreamObj and the PressVar in Set.
           tmpStm = this.GetProcessStream(sourceStm);
           Aspentech.HYSYS.BackDoor tmpStm_bd = tmpStm as Aspentech.HYSYS.BackDoor;
            //set OpBDObj on the ProcessStreamObj and the PressVar in Set.
            Aspentech.HYSYS.BackDoor setBD = tempSet as Aspentech.HYSYS.BackDoor;
            setBD.SendAttachObject(":FlowSheetObject.501", tmpStm_bd);

           // now set the main stream pressure equal to the output stream, plus the spec
           tempSet.MultiplierValue = 1.0;
           // Negating the spec gives an offset that subtracts the pressure drop: a spec of 50
           // becomes an offset of -50 in the spec's unit, with a multiplier of 1.
           double realVal = specVal.Value *-1 ;
           tempSet.Offset.SetValue(realVal, specVal.Unit);
        }//AddSetForDP

    }//End of the class HYSYSMixerConvert
}//End of the namespace
