/*
 * A panel that stretches with all four sides of its parent and can shrink the fonts of the
 * controls inside it. The constructor reads the big-font flag and the reduction amount from
 * AppUtilities. AdjustFont, usually reached from FormEx or an enclosing PanelEx, walks the
 * children depth first. It replaces each font with a cached reduced copy keyed by the original
 * font's hash code.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ALRINOR.Zeno.Utilities;

namespace ALRINOR.Zeno.UIControls
{
    public class PanelEx : Panel
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private bool m_bIsBigFont;
        /// <summary>
        /// Set after the first pass, so later AdjustFont calls do nothing and fonts are reduced at
        /// most once.
        /// </summary>
        private bool m_bFontAdjusted;
        private float m_fFontAdjustment;
        private List<int> m_lstExistingFtHashCode = new List<int>();
        private SortedList<int, Font> m_slstAdjustedFont = new SortedList<int, Font>();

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
            // PanelEx
            //
            this.ResumeLayout(false);

        }
        #endregion

        public PanelEx()
        {
            InitializeComponent();
            try
            {
                m_bIsBigFont = AppUtilities.IsSystemSetToBigFont;
                m_fFontAdjustment = AppUtilities.FontReduction;
                this.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Bottom | AnchorStyles.Right;

            }
            catch
            {
            }

        }

        /// <summary>
        /// Runs whatever the value of m_bIsBigFont; callers decide whether reduction applies.
        /// </summary>
        public void AdjustFont()
        {
            if (!m_bFontAdjusted)
            {
                foreach (Control ctrl in this.Controls)
                {
                    SetControlFont(ctrl);
                }
                m_bFontAdjusted = true;
            }
        }

        private void SetControlFont(Control ctrl)
        {
            try
            {
                // Nested PanelEx controls reduce their own subtree with their own cache. Unlike in
                // FormEx, TreeView controls are not skipped here.
                if (ctrl is PanelEx)
                {
                    ((PanelEx)ctrl).AdjustFont();
                    return;
                }
                else if (!(ctrl is Panel))
                {
                    //decrease the font size of control by fFontAdjustment
                    Font ft = ctrl.Font;
                    int nHashCode = ft.GetHashCode();
                    if (!m_lstExistingFtHashCode.Contains(nHashCode))
                    {
                        m_lstExistingFtHashCode.Add(nHashCode);
                        // Controls that share one original font end up sharing this single reduced
                        // Font object.
                        Font adjustedFont = new Font(ft.Name, ft.Size - m_fFontAdjustment, ft.Style);
                        m_slstAdjustedFont.Add(nHashCode, adjustedFont);
                    }

                    ctrl.Font = m_slstAdjustedFont[nHashCode];
                }
                // Also runs for plain Panels, so the controls inside them are still reduced. An
                // exception in this control's font step skips its children.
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

        /// <summary>
        /// Forwards to the base implementation and adds no drawing.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
        }
    }
}
