using System;
using System.Collections.Generic;
using System.Xml;
using System.Collections;
using GARRALIA.GeoDb.Converter;

namespace GARRALIA.DataInterchange.Base {
    /// <summary>
    /// A collection of forms belonging to a table in a role.
    /// </summary>
    public class TableFormCollection : IPersistable, IEnumerable<string> {
        public const string XML_ELEMENT_NAME = "TableFormsLibrary";

        private TableRole _tableRole;
        private FormsLibrary _formsLibrary;
        private readonly List<string> _formNames = new List<string>();
        private string _defaultFormName;
        private readonly FormsLibraryChangedEventHandler _changeEventHandler;

        //Constructors
        public TableFormCollection(TableRole tableRole) {
            // A single handler instance is kept so it can later be unsubscribed from the library
            // event.
            _changeEventHandler = new FormsLibraryChangedEventHandler(RemoveNonExistantForms);
            _tableRole = tableRole;
        }

        /// <summary>
        /// Create another TableFormCollection identical to this one.
        /// </summary>
        /// <param name="newRole"></param>
        /// <returns></returns>
        internal TableFormCollection Clone(TableRole newRole) {
            TableFormCollection clone = new TableFormCollection(newRole);
            clone._formsLibrary = _formsLibrary;
            if (_formsLibrary != null) _formsLibrary.FormsLibraryChanged += clone._changeEventHandler;
            foreach (string s in _formNames) clone._formNames.Add(s);
            clone._defaultFormName = _defaultFormName;
            return clone;
        }

        /// <summary>
        /// Gets or sets the current FormsLibrary used by this collection.  The operation destructively removes
        /// any forms found in the current FormsLibrary if the library does not contain one with the same name.
        /// If FormsLibrary is set to null all forms are cleared.
        /// </summary>
        public FormsLibrary FormsLibrary {
            get { 
                if(_formsLibrary == null) return null;
                // Reports null when the library has been taken out of the TransferDef, even though
                // the field still holds it.
                if (!_tableRole.Table.Database.TransferDef.FormsLibraries.Contains(_formsLibrary.Name))
                    return null;
                else
                    return _formsLibrary;
            }
            set {
                if (_formsLibrary == value) return;
                // Unsubscribing from the old library keeps its text changes from pruning this
                // collection.
                if (_formsLibrary != null) _formsLibrary.FormsLibraryChanged -= _changeEventHandler;
                _formsLibrary = value;
                if (_formsLibrary == null) {
                    _formNames.Clear();
                    return;
                }
                _formsLibrary.FormsLibraryChanged += _changeEventHandler;
                // Forms that the new library lacks are removed, which also deletes their saved
                // XML.
                RemoveNonExistantForms();
            }
        }

        private void RemoveNonExistantForms() {
            List<string> remove = new List<string>();
            foreach (string fname in _formNames) {
                if (!_formsLibrary.Contains(fname))
                    remove.Add(fname);
            }
            foreach (string fname in remove)
                RemoveForm(fname);
        }

        /// <summary>
        /// Returns an array of unsigned integers to be used by midalia as a bitmask to determine which forms are enabled/disabled.
        /// </summary>
        public uint[] FormsMask {
            get {
                // An unset or removed library yields eight zero banks, so every form is disabled.
                if (this.FormsLibrary == null || !_tableRole.Table.Database.TransferDef.FormsLibraries.Contains(this.FormsLibrary.Name))
                    return new uint[8];
                else {
                    List<MidaLiaForm> forms = new List<MidaLiaForm>();
                    foreach (string s in _formNames)
                        forms.Add(_formsLibrary[s]);
                    return this._formsLibrary.GenerateFormsMask(forms.ToArray());
                }
            }
        }

        /// <summary>
        /// Return an array of strings with the names of all the forms enabled in this collection.
        /// </summary>
        public string[] EnabledForms { get { return _formNames.ToArray(); } }

        /// <summary>
        /// Add a form to this collection by name.
        /// </summary>
        /// <param name="name">Name of library in current FormsLibrary to add.</param>
        public void AddForm(string name) {
            // Names are not checked against the library here; an unknown name makes FormsMask
            // throw.
            if (Contains(name)) return;
            _formNames.Add(name);
        }

