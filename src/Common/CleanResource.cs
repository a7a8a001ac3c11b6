using System.Runtime.InteropServices;

namespace Common
{
    /// <summary>
    /// Releases the references held on the simulator's COM objects.
    /// </summary>
    public static class CleanResource
    {
        /// <summary>
        /// Releases a COM reference; anything that is not a COM object is left alone.
        /// </summary>
        /// <param name="obj">the object</param>
        /// <param name="isGC">release every reference, not only this one</param>
        public static void ReleaseComObjectHelper(object obj, bool isGC = false)
        {
            if (obj != null && Marshal.IsComObject(obj))
            {
                if (isGC)
                {
                    Marshal.FinalReleaseComObject(obj);
                }
                else
                {
                    Marshal.ReleaseComObject(obj);
                }
            }
        }
    }
}
