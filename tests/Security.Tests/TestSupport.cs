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
        /// Copies the shipped install folder to a new temporary folder and points MSP_LOG at it.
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
            foreach (string dir in Directory.GetDirectories(shipped, "*", SearchOption.AllDirectories))
            {
                Directory.CreateDirectory(dir.Replace(shipped, folder));
            }
            foreach (string file in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
            {
                File.Copy(file, file.Replace(shipped, folder));
            }
            new RegistryReadWrite().updateWriteKey(folder);
            return folder;
        }

        /// <summary>
        /// Runs call while a timer on this thread closes every open form (message boxes included),
        /// first handing each to inspect.
        /// </summary>
        public static T WithFormsClosed<T>(Func<T> call, Action<Form> inspect = null)
        {
            Timer closer = new Timer { Interval = 300 };
            closer.Tick += (o, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    inspect?.Invoke(form);
                    form.Close();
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
