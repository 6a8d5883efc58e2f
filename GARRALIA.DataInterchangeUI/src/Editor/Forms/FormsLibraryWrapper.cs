/*
 * Wraps a serialized forms library so an editor property grid can show and change it, keeping a
 * formats object loaded from a temporary .sfb file as the working copy. The constructor writes the
 * library text to that file, reads it into the formats object, and then pads and reorders every
 * format so that each one holds the same form labels in the same order. Form operations act on
 * every format at one index, and the Forms list reads only the first format, so this alignment has
 * to hold. Each change made through the property handlers or the form methods ends in Persist,
 * which writes the formats object back to the file and copies the file's text into
 * FormsLibrary.Text.
 */
#region Using Directives

using C = FenraVio;

using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;

using GARRALIA.DataInterchange.Base;
using GARRALIA.DataInterchangeUI.Editor.PropertyWrappers;
using GARRALIA.DataInterchangeUI.Editor.Forms;

#endregion // using directives

namespace GARRALIA.DataInterchangeUI.Editor.Forms
{
	internal class FormsLibraryWrapper : RuntimePropertyWrapper, IInsertFormComponentTarget, ITreeViewUpdater, GARRALIA.Util.Validation.IValidate
	{
		#region Static Methods
		/// <summary>
		/// Builds a new library text by writing a fresh formats object that holds one QVGA portrait
		/// format to a uniquely named temp file, then reading that file back as a string for the
		/// FormsLibrary constructor.
		/// </summary>
		public static FormsLibrary CreateNewFormsLibrary(string name)
		{
			// Create and load a new Customizable Data Forms Library.
			C.Formats f = new C.Formats();
			f.LibraryName = name;
			f.Add(C.FORMAT_TYPE.FORMAT_QVGA_PORTRAIT);

			// Write the forms library stream to a file.
			GARRALIA.Util.TempDir tempDir = new GARRALIA.Util.TempDir();
			// A new GUID is appended so repeated calls do not write over each other's file.
			string path = tempDir + Guid.NewGuid().ToString();
			f.WriteFile(path);

			// Grab the forms library in raw data form.
			string formsLibraryText = File.ReadAllText(path);

			tempDir.Persist();

			// Create and load a new forms library object.
			return new FormsLibrary(formsLibraryText);
		}
		#endregion // Static Methods

		#region Attributes and Accessors		
		/// <summary>
		/// Temp directory named after the library; Path places the working .sfb file inside it.
		/// </summary>
		private readonly GARRALIA.Util.TempDir _tempDir;
		/// <summary>
		/// Holds the serialized text; Persist overwrites its Text after each saved change.
		/// </summary>
		public readonly FormsLibrary FormsLibrary;
		public readonly IEditorContainer Editor;

        /// <summary>
        /// Working copy that every read and edit goes through; it is reloaded from disk only in the
        /// constructor.
        /// </summary>
        internal readonly C.IFormats _formats;

        private readonly bool _inConstructor;

		/// <summary>
		/// The property grid's property names below are also the switch keys in ProcessGetValue and
		/// ProcessSetValue, so each string must match its case exactly.
		/// </summary>
		private const string NAME = "Name";

		private const string HAS_QVGA_PORTRAIT = "QVGA Portrait";
		private const string HAS_QVGA_LANDSCAPE = "QVGA Landscape";
        private const string HAS_TABLET_PORTRAIT = "Tablet Portrait";
        private const string HAS_TABLET_LANDSCAPE = "Tablet Landscape";
        private const string HAS_VGA_PORTRAIT = "VGA Portrait";
        private const string HAS_VGA_LANDSCAPE = "VGA Landscape";
		#endregion // Attributes and Accessors

