#region File header

// ABSTRACT
// The caller of SBRManager, as a payroll program would call it:
//   Example.exe [EMPDUPE file [message type [credential alias password]]]
// It lists the message types and the keystore's credentials, converts the EMPDUPE file into a
// queued report, and sends the queued reports with the credential.

#endregion File header

#region namespaces

using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading;
using VeldeNix;

#endregion namespaces

namespace Example
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string empdupe = args.Length > 0 ? Path.GetFullPath(args[0]) : null;
            // The settings name the keystore and the data folder relative to this program's folder.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            string dataFolder = Path.GetFullPath(ConfigurationManager.AppSettings["LanritoDataFolder"]);

            var manager = new SBRManager();

            Console.WriteLine("Message types:");
            foreach (SBRMessageType messageType in manager.GetMessageTypes())
                Console.WriteLine("  \"{0}\" {1}", messageType.MessageType, messageType.MessageTypeText);

            Console.WriteLine("Credentials:");
            try
            {
                foreach (SBRCredential credential in manager.GetCredentials())
                    Console.WriteLine("  {0}: {1}", credential.CredentialId, credential.Credential);
            }
            catch (Exception ex)
            {
                Console.WriteLine("  {0} ({1})", ex.Message, ex.InnerException == null ? "" : ex.InnerException.Message);
            }

            if (empdupe == null)
                return 0;

            manager.EMPDUPE_Path = empdupe;
            manager.MessageType = args.Length > 1 ? args[1] : "ps.0003.prelodge.request";
            try
            {
                manager.Convert_EMPDUPE();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Convert failed: " + ex.Message);
                return 1;
            }

            printFolder("Queued in", Path.Combine(dataFolder, "Outbox"), null);

            if (args.Length < 4)
                return 0;

            string inbox = Path.Combine(dataFolder, "Inbox");
            string[] answered = Directory.Exists(inbox) ? Directory.GetFiles(inbox) : new string[0];
            manager.Credential = args[2];
            manager.Password = args[3];
            manager.Send();
            while (manager.IsBusy)
                Thread.Sleep(100);

            printFolder("Responses written to", inbox, answered);
            printFolder("Still queued in", Path.Combine(dataFolder, "Outbox"), null);
            return 0;
        }

        /// <summary>
        /// Prints the folder's files, but those named in before, with their content where it is a response.
        /// </summary>
        private static void printFolder(string title, string folder, string[] before)
        {
            Console.WriteLine("{0} {1}:", title, folder);
            if (!Directory.Exists(folder))
                return;

            foreach (string file in Directory.GetFiles(folder).Except(before ?? new string[0]))
            {
                Console.WriteLine("  " + Path.GetFileName(file));
                if (before != null)
                    Console.WriteLine(File.ReadAllText(file));
            }
        }
    }
}
