/*
 * Builds a HYSYS tee operation from a HYSYSSplitter description and turns the splitter's local
 * rate specifications into tee split ratios or outlet stream flows. The constructor adds the tee
 * to the flowsheet under the splitter's UID and calls CreateTee. CreateTee attaches the fluid
 * package, feed and outlets, reads the feed's total mass, molar and standard liquid volume flows
 * into fields through GetFeedInfo, then passes each rate specification to
 * AddSpecificationForCurrentProduct. That method either writes a ratio variable on the tee,
 * dividing a converted rate by the stored feed totals, or writes the flow directly on the outlet
 * stream through SetMolorFlow, SetMassFlow or SetLiquidVolumn. Specifications it cannot map become
 * notes, which CreateTee appends to the tee's notes variable at the end. Failures are logged
 * rather than thrown at the two outer levels, and COM references are released in finally blocks.
 */
using System;
using System.Text;
using Aspentech.HYSYS;

using P2Objects;
using HYSYSObjects;
using Common;
using System.Windows.Forms;
using P2DataMapResult;

namespace HYSYSHelper
{
	/// <summary>
	/// Holds the tee for one splitter and the feed totals that ratio conversions divide by; the
	/// totals are filled once in CreateTee before any specification is processed.
	/// </summary>
	class HYSYSSplitterConverter : HYSYSObjectConverterBase
	{
		/// <summary>
		/// Set in the constructor; the as cast gives null rather than throwing if the added
		/// operation is not a TeeOp, and if Add throws, CreateTee is never called.
		/// </summary>
		private TeeOp _Tee;
		/// <summary>
		/// Basis of a rate specification, parsed from its property name by RetrieveRateUnit; it
		/// picks the target unit, the feed total divided by and the stream flow setter used.
		/// </summary>
		private enum PropertyBasis
		{
			WT,  //Weight based, the unit is the weight information unit, such as kg, tonn
			LV,  //Liquid volume, the unit is the volume unit, such as m3, liter
			GV,  //Gas volume, the unit is the volume unit, such as m3, liter
			M, //Molar based, the unit is the molar flow unit, such as kgmole/h
		}
		/// <summary>
		/// Splitter description being converted; its LocalSpec entries are rewritten in place and
		/// its ConvertNotes list grows during conversion.
		/// </summary>
		HYSYSSplitter _Data;

		/// <summary>
		/// Per-hour feed totals filled by GetFeedInfo; a total left at 0 sends component percentage
		/// specs to direct stream flow setting instead of a ratio.
		/// </summary>
		double totalMolorFlow=0;
		double totalMassFlow=0;
		double totalStdLV=0;
		/// <summary>
		/// Any exception while adding or building the tee is logged here and not rethrown, so
		/// callers continue with a possibly null tee.
		/// </summary>
		public HYSYSSplitterConverter(SimulationCase simulationCase, HYSYSSplitter data)
			: base(simulationCase)
        {
			_Data = data;
			try
			{
				_Tee = this._Flowsheet.Operations["TeeOpObject"].Add(_Data.UID, "TeeOpObject") as TeeOp;
				CreateTee();
			}
			catch (Exception ex)
			{
				DebugPrint.OutputDebugString(DebugLevel.HIGH,
					WarningLevel.HIGH, string.Format(P2Globalization.GetString("UOConverter_Failed"),
					"HYSYS Splitter unit operation block", _Data.UID));
			}
		}

