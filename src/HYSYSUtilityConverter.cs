/*
 * Builds HYSYS utility objects (phase envelopes, hydrate utilities and property tables) in a
 * simulation case from the items held in the converted tree's PFD object. The constructor stores
 * the tree and flowsheet, then runs the whole sequence at once. The first step fills in missing
 * temperature and pressure ranges on H-curve property table items from their stream data, or
 * queues notes for the user; the later steps create the utilities. For each item, the code adds a
 * utility by UID, attaches a stream when one is found, writes keyed internal variables through the
 * BackDoor interface, and appends the item's convert notes to the utility's notes text. Errors are
 * swallowed per item, so one bad item does not stop the rest.
 */
using Aspentech.HYSYS;
using Common;
using HYSYSObjects;
using P2Objects;
using P2DataMapResult;
using System;
using System.Linq;

namespace HYSYSHelper
{
    public partial class HYSYSUtilityConverter : HYSYSObjectConverterBase
    {
        /// <summary>
        /// Source of every item read through _PFDObject; set once in the constructor and only read
        /// afterwards.
        /// </summary>
        HYSYSTree _HYSYSTree;
        /// <summary>
        /// Flowsheet of the case, used to look up process streams by name for attachment.
        /// </summary>
        Flowsheet _FlowSheet;

        /// <summary>
        /// All conversion happens during construction, so creating the object is what adds the
        /// utilities to the case.
        /// </summary>
        public HYSYSUtilityConverter(SimulationCase simulationCase, HYSYSTree hyHYSYSTree)
            : base(simulationCase)
        {
            _HYSYSTree = hyHYSYSTree;
            // The cast to _SimulationCase is needed to reach Flowsheet; it must be set before
            // AddUtilities runs, because stream lookups read it.
            _FlowSheet = ((_SimulationCase)simulationCase).Flowsheet;

            AddUtilities();
        }

