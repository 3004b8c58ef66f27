/*
 * Builds one check box or font picker per setting, each primed with the current value. Each
 * control also queues a closure that writes its value back into appSettings or projectSettings. OK
 * and "Check for updates now" run every queued closure and then set DialogResult, which closes the
 * dialog. Cancel closes it without running them, so the objects keep their old values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AtomicBiz;

namespace Scribbler.Forms
{
    /// <summary>
    /// Edits the settings that the main window applies. OK writes the edits into the objects it
    /// was given; "Check for updates now" does the same and asks for an update check.
    /// </summary>
    public class SettingsDlg : Form
    {
        /// <summary>
        /// One closure per control, in the order the controls were added. Each closure reads its
        /// control when Apply runs, not when the dialog was built.
        /// </summary>
        private readonly List<Action> _apply = new List<Action>();

        /// <summary>
        /// Set by the dialog's button, cleared by the update check.
        /// </summary>
        public static bool CheckForUpdatesNow { get; set; }

        /// <summary>
        /// page selects the starting tab and is clamped to the tabs that exist. With the two tabs
        /// here, -1 gives General (0) and 5 gives Fonts (1).
        /// </summary>
        public SettingsDlg(AppSettings appSettings, ProjectSettings projectSettings, int page)
        {
            Text = "Settings";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(420, 310);
            var tabs = new TabControl { Dock = DockStyle.Top, Height = 270 };
            var general = AddPage(tabs, "General");
            AddCheck(general, "Show the start page", appSettings.ShowStartPage, v => appSettings.ShowStartPage = v);
            AddCheck(general, "Dark theme", appSettings.DarkTheme, v => appSettings.DarkTheme = v);
            AddCheck(general, "Daily word counts", appSettings.DailyWordCount, v => appSettings.DailyWordCount = v);
            AddCheck(general, "Scene word count in the status bar", appSettings.SceneWordCount, v => appSettings.SceneWordCount = v);
            AddCheck(general, "Open items with a single click", appSettings.SingleClickOpen, v => appSettings.SingleClickOpen = v);
            AddCheck(general, "Smart quotes", appSettings.SmartQuotes, v => appSettings.SmartQuotes = v);
            AddCheck(general, "Em dashes", appSettings.EmDashes, v => appSettings.EmDashes = v);
            AddCheck(general, "Leave this book out of backups", projectSettings.ExcludeFromBackups, v => projectSettings.ExcludeFromBackups = v);
            var fonts = AddPage(tabs, "Fonts");
            AddFont(fonts, "Documents", appSettings.DefaultFont, appSettings.DefaultFontSize, (f, s) => { appSettings.DefaultFont = f; appSettings.DefaultFontSize = s; });
            AddFont(fonts, "Notes", appSettings.DefaultFontNotes, appSettings.DefaultFontSizeNotes, (f, s) => { appSettings.DefaultFontNotes = f; appSettings.DefaultFontSizeNotes = s; });
            // The clamp runs after both pages are added, so TabCount - 1 is 1 at this point.
            tabs.SelectedIndex = Math.Min(Math.Max(page, 0), tabs.TabCount - 1);

            var ok = new Button { Text = "OK", Location = new Point(250, 278) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(335, 278) };
            var updates = new Button { Text = "Check for updates now", AutoSize = true, Location = new Point(8, 278) };
            // OK has no DialogResult of its own, so the edits are written before anything closes
            // the dialog; Apply then sets the result.
            ok.Click += (s, e) => Apply();
            updates.Click += (s, e) =>
            {
                // The flag is set before Apply, so it is already true when the dialog's caller
                // sees the OK result. Being static, it stays set after this dialog is gone.
                CheckForUpdatesNow = true;
                Apply();
            };
            // The tabs are docked to the top with a height of 270. That leaves the buttons at y
            // 278 inside the 310-pixel client area.
            Controls.AddRange(new Control[] { tabs, ok, cancel, updates });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        private void Apply()
        {
            _apply.ForEach(a => a());
            // On a form shown with ShowDialog, setting a DialogResult other than None closes it
            // and returns that value.
            DialogResult = DialogResult.OK;
        }

        private static FlowLayoutPanel AddPage(TabControl tabs, string caption)
        {
            var page = new TabPage(caption);
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(8) };
            page.Controls.Add(panel);
            tabs.TabPages.Add(page);
            return panel;
        }

        private void AddCheck(Control page, string caption, bool value, Action<bool> set)
        {
            var box = new CheckBox { Text = caption, Checked = value, AutoSize = true };
            page.Controls.Add(box);
            // The closure captures the box itself, so a check the user toggles after construction
            // is what gets written.
            _apply.Add(() => set(box.Checked));
        }

        private void AddFont(Control page, string caption, string fontName, float size, Action<string, float> set)
        {
            // The combo keeps the default editable style, so a typed name that is not an installed
            // family is still accepted. It is passed to set as typed.
            var name = new ComboBox { Text = fontName, Width = 220 };
            name.Items.AddRange(FontFamily.Families.Select(f => f.Name).ToArray<object>());
            // Value must lie between Minimum and Maximum or NumericUpDown throws, so the stored
            // size is clamped first: 4 becomes 6 and 100 becomes 72.
            var points = new NumericUpDown { Minimum = 6, Maximum = 72, Value = (decimal)Math.Max(6, Math.Min(72, size)) };
            page.Controls.AddRange(new Control[] { new Label { Text = caption, AutoSize = true }, name, points });
            // The chosen size goes back as a float, which keeps the clamped value, not the stored
            // one, when the stored size was out of range.
            _apply.Add(() => set(name.Text, (float)points.Value));
        }
    }
}