		private void CreateTee()
		{
			BackDoor _teeBD = null;
			ProcessStream _feed = null;

			ProcessStream _outStream = null;
			BackDoor _streamBD = null;
			BackDoor _fluidPackage = null;

			try
			{
				// Every attachment and variable below goes through the BackDoor interface of the
				// same tee object.
				_teeBD = _Tee as BackDoor;

				//attach the fluid package object
				if (!string.IsNullOrEmpty(_Data.FluidPackage))
				{
					// The package is attached only when the name maps to a non-empty method name;
					// otherwise no package is attached.
					string _packageName = HYSYSFluidPackages.GetMethodName(_Data.FluidPackage);
					if (!string.IsNullOrEmpty(_packageName))
					{
						_fluidPackage = _SimCase.BasisManager.FluidPackages[_packageName] as BackDoor;
						_teeBD.SendAttachObject(":CompList.300", _fluidPackage);
					}
				}

				//attach feed
				if (_Data.InletStreams != null)
				{
					// Only the first inlet stream is used as the feed, and its totals are read
					// right after attaching, before any specification needs them.
					_feed = GetProcessStream(_Data.InletStreams[0]);
					_streamBD = _feed as BackDoor;
					_teeBD.SendAttachObject(":MaterialStream.500", _streamBD);
					GetFeedInfo(_streamBD);
				}

				//attach products
				if (_Data.OutletStreams != null)
				{
					for (int i = 0; i < _Data.OutletStreams.Count; ++i)
					{
						_outStream = GetProcessStream(_Data.OutletStreams[i]);
						_streamBD = _outStream as BackDoor;
						// Outlet i is attached under index i, and the same index later addresses
						// its ratio variable :Ratio.500.i, so the order of OutletStreams defines
						// that mapping.
						_teeBD.SendAttachObject(":MaterialStream.501." + i.ToString(), _streamBD);
					}
				}

                //local specs
                int nCount = _Data.OutletStreams.Count;
                // Percentages are normalised only when there is one local spec per outlet; for
                // example, 30, 50 and 20 sum to 100 and become feed ratios 0.3, 0.5 and 0.2.
                if (nCount.Equals(_Data.LocalSpec.Count))
                {
                    double per = 0.0;
                    foreach (Specification aOneSpec in _Data.LocalSpec)
                    {
                        if (aOneSpec.Operator == Specification.OperatorType.Percentage)
                        {
                            per += aOneSpec.Value.Value;
                        }
                    }
                    for (int i = 0; i < _Data.LocalSpec.Count; ++i)
                    {
                        Specification aOneSpec = _Data.LocalSpec[i];
                        if (aOneSpec.Operator == Specification.OperatorType.Percentage)
                        {
                            // Rewriting the spec in place as a REFFEED ratio sends it down the
                            // Ratio branch of AddSpecificationForCurrentProduct, which matches
                            // REFFEED by substring.
                            aOneSpec.Operator = Specification.OperatorType.Ratio;
                            aOneSpec.ReferenceName = "REFFEED";
                            aOneSpec.Value.Value = aOneSpec.Value.Value / per;
                        }
                    }
                }
				// Only Specification-type entries whose property name, upper-cased and trimmed,
				// starts with CStream.RATE are applied; the others are ignored here.
				foreach (Specification aSpec in this._Data.LocalSpec)
				{
					//Only accept rate property at this version
					if ((aSpec.SpecType == SpecificationType.Specification)
						&& aSpec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.RATE))
					{
                        AddSpecificationForCurrentProduct(_teeBD, aSpec);
                        
					}
                    
				}

				//Add notes varaiable to user object
				InternalTextVariable _notesVar = _teeBD.get_BackDoorTextVariable(":Notes.400").Variable as InternalTextVariable;
				// Runs after the spec loop so that the unconvertible-spec notes added there are
				// included; each note is appended with a trailing newline.
				foreach (string curNote in _Data.ConvertNotes)
				{
					_notesVar.Value += curNote + "\n";
				}
			}
			catch (Exception ex)
			{
				DebugPrint.OutputDebugString(DebugLevel.HIGH,
					WarningLevel.HIGH, string.Format(P2Globalization.GetString("UOConverter_Failed"),
					"HYSYS Splitter unit operation block",_Data.UID));
			}
			finally
			{
				// Local references are released here whether or not an exception occurred.
				CleanResource.ReleaseComObjectHelper(_teeBD, false);
				CleanResource.ReleaseComObjectHelper(_outStream, false);
				CleanResource.ReleaseComObjectHelper(_feed, false);
				CleanResource.ReleaseComObjectHelper(_streamBD, false);
				CleanResource.ReleaseComObjectHelper(_fluidPackage, false);
			}
		}



