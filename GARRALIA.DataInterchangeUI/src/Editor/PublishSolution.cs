/*
 * Dialog that uploads a transfer definition's configuration XML to a server's publishing web
 * service. The constructor proposes a solution name and restores the last server URL and user name
 * from UiState. The OK handler validates the fields, serializes GetCtdf to bytes, logs in for a
 * token, checks that the token may manage solutions, and publishes. Only after a successful
 * publish does it save the URL and user name back to UiState. The _allowClose flag decides in
 * FormClosing whether the dialog may close, so a failed step leaves it open for correction.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using GARRALIA.DataInterchange;
using GARRALIA.DataInterchange.Base;
using GARRALIA.DataInterchangeUI.CsnPublishing;
using GARRALIA.Util;
using static GARRALIA.Util.Configuration;

namespace GARRALIA.DataInterchangeUI.Editor
{
    public class PublishSolution : FormInheritableUtils
    {
        /// <summary>
        /// UiState keys for persisting the server URL and the user name between uses of the dialog.
        /// </summary>
        const string PERIST_SERVICE_URL = "ServiceUrl";
        const string PERIST_SERVICE_USR = "ServiceUser";

        private TransferDef _transferDef;
        /// <summary>
        /// Set only by Cancel or by a successful publish. The OK button also carries
        /// DialogResult.Cancel, which starts a close after every click; FormClosing cancels that
        /// close while this is false.
        /// </summary>
        private bool _allowClose;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox _servicesUrlTextBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox _solutionNameTextBox;
        private System.Windows.Forms.TextBox _userNameTextBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox _passwordTextBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.Button _cancelButton;


        public PublishSolution(TransferDef transferDef)
        {
            InitializeComponent();
            // The caller sees Cancel unless a publish succeeds and sets OK.
            DialogResult = DialogResult.Cancel;

            _transferDef = transferDef;
            // A standalone definition is named after its file without extension, for example
            // "Parcels.xml" becomes "Parcels"; any other definition uses its ProjectName.
            if (_transferDef is StandaloneTransferDef)
            {
                _solutionNameTextBox.Text = Path.GetFileNameWithoutExtension(((StandaloneTransferDef)_transferDef).FileName);
            }
            else
            {
                _solutionNameTextBox.Text = _transferDef.ProjectName;
            }

            string savedUrl = UiState.GetStateItem(this, PERIST_SERVICE_URL);
            // The saved URL replaces the designer default only when one exists, whereas the user
            // name is assigned whether or not anything was saved.
            if(!String.IsNullOrEmpty(savedUrl))
            {
                _servicesUrlTextBox.Text = savedUrl;
            }
            _userNameTextBox.Text = UiState.GetStateItem(this, PERIST_SERVICE_USR);
        }

        private void _cancelButton_Click(object sender, EventArgs e)
        {
            _allowClose = true;
            Close();
        }

        private void _okButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The wait cursor is restored in the finally block, including after each early
                // return below.
                Cursor = Cursors.WaitCursor;
                if (string.IsNullOrEmpty(_solutionNameTextBox.Text))
                {
                    ShowErrorMessage("Solution name is required.");
                    return;
                }
                // Names that cannot be file names are rejected, for example "a/b" or a name
                // containing '?'.
                if(_solutionNameTextBox.Text.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                {
                    ShowErrorMessage("Invalid characters in solution name.");
                    return;                    
                }

                if (string.IsNullOrEmpty(_userNameTextBox.Text))
                {
                    ShowErrorMessage("User name is required.");
                    return;
                }
                if (string.IsNullOrEmpty(_passwordTextBox.Text))
                {
                    ShowErrorMessage("Password is required.");
                    return;
                }

                //get the XML for the dataset and specify it as the upload file
                XmlDocument dataInterchangeConfig = _transferDef.GetCtdf();
                // The document is written into memory, and both writers are flushed so ms.Length
                // covers all of the XML. Position is then reset to 0 before the bytes are copied
                // out.
                MemoryStream ms = new MemoryStream();
                XmlWriter xw = XmlWriter.Create(ms);
                dataInterchangeConfig.WriteTo(xw);
                xw.Flush();
                ms.Flush();
                Byte[] dataInterchangeConfigBytes = new Byte[ms.Length];
                ms.Position = 0;
                ms.Read(dataInterchangeConfigBytes, 0, (int)ms.Length);



                //log in
                CSNPublishingService service = new CSNPublishingService();

                //remove any extra "/" in case the user added it
                service.Url = _servicesUrlTextBox.Text.TrimEnd('\\', '/', ' ') + "/Services/Studio/CsnPublishing.asmx";

                string token;
                try
                {
                    // A failed login is reported with the full exception text and keeps the dialog
                    // open.
                    token = service.GetUserToken(_userNameTextBox.Text, _passwordTextBox.Text);
                }
                catch (Exception ex)
                {
                    ShowErrorMessage("Error getting user token: " + ex);
                    return;
                }

                // Rights are checked before uploading so a user without manage rights never
                // reaches PublishSolution.
                bool canManage = service.TokenCanManageSolutions(token);
                if (!canManage)
                {
                    ShowErrorMessage("User does not have administrative privileges and cannot publish solutions.");
                    return;
                }

                //publish
                try
                {
                    // The service can reject the solution without throwing; in that case
                    // PublishingErrors holds its validation messages and exceptions.
                    PublishResult result = service.PublishSolution(token, _solutionNameTextBox.Text, dataInterchangeConfigBytes);
                    if (!result.PublishSucceeded)
                    {
                        ShowErrorMessage("Error publishing solution to server. Validation messages and exceptions are shown below.\r\n\r\n" +
                                          result.PublishingErrors);
                        return;
                    }                    
                }
                catch (Exception ex)
                {
                    ShowErrorMessage("Unexpected error publishing solution: " + ex);
                    return;
                }

                MessageBox.Show("Solution Published Successfully.", MESSAGE_BOX_TITLE);
                DialogResult = DialogResult.OK;

                // The URL and user name are saved only after a successful publish, so a mistyped
                // server is not remembered.
                UiState.SaveStateItem(this, PERIST_SERVICE_URL, _servicesUrlTextBox.Text);
                UiState.SaveStateItem(this, PERIST_SERVICE_USR, _userNameTextBox.Text);

                _allowClose = true;
                Close();
            }
            catch (InvalidOperationException ex)
            {
                // Web-service failures such as an unexpected content type arrive as
                // InvalidOperationException. When the server answered with an HTML page, the text
                // from "<html>" onward is shown as HTML, or the whole message if no tag is found.
                _allowClose = false;
                //special case - the server answered with an HTML page
                if (ex.Message.Trim().StartsWith(
                    "Client found response content type of 'text/html", StringComparison.CurrentCultureIgnoreCase))
                {
                    int htmlStart = ex.Message.ToLower().IndexOf("<html>");
                    string htmlContent =
                        htmlStart >= 0 ? ex.Message.Substring(htmlStart) : ex.Message;
                    HtmlMessageBox.ShowDialog(MESSAGE_BOX_TITLE, htmlContent);
                }
                else
                {
                    ShowErrorMessage("An error occured publishing the solution:\n" + ExceptionFormatter.Format(ex));
                }
            }
            catch (Exception ex)
            {
                _allowClose = false;
                ShowErrorMessage("An error occured publishing the solution:\n" + ExceptionFormatter.Format(ex));
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void PublishSolution_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancels any close, including the title-bar close button, until _allowClose has been
            // set.
            e.Cancel = !_allowClose;
        }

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

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishSolution));
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this._servicesUrlTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this._solutionNameTextBox = new System.Windows.Forms.TextBox();
            this._userNameTextBox = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this._passwordTextBox = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this._okButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(152, 24);
            this.label1.TabIndex = 0;
            this.label1.Text = "Publish to " + OEM.ShortName + " Server";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(399, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(188, 228);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 45);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(207, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = OEM.ShortName + " Server Url (http://server-name/" + OEM.ShortName.ToLower() + "):";
            // 
            // _servicesUrlTextBox
            // 
            this._servicesUrlTextBox.Location = new System.Drawing.Point(12, 61);
            this._servicesUrlTextBox.Name = "_servicesUrlTextBox";
            this._servicesUrlTextBox.Size = new System.Drawing.Size(381, 20);
            this._servicesUrlTextBox.TabIndex = 3;
            this._servicesUrlTextBox.Text = "http://myserver/" + OEM.ShortName.ToLower();
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(9, 84);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(128, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Published Solution Name:";
            // 
            // _solutionNameTextBox
            // 
            this._solutionNameTextBox.Location = new System.Drawing.Point(12, 100);
            this._solutionNameTextBox.Name = "_solutionNameTextBox";
            this._solutionNameTextBox.Size = new System.Drawing.Size(381, 20);
            this._solutionNameTextBox.TabIndex = 5;
            // 
            // _userNameTextBox
            // 
            this._userNameTextBox.Location = new System.Drawing.Point(12, 139);
            this._userNameTextBox.Name = "_userNameTextBox";
            this._userNameTextBox.Size = new System.Drawing.Size(381, 20);
            this._userNameTextBox.TabIndex = 7;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(9, 123);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(60, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "User Name";
            // 
            // _passwordTextBox
            // 
            this._passwordTextBox.Location = new System.Drawing.Point(12, 178);
            this._passwordTextBox.Name = "_passwordTextBox";
            this._passwordTextBox.Size = new System.Drawing.Size(381, 20);
            this._passwordTextBox.TabIndex = 9;
            this._passwordTextBox.UseSystemPasswordChar = true;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(9, 162);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(56, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "Password:";
            // 
            // _okButton
            // 
            this._okButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._okButton.Location = new System.Drawing.Point(237, 217);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(75, 23);
            this._okButton.TabIndex = 10;
            this._okButton.Text = "OK";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler(this._okButton_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(318, 217);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(75, 23);
            this._cancelButton.TabIndex = 11;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
            // 
            // PublishSolution
            // 
            this.AcceptButton = this._okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._cancelButton;
            this.ClientSize = new System.Drawing.Size(599, 250);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._okButton);
            this.Controls.Add(this._passwordTextBox);
            this.Controls.Add(this.label5);
            this.Controls.Add(this._userNameTextBox);
            this.Controls.Add(this.label4);
            this.Controls.Add(this._solutionNameTextBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this._servicesUrlTextBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "PublishSolution";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Publish Solution";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PublishSolution_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        
    }
}
