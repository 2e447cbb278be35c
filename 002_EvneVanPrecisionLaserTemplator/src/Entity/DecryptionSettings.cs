using System;
using EvneVan.PrecisionLaserTemplator.Exceptions;

namespace EvneVan.PrecisionLaserTemplator.Entity
{
    /// <summary>
    /// The LT55.decrypt file: the password of an encrypted install, kept by an unencrypted one so
    /// it can read such files.
    /// </summary>
    [Serializable]
    public class DecryptionSettings
    {
        private string _password;

        public DecryptionSettings() { }

        public DecryptionSettings(string password)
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
