/*
 * Exposes an SBR lodgement manager to COM callers, plus two small read-only value classes it
 * returns for credential and message-type lists. A caller sets properties on SBRManager (file
 * path, message type, credential alias, password), then calls Convert_EMPDUPE to build a payment
 * summary instance from a file and Send to process the outbox. Both operations go through a single
 * shared SBR_Utilities instance, whose key store also holds the selected credential. Failures in
 * either call are logged to a file log and the Windows event log, then rethrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Schema;
using System.IO;
using System.Configuration;
using System.Collections.ObjectModel;
using Diwen.Xbrl;
using Diwen.Xbrl.Serialization;
using SBR;

namespace VeldeNix
{
    /// <summary>
    /// AutoDual exposes the class's members to COM clients through a generated dual interface, so
    /// the fixed Guid keeps its COM identity stable across builds.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("18b7e669-5420-45bb-bb89-2398e41ce212")]
    public class SBRMessageType
    {
        public string MessageType { get; private set; }
        public string MessageTypeText { get; private set; }

        /// <summary>
        /// Both values are set only here, so instances are immutable to COM callers.
        /// </summary>
        public SBRMessageType(string messageType, string messageTypeText)
        {
            MessageType = messageType;
            MessageTypeText = messageTypeText;
        }
    }
    
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("5D409C6F-7E80-4B2F-A970-64B764779FF5")]
    public class SBRCredential
    {
        public string CredentialId { get; private set; }
        public string Credential { get; private set; }

        public SBRCredential(string credentialId, string credential)
        {
            CredentialId = credentialId;
            Credential = credential;
        }
    }

    [ClassInterface(ClassInterfaceType.None)]
    [Guid("D9ABEC0E-5A92-11E1-B056-94634824019B")]
    [ProgId("SBRManager")]
    public class SBRManager : iSBRInterface
    {
        /// <summary>
        /// Shared by every member, including the key store behind Credential and the busy flag.
        /// </summary>
        SBR_Utilities util = new SBR_Utilities();

        public SBRManager()
        {
            // Warn is the fallback whenever the LogLevel setting is absent, unrecognised or
            // unreadable.
            LogThis.eloglevel level = LogThis.eloglevel.warn;
            try
            {
                string value = ConfigurationManager.AppSettings["LogLevel"];
                if (value != null)
                {
                    // The comparison ignores case, so "Verbose" and "VERBOSE" both select verbose
                    // logging.
                    switch (value.ToLower())
                    {
                        case "verbose":
                            level = LogThis.eloglevel.verbose;
                            break;
                        case "info":
                            level = LogThis.eloglevel.info;
                            break;
                        case "error":
                            level = LogThis.eloglevel.error;
                            break;
                        default:
                            level = LogThis.eloglevel.warn;
                            break;
                    }
                }
            }
            catch 
            {
                level = LogThis.eloglevel.warn;
            }

            // Log files go under the user's temp folder and roll over daily with no size quota.
            LogThis.Log.UseSensibleDefaults("LanriTo", Path.GetTempPath(), level);
            LogThis.Log.LogLevel = level;
            LogThis.Log.LogPeriod = LogThis.elogperiod.day;
            LogThis.Log.LogQuotaFormat = LogThis.elogquotaformat.no_restriction;
            LogThis.Log.LogHeader(LogThis.Log.LogName + ": Started", LogThis.elogheaderlevel.Level_1);
            LogThis.Log.LogThis("Level: " + level, LogThis.eloglevel.info);

            util = new SBR_Utilities();

        }
        public string EMPDUPE_Path { get; set;}
        /// <summary>
        /// The alias is stored in the key store rather than in this object, so setting it changes
        /// what the key store reports as selected.
        /// </summary>
        public string Credential
        {
            get { return util.KeyStore.SelectedCredentialAlias; }
            set { util.KeyStore.SelectedCredentialAlias = value; }
        }
        public string Password { get; set; }
        public bool IsBusy
        {
            get
            {
                return util.IsBusy;
            }
        }

        public string MessageType { get; set; }

        /// <summary>
        /// The message is logged at error level and the stack trace only at verbose level.
        /// </summary>
        private void LogError(string prefix, Exception ex)
        {
            LogThis.Log.LogThis(prefix + ": " + ex.Message, LogThis.eloglevel.error);
            LogThis.Log.LogThis(prefix + ": " + ex.StackTrace, LogThis.eloglevel.verbose);

            try
            {
                string EventSource = ConfigurationManager.AppSettings["EventSource"];
                string EventLog = ConfigurationManager.AppSettings["EventLog"];
                // Event text is the configured Event prefix followed by the message and stack
                // trace, with the inner exception appended when present.
                string Event = string.Format("{0}\n{1}\n{2}", ConfigurationManager.AppSettings["Event"], ex.Message, ex.StackTrace);
                LogThis.Log.LogThis("Log event: " + EventSource + ", " + EventLog, LogThis.eloglevel.verbose);

                if (ex.InnerException != null)
                {
                    Event += string.Format("\nInner event:{0}\n{1}", ex.InnerException.Message, ex.InnerException.StackTrace);
                }
                LogThis.Log.LogThis("Error: " + Event, LogThis.eloglevel.error);

                // Creates the event source on first use if it does not already exist.
                if (!System.Diagnostics.EventLog.SourceExists(EventSource))
                {
                    System.Diagnostics.EventLog.CreateEventSource(EventSource, EventLog);
                }

                System.Diagnostics.EventLog.WriteEntry(EventSource, Event, EventLogEntryType.Error);
            }
            catch (Exception eventError)
            {
                LogThis.Log.LogThis("Error writing event: " + eventError.Message, LogThis.eloglevel.error);
            }
        }

        public void Convert_EMPDUPE()
        {
            try
            {
                string full_path="";
                // A path with no backslash is treated as a bare file name. For example, "ps.xml"
                // becomes the data folder combined with "ps.xml", while "C:\in\ps.xml" or
                // "sub\ps.xml" is used unchanged. A null EMPDUPE_Path throws here and is logged
                // and rethrown by the catch.
                if (!EMPDUPE_Path.Contains("\\"))
                { 
                    //Use predefined Lanrito Data Folder if user-provided path is not absolute.
                    full_path = Path.Combine(util.SBR_LanritoDataFolder(),EMPDUPE_Path);
                }
                else
                {
                    full_path = EMPDUPE_Path;
                }
                Convert_EMPDUPE c = new Convert_EMPDUPE();
                // MessageType is passed through unchecked, so it should be one of the codes that
                // GetMessageTypes returns.
                c.CreatePaymentSummaryInstance(MessageType,full_path);
            }
            catch (Exception ex)
            {
                LogError("Convert_EMPDUPE", ex);
                throw;
            }
        }

        public void Send()
        {
            try
            {
                // Uses the alias currently selected in the key store together with the Password
                // property.
                util.SBR_Process_Outbox(Credential, Password);
            }
            catch (Exception ex)
            {
                LogError("Send", ex);
                throw;
            }
        }

        /// <summary>
        /// Maps each key store entry's Alias to CredentialId and its DisplayName to Credential. An
        /// empty key store yields an empty array.
        /// </summary>
        public SBRCredential[] GetCredentials()
        {
            ReadOnlyCollection<SBRCredentialModel> creds = util.KeyStore.KeyStoreCredentials;
            List<SBRCredential> sbrcreds = new List<SBRCredential>();

            foreach (var cred in creds)
            {
                sbrcreds.Add(new SBRCredential(cred.Alias, cred.DisplayName));
            }

            return sbrcreds.ToArray();
        }

        public SBRMessageType[] GetMessageTypes()
        {
            // The list is fixed: prelodge and lodge requests, each paired with a display text.
            List<SBRMessageType> messageTypes = new List<SBRMessageType>(){
                new SBRMessageType("ps.0003.prelodge.request","Prelodge"),
                new SBRMessageType("ps.0003.lodge.request","Lodge")
            };
            return messageTypes.ToArray();
        }

    }
}
