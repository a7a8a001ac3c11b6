/*
 * Adds a kinetic reactor operation to the flowsheet under the data's UID and fills it from an
 * HYSYSCSTReactor record through back-door variable paths. The constructor sets the operation's
 * name variable and then calls CreateCSTReactor. That method runs a fixed series of steps (fluid
 * package, streams, size, reaction set, single-phase flag, pressure drop, notes), each in its own
 * try block, so one failed step is logged and the rest still run. SetStreams and SetSize do the
 * stream and sizing work and share the _InterReal field with CreateCSTReactor as scratch for the
 * variable being written. SetStreams must run before the pressure-drop step, which depends on
 * whether a product pressure was given.
 */
using System;
using System.Linq;
using System.Text;
using HYSYSObjects;
using Common;
using System.Windows.Forms;
using Aspentech.HYSYS;

namespace HYSYSHelper
{
    /// <summary>
    /// Convert KineticReactor to CSTR
    /// </summary>
    public class HYSYSCSTReactorConverter : HYSYSObjectConverterBase, IDisposable
    {
        #region Private members
        ///// <summary>
        ///// The converted CSTR
        ///// </summary>
        private KineticReactor _CSTReactor;
        ///// <summary>
        ///// Data
        ///// </summary>
        private HYSYSCSTReactor _Data;
        ///// <summary>
        ///// Cast operation to back door
        ///// </summary>
        private BackDoor _BdCSTReactor;
        ///// <summary>
        ///// internal variables' value
        ///// </summary>
        private InternalRealVariable _InterReal;
        #endregion

        #region Constructors and Destructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="simulationCase">Simulation case to build CSTR</param>
        /// <param name="data">CSTR data</param>
        public HYSYSCSTReactorConverter(SimulationCase simulationCase, HYSYSCSTReactor data)
            : base(simulationCase)
        {
            // _Data is stored before the try so the catch can report the UID. A failure in adding,
            // naming or building the reactor is logged with UOConverter_Failed, and the
            // constructor returns normally without rethrowing.
            this._Data = data;
            try
            {
                // add a new CSTR
                this._CSTReactor =
                    this._Flowsheet.Operations["KineticReactorOp"].Add(data.UID, "KineticReactorOp")
                    as KineticReactor;

                // Every later step writes through this back-door cast. The :Name.0 text variable
                // is also set to the UID the operation was added under.
                this._BdCSTReactor = this._CSTReactor as BackDoor;
                (this._BdCSTReactor.get_BackDoorVariable(":Name.0").Variable as InternalTextVariable).Value = data.UID;
                this.CreateCSTReactor();

            }
            catch (System.Exception e)
            {
                DebugPrint.OutputDebugString(DebugLevel.Message, WarningLevel.Important,
                    String.Format(P2Globalization.GetString("UOConverter_Failed"), "CSTReactor", this._Data.UID));
            }


        }

