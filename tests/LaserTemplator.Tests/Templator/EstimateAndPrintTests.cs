/*
 * Checks the templator's estimate, print and page tools against files in a temporary folder made
 * per test: estimate settings and XML entities saved and reopened through DomainFactory, material
 * rows edited through a DataView, the print page list rebuilt from a job, PDF and shop PDF content
 * read back with iTextSharp, shapes split onto pages, and the job item CSV catalog. The
 * constructor sets FileUpdateCtrl.ApplicationDataPath and fresh UserSettings before any test body
 * runs, and Dispose deletes the folder. Shapes are drawn with Rect as four separate lines, and
 * NewTemplate makes a window-less Template that static helpers reach through PresenterContext.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using AdvancedUpdate;
using EvneVan.PrecisionLaserTemplator.Domain;
using EvneVan.PrecisionLaserTemplator.Entity;
using EvneVan.PrecisionLaserTemplator.Enumerations;
using EvneVan.PrecisionLaserTemplator.Interface;
using EvneVan.PrecisionLaserTemplator.Presenter;
using EvneVan.PrecisionLaserTemplator.Utility;
using EvneVan.PrecisionLaserTemplator.View;
using iTextSharp.text.pdf;
using Xunit;

namespace LaserTemplator.Tests.Templator
{
    public class EstimateAndPrintTests : IDisposable
    {
        /// <summary>
        /// A fresh folder per test instance, made by the constructor and deleted with all its
        /// contents by Dispose.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "estimate-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// ITemplate with no-op methods and a fixed black colour, so a Template can be built
        /// without any window.
        /// </summary>
        private class FakeView : ITemplate
        {
            public void UserActionCompleted() { }
            public Color CurrentColor { get { return Color.Black; } }
            public void RefreshView(bool fitToPage) { }
        }

        public EstimateAndPrintTests()
        {
            Directory.CreateDirectory(_root);
            // The job item test expects its catalog folder to be missing at first, which holds in
            // this fresh root.
            FileUpdateCtrl.ApplicationDataPath = _root;
            PresenterContext.UserSettings = new UserSettings();
        }

        public void Dispose()
        {
            Directory.Delete(_root, true);
        }

        /// <summary>
        /// Joins names under _root, so Path2("job", "kitchen.jpg") gives _root/job/kitchen.jpg.
        /// </summary>
        private string Path2(params string[] names) => Path.Combine(new[] { _root }.Concat(names).ToArray());

        private static void Rect(TemplateData data, double x, double y, double w, double h, Color color)
        {
            // Corner pairs (x,y), (x+w,y), (x+w,y+h), (x,y+h) and (x,y) again; side i/2 joins pair
            // i/2 to the next. Rect(0,0,24,12) adds (0,0)-(24,0), (24,12)-(24,0), (24,12)-(0,12)
            // and (0,0)-(0,12).
            double[] c = { x, y, x + w, y, x + w, y + h, x, y + h, x, y };
            // Every other side is drawn backwards, so the shape only closes when ends are matched both ways.
            for (int i = 0; i < 8; i += 2)
                data.AddItem(i % 4 == 0
                    ? new TemplateLine(new TemplatePoint(c[i], c[i + 1]), new TemplatePoint(c[i + 2], c[i + 3])) { Color = color }
                    : new TemplateLine(new TemplatePoint(c[i + 2], c[i + 3]), new TemplatePoint(c[i], c[i + 1])) { Color = color });
        }

        private static Template NewTemplate()
        {
            // SeparatePolygonsToPages.DoWork takes no template, yet its result is checked on this
            // one, so the template is also put in PresenterContext.MainTemplate.
            Template template = new Template(new FakeView());
            PresenterContext.MainTemplate = template;
            return template;
        }

        [Fact]
        public void EstimateSettingsSavedThroughDomainFactoryReadBackEqual()
        {
            // 42.125, 7.5, 55.25 and 2.75 all have exact binary values, so the read-back can be
            // compared with plain equality as long as the saved text keeps every digit.
            EstimateSettings settings = new EstimateSettings { AreaName = "Countertop", PerimeterName = "Edge", AreaCost = 42.125, PerimeterCost = 7.5 };
            settings.AddColorName(Color.Red, "Sink cut-out");
            settings.AddColorName(Color.LightGreen, "Backsplash");
            settings.AddColorCost(Color.Red, 150);
            settings.AddColorCost(Color.FromArgb(0x12, 0x34, 0x56), 2.75);
            settings.Materials.Add(new Material("Granite", 55.25, "3cm", "Black"));
            settings.Materials.Add(new Material("Quartz", 61, "2cm", "White"));
            // Marble's empty thickness checks that an empty field survives the round trip.
            settings.Materials.Add(new Material("Marble", 70, "", "Grey"));

            DomainFactory.Save(Path2("estimate.txt"), settings);
            EstimateSettings read = DomainFactory.Open<EstimateSettings>(Path2("estimate.txt"));

            Assert.Equal(new object[] { "Countertop", "Edge", 42.125, 7.5 }, new object[] { read.AreaName, read.PerimeterName, read.AreaCost, read.PerimeterCost });
            Assert.Equal(settings.ColorNames, read.ColorNames);
            Assert.Equal(settings.ColorCosts, read.ColorCosts);
            // Materials are compared as joined strings of their four fields.
            Assert.Equal(settings.Materials.Select(m => m.MaterialName + "|" + m.Cost + "|" + m.Thickness + "|" + m.StoneColor),
                read.Materials.Select(m => m.MaterialName + "|" + m.Cost + "|" + m.Thickness + "|" + m.StoneColor));
        }

        [Fact]
        public void EstimateFileWithoutMaterialsGivesOneMaterialFromTheArea()
        {
            // Only an AREA name and an Area price under Unit Prices, with an empty Materials
            // section, must still read back as one material named Slab at 30.5.
            File.WriteAllText(Path2("estimate.txt"), "AREA=Slab\r\nUnit Prices:\r\nArea=30.5\r\nMaterials:\r\n");
            Material material = DomainFactory.Open<EstimateSettings>(Path2("estimate.txt")).Materials.Single();
            Assert.Equal("Slab", material.MaterialName);
            Assert.Equal(30.5, material.Cost);
        }

        [Fact]
        public void EstimateFileWithBadPriceFailsToImport()
        {
            File.WriteAllText(Path2("estimate.txt"), "Unit Prices:\r\nArea=thirty\r\n");
            // Assert.Throws demands exactly System.Exception with this message; a parse error left
            // as FormatException or any other subclass would fail here.
            Exception ex = Assert.Throws<Exception>(() => DomainFactory.Open<EstimateSettings>(Path2("estimate.txt")));
            Assert.Equal("Unable to Import File", ex.Message);
        }

        [Fact]
        public void EditingAMaterialRowThroughTheBindingListChangesTheMaterial()
        {
            Material material = new Material("Granite", 55, "3cm", "Black");
            // The result of ToBindingList is cast to DataView; edits through its row views must
            // reach the Material object itself once EndEdit runs.
            DataView view = (DataView)new List<Material> { material }.ToBindingList();
            view[0].BeginEdit();
            view[0]["Cost"] = 60.5;
            view[0]["StoneColor"] = "Blue";
            view[0].EndEdit();
            Assert.Equal(new object[] { "Granite", 60.5, "3cm", "Blue" }, new object[] { material.MaterialName, material.Cost, material.Thickness, material.StoneColor });

            // A cleared cost is no cost; a row added through the grid becomes a new material of the list.
            List<Material> materials = new List<Material> { material };
            view = (DataView)materials.ToBindingList();
            // DBNull in the Cost cell reads back as a cost of 0, as the Granite|0 below shows.
            view[0]["Cost"] = DBNull.Value;
            view[0].EndEdit();
            // AddNew with EndEdit must append a Material to the very list given to ToBindingList,
            // which is why materials is kept and checked.
            DataRowView added = view.AddNew();
            added["MaterialName"] = "Quartz";
            added["Cost"] = 61.0;
            added.EndEdit();
            Assert.Equal(new[] { "Granite|0", "Quartz|61" }, materials.Select(m => m.MaterialName + "|" + m.Cost));
        }

        [Fact]
        public void InitializePagesSortsPagesAddsNewPhotosKeepsChoicesAndDropsDeletedPages()
        {
            // Notes brings a Notes page in; data.Pages already holds a page before Island is
            // added, as Pages[0] differs from second below.
            TemplateData data = new TemplateData { Notes = "Call first", JobInfo = new JobInfo { SavePath = Path2("job") } };
            Page second = new Page("Island");
            data.Pages.Add(second);
            Directory.CreateDirectory(Path2("job"));
            File.WriteAllText(Path2("job", "kitchen.jpg"), "");
            File.WriteAllText(Path2("job", "Island.jpg"), "");
            File.WriteAllText(Path2("job", "notes.txt"), "");
            // A print page for a page that is not in data; InitializePages drops it.
            List<PrintPage> pages = new List<PrintPage> { new PrintPage("old", PageType.TemplatePage, new Page("Deleted")) };

            PrintPageUtility.InitializePages(data, pages);
            // Four fixed pages lead here, so Skip(4) starts at the template pages.
            Assert.Equal("PrependPDF Summary Estimate Notes TemplatePage TemplatePage Photo", string.Join(" ", pages.Select(p => p.PageType)));
            // Of the three files only kitchen.jpg becomes a Photo page; Island.jpg, named like the
            // Island page, and notes.txt do not.
            Assert.Equal(new object[] { data.Pages[0], second, Path2("job", "kitchen.jpg") }, pages.Skip(4).Select(p => p.Tag));

            // Unticking Island, removing the first page and clearing Notes before a second run
            // shows what a rerun keeps and drops.
            pages.Single(p => p.Tag == second).Print = false;
            data.Pages.Remove(data.Pages[0]);
            data.Notes = null;
            PrintPageUtility.InitializePages(data, pages);
            // With Notes gone three fixed pages lead, hence Skip(3); the Print=false choice on
            // Island survives the rerun, as PrintPage reports.
            Assert.Equal(new object[] { second, Path2("job", "kitchen.jpg") }, pages.Skip(3).Select(p => p.Tag));
            Assert.False(PrintPageUtility.PrintPage(pages, PageType.TemplatePage, second));
            Assert.True(PrintPageUtility.PrintPage(pages, PageType.Photo, Path2("job", "kitchen.jpg")));
        }

        [Fact]
        public void PdfAndShopPdfHoldEachTemplatePageAndItsAreaFigures()
        {
            Template template = NewTemplate();
            // Outer 24 by 12 inches: 288 sq in is 2.00 sq ft and 72 in of edge is 6.00 ft; inner
            // 12 by 6: 72 sq in and 36 in, that is 3 ft.
            Rect(template.TemplateData, 0, 0, 24, 12, Color.Black);
            Rect(template.TemplateData, 6, 3, 12, 6, Color.Black);
            template.TemplateData.Pages.Add(new Page("Vanity"));
            // One AreaUtility from the template's data serves both files.
            AreaUtility areaUtility = template.TemplateData.GetAreaUtility();

            DomainFactory.Save(Path2("a.pdf"), new PDFFile(template, areaUtility));
            DomainFactory.Save(Path2("shop.pdf"), new ShopPDFFile(template, areaUtility));

            foreach (string file in new[] { "a.pdf", "shop.pdf" })
            {
                PdfReader reader = new PdfReader(Path2(file));
                Assert.Equal(2, reader.NumberOfPages);
                string first = Encoding.ASCII.GetString(reader.GetPageContent(1));
                Assert.Contains("(Page 1)", first);
                Assert.Contains("(Shape 1: area 2.00 sq ft, perimeter 6.00 ft)", first);
                // The inner rectangle is a cut-out: 288 - 72 square inches.
                Assert.Contains("(Total area 1.50 sq ft, total perimeter 9.00 ft)", first);
                // Total perimeter adds both outlines, 6 + 3 = 9 ft. PDF content draws a straight
                // segment with the l operator, so eight such lines are the eight sides of the two
                // rectangles.
                Assert.Equal(8, first.Split('\n').Count(l => l.EndsWith(" l")));
                // The added Vanity page becomes page 2 of each file.
                Assert.Contains("(Vanity)", Encoding.ASCII.GetString(reader.GetPageContent(2)));
                reader.Close();
            }
        }

        [Fact]
        public void SeparatePolygonsAsksFirstThenPutsEachShapeWithTheShapesInsideItOnItsOwnPage()
        {
            Template template = NewTemplate();
            TemplateData data = template.TemplateData;
            // Contents: a 40 by 20 outline holding a 10 by 5 outline and a radius-3 circle; a
            // loose circle at (300,0) with a short line inside; a lone 10 by 10 outline at
            // (100,50); a red 10 by 10 outline on a layer hidden below; and an open line with no
            // colour set.
            Rect(data, 0, 0, 40, 20, Color.Black);
            Rect(data, 5, 5, 10, 5, Color.Black);
            data.AddItem(new TemplateCircle(30, 10, 3) { Color = Color.Black });
            data.AddItem(new TemplateCircle(300, 0, 5) { Color = Color.Black });
            data.AddItem(new TemplateLine(new TemplatePoint(299, 0), new TemplatePoint(301, 0)) { Color = Color.Black });
            Rect(data, 100, 50, 10, 10, Color.Black);
            Rect(data, 200, 0, 10, 10, Color.Red);
            data.CurrentPage.Visibilities[Color.Red] = new LayerVisibility(false);
            data.AddItem(new TemplateLine(new TemplatePoint(50, 50), new TemplatePoint(60, 50)));

            // Cancel on the warning stops the work, leaving the one page.
            ModalWatcher watcher = ModalWatcher.Run(SeparatePolygonsToPages.DoWork, "Cancel");
            Assert.Equal(new[] { "Non-polyline objects found!" }, watcher.Captions);
            Assert.Single(data.Pages);

            // Continue gives one dialog and three new pages after Page 1, the last of them made
            // current.
            watcher = ModalWatcher.Run(SeparatePolygonsToPages.DoWork, "Continue");
            Assert.Single(watcher.Captions);
            Assert.Equal(new[] { "Page 1", "Page 1 (1)", "Page 2", "Page 3" }, data.Pages.Select(p => p.Name));
            Assert.Same(data.Pages[3], data.CurrentPage);
            // The line inside the loose circle goes to the circle's page with it.
            Assert.Equal(new[] { 1, 1 }, new[] { data.Pages[2].Circles.Count, data.Pages[2].Lines.Count });
            Page small = data.Pages[1];
            // Page 1 (1) holds the outline that was at (100,50), moved to the origin: its start
            // points (100,50), (110,60), (110,60), (100,50) become (0,0), (10,10), (10,10), (0,0),
            // giving smallest Y 0 and largest X 10.
            Assert.Equal(new[] { 0.0, 10.0 }, new[] { small.Lines.Min(l => l.Point1.Y), small.Lines.Max(l => l.Point1.X) });
            // Page 3 gets the outer outline with everything inside it: 4 + 4 sides and the
            // radius-3 circle.
            Assert.Equal(new[] { 8, 1 }, new[] { data.Pages[3].Lines.Count, data.Pages[3].Circles.Count });
            // Nothing from the hidden red layer reaches the new pages.
            Assert.DoesNotContain(data.Pages.Skip(1).SelectMany(p => p.Lines), l => l.Color == Color.Red);
        }

        [Fact]
        public void JobItemsCatalogLoadsEveryCsvInTheFolderAndIsEmptyWithoutIt()
        {
            // Without the folder the catalog has no files rather than failing.
            Assert.Empty(AdditionalJobItemsUtility.GetAdditionalJobItemsCatalog().Files);

            Directory.CreateDirectory(PresenterContext.AdditionalJobItemFilesFolder);
            // The quoted first cell holds a comma and must stay one field; readme.txt is no csv
            // and is left out.
            File.WriteAllText(Path.Combine(PresenterContext.AdditionalJobItemFilesFolder, "Sinks.csv"), "Item,Price\r\n\"Undermount, double\",150\r\n");
            File.WriteAllText(Path.Combine(PresenterContext.AdditionalJobItemFilesFolder, "Edges.csv"), "Item,Price\r\nOgee,12\r\n");
            File.WriteAllText(Path.Combine(PresenterContext.AdditionalJobItemFilesFolder, "readme.txt"), "x");

            // Sorted by name, since the order files come back from a folder is not fixed.
            List<AdditionalJobItemFile> files = AdditionalJobItemsUtility.GetAdditionalJobItemsCatalog().Files.OrderBy(f => f.Name).ToList();
            Assert.Equal(new[] { "Edges", "Sinks" }, files.Select(f => f.Name));
            // Rows[0] is the header line, so Rows[1] is the first item.
            Assert.Equal(new[] { "Undermount, double", "150" }, files[1].Rows[1]);
        }

        [Fact]
        public void TheFourXmlAdaptersReadBackWhatTheyWrote()
        {
            AssertRoundTrip(new CustomReportFile());
            AssertRoundTrip(new AvailableTutorials());
            AssertRoundTrip(new ShortcutAdapterData());
            AssertRoundTrip(new ImportJobMappings());
        }

        /// <summary>
        /// Each type must round-trip twice: through a file, whose text must begin with &lt;TypeName
        /// so nothing precedes the root element, and in memory through the adapter's SaveInprogres
        /// and OpenInprogress pair.
        /// </summary>
        private void AssertRoundTrip<T>(T entity) where T : new()
        {
            string file = Path2(typeof(T).Name + ".xml");
            Assert.True(DomainFactory.Save(file, entity));
            Assert.StartsWith("<" + typeof(T).Name, File.ReadAllText(file));
            Assert.IsType<T>(DomainFactory.Open<T>(file));
            IEntityAdapter adapter = DomainFactory.CreateAdapter(typeof(T));
            Assert.IsType<T>(adapter.OpenInprogress(adapter.SaveInprogres(entity)));
        }
    }
}
