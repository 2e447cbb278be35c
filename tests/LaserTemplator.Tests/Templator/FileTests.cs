/*
 * Exercises the templator's file handling through a real, shown MainForm: listing, previewing,
 * opening, saving and deleting files in the file selector, plus loading templates and drawings
 * through DomainFactory. Each test instance gets its own temporary root, and the constructor
 * installs settings and a view provider in the shared PresenterContext before the form exists.
 * Write puts template or DXF files on disk with chosen timestamps. All, Tabs, List and Pick walk
 * the control tree to reach the selector's widgets. Toolbar clicks a main-form button under a
 * ModalWatcher, which answers message boxes and hands each form that appears to a callback.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AdvancedUpdate;
using EvneVan.PrecisionLaserTemplator.Domain;
using EvneVan.PrecisionLaserTemplator.Entity;
using EvneVan.PrecisionLaserTemplator.Enumerations;
using EvneVan.PrecisionLaserTemplator.Interface;
using EvneVan.PrecisionLaserTemplator.Presenter;
using EvneVan.PrecisionLaserTemplator.Utility;
using EvneVan.PrecisionLaserTemplator.View;
using Xunit;

namespace LaserTemplator.Tests.Templator
{
    public class FileTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance; xUnit builds a fresh instance for every test, so no two tests
        /// share files.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "files-" + Guid.NewGuid().ToString("N"));
        private readonly MainForm _form;

        public FileTests()
        {
            // The data path, settings and view provider are all set before MainForm is constructed
            // and shown, and the documents folder exists even for tests that write nothing into
            // it.
            FileUpdateCtrl.ApplicationDataPath = _root;
            PresenterContext.UserSettings = new UserSettings();
            PresenterContext.ViewProvider = new ViewProvider();
            Directory.CreateDirectory(PresenterContext.UserDocuments);
            _form = new MainForm();
            _form.Show();
        }

        public void Dispose()
        {
            _form.Dispose();
            // The form is disposed before the root is removed; the recursive delete clears every
            // file and folder the test created.
            Directory.Delete(_root, true);
        }

        /// <summary>
        /// Names with a folder part, such as "job/job.l55", give a template inside its own folder,
        /// while bare names such as "d.dxf" sit loose in the documents folder.
        /// </summary>
        private static string Doc(string name) => Path.Combine(PresenterContext.UserDocuments, name);

        /// <summary>
        /// A horizontal segment from the origin, so its length can be read back later as Point2.X
        /// to tell which file was opened.
        /// </summary>
        private static TemplateLine Line(double length) => new TemplateLine(new TemplatePoint(0, 0), new TemplatePoint(length, 0));

        /// <summary>
        /// Creates the parent folder, fills a TemplateData with the given objects and saves it,
        /// then returns the path so calls can be chained.
        /// </summary>
        private static string Write(string path, DateTime time, params TemplateObject[] objects)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            TemplateData data = new TemplateData();
            foreach (TemplateObject templateObject in objects) data.AddItem(templateObject);
            // Only a lowercase ".dxf" ending is wrapped in a DXFFile; every other path is saved as
            // a plain template.
            if (path.EndsWith(".dxf")) DomainFactory.Save(path, new DXFFile() { TemplateData = data });
            else DomainFactory.Save(path, data);
            // The timestamp is set after saving, because the save itself would overwrite it; the
            // listing tests depend on these times for their order.
            File.SetLastWriteTime(path, time);
            return path;
        }

        /// <summary>
        /// Depth-first flattening of the whole control tree, with each control listed before its
        /// own children.
        /// </summary>
        private static IEnumerable<Control> All(Control parent) => parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        private static List<TabPage> Tabs(FileSelectorForm view) => All(view).OfType<TabControl>().Single().TabPages.Cast<TabPage>().ToList();

        /// <summary>
        /// `type.Equals(p.Tag)` is written this way round so that tabs with a null Tag simply fail
        /// to match instead of throwing.
        /// </summary>
        private static ListBox List(FileSelectorForm view, FileSaveType type) => Tabs(view).Single(p => type.Equals(p.Tag)).Controls.OfType<ListBox>().Single();

        /// <summary>
        /// Display names are returned in list order, so assertions on this array also check the
        /// sort order.
        /// </summary>
        private static string[] Names(FileSelectorForm view, FileSaveType type) => List(view, type).Items.Cast<SimpleFileInfo>().Select(f => f.DisplayName).ToArray();

        /// <summary>
        /// First throws if no entry has that display name. Setting SelectedItem raises the list's
        /// selection change, which the preview test relies on.
        /// </summary>
        private static void Pick(FileSelectorForm view, FileSaveType type, string name)
        {
            ListBox list = List(view, type);
            list.SelectedItem = list.Items.Cast<SimpleFileInfo>().First(f => f.DisplayName == name);
        }

        private static void Press(Control parent, string text) => All(parent).OfType<Button>().First(b => b.Text == text).PerformClick();

        /// <summary>
        /// The answer, "Yes" by default, is passed to ModalWatcher.Run for any message box the
        /// click brings up. The watcher is returned so a test can read the texts that were shown.
        /// </summary>
        private ModalWatcher Toolbar(string button, Action<FileSelectorForm> onView, string answer = "Yes")
        {
            ToolStripItem item = _form.Controls.OfType<ToolStrip>().Single().Items.Cast<ToolStripItem>().First(i => i.Text == button);
            return ModalWatcher.Run(item.PerformClick, answer, f => { if (f is FileSelectorForm view) onView(view); });
        }

        [Fact]
        public void OpenListsTemplatesAndDxfsNewestFirstWithoutSideOrNumberedDxfs()
        {
            // Ages: plain_3.dxf and side.dxf are newest, plain.dxf is one hour old and job.l55
            // two. Only "plain" and then "job" are expected, so the numbered DXF and the DXF
            // inside a template's folder are left out, and the rest are sorted newest first.
            Write(Doc("job/job.l55"), DateTime.Now.AddHours(-2), Line(1));
            Write(Doc("job/side.dxf"), DateTime.Now, Line(2));
            Write(Doc("plain.dxf"), DateTime.Now.AddHours(-1), Line(3));
            Write(Doc("plain_3.dxf"), DateTime.Now, Line(4));
            string[] names = null;
            Toolbar("Open", v => names = Names(v, FileSaveType.HardDrive));
            Assert.Equal(new[] { "plain", "job" }, names);
        }

        [Fact]
        public void OpenListsTodaysAutosavesAndReloadsForAnotherDate()
        {
            // Autosaves sit two folders below AutoSavePath; one is from now and one from noon
            // yesterday.
            Write(Path.Combine(PresenterContext.AutoSavePath, "a/today/today.l55"), DateTime.Now, Line(1));
            Write(Path.Combine(PresenterContext.AutoSavePath, "b/old/old.l55"), DateTime.Today.AddDays(-1).AddHours(12), Line(1));
            List<string[]> names = new List<string[]>();
            Toolbar("Open", v =>
            {
                names.Add(Names(v, FileSaveType.AutoSave));
                // Changing the date picker must reload the AutoSave list for that day, so the
                // second read shows only "old".
                All(v).OfType<DateTimePicker>().Single().Value = DateTime.Today.AddDays(-1);
                names.Add(Names(v, FileSaveType.AutoSave));
            });
            Assert.Equal(new[] { "today" }, names[0]);
            Assert.Equal(new[] { "old" }, names[1]);
        }

        [Fact]
        public void SDCardTabShowsOnlyWithRemovableDrive()
        {
            bool shown = true;
            Toolbar("Open", v => shown = Tabs(v).Any(p => FileSaveType.SDCard.Equals(p.Tag)));
            // This only covers the case with no removable drive, which the test asserts first.
            Assert.False(SDCardUtility.SDCardPresent);
            Assert.False(shown);
        }

        [Fact]
        public void PickingDxfOrTemplateShowsItsPreview()
        {
            Write(Doc("t/t.l55"), DateTime.Now, Line(5));
            Write(Doc("d.dxf"), DateTime.Now, new TemplateCircle(0, 0, 2) { Color = Color.Red });
            List<Bitmap> previews = new List<Bitmap>();
            Toolbar("Open", v =>
            {
                foreach (string name in new[] { "d", "t" })
                {
                    Pick(v, FileSaveType.HardDrive, name);
                    previews.Add((Bitmap)All(v).OfType<PictureBox>().Single().Image);
                }
            });
            // Scans the pixels in row-major order, index i maps to (i % width, i / width); for a
            // width of 100, i = 250 gives (50, 2). Colours are compared by ARGB value.
            Func<Bitmap, Color, bool> has = (b, c) => Enumerable.Range(0, b.Width * b.Height).Any(i => b.GetPixel(i % b.Width, i / b.Width).ToArgb() == c.ToArgb());
            Assert.True(has(previews[0], Color.Red));
            Assert.True(has(previews[1], Color.Black));
            Assert.False(has(previews[1], Color.Red));
        }

        [Theory]
        [InlineData("No")]
        [InlineData("Yes")]
        public void PendingChangesQuestionDecidesWhetherToOpen(string answer)
        {
            Write(Doc("d.dxf"), DateTime.Now, Line(7));
            TemplateData before = PresenterContext.MainTemplate.TemplateData;
            before.IsDirty = true;
            ModalWatcher watcher = Toolbar("Open", v => { Pick(v, FileSaveType.HardDrive, "d"); Press(v, "Open"); }, answer);
            Assert.Contains("Are you sure you would like to open a file?  You will lose any pending changes.", watcher.Texts);
            // "No" must keep the very same TemplateData instance, compared by reference, while
            // "Yes" replaces it with the opened file.
            Assert.Equal(answer == "No", PresenterContext.MainTemplate.TemplateData == before);
        }

        [Fact]
        public void ChosenDxfOpensInMainWindow()
        {
            Write(Doc("d.dxf"), DateTime.Now, Line(7), new TemplateArc(1, 2, 3, 10, 100));
            Toolbar("Open", v => { Pick(v, FileSaveType.HardDrive, "d"); Press(v, "Open"); });
            TemplateData data = PresenterContext.MainTemplate.TemplateData;
            Assert.Equal(7, data.Lines.Single().Point2.X, 6);
            TemplateArc arc = data.Arcs.Single();
            Assert.Equal(new[] { 1.0, 2, 3, 10, 100 }, new[] { arc.CenterX, arc.CenterY, arc.Radius, arc.StartAngle, arc.EndAngle });
        }

        [Fact]
        public void SavedTemplateOpensAgain()
        {
            PresenterContext.MainTemplate.TemplateData.AddItem(new TemplateCircle(1, 1, 4));
            PresenterContext.MainTemplate.TemplateData.IsDirty = true;
            // The name typed in the Save dialog becomes both a folder and the file name, giving
            // saved/saved.l55.
            Toolbar("Save", v => { All(v).OfType<TextBox>().Single().Text = "saved"; Press(v, "Save"); });
            Assert.True(File.Exists(Doc("saved/saved.l55")));
            // The data is replaced first, so the circle checked afterwards can only have come from
            // disk; a freshly opened file is not dirty.
            PresenterContext.MainTemplate.TemplateData = new TemplateData();
            Toolbar("Open", v => { Pick(v, FileSaveType.HardDrive, "saved"); Press(v, "Open"); });
            Assert.Equal(4, PresenterContext.MainTemplate.TemplateData.Circles.Single().Radius);
            Assert.False(PresenterContext.MainTemplate.TemplateData.IsDirty);
        }

        [Fact]
        public void TemplateWithoutInchFlagIsConvertedOnce()
        {
            TemplateData data = new TemplateData() { CommonInInches = false };
            data.AddItem(Line(25.4));
            // BinaryAdapter writes the data as it is, keeping CommonInInches false. Opening must
            // divide by MillimetersPerInch, and saving and reopening must not divide a second
            // time.
            new BinaryAdapter().Save(Doc("mm.l55"), data);
            TemplateData opened = DomainFactory.Open<TemplateData>(Doc("mm.l55"));
            Assert.Equal(25.4 / ConversionUtility.MillimetersPerInch, opened.Lines.Single().Point2.X, 9);
            DomainFactory.Save(Doc("mm.l55"), opened);
            Assert.Equal(25.4 / ConversionUtility.MillimetersPerInch, DomainFactory.Open<TemplateData>(Doc("mm.l55")).Lines.Single().Point2.X, 9);
        }

        [Fact]
        public void DeleteAsksFirstAndRemovesTemplateWithItsFolder()
        {
            Write(Doc("job/job.l55"), DateTime.Now, Line(1));
            Write(Doc("d.dxf"), DateTime.Now.AddHours(-1), Line(1));
            // Loose templates in a shared folder whose name holds a template's name.
            Write(Doc("KitchenJobs/Kitchen.l55"), DateTime.Now.AddHours(-2), Line(1));
            Write(Doc("KitchenJobs/Island.l55"), DateTime.Now.AddHours(-3), Line(1));
            // Declining the prompt leaves the file in place.
            ModalWatcher declined = Toolbar("Open", v => { Pick(v, FileSaveType.HardDrive, "job"); Press(v, "Delete"); }, "No");
            Assert.Contains("Are you sure you would like to delete 'job.l55'?", declined.Texts);
            Assert.True(File.Exists(Doc("job/job.l55")));
            string[] left = null;
            Toolbar("Open", v =>
            {
                Pick(v, FileSaveType.HardDrive, "job");
                Press(v, "Delete");
                Pick(v, FileSaveType.HardDrive, "d");
                Press(v, "Delete");
                // Kitchen is a loose file in the folder KitchenJobs. Deleting it must remove only
                // that file, not the folder, so Island survives; job lives in its own folder, so
                // that whole folder goes.
                Pick(v, FileSaveType.HardDrive, "Kitchen");
                Press(v, "Delete");
                left = Names(v, FileSaveType.HardDrive);
            });
            Assert.Equal(new[] { "Island" }, left);
            Assert.False(File.Exists(Doc("KitchenJobs/Kitchen.l55")));
            Assert.True(File.Exists(Doc("KitchenJobs/Island.l55")));
            Assert.False(Directory.Exists(Doc("job")));
            Assert.False(File.Exists(Doc("d.dxf")));
            Assert.True(Directory.Exists(PresenterContext.UserDocuments));
        }

        [Fact]
        public void DrawingOpensAsOnePageNamedAfterFileAndBrokenOneShowsError()
        {
            Write(Doc("plan.dxf"), DateTime.Now, Line(2), new TemplateCircle(0, 0, 1), new TemplatePoint(3, 4));
            // The DWG loader is handed a file with DXF content under a .dwg name and must still
            // read it as a single page named after the file.
            File.Move(Doc("plan.dxf"), Doc("plan.dwg"));
            DWGFile drawing = DomainFactory.Open<DWGFile>(Doc("plan.dwg"));
            Assert.Equal("plan", drawing.File.TemplateData.Pages.Single().Name);
            TemplateData data = drawing.File.TemplateData;
            Assert.Equal(new[] { 2.0, 1, 3, 4 }, new[] { data.Lines.Single().Length, data.Circles.Single().Radius, data.CurrentPage.Points.Single().X, data.CurrentPage.Points.Single().Y });

            File.WriteAllText(Doc("broken.dwg"), "AC1027 binary\n");
            // Opening the unreadable file shows one message box, answered "OK", and yields a
            // DWGFile whose File is null.
            ModalWatcher watcher = ModalWatcher.Run(() => drawing = DomainFactory.Open<DWGFile>(Doc("broken.dwg")), "OK");
            Assert.Contains("Could not load the .DWG file. Most likely the file is corrupt.", watcher.Texts.Single());
            Assert.Null(drawing.File);
        }
    }
}
