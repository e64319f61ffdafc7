#region File header

// ABSTRACT
// Class representing the SBR Business Document properties for MVVM binding.

#endregion File header

#region namespaces

using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml;
using Sbr.Core.Services.Model;

#endregion namespaces

namespace VeldeNix
{
    /// <summary>
    /// Class representing the SBR Business Document properties for MVVM binding.
    /// </summary>
    public class SBRBusinessDocumentModel : SBRModelBase
    {
        /// <summary>
        /// Returns the governing SBR Business Document object.
        /// </summary>
        public BusinessDocument BusinessDocument
        {
            get { return _businessDocument; }
        }

        #region -P-r-i-v-a-t-e--F-i-e-l-d-s-

        /// <summary>
        /// The governing SBR Business Document object.
        /// </summary>
        private BusinessDocument _businessDocument;

        /// <summary>
        /// Indicates whether the business document is selected.
        /// </summary>
        private bool _isSelected;

        /// <summary>
        /// Returns the file name of the Business Document instance file.
        /// </summary>
        private string _fileName;

        /// <summary>
        /// Returns the full name of the Business Document instance file.
        /// </summary>
        private string _fullFileName;

        #endregion

        #region -C-o-n-s-t-r-u-c-t-o-r-s-

        /// <summary>
        /// View Model for a SBR Business Document.
        /// This constructor is usually called from Client applications.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="creationDateTime"></param>
        /// <param name="instanceDocument"></param>
        public SBRBusinessDocumentModel(string fileName, DateTime creationDateTime, XmlElement instanceDocument)
        {
            // An empty name is rejected too, still as ArgumentNullException.
            if (String.IsNullOrEmpty(fileName))
                throw new ArgumentNullException("fileName");
            if (instanceDocument == null)
                throw new ArgumentNullException("instanceDocument");

            _fullFileName = fileName;
            // Keeps the text after the last backslash, e.g. "C:\out\doc1.xml" gives "doc1.xml".
            // With no backslash, LastIndexOf gives -1 and the +1 makes it 0, so the whole name is
            // kept. Forward slashes are not treated as separators.
            _fileName = fileName.Substring(fileName.LastIndexOf('\\') + 1);
            _businessDocument = new BusinessDocument(instanceDocument, creationDateTime);
        }

        /// <summary>
        /// View Model for a SBR Business Document.
        /// This constructor is usually called from within the SBR Library.
        /// </summary>
        /// <param name="businessDocument"></param>
        public SBRBusinessDocumentModel(BusinessDocument businessDocument)
        {
            if (businessDocument == null)
                throw new ArgumentNullException("businessDocument");

            // This constructor leaves both file names null, so DisplayName falls back to the
            // document identifiers and FullFileName returns null.
            _businessDocument = businessDocument;
        }

        #endregion

        /// <summary>
        /// Returns the display name of the Business Document.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                if (_fileName == null)
                {
                    if (_businessDocument == null)
                        return "Unknown";

                    // E.g. sequence "1", business id "B7" and government id "G9" give "1 - B7 -
                    // G9".
                    return _businessDocument.SequenceNumber +
                           " - " + _businessDocument.BusinessGeneratedIdentifier +
                           " - " + _businessDocument.GovernmentGeneratedIdentifier;
                }

                return _fileName;
            }
        }

        /// <summary>
        /// Returns the full name of the Business Document insance file.
        /// </summary>
        public string FullFileName
        {
            get { return _fullFileName; }
        }

        /// <summary>
        /// Returns the sequence number of the Business Document.
        /// </summary>
        public string SequenceNumber
        {
            get { return _businessDocument.SequenceNumber; }
        }

        /// <summary>
        /// Exposes the BusinessDocument CreationDateTime property.
        /// </summary>
        public DateTime CreationDateTime
        {
            get { return _businessDocument.CreationDateTime; }
            set
            {
                // The setters in this class write through to the wrapped BusinessDocument and
                // raise no PropertyChanged. The equality check only skips redundant writes.
                if (value == _businessDocument.CreationDateTime)
                    return;

                _businessDocument.CreationDateTime = value;
            }
        }

        /// <summary>
        /// Exposes the BusinessDocument ValidatorUri property.
        /// </summary>
        public string ValidationUri
        {
            get { return _businessDocument.ValidationUri; }
            set
            {
                if (value == _businessDocument.ValidationUri)
                    return;

                _businessDocument.ValidationUri = value;
            }
        }

        /// <summary>
        /// Exposes the Business Document BusinessGeneratedIdentifier property.
        /// </summary>
        public string BusinessGeneratedId
        {
            get { return _businessDocument.BusinessGeneratedIdentifier; }
            set
            {
                if (value == _businessDocument.BusinessGeneratedIdentifier)
                    return;

                _businessDocument.BusinessGeneratedIdentifier = value;
            }
        }

        /// <summary>
        /// Exposes the Business Document GovernmentGeneratedIdentifier property.
        /// </summary>
        public string GovernmentGeneratedId
        {
            get { return _businessDocument.GovernmentGeneratedIdentifier; }
            set
            {
                if (value == _businessDocument.GovernmentGeneratedIdentifier)
                    return;

                _businessDocument.GovernmentGeneratedIdentifier = value;
            }
        }

        /// <summary>
        /// Exposes the Business Document InstanceDocument property.
        /// </summary>
        public XmlElement Instance
        {
            get { return _businessDocument.InstanceDocument; }
        }

        /// <summary>
        /// Exposes the Business Document IsSelected property.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // Selection is kept in this model, not in the BusinessDocument.
                if (value == _isSelected)
                    return;

                _isSelected = value;
            }
        }

        /// <summary>
        /// Indicates whether the Business Document has a Document instance.
        /// </summary>
        public bool HasBusinessDocumentInstance
        {
            get { return _businessDocument.HasBusinessDocumentInstance(); }
        }

        /// <summary>
        /// Custom ToString implementation.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Lets list controls that call ToString show the same text as DisplayName.
            return DisplayName;
        }
    }
}
