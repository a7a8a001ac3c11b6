using System;
using System.IO;

namespace Common
{
    /// <summary>
    /// Where the library runs from.
    /// </summary>
    public static class BaseObject
    {
        /// <summary>
        /// Get the folder of the library, beside which its helper programs (dotear.exe) are; the
        /// folder it was loaded from, also when the host runs a shadow copy of it
        /// </summary>
        public static string ApplicationFolder
        {
            get
            {
                return Path.GetDirectoryName(new Uri(typeof(BaseObject).Assembly.CodeBase).LocalPath);
            }
        }
    }
}
