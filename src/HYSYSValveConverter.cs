/*
 * Creates a valve operation in the case from HYSYSValve data. The constructor adds the operation
 * by UID, then CreateValve attaches the mapped fluid package and connects the first inlet and
 * outlet streams. It then applies one pressure specification, in order of precedence: attached
 * outlet pressure, then pressure drop, then outlet temperature. Finally it appends the convert
 * notes. Failures are logged with the block's UID, and the COM references held during setup are
 * released in a finally block.
 */
using Aspentech.HYSYS;
using Common;
using HYSYSObjects;
using System;
using System.Text;

namespace HYSYSHelper
{
    public class HYSYSValveConverter : HYSYSObjectConverterBase
    {
        HYSYSValve _data;
        Valve _valve;
        /// <summary>
        /// Feed and product pressures read when the streams are attached, later compared against
        /// -32767 and used in derived values.
        /// </summary>
        double feedPress;
        double productPress;

        /// <summary>
        /// Exceptions from adding the operation are swallowed here; CreateValve catches and logs
        /// its own.
        /// </summary>
        public HYSYSValveConverter(SimulationCase simulationCase, HYSYSValve data)
            : base(simulationCase)
        {
            try
            {
                _data = data;
                _valve = _Flowsheet.Operations.Add(data.UID, "ValveOpObject") as Valve;

                CreateValve();
            }
            catch (Exception)
            {
            }
        }


        void CreateValve()
        {
            BackDoor backDoor = null;
            ProcessStream feedStreamObject = null;
            ProcessStream productStreamObject = null;
            BackDoor feedStreamBackDoor = null; ;
            BackDoor fluidPackageBackDoor = null;
            InternalRealVariable BackDoorVariable_PD = null;
            bool isPressDone = false;
            try
            {
                backDoor = _valve as BackDoor;

                // The fluid package is attached only when its name maps to a non-empty method
                // name.
                if (!string.IsNullOrEmpty(_data.FluidPackage))
                {
                    string methodName = HYSYSFluidPackages.GetMethodName(_data.FluidPackage);
                    if (!string.IsNullOrEmpty(methodName))
                    {
                        fluidPackageBackDoor = _SimCase.BasisManager.FluidPackages[methodName] as BackDoor;

                        //CompositionList
                        backDoor.SendAttachObject(":CompList.300", fluidPackageBackDoor);
                    }
                }

                // Only the first inlet and first outlet names are used, trimmed of surrounding
                // spaces.
                productStreamObject = GetProcessStream(_data.OutletStreams[0].Trim());
                feedStreamObject = GetProcessStream(_data.InletStreams[0].Trim());

                //feedstream == : MaterialStream.500
                //productStream ==:MaterialStream.501
                if(_data.InletStreams != null)
                {                  
                    feedStreamBackDoor = feedStreamObject as BackDoor;
                    backDoor.SendAttachObject(":MaterialStream.500", feedStreamBackDoor);
                    feedPress = feedStreamObject.Pressure.Value;
                }

                if (_data.OutletStreams != null)
                {
                    feedStreamBackDoor = productStreamObject as BackDoor;
                    backDoor.SendAttachObject(":MaterialStream.501", feedStreamBackDoor);
                    productPress = productStreamObject.Pressure.Value;
                }

                //ATTACHED_PRESSURE
                if (_data.ATTACHED_PRESSURE != null && productStreamObject.Pressure.CanModify)
                {
                    productStreamObject.Pressure.SetValue(_data.ATTACHED_PRESSURE.Value, _data.ATTACHED_PRESSURE.Unit);

                    BackDoorVariable_PD = backDoor.get_BackDoorVariable(":PressureDrop.500").Variable as InternalRealVariable;
                    if (BackDoorVariable_PD.CanModify)
                    {
                        BackDoorVariable_PD.Value = -32767;
                    }
                    else if(feedPress == -32767 && BackDoorVariable_PD.Value !=-32767)
                    {

                        var conver =  P2DataMapResult.HYSYSUOMMap.GetConvertedValue( UnitClassEnum.PRESSURE, _data.ATTACHED_PRESSURE, "kpa");
                        feedStreamObject.Pressure.SetValue(conver.Value+ BackDoorVariable_PD.Value, "");
                    }

                    isPressDone = true;
                }
                else if(_data.ATTACHED_PRESSUREDROP != null && !isPressDone)
                {
                    BackDoorVariable_PD = backDoor.get_BackDoorVariable(":PressureDrop.500").Variable as InternalRealVariable;
                    if (BackDoorVariable_PD.CanModify)
                    {
                        BackDoorVariable_PD.SetValue(_data.ATTACHED_PRESSUREDROP.Value, _data.ATTACHED_PRESSUREDROP.Unit);

                        if(productStreamObject.Pressure.CanModify)
                        {
                            productStreamObject.Pressure.SetValue(-32767, "");
                        }
                        else if(feedPress == -32767)
                        {

                            var conver = P2DataMapResult.HYSYSUOMMap.GetConvertedValue(UnitClassEnum.PRESSUREDROP, _data.ATTACHED_PRESSUREDROP, "kpa");

                            feedStreamObject.Pressure.SetValue(conver.Value + productPress, "");
                        }
                    }
                }
                else if (_data.ATTACHED_Temperature != null)
                {
                    BackDoorVariable_PD = backDoor.get_BackDoorVariable(":PressureDrop.500").Variable as InternalRealVariable;
                    if (BackDoorVariable_PD.CanModify)
                    {
                        BackDoorVariable_PD.Value = -32767;
                    }

                    productStreamObject.Temperature.SetValue(_data.ATTACHED_Temperature.Value, _data.ATTACHED_Temperature.Unit);
                }

                var notes = backDoor.get_BackDoorTextVariable(":Notes.400").Variable as InternalTextVariable;

                foreach (var note in _data.ConvertNotes)
                {
                    notes.Value = notes.Value + note + "\n";
                }         
            }
            catch (Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.HReport, WarningLevel.Error, string.Format(P2Globalization.GetString("UOConverter_Failed"), "HYSYS Valve unit operation block", _data.UID));
            }
            finally
            {
                // These references are released whether or not setup succeeded.
                CleanResource.ReleaseComObjectHelper(backDoor);
                CleanResource.ReleaseComObjectHelper(feedStreamBackDoor);
                CleanResource.ReleaseComObjectHelper(feedStreamObject);
                CleanResource.ReleaseComObjectHelper(productStreamObject);
                CleanResource.ReleaseComObjectHelper(fluidPackageBackDoor);
                CleanResource.ReleaseComObjectHelper(BackDoorVariable_PD);           
            }
        }
    }
}
