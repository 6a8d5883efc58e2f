/*
 * Shows a dialog that collects a project name and a target path, then builds and saves a
 * StandaloneTransferDef to a .csn file. The constructor seeds the path from the folder that
 * UiState remembered for this window, or from a default folder under the user's documents folder.
 * Typing a name keeps the path's file name in step with it, and the browse button changes only the
 * folder. Create saves the definition, stores its folder for the next dialog and sets DialogResult
 * to OK, after which Result returns the definition.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GARRALIA.DataInterchange;
using GARRALIA.Util;

namespace GARRALIA.DataInterchangeUI.Editor
{
	public class NewSolutionWindow : FormInheritableUtils
	{
		/// <summary>
		/// Key under which UiState stores the folder of the last created project for this window.
		/// </summary>
		private const string LAST_PATH = "LastPath";
		/// <summary>
		/// Set only by the Create handler and returned through Result.
		/// </summary>
		private StandaloneTransferDef _transferDef;
		/// <summary>
		/// Project name as of the last TextChanged; while null it concatenates as an empty string.
		/// </summary>
		private string _lastProjectNameTextValue;

		private IContainer components;
		private Label label1;
		private TextBox _projectNameTextBox;
		private ComboBox _licenseLevelComboBox;
		private Button _cancelButton;
		private Label label2;
		private Label label3;
		private TextBox _pathTextBox;
		private Button _browsePathButton;
		private Button _createButton;

		public NewSolutionWindow()
		{
			InitializeComponent();

			// Closing the window any way other than a successful Create reports Cancel.
			DialogResult = DialogResult.Cancel;

			string lastPath = UiState.GetStateItem( this, LAST_PATH );
			// With no stored folder, the default is the documents folder plus the OEM short name
			// and " Projects", with a trailing separator so the first typed name is appended.
			_pathTextBox.Text = String.IsNullOrEmpty( lastPath ) ? Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.Personal ),
                Configuration.OEM.ShortName + " Projects" + Path.DirectorySeparatorChar ) : lastPath;
			// The combo box lists the enum member names as plain strings.
			_licenseLevelComboBox.DataSource = Enum.GetNames( typeof( ArcGisLicenseLevel ) );
		}

		/// <summary>
		/// The caller reads this after the dialog returns OK; it holds the definition built by the
		/// last Create click.
		/// </summary>
		public StandaloneTransferDef Result
		{
			get { return _transferDef; }
		}

		private void _projectNameTextBox_TextChanged( object sender, EventArgs e )
		{
			// The path follows the project name only while it is empty, ends in a backslash, or
			// still ends in the file name built from the previous name. Once the user edits it
			// otherwise, typing a name no longer touches it.
			if ( String.IsNullOrEmpty( _pathTextBox.Text ) ||
				_pathTextBox.Text.EndsWith( Path.DirectorySeparatorChar.ToString() ) ||
				_pathTextBox.Text.EndsWith( Path.DirectorySeparatorChar + _lastProjectNameTextValue + ".csn" ) )
			{
				// Example: "C:\P\abc.csn" becomes "C:\P", and "C:\P\" also becomes "C:\P". If
				// there is no parent folder, the text is kept as it is.
				var lastPath = String.IsNullOrEmpty( _pathTextBox.Text ) ? _pathTextBox.Text : Path.GetDirectoryName( _pathTextBox.Text ) ?? _pathTextBox.Text;
				// Example: "C:\P\" with name "abc" gives "C:\P\abc.csn". Typing "abcd" then
				// matches "\abc.csn", drops back to "C:\P" and gives "C:\P\abcd.csn".
				_pathTextBox.Text = Path.Combine( lastPath, _projectNameTextBox.Text + ".csn" );
			}
			// Clearing the name would leave "...\.csn". Trimming the 4 characters leaves a
			// trailing backslash, so the path keeps following the next name.
			if ( String.IsNullOrEmpty( _projectNameTextBox.Text ) && _pathTextBox.Text.EndsWith( ".csn", StringComparison.CurrentCultureIgnoreCase ) )
			{
				_pathTextBox.Text = _pathTextBox.Text.Remove( _pathTextBox.Text.Length - 4 );
			}

			_lastProjectNameTextValue = _projectNameTextBox.Text;
		}

		private void _cancelButton_Click( object sender, EventArgs e )
		{
			// DialogResult stays Cancel, as set in the constructor.
			Close();
		}

		private void _createButton_Click( object sender, EventArgs e )
		{
			UIRunFunction( () =>
						  {
							  _transferDef = new StandaloneTransferDef
							                 {
							                     ProjectName = _projectNameTextBox.Text
							                 };

							  // Answering No returns before the path is stored or anything is
							  // saved.
							  if ( File.Exists( _pathTextBox.Text ) && MessageBox.Show( "File exists, overwrite?", MESSAGE_BOX_TITLE, MessageBoxButtons.YesNo ) == DialogResult.No )
							  {
								  return;
							  }

							  // Creates the missing parent folder so that it exists before Save
							  // runs.
							  if ( !Directory.Exists( Path.GetDirectoryName( _pathTextBox.Text ) ) )
							  {
								  Directory.CreateDirectory( Path.GetDirectoryName( _pathTextBox.Text ) );
							  }

							  _transferDef.FileName = _pathTextBox.Text;
							  _transferDef.Save();

							  // The trailing backslash makes the next dialog's path start out
							  // following the name.
							  UiState.SaveStateItem( this, LAST_PATH, Path.GetDirectoryName( _pathTextBox.Text ) + Path.DirectorySeparatorChar );
							  // Setting OK on a modal form closes it, and the caller then reads
							  // Result.
							  DialogResult = DialogResult.OK;
						  } );
		}

		private void _browsePathButton_Click( object sender, EventArgs e )
		{
			// Browsing changes only the folder and keeps the current file name.
			var fileName = Path.GetFileName( _pathTextBox.Text );
			// An empty path gives the folder browser an empty starting folder.
			var lastPath = String.IsNullOrEmpty( _pathTextBox.Text ) ? String.Empty : Path.GetDirectoryName( _pathTextBox.Text );

			var fbd = new FolderBrowserDialog();
			fbd.SelectedPath = lastPath;

			if ( fbd.ShowDialog() == DialogResult.OK )
			{
				// Example: "C:\P\abc.csn" with chosen folder "D:\Q" becomes "D:\Q\abc.csn".
				_pathTextBox.Text = Path.Combine( fbd.SelectedPath, fileName );
			}
		}

		private void _projectNameTextBox_KeyDown( object sender, KeyEventArgs e )
		{
			var invalidPathChars = new string( Path.GetInvalidFileNameChars() );
			e.SuppressKeyPress = invalidPathChars.Contains( ( (char)e.KeyData ).ToString() );
		}

		private void _projectNameTextBox_KeyPress( object sender, KeyPressEventArgs e )
		{
			var invalidPathChars = new string( Path.GetInvalidFileNameChars() );
			// Backspace is a control character, and those count as invalid file name characters,
			// so it is let through here.
			e.Handled = ( e.KeyChar != (char)( Keys.Back ) ) &&
			            invalidPathChars.Contains( e.KeyChar.ToString() );
		}

		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Create is the AcceptButton and Cancel the CancelButton, so Enter and Esc reach them. A
		/// maximum height of 150 lets the window widen but hardly grow taller.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new Label();
			this._projectNameTextBox = new TextBox();
			this._licenseLevelComboBox = new ComboBox();
			this._cancelButton = new Button();
			this.label2 = new Label();
			this.label3 = new Label();
			this._pathTextBox = new TextBox();
			this._browsePathButton = new Button();
			this._createButton = new Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new Point( 21, 9 );
			this.label1.Name = "label1";
			this.label1.Size = new Size( 74, 13 );
			this.label1.TabIndex = 0;
			this.label1.Text = "Project Name:";
			// 
			// _projectNameTextBox
			// 
			this._projectNameTextBox.Anchor = ( (AnchorStyles)( ( ( AnchorStyles.Top | AnchorStyles.Left ) | AnchorStyles.Right ) ) );
			this._projectNameTextBox.Location = new Point( 101, 6 );
			this._projectNameTextBox.Name = "_projectNameTextBox";
			this._projectNameTextBox.Size = new Size( 369, 20 );
			this._projectNameTextBox.TabIndex = 1;
			this._projectNameTextBox.TextChanged += new EventHandler( this._projectNameTextBox_TextChanged );
			this._projectNameTextBox.KeyPress += new KeyPressEventHandler( this._projectNameTextBox_KeyPress );
			// 
			// _licenseLevelComboBox
			// 
			this._licenseLevelComboBox.Anchor = ( (AnchorStyles)( ( ( AnchorStyles.Top | AnchorStyles.Left ) | AnchorStyles.Right ) ) );
			this._licenseLevelComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			this._licenseLevelComboBox.FormattingEnabled = true;
			this._licenseLevelComboBox.Location = new Point( 101, 32 );
			this._licenseLevelComboBox.Name = "_licenseLevelComboBox";
			this._licenseLevelComboBox.Size = new Size( 369, 21 );
			this._licenseLevelComboBox.TabIndex = 2;
			// 
			// _cancelButton
			// 
			this._cancelButton.Anchor = ( (AnchorStyles)( ( AnchorStyles.Bottom | AnchorStyles.Right ) ) );
			this._cancelButton.DialogResult = DialogResult.Cancel;
			this._cancelButton.Location = new Point( 395, 85 );
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.Size = new Size( 75, 23 );
			this._cancelButton.TabIndex = 3;
			this._cancelButton.Text = "Cancel";
			this._cancelButton.UseVisualStyleBackColor = true;
			this._cancelButton.Click += new EventHandler( this._cancelButton_Click );
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new Point( 12, 35 );
			this.label2.Name = "label2";
			this.label2.Size = new Size( 83, 13 );
			this.label2.TabIndex = 4;
			this.label2.Text = "ESRI Licensing:";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new Point( 63, 62 );
			this.label3.Name = "label3";
			this.label3.Size = new Size( 32, 13 );
			this.label3.TabIndex = 5;
			this.label3.Text = "Path:";
			// 
			// _pathTextBox
			// 
			this._pathTextBox.Anchor = ( (AnchorStyles)( ( ( AnchorStyles.Top | AnchorStyles.Left ) | AnchorStyles.Right ) ) );
			this._pathTextBox.Location = new Point( 101, 59 );
			this._pathTextBox.Name = "_pathTextBox";
			this._pathTextBox.Size = new Size( 334, 20 );
			this._pathTextBox.TabIndex = 6;
			// 
			// _browsePathButton
			// 
			this._browsePathButton.Anchor = ( (AnchorStyles)( ( AnchorStyles.Top | AnchorStyles.Right ) ) );
			this._browsePathButton.Location = new Point( 441, 59 );
			this._browsePathButton.Name = "_browsePathButton";
			this._browsePathButton.Size = new Size( 29, 20 );
			this._browsePathButton.TabIndex = 7;
			this._browsePathButton.Text = "...";
			this._browsePathButton.UseVisualStyleBackColor = true;
			this._browsePathButton.Click += new EventHandler( this._browsePathButton_Click );
			// 
			// _createButton
			// 
			this._createButton.Anchor = ( (AnchorStyles)( ( AnchorStyles.Bottom | AnchorStyles.Right ) ) );
			this._createButton.Location = new Point( 314, 85 );
			this._createButton.Name = "_createButton";
			this._createButton.Size = new Size( 75, 23 );
			this._createButton.TabIndex = 8;
			this._createButton.Text = "Create";
			this._createButton.UseVisualStyleBackColor = true;
			this._createButton.Click += new EventHandler( this._createButton_Click );
			// 
			// NewSolutionWindow
			// 
			this.AcceptButton = this._createButton;
			this.AutoScaleDimensions = new SizeF( 6F, 13F );
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this._cancelButton;
			this.ClientSize = new Size( 482, 116 );
			this.Controls.Add( this._createButton );
			this.Controls.Add( this._browsePathButton );
			this.Controls.Add( this._pathTextBox );
			this.Controls.Add( this.label3 );
			this.Controls.Add( this.label2 );
			this.Controls.Add( this._cancelButton );
			this.Controls.Add( this._licenseLevelComboBox );
			this.Controls.Add( this._projectNameTextBox );
			this.Controls.Add( this.label1 );
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.MaximumSize = new Size( 2000, 150 );
			this.Name = "NewSolutionWindow";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "New Solution";
			this.ResumeLayout( false );
			this.PerformLayout();
		}
	}
}
