/*
 * Hosts the main window. It builds a Template presenter around itself, puts both into
 * PresenterContext, and passes toolbar and canvas events to that template. Every ActionMode whose
 * properties carry a UserAction gets a mode button, and at most one of these buttons is checked
 * while its action runs. Canvas clicks are turned from pixels into drawing units with the current
 * pan and scale before they reach Template.UserClick. Painting draws the data objects, then the
 * measured points, then the running action's overlay. Opening a file unchecks the mode buttons and
 * clears the action and history before the new data is pushed to the view.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using EvneVan.PrecisionLaserTemplator.Domain;
using EvneVan.PrecisionLaserTemplator.Entity;
using EvneVan.PrecisionLaserTemplator.Enumerations;
using EvneVan.PrecisionLaserTemplator.Interface;
using EvneVan.PrecisionLaserTemplator.Presenter;
using EvneVan.PrecisionLaserTemplator.Utility;

namespace EvneVan.PrecisionLaserTemplator.View
{
    /// <summary>
    /// The main window: a toolbar with Open, Save, Measure and one button per user action, over the canvas
    /// that shows the current page. Drawing units map to the screen as sx = panX + x*scale and
    /// sy = panY - y*scale.
    /// </summary>
    public class MainForm : Form, ITemplate
    {
        /// <summary>
        /// Pixels per drawing unit. FitToPage also uses it when the page has no extents.
        /// </summary>
        private const double DefaultScale = 4;

        private readonly Template _template;
        private readonly ToolStrip _toolStrip = new ToolStrip();
        private readonly Canvas _canvas = new Canvas();
        private double _scale = DefaultScale;
        /// <summary>
        /// Screen position of the drawing origin, in pixels, set by FitToPage. Screen y grows
        /// downward, which is why the mapping subtracts y*scale from panY.
        /// </summary>
        private float _panX, _panY;

        public MainForm()
        {
            Text = "Precision Laser Templator";
            Icon = ImageUtility.Laser;
            Size = new Size(1024, 768);

            _template = new Template(this);
            PresenterContext.MainForm = this;
            PresenterContext.MainTemplate = _template;

            _canvas.Dock = DockStyle.Fill;
            _canvas.BackColor = Color.White;
            _canvas.Paint += OnCanvasPaint;
            _canvas.MouseClick += OnCanvasMouseClick;
            // Every resize refits the page, so pan and scale are recomputed from the data and any
            // earlier view is dropped.
            _canvas.Resize += (sender, e) => RefreshView(true);

            _toolStrip.Dock = DockStyle.Top;
            _toolStrip.Items.Add(CreateButton(LanguageUtility.GetLocalizedTextOrDefault("TOOLBAR_OPEN", "Open"), ImageUtility.Open, OnOpenClick));
            _toolStrip.Items.Add(CreateButton(LanguageUtility.GetLocalizedTextOrDefault("TOOLBAR_SAVE", "Save"), ImageUtility.Save, OnSaveClick));
            _toolStrip.Items.Add(CreateButton(LanguageUtility.GetLocalizedTextOrDefault("TOOLBAR_MEASURE", "Measure"), ImageUtility.Measure, OnMeasureClick));
            _toolStrip.Items.Add(new NoClickSeperator());
            foreach (ActionMode mode in Enum.GetValues(typeof(ActionMode)))
            {
                // Modes with no user action get no button. The null-conditional also skips a mode
                // whose properties are null.
                if (ActionModeUtility.GetProperties(mode)?.UserAction == null) continue;
                // The button text is the enum name, not localized text like the file buttons.
                ToolStripButton button = CreateButton(mode.ToString(), ModeImage(mode), OnModeClick);
                // The Tag marks this as a mode button. UserActionCompleted and OnModeClick use it
                // to tell mode buttons from Open, Save and Measure.
                button.Tag = mode;
                _toolStrip.Items.Add(button);
            }

            // The toolbar is added last so it docks first, above the canvas.
            Controls.Add(_canvas);
            Controls.Add(_toolStrip);
            // The first fit uses the canvas size at construction, before the form is shown.
            RefreshView(true);
        }

        public Color CurrentColor { get { return PresenterContext.UserSettings.CurrentColor; } }

        public bool UserConfirmAction(string message)
        {
            return UserMessage.Display(Text, message, MessageBoxButtons.YesNo, MessageBoxIcons.Question) == DialogResult.Yes;
        }

        /// <summary>
        /// Unchecks only the mode buttons. Callers such as OpenFile and OnModeClick clear the
        /// template's action separately.
        /// </summary>
        public void UserActionCompleted()
        {
            foreach (ToolStripItem item in _toolStrip.Items)
            {
                if (item.Tag is ActionMode) ((ToolStripButton)item).Checked = false;
            }
        }

        public void RefreshView(bool fitToPage)
        {
            if (fitToPage) FitToPage();
            _canvas.Invalidate();
        }

        /// <summary>
        /// Opens a template (.dxf files through the DXF reader) and shows it.
        /// </summary>
        public void OpenFile(string fileName)
        {
            // The extension test ignores case through ToLower; any other extension is read as the
            // program's own template data. If reading throws, nothing below runs, so the current
            // data, action and history are kept.
            TemplateData data = fileName.ToLower().EndsWith(".dxf")
                ? DomainFactory.Open<DXFFile>(fileName).TemplateData
                : DomainFactory.Open<TemplateData>(fileName);
            UserActionCompleted();
            _template.ClearUserAction();
            _template.TemplateData = data;
            _template.TemplateHistory.Clear();
            _template.PushDataToView(true);
        }

        public void SaveFile(string fileName)
        {
            // The saved data counts as unchanged; a failed save keeps the template's flag.
            bool isDirty = _template.TemplateData.IsDirty;
            _template.TemplateData.IsDirty = false;
            try
            {
                // Makes the target folder first; a folder that already exists is left as it is.
                Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                if (fileName.ToLower().EndsWith(".dxf"))
                    DomainFactory.Save(fileName, new DXFFile() { TemplateData = _template.TemplateData });
                else
                    DomainFactory.Save(fileName, _template.TemplateData);
            }
            catch
            {
                _template.TemplateData.IsDirty = isDirty;
                // A bare throw rethrows with the original stack; OnSaveClick shows the message.
                throw;
            }
        }

        private static AutoSizeToolStripButton CreateButton(string text, Image image, EventHandler onClick)
        {
            AutoSizeToolStripButton button = new AutoSizeToolStripButton();
            button.Text = text;
            button.Image = image;
            button.TextImageRelation = TextImageRelation.ImageAboveText;
            // Wide enough for the text: under Mono the button's font shrinking repaints endlessly.
            using (Bitmap bitmap = new Bitmap(1, 1))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                // Worked example: text that measures 50 px gives 50 / 0.9 = 55.6, truncated to 55,
                // plus 8 = a 63 px wide button, always 48 px high.
                button.Size = new Size((int)(graphics.MeasureString(text, button.Font).Width / 0.9) + 8, 48);
            }
            button.Click += onClick;
            return button;
        }

        private static Image ModeImage(ActionMode mode)
        {
            switch (mode)
            {
                case ActionMode.Draw2PointLine:
                    return ImageUtility.Line;
                case ActionMode.Extend:
                    return ImageUtility.Extend;
                case ActionMode.CircleDiameter:
                    // Icons are converted to bitmaps because a ToolStrip item takes an Image.
                    return ImageUtility.CircleIcon.ToBitmap();
                case ActionMode.CalibrateLaser:
                    return ImageUtility.Laser.ToBitmap();
                case ActionMode.CenterDrawingOnZero:
                    return ImageUtility.ZoomClear;
                default:
                    return ImageUtility.QuickAction;
            }
        }

        private void OnModeClick(object sender, EventArgs e)
        {
            ToolStripButton button = (ToolStripButton)sender;
            // start is read before UserActionCompleted unchecks every mode button. So clicking the
            // checked button only ends its action, and clicking another button switches to that
            // mode.
            bool start = !button.Checked;
            UserActionCompleted();
            _template.ClearUserAction();
            if (start)
            {
                button.Checked = true;
                _template.SetUserAction((ActionMode)button.Tag);
            }
            _canvas.Invalidate();
        }

        private void OnOpenClick(object sender, EventArgs e)
        {
            string fileName;
            // The selector form is disposed when the using block ends, before the file is read. A
            // cancelled selection returns with nothing changed.
            using (Form view = (Form)PresenterContext.ViewProvider.ProvideView(typeof(IFileSelector)))
            {
                if (!FileSelectorPresenter.OpenFile((IFileSelector)view, out fileName)) return;
            }
            try
            {
                OpenFile(fileName);
            }
            catch (Exception ex)
            {
                UserMessage.Display(Text, ex.Message, MessageBoxButtons.OK, MessageBoxIcons.Error, false, true, ex);
            }
        }

        private void OnSaveClick(object sender, EventArgs e)
        {
            FileSaveType saveType;
            string jobName, fileName;
            using (Form view = (Form)PresenterContext.ViewProvider.ProvideView(typeof(IFileSelector)))
            {
                if (!FileSelectorPresenter.SaveFile((IFileSelector)view, out saveType, out jobName, out fileName)) return;
            }
            try
            {
                SaveFile(fileName);
            }
            catch (Exception ex)
            {
                UserMessage.Display(Text, ex.Message, MessageBoxButtons.OK, MessageBoxIcons.Error, false, true, ex);
            }
        }

        /// <summary>
        /// Takes one reading as calibration does: the laser is turned on, then the device measures.
        /// </summary>
        private void OnMeasureClick(object sender, EventArgs e)
        {
            // The measurement is taken only if TurnLaserOn returns true.
            if (_template.DeviceManager.TurnLaserOn()) _template.DeviceManager.TakeMeasurment();
        }

        private void OnCanvasMouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            // Inverse of the drawing mapping. With panX 200, panY 300 and scale 4, a click at
            // (240, 260) gives x = (240-200)/4 = 10 and y = (300-260)/4 = 10.
            _template.UserClick((e.X - _panX) / _scale, (_panY - e.Y) / _scale);
        }

        private void OnCanvasPaint(object sender, PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            TemplateData data = _template.TemplateData;
            // Drawing order sets stacking: measured points paint over objects, and the action's
            // overlay paints over both.
            foreach (TemplateObject templateObject in data.DataObjects())
            {
                templateObject.Draw(e.Graphics, _scale, _panX, _panY, false);
            }
            foreach (TemplatePoint point in data.MeasuredPoints)
            {
                point.Draw(e.Graphics, _scale, _panX, _panY, false);
            }
            if (_template.CurrentUserAction != null)
            {
                _template.CurrentUserAction.PerformDrawing(e.Graphics, _scale, _panX, _panY);
            }
        }

        /// <summary>
        /// Fits the current page's extents into the canvas; an empty page puts the origin in the
        /// middle at the default scale.
        /// </summary>
        private void FitToPage()
        {
            TemplateData data = _template.TemplateData;
            data.ResetMinMax();
            double width = _canvas.ClientSize.Width, height = _canvas.ClientSize.Height;
            double midX = 0, midY = 0;
            _scale = DefaultScale;
            // MaxX >= MinX counts as a page with content. Otherwise mid stays (0, 0) and the
            // origin lands in the canvas centre.
            if (data.MaxX >= data.MinX)
            {
                midX = (data.MinX + data.MaxX) / 2;
                midY = (data.MinY + data.MaxY) / 2;
                // Max(..., 1) keeps a zero-width or zero-height extent, such as a single point,
                // from dividing by zero. Example: an 800x600 canvas with X 0..100 and Y 0..50
                // gives min(8, 12) * 0.9 = 7.2, a 10% margin.
                _scale = 0.9 * Math.Min(width / Math.Max(data.MaxX - data.MinX, 1), height / Math.Max(data.MaxY - data.MinY, 1));
            }
            // Continuing the example, midX 50 gives panX = 400 - 360 = 40, so x=0 maps to 40 and
            // x=100 to 760. midY 25 gives panY = 300 + 180 = 480, so y=50 maps to 120.
            _panX = (float)(width / 2 - midX * _scale);
            _panY = (float)(height / 2 + midY * _scale);
        }
    }
}