        /// <summary>
        /// Order matters here: the temp directory must exist before the text is written to Path,
        /// and the file must be written before ReadFile loads it.
        /// </summary>
        public FormsLibraryWrapper(FormsLibrary formLibrary, IEditorContainer editor)
            : base()
        {
            _inConstructor = true;

            // Prepare references to the wrapped data.
			this.FormsLibrary = formLibrary;
            this.Editor = editor;

            // 
            // Set up the formats object/forms library file on disk.
            //
            // Set up the temp dir to ensure that the forms library file resides at an appropriate path.
			_tempDir = new GARRALIA.Util.TempDir(FormsLibrary.Name);
            // Path is built from _tempDir, so it can only be used after _tempDir has been assigned
            // on the line above.
            File.WriteAllText(Path, FormsLibrary.Text);

			// Load the forms library into the CDF formats object.
            try
            {
                _formats = new C.Formats();
                _formats.ReadAll = true;
                // ReadAll is set before ReadFile is called; any failure during loading is rethrown
                // below as InvalidDataException, with the original error kept as the inner
                // exception.
                _formats.ReadFile(Path);
            }
            catch (Exception ore)
            {
                throw new System.IO.InvalidDataException("The forms library " + this.FormsLibrary.Name + " is corrupt and could not be loaded.  Please check the event log to get the content of the SFB.", ore);
            }

            //
            // Ensure that there are an identical number of forms in each format, re-ordering them to likenesses
            // now.
            //
            if (_formats.Count > 1)
            {
            
                // Assemble a list of all of the forms in every format and ensure that every format include this
                // form.
                List<string> labelsRequired = new List<string>();
            
                // Labels are collected in order of first appearance, scanning format 0 first, so
                // format 0's order becomes the target order and labels found only in later formats
                // go after it.
                for (short si = 0; si < _formats.Count; si++)
                {
                    C.Format format = _formats[si];

                    for (short sj = 0; sj < format.DynamicInputForms.Count; sj++)
                    {
                        C.DynamicInputForm dif = format.DynamicInputForms[sj];

                        if (!labelsRequired.Contains(dif.Label))
                        {
                            labelsRequired.Add(dif.Label);
                        }
                    }
                }

                // Ensure that each format includes all of the required labels.
                for (short si = 0; si < _formats.Count; si++)
                {
                    // For each format, labels are placed one position at a time, so positions
                    // 0..sj-1 already hold the earlier required labels when label sj is looked up.
                    for (short sj = 0; sj < labelsRequired.Count; sj++)
                    {
                        string labelRequired = labelsRequired[sj];
                        C.Format format = _formats[si];

                        short labelIndex = -1;

                        // If the label is missing, a new form is appended and given the label; the
                        // loop then searches again and finds it at the end, so it runs at most
                        // twice.
                        while (labelIndex == -1)
                        {
                            // Examine the current position of a similar form, if there is one.
                            for (short sk = 0; sk < format.DynamicInputForms.Count; sk++)
                            {
                                if (format.DynamicInputForms[sk].Label == labelRequired)
                                {
                                    labelIndex = sk;
                                    break;
                                }
                            }

                            // If there's no form, create one.
                            if (labelIndex < 0)
                            {
                                C.DynamicInputForm newIf = format.DynamicInputForms.Add();
                                newIf.Label = labelRequired;
                            }
                        }

                        // Now, move the form to the requested position.

                        short deltaIndex = (short)(sj - labelIndex);

                        // The form is shifted one slot per call, and the index passed each step
                        // follows its current position. Example: required [A,B,C], format holds
                        // [C,A]. A is at 1, delta -1, MoveUp(1) gives [A,C]. B is missing and is
                        // appended at 2, delta -1, MoveUp(2) gives [A,B,C]. C is then at 2, delta
                        // 0.
                        for (int sk = 0; sk < Math.Abs(deltaIndex); sk++)
                        {
                            if (deltaIndex > 0)
                            {
                                format.DynamicInputForms.MoveBack((short)(labelIndex + sk));
                            }
                            else if (deltaIndex < 0)
                            {
                                format.DynamicInputForms.MoveUp((short)(labelIndex - sk));
                            }
                        }
                    }
                }
            }



            //
            // SET UP THE "FORMS LIBRARY" LEVEL PROPERTIES
            //

            this.GetValue += new PropertyDefEventHandler(ProcessGetValue);
            // Both handlers route property grid reads and writes by property name to the
            // Has*Format properties and the name logic below.
            this.SetValue += new PropertyDefEventHandler(ProcessSetValue);

            this.DefaultProperty = NAME;

            // Forms Library: Name (string, R/W)
            PropertyDef libraryNamePropertyDef = new PropertyDef(NAME, typeof(string), "Display", "The name of the forms library", this.FormsLibrary.Name);
            // The default value is the library name at construction; the getter always reports
            // FormsLibrary.Name.
            this.Properties.Add(libraryNamePropertyDef);

            // Forms Library: Format QVGA Landscape (bool, R/W)
            libraryNamePropertyDef = new PropertyDef(HAS_QVGA_LANDSCAPE, typeof(bool), "Formats", "", false);
            // These six flags start with a default of false, but their displayed values come from
            // UsedFormats through ProcessGetValue.
            this.Properties.Add(libraryNamePropertyDef);

            // Forms Library: Format QVGA Portrait (bool, R/W)
            libraryNamePropertyDef = new PropertyDef(HAS_QVGA_PORTRAIT, typeof(bool), "Formats", "", false);
            this.Properties.Add(libraryNamePropertyDef);

            // Forms Library: Format Tablet Landscape (bool, R/W)
            libraryNamePropertyDef = new PropertyDef(HAS_TABLET_LANDSCAPE, typeof(bool), "Formats", "", false);
            this.Properties.Add(libraryNamePropertyDef);

            // Forms Library: Format Tablet Portrait (bool, R/W)
            libraryNamePropertyDef = new PropertyDef(HAS_TABLET_PORTRAIT, typeof(bool), "Formats", "", false);
            this.Properties.Add(libraryNamePropertyDef);

            // Forms Library: Format VGA Landscape (bool, R/W)
            libraryNamePropertyDef = new PropertyDef(HAS_VGA_LANDSCAPE, typeof(bool), "Formats", "", false);
            this.Properties.Add(libraryNamePropertyDef);

            // Forms Library: Format VGA Portrait (bool, R/W)
            libraryNamePropertyDef = new PropertyDef(HAS_VGA_PORTRAIT, typeof(bool), "Formats", "", false);
            this.Properties.Add(libraryNamePropertyDef);

            _inConstructor = false;
        }

