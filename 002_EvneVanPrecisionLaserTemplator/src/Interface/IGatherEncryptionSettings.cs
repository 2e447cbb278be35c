using System;

namespace EvneVan.PrecisionLaserTemplator.Interface
{
    /// <summary>
    /// The encryption utility's form: takes the password for an encrypted install. Its
    /// implementer must be a Form.
    /// </summary>
    public interface IGatherEncryptionSettings
    {
        string Password { get; }

        event EventHandler SaveRequested;

        void ShowMessage(string message);

        void Close();
    }
}
