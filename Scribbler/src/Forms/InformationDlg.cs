/*
 * Builds a fixed-size dialog in code that shows the model's word and character counts.
 */
using System.Drawing;
using System.Windows.Forms;
using AtomicBiz.View_Models;

namespace Scribbler.Forms
{
    /// <summary>
    /// Shows a word count and a character count.
    /// </summary>
    public class InformationDlg : Form
    {
        public InformationDlg(InformationModel model)
        {
            Text = "Word count";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(260, 100);
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(172, 64) };
            // The n0 format groups digits by the current culture and shows no decimals, so 12345
            // shows as 12,345 in English cultures.
            Controls.Add(new Label { Text = string.Format("Words: {0:n0}\nCharacters: {1:n0}", model.WordCount, model.CharacterCount), Location = new Point(12, 12), AutoSize = true });
            Controls.Add(ok);
            // Enter presses OK, which closes the dialog with OK.
            AcceptButton = ok;
        }
    }
}
