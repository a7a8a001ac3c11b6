/*
 * Builds reaction sets inside a HYSYS basis from converted HYSYSReactionSet data. The constructor
 * stores the basis manager, the set list and a preferred fluid package name, then runs
 * CreateReactionSets, which hands each set to CreateReactionSet in list order. For each set, that
 * method adds the set by ID. For each reaction it then finds or adds a conversion, equilibrium or
 * kinetic reaction, attaches it at its list position, writes components and coefficients, balances
 * them and writes the type's parameters through back-door variables. It ends by linking the set
 * into the package and a fluid package. Failures while writing one reaction's data are logged and
 * the next reaction follows; any other exception silently ends the run of sets.
 */
using Aspentech.HYSYS;
using Common;
using HYSYSObjects;
using P2Objects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace HYSYSHelper
{
    /// <summary>
    /// All work happens during construction; the instance exposes no result beyond the HYSYS
    /// objects it creates.
    /// </summary>
    internal class HYSYSReactionSetConverter
    {
        /// <summary>
        /// Source of the reaction package manager, the fluid packages, and the back door used for
        /// path-based attachments.
        /// </summary>
        BasisManager _BasisManager;
        IList<HYSYSReactionSet> _ReactionSets;
        /// <summary>
        /// Set by CreateReactionSets; CreateReactionSet reads the manager from _BasisManager again
        /// rather than from this field.
        /// </summary>
        ReactionPackageManager _RXPackageManager;
        /// <summary>
        /// Preferred fluid package for each finished set; null or a name not in the basis falls
        /// back to the first package.
        /// </summary>
        string _DefaultFPName;
        /// <summary>
        /// Creation runs at once and any exception is swallowed, so a caller cannot tell from
        /// construction whether the sets were built.
        /// </summary>
        public HYSYSReactionSetConverter(BasisManager manager, IList<HYSYSReactionSet> reactionsets, string DefaultFPName)
        {
            _ReactionSets = reactionsets;
            _BasisManager = manager;
            _DefaultFPName = DefaultFPName;

            try
            {
                CreateReactionSets();
            }
            catch (Exception)
            {
            }
        }

        private void CreateReactionSets()
        {
            _RXPackageManager = _BasisManager.ReactionPackageManager;
            try
            {
                // The catch sits outside the loop, so an exception escaping one set leaves every
                // later set unbuilt.
                for (int i = 0; i < _ReactionSets.Count; i++)
                {
                    CreateReactionSet(_ReactionSets[i]);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Builds one set: adds it, processes each reaction in order, then links the set into the
        /// package and a fluid package. The loop index i serves both to read the source reaction
        /// and as that reaction's slot in the set.
        /// </summary>
        private void CreateReactionSet(HYSYSReactionSet rxset)
        {
            BackDoor basisBD = null;
            BackDoor rxnPackageBD = null;

            ConversionReaction convRxn = null;
            EquilibriumReaction eqRxn = null;
            KineticReaction kiRxn = null;

            ReactionPackageManager rxnPackage = null;

            BackDoor bd = null;
            FluidPackage fp = null;

            // Records whether a reaction with the current ID already exists, so an existing one is
            // reused rather than added a second time.
            bool bRxnExisted = false;

            do
            {
                basisBD = _BasisManager as BackDoor;
                rxnPackage = _BasisManager.ReactionPackageManager;
                // The set is added under rxset.ID, and every later attach path addresses it by
                // that same ID.
                rxnPackage.ReactionSets.Add(rxset.ID, "RxnSetObject");
                rxnPackageBD = rxnPackage as BackDoor;
                for (var i = 0; i < rxset.HYSYSReactions.Count; i++)
                {
                    convRxn = null;
                    eqRxn = null;
                    kiRxn = null;
                    // Underscores become hyphens, and the source object is changed in place; for
                    // example "shift_1" becomes "shift-1", which then matches the SHIFT- prefix
                    // test below.
                    rxset.HYSYSReactions[i].ID = rxset.HYSYSReactions[i].ID.Replace("_", "-");
                    // The same package-level back-door variable is set to 1 or 0 for each reaction
                    // from IsAspenPlusProperty, before that reaction is looked up or added.
                    if (rxset.HYSYSReactions[i].IsAspenPlusProperty)
                    {
                        (rxnPackageBD.get_BackDoorVariable(":Enum.786").Variable as InternalRealVariable).Value = 1;
                    }
                    else
                    {
                        (rxnPackageBD.get_BackDoorVariable(":Enum.786").Variable as InternalRealVariable).Value = 0;
                    }

                    string rxId = rxset.HYSYSReactions[i].ID;
                    // If the existing names cannot be read or cast to a string array, the reaction
                    // is treated as new.
                    try
                    {
                        if (((string[])(rxnPackage.Reactions.Names)).Contains(rxId))
                        {
                            var index = rxnPackage.Reactions.get_index(rxId);
                            bRxnExisted = true;
                        }
                        else
                        {
                            bRxnExisted = false;
                        }
                    }
                    catch (Exception)
                    {
                        bRxnExisted = false;
                    }
                    // Types are compared exactly, so a subclass of these reaction types matches
                    // none of the three branches.
                    if (rxset.HYSYSReactions[i].GetType() == typeof(HYSYSConversionReaction))
                    {
                        if (!bRxnExisted)
                        {
                            // Adds a new conversion reaction, or reuses the existing one with the
                            // same ID when the lookup above found it.
                            convRxn = rxnPackage.Reactions.Add(rxId, "ConversionRxn") as ConversionReaction;
                        }
                        else if (bRxnExisted)
                        {
                            convRxn = rxnPackage.Reactions[rxId]as ConversionReaction;
                        }
                        // Attaches the reaction to this set at slot i; the equilibrium and kinetic
                        // branches below do the same with their own object.
                        basisBD.SendAttachObject("RxnPackageManager.300/RxnSet.300(" + rxset.ID + "):Rxn.400." + i, convRxn);
                    }
                    else if (rxset.HYSYSReactions[i].GetType() == typeof(HYSYSEquilibriumReaction))
                    {
                        if (!bRxnExisted)
                        {
                            eqRxn = rxnPackage.Reactions.Add(rxId, "equilibriumrxn") as EquilibriumReaction;
                        }
                        else if (bRxnExisted)
                        {
                            eqRxn = rxnPackage.Reactions[rxId] as EquilibriumReaction;
                        }
                        basisBD.SendAttachObject("RxnPackageManager.300/RxnSet.300(" + rxset.ID + "):Rxn.400." + i, eqRxn);
                    }
                    else if (rxset.HYSYSReactions[i].GetType() == typeof(HYSYSKineticReaction))
                    {
                        if (!bRxnExisted)
                        {
                            kiRxn = rxnPackage.Reactions.Add(rxId, "kineticrxn") as KineticReaction;
                        }
                        else if (bRxnExisted)
                        {
                            kiRxn = rxnPackage.Reactions[rxId] as KineticReaction;
                        }
                        basisBD.SendAttachObject("RxnPackageManager.300/RxnSet.300(" + rxset.ID + "):Rxn.400." + i, kiRxn);
                    }
                    try
                    {
                        // iStoi counts the stoichiometry slots written in the general case; dict
                        // collects reactant component names, later used to pick a default base
                        // component.
                        int iStoi = 0;
                        IDictionary<string, double> dict = new Dictionary<string, double>();

                        // IDs starting with SHIFT- in any case ignore the reaction's own
                        // stoichiometry and get a fixed equation, CO + H2O -> CO2 + Hydrogen, with
                        // coefficients -1, -1, 1, 1.
                        if (rxId.ToUpper().StartsWith("SHIFT-"))
                        {
                            string[] bstrComponentArray;
                            // With the Aspen Plus property flag set, HYSYS component names go
                            // through GetPlusCompNameFromHYSYS before they are attached from the
                            // master list.
                            if (rxset.HYSYSReactions[i].IsAspenPlusProperty)
                            {
                                bstrComponentArray = new string[] { P2Component.GetPlusCompNameFromHYSYS("CO"), P2Component.GetPlusCompNameFromHYSYS("H2O"), P2Component.GetPlusCompNameFromHYSYS("CO2"), P2Component.GetPlusCompNameFromHYSYS("Hydrogen") };
                                dict.Add(P2Component.GetPlusCompNameFromHYSYS("CO"), -1.0);
                                dict.Add(P2Component.GetPlusCompNameFromHYSYS("H2O"), -1.0);
                            }
                            else
                            {
                                bstrComponentArray = new string[] { "CO", "H2O", "CO2", "Hydrogen" };
                                dict.Add("CO", -1.0);
                                dict.Add("H2O", -1.0);
                            }
                            double[] bstrCoefficientArray = new double[] { -1.0, -1.0, 1.0, 1.0 };

                            // Each of the four slots gets a component from the master component
                            // list, and its coefficient is written at the same index.
                            for (var j = 0; j < 4; j++)
                            {
                                basisBD.SendAttachObject2("RxnPackageManager.300/Rxn.300(" + rxId + "):AbstractComp.400." + j, "ComponentList.200(Master Component List)/AbstractComp.300(" + bstrComponentArray[j] + ") ");
                                (basisBD.get_BackDoorVariable("RxnPackageManager.300/Rxn.300(" + rxId + "):Index.500." + j).Variable as InternalRealVariable).SetValue(bstrCoefficientArray[j], "");
                            }

                        }
                        else if (rxId.ToUpper().StartsWith("METHANATION"))
                        {
                            // IDs starting with METHANATION get the fixed equation CO + 3 Hydrogen
                            // -> Methane + H2O, with coefficients -1, -3, 1, 1.
                            string[] bstrComponentArray;
                            if (rxset.HYSYSReactions[i].IsAspenPlusProperty)
                            {
                                bstrComponentArray = new string[] { P2Component.GetPlusCompNameFromHYSYS("CO"), P2Component.GetPlusCompNameFromHYSYS("Hydrogen"), P2Component.GetPlusCompNameFromHYSYS("Methane"), P2Component.GetPlusCompNameFromHYSYS("H2O") };
                                dict.Add(P2Component.GetPlusCompNameFromHYSYS("CO"), -1.0);
                                dict.Add(P2Component.GetPlusCompNameFromHYSYS("Hydrogen"), -1.0);
                            }
                            else
                            {
                                bstrComponentArray = new string[] { "CO", "Hydrogen", "Methane", "H2O" };
                                dict.Add("CO", -1.0);
                                dict.Add("Hydrogen", -3.0);
                            }

                            double[] bstrCoefficientArray = new double[] { -1.0, -3.0, 1.0, 1.0 };

                            for (var k = 0; k < 4; k++)
                            {
                                basisBD.SendAttachObject2("RxnPackageManager.300/Rxn.300(" + rxId + "):AbstractComp.400." + k, "ComponentList.200(Master Component List)/AbstractComp.300(" + bstrComponentArray[k] + ") ");
                                (basisBD.get_BackDoorVariable("RxnPackageManager.300/Rxn.300(" + rxId + "):Index.500." + k).Variable as InternalRealVariable).SetValue(bstrCoefficientArray[k], "");
                            }
                        }
                        else
                        {
                            // Otherwise each stoichiometry entry fills the next slot in
                            // enumeration order; for example entries A:-1, B:-2, C:1 fill slots 0,
                            // 1 and 2, and A and B go into dict.
                            foreach (KeyValuePair<string, double> pair in rxset.HYSYSReactions[i].Stoichiometry)
                            {
                                string compkey = pair.Key;
                                if (rxset.HYSYSReactions[i].IsAspenPlusProperty)
                                {
                                    compkey = P2Component.GetPlusCompNameFromHYSYS(compkey);
                                }
                                double value = pair.Value;
                                {
                                    basisBD.SendAttachObject2("RxnPackageManager.300/Rxn.300(" + rxId + "):AbstractComp.400." + iStoi, "ComponentList.200(Master Component List)/AbstractComp.300(" + compkey + ") ");
                                    (basisBD.get_BackDoorVariable("RxnPackageManager.300/Rxn.300(" + rxId + "):Index.500." + iStoi).Variable as InternalRealVariable).SetValue(value, "");

                                    iStoi++;
                                    // Only negative coefficients go into dict; Dictionary.Add
                                    // throws on a repeated name, which lands in the catch below
                                    // and skips the rest of this reaction.
                                    if (value < 0)
                                    {
                                        dict.Add(compkey, value);
                                    }
                                }
                            }
                        }

                        // Takes the back door of whichever reaction object the type branches above
                        // assigned.
                        if (convRxn != null)
                        {
                            bd = convRxn as BackDoor;
                        }
                        else if (eqRxn != null)
                        {
                            bd = eqRxn as BackDoor;
                        }
                        else if (kiRxn != null)
                        {
                            bd = kiRxn as BackDoor;
                        }
                        // Balancing runs after all components and coefficients are written and
                        // before the type-specific parameters.
                        bd.SendBackDoorMessage("BalanceStoich");
                        if (rxset.HYSYSReactions[i].GetType() == typeof(HYSYSConversionReaction))
                        {
                            HYSYSConversionReaction conRx = rxset.HYSYSReactions[i] as HYSYSConversionReaction;
                            if (conRx != null)
                            {
                                // Without a ReactionBasis, neither a base component nor a phase
                                // selection is written.
                                if (conRx.ReactionBasis != null)
                                {
                                    if (!string.IsNullOrEmpty(conRx.ReactionBasis.BaseComponent))
                                    {
                                        var baseComp = conRx.ReactionBasis.BaseComponent;
                                        if (rxset.HYSYSReactions[i].IsAspenPlusProperty)
                                        {
                                            baseComp = P2Component.GetPlusCompNameFromHYSYS(baseComp);
                                        }

                                        basisBD.SendAttachObject2("RxnPackageManager.300/Rxn.300(" + rxId + "):Comp.500", "ComponentList.200(Master Component List)/AbstractComp.300(" + baseComp + ")");
                                    }
                                    else
                                    {
                                        // With no base component named, the first key dict
                                        // enumerates is used, and dict holds only reactants.
                                        var iterator = dict.Keys.ToArray();
                                        var component1 = iterator[0];
                                        basisBD.SendAttachObject2("RxnPackageManager.300/Rxn.300(" + rxId + "):Comp.500", "ComponentList.200(Master Component List)/AbstractComp.300(" + component1 + ")");
                                    }
                                    // Phase maps onto one selection variable:
                                    // VaporLiquidEquilibria writes 1, Heterogeneous writes 0, and
                                    // any other value writes 5.
                                    if (conRx.ReactionBasis.ReactionPhase == HYSYSConversionReactionPhase.VaporLiquidEquilibria)
                                    {
                                        (rxnPackageBD.get_BackDoorVariable("Rxn.300(" + rxId + ") :Selection.501").Variable as InternalRealVariable).SetValue(1, "");
                                    }
                                    else if (conRx.ReactionBasis.ReactionPhase == HYSYSConversionReactionPhase.Heterogeneous)
                                    {
                                        (rxnPackageBD.get_BackDoorVariable("Rxn.300(" + rxId + ") :Selection.501").Variable as InternalRealVariable).SetValue(0, "");
                                    }
                                    else
                                    {
                                        (rxnPackageBD.get_BackDoorVariable("Rxn.300(" + rxId + ") :Selection.501").Variable as InternalRealVariable).SetValue(5, "");
                                    }
      
                                }
                                // Each nonzero coefficient is multiplied by 100 before writing, so
                                // C0 = 0.45 is written as 45; a zero leaves the existing value
                                // untouched.
                                if (conRx.C0 != 0.0)
                                {
                                    (rxnPackageBD.get_BackDoorVariable("Rxn.300(" + rxId + ") :ExtraData.600.0").Variable as InternalRealVariable).SetValue(conRx.C0 * 100, "");
                                }
                                if (conRx.C1 != 0.0)
                                {
                                    (rxnPackageBD.get_BackDoorVariable("Rxn.300(" + rxId + ") :ExtraData.600.1").Variable as InternalRealVariable).SetValue(conRx.C1 * 100, "");
                                }
                                if (conRx.C2 != 0.0)
                                {
                                    (rxnPackageBD.get_BackDoorVariable("Rxn.300(" + rxId + ") :ExtraData.600.2").Variable as InternalRealVariable).SetValue(conRx.C2 * 100, "");
                                }
                            }
                        }
                        else if (rxset.HYSYSReactions[i].GetType() == typeof(HYSYSEquilibriumReaction))
                        {
                            HYSYSEquilibriumReaction eqRx = rxset.HYSYSReactions[i] as HYSYSEquilibriumReaction;
                            if (eqRx != null)
                            {
                                var baseComp = eqRx.BaseComponent;
                                // Only these two phases write the selection; any other phase
                                // leaves it unchanged.
                                if (eqRx.Phase == EquilibriumReactionPhase.VaporLiquidEquilibria)
                                {
                                    (rxnPackageBD.get_BackDoorVariable("Rxn.300(" + rxId + ") :Selection.501").Variable as InternalRealVariable).SetValue(1, "");
                                }
                                else if (eqRx.Phase == EquilibriumReactionPhase.Heterogeneous)
                                {
                                    (rxnPackageBD.get_BackDoorVariable("Rxn.300(" + rxId + ") :Selection.501").Variable as InternalRealVariable).SetValue(0, "");
                                }
                                // Keq parameters A through H go to Ratio slots 600 through 607 in
                                // order, and any zero parameter is skipped rather than written.
                                if (eqRx.KeqParams != null)
                                {
                                    if (eqRx.KeqParams.A != 0.0)
                                    {
                                        (rxnPackageBD.get_BackDoorVariable("Rxn.300(" + rxId + "):Ratio.600").Variable as InternalRealVariable).Value = eqRx.KeqParams.A;
                                    }
                                    if (eqRx.KeqParams.B != 0.0)
                                    {
                                        (rxnPackageBD.get_BackDoorVariable("Rxn.300(" + rxId + "):Ratio.601").Variable as InternalRealVariable).Value = eqRx.KeqParams.B;
                                    }
                                    if (eqRx.KeqParams.C != 0.0)
                                    {
                                        (rxnPackageBD.get_BackDoorVariable("Rxn.300(" + rxId + "):Ratio.602").Variable as InternalRealVariable).Value = eqRx.KeqParams.C;
                                    }
                                    if (eqRx.KeqParams.D != 0.0)
                                    {
                                        (rxnPackageBD.get_BackDoorVariable("Rxn.300(" + rxId + "):Ratio.603").Variable as InternalRealVariable).Value = eqRx.KeqParams.D;
                                    }
                                    if (eqRx.KeqParams.E != 0.0)
                                    {
                                        (rxnPackageBD.get_BackDoorVariable("Rxn.300(" + rxId + "):Ratio.604").Variable as InternalRealVariable).Value = eqRx.KeqParams.E;
                                    }
                                    if (eqRx.KeqParams.F != 0.0)
                                    {
                                        (rxnPackageBD.get_BackDoorVariable("Rxn.300(" + rxId + "):Ratio.605").Variable as InternalRealVariable).Value = eqRx.KeqParams.F;
                                    }
                                    if (eqRx.KeqParams.G != 0.0)
                                    {
                                        (rxnPackageBD.get_BackDoorVariable("Rxn.300(" + rxId + "):Ratio.606").Variable as InternalRealVariable).Value = eqRx.KeqParams.G;
                                    }
                                    if (eqRx.KeqParams.H != 0.0)
                                    {
                                        (rxnPackageBD.get_BackDoorVariable("Rxn.300(" + rxId + "):Ratio.607").Variable as InternalRealVariable).Value = eqRx.KeqParams.H;
                                    }
                                }
                                // DT is written with its own unit string, unlike the unitless
                                // writes around it.
                                if (eqRx.DT != null)
                                {
                                    (rxnPackageBD.get_BackDoorVariable("Rxn.300(" + rxId + "):DeltaTemp.600").Variable as InternalRealVariable).SetValue(eqRx.DT.Value, eqRx.DT.Unit);
                                }
                                // Multipliers are scaled by 100 like the conversion coefficients,
                                // so C1 = 0.2 becomes 20.
                                if (eqRx.C0 != 0.0)
                                {
                                    (rxnPackageBD.get_BackDoorVariable("Rxn.300(" + rxId + "):Multiplier.600.0").Variable as InternalRealVariable).Value = eqRx.C0 * 100;
                                }
                                if (eqRx.C1 != 0.0)
                                {
                                    (rxnPackageBD.get_BackDoorVariable("Rxn.300(" + rxId + "):Multiplier.600.1").Variable as InternalRealVariable).Value = eqRx.C1 * 100;
                                }
                                if (eqRx.C2 != 0.0)
                                {
                                    (rxnPackageBD.get_BackDoorVariable("Rxn.300(" + rxId + "):Multiplier.600.2").Variable as InternalRealVariable).Value = eqRx.C2 * 100;
                                }
                            }
                        }
                        else if (rxset.HYSYSReactions[i].GetType() == typeof(HYSYSKineticReaction))
                        {
                            HYSYSKineticReaction kiRx = rxset.HYSYSReactions[i]as HYSYSKineticReaction;
                            if (kiRx != null)
                            {
                                // A zero frequency factor is skipped. The activation energy
                                // carries its own unit, and ExtReacRateConst is always written,
                                // even when zero.
                                if (kiRx.FrequencyFactor != 0.0)
                                {
                                    (rxnPackageBD.get_BackDoorVariable("Rxn.300(" + rxId + ") :Ratio.600").Variable as InternalRealVariable).SetValue(kiRx.FrequencyFactor, "");
                                }
                                if (kiRx.ActivationEnergy != null)
                                {
                                    (rxnPackageBD.get_BackDoorVariable("Rxn.300(" + rxId + "):Enthalpy.600").Variable as InternalRealVariable).SetValue(kiRx.ActivationEnergy.Value, kiRx.ActivationEnergy.Unit);
                                }
                                (rxnPackageBD.get_BackDoorVariable("Rxn.300(" + rxId + "):Multiplier.600").Variable as InternalRealVariable).SetValue(kiRx.ExtReacRateConst, string.Empty);
                                // Basis maps to selection codes: Pressure 1, Mole 3, MoleByVol 9,
                                // MoleMassByVol 6, Mass 5, LiquidVolume 2. Any other basis writes
                                // nothing.
                                if (kiRx.Basis == RXBasis.Pressure)
                                {
                                    (rxnPackageBD.get_BackDoorVariable("Rxn.300(" + rxId + "):Selection.600").Variable as InternalRealVariable).SetValue(1, string.Empty);
                                }
                                else if (kiRx.Basis == RXBasis.Mole)
                                {
                                    (rxnPackageBD.get_BackDoorVariable("Rxn.300(" + rxId + "):Selection.600").Variable as InternalRealVariable).SetValue(3, string.Empty);
                                }
                                else if (kiRx.Basis == RXBasis.MoleByVol)
                                {
                                    (rxnPackageBD.get_BackDoorVariable("Rxn.300(" + rxId + "):Selection.600").Variable as InternalRealVariable).SetValue(9, string.Empty);
                                }
                                else if (kiRx.Basis == RXBasis.MoleMassByVol)
                                {
                                    (rxnPackageBD.get_BackDoorVariable("Rxn.300(" + rxId + "):Selection.600").Variable as InternalRealVariable).SetValue(6, string.Empty);
                                }
                                else if (kiRx.Basis == RXBasis.Mass)
                                {
                                    (rxnPackageBD.get_BackDoorVariable("Rxn.300(" + rxId + "):Selection.600").Variable as InternalRealVariable).SetValue(5, string.Empty);
                                }
                                else if (kiRx.Basis == RXBasis.LiquidVolume)
                                {
                                    (rxnPackageBD.get_BackDoorVariable("Rxn.300(" + rxId + "):Selection.600").Variable as InternalRealVariable).SetValue(2, string.Empty);
                                }
                                // The base component is mapped the same way as the stoichiometry
                                // names, so it resolves against the same component list.
                                if (!string.IsNullOrEmpty(kiRx.BaseComponent))
                                {
                                    var baseComp = kiRx.BaseComponent;
                                    if (rxset.HYSYSReactions[i].IsAspenPlusProperty)
                                    {
                                        baseComp = P2Component.GetPlusCompNameFromHYSYS(baseComp);
                                    }

                                    basisBD.SendAttachObject2("RxnPackageManager.300/Rxn.300(" + rxId + "):Comp.500", "ComponentList.200(Master Component List)/AbstractComp.300(" + baseComp + ")");
                                }
                                if (!string.IsNullOrEmpty(kiRx.RxnPhase))
                                {
                                    // Only the first letter is checked, case-sensitively: "Liquid"
                                    // writes 1, "Vapour" writes 0, and any other non-empty text
                                    // writes 5.
                                    if (kiRx.RxnPhase.StartsWith("L"))
                                    {
                                        (rxnPackageBD.get_BackDoorVariable("Rxn.300(" + rxId + ") :Selection.501").Variable as InternalRealVariable).SetValue(1, "");
                                    }
                                    else if (kiRx.RxnPhase.StartsWith("V"))
                                    {
                                        (rxnPackageBD.get_BackDoorVariable("Rxn.300(" + rxId + ") :Selection.501").Variable as InternalRealVariable).SetValue(0, "");
                                    }
                                    else
                                    {
                                        (rxnPackageBD.get_BackDoorVariable("Rxn.300(" + rxId + ") :Selection.501").Variable as InternalRealVariable).SetValue(5, "");
                                    }

                                }
                                // Each forward order goes to the ExtraData slot matching its
                                // component's position in Stoichiometry; with stoichiometry A, B,
                                // C, an order for B lands in slot 1. Keys are compared unmapped.
                                if (kiRx.FwdOrder != null)
                                {
                                    foreach (KeyValuePair<string, double> pair in kiRx.FwdOrder)
                                    {
                                        // Starts at -1 so that a match on the first entry gives
                                        // slot 0.
                                        int i1 = -1;
                                        foreach (KeyValuePair<string, double> k in rxset.HYSYSReactions[i].Stoichiometry)
                                        {
                                            i1++;
                                            if (pair.Key == k.Key)
                                                break;
                                        }
                                        (rxnPackageBD.get_BackDoorVariable("Rxn.300(" + rxId + "):ExtraData.600." + i1.ToString()).Variable as InternalRealVariable).Value = pair.Value;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // The failure is logged with the set and reaction IDs, and the loop
                        // continues with the next reaction.
                        DebugPrint.OutputDebugString(DebugLevel.INFO, WarningLevel.LEVEL_DETAIL, string.Format(P2Globalization.GetString("ReactionsetConverter_SetReactionFailed"), rxset.ID, rxId));
                    }
                }

                // After all reactions are processed, the package back door links the set by its
                // ID.
                rxnPackageBD.SendAttachObject2(":RxnSet.301", "RxnSet.300(" + rxset.ID + ")");
                // With fluid packages present, the first one is the default, and _DefaultFPName
                // overrides it only if it names an existing package; for packages FP-A and FP-B,
                // "FP-B" picks FP-B, while null or "X" picks FP-A.
                if (_BasisManager.FluidPackages.Names != null)
                {
                    fp = _BasisManager.FluidPackages[0] as FluidPackage;
                    if (_DefaultFPName != null && ((string[])(_BasisManager.FluidPackages.Names)).Contains(_DefaultFPName))
                    {
                        fp = _BasisManager.FluidPackages[_DefaultFPName] as FluidPackage;
                    }
                    // The chosen package's name is placed in double quotes inside the message
                    // text.
                    rxnPackageBD.SendBackDoorMessage(":attachTrackedSetToFPkg \"" + fp.name + "\"");
                }
            } while (false);            
        }

    }
}
