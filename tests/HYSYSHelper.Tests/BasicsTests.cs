/*
 * Checks two small helpers, each on a fresh SimulationCaseClass. One test holds and releases the
 * solver through its flowsheet variable. The others convert recycle data into a Recycle operation
 * joined to material streams, so no flowsheet state carries over between them.
 */
using System.Collections.Generic;
using Aspentech.HYSYS;
using HYSYSHelper;
using HYSYSObjects;
using Xunit;

namespace HYSYSHelper.Tests
{
    public class BasicsTests
    {
        [Fact]
        public void HoldOnSolverSetsTheSolverAttributeAndActivateSolverClearsIt()
        {
            SimulationCaseClass simCase = new SimulationCaseClass();
            // The Variable is fetched once and read after each call, so the test relies on it
            // reflecting the later writes to the solver flag.
            Variable solver = simCase.Flowsheet.GetVariable("SolverObject.400:Attribute.300");

            HYSYSHelperCommonFunctions.HoldOnSolver(simCase.Flowsheet);
            Assert.Equal(1, solver.Number);

            // ActivateSolver takes no flowsheet, so it releases the solver that the preceding
            // HoldOnSolver call put on hold.
            HYSYSHelperCommonFunctions.ActivateSolver();
            Assert.Equal(0, solver.Number);
        }

        [Fact]
        public void RecycleJoinsItsInletAndOutletStreams()
        {
            SimulationCaseClass simCase = new SimulationCaseClass();
            object s5 = simCase.Flowsheet.MaterialStreams.Add("S5", "");
            HYSYSRecycle data = new HYSYSRecycle { UID = "RCY1" };
            data.InletStreams.Add("S5");
            // The padded outlet name checks trimming: the stream found afterwards is named S1 and
            // is stored under the key S1.
            data.OutletStreams.Add(" S1 ");

            new HYSYSRecycleConverter(simCase, data);

            Recycle recycle = simCase.Flowsheet.Operations["RecycleObject"]["RCY1"] as Recycle;
            Assert.NotNull(recycle);
            Assert.Same(s5, recycle.Attached[":Stream.501"]);
            ProcessStream s1 = recycle.Attached[":Stream.500"] as ProcessStream;
            Assert.Equal("S1", s1.name);
            Assert.Same(s1, simCase.Flowsheet.MaterialStreams["S1"]);
            // S5 existed before the conversion, so a count of two shows that the inlet was reused
            // and only S1 was created.
            Assert.Equal(2, simCase.Flowsheet.MaterialStreams.Count);
        }

        [Fact]
        public void RecycleWithoutOutletIsAddedAndConnectsNothing()
        {
            SimulationCaseClass simCase = new SimulationCaseClass();
            HYSYSRecycle data = new HYSYSRecycle { UID = "RCY2" };
            // With only an inlet, nothing is attached and no stream is created, not even S5, as
            // the count of zero below shows.
            data.InletStreams.Add("S5");

            new HYSYSRecycleConverter(simCase, data);

            Recycle recycle = simCase.Flowsheet.Operations["RecycleObject"]["RCY2"] as Recycle;
            Assert.NotNull(recycle);
            Assert.Empty(recycle.Attached);
            Assert.Equal(0, simCase.Flowsheet.MaterialStreams.Count);
        }
    }
}
