#region File header

// ABSTRACT
// What every SBR exception view model offers.

#endregion File header

namespace VeldeNix
{
    /// <summary>
    /// What every SBR exception view model offers.
    /// </summary>
    public interface ISBRExceptionModel
    {
        /// <summary>
        /// Returns the display name of the exception.
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// Returns the exception message.
        /// </summary>
        string Message { get; }

        /// <summary>
        /// Returns the inner exception message.
        /// </summary>
        string InnerMessage { get; }

        /// <summary>
        /// Informs the user what action, if any, they should take.
        /// </summary>
        string UserNotification { get; set; }

        /// <summary>
        /// Indicates whether a request can be resent.
        /// </summary>
        bool IsRetryable { get; set; }
    }
}
