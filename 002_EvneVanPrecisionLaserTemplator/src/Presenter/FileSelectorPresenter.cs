namespace EvneVan.PrecisionLaserTemplator.Presenter
{
    #region Using Statements

    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    using EvneVan.PrecisionLaserTemplator.Domain;
    using EvneVan.PrecisionLaserTemplator.Entity;
    using EvneVan.PrecisionLaserTemplator.EventArgument;
    using EvneVan.PrecisionLaserTemplator.Interface;
    using EvneVan.PrecisionLaserTemplator.Utility;

    #endregion

    /// <summary>
    /// A presenter for open and save file selection.
    /// </summary>
    public class FileSelectorPresenter
    {
        /// <summary>
        /// Gets the file name to open
        /// </summary>
        /// <param name="view">File selector view</param>
        /// <param name="fileName">Pass back the file name</param> 
        /// <returns>True if the filename is found</returns>
        public static bool OpenFile(IFileSelector view, out string fileName)
        {
            InitializeExisting(view, Enumerations.FileSelectorMode.Open);

            if (view.Show(PresenterContext.MainForm))
            {
                // Ensure template has been saved since last opening of templator
                if (PresenterContext.MainTemplate.TemplateData.IsDirty)
                {
                    string title = LanguageUtility.GetLocalizedTextOrDefault("OPEN_FILE_FORM", "Open File"),
                           prompt = LanguageUtility.GetLocalizedTextOrDefault("PROMPT_OPEN_PENDING_CHANGES", "Are you sure you would like to open a file?  You will lose any pending changes.");

                    var result = UserMessage.Display(title, prompt, MessageBoxButtons.YesNo, Enumerations.MessageBoxIcons.Question);

                    if (result == DialogResult.Yes)
                    {
                        // Once the user agrees, the dirty flag is cleared before the file is
                        // actually opened. If the open then fails, the unsaved changes are no
                        // longer flagged.
                        PresenterContext.MainTemplate.TemplateData.IsDirty = false;
                    }
                    else
                    {
                        fileName = string.Empty;
                        return false;
                    }
                }

                fileName = view.JobFileName;
                return true;
            }

            fileName = string.Empty;
            return false;
        }

        /// <summary>
        /// Gets the file name to save
        /// </summary>
        public static bool SaveFile(IFileSelector view, out Enumerations.FileSaveType saveType, out string jobName, out string fileName)
        {
            InitializeExisting(view, Enumerations.FileSelectorMode.Save);

            if (view.Show(PresenterContext.MainForm))
            {
                fileName = view.JobFileName;
                saveType = view.SaveType;
                jobName = GetJobName(view);
                return true;
            }

            fileName = string.Empty;
            saveType = Enumerations.FileSaveType.Other;
            // The job name is read even on cancel. It is trimmed, and it is null when the view's
            // name is null.
            jobName = GetJobName(view);
            return false;
        }

        private static string GetJobName(IFileSelector view)
        {
            // Trimming strips spaces around the name because a trailing space in a folder name
            // makes job tracker lookups fail.
            return view?.JobName?.Trim(); //Trimming This will remove any leading/trailing blank spaces and should protect against directories with trailing space causing job tracker lookups to fail
        }

        /// <summary>
        /// Initialize the view.
        /// </summary>
        /// <param name="view">The view to initialize.</param>
        /// <param name="mode">The mode of the file selector.</param>
        private static void InitializeExisting(IFileSelector view, Enumerations.FileSelectorMode mode)
        {
            view.SelectorMode = mode;

            // The handlers are attached each time the selector opens and are never detached. A
            // view reused for another open or save receives each event more than once.
            view.Delete += OnDelete;

            try
            {
                //Open and Save do not return the same drive list.  In the case of Open, if there are locked drives, the Open file selector will not show files.  
                //A smart phone registers as a removable drive, so an attempt to create a directory fails because the drive is locked.
                //Locked drives are therefore ignored when opening files.
                if (mode == EvneVan.PrecisionLaserTemplator.Enumerations.FileSelectorMode.Open)
                {
                    // Locked drives are ignored only while this scope is alive, so the card check
                    // has to happen inside the using block.
                    using (new SDCardUtility.IgnoreLockedDrives())
                    {
                        view.SDCardAvailable = SDCardUtility.SDCardPresent;
                    }
                }
                else
                {
                    view.SDCardAvailable = SDCardUtility.SDCardPresent;
                }
                view.DriveInfo = SDCardUtility.DriveInformation;
            }
            catch (Exception exception)
            {
                UserMessage.SaveExceptionToLog(exception);
                // Any failure while probing the card is logged and the card tab is hidden, so the
                // dialog still opens with the hard drive files.
                view.SDCardAvailable = false;
            }

            view.HardDrivePath = PresenterContext.UserDocuments;
            view.HardDriveExistingFiles = GetFiles(PresenterContext.UserDocuments, false, DateTime.Now, false);

            view.DropInPath = PresenterContext.AccessibleDropInLocation;

            try
            {
                //Locked drives are ignored when opening files (see above).
                if (mode == EvneVan.PrecisionLaserTemplator.Enumerations.FileSelectorMode.Open)
                {
                    using (new SDCardUtility.IgnoreLockedDrives())
                    {
                        if (SDCardUtility.SDCardPresent)
                        {
                            view.SDCardExistingFiles = GetFiles(SDCardUtility.SDCardDrive, false, DateTime.Now, false);
                            view.SDCardPath = SDCardUtility.SDCardDrive;
                        }
                    }

                    // Autosaves are listed only when opening and start with today's files. A later
                    // date change reloads them in OnViewPropertyChanged.
                    view.AutoSaveExistingFiles = GetFiles(PresenterContext.AutoSavePath, true, DateTime.Now, false);
                    view.AutoSaveDate = DateTime.Now;
                }
                else
                {
                    if (SDCardUtility.SDCardPresent)
                    {
                        view.SDCardExistingFiles = GetFiles(SDCardUtility.SDCardDrive, false, DateTime.Now, false);
                        view.SDCardPath = SDCardUtility.SDCardDrive;
                    }
                }
            }
            catch (Exception exception)
            {
                UserMessage.SaveExceptionToLog(exception);
                view.SDCardAvailable = false;
            }

            // The hard drive tab is preselected only when the saved location is exactly the
            // documents path, which is a plain string comparison that is case-sensitive.
            if (PresenterContext.UserSettings.SaveLocation == PresenterContext.UserDocuments)
            {
                view.StartTab = Enumerations.FileSaveType.HardDrive;
            }
            
            view.PropertyChanged += OnViewPropertyChanged;
        }

        /// <summary>
        /// Event handler for when the delete button has been clicked.
        /// </summary>
        private static void OnDelete(object sender, DeleteEventArgs e)
        {
            // Removed stays false when the user declines, so the view keeps the entry.
            e.Removed = false;

            var fileInfo = new FileInfo(e.FileName);

            var agree = PresenterContext.MainForm.UserConfirmAction(string.Format("Are you sure you would like to delete '{0}'?", fileInfo.Name));

            if (agree)
            {
                //Modifying the delete to work with the new file structure.  Need to delete the entire template file directory.  Check here 
                //as to not affect the way drop-ins and DXFs work.
                if (fileInfo.Extension.ToLower() == ".l55")
                {
                    // A template stored in its own folder, named as the file without its
                    // extension, is removed together with that whole folder.
                    if (fileInfo.DirectoryName != null && fileInfo.Directory != null && fileInfo.Directory.Name == Path.GetFileNameWithoutExtension(fileInfo.Name))
                    {
                        e.Removed = true;
                        // Removed is set before the move, so if the move throws, Removed stays
                        // true.
                        FileOperationApiWrapper.MoveToRecycleBin(fileInfo.Directory.FullName);
                    }
                    else //Revert to original method
                    {
                        e.Removed = true;
                        FileOperationApiWrapper.MoveToRecycleBin(fileInfo.FullName);
                    }
                }
                else
                {
                    e.Removed = true;
                    FileOperationApiWrapper.MoveToRecycleBin(fileInfo.FullName);
                }
            }
        }

        /// <summary>
        /// Event handler for when the date is changed for auto save.
        /// </summary>
        private static void OnViewPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var view = (IFileSelector)sender;
            switch (e.PropertyName)
            {
                case "AutoSaveDate":
                    view.AutoSaveExistingFiles = GetFiles(PresenterContext.AutoSavePath, true, view.AutoSaveDate, false);
                    break;
                case "FileName":
                    try
                    {
                        //Need this flag to deal with fact hexagons drawn in 3x3 mode and zooming out to view all components won't fit into template.
                        PresenterContext.UserSettings.OpeningForFileSelection = true;

                        // Only the .dxf extension is treated as DXF. Every other file is opened as
                        // template data.
                        if (view.JobFileName.ToLower().EndsWith(".dxf"))
                        {
                            var dxfFile = Domain.DomainFactory.Open<DXFFile>(view.JobFileName);
                            view.PreviewImage = dxfFile.DrawDxf(view.PreviewWidth, view.PreviewHeight);
                        }
                        else
                        {
                            //The drawing logic is shared by the template and dxf sources, so stretches are drawn in the preview as well.
                            TemplateData templateData = Domain.DomainFactory.Open<TemplateData>(view.JobFileName);                            
                            var dxfFile = new DXFFile() { TemplateData = templateData };
                            view.PreviewImage = dxfFile.DrawDxf(view.PreviewWidth, view.PreviewHeight, 0.0, false, false);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A preview that fails to load is logged only. The old preview image stays
                        // in place and no message is shown.
                        UserMessage.SaveExceptionToLog(ex);
                        //Have seen a template image throw an error, but was not able to track it down.  Do not want user seeing message.  Had logged this for future investigation if this pop back up.
                    }
                    finally
                    {
                        //Need this flag to deal with fact hexagons drawn in 3x3 mode and zooming out to view all components won't fit into template.
                        PresenterContext.UserSettings.OpeningForFileSelection = false;
                    }
                    break;
            }
        }

        /// <summary>
        /// Gets the simple file info for all the specified directories
        /// files.
        /// </summary>
        /// <param name="path">The path to get the files at</param>
        /// <param name="autoSave">A value indicating whether the files are auto save.</param>
        /// <param name="autoSaveDate">The date to filter the auto save files.</param>
        /// <param name="getDropIns">A value indicating whether to get drop in files.</param>
        /// <returns>A list of simple file info objects.</returns>
        public static List<SimpleFileInfo> GetFiles(string path, bool autoSave, DateTime autoSaveDate, bool getDropIns)
        {
            var directoryInfo = new DirectoryInfo(path);
            var files = new ConcurrentBag<SimpleFileInfo>();

            // Subfolders are read in parallel into a ConcurrentBag, so the order in which they are
            // added is not fixed. The final sort by LastModified sets the order shown.
            Parallel.ForEach(
                directoryInfo.GetDirectories(),
                dir =>
                    {
                        // The drop-in folder is matched by substring, case-insensitively, so any
                        // folder whose path contains the drop-in path is skipped. When getDropIns
                        // is true no subfolder is searched at all, only the root.
                        if (!dir.Attributes.HasFlag(FileAttributes.Hidden) && dir.Exists && !dir.FullName.ToLower().Contains(PresenterContext.AccessibleDropInLocation.ToLower()) && !getDropIns)
                        {
                            //Only the directory itself is searched, so .L55 files at the higher level of a converted template folder are not included twice.
                            AddFilesFromDirectory(dir, files, autoSave, autoSaveDate);
                        }
                    });

            // The root folder is read after all subfolders have finished, so its DXFs are checked
            // for duplicates against every template and DXF already found.
            AddFilesFromDirectory(directoryInfo, files, autoSave, autoSaveDate);

            // Newest first. Entries with equal LastModified keep no fixed order because the bag's
            // order varies.
            var results = files.ToList().OrderByDescending(x => x.LastModified).ToList();

            return results;
        }

        /// <summary>
        /// Adds the template files from the directory, and its DXF files only if no .L55 file was found.
        /// </summary>
        /// <param name="info">The directory.</param>
        /// <param name="value">A collection of template simple file info objects.</param>
        /// <param name="autoSave">A value indicating whether the simple file infos are for auto save.</param>
        /// <param name="autoSaveDate">The date for filtering the auto save files.</param>
        private static void AddFilesFromDirectory(DirectoryInfo info, ConcurrentBag<SimpleFileInfo> value, bool autoSave, DateTime autoSaveDate)
        {
            var foundTemplateInBase = false;
            var templateFiles = info.GetFiles("*.l55").ToList();
            // Autosaves sit two folder levels down, so templates are also read from grandchild
            // directories. Direct children are searched only by the top-level call in GetFiles.
            if (autoSave)
            {
                // Added an extra level of checking because the .L55 storage changed to be in a folder.
                foreach (var directoryInfo in info.GetDirectories())
                {                    
                    foreach (var subDirectory in directoryInfo.GetDirectories())
                    {
                        templateFiles.AddRange(subDirectory.GetFiles("*.l55"));
                    }
                }
            }
            foreach (var file in templateFiles)
            {
                // Get only templates, no auto save; or get only templates, autosaved, and same date as autosave request
                if (!autoSave || (file.LastWriteTime.Date == autoSaveDate.Date))
                {
                    value.Add(new SimpleFileInfo(file, autoSave));
                    foundTemplateInBase = true;
                }
            }
            // DXF files are only listed for a directory that produced no matching template. For
            // autosaves a template from another day does not count, so that day's DXFs can still
            // appear.
            if (foundTemplateInBase)
            {
                return;
            }

            foreach (var file in info.GetFiles("*.dxf"))
            {
                var skipFlag = false;
                // Any name containing "_1.dxf" through "_249.dxf" is skipped, so numbered DXF
                // outputs stay out of the list. Because the test is Contains on the full path, a
                // folder name with that pattern would skip every DXF inside it.
                for (var i = 1; i < 250; i++)
                {
                    if (file.FullName.Contains(string.Format("_{0}.dxf", i)))
                    {
                        skipFlag = true;
                    }
                }

                if (skipFlag)
                {
                    continue;
                }

                //If a DXF is created from a template, and the .L55 is converted, there will be two .dxf files with the same name.  One will be a sub directory created by the conversion process.
                SimpleFileInfo newSimpleFile = new SimpleFileInfo(file, autoSave);
                bool found = false;
                // Other directories add to the bag in parallel, so the scan and the add below
                // hold the bag's lock, and two DXFs with the same display name are not both
                // listed.
                lock (value)
                {
                    foreach (SimpleFileInfo simpleFile in value)
                    {
                        if (simpleFile.DisplayName == newSimpleFile.DisplayName)
                        {
                            found = true;
                            break;
                        }
                    }

                    if (found)
                    {
                        continue;
                    }

                    // Get only templates, no auto save; or get only templates, autosaved, and same date as autosave request
                    if (!autoSave || (file.LastWriteTime.Date == autoSaveDate.Date))
                    {
                        value.Add(newSimpleFile);
                    }
                }
            }
        }
    }
}
