#region File header

// ABSTRACT
// Class representing the Public Credentials properties for MVVM binding.

#endregion File header

#region namespaces

using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Abr.AuskeyManager.KeyStore;

#endregion namespaces

namespace VeldeNix
{
    /// <summary>
    /// Class representing the Public Credentials properties for MVVM binding.
    /// </summary>
    public class SBRCredentialModel : SBRModelBase
    {
        /// <summary>
        /// The governing KeyStore credential object.
        /// </summary>
        private AbrUserCredential _credential;

        /// <summary>
        /// Indicates whether the credential is selected.
        /// </summary>
        private bool _isSelected;

        /// <summary>
        /// View Model for a KeyStore credential.
        /// </summary>
        /// <param name="credential"></param>
        public SBRCredentialModel(AbrCredential credential)
        {
            if (credential == null)
                throw new ArgumentNullException("credential");

            // Only user credentials are accepted. Any other AbrCredential kind is rejected with
            // ArgumentException, so a list built from mixed kinds fails at the first one.
            _credential = credential as AbrUserCredential;
            if (_credential == null)
                throw new ArgumentException("Credential is not a valid user credential.", "credential");

            // Formatted once, here, with the current culture. It does not follow later changes to
            // the credential.
            DisplayName = string.Format(
                CultureInfo.CurrentCulture,
                "{0} {1} of {2} with ABN: {3}",
                _credential.GivenNames,
                _credential.FamilyName,
                _credential.LegalName,
                _credential.Abn);
        }

        /// <summary>
        /// Returns the credential's Alias, which serves to uniquely
        /// identify the credentials in a KeyStore.
        /// </summary>
        public string Alias
        {
            // This Id is the alias that SBRKeyStoreModel passes to KeyStore.GetCredential.
            get { return _credential.Id; }
        }

        /// <summary>
        /// Returns the credential's ABN.
        /// </summary>
        public string Abn
        {
            get { return _credential.Abn; }
        }

        /// <summary>
        /// Returns the credential holder's full name.
        /// </summary>
        public string FullName
        {
            get { return _credential.GivenNames + " " + _credential.FamilyName; }
        }

        /// <summary>
        /// Returns the organisation's name.
        /// </summary>
        public string OrganisationName
        {
            get { return _credential.LegalName; }
        }

        /// <summary>
        /// Indicates whether the credential is selected.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected == value)
                    return;

                _isSelected = value;
                // The only property in this class that raises PropertyChanged. It is skipped when
                // the value is unchanged, so bound controls are not notified twice.
                OnPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Custom ToString implementation.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return DisplayName;
        }
    }
}