        /// <summary>
        /// Create CSTReactor in HYSYS simulation case
        /// </summary>
        private void CreateCSTReactor()
        {
            if (this._Data == null)
            {
                return;
            }

            // set fluid package
            try
            {
                // The package is attached only when a source package is given, its mapped method
                // name is non-empty and that name is among the case's fluid package names.
                // Otherwise the step is skipped, and any exception here is swallowed with no log
                // entry.
                if (!string.IsNullOrEmpty(this._Data.FluidPackage))
                {
                    string packageName = HYSYSFluidPackages.GetMethodName(this._Data.FluidPackage);

                    if (!string.IsNullOrEmpty(packageName) &&
                        ((string[])this._SimCase.BasisManager.FluidPackages.Names).Contains(packageName))
                    {
                        // set compList here
                        BackDoor bdFluidPackage1 =
                            this._SimCase.BasisManager.FluidPackages[packageName] as BackDoor;
                        this._BdCSTReactor.SendAttachObject(":CompList.300", bdFluidPackage1);
                    }
                }
            }
            catch (System.Exception e)
            {
            }

            // set inlet and outlet streams
            try
            {
                // SetStreams logs COM failures itself. Any other exception, such as from a null
                // energy stream name, reaches this catch and is logged as a stream failure.
                this.SetStreams();
            }
            catch (System.Exception e)
            {
                DebugPrint.OutputDebugString(DebugLevel.Message, WarningLevel.Important,
                    String.Format(P2Globalization.GetString("CSTReactorConverter_SetStreamFailed"),
                    this._Data.UID));
            }

            // set size here
            try
            {
                this.SetSize();
            }
            catch (System.Exception e)
            {
                DebugPrint.OutputDebugString(DebugLevel.Message, WarningLevel.Important,
                  String.Format(P2Globalization.GetString("CSTReactorConverter_SetSizeFailed"),
                  this._Data.UID));
            }

            // set reaction set
            try
            {
                if (this._Data.ReactionSet != null)
                {
                    // The reaction set is attached by a path string with the set's ID inside the
                    // parentheses; an ID of R1 gives a path ending in RxnSet.300(R1).
                    this._BdCSTReactor.SendAttachObject2(":RxnSet.400",
                        "SimCase.200/FluidPkgMgr.300/RxnPackageManager.300/RxnSet.300(" +
                        this._Data.ReactionSet.ID +
                        ")");
                }
            }
            catch (System.Exception e)
            {
                DebugPrint.OutputDebugString(DebugLevel.Message, WarningLevel.Important,
                  String.Format(P2Globalization.GetString("CSTReactorConverter_SetReactionSetFailed"),
                  this._Data.UID));
            }

            // Is single phase
            try
            {
                // Only a true flag writes 1; a false flag leaves the variable unwritten, so the
                // operation keeps its existing value.
                if (this._Data.IsSinglePhase)
                {
                    this._InterReal = this._BdCSTReactor.get_BackDoorVariable(":Boolean.600").Variable as InternalRealVariable;
                    this._InterReal.Value = 1;
                }
            }
            catch (System.Exception e)
            {
                DebugPrint.OutputDebugString(DebugLevel.Message, WarningLevel.Important,
                  String.Format(P2Globalization.GetString("CSTReactorConverter_SetIsSinglePhaseFailed"),
                  this._Data.UID));
            }            
            // pressure drop
            try
            {
                // SetStreams has already run, and when a product pressure was given it wrote
                // -32767 to this same variable. So DeltaPresure is written only when product
                // pressure is absent or zero. Example: a 50 kPa drop with no ProductPressure
                // writes 50 kPa; with a 300 kPa ProductPressure nothing is written here.
                if (this._Data.DeltaPresure != null)
                {
                    if (this._Data.ProductPressure == null || this._Data.ProductPressure.Value == 0)
                    {
                        this._InterReal = this._BdCSTReactor.get_BackDoorVariable(":PressureDrop.500").Variable as InternalRealVariable;
                        this._InterReal.SetValue(this._Data.DeltaPresure.Value, this._Data.DeltaPresure.Unit);
                    }
                }
            }
            catch (System.Exception e)
            {
                DebugPrint.OutputDebugString(DebugLevel.Message, WarningLevel.Important,
                  String.Format(P2Globalization.GetString("CSTReactorConverter_SetDeltaPressureFailed"),
                  this._Data.UID));
            }


            // set notes here
            try
            {
                InternalTextVariable itv = this._BdCSTReactor.get_BackDoorTextVariable(":Notes.400").Variable as InternalTextVariable;
                // Each note is appended to the existing text followed by a newline, so notes A and
                // B add A, newline, B, newline; an empty list leaves the notes unchanged.
                foreach (string note in this._Data.ConvertNotes)
                {
                    itv.Value += note + '\n';
                }
            }
            catch (System.Exception e)
            {
                DebugPrint.OutputDebugString(DebugLevel.Message, WarningLevel.Important,
                  String.Format(P2Globalization.GetString("CSTReactorConverter_SetNotesFailed"),
                  this._Data.UID));
            }
        }

