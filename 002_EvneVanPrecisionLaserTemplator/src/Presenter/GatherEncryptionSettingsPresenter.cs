using System;
using EvneVan.PrecisionLaserTemplator.Domain;
using EvneVan.PrecisionLaserTemplator.Entity;
using EvneVan.PrecisionLaserTemplator.Interface;

namespace EvneVan.PrecisionLaserTemplator.Presenter
{
    /// <summary>
    /// The encryption utility mode: saves the password the view takes as both the encryption
    /// file (LT55.encrypt) and the decryption file (LT55.decrypt), then closes the view.
    /// </summary>
    public class GatherEncryptionSettingsPresenter
    {
        private readonly IGatherEncryptionSettings _view;

        public GatherEncryptionSettingsPresenter(IGatherEncryptionSettings view)
        {
            _view = view;
            _view.SaveRequested += OnSaveRequested;
        }

        private void OnSaveRequested(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(_view.Password))
            {
                _view.ShowMessage("Please enter a password.");
                return;
            }

            DomainFactory.Save(PresenterContext.EncryptionSettingsPath, new EncryptionSettings(_view.Password));
            DomainFactory.Save(PresenterContext.DecryptionSettingsPath, new DecryptionSettings(_view.Password));
            _view.Close();
        }
    }
}
