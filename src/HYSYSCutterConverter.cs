/*
 * Adds a stream cutter operation to the flowsheet under the data's UID and wires it from an
 * HYSYSCutter record. The constructor adds the operation and, if the cast succeeds, calls
 * CreateCutter. CreateCutter attaches the first inlet and first outlet, can give the outlet its
 * own fluid package, writes a transition type chosen from TransferBasis and appends the notes. For
 * the two set-pressure bases it also calls AddSetToSetPressure, which adds a Set operation that
 * targets the outlet's pressure and has the inlet stream attached.
 */
using System;
using Aspentech.HYSYS;
using HYSYSObjects;
using Common;

namespace HYSYSHelper
{
    internal class HYSYSCutterConverter : HYSYSObjectConverterBase, IDisposable
    {
        private HYSYSCutter _Data;
        private StreamCutterOp _Cutter;
        private BackDoor _BdCutter;

        #region IDisposable Members

        public void Dispose()
        {
        }

        #endregion

        public HYSYSCutterConverter(SimulationCase simulationCase, HYSYSCutter data)
            : base(simulationCase)
        {
            this._Data = data;
            // An exception from the add or from CreateCutter ends construction with no log entry;
            // a failed cast returns before CreateCutter runs.
            try
            {
                this._Cutter =
                    this._Flowsheet.Operations["StreamCutterOp"].Add(data.UID, "StreamCutterOp") as StreamCutterOp;
                if (this._Cutter == null)
                {
                    return;
                }
                this._BdCutter = this._Cutter as BackDoor;

                this.CreateCutter();

            }
            catch (System.Exception e)
            {
            }

        }

        private void CreateCutter()
        {
            // Only the first inlet and the first outlet name are used. An empty list or an empty
            // first name leaves that port unattached.
            if (this._Data.InletStreams.Count > 0 &&
                !string.IsNullOrEmpty(this._Data.InletStreams[0]))
            {
                BackDoor inlet = this.GetProcessStream(this._Data.InletStreams[0]) as BackDoor;
                this._BdCutter.SendAttachObject(":Stream.500", inlet);
            }

            if (this._Data.OutletStreams.Count > 0 &&
                !string.IsNullOrEmpty(this._Data.OutletStreams[0]))
            {
                ProcessStream ps = this.GetProcessStream(this._Data.OutletStreams[0]);
                BackDoor outlet = ps as BackDoor;
                this._BdCutter.SendAttachObject(":Stream.501", outlet);

                // set fluid package for outlet stream
                if (!string.IsNullOrEmpty(this._Data.FluidPackage))
                {
                    string packageName = HYSYSFluidPackages.GetMethodName(this._Data.FluidPackage);
                    if (!string.IsNullOrEmpty(packageName))
                    {
                        // The package is assigned to the outlet stream, so that stream can
                        // use a package other than the inlet's. This line throws if packageName is
                        // not in the case basis.
                        ps.FluidPackage = this._SimCase.BasisManager.FluidPackages[packageName] as FluidPackage;
                    }
                }

            }

            // Each listed TransferBasis writes one fixed value; a basis not listed below leaves
            // the variable as it was.
            InternalRealVariable transitionType = this._BdCutter.get_BackDoorVariable("Transition.500(FluidPkgTransitionObject):Enum.300").
                Variable as InternalRealVariable;
            if (this._Data.TransferBasis == TransferBasisEnum.MoleFrac)
            {
                transitionType.Value = 0;
            }
            else if (this._Data.TransferBasis == TransferBasisEnum.MaterialStream)
            {
                transitionType.Value = 5;
            }
            else if (this._Data.TransferBasis == TransferBasisEnum.Dew)
            {
                transitionType.Value = 2;
            }
            else if (this._Data.TransferBasis == TransferBasisEnum.DewWithSetP)
            {
                // Both set-pressure bases write the same value and differ only in the outlet's
                // vapour fraction: 1 here and 0 in the bubble case. Each then adds the Set
                // operation.
                transitionType.Value = 3;
                if (this._Data.OutletStreams.Count > 0 &&
                !string.IsNullOrEmpty(this._Data.OutletStreams[0]))
                {
                    this.GetProcessStream(this._Data.OutletStreams[0]).VapourFraction.Value = 1;
                }

                this.AddSetToSetPressure();
            }
            else if (this._Data.TransferBasis == TransferBasisEnum.BubbleWithSetP)
            {
                transitionType.Value = 3;
                if (this._Data.OutletStreams.Count > 0 &&
                !string.IsNullOrEmpty(this._Data.OutletStreams[0]))
                {
                    this.GetProcessStream(this._Data.OutletStreams[0]).VapourFraction.Value = 0;
                }

                this.AddSetToSetPressure();
            }



            // set notes here
            InternalTextVariable itv = this._BdCutter.get_BackDoorTextVariable(":Notes.400").
                Variable as InternalTextVariable;
            // Each note is appended with a trailing newline; an empty list leaves the notes
            // unchanged.
            foreach (string note in this._Data.ConvertNotes)
            {
                itv.Value += note + '\n';
            }
        }


        /// <summary>
        /// Returns without adding anything unless both the first outlet and the first inlet names
        /// are present. Otherwise it adds a Set operation under a generated name, makes the
        /// outlet's pressure its target and attaches the inlet stream at :FlowSheetObject.501.
        /// </summary>
        private void AddSetToSetPressure()
        {
            ProcessStream pressureExpTarget;
            if (this._Data.OutletStreams.Count > 0 &&
                !string.IsNullOrEmpty(this._Data.OutletStreams[0]))
            {
                pressureExpTarget = this.GetProcessStream(this._Data.OutletStreams[0]);
            }
            else
            {
                return;
            }

            ProcessStream pressureExpRef;
            if (this._Data.InletStreams.Count > 0 &&
                !string.IsNullOrEmpty(this._Data.InletStreams[0]))
            {
                pressureExpRef = this.GetProcessStream(this._Data.InletStreams[0]);
            }
            else
            {
                return;
            }

            string setOpName=NameHelper.CreateName(false,"_Set_Ref");
            SetOp setOp=this._Flowsheet.Operations["SetOpObject"].
                Add(setOpName,"SetOpObject") as SetOp;
            setOp.TargetVariable = pressureExpTarget.Pressure;
            (setOp as BackDoor).SendAttachObject(":FlowSheetObject.501", pressureExpRef);
        }
    }
}
