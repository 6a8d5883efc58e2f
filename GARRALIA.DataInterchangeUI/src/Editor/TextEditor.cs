using System;
using System.Windows.Forms;
using GARRALIA.DataInterchange;

namespace GARRALIA.DataInterchangeUI.Editor
{
	public class TextEditor : DockContentInheritableUtils, ICopyPasteForm
	{
		#region Constructors and Destructors

		/// <summary>
		/// Constructor for a text document inside of ProjectExplorer.
		/// </summary>
		/// <param name="ctdfEditor">Parent form of this editor.</param>
		/// <param name="type">TextEditor.TextEditorType.Notes OR TextEditor.TextEditorType.ToDo</param>
		public TextEditor(GARRALIA.DataInterchangeUI.Editor.ProjectEditor ctdfEditor, TextEditor.TextEditorType type) : base()
		{
 			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			_type = type;
			_parent = ctdfEditor;
			// Subscribed for the form's lifetime, so the current text is copied into the transfer
			// definition whenever the parent raises Persist.
			_parent.Persist += new PersistDataEventHandler(_parent_Persist);
			
			switch(_type)
			{
				case TextEditorType.Notes:
					this.Text = "Notes";
					this.TabText = "Notes";					
					break;
				case TextEditorType.ToDo:
					this.Text = "To Do:";
					this.TabText = "To Do";					
					// get our icon
					string[] manifests = this.GetType().Assembly.GetManifestResourceNames();
					// The icon is loaded only when the assembly has any manifest resources at all.
					if (manifests.GetLength(0) > 0)
						this.Icon = new System.Drawing.Icon( this.GetType().Assembly.GetManifestResourceStream("GARRALIA.DataInterchangeUI.icons.todo.ico"));
					break;
			}

			// Fills the box from the transfer definition; the change handler attached in
			// InitializeComponent is removed and re-added there, so exactly one subscription
			// remains.
			RefreshContents();
		}

		#endregion

		#region Private Variables
		
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox _textBox;

		private TextEditorType _type;
		private ProjectEditor _parent;
		
		#endregion


		#region Private Methods

		private void _parent_Persist()
		{
			// With no transfer definition loaded there is nowhere to store the text, so nothing
			// happens.
			if (_parent.TransferDef != null)
			{
				switch(_type)
				{
					case TextEditorType.Notes:
						_parent.TransferDef.Notes = _textBox.Text;
						break;
					case TextEditorType.ToDo:
						_parent.TransferDef.ToDo = _textBox.Text;
						break;
				}
			}
		}
		#endregion // Private Methods

		#region Event Handling - Private

		private void _textBox_TextChanged(object sender, System.EventArgs e)
		{
			_parent_Persist();
		}
		#endregion // Event Handling

		#region Public Methods - Public Overridden Methods

		public override void RefreshContents() 
		{
			// Detached while Text is set so loading does not call _parent_Persist; otherwise
			// clearing the box would first write an empty string into the transfer definition.
			_textBox.TextChanged -= new System.EventHandler(this._textBox_TextChanged);
			_textBox.Text = "";
			// With no transfer definition the box stays empty and disabled.
			_textBox.Enabled = (_parent.TransferDef != null);

			if (_parent.TransferDef != null)
			{
				switch(_type)
				{
					case TextEditorType.Notes:
						_textBox.Text = _parent.TransferDef.Notes;
						break;
					case TextEditorType.ToDo:
						_textBox.Text = _parent.TransferDef.ToDo;
						break;
					default:
						break;
				}
			}
			_textBox.TextChanged += new System.EventHandler(this._textBox_TextChanged);
		}

		#endregion // Public Overridden Methods

		/// <summary>
		/// Required method for persistence.
		/// </summary>
		protected override string GetPersistString()
		{
			return base.GetPersistString() + "(" + _type.ToString() + ")";
		}
		
		public string PersistString
		{
			get
			{
				return GetPersistString();
			}
		}

		/// <summary>
		/// Copy and cut are offered only while some text is selected.
		/// </summary>
		public bool IsCopyEnabled
		{
			get
			{
				return _textBox.SelectionLength > 0;
			}
		}

		public bool IsCutEnabled
		{
			get
			{
				return _textBox.SelectionLength > 0;
			}
		}

		public bool IsPasteEnabled
		{
			get
			{
				return Clipboard.ContainsText();
			}
		}

		public void Copy()
		{
			_textBox.Copy();
		}

		public void Cut()
		{
			_textBox.Cut();
		}

		public void Paste()
		{
			_textBox.Paste();
		}

        private RefreshEventHandler hs;
        /// <summary>
        /// Custom accessors keep subscribers in hs, which the mouse-up and key-press handlers
        /// invoke when it is non-null.
        /// </summary>
        public event RefreshEventHandler UpdateButtonStatus
        {
            add { hs = (RefreshEventHandler) Delegate.Combine(hs, value); }
            
            remove { hs = (RefreshEventHandler) Delegate.Remove(hs, value); }
        }

		private void _textBox_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (hs != null) 
				hs();
		}

		private void _textBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (hs != null) 
				hs();
		}

		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextEditor));
			this._textBox = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// _textBox
			// 
			this._textBox.AcceptsReturn = true;
			this._textBox.AcceptsTab = true;
			this._textBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this._textBox.Location = new System.Drawing.Point(0, 0);
			this._textBox.Multiline = true;
			this._textBox.Name = "_textBox";
			this._textBox.Size = new System.Drawing.Size(284, 264);
			this._textBox.TabIndex = 0;
			this._textBox.TextChanged += new System.EventHandler(this._textBox_TextChanged);
			this._textBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this._textBox_KeyPress);
			this._textBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this._textBox_MouseUp);
			// 
			// TextEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(284, 264);
			this.Controls.Add(this._textBox);
			this.HideOnClose = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "TextEditor";
			this.TabText = "TextEditor";
			this.Text = "TextEditor";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region TextEditor

		/// <summary>
		/// The type of text editor.
		/// </summary>
		public enum TextEditorType : int
		{
			/// <summary>
			/// The persist string uses the member names, not these numbers.
			/// </summary>
			Notes = 0,
			ToDo = 1
		}
	}
		#endregion

}
