/*
 * Creates a recycle operation in a simulation case's flowsheet and connects it to existing
 * streams. The constructor adds the operation under the data's UID, then calls CreateRecycle. That
 * method looks up the first inlet and first outlet stream names after trimming them and attaches
 * each stream it finds through the operation's back door. Errors are logged per stream or for the
 * whole creation, and the back door is released at the end.
 */
using Aspentech.HYSYS;
using Common;
using HYSYSObjects;
using System;

namespace HYSYSHelper
{
    class HYSYSRecycleConverter : HYSYSObjectConverterBase,IDisposable
    {
        private Recycle _Recycle;
        private HYSYSRecycle _Data;

        public void Dispose()
        {
        }

        public HYSYSRecycleConverter(SimulationCase simulationCase, HYSYSRecycle data)
            : base(simulationCase)
        {
            _Data = data;

            try
            {
                // The operation must exist before CreateRecycle runs, because that method reads
                // _Recycle.
                _Recycle = _Flowsheet.Operations["RecycleObject"].Add(data.UID, "RecycleObject") as Recycle;
                CreateRecycle();
            }
            catch (Exception ex)
            {
                DebugPrint.OutputDebugString(DebugLevel.INFO, WarningLevel.LEVEL_DETAIL, data.UID + ": Create Recycle Error: " + ex.Message);
            }
        }

        private void CreateRecycle()
        {
            BackDoor bd = null;

            ProcessStream recycleOutletStream = null;
            ProcessStream recycleInletStream = null;

            try
            {
                bd = _Recycle as BackDoor;

                // Only the first stream on each side is used; an empty list throws here, and the
                // exception reaches the constructor's logging handler.
                recycleOutletStream = GetProcessStream(_Data.OutletStreams[0].Trim());
                recycleInletStream = GetProcessStream(_Data.InletStreams[0].Trim());

                if (recycleInletStream != null)
                {
                    try
                    {
                        bd.SendAttachObject(":Stream.501", recycleInletStream);  //Inlet
                    }
                    catch (Exception)
                    {
                        DebugPrint.OutputDebugString(DebugLevel.INFO, WarningLevel.LEVEL_DETAIL, _Recycle.name + ": Set Inlet Stream Error");
                    }
                }
                if (recycleOutletStream != null)
                {
                    try
                    {
                        bd.SendAttachObject(":Stream.500", recycleOutletStream);//Outlet
                    }
                    catch (Exception)
                    {
                        DebugPrint.OutputDebugString(DebugLevel.INFO, WarningLevel.LEVEL_DETAIL, _Recycle.name + ": Set Outlet Stream Error");
                    }
                }
            }
            catch (System.Runtime.InteropServices.COMException)
            {
            }
            finally
            {
                // Runs whether or not the attachments succeeded.
                CleanResource.ReleaseComObjectHelper(bd, false);
            }
        }
    }
}
