using System.Xml;

namespace GARRALIA.DataInterchange.Base {
	
	/// <summary>
	/// Configuration values for the external attachments feature.
	/// </summary>
	public class AttachmentConfiguration : IPersistable {
		
		/// <summary>
		/// Defines appropriate element name when save/load routines are used.
		/// </summary>
		public const string XML_ELEMENT_NAME = "AttachmentConfig";
		
		/// <summary>
		/// All fields start empty so Save never writes a null attribute value from a fresh
		/// instance.
		/// </summary>
		private string _rootFileSystemFolder="";

		private string _blobAttribute="";
		
		private string _fileNameAttribute="";
		
		private string _fileExtensionAttribute="";
		
		private string _filePathAttribute="";

		/// <summary>
		/// Default constructor.
		/// </summary>
		public AttachmentConfiguration() {}

		//Implements IPersistable.Save
		public XmlElement Save(XmlDocument document) {
			// Attribute order here does not matter to Load, which looks up each attribute by name.
			XmlElement savedData = document.CreateElement(XML_ELEMENT_NAME);
			
			savedData.SetAttribute("FileNameAttribute", this.FileNameAttribute);
			savedData.SetAttribute("FileExtensionAttribute", this.FileExtensionAttribute);
			savedData.SetAttribute("RootFileSystemFolder", this.RootFileSystemFolder);
			savedData.SetAttribute("BlobAttribute", this.BlobAttribute);
			savedData.SetAttribute("FilePathAttribute", this.FilePathAttribute);
			return savedData;
		}
		
		//Implements IPersistable.Load
		public void Load(XmlElement savedData) {
			// GetAttribute returns an empty string for a missing attribute, so a partial element
			// leaves those fields empty rather than null.
			this.FileNameAttribute = savedData.GetAttribute("FileNameAttribute");
			this.FileExtensionAttribute = savedData.GetAttribute("FileExtensionAttribute");
			// Load writes every field, replacing any earlier value even when the attribute is
			// absent.
			this.RootFileSystemFolder = savedData.GetAttribute("RootFileSystemFolder");
			this.BlobAttribute = savedData.GetAttribute("BlobAttribute");
			this.FilePathAttribute = savedData.GetAttribute("FilePathAttribute");
		}
		
		/// <summary>
		/// The file system location where cached files will appear.
		/// </summary>
		public string RootFileSystemFolder {
			get { return _rootFileSystemFolder; }
			set { _rootFileSystemFolder = value; }
		}
		
		/// <summary>
		/// The BLOB attribute where the attachment file name is stored.
		/// </summary>
		public string BlobAttribute  {
			get { return _blobAttribute; }
			set { _blobAttribute = value; }
		}
		
		/// <summary>
		/// The normalized attribute where the attachment file name is stored.
		/// </summary>
		public string FileNameAttribute  {
			get { return _fileNameAttribute; }
			set { _fileNameAttribute = value; }
		}

		/// <summary>
		/// The normalized attribute where the attachment file extension is stored.
		/// </summary>
		public string FileExtensionAttribute  {
			get { return _fileExtensionAttribute; }
			set { _fileExtensionAttribute = value; }
		}

		/// <summary>
		/// The normalized attribute where the attachment file path is stored.
		/// </summary>
		public string FilePathAttribute {
			get { return _filePathAttribute; }
			set { _filePathAttribute = value; }
		}
		
	} // End class AttachmentConfiguration
	
} // End namespace GARRALIA.DataInterchange.Base
