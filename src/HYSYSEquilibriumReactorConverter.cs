/*
 * Adds an equilibrium reactor operation to the flowsheet under the data's UID and configures it
 * from an HYSYSEquilibriumReactor record. CreateEquilibriumReactor runs its steps in order: fluid
 * package, feeds, the V and L outlets, a newly created energy stream, outlet temperature from
 * DTFEED or a fixed temperature, pressure, pressure drop, duty, reaction set and notes. Each step
 * has its own try block that logs and lets later steps continue. Because later steps overwrite
 * earlier ones, order matters: a fixed temperature replaces a DTFEED result, and DP replaces the
 * pressure-drop value written with a fixed pressure. The finally block releases the COM references
 * kept in locals.
 */
using System;
using System.Text;
using Aspentech.HYSYS;
using HYSYSObjects;
using Common;

namespace HYSYSHelper
{
    internal class HYSYSEquilibriumReactorConverter : HYSYSObjectConverterBase, IDisposable
    {
        /// <summary>
        /// The actual object in HYSYS
        /// </summary>
        private EquilibriumReactor _EquilibriumReactor;
        /// <summary>
        /// Data to be used
        /// </summary>
        private HYSYSEquilibriumReactor _Data;

        #region Constructors and Destructor

        public void Dispose()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="simulationCase">simulationCase to contains EquilibriumReactor</param>
        /// <param name="data">EquilibriumReactor will be created</param>
        public HYSYSEquilibriumReactorConverter(SimulationCase simulationCase, HYSYSEquilibriumReactor data)
            : base(simulationCase)
        {
            this._Data = data;
            try
            {
                // add a new equilibrium reactor
                this._EquilibriumReactor =
                    this._Flowsheet.Operations["EquilibriumReactorOp"].Add(data.UID, "EquilibriumReactorOp")
                    as EquilibriumReactor;

                // Exceptions that CreateEquilibriumReactor does not catch itself, and any failure
                // in the add, are logged here.
                this.CreateEquilibriumReactor();

            }
            catch (System.Exception ex)
            {
                DebugPrint.OutputDebugString(DebugLevel.Message, WarningLevel.Important, ex.ToString());
            }


        }

