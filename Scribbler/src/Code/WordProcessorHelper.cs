using System;
using System.Windows.Forms;

namespace Scribbler.Code
{
    /// <summary>
    /// What every editor shares: the zoom and the typing rules.
    /// </summary>
    public static class WordProcessorHelper
    {
        public enum ZoomType
        {
            Increment,
            Decrement
        }

        public static float ZoomFactor { get; set; } = 1f;

        public static bool SmartQuotes { get; set; }

        public static bool EmDashes { get; set; }

        /// <summary>
        /// Steps of a tenth, from half size to three times.
        /// </summary>
        public static void UpdateZoom(ZoomType type)
        {
            float zoom = ZoomFactor + (type == ZoomType.Increment ? 0.1f : -0.1f);
            ZoomFactor = (float)Math.Round(Math.Max(0.5f, Math.Min(3f, zoom)), 1);
        }

        /// <summary>
        /// With SmartQuotes a typed quote becomes an opening one at the start or after a space or
        /// bracket, else a closing one; with EmDashes a second hyphen makes an em dash.
        /// </summary>
        public static void TypeCharacter(object sender, KeyPressEventArgs e)
        {
            var box = (RichTextBox)sender;
            bool quote = SmartQuotes && (e.KeyChar == '"' || e.KeyChar == '\'');
            bool dash = EmDashes && e.KeyChar == '-';
            if (!quote && !dash)
            {
                return;
            }

            char before = box.SelectionStart > 0 ? box.Text[box.SelectionStart - 1] : ' ';
            bool opening = char.IsWhiteSpace(before) || before == '(' || before == '[';
            if (quote)
            {
                box.SelectedText = e.KeyChar == '"' ? (opening ? "\u201C" : "\u201D") : (opening ? "\u2018" : "\u2019");
                e.Handled = true;
            }
            else if (before == '-')
            {
                box.Select(box.SelectionStart - 1, box.SelectionLength + 1);
                box.SelectedText = "\u2014";
                e.Handled = true;
            }
        }
    }
}