		/// <summary>
		/// Applies one rate specification to the outlet named by its PrimaryID, addressing that
		/// outlet's ratio variable by its index in OutletStreams; a spec naming no outlet returns
		/// without change.
		/// </summary>
		private void AddSpecificationForCurrentProduct(BackDoor teeBD, Specification currentSpec)
		{
			InternalRealVariable _ratioVariable = null;
			ProcessStream _firstOutlet = null;

			try
			{
                int nPosition = this._Data.OutletStreams.IndexOf(currentSpec.PrimaryID);

                if (nPosition.Equals(-1))
                {
                    return;
                }

                // Holds the outlet at the spec's own position, which the percentage branch reads
                // fractions from and writes flows to.
                _firstOutlet = GetProcessStream(this._Data.OutletStreams[nPosition]);
               
				_ratioVariable = teeBD.get_BackDoorVariable(
					":Ratio.500." + nPosition.ToString()).Variable as InternalRealVariable;

				switch (currentSpec.Operator)
				{
					// AddTo, DivideBy and Multiplication have no mapping; each adds an
					// LSNotConvert note with the expression and splitter UID, which CreateTee
					// later writes to the tee notes.
					case Specification.OperatorType.AddTo:
						this._Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"),currentSpec.P2SpecExpression,this._Data.UID));
						break;
					case Specification.OperatorType.DivideBy:
						this._Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"),currentSpec.P2SpecExpression,this._Data.UID));
						break;
					case Specification.OperatorType.Multiplication:
						this._Data.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"),currentSpec.P2SpecExpression,this._Data.UID));
						break;
					case Specification.OperatorType.Ratio:
                        // A ratio to the feed, either from the percentage rewrite in CreateTee or
                        // from a ReferenceID equal to the first inlet, is written directly when
                        // the variable can be modified.
                        if(currentSpec.ReferenceName.ToUpper().Contains("REFFEED")
                            || currentSpec.ReferenceID.Equals(this._Data.InletStreams[0]))
						{
							if (_ratioVariable.CanModify)
							{
								_ratioVariable.Value = currentSpec.Value.Value;
							}
						}
						else
						{
							// A ratio to another outlet is chained through that outlet's ratio;
							// for example, a reference ratio of 0.4 and a spec value of 0.5 give
							// this outlet 0.2, unless the reference ratio equals -32767.
							int nPositionOfReferStream = this._Data.OutletStreams.IndexOf(currentSpec.ReferenceID);
							if (!nPositionOfReferStream.Equals(-1))
							{
								InternalRealVariable _refRatioValue = teeBD.get_BackDoorVariable(
									":Ratio.500." + nPositionOfReferStream.ToString()).Variable as InternalRealVariable;
                                if (_refRatioValue == null)
                                {
                                    return;
                                }
								if (_refRatioValue.Value != -32767d)
								{
									//Multiplication
									if (_ratioVariable.CanModify)
									{
										_ratioVariable.Value = _refRatioValue.Value * currentSpec.Value.Value;
									}
								}
								else
								{
									//since the refrence ratio is not total value from all products, go from the stream spec
									ProcessStream refStream = GetProcessStream(this._Data.OutletStreams[nPositionOfReferStream]);
									RealVariable flow = refStream.MolarFlow;
									if (flow.Value != -32767d)
									{
										double curFlow = flow.Value;
										double refFlow = currentSpec.Value.Value;

										CleanResource.ReleaseComObjectHelper(_firstOutlet.MolarFlow, false);
									}
									CleanResource.ReleaseComObjectHelper(refStream, false);
									CleanResource.ReleaseComObjectHelper(flow, false);
								}
								CleanResource.ReleaseComObjectHelper(_refRatioValue, false);
							}
						}

						break;
					case Specification.OperatorType.Percentage:
                        
						// Percentage specs reach this point only when CreateTee did not normalise
						// them because outlet and spec counts differed, and they are handled as
						// absolute rates.
						PropertyBasis spectypeofratio=PropertyBasis.M;
						// Basis and unit come from the property name; a non-empty unit replaces
						// the spec value's own unit before conversion.
						string featchType=RetrieveRateUnit(currentSpec.PrimaryPropertyName,out spectypeofratio);
                       
						if(!string.IsNullOrEmpty(featchType))
						{
                           currentSpec.Value.Unit=featchType;
                       }
                         bool DI=false;
                       double component=0;
                       // A nonzero ReferenceStartComponent is a one-based component index; for
                       // example, 3 reads index 2 of the outlet, and 0 means the whole stream.
                       if(currentSpec.ReferenceStartComponent!=0)
                       {
                        DI=true;
                        component=GetComponentCoefficient(currentSpec.ReferenceStartComponent-1,_firstOutlet);
                       }
                        TypeUnitValue unitvalue=null;
                        DoubleValue doubleValue=null;
						switch(spectypeofratio)
						{
						   case PropertyBasis.WT:
						   // The value is converted to a HYSYS value and then to kg/h, the unit of
						   // totalMassFlow; SetMassFlow receives the first conversion, not the
						   // kg/h value.
						   unitvalue=UnitConverter.GetHysysValue(UnitClassEnum.FlowRate,currentSpec.Value.Value, currentSpec.Value.Unit, "WT");
						    doubleValue=new DoubleValue(unitvalue.Unit,unitvalue.Value);
                           doubleValue=HYSYSUOMMap.GetConvertedValue(UnitClassEnum.FlowRate,doubleValue, "kg/h","WT");
                               // A component rate is divided by that component's mass fraction,
                               // e.g. 50 kg/h over fraction 0.5 and feed 200 kg/h gives ratio 0.5;
                               // an unknown composition (mole fraction 0) falls back to dividing by
                               // the total only.
                               if(DI&&totalMassFlow!=0)
                               {
                               if(_ratioVariable.CanModify)
                               {
                               if(component!=0)   
                               {
                                 _ratioVariable.Value=doubleValue.Value/((double[])_firstOutlet.ComponentMassFraction.Values)[currentSpec.ReferenceStartComponent-1]/totalMassFlow;
                               }
                               else
                               {
                               _ratioVariable.Value=doubleValue.Value/totalMassFlow;
                               }
	                           }
                               }
                               else if(DI&&totalMassFlow==0)
                               {
                                   // With a component but no feed mass total, that component's
                                   // mass flow is set on the outlet stream itself.
                                   SetMassFlow(unitvalue,_firstOutlet,currentSpec.ReferenceStartComponent-1);
                               }
                               else
                               {

                                   // Without a component, the outlet's total mass flow is set.
                                   SetMassFlow(unitvalue,_firstOutlet,-1);
                               }
						  break;
						  case PropertyBasis.LV:
						  // Liquid-volume specs mirror the mass case, using m3/h against
						  // totalStdLV and dividing by the component's volume fraction.
						  unitvalue=UnitConverter.GetHysysValue(UnitClassEnum.FlowRate,currentSpec.Value.Value, currentSpec.Value.Unit, "LV");
						  doubleValue=new DoubleValue(unitvalue.Unit,unitvalue.Value);
						  doubleValue=HYSYSUOMMap.GetConvertedValue(UnitClassEnum.FlowRate,doubleValue, "m3/h","LV");
                               if(DI&&totalStdLV!=0)
                               {
                               if(_ratioVariable.CanModify)
                               {
                                   if(component!=0)   
                               {
                                 _ratioVariable.Value=doubleValue.Value/((double[])_firstOutlet.ComponentVolumeFraction.Values)[currentSpec.ReferenceStartComponent-1]/totalStdLV;
                               }
                               else
                               {
                               _ratioVariable.Value=doubleValue.Value/totalStdLV;
                               }
	                           }
                               }
                            else if(DI&&totalStdLV==0)
                               {
                                   // With no feed total, or no component, the flow goes onto the
                                   // outlet's component or total liquid volume flow through
                                   // SetLiquidVolumn.
                                   SetLiquidVolumn(unitvalue,_firstOutlet,currentSpec.ReferenceStartComponent-1);
                               }
                               else
                               {

                                   SetLiquidVolumn(unitvalue,_firstOutlet,-1);
                               }
						  break;
						  case PropertyBasis.GV:
						  unitvalue=UnitConverter.GetHysysValue(UnitClassEnum.FlowRate,currentSpec.Value.Value, currentSpec.Value.Unit, "GV");
						  doubleValue=new DoubleValue(unitvalue.Unit,unitvalue.Value);
						  doubleValue=HYSYSUOMMap.GetConvertedValue(UnitClassEnum.FlowRate,doubleValue, "m3/h","GV");
						  // The m3/h gas volume is multiplied by 0.0422115 and labelled kgmole/h,
						  // so 100 m3/h becomes 4.22115; it is then handled exactly like the molar
						  // case.
						  doubleValue=new DoubleValue("kgmole/h",doubleValue.Value*0.0422115);
                          if(DI&&totalMolorFlow!=0)
                               {
                               if(_ratioVariable.CanModify)
                               {
                                   if(component!=0)   
                               {
                                 // Molar ratios divide by the mole fraction from
                                 // GetComponentCoefficient; for example, 10 kgmole/h of a
                                 // component at fraction 0.25 over a 100 kgmole/h feed gives 0.4.
                                 _ratioVariable.Value=doubleValue.Value/component/totalMolorFlow;
                               }
                               else
                               {
                               _ratioVariable.Value=doubleValue.Value/totalMolorFlow;
                               }
	                           }
                               }
                           else if(DI&&totalMolorFlow==0)
                               {
                                   SetMolorFlow(doubleValue,_firstOutlet,currentSpec.ReferenceStartComponent-1);
                               }
                               else
                               {

                                   SetMolorFlow(doubleValue,_firstOutlet,-1);
                               }
						  break;
						  case PropertyBasis.M:
						  unitvalue=UnitConverter.GetHysysValue(UnitClassEnum.FlowRate,currentSpec.Value.Value, currentSpec.Value.Unit, "M");
						   doubleValue=new DoubleValue(unitvalue.Unit,unitvalue.Value);
						   doubleValue=HYSYSUOMMap.GetConvertedValue(UnitClassEnum.FlowRate,doubleValue, "kgmole/h","M");
						   // The molar basis follows the same ratio and fallback rules as the
						   // gas-volume case, starting from kgmole/h.
						   if(DI&&totalMolorFlow!=0)
                               {
                               if(_ratioVariable.CanModify)
                               {
                                     if(component!=0)   
                               {
                                 _ratioVariable.Value=doubleValue.Value/component/totalMolorFlow;
                               }
                               else
                               {
                               _ratioVariable.Value=doubleValue.Value/totalMolorFlow;
                               }
	                           }
                               }
                           else if(DI&&totalMolorFlow==0)
                               {
                                   SetMolorFlow(doubleValue,_firstOutlet,currentSpec.ReferenceStartComponent-1);
                               }
                               else
                               {

                                   SetMolorFlow(doubleValue,_firstOutlet,-1);
                               }
						  break;
						 
						}
						break;

				}








			}
			catch (Exception ex)
			{
				// Exceptions rethrown by the stream setters and GetComponentCoefficient end here
				// and are logged with SetUOSplitsFailed, so the spec loop in CreateTee continues
				// with the next spec.
				DebugPrint.OutputDebugString(DebugLevel.HIGH,
					WarningLevel.HIGH, string.Format(P2Globalization.GetString("SetUOSplitsFailed"),
					"Splitter",
					 this._Data.UID));
			}
			finally
			{
				CleanResource.ReleaseComObjectHelper(_ratioVariable, false);
				CleanResource.ReleaseComObjectHelper(_firstOutlet, false);
			}
		}


