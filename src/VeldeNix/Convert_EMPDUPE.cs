#region File header

// ABSTRACT
// Converts an EMPDUPE file of fixed-width payment summary records into an XBRL payment summary
// report queued in the data folder's outbox.

#endregion File header

#region namespaces

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Diwen.Xbrl;
using Diwen.Xbrl.Serialization;
using SBR;
using TALDANEX.ParserUtils;

#endregion namespaces

namespace VeldeNix
{
    /// <summary>
    /// Converts an EMPDUPE file into an XBRL payment summary report queued in the outbox.
    /// </summary>
    public class Convert_EMPDUPE
    {
        /// <summary>
        /// The namespace of the report's facts.
        /// </summary>
        public const string FactNamespace = "urn:psar:empdupe";

        /// <summary>
        /// The identifier schemes of the payer's (ABN) and the payees' (TFN) contexts.
        /// </summary>
        private const string AbnScheme = "http://www.ato.gov.au/abn";
        private const string TfnScheme = "http://www.ato.gov.au/tfn";

        /// <summary>
        /// The record class of each record identifier, the text after the 3-character record
        /// length. Records of other identifiers (IDENTREGISTER3, FILE-TOTAL) are passed over.
        /// </summary>
        private static readonly Dictionary<string, Func<StringLayoutUtility>> RecordKinds =
            new Dictionary<string, Func<StringLayoutUtility>>
            {
                { "IDENTREGISTER1", () => new PSAR_Supplier1() },
                { "IDENTREGISTER2", () => new PSAR_Supplier2() },
                { "IDENTITY", () => new PSAR_Payer() },
                { "SOFTWARE", () => new PSAR_Software() },
                { "DINB", () => new PSAR_INB() },
                { "DETP", () => new PSAR_EMP() },
                { "DFEI", () => new PSAR_FEI() },
                { "DBUS", () => new PSAR_LVP() }
            };

        /// <summary>
        /// Reads the EMPDUPE file record by record and queues its report as that message type.
        /// A record that is not valid stops the conversion and nothing is queued.
        /// </summary>
        /// <param name="messageType">The report's message type, kept in its file name.</param>
        /// <param name="path">The EMPDUPE file.</param>
        /// <exception cref="InvalidDataException">A record is not valid, or there is no payer.</exception>
        public void CreatePaymentSummaryInstance(string messageType, string path)
        {
            var records = new List<StringLayoutUtility>();
            var reader = new FlatFileReader(path, Encoding.ASCII);
            try
            {
                while (reader.ParseLine())
                {
                    string line = reader.CurrentLine;
                    string kind = RecordKinds.Keys.FirstOrDefault(k => line.Length > 3 && line.Substring(3).StartsWith(k, StringComparison.Ordinal));
                    if (kind == null)
                        continue;

                    StringLayoutUtility record = RecordKinds[kind]();
                    record.Parse(line);
                    if (!record.IsValid())
                        throw new InvalidDataException(string.Format(CultureInfo.InvariantCulture,
                            "EMPDUPE line {0}: the {1} record is not valid.", reader.CurrentLineNumber, kind));

                    records.Add(record);
                }
            }
            finally
            {
                reader.Dispose();
            }

            PSAR_Payer payer = records.OfType<PSAR_Payer>().FirstOrDefault();
            if (payer == null)
                throw new InvalidDataException("EMPDUPE file " + path + " has no IDENTITY (payer) record.");

            // The financial year that FinancialYr names ends on 30 June of that year.
            int year = int.Parse(payer.FinancialYr, CultureInfo.InvariantCulture);
            DateTime start = new DateTime(year - 1, 7, 1);
            DateTime end = new DateTime(year, 6, 30);

            var instance = new Instance("psar.xsd", FactNamespace, "psar");
            var payerContext = new Context("Payer", AbnScheme, payer.ABN, start, end);
            instance.Contexts.Add(payerContext);
            foreach (StringLayoutUtility record in records)
            {
                // Payee records carry a TFN; supplier, payer and software records report in the
                // payer's context.
                PropertyInfo tfn = record.GetType().GetProperty("TFN");
                Context context = payerContext;
                if (tfn != null)
                {
                    context = new Context("Payee" + instance.Contexts.Count, TfnScheme, (string) tfn.GetValue(record, null), start, end);
                    instance.Contexts.Add(context);
                }

                string kind = record.GetType().Name.Replace("PSAR_", string.Empty);
                foreach (PropertyInfo field in record.GetType().GetProperties())
                {
                    if (field.IsDefined(typeof(StringLayoutAttribute), false) &&
                        field.Name != "RecLen" && field.Name != "Id" && !field.Name.StartsWith("Filler"))
                        instance.Facts.Add(new Fact(context, kind + "." + field.Name, (string) field.GetValue(record, null)));
                }
            }

            string report = Path.Combine(new SBR_Utilities().DataFolder("Outbox"),
                messageType + "_" + DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture) + ".xml");
            InstanceWriter.ToXmlDocument(instance).Save(report);
        }
    }
}
