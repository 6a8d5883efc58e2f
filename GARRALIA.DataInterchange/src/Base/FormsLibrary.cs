using System;
using System.Collections.Generic;
using System.Xml;
using System.Collections;
using GARRALIA.GeoDb.Converter;

namespace GARRALIA.DataInterchange.Base {
    /// <summary>
    /// Manages .wft text (format library) data. Also provides a list of all forms in this library.
    /// </summary>
    public class FormsLibrary : IPersistable, IEnumerable<MidaLiaForm> {
        public const string XML_ELEMENT_NAME = "FormsLibrary";
        private string _text = null;
        private string _name;
        internal event FormsLibraryChangedEventHandler FormsLibraryChanged;
        /// <summary>
        /// Eight 32-bit banks give one enable bit per form index from 0 to 255.
        /// </summary>
        private uint _inputFormsEnabled0Thru31;
        private uint _inputFormsEnabled32Thru63;
        private uint _inputFormsEnabled64Thru95;
        private uint _inputFormsEnabled96Thru127;
        private uint _inputFormsEnabled128Thru159;
        private uint _inputFormsEnabled160Thru191;
        private uint _inputFormsEnabled192Thru223;
        private uint _inputFormsEnabled224Thru255;
        
        /// <summary>
        /// Maps each form name to its position in the library text, which is the bit index in the
        /// mask.
        /// </summary>
        private readonly Dictionary<string, short> _forms = new Dictionary<string, short>();

        public FormsLibrary(string formsLibraryText) {
            Text = formsLibraryText;
        }

        /// <summary>
        /// Fullname of this library.
        /// </summary>
        public string Name {
            get { return _name; }
        }

        /// <summary>
        /// The full text of the format library.  Some libraries can be quite large, but unless you're going to parse them you
        /// need not concern yourself with a understanding of what this property is returning.
        /// </summary>
        public string Text {
            get { return _text; }
            set {
                // Assigning identical text does nothing and raises no change event.
                if (value == _text) return;
                _forms.Clear();
                _text = value;
                string[] lines = _text.Split('\n');

                // The counter advances for duplicate names as well, so indexes match form
                // positions in the text and the first occurrence keeps its index.
                short counter = 0;

                string fName;

                foreach (string line in lines) {
                    // The library name is the second tab-separated field of the header line.
                    if (line.StartsWith("Library Name:\t")) {
                        _name = line.Split('\t')[1].Trim();
                    }
                    else if (line.StartsWith("\tEnd Format")) {
                        // Parsing stops at the first format end marker, so forms listed after it
                        // are not indexed.
                        break;
                    }
                    else if(line.Split('\t').Length > 2) {
                        // Form lines have "Form:" in the second tab field and the name in the
                        // third, e.g. "\tForm:\tTrees" gives Trees.
                        if (line.Split('\t')[1] == "Form:") {
                            fName = line.Split('\t')[2];
                            if (_forms.ContainsKey(fName))
                                counter++;
                            else
                                _forms.Add(fName, counter++);

                        }
                    }
                }
                // Subscribers such as table form collections drop forms that the new text no
                // longer contains.
                if (FormsLibraryChanged != null)
                    FormsLibraryChanged();
            }
        }


        /// <summary>
        /// Returns midalia form by name.
        /// </summary>
        public MidaLiaForm this[string formName] {
            get {
                if (!Contains(formName))
                    throw new IndexOutOfRangeException("Form not found in library.");
                // A new form object is made on each call, so callers can't rely on reference
                // equality.
                return new MidaLiaForm(this, formName, _forms[formName]);

            }
        }

        /// <summary>
        /// A list of all the names of forms in this library.
        /// </summary>
        public string[] FormNames {
            get {
                List<string> result = new List<string>();
                foreach (var s in _forms.Keys)
                    result.Add(s);
                return result.ToArray();
            }
        }

        /// <summary>
        /// A list of all forms in this library
        /// </summary>
        public MidaLiaForm[] Forms {
            get {
                List<MidaLiaForm> result = new List<MidaLiaForm>();
                foreach (var kvp in _forms) {
                    result.Add(new MidaLiaForm(this, kvp.Key, kvp.Value));
                }
                return result.ToArray();
            }
        }

        /// <summary>
        /// Returns true if this library contains a specified form.
        /// </summary>
        /// <param name="formName">The to search for form in this library</param>
        /// <returns>True if form is found in this library</returns>
        public bool Contains(string formName) {
            return _forms.ContainsKey(formName);
        }

