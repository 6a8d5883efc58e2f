using System;
using System.Collections.Generic;
using System.Collections;
using GARRALIA.Util.Validation;
using GARRALIA.GeoDb.Converter;
using System.Xml;

namespace GARRALIA.DataInterchange.Base {
    /// <summary>
    /// Forms libraries of one TransferDef; names are unique when compared case-insensitively in the
    /// current culture.
    /// </summary>
    public class FormsLibraryCollection : IEnumerable<FormsLibrary> {
        protected TransferDef _transferDef;
        protected List<FormsLibrary> _formsLibraries = new List<FormsLibrary>();

        public FormsLibraryCollection(TransferDef transferDef) {
            _transferDef = transferDef;
        }

        public TransferDef TransferDef { get { return _transferDef; } }

        /// <summary>
        /// Throws KeyNotFoundException rather than returning null when the name is absent.
        /// </summary>
        public FormsLibrary this[string formsLibraryName] {
            get {
                foreach (FormsLibrary flib in _formsLibraries) {
                    if (flib.Name.Equals(formsLibraryName, StringComparison.CurrentCultureIgnoreCase))
                        return flib;
                }
                throw new KeyNotFoundException("No library found by name: " + formsLibraryName);
            }
        }
        public FormsLibrary this[int index] {
            get {
                return _formsLibraries[index];
            }
        }
        /// <summary>
        /// A null name is reported as absent instead of throwing.
        /// </summary>
        public bool Contains(string formsLibraryName) {
            if (formsLibraryName == null) return false;
            foreach (FormsLibrary flib in _formsLibraries) {
                if (flib.Name.Equals(formsLibraryName, StringComparison.CurrentCultureIgnoreCase))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Clears this library collection of all members.  Used by Role when loading from XML.
        /// </summary>
        internal void Clear() {
            _formsLibraries.Clear();
        }

        /// <summary>
        /// Adds a forms library.  Adding a library <i>does not</i> cause an update of saved settings.  Forms libraries
        /// are stored in the TransferDefs savedData and are added when the TransferDef object saves itself.  TransferDef.Save 
        /// should be called immediately after calling this method.
        /// </summary>
        /// <param name="library">Library to add.</param>
        public void Add(FormsLibrary library) {
            // Duplicates are rejected by a case-insensitive name check, so "Lib" and "LIB" cannot
            // both be added.
            if (Contains(library.Name))
                throw new ArgumentOutOfRangeException("A library of this name is already in this forms library collection.");
            _formsLibraries.Add(library);
        }

        /// <summary>
        /// Removes a library. Also removes all references to that library in table defintions
        /// </summary>
        /// <param name="library">Library to remove.</param>
        public void Remove(FormsLibrary library) {
            Remove(library.Name);
        }

        /// <summary>
        /// Removes a library by name. Also removes all references to that library in table defintions
        /// </summary>
        /// <param name="libraryName">Name of library to remove.</param>
        public void Remove(string formsLibraryName) {
            if (!Contains(formsLibraryName))
                throw new ArgumentException("Library not found in this collection.");


            // Fetched before the saved XML is edited so that table roles can still be compared
            // against this exact instance afterwards.
            FormsLibrary flToRemove = this[formsLibraryName];

            if (_transferDef != null) {
                if (_transferDef.SavedData != null) {
                    foreach (XmlNode node in _transferDef.SavedData.SelectNodes(FormsLibrary.XML_ELEMENT_NAME)) {
                        if (node is XmlElement) {
                            // Saved libraries hold base64 text, so each one is decoded and parsed
                            // only to read its name; this comparison is case-insensitive.
                            FormsLibrary fl = new FormsLibrary(CustomConversions.Base64StringToString(node.InnerText));
                            if (fl.Name.Equals(formsLibraryName, StringComparison.CurrentCultureIgnoreCase)) {
                                node.ParentNode.RemoveChild(node);
                            }
                        }
                    }

                    // Also removes per-table library references nested under Role/Database/Table
                    // in the saved data.
                    string buildXPath = string.Format("{0}/{1}/{2}/{3}[@Name=\"{4}\"]",
                        Role.XML_ELEMENT_NAME,
                        DatabaseRole.XML_ELEMENT_NAME,
                        TableRole.XML_ELEMENT_NAME,
                        FormsLibrary.XML_ELEMENT_NAME,
                        flToRemove.Name);

                    foreach (XmlNode node in _transferDef.SavedData.SelectNodes(buildXPath))
                        node.ParentNode.RemoveChild(node);
                }

                // Any table role pointing at this instance is detached, which clears its enabled
                // forms.
                foreach(Role role in _transferDef.Roles) {
                    foreach(DatabaseRole dbrole in role) {
                        foreach(TableRole tabrole in dbrole) {
                            if(tabrole.Forms.FormsLibrary == flToRemove) {
                                tabrole.Forms.FormsLibrary = null;
                            }
                        }
                    }
                }
            }

            _formsLibraries.Remove(flToRemove);
        }

        /// <summary>
        /// Replaces the library currently found in the collection with the same name as newLibrary with new library, 
        /// and points the table definitions using the old library to it.  If no library with a matching name is found
        /// the method will throw an ArgumentException.
        /// </summary>
        /// <param name="newLibrary">New library to replace the old library with.</param>
        public void Replace(FormsLibrary newLibrary) {
            Replace(newLibrary, newLibrary.Name);
        }

        /// <summary>
        /// Replaces a library with another and points the table definitions using it to the new one.  If the library specified in oldLibraryName 
        /// is not found in collection, the method will throw an ArgumentException
        /// </summary>
        /// <param name="newLibrary">New library to take the place of the old one.</param>
        /// <param name="oldLibraryName">Name of library to replace</param>
        public void Replace(FormsLibrary newLibrary, string oldLibraryName) {
            if (!Contains(oldLibraryName))
                throw new ArgumentException("Old library not found in library collection.");

            FormsLibrary oldLibrary = this[oldLibraryName];
            // The new library is added even if its name clashes with another entry, because Add's
            // duplicate check is skipped.
            _formsLibraries.Remove(oldLibrary);
            _formsLibraries.Add(newLibrary);

            // References are matched by instance, so only table roles that held the old object are
            // repointed.
            foreach (Role role in _transferDef.Roles) {
                foreach (DatabaseRole dbrole in role) {
                    foreach (TableRole tabrole in dbrole) {
                        if (tabrole.Forms.FormsLibrary == oldLibrary)
                            tabrole.Forms.FormsLibrary = newLibrary;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the number of libraries in this collection.
        /// </summary>
        public int Count { get { return _formsLibraries.Count; } }

        /// <summary>
        /// Returns an array of strings representing the names of the libraries in this collection.
        /// </summary>
        public string[] FormsLibraryNames {
            get {
                List<string> names = new List<string>();
                foreach (FormsLibrary library in _formsLibraries)
                    names.Add(library.Name);
                return names.ToArray();
            }
        }

        public FormsLibrary[] Libraries {
            get { return _formsLibraries.ToArray(); }
        }

        #region IEnumerable<FormsLibrary> Members

        public IEnumerator<FormsLibrary> GetEnumerator() {
            return _formsLibraries.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator() {
            return _formsLibraries.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Returns a copy so callers can't change the collection.
        /// </summary>
        public FormsLibrary[] ToArray() {
            List<FormsLibrary> libs = new List<FormsLibrary>();
            foreach (FormsLibrary lib in _formsLibraries)
                libs.Add(lib);
            return libs.ToArray();
        }
    }
}
