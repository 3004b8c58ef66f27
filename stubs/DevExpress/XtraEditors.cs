// Stands in for DevExpress's editors, rich edit, spell checker and skins, over Windows Forms controls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    public static class XtraMessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }

    public class PanelControl : Panel
    {
    }

    public class SplitterControl : Splitter
    {
    }

    public class LabelControl : Label
    {
        public LabelControl()
        {
            AutoSize = true;
        }
    }

    public class ComboBoxEdit : ComboBox
    {
        public ComboBoxEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
        }
    }

    public class PictureEdit : PictureBox
    {
        public PictureEdit()
        {
            Properties = new PictureEditProperties { Appearance = new AppearanceObject(this) };
        }

        public PictureEditProperties Properties { get; }
    }

    public class PictureEditProperties
    {
        public AppearanceObject Appearance { get; set; }
    }
}

namespace DevExpress.Utils
{
    /// <summary>
    /// Colours that go straight to the control that owns them.
    /// </summary>
    public class AppearanceObject
    {
        private readonly Control _owner;

        public AppearanceObject(Control owner)
        {
            _owner = owner;
        }

        public Color BackColor
        {
            get => _owner.BackColor;
            set => _owner.BackColor = value;
        }
    }
}

namespace DevExpress.XtraRichEdit
{
    /// <summary>
    /// A rich text box whose zoom scales the font sizes of the text shown and the font that new text
    /// takes (the box's own zoom is not drawn here), while RtfText is the document at its own sizes.
    /// </summary>
    public class RichEditControl : RichTextBox
    {
        private float _zoomFactor = 1f;

        public new float ZoomFactor
        {
            get => _zoomFactor;
            set
            {
                if (value != _zoomFactor)
                {
                    bool modified = Modified;
                    int start = SelectionStart;
                    string document = Document;
                    Font = new Font(Font.FontFamily, Font.Size * value / _zoomFactor, Font.Style);
                    Rtf = Scaled(document, value / _zoomFactor);
                    _zoomFactor = value;
                    Select(start, 0);
                    Modified = modified;
                }
            }
        }

        /// <summary>
        /// The box is made first: one made later lays its own font over the text.
        /// </summary>
        public string RtfText
        {
            get => Scaled(Document, 1 / _zoomFactor);
            set
            {
                if (!IsHandleCreated)
                {
                    CreateHandle();
                }

                Rtf = Scaled(value, _zoomFactor);
            }
        }

        /// <summary>
        /// The box writes a \par after the last line too, which reads back as one more line, and a
        /// character above U+00FF as \'XXXX, which reads back as \'XX and text. The last \par goes;
        /// such escapes, matched in order with the text's characters above U+007F, become \uN?.
        /// </summary>
        private string Document
        {
            get
            {
                var wide = new Queue<char>(Text.Where(c => c > 127));
                string rtf = Regex.Replace(Rtf, @"\\'([0-9A-Fa-f]+)", m =>
                {
                    char c = wide.Count > 0 ? wide.Dequeue() : '\0';
                    string hex = ((int)c).ToString("X2");
                    return c > 0xFF && m.Groups[1].Value.StartsWith(hex) ? "\\u" + (short)c + "?" + m.Groups[1].Value.Substring(hex.Length) : m.Value;
                });
                return Regex.Replace(rtf, @"\\par\s*\}\s*$", "}");
            }
        }

        private static string Scaled(string rtf, float factor)
        {
            return factor == 1f ? rtf : Regex.Replace(rtf, @"\\fs(\d+)", m => "\\fs" + Math.Max(1, (int)Math.Round(int.Parse(m.Groups[1].Value) * factor)));
        }
    }
}

namespace DevExpress.XtraSpellChecker
{
    public enum SpellCheckMode
    {
        OnDemand,
        AsYouType
    }

    /// <summary>
    /// A plain stand-in: it holds its mode and checks nothing.
    /// </summary>
    public class SpellChecker : Component
    {
        public SpellCheckMode SpellCheckMode { get; set; }
    }
}

namespace DevExpress.LookAndFeel
{
    /// <summary>
    /// A plain stand-in: it keeps the skin's name and paints nothing.
    /// </summary>
    public class UserLookAndFeel
    {
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();

        public string SkinName { get; private set; } = "Office 2013";

        public void SetSkinStyle(string skinName)
        {
            SkinName = skinName;
        }
    }
}
