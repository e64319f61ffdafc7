#region File header

// ABSTRACT
// Stand-in for the outside Sbr.Core.Services library (Model, Requester and the client), which no
// package registry serves here. The SBR gateway is a government service that can't be had: the
// client answers in its place, computing the answer from the request. It refuses an unknown
// message type or a request without business documents, asks the token service stand-in
// (Abr.SecurityTokenManager), signs each document with the credential's private key and checks
// the signature, then answers with message events read off each XBRL instance and, for a lodge
// request without error, a lodgement receipt.

#endregion File header

#region namespaces

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Abr.SecurityTokenManager;
using Sbr.Core.Services.Model;
using Sbr.Core.Services.Requester;

#endregion namespaces

namespace Sbr.Core.Services
{
    /// <summary>
    /// Sends requests to the SBR gateway; here it answers in the gateway's place.
    /// </summary>
    public class SBRClient
    {
        /// <summary>
        /// The message types the gateway accepts.
        /// </summary>
        private static readonly string[] MessageTypes = { "ps.0003.prelodge.request", "ps.0003.lodge.request" };

        /// <summary>
        /// The identifier scheme of a payee's context.
        /// </summary>
        private const string TfnScheme = "http://www.ato.gov.au/tfn";

        private const string XbrliNamespace = "http://www.xbrl.org/2003/instance";

        /// <summary>
        /// Sends the request signed with the certificate's private key and gives the answer.
        /// </summary>
        /// <exception cref="SBRCoreException">An unknown message type or no business document.</exception>
        /// <exception cref="Abr.SecurityTokenManager.Exceptions.STMFaultException">The token service
        /// refused the certificate.</exception>
        public IResponse Send(IRequest request, X509Certificate2 certificate)
        {
            if (!MessageTypes.Contains(request.MessageType))
                throw new SBRCoreException("Sender", "The message type '" + request.MessageType + "' is not known.",
                                           "MessageTypeUnknown");
            if (request.BusinessDocuments == null || request.BusinessDocuments.Count == 0)
                throw new SBRCoreException("Sender", "The request holds no business document.", "BusinessDocumentMissing");

            SecurityTokenService.Issue(certificate);

            var response = new GatewayResponse
            {
                MessageType = request.MessageType.Replace(".request", ".response"),
                Sender = request.AgencyIdentifier,
                BusinessDocuments = new Collection<BusinessDocument>()
            };
            var events = new List<MessageEventItemType>();
            foreach (BusinessDocument document in request.BusinessDocuments)
            {
                verifySignature(document, certificate);
                response.BusinessDocuments.Add(new BusinessDocument(document.InstanceDocument, document.CreationDateTime)
                {
                    SequenceNumber = (response.BusinessDocuments.Count + 1).ToString(CultureInfo.InvariantCulture),
                    BusinessGeneratedIdentifier = document.BusinessGeneratedIdentifier,
                    GovernmentGeneratedIdentifier = Guid.NewGuid().ToString()
                });
                events.Add(readInstance(document.InstanceDocument));
            }

            DateTime received = DateTime.UtcNow;
            response.Timestamps = new[]
            {
                new MessageTimestampType { Source = "Business", Value = request.BusinessDocuments[0].CreationDateTime },
                new MessageTimestampType { Source = "SBR", Value = received }
            };
            response.MessageEvent = new MessageEventType { MessageEventItems = events.ToArray() };
            response.MaximumSeverityCode = events.Max(e => e.SeverityCode);
            if (request.MessageType.Contains(".lodge.") &&
                response.MaximumSeverityCode != MessageEventItemSeverityCodeType.Error)
            {
                response.LodgementReceipt = new LodgementReceiptType
                {
                    LodgementReceiptIdentifier = Guid.NewGuid().ToString("N").Substring(0, 12).ToUpperInvariant(),
                    LodgementReceiptDateTime = received
                };
            }

            return response;
        }

        /// <summary>
        /// Signs the document's instance with the private key and checks it with the public key.
        /// </summary>
        private static void verifySignature(BusinessDocument document, X509Certificate2 certificate)
        {
            byte[] data = Encoding.UTF8.GetBytes(document.InstanceDocument.OuterXml);
            byte[] signature = ((RSA) certificate.PrivateKey).SignData(data, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            if (!((RSA) certificate.PublicKey.Key).VerifyData(data, signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1))
                throw new SBRCoreException("Sender", "The business document's signature does not verify.", "SignatureInvalid");
        }

        /// <summary>
        /// An error event for a document that is not an XBRL instance, else an information event
        /// that counts its payee contexts.
        /// </summary>
        private static MessageEventItemType readInstance(XmlElement instance)
        {
            if (instance.LocalName != "xbrl" || instance.NamespaceURI != XbrliNamespace)
                return new MessageEventItemType
                {
                    ErrorCode = "InstanceInvalid",
                    SeverityCode = MessageEventItemSeverityCodeType.Error,
                    ShortDescription = "The business document is not an XBRL instance."
                };

            var ns = new XmlNamespaceManager(instance.OwnerDocument.NameTable);
            ns.AddNamespace("xbrli", XbrliNamespace);
            int payees = instance.SelectNodes("xbrli:context/xbrli:entity/xbrli:identifier[@scheme='" + TfnScheme + "']", ns).Count;
            return new MessageEventItemType
            {
                ErrorCode = "PayeeCount",
                SeverityCode = MessageEventItemSeverityCodeType.Information,
                ShortDescription = "Payee contexts: " + payees.ToString(CultureInfo.InvariantCulture)
            };
        }

        /// <summary>
        /// The gateway's answer.
        /// </summary>
        private class GatewayResponse : IResponse
        {
            public Collection<BusinessDocument> BusinessDocuments { get; set; }
            public LodgementReceiptType LodgementReceipt { get; set; }
            public MessageEventItemSeverityCodeType MaximumSeverityCode { get; set; }
            public MessageEventType MessageEvent { get; set; }
            public string MessageType { get; set; }
            public StandardBusinessDocumentMessageType SBDM { get; set; }
            public string Sender { get; set; }
            public MessageTimestampType[] Timestamps { get; set; }
        }
    }
}

namespace Sbr.Core.Services.Model
{
    /// <summary>
    /// A business document: an instance document and what the business and the gateway know it by.
    /// </summary>
    public class BusinessDocument
    {
        public BusinessDocument(XmlElement instanceDocument, DateTime creationDateTime)
        {
            InstanceDocument = instanceDocument;
            CreationDateTime = creationDateTime;
        }

