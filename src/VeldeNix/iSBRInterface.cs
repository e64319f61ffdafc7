#region File header

// ABSTRACT
// The COM interface of SBRManager: what its callers set and call.

#endregion File header

#region namespaces

using System.Runtime.InteropServices;

#endregion namespaces

namespace VeldeNix
{
    /// <summary>
    /// The COM interface of SBRManager.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("1084ACD3-EFD2-412F-9576-AEF83CBBAF03")]
    public interface iSBRInterface
    {
        /// <summary>
        /// The EMPDUPE file to convert: a bare file name is taken from the data folder.
        /// </summary>
        string EMPDUPE_Path { get; set; }

        /// <summary>
        /// The alias of the credential that Send signs with.
        /// </summary>
        string Credential { get; set; }

        /// <summary>
        /// The password of that credential.
        /// </summary>
        string Password { get; set; }

        /// <summary>
        /// True while Send is lodging the outbox.
        /// </summary>
        bool IsBusy { get; }

        /// <summary>
        /// The message type that Convert_EMPDUPE reports as, one of GetMessageTypes.
        /// </summary>
        string MessageType { get; set; }

        /// <summary>
        /// Converts the EMPDUPE file into an XBRL report queued in the outbox.
        /// </summary>
        void Convert_EMPDUPE();

        /// <summary>
        /// Lodges the queued reports on a background thread.
        /// </summary>
        void Send();

        /// <summary>
        /// The keystore's user credentials.
        /// </summary>
        SBRCredential[] GetCredentials();

        /// <summary>
        /// The report types.
        /// </summary>
        SBRMessageType[] GetMessageTypes();
    }
}
