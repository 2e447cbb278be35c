using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace LaserTemplator.Tests.Templator
{
	// Test helper: records and closes the modal MessageBoxes/ShowDialog forms that code run on the test thread opens.
	// Under Mono a modal form runs its loop on the calling thread, where a WinForms timer made here keeps ticking.
	// Use: var w = ModalWatcher.Run(() => code(), "Yes"); then w.Captions / w.Texts / w.Forms.
	public sealed class ModalWatcher : IDisposable
	{
		public readonly List<string> Captions = new List<string>();
		public readonly List<string> Texts = new List<string>();
		public readonly List<Form> Forms = new List<Form>();
		readonly Timer timer = new Timer { Interval = 50 };
		readonly string button;
		readonly Action<Form> onForm;
		readonly bool modeless;
		readonly List<Form> before = new List<Form>();

		// button: text of the button to press ("OK", "Yes", "No"...); null closes the form.
		// onForm: runs first on each modal form (fill it, click it); if the form is still open after it, it is closed.
		// modeless: also take new forms that are not modal (shown by Application.Run or Show).
		public ModalWatcher(string button = null, Action<Form> onForm = null, bool modeless = false)
		{
			this.button = button;
			this.onForm = onForm;
			this.modeless = modeless;
			before.AddRange(OpenForms());
			timer.Tick += Tick;
			timer.Start();
		}

		public static ModalWatcher Run(Action action, string button = null, Action<Form> onForm = null, bool modeless = false)
		{
			using (var watcher = new ModalWatcher(button, onForm, modeless))
			{
				action();
				return watcher;
			}
		}

		void Tick(object sender, EventArgs e)
		{
			foreach (Form form in new List<Form>(OpenForms()))
			{
				if (!(form.Modal || modeless) || !form.Visible || Forms.Contains(form) || before.Contains(form))
					continue;
				Forms.Add(form);
				Captions.Add(form.Text);
				var field = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
				Texts.Add(field != null ? (string)field.GetValue(form) : LabelText(form) ?? form.Text);
				// Run outside this tick: a modal opened by onForm or a click would stop the timer until it closes.
				form.BeginInvoke((MethodInvoker)(() => Handle(form)));
			}
		}

		void Handle(Form form)
		{
			if (onForm != null)
				onForm(form);
			if (form.Visible && form.DialogResult == DialogResult.None)
				Close(form);
		}

		IEnumerable<Form> OpenForms()
		{
			foreach (Form form in Application.OpenForms)
				yield return form;
		}

		void Close(Form form)
		{
			var pressed = button == null ? null : Find(form, button);
			if (pressed != null)
				pressed.PerformClick();
			if (form.Visible && form.DialogResult == DialogResult.None)
				form.Close();
		}

		static string LabelText(Control parent)
		{
			foreach (Control control in parent.Controls)
			{
				string text = control is Label ? control.Text : LabelText(control);
				if (text != null)
					return text;
			}
			return null;
		}

		static Button Find(Control parent, string text)
		{
			foreach (Control control in parent.Controls)
			{
				var found = control is Button b && b.Text.Replace("&", "") == text ? b : Find(control, text);
				if (found != null)
					return found;
			}
			var field = parent.GetType().GetField("buttons", BindingFlags.Instance | BindingFlags.NonPublic);
			if (field != null && field.GetValue(parent) is Button[] buttons)
				foreach (var b in buttons)
					if (b != null && b.Text.Replace("&", "") == text)
						return b;
			return null;
		}

		public void Dispose()
		{
			timer.Stop();
			timer.Dispose();
		}
	}
}
