
/*
 * For every stream that names a reference stream, the loop finds that reference among the PFD
 * streams and checks that both share a source. It looks both up in the case and adds a balance
 * operation from the reference to the copy. Where the copy has no temperature or pressure of its
 * own, it also adds a set operation tying that variable to the reference's.
 */
using Common;
using HYSYSObjects;
using HYSYS = Aspentech.HYSYS;

namespace HYSYSHelper
{
    public partial class HYSYSHelper
    {
        /// <summary>
        /// Balance reference mode: each stream that copies another gets its composition from the
        /// reference through a balance operation, and the temperature and pressure that it does
        /// not give itself through set operations on the reference. A reference whose source
        /// differs from the stream's source is reported and left out, as in the multi-stream mode.
        /// </summary>
        private void SetRefStreamUsingBalanceAndSet()
        {
            foreach (HYSYSStream pStream in _HYSYSTree._PFDObject.Streams)
            {
                if (string.IsNullOrEmpty(pStream.RefStream))
                {
                    continue;
                }
                HYSYSStream refStream = null;
                // This is a linear search, so when two streams share a name the first one in the
                // list is taken.
                foreach (HYSYSStream stm in _HYSYSTree._PFDObject.Streams)
                {
                    if (stm.Stream == pStream.RefStream)
                    {
                        refStream = stm;
                        break;
                    }
                }
                // A reference name that matches no stream is skipped without a message, unlike the
                // source mismatch below.
                if (refStream == null)
                {
                    continue;
                }
                // The check runs only when the copying stream has a source; a stream with no
                // source accepts any reference, while a reference without a source fails against a
                // stream that has one.
                if (pStream.Source != null && (refStream.Source == null || refStream.Source.UID != pStream.Source.UID))
                {
                    DebugPrint.OutputDebugString(DebugLevel.Error, WarningLevel.Warning, string.Format(P2Globalization.GetString("Helper_RefStreamNotConverted"), pStream.Stream, pStream.RefStream, pStream.Source.UID));
                    continue;
                }

                HYSYS.ProcessStream targetStream = GetProcessStream(_FlowSheet, pStream.Stream);
                HYSYS.ProcessStream sourceStream = GetProcessStream(_FlowSheet, refStream.Stream);
                // Either stream missing from the case skips this pair before any operation is
                // added.
                if (targetStream == null || sourceStream == null)
                {
                    continue;
                }

                HYSYS.BackDoor balance = _FlowSheet.Operations.Add(NameHelper.CreateName(false, "Ref_Balance"), "BalanceOp") as HYSYS.BackDoor;
                balance.SendAttachObject(":Stream.501.0", sourceStream);
                balance.SendAttachObject(":Stream.500", targetStream);

                // A null Temp means the stream gives no temperature, so the set operation copies
                // the reference's temperature one to one (multiplier 1.0).
                if (pStream.Temp == null)
                {
                    HYSYS.SetOp setTemp = _FlowSheet.get_Operations("SetOpObject").Add("Set_" + pStream.Stream + "_Temp", "SetOpObject") as HYSYS.SetOp;
                    setTemp.TargetVariable = targetStream.Temperature;
                    (setTemp as HYSYS.BackDoor).SendAttachObject(":FlowSheetObject.501", sourceStream);
                    setTemp.MultiplierValue = 1.0;
                }
                if (pStream.Pressure == null)
                {
                    HYSYS.SetOp setPres = _FlowSheet.get_Operations("SetOpObject").Add("Set_" + pStream.Stream + "_Pres", "SetOpObject") as HYSYS.SetOp;
                    setPres.TargetVariable = targetStream.Pressure;
                    (setPres as HYSYS.BackDoor).SendAttachObject(":FlowSheetObject.501", sourceStream);
                    setPres.MultiplierValue = 1.0;
                }
            }
        }
    }
}
