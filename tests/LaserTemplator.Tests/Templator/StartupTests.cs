/*
 * Tests the program's startup activities against a fresh temp folder tree, with a local stub
 * update site acting as the HTTP proxy. The constructor points the program and data paths into
 * that tree, resets the settings, puts an itextsharp.dll holding "dll-1" on the site and routes
 * every WebRequest through the site's proxy. Dispose restores the proxy and deletes the tree. Most
 * tests call Program.RunStartupActivities in-process through Start, often twice, to check what a
 * first start does and what a later start leaves alone. One test runs the real executable under
 * mono and uses raw X11 calls to find and close its message window.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using AdvancedUpdate;
using Program = EvneVan.PrecisionLaserTemplator.Program;
using EvneVan.PrecisionLaserTemplator.Domain;
using EvneVan.PrecisionLaserTemplator.Entity;
using EvneVan.PrecisionLaserTemplator.Presenter;
using EvneVan.PrecisionLaserTemplator.StartupActivities;
using EvneVan.PrecisionLaserTemplator.View;
using StubUpdateSite;
using Xunit;

namespace LaserTemplator.Tests.Templator
{
    public class StartupTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own folder named from a hyphen-free GUID, so files left by
        /// one test never show up in another.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "startup-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Captured before the constructor replaces the process-wide default proxy, so Dispose can
        /// put it back.
        /// </summary>
        private readonly IWebProxy _oldProxy = WebRequest.DefaultWebProxy;
        private readonly UpdateSiteServer _site;

        public StartupTests()
        {
            // Directory.CreateDirectory returns the DirectoryInfo, so the folder exists before its
            // full path is stored in the shared static.
            FileUpdateCtrl.ApplicationDataPath = Directory.CreateDirectory(Path.Combine(_root, "data")).FullName;
            PresenterContext.ApplicationPath = Directory.CreateDirectory(Path.Combine(_root, "program")).FullName;
            PresenterContext.UserSettings = new UserSettings();
            AbstractStartupActivity.LoadSettings = new AppLoadSettings();
            _site = new UpdateSiteServer(Directory.CreateDirectory(Path.Combine(_root, "site")).FullName, 0);
            // Seeds the site with the library that startup downloads when it is missing from the
            // program folder.
            Site("itextsharp.dll", "dll-1");
            // From here on every WebRequest made by the code under test goes through the stub
            // site's proxy.
            WebRequest.DefaultWebProxy = new WebProxy(_site.ProxyUrl);
        }

        public void Dispose()
        {
            WebRequest.DefaultWebProxy = _oldProxy;
            _site.Dispose();
            // The static path would otherwise point into a folder that the next line deletes.
            PresenterContext.ApplicationPath = null;
            Directory.Delete(_root, true);
        }

        /// <summary>
        /// Writes a file into the folder the stub site serves, which replaces what the next
        /// download returns.
        /// </summary>
        private void Site(string name, string text) => File.WriteAllText(Path.Combine(_site.FilesFolder, name), text);

        private static string InProgram(string name) => Path.Combine(PresenterContext.ApplicationPath, name);

        private static void Start() => Program.RunStartupActivities(null);

        /// <summary>
        /// The first start copies the whole Drop-Ins tree, subfolder included. After the file
        /// changes, a second start keeps the old "a" and does not add "c", because the copy folder
        /// already exists.
        /// </summary>
        [Fact]
        public void DropInsAreCopiedWhenTheAccessibleFolderIsMissingAndLeftAloneOnceItExists()
        {
            Directory.CreateDirectory(InProgram("Drop-Ins/Sinks"));
            File.WriteAllText(InProgram("Drop-Ins/a.l55"), "a");
            File.WriteAllText(InProgram("Drop-Ins/Sinks/b.l55"), "b");

            Start();
            string copy = PresenterContext.AccessibleDropInLocation;
            Assert.Equal("a", File.ReadAllText(Path.Combine(copy, "a.l55")));
            Assert.Equal("b", File.ReadAllText(Path.Combine(copy, "Sinks", "b.l55")));

            File.WriteAllText(InProgram("Drop-Ins/a.l55"), "changed");
            File.WriteAllText(InProgram("Drop-Ins/c.l55"), "c");
            Start();
            Assert.Equal("a", File.ReadAllText(Path.Combine(copy, "a.l55")));
            Assert.False(File.Exists(Path.Combine(copy, "c.l55")));
        }

        /// <summary>
        /// With IsEncrypted set, the password comes from the encryption settings file. A fresh
        /// UserSettings is unencrypted, and then the password comes from the decryption settings
        /// file.
        /// </summary>
        [Fact]
        public void EncryptedInstallLoadsItsPasswordAndAnUnencryptedOneTheDecryptionPassword()
        {
            DomainFactory.Save(PresenterContext.EncryptionSettingsPath, new EncryptionSettings("encrypt-pw"));
            DomainFactory.Save(PresenterContext.DecryptionSettingsPath, new DecryptionSettings("decrypt-pw"));
            PresenterContext.UserSettings.IsEncrypted = true;
            Start();
            Assert.Equal("encrypt-pw", PresenterContext.UserSettings.Password);
            Assert.Equal("encrypt-pw", PresenterContext.UserSettings.EncryptionSettings.GetPassword());

            PresenterContext.UserSettings = new UserSettings();
            Start();
            Assert.Equal("decrypt-pw", PresenterContext.UserSettings.Password);
        }

        [Fact]
        public void EncryptedInstallWithoutItsFileShowsTheMessageAndEnds()
        {
            // The program finds its settings under XDG_CONFIG_HOME, so this file marks the install
            // as encrypted while no encryption settings file exists.
            string data = Directory.CreateDirectory(Path.Combine(_root, "config", "LT55-XL", "v2.0")).FullName;
            File.WriteAllText(Path.Combine(data, "UserSettings.txt"), "IsEncrypted=True");
            // UseShellExecute must be false for EnvironmentVariables to reach the child process.
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EvneVanPrecisionLaserTemplator.exe") + "\"") { UseShellExecute = false };
            info.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(_root, "config");
            using (Process program = Process.Start(info))
            {
                IntPtr window = IntPtr.Zero;
                // Polls every 100 ms for up to 300 tries (30 s). It stops early once the window is
                // found or the program has exited.
                for (int i = 0; i < 300 && window == IntPtr.Zero && !program.HasExited; i++)
                {
                    System.Threading.Thread.Sleep(100);
                    // The title must match the message box caption exactly, character for
                    // character.
                    window = X11.Find("Invalid encrypted verion of software.");
                }
                Assert.NotEqual(IntPtr.Zero, window);
                // The program is still running while the message is shown, so the message holds
                // startup until it is closed.
                Assert.False(program.HasExited);
                X11.Close(window);
                // Closing the message must end the program within 10 s with exit code 0 and
                // without writing Error.log.
                Assert.True(program.WaitForExit(10000));
                Assert.Equal(0, program.ExitCode);
                Assert.False(File.Exists(Path.Combine(data, "Error.log")));
            }
        }

        [Fact]
        public void EncryptSwitchOpensTheGatherFormWhosePasswordIsReadBackAtTheNextStart()
        {
            // The /encrypt switch makes startup open GatherEncryptionSettingsForm.
            AbstractStartupActivity.LoadSettings = Program.ReadSwitches(new[] { "/encrypt" });
            // The watcher fills the form's only TextBox and presses Save. modeless is true because
            // the form is also taken when it is not shown modally.
            ModalWatcher watcher = ModalWatcher.Run(Start, "Save", f => f.Controls.OfType<TextBox>().Single().Text = "gathered", true);
            Assert.IsType<GatherEncryptionSettingsForm>(watcher.Forms.Single());

            AbstractStartupActivity.LoadSettings = Program.ReadSwitches(new string[0]);
            PresenterContext.UserSettings = new UserSettings() { IsEncrypted = true };
            // The later starts run without the switch, and both encrypted and unencrypted settings
            // read back the gathered value, so Save stored it in both settings files.
            Start();
            Assert.Equal("gathered", PresenterContext.UserSettings.Password);
            PresenterContext.UserSettings = new UserSettings();
            Start();
            Assert.Equal("gathered", PresenterContext.UserSettings.Password);
        }

        [Fact]
        public void ItextSharpIsFetchedWhenMissingOnlyOnceAndAFailedFetchIsLoggedAndStartGoesOn()
        {
            // The first start downloads the missing library. The second start keeps "dll-1" even
            // though the site now serves "dll-2", because a file already exists.
            Start();
            Assert.Equal("dll-1", File.ReadAllText(InProgram("itextsharp.dll")));
            Site("itextsharp.dll", "dll-2");
            Start();
            Assert.Equal("dll-1", File.ReadAllText(InProgram("itextsharp.dll")));

            // With the library gone from both the program folder and the site, the download fails.
            File.Delete(InProgram("itextsharp.dll"));
            File.Delete(Path.Combine(_site.FilesFolder, "itextsharp.dll"));
            PresenterContext.CurrentEstimateSettings = null;
            Start();
            // The failed download leaves no file behind in the program folder.
            Assert.Empty(Directory.GetFiles(PresenterContext.ApplicationPath));
            Assert.Contains("WebException", File.ReadAllText(PresenterContext.ErrorLogPath));
            // Estimate settings were reset to null above, so a non-null value shows that startup
            // went on after the logged WebException.
            Assert.NotNull(PresenterContext.CurrentEstimateSettings);
        }

        [Fact]
        public void EstimateSettingsAreLoadedFromEstimateTxtAndAreDefaultsWithoutIt()
        {
            Start();
            // Without Estimate.txt the settings equal a new EstimateSettings, which has no
            // materials.
            Assert.Equal(new EstimateSettings().AreaCost, PresenterContext.CurrentEstimateSettings.AreaCost);
            Assert.Empty(PresenterContext.CurrentEstimateSettings.Materials);

            DomainFactory.Save(PresenterContext.EstimateSettingsPath, new EstimateSettings() { AreaName = "Sqft", AreaCost = 42.5 });
            Start();
            Assert.Equal("Sqft", PresenterContext.CurrentEstimateSettings.AreaName);
            Assert.Equal(42.5, PresenterContext.CurrentEstimateSettings.AreaCost);
        }

        // Finds another program's top-level window by title and asks it to close, as a window manager does.
        private static class X11
        {
            [DllImport("libX11")] private static extern IntPtr XOpenDisplay(IntPtr name);
            [DllImport("libX11")] private static extern int XCloseDisplay(IntPtr display);
            [DllImport("libX11")] private static extern IntPtr XDefaultRootWindow(IntPtr display);
            [DllImport("libX11")] private static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);
            [DllImport("libX11")] private static extern int XFetchName(IntPtr display, IntPtr window, out IntPtr name);
            [DllImport("libX11")] private static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);
            [DllImport("libX11")] private static extern int XSendEvent(IntPtr display, IntPtr window, bool propagate, IntPtr mask, long[] clientMessage);
            [DllImport("libX11")] private static extern int XFree(IntPtr data);

            /// <summary>
            /// XOpenDisplay with a null name opens the display named by the DISPLAY environment
            /// variable.
            /// </summary>
            public static IntPtr Find(string title)
            {
                IntPtr display = XOpenDisplay(IntPtr.Zero);
                try
                {
                    IntPtr root, parent, children;
                    int count;
                    // Only direct children of the root window are searched, not their descendants.
                    XQueryTree(display, XDefaultRootWindow(display), out root, out parent, out children, out count);
                    for (int i = 0; i < count; i++)
                    {
                        // children is an unmanaged array of window IDs, read one pointer-sized
                        // slot at a time.
                        IntPtr window = Marshal.ReadIntPtr(children, i * IntPtr.Size), name;
                        // XFetchName returns nonzero on success. The returned name is freed with
                        // XFree after the comparison.
                        if (XFetchName(display, window, out name) != 0 && name != IntPtr.Zero)
                        {
                            bool found = Marshal.PtrToStringAnsi(name) == title;
                            XFree(name);
                            if (found) return window;
                        }
                    }
                    return IntPtr.Zero;
                }
                finally
                {
                    // Runs on both the found and the not-found return, so the display connection
                    // is always closed.
                    XCloseDisplay(display);
                }
            }

            public static void Close(IntPtr window)
            {
                IntPtr display = XOpenDisplay(IntPtr.Zero);
                // XClientMessageEvent (in a 24-long XEvent): type, serial, send_event, display, window, message_type, format, data
                long[] message = new long[24];
                // Slots 1 to 3 (serial, send_event, display) stay zero.
                message[0] = 33;
                message[4] = (long)window;
                // WM_PROTOCOLS as the message type, with WM_DELETE_WINDOW in the data, is the
                // ICCCM close request a window manager sends when the user closes a window.
                message[5] = (long)XInternAtom(display, "WM_PROTOCOLS", false);
                // Format 32 makes the data long-sized items, so data[0] in slot 7 carries the
                // WM_DELETE_WINDOW atom.
                message[6] = 32;
                message[7] = (long)XInternAtom(display, "WM_DELETE_WINDOW", false);
                // With propagate false and an empty event mask, the event goes to the client that
                // created the window.
                XSendEvent(display, window, false, IntPtr.Zero, message);
                // XCloseDisplay flushes the output buffer, which actually sends the queued event.
                XCloseDisplay(display);
            }
        }
    }
}
