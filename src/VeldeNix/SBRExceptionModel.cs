#region File header

// ABSTRACT
// Base view model class for all SBR exception view models.

#endregion File header

#region namespaces

using System;

#endregion namespaces

namespace VeldeNix
{
    /// <summary>
    /// Base view model class for all SBR exception view models.
    /// </summary>
    public class SBRExceptionModel : SBRModelBase, ISBRExceptionModel
    {
        /// <summary>
        /// View Model for an SBR or Abr Xbrl exception.
        /// </summary>
        /// <param name="exception"></param>
        public SBRExceptionModel(Exception exception)
        {
            // Rejecting null here lets Message and InnerMessage read Exception without checking
            // it.
            if (exception == null)
                throw new ArgumentNullException("exception");

            // Exception has a private setter, so this is the only place it is assigned.
            Exception = exception;
        }

        /// <summary>
        /// Returns the display name of the selected exception.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                if (Exception == null)
                    return "Unknown";

                return this.Exception.Message;
            }
        }

        /// <summary>
        /// Returns the exception message.
        /// </summary>
        public string Message
        {
            get { return this.Exception.Message; }
        }

        /// <summary>
        /// Returns the inner exception message.
        /// </summary>
        public string InnerMessage
        {
            get
            {
                // Returns an empty string rather than null when there is no inner exception. Only
                // the first inner level is shown.
                var inner = String.Empty;

                if (this.Exception.InnerException != null)
                    inner = this.Exception.InnerException.Message;

                return inner;
            }
        }

        /// <summary>
        /// Returns the native exception object.
        /// </summary>
        protected Exception Exception { get; private set; }

        /// <summary>
        /// Informs the user what action, if any, they should take.
        /// </summary>
        public virtual String UserNotification { get; set; }

        /// <summary>
        /// Indicates whether a request can be resent i.e. forcing the
        /// controller to start the background worker again
        /// </summary>
        public bool IsRetryable { get; set; }
    }
}
