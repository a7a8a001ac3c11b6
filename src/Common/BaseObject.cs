using System.IO;

namespace Common
{
    /// <summary>
    /// Where the library runs from.
    /// </summary>
    public static class BaseObject
    {
        /// <summary>
        /// Get the folder of the library, beside which its helper programs (dotear.exe) are
        /// </summary>
        public static string ApplicationFolder
        {
            get
            {
                return Path.GetDirectoryName(typeof(BaseObject).Assembly.Location);
            }
        }
    }
}
