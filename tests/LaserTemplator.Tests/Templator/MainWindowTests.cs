/*
 * Drives the main window and the Template presenter. One test uses a real MainForm to check the
 * toolbar buttons and that canvas clicks become drawing coordinates with y pointing up. The other
 * two use Template with FakeView to check when an action marks data dirty, records history and
 * ends.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvneVan.PrecisionLaserTemplator.Entity;
using EvneVan.PrecisionLaserTemplator.Enumerations;
using EvneVan.PrecisionLaserTemplator.Interface;
using EvneVan.PrecisionLaserTemplator.Presenter;
using EvneVan.PrecisionLaserTemplator.Utility;
using EvneVan.PrecisionLaserTemplator.View;
using Xunit;

namespace LaserTemplator.Tests.Templator
{
    public class MainWindowTests
    {
        /// <summary>
        /// A minimal ITemplate that counts UserActionCompleted calls, always reports red as the
        /// current colour and ignores refreshes.
        /// </summary>
        private class FakeView : ITemplate
        {
            public int Completed;
            public void UserActionCompleted() { Completed++; }
            public Color CurrentColor { get { return Color.Red; } }
            public void RefreshView(bool fitToPage) { }
        }

        /// <summary>
        /// Values are read as x,y pairs; an odd count throws on the last, unpaired value.
        /// </summary>
        private static void AddPoints(Template template, params double[] xy)
        {
            for (int i = 0; i < xy.Length; i += 2)
                template.TemplateData.AddItem(new TemplatePoint(xy[i], xy[i + 1]));
        }

        /// <summary>
        /// OnMouseClick is protected, so it is called through reflection, which still reaches the
        /// canvas's own override.
        /// </summary>
        private static void ClickCanvas(Canvas canvas, int x, int y)
        {
            typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(canvas, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        [Fact]
        public void MainWindowShowsToolbarAndEmptyPageAndGivesClicksInDrawingUnits()
        {
            PresenterContext.UserSettings = new UserSettings();
            using (MainForm form = new MainForm())
            {
                form.Show();
                // Handles pending window messages so the shown form is fully set up before the
                // checks.
                Application.DoEvents();
                Assert.Same(form, PresenterContext.MainForm);
                Template template = PresenterContext.MainTemplate;
                Assert.Empty(template.TemplateData.DataObjects());

                ToolStripItem[] items = form.Controls.OfType<ToolStrip>().Single().Items.Cast<ToolStripItem>().ToArray();
                Assert.Contains(items, i => i.Text == "Open");
                Assert.Contains(items, i => i.Text == "Save");
                // Every ActionMode with a UserAction must have a toolbar button tagged with it, in
                // enum order; `?.` skips modes that have no properties.
                string[] expected = Enum.GetNames(typeof(ActionMode))
                    .Where(n => ActionModeUtility.GetProperties((ActionMode)Enum.Parse(typeof(ActionMode), n))?.UserAction != null).ToArray();
                Assert.NotEmpty(expected);
                Assert.Equal(expected, items.Where(i => i.Tag is ActionMode).Select(i => i.Tag.ToString()));

                // The page fills the canvas around its middle: the lower-left click is nearest
                // (0,0) and the upper-left one nearest (0,10) only when y points up.
                AddPoints(template, 0, 0, 10, 0, 0, 10);
                template.PushDataToView(true);
                items.First(i => Equals(i.Tag, ActionMode.Draw2PointLine)).PerformClick();
                Assert.True(((ToolStripButton)items.First(i => Equals(i.Tag, ActionMode.Draw2PointLine))).Checked);
                Canvas canvas = form.Controls.OfType<Canvas>().Single();
                // The clicks are 20 pixels left of the centre, one below and one above it, and
                // they must land on (0,0) and (0,10).
                int cx = canvas.ClientSize.Width / 2, cy = canvas.ClientSize.Height / 2;
                ClickCanvas(canvas, cx - 20, cy + 20);
                ClickCanvas(canvas, cx - 20, cy - 20);

                TemplateLine line = template.TemplateData.Lines.Single();
                Assert.Equal(new[] { 0.0, 0.0, 0.0, 10.0 }, new[] { line.Point1.X, line.Point1.Y, line.Point2.X, line.Point2.Y });
            }
        }

        [Fact]
        public void PerformedActionMarksDirtyRecordsHistoryAndStaysActive()
        {
            FakeView view = new FakeView();
            Template template = new Template(view);
            AddPoints(template, 0, 0, 10, 0);
            template.SetUserAction(ActionMode.Draw2PointLine);

            // The first click only starts the line, so nothing is dirty and no history is recorded
            // yet.
            template.UserClick(0.1, 0);
            Assert.False(template.TemplateData.IsDirty);
            Assert.Equal(0, template.TemplateHistory.Count);

            // The second click completes the line, which marks the data dirty and adds one history
            // entry; the action stays active and UserActionCompleted is not called.
            template.UserClick(9.9, 0);
            Assert.Single(template.TemplateData.Lines);
            Assert.True(template.TemplateData.IsDirty);
            Assert.Equal(1, template.TemplateHistory.Count);
            Assert.NotNull(template.CurrentUserAction);
            Assert.Equal(0, view.Completed);
        }

        [Fact]
        public void CompletedActionThatChangesNothingEndsWithoutDirtOrHistory()
        {
            FakeView view = new FakeView();
            Template template = new Template(view);
            template.SetUserAction(ActionMode.CircleDiameter);

            // With no circles the action tells the user so, performs nothing and is complete.
            using (new ModalWatcher())
            {
                template.UserClick(1, 1);
            }

            // The action is cleared and the view is told once, with no dirt and no history.
            Assert.Null(template.CurrentUserAction);
            Assert.Equal(1, view.Completed);
            Assert.False(template.TemplateData.IsDirty);
            Assert.Equal(0, template.TemplateHistory.Count);
        }
    }
}