        #region Path
        private string Path
        {
            get
            {
                // The file name comes from FormsLibrary.Name plus ".sfb" inside the temp
                // directory, so the constructor and Persist use the same file.
                return System.IO.Path.Combine(_tempDir.Path, this.FormsLibrary.Name + ".sfb");
            }
        }
        #endregion // Path

        #region Formats

        #region QVGA Portrait
        /// <summary>
        /// True when any loaded format has this type. The setter adds or removes the format only
        /// when that changes the state, and it does not persist; ProcessSetValue persists
        /// afterwards. The other five format properties follow the same pattern.
        /// </summary>
        public bool HasQvgaPortraitFormat
        {
            get
            {
                return this.UsedFormats.Contains(C.FORMAT_TYPE.FORMAT_QVGA_PORTRAIT);
            }

            set
            {
                if (value && this.UnusedFormats.Contains(C.FORMAT_TYPE.FORMAT_QVGA_PORTRAIT))
                {
                    this.AddFormat(C.FORMAT_TYPE.FORMAT_QVGA_PORTRAIT);
                }
                else if (!value && this.UsedFormats.Contains(C.FORMAT_TYPE.FORMAT_QVGA_PORTRAIT))
                {
                    this.RemoveFormat(C.FORMAT_TYPE.FORMAT_QVGA_PORTRAIT);
                }
            }
        }
        #endregion // QVGA Portrait

        #region QVGA Landscape
        public bool HasQvgaLandscapeFormat
        {
            get
            {
                return this.UsedFormats.Contains(C.FORMAT_TYPE.FORMAT_QVGA_LANDSCAPE);
            }

            set
            {
                if (value && this.UnusedFormats.Contains(C.FORMAT_TYPE.FORMAT_QVGA_LANDSCAPE))
                {
                    this.AddFormat(C.FORMAT_TYPE.FORMAT_QVGA_LANDSCAPE);
                }
                else if (!value && this.UsedFormats.Contains(C.FORMAT_TYPE.FORMAT_QVGA_LANDSCAPE))
                {
                    this.RemoveFormat(C.FORMAT_TYPE.FORMAT_QVGA_LANDSCAPE);
                }
            }
        }
        #endregion // QVGA Landscape

