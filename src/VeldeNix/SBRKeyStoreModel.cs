#region File header

// ABSTRACT
// Class representing the SBR Auskey Keystore properties for MVVM binding.

#endregion File header

#region namespaces

using System;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using Abr.AuskeyManager.KeyStore;

#endregion namespaces

namespace VeldeNix
{
    /// <summary>
    /// Class representing the SBR Auskey Keystore properties for MVVM binding.
    /// </summary>
    public class SBRKeyStoreModel : SBRModelBase
    {
        /// <summary>
        /// The governing KeyStore object.
        /// </summary>
        private AbrKeyStore _keyStore;

        /// <summary>
        /// The Name of the KeyStore.
        /// </summary>
        private string _keyStoreName;

        /// <summary>
        /// The credentials contained within the KeyStore.
        /// </summary>
        private ReadOnlyCollection<SBRCredentialModel> _keyStoreCredentials;

        /// <summary>
        /// View Model for a KeyStore.
        /// </summary>
        public SBRKeyStoreModel()
        {
            // Loading happens in the constructor, so any keystore or credential error surfaces as
            // the wrapped exception thrown by new SBRKeyStoreModel().
            initialiseDefaultKeystore();
        }

        /// <summary>
        /// The governing KeyStore object.
        /// </summary>
        public AbrKeyStore KeyStore
        {
            get { return _keyStore; }
            set
            {
                if (_keyStore == value)
                    return;

                _keyStore = value;
            }
        }

        /// <summary>
        /// The Name of the KeyStore.
        /// </summary>
        public string KeyStoreName
        {
            get { return _keyStoreName; }
            set
            {
                if (_keyStoreName == value)
                    return;

                _keyStoreName = value;
            }
        }

        /// <summary>
        /// The credentials contained within the KeyStore.
        /// </summary>
        public ReadOnlyCollection<SBRCredentialModel> KeyStoreCredentials
        {
            get { return _keyStoreCredentials; }
            private set
            {
                if (_keyStoreCredentials == value)
                    return;

                _keyStoreCredentials = value;
            }
        }

        /// <summary>
        /// Indicates which credential is selected in the UI.
        /// </summary>
        public string SelectedCredentialAlias { get; set; }

        /// <summary>
        /// The password used to unlock the KeyStore credentials.
        /// </summary>
        public SecureString KeyStorePassword { get; set; }

        /// <summary>
        /// Returns the private key associated with the currently selected credential.
        /// </summary>
        public X509Certificate2 CurrentPrivateKey
        {
            get
            {
                // SelectedCredentialAlias and KeyStorePassword must be set first. The credential
                // is looked up again on every read.
                var selectedCredential = KeyStore.GetCredential(SelectedCredentialAlias);
                selectedCredential.IsReadyForRenewal();

                var key = selectedCredential.PrivateKey(KeyStorePassword, X509KeyStorageFlags.DefaultKeySet);

                return key;
            }
        }

        /// <summary>
        /// Opens the specified Keystore.
        /// </summary>
        /// <param name="keystoreFileName">The Keystore file name to open.</param>
        private void openKeystore(string keystoreFileName)
        {
            var fileName = string.Empty;

            // An empty name or a missing file is not an error here. KeyStore simply keeps its
            // current value.
            if (!string.IsNullOrEmpty(keystoreFileName))
            {
                var fileInfo = new FileInfo(keystoreFileName);

                if (fileInfo.Exists)
                {
                    fileName = fileInfo.FullName;

                    // The stream is closed as soon as the AbrKeyStore constructor returns.
                    using (var keystore = File.OpenRead(fileName))
                    {
                        KeyStore = new AbrKeyStore(keystore);
                    }

                    // Set only after the keystore has loaded, and always to the full path.
                    KeyStoreName = fileName;
                }
            }
        }

        /// <summary>
        /// Initialise the default keystore.
        /// </summary>
        private void initialiseDefaultKeystore()
        {
            try
            {
                //Get the keystore location. If not specified, use the default.
                var keystoreLocation = ConfigurationManager.AppSettings["keystoreLocation"] ??
                                       Path.Combine(
                                           Environment.GetFolderPath(
                                               Environment.SpecialFolder.ApplicationData),
                                           @"AUSKey\keystore.xml");

                // Only a missing setting falls back to the default path under the roaming
                // application data folder. An empty setting is passed on unchanged.
                openKeystore(keystoreLocation);

                // If no keystore was opened, KeyStore is null and this call throws. The catch
                // below reports that error.
                loadValidUserCredentialsFromKeystore();
            }
            catch (Exception ex)
            {
                // The original error is kept as the inner exception.
                throw new Exception("Error opening default key store", ex);
            }
        }

        /// <summary>
        /// Loads the list of the current user's credentials
        /// from the keystore.
        /// </summary>
        private void loadValidUserCredentialsFromKeystore()
        {
            // ToList runs the conversion immediately, so a credential that SBRCredentialModel
            // rejects aborts the whole load.
            KeyStoreCredentials = new ReadOnlyCollection<SBRCredentialModel> (
                KeyStore.GetCurrentUserCredentials()
                    .Select(credential => new SBRCredentialModel(credential))
                    .ToList());
        }
    }
}
