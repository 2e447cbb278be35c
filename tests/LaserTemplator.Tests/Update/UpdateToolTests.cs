/*
 * Tests the update form against a stub update site, with the site's files served from a temp
 * folder through a proxy. The constructor swaps process-wide state (current directory, default web
 * proxy, the control's application data path) and Dispose restores it along with console output.
 * Each test writes the two list files and any payload into the site folder, opens the form, and
 * clicks a row's button or Download All. WaitFor then polls until the buttons are enabled again,
 * and the test checks the files that landed under the program folder's N sub-folder, the temp
 * folder or its appdata folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AdvancedUpdate;
using LaserTemplator.Tests.Templator;
using StubUpdateSite;
using Xunit;

namespace LaserTemplator.Tests.Update
{
	// The tool's program folder is the folder of Application.ExecutablePath (here the test host's): it runs update/7z
	// from there and, started from there, downloads into it. Each test works in its own sub-folder N of it.
	public class UpdateToolTests : IDisposable
	{
		const string Url = "http://updates.example/files/";
		readonly string _programFolder = Path.GetDirectoryName(Application.ExecutablePath);
		/// <summary>
		/// xUnit builds a new instance for each test, so every test gets its own N for both its
		/// temp folder and its program sub-folder.
		/// </summary>
		readonly string N = "update-test-" + Guid.NewGuid().ToString("N");
		readonly string _temp;
		readonly string _sevenZip;
		readonly bool _linked;
		readonly string _oldDirectory = Directory.GetCurrentDirectory();
		readonly IWebProxy _oldProxy = WebRequest.DefaultWebProxy;
		readonly TextWriter _oldOut = Console.Out;
		/// <summary>
		/// The private static field is read by reflection so Dispose can put back the value that
		/// was there before the constructor replaced it.
		/// </summary>
		readonly object _oldAppData = typeof(FileUpdateCtrl).GetField("_applicationDataPath", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		readonly UpdateSiteServer _server;
		AdvancedUpdateFrm _form;

		public UpdateToolTests()
		{
			_temp = Path.Combine(Path.GetTempPath(), N);
			Directory.CreateDirectory(Path.Combine(_temp, "site"));
			Directory.CreateDirectory(Path.Combine(_programFolder, "update"));
			_sevenZip = Path.Combine(_programFolder, "update", "7z");
			// A symlink to the system 7z is made only when none exists, and _linked makes Dispose
			// delete only a link this class created.
			if (!File.Exists(_sevenZip))
			{
				Process.Start("ln", "-s /usr/bin/7z \"" + _sevenZip + "\"").WaitForExit();
				_linked = true;
			}
			FileUpdateCtrl.ApplicationDataPath = Path.Combine(_temp, "appdata") + Path.DirectorySeparatorChar;
			Directory.SetCurrentDirectory(_programFolder);
			_server = new UpdateSiteServer(Path.Combine(_temp, "site"), 0);
			// Routing requests through the server's proxy is what lets downloads from Url return
			// files written into the site folder by Put.
			WebRequest.DefaultWebProxy = new WebProxy(_server.ProxyUrl);
		}

		public void Dispose()
		{
			_form?.Dispose();
			_server.Dispose();
			WebRequest.DefaultWebProxy = _oldProxy;
			Console.SetOut(_oldOut);
			FileUpdateCtrl.ApplicationDataPath = (string)_oldAppData;
			Directory.SetCurrentDirectory(_oldDirectory);
			if (_linked)
			{
				File.Delete(_sevenZip);
			}
			// Both the temp tree and the N folder inside the program folder are removed, since
			// downloads and unzips write to both.
			foreach (string folder in new[] { _temp, Path.Combine(_programFolder, N) })
			{
				if (Directory.Exists(folder))
				{
					Directory.Delete(folder, true);
				}
			}
		}

		void Put(string name, string text)
		{
			File.WriteAllText(Path.Combine(_temp, "site", name), text);
		}

		/// <summary>
		/// The first text goes to AdvancedUpdateFile2.0.txt and the second to
		/// AdvancedUpdateFile.txt.
		/// </summary>
		void Lists(string first, string second)
		{
			Put("AdvancedUpdateFile2.0.txt", first);
			Put("AdvancedUpdateFile.txt", second);
		}

		// p.zip holds N/z.txt
		void Zip()
		{
			Directory.CreateDirectory(Path.Combine(_temp, "zip", N));
			File.WriteAllText(Path.Combine(_temp, "zip", N, "z.txt"), "zipped");
			// The zip's root holds folder N, so unpacking anywhere creates N/z.txt under the
			// target folder.
			ZipFile.CreateFromDirectory(Path.Combine(_temp, "zip"), Path.Combine(_temp, "site", "p.zip"));
		}

		FileUpdateCtrl[] Open()
		{
			_form = new AdvancedUpdateFrm();
			_form.Show();
			return _form.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<FileUpdateCtrl>().ToArray();
		}

		static Button DownloadButton(Control row)
		{
			return row.Controls.OfType<Button>().Single();
		}

		/// <summary>
		/// Application.DoEvents pumps the message loop so that UI updates from the background
		/// download can run, and the assert fails the test after 20 seconds.
		/// </summary>
		static void WaitFor(Func<bool> done)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!done())
			{
				Assert.True(watch.Elapsed.TotalSeconds < 20, "timed out");
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		[Fact]
		public void StartListsOneRowPerFileAndTheFirstListWins()
		{
			// b.txt appears in both lists, and the row must keep the URL from the first list.
			Lists("a.txt," + Url + "a.txt\nb.txt," + Url + "b.txt", "b.txt," + Url + "old-b.txt\nc.txt," + Url + "c.txt");
			FileUpdateCtrl[] rows = Open();
			Assert.Equal(new[] { "a.txt", "b.txt", "c.txt" }, rows.Select(r => r.FileName));
			Assert.Equal(Url + "b.txt", rows[1].DownloadLocation);
		}

		[Fact]
		public void DownloadFetchesTheFileIntoItsSubFolders()
		{
			Put("a.txt", "data");
			// Each list line is name,url and optionally an unzip folder, and gone.zip is never put
			// on the site.
			Lists(N + "/sub/a.txt," + Url + "a.txt\n" + N + "/gone.zip," + Url + "gone.zip", "");
			FileUpdateCtrl[] rows = Open();
			FileUpdateCtrl row = rows[0];
			DownloadButton(row).PerformClick();
			// The button is disabled while its download runs, so its re-enabling marks completion.
			Assert.False(DownloadButton(row).Enabled);
			WaitFor(() => DownloadButton(row).Enabled);
			Assert.Equal("data", File.ReadAllText(Path.Combine(_programFolder, N, "sub", "a.txt")));
			Assert.Equal(100, row.Controls.OfType<AdvancedProgressBar>().Single().Value);
			// A file the site lacks is reported, and its row is not shown as done.
			ModalWatcher watcher = ModalWatcher.Run(() => { DownloadButton(rows[1]).PerformClick(); WaitFor(() => DownloadButton(rows[1]).Enabled); }, "OK");
			Assert.Contains("404", watcher.Texts.Single());
			Assert.NotEqual(100, rows[1].Controls.OfType<AdvancedProgressBar>().Single().Value);
		}

		[Fact]
		public void DownloadRefusesANameOutsideTheProgramFolder()
		{
			string outside = Path.Combine(_temp, "a.txt");
			Put("a.txt", "data");
			Lists(outside + "," + Url + "a.txt", "");
			FileUpdateCtrl row = Open()[0];
			DownloadButton(row).PerformClick();
			// The button stays enabled because the download never starts.
			Assert.True(DownloadButton(row).Enabled);
			Assert.False(File.Exists(outside));
		}

		[Theory]
		[InlineData("", "{0}")]
		[InlineData("../{1}/named", "{0}/{1}/named")]
		[InlineData("[drop-ins]/pack", "{2}/Templates/pack")]
		public void DownloadedZipIsUnpackedBy7z(string unzipFolder, string target)
		{
			Zip();
			// Format arguments are program folder, N and appdata. For example, "../N/named" is
			// taken relative to the zip's folder programFolder/N, so it lands in
			// programFolder/N/named, and "[drop-ins]" maps to appdata/Templates.
			Lists(N + "/p.zip," + Url + "p.zip," + string.Format(unzipFolder, _programFolder, N), "");
			FileUpdateCtrl row = Open()[0];
			string unzipped = Path.Combine(string.Format(target, _programFolder, N, _temp + "/appdata"), N, "z.txt");
			DownloadButton(row).PerformClick();
			WaitFor(() => DownloadButton(row).Enabled);
			Assert.Equal("zipped", File.ReadAllText(unzipped));
			// A second download, by Download All, unpacks into the same folder again.
			File.Delete(unzipped);
			// The form's only direct Button is Download All.
			_form.Controls.OfType<Button>().Single().PerformClick();
			WaitFor(() => DownloadButton(row).Enabled);
			Assert.Equal("zipped", File.ReadAllText(unzipped));
		}

		[Theory]
		[InlineData("{0}/out")]
		[InlineData("[drop-ins]/../out")]
		public void UnzipRefusesAFolderOutsideTheProgramAndDropInFolders(string unzipFolder)
		{
			Zip();
			Lists(N + "/p.zip," + Url + "p.zip," + string.Format(unzipFolder, _temp), "");
			StringWriter log = new StringWriter();
			// A synchronized writer is used because the tool logs from a background thread while
			// WaitFor reads the log.
			Console.SetOut(TextWriter.Synchronized(log));
			FileUpdateCtrl row = Open()[0];
			ModalWatcher.Run(() => { DownloadButton(row).PerformClick(); WaitFor(() => log.ToString().Contains("Unzip folder is outside")); }, "OK");
			// Both possible locations are checked: the literal temp path and the one reached
			// through "[drop-ins]".
			Assert.False(Directory.Exists(Path.Combine(_temp, "out")) || Directory.Exists(Path.Combine(_temp, "appdata", "out")));
		}

		[Fact]
		public void DownloadAllFetchesEveryRow()
		{
			Put("a.txt", "a");
			Put("b.txt", "b");
			Lists(N + "/a.txt," + Url + "a.txt", N + "/b.txt," + Url + "b.txt");
			FileUpdateCtrl[] rows = Open();
			_form.Controls.OfType<Button>().Single().PerformClick();
			WaitFor(() => rows.All(r => DownloadButton(r).Enabled));
			Assert.Equal("ab", File.ReadAllText(Path.Combine(_programFolder, N, "a.txt")) + File.ReadAllText(Path.Combine(_programFolder, N, "b.txt")));
		}
	}
}