        #region Tablet Portrait
        public bool HasTabletPortraitFormat
        {
            get
            {
                return this.UsedFormats.Contains(C.FORMAT_TYPE.FORMAT_TABLET_PORTRAIT);
            }

            set
            {
                if (value && this.UnusedFormats.Contains(C.FORMAT_TYPE.FORMAT_TABLET_PORTRAIT))
                {
                    this.AddFormat(C.FORMAT_TYPE.FORMAT_TABLET_PORTRAIT);
                }
                else if (!value && this.UsedFormats.Contains(C.FORMAT_TYPE.FORMAT_TABLET_PORTRAIT))
                {
                    this.RemoveFormat(C.FORMAT_TYPE.FORMAT_TABLET_PORTRAIT);
                }
            }
        }
        #endregion // Tablet Portrait

        #region Tablet Landscape
        public bool HasTabletLandscapeFormat
        {
            get
            {
                return this.UsedFormats.Contains(C.FORMAT_TYPE.FORMAT_TABLET_LANDSCAPE);
            }

            set
            {
                if (value && this.UnusedFormats.Contains(C.FORMAT_TYPE.FORMAT_TABLET_LANDSCAPE))
                {
                    this.AddFormat(C.FORMAT_TYPE.FORMAT_TABLET_LANDSCAPE);
                }
                else if (!value && this.UsedFormats.Contains(C.FORMAT_TYPE.FORMAT_TABLET_LANDSCAPE))
                {
                    this.RemoveFormat(C.FORMAT_TYPE.FORMAT_TABLET_LANDSCAPE);
                }
            }
        }
        #endregion // Tablet Landscape

        #region VGA Portrait
        public bool HasVgaPortraitFormat
        {
            get
            {
                return this.UsedFormats.Contains(C.FORMAT_TYPE.FORMAT_VGA_PORTRAIT);
            }

            set
            {
                if (value && this.UnusedFormats.Contains(C.FORMAT_TYPE.FORMAT_VGA_PORTRAIT))
                {
                    this.AddFormat(C.FORMAT_TYPE.FORMAT_VGA_PORTRAIT);
                }
                else if (!value && this.UsedFormats.Contains(C.FORMAT_TYPE.FORMAT_VGA_PORTRAIT))
                {
                    this.RemoveFormat(C.FORMAT_TYPE.FORMAT_VGA_PORTRAIT);
                }
            }
        }
        #endregion // VGA Portrait

        #region VGA Landscape
        public bool HasVgaLandscapeFormat
        {
            get
            {
                return this.UsedFormats.Contains(C.FORMAT_TYPE.FORMAT_VGA_LANDSCAPE);
            }

            set
            {
                if (value && this.UnusedFormats.Contains(C.FORMAT_TYPE.FORMAT_VGA_LANDSCAPE))
                {
                    this.AddFormat(C.FORMAT_TYPE.FORMAT_VGA_LANDSCAPE);
                }
                else if (!value && this.UsedFormats.Contains(C.FORMAT_TYPE.FORMAT_VGA_LANDSCAPE))
                {
                    this.RemoveFormat(C.FORMAT_TYPE.FORMAT_VGA_LANDSCAPE);
                }
            }
        }
        #endregion // VGA Landscape

