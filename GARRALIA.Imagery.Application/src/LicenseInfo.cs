/*
 * Shows a license dialog in which the user edits the customer name and license number, while the
 * machine name and Windows ID are shown read-only. Every edit to either editable box runs
 * ValidateLicense again. It builds a LicenseInfoController from the current box contents, colors
 * the fields and enables OK only when the license decodes, allows this assembly's version, has a
 * valid date within the 7-day grace period, and enables ImageStudio. OK writes both values back to
 * Configuration and closes with DialogResult.OK. Cancel closes with DialogResult.Cancel.
 */
using System;
using System.Windows.Forms;

using MidaLia.Licensing;
using GARRALIA.Util;

namespace GARRALIA.Imagery.Application
{
    /// <summary>
    /// Security locking dialog.  Allows the user to enter a valid license key to render the application active.
    /// </summary>
    public class LicenseInfo : GARRALIA.Util.FormInheritableUtils
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox _licenseNumberTextBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox _customerNameTextBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label _enabledProductsLabel;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label _maxSoftwareVersionLabel;
        private System.Windows.Forms.Label _validDateLabel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label10;
        /// <summary>
        /// Despite the Label suffix, these two are read-only text boxes. Their text is what
        /// ValidateLicense passes as MachineID and MachineName, so the machine values take part in
        /// validation without being editable.
        /// </summary>
        private System.Windows.Forms.TextBox _windowsIDLabel;
        private System.Windows.Forms.TextBox _machineNameLabel;

        /// <summary>
        /// Fields are loaded from configuration before validating, so the dialog opens already
        /// colored and with OK enabled or disabled.
        /// </summary>
        public LicenseInfo()
        {
            // This must come first because it creates the controls and wires their TextChanged
            // handlers. Setting Text on the next lines may already fire validation through those
            // handlers.
            InitializeComponent();

            _customerNameTextBox.Text = Configuration.Instance.LicenseCompanyName;
            _licenseNumberTextBox.Text = Configuration.Instance.LicenseNumber;
            _machineNameLabel.Text = Configuration.Instance.MachineName;
            _windowsIDLabel.Text = Configuration.Instance.MachineID;
            

            // Setting Text to the empty string it already holds raises no TextChanged. This
            // explicit call makes sure the dialog is colored and OK is set even when the stored
            // name and number are empty.
            ValidateLicense();
        }

        private void ValidateLicense()
        {
            // All control updates go through UIRunFunction from the base form.
            UIRunFunction( () =>
                       {
                           // The model is rebuilt from the current box contents on every call, so
                           // each keystroke is validated from scratch.
                           var model = new LicenseInfoModel { RegisteredName = _customerNameTextBox.Text, LicenseAgreementNumber = _licenseNumberTextBox.Text, MachineName = _machineNameLabel.Text, MachineID = _windowsIDLabel.Text };
                           // The model and root are read for details only after
                           // ValidateAndDecodeLicense returns true, so a failed decode never shows
                           // partial values.
                           var root = new LicenseInfoController( model );
                           // Clears any red or yellow left over from a previous run. The text
                           // boxes need no reset because both branches below recolor them.
                           _maxSoftwareVersionLabel.BackColor = System.Drawing.Color.Transparent;
                           _enabledProductsLabel.BackColor = System.Drawing.Color.Transparent;
                           _validDateLabel.BackColor = System.Drawing.Color.Transparent;

                           // On failure every detail shows n/a and OK is disabled. The method
                           // returns before the version, date and product checks.
                           if ( !root.ValidateAndDecodeLicense() )
                           {
                               _customerNameTextBox.BackColor = System.Drawing.Color.PaleVioletRed;
                               _licenseNumberTextBox.BackColor = System.Drawing.Color.PaleVioletRed;
                               _maxSoftwareVersionLabel.Text = "n/a";
                               _validDateLabel.Text = "n/a";
                               _enabledProductsLabel.Text = "n/a";
                               _okButton.Enabled = false;
                               return;
                           }

                           // if we haven't returned by now, the _license is valid
                           _customerNameTextBox.BackColor = System.Drawing.Color.LightGreen;
                           _licenseNumberTextBox.BackColor = System.Drawing.Color.LightGreen;
                           // OK is enabled here, and each failing check below turns it off again.
                           // For example, a valid date and version but no ImageStudio flag still
                           // ends with OK disabled.
                           _okButton.Enabled = true;

                           // grab some details from the _license
                           _validDateLabel.Text = model.ValidUntil.HasValue ? model.ValidUntil.Value.ToShortDateString() : "";
                           _maxSoftwareVersionLabel.Text = model.MaximumVersion.ToString();
                           _enabledProductsLabel.Text = root.Product;

                           // swap colors if they won't let us use this app
                           if ( !root.IsValidVersion( this.GetType().Assembly.GetName().Version ) )
                           {
                               _maxSoftwareVersionLabel.BackColor = System.Drawing.Color.PaleVioletRed;
                               _okButton.Enabled = false;
                           }

                           // if we're not in the grace period make sure that the _license is valid
                           if ( !root.IsValidDate( 7 ) )
                           {
                               _validDateLabel.BackColor = System.Drawing.Color.PaleVioletRed;
                               _okButton.Enabled = false;
                           }
                           else if ( root.IsInGracePeriod( 7 ) )
                           {
                               _validDateLabel.BackColor = System.Drawing.Color.Yellow;
                           }

                           if ( !root.IsValidProduct( (uint)ProductFlag.ImageStudio ) )
                           {
                               _enabledProductsLabel.BackColor = System.Drawing.Color.PaleVioletRed;
                               _okButton.Enabled = false;
                           }
                       } );

        }

