/*
 * Dialog that edits one symbol entry of a table: a key, a symbol code, and an optional custom
 * color and size. The caller sets the public fields before showing it. Load copies them into the
 * controls and fills the owner-drawn combo box, with font characters when _bUseCustomFont is set,
 * or with codes 0–9 for line and polygon layers. DrawItem previews each code as a character, a
 * line style or an ellipse, in the table's color or the custom one and at the chosen size. OK
 * validates the entry, writes it back into _key and _symbol, and closes with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using GARRALIA.DataInterchange.Base;
using GARRALIA.GeoDb;
using Point = System.Drawing.Point;

namespace GARRALIA.DataInterchangeUI.Editor.PropertyUIEditors
{
    public partial class frmSymbolProperties : Form
    {
        public string _key = "";
        /// <summary>
        /// Read by Load to seed the controls, and changed by the check boxes, the color button and
        /// OK. If OK fails validation, the fields it has already written stay changed.
        /// </summary>
        public TableSymbolProperties.Symbol _symbol; //out
        public TableRole _tablerole;
        public Font _font;
        public GeoDbTableType _geodbtabletype;
        public bool _bUseCustomFont = true;

        private SymbologyEditor.ComboBoxCharacterWrapper _comboboxcharacterwrapperFirst;

        public frmSymbolProperties()
        {
            InitializeComponent();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Each failed check returns without setting DialogResult, so the dialog stays open for
            // the user to correct the entry.
            if(textBoxKey.Text.Length == 0)
            {
                MessageBox.Show("Please enter a symbol key.", "Key Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if(comboBoxSymbol.SelectedItem == null && _bUseCustomFont)
            {
                MessageBox.Show("Please select a symbol.", "Symbol Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // wSize is copied only when custom size is checked; otherwise it keeps the value it
            // came in with.
            _symbol.bCustomSize = checkBoxCustomSize.Checked;
            if(_symbol.bCustomSize)
            {
                _symbol.wSize = (ushort)numericUpDownSize.Value;
            }
            _key = textBoxKey.Text;
            // Point layers without a custom font have an empty, disabled combo box, so they skip
            // the selection check and store code 0.
            if(_bUseCustomFont || IsLineLayer || IsPolygonLayer)
            {
                SymbologyEditor.ComboBoxCharacterWrapper comboboxcharacterwrapper = (SymbologyEditor.ComboBoxCharacterWrapper)comboBoxSymbol.SelectedItem;
                // Both a null item and a negative StoreValue count as no selection.
                if(comboboxcharacterwrapper == null || comboboxcharacterwrapper.StoreValue < 0)
                {
                    MessageBox.Show("Please select a symbol.", "Symbol Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                _symbol.wCode = comboboxcharacterwrapper.CharacterIndex;
            }
            else
            {
                _symbol.wCode = 0;
            }
            _symbol.bCustomColor = checkBoxCustomColor.Checked;
            DialogResult = DialogResult.OK; // Needed to return to calling dialog
        }

        /// <summary>
        /// Nothing to do here. The designer gives buttonCancel DialogResult.Cancel, so clicking it
        /// closes the modal dialog with Cancel. _key is left as Load found it, but changes already
        /// made by the check boxes and the color button stay in _symbol.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
        }

        private void checkBoxCustomColor_Click(object sender, EventArgs e)
        {
            // Stored at once so that buttonColor_Click, which reads _symbol.bCustomColor, can
            // start the color dialog from the stored color. The previews read the check box
            // itself.
            _symbol.bCustomColor = checkBoxCustomColor.Checked;
            buttonColor.Enabled = checkBoxCustomColor.Checked;
        }

        private void checkBoxCustomSize_Click(object sender, EventArgs e)
        {
            _symbol.bCustomSize = checkBoxCustomSize.Checked;
            numericUpDownSize.Enabled = checkBoxCustomSize.Checked;
        }

        /// <summary>
        /// Returns true if the type is one of the point layer types
        /// </summary>
        private bool IsPointLayer
        {
            get
            {
                if(_geodbtabletype == GeoDbTableType.Point ||
                    _geodbtabletype == GeoDbTableType.EventPoint ||
                    _geodbtabletype == GeoDbTableType.TextTablePoint ||
                    _geodbtabletype == GeoDbTableType.HyperlinkPoint)
                    return true;
                return false;
            }
        }
        /// <summary>
        /// Returns true if the type is one of the line layer types
        /// </summary>
        private bool IsLineLayer
        {
            get
            {
                if(_geodbtabletype == GeoDbTableType.Line ||
                    _geodbtabletype == GeoDbTableType.EventLine ||
                    _geodbtabletype == GeoDbTableType.TextTableLine ||
                    _geodbtabletype == GeoDbTableType.HyperlinkLine)
                    return true;
                return false;
            }
        }
        /// <summary>
        /// Returns true if the type is one of the polygon layer types
        /// </summary>
        private bool IsPolygonLayer
        {
            get
            {
                if(_geodbtabletype == GeoDbTableType.Polygon ||
                    _geodbtabletype == GeoDbTableType.EventPolygon ||
                    _geodbtabletype == GeoDbTableType.TextTablePolygon ||
                    _geodbtabletype == GeoDbTableType.HyperlinkPolygon)
                    return true;
                return false;
            }
        }

        private void frmSymbolProperties_Load(object sender, EventArgs e)
        {
            textBoxKey.Text = _key;
            checkBoxCustomColor.Checked = _symbol.bCustomColor;
            buttonColor.Enabled = checkBoxCustomColor.Checked;
            checkBoxCustomSize.Checked = _symbol.bCustomSize;
            // NumericUpDown rejects values below its designer Minimum of 1, so the incoming
            // _symbol.wSize must be at least 1.
            numericUpDownSize.Value = _symbol.wSize;
            numericUpDownSize.Enabled = checkBoxCustomSize.Checked;
            if(_bUseCustomFont || IsLineLayer || IsPolygonLayer)
            {
                labelSymbol.Enabled = true;
                comboBoxSymbol.Enabled = true;
            }
            else
            {
                labelSymbol.Enabled = false;
                comboBoxSymbol.Enabled = false;
            }
            // When _bUseCustomFont is set, _font must already be assigned, because the item height
            // is measured with it.
            AdjustSymbolComboBoxHeight(CreateGraphics());
            bool bSetFirst = true;
			
            if(_bUseCustomFont)
            {
                // Add all printable chars
                for(ushort i=0;i<256;i++)
                {
                    char cTemp = (char)i;
                    if(!char.IsControl(cTemp) && !char.IsWhiteSpace(cTemp))
                    {
                        SymbologyEditor.ComboBoxCharacterWrapper comboboxcharacterwrapper = new SymbologyEditor.ComboBoxCharacterWrapper(i);
                        if(bSetFirst)
                        {
                            _comboboxcharacterwrapperFirst = comboboxcharacterwrapper;
                            bSetFirst = false;
                        }
                        comboBoxSymbol.Items.Add(comboboxcharacterwrapper);
                    }
                }
                if(_font != null)
                {
                    comboBoxSymbol.Font = _font;
                }
            }
            else if(IsLineLayer || IsPolygonLayer)
            {
                // Here codes 0–9 are line styles. DrawCustomSymbol casts each one to
                // GeoDbLineStyle, and a value with no case in MidaLiaPen.Init is drawn with a
                // plain solid pen.
                for(int i=0;i<10;i++)
                {
                    SymbologyEditor.ComboBoxCharacterWrapper comboboxcharacterwrapper = new SymbologyEditor.ComboBoxCharacterWrapper((ushort)i);
                    if(bSetFirst)
                    {
                        _comboboxcharacterwrapperFirst = comboboxcharacterwrapper;
                        bSetFirst = false;
                    }
                    comboBoxSymbol.Items.Add(comboboxcharacterwrapper);
                }
            }
            // If no item equals the stored code, the freshly filled combo keeps no selection. OK
            // then asks for a symbol whenever the combo is in use.
            comboBoxSymbol.SelectedItem = (SymbologyEditor.ComboBoxCharacterWrapper)_symbol.wCode; // Calls .Equals()
            this.BringToFront();
        }

        private void buttonColor_Click(object sender, EventArgs e)
        {
            ColorDialog dlg = new ColorDialog();
            // The dialog opens on the stored color only when custom color is already on; otherwise
            // it starts at ColorDialog's default.
            if(_symbol.bCustomColor)
            {
                dlg.Color = _symbol.color;
            }
            if(dlg.ShowDialog() == DialogResult.OK)
            {
                _symbol.color = dlg.Color;

                AdjustSymbolComboBoxHeight(CreateGraphics());
                // Repainting makes every preview pick up the new color.
                comboBoxSymbol.Refresh();
            }
        }

        /// <summary>
        /// Sets the owner-drawn item height to fit the previews, then disposes the Graphics it is
        /// given. Callers pass a fresh CreateGraphics() and must not use it afterwards. With a
        /// custom font the height is the measured height of the alphabet plus 2 pixels. Line and
        /// point layers without a custom font keep the designer height of 15.
        /// </summary>
        private void AdjustSymbolComboBoxHeight(Graphics graphics)
        {
            if(_bUseCustomFont)
            {
                SizeF size;
                if(checkBoxCustomSize.Checked)
                {
                    int iTemp = (int)numericUpDownSize.Value;
                    if(!_bUseCustomFont)
                    {
                        iTemp *= 2;
                    }
                    Font font2 = new Font(_font.FontFamily, iTemp);
                    size = graphics.MeasureString("ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz", font2);
                }
                else
                {
                    size = graphics.MeasureString("ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz", _font);
                }
                comboBoxSymbol.ItemHeight = (int)size.Height + 2;
            }
            else if(IsPolygonLayer)
            {
                int iTemp;
                if(checkBoxCustomSize.Checked)
                {
                    iTemp = (int)numericUpDownSize.Value;
                    if(!_bUseCustomFont)
                    {
                        iTemp *= 2;
                    }
                }
                else
                {
                    iTemp = _tablerole.DisplayWidth * 2;
                }
                // For polygon layers the height is six pen widths. DisplayWidth 2 gives width 4
                // and height 24, while a custom size of 3 is doubled to 6 and gives 36.
                comboBoxSymbol.ItemHeight = iTemp * 6;
            }
            graphics.Dispose();
        }

        private void comboBoxSymbol_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Index is -1 when the combo paints its edit area with no selection, and nothing is
            // drawn then.
            if(e.Index >= 0)
            {
                SymbologyEditor.ComboBoxCharacterWrapper comboboxcharacterwrapper = (SymbologyEditor.ComboBoxCharacterWrapper)comboBoxSymbol.Items[e.Index];
                DrawCustomSymbol(e.Graphics, comboboxcharacterwrapper, e.Bounds);
            }
        }

        /// <summary>
        /// Draws on the Graphics it is given, which is the one from the DrawItem event args; the
        /// event owns it, so it is not disposed here.
        /// </summary>
        private void DrawCustomSymbol(Graphics graphics, SymbologyEditor.ComboBoxCharacterWrapper comboboxcharacterwrapper, System.Drawing.Rectangle rect)
        {
            // The code is the wrapper's CharacterIndex, or 0 when that is not positive. It is
            // drawn as a character when a custom font is used, and otherwise cast to
            // GeoDbLineStyle.
            int iCode = 0;
            if(comboboxcharacterwrapper.CharacterIndex > 0)
            {
                iCode = comboboxcharacterwrapper.CharacterIndex;
            }
            char cTemp = (char)iCode;
            string pszCode = cTemp.ToString();

            Color color;
            // Previews follow the check box rather than _symbol.bCustomColor; the check box click
            // keeps the two equal.
            if(checkBoxCustomColor.Checked)
            {
                color = _symbol.color;
            }
            else
            {
                color = _tablerole.DisplayColor;
            }
            bool bFilled = _tablerole.Filled;
            Color colorFill;
            if(bFilled)
            {
                colorFill = _tablerole.FillColor;
            }
            else
            {
                colorFill = new Color(); // avoids a warning
            }

            int iTemp = 0;

            // iTemp is the pen width or font size. Without a custom size it is twice DisplayWidth,
            // so DisplayWidth 3 gives 6, and a custom size of 3 for a line symbol also gives 6.
            if(checkBoxCustomSize.Checked)
            {
                iTemp = (int)numericUpDownSize.Value;
                if(!_bUseCustomFont) // This double the size of the line and polygon symbols (because of Pac ASCII export)
                {
                    iTemp *= 2;
                }
            }
            else
            {
                iTemp = _tablerole.DisplayWidth * 2;
            }
            Font fontLarge = null;

            // Set the font size and brush size
            Brush brush = null;
            if(_bUseCustomFont)
            {
                if(checkBoxCustomSize.Checked)
                {
                    // Only a custom size gets its own font of iTemp points in _font's family;
                    // otherwise _font is used as given.
                    fontLarge = new Font(_font.FontFamily, iTemp);
                }
                brush = new SolidBrush(color);
                // Draw the symbol itself
                graphics.CompositingQuality = CompositingQuality.HighQuality;
                graphics.InterpolationMode = InterpolationMode.HighQualityBilinear;
                graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                if(checkBoxCustomSize.Checked)
                {
                    graphics.DrawString(pszCode, fontLarge, brush, rect);
                }
                else
                {
                    graphics.DrawString(pszCode, _font, brush, rect);
                }
                if(fontLarge != null)
                {
                    fontLarge.Dispose();
                    fontLarge = null;
                }
            }
            else
            {
                // The brush fills the inside: the table's fill color when filled, the symbol color
                // for unfilled point layers, and none otherwise.
                if(bFilled)
                {
                    brush = new SolidBrush(colorFill);
                }
                else if(IsPointLayer)  // Needed for ALL Clears !!!
                {
                    brush = new SolidBrush(color);
                }
                else
                {
                    brush = null;
                }
                // Draw the symbol itself
                graphics.CompositingQuality = CompositingQuality.HighQuality;
                graphics.InterpolationMode = InterpolationMode.HighQualityBilinear;
                if(IsLineLayer)
                {
                    MidaLiaPen midaliapen = new MidaLiaPen();
                    if(bFilled)
                    {
                        midaliapen.Init(color, _tablerole.FillColor, iTemp, (GeoDbLineStyle)iCode);
                    }
                    else
                    {
                        midaliapen.Init(color, iTemp, (GeoDbLineStyle)iCode);
                    }
                    // The Bézier runs at mid-height from 10 pixels inside the left edge to 10
                    // pixels inside the right, with control points pulling it downward. For an
                    // 88×24 item at the origin the points are (10,12), (66,12), (44,18) and
                    // (78,12).
                    Point[] aPointTemp = new Point[4];
                    aPointTemp[0].X = rect.X + 10;
                    aPointTemp[0].Y = rect.Y + rect.Height/2;
                    aPointTemp[1].X = rect.X + rect.Width*3/4;
                    aPointTemp[1].Y = aPointTemp[0].Y;
                    aPointTemp[2].X = rect.X + rect.Width/2;
                    aPointTemp[2].Y = rect.Y + rect.Height*3/4;
                    aPointTemp[3].X = rect.X + rect.Width - 10;
                    aPointTemp[3].Y = aPointTemp[0].Y;
                    graphics.DrawBezier(midaliapen.Pen, aPointTemp[0], aPointTemp[1], aPointTemp[2], aPointTemp[3]);
                    // Pen2 exists only for the dashed-background style and is drawn over the main
                    // line.
                    if(midaliapen.Pen2 != null)
                    {
                        graphics.DrawBezier(midaliapen.Pen2, aPointTemp[0], aPointTemp[1], aPointTemp[2], aPointTemp[3]);
                    }
                    
                    midaliapen.Dispose();
                }
                else if(IsPolygonLayer)
                {
                    MidaLiaPen midaliapen = new MidaLiaPen();
                    midaliapen.Init(color, iTemp, (GeoDbLineStyle)iCode);  // With linestyle we can change to dashed

                    if(brush != null)
                    {
                        graphics.FillEllipse(brush, rect.X + 2, rect.Y + 2, rect.Width - 4, rect.Height - 4);
                    }
                    // The outline is inset by half the pen width so that the stroke stays inside
                    // the item. For an 88×24 item with iTemp 4, the ellipse is 84×16 and starts 2
                    // pixels right and 4 pixels down.
                    graphics.DrawEllipse(midaliapen.Pen, rect.X + iTemp/2, rect.Y + 2 + iTemp/2, rect.Width - iTemp, rect.Height - (4+iTemp));
                    if(midaliapen.Pen2 != null)
                    {
                        graphics.DrawEllipse(midaliapen.Pen2, rect.X + iTemp/2, rect.Y + 2 + iTemp/2, rect.Width - iTemp, rect.Height - (4+iTemp));
                    }

                    midaliapen.Dispose();
                }
                else
                {
                    // No other point types or line styles;  point codes are 0 or 1, i.e. clear, space (nothing) and solid "faux point".
                    Pen pen = new Pen(color, iTemp) ;  // The style for formatting the line
                    pen.DashStyle = DashStyle.Solid;
                    // The fill is inset 2 pixels, and the outline a further half pen width on each
                    // side, so the outline ellipse is 4+iTemp smaller than the item in both
                    // directions.
                    graphics.FillEllipse(brush, rect.X + 2, rect.Y + 2, rect.Width - 4, rect.Height - 4);
                    graphics.DrawEllipse(pen, rect.X + 2 + iTemp/2, rect.Y + 2 + iTemp/2, rect.Width - (4+iTemp), rect.Height - (4+iTemp));
                    pen.Dispose();
                }
            }
            if(fontLarge != null)
            {
                fontLarge.Dispose();
            }
            // Each branch that created a brush relies on this disposal.
            if(brush != null)
            {
                brush.Dispose();
            }
        }

        private void numericUpDownSize_ValueChanged(object sender, EventArgs e)
        {
            // Re-measures the item height for the new size and repaints, so the previews follow
            // the spinner as it changes.
            AdjustSymbolComboBoxHeight(CreateGraphics());
            comboBoxSymbol.Refresh();
        }
    }
}
