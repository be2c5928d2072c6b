using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MelneVia;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Security.Tests
{
    /// <summary>
    /// Install folder copies and closing of the modal boxes the program shows.
    /// </summary>
    static class TestSupport
    {
        /// <summary>
        /// Copies the shipped install folder's Settings (without the nodes a run recorded) to a new
        /// temporary install folder with an empty Reports, and points MSP_LOG at it.
        /// </summary>
        public static string NewInstallFolder()
        {
            string shipped = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(shipped, "HIPAA_IT_TOOL")))
            {
                shipped = Path.GetDirectoryName(shipped.TrimEnd('/'));
            }
            shipped = Path.Combine(shipped, "HIPAA_IT_TOOL");
            string folder = Path.Combine(Path.GetTempPath(), "HIPAA_IT_TOOL_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "Reports"));
            foreach (string file in Directory.GetFiles(Path.Combine(shipped, "Settings"), "*", SearchOption.AllDirectories).Where(f => !f.EndsWith("MSP_Nodes.cfg")))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file.Replace(shipped, folder)));
                File.Copy(file, file.Replace(shipped, folder));
            }
            new RegistryReadWrite().updateWriteKey(folder);
            return folder;
        }

        /// <summary>
        /// Writes a folder of Windows computers for the WMI and WinNT stand-ins, one file a
        /// "path", "text" pair, and points WINDOWS_HOSTS at it.
        /// </summary>
        public static string NewHostsFolder(params string[] pathsAndTexts)
        {
            string folder = Path.Combine(Path.GetTempPath(), "hosts_" + Guid.NewGuid().ToString("N"));
            for (int i = 0; i < pathsAndTexts.Length; i += 2)
            {
                string file = Path.Combine(folder, pathsAndTexts[i]);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, pathsAndTexts[i + 1]);
            }
            Environment.SetEnvironmentVariable("WINDOWS_HOSTS", folder);
            return folder;
        }

        /// <summary>
        /// What call writes to the console.
        /// </summary>
        public static string ConsoleOutput(Action call)
        {
            StringWriter console = new StringWriter();
            TextWriter original = Console.Out;
            Console.SetOut(console);
            try
            {
                call();
            }
            finally
            {
                Console.SetOut(original);
            }
            return console.ToString();
        }

        /// <summary>
        /// Runs call while a timer on this thread closes the open forms (message boxes included)
        /// that closeIt, which sees each of them, agrees to; without closeIt, all of them.
        /// </summary>
        public static T WithFormsClosed<T>(Func<T> call, Func<Form, bool> closeIt = null)
        {
            Timer closer = new Timer { Interval = 300 };
            closer.Tick += (o, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (closeIt == null || closeIt(form))
                    {
                        form.Close();
                    }
                }
            };
            closer.Start();
            try
            {
                return call();
            }
            finally
            {
                closer.Stop();
                closer.Dispose();
            }
        }
    }
}
