/*
 * Extends the generic control wrapper with the grid properties of an attachment control: showing
 * the original file name, the attribute that stores it, read-only, required-field, label spacing
 * and text wrapping. Each handler deals with its own property names and then always calls the base
 * handler, so base properties keep working. The file-name attribute is offered from the same list
 * as the table attribute. Validation fails when the file name is displayed but no attribute is
 * set.
 */
using System;
using System.Collections.Generic;

using FenraVio;

using GARRALIA.DataInterchangeUI.Editor.PropertyWrappers;
using GARRALIA.DataInterchangeUI.Editor.PropertyUIEditors;
using GARRALIA.Util.Validation;

namespace GARRALIA.DataInterchangeUI.Editor.Forms
{
    internal class IAttachmentControlWrapper : ControlWrapper, IRequiredFieldValidation
    {
        /// <summary>
        /// The same control object the base receives, kept here with its attachment-specific type.
        /// </summary>
        FenraVio.IAttachmentControl _attachmentControl;

        /// <summary>
        /// The control is cast to IInputControl for the base, so an attachment control that does
        /// not implement that interface throws here.
        /// </summary>
        public IAttachmentControlWrapper(IControlContainer container, FenraVio.IAttachmentControl control)
            : base(container, (FenraVio.IInputControl)control)
        {
            this._attachmentControl = control;
        }

        /// <summary>
        /// Base properties are added first, then these six, and then the view is told to refresh so
        /// it picks up the additions.
        /// </summary>
        protected override void RefreshProperties()
        {
            base.RefreshProperties();

            this.Properties.Add(new PropertyDef(DISPLAY_FRIENDLY_NAME, typeof(bool), "Display", "Indicates whether to save and display the original file name of the file", false));
            this.Properties.Add(new PropertyDef(FRIENDLY_NAME_ATTRIBUTE, typeof(String), "Display", "The attribute storing the original file name", "", "", typeof(ObjectConverter)));
            this.Properties.Add(new PropertyDef(READ_ONLY, typeof(Boolean), "Behavior", "Specifies whether this field is read-only.  Used esp. when using attachments on sd card w/path in database."));
            this.Properties.Add(new PropertyDef(REQUIRED, typeof(REQUIRED_FIELD_TYPE_WRAPPER), "Validation", "Specifies if and when the field must be filled out.", REQUIRED_FIELD_TYPE_WRAPPER.NotRequired));
            this.Properties.Add(new PropertyDef(SPACES_AFTER_LABEL, typeof(int), "Display", "", 1));
            this.Properties.Add(new PropertyDef(WRAP_TEXT_DISPLAY, typeof(bool), "Behavior", "", false));

            this.RaiseRefreshPropertyView();
        }

        /// <summary>
        /// changed is set only when the new value differs, so DataChanged is raised just for real
        /// changes; REQUIRED and SPACES_AFTER_LABEL are written without setting it.
        /// </summary>
        protected override void ProcessSetValue(object sender, PropertyDefEventArgs e)
        {
            Boolean changed = false;

            switch (e.Property.Name)
            {
                case DISPLAY_FRIENDLY_NAME:
                    changed = this._attachmentControl.DisplayFriendlyName != (bool)e.Value;
                    this._attachmentControl.DisplayFriendlyName = (bool)e.Value;
                    var inputControl = (FenraVio.IInputControl)this._attachmentControl;
                    // Turning the file name on grows a control shorter than MinHeight up to
                    // MinHeight; turning it off leaves the height unchanged.
                    if (this._attachmentControl.DisplayFriendlyName && inputControl.Height < inputControl.MinHeight)
                    {
                        inputControl.Height = inputControl.MinHeight;
                    }
                    break;
                case FRIENDLY_NAME_ATTRIBUTE:
                    changed = this._attachmentControl.FriendlyNameAttribute != (String)e.Value;
                    this._attachmentControl.FriendlyNameAttribute = (String)e.Value;
                    break;
                case READ_ONLY:
                    changed = this._attachmentControl.ReadOnly != (Boolean)e.Value;
                    this._attachmentControl.ReadOnly = (Boolean)e.Value;
                    break;
                case REQUIRED:
                    this._attachmentControl.RequiredField = (REQUIRED_FIELD)e.Value;
                    break;
                case SPACES_AFTER_LABEL:
                    this._attachmentControl.SpacesAfterLabel = (int)e.Value;
                    break;
                case WRAP_TEXT_DISPLAY:
                    changed = this._attachmentControl.WrapTextDisplay != (Boolean)e.Value;
                    this._attachmentControl.WrapTextDisplay = (Boolean)e.Value;
                    break;
            }
            if (changed)
            {
                RaiseDataChanged();
            }

            base.ProcessSetValue(sender, e);
        }

