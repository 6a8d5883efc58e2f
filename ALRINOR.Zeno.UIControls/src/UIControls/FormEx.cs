/*
 * A dialog-style form that centres itself on the primary screen when it loads and can shrink the
 * fonts of its child controls. The constructor takes the reduction amount from AppUtilities and
 * switches the border to a sizable tool window with no taskbar entry. When the big-font flag is
 * set, AdjustFont walks the control tree depth first. It builds one reduced Font for each distinct
 * original font and shares it across controls, while PanelEx children handle their own subtree.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ALRINOR.Zeno.Utilities;

namespace ALRINOR.Zeno.UIControls
{
    public class FormEx : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Points subtracted from each font size, read once in the constructor.
        /// </summary>
        private float m_fFontAdjustment;
        /// <summary>
        /// Hash codes of the original fonts already reduced; these are the keys into
        /// m_slstAdjustedFont.
        /// </summary>
        private List<int> m_lstExistingFtHashCode = new List<int>();
        private SortedList<int, Font> m_slstAdjustedFont = new SortedList<int, Font>();
        private bool m_bIsBigFont;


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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEx));
            this.SuspendLayout();
            // 
            // FormEx
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormEx";
            this.ResumeLayout(false);

        }
        #endregion

        public FormEx()
            : base()
        {
            InitializeComponent();
            try
            {
                m_fFontAdjustment = AppUtilities.FontReduction;
                ShowInTaskbar = false;
                SizeGripStyle = SizeGripStyle.Hide;
                // Replaces the FixedDialog style set by InitializeComponent.
                FormBorderStyle = FormBorderStyle.SizableToolWindow;

            }
            catch
            {
            }

        }

        /// <summary>
        /// set form font size only when system font is big
        /// </summary>
        public bool IsSystemSetToBigFont
        {
            set { m_bIsBigFont = value; }
            get { return m_bIsBigFont; }
        }

        /// <summary>
        /// Does nothing unless IsSystemSetToBigFont has been set to true first.
        /// </summary>
        protected void AdjustFont()
        {
            if (m_bIsBigFont)
            {
                foreach (Control ctrl in this.Controls)
                {
                    SetControlFont(ctrl);
                }
            }
        }

        private void CheckForSystemFont()
        {
            try
            {
                m_bIsBigFont = AppUtilities.IsSystemSetToBigFont;
                AdjustFont();
            }
            catch
            {
            }
        }

        private void SetControlFont(Control ctrl)
        {
            try
            {
                // TreeView controls and their children are skipped. Plain Panels keep their own
                // font, but their children are still visited.
                if (ctrl is TreeView)
                {
                    return;
                }
                else if (ctrl is PanelEx)
                {
                    ((PanelEx)ctrl).AdjustFont();
                    return;
                }
                else if (!(ctrl is Panel))
                {
                    //decrease the font size of control by fFontAdjustment if system font is set to big
                    Font ft = ctrl.Font;
                    int nHashCode = ft.GetHashCode();
                    if (!m_lstExistingFtHashCode.Contains(nHashCode))
                    {
                        m_lstExistingFtHashCode.Add(nHashCode);
                        // Example: 12 pt minus a reduction of 5 gives 7 pt. A result of 0 or less
                        // makes the Font constructor throw, and the catch leaves this control and
                        // its children unchanged.
                        Font adjustedFont = new Font(ft.Name, ft.Size - m_fFontAdjustment, ft.Style);
                        m_slstAdjustedFont.Add(nHashCode, adjustedFont);
                    }

                    ctrl.Font = m_slstAdjustedFont[nHashCode];
                }
                if (ctrl.Controls.Count > 0)
                {
                    foreach (Control c in ctrl.Controls)
                        SetControlFont(c);
                }
            }
            catch (Exception)
            {
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            Rectangle rect = Screen.PrimaryScreen.WorkingArea;
            // Uses only the working area's size: a 300 x 200 form on an 800 x 600 area is placed
            // at 250, 200.
            Location = new Point((rect.Width - Width) / 2, (rect.Height - Height) / 2);
        }
    }
}
