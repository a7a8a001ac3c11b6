/*
 * Turns the property lines held by a fluid-packages object into a simplified input file, runs an
 * external converter on it inside a temp folder under the user's Personal folder, then runs a
 * second executable that writes a backup file, which is loaded into the case through a back-door
 * message. All the work runs from the constructor in a fixed order, and each step reads the file
 * the previous one wrote: clear the temp folder, write simple.inp, convert it to
 * Simplified_plus.inp and back that up, then recall Simplified_plus.bkp. The outcome is reported
 * only through ImportSuccesse.
 */
using Aspentech.HYSYS;
using Common;
using HYSYSObjects;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace HYSYSHelper
{
    public class HYSYSActivityPropertyConverter
    {
        /// <summary>
        /// Raw property lines copied from the packages. This is null when no packages were given,
        /// and then the simplified input file is written empty.
        /// </summary>
        private List<string> _StringsForAcitivity;
        private string _TempfolerPath;
        private string _StrOutputFile;
        private bool _HasActivityProperty;
        private string _SimplifiedFileName;

        private Process procAPlusConverter;


        private BasisManager _Manager;

        private bool _HasAspenPlusActivityProperty;

        private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();

        public bool ImportSuccesse { get; set; }

        /// <summary>
        /// When packages is null both flags stay false, so only the temp folder is created and
        /// ImportSuccesse keeps its default of false.
        /// </summary>
        public HYSYSActivityPropertyConverter(BasisManager manager, HYSYSFluidPackages  packages)
        {
            _Manager = manager;
            if (packages != null)
            {
                _StringsForAcitivity = packages.StringsForAspenPlus;
                _HasActivityProperty = packages.HasAspenPlusActivityProperty;
                _HasAspenPlusActivityProperty = packages.IsEOSUsingAspenPlus;
            }
            // The path ends in a backslash because every file name below is appended to it
            // directly.
            _TempfolerPath = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\AspenTech\\Pro2Converter\\Temp\\";

            DirectoryInfo directoryInfo = new DirectoryInfo(_TempfolerPath);
            if(!directoryInfo.Exists)
            {
                directoryInfo.Create();
            }

            if(_HasActivityProperty || _HasAspenPlusActivityProperty)
            {
                // Any exception from these steps is caught and dropped, so the constructor always
                // returns. ImportSuccesse then holds whatever the import step set, or false if
                // that step never ran.
                try
                {
                    DeleteTempFiles();
                    CreateSimplePro2InputFile();
                    CreateAspenPlusBkp();
                    ImportPlusPropToHYSYS();
                }
                catch 
                {
                }
            }
        }

        /// <summary>
        /// Success is judged only by the case holding at least one fluid package after the recall
        /// message, and a missing backup file counts as failure. Because DeleteTempFiles ran first,
        /// a backup found here comes from this run unless an older file could not be deleted.
        /// </summary>
        private void ImportPlusPropToHYSYS()
        {
            BackDoor backDoor = _Manager as BackDoor;
            string strPathAppPlusFile = _TempfolerPath + "Simplified_plus.bkp";
            if (File.Exists(strPathAppPlusFile))
            {
                backDoor.SendBackDoorMessage(":RecallFluidPkg2 \"" + strPathAppPlusFile + "\"");

                if (_Manager.FluidPackages.Count == 0)
                {
                    this.ImportSuccesse = false;
                    DebugPrint.OutputDebugString(DebugLevel.DebugImportantDetailed, WarningLevel.WARNING_IMPORTANT, P2Globalization.GetString("ConvertPropFailed"));
                }
                else
                {
                    this.ImportSuccesse = true;
                }
            }
            else
            {
                this.ImportSuccesse = false;
                DebugPrint.OutputDebugString(DebugLevel.DebugImportantDetailed, WarningLevel.WARNING_IMPORTANT, P2Globalization.GetString("ConvertPropFailed"));
            }
        }


        /// <summary>
        /// Reads the current version name from the default value of the CurVer key, then the asptop
        /// value under that version, and appends the converter's relative path. It returns an empty
        /// string when the CurVer key is missing, and CreateAspenPlusBkp then stops before
        /// launching anything.
        /// </summary>
        private string  GetPlusConverterPath()
        {

            string plusconvertorPath;
              RegistryKey aspenPlusKey;
                    aspenPlusKey = Registry.LocalMachine.OpenSubKey("Software\\Aspentech\\Aspen Plus\\CurVer");
              if (aspenPlusKey != null)
              {
                    string verion;
                    verion = aspenPlusKey.GetValue("").ToString();
                    aspenPlusKey =Registry.LocalMachine.OpenSubKey("Software\\Aspentech\\Aspen Plus\\" + verion + "\\aplus");
                    plusconvertorPath = aspenPlusKey.GetValue("asptop").ToString();
                 }
                    else return string.Empty;

                        plusconvertorPath +="\\Xeq\\atp3.exe";

            return plusconvertorPath;
            
        }

        /// <summary>
        /// If the trimmed text of a line starts with MWAVG, every MWAVG in that line becomes MW.
        /// After that rename, lines starting with ENTH in any letter case are dropped. The
        /// remaining lines are written trimmed, in their original order, as ASCII.
        /// </summary>
        private void CreateSimplePro2InputFile()
        {
            _SimplifiedFileName = _TempfolerPath + "simple.inp";
            if (File.Exists(_SimplifiedFileName))
            {
                File.Delete(_SimplifiedFileName);
            }
            StreamWriter file = new StreamWriter(_SimplifiedFileName, false, Encoding.ASCII);
            if(_StringsForAcitivity != null)
            {
                if (_HasActivityProperty || _HasAspenPlusActivityProperty)
                {
                    foreach (string str in _StringsForAcitivity)
                    {
                        string line = str;
                        if (str.Trim().StartsWith("MWAVG"))
                        {
                            line = str.Replace("MWAVG", "MW");
                        }

                        if(!line.TrimStart().StartsWith("ENTH",  StringComparison.InvariantCultureIgnoreCase))
                        {
                            file.WriteLine(line.Trim());
                        }
                    }
                }
            }

            file.Close();

            StreamReader reader = new StreamReader(_SimplifiedFileName);
            List<string> contents = new List<string>();
            while (!reader.EndOfStream)
            {
                string strLine = reader.ReadLine();
                if(strLine.StartsWith("MWAVG"))
                {
                    strLine = strLine.Replace("MWAVG", "MW");
                }
                contents.Add(strLine);

            }
            reader.Close();
        }

        /// <summary>
        /// Runs the converter with the input, output and error file paths, each quoted, and waits
        /// for it to finish. It then patches the output file and runs a second executable from the
        /// same directory on it with /mmbackup.
        /// </summary>
        private void CreateAspenPlusBkp()
        {
            procAPlusConverter = new Process();
         _StrOutputFile = _TempfolerPath + "Simplified_plus.inp";
            string strErrorFileName = _TempfolerPath +"error.txt";
        string strParameter = string.Format("\"{0}\" \"{1}\" \"{2}\"", _SimplifiedFileName, _StrOutputFile, strErrorFileName);
         string strPlusConvertorPath = GetPlusConverterPath();
            if (string.IsNullOrEmpty(strPlusConvertorPath)) return;
        procAPlusConverter.StartInfo.FileName = "\"" + strPlusConvertorPath + "\"";
        procAPlusConverter.StartInfo.Arguments = strParameter;
        procAPlusConverter.StartInfo.WorkingDirectory = _TempfolerPath;
        procAPlusConverter.StartInfo.CreateNoWindow = false;
        procAPlusConverter.Start();

        // Polls every 50 ms, blocking the calling thread until the converter exits.
        while (!procAPlusConverter.HasExited)
        {
            System.Threading.Thread.Sleep(50);
        }

            StreamReader readerPlus = null;

                        try
                        {
                            readerPlus = new StreamReader(_StrOutputFile);
                            string plusContent = readerPlus.ReadToEnd();
                if (plusContent.Contains("DEXTROSE XYLOSE/"))
                {
                    // The reader is closed here because the writer below reopens the same file to
                    // overwrite it.
                    readerPlus.Close();

                    string[] lines = plusContent.Split('\n');

                    string line = string.Empty;

                    foreach (string currLine in lines)
                    {
                        if (currLine.Contains("DEXTROSE XYLOSE/"))
                        {
                            line = currLine;
                            break;
                        }

                    }
                    // Only the first line that contains the marker is used.
                    if(!string.IsNullOrEmpty(line))
                    {
                         // A replacement happens only when an earlier DEX comes before the marker
                         // on that line. Example: for "DEXTROSE DEXTROSE XYLOSE/", startIndex 0
                         // and endIndex 9 give a length of 24. So "DEXTROSE DEXTROSE XYLOSE"
                         // becomes "D-XYLOSE D-XYLOSE XYLOSE", the slash stays, and Replace
                         // applies this to every occurrence in the whole content.
                         int startIndex = line.IndexOf("DEX");
                         int endIndex = line.IndexOf("DEXTROSE XYLOSE/");
                        if (endIndex > startIndex)
                        {
                            string oldstr = line.Substring(startIndex, endIndex - startIndex + 15);
       
                            plusContent = plusContent.Replace(oldstr, "D-XYLOSE D-XYLOSE XYLOSE");

                            StreamWriter writer = new StreamWriter(_StrOutputFile, false, Encoding.ASCII);
                            writer.Write(plusContent);
                            writer.Flush();
                            writer.Close();
                        }

                    }

                }
            }
                        catch (Exception )
                        {
                            // If reading or patching the output fails, the error is ignored and
                            // the backup step below still runs on whatever output exists.
                            if (readerPlus != null) readerPlus.Close();
                        }


                    // The second executable is looked up in the same directory as the converter.
                    strPlusConvertorPath = Path.GetDirectoryName(strPlusConvertorPath);
                    strPlusConvertorPath += "\\aspen.exe";

                       Process procApushConverter = new Process();
        procApushConverter.StartInfo.FileName = "\"" + strPlusConvertorPath + "\"";
        string strParams =string.Format("\"{0}\" \"/mmbackup\"",_StrOutputFile );
        procApushConverter.StartInfo.Arguments = strParams;
        procApushConverter.StartInfo.WorkingDirectory = Path.GetDirectoryName(_StrOutputFile);
        procApushConverter.StartInfo.CreateNoWindow = false;
        procApushConverter.Start();

        // Blocks in the same way until the backup run exits, so ImportPlusPropToHYSYS only checks
        // for the backup file after this has finished.
        while (!procApushConverter.HasExited)
        {
            System.Threading.Thread.Sleep(50);
        }

        }

        /// <summary>
        /// Removes only the files at the top level of the temp folder and leaves subfolders in
        /// place. A file that cannot be deleted is skipped without notice.
        /// </summary>
        private void DeleteTempFiles()
        {
            if (string.IsNullOrEmpty(_TempfolerPath)) return;
            if (!Directory.Exists(_TempfolerPath)) return;

            foreach (string strFile in Directory.GetFiles(_TempfolerPath))
            {
                try
                {
                    File.Delete(strFile);
                    
                }
                catch
                {
                }
            }
           
        }

    }
}