        /// <summary>
        /// Fills e.Value for this class's names, then lets the base handle its own names.
        /// </summary>
        protected override void ProcessGetValue(object sender, PropertyDefEventArgs e)
        {
            switch (e.Property.Name)
            {
                case DISPLAY_FRIENDLY_NAME:
                    e.Value = this._attachmentControl.DisplayFriendlyName;
                    break;
                case FRIENDLY_NAME_ATTRIBUTE:
                    e.Value = this._attachmentControl.FriendlyNameAttribute;
                    break;
                case READ_ONLY:
                    e.Value = this._attachmentControl.ReadOnly;
                    break;
                case REQUIRED:
                    e.Value = this._attachmentControl.RequiredField;
                    break;
                case SPACES_AFTER_LABEL:
                    e.Value = this._attachmentControl.SpacesAfterLabel;
                    break;
                case WRAP_TEXT_DISPLAY:
                    e.Value = this._attachmentControl.WrapTextDisplay;
                    break;
            }

            base.ProcessGetValue(sender, e);
        }

        /// <summary>
        /// Exposes the control's required-field setting to IRequiredFieldValidation callers,
        /// without going through the grid handlers or raising DataChanged.
        /// </summary>
        public REQUIRED_FIELD RequiredValidation
        {
            get
            {
                return this._attachmentControl.RequiredField;
            }
            set
            {
                this._attachmentControl.RequiredField = value;
            }
        }

        /// <summary>
        /// Lets the user type a file-name attribute that is not in the offered list; other names
        /// defer to the base.
        /// </summary>
        public override bool AllowTextEntry(string propertyName)
        {
            switch (propertyName)
            {
                case FRIENDLY_NAME_ATTRIBUTE:
                    return true;
                default:
                    break;
            }
            return base.AllowTextEntry(propertyName);
        }
        /// <summary>
        /// The file-name attribute draws its choices from the base list for TABLE_ATTRIBUTE, so it
        /// offers the same entries as that property.
        /// </summary>
        public override object[] GetList(string propertyName)
        {
            switch (propertyName)
            {
                case FRIENDLY_NAME_ATTRIBUTE:
                    return base.GetList(TABLE_ATTRIBUTE);
                default:
                    break;
            }
            return base.GetList(propertyName);
        }

        /// <summary>
        /// Keeps the base results and adds a failure on the file-name attribute property when
        /// DisplayFriendlyName is on and FriendlyNameAttribute is null or empty.
        /// </summary>
        public override ValidationResult Validate(IEnumerable<GARRALIA.DataInterchange.ITable> assignedTables)
        {
            var result = base.Validate(assignedTables);
            if (this._attachmentControl.DisplayFriendlyName
                && String.IsNullOrEmpty(this._attachmentControl.FriendlyNameAttribute))
            {
                result.AddFailedMessage("Friendly name attribute is required when display friendly name is turned on.", FRIENDLY_NAME_ATTRIBUTE, this);
            }
            return result;
        }

        const String DISPLAY_FRIENDLY_NAME = "Display file name";
        const String FRIENDLY_NAME_ATTRIBUTE = "File name attribute";
        const String READ_ONLY = "Read only";
        const String REQUIRED = "Required";
        const String SPACES_AFTER_LABEL = "Number of spaces after label";
        const String WRAP_TEXT_DISPLAY = "Wrap text display";
    }
}
