namespace EvneVan.PrecisionLaserTemplator.Interface
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;

    using EvneVan.PrecisionLaserTemplator.Entity;
    using EvneVan.PrecisionLaserTemplator.Enumerations;
    using EvneVan.PrecisionLaserTemplator.EventArgument;
    using EvneVan.PrecisionLaserTemplator.View;

    /// <summary>
    /// The open and save file selector. It raises PropertyChanged with "FileName" when a file is
    /// picked (JobFileName then holds it) and with "AutoSaveDate" when the autosave date changes.
    /// </summary>
    public interface IFileSelector : INotifyPropertyChanged
    {
        event EventHandler<DeleteEventArgs> Delete;

        /// <summary>
        /// Shows the selector modally; true when the user pressed OK.
        /// </summary>
        bool Show(MainForm owner);

        string JobFileName { get; }
        FileSaveType SaveType { get; }
        string JobName { get; }
        FileSelectorMode SelectorMode { set; }
        FileSaveType StartTab { set; }
        bool SDCardAvailable { set; }
        DriveInfo DriveInfo { set; }
        string HardDrivePath { set; }
        string DropInPath { set; }
        string SDCardPath { set; }
        List<SimpleFileInfo> HardDriveExistingFiles { set; }
        List<SimpleFileInfo> SDCardExistingFiles { set; }
        List<SimpleFileInfo> AutoSaveExistingFiles { set; }
        DateTime AutoSaveDate { get; set; }
        Image PreviewImage { set; }
        int PreviewWidth { get; }
        int PreviewHeight { get; }
    }
}
