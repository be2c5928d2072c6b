/*
 * Gathers helpers used across the program: running an external program and capturing its output,
 * launching cmd.exe without waiting for it, reformatting a compact timestamp, cutting a value out
 * of command output, escaping characters for XML text, and small checks on dates and integers. The
 * methods keep no state between calls, so they can be called in any order.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Management;

namespace MelneVia
{
    class Global_Class
    {
        WriteToDebug writeDebug = new WriteToDebug();

        public Global_Class()
        {

        }

        public void printConsole(string printState)
        {
            Console.WriteLine(printState);
        }

        public string returnDosCommand(string DOScommand, string DOSargs)
        {
            Process myCmd = new Process();
            myCmd.StartInfo.UseShellExecute = false;
            myCmd.StartInfo.CreateNoWindow = true;
            myCmd.StartInfo.RedirectStandardOutput = true;
            myCmd.StartInfo.FileName = DOScommand;
            myCmd.StartInfo.Arguments = DOSargs;

            myCmd.Start();
            // Output is read to the end before WaitForExit, because waiting first could block
            // forever once the child fills the redirected pipe; only standard output is captured,
            // not standard error.
            string stdOut = myCmd.StandardOutput.ReadToEnd();

            myCmd.WaitForExit();



            return stdOut;
        }

        public string formatLastLoginDate(string loginDate)
        {
            string retDate = "";
            try
            {
                // Expects a yyyyMMddHHmmss prefix and rearranges it to MM/dd/yyyy HH:mm:ss;
                // characters after the fourteenth are ignored.
                retDate = loginDate.Substring(4, 2) + @"/" + loginDate.Substring(6, 2) + @"/" + loginDate.Substring(0, 4)
                        + " " + loginDate.Substring(8, 2) + ":" + loginDate.Substring(10, 2) + ":" + loginDate.Substring(12, 2);
            }
            catch
            {
                // A null input or one shorter than fourteen characters makes Substring throw, so
                // the method returns an empty string instead.
                retDate = "";
            }

            return retDate;

        }

        public void writeHeader()
        {
            Console.WriteLine(@"=============================================================");
            Console.WriteLine("Corvane:\t\tNetwork Scanner");
            Console.WriteLine("Developers:\t\tAlex Rowan, Sam Teller");
            Console.WriteLine("\n=============================================================");
        }

        public string returnCleanData(string fullLengthOfData, string dataExtract)
        {
            string retSubString = "";

            // Takes 50 characters starting one past the end of the marker, skipping a separator
            // such as a space; for "Name: Foo\r\n..." and marker "Name:", reading starts at "Foo".
            // Fewer than 50 remaining characters make Substring throw.
            retSubString = fullLengthOfData.Substring(fullLengthOfData.IndexOf(dataExtract) + dataExtract.Length + 1, 50);
            retSubString = retSubString.Trim();
            // Cuts at the first newline and also drops the character before it, the "\r" of a
            // CRLF, so "Foo\r\nBar" yields "Foo"; with no newline the length is -2 and Substring
            // throws.
            retSubString = retSubString.Substring(0, retSubString.IndexOf("\n") - 1);
            return retSubString;
        }

        public string replaceXmlChars(string xmlChars)
        {
            string retStr = xmlChars;
            // "&" and "#" go first, so that the "&" and "#" of the entities written after them stay.
            retStr = retStr.Replace("&", " AND ");
            retStr = retStr.Replace("#", "&#35;");
            retStr = retStr.Replace("\\", "&#92;");
            retStr = retStr.Replace("/", "&#47;");
            retStr = retStr.Replace("<", "&#60;");
            retStr = retStr.Replace(">", "&#62;");
            retStr = retStr.Replace("$", "&#36;");
            retStr = retStr.Replace("%", "&#37;");

            return retStr;
        }

        public bool cmdLineProcess(string cmdArgs)
        {
            try
            {
                Process cmdProcess = new Process();
                cmdProcess.StartInfo.UseShellExecute = false;
                cmdProcess.StartInfo.FileName = "cmd.exe";
                cmdProcess.StartInfo.Arguments = cmdArgs;
                cmdProcess.StartInfo.CreateNoWindow = true;
                cmdProcess.StartInfo.RedirectStandardInput = true;
                cmdProcess.StartInfo.RedirectStandardError = true;
                cmdProcess.StartInfo.RedirectStandardOutput = true;
                cmdProcess.Start();
                // Close releases the process handle without waiting, so the command keeps running
                // on its own.
                cmdProcess.Close();

                // True only means cmd.exe started, not that the command succeeded.
                return true;
            }
            catch
            {
                return false;
            }
        }

        public double subtractDays(DateTime inputDate)
        {
            DateTime old = inputDate;
            DateTime newer = DateTime.Now;
            TimeSpan diff = newer - old;
            // Positive and fractional for past dates, so a date twelve hours ago gives about 0.5;
            // future dates give negative values.
            return diff.TotalDays;
        }
        public bool isNumeric(string valToCompare)
        {
            int retInt;
            // Only whole numbers in the Int32 range pass, so "1.5" or an eleven-digit value
            // returns false.
            return int.TryParse(valToCompare, out retInt);
        }

    }
}