        /// <summary>
        /// Returns name of library.
        /// </summary>
        /// <returns>Name of library this object encapsulates.</returns>
        public override string ToString() {
            return _name;
        }


        #region Forms Controls Mask Calculation

        /// <summary>
        /// Generates a mask to be used by midalia to determine which forms are active/inactive.
        /// </summary>
        /// <param name="forms">The list of forms that should be enabled.</param>
        /// <returns>An array of unsigned integers used as bitmask to determine which forms are active or not.</returns>
        public uint[] GenerateFormsMask(MidaLiaForm[] forms) {
            // Every bank is cleared first so the mask reflects only the forms passed in.
            _inputFormsEnabled0Thru31 = _inputFormsEnabled32Thru63 =
                _inputFormsEnabled64Thru95 = _inputFormsEnabled96Thru127 =
                _inputFormsEnabled128Thru159 = _inputFormsEnabled160Thru191 =
                _inputFormsEnabled192Thru223 = _inputFormsEnabled224Thru255 = 0;

            // Set the forms enabled bit in the 256 bit bank depending on which form is in question
            foreach (MidaLiaForm frm in forms) {
                // Forms belonging to other libraries are ignored.
                if (frm.FormsLibrary == this) SetFormIsEnabled(frm.Index, true);
            }

            return (new uint[] { _inputFormsEnabled0Thru31, _inputFormsEnabled32Thru63, 
                 _inputFormsEnabled64Thru95, _inputFormsEnabled96Thru127, _inputFormsEnabled128Thru159,
                 _inputFormsEnabled160Thru191, _inputFormsEnabled192Thru223, _inputFormsEnabled224Thru255 });
        }
        private void SetFormIsEnabled(int index, bool isEnabled) {
            int bank = 0;
            // index / 32 picks the bank and the remainder the bit, e.g. index 70 sets bit 6 of the
            // 64-95 bank; indexes of 256 and above match no case and are dropped.
            switch (index / 32) {
                case 0:
                    bank = index;
                    if (isEnabled)
                        _inputFormsEnabled0Thru31 |= (uint)1 << bank;
                    else _inputFormsEnabled0Thru31 &= ~((uint)1 << bank);
                    break;
                case 1:
                    bank = index - 32;
                    if (isEnabled)
                        _inputFormsEnabled32Thru63 |= (uint)1 << bank;
                    else _inputFormsEnabled32Thru63 &= ~((uint)1 << bank);
                    break;
                case 2:
                    bank = index - 64;
                    if (isEnabled)
                        _inputFormsEnabled64Thru95 |= (uint)1 << bank;
                    else _inputFormsEnabled64Thru95 &= ~((uint)1 << bank);
                    break;
                case 3:
                    bank = index - 96;
                    if (isEnabled)
                        _inputFormsEnabled96Thru127 |= (uint)1 << bank;
                    else _inputFormsEnabled96Thru127 &= ~((uint)1 << bank);
                    break;
                case 4:
                    bank = index - 128;
                    if (isEnabled)
                        _inputFormsEnabled128Thru159 |= (uint)1 << bank;
                    else _inputFormsEnabled128Thru159 &= ~((uint)1 << bank);
                    break;
                case 5:
                    bank = index - 160;
                    if (isEnabled)
                        _inputFormsEnabled160Thru191 |= (uint)1 << bank;
                    else _inputFormsEnabled160Thru191 &= ~((uint)1 << bank);
                    break;
                case 6:
                    bank = index - 192;
                    if (isEnabled)
                        _inputFormsEnabled192Thru223 |= (uint)1 << bank;
                    else _inputFormsEnabled192Thru223 &= ~((uint)1 << bank);
                    break;
                case 7:
                    bank = index - 224;
                    if (isEnabled)
                        _inputFormsEnabled224Thru255 |= (uint)1 << bank;
                    else _inputFormsEnabled224Thru255 &= ~((uint)1 << bank);
                    break;
            }
        }
        #endregion

        public XmlElement Save(XmlDocument document) {
            XmlElement result = document.CreateElement(FormsLibrary.XML_ELEMENT_NAME);
            // Stored as base64 so tabs and newlines in the library text survive the XML.
            result.InnerText = CustomConversions.StringToBase64String(_text);
            return result;
        }

        public void Load(XmlElement savedData) {
            throw new NotSupportedException("The method or operation is not implemented.");
        }

        #region IEnumerable<MidaLiaForm> Members

        public IEnumerator<MidaLiaForm> GetEnumerator() {
            return ((IEnumerable<MidaLiaForm>)this.Forms).GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator() {
            return this.Forms.GetEnumerator();
        }

        #endregion
    }
}