        public XmlElement InstanceDocument { get; private set; }
        public DateTime CreationDateTime { get; set; }
        public string SequenceNumber { get; set; }
        public string BusinessGeneratedIdentifier { get; set; }
        public string GovernmentGeneratedIdentifier { get; set; }
        public string ValidationUri { get; set; }

        public bool HasBusinessDocumentInstance()
        {
            return InstanceDocument != null;
        }
    }

    /// <summary>
    /// The receipt of an accepted lodgement.
    /// </summary>
    public class LodgementReceiptType
    {
        public string LodgementReceiptIdentifier { get; set; }
        public DateTime LodgementReceiptDateTime { get; set; }
    }

    /// <summary>
    /// Severities of message events, lowest first.
    /// </summary>
    public enum MessageEventItemSeverityCodeType
    {
        Information,
        Error
    }

    /// <summary>
    /// The events of a response.
    /// </summary>
    public class MessageEventType
    {
        [XmlElement("MessageEventItem")]
        public MessageEventItemType[] MessageEventItems { get; set; }
    }

    /// <summary>
    /// One event of a response.
    /// </summary>
    public class MessageEventItemType
    {
        public string ErrorCode { get; set; }
        public MessageEventItemSeverityCodeType SeverityCode { get; set; }
        public string ShortDescription { get; set; }
    }

    /// <summary>
    /// A time the message was stamped at, and by whom.
    /// </summary>
    public class MessageTimestampType
    {
        public string Source { get; set; }
        public DateTime Value { get; set; }
    }

    /// <summary>
    /// The standard business document message; the gateway stand-in does not fill it.
    /// </summary>
    public class StandardBusinessDocumentMessageType
    {
    }
}

namespace Sbr.Core.Services.Requester
{
    /// <summary>
    /// A request to the gateway.
    /// </summary>
    public interface IRequest
    {
        string MessageType { get; }
        string AgencyIdentifier { get; }
        Collection<BusinessDocument> BusinessDocuments { get; }
    }

    /// <summary>
    /// The gateway's answer to a request.
    /// </summary>
    public interface IResponse
    {
        Collection<BusinessDocument> BusinessDocuments { get; }
        LodgementReceiptType LodgementReceipt { get; }
        MessageEventItemSeverityCodeType MaximumSeverityCode { get; }
        MessageEventType MessageEvent { get; }
        string MessageType { get; }
        StandardBusinessDocumentMessageType SBDM { get; }
        string Sender { get; }
        MessageTimestampType[] Timestamps { get; }
    }

    /// <summary>
    /// A request of a message type to an agency, with its business documents.
    /// </summary>
    public class Request : IRequest
    {
        public Request(string messageType, string agencyIdentifier, params BusinessDocument[] businessDocuments)
        {
            MessageType = messageType;
            AgencyIdentifier = agencyIdentifier;
            BusinessDocuments = new Collection<BusinessDocument>(businessDocuments.ToList());
        }

        public string MessageType { get; private set; }
        public string AgencyIdentifier { get; private set; }
        public Collection<BusinessDocument> BusinessDocuments { get; private set; }
    }

    /// <summary>
    /// A fault code.
    /// </summary>
    public class SBRCode
    {
        public SBRCode(string value)
        {
            Value = value;
        }

        public string Value { get; private set; }
    }

    /// <summary>
    /// A fault of the gateway.
    /// </summary>
    public class SBRCoreException : Exception
    {
        public SBRCoreException(string code, string reasonText, params string[] subCodes) : base(reasonText)
        {
            Code = new SBRCode(code);
            SubCodeHierarchy = new ReadOnlyCollection<SBRCode>(subCodes.Select(c => new SBRCode(c)).ToList());
            ReasonText = reasonText;
            Node = "SBRGateway";
            DetailsAsString = string.Join("/", subCodes) + ": " + reasonText;
        }

        public SBRCode Code { get; private set; }
        public ReadOnlyCollection<SBRCode> SubCodeHierarchy { get; private set; }
        public string ReasonText { get; private set; }
        public string Node { get; private set; }
        public string DetailsAsString { get; private set; }
    }

    /// <summary>
    /// The gateway is unavailable, until AvailableAfter where it says.
    /// </summary>
    public class SBRUnavailableException : SBRCoreException
    {
        public SBRUnavailableException(string reasonText, DateTime? availableAfter)
            : base("Receiver", reasonText, "Unavailable")
        {
            AvailableAfter = availableAfter;
        }

        public DateTime? AvailableAfter { get; private set; }

        public bool HasAvailableAfter
        {
            get { return AvailableAfter.HasValue; }
        }
    }
}
