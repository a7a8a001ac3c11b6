using Aspentech.HYSYS;
using Common;
using HYSYSObjects;
using System;

namespace HYSYSHelper
{
	/// <summary>
	/// Builds one pump operation from a HYSYSPump, attaches its inlet, outlet and a newly created
	/// energy stream, and sets how the outlet pressure is specified.
	/// </summary>
	public class HYSYSPumpConverter : HYSYSObjectConverterBase
	{
		private PumpOp _pump;

		private HYSYSPump _data;

		public HYSYSPumpConverter(SimulationCase simulationCase, HYSYSPump data)
			: base(simulationCase)
		{
			// Failures in adding the pump are dropped without logging; CreatePump logs its own
			// failures.
			try
			{
				_data = data;
				_pump = (base._Flowsheet.Operations["PumpOpObject"].Add(data.UID, "PumpOpObject") as PumpOp);
				CreatePump();
			}
			catch (Exception)
			{
			}
		}

		private void CreatePump()
		{
			BackDoor backDoor = null;
			ProcessStream process = null;
			ProcessStream process2 = null;
			ProcessStream process3 = null;
			BackDoor backDoor2 = null;
			BackDoor backDoor3 = null;
			BackDoor backDoor4 = null;
			InternalRealVariable internalRealVariable = null;
			InternalRealVariable internalRealVariable2 = null;
			try
			{
				backDoor = (_pump as BackDoor);
				// Only the first inlet and first outlet are used; an empty list throws and the
				// catch logs the failure.
				process2 = GetProcessStream(_data.OutletStreams[0].Trim());
				process = GetProcessStream(_data.InletStreams[0].Trim());
				if (!string.IsNullOrEmpty(_data.FluidPackage))
				{
					string methodName = HYSYSFluidPackages.GetMethodName(_data.FluidPackage);
					if (!string.IsNullOrEmpty(methodName))
					{
						// A package missing from the basis is skipped and the rest of the pump is still built.
						try
						{
							backDoor4 = (_SimCase.BasisManager.FluidPackages[methodName] as BackDoor);
							backDoor.SendAttachObject(":CompList.300", backDoor4);
						}
						catch (Exception)
						{
						}
					}
				}
				if (_data.InletStreams != null)
				{
					backDoor2 = (process as BackDoor);
					backDoor.SendAttachObject(":MaterialStream.500", backDoor2);
				}
				if (_data.OutletStreams != null)
				{
					backDoor2 = (process2 as BackDoor);
					backDoor.SendAttachObject(":MaterialStream.501", backDoor2);
				}
				// Each pump always gets a freshly named energy stream; no existing one is reused.
				string name = NameHelper.CreateEnergyStreamName();
				process3 = (_Flowsheet.EnergyStreams.Add(name, "") as ProcessStream);
				backDoor3 = (process3 as BackDoor);
				backDoor.SendAttachObject(":EnergyStream.502", backDoor3);
				// The three pressure specifications are applied in order, so a later one overrides
				// an earlier one. Each sets the values the others use to -32767.0, which leaves
				// them for the simulator to calculate.
				if (_data.ATTACHED_PRESSUREDROP != null)
				{
					process2.Pressure.Value = -32767.0;
					process2.Temperature.Value = -32767.0;
					internalRealVariable = (backDoor.get_BackDoorVariable(":PressureDrop.500").Variable as InternalRealVariable);
					internalRealVariable.SetValue(_data.ATTACHED_PRESSUREDROP.Value, _data.ATTACHED_PRESSUREDROP.Unit);
				}
				// An efficiency of 0 is treated as not given and leaves the pump default.
				if (_data.AdiabaticEfficiency != 0.0)
				{
					internalRealVariable2 = (backDoor.get_BackDoorVariable(":Percent.500").Variable as InternalRealVariable);
					internalRealVariable2.Value = _data.AdiabaticEfficiency;
				}
				if (_data.ATTACHED_PRESSURE != null)
				{
					internalRealVariable = (backDoor.get_BackDoorVariable(":PressureDrop.500").Variable as InternalRealVariable);
					internalRealVariable.Value = -32767.0;
					process2.Temperature.Value = -32767.0;
					process2.Pressure.SetValue(_data.ATTACHED_PRESSURE.Value, _data.ATTACHED_PRESSURE.Unit);
				}
				// A pressure ratio overrides both the pressure drop and the outlet pressure.
				if (_data.PRATIO != 0.0)
				{
					internalRealVariable = (backDoor.get_BackDoorVariable(":PressureDrop.500").Variable as InternalRealVariable);
					internalRealVariable.Value = -32767.0;
					process2.Temperature.Value = -32767.0;
					process2.Pressure.Value = -32767.0;
					((backDoor.get_BackDoorVariable(":Ratio.501").Variable) as InternalRealVariable).Value = _data.PRATIO;
				}
				InternalTextVariable internalTextVariable = (backDoor.get_BackDoorTextVariable(":Notes.400").Variable as InternalTextVariable);
				foreach (string convertNote in _data.ConvertNotes)
				{
					internalTextVariable.Value = internalTextVariable.Value + convertNote + "\n";
				}
			}
			catch (Exception)
			{
				DebugPrint.OutputDebugString(DebugLevel.Serious, WarningLevel.Medium, string.Format(P2Globalization.GetString("UOConverter_Failed"), "HYSYS Pump unit operation block", _data.UID));
			}
			finally
			{
				CleanResource.ReleaseComObjectHelper(backDoor, isGC: false);
				CleanResource.ReleaseComObjectHelper(process2, isGC: false);
				CleanResource.ReleaseComObjectHelper(process, isGC: false);
				CleanResource.ReleaseComObjectHelper(process3, isGC: false);
				CleanResource.ReleaseComObjectHelper(backDoor3, isGC: false);
				CleanResource.ReleaseComObjectHelper(backDoor2, isGC: false);
				CleanResource.ReleaseComObjectHelper(internalRealVariable2, isGC: false);
				CleanResource.ReleaseComObjectHelper(backDoor4, isGC: false);
				CleanResource.ReleaseComObjectHelper(internalRealVariable, isGC: false);
				CleanResource.ReleaseComObjectHelper(internalRealVariable2, isGC: false);
			}
		}
	}
}
