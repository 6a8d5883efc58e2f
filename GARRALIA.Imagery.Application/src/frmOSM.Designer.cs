using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using GARRALIA.Imagery;
using GARRALIA.GeoDb;
using MidaLia.MapControls;
using WeifenLuo.WinFormsUI.Docking;


namespace GARRALIA.Imagery.Application
{
  public partial class frmOSM : DockContentInheritableUtils
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.Label labelProgress;
    private System.Windows.Forms.ProgressBar progressBar1;
    private System.Windows.Forms.Button buttonDownload;
    private System.Windows.Forms.Integration.ElementHost elementHost1;
    private ucOSM ucOSM1;
    private System.Windows.Forms.ComboBox comboBox1;
    private System.Windows.Forms.TextBox textBox1;
    private System.Windows.Forms.Label labelName;
    private System.Windows.Forms.Label labelDestination;
    private System.Windows.Forms.Label labelMaxZoom;
    private System.Windows.Forms.ComboBox comboBoxMaxZoom;

    protected override void Dispose( bool disposing )
    {
      if ( disposing && ( components != null ) )
        components.Dispose();

      base.Dispose( disposing );
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( frmOSM ) );
      labelDestination = new System.Windows.Forms.Label();
      labelName = new System.Windows.Forms.Label();
      textBox1 = new System.Windows.Forms.TextBox();
      comboBox1 = new System.Windows.Forms.ComboBox();
      buttonCancel = new System.Windows.Forms.Button();
      labelProgress = new System.Windows.Forms.Label();
      progressBar1 = new System.Windows.Forms.ProgressBar();
      buttonDownload = new System.Windows.Forms.Button();
      labelMaxZoom = new System.Windows.Forms.Label();
      comboBoxMaxZoom = new System.Windows.Forms.ComboBox();
      elementHost1 = new System.Windows.Forms.Integration.ElementHost();
      ucOSM1 = new MidaLia.MapControls.ucOSM();
      this.SuspendLayout();
      // 
      // labelDestination
      // 
      labelDestination.Anchor = ( (AnchorStyles)( ( AnchorStyles.Bottom | AnchorStyles.Right ) ) );
      labelDestination.AutoSize = true;
      labelDestination.Location = new System.Drawing.Point( 124, 194 );
      labelDestination.Name = "labelDestination";
      labelDestination.Size = new System.Drawing.Size( 90, 13 );
      labelDestination.TabIndex = 23;
      labelDestination.Text = "Mapset Directory:";
      // 
      // labelName
      // 
      labelName.Anchor = ( (AnchorStyles)( ( ( AnchorStyles.Bottom | AnchorStyles.Left )
                  | AnchorStyles.Right ) ) );
      labelName.AutoSize = true;
      labelName.Location = new System.Drawing.Point( 12, 195 );
      labelName.Name = "labelName";
      labelName.Size = new System.Drawing.Size( 76, 13 );
      labelName.TabIndex = 22;
      labelName.Text = "Mapset Name:";
      // 
      // textBox1
      // 
      textBox1.Anchor = ( (AnchorStyles)( ( ( AnchorStyles.Bottom | AnchorStyles.Left )
                  | AnchorStyles.Right ) ) );
      textBox1.Location = new System.Drawing.Point( 13, 211 );
      textBox1.Name = "textBox1";
      textBox1.Size = new System.Drawing.Size( 105, 20 );
      textBox1.TabIndex = 21;
      textBox1.Text = "OSM";
      // 
      // comboBox1
      // 
      comboBox1.Anchor = ( (AnchorStyles)( ( AnchorStyles.Bottom | AnchorStyles.Right ) ) );
      comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      comboBox1.FormattingEnabled = true;
      comboBox1.Location = new System.Drawing.Point( 124, 210 );
      comboBox1.Name = "comboBox1";
      comboBox1.Size = new System.Drawing.Size( 101, 21 );
      comboBox1.TabIndex = 20;
      // 
      // buttonCancel
      // 
      buttonCancel.Anchor = ( (AnchorStyles)( ( AnchorStyles.Bottom | AnchorStyles.Right ) ) );
      buttonCancel.Location = new System.Drawing.Point( 212, 251 );
      buttonCancel.Name = "buttonCancel";
      buttonCancel.Size = new System.Drawing.Size( 75, 23 );
      buttonCancel.TabIndex = 18;
      buttonCancel.Text = "Cancel";
      buttonCancel.UseVisualStyleBackColor = true;
      buttonCancel.Click += new System.EventHandler( this.buttonCancel_Click );
      // 
      // labelProgress
      // 
      labelProgress.Anchor = ( (AnchorStyles)( ( ( AnchorStyles.Bottom | AnchorStyles.Left )
                  | AnchorStyles.Right ) ) );
      labelProgress.AutoSize = true;
      labelProgress.Location = new System.Drawing.Point( 9, 235 );
      labelProgress.Name = "labelProgress";
      labelProgress.Size = new System.Drawing.Size( 51, 13 );
      labelProgress.TabIndex = 17;
      labelProgress.Text = "Progress:";
      // 
      // progressBar1
      // 
      progressBar1.Anchor = ( (AnchorStyles)( ( ( AnchorStyles.Bottom | AnchorStyles.Left )
                  | AnchorStyles.Right ) ) );
      progressBar1.Location = new System.Drawing.Point( 12, 251 );
      progressBar1.Name = "progressBar1";
      progressBar1.Size = new System.Drawing.Size( 193, 23 );
      progressBar1.TabIndex = 16;
      // 
      // buttonDownload
      // 
      buttonDownload.Anchor = ( (AnchorStyles)( ( ( AnchorStyles.Bottom | AnchorStyles.Left )
                  | AnchorStyles.Right ) ) );
      buttonDownload.Location = new System.Drawing.Point( 12, 244 );
      buttonDownload.Name = "buttonDownload";
      buttonDownload.Size = new System.Drawing.Size( 275, 31 );
      buttonDownload.TabIndex = 15;
      buttonDownload.Text = "Download && Create Open Street Map Mapset";
      buttonDownload.UseVisualStyleBackColor = true;
      buttonDownload.Click += new System.EventHandler( this.buttonDownload_Click );
      // 
      // labelMaxZoom
      // 
      labelMaxZoom.Anchor = ( (AnchorStyles)( ( AnchorStyles.Bottom | AnchorStyles.Right ) ) );
      labelMaxZoom.AutoSize = true;
      labelMaxZoom.Location = new System.Drawing.Point( 228, 195 );
      labelMaxZoom.Name = "labelMaxZoom";
      labelMaxZoom.Size = new System.Drawing.Size( 60, 13 );
      labelMaxZoom.TabIndex = 25;
      labelMaxZoom.Text = "Max Zoom:";
      // 
      // comboBoxMaxZoom
      // 
      comboBoxMaxZoom.Anchor = ( (AnchorStyles)( ( AnchorStyles.Bottom | AnchorStyles.Right ) ) );
      comboBoxMaxZoom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      comboBoxMaxZoom.FormattingEnabled = true;
      comboBoxMaxZoom.Items.AddRange( new object[] {
            "10",
            "11",
            "12",
            "13",
            "14",
            "15",
            "16",
            "17",
            "18"} );
      comboBoxMaxZoom.Location = new System.Drawing.Point( 231, 210 );
      comboBoxMaxZoom.Name = "comboBoxMaxZoom";
      comboBoxMaxZoom.Size = new System.Drawing.Size( 56, 21 );
      comboBoxMaxZoom.TabIndex = 24;
      comboBoxMaxZoom.SelectedIndexChanged += new System.EventHandler( this.comboBoxMaxZoom_SelectedIndexChanged );
      // 
      // elementHost1
      // 
      elementHost1.Anchor = ( (AnchorStyles)( ( ( ( AnchorStyles.Top | AnchorStyles.Bottom )
                  | AnchorStyles.Left )
                  | AnchorStyles.Right ) ) );
      elementHost1.Location = new System.Drawing.Point( 0, 0 );
      elementHost1.Name = "elementHost1";
      elementHost1.Size = new System.Drawing.Size( 299, 192 );
      elementHost1.TabIndex = 19;
      elementHost1.Text = "elementHost1";
      this.elementHost1.Child = this.ucOSM1;
      // 
      // frmOSM
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size( 299, 286 );
      this.ControlBox = false;
      this.Controls.Add( labelMaxZoom );
      this.Controls.Add( comboBoxMaxZoom );
      this.Controls.Add( labelDestination );
      this.Controls.Add( labelName );
      this.Controls.Add( textBox1 );
      this.Controls.Add( comboBox1 );
      this.Controls.Add( this.elementHost1 );
      this.Controls.Add( buttonCancel );
      this.Controls.Add( labelProgress );
      this.Controls.Add( progressBar1 );
      this.Controls.Add( buttonDownload );
      this.Icon = ( (System.Drawing.Icon)( resources.GetObject( "$this.Icon" ) ) );
      this.Name = "frmOSM";
      this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.Float;
      this.TabText = "Open Street Map";
      this.Text = "Open Street Map";
      this.Load += new System.EventHandler( this.frmOSM_Load );
      this.Shown += new System.EventHandler( this.frmOSM_Shown );
      this.ResumeLayout( false );
      this.PerformLayout();

    }
  }
}
