using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using System.Drawing.Text;


namespace CYVENIA.Meteo
{
    class AntiAliasingLabel : Label
    {
        /// <summary>
        /// Obligatory designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Fully transparent black marks the default colour as not yet captured; the first paint,
        /// or the first change of colour by this label, replaces it with the real ForeColor.
        /// </summary>
        Color defaultColor = Color.FromArgb(0, 0, 0, 0);

        Color DefaultColor
        {
            get
            {
                if (defaultColor.A == 0)
                    defaultColor = this.ForeColor;
                return defaultColor;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Captured only once, so a later storm colour is never taken as the default.
            if (defaultColor.A == 0)
            {
                defaultColor = this.ForeColor;
            }
            e.Graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            base.OnPaint(e);
        }
        public void SetValue(int? value)
        {
            if (value != null)
            {
                if (value < 30)
                {
                    // Rounds toward zero in steps of 5, e.g. 27 becomes 25. A negative value keeps
                    // its sign, e.g. -7 becomes -5.
                    value = value - (value % 5);
                    Text = value.ToString();
                }
                else if (value < 300)
                {
                    // Steps of 10 from 30 up to 299, e.g. 157 becomes 150.
                    value = value - (value % 10);
                    Text = value.ToString();
                }
                else if (value < 99999)
                {
                    // Steps of 30 below 99999, e.g. 125 becomes 120.
                    value = value - (value % 30);
                    Text = value.ToString();
                }
                else
                    Text = "----";
            }
            else
            {
                ForeColor = DefaultColor;
                // A missing integer shows blanks, while an out-of-range one shows dashes and keeps
                // its current colour.
                Text = "    ";
            }
        }
        public void SetValue(double? value)
        {
            if (value != null)
            {
                // Invariant culture always gives a dot as the decimal separator, whatever the
                // system locale.
                Text = value.Value.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                ForeColor = DefaultColor;
                Text = "----";
            }
        }
        public void SetValue(double? value, String format)
        {
            if (value != null)
            {
                Text = value.Value.ToString(format, CultureInfo.InvariantCulture);
            }
            else
            {
                ForeColor = DefaultColor;
                Text = "----";
            }
        }
        Color StormColor = Color.FromArgb(245, 10, 0);
        /// <summary>
        /// Если шторм
        /// </summary>
        public bool Storm { set { Color color = DefaultColor; ForeColor = value == true ? StormColor : color; } }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>		
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>		
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
