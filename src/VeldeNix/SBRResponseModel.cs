#region namespaces

using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Sbr.Core.Services;
using Sbr.Core.Services.Model;
using Sbr.Core.Services.Requester;

#endregion namespaces

namespace VeldeNix
{
    /// <summary>
    /// An SBR Response object.
    /// </summary>
    [XmlRoot(ElementName = "response")]
    [System.SerializableAttribute()]
    public class SBRResponseModel : IResponse
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SBRResponseModel"/> class.
        /// </summary>
        public SBRResponseModel()
        {
        }

        /// <summary>
        /// Loads an IResponse implemented object into this class.
        /// </summary>
        /// <param name="resp"></param>
        public void Load(IResponse resp)
        {
            // resp must not be null. The BusinessDocuments collection object is shared with resp,
            // not copied, so a change made through either one is seen by both.
            this.BusinessDocuments = resp.BusinessDocuments;
            this.LodgementReceipt = resp.LodgementReceipt;
            this.MaximumSeverityCode = resp.MaximumSeverityCode;
            this.MessageEvent = resp.MessageEvent;
            this.MessageType = resp.MessageType;
            this.SBDM = resp.SBDM;
            this.Sender = resp.Sender;
            this.Timestamps = resp.Timestamps;
        }

        /// <summary>
        /// Gets or sets the <see cref="BusinessDocuments"/> property.
        /// </summary>
        /// <value>The business documents.</value>
        [XmlIgnore]
        public Collection<BusinessDocument> BusinessDocuments { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="LodgementReceipt"/> property.
        /// </summary>
        /// <value>The Lodgement Receipt.</value>
        [XmlElement]
        public LodgementReceiptType LodgementReceipt { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="MaximumSeverityCode"/> property.
        /// </summary>
        /// <value>Maximum Severity Code.</value>
        [XmlElement]
        public MessageEventItemSeverityCodeType MaximumSeverityCode { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="MessageEvent"/> property.
        /// </summary>
        /// <value>The message event.</value>
        [XmlElement]
        public MessageEventType MessageEvent { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="MessageType"/> property.
        /// </summary>
        /// <value>Message type.</value>
        [XmlElement]
        public string MessageType { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="SBDM"/> property.
        /// </summary>
        /// <value>The SBDM.</value>
        [XmlElement]
        public StandardBusinessDocumentMessageType SBDM { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="Sender"/> property.
        /// </summary>
        /// <value>The sender.</value>
        [XmlElement]
        public string Sender { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="Timestamps"/> property.
        /// </summary>
        /// <value>The timestamps.</value>
        [XmlElement]
        public MessageTimestampType[] Timestamps { get; set; }

        /// <summary>
        /// A serializer of this object to an XML file.
        /// </summary>
        private XmlSerializer Serializer = new XmlSerializer(typeof (SBRResponseModel));

        /// <summary>
        /// The XML settings object.
        /// </summary>
        private XmlWriterSettings XmlWriterSettings = new XmlWriterSettings
                                                          {
                                                              Indent = true,
                                                              NamespaceHandling = NamespaceHandling.OmitDuplicates,
                                                              Encoding = Encoding.UTF8
                                                          };

        /// <summary>
        /// Saves this response object to a file.
        /// </summary>
        /// <param name="path"></param>
        public void ToFile(string path)
        {
            // XmlWriter.Create replaces any existing file at path. The output is indented UTF-8
            // with duplicate namespace declarations dropped. Disposing the writer flushes and
            // closes the file before ToFile returns.
            using (var xw = XmlWriter.Create(path, this.XmlWriterSettings))
            {
                // XmlSerializer writes only public read/write members. BusinessDocuments is marked
                // XmlIgnore, so the documents are not saved, and the private Serializer and
                // settings fields are skipped.
                Serializer.Serialize(xw, this);
            }
        }
    }
}
