/*
 * Drives the conversion and sending jobs end to end through SBRManager, each test starting from
 * what TestBase sets up: an empty data folder, the sample keystore copied in, and a log offset so
 * LogSinceStart shows only this test's lines. Convert writes the EMPDUPE lines into the data
 * folder and queues a report in Outbox. SendAndWait then starts the send and polls IsBusy until it
 * ends, because Send returns before the job is done. Results are read back from the Outbox, Sent
 * and Inbox folders and from the log.
 */
using System;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Cryptography;
using System.Xml;
using Xunit;

namespace VeldeNix.Tests
{
    /// <summary>
    /// The jobs, through SBRManager as its callers join it.
    /// </summary>
    public class ManagerTests : TestBase
    {
        [Fact]
        public void GetMessageTypesGivesPrelodgeAndLodge()
        {
            var types = new SBRManager().GetMessageTypes();

            Assert.Equal(new[] { "ps.0003.prelodge.request", Lodge }, types.Select(t => t.MessageType));
            Assert.Equal(new[] { "Prelodge", "Lodge" }, types.Select(t => t.MessageTypeText));
        }

        [Fact]
        public void ConstructorLogsStartedHeaderAtTheSettingsLevel()
        {
            // A second manager is built because the header from the one in TestBase's constructor
            // was logged before the offset that LogSinceStart reads from.
            new SBRManager();

            string log = LogSinceStart();
            Assert.Contains("LanriTo: Started", log);
            Assert.Contains("[info] Level: info", log);
            // The daily log file's name carries the current date in yyyyMMdd form.
            Assert.Contains(DateTime.Now.ToString("yyyyMMdd"), LogThis.Log.LogFile);
        }

        [Fact]
        public void GetCredentialsListsTheKeystoresUserCredentials()
        {
            var credentials = new SBRManager().GetCredentials();

            // Credentials come back in keystore order, each labelled with its holder, organisation
            // and ABN.
            Assert.Equal(new[] { "ALICE01", "BOB02" }, credentials.Select(c => c.CredentialId));
            Assert.Equal("Alice Citizen of Example Payroll Pty Ltd with ABN: 12345678901", credentials[0].Credential);
            Assert.Equal("Bob Builder of Builder Holdings Pty Ltd with ABN: 98765432109", credentials[1].Credential);
        }

        [Fact]
        public void MissingKeystoreFailsCredentialsButNotMessageTypes()
        {
            // Deleting keystore.xml and copying nothing leaves no keystore, yet the manager still
            // constructs. Only GetCredentials fails, and it wraps the cause as InnerException.
            UseKeystore(null);
            var manager = new SBRManager();

            var error = Assert.Throws<Exception>(() => manager.GetCredentials());
            Assert.Equal("Error opening default key store", error.Message);
            Assert.NotNull(error.InnerException);
            // Message types are fixed and need no keystore.
            Assert.Equal(2, manager.GetMessageTypes().Length);
        }

        [Fact]
        public void CurrentPrivateKeyOpensOnlyWithTheRightPassword()
        {
            var keyStore = new SBRKeyStoreModel { SelectedCredentialAlias = "BOB02", KeyStorePassword = Secure("sample-password") };

            // The key is opened on each read of CurrentPrivateKey with the password held at that
            // moment, so changing KeyStorePassword makes the next read fail.
            var key = keyStore.CurrentPrivateKey;
            Assert.True(key.HasPrivateKey);
            Assert.Contains("Bob Builder", key.Subject);

            keyStore.KeyStorePassword = Secure("wrong");
            Assert.Throws<CryptographicException>(() => keyStore.CurrentPrivateKey);
        }