		/// <summary>
		/// Parses the parenthesised part of a property name into a basis and unit, and returns an
		/// empty unit with molar basis when there is no parenthesis. For example, (WT,kg/h) gives
		/// WT and kg/h, (lv) gives LV and an empty unit, (bbl/d) gives LV and bbl/d, and (kgmole/h)
		/// gives M and kgmole/h.
		/// </summary>
		private string RetrieveRateUnit(string rateExpress, out PropertyBasis rateBasis)
		{
			string rateUnit = string.Empty;
			rateBasis = PropertyBasis.M;
			if (rateExpress.Contains("("))
			{
				int nIndex1 = rateExpress.IndexOf('(');
				int nIndex2 = rateExpress.IndexOf(')');
				string specUnit = rateExpress.Substring(nIndex1 + 1, nIndex2 - nIndex1 - 1);

				if (specUnit.Contains(@","))
				{
					// With a comma, the first part is the basis and the second is the unit; a bare
					// bbl unit also selects LV when the basis is not w or wt.
					string[] rbUnit=ParseUtilty.CutByComma(specUnit);
					   rateUnit = rbUnit.GetValue(1).ToString();
					   string basis=rbUnit.GetValue(0).ToString();
					   if (string.Compare(basis, "w",true) == 0 || string.Compare(basis, "wt", true) == 0)
					   {
						   rateBasis = PropertyBasis.WT;
					   }
					   else if (string.Compare(basis, "lv",true) == 0 || string.Compare(rateUnit, "bbl", true) == 0)
					   {
						   rateBasis = PropertyBasis.LV;
					   }
					   else if(string.Compare(basis, "gv",true) == 0)
					   {
						   rateBasis = PropertyBasis.GV;
					   }
					   else
					   {
						   rateBasis = PropertyBasis.M;
					   }
				}
				else if (string.Compare(specUnit, "w", true) == 0 || string.Compare(specUnit, "wt", true) == 0)
				{
					rateBasis = PropertyBasis.WT;
				}
				else if (string.Compare(specUnit, "lv", true) == 0)
				{
					rateBasis = PropertyBasis.LV;
				}
				else if (specUnit.StartsWith("bbl/", StringComparison.OrdinalIgnoreCase))
				{
					rateBasis = PropertyBasis.LV;
					rateUnit = specUnit;
				}
				else if (string.Compare(specUnit, "gv", true) == 0)
				{
					rateBasis = PropertyBasis.GV;
				}
				else
				{
					// Anything unrecognised is treated as molar and returned as the unit string.
					rateBasis=PropertyBasis.M;
					rateUnit=specUnit;
				}
				
				
			}
			return rateUnit;
		}

