#region File header

// ABSTRACT
// Stand-in for the outside Abr.AuskeyManager.KeyStore library, which no package registry serves
// here. Only the members that SBRKeyStoreModel and SBRCredentialModel call. It reads a keystore
// file in a plain XML format of its own:
//   <keystore>
//     <credential alias="..." kind="user" abn="..." legalName="..." givenNames="..." familyName="...">
//       <certificate>base64 DER certificate</certificate>
//       <pkcs12>base64 password-protected PKCS#12 of the certificate and its private key</pkcs12>
//     </credential>
//   </keystore>

#endregion File header

#region namespaces

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Linq;

#endregion namespaces

namespace Abr.AuskeyManager.KeyStore
{
    /// <summary>
    /// A keystore of AUSkey credentials.
    /// </summary>
    public class AbrKeyStore
    {
        /// <summary>
        /// The credentials, in file order.
        /// </summary>
        private readonly List<AbrCredential> _credentials;

        /// <summary>
        /// Reads a keystore file; a credential of kind "user" becomes an AbrUserCredential.
        /// </summary>
        public AbrKeyStore(Stream stream)
        {
            _credentials = XDocument.Load(stream).Root.Elements("credential")
                .Select(e => (string) e.Attribute("kind") == "user" ? new AbrUserCredential(e) : new AbrCredential(e))
                .ToList();
        }

        /// <summary>
        /// The user credentials of the keystore.
        /// </summary>
        public IEnumerable<AbrCredential> GetCurrentUserCredentials()
        {
            return _credentials.OfType<AbrUserCredential>();
        }

        /// <summary>
        /// The credential with the given alias.
        /// </summary>
        /// <exception cref="KeyNotFoundException">No credential has that alias.</exception>
        public AbrCredential GetCredential(string alias)
        {
            var credential = _credentials.FirstOrDefault(c => c.Id == alias);
            if (credential == null)
                throw new KeyNotFoundException("No credential with alias '" + alias + "' in the keystore.");

            return credential;
        }
    }

    /// <summary>
    /// A credential of the keystore: its certificate and password-protected private key.
    /// </summary>
    public class AbrCredential
    {
        /// <summary>
        /// Renewal is due this many days before the certificate expires.
        /// </summary>
        public const int RenewalDays = 30;

        private readonly X509Certificate2 _certificate;
        private readonly byte[] _pkcs12;

        internal AbrCredential(XElement element)
        {
            Id = (string) element.Attribute("alias");
            _certificate = new X509Certificate2(Convert.FromBase64String((string) element.Element("certificate")));
            _pkcs12 = Convert.FromBase64String((string) element.Element("pkcs12"));
        }

        /// <summary>
        /// The credential's alias.
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// True when the certificate expires within RenewalDays.
        /// </summary>
        public bool IsReadyForRenewal()
        {
            return _certificate.NotAfter <= DateTime.Now.AddDays(RenewalDays);
        }

        /// <summary>
        /// Opens the PKCS#12 with the password: the certificate with its private key.
        /// </summary>
        /// <exception cref="CryptographicException">A wrong password.</exception>
        public X509Certificate2 PrivateKey(SecureString password, X509KeyStorageFlags flags)
        {
            try
            {
                return new X509Certificate2(_pkcs12, password, flags);
            }
            catch (CryptographicException ex)
            {
                throw new CryptographicException("The password does not open the credential '" + Id + "'.", ex);
            }
        }
    }

    /// <summary>
    /// A credential issued to a person acting for a business.
    /// </summary>
    public class AbrUserCredential : AbrCredential
    {
        internal AbrUserCredential(XElement element) : base(element)
        {
            Abn = (string) element.Attribute("abn");
            LegalName = (string) element.Attribute("legalName");
            GivenNames = (string) element.Attribute("givenNames");
            FamilyName = (string) element.Attribute("familyName");
        }

        public string Abn { get; private set; }
        public string LegalName { get; private set; }
        public string GivenNames { get; private set; }
        public string FamilyName { get; private set; }
    }
}
