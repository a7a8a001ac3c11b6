/*
 * Adds a pump operation to the case's flowsheet and configures it from an HYSYSPump data object
 * through HYSYS back-door variables. CreatePump attaches the fluid package, the first inlet as
 * feed, the first outlet as product and a newly created energy stream. It then applies the
 * pressure drop, efficiency, outlet pressure and pressure ratio, in that order. Later pressure
 * specs overwrite earlier ones, and the finally block releases the COM references held in locals
 * whether or not configuration succeeded.
 */
using Aspentech.HYSYS;
using Common;
using HYSYSObjects;
using System;
using System.Linq;

namespace HYSYSHelper
{
	public class HYSYSPumpConverter : HYSYSObjectConverterBase
	{
		private PumpOp _pump;

		private HYSYSPump _data;

		public HYSYSPumpConverter(SimulationCase simulationCase, HYSYSPump data)
			: base(simulationCase)
		{
			// Exceptions reaching this catch are discarded without a log entry; errors raised
			// inside CreatePump are logged there instead.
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
			BackDoor pumpBD = null;
			ProcessStream psFeed = null;
			ProcessStream psProduct = null;
			ProcessStream psEnergyStream = null;
			BackDoor streamBD = null;
			BackDoor energyStreamBD = null;
			BackDoor fluidPackageBD = null;
			InternalRealVariable variablePressureDrop = null;
			InternalRealVariable variableEfficiency = null;
			try
			{
				pumpBD = (_pump as BackDoor);
				// An empty outlet or inlet list throws here, before anything is attached, and the
				// catch below logs the pump as failed.
				psProduct = GetProcessStream(_data.OutletStreams[0].Trim());
				psFeed = GetProcessStream(_data.InletStreams[0].Trim());
				if (!string.IsNullOrEmpty(_data.FluidPackage))
				{
					string methodName = HYSYSFluidPackages.GetMethodName(_data.FluidPackage);
					if (!string.IsNullOrEmpty(methodName))
					{
						// A package missing from the basis is not attached, and the rest of the pump is
						// still built.
						if (((string[])_SimCase.BasisManager.FluidPackages.Names).Contains(methodName))
						{
							fluidPackageBD = (_SimCase.BasisManager.FluidPackages[methodName] as BackDoor);
							pumpBD.SendAttachObject(":CompList.300", fluidPackageBD);
						}
					}
				}
				if (_data.InletStreams != null)
				{
					streamBD = (psFeed as BackDoor);
					pumpBD.SendAttachObject(":MaterialStream.500", streamBD);
				}
				if (_data.OutletStreams != null)
				{
					streamBD = (psProduct as BackDoor);
					pumpBD.SendAttachObject(":MaterialStream.501", streamBD);
				}
				// The pump always gets a new energy stream under a generated name; no energy
				// stream name is read from the data.
				string name = NameHelper.CreateEnergyStreamName();
				psEnergyStream = (_Flowsheet.EnergyStreams.Add(name, "") as ProcessStream);
				energyStreamBD = (psEnergyStream as BackDoor);
				pumpBD.SendAttachObject(":EnergyStream.502", energyStreamBD);
				// The specs below run in order, and each writes -32767.0 into the values it
				// competes with, so the last one present prevails. For example, a pressure drop of
				// 100 with PRATIO 2 ends with the drop and the product pressure at -32767.0 and
				// the ratio at 2.
				if (_data.ATTACHED_PRESSUREDROP != null)
				{
					psProduct.Pressure.Value = -32767.0;
					psProduct.Temperature.Value = -32767.0;
					variablePressureDrop = (pumpBD.get_BackDoorVariable(":PressureDrop.500").Variable as InternalRealVariable);
					variablePressureDrop.SetValue(_data.ATTACHED_PRESSUREDROP.Value, _data.ATTACHED_PRESSUREDROP.Unit);
				}
				// An efficiency of zero counts as unset; any other value is written as a bare
				// number with no unit.
				if (_data.AdiabaticEfficiency != 0.0)
				{
					variableEfficiency = (pumpBD.get_BackDoorVariable(":Percent.500").Variable as InternalRealVariable);
					variableEfficiency.Value = _data.AdiabaticEfficiency;
				}
				if (_data.ATTACHED_PRESSURE != null)
				{
					variablePressureDrop = (pumpBD.get_BackDoorVariable(":PressureDrop.500").Variable as InternalRealVariable);
					variablePressureDrop.Value = -32767.0;
					psProduct.Temperature.Value = -32767.0;
					psProduct.Pressure.SetValue(_data.ATTACHED_PRESSURE.Value, _data.ATTACHED_PRESSURE.Unit);
				}
				if (_data.PRATIO != 0.0)
				{
					variablePressureDrop = (pumpBD.get_BackDoorVariable(":PressureDrop.500").Variable as InternalRealVariable);
					variablePressureDrop.Value = -32767.0;
					psProduct.Temperature.Value = -32767.0;
					psProduct.Pressure.Value = -32767.0;
					((pumpBD.get_BackDoorVariable(":Ratio.501").Variable) as InternalRealVariable).Value = _data.PRATIO;
				}
				// Each note is appended on its own line after any text the notes variable already
				// holds.
				InternalTextVariable variableNote = (pumpBD.get_BackDoorTextVariable(":Notes.400").Variable as InternalTextVariable);
				foreach (string convertNote in _data.ConvertNotes)
				{
					variableNote.Value = variableNote.Value + convertNote + "\n";
				}
			}
			catch (Exception)
			{
				DebugPrint.OutputDebugString(DebugLevel.Serious, WarningLevel.Medium, string.Format(P2Globalization.GetString("UOConverter_Failed"), "HYSYS Pump unit operation block", _data.UID));
			}
			finally
			{
				// This block runs after both success and failure, and each local is released with
				// isGC false. Locals still null after an early failure are passed to the helper as
				// well.
				CleanResource.ReleaseComObjectHelper(pumpBD, isGC: false);
				CleanResource.ReleaseComObjectHelper(psProduct, isGC: false);
				CleanResource.ReleaseComObjectHelper(psFeed, isGC: false);
				CleanResource.ReleaseComObjectHelper(psEnergyStream, isGC: false);
				CleanResource.ReleaseComObjectHelper(energyStreamBD, isGC: false);
				CleanResource.ReleaseComObjectHelper(streamBD, isGC: false);
				CleanResource.ReleaseComObjectHelper(variableEfficiency, isGC: false);
				CleanResource.ReleaseComObjectHelper(fluidPackageBD, isGC: false);
				CleanResource.ReleaseComObjectHelper(variablePressureDrop, isGC: false);
				CleanResource.ReleaseComObjectHelper(variableEfficiency, isGC: false);
			}
		}
	}
}
