/*
 * A text box whose InitializeComponent gives it a 12 pt regular Tahoma font and a 100 x 27 size.
 * The focus overrides only forward to the base, so the usual events still fire. Two private
 * structs mirror the native RECT and SIPINFO layouts as sequential fields.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace ALRINOR.Zeno.UIControls
{
    public class TextBoxEx : TextBox
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public TextBoxEx()
        {
            InitializeComponent();
        }


        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);

        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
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
            this.SuspendLayout();
            //
            // TextBoxEx
            //
            this.Font = new Font("Tahoma", 12.0f, System.Drawing.FontStyle.Regular);
            this.Size = new Size(100, 27);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Edges in pixels, in the native order left, top, right, bottom.
        /// </summary>
        private struct RECT
        {
            public int Left, Top, Right, Bottom;
        }

        /// <summary>
        /// Field order and types must match the native structure exactly. By Win32 convention,
        /// cbSize holds the structure's size in bytes.
        /// </summary>
        private struct SIPINFO
        {
            public uint cbSize;
            public uint fdwFlags;
            public RECT rcVisibleDesktop;
            public RECT rcSipRect;
            public uint dwImDataSize;
            public IntPtr pvImData;
        }
    }
}
