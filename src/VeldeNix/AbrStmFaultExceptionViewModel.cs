#region File header

// ABSTRACT
// Class representing the STM Exceptions Properties for MVVM binding.

#endregion File header

#region namespaces

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Abr.SecurityTokenManager.Exceptions;

#endregion namespaces

namespace VeldeNix
{
    /// <summary>
    /// Class representing the STM Exceptions Properties for MVVM binding.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable",
        Justification = "Child classes have no disposable fields.")]
    public class AbrStmFaultExceptionViewModel : SBRExceptionModel, ISBRFaultExceptionModel
    {
        /// <summary>
        /// Holds only the text set by callers. The fault's user advice is appended when the
        /// property is read and is never stored here.
        /// </summary>
        private string _userNotification;

        /// <summary>
        /// View Model for an STM (Server Token Manager) Fault exception.
        /// </summary>
        /// <param name="exception"></param>
        public AbrStmFaultExceptionViewModel(STMFaultException exception)
            : base(exception)
        {
            if (exception == null)
                throw new ArgumentNullException("exception");

            // Kept with its concrete type so that Code, SubCodeHierarchy and STSFaultDetails can
            // be read without casting the base Exception.
            this.stmFaultException = exception;
        }

        /// <summary>
        /// Returns the Session Token expiry date/time.
        /// </summary>
        public DateTime? AvailableAfter
        {
            // STM faults here never carry a retry time, so this is always null and
            // HasAvailableAfterInformation is always false.
            get { return null; }
        }

        /// <summary>
        /// Returns the STM Code Value of the exception.
        /// </summary>
        public string CodeValue
        {
            get { return this.stmFaultException.Code.Value; }
        }

        /// <summary>
        /// Returns the STM Details as a string.
        /// </summary>
        public string DetailString
        {
            get { return this.stmFaultException.DetailsAsString; }
        }

        /// <summary>
        /// Returns the EventCode of the STM Exception.
        /// </summary>
        public string EventCode
        {
            get
            {
                var eventCode = String.Empty;

                // STSFaultDetails is optional. Without it the event code is an empty string.
                if (this.stmFaultException.STSFaultDetails != null)
                    eventCode = this.stmFaultException.STSFaultDetails.EventCode;

                return eventCode;
            }
        }

        /// <summary>
        /// Indicates whether the STM exception carries information about the 
        /// Session Token expiry date/time.
        /// </summary>
        public bool HasAvailableAfterInformation
        {
            get { return false; }
        }

        /// <summary>
        /// Returns the node of the STM exception.
        /// </summary>
        public string Node
        {
            get { return this.stmFaultException.Node; }
        }

        /// <summary>
        /// Returns the reason of the STM Exception.
        /// </summary>
        public string Reason
        {
            get { return this.stmFaultException.ReasonText; }
        }

        /// <summary>
        /// Returns the sub-codes of the STM exception.
        /// </summary>
        public List<string> SubCodeValues
        {
            get
            {
                // A new list is built on every read, so changes to the result do not reach the
                // fault.
                var codes = from code in this.stmFaultException.SubCodeHierarchy select code.Value;

                return codes.ToList();
            }
        }

        /// <summary>
        /// Returns the user notification of the STM exception.
        /// </summary>
        public override string UserNotification
        {
            get
            {
                var note = _userNotification;

                // Joins the caller's text and the advice with one space, e.g. "Try again." and
                // "Check your key." give "Try again. Check your key.". With no advice, the
                // caller's text is returned as it was set, null included.
                if (!String.IsNullOrEmpty(this.userAdvice))
                {
                    note = String.IsNullOrEmpty(_userNotification)
                               ? this.userAdvice
                               : _userNotification + " " + this.userAdvice;
                }

                return note;
            }
            set
            {
                // Raises no PropertyChanged, so a bound view will not refresh on its own.
                if (value == _userNotification)
                    return;

                _userNotification = value;
            }
        }

        /// <summary>
        /// Returns the user advice of the STM exception.
        /// </summary>
        private string userAdvice
        {
            get
            {
                var advice = String.Empty;

                if (this.stmFaultException.STSFaultDetails != null)
                    advice = this.stmFaultException.STSFaultDetails.UserAdvice;

                return advice;
            }
        }

        /// <summary>
        /// The exception object.
        /// </summary>
        private STMFaultException stmFaultException { get; set; }
    }
}
