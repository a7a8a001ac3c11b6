using Aspentech.HYSYS;
using System;
using System.Linq;

namespace HYSYSHelper
{
    public partial class HYSYSUtilityConverter
    {
        /// <summary>
        /// The material stream of that name in the flowsheet, added when it is not there yet. The
        /// adders call it on the class, so it is static.
        /// </summary>
        new static ProcessStream GetProcessStream(Flowsheet flowSheet, string streamName)
        {
            if (((string[])flowSheet.MaterialStreams.Names).Contains(streamName))
            {
                return flowSheet.MaterialStreams[streamName] as ProcessStream;
            }
            return flowSheet.MaterialStreams.Add(streamName, "") as ProcessStream;
        }

        /// <summary>
        /// Adds a depressuring utility for each one of the tree, attached to its stream, with the
        /// convert notes appended to its notes. Each utility catches its own errors, as the other
        /// adders do.
        /// </summary>
        void AddDepressuring()
        {
            foreach (var item in _HYSYSTree._PFDObject.HYSYSDerpessureUtilitys)
            {
                try
                {
                    var utility = ((_SimulationCase)_SimCase).UtilityObjects.Add(item.UID, "DepressuringUtilityObject") as DepressuringUtility;
                    var utilityBackDoor = utility as BackDoor;

                    if (!string.IsNullOrEmpty(item.StreamName))
                    {
                        var stream = HYSYSUtilityConverter.GetProcessStream(_FlowSheet, item.StreamName);
                        if (stream != null)
                        {
                            utility.AttachedStream = stream;
                        }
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
    }
}
