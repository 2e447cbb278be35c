using System;
using EvneVan.PrecisionLaserTemplator.Exceptions;

namespace EvneVan.PrecisionLaserTemplator.Entity
{
    /// <summary>
    /// The LT55.encrypt file an encrypted install needs to start; it carries the password its
    /// files are protected with.
    /// </summary>
    [Serializable]
    public class EncryptionSettings
    {
        private string _password;

        public EncryptionSettings() { }

        public EncryptionSettings(string password)
        {
            _password = password;
        }

        /// <summary>
        /// A file without a password is invalid.
        /// </summary>
        public string GetPassword()
        {
            if (string.IsNullOrEmpty(_password)) throw new InvalidPasswordExcption();
            return _password;
        }
    }
}