        /// <summary>
        /// Applies a property grid edit. Only the name and the six format cases reach the shared
        /// Persist and DataChanged step at the end; an unknown name, or a cancelled prompt, returns
        /// before persisting.
        /// </summary>
        private void ProcessSetValue(object sender, PropertyDefEventArgs e)
        {
            switch (e.Property.Name)
            {

                #region NAME
                case NAME:

                    // The new name is checked against the editor's library collection and rejected
                    // with an exception before anything is changed.
                    if(this.Editor.TransferDef.FormsLibraries.Contains((string)e.Value))
                    {
                        throw new ApplicationException("Forms library names must be unique.");
                    }
                    
                    // Only the formats object's LibraryName is changed here; FormsLibrary.Name,
                    // which Path and the getter use, is not assigned in this file.
                    _formats.LibraryName = (string)e.Value;
                    this.Persist();
                    break;
                #endregion // NAME

                #region HAS_QVGA_LANDSCAPE
                case HAS_QVGA_LANDSCAPE:

                    // Turning a format on goes ahead without a prompt. Turning it off first asks
                    // the user to confirm, because removing the format deletes every form in it.
                    // If the user cancels, the method returns with no change, no save and no
                    // DataChanged.
                    if ((bool)e.Value || (MessageBox.Show("Turning off a format will remove all versions of the specified form in that format.  This action cannot be undone.  Are you sure?" , GARRALIA.Util.FormInheritableUtils.MESSAGE_BOX_TITLE, MessageBoxButtons.OKCancel) == DialogResult.OK))
                    {
                        this.HasQvgaLandscapeFormat = (bool)e.Value;
                        // The editor contents are refreshed so the views reflect the format that
                        // was added or removed.
                        this.Editor.RefreshContents();
                    }
                    else
                    {
                        return;
                    }
                    break;
                #endregion // HAS_QVGA_LANDSCAPE

                #region HAS_QVGA_PORTRAIT
				case HAS_QVGA_PORTRAIT:

                    if ((bool)e.Value || (MessageBox.Show("Turning off a format will remove all versions of the specified form in that format.  This action cannot be undone.  Are you sure?", GARRALIA.Util.FormInheritableUtils.MESSAGE_BOX_TITLE, MessageBoxButtons.OKCancel) == DialogResult.OK))
                    {
                        this.HasQvgaPortraitFormat = (bool)e.Value;
                        this.Editor.RefreshContents();
                    }
                    else
                    {
                        return;
                    }
					break;
                #endregion // HAS_QVGA_PORTRAIT

                #region HAS_TABLET_LANDSCAPE
                case HAS_TABLET_LANDSCAPE:

                    if ((bool)e.Value || (MessageBox.Show("Turning off a format will remove all versions of the specified form in that format.  This action cannot be undone.  Are you sure?", GARRALIA.Util.FormInheritableUtils.MESSAGE_BOX_TITLE, MessageBoxButtons.OKCancel) == DialogResult.OK))
                    {
                        this.HasTabletLandscapeFormat = (bool)e.Value;
                        this.Editor.RefreshContents();
                    }
                    else
                    {
                        return;
                    }
                    break;
                #endregion // HAS_TABLET_LANDSCAPE

                #region HAS_TABLET_PORTRAIT
				case HAS_TABLET_PORTRAIT:

                    if ((bool)e.Value || (MessageBox.Show("Turning off a format will remove all versions of the specified form in that format.  This action cannot be undone.  Are you sure?", GARRALIA.Util.FormInheritableUtils.MESSAGE_BOX_TITLE, MessageBoxButtons.OKCancel) == DialogResult.OK))
                    {
                        this.HasTabletPortraitFormat = (bool)e.Value;
                        this.Editor.RefreshContents();
                    }
                    else
                    {
                        return;
                    }
					break;
                #endregion // HAS_TABLET_PORTRAIT

                #region HAS_VGA_LANDSCAPE
                case HAS_VGA_LANDSCAPE:

                    if ((bool)e.Value || (MessageBox.Show("Turning off a format will remove all versions of the specified form in that format.  This action cannot be undone.  Are you sure?", GARRALIA.Util.FormInheritableUtils.MESSAGE_BOX_TITLE, MessageBoxButtons.OKCancel) == DialogResult.OK))
                    {
                        this.HasVgaLandscapeFormat = (bool)e.Value;
                        this.Editor.RefreshContents();
                    }
                    else
                    {
                        return;
                    }
                    break;
                #endregion // HAS_VGA_LANDSCAPE

                #region HAS_VGA_PORTRAIT
				case HAS_VGA_PORTRAIT:

                    if ((bool)e.Value || (MessageBox.Show("Turning off a format will remove all versions of the specified form in that format.  This action cannot be undone.  Are you sure?", GARRALIA.Util.FormInheritableUtils.MESSAGE_BOX_TITLE, MessageBoxButtons.OKCancel) == DialogResult.OK))
                    {
                        this.HasVgaPortraitFormat = (bool)e.Value;
                        this.Editor.RefreshContents();
                    }
                    else
                    {
                        return;
                    }
					break;
                #endregion // HAS_VGA_PORTRAIT

                default:
                    return;
            }

            // Saving before raising DataChanged means listeners see the updated FormsLibrary.Text.
            this.Persist();

            if (this.DataChanged != null)
            {
                this.DataChanged();
            }
        }