        /// <summary>
        /// The order matters: PreHandlePropertyTableData writes TEMPERATUREs, PRESSUREs, TEMP,
        /// PRESSURE and ConvertNotes on property table items, and AddPropertyTable reads them
        /// afterwards. The empty catch means an exception escaping one step skips every step after
        /// it.
        /// </summary>
        void AddUtilities()
        {
            try
            {
                PreHandlePropertyTableData();
                AddPhaseEnvelop();
                AddHydrate();
                AddPropertyTable();
                AddDepressuring();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds one envelope utility per phase envelope item; its per-item catch lets the loop go
        /// on after a failed item.
        /// </summary>
        void AddPhaseEnvelop()
        {
            foreach (var item in _HYSYSTree._PFDObject.HYSYSPhaseEnvelopes)
            {
                try
                {
                    // The type string picks the utility kind. The same object is then used both as
                    // an EnvelopeUtility, for the stream, and as a BackDoor, for keyed variables.
                    var utility = ((_SimulationCase)_SimCase).UtilityObjects.Add(item.UID, "EnvelopeUtilityObject") as EnvelopeUtility;
                    var utilityBackDoor = utility as BackDoor;

                    // A stream is attached only when a name is given and the lookup finds it;
                    // otherwise the utility is left without one.
                    if (!string.IsNullOrEmpty(item.StreamName))
                    {
                        var stream = HYSYSUtilityConverter.GetProcessStream(_FlowSheet, item.StreamName);
                        if (stream != null)
                        {
                            utility.AttachedStream = stream;
                        }
                    }

                    (utilityBackDoor.get_BackDoorVariable(":Boolean.541").Variable as InternalRealVariable).Value = 1;

                    // The point count is written only above 100. For example, 80 leaves the
                    // utility's own setting in place, while 150 writes 150.
                    if (item.Points > 100)
                    {
                        (utilityBackDoor.get_BackDoorVariable(":Index.551").Variable as InternalRealVariable).Value = item.Points;
                    }

                    (utilityBackDoor.get_BackDoorVariable(":Boolean.500").Variable as InternalRealVariable).Value = 1;

                    // Each note is appended after the existing text, followed by a newline; an
                    // empty text plus notes "a" and "b" becomes "a\nb\n".
                    var notes = utilityBackDoor.get_BackDoorTextVariable(":Notes.400").Variable as InternalTextVariable;

                    foreach (var note in item.ConvertNotes)
                    {
                        notes.Value = notes.Value + note + "\n";
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Adds one hydrate utility per item, with the same stream attachment and note handling as
        /// the envelope path.
        /// </summary>
        void AddHydrate()
        {
            foreach (var item in _HYSYSTree._PFDObject.HYSYSHydrateUtilitys)
            {
                try
                {
                    var utility = ((_SimulationCase)_SimCase).UtilityObjects.Add(item.UID, "HydrateUtilityObject") as HydrateUtility;
                    var utilityBackDoor = utility as BackDoor;

                    if (!string.IsNullOrEmpty(item.StreamName))
                    {
                        var stream = HYSYSUtilityConverter.GetProcessStream(_FlowSheet, item.StreamName);
                        if (stream != null)
                        {
                            utility.AttachedStream = stream;
                        }
                    }

                    // Only when an initial pressure is given is Index.503 set to 3, and only then
                    // is the pressure written with its own unit; without one, both keys keep their
                    // defaults.
                    if (item.InitPressure != null)
                    {
                        (utilityBackDoor.get_BackDoorVariable(":Index.503").Variable as InternalRealVariable).Value = 3;
                        (utilityBackDoor.get_BackDoorVariable(":Pressure.535").Variable as InternalRealVariable).SetValue(item.InitPressure.Value, item.InitPressure.Unit);
                    }

                    var notes = utilityBackDoor.get_BackDoorTextVariable(":Notes.400").Variable as InternalTextVariable;

                    foreach (var note in item.ConvertNotes)
                    {
                        notes.Value = notes.Value + note + "\n";
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Resolves a component name against the case's component list. It tries the exact name,
        /// then the name with "*" appended, then the plus-component name from P2Component. It
        /// returns an empty string when none match. For example, with "C7" absent and "C7*"
        /// present, it returns "C7*".
        /// </summary>
        private string GetHYSYSYCaseCompName(string hysysCompName)
        {
            string hysysCase = string.Empty;

            // Names is cast to string[] so that LINQ Contains can test membership.
            string[] compCollection = (string[])_SimCase.Flowsheet.FluidPackage.ComponentList.Components.Names;

            if (compCollection.Contains(hysysCompName))
            {
                hysysCase = hysysCompName;
            }
            else if (compCollection.Contains(hysysCompName + "*"))
            {
                hysysCase = hysysCompName + "*";
            }
            else
            {
                string lngPlusName = P2Component.GetPlusCompNameFromHYSYS(hysysCompName);

                if (compCollection.Contains(lngPlusName))
                {
                    hysysCase = lngPlusName;
                }
            }

            return hysysCase;
        }

        /// <summary>
        /// Each item can yield up to two property tables: one when Kvalue is set and one when
        /// IsHCurve is set. An item with both flags goes through both blocks.
        /// </summary>
        void AddPropertyTable()
        {
            foreach (var item in _HYSYSTree._PFDObject.HYSYSPropertyTableUtilitys)
            {
                try
                {
                    if (item.Kvalue)
                    {
                        var utility = _SimCase.UtilityObjects.Add(item.UID, "PropertyTableObject") as PropertyTable;
                        var utilityBackDoor = utility as BackDoor;

                        // The K-value table is attached to the first material stream in the
                        // flowsheet, not to a stream named by the item.
                        var stream = _FlowSheet.MaterialStreams[0] as ProcessStream;
                        if (stream != null)
                        {
                            utility.AttachedStream = stream;
                        }

                        // PRESSURE takes precedence over TEMP. With pressure fixed, the second
                        // variable gets a fixed 0 to 200 C range; with temperature fixed, it gets
                        // 100 to 1000 kPa. When neither is set, these variables keep their
                        // defaults.
                        if(item.PRESSURE != null) //Pressure couse
                        {
                            (utilityBackDoor.get_BackDoorVariable(":Enum.500").Variable as InternalRealVariable).Value = 2;
                            (utilityBackDoor.get_BackDoorVariable(":Selection.502").Variable as InternalRealVariable).Value = 0;
                            (utilityBackDoor.get_BackDoorVariable(":ExtraData.506.0").Variable as InternalRealVariable).SetValue(item.PRESSURE.Value, item.PRESSURE.Unit);

                            (utilityBackDoor.get_BackDoorVariable(":Enum.501").Variable as InternalRealVariable).Value = 1;
                            (utilityBackDoor.get_BackDoorVariable(":ExtraData.501").Variable as InternalRealVariable).SetValue(0, "C");
                            (utilityBackDoor.get_BackDoorVariable(":ExtraData.503").Variable as InternalRealVariable).SetValue(200, "C");
                        }
                        else if(item.TEMP != null)
                        {
                            (utilityBackDoor.get_BackDoorVariable(":Enum.500").Variable as InternalRealVariable).Value = 1;
                            (utilityBackDoor.get_BackDoorVariable(":Selection.502").Variable as InternalRealVariable).Value = 0;
                            (utilityBackDoor.get_BackDoorVariable(":ExtraData.506.0").Variable as InternalRealVariable).SetValue(item.TEMP.Value, item.TEMP.Unit);

                            (utilityBackDoor.get_BackDoorVariable(":Enum.501").Variable as InternalRealVariable).Value = 2;
                            (utilityBackDoor.get_BackDoorVariable(":ExtraData.501").Variable as InternalRealVariable).SetValue(100, "kPa");
                            (utilityBackDoor.get_BackDoorVariable(":ExtraData.503").Variable as InternalRealVariable).SetValue(1000, "kPa");
                        }

                        // COMPi and COMPj are each added as a K-value dependent property only if
                        // their names resolve. For index 2 and name "Methane", the command is
                        // "AddNewDepProp KValue.501.2(Methane) Comp K Value - Mixed Liquid
                        // (Methane)".
                        var compIndex = GetHysysCompIndex(item.COMPi);
                        var hysysCompName = GetHYSYSYCaseCompName(item.COMPi);
                        if (!string.IsNullOrEmpty(hysysCompName))
                        {
                            string cmd = string.Format("AddNewDepProp KValue.501.{0}({1}) Comp K Value - Mixed Liquid ({1})", compIndex, hysysCompName);
                            utilityBackDoor.SendBackDoorMessage(cmd);
                        }

                        compIndex = GetHysysCompIndex(item.COMPj);
                        hysysCompName = GetHYSYSYCaseCompName(item.COMPj);
                        if (!string.IsNullOrEmpty(hysysCompName))
                        {
                            string cmd = string.Format("AddNewDepProp KValue.501.{0}({1}) Comp K Value - Mixed Liquid ({1})", compIndex, hysysCompName);
                            utilityBackDoor.SendBackDoorMessage(cmd);
                        }

                        // The table is executed only after the dependent properties are added, so
                        // the run includes them.
                        utilityBackDoor.SendBackDoorMessage("ExecutePropertyTable");

                        var notes = utilityBackDoor.get_BackDoorTextVariable(":Notes.400").Variable as InternalTextVariable;

                        foreach (var note in item.ConvertNotes)
                        {
                            notes.Value = notes.Value + note + "\n";
                        }
                    }

                    // The H-curve table is attached to the stream looked up by the item's StreamID
                    // through the base class helper.
                    if (item.IsHCurve)
                    {
                        var utility = _SimCase.UtilityObjects.Add(item.UID, "PropertyTableObject") as PropertyTable;
                        var utilityBackDoor = utility as BackDoor;

                        var stream = GetProcessStream(item.StreamID);
                        if (stream != null)
                        {
                            utility.AttachedStream = stream;
                        }

                        InternalRealVariable variable;
                        // This branch is used when neither dew/bubble flag is set: Enum.500
                        // becomes 2 here, and 0 in the other branch.
                        if (!item.IsDewBubP && !item.IsDewBubT)
                        {
                            variable = ((BackDoor)utilityBackDoor).get_BackDoorVariable(":Enum.500").Variable as InternalRealVariable;

                            variable.Value = 2;

                            variable = utilityBackDoor.get_BackDoorVariable(":Selection.502").Variable as InternalRealVariable;

                            // Selection.502 becomes 1 when at least two pressure bounds exist;
                            // only the first two values are used. It also becomes 1 when DP is
                            // positive without bounds. Otherwise it becomes 0, and a single
                            // PRESSURE, possibly copied from the stream during pre-handling, goes
                            // to ExtraData.506.0.
                            if (item.PRESSUREs != null && item.PRESSUREs.Values.Length >= 2)
                            {
                                variable.Value = 1;

                                variable = utilityBackDoor.get_BackDoorVariable(":ExtraData.500").Variable as InternalRealVariable;
                                variable.SetValue(item.PRESSUREs.Values[0], item.PRESSUREs.Unit);

                                variable = utilityBackDoor.get_BackDoorVariable(":ExtraData.502").Variable as InternalRealVariable;
                                variable.SetValue(item.PRESSUREs.Values[1], item.PRESSUREs.Unit);
                            }
                            else if(item.DP != null && item.DP.Value > 0)
                            {
                                variable.Value = 1;
                            }
                            else
                            {
                                variable.Value = 0;

                                if (item.PRESSURE != null)
                                {
                                    variable = utilityBackDoor.get_BackDoorVariable(":ExtraData.506.0").Variable as InternalRealVariable;
                                    variable.SetValue(item.PRESSURE.Value, item.PRESSURE.Unit);
                                }
                            }

                            variable = utilityBackDoor.get_BackDoorVariable(":Enum.501").Variable as InternalRealVariable;

                            variable.Value = 1;

                            // Temperature bounds are written only when two or more values exist;
                            // otherwise ExtraData.501 and 503 keep their defaults.
                            if (item.TEMPERATUREs != null && item.TEMPERATUREs.Values.Length >= 2)
                            {
                                variable = utilityBackDoor.get_BackDoorVariable(":ExtraData.501").Variable as InternalRealVariable;
                                variable.SetValue(item.TEMPERATUREs.Values[0], item.TEMPERATUREs.Unit);

                                variable = utilityBackDoor.get_BackDoorVariable(":ExtraData.503").Variable as InternalRealVariable;
                                variable.SetValue(item.TEMPERATUREs.Values[1], item.TEMPERATUREs.Unit);
                            }
                        }
                        else
                        {
                            // In the dew/bubble branch, the vapour fraction is written as a plain
                            // value with no unit.
                            variable = ((BackDoor)utilityBackDoor).get_BackDoorVariable(":Enum.500").Variable as InternalRealVariable;

                            variable.Value = 0;

                            variable = utilityBackDoor.get_BackDoorVariable(":Selection.502").Variable as InternalRealVariable;
                            variable.Value = 0;

                            if (item.VaporFraction != null)
                            {
                                variable = utilityBackDoor.get_BackDoorVariable(":ExtraData.506.0").Variable as InternalRealVariable;
                                variable.Value = item.VaporFraction.Value;
                            }

                            // IsDewBubP is tested first, so an item with both flags takes this
                            // path. Enum.501 becomes 1 with temperature bounds, while the
                            // IsDewBubT path sets 2 with pressure bounds.
                            if (item.IsDewBubP)
                            {
                                variable = utilityBackDoor.get_BackDoorVariable(":Enum.501").Variable as InternalRealVariable;
                                variable.Value = 1;

                                if (item.TEMPERATUREs != null && item.TEMPERATUREs.Values.Length >= 2)
                                {
                                    variable = utilityBackDoor.get_BackDoorVariable(":ExtraData.501").Variable as InternalRealVariable;
                                    variable.SetValue(item.TEMPERATUREs.Values[0], item.TEMPERATUREs.Unit);

                                    variable = utilityBackDoor.get_BackDoorVariable(":ExtraData.503").Variable as InternalRealVariable;
                                    variable.SetValue(item.TEMPERATUREs.Values[1], item.TEMPERATUREs.Unit);
                                }
                            }
                            else if (item.IsDewBubT)
                            {
                                variable = utilityBackDoor.get_BackDoorVariable(":Enum.501").Variable as InternalRealVariable;
                                variable.Value = 2;

                                if (item.PRESSUREs != null && item.PRESSUREs.Values.Length >= 2)
                                {
                                    variable = utilityBackDoor.get_BackDoorVariable(":ExtraData.501").Variable as InternalRealVariable;
                                    variable.SetValue(item.PRESSUREs.Values[0], item.PRESSUREs.Unit);

                                    variable = utilityBackDoor.get_BackDoorVariable(":ExtraData.503").Variable as InternalRealVariable;
                                    variable.SetValue(item.PRESSUREs.Values[1], item.PRESSUREs.Unit);
                                }
                            }
                        }

                        // Heat flow is added as a dependent property in both branches before
                        // execution.
                        string cmd = string.Format("AddNewDepProp HeatFlow Heat Flow");
                        utilityBackDoor.SendBackDoorMessage(cmd);

                        // The same point count goes to both ExtraData.504.0 and 505.0; a zero or
                        // negative count leaves both untouched.
                        if (item.Points > 0)
                        {
                            variable = utilityBackDoor.get_BackDoorVariable(":ExtraData.504.0").Variable as InternalRealVariable;
                            variable.Value = item.Points;

                            variable = utilityBackDoor.get_BackDoorVariable(":ExtraData.505.0").Variable as InternalRealVariable;
                            variable.Value = item.Points;
                        }

                        utilityBackDoor.SendBackDoorMessage("ExecutePropertyTable");

                        var notes = utilityBackDoor.get_BackDoorTextVariable(":Notes.400").Variable as InternalTextVariable;

                        foreach (var note in item.ConvertNotes)
                        {
                            notes.Value = notes.Value + note + "\n";
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Fills missing ranges only on H-curve items whose StreamID resolves through
        /// HYSYSStream.GetStreamByName, and only when the item has no range values of its own.
        /// </summary>
        void PreHandlePropertyTableData()
        {
            foreach (var item in _HYSYSTree._PFDObject.HYSYSPropertyTableUtilitys)
            {
                try
                {
                    if (!item.IsHCurve) { continue; }

                    var stream = HYSYSStream.GetStreamByName(item.StreamID);
                    if (stream == null) { continue; }

                    if (item.TEMPERATUREs == null || item.TEMPERATUREs.Values.Length == 0)
                    {
                        // The stream temperature is converted into DT's unit, and the range spans
                        // Points-1 steps. For example, Temp 20, DT 5 and Points 11 give [20,
                        // 5*10+20] = [20, 70].
                        if (item.DT != null && item.DT.Value != 0 && stream.Temp != null && stream.Temp.Value != 0 && item.Points > 1)
                        {
                            var dt = item.DT;
                            var tIn = HYSYSUOMMap.GetConvertedValue(UnitClassEnum.TEMPERATURE, stream.Temp, dt.Unit);
                            item.TEMPERATUREs = new DoubleValues();
                            item.TEMPERATUREs.Unit = dt.Unit;
                            item.TEMPERATUREs.Values = new double[2] { tIn.Value, dt.Value * (item.Points - 1) + tIn.Value };
                        }
                        else if (item.DT != null && item.DT.Value != 0 && item.Points > 0)
                        {
                            string note = string.Format("Stream {0} Temperature is empty, Please enter Temperature Lower & Upper Bound  in Design->Connection->Independent Variables after the stream converged.", stream.Stream);
                            item.ConvertNotes.Add(note);
                        }
                        else if (item.DT != null && item.DT.Value == 0 && stream.Temp == null)
                        {
                            string note = string.Format("Stream {0} Temperature is empty, Please enter Temperature  in Design->Connection->Independent Variables after the stream converged.", stream.Stream);
                            item.ConvertNotes.Add(note);
                        }
                        else if (item.DT != null && item.DT.Value == 0 && stream.Temp != null)
                        {
                            item.TEMP = stream.Temp;
                        }
                    }

                    if (item.PRESSUREs == null || item.PRESSUREs.Values.Length == 0)
                    {
                        if (item.DP != null && item.DP.Value != 0 && stream.Pressure != null && stream.Pressure.Value != 0 && item.Points > 1)
                        {
                            // Both the pressure drop and the stream pressure are converted to
                            // their default units, and the range takes its unit from the converted
                            // drop. For example, pIn 500, dp 10 and Points 6 give [500, 550].
                            var dp = HYSYSUOMMap.GetConvertedValueToDefaultKey(UnitClassEnum.PRESSUREDROP, item.DP);
                            var pIn = HYSYSUOMMap.GetConvertedValueToDefaultKey(UnitClassEnum.PRESSURE, stream.Pressure);
                            item.PRESSUREs = new DoubleValues();
                            item.PRESSUREs.Unit = dp.Unit;
                            item.PRESSUREs.Values = new double[2] { pIn.Value, dp.Value * (item.Points - 1) + pIn.Value };
                        }
                        else if (item.DP != null && item.DP.Value != 0 && item.Points > 0)
                        {
                            string note = string.Format("Stream {0} Pressure is empty, Please enter Pressure Lower & Upper Bound in Design->Connection->Independent Variables  after the stream converged.", stream.Stream);
                            item.ConvertNotes.Add(note);
                        }
                        else if (item.DP != null && item.DP.Value == 0 && stream.Pressure == null)
                        {
                            string note = string.Format("Stream {0} Pressure is empty, Please enter Pressure in Design->Connection->Independent Variables  after the stream converged.", stream.Stream);
                            item.ConvertNotes.Add(note);
                        }
                        else if (item.DP != null && item.DP.Value == 0 && stream.Pressure != null)
                        {
                            // The copied pressure is what the H-curve branch writes to
                            // ExtraData.506.0 when no bounds and no positive DP exist.
                            item.PRESSURE = stream.Pressure;
                        }
                    }
                }
                catch
                {
                }
            }
        }
    }
}