		/// <summary>
		/// Reads the feed's mass, molar and standard liquid volume flows, each multiplied by 3600,
		/// as seconds per hour, to compare with the per-hour rates in
		/// AddSpecificationForCurrentProduct; an unavailable value, or one equal to -32767, leaves
		/// its total at 0.
		/// </summary>
		private void GetFeedInfo(BackDoor feedBD)
		{
			InternalRealVariable realVar = null;
			try
			{
				realVar = feedBD.get_BackDoorVariable(":MassFlow.502.0").Variable as InternalRealVariable;
				if (realVar != null && realVar.Value != -32767d)
				{
					totalMassFlow = realVar.Value * 3600;
				}
				realVar = feedBD.get_BackDoorVariable(":MolarFlow.502.0").Variable as InternalRealVariable;
				if (realVar != null && realVar.Value != -32767d)
				{
					totalMolorFlow = realVar.Value * 3600;
				}
				realVar = feedBD.get_BackDoorVariable(":StdLiqVolFlow.505.0").Variable as InternalRealVariable;
				if (realVar != null && realVar.Value != -32767d)
				{
					totalStdLV = realVar.Value * 3600;
				}
			}
			catch (Exception ex)
			{
				
			   // Failures are logged with GetUOFeedInfoFailed and not rethrown, so CreateTee
			   // carries on with whatever totals were already read.
			   DebugPrint.OutputDebugString(DebugLevel.HIGH,
					  WarningLevel.HIGH, string.Format(P2Globalization.GetString("GetUOFeedInfoFailed"),
					  "Splitter",
					   this._Data.UID));
			}
			finally
			{
				CleanResource.ReleaseComObjectHelper(realVar, false);
			}
		}