        /// <summary>
        /// Fills e.Value by property name. A name matching no case leaves e.Value as it was.
        /// </summary>
        private void ProcessGetValue(object sender, PropertyDefEventArgs e)
        {
            switch (e.Property.Name)
            {
                // General and display properties.
                #region NAME
                case NAME:

                    // The name is read from FormsLibrary.Name, not from the formats object's
                    // LibraryName.
                    e.Value = this.FormsLibrary.Name;

                    break;
                #endregion // NAME

                #region HAS_QVGA_LANDSCAPE
                case HAS_QVGA_LANDSCAPE:

                    e.Value = this.HasQvgaLandscapeFormat;
                    break;
                #endregion // HAS_QVGA_LANDSCAPE

                #region HAS_QVGA_PORTRAIT
                case HAS_QVGA_PORTRAIT:

                    e.Value = this.HasQvgaPortraitFormat;
                    break;
                #endregion // HAS_QVGA_PORTRAIT

                #region HAS_TABLET_LANDSCAPE
                case HAS_TABLET_LANDSCAPE:

                    e.Value = this.HasTabletLandscapeFormat;
                    break;
                #endregion // HAS_TABLET_LANDSCAPE

                #region HAS_TABLET_PORTRAIT
                case HAS_TABLET_PORTRAIT:

                    e.Value = this.HasTabletPortraitFormat;
                    break;
                #endregion // HAS_TABLET_PORTRAIT

                #region HAS_VGA_LANDSCAPE
                case HAS_VGA_LANDSCAPE:

                    e.Value = this.HasVgaLandscapeFormat;
                    break;
                #endregion // HAS_VGA_LANDSCAPE

                #region HAS_VGA_PORTRAIT
                case HAS_VGA_PORTRAIT:

                    e.Value = this.HasVgaPortraitFormat;
                    break;
                #endregion // HAS_VGA_PORTRAIT

            }
        }
        #endregion // Formats

        #region Persist
        /// <summary>
        /// Writes the formats object to Path and loads the file's text into FormsLibrary.Text, so
        /// the serialized text matches the working copy. Nothing is written when the formats object
        /// is not dirty.
        /// </summary>
        public void Persist()
        {
            if (!_formats.Dirty)
            {
                //
                // We don't have actual modifications to save.
                //

                return;
            }

			_formats.WriteFile(Path);

			FormsLibrary.Text = File.ReadAllText(Path);
        }
        #endregion // Persist

        #region Forms
        /// <summary>
        /// Wrappers are created only from format 0, one per form index, and a new list is built on
        /// each access. This is valid only while every format has the same forms in the same order.
        /// With no formats the list is empty.
        /// </summary>
        public List<FormWrapper> Forms
        {
            get
            {
                if (_formats.Count == 0)
                {
                    return new List<FormWrapper>();
                }

                C.Format format = _formats[0];

                List<FormWrapper> returnList = new List<FormWrapper>();

                for (short i = 0; i < format.DynamicInputForms.Count; i++)
                {
                    // Each FormWrapper refers to its form by index, not by object, so deleting or
                    // inserting a form changes what later indices point to.
                    returnList.Add(new FormWrapper(this, i));
                }

                return returnList;
            }
        }

