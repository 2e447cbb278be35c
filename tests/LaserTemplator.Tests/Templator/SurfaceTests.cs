using System;
using System.Drawing;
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
using Xunit;

namespace LaserTemplator.Tests.Templator
{
    public class SurfaceTests
    {
        private class Ctrl : IUserActionCtrl
        {
        }

        private class FontRenderer : ToolStripProfessionalRenderer
        {
            public float TextSize;

            protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
            {
                TextSize = e.TextFont.Size;
            }
        }

        private static void Raise(object target, string method, EventArgs e) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(target, new object[] { e });

        [Fact]
        public void CreateUserActionPresenter_InitialisesTheFourPresentersOnly()
        {
            Ctrl control = new Ctrl();
            Template template = new Template(null);
            foreach (var expected in new[] { (ActionMode.Move, typeof(MovePresenter)), (ActionMode.AddText, typeof(TextPresenter)),
                (ActionMode.Diagnostics, typeof(DiagnosticsPresenter)), (ActionMode.SetPlane, typeof(SetPlanePresenter)) })
            {
                IUserActionPresenter presenter = UserActionFactory.CreateUserActionPresenter(expected.Item1, control, template);
                Assert.IsType(expected.Item2, presenter);
                Assert.Same(control, expected.Item2.GetProperty("Control").GetValue(presenter));
                Assert.Same(template, expected.Item2.GetProperty("Template").GetValue(presenter));
            }
            Assert.Null(UserActionFactory.CreateUserActionPresenter(ActionMode.Extend, control, template));
        }

        [Fact]
        public void EyeShotHelpers_KeepThePointAndPutDashedColoursOnOneLayer()
        {
            devDept.Geometry.Point3D point = new TemplatePoint(1, 2, 3).ToPoint3D();
            Assert.Equal(new[] { 1.0, 2, 3 }, new[] { point.X, point.Y, point.Z });

            ViewportLayout viewport = new ViewportLayout();
            viewport.Layers.Add("Other", Color.Blue, null);
            Entity dashed1 = new Entity(), dashed2 = new Entity(), plain = new Entity();
            dashed1.AddCommonAttributes(new TemplatePoint(0, 0) { Color = Color.FloralWhite }, viewport);
            dashed2.AddCommonAttributes(new TemplatePoint(0, 0) { Color = Color.FloralWhite }, viewport);
            plain.AddCommonAttributes(new TemplatePoint(0, 0) { Color = Color.Red }, viewport);

            Assert.Equal(2, viewport.Layers.Count);
            Assert.Equal(new[] { 0.5f, -0.5f }, viewport.Layers[1].LinePattern);
            Assert.Equal((colorMethodType.byEntity, 1, Color.Black), (dashed2.ColorMethod, dashed2.LayerIndex, dashed2.Color));
            Assert.Equal((colorMethodType.byLayer, 0, Color.Red), (plain.ColorMethod, plain.LayerIndex, plain.Color));
        }

        // Height of the caption's ink (drawn red) when the control paints itself.
        private static int InkHeight(Control control)
        {
            using (Bitmap bitmap = new Bitmap(control.Width, control.Height))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
                typeof(Control).GetMethod("OnPaint", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { new PaintEventArgs(graphics, control.ClientRectangle) });
                int top = -1, bottom = -1;
                for (int y = 0; y < bitmap.Height; y++)
                    for (int x = 0; x < bitmap.Width; x++)
                    {
                        Color c = bitmap.GetPixel(x, y);
                        if (c.R > 150 && c.G < 110 && c.B < 110) { if (top < 0) top = y; bottom = y; }
                    }
                return bottom - top;
            }
        }

        [Fact]
        public void AutoSizeControls_ShrinkATooWideCaption()
        {
            foreach (Func<Control> create in new Func<Control>[] { () => new AutoSizeButton(), () => new AutoSizeLabel { AutoSize = false } })
            {
                int[] heights = new int[2];
                for (int i = 0; i < 2; i++)
                    using (Control control = create())
                    {
                        control.Font = new Font(FontFamily.GenericSansSerif, 16);
                        control.ForeColor = Color.Red;
                        control.Text = "WWWWWWWW";
                        control.Size = new Size(i == 0 ? 600 : 60, 40);
                        heights[i] = InkHeight(control);
                    }
                Assert.True(heights[1] < heights[0] * 0.6, string.Join(",", heights));
            }

            FontRenderer renderer = new FontRenderer();
            using (ToolStrip strip = new ToolStrip { Renderer = renderer })
            {
                ToolStripItem button = (ToolStripItem)Activator.CreateInstance(typeof(AutoSizeButton).Assembly.GetType("EvneVan.PrecisionLaserTemplator.View.AutoSizeToolStripButton"));
                button.Font = new Font(FontFamily.GenericSansSerif, 16);
                button.Text = "WWWWWWWW";
                button.Size = new Size(60, 25);
                strip.Items.Add(button);
                using (Bitmap bitmap = new Bitmap(100, 30))
                using (Graphics graphics = Graphics.FromImage(bitmap))
                    Raise(button, "OnPaint", new PaintEventArgs(graphics, new Rectangle(0, 0, 60, 25)));
                Assert.InRange(renderer.TextSize, 1, 10);
                Assert.Equal(16, button.Font.Size);
            }
        }

        [Fact]
        public void Canvas_ShowsAThumbnailThatRotatesOnClick()
        {
            using (Canvas canvas = new Canvas { Size = new Size(400, 300), Image = new Bitmap(200, 100) })
            {
                canvas.ShowThumbnail();
                PictureBox thumbnail = Assert.IsType<PictureBox>(Assert.Single(canvas.Controls));
                Assert.Equal(new Size(60, 45), thumbnail.Size);
                Assert.Equal(new Size(30, 15), thumbnail.Image.Size);
                Raise(thumbnail, "OnClick", EventArgs.Empty);
                Assert.Equal(new Size(15, 30), thumbnail.Image.Size);
            }
        }

        [Fact]
        public void NoClickSeperator_IgnoresClicks()
        {
            NoClickSeperator separator = new NoClickSeperator();
            bool clicked = false;
            separator.Click += (s, e) => clicked = true;
            Raise(separator, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            Raise(separator, "OnClick", EventArgs.Empty);
            Assert.False(clicked || separator.Pressed);
        }
    }
}
