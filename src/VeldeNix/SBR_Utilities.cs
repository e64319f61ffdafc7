#region File header

// ABSTRACT
// The keystore, the data folder and the lodging of the outbox behind SBRManager.

#endregion File header

#region namespaces

using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Security;
using System.Threading;
using System.Xml;
using Abr.SecurityTokenManager.Exceptions;
using Sbr.Core.Services;
using Sbr.Core.Services.Requester;
using VeldeNix;

#endregion namespaces

namespace SBR
{
    /// <summary>
    /// The keystore, the data folder and the lodging of the outbox behind SBRManager.
    /// </summary>
    public class SBR_Utilities
    {
        /// <summary>
        /// The agency that payment summary reports are lodged with.
        /// </summary>
        private const string AgencyIdentifier = "ATO";

        /// <summary>
        /// The keystore, opened when first needed.
        /// </summary>
        private SBRKeyStoreModel _keyStore;

        /// <summary>
        /// True while the outbox is being lodged.
        /// </summary>
        private volatile bool _isBusy;

        /// <summary>
        /// Requests waiting on their ResendTimer, kept so that the timer lives until it fires.
        /// </summary>
        private readonly List<SBRRequestResponseModel> _rescheduled = new List<SBRRequestResponseModel>();

        /// <summary>
        /// The keystore named by the keystoreLocation setting, opened when first needed, so that
        /// message types and conversion work without one.
        /// </summary>
        public SBRKeyStoreModel KeyStore
        {
            get
            {
                if (_keyStore == null)
                    _keyStore = new SBRKeyStoreModel();

                return _keyStore;
            }
        }

        /// <summary>
        /// True from SBR_Process_Outbox until every queued report has been tried.
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
        }

        /// <summary>
        /// The data folder named by the LanritoDataFolder setting, by default a Lanrito folder
        /// under the user's application data; created when missing.
        /// </summary>
        public string SBR_LanritoDataFolder()
        {
            string folder = ConfigurationManager.AppSettings["LanritoDataFolder"] ??
                            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Lanrito");

            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// A folder of the data folder (Outbox, Inbox, Sent), created when missing.
        /// </summary>
        internal string DataFolder(string name)
        {
            return Directory.CreateDirectory(Path.Combine(SBR_LanritoDataFolder(), name)).FullName;
        }

        /// <summary>
        /// Lodges every report in the outbox on a background thread, signed with the credential
        /// of that alias opened with that password.
        /// </summary>
        public void SBR_Process_Outbox(string alias, string password)
        {
            KeyStore.SelectedCredentialAlias = alias;
            var securePassword = new SecureString();
            foreach (char c in password ?? string.Empty)
                securePassword.AppendChar(c);
            securePassword.MakeReadOnly();
            KeyStore.KeyStorePassword = securePassword;

            string[] reports = Directory.GetFiles(DataFolder("Outbox"), "*.xml");
            _isBusy = true;
            var worker = new Thread(() =>
            {
                try
                {
                    foreach (string report in reports)
                    {
                        try
                        {
                            lodge(report);
                        }
                        catch (Exception ex)
                        {
                            LogThis.Log.LogThis("Send " + report + ": " + ex.Message, LogThis.eloglevel.error);
                        }
                    }
                }
                finally
                {
                    _isBusy = false;
                }
            });
            worker.IsBackground = true;
            worker.Start();
        }

        /// <summary>
        /// Makes a request of the report's message type (the start of its file name) and sends it.
        /// </summary>
        private void lodge(string report)
        {
            var instance = new XmlDocument();
            instance.Load(report);
            var document = new SBRBusinessDocumentModel(report, File.GetCreationTimeUtc(report), instance.DocumentElement);
            var request = new Request(Path.GetFileName(report).Split('_')[0], AgencyIdentifier, document.BusinessDocument);

            send(new SBRRequestResponseModel(request) { SBRBusinessDocument = document }, report);
        }

        /// <summary>
        /// Sends the request: its answer is saved in the Inbox and the report moves to Sent; a
        /// failure is logged and the report stays in the outbox.
        /// </summary>
        private void send(SBRRequestResponseModel model, string report)
        {
            model.RequestSubmitted();
            try
            {
                model.Response = new SBRClient().Send(model.Request, KeyStore.CurrentPrivateKey);
                model.RequestCompleted();

                var response = new SBRResponseModel();
                response.Load(model.Response);
                string name = response.MessageType + Path.GetFileName(report).Substring(model.Request.MessageType.Length);
                response.ToFile(Path.Combine(DataFolder("Inbox"), name));
                File.Move(report, Path.Combine(DataFolder("Sent"), Path.GetFileName(report)));

                LogThis.Log.LogThis("Sent " + report + ": " + model.MaximumSeverityCode, LogThis.eloglevel.info);
            }
            catch (Exception ex)
            {
                model.Exception = exceptionModel(ex);

                var fault = model.Exception as SBRCoreExceptionModel;
                if (fault != null && fault.AvailableAfter.HasValue)
                {
                    model.TimeRescheduled = fault.AvailableAfter.Value;
                    TimeSpan delay = fault.AvailableAfter.Value - DateTime.UtcNow;
                    lock (_rescheduled)
                        _rescheduled.Add(model);
                    model.ResendTimer = new Timer(state =>
                    {
                        lock (_rescheduled)
                            _rescheduled.Remove(model);
                        send(model, report);
                    }, null, delay < TimeSpan.Zero ? TimeSpan.Zero : delay, Timeout.InfiniteTimeSpan);
                }

                LogThis.Log.LogThis(("Send " + report + ": " + model.Exception.Message + " " + model.Exception.UserNotification).TrimEnd(),
                                    LogThis.eloglevel.error);
            }
        }

        /// <summary>
        /// The view model that fits the failure.
        /// </summary>
        private static ISBRExceptionModel exceptionModel(Exception ex)
        {
            var stmFault = ex as STMFaultException;
            if (stmFault != null)
                return new AbrStmFaultExceptionViewModel(stmFault);

            var coreException = ex as SBRCoreException;
            if (coreException != null)
                return new SBRCoreExceptionModel(coreException);

            return new SBRExceptionModel(ex);
        }
    }
}
