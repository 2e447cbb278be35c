/*
 * Windows Forms dialog behind IFileSelector, filled and read by a presenter through its write-only
 * setters and read-back properties. Each location has a tab holding a list, and its folder is kept
 * in _paths. Switching tabs, typing a job name or picking a file recomputes _jobFileName, which is
 * the only value OK accepts. Deletion is handed to the Delete event's handler, and the list
 * changes only when that handler reports success. PropertyChanged announces a picked file or a
 * changed autosave date so listeners can react.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EvneVan.PrecisionLaserTemplator.Entity;
using EvneVan.PrecisionLaserTemplator.Enumerations;
using EvneVan.PrecisionLaserTemplator.EventArgument;
using EvneVan.PrecisionLaserTemplator.Interface;
using EvneVan.PrecisionLaserTemplator.Presenter;
using EvneVan.PrecisionLaserTemplator.Utility;

namespace EvneVan.PrecisionLaserTemplator.View
{
    /// <summary>
    /// The open and save file selector: one list per location (hard drive, SD card, autosaves,
    /// drop-ins) in tabs, a preview of the picked file and, when saving, the job name. A save
    /// goes to "folder\job\job.l55" in the chosen tab's folder, or to "folder\job.dxf" when the
    /// name ends in .dxf.
    /// </summary>
    public class FileSelectorForm : Form, IFileSelector
    {
        private readonly TabControl _tabs = new TabControl();
        private readonly Dictionary<FileSaveType, TabPage> _tabPages = new Dictionary<FileSaveType, TabPage>();
        /// <summary>
        /// Both keyed by the tab's FileSaveType, and filled together in AddTab for the four types
        /// added in the constructor.
        /// </summary>
        private readonly Dictionary<FileSaveType, ListBox> _lists = new Dictionary<FileSaveType, ListBox>();
        /// <summary>
        /// Only HardDrive, SDCard and DropIn get entries, so with the AutoSave tab selected no save
        /// name can be built.
        /// </summary>
        private readonly Dictionary<FileSaveType, string> _paths = new Dictionary<FileSaveType, string>();
        private readonly DateTimePicker _autoSaveDate = new DateTimePicker();
        private readonly Label _driveLabel = new Label();
        private readonly PictureBox _preview = new PictureBox();
        private readonly Label _jobNameLabel = new Label();
        private readonly TextBox _jobName = new TextBox();
        private readonly Button _ok = new Button();
        private FileSelectorMode _mode;
        /// <summary>
        /// Null whenever there is no valid target; OnOkClick refuses to close while it is null or
        /// empty.
        /// </summary>
        private string _jobFileName;

        public FileSelectorForm()
        {
            Size = new Size(820, 520);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;

            AddTab(FileSaveType.HardDrive, "FILE_TAB_HARD_DRIVE", "Hard Drive", null);
            AddTab(FileSaveType.SDCard, "FILE_TAB_SD_CARD", "SD Card", _driveLabel);
            AddTab(FileSaveType.AutoSave, "FILE_TAB_AUTO_SAVE", "Auto Save", _autoSaveDate);
            AddTab(FileSaveType.DropIn, "FILE_TAB_DROP_IN", "Drop-Ins", null);
            _tabs.Dock = DockStyle.Fill;
            // A save target depends on the selected tab's folder, so changing tabs rebuilds it.
            _tabs.SelectedIndexChanged += (sender, e) => SetSaveFileName();
            _autoSaveDate.Format = DateTimePickerFormat.Short;
            // Tells listeners the date changed so the autosave list can be refilled for it.
            _autoSaveDate.ValueChanged += (sender, e) => OnPropertyChanged("AutoSaveDate");

            Panel side = new Panel() { Dock = DockStyle.Right, Width = 320, Padding = new Padding(8) };
            _preview.Dock = DockStyle.Top;
            _preview.Height = 280;
            _preview.BorderStyle = BorderStyle.FixedSingle;
            _jobNameLabel.Text = LanguageUtility.GetLocalizedTextOrDefault("FILE_JOB_NAME", "Job Name");
            _jobNameLabel.Dock = DockStyle.Top;
            _jobName.Dock = DockStyle.Top;
            _jobName.TextChanged += (sender, e) => SetSaveFileName();

            FlowLayoutPanel buttons = new FlowLayoutPanel() { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            Button cancel = new Button() { Text = LanguageUtility.GetLocalizedTextOrDefault("CANCEL", "Cancel"), DialogResult = DialogResult.Cancel };
            Button delete = new Button() { Text = LanguageUtility.GetLocalizedTextOrDefault("DELETE", "Delete") };
            delete.Click += OnDeleteClick;
            _ok.Click += OnOkClick;
            buttons.Controls.AddRange(new Control[] { cancel, _ok, delete });
            CancelButton = cancel;

            // Docking is laid out from the last control to the first, so the preview ends up at
            // the top with the label, then the text box below it, and the buttons at the bottom.
            side.Controls.AddRange(new Control[] { buttons, _jobName, _jobNameLabel, _preview });
            // _tabs is added first so the side panel docks right before the tab control fills what
            // is left.
            Controls.Add(_tabs);
            Controls.Add(side);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<DeleteEventArgs> Delete;

        public string JobFileName
        {
            get { return _jobFileName; }
        }

        public FileSaveType SaveType
        {
            // Falls back to Other only when every tab has been removed; otherwise it reads the Tag
            // set in AddTab.
            get { return _tabs.SelectedTab == null ? FileSaveType.Other : (FileSaveType)_tabs.SelectedTab.Tag; }
        }

        public string JobName
        {
            get { return _jobName.Text; }
        }

        public FileSelectorMode SelectorMode
        {
            set
            {
                _mode = value;
                bool save = value == FileSelectorMode.Save;
                Text = save ? LanguageUtility.GetLocalizedTextOrDefault("SAVE_FILE_FORM", "Save File") : LanguageUtility.GetLocalizedTextOrDefault("OPEN_FILE_FORM", "Open File");
                _ok.Text = save ? LanguageUtility.GetLocalizedTextOrDefault("SAVE", "Save") : LanguageUtility.GetLocalizedTextOrDefault("OPEN", "Open");
                _jobName.Visible = _jobNameLabel.Visible = save;
                // Autosaves are written by the program only, so they are not offered for saving.
                ShowTab(FileSaveType.AutoSave, !save);
            }
        }

        public FileSaveType StartTab
        {
            set { _tabs.SelectedTab = _tabPages[value]; }
        }

        public bool SDCardAvailable
        {
            set { ShowTab(FileSaveType.SDCard, value); }
        }

        public DriveInfo DriveInfo
        {
            // 1048576 bytes make one megabyte, and the division is on whole numbers: 4,000,000,000
            // free bytes show as "3,814 MB".
            set { _driveLabel.Text = value == null ? string.Empty : string.Format("{0} {1}  {2:N0} MB", value.Name, value.VolumeLabel, value.AvailableFreeSpace / 1048576); }
        }

        public string HardDrivePath
        {
            set { _paths[FileSaveType.HardDrive] = value; }
        }

        public string SDCardPath
        {
            set { _paths[FileSaveType.SDCard] = value; }
        }

        /// <summary>
        /// Drop-ins are shared templates that sit directly in their folder, so only that folder is
        /// listed.
        /// </summary>
        public string DropInPath
        {
            set
            {
                _paths[FileSaveType.DropIn] = value;
                // A missing folder gives an empty list instead of a directory lookup.
                SetFiles(FileSaveType.DropIn, Directory.Exists(value) ? FileSelectorPresenter.GetFiles(value, false, DateTime.Now, true) : new List<SimpleFileInfo>());
            }
        }

        public List<SimpleFileInfo> HardDriveExistingFiles
        {
            set { SetFiles(FileSaveType.HardDrive, value); }
        }

        public List<SimpleFileInfo> SDCardExistingFiles
        {
            set { SetFiles(FileSaveType.SDCard, value); }
        }

        public List<SimpleFileInfo> AutoSaveExistingFiles
        {
            set { SetFiles(FileSaveType.AutoSave, value); }
        }

        public DateTime AutoSaveDate
        {
            get { return _autoSaveDate.Value; }
            set { _autoSaveDate.Value = value; }
        }

        public Image PreviewImage
        {
            set { _preview.Image = value; }
        }

        public int PreviewWidth
        {
            get { return _preview.ClientSize.Width; }
        }

        public int PreviewHeight
        {
            get { return _preview.ClientSize.Height; }
        }

        bool IFileSelector.Show(MainForm owner)
        {
            // True only when OnOkClick set OK, which needs a non-empty _jobFileName; Cancel or
            // closing the window gives false.
            return ShowDialog(owner) == DialogResult.OK;
        }

        private void AddTab(FileSaveType type, string tag, string text, Control top)
        {
            TabPage page = new TabPage(LanguageUtility.GetLocalizedTextOrDefault(tag, text)) { Tag = type };
            ListBox list = new ListBox() { Dock = DockStyle.Fill, IntegralHeight = false };
            list.SelectedIndexChanged += OnFileSelected;
            // A double-click goes through the same check as the OK button.
            list.DoubleClick += OnOkClick;
            page.Controls.Add(list);
            if (top != null)
            {
                top.Dock = DockStyle.Top;
                page.Controls.Add(top);
            }
            _tabPages[type] = page;
            _lists[type] = list;
            _tabs.TabPages.Add(page);
        }

        private void ShowTab(FileSaveType type, bool show)
        {
            TabPage page = _tabPages[type];
            if (!show)
                _tabs.TabPages.Remove(page);
            else if (!_tabs.TabPages.Contains(page))
                _tabs.TabPages.Insert(_tabs.TabPages.Cast<TabPage>().Count(p => (FileSaveType)p.Tag < type), page);
        }

        private void SetFiles(FileSaveType type, List<SimpleFileInfo> files)
        {
            ListBox list = _lists[type];
            // Items are the SimpleFileInfo objects themselves, which OnFileSelected and
            // OnDeleteClick read back.
            list.Items.Clear();
            list.Items.AddRange(files.ToArray());
        }

        private void SetSaveFileName()
        {
            string name = _jobName.Text.Trim(), folder;
            // Open mode, a tab with no folder, or a blank name all leave no target.
            if (_mode != FileSelectorMode.Save || !_paths.TryGetValue(SaveType, out folder) || folder == null || name.Length == 0)
                _jobFileName = null;
            else if (name.ToLower().EndsWith(".dxf"))
                _jobFileName = Path.Combine(folder, name);
            else
                _jobFileName = Path.Combine(folder, name, name + ".l55");
        }

        private void OnFileSelected(object sender, EventArgs e)
        {
            SimpleFileInfo file = ((ListBox)sender).SelectedItem as SimpleFileInfo;
            if (file == null) return;
            // Setting the text fires TextChanged, which rebuilds _jobFileName; the next line runs
            // after it so the picked file's own path wins.
            if (_mode == FileSelectorMode.Save) _jobName.Text = file.DisplayName;
            _jobFileName = file.FullName;
            OnPropertyChanged("FileName");
        }

        private void OnOkClick(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(_jobFileName)) return;
            // Makes the job's folder, and any missing parents, so the save path exists before the
            // presenter writes to it.
            if (_mode == FileSelectorMode.Save) Directory.CreateDirectory(Path.GetDirectoryName(_jobFileName));
            DialogResult = DialogResult.OK;
        }

        private void OnDeleteClick(object sender, EventArgs e)
        {
            ListBox list = _lists[SaveType];
            SimpleFileInfo file = list.SelectedItem as SimpleFileInfo;
            // With no handler nothing can be deleted, so nothing changes.
            if (file == null || Delete == null) return;
            DeleteEventArgs args = new DeleteEventArgs(file.FullName);
            Delete(this, args);
            // The handler reports through Removed whether the file is gone, and only then is the
            // list changed.
            if (!args.Removed) return;
            list.Items.Remove(file);
            _preview.Image = null;
            // Drops a target that pointed at the deleted file so OK cannot confirm it.
            if (_jobFileName == file.FullName) _jobFileName = null;
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
