/*
 * Runs a roughly 200-second countdown on a BackgroundWorker, printing and logging each elapsed
 * second, and when it ends tries to kill the process held in scriptProc. The timer fields are
 * shared with the worker's delegates. Also builds the HotFixInfo XML fragment returned as the
 * remote score.
 */
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;

///<summary>
///Check Hotfixes between (local running or Push type)- Scoring
///</summary>
namespace MelneVia
{
    class HotFix_Compare
    {
        RegistryReadWrite regReadWrite = new RegistryReadWrite();

        Process scriptProc = new Process();
        BackgroundWorker bw = new BackgroundWorker();
        WriteToDebug writeDebug = new WriteToDebug();

        public void timer()
        {
            bw.WorkerReportsProgress = true;
            bw.DoWork += new DoWorkEventHandler(
            delegate(object o, DoWorkEventArgs args)
            {
                BackgroundWorker b = o as BackgroundWorker;

                // Do the long running work here
                timerCount = 1;
                while (timerCount <= goUntilTimer)
                {
                    b.ReportProgress(timerCount);
                    // One tick per second, so the worker finishes after about goUntilTimer
                    // seconds.
                    Thread.Sleep(1000);
                    timerCount++;
                }
            }
            );

            bw.ProgressChanged += new ProgressChangedEventHandler(
            delegate(object o, ProgressChangedEventArgs args)
            {
                // ProgressPercentage carries the elapsed second count here, not a percentage, so
                // messages read like "5... (of 200) Completed".
                Console.WriteLine(string.Format("{0}... (of " + goUntilTimer.ToString() + ") Completed", args.ProgressPercentage));
                writeDebug.writeToDebug(string.Format("{0}... (of " + goUntilTimer.ToString() + ") Completed", args.ProgressPercentage));
            }
            );

            #region SecEndModTimer
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(
            delegate(object o, RunWorkerCompletedEventArgs args)
            {
                Console.WriteLine("Timer expired");

                Console.WriteLine("KB Killed!");
                try
                {
                    // Kill throws if the process has exited or has no associated process; the
                    // catch reports this as already finished.
                    scriptProc.Kill();
                }
                catch
                {
                    Console.WriteLine("Process already done, no need to kill.");
                }
            }
            );
            #endregion

            bw.RunWorkerAsync(); //Starts the background work


        }
        int timerCount = 1;
        int goUntilTimer = 200;

        public string HotFix_Score_Local()
        {

            return "";
        }

        ///<summary>
        ///Used to check patch score remote type
        ///</summary>
        public string HotFix_Score_Remote(String pushHostName, String userNameToUseFromCfg, String passWordToUseFromCfg)
        {
            string retHotFixCount = "";

            //Update retStr
            retHotFixCount += "\t<HotFixInfo>\r\n";


            retHotFixCount += "\t</HotFixInfo>\r\n";


            return retHotFixCount;
        }
    }
}
