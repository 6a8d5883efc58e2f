using System;

namespace GARRALIA.DataInterchange.Base {
    /// <summary>
    /// A form identified by its library and its index within that library.
    /// </summary>
    public class MidaLiaForm {

        private FormsLibrary _library;
        private string _name;
        private short _index;

        /// <summary>
        /// Creates a structure to represent a midalia form to be used with the TableRoleForms class.
        /// </summary>
        /// <param name="library">The library this form belongs to.</param>
        /// <param name="name">The name of the form.</param>
        public MidaLiaForm(FormsLibrary library, string name, short index) {
            _library = library;
            _name = name;
            _index = index;
        }
        public string Name { get { return _name; } }
        public short Index { get { return _index; } }

        public FormsLibrary FormsLibrary { get { return _library; } }

        public override bool Equals(object obj) {
            if (obj == null) return false;
            if (!(obj is MidaLiaForm)) return false;
            // Equality compares the owning library and the index within that library.
            if (this.FormsLibrary != ((MidaLiaForm)obj).FormsLibrary) return false;
            if (this.Index != ((MidaLiaForm)obj).Index) return false;
            return true;
        }

        public override string ToString() {
            return _name;
        }

    }
}
