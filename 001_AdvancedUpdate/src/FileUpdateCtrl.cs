/*
 * Downloads one file from a URL to a path under the working folder, shows its progress, and
 * extracts it with 7z from the program's update folder when the URL ends in .zip. Download creates
 * any missing folders in the file name and then starts an asynchronous WebClient download. Its
 * progress and completion events drive the bar and the button. Before starting 7z, the completion
 * handler checks that the extraction target stays inside the program folder or inside the drop-in
 * folder that ApplicationDataPath and AccessibleDropInLocation work out.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;

namespace AdvancedUpdate
{
    public partial class FileUpdateCtrl : UserControl
    {
        private string _fileName;

        private string _downloadLocation;
        private string _unzipFolder;

        
        public FileUpdateCtrl(string fileName, string downloadLocation, string unzipFolder)
        {
            
            _fileName = fileName;
            _downloadLocation = downloadLocation;
            _unzipFolder = unzipFolder;
            InitializeComponent();
            FileNameET.Text = fileName;
        }

        public string DownloadLocation
        {
            get { return _downloadLocation;}
            set { _downloadLocation = value; }
        }

        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        private void OnDownloadPB_Click(object sender, EventArgs e)
        {
            this.Download();
        }

        private static string QuoteArgument(string value)
        {
            if (value == null)
            {
                value = "";
            }
            // Quotes are removed rather than escaped, so a value cannot end the quoted argument
            // early; for example a"b becomes "ab".
            return "\"" + value.Replace("\"", "") + "\"";
        }

        private static bool IsInsideFolder(string path, string baseFolder)
        {
            char[] separators = new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
            // Both paths have their trailing separators trimmed and one added back, so a sibling
            // with a longer name does not match. With base C:\App, the path C:\AppX\f becomes
            // C:\AppX\f\, which does not start with C:\App\, while C:\App itself counts as inside.
            string fullBase = Path.GetFullPath(baseFolder).TrimEnd(separators) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path).TrimEnd(separators) + Path.DirectorySeparatorChar;
            return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }

        void Client_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            try
            {
                // A failed or cancelled download is neither unpacked nor shown as done.
                if (e.Error != null || e.Cancelled)
                {
                    // Throwing sends failures to the catch below, which re-enables the button and
                    // shows the error without setting the bar to 100.
                    throw e.Error ?? new OperationCanceledException();
                }
                if (DownloadLocation.ToLower().EndsWith(".zip"))
                {
                    //Unpackage.
                    string appPath = System.Windows.Forms.Application.ExecutablePath;
                    FileInfo fInfo = new FileInfo(appPath);
                    DirectoryInfo dInfo = new DirectoryInfo(Path.Combine(fInfo.Directory.FullName, "update"));
					Process p = new Process();
					p.StartInfo.WorkingDirectory = dInfo.FullName;
					p.StartInfo.FileName = Path.Combine(dInfo.FullName, "7z");
					if (string.IsNullOrEmpty(_unzipFolder))
					{
						// 7z runs in the update folder, so -o.. extracts into the program folder
						// itself, and -aoa overwrites existing files without asking.
						p.StartInfo.Arguments = string.Format("x {0} -o.. -aoa", QuoteArgument(Path.Combine(fInfo.DirectoryName, this.FileName)));
					}
					else
					{
						string unzipFolder = _unzipFolder;
						if (_unzipFolder.ToLower().StartsWith("[drop-ins]"))
						{
							// The whole path is lowercased before the prefix is replaced, so
							// [Drop-Ins]\Fonts becomes the drop-in folder followed by \fonts.
							unzipFolder = _unzipFolder.ToLower().Replace("[drop-ins]",FileUpdateCtrl.AccessibleDropInLocation);
							if (!IsInsideFolder(unzipFolder, FileUpdateCtrl.AccessibleDropInLocation))
							{
								throw new InvalidOperationException("Unzip folder is outside the drop-in folder: " + unzipFolder);
							}
						}
						else if (!IsInsideFolder(Path.Combine(dInfo.FullName, _unzipFolder), fInfo.DirectoryName))
						{
							// A relative unzip folder is resolved against the update folder, where
							// 7z runs. ..\plugins therefore lands in the program folder's plugins
							// folder and passes, while ..\..\x is refused.
							throw new InvalidOperationException("Unzip folder is outside the program folder: " + _unzipFolder);
						}
						p.StartInfo.Arguments = string.Format("x {0} -o{1} -aoa", QuoteArgument(Path.Combine(fInfo.DirectoryName, this.FileName)), QuoteArgument(unzipFolder));
					}
					
					
                    p.StartInfo.CreateNoWindow = true;
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.RedirectStandardOutput = true;
                    p.Start();
                    // The redirected output is read as it comes, so 7z never waits on a full pipe.
                    p.BeginOutputReadLine();
                    if (!p.HasExited)
                    {
                        // Waits at most five seconds, after which the handler marks the row
                        // complete whether or not 7z has finished.
                        p.WaitForExit(5000);
                    }
                    p.Dispose();
                }

                this.DownloadProgressBar.Value = 100;
                this.DownloadPB.Enabled = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                this.DownloadPB.Enabled = true;
                MessageBox.Show(ex.Message, this.FileName);
            }
           
        }
		public static string AccessibleDropInLocation
		{
			get
			{
				string appPath = System.Windows.Forms.Application.ExecutablePath;
				FileInfo fInfo = new FileInfo(appPath);
				// Whether a Drop-Ins folder exists next to the program decides which per-user
				// subfolder under ApplicationDataPath is returned.
				if (System.IO.Directory.Exists(Path.Combine(fInfo.Directory.FullName, "Drop-Ins")))
				{
					return Path.Combine(FileUpdateCtrl.ApplicationDataPath, "Drop-Ins");
				}
				return Path.Combine(FileUpdateCtrl.ApplicationDataPath, "Templates");
			}
		}
		private static object _appDataPathLock = new object();
		private static string _applicationDataPath = null;
		public static string ApplicationDataPath
		{
			get
			{
				// The first reader computes the path and caches it, and later reads return the
				// cached string.
				lock (_appDataPathLock)
				{
					if(_applicationDataPath == null)
					{
						Environment.SpecialFolder dir = Environment.SpecialFolder.ApplicationData;
						if (System.Environment.OSVersion.Version.Major == 5)
						{
							dir = Environment.SpecialFolder.LocalApplicationData;
						}
						_applicationDataPath = Path.Combine(Environment.GetFolderPath(dir), "LT55-XL", "v2.0") + Path.DirectorySeparatorChar;
						if (!Directory.Exists(_applicationDataPath))
						{
							// If the first folder is absent, the second folder name is tried, and
							// it is created if neither exists.
							_applicationDataPath = _applicationDataPath.Replace(Path.DirectorySeparatorChar + "LT55-XL" + Path.DirectorySeparatorChar, Path.DirectorySeparatorChar + "LaserTemplator" + Path.DirectorySeparatorChar);
						}
						if (!Directory.Exists(_applicationDataPath))
						{
							Directory.CreateDirectory(_applicationDataPath);
						}
					}
					return _applicationDataPath;
				}
			}
			set
			{
				// Later reads return an assigned value as it is, and assigning null makes the next
				// read compute the path again.
				_applicationDataPath = value;
			}
		}

        void Client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            DownloadProgressBar.Value = e.ProgressPercentage;
        }


        public void Download()
        {
            // A relative FileName resolves against the working folder, so a name such as ..\x, or
            // an absolute path somewhere else, is refused and nothing is downloaded.
            if (!IsInsideFolder(this.FileName, Directory.GetCurrentDirectory()))
            {
                Console.WriteLine("File name is outside the program folder: " + this.FileName);
                return;
            }
            using (WebClient client = new WebClient())
            {
                if (this.FileName.Contains(Path.DirectorySeparatorChar))
                {
                    //Build a directory.
                    string currentBuild = "";
                    // For a\b\c.txt this creates a\ and then a\b\, and the last piece is left as
                    // the file name.
                    string[] toBuild = this.FileName.Split(Path.DirectorySeparatorChar);
                    for (int i = 0;i<toBuild.Length-1;i++)
                    {
                        currentBuild += toBuild[i] + Path.DirectorySeparatorChar;
                        if(!Directory.Exists(currentBuild))
                        {
                            Directory.CreateDirectory(currentBuild);
                        }
                    }
                }

                client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(Client_DownloadProgressChanged);
                client.DownloadFileCompleted += new AsyncCompletedEventHandler(Client_DownloadFileCompleted);
                client.DownloadFileAsync(new Uri(this.DownloadLocation), this.FileName);
                // The button stays disabled until the completion handler re-enables it, whether
                // the download succeeds or fails.
                this.DownloadPB.Enabled = false;
            }
        }
    }
}
