/*
 * Keeps named image sets, each with its own temporary directory whose size is measured on every
 * read, plus a list that finds sets by name.
 */
using System;
using System.CodeDom;
using System.Collections;
using System.Collections.Generic;
using GARRALIA.Util;
using System.IO;

namespace GARRALIA.Project  {
	public class ImageList : List<ImageSet> {

		/// <summary>
		/// Matches the stored name with ordinal, case-sensitive equality, so "Roads" and "roads"
		/// count as different sets.
		/// </summary>
		public bool Contains(string imageSetName) {
			foreach (var imageSet in this)
				if (imageSet._name == imageSetName)
					return true;
			return false;
		}

	}

	public class ImageSet : IComparable {
		protected internal string _name;
		protected internal Boolean _isValid;
		private TempDir _tempDir = new TempDir();
		private Guid _instanceID = Guid.NewGuid();

		public Double MetersPerPixel = -1;

		public string Name {
			get {
				return _name;
			}
			set {
				_name = value;
			}
		}
		public String Path { get { return _tempDir.Path; } }

		public bool IsValid {
			get {
				return _isValid;
			}
			set {
				_isValid = value;
			}
		}
		public Int64 Size {
			get {
				return FileSystem.DirectorySize(_tempDir.Path);
			}
		}
		public void Perist() {
		}
		internal ImageSet() { }
		public ImageSet(string name) {
			_name = name;
		}
		/// <summary>
		/// Sorts by name, ignoring case. Two separate sets with the same name are ordered by their
		/// instance Guid strings, so only the same instance compares as 0. Any object that is not
		/// an ImageSet gives -1.
		/// </summary>
		public int CompareTo(Object obj) {
			if (!(obj is ImageSet))
				return -1;
			if (this._instanceID == ((ImageSet)obj)._instanceID)
				return 0;
			if (this.Name.Equals(((ImageSet)obj).Name, StringComparison.CurrentCultureIgnoreCase))
				return new CaseInsensitiveComparer().Compare(this._instanceID.ToString(), ((ImageSet)obj)._instanceID.ToString());
			return new CaseInsensitiveComparer().Compare(this.Name, ((ImageSet)obj).Name);
		}
	}

}
