/*
 * Builds a HYSYS simulation case's component setup from converted component data. That setup
 * covers library components, hypothetical copies of library components, hypothetical components
 * with user-given properties, petroleum cuts, assays and blends, and the default fluid package of
 * the main flowsheet. All of the work starts in the constructor: it fills the first fluid package,
 * copies that package's component list to the other packages, and then adds assay and blend data
 * inside an oil-change bracket on the basis manager. The methods read and write the shared fields
 * m_FluidPacket, m_Comps, _FluidPackages, _NonLibAdded and _CompNum, so their order matters; for
 * example, CopyComponentList must record _CompNum before CopyAssayComp runs. Packages whose thermo
 * key is the acid gas key never get non-library, petroleum or Ammonia components copied into them.
 * Most per-item failures are logged and skipped, so one bad component does not stop the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aspentech.HYSYS;
using Common;
using HYSYSObjects;
using P2DataMapResult;
using P2Objects;

namespace HYSYSHelper
{
    /// <summary>
    /// Has no public member besides the constructor; creating an instance performs the whole
    /// conversion against the case passed in.
    /// </summary>
    public class HYSYSComponentConverter
    {
        private SimulationCase m_SimCase;
        /// <summary>
        /// Package that new components are added to; the constructor sets it to the first package,
        /// and CopyComponentList repoints it when non-library components were held back from that
        /// first package.
        /// </summary>
        private FluidPackage m_FluidPacket;
        /// <summary>
        /// Thermo key that each package's key is compared with; packages with this key skip
        /// non-library, petroleum and Ammonia components.
        /// </summary>
        private readonly string AcidGasPackage = "AcidGasPkg";
        /// <summary>
        /// Name given to the correlation set that SetAssayCorrelation creates.
        /// </summary>
        private readonly string AssayCorrSet = "AssayCorrSet";

        /// <summary>
        /// Converted component data, read again later by SetAssayCorrelation, SetNonLibraryComp and
        /// the acid gas filters in the copy methods.
        /// </summary>
        private HYSYSComponent m_Comps;
        private List<FluidPackage> _FluidPackages;
        private HYSYSFluidPackages _HYSYSFluidPackages;
        private bool _IsAspenPropertyImported;
        /// <summary>
        /// Stays true unless the first package uses the acid gas key; false tells CopyComponentList
        /// to add non-library and petroleum components to each later package that is not acid gas.
        /// </summary>
        private bool _NonLibAdded = true;
        /// <summary>
        /// Component count of the first package before any assay work; CopyAssayComp copies only
        /// the components at positions from this count onward.
        /// </summary>
        private int _CompNum;

        /// <summary>
        /// Runs the whole conversion. With no components or no package list it may still set the
        /// default fluid package. With components but no usable package list, it only adds assays
        /// and blends, and only if the case already holds a package. Any exception ends the
        /// conversion with no message, leaving whatever was already added in the case.
        /// </summary>
        public HYSYSComponentConverter(SimulationCase simCase, List<FluidPackage> fluidPackets, HYSYSComponent components,
            HYSYSFluidPackages logicHyFlowPackages, bool isAspenPropertyImported)
        {
            try
            {
                _IsAspenPropertyImported = isAspenPropertyImported;
                m_SimCase = simCase;
                if (components == null || fluidPackets == null || fluidPackets.Count == 0)
                {
                    if (simCase != null && logicHyFlowPackages != null)
                    {
                        SetDefaulAndMainFlowSheetFluidPackage(logicHyFlowPackages);
                    }
                }

                // Nothing below can run without both the case and the component data, although the
                // default package may already have been set above.
                if (components == null || simCase == null)
                {
                    return;
                }

                _HYSYSFluidPackages = logicHyFlowPackages;
                _FluidPackages = fluidPackets;
                m_Comps = components;
                // Assays and blends belong to the case's oil manager rather than to one package
                // from the list, so they can still be added here without a target package.
                if (fluidPackets == null || fluidPackets.Count == 0 || logicHyFlowPackages == null)
                {
                    if (simCase.BasisManager.FluidPackages.Count > 0)
                    {
                        AddAssayAndBlend(components);
                    }

                    return;
                }
                // Only the first package is filled directly; the others receive copies of its list
                // later.
                m_FluidPacket = fluidPackets[0];
                AddHYSYSComponent(components);
            }
            catch (Exception)
            {

            }
        }

        #region Methods
        /// <summary>
        /// Fills m_FluidPacket, copies its list to the other packages, sets the default package,
        /// then adds assays and blends. Library and clone components come first so the copy
        /// includes them, and _CompNum is recorded during the copy before any assay component
        /// exists.
        /// </summary>
        private void AddHYSYSComponent(HYSYSComponent components)
        {
            // First Add Library id components
            AddLIBIDComponents(components.TraditionalComponents);

            // Second Add Clone Lib Component
            AddLibCloneComp(components.DuplicateNamedLibComp);

            // For an acid gas first package, non-library and petroleum components are held back by
            // clearing _NonLibAdded, and CopyComponentList adds them to the later non-acid-gas
            // packages instead.
            var thermoPackage = HYSYSFluidPackages.GetThermoKeyByPackageName(m_FluidPacket.name);
            if (!_IsAspenPropertyImported)
            {
                if (thermoPackage != AcidGasPackage)
                {
                    // Add Component
                    SetNonLibraryComp();

                    // Add Petrl
                    AddPetroleums(components.Petroleums);
                }
                else
                {
                    _NonLibAdded = false;
                }
            }
            else
            {
                // With imported properties, the case already holds its hypo groups, so their
                // components are only linked to the package, and names it already lists are
                // skipped.
                foreach (HypoGroup hypoGroup in m_SimCase.BasisManager.HypoGroups)
                {
                    for (int hypoComponentCounter = 0; hypoComponentCounter < hypoGroup.HypoComponents.Count;
                        hypoComponentCounter++)
                    {
                        var sim3DComponent = hypoGroup.HypoComponents[hypoComponentCounter] as Component;
                        try
                        {
                            if (!((string[])m_FluidPacket.Components.Names).Contains(sim3DComponent.name))
                            {
                                m_FluidPacket.Components.Add(sim3DComponent.name, "");
                            }
                        }
                        catch
                        {
                            DebugPrint.OutputDebugString(DebugLevel.High, WarningLevel.High,
                                string.Format(P2Globalization.GetString("AddComponents"), sim3DComponent.name));
                            
                        }
                    }
                }
            }

            CopyComponentList();
            SetDefaulAndMainFlowSheetFluidPackage(_HYSYSFluidPackages);
            // Assays and blends are added only when both lists are non-empty; assays without
            // blends, or blends without assays, are skipped entirely.
            if (components.Assays == null || components.Assays.Count == 0
                || components.Blends == null || components.Blends.Count == 0)
            {
                return;
            }

            AddAssayAndBlend(components);
            // Runs after the assay work so that the components it created in the largest package
            // reach every other package.
            CopyAssayComp();
        }

        /// <summary>
        /// Wraps all oil work between StartOilChange and EndOilChange on the basis manager. The
        /// correlation set is created before any assay is converted.
        /// </summary>
        private void AddAssayAndBlend(HYSYSComponent components)
        {
            m_SimCase.BasisManager.StartOilChange();
            SetAssayCorrelation();
            if (components.Assays != null)
            foreach (HYSYSComponent.HYSYSAssay assay in components.Assays)
            {
                // An assay needs at least two boiling-percent points; one with a null array or a
                // single entry is skipped.
                if (assay.AssayBoillingPercent == null || assay.AssayBoillingPercent.Length < 2)
                {
                    continue;
                }
                // Only the constructor call is made and the instance is not kept, so any effect
                // comes from constructing it.
                new HYSYSAssayConverter(m_SimCase, assay);
            }

            if (components.Blends != null)
            foreach (HYSYSComponent.HYSYSBlend blend in components.Blends)
            {
                // Each blend is checked and installed on its own in AddBlend; a blend that does
                // not qualify is skipped without stopping the others.
                AddBlend(blend);
            }
            m_SimCase.BasisManager.EndOilChange();
        }

        /// <summary>
        /// Adds each library component to m_FluidPacket by name; a name the package rejects is
        /// logged and the remaining names are still added. Does nothing when there is no target
        /// package.
        /// </summary>
        private void AddLIBIDComponents(List<string> traditionalComponents)
        {
            if (m_FluidPacket == null)
            {
                return;
            }

            foreach (string item in traditionalComponents)
            {
                try
                {
                    m_FluidPacket.Components.Add(item, "");
                }
                catch
                {
                    DebugPrint.OutputDebugString(DebugLevel.High, WarningLevel.High, string.Format(P2Globalization.GetString("AddComponents"), item));
                }
            }
        }

        /// <summary>
        /// Creates a hypo group named hypo with one hypothetical component per petroleum cut and
        /// sets the known properties. It then asks HYSYS to estimate the rest and adds every
        /// component of the group to m_FluidPacket.
        /// </summary>
        private void AddPetroleums(List<HYSYSComponent.HYSYSPetrol> items)
        {
            if (items == null)
            {
                return;
            }

            var hypoGroup = m_SimCase.BasisManager.HypoGroups.Add("hypo", null) as HypoGroup;
            foreach (HYSYSComponent.HYSYSPetrol petrol in items)
            {
                try
                {
                    var c = hypoGroup.HypoComponents.Add(petrol.Name, null) as Component;
                    // A molecular weight of zero is treated as not given; the density and boiling
                    // point checks below treat zero the same way.
                    if (petrol.MW != 0)
                    {
                        c.MolecularWeight.SetValue(petrol.MW, null);
                    }

                    if (petrol.StdLiqDensity != null && petrol.StdLiqDensity.Value != 0)
                    {
                        c.StdLiquidDensity.SetValue(petrol.StdLiqDensity.Value, petrol.StdLiqDensity.Unit);
                    }

                    if (petrol.NBP != null && petrol.NBP.Value != 0)
                    {
                        // The boiling point is converted to a HYSYS unit for storage and then to
                        // Celsius only for the density rule below.
                        var hysysNBP = UnitConverter.GetHysysValue(UnitClassEnum.Temperature, petrol.NBP.Value, petrol.NBP.Unit);
                        c.NormalBoilingPoint.SetValue(hysysNBP.Value, hysysNBP.Unit);
                        var nbpC = HYSYSUOMMap.GetConvertedValue(UnitClassEnum.Temperature, hysysNBP, "C").Value;
                        // Heavy cuts with no density get 1000 kg/m3. Example: 700 F is about 371
                        // C, which is at or above 370, so such a cut gets the fixed density. At
                        // 650 F, about 343 C, the density is left for the estimate.
                        if (nbpC >= 370 && (petrol.StdLiqDensity == null || petrol.StdLiqDensity.Value == 0))
                        {
                            c.StdLiquidDensity.SetValue(1000, "kg/m3");
                        }
                    }

                    // Optional properties are set only when their key is listed in
                    // AddedProperties. Acentric factor, Rackett value and solubility parameter are
                    // plain numbers; the others carry their own unit.
                    if (petrol.AddedProperties.Contains("ACENTRIC"))
                    {
                        c.Acentricity.SetValue(petrol.ACENTRIC, null);
                    }

                    if (petrol.AddedProperties.Contains("VC"))
                    {
                        c.CriticalVolume.SetValue(petrol.VC.Value, petrol.VC.Unit);
                    }

                    if (petrol.AddedProperties.Contains("TC"))
                    {
                        c.CriticalTemperature.SetValue(petrol.TC.Value, petrol.TC.Unit);
                    }

                    if (petrol.AddedProperties.Contains("PC"))
                    {
                        c.CriticalPressure.SetValue(petrol.PC.Value, petrol.PC.Unit);
                    }

                    if (petrol.AddedProperties.Contains("RACKETT"))
                    {
                        c.RackettZra.SetValue(petrol.RACKETT, null);
                    }

                    if (petrol.AddedProperties.Contains("DIPOLE"))
                    {
                        c.DipoleMoment.SetValue(petrol.DIPOLE.Value, petrol.DIPOLE.Unit);
                    }

                    if (petrol.AddedProperties.Contains("RADIUS"))
                    {
                        c.RadiusOfGyration.SetValue(petrol.RADIUS.Value, petrol.RADIUS.Unit);
                    }

                    if (petrol.AddedProperties.Contains("SOLUPARA"))
                    {
                        c.CNSolubility.SetValue(petrol.SOLUPARA, null);
                    }

                    if (petrol.AddedProperties.Contains("MOLVOL"))
                    {
                        c.MolarVolume.SetValue(petrol.MOLVOL.Value, petrol.MOLVOL.Unit);
                    }

                    if (petrol.AddedProperties.Contains("HCOMBUST"))
                    {
                        c.HeatOfCombustion.SetValue(petrol.HCOMBUST.Value, petrol.HCOMBUST.Unit);
                    }
                }
                catch
                {
                    // A failure while creating the component or setting a property skips the rest
                    // of that cut's properties but not the other cuts.
                    DebugPrint.OutputDebugString(DebugLevel.High, WarningLevel.High, string.Format(P2Globalization.GetString("AddPetroleum"), petrol.Name));
                }
            }

            // do estimation
            var cmd = hypoGroup as BackDoor;
            // The backdoor command asks HYSYS to estimate the properties that were not set, before
            // the components are linked to the package.
            cmd.SendBackDoorMessage(":EstimateHypos");
            // Components whose property setting threw partway are still linked, since they were
            // created before the failure.
            for (int hypoComponentCounter = 0; hypoComponentCounter < hypoGroup.HypoComponents.Count; hypoComponentCounter++)
            {
                var sim3DComponent = hypoGroup.HypoComponents[hypoComponentCounter] as Component;
                try
                {
                    m_FluidPacket.Components.Add(sim3DComponent.name, "");
                }
                catch
                {
                    DebugPrint.OutputDebugString(DebugLevel.High, WarningLevel.High, string.Format(P2Globalization.GetString("AddComponents"), sim3DComponent.name));
                }
            }
        }

        /// <summary>
        /// For each entry, turns the library component found by RefIndex into a hypothetical copy
        /// through backdoor commands on the basis manager. Afterwards it links all hypo components
        /// of the case to m_FluidPacket.
        /// </summary>
        private void AddLibCloneComp(Dictionary<int, ReNameLibComponent> items)
        {
            if (items == null)
            {
                return;
            }

            var hypoGroup = m_SimCase.BasisManager.HypoGroups.Add("hypo", null) as HypoGroup;
            foreach (var item in items)
            {
                try
                {
                    var message = string.Format(P2Globalization.GetString("AddSameNameComponent"), item.Value.ThisIndex, item.Value.P2Key);
                    Common.DebugPrint.OutputDebugString(Common.DebugLevel.Medium, WarningLevel.Medium, message);
                    var bd = m_SimCase.BasisManager as BackDoor;
                    var masterCompList = m_SimCase.BasisManager.ComponentLists[0] as BackDoor;
                    // The backdoor flag is cleared and the master component list, index 0, is
                    // attached before the create message is sent. That message addresses the
                    // component inside this list by its HYSYS name.
                    var variable1 = bd.get_BackDoorVariable(":Boolean.301").Variable as InternalRealVariable;
                    variable1.Value = 0;
                    bd.SendAttachObject(":ComponentList.210", masterCompList);
                    var createCmd = "ComponentList.200(Master Component List)/AbstractComp.300(" + P2Component.GetHYSYSCompName(item.Value.RefIndex) + ") :MakeMeAHypoViaCL";
                    bd.SendBackDoorMessage(createCmd);
                }
                catch (Exception)
                {
                }
            }

            // Walks every hypo group in the case, not only the one just created, so components
            // from other groups are also offered to the package; rejected adds are logged.
            foreach (HypoGroup group in m_SimCase.BasisManager.HypoGroups)
            {
                for (int hypoComponentCounter = 0; hypoComponentCounter < group.HypoComponents.Count; hypoComponentCounter++)
                {
                    var sim3DComponent = group.HypoComponents[hypoComponentCounter] as Component;
                    try
                    {
                        m_FluidPacket.Components.Add(sim3DComponent.name, "");
                    }
                    catch
                    {
                        DebugPrint.OutputDebugString(DebugLevel.High, WarningLevel.High, string.Format(P2Globalization.GetString("AddComponents"), sim3DComponent.name));
                    }
                }
            }
        }

        /// <summary>
        /// Adds a blend of the named assays and installs it into the target stream. It returns
        /// early when the stream is not found or already has a source object, or when the oil
        /// manager does not return a Blend.
        /// </summary>
        private void AddBlend(HYSYSComponent.HYSYSBlend blenMapData)
        {
            if (blenMapData == null)
            {
                return;
            }

            var stream = HYSYSStream.GetStreamByName(blenMapData.StreamName);
            if (stream == null)
            {
                return;
            }

            if (stream.Source != null)
            {
                return;
            }

            // The blend is created with empty names and renamed afterwards.
            var blend = m_SimCase.BasisManager.OilManager.Blends.Add("", "") as Blend;
            if (blend == null)
            {
                return;
            }

            blend.name = blenMapData.BlendName;
            blend.AddAssay(blenMapData.AssaysName);
            // With user ranges, the cut option, initial cut point, end temperatures and number of
            // cuts are set in the blend's temperature unit and then submitted. Otherwise the blend
            // keeps its default cut option.
            if (blenMapData.IsUserRanges)
            {
                blend.CutOptionType = BlendCutOptionType_enum.blendCutOptionSpecifyRanges;
                blend.InitialCutPoint.SetValue(blenMapData.InitialCutPointValue, blenMapData.TempUnit);
                blend.EndRangeTemperature.SetValues(blenMapData.EndRangeTemperatureValue, blenMapData.TempUnit);
                blend.NumberOfCutsInRangeValue = blenMapData.NumberOfCutsInRangeValue;
                blend.SubmitUserRanges();
            }

            // When HYSYS does not report the blend as ready, it stays in the oil manager without
            // being installed into any stream.
            if (blend.IsReadyToInstall)
            {
                blend.InstallIntoStream(blenMapData.StreamName);
            }
        }

        /// <summary>
        /// Reads only the first assay's settings and creates the named correlation set only for a
        /// CAVETT or LK characterization, or an LK molecular weight method. The CAVETT and LK
        /// branches write different values into the same three selection variables, and an LK
        /// molecular weight method also writes a fourth. Each backdoor variable is released right
        /// after it is written.
        /// </summary>
        private void SetAssayCorrelation()
        {
            if (m_Comps.Assays == null || m_Comps.Assays.Count == 0)
            {
                return;
            }
            var assaySetting = m_Comps.Assays[0].Settings;
            if (assaySetting == null)
            {
                return;
            }

            // Example: Characterize CAVETT with an MW that is not LK fills three selections. An
            // unlisted Characterize with MW LK still creates the set but fills only
            // :Selection.204.0.
            if (assaySetting.Characterize != "CAVETT" && assaySetting.Characterize != "LK" && assaySetting.MW != "LK")
            {
                return;
            }

            var assaySet = m_SimCase.BasisManager.OilManager.CorrelationSets.Add("", "CorrelationSet") as CorrelationSet;
            assaySet.name = AssayCorrSet;
            var setBD = assaySet as BackDoor;
            if (assaySetting.Characterize == "CAVETT")
            {
                var BDVar1 = setBD.get_BackDoorVariable(":Selection.200.0").Variable as InternalRealVariable;
                BDVar1.Value = 2;
                Common.CleanResource.ReleaseComObjectHelper(BDVar1, false);
                var BDVar2 = setBD.get_BackDoorVariable(":Selection.201.0").Variable as InternalRealVariable;
                BDVar2.Value = 2;
                Common.CleanResource.ReleaseComObjectHelper(BDVar2, false);
                var BDVar3 = setBD.get_BackDoorVariable(":Selection.203.0").Variable as InternalRealVariable;
                BDVar3.Value = 2;
                Common.CleanResource.ReleaseComObjectHelper(BDVar3, false);
            }
            else if (assaySetting.Characterize == "LK")
            {
                var BDVar1 = setBD.get_BackDoorVariable(":Selection.200.0").Variable as InternalRealVariable;
                BDVar1.Value = 1;
                Common.CleanResource.ReleaseComObjectHelper(BDVar1, false);
                var BDVar2 = setBD.get_BackDoorVariable(":Selection.201.0").Variable as InternalRealVariable;
                BDVar2.Value = 1;
                Common.CleanResource.ReleaseComObjectHelper(BDVar2, false);
                var BDVar3 = setBD.get_BackDoorVariable(":Selection.203.0").Variable as InternalRealVariable;
                BDVar3.Value = 1;
                Common.CleanResource.ReleaseComObjectHelper(BDVar3, false);
            }

            if (assaySetting.MW == "LK")
            {
                var BDVar4 = setBD.get_BackDoorVariable(":Selection.204.0").Variable as InternalRealVariable;
                BDVar4.Value = 1;
                Common.CleanResource.ReleaseComObjectHelper(BDVar4, false);
            }
        }

        /// <summary>
        /// Creates a NoLibrary hypo group and adds each non-library component with enough data: a
        /// boiling point, or a molecular weight together with SPGR, API or STDDENSITY. Items
        /// without that data are skipped without a log entry.
        /// </summary>
        private void SetNonLibraryComp()
        {
            if (m_Comps.NoLibraries == null || m_Comps.NoLibraries.Count == 0)
            {
                return;
            }
            var Non_LibraryGroup = m_SimCase.BasisManager.HypoGroups.Add("NoLibrary", null) as HypoGroup;
            {
                foreach (var item in m_Comps.NoLibraries)
                {
                    if (item.AddedProperties.Contains("NBP") ||
                        (item.AddedProperties.Contains("SPGR") && item.AddedProperties.Contains("MW")) ||
                        (item.AddedProperties.Contains("API") && item.AddedProperties.Contains("MW")) ||
                        (item.AddedProperties.Contains("STDDENSITY") && item.AddedProperties.Contains("MW")))
                    {
                        try
                        {
                            var c = Non_LibraryGroup.HypoComponents.Add(item.Name, null) as Component;
                            if (item.AddedProperties.Contains("MW"))
                            {
                                c.MolecularWeight.SetValue(item.MW, null);
                            }

                            // SPGR, API and STDDENSITY all write StdLiquidDensity. When several
                            // are given, the last one written wins, so STDDENSITY overrides API,
                            // which overrides SPGR.
                            if (item.AddedProperties.Contains("SPGR"))
                            {
                                c.StdLiquidDensity.SetValue(item.SPGR.Value, item.SPGR.Unit);
                            }

                            if (item.AddedProperties.Contains("API"))
                            {
                                c.StdLiquidDensity.SetValue(item.API.Value, item.API.Unit);
                            }

                            if (item.AddedProperties.Contains("NBP"))
                            {
                                c.NormalBoilingPoint.SetValue(item.NBP.Value, item.NBP.Unit);
                            }

                            if (item.AddedProperties.Contains("ACENTRIC"))
                            {
                                c.Acentricity.SetValue(item.ACENTRIC, null);
                            }

                            if (item.AddedProperties.Contains("VC"))
                            {
                                c.CriticalVolume.SetValue(item.VC.Value, item.VC.Unit);
                            }

                            if (item.AddedProperties.Contains("TC"))
                            {
                                c.CriticalTemperature.SetValue(item.TC.Value, item.TC.Unit);
                            }

                            if (item.AddedProperties.Contains("PC"))
                            {
                                c.CriticalPressure.SetValue(item.PC.Value, item.PC.Unit);
                            }

                            if (item.AddedProperties.Contains("RACKETT"))
                            {
                                c.RackettZra.SetValue(item.RACKETT, null);
                            }

                            if (item.AddedProperties.Contains("DIPOLE"))
                            {
                                c.DipoleMoment.SetValue(item.DIPOLE.Value, item.DIPOLE.Unit);
                            }

                            if (item.AddedProperties.Contains("RADIUS"))
                            {
                                c.RadiusOfGyration.SetValue(item.RADIUS.Value, item.RADIUS.Unit);
                            }

                            if (item.AddedProperties.Contains("SOLUPARA"))
                            {
                                c.CNSolubility.SetValue(item.SOLUPARA, null);
                            }

                            if (item.AddedProperties.Contains("MOLVOL"))
                            {
                                c.MolarVolume.SetValue(item.MOLVOL.Value, item.MOLVOL.Unit);
                            }

                            if (item.AddedProperties.Contains("STDDENSITY"))
                            {
                                c.StdLiquidDensity.SetValue(item.STDDENSITY.Value, item.STDDENSITY.Unit);
                            }

                            if (item.AddedProperties.Contains("HCOMBUST"))
                            {
                                c.HeatOfCombustion.SetValue(item.HCOMBUST.Value, item.HCOMBUST.Unit);
                            }
                        }
                        catch
                        {
                            DebugPrint.OutputDebugString(DebugLevel.High, WarningLevel.High,
                                string.Format(P2Globalization.GetString("AddNoLibComponent"), item.Name));
                        }

                        // do estimation
                        var cmd = Non_LibraryGroup as BackDoor;
                        // Estimation and linking run once per qualifying item, inside the loop.
                        // Each pass therefore estimates the whole group and re-adds every
                        // component in it, not only the new one, and any add that throws is
                        // logged.
                        cmd.SendBackDoorMessage(":EstimateHypos");
                        for (int hypoComponentCounter = 0;
                            hypoComponentCounter < Non_LibraryGroup.HypoComponents.Count;
                            hypoComponentCounter++)
                        {
                            var sim3DComponent = Non_LibraryGroup.HypoComponents[hypoComponentCounter] as Component;
                            try
                            {
                                m_FluidPacket.Components.Add(sim3DComponent.name, "");
                            }
                            catch
                            {
                                DebugPrint.OutputDebugString(DebugLevel.High, WarningLevel.High,
                                    string.Format(P2Globalization.GetString("AddComponents"), sim3DComponent.name));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the first package's component list into every other package except the one with
        /// the most components. It also records _CompNum, and when _NonLibAdded is false it adds
        /// non-library and petroleum components to each package that is not acid gas.
        /// </summary>
        private void CopyComponentList()
        {
            if (_FluidPackages.Count == 0)
            {
                return;
            }

            // Index of the package with the most components; on a tie the lowest index wins.
            // Example: counts 10, 14 and 14 give index 1.
            int maxComponentPkgIndex = 0;
            for (int i = 0; i < _FluidPackages.Count; i++)
            {
                if (_FluidPackages[i].Components.Count > _FluidPackages[maxComponentPkgIndex].Components.Count)
                {
                    maxComponentPkgIndex = i;
                }
            }

            // Recorded before any assay components exist, so CopyAssayComp can pick out the later
            // ones by position.
            _CompNum = _FluidPackages[0].Components.Count;
            for (int i = 0; i < _FluidPackages.Count; i++)
            {
                if (i == maxComponentPkgIndex)
                {
                    continue;
                }

                var thermoPackage = HYSYSFluidPackages.GetThermoKeyByPackageName(_FluidPackages[i].name);
                // The source list is always package 0, even when a different package has the most
                // components.
                foreach (Component item in _FluidPackages[0].Components)
                {
                    try
                    {
                        // Stars are removed only for the name check; the name actually added keeps
                        // them.
                        var thisCompName = item.name.Replace("*", "");
                        if (thermoPackage == AcidGasPackage)
                        {
                            // for AcidGas, non-library, petroleum and Ammonia components are skipped
                            if (!m_Comps.GetNoLibAndPetrolNames().Contains(thisCompName) && item.name != "Ammonia")
                            {
                                _FluidPackages[i].Components.Add(item.name, null);
                            }
                        }
                        else
                        {
                            _FluidPackages[i].Components.Add(item.name, null);
                        }
                    }
                    catch
                    {
                        DebugPrint.OutputDebugString(DebugLevel.High, WarningLevel.High, string.Format(P2Globalization.GetString("AddComponents"), item.name));
                    }
                }

                // m_FluidPacket is repointed so the two calls below add to this package.
                // _NonLibAdded is never set back, so every later non-acid-gas package also gets
                // its own groups, and failures here are dropped without a log entry.
                if (!_NonLibAdded && thermoPackage != AcidGasPackage)
                {
                    try
                    {
                        m_FluidPacket = _FluidPackages[i];
                        SetNonLibraryComp();
                        AddPetroleums(m_Comps.Petroleums);
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Copies the components from position _CompNum onward in the largest package to every
        /// other package. The largest package is searched for again because the assay work changed
        /// the counts. Example: with _CompNum 12 and 20 components now in the largest package,
        /// positions 12 through 19 are copied.
        /// </summary>
        private void CopyAssayComp()
        {
            if (_FluidPackages.Count == 0)
            {
                return;
            }

            int maxComponentPkgIndex = 0;
            for (int i = 0; i < _FluidPackages.Count; i++)
            {
                if (_FluidPackages[i].Components.Count > _FluidPackages[maxComponentPkgIndex].Components.Count)
                {
                    maxComponentPkgIndex = i;
                }
            }

            for (int i = 0; i < _FluidPackages.Count; i++)
            {
                if (i == maxComponentPkgIndex)
                {
                    continue;
                }

                var thermoPackage = HYSYSFluidPackages.GetThermoKeyByPackageName(_FluidPackages[i].name);
                for (int j = _CompNum; j < _FluidPackages[maxComponentPkgIndex].Components.Count; j++)
                {
                    var item = _FluidPackages[maxComponentPkgIndex].Components[j] as Component;
                    try
                    {
                        if (item != null)
                        {
                            var thisCompName = item.name.Replace("*", "");
                            if (thermoPackage == AcidGasPackage)
                            {
                                // for AcidGas, non-library, petroleum and Ammonia components are skipped
                                if (!m_Comps.GetNoLibAndPetrolNames().Contains(thisCompName) && item.name != "Ammonia")
                                {
                                    _FluidPackages[i].Components.Add(item.name, null);
                                }
                            }
                            else
                            {
                                _FluidPackages[i].Components.Add(item.name, null);
                            }
                        }
                    }
                    catch
                    {
                        // A component at one of the positions that the package rejects is logged,
                        // and the copy goes on with the next position.
                        DebugPrint.OutputDebugString(DebugLevel.High, WarningLevel.High, string.Format(P2Globalization.GetString("AddComponents"), item.name));
                    }
                }
            }
        }

        /// <summary>
        /// Makes the configured default package both the one attached to the basis manager's
        /// component list link and the main flowsheet's package. If that name is not among the
        /// case's packages, a replacement name is used, and the switch is logged only when the
        /// replacement exists in the case.
        /// </summary>
        private void SetDefaulAndMainFlowSheetFluidPackage(HYSYSFluidPackages packages)
        {
            if (m_SimCase == null || packages == null)
            {
                return;
            }

            string[] currentFluidPkgNames = m_SimCase.BasisManager.FluidPackages.Names as string[];
            var defaultMethodName = packages.DefaultMehodeName;
            if (!currentFluidPkgNames.Contains(defaultMethodName))
            {
                defaultMethodName = GetNewDefaultWhenDefautMethodNotConverted(packages);
                if (currentFluidPkgNames.Contains(defaultMethodName))
                {
                    DebugPrint.OutputDebugString(DebugLevel.High, WarningLevel.Low,
                        string.Format(P2Globalization.GetString("DefaultMethodNotConverted"), packages.DefaultMehodeName, defaultMethodName));
                }
            }

            // Nothing is set when the configured default name is empty, even if a replacement
            // exists, or when the chosen name is not among the case's packages.
            if (m_SimCase.BasisManager.FluidPackages.Count > 0 && !string.IsNullOrEmpty(packages.DefaultMehodeName)
                && currentFluidPkgNames.Contains(defaultMethodName))
            {
                var bd = m_SimCase.BasisManager.FluidPackages[defaultMethodName] as BackDoor;
                var mapBasisM = m_SimCase.BasisManager as BackDoor;
                mapBasisM.SendAttachObject(":CompList.301", bd);
                m_SimCase.Flowsheet.FluidPackage = m_SimCase.BasisManager.FluidPackages[defaultMethodName] as FluidPackage;
            }
        }

        /// <summary>
        /// Picks a replacement default name. If the configured default appears in either the EOS or
        /// the activity list, the result stays empty, so the caller changes nothing. Otherwise it
        /// returns the first EOS package not named AMINE, failing that the first such activity
        /// package, or else empty. Example: an EOS list of AMINE then Pkg1, with the default in
        /// neither list, returns Pkg1.
        /// </summary>
        private string GetNewDefaultWhenDefautMethodNotConverted(HYSYSFluidPackages packages)
        {
            if (packages == null || string.IsNullOrEmpty(packages.DefaultMehodeName))
            {
                return string.Empty;
            }

            string result = string.Empty;
            bool isfind = false;
            foreach (HYSYSFluidPackage package in packages.EOSFluidPackages)
            {
                if (package.FluidPackageName == packages.DefaultMehodeName)
                {
                    isfind = true;
                    break;
                }
            }

            if (!isfind)
            {
                foreach (HYSYSFluidPackage package in packages.ActivityFluidPackages)
                {
                    if (package.FluidPackageName == packages.DefaultMehodeName)
                    {
                        isfind = true;
                        break;
                    }
                }
            }

            if (!isfind)
            {
                for (int i = 0; i < packages.EOSFluidPackages.Count; i++)
                {
                    if (packages.EOSFluidPackages[i].FluidPackageName != "AMINE")
                    {
                        result = packages.EOSFluidPackages[i].FluidPackageName;
                        isfind = true;
                        break;
                    }
                }
            }

            if (!isfind)
            {
                for (int i = 0; i < packages.ActivityFluidPackages.Count; i++)
                {
                    if (packages.ActivityFluidPackages[i].FluidPackageName != "AMINE")
                    {
                        result = packages.ActivityFluidPackages[i].FluidPackageName;
                        break;
                    }
                }
            }

            return result;
        }

        #endregion
    }
}