        [Fact]
        public void ConvertQueuesReportWithPayerAndPayeeContextsAndFacts()
        {
            // A blank line between the payees is passed over.
            var lines = SampleLines().ToList();
            // Index 7 puts the blank line after the seventh record, between two payee records.
            lines.Insert(7, string.Empty);
            Convert(Lodge, lines.ToArray());

            string report = Assert.Single(Folder("Outbox"));
            // Report files are named by their message type followed by an underscore.
            Assert.StartsWith(Lodge + "_", Path.GetFileName(report));
            var doc = new XmlDocument();
            doc.Load(report);
            var ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("xbrli", "http://www.xbrl.org/2003/instance");
            ns.AddNamespace("psar", Convert_EMPDUPE.FactNamespace);

            // Six context identifiers appear in document order: one eleven-digit value ahead of
            // five nine-digit ones. These five are the payee contexts that a sent report is
            // counted as holding.
            Assert.Equal(new[] { "12345678901", "123456782", "876543210", "111222333", "444555666", "777888999" },
                         doc.SelectNodes("//xbrli:context//xbrli:identifier", ns).Cast<XmlNode>().Select(n => n.InnerText));
            Assert.Equal("2025-07-01", doc.SelectSingleNode("//xbrli:context[@id='Payer']//xbrli:startDate", ns).InnerText);
            Assert.Equal("EXAMPLE PAYROLL PTY LTD", doc.SelectSingleNode("//psar:Supplier2.SupplierName[@contextRef='Payer']", ns).InnerText);
            Assert.Equal("VELDENIX SAMPLE PAYROLL 1.0", doc.SelectSingleNode("//psar:Software.SoftwareVersion[@contextRef='Payer']", ns).InnerText);
            Assert.Equal("00043000", doc.SelectSingleNode("//psar:INB.Gross[@contextRef='Payee2']", ns).InnerText);
            Assert.Equal("00020000", doc.SelectSingleNode("//psar:EMP.Taxable[@contextRef='Payee3']", ns).InnerText);
            Assert.Equal("00001000", doc.SelectSingleNode("//psar:FEI.ForeignTax[@contextRef='Payee4']", ns).InnerText);
            Assert.Equal("55666777888", doc.SelectSingleNode("//psar:LVP.ABN[@contextRef='Payee5']", ns).InnerText);
            // Record-layout fields such as the record length, record identifier and filler are not
            // written as facts.
            Assert.Null(doc.SelectSingleNode("//psar:INB.RecLen | //psar:INB.Id | //psar:INB.Filler1", ns));
        }

        [Fact]
        public void InvalidRecordIsRefusedWithItsLineAndNothingIsQueued()
        {
            string[] lines = SampleLines();
            // The second payee (line 7) loses its Address1 (85 to 122).
            lines[6] = lines[6].Substring(0, 85) + new string(' ', 38) + lines[6].Substring(123);

            // Keeping 85 characters, adding 38 spaces and resuming at 123 leaves the line its
            // length, so only the blank field fails validation. The whole conversion stops and no
            // report is queued.
            var error = Assert.Throws<InvalidDataException>(() => Convert(Lodge, lines));

            Assert.Equal("EMPDUPE line 7: the DINB record is not valid.", error.Message);
            Assert.Empty(Folder("Outbox"));
            Assert.Contains("[error] Convert_EMPDUPE: EMPDUPE line 7", LogSinceStart());
        }

        [Fact]
        public void SendLodgesTheReportAndSavesTheAnswer()
        {
            var manager = Convert(Lodge, SampleLines());

            // Waits for the background send for up to 300 polls of 100 ms, which is 30 seconds.
            SendAndWait(manager, "ALICE01", "sample-password");

            Assert.Empty(Folder("Outbox"));
            Assert.Single(Folder("Sent"));
            string answer = File.ReadAllText(Assert.Single(Folder("Inbox")));
            // The receipt identifier is 12 upper-case hex digits. The five payee contexts give one
            // information event, so the maximum severity stays below error and a receipt is
            // issued.
            Assert.Matches("<LodgementReceiptIdentifier>[0-9A-F]{12}</LodgementReceiptIdentifier>", answer);
            Assert.Contains("<ShortDescription>Payee contexts: 5</ShortDescription>", answer);
            Assert.Contains("<MaximumSeverityCode>Information</MaximumSeverityCode>", answer);
            Assert.Contains("<MessageType>ps.0003.lodge.response</MessageType>", answer);
        }

        [Theory]
        [InlineData(Lodge, "ALICE01", "wrong", "The password does not open the credential 'ALICE01'.")]
        [InlineData("ps.9999.unknown.request", "ALICE01", "sample-password", "The message type 'ps.9999.unknown.request' is not known.")]
        public void FailedSendLeavesTheReportQueuedAndLogsTheError(string messageType, string alias, string password, string error)
        {
            // Conversion does not check the message type, so the report is queued in both cases.
            // The failure comes only inside the send job: either the password does not open the
            // key, or the gateway refuses the message type.
            var manager = Convert(messageType, SampleLines());

            SendAndWait(manager, alias, password);

            Assert.Single(Folder("Outbox"));
            Assert.Empty(Folder("Inbox"));
            // The logged error names the report's full path in Outbox.
            Assert.Contains("[error] Send " + Folder("Outbox")[0] + ": " + error, LogSinceStart());
        }

        [Fact]
        public void ExpiredCredentialGetsTheTokenServiceFault()
        {
            // This keystore's credential is outside its validity period, so the token service
            // refuses it when the report is sent.
            UseKeystore("expired.xml");
            var manager = Convert(Lodge, SampleLines());

            SendAndWait(manager, "EVE03", "sample-password");

            Assert.Single(Folder("Outbox"));
            Assert.Contains("The credential is valid from 2020-01-01 to 2021-01-01 only. Renew the credential and send again.",
                            LogSinceStart());
        }

        private static SecureString Secure(string text)
        {
            // The string is built one character at a time because SecureString has no constructor
            // taking a string.
            var secure = new SecureString();
            foreach (char c in text)
                secure.AppendChar(c);
            return secure;
        }
    }
}