        /// <summary>
        /// Writes a molar flow on a stream in the value's own unit; a component index sets that
        /// component's molar flow after switching the enum to 12, while -1 sets the total molar
        /// flow.
        /// </summary>
        private void SetMolorFlow(Common.DoubleValue value, ProcessStream stream,int CompIndex)
        {
            InternalRealVariable realVar = null;
            BackDoor _feedBackDoor = null;
            try
            {
                _feedBackDoor = stream as BackDoor;
                if (CompIndex != -1)
                {
                    // The enum is changed between opening and closing SettingsView; the component
                    // flow is written afterwards, and only if the variable exists and can be
                    // modified.
                    _feedBackDoor.SendBackDoorMessage("View SettingsView");
                    InternalRealVariable _typeEnu = _feedBackDoor.get_BackDoorVariable(":Enum.501").Variable as InternalRealVariable;
                    _typeEnu.Value = 12;
                    _feedBackDoor.SendBackDoorMessage("CloseView");
                    Common.CleanResource.ReleaseComObjectHelper(_typeEnu, false);
                    realVar = _feedBackDoor.get_BackDoorVariable(":CompMoleFlow.530.0." + CompIndex.ToString()).Variable as InternalRealVariable;
                    if (realVar != null && realVar.CanModify)
                    {
                        realVar.SetValue(value.Value, value.Unit);
                    }

                }
                else
                {
                    realVar = _feedBackDoor.get_BackDoorVariable(":MolarFlow.502.0").Variable as InternalRealVariable;
                    if (realVar.CanModify)
                    {
                        realVar.SetValue(value.Value, value.Unit);
                    }
                }
            }
            catch (Exception ex)
            {
               
                // Errors propagate to AddSpecificationForCurrentProduct, which logs them.
                throw ex;
            }
            finally
            {
                CleanResource.ReleaseComObjectHelper(realVar, false);
                CleanResource.ReleaseComObjectHelper(_feedBackDoor, false);
            }
        }

      
        /// <summary>
        /// Same pattern as SetMolorFlow for mass: enum 13, then either the component mass flow or
        /// the total MassFlow.
        /// </summary>
        private void SetMassFlow(TypeUnitValue  value, ProcessStream stream, int CompIndex)
        {
            InternalRealVariable realVar = null;
            BackDoor _feedBackDoor = null;
            try
            {
                _feedBackDoor = stream as BackDoor;
                if (CompIndex != -1)
                {
                    _feedBackDoor.SendBackDoorMessage("View SettingsView");
                    InternalRealVariable _typeEnu = _feedBackDoor.get_BackDoorVariable(":Enum.501").Variable as InternalRealVariable;
                    _typeEnu.Value = 13;
                    _feedBackDoor.SendBackDoorMessage("CloseView");
                    Common.CleanResource.ReleaseComObjectHelper(_typeEnu, false);
                    realVar = _feedBackDoor.get_BackDoorVariable(":CompMassFlow.530.0." + CompIndex.ToString()).Variable as InternalRealVariable;
                    if (realVar != null && realVar.CanModify)
                    {
                        realVar.SetValue(value.Value, value.Unit);
                    }

                }
                else
                {
                    realVar = _feedBackDoor.get_BackDoorVariable(":MassFlow.502.0").Variable as InternalRealVariable;
                    if (realVar.CanModify)
                    {
                        realVar.SetValue(value.Value, value.Unit);
                    }
                }
            }
            catch (Exception ex)
            {

                throw ex;
            }
            finally
            {
                CleanResource.ReleaseComObjectHelper(realVar, false);
                CleanResource.ReleaseComObjectHelper(_feedBackDoor, false);
            }
        }
        /// <summary>
        /// Same pattern for liquid volume: enum 11, then either the component volume flow or the
        /// total LiqVolFlow.
        /// </summary>
        private void SetLiquidVolumn(Common.TypeUnitValue value, ProcessStream stream, int CompIndex)
        {
            InternalRealVariable realVar = null;
            BackDoor _feedBackDoor = null;
            try
            {
                _feedBackDoor = stream as BackDoor;
                if (CompIndex != -1)
                {
                    _feedBackDoor.SendBackDoorMessage("View SettingsView");
                    InternalRealVariable _typeEnu = _feedBackDoor.get_BackDoorVariable(":Enum.501").Variable as InternalRealVariable;
                    _typeEnu.Value = 11;
                    _feedBackDoor.SendBackDoorMessage("CloseView");
                    Common.CleanResource.ReleaseComObjectHelper(_typeEnu, false);
                    realVar = _feedBackDoor.get_BackDoorVariable(":CompVolFlow.530.0." + CompIndex.ToString()).Variable as InternalRealVariable;
                    if (realVar != null && realVar.CanModify)
                    {
                        realVar.SetValue(value.Value, value.Unit);
                    }

                }
                else
                {
                    realVar = _feedBackDoor.get_BackDoorVariable(":LiqVolFlow.502.0").Variable as InternalRealVariable;
                    if (realVar.CanModify)
                    {
                        realVar.SetValue(value.Value, value.Unit);
                    }
                }
            }
            catch (Exception ex)
            {

                throw ex;
            }
            finally
            {
                CleanResource.ReleaseComObjectHelper(realVar, false);
                CleanResource.ReleaseComObjectHelper(_feedBackDoor, false);
            }
        }

        /// <summary>
        /// Returns the mole fraction of the component at a zero-based index in the stream, or 0
        /// when it is unavailable or equals -32767; a 0 makes callers divide by the feed total
        /// alone.
        /// </summary>
        private double GetComponentCoefficient(int compIndex, ProcessStream stream)
        {
            InternalRealVariable realVar = null;
            BackDoor _feedBackDoor = null;
            double coefficient = 0;
            try
            {
                _feedBackDoor = stream as BackDoor;
               
                realVar = _feedBackDoor.get_BackDoorVariable(":MoleFraction.530.0." + compIndex.ToString()).Variable as InternalRealVariable;
                if (realVar != null && realVar.Value != -32767d)
                {
                    coefficient=realVar.Value;
                }
             }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                CleanResource.ReleaseComObjectHelper(realVar, false);
                CleanResource.ReleaseComObjectHelper(_feedBackDoor, false);
            }           
            return coefficient;
        }


	}
}