        /// <summary>
        /// Adds a form to the forms library.
        /// </summary>
        /// <param name="label">The name of the form.  Forms library will throw an exception if the label is taken.</param>
        /// <returns>The index at which the form was inserted.  All CDF runtimes will use this index.</returns>
        public short AddForm(string label)
        {
            // Labels must be unique across the library; ContainsForm compares labels through the
            // Forms list, so only format 0 is checked.
            if (this.ContainsForm(label))
            {
                throw new ArgumentException("There is already a form by this name in the forms library.");
            }
            else
            {
                short index = -1;

                // The new form is appended to every format so the positions stay aligned. It is
                // typed as a custom form, and the returned index is its position in the first
                // format. With no formats, -1 is returned.
                for(short i = 0; i < _formats.Count; i++)
                {
                    C.Format format = _formats[i];
                    C.DynamicInputForm inputForm = format.DynamicInputForms.Add();
                    inputForm.Label = label;
                    inputForm.Type = C.INPUT_FORM_TYPE.CUSTOM_FORM;

                    if (index == -1)
                    {
                        index = (short)(format.DynamicInputForms.Count - 1);
                    }
                }

                this.Persist();

                return index;
            }
        }

        /// <summary>
        /// The form at this index is deleted from every format, which keeps the formats aligned,
        /// and the change is saved.
        /// </summary>
        public void RemoveForm(short index)
        {
            for (short i = 0; i < _formats.Count; i++)
            {
                C.Format format = _formats[i];
                format.DynamicInputForms.Delete(index);
            }

            this.Persist();
        }
        #endregion // Forms

        #region Formats
        /// <summary>
        /// Lists the types of the loaded formats in their stored order.
        /// </summary>
        public List<C.FORMAT_TYPE> UsedFormats
        {
            get
            {
                List<C.FORMAT_TYPE> returnList = new List<C.FORMAT_TYPE>();

                for(short i = 0; i < _formats.Count; i++)
                {
                    returnList.Add(_formats[i].Type);
                }

                return returnList;
            }
        }

        /// <summary>
        /// Lists every FORMAT_TYPE value that no loaded format uses; the Has*Format setters check
        /// it before adding a format.
        /// </summary>
        public List<C.FORMAT_TYPE> UnusedFormats
        {
            get
            {
                List<C.FORMAT_TYPE> returnList = new List<C.FORMAT_TYPE>();

                foreach(C.FORMAT_TYPE type in Enum.GetValues(typeof(C.FORMAT_TYPE)))
                {
                    returnList.Add(type);
                }

                foreach (C.FORMAT_TYPE type in this.UsedFormats)
                {
                    if (returnList.Contains(type))
                    {
                        returnList.Remove(type);
                    }
                }

                return returnList;
            }
        }

        /// <summary>
        /// A type already in use returns at once, so no duplicate format is created. Otherwise the
        /// new format is created, and when other formats exist it gets a copy of each form from the
        /// first format, so it keeps the same form order.
        /// </summary>
        public void AddFormat(C.FORMAT_TYPE type)
        {
            if (this.UsedFormats.Contains(type))
            {
                return;
            }

            C.Format currentFormat = _formats.Add(type);

            if (_formats.Count > 1)
            {
                C.Format copyFormat = _formats[0];
                
                for(short i = 0 ; i < copyFormat.DynamicInputForms.Count; i++)
                {
                    C.DynamicInputForm copyInputForm = copyFormat.DynamicInputForms[i];
                    C.DynamicInputForm currentInputForm = currentFormat.DynamicInputForms.Add();

                    copyInputForm.CopyTo(currentInputForm);
                }
            }
        }

        /// <summary>
        /// Deletes the first format with this type, along with all its forms, and returns; an
        /// unused type does nothing. Nothing is saved here.
        /// </summary>
        public void RemoveFormat(C.FORMAT_TYPE type)
        {
            if (!this.UsedFormats.Contains(type))
            {
                return;
            }

            for(short i = 0; i < _formats.Count; i ++)
            {
                if(_formats[i].Type == type)
                {
                    _formats.Delete(i);

                    return;
                }
            }
        }
        #endregion // Formats

        #region ContainsForm
        /// <summary>
        /// Compares against FormName in a freshly built Forms list, so each call creates one
        /// wrapper per form.
        /// </summary>
        public bool ContainsForm(string label)
        {
            return (this.Forms.Where(f => f.FormName == label).Count() > 0);
        }
        #endregion // ContainsForm

