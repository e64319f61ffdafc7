#region File header

// ABSTRACT
// What the fault exception view models (SBR core and STM) offer.

#endregion File header

#region namespaces

using System;
using System.Collections.Generic;

#endregion namespaces

namespace VeldeNix
{
    /// <summary>
    /// What the fault exception view models offer.
    /// </summary>
    public interface ISBRFaultExceptionModel : ISBRExceptionModel
    {
        /// <summary>
        /// Returns the code value of the fault.
        /// </summary>
        string CodeValue { get; }

        /// <summary>
        /// Returns the sub-code values of the fault.
        /// </summary>
        List<string> SubCodeValues { get; }

        /// <summary>
        /// Returns the reason of the fault.
        /// </summary>
        string Reason { get; }

        /// <summary>
        /// Returns the node of the fault.
        /// </summary>
        string Node { get; }

        /// <summary>
        /// Returns the details of the fault as a string.
        /// </summary>
        string DetailString { get; }

        /// <summary>
        /// Returns the date/time when the request can be sent again, if known.
        /// </summary>
        DateTime? AvailableAfter { get; }

        /// <summary>
        /// Returns the event code of the fault.
        /// </summary>
        string EventCode { get; }
    }
}
