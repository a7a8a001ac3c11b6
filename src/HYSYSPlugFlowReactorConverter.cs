/*
 * Adds a plug flow reactor operation to the case's flowsheet and fills it from an
 * HYSYSPlugFlowReactor data object through HYSYS back-door variables. The constructor creates the
 * operation and renames it to the data's UID. CreatePFReactor then attaches the fluid package,
 * calls SetStreams and SetSize, attaches the reaction set, and writes the pressure-drop,
 * packed-bed and note values. Each failing step is caught and logged, so a failure leaves the
 * reactor partly configured instead of throwing to the caller.
 */
using Common;
using HYSYSObjects;
using System;
using System.Linq;

namespace HYSYSHelper
{
	public class HYSYSPlugFlowReactorConverter : HYSYSObjectConverterBase, IDisposable
	{
		private Aspentech.HYSYS.PFReactor _PFReactor;

		private HYSYSPlugFlowReactor _Data;

		private Aspentech.HYSYS.BackDoor _BdPFReactor;

		/// <summary>
		/// Scratch reference reused for every real-valued back-door write in this class, so it
		/// holds only the last variable fetched.
		/// </summary>
		private Aspentech.HYSYS.InternalRealVariable _InterReal;

		public HYSYSPlugFlowReactorConverter(Aspentech.HYSYS.SimulationCase simulationCase, HYSYSObjects.HYSYSPlugFlowReactor data)
			: base(simulationCase)
		{
			_Data = data;
			try
			{
				// The cast yields null if the added operation is not a PFReactor; the back-door
				// calls that follow then throw, and the catch below logs the failure.
				_PFReactor = base._Flowsheet.Operations["PFReactorOp"].Add(data.UID, "PFReactorOp") as Aspentech.HYSYS.PFReactor;
				_BdPFReactor = (_PFReactor as Aspentech.HYSYS.BackDoor);
				((_BdPFReactor.get_BackDoorVariable(":Name.0").Variable) as Aspentech.HYSYS.InternalTextVariable).Value = data.UID;
				CreatePFReactor();
			}
			catch (Exception)
			{
				DebugPrint.OutputDebugString(DebugLevel.Serious, WarningLevel.Medium, string.Format(P2Globalization.GetString("UOConverter_Failed"), "Plug Flow Reactor", _Data.UID));
			}
		}

		private void CreatePFReactor()
		{
			if (_Data == null)
			{
				return;
			}
			if (!string.IsNullOrEmpty(_Data.FluidPackage))
			{
				string methodName = HYSYSFluidPackages.GetMethodName(_Data.FluidPackage);
				if (!string.IsNullOrEmpty(methodName))
				{
					// The package is attached only when the mapped method name is already among
					// the basis fluid packages; otherwise no package is attached and no message is
					// logged.
					if (((string[])base._SimCase.BasisManager.FluidPackages.Names).Contains(methodName))
					{
						Aspentech.HYSYS.BackDoor fluidPackageBD = base._SimCase.BasisManager.FluidPackages[methodName] as Aspentech.HYSYS.BackDoor;
						_BdPFReactor.SendAttachObject(":CompList.300", fluidPackageBD);
					}
				}
			}
			SetStreams();
			SetSize();
			if (_Data.ReactionSet != null)
			{
				// The path embeds the reaction set ID in parentheses, so an ID of R1 yields a path
				// ending in RxnSet.300(R1).
				_BdPFReactor.SendAttachObject2(":RxnSet.400", "SimCase.200/FluidPkgMgr.300/RxnPackageManager.300/RxnSet.300(" + _Data.ReactionSet.ID + ")");
			}
			_InterReal = (_BdPFReactor.get_BackDoorVariable(":Boolean.552").Variable as Aspentech.HYSYS.InternalRealVariable);
			_InterReal.Value = 1.0;
			// This reset to 0 runs after SetStreams, so it replaces whatever SetStreams wrote to
			// :Selection.556, and only the IsEngun branch below can set it back to 1.
			_InterReal = (_BdPFReactor.get_BackDoorVariable(":Selection.556").Variable as Aspentech.HYSYS.InternalRealVariable);
			_InterReal.Value = 0.0;
			if (_Data.DeltaPresure != null)
			{
				_InterReal = (_BdPFReactor.get_BackDoorVariable(":PressureDrop.500").Variable as Aspentech.HYSYS.InternalRealVariable);
				_InterReal.SetValue(_Data.DeltaPresure.Value, _Data.DeltaPresure.Unit);
			}
			// :Selection.556 ends at 1 only when no pressure drop is given and IsEngun is true; a
			// given pressure drop leaves it at 0.
			if (_Data.DeltaPresure == null && _Data.IsEngun)
			{
				_InterReal = (_BdPFReactor.get_BackDoorVariable(":Selection.556").Variable as Aspentech.HYSYS.InternalRealVariable);
				_InterReal.Value = 1.0;
			}
			// The void fraction is written only in the range (0, 1]: 0.4 is written, while 0 or
			// 1.2 is skipped and the reactor keeps its existing value.
			if (_Data.PackedBedVoidFraction != null && _Data.PackedBedVoidFraction.Value > 0.0 && _Data.PackedBedVoidFraction.Value <= 1.0)
			{
				_InterReal = (_BdPFReactor.get_BackDoorVariable(":Fraction.500").Variable as Aspentech.HYSYS.InternalRealVariable);
				_InterReal.SetValue(_Data.PackedBedVoidFraction.Value, string.Empty);
			}
			if (_Data.ParticleDiameter != null)
			{
				_InterReal = (_BdPFReactor.get_BackDoorVariable(":Length.502").Variable as Aspentech.HYSYS.InternalRealVariable);
				_InterReal.SetValue(_Data.ParticleDiameter.Value, _Data.ParticleDiameter.Unit);
			}
			if (_Data.ParticleSphericity != null)
			{
				_InterReal = (_BdPFReactor.get_BackDoorVariable(":Fraction.501").Variable as Aspentech.HYSYS.InternalRealVariable);
				_InterReal.SetValue(_Data.ParticleSphericity.Value, _Data.ParticleSphericity.Unit);
			}
			// Notes are appended to the text the variable already holds, each followed by a
			// newline, so notes a and b on an empty field give a, newline, b, newline.
			Aspentech.HYSYS.InternalTextVariable variableNote = (_BdPFReactor.get_BackDoorTextVariable(":Notes.400").Variable as Aspentech.HYSYS.InternalTextVariable);
			foreach (string convertNote in _Data.ConvertNotes)
			{
				variableNote.Value = variableNote.Value + convertNote + "\n";
			}
		}

