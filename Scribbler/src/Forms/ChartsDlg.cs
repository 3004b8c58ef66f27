/*
 * Builds in code a dialog that lists the given charts by their Caption. Open passes the selected
 * chart to bookService.OpenChart, then hands the chart and that result to ScribblerForm.ShowChart.
 * Errors are logged, not thrown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using AtomicBiz.View_Models;
using AtomicConst;
using AtomicService.Interface;

namespace Scribbler.Forms
{
    /// <summary>
    /// Lists the book's charts; Open uploads the chosen one and shows its page.
    /// </summary>
    public class ChartsDlg : Form
    {
        public ChartsDlg(IBookService bookService, List<ChartViewModel> charts)
        {
            Text = "Charts";
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(300, 260);
            // The list is bound straight to the charts list, in its order. DisplayMember shows
            // each item's Caption property.
            var list = new ListBox { Dock = DockStyle.Top, Height = 220, DisplayMember = "Caption", DataSource = charts };
            var open = new Button { Text = "Open", Location = new Point(132, 228) };
            var close = new Button { Text = "Close", DialogResult = DialogResult.Cancel, Location = new Point(216, 228) };
            open.Click += (s, e) =>
            {
                try
                {
                    // With nothing selected, the click does nothing.
                    if (list.SelectedItem is ChartViewModel chart)
                    {
                        ScribblerForm.ShowChart(chart, bookService.OpenChart(chart));
                    }
                }
                catch (Exception ex)
                {
                    // Open sets no DialogResult, so the dialog stays open whether this succeeds or
                    // fails.
                    Logger.LogException(ex, true);
                }
            };
            Controls.AddRange(new Control[] { list, open, close });
            // Escape presses Close, which ends the dialog with Cancel.
            CancelButton = close;
        }
    }
}
