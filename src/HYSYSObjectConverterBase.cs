/*
 * Base for converters that build objects in a simulation case. The constructor caches the case,
 * its flowsheet and its basis manager. Protected helpers look up or create material and energy
 * streams by name, remove material streams and find component indexes. Derived converters call
 * these helpers while configuring their operations, so lookups run against the flowsheet captured
 * at construction unless a flowsheet is passed explicitly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aspentech.HYSYS;
using P2Objects;

namespace HYSYSHelper
{
    public class HYSYSObjectConverterBase
    {
        protected SimulationCase _SimCase = null;
        protected Flowsheet _Flowsheet = null;
        protected BasisManager _BasisManager = null;
        /// <summary>
        /// Read from the flowsheet on each access; null when no flowsheet was captured.
        /// </summary>
        protected string[] _FlowStreamNames { get { return _Flowsheet != null ? (string[])_Flowsheet.Streams.Names : null; } }

        public HYSYSObjectConverterBase(SimulationCase simulationCase)
        {
            this._SimCase = simulationCase;
            _BasisManager = simulationCase.BasisManager;
            _Flowsheet = simulationCase.Flowsheet;
        }
        #region Help methods
        //Create/Get a process stream of the specified name in the given flowsheet
        //If this stream is already in the flow sheet, it is directly returned. Otherwise, it is created and returned.
        protected ProcessStream GetProcessStream(Flowsheet flowSheet, string streamName)
        {
            ProcessStream stream = null;
            string[] names = (string[])flowSheet.MaterialStreams.Names;
            // Lookup order: an exact name match is returned as it is. Otherwise, if both name+"+"
            // and name+"-" exist, the "-" stream's fluid package is attached to the "+" stream and
            // the names are checked again. Failing both, a new stream is added. For "S1" with only
            // "S1+" and "S1-" present, that second check decides whether "S1" is fetched or added.
            if(names.Contains(streamName))
            {
                stream = flowSheet.MaterialStreams[streamName] as ProcessStream;
            }
            else if (names.Contains(streamName + "+") && names.Contains(streamName + "-"))
            {
                ProcessStream streamPositive = flowSheet.MaterialStreams[streamName + "+"] as ProcessStream;
                ProcessStream streamNegative = flowSheet.MaterialStreams[streamName + "-"] as ProcessStream;
                // Any failure of this attachment is ignored, so the method still goes on to return
                // a stream.
                try
                {
                    BackDoor backDoorNegative = streamNegative.FluidPackage as BackDoor;
                    ((BackDoor)streamPositive).SendAttachObject(":CompList.300", backDoorNegative);

                }
                catch (Exception) { } //Ignore exception
                // The names are read again after the attachment rather than reusing the earlier
                // array, so the check sees the flowsheet as it stands after that call.
                names = (string[])flowSheet.MaterialStreams.Names;
                if (names.Contains(streamName))
                {
                    stream = flowSheet.MaterialStreams[streamName] as ProcessStream;
                }
                else
                {
                    stream = flowSheet.MaterialStreams.Add(streamName, "") as ProcessStream;
                }
            }
            else
            {
                stream = flowSheet.MaterialStreams.Add(streamName, "") as ProcessStream;
            }
            return stream;
        }

        //Create/Get a process stream of the specified name int current flowsheet
        protected ProcessStream GetProcessStream(string streamName)
        {
            return GetProcessStream(this._Flowsheet, streamName);
        }

        //Create/Get an energy stream of the specified name in a specific flowsheet
        protected ProcessStream GetEnergyStream(Flowsheet flowSheet, string streamName)
        {
            ProcessStream stream = null;
            // An exact, case-sensitive match via Contains returns the existing energy stream;
            // otherwise one is added under that name.
            if (((string[])flowSheet.EnergyStreams.Names).Contains(streamName))
            {
                stream = flowSheet.EnergyStreams[streamName] as ProcessStream;
            }
            else
            {
                stream = flowSheet.EnergyStreams.Add(streamName, "") as ProcessStream;
            }
            return stream;
        }

        //Create/Get an energy stream of the specified name in current flowsheet
        protected ProcessStream GetEnergyStream(string streamName)
        {
            return GetEnergyStream(this._Flowsheet, streamName);
        }

        //Get the component index for a given component name
        protected int GetComponentIndex(string componentName)
        {
            return GetComponentIndex(this._Flowsheet, componentName);
        }

        //Get the component index for a given component name in a specific flowsheet
        protected int GetComponentIndex(Flowsheet flowsheet, string componentName)
        {
            Components comps = flowsheet.FluidPackage.Components;
            bool bContained = false;
            // Returns -1 when no component name matches ignoring case. On a match, the index is
            // fetched with componentName exactly as passed.
            foreach (string name in (System.Collections.IEnumerable)comps.Names)
            {
                if (string.Compare(name, componentName, true) == 0)
                {
                    bContained = true;
                    break;
                }
            }
            if (bContained)
            {
                return comps.get_index(componentName);
            }
            return -1;
        }

        //Remove the a material stream with the specified name
        protected void RemoveStream(string streamName)
        {
            Streams streams = this._Flowsheet.MaterialStreams;
            bool bContained = false;
            // Uses the same case-insensitive test as the component lookup; when no name matches,
            // nothing is removed and the call has no effect.
            foreach (string name in (System.Collections.IEnumerable)streams.Names)
            {
                if (string.Compare(name, streamName, true) == 0)
                {
                    bContained = true;
                    break;
                }
            }
            if (bContained)
            {
                this._Flowsheet.MaterialStreams.Remove(streamName);
            }
        }
        protected int GetHysysCompIndex(string hysysCompName)
        {
            int index = -1;
            // Tries three names in order: the name itself, the name with "*" appended, then the
            // plus-component name from P2Component. The first one present wins, and -1 is returned
            // if none is. For "X" with only "X*" listed, the index of "X*" is returned.
            string[] names = (string[])_SimCase.Flowsheet.FluidPackage.ComponentList.Components.Names;
            if (names.Contains(hysysCompName))
            {
                index = _SimCase.Flowsheet.FluidPackage.ComponentList.Components.get_index(hysysCompName);
            }
            else if (names.Contains(hysysCompName + "*"))
            {
                index = _SimCase.Flowsheet.FluidPackage.ComponentList.Components.get_index(hysysCompName + "*");
            }
            else
            {
                string strPlusCompName = P2Component.GetPlusCompNameFromHYSYS(hysysCompName);
                if (names.Contains(strPlusCompName))
                {
                    index = _SimCase.Flowsheet.FluidPackage.ComponentList.Components.get_index(strPlusCompName);
                }
            }
            return index;
        }
        #endregion
    }
}
