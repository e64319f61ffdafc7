#region File header

// ABSTRACT
// Plain stand-in for the outside Abr.SecurityTokenManager library and the token service that the
// SBR gateway asks before it accepts a signed request (a sign-in service, not rebuilt here). It
// refuses a certificate without a private key or outside its validity dates with an
// STMFaultException, and otherwise issues a token naming the certificate.

#endregion File header

#region namespaces

using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Abr.SecurityTokenManager.Exceptions;

#endregion namespaces

namespace Abr.SecurityTokenManager
{
    /// <summary>
    /// The token service.
    /// </summary>
    public static class SecurityTokenService
    {
        /// <summary>
        /// Issues a token for the certificate, or refuses it with an STMFaultException.
        /// </summary>
        public static string Issue(X509Certificate2 certificate)
        {
            if (!certificate.HasPrivateKey)
                throw new STMFaultException("NoPrivateKey", "The credential's private key was not supplied.",
                                            "Open the credential with its password and send again.");

            DateTime now = DateTime.Now;
            if (now < certificate.NotBefore || now > certificate.NotAfter)
                throw new STMFaultException("CertificateNotValid", string.Format(CultureInfo.InvariantCulture,
                                                "The credential is valid from {0:yyyy-MM-dd} to {1:yyyy-MM-dd} only.",
                                                certificate.NotBefore.ToUniversalTime(), certificate.NotAfter.ToUniversalTime()),
                                            "Renew the credential and send again.");

            return certificate.Thumbprint + "/" + now.AddMinutes(30).ToString("o", CultureInfo.InvariantCulture);
        }
    }
}

namespace Abr.SecurityTokenManager.Exceptions
{
    /// <summary>
    /// A fault code.
    /// </summary>
    public class STMFaultCode
    {
        public STMFaultCode(string value)
        {
            Value = value;
        }

        public string Value { get; private set; }
    }

    /// <summary>
    /// The details of a token service fault.
    /// </summary>
    public class STSFaultDetails
    {
        public string EventCode { get; set; }
        public string UserAdvice { get; set; }
    }

    /// <summary>
    /// A fault of the token service.
    /// </summary>
    public class STMFaultException : Exception
    {
        /// <summary>
        /// A Sender fault that refuses the authentication, with the given sub-code.
        /// </summary>
        public STMFaultException(string subCode, string reasonText, string userAdvice) : base(reasonText)
        {
            Code = new STMFaultCode("Sender");
            SubCodeHierarchy = new ReadOnlyCollection<STMFaultCode>(
                new[] { "FailedAuthentication", subCode }.Select(c => new STMFaultCode(c)).ToList());
            ReasonText = reasonText;
            Node = "SecurityTokenService";
            DetailsAsString = "FailedAuthentication/" + subCode + ": " + reasonText;
            STSFaultDetails = new STSFaultDetails { EventCode = "STM." + subCode, UserAdvice = userAdvice };
        }

        public STMFaultCode Code { get; private set; }
        public ReadOnlyCollection<STMFaultCode> SubCodeHierarchy { get; private set; }
        public string ReasonText { get; private set; }
        public string Node { get; private set; }
        public string DetailsAsString { get; private set; }
        public STSFaultDetails STSFaultDetails { get; private set; }
    }
}
