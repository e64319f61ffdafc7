#region File header

// ABSTRACT
// Class representing the SBR Exception Properties for MVVM binding.

#endregion File header

#region namespaces

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Sbr.Core.Services.Requester;

#endregion namespaces

namespace VeldeNix
{
    /// <summary>
    /// Class representing the SBR Exception Properties for MVVM binding.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1049:TypesThatOwnNativeResourcesShouldBeDisposable",
        Justification = "This class is not disposable.")]
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable",
        Justification = "Child classes have no disposable fields.")]
    public class SBRCoreExceptionModel : SBRExceptionModel, ISBRFaultExceptionModel
    {
        /// <summary>
        /// View Model for an SBR Core exception.
        /// </summary>
        /// <param name="sbrCoreException"></param>
        public SBRCoreExceptionModel(SBRCoreException sbrCoreException) : base(sbrCoreException)
        {
            if (sbrCoreException == null)
                throw new ArgumentNullException("exception");

            // Kept with its concrete type so that Code, SubCodeHierarchy and the unavailable
            // details can be read without casting the base Exception.
            this.sbrCoreException = sbrCoreException;
        }

        /// <summary>
        /// Returns the SBRCode Value of the exception.
        /// </summary>
        public string CodeValue
        {
            get { return this.sbrCoreException.Code.Value; }
        }

        /// <summary>
        /// Returns the Sub-code values of the exception.
        /// </summary>
        public List<string> SubCodeValues
        {
            get
            {
                // A new list is built on every read, so changes to it do not reach the exception.
                var codes = from code in this.sbrCoreException.SubCodeHierarchy select code.Value;

                return codes.ToList();
            }
        }

        /// <summary>
        /// Returns the reason of the exception.
        /// </summary>
        public string Reason
        {
            get { return this.sbrCoreException.ReasonText; }
        }

        /// <summary>
        /// Returns the node of the exception.
        /// </summary>
        public string Node
        {
            get { return this.sbrCoreException.Node; }
        }

        /// <summary>
        /// Returns the Details of the exception as a string.
        /// </summary>
        public string DetailString
        {
            get { return this.sbrCoreException.DetailsAsString; }
        }

        /// <summary>
        /// Returns the date/time when the next retry can be sent.
        /// </summary>
        public DateTime? AvailableAfter
        {
            get
            {
                DateTime? afterTime = null;

                // Only SBRUnavailableException carries a retry time. Every other SBR exception
                // gives null.
                if (this.isUnavailable)
                {
                    // The as-cast cannot yield null here, because isUnavailable has just checked
                    // the type.
                    var unavException = this.sbrCoreException as SBRUnavailableException;
                    afterTime = unavException.AvailableAfter;
                }

                return afterTime;
            }
        }

        /// <summary>
        /// Returns the EventCode of the exception.
        /// </summary>
        public string EventCode
        {
            // SBR core exceptions expose no event code here, so this is always empty.
            get { return String.Empty; }
        }

        /// <summary>
        /// private method that indicates whether the exception is of a Unavailable type.
        /// </summary>
        private bool isUnavailable
        {
            // Tests the base Exception, which is the same object as sbrCoreException because both
            // come from the constructor argument.
            get { return this.Exception is SBRUnavailableException; }
        }

        /// <summary>
        /// private method that indicates whether the Unavailable type exception
        /// has an Available after value.
        /// </summary>
        private bool hasAvailableAfterInformation
        {
            get
            {
                var has = false;

                // False for every exception that is not an SBRUnavailableException.
                if (this.isUnavailable)
                {
                    var unavException = this.sbrCoreException as SBRUnavailableException;
                    has = unavException.HasAvailableAfter;
                }

                return has;
            }
        }

        /// <summary>
        /// The native exception object.
        /// </summary>
        private SBRCoreException sbrCoreException { get; set; }
    }
}
