/*
 * Runs a modal dialog that edits a table's symbol settings in place on the SymbolProperties object
 * taken from the table role. On load, it reads those settings into the font controls and the
 * attribute list. Each symbol link becomes a grid row: the key is in column 1, a rendered bitmap
 * is in column 0, and the symbol object is kept in row.Tag. Rows are edited through a separate
 * symbol dialog opened from the row header, and every font or mode change re-renders all the
 * bitmaps. OK writes the controls back and rebuilds SymbolLinks from the grid rows, while Cancel
 * only closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using System.ComponentModel;

using GARRALIA.DataInterchange;
using GARRALIA.DataInterchange.Base;
using GARRALIA.GeoDb;

using GARRALIA.DataInterchangeUI.Editor.PropertyWrappers;
using FontStyle = System.Drawing.FontStyle;
using MessageBox = System.Windows.Forms.MessageBox;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;



namespace GARRALIA.DataInterchangeUI.Editor.PropertyUIEditors
{
	/// <summary>
	/// Use this form to modify setting for symbol tables.
	/// </summary>
	internal class SymbologyEditor : Form
	{
		/// <summary>
		/// Combo box item for one character code. Items are boxed structs, so selecting a freshly
		/// built wrapper matches an existing item whose CharacterIndex is equal.
		/// </summary>
		public struct ComboBoxCharacterWrapper : IComparable
		{
			public readonly ushort CharacterIndex;

			public ComboBoxCharacterWrapper(ushort characterIndex)
			{
				this.CharacterIndex = characterIndex;
			}

			/// <summary>
			/// Treats the stored index as a UTF-16 code point, so 65 yields 'A'.
			/// </summary>
			public char Character
			{
				get
				{
					return Convert.ToChar(CharacterIndex);
				}
			}

			public string DisplayValue
			{
				get
				{
					return ToString();
				}
			}

			public ushort StoreValue
			{
				get
				{
					return CharacterIndex;
				}
			}

			public override string ToString()
			{
				return Character.ToString(); 
			}

			#region IComparable Members

			public int CompareTo(object obj)
			{
				return CharacterIndex.CompareTo(obj);
			}

			#endregion

			#region Conversions
			public static implicit operator ushort(ComboBoxCharacterWrapper c)
			{
				return c.CharacterIndex;
			}

			/// <summary>
			/// Lets Load build a selectable item straight from a stored ushort index.
			/// </summary>
			public static implicit operator ComboBoxCharacterWrapper(
				ushort i)
			{
				return new ComboBoxCharacterWrapper(i);
			}
			#endregion
		}

		#region Constants
		// Used to convert font em size to points
		const double EMs_PER_POINT = 0.0833333341632;
		#endregion

		#region Fields
		/// <summary>
		/// Settings object shared with the table. OK writes into it directly, so there is no
		/// separate copy to commit.
		/// </summary>
		private TableSymbolProperties _properties;
		private TableRoleWrapper _table;
		/// <summary>
		/// Combo height seen at the last resize, used to compute how far the layout must shift.
		/// </summary>
		private int _lastComboHeight;
		/// <summary>
		/// An empty name means the form's own font is used, as GetSelectedFont falls back to it.
		/// </summary>
		private string m_strFontName = "";
		private int m_iCharSet = 0;
		/// <summary>
		/// Chooses between rendering symbols as font glyphs (true) or as pen-drawn shapes sized
		/// from line width (false).
		/// </summary>
		private bool m_bUseCustomFonts = true;
		/// <summary>
		/// Set in Load; it is true only for the Line0 to Line3 table types, and it gates the font
		/// settings in Load and OK and the fallback brush in CreateCustomSymbol.
		/// </summary>
		private bool m_bIsPointLayer = true;
		#endregion

		#region Constructor
		/// <summary>
		/// Initializes the form and fills in the controls.
		/// </summary>
		public SymbologyEditor(TableRoleWrapper table)
		{
			// Must run first, because the controls read on the next lines, such as _defaultSymbol,
			// are created here.
			this.InitializeComponent();
			this._table = table;
			this._properties = ((ITableProperties)table._role.Table).SymbolProperties;
			this._lastComboHeight = _defaultSymbol.Height;
		}
		#endregion

		#region Methods - Creating Custom Drawn Symbols
		/// <summary>
		/// Re-renders the bitmap in column 0 of every row from the symbol in row.Tag. The
		/// uncommitted new row has no Tag and is skipped.
		/// </summary>
		private void UpdateDataGridSymbols()
		{
			// Update data grid view points
			foreach (DataGridViewRow row in _symbolLinksDataGridView.Rows)
			{
				if(row.Tag != null)
				{
					TableSymbolProperties.Symbol symbol = (TableSymbolProperties.Symbol)row.Tag;
					// create bitmap from symbol properties
					row.Cells[0].Value = CreateCustomSymbol(symbol);
				}
			}
		}


		// CreateCustomSymbol()
		// Creates bitmap to display the symbol with the specified properties.
		Bitmap CreateCustomSymbol(TableSymbolProperties.Symbol symbol)
		{
			// wCode has two meanings: it is the glyph code in font mode and a GeoDbLineStyle in
			// pen mode.
			char cSymbol = (char)symbol.wCode;
			String cString = Convert.ToString(cSymbol);
			Color cColor;
			bool bfilled = _table._role.Filled;
			if(symbol.bCustomColor)
				cColor = symbol.color;
			else
				// Display color is set by associated table role
				cColor = _table._role.DisplayColor; 
			// When the role is not filled, the fill color stays the empty default color.
			Color fillColor;
			if(bfilled)
				fillColor = _table._role.FillColor;
			else
				fillColor = new Color();
			
			int iSize = 0;
			
			// Size precedence: a custom symbol size comes first, then the stored font size in font
			// mode, then the role's display width. Pen-mode sizes are doubled, so a display width
			// of 3 gives iSize 6.
			if (symbol.bCustomSize)
			{
				iSize = symbol.wSize;
				if(m_bUseCustomFonts == false)
					iSize*=2;  // Doubling up the size of the symbols to represent line width!!!
			}
			else if(m_bUseCustomFonts == true)
			{
				iSize = (int)_properties.FontSize;
			}
			else
			{
				iSize = _table._role.DisplayWidth*2; // Doubling up the size of the symbols to represent line width!!!
			}
		 
			// The default 24x24 canvas is replaced below when the symbol needs more room. The
			// returned bitmap is owned by the caller, which is the grid cell.
			Bitmap bmp = new Bitmap(24,24);
			Graphics g = Graphics.FromImage(bmp);
			Font font = null;
			Brush brush = null;
			MidaLiaPen cpPen = new MidaLiaPen();
			try
			{
				if(m_bUseCustomFonts) 
				{

					// iSize is used as a point size for the glyph.
					font =new Font(m_strFontName, iSize);
					SizeF s = g.MeasureString(cString, font);
					// An oversized glyph gets a canvas of its measured size plus 4. For example, a
					// measurement of 30.5x25 gives a 34x29 bitmap. The old graphics and bitmap are
					// disposed before being replaced.
					if(s.Width > 20 || s.Height > 20)
					{
						g.Dispose();
						bmp.Dispose();
						bmp = new Bitmap((int)(s.Width+4),
							(int)(s.Height+4));
						g = Graphics.FromImage(bmp);
					}
					brush = new SolidBrush(cColor);
					Rectangle ra = new Rectangle(0,0,
						bmp.Width,
						bmp.Height);
					g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
					g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
					g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
					g.DrawString(cString, font, brush, ra);
				}
				else
				{
					// Pen shapes need a square canvas of 4*iSize+4 once 4*iSize exceeds 20. For
					// example, iSize 6 gives 28x28, while iSize 5 keeps 24x24.
					if (4*iSize > 20)
					{
						// make bitmap bigger
						g.Dispose();
						bmp.Dispose();
						bmp = new Bitmap((int)(4*iSize+4),
							(int)(4*iSize+4));
						g = Graphics.FromImage(bmp);
					}
					// Init draw brush
					GeoDbTableType geodbtype = ((ITableProperties)_properties.Table).Type;
					// Filled roles use the fill color. Unfilled symbols use the stroke color when
					// m_bIsPointLayer is set, and otherwise get no fill at all.
					if(bfilled)
						brush = new SolidBrush(fillColor);
					else if(m_bIsPointLayer == true)
						brush = new SolidBrush(cColor);
					else
						brush = null;
					Rectangle ra = new Rectangle(0,0,
						bmp.Width,
						bmp.Height);
					g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
					g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
					switch(geodbtype)
					{
						// Init Draw Pen
						case GeoDbTableType.Line2:
						case GeoDbTableType.Line3:
						case GeoDbTableType.Polygon2:
						case GeoDbTableType.Polygon3:
							// Line and polygon types 2 and 3 draw a sample curve across the
							// canvas. On a 24x24 canvas its points are (0,12), (18,12), (12,18)
							// and (24,12).
							if(bfilled)
								cpPen.Init(cColor,fillColor,iSize,
									(GeoDbLineStyle)symbol.wCode);
							else
								cpPen.Init(cColor,iSize,(GeoDbLineStyle)symbol.wCode);
							Point hdp = new Point();
							hdp.X = 0;
							hdp.Y = bmp.Height / 2;
							Point hmp = new Point();
							hmp.X = (bmp.Width * 3) / 4;
							hmp.Y = hdp.Y;
							Point vdp = new Point();
							vdp.X = bmp.Width / 2;
							vdp.Y = (bmp.Height * 3) / 4;
							Point hdpb = new Point();
							hdpb.X = bmp.Width;
							hdpb.Y = hdp.Y;
							Point[] dp = new Point[4];
							dp[0] = hdp;
							dp[1] = hmp;
							dp[2] = vdp;
							dp[3] = hdpb;
							g.DrawBezier(cpPen.Pen,dp[0],dp[1],dp[2],dp[3]);
							// The second pen, when Init provides one, is stroked over the same
							// curve.
							if(cpPen.Pen2 != null)
								g.DrawBezier(cpPen.Pen2,dp[0],dp[1],dp[2],dp[3]);
							break;
						// These types fill an ellipse inset 2 px and outline it, offset by half
						// the pen width. With a 24x24 canvas and iSize 4, the outline rectangle is
						// (2,4,20,16).
						case GeoDbTableType.Point4:  // Circle
						case GeoDbTableType.Point5:
						case GeoDbTableType.Polygon4:
						case GeoDbTableType.Polygon5:
							// size of ellipse must account for size of the pen,
							// as measured from the outside of the lines drawn
							cpPen.Init(cColor, iSize, (GeoDbLineStyle)symbol.wCode);
							if(brush != null)
							g.FillEllipse(brush, 2, 2, bmp.Width-4,bmp.Height-4);
							g.DrawEllipse(cpPen.Pen, (iSize/2),(2 + (iSize/2)), 
								bmp.Width-iSize, 
								bmp.Height-(4+iSize));
							if(cpPen.Pen2 != null)
								g.DrawEllipse(cpPen.Pen2,(iSize/2),
									(2 + (iSize/2)), 
									bmp.Width-iSize, 
									bmp.Height-(4+iSize));
							break;
						case GeoDbTableType.Point0:  // Square?
						case GeoDbTableType.Point1:
						case GeoDbTableType.Polygon0:
						case GeoDbTableType.Polygon1:
						// All other types, including the listed ones, get a filled ellipse whose
						// outline is inset by 2 plus half the pen width on every side. With a
						// 24x24 canvas and iSize 4, the outline rectangle is (4,4,16,16).
						default:
							// Needs brush used for fill color within geodb polygon table
							// Draws square polygon with pen outlining it, and center filled in
							// with brush
							cpPen.Init(cColor,iSize,(GeoDbLineStyle)symbol.wCode);
							if(brush != null)
							g.FillEllipse(brush, 2,2, bmp.Width-4,bmp.Height-4);
							g.DrawEllipse(cpPen.Pen, 
								(2 + (iSize/2)),
								(2 + (iSize/2)),		
								bmp.Width - (4 + iSize),
								bmp.Height - (4 + iSize));
							break;
					}
				}
			}
			finally
			{
				// Clean up
				if(font != null)
					font.Dispose();
				// The drawing resources are released here, but the bitmap is returned undisposed
				// because the grid cell keeps it.
				if(cpPen != null)
					cpPen.Dispose();
				if(brush != null)
					brush.Dispose();
				if(g != null)
					g.Dispose();
			}
			return bmp;

		}


		#endregion

		/// <summary>
		/// Applies the selected font to the default-symbol combo and the symbol column, then
		/// re-renders the grid. If the combo's height changes as a result, _defaultSymbol_Resize
		/// shifts the layout.
		/// </summary>
		protected void SetDefaultSymbolFont()
		{
			_defaultSymbol.Font = GetSelectedFont();
			_symbolColumn.DefaultCellStyle.Font = GetSelectedFont();
			UpdateDataGridSymbols();
		}

		/// <summary>
		/// Returns a new Font that the caller owns. The stored name is combined with the up-down
		/// size, not the stored FontSize. An empty name, or any failure building the font, gives a
		/// regular copy of the form font; for example, a size of 0 makes the Font constructor
		/// throw.
		/// </summary>
		protected Font GetSelectedFont()
		{
			if(string.IsNullOrEmpty(m_strFontName))
			{
				return new Font(this.Font, FontStyle.Regular);
			}
			try
			{
				return new Font(m_strFontName, Convert.ToSingle(_fontSizeNumericUpDown.Value));
			}
			catch
			{
				return new Font(this.Font, FontStyle.Regular);
			}
		}

		private void _fontSizeNumericUpDown_ValueChanged(object sender, EventArgs e)
		{
			this.SetDefaultSymbolFont();
			this.UpdateDataGridSymbols();
		}

		/// <summary>
		/// Handling DataError with an empty body keeps the grid from showing its default error
		/// dialog, so cell errors are dropped.
		/// </summary>
		private void _symbolLinksDataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{

		}

		/// <summary>
		/// Closes without touching _properties, so every edit made in the dialog is discarded.
		/// </summary>
		private void _cancelButton_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void _okButton_Click(object sender, EventArgs e)
		{
			// Font name, default character, size, character set and threshold are written only
			// when m_bIsPointLayer is set. The attribute, the font-mode flag and the links below
			// are always written.
			if (m_bIsPointLayer)
			{
				_properties.FontName = m_strFontName;
				if (_defaultSymbol.SelectedItem != null)
				{
					this._properties.DefaultCharacterIndex =
						((ComboBoxCharacterWrapper)_defaultSymbol.SelectedItem).CharacterIndex;
				}
				this._properties.FontSize = Convert.ToDouble(_fontSizeNumericUpDown.Value);
				this._properties.CharSet = m_iCharSet;
				this._properties.Threshold = Convert.ToInt32(this._symbolThresholdNumericUpDown.Value);
			}
			this._properties.SymbolAttribute = (IAttribute)this._symbologyAttributeComboBox.SelectedItem;
			this._properties.UseCustomSymbolFont = m_bUseCustomFonts;
			// SymbolLinks is rebuilt from scratch. A row without both a key and an image, such as
			// the new row, is left out. A row whose Tag cast or Add throws is skipped silently, so
			// the remaining rows are still stored.
			this._properties.SymbolLinks.Clear();
			foreach (DataGridViewRow row in _symbolLinksDataGridView.Rows)
			{
				if (row.Cells[this._attributeValueColumn.Index].Value != null
					&& row.Cells[this._symbolColumn.Index].Value != null)
				{
					try
					{
						TableSymbolProperties.Symbol symbol =
							(TableSymbolProperties.Symbol)row.Tag;

						this._properties.SymbolLinks.Add((String)row.Cells[this._attributeValueColumn.Index].Value
							, symbol);
					}
					catch (Exception)
					{
					}
				}
			}
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// Keeps the layout in step with the combo height. If the combo grows from 21 to 24, the
		/// form grows by 3 and groupBox1 moves down by 3.
		/// </summary>
		private void _defaultSymbol_Resize(object sender, EventArgs e)
		{
			int differnce = _defaultSymbol.Height - _lastComboHeight;
			_lastComboHeight = _defaultSymbol.Height;
			this.Height += differnce;
			groupBox1.Top += differnce;
		}

		private void buttonSelectFont_Click(object sender, EventArgs e)
		{
			FontDialog dlg = new FontDialog();
			dlg.Font = GetSelectedFont();
			// Only the chosen font's name and GDI character set are kept. The size chosen in the
			// dialog is not copied to the up-down.
			if (DialogResult.OK == dlg.ShowDialog())
			{
				// use dialog
				m_strFontName = dlg.Font.Name;
				labelFontName.Text = m_strFontName;
				m_iCharSet = dlg.Font.GdiCharSet;
				this.SetDefaultSymbolFont();
			}
			
		}
		/// <summary>
		/// Opens Symbol Properites Form to allow the user to set their symbol properties.
		/// </summary>
		private void _symbolLinksDataGridView_RowHeaderMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (e.RowIndex < 0)
				return;
			DataGridViewRow row = this._symbolLinksDataGridView.Rows[e.RowIndex];

			// call modified symbol properties dialg to edit single symbol

			frmSymbolProperties form = new frmSymbolProperties();
			// The symbol dialog gets the role, the table type and the rendering mode, so it can
			// show the same kind of symbol.
			form._tablerole = this._table._role;
			form._geodbtabletype = ((ITableProperties)_properties.Table).Type;
			form._bUseCustomFont = m_bUseCustomFonts;
			String currentKey = (String)row.Cells[1].Value;
			 TableSymbolProperties.Symbol currentSymbol;
			
			// A row without a Tag is the grid's new row. It starts with a blank symbol and an
			// empty key, and the blank symbol is also kept as the value to restore on cancel.
			if (row.Tag == null)
			{
				form._symbol = new TableSymbolProperties.Symbol();
				form._key = "";
				currentSymbol = new TableSymbolProperties.Symbol();
			}
			else
			{
				// get the old symbol - to use to undue any changes
				currentSymbol = (TableSymbolProperties.Symbol)row.Tag;
				// Save current symbol - in case user selects cancel
				// and we need to back out.
				form._symbol = (TableSymbolProperties.Symbol)row.Tag;
				currentKey = (String)row.Cells[1].Value;
				form._key = currentKey;
			}
			// initialize symbol
			if(form._symbol.bCustomSize == false)
			{
				if(_properties.UseCustomSymbolFont == true)
					form._symbol.wSize = (ushort)_properties.FontSize;
				else	
					form._symbol.wSize = (ushort)_table._role.DisplayWidth;
			}
			form._font = this.GetSelectedFont();
			bool duplicateKey = false;
			String newKey = "";
			// The dialog is shown again until its key is unique or the user gives up. For the new
			// row, any row with the same key counts as a duplicate; for an existing row, only
			// other rows count.
			do
			{
				duplicateKey = false;
				if (form.ShowDialog() == DialogResult.OK)
				{	// Check for duplicate symbol key
					newKey = form._key;

					foreach (DataGridViewRow row2 in _symbolLinksDataGridView.Rows)
					{
						if (row.IsNewRow)
						{
							if ((String)row2.Cells[1].Value == newKey)
							{
								duplicateKey = true;
							}
						}	
						else
						{
							if ((String)row2.Cells[1].Value == newKey
								&& row2 != row)
							{
								duplicateKey = true;
							}
						}

						if (duplicateKey)
						{
							// Choosing Cancel in the message box abandons the edit. Choosing OK
							// breaks out of the scan, so the loop reopens the dialog.
							if (MessageBox.Show("Duplicate symbol keys.\n\nPlease enter a unique key for each symbol", "Symbol Key Error", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.Cancel)
							{
								if (row.IsNewRow)
								{
									// Marking the current cell dirty and then clean makes the grid
									// commit its new-row placeholder, since the uncommitted new
									// row cannot be removed.
									this._symbolLinksDataGridView.NotifyCurrentCellDirty(true);
									this._symbolLinksDataGridView.NotifyCurrentCellDirty(false);
									this._symbolLinksDataGridView.Rows.Remove(row);
								}
								
								form.Dispose();
								return;
							}
							else
								break;
						}
					}
				}
				else
				{
					// Dialog Cancelled
					if (row.IsNewRow)
					{
						this._symbolLinksDataGridView.NotifyCurrentCellDirty(true);
						this._symbolLinksDataGridView.NotifyCurrentCellDirty(false);
						this._symbolLinksDataGridView.Rows.Remove(row);
					}
					else
					{
						// On cancel, an existing row gets back the symbol, bitmap and key it had
						// before the dialog opened.
						row.Tag = currentSymbol;
						// Reset data in table to what it was before opening dialog.
						row.Cells[0].Value = this.CreateCustomSymbol(currentSymbol);
						row.Cells[1].Value = currentKey;
					}
					form.Dispose();
					return;
				}
			}
			while (duplicateKey);
			// Dialog was not cancelled
			// set values on row
			row.Cells[1].Value = form._key;
			row.Tag = form._symbol;
			// Committing the edited new row makes it a real row, so the grid adds a fresh blank
			// row below it.
			if (row.IsNewRow)
			{
				this._symbolLinksDataGridView.NotifyCurrentCellDirty(true);
				this._symbolLinksDataGridView.NotifyCurrentCellDirty(false);
			}
			this.UpdateDataGridSymbols();
			form.Dispose();
            this.BringToFront();
		}

		/// <summary>
		/// Switching the mode toggles the custom font group and re-renders every row with either
		/// glyphs or pen shapes.
		/// </summary>
		private void checkBoxUseCustomFont_Click(object sender, EventArgs e)
		{
			this.m_bUseCustomFonts = checkBoxUseCustomFont.Checked;
			this.EnableCustomFontUI(checkBoxUseCustomFont.Checked);
			this.UpdateDataGridSymbols();
		}

		private void EnableCustomFontUI(bool bEnable)
		{
			this.groupBoxCustomFont.Enabled = bEnable;
		}

		private void SymbologyEditor_Load(object sender, EventArgs e)
		{
			if(((ITableProperties)_properties.Table).Type == GeoDbTableType.Line0 || 
				((ITableProperties)_properties.Table).Type == GeoDbTableType.Line2 ||
				((ITableProperties)_properties.Table).Type == GeoDbTableType.Line1 ||
				((ITableProperties)_properties.Table).Type == GeoDbTableType.Line3)
			{
				// for line layers, we group everything on one tag
                // we need to group everything on one tag for point or line
                this.m_bIsPointLayer = true;
			}
			else
				this.m_bIsPointLayer = false;
			// When m_bIsPointLayer is set, the font controls are loaded from the stored settings.
			if(this.m_bIsPointLayer == true)
			{
				// Populate combo box and limit to only readable text symbols
				System.Drawing.Text.InstalledFontCollection ifc = new System.Drawing.Text.InstalledFontCollection();
				this.m_iCharSet = _properties.CharSet;
				this.m_strFontName = _properties.FontName;
				labelFontName.Text = this.m_strFontName;
				this.m_bUseCustomFonts = _properties.UseCustomSymbolFont;
				this.EnableCustomFontUI(this.m_bUseCustomFonts);
				checkBoxUseCustomFont.Checked = this.m_bUseCustomFonts;
				// Offers codes 0 to 255 except control and whitespace characters. For example,
				// 0x41 'A' is listed, but 0x20 and 0xA0 are not.
				for (int i = 0; i < 256; ++i)
				{
					Char character = Convert.ToChar(i);
					if (Char.IsControl(character))
						continue;
					if (Char.IsWhiteSpace(character))
						continue;

					this._defaultSymbol.Items.Add(new ComboBoxCharacterWrapper((ushort)i));
				}
				// If the stored index is not among the items, such as a control code, nothing is
				// selected, and OK then leaves DefaultCharacterIndex unchanged.
				this._defaultSymbol.SelectedItem = (ComboBoxCharacterWrapper)(ushort)_properties.DefaultCharacterIndex;

				// Setting the value raises ValueChanged, which already applies the font and
				// re-renders the grid.
				this._fontSizeNumericUpDown.Value = Convert.ToDecimal(_properties.FontSize);
				this.SetDefaultSymbolFont();
				this._symbolThresholdNumericUpDown.Value = Convert.ToDecimal(_properties.Threshold);
			}
			else
			{
				// Other table types are forced into pen mode, and the font controls are locked.
				this.m_iCharSet = 0;
				this.m_strFontName = "";
				this.m_bUseCustomFonts = false;
				this.EnableCustomFontUI(this.m_bUseCustomFonts);
				checkBoxUseCustomFont.Checked = false;
				checkBoxUseCustomFont.Enabled = false;
				groupBoxCustomFont.Enabled = false;
			}

			// Enumerate table attributes
			foreach (IAttribute attribute in ((ITableProperties)_properties.Table).Attributes)
			{
				_symbologyAttributeComboBox.Items.Add(attribute);
			}
			_symbologyAttributeComboBox.SelectedItem = _properties.SymbolAttribute;

			// Enumerate symbol links
			_symbolLinksDataGridView.AutoGenerateColumns = false;
			// Clears any existing symbol images before loading. Failures here are ignored.
			try
			{
			foreach (DataGridViewRow row in _symbolLinksDataGridView.Rows)
			{
				row.Cells[0].Value = null;
			}
			}
			catch (Exception)
			{
			}
			foreach (var symbolLink in _properties.SymbolLinks)
			{
				// Each link becomes a row with its bitmap and key, and its symbol is kept in Tag
				// for later re-rendering and for OK.
				int rowIndex = _symbolLinksDataGridView.Rows.Add(new Object[] { this.CreateCustomSymbol(symbolLink.Value), symbolLink.Key });
				_symbolLinksDataGridView.Rows[rowIndex].Tag = symbolLink.Value;
			}
            this.BringToFront();

		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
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
			this._okButton = new System.Windows.Forms.Button();
			this._symbolLinksDataGridView = new System.Windows.Forms.DataGridView();
			this._symbolColumn = new System.Windows.Forms.DataGridViewImageColumn();
			this._attributeValueColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label5 = new System.Windows.Forms.Label();
			this._symbologyAttributeComboBox = new System.Windows.Forms.ComboBox();
			this._cancelButton = new System.Windows.Forms.Button();
			this.groupBoxCustomFont = new System.Windows.Forms.GroupBox();
			this.buttonSelectFont = new System.Windows.Forms.Button();
			this.labelFontName = new System.Windows.Forms.Label();
			this._symbolThresholdNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this._defaultSymbol = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this._fontSizeNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.checkBoxUseCustomFont = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this._symbolLinksDataGridView)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.groupBoxCustomFont.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._symbolThresholdNumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._fontSizeNumericUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// _okButton
			// 
			this._okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._okButton.Location = new System.Drawing.Point(334, 453);
			this._okButton.Name = "_okButton";
			this._okButton.Size = new System.Drawing.Size(75, 23);
			this._okButton.TabIndex = 2;
			this._okButton.Text = "OK";
			this._okButton.UseVisualStyleBackColor = true;
			this._okButton.Click += new System.EventHandler(this._okButton_Click);
			// 
			// _symbolLinksDataGridView
			// 
			this._symbolLinksDataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._symbolLinksDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this._symbolLinksDataGridView.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
			this._symbolLinksDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this._symbolLinksDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._symbolColumn,
            this._attributeValueColumn});
			this._symbolLinksDataGridView.Location = new System.Drawing.Point(9, 46);
			this._symbolLinksDataGridView.MultiSelect = false;
			this._symbolLinksDataGridView.Name = "_symbolLinksDataGridView";
			this._symbolLinksDataGridView.Size = new System.Drawing.Size(462, 199);
			this._symbolLinksDataGridView.TabIndex = 3;
			this._symbolLinksDataGridView.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this._symbolLinksDataGridView_DataError);
			this._symbolLinksDataGridView.RowHeaderMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this._symbolLinksDataGridView_RowHeaderMouseDoubleClick);
			// 
			// _symbolColumn
			// 
			this._symbolColumn.DataPropertyName = "Value";
			this._symbolColumn.FillWeight = 32.48731F;
			this._symbolColumn.HeaderText = "Symbol";
			this._symbolColumn.Name = "_symbolColumn";
			this._symbolColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			// 
			// _attributeValueColumn
			// 
			this._attributeValueColumn.DataPropertyName = "Key";
			this._attributeValueColumn.FillWeight = 167.5127F;
			this._attributeValueColumn.HeaderText = "Attribute Value";
			this._attributeValueColumn.Name = "_attributeValueColumn";
			this._attributeValueColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this._symbologyAttributeComboBox);
			this.groupBox1.Controls.Add(this._symbolLinksDataGridView);
			this.groupBox1.Location = new System.Drawing.Point(15, 196);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(475, 251);
			this.groupBox1.TabIndex = 10;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Attribute Driven Symbols";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(6, 22);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(103, 13);
			this.label5.TabIndex = 11;
			this.label5.Text = "Symbology Attribute:";
			// 
			// _symbologyAttributeComboBox
			// 
			this._symbologyAttributeComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._symbologyAttributeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._symbologyAttributeComboBox.FormattingEnabled = true;
			this._symbologyAttributeComboBox.Location = new System.Drawing.Point(131, 19);
			this._symbologyAttributeComboBox.Name = "_symbologyAttributeComboBox";
			this._symbologyAttributeComboBox.Size = new System.Drawing.Size(338, 21);
			this._symbologyAttributeComboBox.TabIndex = 11;
			// 
			// _cancelButton
			// 
			this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._cancelButton.Location = new System.Drawing.Point(415, 453);
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.Size = new System.Drawing.Size(75, 23);
			this._cancelButton.TabIndex = 11;
			this._cancelButton.Text = "Cancel";
			this._cancelButton.UseVisualStyleBackColor = true;
			this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
			// 
			// groupBoxCustomFont
			// 
			this.groupBoxCustomFont.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBoxCustomFont.Controls.Add(this.buttonSelectFont);
			this.groupBoxCustomFont.Controls.Add(this.labelFontName);
			this.groupBoxCustomFont.Controls.Add(this._symbolThresholdNumericUpDown);
			this.groupBoxCustomFont.Controls.Add(this.label4);
			this.groupBoxCustomFont.Controls.Add(this._defaultSymbol);
			this.groupBoxCustomFont.Controls.Add(this.label3);
			this.groupBoxCustomFont.Controls.Add(this.label2);
			this.groupBoxCustomFont.Controls.Add(this._fontSizeNumericUpDown);
			this.groupBoxCustomFont.Controls.Add(this.label1);
			this.groupBoxCustomFont.Location = new System.Drawing.Point(11, 30);
			this.groupBoxCustomFont.Name = "groupBoxCustomFont";
			this.groupBoxCustomFont.Size = new System.Drawing.Size(475, 160);
			this.groupBoxCustomFont.TabIndex = 14;
			this.groupBoxCustomFont.TabStop = false;
			this.groupBoxCustomFont.Text = "Custom Font";
			// 
			// buttonSelectFont
			// 
			this.buttonSelectFont.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonSelectFont.Location = new System.Drawing.Point(357, 29);
			this.buttonSelectFont.Name = "buttonSelectFont";
			this.buttonSelectFont.Size = new System.Drawing.Size(112, 23);
			this.buttonSelectFont.TabIndex = 22;
			this.buttonSelectFont.Text = "Select Font ...";
			this.buttonSelectFont.UseVisualStyleBackColor = true;
			this.buttonSelectFont.Click += new System.EventHandler(this.buttonSelectFont_Click);
			// 
			// labelFontName
			// 
			this.labelFontName.AutoSize = true;
			this.labelFontName.Location = new System.Drawing.Point(132, 34);
			this.labelFontName.Name = "labelFontName";
			this.labelFontName.Size = new System.Drawing.Size(41, 13);
			this.labelFontName.TabIndex = 21;
			this.labelFontName.Text = "Default";
			// 
			// _symbolThresholdNumericUpDown
			// 
			this._symbolThresholdNumericUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._symbolThresholdNumericUpDown.Location = new System.Drawing.Point(135, 84);
			this._symbolThresholdNumericUpDown.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
			this._symbolThresholdNumericUpDown.Name = "_symbolThresholdNumericUpDown";
			this._symbolThresholdNumericUpDown.Size = new System.Drawing.Size(334, 20);
			this._symbolThresholdNumericUpDown.TabIndex = 20;
			// 
			// label4
			// 
			this.label4.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(10, 86);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(124, 13);
			this.label4.TabIndex = 19;
			this.label4.Text = "Symbol Threshold Scale:";
			// 
			// _defaultSymbol
			// 
			this._defaultSymbol.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._defaultSymbol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._defaultSymbol.FormattingEnabled = true;
			this._defaultSymbol.Location = new System.Drawing.Point(135, 110);
			this._defaultSymbol.Name = "_defaultSymbol";
			this._defaultSymbol.Size = new System.Drawing.Size(334, 21);
			this._defaultSymbol.TabIndex = 18;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(10, 113);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(81, 13);
			this.label3.TabIndex = 17;
			this.label3.Text = "Default Symbol:";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(10, 60);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(54, 13);
			this.label2.TabIndex = 16;
			this.label2.Text = "Font Size:";
			// 
			// _fontSizeNumericUpDown
			// 
			this._fontSizeNumericUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._fontSizeNumericUpDown.DecimalPlaces = 1;
			this._fontSizeNumericUpDown.Location = new System.Drawing.Point(135, 58);
			this._fontSizeNumericUpDown.Name = "_fontSizeNumericUpDown";
			this._fontSizeNumericUpDown.Size = new System.Drawing.Size(334, 20);
			this._fontSizeNumericUpDown.TabIndex = 15;
			this._fontSizeNumericUpDown.ValueChanged += new System.EventHandler(this._fontSizeNumericUpDown_ValueChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(10, 34);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(62, 13);
			this.label1.TabIndex = 14;
			this.label1.Text = "Font Name:";
			// 
			// checkBoxUseCustomFont
			// 
			this.checkBoxUseCustomFont.AutoSize = true;
			this.checkBoxUseCustomFont.Location = new System.Drawing.Point(15, 7);
			this.checkBoxUseCustomFont.Name = "checkBoxUseCustomFont";
			this.checkBoxUseCustomFont.Size = new System.Drawing.Size(107, 17);
			this.checkBoxUseCustomFont.TabIndex = 15;
			this.checkBoxUseCustomFont.Text = "Use Custom Font";
			this.checkBoxUseCustomFont.UseVisualStyleBackColor = true;
			this.checkBoxUseCustomFont.Click += new System.EventHandler(this.checkBoxUseCustomFont_Click);
			// 
			// SymbologyEditor
			// 
			this.AcceptButton = this._okButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this._cancelButton;
			this.ClientSize = new System.Drawing.Size(499, 484);
			this.Controls.Add(this.checkBoxUseCustomFont);
			this.Controls.Add(this.groupBoxCustomFont);
			this.Controls.Add(this._cancelButton);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this._okButton);
			this.Name = "SymbologyEditor";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Layer Symbols";
			this.Load += new System.EventHandler(this.SymbologyEditor_Load);
			((System.ComponentModel.ISupportInitialize)(this._symbolLinksDataGridView)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBoxCustomFont.ResumeLayout(false);
			this.groupBoxCustomFont.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._symbolThresholdNumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._fontSizeNumericUpDown)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button _okButton;
		/// <summary>
		/// Column 0 holds the rendered bitmap and column 1 holds the key text. The code addresses
		/// cells both by these positions and by column Index, so the column order matters.
		/// </summary>
		private System.Windows.Forms.DataGridView _symbolLinksDataGridView;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ComboBox _symbologyAttributeComboBox;
		private System.Windows.Forms.Button _cancelButton;
		private System.Windows.Forms.DataGridViewImageColumn _symbolColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn _attributeValueColumn;
		private System.Windows.Forms.GroupBox groupBoxCustomFont;
		private System.Windows.Forms.Button buttonSelectFont;
		private System.Windows.Forms.Label labelFontName;
		private System.Windows.Forms.NumericUpDown _symbolThresholdNumericUpDown;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox _defaultSymbol;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown _fontSizeNumericUpDown;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox checkBoxUseCustomFont;
	}
}