        #region IInsertFormComponentTarget Members

        /// <summary>
        /// Does this object accept this list of canidate objects as new children?
        /// </summary>
        public bool CanInsert(List<object> objs)
        {
            // Only the first element is examined: a null or empty list is refused, and the list is
            // accepted when its first element is a FormWrapper.
            if (objs == null || objs.Count == 0)
            {
                return false;
            }

            if (objs[0] is FormWrapper)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Insert the given object as a child of this object. Placement is denoted by the offset.
        /// </summary>
        public bool Insert(List<object> objs, QueryFormatCallbackHandler queryFormatCallback, Point offset)
        {
            // A list that cannot be inserted returns true with nothing added.
            if (!CanInsert(objs))
            {
                return true;
            }

            // CanInsert examined only the first element, so every element is cast to FormWrapper
            // here; the loop stops at the first InsertForm that returns false.
            foreach (object obj in objs)
            {
                if (!this.InsertForm((FormWrapper)obj))
                {
                    return false;
                }
            }

            // AddForm has already saved each form; this final Persist writes the format contents
            // copied in by InsertForm.
            this.Persist();

            return true;
        }

        private bool InsertForm(FormWrapper form)
        {
            // Name clashes are resolved by adding a counter to the original name rather than to
            // the last attempt. Example: with "Form" and "Form 1" taken, the names tried are
            // "Form", "Form 1", then "Form 2", which is used.
            string name = form.FormName;
            int i = 1;

            while (this.ContainsForm(name))
            {
                name = form.FormName + " " + i.ToString();
                i++;
            }

            //
            // Create the actual form.  Simple.
            //
            short index = this.AddForm(name);

            //
            // Then add each format.
            //
            foreach (FormFormatWrapper fromFormat in form.FormFormats)
            {
                // The matching target format is looked up by format type. A format in the source
                // form that this library lacks is skipped, and its content is not copied.
                FormFormatWrapper toFormat = this.Forms[index].FormFormats.Where(f => f.FormatType == fromFormat.FormatType).FirstOrDefault();

                if (toFormat != null)
                {
                    // The input form is copied, and then the control list is rebuilt and a reorder
                    // event is raised so that the property tree shows the copied components in
                    // their new order.
                    fromFormat.__InputForm.CopyTo(toFormat.__InputForm);

                    // Force an update of the ordering of the components in each of the forms's
                    // formattings so that our internal "view" of the data matches what the property
                    // tree renders, and force the tree to update its view of the data.
                    toFormat.BuildControlList();
                    toFormat.RaiseChildrenReordered();
                }
            }

            return true;
        }
        #endregion // IInsertFormComponentTarget Members

        #region Events
        /// <summary>
        /// Raised by ProcessSetValue after a successful edit has been saved.
        /// </summary>
        public event DataChangedEventHandler DataChanged;
        public event ChildAddedRemovedEventHandler ChildAdded;
        public event ChildAddedRemovedEventHandler ChildRemoved;
        #endregion // Events

        #region IValidate Members

        /// <summary>
        /// Counts forms across all formats together, not per format. Example: 3 formats with 86
        /// forms each give 258, which is over 255 and adds a failure against the Name property.
        /// </summary>
        public GARRALIA.Util.Validation.ValidationResult Validate()
        {
            GARRALIA.Util.Validation.ValidationResult result = new GARRALIA.Util.Validation.ValidationResult();

            int totalControlsCount = 0;

            for (int i = 0; i < _formats.Count; i++)
            {
                totalControlsCount += _formats[i].DynamicInputForms.Count;
            }
            
            if(totalControlsCount > 255)
            {
                result.AddFailedMessage("Too many forms in forms library.  Reduce the number of forms or move some to a separate library.", NAME, this);
            }

            // All form wrappers' validation table lists are cleared in one pass before any form is
            // validated; each form's result is then added as a child of this library's result.
            foreach (FormWrapper wrapper in Forms)
            {
                wrapper.ClearValidationTableList();
            }

            foreach(FormWrapper wrapper in Forms)
            {
                result.AddChild(wrapper.Validate());
            }

            return result;
        }

        #endregion
    }
}