		private void SetStreams()
		{
			Aspentech.HYSYS.BackDoor streamBD = null;
			Aspentech.HYSYS.ProcessStream stream = null;
			try
			{
				// Inlet i is attached at index i under :MaterialStream.501, so two inlets go to
				// :MaterialStream.501.0 and :MaterialStream.501.1.
				for (int i = 0; i < _Data.InletStreams.Count; i++)
				{
					stream = GetProcessStream(_Data.InletStreams[i].Trim());
					streamBD = (stream as Aspentech.HYSYS.BackDoor);
					_BdPFReactor.SendAttachObject(":MaterialStream.501." + i, streamBD);
				}
				stream = GetProcessStream(_Data.Product.Trim());
				streamBD = (stream as Aspentech.HYSYS.BackDoor);
				_BdPFReactor.SendAttachObject(":MaterialStream.500", streamBD);
				if (_Data.ProductPressure != null)
				{
					_InterReal = (_BdPFReactor.get_BackDoorVariable(":Selection.556").Variable as Aspentech.HYSYS.InternalRealVariable);
					_InterReal.Value = 0.0;
					stream.Pressure.SetValue(_Data.ProductPressure.Value, _Data.ProductPressure.Unit);
				}
				if (_Data.OutletStreamTemperature != null)
				{
					stream.Temperature.SetValue(_Data.OutletStreamTemperature.Value, _Data.OutletStreamTemperature.Unit);
				}
				// From here stream refers to the energy stream, so the duty is written on that
				// stream rather than on the product.
				stream = GetEnergyStream(_Data.EnergyName.Trim());
				streamBD = (stream as Aspentech.HYSYS.BackDoor);
				_BdPFReactor.SendAttachObject(":EnergyStream.500", streamBD);
				if (_Data.Duty != null)
				{
					_InterReal = (streamBD.get_BackDoorVariable(":HeatFlow.501.0").Variable as Aspentech.HYSYS.InternalRealVariable);
					_InterReal.SetValue(_Data.Duty.Value, _Data.Duty.Unit);
				}
			}
			catch (System.Runtime.InteropServices.COMException)
			{
				// A COM failure anywhere in the try block skips every later step in it; for
				// example, a failed inlet attachment leaves the product and energy streams
				// unattached.
				DebugPrint.OutputDebugString(DebugLevel.Serious, WarningLevel.Medium, string.Format(P2Globalization.GetString("SetPFRPropFailed"), "Streams", _Data.UID));
			}
		}

		private void SetSize()
		{
			try
			{
				if (_Data.TubleLength != null)
				{
					_InterReal = (_BdPFReactor.get_BackDoorVariable(":Length.500").Variable as Aspentech.HYSYS.InternalRealVariable);
					_InterReal.SetValue(_Data.TubleLength.Value, _Data.TubleLength.Unit);
				}
				if (_Data.TubleDiameter != null)
				{
					_InterReal = (_BdPFReactor.get_BackDoorVariable(":Length.501").Variable as Aspentech.HYSYS.InternalRealVariable);
					_InterReal.SetValue(_Data.TubleDiameter.Value, _Data.TubleDiameter.Unit);
				}
				// A count of zero is treated as unset and leaves the tube count untouched; any
				// other count is written with no unit.
				if (_Data.NumberOfTubes != 0)
				{
					_InterReal = (_BdPFReactor.get_BackDoorVariable(":Count.500").Variable as Aspentech.HYSYS.InternalRealVariable);
					_InterReal.SetValue(_Data.NumberOfTubes, string.Empty);
				}
			}
			catch (System.Runtime.InteropServices.COMException)
			{
				DebugPrint.OutputDebugString(DebugLevel.Serious, WarningLevel.Medium, string.Format(P2Globalization.GetString("SetPFRPropFailed"), "Size", _Data.UID));
			}
		}

		public void Dispose()
		{
		}
	}
}
