/*
 * Builds one download row per file named in two remote list files and lets the user start one row
 * or all of them. On load, retieveFileList fetches both lists and joins them. loadControls turns
 * each comma separated line into a FileUpdateCtrl in the panel, and the Download All button calls
 * Download on every row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows.Forms;

namespace AdvancedUpdate
{
    public partial class AdvancedUpdateFrm : Form
    {
		public const string FILE_URL = "http://updates.example/files/AdvancedUpdateFile.txt";
		public const string FILE_URL_20 = "http://updates.example/files/AdvancedUpdateFile2.0.txt";
		public AdvancedUpdateFrm()
        {
            InitializeComponent();
        }

        void loadControls()
        {
			
            string fileContents = retieveFileList();
            
			// Splitting on both carriage return and line feed, with empty entries removed, also
			// drops the blank line left behind when one list fails to download.
			List<string> controlList = fileContents.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();
            List<string> fileNameList = new List<string>();
            foreach (string control in controlList)
            {
                string[] data = control.Split(',');
				// Only the first line for each file name is kept, so an entry in the newer list,
				// which is fetched first, wins over the same name in the older list.
				if(fileNameList.Contains(data[0]))
				{
					continue;
				}
                fileNameList.Add(data[0]);
                string fileName = data[0];
                string downloadLocation = data[1];
                string unzipLocation = "";
                if (data.Length > 2)
                {
                    unzipLocation = data[2];
                }
                FileUpdateCtrl ctrl = new FileUpdateCtrl(fileName, downloadLocation,unzipLocation);
                ctrl.Anchor = AnchorStyles.None;
                ctrl.Width = this.flowLayoutPanel1.Width - 25;
                this.flowLayoutPanel1.Controls.Add(ctrl);

            }
        }

		string retieveFileList()
		{
			List<string> fileUrls = new List<string>();
			fileUrls.Add(FILE_URL_20);
			fileUrls.Add(FILE_URL);
			string aggregateString = string.Empty;
			foreach(string url in fileUrls)
			{
				using(WebClient client = new WebClient())
				{
					string ulrAdress = url;
					//Download control file
					if(aggregateString.Length > 0)
					{
						// The separator is added before the download is tried, so a failed list
						// can leave a blank line; loadControls removes it.
						aggregateString += Environment.NewLine;
					}
					try
					{
						aggregateString += client.DownloadString(ulrAdress).Trim();
					}
					catch(Exception ex)
					{
						Console.WriteLine(ex);
						// A failed list shows its error with the URL as caption, and the loop goes
						// on to the next list.
						MessageBox.Show(ex.Message, ulrAdress);
					}
				}
			}
			return aggregateString.Trim();
		}

        private void AdvancedUpdateFrm_Load(object sender, EventArgs e)
        {
            this.loadControls();
        }

        private void DownloadAllPB_Click(object sender, EventArgs e)
        {
            // Each Download starts asynchronously, so all rows download at the same time.
            foreach (FileUpdateCtrl ctrl in flowLayoutPanel1.Controls)
            {
                ctrl.Download();
            }
        }
    }
}
