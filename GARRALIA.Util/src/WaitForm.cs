/*
 * Shows a small topmost "Please Wait..." tool window with a busy image, a message and a Cancel
 * button, positioned over a parent control. Close, Hide and Show can be called from any thread:
 * off the UI thread they post themselves back with BeginInvoke, and they swallow any exception.
 * Pressing Cancel raises CancelButtonClicked with the form as sender.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GARRALIA.Util {
    public class WaitForm : System.Windows.Forms.Form {
        /// <summary>
        /// This field shadows the inherited Tag property, so code holding the form as a Control or
        /// Form reaches the base property, not this field.
        /// </summary>
        public object Tag;
        public delegate void CancelButtonClickedHandler(WaitForm sender);
        public event CancelButtonClickedHandler CancelButtonClicked;
        public delegate System.Windows.Forms.DialogResult ShowDialogDelegate();

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label _statusText;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button _cancelButton;

        public WaitForm(Control parent, string message) {
            // Any failure during setup, such as a null parent, is swallowed and leaves the form as
            // far as it got.
            try { 
                InitializeComponent();
                _statusText.Text = message;

                // change startposition to manual
                this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;

                //calculate difference between parent and child
                int x, y;
                // Parent at (100, 100) sized 600x400 and a form sized 300x130 give x = 100 + (600
                // - 300) / 2 = 250 and y = 100 + (400 - 130) / 2 = 235.
                x = parent.Location.X + (parent.Size.Width - this.Size.Width) / 2;
                y = parent.Location.Y + (parent.Size.Height - this.Size.Height) / 2;

                // set waitforms position based on parent position
                this.Location = new Point(x, y);
            }
            catch {  }
        }

        // Close the form.
        public void Close() {
            try { 
            // BeginInvoke only queues the call, so from a worker thread this returns before the
            // form is actually closed.
            if (InvokeRequired) {
                _VoidDelegate d = new _VoidDelegate(Close);
                BeginInvoke(d);
            } else {
                try {
                    base.Close();

                    // Focus is handed back to the owner so the window underneath becomes active
                    // again after the wait form closes.
                    if(Owner != null){
                        try{
                            Owner.Focus();
                        }catch{}
                    }
                } catch (System.InvalidOperationException) {
                    // An InvalidOperationException from closing is handled by posting the close
                    // again to run later on the UI thread.
                    _VoidDelegate d = new _VoidDelegate(Close);
                    BeginInvoke(d);
                }
            }
            }
            catch { }
        }

        /// <summary>
        /// Hide the popup without closing it
        /// </summary>
        public void Hide() {
            try { 
            if (InvokeRequired) {
                _VoidDelegate d = new _VoidDelegate(Hide);
                BeginInvoke(d);
            } else {
                try {

                    base.Hide();
                } catch (System.InvalidOperationException) {
                    _VoidDelegate d = new _VoidDelegate(Hide);
                    BeginInvoke(d);
                }
            }
            }
            catch { }
        }

        /// <summary>
        /// Show the popup by unhiding it.
        /// </summary>
        public new void Show() {
            // Declared with new, so the marshalling applies only when called through a WaitForm
            // reference.
            try { 
            if (InvokeRequired) {
                _VoidDelegate d = new _VoidDelegate(Show);
                BeginInvoke(d);
            } else {
                try {
                    base.Show();
                } catch (System.InvalidOperationException) {
                    _VoidDelegate d = new _VoidDelegate(Show);
                    BeginInvoke(d);
                }
            }
            }
            catch { }
        }

        //cancel button clicked.
        private void _cancelButton_Click(object sender, System.EventArgs e) {
            // Exceptions from Cancel handlers are swallowed, so one failing subscriber does not
            // disturb the form.
            if (CancelButtonClicked != null) {
                try {
                    CancelButtonClicked(this);
                } catch { }
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The label wraps at 272 pixels wide, and with ControlBox off, the title bar shows no
        /// close box.
        /// </summary>
        private void InitializeComponent() {
            this._statusText = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this._cancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // _statusText
            // 
            this._statusText.AutoSize = true;
            this._statusText.Location = new System.Drawing.Point(54, 12);
            this._statusText.MaximumSize = new System.Drawing.Size(272, 500);
            this._statusText.Name = "_statusText";
            this._statusText.Size = new System.Drawing.Size(0, 13);
            this._statusText.TabIndex = 1;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::GARRALIA.Util.Properties.Resources.busy;
            this.pictureBox1.Location = new System.Drawing.Point(12, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(36, 33);
            this.pictureBox1.TabIndex = 3;
            this.pictureBox1.TabStop = false;
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._cancelButton.Location = new System.Drawing.Point(112, 65);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(75, 23);
            this._cancelButton.TabIndex = 4;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
            // 
            // WaitForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 100);
            this.ControlBox = false;
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this._statusText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "WaitForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Please Wait...";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private delegate void _UpdateStatusCallback(Status status);
        private delegate void _VoidDelegate();
    }
}