        private void _customerNameTextBox_TextChanged( object sender, EventArgs e )
        {
            ValidateLicense();
        }

        private void _licenseNumberTextBox_TextChanged( object sender, EventArgs e )
        {
            ValidateLicense();
        }

        private void _okButton_Click( object sender, EventArgs e )
        {
            // Guards against a click while validation has disabled the button.
            if ( !_okButton.Enabled )
                return;

            // persist to the config file and close
            try
            {
                // If saving throws, the dialog stays open with an error, and DialogResult is not
                // set to OK.
                Configuration.Instance.LicenseNumber = _licenseNumberTextBox.Text;
                Configuration.Instance.LicenseCompanyName = _customerNameTextBox.Text;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch ( Exception )
            {
                MessageBox.Show( "Could not save license info. Be sure that you are a local administrator on this machine.",
                    MESSAGE_BOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error );

            }

        }

        private void _cancelButton_Click( object sender, EventArgs e )
        {
            // The form has no control box, as set in InitializeComponent, so OK and Cancel are the
            // on-screen ways to close it.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        protected override void Dispose( bool disposing )
        {
            // The disposing flag is true only for an explicit Dispose, so components are released
            // then and not during finalization.
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// This lays out the controls and wires TextChanged and Click to the handlers above. No
        /// edit can trigger validation before this runs.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( LicenseInfo ) );
            this._licenseNumberTextBox = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this._customerNameTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this._enabledProductsLabel = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this._maxSoftwareVersionLabel = new System.Windows.Forms.Label();
            this._validDateLabel = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this._okButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this._machineNameLabel = new System.Windows.Forms.TextBox();
            this._windowsIDLabel = new System.Windows.Forms.TextBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _licenseNumberTextBox
            // 
            this._licenseNumberTextBox.Location = new System.Drawing.Point( 110, 45 );
            this._licenseNumberTextBox.Name = "_licenseNumberTextBox";
            this._licenseNumberTextBox.Size = new System.Drawing.Size( 248, 20 );
            this._licenseNumberTextBox.TabIndex = 8;
            this._licenseNumberTextBox.TextChanged += new System.EventHandler( this._licenseNumberTextBox_TextChanged );
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point( 19, 48 );
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size( 87, 13 );
            this.label4.TabIndex = 7;
            this.label4.Text = "License Number:";
            // 
            // _customerNameTextBox
            // 
            this._customerNameTextBox.Location = new System.Drawing.Point( 110, 19 );
            this._customerNameTextBox.Name = "_customerNameTextBox";
            this._customerNameTextBox.Size = new System.Drawing.Size( 248, 20 );
            this._customerNameTextBox.TabIndex = 6;
            this._customerNameTextBox.TextChanged += new System.EventHandler( this._customerNameTextBox_TextChanged );
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point( 19, 22 );
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size( 85, 13 );
            this.label3.TabIndex = 5;
            this.label3.Text = "Customer Name:";
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
                        | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.groupBox1.Controls.Add( this._windowsIDLabel );
            this.groupBox1.Controls.Add( this._machineNameLabel );
            this.groupBox1.Controls.Add( this.label7 );
            this.groupBox1.Controls.Add( this.label10 );
            this.groupBox1.Controls.Add( this._enabledProductsLabel );
            this.groupBox1.Controls.Add( this.label6 );
            this.groupBox1.Controls.Add( this.label5 );
            this.groupBox1.Controls.Add( this._maxSoftwareVersionLabel );
            this.groupBox1.Controls.Add( this._validDateLabel );
            this.groupBox1.Controls.Add( this.label2 );
            this.groupBox1.Controls.Add( this._licenseNumberTextBox );
            this.groupBox1.Controls.Add( this.label3 );
            this.groupBox1.Controls.Add( this.label4 );
            this.groupBox1.Controls.Add( this._customerNameTextBox );
            this.groupBox1.Location = new System.Drawing.Point( 12, 90 );
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size( 377, 223 );
            this.groupBox1.TabIndex = 9;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "License Information";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point( 19, 98 );
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size( 68, 13 );
            this.label7.TabIndex = 18;
            this.label7.Text = "Windows ID:";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point( 19, 77 );
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size( 82, 13 );
            this.label10.TabIndex = 15;
            this.label10.Text = "Machine Name:";
            // 
            // _enabledProductsLabel
            // 
            this._enabledProductsLabel.Location = new System.Drawing.Point( 158, 158 );
            this._enabledProductsLabel.Name = "_enabledProductsLabel";
            this._enabledProductsLabel.Size = new System.Drawing.Size( 200, 21 );
            this._enabledProductsLabel.TabIndex = 14;
            this._enabledProductsLabel.Text = "4.99";
            this._enabledProductsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point( 19, 162 );
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size( 89, 13 );
            this.label6.TabIndex = 13;
            this.label6.Text = "Enabled Product:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point( 19, 141 );
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size( 137, 13 );
            this.label5.TabIndex = 12;
            this.label5.Text = "Maximum Software Version:";
            // 
            // _maxSoftwareVersionLabel
            // 
            this._maxSoftwareVersionLabel.Location = new System.Drawing.Point( 256, 137 );
            this._maxSoftwareVersionLabel.Name = "_maxSoftwareVersionLabel";
            this._maxSoftwareVersionLabel.Size = new System.Drawing.Size( 102, 21 );
            this._maxSoftwareVersionLabel.TabIndex = 11;
            this._maxSoftwareVersionLabel.Text = "4.99";
            this._maxSoftwareVersionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _validDateLabel
            // 
            this._validDateLabel.Location = new System.Drawing.Point( 256, 116 );
            this._validDateLabel.Name = "_validDateLabel";
            this._validDateLabel.Size = new System.Drawing.Size( 102, 21 );
            this._validDateLabel.TabIndex = 10;
            this._validDateLabel.Text = "2011-01-01";
            this._validDateLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point( 19, 120 );
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size( 57, 13 );
            this.label2.TabIndex = 9;
            this.label2.Text = "Valid Until:";
            // 
            // _okButton
            // 
            this._okButton.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
            this._okButton.Location = new System.Drawing.Point( 237, 319 );
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size( 75, 23 );
            this._okButton.TabIndex = 10;
            this._okButton.Text = "OK";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler( this._okButton_Click );
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
            this._cancelButton.Location = new System.Drawing.Point( 318, 319 );
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size( 75, 23 );
            this._cancelButton.TabIndex = 11;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new System.EventHandler( this._cancelButton_Click );
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point( 12, 13 );
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size( 377, 74 );
            this.label1.TabIndex = 12;
            this.label1.Text = "Warning: Changing the license information affects all users and services on this computer.\r\n\r\nAdministrative privileges on the local machine are required to change these settings.";
            // 
            // _machineNameLabel
            // 
            this._machineNameLabel.Location = new System.Drawing.Point( 161, 74 );
            this._machineNameLabel.Name = "_machineNameLabel";
            this._machineNameLabel.ReadOnly = true;
            this._machineNameLabel.Size = new System.Drawing.Size( 198, 20 );
            this._machineNameLabel.TabIndex = 19;
            this._machineNameLabel.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // _windowsIDLabel
            // 
            this._windowsIDLabel.Location = new System.Drawing.Point( 161, 100 );
            this._windowsIDLabel.Name = "_windowsIDLabel";
            this._windowsIDLabel.ReadOnly = true;
            this._windowsIDLabel.Size = new System.Drawing.Size( 198, 20 );
            this._windowsIDLabel.TabIndex = 20;
            this._windowsIDLabel.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // LicenseInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 401, 354 );
            this.ControlBox = false;
            this.Controls.Add( this.label1 );
            this.Controls.Add( this._cancelButton );
            this.Controls.Add( this._okButton );
            this.Controls.Add( this.groupBox1 );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ( (System.Drawing.Icon)( resources.GetObject( "$this.Icon" ) ) );
            this.MaximizeBox = false;
            this.Name = "LicenseInfo";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "MidaLia License";
            this.groupBox1.ResumeLayout( false );
            this.groupBox1.PerformLayout();
            this.ResumeLayout( false );

        }
    }
}
