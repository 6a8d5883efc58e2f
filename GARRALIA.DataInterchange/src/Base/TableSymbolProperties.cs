/*
 * Holds one table's symbol-font settings plus a map from attribute values to symbol code, color
 * and size. It moves them to and from an XML element with Save and Load, writes them into the
 * geodatabase with CreateSymFile, and checks the chosen symbol attribute with Validate. Load
 * rebuilds SymbolLinks from scratch, but it only overwrites the scalar settings whose XML
 * attributes are present. CreateSymFile persists the table properties first and then adds one
 * symbol per link through a Symbology bound to the database's native pointer. Both XML directions
 * identify SymbolAttribute by name within the table passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using GARRALIA.GeoDb;
using GARRALIA.Maplib.Symbology;
using GARRALIA.Util.Validation;

namespace GARRALIA.DataInterchange.Base
{
    public class TableSymbolProperties : IPersistable, IValidate
    {
        public const string XML_ELEMENT_NAME = "SymbolProperties";

        /// <summary>
        /// Per-value symbol settings. color and wSize are stored and passed on whether or not their
        /// custom flags are set; the flags only travel alongside them.
        /// </summary>
        public struct Symbol
        {
            public ushort wCode;
            public bool bCustomColor;
            public Color color;
            public bool bCustomSize;
            public ushort wSize;
        }

        private ITable _table;

        public string FontName;

        /// <summary>
        /// Default 12. CreateSymFile truncates it to a ushort, so 12.9 is written as 12.
        /// </summary>
        public double FontSize = 12.0;

        public int CharSet;

        public int DefaultCharacterIndex;

        /// <summary>
        /// Default 40000; CreateSymFile casts it to uint for the table's symbol threshold.
        /// </summary>
        public int Threshold = 40000;

        public bool UseCustomSymbolFont = true;

        /// <summary>
        /// Keyed by the attribute value as a string, in the default string order. Keys must be
        /// unique, so adding a repeated value throws.
        /// </summary>
        public SortedList<string, Symbol> SymbolLinks = new SortedList<string, Symbol>();

        /// <summary>
        /// May be null: Save then omits the XML attribute, and CreateSymFile writes an empty symbol
        /// attribute name.
        /// </summary>
        public IAttribute SymbolAttribute;

        public TableSymbolProperties(ITable table)
        {
            _table = table;
        }

        public ITable Table
        {
            get
            {
                return _table;
            }
        }

        public XmlElement Save(XmlDocument document)
        {
            // Numbers are written with current-culture ToString and read back by Convert with the
            // current culture, so a round trip assumes the same culture on both sides.
            XmlElement xmlElement = document.CreateElement("SymbolProperties");
            // FileName is derived from FontName through FontFileName. Load has no case for it, so
            // on reload it is recomputed from FontName rather than read back.
            xmlElement.SetAttribute("FileName", FontFileName);
            xmlElement.SetAttribute("FontName", FontName);
            xmlElement.SetAttribute("FontSize", FontSize.ToString());
            xmlElement.SetAttribute("CharSet", CharSet.ToString());
            xmlElement.SetAttribute("DefaultCharacterIndex", DefaultCharacterIndex.ToString());
            xmlElement.SetAttribute("Threshold", Threshold.ToString());
            xmlElement.SetAttribute("UseCustomSymbolFont", UseCustomSymbolFont.ToString());
            if (SymbolAttribute != null)
            {
                xmlElement.SetAttribute("SymbolAttribute", SymbolAttribute.Name);
            }
            foreach (KeyValuePair<string, Symbol> symbolLink in SymbolLinks)
            {
                XmlElement linkElement = document.CreateElement("SymbolLink");
                linkElement.SetAttribute("AttributeValue", symbolLink.Key);
                linkElement.SetAttribute("Code", symbolLink.Value.wCode.ToString());
                linkElement.SetAttribute("CustomColor", symbolLink.Value.bCustomColor.ToString());
                // Color is written in HTML notation by ColorTranslator.ToHtml, which Load reverses
                // with FromHtml.
                linkElement.SetAttribute("Color", ColorTranslator.ToHtml(symbolLink.Value.color));
                linkElement.SetAttribute("CustomSize", symbolLink.Value.bCustomSize.ToString());
                linkElement.SetAttribute("Size", symbolLink.Value.wSize.ToString());
                xmlElement.AppendChild(linkElement);
            }
            return xmlElement;
        }

        public void Load(XmlElement savedData)
        {
            // Only the listed attribute names are read; any others, including FileName, are
            // ignored. A setting whose attribute is missing keeps its current value, such as the
            // field default on a new instance.
            foreach (XmlAttribute attribute in savedData.Attributes)
            {
                switch (attribute.Name)
                {
                    case "FontName":
                        FontName = attribute.Value;
                        break;
                    case "FontSize":
                        FontSize = Convert.ToDouble(attribute.Value);
                        break;
                    case "CharSet":
                        CharSet = Convert.ToInt32(attribute.Value);
                        break;
                    case "DefaultCharacterIndex":
                        DefaultCharacterIndex = Convert.ToInt32(attribute.Value);
                        break;
                    case "Threshold":
                        Threshold = Convert.ToInt32(attribute.Value);
                        break;
                    case "SymbolAttribute":
                        // If the saved name is not an attribute of this table, SymbolAttribute
                        // keeps its previous value (null on a new instance) instead of throwing.
                        if (_table.Attributes.Contains(attribute.Value))
                        {
                            SymbolAttribute = _table.Attributes[attribute.Value];
                        }
                        break;
                    case "UseCustomSymbolFont":
                        UseCustomSymbolFont = Convert.ToBoolean(attribute.Value);
                        break;
                }
            }
            // Links are cleared before reading, so the loaded list replaces the current one rather
            // than merging with it.
            SymbolLinks.Clear();
            foreach (XmlNode childNode in savedData.ChildNodes)
            {
                // Skips whitespace, comments and any element not named SymbolLink.
                if (!(childNode is XmlElement) || ((XmlElement)childNode).Name != "SymbolLink")
                {
                    continue;
                }
                Symbol value = default(Symbol);
                try
                {
                    // GetAttribute returns an empty string for a missing attribute, and
                    // Convert.ToUInt16 rejects both that and values above 65535. Either case falls
                    // back to the CharacterIndex attribute and then to 0; for example, <SymbolLink
                    // CharacterIndex="65"/> yields wCode 65.
                    string attribute2 = ((XmlElement)childNode).GetAttribute("Code");
                    value.wCode = Convert.ToUInt16(attribute2);
                }
                catch (Exception)
                {
                    try
                    {
                        string attribute3 = ((XmlElement)childNode).GetAttribute("CharacterIndex");
                        value.wCode = Convert.ToUInt16(attribute3);
                    }
                    catch (Exception)
                    {
                        value.wCode = 0;
                    }
                }
                try
                {
                    // A missing or unparsable flag becomes false; the same rule applies to
                    // CustomSize below.
                    string attribute4 = ((XmlElement)childNode).GetAttribute("CustomColor");
                    value.bCustomColor = Convert.ToBoolean(attribute4);
                }
                catch (Exception)
                {
                    value.bCustomColor = false;
                }
                try
                {
                    string attribute5 = ((XmlElement)childNode).GetAttribute("Color");
                    value.color = ColorTranslator.FromHtml(attribute5);
                }
                catch (Exception)
                {
                    value.color = default(Color);
                }
                try
                {
                    string attribute6 = ((XmlElement)childNode).GetAttribute("CustomSize");
                    value.bCustomSize = Convert.ToBoolean(attribute6);
                }
                catch (Exception)
                {
                    value.bCustomSize = false;
                }
                try
                {
                    string attribute7 = ((XmlElement)childNode).GetAttribute("Size");
                    value.wSize = Convert.ToUInt16(attribute7);
                }
                catch (Exception)
                {
                    // A missing or invalid size falls back to 1, not 0.
                    value.wSize = 1;
                }
                // A repeated AttributeValue makes SortedList.Add throw out of Load, leaving the
                // links read so far in place. A missing AttributeValue becomes an empty-string
                // key.
                SymbolLinks.Add(((XmlElement)childNode).GetAttribute("AttributeValue"), value);
            }
        }

        /// <summary>
        /// Writes these settings into the geodatabase for the named table: the table-level
        /// properties first, then one AddSymbol call per entry in SymbolLinks.
        /// </summary>
        public void CreateSymFile(DBase dbase, string strTableName)
        {
            _ = new LayerSymbols();
            Symbology symbology = new Symbology(dbase.NativePtr);
            Guid gdbVersion = default(Guid);
            TableProperties tableProperties = dbase.GetTableProperties(strTableName, gdbVersion);
            tableProperties.SymbolsEnabled = true;
            tableProperties.UseCustomSymbolFont = UseCustomSymbolFont;
            // A font file is looked up only for a non-empty font name; otherwise the table gets an
            // empty font file.
            if (FontName.Length > 0)
            {
                tableProperties.SymbolFontFile = LayerSymbols.GetFontFileName(FontName);
            }
            else
            {
                tableProperties.SymbolFontFile = "";
            }
            tableProperties.SymbolFaceName = FontName;
            tableProperties.SymbolFontSize = (ushort)FontSize;
            tableProperties.SymbolCharSet = CharSet;
            if (SymbolAttribute != null)
            {
                // The table properties take the attribute's CPName, not the Name that Save writes
                // to XML.
                tableProperties.SymbolAttribute = SymbolAttribute.CPName;
            }
            else
            {
                tableProperties.SymbolAttribute = "";
            }
            tableProperties.DefaultSymbolCode = (ushort)DefaultCharacterIndex;
            tableProperties.SymbolThreshold = (uint)Threshold;
            // The table properties are persisted before any symbols are added.
            tableProperties.Persist();
            foreach (KeyValuePair<string, Symbol> symbolLink in SymbolLinks)
            {
                Symbol value = symbolLink.Value;
                // ToOle turns the color into its OLE integer form, which AddSymbol takes as a
                // uint.
                uint customColor = (uint)ColorTranslator.ToOle(value.color);
                symbology.AddSymbol(strTableName, symbolLink.Key, value.wCode, value.bCustomColor, customColor, value.bCustomSize, value.wSize);
            }
        }

        public string FontFileName
        {
            get
            {
                // Null for a null or empty font name, so Save and callers get no file name in that
                // case.
                if (FontName == null || FontName.Length == 0)
                {
                    return null;
                }
                return LayerSymbols.GetFontFileName(FontName);
            }
        }

        /// <summary>
        /// Returns at most one failure: either the symbol attribute is not in the table, or it is
        /// not marked for export. When SymbolAttribute is null, the result has no failures.
        /// </summary>
        public ValidationResult Validate()
        {
            ValidationResult validationResult = new ValidationResult();
            if (SymbolAttribute != null)
            {
                if (!_table.Attributes.Contains(SymbolAttribute))
                {
                    validationResult.AddFailedMessage("Unexpected: symbol attribute '" + SymbolAttribute + "' not found in table.", "Symbol Attribute", this);
                }
                else if (!SymbolAttribute.Export)
                {
                    validationResult.AddFailedMessage("Symbol attribute '" + SymbolAttribute + "' set not to export. Please either turn off symbology or change this setting.", "Transfer Configuration", SymbolAttribute);
                }
            }
            return validationResult;
        }
    }
}
