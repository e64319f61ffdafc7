using System;
using System.IO;
using System.Linq;
using System.Threading;
using VeldeNix;
using Xunit;

// The tests share the settings' keystore, data folder and log, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VeldeNix.Tests
{
    /// <summary>
    /// Starts each test with an empty data folder, the sample keystore and the log read from here on.
    /// </summary>
    public abstract class TestBase
    {
        protected static readonly string DataFolder = Path.GetFullPath("Lanrito");
        protected const string Lodge = "ps.0003.lodge.request";
        private long _logStart;

        protected TestBase()
        {
            if (Directory.Exists(DataFolder))
                Directory.Delete(DataFolder, true);
            UseKeystore(Path.Combine("sample", "keystore.xml"));
            new SBRManager();
            _logStart = new FileInfo(LogThis.Log.LogFile).Length;
        }

        /// <summary>
        /// Puts a copy of the keystore where keystoreLocation points, or nothing there.
        /// </summary>
        protected static void UseKeystore(string source)
        {
            File.Delete("keystore.xml");
            if (source != null)
                File.Copy(source, "keystore.xml");
        }

        protected static string[] SampleLines()
        {
            return File.ReadAllLines(Path.Combine("sample", "EMPDUPE"));
        }

        protected static string[] Folder(string name)
        {
            string folder = Path.Combine(DataFolder, name);
            return Directory.Exists(folder) ? Directory.GetFiles(folder) : new string[0];
        }

        /// <summary>
        /// What the log gained since the test began.
        /// </summary>
        protected string LogSinceStart()
        {
            using (var stream = new FileStream(LogThis.Log.LogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = new StreamReader(stream))
            {
                stream.Seek(_logStart, SeekOrigin.Begin);
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Converts the lines, written as a bare file name in the data folder, through SBRManager.
        /// </summary>
        protected static SBRManager Convert(string messageType, params string[] lines)
        {
            var manager = new SBRManager { MessageType = messageType, EMPDUPE_Path = "EMPDUPE" };
            Directory.CreateDirectory(DataFolder);
            File.WriteAllLines(Path.Combine(DataFolder, "EMPDUPE"), lines);
            manager.Convert_EMPDUPE();
            return manager;
        }

        protected static void SendAndWait(SBRManager manager, string alias, string password)
        {
            manager.Credential = alias;
            manager.Password = password;
            manager.Send();
            for (int i = 0; i < 300 && manager.IsBusy; i++)
                Thread.Sleep(100);
            Assert.False(manager.IsBusy);
        }
    }
}