        /// <summary>
        /// Set source/product streams
        /// </summary>
        private void SetStreams()
        {
            // ps is reused across the method. After the outlet steps it holds the last stream
            // resolved, and the product pressure and temperature steps then write to that stream.
            BackDoor bd = null;
            ProcessStream ps = null;
            try
            {
                // Inlets are attached in list order by index suffix, so the first goes to
                // :MaterialStream.502.0 and the second to :MaterialStream.502.1. Each name is
                // trimmed before lookup.
                for (int i = 0; i < this._Data.InletStreams.Count; i++)
                {
                    ps = this.GetProcessStream(this._Data.InletStreams[i].Trim());
                    bd = ps as BackDoor;
                    this._BdCSTReactor.SendAttachObject(
                        ":MaterialStream.502." + i.ToString(),
                        bd);
                }

                if (this._Data.VapourOutlet != null)
                {
                    ps = this.GetProcessStream(this._Data.VapourOutlet.Trim());
                    bd = ps as BackDoor;
                    this._BdCSTReactor.SendAttachObject(
                        ":MaterialStream.501",
                        bd);
                }

                if (this._Data.LquidOutlet != null)
                {
                    ps = this.GetProcessStream(this._Data.LquidOutlet.Trim());
                    bd = ps as BackDoor;
                    this._BdCSTReactor.SendAttachObject(
                        ":MaterialStream.500",
                        bd);
                }

                // product pressure
                if (this._Data.ProductPressure != null)
                {
                    // ps here is the liquid outlet when one was given, else the vapour outlet,
                    // else the last inlet. -32767 is written to the pressure-drop variable before
                    // that stream's pressure is set.
                    this._InterReal = this._BdCSTReactor.get_BackDoorVariable(":PressureDrop.500").Variable as InternalRealVariable;
                    this._InterReal.Value = -32767;
                    ps.Pressure.SetValue(this._Data.ProductPressure.Value, this._Data.ProductPressure.Unit);
                }

                // product temperature
                // (This step must be carried out before set electric power,
                // because it will reset outlet streams' temperature if electric power is set).
                //
                if (this._Data.OutletStreamTemperature != null)
                {
                    // The temperature goes to the same stream ps that received the product
                    // pressure.
                    ps.Temperature.SetValue(this._Data.OutletStreamTemperature.Value,
                                            this._Data.OutletStreamTemperature.Unit);
                }

                // energy stream
                ps = this.GetEnergyStream(this._Data.EnergyName.Trim());
                // ps now holds the energy stream. Its back door is attached to the energy port,
                // and when a duty is given, that stream's heat-flow variable gets the duty's value
                // and unit.
                bd = ps as BackDoor;
                this._BdCSTReactor.SendAttachObject(":EnergyStream.503", bd);
                if (this._Data.Duty != null)
                {
                    this._InterReal = bd.get_BackDoorVariable(":HeatFlow.501.0").Variable as InternalRealVariable;
                    this._InterReal.SetValue(this._Data.Duty.Value, this._Data.Duty.Unit);
                }

            }
            catch (System.Runtime.InteropServices.COMException)
            {
                // Only COM failures are caught and logged here at debug level; other exceptions
                // propagate to CreateCSTReactor's catch.
                DebugPrint.OutputDebugString(DebugLevel.Debug, WarningLevel.High,
                    String.Format(P2Globalization.GetString("SetCSTRPropFailed"), "Streams", this._Data.UID));
            }
        }

        /// <summary>
        /// Set size details
        /// </summary>
        private void SetSize()
        {
            try
            {
                if (this._Data.Volumn != null)
                {
                    this._InterReal = this._BdCSTReactor.get_BackDoorVariable(":Volume.500").Variable as InternalRealVariable;
                    this._InterReal.SetValue(this._Data.Volumn.Value, this._Data.Volumn.Unit);
                }

                // A negative value skips this step; otherwise the value is multiplied by 100
                // before writing, so 0.4 becomes 40 and 0 stays 0.
                if (this._Data.LiquidVolumnPercent1 >= 0)
                {
                    this._InterReal =
                        this._BdCSTReactor.get_BackDoorVariable(":Percent.501").Variable as InternalRealVariable;
                    this._InterReal.Value = this._Data.LiquidVolumnPercent1 * 100;


                }
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                DebugPrint.OutputDebugString(DebugLevel.Debug, WarningLevel.High,
                    String.Format(P2Globalization.GetString("SetCSTRPropFailed"), "Size", this._Data.UID));
            }
        }


        public void Dispose()
        {
        }

        #endregion
    }
}
