/*
 * Tests WinForms view pieces and factories without a running application. These are the option
 * controls built from UserSettingDisplayAttribute, the user-action presenter factory, the Eyeshot
 * entity helpers, auto-shrinking captions, the canvas thumbnail and a separator that ignores
 * clicks. Protected handlers such as OnPaint and OnClick are called by reflection through Raise.
 * Drawing is checked by painting into bitmaps and reading their pixels.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using devDept.Eyeshot;
using devDept.Eyeshot.Entities;
using EvneVan.PrecisionLaserTemplator.Entity;
using EvneVan.PrecisionLaserTemplator.Enumerations;
using EvneVan.PrecisionLaserTemplator.Interface;
using EvneVan.PrecisionLaserTemplator.Presenter;
using EvneVan.PrecisionLaserTemplator.Presenter.TemplateUserActions;
using EvneVan.PrecisionLaserTemplator.View;
using EvneVan.PrecisionLaserTemplator.View.OptionsControls;
using Xunit;

namespace LaserTemplator.Tests.Templator
{
    public class SurfaceTests
    {
        /// <summary>
        /// An empty controller, passed only so the tests can check it is the same instance the
        /// presenters keep.
        /// </summary>
        private class Ctrl : IUserActionCtrl { }

        /// <summary>
        /// Adds properties that UserSettings lacks, so Create can build controls for a password and
        /// a boolean by name.
        /// </summary>
        private class Settings : UserSettings
        {
            public string Secret { get; set; } = "s3cret";
            public bool Flag { get; set; } = true;
        }

        /// <summary>
        /// Values other than the defaults, so a control showing a default would fail the
        /// comparison.
        /// </summary>
        private static readonly Settings _settings = new Settings { SaveLocation = "/jobs", PrependToPDFFile = "/cover.pdf", DeviceAddress = "127.0.0.2", DevicePort = 5051 };

        private static LabelOptionControl Create(DisplayType type, string property) =>
            OptionCtonrolFactory.CreateControl("TAG", new UserSettingDisplayAttribute(type) { FileName = "f.png" }, _settings, property);

        /// <summary>
        /// Reads back the value the control shows. Types other than boolean and numeric are read
        /// through a TextBox1 member found at run time.
        /// </summary>
        private static string Shown(LabelOptionControl control) =>
            control is BooleanOptionControl b ? b.CheckBox1.Checked.ToString()
            : control is NumbericOptionControl n ? n.NumericUpDown1.Text
            : ((dynamic)control).TextBox1.Text;

        /// <summary>
        /// Records the font size the ToolStrip renderer is given for item text, instead of drawing
        /// it.
        /// </summary>
        private class FontRenderer : ToolStripProfessionalRenderer
        {
            public float TextSize;
            protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e) => TextSize = e.TextFont.Size;
        }

        /// <summary>
        /// Finds a non-public instance method whose single parameter is exactly the runtime type of
        /// e, and calls it on target.
        /// </summary>
        private static void Raise(object target, string method, EventArgs e) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(target, new object[] { e });

        [Fact]
        public void OptionControls_ShowTheSettingTheyAreMadeFor()
        {
            // Every public UserSettings property that carries the attribute must show its value's
            // ToString in the control built for it.
            foreach (PropertyInfo property in typeof(UserSettings).GetProperties())
            {
                UserSettingDisplayAttribute attribute = property.GetCustomAttribute<UserSettingDisplayAttribute>();
                if (attribute != null)
                    Assert.Equal(property.GetValue(_settings).ToString(), Shown(OptionCtonrolFactory.CreateControl(property.Name, attribute, _settings, property.Name)));
            }
            PasswordOptionControl password = (PasswordOptionControl)Create(DisplayType.Password, "Secret");
            Assert.Equal((true, "s3cret"), (password.TextBox1.UseSystemPasswordChar, password.TextBox1.Text));
            Assert.Equal("True", Shown(Create(DisplayType.Boolean, "Flag")));
            Assert.IsType<EditFileOptionControl>(Create(DisplayType.EditFile, null));
            Assert.IsType<ImageFileOptionControl>(Create(DisplayType.Image, null));
        }

        [Fact]
        public void OptionControls_UnknownNameLeavesDefaultAndUnknownTypeThrows()
        {
            // For a property that does not exist, a boolean control shows False and a directory
            // control shows an empty text. An undefined DisplayType throws.
            Assert.Equal("False", Shown(Create(DisplayType.Boolean, "Nothing")));
            Assert.Equal("", Shown(Create(DisplayType.Directory, "Nothing")));
            Assert.ThrowsAny<Exception>(() => Create((DisplayType)99, "SaveLocation"));
        }

        [Fact]
        public void CreateUserActionPresenter_InitialisesTheFourPresentersOnly()
        {
            Ctrl control = new Ctrl();
            Template template = new Template(null);
            var modes = new[] { (ActionMode.Move, typeof(MovePresenter)), (ActionMode.AddText, typeof(TextPresenter)),
                (ActionMode.Diagnostics, typeof(DiagnosticsPresenter)), (ActionMode.SetPlane, typeof(SetPlanePresenter)) };
            // Each of these four modes returns the matching presenter type, holding the same
            // control and template that were passed in.
            foreach (var (mode, type) in modes)
            {
                dynamic presenter = UserActionFactory.CreateUserActionPresenter(mode, control, template);
                Assert.IsType(type, presenter);
                Assert.Same(control, presenter.Control);
                Assert.Same(template, presenter.Template);
            }
            // Extend is one mode the factory returns null for.
            Assert.Null(UserActionFactory.CreateUserActionPresenter(ActionMode.Extend, control, template));
        }

        [Fact]
        public void EyeShotHelpers_KeepThePointAndPutDashedColoursOnOneLayer()
        {
            devDept.Geometry.Point3D point = new TemplatePoint(1, 2, 3).ToPoint3D();
            Assert.Equal(new[] { 1.0, 2, 3 }, new[] { point.X, point.Y, point.Z });

            ViewportLayout viewport = new ViewportLayout();
            // new ViewportLayout has no layers here, so "Other" becomes layer 0 and the count of 2
            // below means the dashed entities added exactly one layer.
            viewport.Layers.Add("Other", Color.Blue, null);
            Entity dashed1 = new Entity(), dashed2 = new Entity(), plain = new Entity();
            // FloralWhite points are drawn dashed. Both dashed entities share one new layer with
            // pattern {0.5, -0.5}, and the entity colour becomes black. Other colours stay on
            // layer 0 in their own colour.
            dashed1.AddCommonAttributes(new TemplatePoint(0, 0) { Color = Color.FloralWhite }, viewport);
            dashed2.AddCommonAttributes(new TemplatePoint(0, 0) { Color = Color.FloralWhite }, viewport);
            plain.AddCommonAttributes(new TemplatePoint(0, 0) { Color = Color.Red }, viewport);

            Assert.Equal(2, viewport.Layers.Count);
            Assert.Equal(new[] { 0.5f, -0.5f }, viewport.Layers[1].LinePattern);
            Assert.Equal((colorMethodType.byEntity, 1, Color.Black), (dashed2.ColorMethod, dashed2.LayerIndex, dashed2.Color));
            Assert.Equal((colorMethodType.byEntity, 0, Color.Red), (plain.ColorMethod, plain.LayerIndex, plain.Color));
        }

        // Height of the caption's ink (drawn red) when the control paints itself.
        private static int InkHeight(Control control)
        {
            // Rows count as ink when a pixel has R above 150 and G below 110. If no row matches,
            // Last throws instead of returning a height.
            using (Bitmap bitmap = new Bitmap(control.Width, control.Height))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                    Raise(control, "OnPaint", new PaintEventArgs(graphics, control.ClientRectangle));
                var rows = Enumerable.Range(0, bitmap.Height).Where(y => Enumerable.Range(0, bitmap.Width).Any(x => bitmap.GetPixel(x, y).R > 150 && bitmap.GetPixel(x, y).G < 110)).ToList();
                return rows.Last() - rows.First();
            }
        }

        /// <summary>
        /// Eight W's at 16 pt are too wide for 60 px but fit in 600 px, so only the narrow control
        /// has to shrink its caption.
        /// </summary>
        private static T Caption<T>(T item, int width) where T : Component
        {
            dynamic control = item;
            control.Font = new Font(FontFamily.GenericSansSerif, 16);
            control.ForeColor = Color.Red;
            control.Text = "WWWWWWWW";
            control.Size = new Size(width, 30);
            return item;
        }

        [Fact]
        public void AutoSizeControls_ShrinkATooWideCaption()
        {
            // The ink in the 60 px control must be at least 1 pixel high and at most 60% of the
            // ink in the 600 px control.
            Assert.InRange(InkHeight(Caption(new AutoSizeButton(), 60)), 1, InkHeight(Caption(new AutoSizeButton(), 600)) * 0.6);
            Assert.InRange(InkHeight(Caption(new AutoSizeLabel { AutoSize = false }, 60)), 1, InkHeight(Caption(new AutoSizeLabel { AutoSize = false }, 600)) * 0.6);
            // A button with an image keeps the default look, image included.
            Bitmap image = new Bitmap(10, 10);
            using (Graphics graphics = Graphics.FromImage(image))
                graphics.Clear(Color.Blue);
            using (Bitmap bitmap = new Bitmap(40, 30))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                    Raise(new AutoSizeButton { Size = bitmap.Size, Image = image }, "OnPaint", new PaintEventArgs(graphics, new Rectangle(Point.Empty, bitmap.Size)));
                // The centre pixel of the 40×30 bitmap is blue, so the image was drawn.
                Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(20, 15).ToArgb());
            }

            FontRenderer renderer = new FontRenderer();
            // The tool strip button type is not public, so it is created by reflection from the
            // assembly that holds Canvas.
            ToolStripItem button = Caption((ToolStripItem)Activator.CreateInstance(typeof(Canvas).Assembly.GetType("EvneVan.PrecisionLaserTemplator.View.AutoSizeToolStripButton")), 60);
            new ToolStrip { Renderer = renderer }.Items.Add(button);
            using (Graphics graphics = Graphics.FromImage(new Bitmap(60, 30)))
                Raise(button, "OnPaint", new PaintEventArgs(graphics, new Rectangle(0, 0, 60, 30)));
            // The renderer gets a font of 1 to 10 pt while the item's own Font stays at 16. The
            // shrinking applies only to drawing.
            Assert.InRange(renderer.TextSize, 1, 10);
            Assert.Equal(16, button.Font.Size);
        }

        [Fact]
        public void Canvas_ShowsAThumbnailThatRotatesOnClick()
        {
            // The thumbnail is 15% of the canvas (400×300 to 60×45), and its image is 15% of the
            // 200×100 image (30×15).
            using (Canvas canvas = new Canvas { Size = new Size(400, 300), Image = new Bitmap(200, 100) })
            {
                canvas.ShowThumbnail();
                PictureBox thumbnail = Assert.IsType<PictureBox>(Assert.Single(canvas.Controls));
                Assert.Equal(new Size(60, 45), thumbnail.Size);
                Assert.Equal(new Size(30, 15), thumbnail.Image.Size);
                Raise(thumbnail, "OnClick", EventArgs.Empty);
                // A click turns the image a quarter turn, swapping 30×15 to 15×30.
                Assert.Equal(new Size(15, 30), thumbnail.Image.Size);
            }
        }

        [Fact]
        public void NoClickSeperator_IgnoresClicks()
        {
            NoClickSeperator separator = new NoClickSeperator();
            bool clicked = false;
            separator.Click += (s, e) => clicked = true;
            // Neither the mouse down nor the click raises Click or leaves the separator pressed.
            Raise(separator, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            Raise(separator, "OnClick", EventArgs.Empty);
            Assert.False(clicked || separator.Pressed);
        }
    }
}