        /// <summary>
        /// Create EquilibriumReactor based on this._Data
        /// </summary>
        private void CreateEquilibriumReactor()
        {
            // Every COM object obtained is kept in one of these locals so the finally block can
            // release it whether or not a step failed.
            BackDoor bdEquilibriumReactor = null;
            ProcessStream psFeed = null;
            ProcessStream psL = null;
            ProcessStream[] psInlets=null;
            ProcessStream psEnergy = null;
            BackDoor bdEnergy = null;
            InternalRealVariable internalReal = null;
            BackDoor bdInlet = null;
            BackDoor bdCompList = null;
            

            try
            {
                bdEquilibriumReactor = this._EquilibriumReactor as BackDoor;

                // set fluid package
                try
                {
                    if (!string.IsNullOrEmpty(this._Data.FluidPackage))
                    {
                        string packageName = HYSYSFluidPackages.GetMethodName(this._Data.FluidPackage);
                        // The mapped name is not checked against the case's packages; a lookup or
                        // attach failure is logged as a fluid-package failure.
                        if (!string.IsNullOrEmpty(packageName))
                        {
                            bdCompList =
                                ((_SimulationCase)this._SimCase).BasisManager.FluidPackages[packageName] as BackDoor;
                            bdEquilibriumReactor.SendAttachObject(":CompList.300", bdCompList);
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    DebugPrint.OutputDebugString(DebugLevel.Message, WarningLevel.Important,
                        String.Format(P2Globalization.GetString("EquilRConverter_SetFPFailed"), this._EquilibriumReactor.name));
                }

                // set feed streams
                psInlets = new ProcessStream[this._Data.InletStreams.Count];
                try
                {
                    // psInlets keeps each feed by position for the DTFEED step. Inlet i goes to
                    // :MaterialStream.502.i, so the second feed is attached at
                    // :MaterialStream.502.1. A failure stops the remaining feeds and is logged
                    // once.
                    for (int i = 0; i < this._Data.InletStreams.Count; i++)
                    {
                        psInlets[i] = this.GetProcessStream(this._Data.InletStreams[i].Trim());                       
                        bdInlet = psInlets[i] as BackDoor;

                        bdEquilibriumReactor.SendAttachObject(":MaterialStream.502." + i.ToString(), bdInlet);
                    }
                }catch(System.Exception ex)
                {
                    DebugPrint.OutputDebugString(DebugLevel.Message, WarningLevel.Important,
                        String.Format(P2Globalization.GetString("EquilRConverter_SetFeedStreamsFailed"), this._EquilibriumReactor.name));
                }

                // set material out streams
                try
                {
                    // psFeed holds the stream named by V. It and psL are the two outlets that the
                    // later temperature and pressure steps write to.
                    psFeed = this.GetProcessStream(this._Data.V.Trim());
                    bdInlet = psFeed as BackDoor;
                    bdEquilibriumReactor.SendAttachObject(":MaterialStream.501", bdInlet);
                }catch(System.Exception ex)
                {
                    DebugPrint.OutputDebugString(DebugLevel.Message, WarningLevel.Important,
                        String.Format(P2Globalization.GetString("EquilRConverter_SetVFailed"), this._EquilibriumReactor.name));
                }
                
                try
                {
                    psL = this.GetProcessStream(this._Data.L.Trim());                    
                    bdInlet = psL as BackDoor;
                    bdEquilibriumReactor.SendAttachObject(":MaterialStream.500", bdInlet);
                }catch(System.Exception ex)
                {
                    DebugPrint.OutputDebugString(DebugLevel.Message, WarningLevel.Important,
                        String.Format(P2Globalization.GetString("EquilRConverter_SetLFailed"), this._EquilibriumReactor.name));
                }

                // create an internal energy stream and attach it
                // Bafore setting the pressure and temperature, otherwise
                // they will be overrode.
                try
                {
                    // The energy stream is added under a generated name. If this step fails,
                    // bdEnergy stays null, so the duty step fails and logs its own message.
                    string energyStreamName = NameHelper.CreateEnergyStreamName();                   
                    psEnergy = this._Flowsheet.EnergyStreams.Add(energyStreamName, "") as ProcessStream;                    
                    bdEnergy = psEnergy as BackDoor;
                    bdEquilibriumReactor.SendAttachObject(":EnergyStream.503", bdEnergy);
                }catch(System.Exception ex)
                {
                    DebugPrint.OutputDebugString(DebugLevel.Message, WarningLevel.Important,
                        String.Format(P2Globalization.GetString("EquilRConverter_SetEnergyStreamFailed"), this._EquilibriumReactor.name));
                }

                // set attached DTFeed
                try
                {
                    if (this._Data.AttachedDTFEED != null)
                    {
                        if (psInlets[0].Temperature.Value == -32767)
                        {
                            // Inlet stream has no temperature value, so cannot set DTFeed.
                            DebugPrint.OutputDebugString(DebugLevel.Message, WarningLevel.Important,
                                String.Format(P2Globalization.GetString("DTFEEDNotSet"), this._EquilibriumReactor.name));
                        }
                        else
                        {
                            // The outlet temperature is the first feed's temperature value plus
                            // DTFEED converted to a delta in C, written in C to both outlets; a
                            // feed value of 80 with a DTFEED of 15 C gives 95 C.
                            DoubleValue outlet = new DoubleValue();
                            outlet.Value = psInlets[0].Temperature.Value +
                                P2DataMapResult.HYSYSUOMMap.GetConvertedValue(UnitClassEnum.Delta, this._Data.AttachedDTFEED, "C").Value;
                            outlet.Unit = "C";

                            psFeed.Temperature.SetValue(outlet.Value, outlet.Unit);
                            psL.Temperature.SetValue(outlet.Value, outlet.Unit);
                        }
                    }
                }catch(System.Exception ex)
                {
                    DebugPrint.OutputDebugString(DebugLevel.Message, WarningLevel.Important,
                        String.Format(P2Globalization.GetString("EquilRConverter_SetDTFEEDFailed"), this._EquilibriumReactor.name));
                }

                // set attached Temperature
                try
                {
                    // This runs after DTFEED, so when both are given, the fixed temperature
                    // replaces the computed one on both outlets.
                    if (this._Data.AttachedTemperature != null)
                    {
                        psFeed.Temperature.SetValue(
                            this._Data.AttachedTemperature.Value, this._Data.AttachedTemperature.Unit);
                        psL.Temperature.SetValue(
                            this._Data.AttachedTemperature.Value, this._Data.AttachedTemperature.Unit);
                    }
                }catch(System.Exception ex)
                {
                    DebugPrint.OutputDebugString(DebugLevel.Message, WarningLevel.Important,
                        String.Format(P2Globalization.GetString("EquilRConverter_SetTemperatureFailed"), this._EquilibriumReactor.name));
                }

                // set attached Pressure
                try
                {
                    if (this._Data.AttachedPressure != null)
                    {
                        // Both outlets get the fixed pressure, and then -32767 is written to the
                        // pressure-drop variable.
                        psFeed.Pressure.SetValue(
                            this._Data.AttachedPressure.Value, this._Data.AttachedPressure.Unit);
                        psL.Pressure.SetValue(
                            this._Data.AttachedPressure.Value, this._Data.AttachedPressure.Unit);

                        internalReal = bdEquilibriumReactor.get_BackDoorVariable(":PressureDrop.500").Variable as InternalRealVariable;
                        internalReal.SetValue(-32767, "");
                    }
                }catch(System.Exception ex)
                {
                    DebugPrint.OutputDebugString(DebugLevel.Message, WarningLevel.Important,
                        String.Format(P2Globalization.GetString("EquilRConverter_SetPressureFailed"), this._EquilibriumReactor.name));
                }

                // set attached DP
                try
                {
                    // This runs after the fixed-pressure step, so when both are given, the
                    // pressure-drop variable ends with DP's value and unit.
                    if (this._Data.DP != null)
                    {
                        internalReal = bdEquilibriumReactor.get_BackDoorVariable(":PressureDrop.500").Variable as InternalRealVariable;
                        internalReal.SetValue(this._Data.DP.Value, this._Data.DP.Unit);
                    }
                }catch(System.Exception ex)
                {
                    DebugPrint.OutputDebugString(DebugLevel.Message, WarningLevel.Important,
                        String.Format(P2Globalization.GetString("EquilRConverter_SetDPFailed"), this._EquilibriumReactor.name));
                }

                // set Duty
                try
                {
                    if (this._Data.Duty != null)
                    {
                        // The duty is written to the heat-flow variable of the energy stream
                        // created above, not to the reactor itself.
                        internalReal = bdEnergy.get_BackDoorVariable(":HeatFlow.501.0").Variable as InternalRealVariable;
                        internalReal.SetValue(this._Data.Duty.Value, this._Data.Duty.Unit);
                    }
                }catch(System.Exception ex)
                {
                    DebugPrint.OutputDebugString(DebugLevel.Message, WarningLevel.Important,
                        String.Format(P2Globalization.GetString("EquilRConverter_SetDutyFailed"), this._EquilibriumReactor.name));
                }

                // set reaction set
                try
                {
                    if (this._Data.ReactionSet != null)
                    {
                        // The reaction set is attached by path with its ID inside the parentheses;
                        // an ID of R1 gives a path ending in RxnSet.300(R1).
                        bdEquilibriumReactor.SendAttachObject2(":RxnSet.400",
                            "SimCase.200/FluidPkgMgr.300/RxnPackageManager.300/RxnSet.300(" +
                            this._Data.ReactionSet.ID +
                            ")");
                    }
                }catch(System.Exception ex)
                {
                    DebugPrint.OutputDebugString(DebugLevel.Message, WarningLevel.Important,
                        String.Format(P2Globalization.GetString("EquilRConverter_SetRXSetFailed"), this._EquilibriumReactor.name));
                }

                // set notes here
                try
                {
                    InternalTextVariable itv = bdEquilibriumReactor.get_BackDoorTextVariable(":Notes.400").Variable as InternalTextVariable;
                    // Each note is appended with a trailing newline; an empty list leaves the
                    // notes unchanged.
                    foreach (string note in this._Data.ConvertNotes)
                    {
                        itv.Value += note + '\n';
                    }
                }catch(System.Exception e)
                {
                    DebugPrint.OutputDebugString(DebugLevel.Message, WarningLevel.Important,
                        String.Format(P2Globalization.GetString("EquilRConverter_SetNotesFailed"), this._EquilibriumReactor.name));
                }

            }
            catch (System.Runtime.InteropServices.COMException e)
            {
                // A COM exception not handled by an inner block ends the method here; the finally
                // block still runs.
                return;
            }
            finally
            {
                // Each local that may hold a COM object is released. bdInlet holds whichever
                // stream was cast last, and internalReal holds the last variable written.
                CleanResource.ReleaseComObjectHelper(bdEquilibriumReactor);
                CleanResource.ReleaseComObjectHelper(psFeed);
                CleanResource.ReleaseComObjectHelper(psL);
                for (int i = 0; i < psInlets.Length; i++)
                {
                    CleanResource.ReleaseComObjectHelper(psInlets[i]);
                }
                CleanResource.ReleaseComObjectHelper(psEnergy);
                CleanResource.ReleaseComObjectHelper(bdEnergy);
                CleanResource.ReleaseComObjectHelper(bdInlet);
                CleanResource.ReleaseComObjectHelper(internalReal);
                CleanResource.ReleaseComObjectHelper(bdCompList);
            }

        }

        #endregion
    }
}