        /// <summary>
        /// Remove a form from this collection.  Causes an update of the saved settings.
        /// </summary>
        /// <param name="name">Name of form in library to add.</param>
        public void RemoveForm(string name) {
            if (!Contains(name)) return;
            _formNames.Remove(name);
            if (_defaultFormName == name)
                _defaultFormName = null;

            // The saved element names are uppercased; the form name and library name are compared
            // exactly.
            string buildXPath = string.Format("//{0}[@Name=\"{1}\"]/{2}[@Name='{3}']/{4}[@Name='{5}']/{6}[@Name=\"{7}\"]/Form[@Name=\"{8}\"]",
                Role.XML_ELEMENT_NAME, _tableRole.ParentRole.ParentRole.Name.ToUpper(),
                DatabaseRole.XML_ELEMENT_NAME, _tableRole.ParentRole.Database.Name.ToUpper(),
                TableRole.XML_ELEMENT_NAME, _tableRole.Table.Name.ToUpper(),
                TableFormCollection.XML_ELEMENT_NAME, _formsLibrary.Name,
                name);

            foreach (XmlNode n in _tableRole.ParentRole.ParentRole.TransferDef.SavedData.SelectNodes(buildXPath))
                n.ParentNode.RemoveChild(n);


            // Removes the older layout too, which was keyed by LibraryName and used names in their
            // original case.
            buildXPath = string.Format("//{0}[@Name=\"{1}\"]/{2}[@Name='{3}']/{4}[@Name='{5}']/{6}[@LibraryName=\"{7}\"]/Form[@Name=\"{8}\"]",
                Role.XML_ELEMENT_NAME, _tableRole.ParentRole.ParentRole.Name,
                DatabaseRole.XML_ELEMENT_NAME, _tableRole.ParentRole.Database.Name,
                TableRole.XML_ELEMENT_NAME, _tableRole.Table.Name,
                FormsLibrary.XML_ELEMENT_NAME, _formsLibrary.Name,
                name);

            foreach (XmlNode n in _tableRole.ParentRole.ParentRole.TransferDef.SavedData.SelectNodes(buildXPath))
                n.ParentNode.RemoveChild(n);
        }

        /// <summary>
        /// Determine whether or not a form is present in this collection by name.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool Contains(string name) {
            return _formNames.Contains(name);
        }

        /// <summary>
        /// Clear all forms from this collection.
        /// </summary>
        public void Clear() {
            _formNames.Clear();
        }

        /// <summary>
        /// Gets or Sets the default form to be used by Midalia.
        /// </summary>
        public string DefaultForm {
            get { return _defaultFormName; }
            set {
                if (value == null) {
                    _defaultFormName = null;
                    return;
                }
                // The default must already be an enabled form.
                if (!_formNames.Contains(value))
                    throw new ArgumentException("Form not in collection, cannot set to default.");
                _defaultFormName = value;
            }
        }

        /// <summary>
        /// Gets an index for the current default form to be used by MidaLia.  If no form is specified
        /// as default then the first one in this collection is chosen as the default.  If there are no
        /// forms in this collection then 0 is returned.
        /// </summary>
        public short DefaultFormIndex {
            get {
                // With no default set, the first enabled form is used, e.g. enabled forms at
                // indexes 5 and 9 give 5.
                if (Contains(_defaultFormName))
                    return _formsLibrary[_defaultFormName].Index;
                if (_formNames.Count == 0)
                    return 0;
                else
                    return _formsLibrary[_formNames[0]].Index;
            }
        }

        /// <summary>
        /// Get the number of forms in this collection.
        /// </summary>
        public int Count { get { return _formNames.Count; } }


        public XmlElement Save(XmlDocument document) {
            XmlElement result = document.CreateElement(TableFormCollection.XML_ELEMENT_NAME);
            // With no usable library an empty element is written, which Load then skips.
            if (FormsLibrary == null) return result;
            result.SetAttribute("Name", this.FormsLibrary.Name);
            foreach (string formName in _formNames) {
                XmlElement form = document.CreateElement("Form");
                result.AppendChild(form);
                form.SetAttribute("Name", formName);
                form.SetAttribute("IsDefault", (formName == _defaultFormName).ToString());
            }
            return result;
        }

        public void Load(XmlElement savedData) {
            string name = savedData.GetAttribute("Name");
            Clear();

            // Falls back to the older LibraryName attribute when Name is missing.
            if (name == null || name.Length == 0)
                name = savedData.GetAttribute("LibraryName");
            if (!_tableRole.Table.Database.TransferDef.FormsLibraries.Contains(name)) {
                return;
            }
            this.FormsLibrary = _tableRole.Table.Database.TransferDef.FormsLibraries[name];
            string formName;
            bool isDefault;
            foreach (XmlNode node in savedData.ChildNodes) {
                if (node is XmlElement) {
                    switch (node.Name) {
                        case "Form":
                            XmlElement formElement = (XmlElement)node;
                            formName = formElement.GetAttribute("Name");
                            // The older FormName attribute is accepted as well.
                            if (formName == null || formName.Length == 0)
                                formName = formElement.GetAttribute("FormName");
                            // Convert.ToBoolean throws on any text other than a boolean, so
                            // IsDefault is required.
                            isDefault = Convert.ToBoolean(formElement.GetAttribute("IsDefault"));
                            // Saved forms that the library no longer contains are dropped
                            // silently.
                            if (this.FormsLibrary.Contains(formName)) {
                                this.AddForm(formName);
                                if (isDefault)
                                    this.DefaultForm = formName;
                            }
                            break;
                    }
                }
            }
        }

        #region IEnumerable<string> Members

        public IEnumerator<string> GetEnumerator() {
            return _formNames.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator() {
            return _formNames.GetEnumerator();
        }

        #endregion
    }
}
