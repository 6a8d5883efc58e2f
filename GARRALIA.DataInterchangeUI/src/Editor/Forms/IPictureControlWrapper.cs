/*
 * Exposes the settings of a FenraVio.IPictureControl as editable properties in the form editor's
 * property grid, and checks those settings for consistency. The constructor registers each
 * property definition under its display name. ProcessGetValue and ProcessSetValue send reads and
 * writes for those names straight to the wrapped control, then pass every call on to the base
 * class. GetList, AllowTextEntry and MarkValue feed the drop-down for the document name attribute,
 * whose choices depend on the record source and on the tables the form is assigned to. Validate
 * reports a failure or a warning when the document-name settings contradict each other.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using GARRALIA.DataInterchangeUI.Editor.PropertyWrappers;
using GARRALIA.DataInterchangeUI.Editor.PropertyUIEditors;
using GARRALIA.DataInterchange;
using GARRALIA.Util;
using GARRALIA.Util.Validation;

namespace GARRALIA.DataInterchangeUI.Editor.Forms
{
    /// <summary>
    /// Wraps one picture control. Each string constant is both the property name shown in the grid
    /// and the key in every switch below, so renaming one changes what the user sees and has to
    /// match in all switches.
    /// </summary>
    class IPictureControlWrapper : ControlWrapper, IDropDownListProvider
    {
        private const string SAVE_DOCUMENT_NAME_TO_ATTRIBUTE = "Save Document Name to Attribute";
        private const string DOCUMENT_NAME_ATTRIBUTE = "Document Name Attribute";
        private const string READ_ONLY = "Read only";
        private const string REQUIRED = "Required";
        private const string REQUIRE_DOCUMENT_NAME = "Require Document Name";
        private const string ALLOW_ALL_ATTACHMENT_TYPES = "Allow all Attachment Types";
        private const string PROMPT_FOR_PICTURE_NAME = "Prompt for Picture Name";
        private const string CAMERA_RESOLUTION = "Camera Resolution";

        /// <summary>
        /// Holds the same object that was passed to the base constructor, typed as IPictureControl
        /// so its picture-specific properties can be read and written without a cast.
        /// </summary>
        private FenraVio.IPictureControl _pictureControl;

        public IPictureControlWrapper(IControlContainer container, FenraVio.IPictureControl control)
            : base(container, control) {
            _pictureControl = control;
            // The arguments are name, value type, grid category, description and default.
            // REQUIRE_DOCUMENT_NAME and PROMPT_FOR_PICTURE_NAME start as true, while
            // SAVE_DOCUMENT_NAME_TO_ATTRIBUTE and ALLOW_ALL_ATTACHMENT_TYPES start as false.
            Properties.Add(new PropertyDef(REQUIRE_DOCUMENT_NAME, typeof(bool), "Validation", "For images always requires a document name.  If \"Prompt for Picture Name\" is disabled and a document name is required the document name must exist in the document name attribute before a picture can be added.  For other attachments requires user to enter a document name when saving the name to an attribute is enabled.", true));
            Properties.Add(new PropertyDef(SAVE_DOCUMENT_NAME_TO_ATTRIBUTE, typeof(bool), "Behavior", "Indicates whether to save the document name to an attribute", false));
            Properties.Add(new PropertyDef(PROMPT_FOR_PICTURE_NAME, typeof(bool), "Behavior", "Indicates whether a user is asked to edit a picture name even if save document name to an attribute is disabled.  For pictures the document name is saved as part of the picture file as metadata.", true));
            // DOCUMENT_NAME_ATTRIBUTE and CAMERA_RESOLUTION are the only string properties. Both
            // are given empty strings, and they are the two names that AllowTextEntry opens to
            // free typing.
            Properties.Add(new PropertyDef(DOCUMENT_NAME_ATTRIBUTE, typeof(string), "Data", "The attribute containing the document name", "", "", typeof(ObjectConverter)));
            Properties.Add(new PropertyDef(READ_ONLY, typeof(bool), "Behavior", "Specifies whether this field is read-only.  Used esp. when using attachments on sd card w/path in database."));
            Properties.Add(new PropertyDef(CAMERA_RESOLUTION, typeof(string), "Behavior", "By default the picture control uses the highest available resolution for pictures.  This property can be used to specify a specific resolution.  An example specification is \"1920X1080\".  This property is only used in Tablet or Touch.  On Windows Mobile this property is ignored.  If the camera does not support the exact resolution specified the resolution selection reverts back to the highest available resolution.", "", "", typeof(ObjectConverter)));
            // REQUIRED is shown in the grid as REQUIRED_FIELD_TYPE_WRAPPER and starts at
            // NotRequired. ProcessSetValue casts the incoming value to FenraVio.REQUIRED_FIELD
            // before storing it on the control.
            Properties.Add(new PropertyDef(REQUIRED, typeof(REQUIRED_FIELD_TYPE_WRAPPER), "Validation", "Specifies if and when the field must be filled out.", REQUIRED_FIELD_TYPE_WRAPPER.NotRequired));
            Properties.Add(new PropertyDef(ALLOW_ALL_ATTACHMENT_TYPES, typeof(bool), "Behavior", "Allow non-image attachments", false));
        }

        /// <summary>
        /// Copies a value set in the grid onto the matching control property. Each cast assumes the
        /// value has the type declared for that property in the constructor; a boxed value of
        /// another type throws InvalidCastException.
        /// </summary>
        protected override void ProcessSetValue(object sender, PropertyDefEventArgs e) {
            switch (e.Property.Name) {
                case REQUIRE_DOCUMENT_NAME:
                    _pictureControl.RequireDocumentName = (bool)e.Value;
                    break;
                case PROMPT_FOR_PICTURE_NAME:
                    _pictureControl.PromptForPictureName = (bool)e.Value;
                    break;
                case SAVE_DOCUMENT_NAME_TO_ATTRIBUTE:
                    _pictureControl.SaveDocumentNameToAttribute = (bool)e.Value;
                    break;
                case DOCUMENT_NAME_ATTRIBUTE:
                    _pictureControl.DocumentNameAttribute = (string)e.Value;
                    break;
                case READ_ONLY:
                    _pictureControl.ReadOnly = (bool)e.Value;
                    break;
                case REQUIRED:
                    _pictureControl.RequiredField = (FenraVio.REQUIRED_FIELD)e.Value;
                    break;
                case ALLOW_ALL_ATTACHMENT_TYPES:
                    _pictureControl.AllowAllAttachmentTypes = (bool)e.Value;
                    break;
                case CAMERA_RESOLUTION:
                    _pictureControl.CameraResolution = (string)e.Value;
                    break;
            }

            // Runs for every property, including the ones matched above, so names this switch does
            // not handle (those the base class registers) still get stored.
            base.ProcessSetValue(sender, e);
        }

        /// <summary>
        /// Mirrors ProcessSetValue: it fills e.Value from the control for this class's property
        /// names, then lets the base class fill in or handle its own names.
        /// </summary>
        protected override void ProcessGetValue(object sender, PropertyDefEventArgs e) {
            switch (e.Property.Name) {
                case REQUIRE_DOCUMENT_NAME:
                    e.Value = _pictureControl.RequireDocumentName;
                    break;
                case PROMPT_FOR_PICTURE_NAME:
                    e.Value = _pictureControl.PromptForPictureName;
                    break;
                case SAVE_DOCUMENT_NAME_TO_ATTRIBUTE:
                    e.Value = _pictureControl.SaveDocumentNameToAttribute;
                    break;
                case DOCUMENT_NAME_ATTRIBUTE:
                    e.Value = _pictureControl.DocumentNameAttribute;
                    break;
                case READ_ONLY:
                    e.Value = _pictureControl.ReadOnly;
                    break;
                case REQUIRED:
                    e.Value = _pictureControl.RequiredField;
                    break;
                case ALLOW_ALL_ATTACHMENT_TYPES:
                    e.Value = _pictureControl.AllowAllAttachmentTypes;
                    break;
                case CAMERA_RESOLUTION:
                    e.Value = _pictureControl.CameraResolution;
                    break;
            }

            base.ProcessGetValue(sender, e);
        }


        /// <summary>
        /// Supplies the drop-down choices. Only DOCUMENT_NAME_ATTRIBUTE is answered here; every
        /// other property gets its list from the base class.
        /// </summary>
        public override object[] GetList(string propertyName) {
            switch (propertyName) {
                case DOCUMENT_NAME_ATTRIBUTE:
                    // With no record source there are no known attributes, so an empty list is
                    // offered.
                    if (_recordSource == null) return new object[] {};
                    switch (_recordSource.RecordSource) {
                        // Queried records offer no candidate attribute names.
                        case FenraVio.RECORD_SOURCE.QUERIED_RECORD:
                            return new object[] { };
                        case FenraVio.RECORD_SOURCE.UNBOUND_RECORD:
                            List<object> names = new List<object>();
                            // Unbound records offer the names of the form's unbound values, in the
                            // order the form stores them.
                            for (short i = 0; i < Container.Form.Unbounds.Count; i++) names.Add(Container.Form.Unbounds[i].Name);
                            return names.ToArray();
                        default:
                            //use the table that the active tabs belong to (attribute has to be common to all tables)  
                            //if not in active record mode, there is no need to perform checks against multiple tables (one cannot link
                            //records from different tables).
                            List<ITable> tables = Container.Form.TablesImAssignedTo();
                            // With no assigned tables there is nothing to intersect, so the list
                            // is empty.
                            if (tables.Count == 0) return new object[] { };
                            SortedList<string, object> attributesCps = new SortedList<string, object>();
                            // Starts from the distinct CP names of the first table's export
                            // attributes. The SortedList drops duplicates and keeps the names in
                            // sorted order.
                            foreach (IAttribute attribute in tables[0].ExportAttributes) {
                                if (!attributesCps.ContainsKey(attribute.CPName)) {
                                    attributesCps.Add(attribute.CPName, null);
                                }
                            }
                            SortedList<string, object> notAllowedAttributes = new SortedList<string, object>();
                            foreach (ITable table in tables) {
                                foreach (string cp in attributesCps.Keys) {
                                    // A name is marked as not allowed as soon as any assigned
                                    // table lacks it, so what remains is the intersection of all
                                    // tables. Example: tables A {X, Y} and B {X} leave only X.
                                    if (!notAllowedAttributes.ContainsKey(cp) && !table.ExportAttributes.ContainsCP(cp)) {
                                        notAllowedAttributes.Add(cp, null);
                                    }
                                }
                            }
                            foreach (string notAllowedAttribute in notAllowedAttributes.Keys) {
                                attributesCps.Remove(notAllowedAttribute);
                            }
                            List<object> attributeNames = new List<object>();
                            // The control's own TableAttribute, if set, is listed first.
                            if (!String.IsNullOrEmpty(TableAttribute)) attributeNames.Add(TableAttribute);
                            foreach (string attributeCp in attributesCps.Keys) {
                                // Names that are not marked go ahead of marked ones. Each group
                                // keeps its sorted order, which is why the same keys are walked
                                // twice.
                                if (!MarkValue(TABLE_ATTRIBUTE, attributeCp))
                                    attributeNames.Add(attributeCp);
                            }
                            foreach (string attributeCp in attributesCps.Keys) {
                                if (MarkValue(TABLE_ATTRIBUTE, attributeCp))
                                    attributeNames.Add(attributeCp);
                            }
                            return attributeNames.ToArray();
                    }
                default:
                    return base.GetList(propertyName);
            }
        }

        /// <summary>
        /// Both string properties also accept typed values. This lets the user enter a document
        /// name attribute that is not in the drop-down, or a resolution such as "1920X1080".
        /// </summary>
        public override bool AllowTextEntry(string propertyName) {
            switch (propertyName) {
                case DOCUMENT_NAME_ATTRIBUTE:
                    return true;
                case CAMERA_RESOLUTION:
                    return true;
            }

            return base.AllowTextEntry(propertyName);
        }

        /// <summary>
        /// For DOCUMENT_NAME_ATTRIBUTE, this marks a name that another control on the form, on a
        /// tab or not, already binds as its TableAttribute. Non-string values and this control's
        /// own TableAttribute are never marked.
        /// </summary>
        public override bool MarkValue(string propertyName, object value) {
            switch (propertyName) {
                case DOCUMENT_NAME_ATTRIBUTE:
                    if (!(value is string)) return false;
                    string attributeName = (string)value;
                    if (attributeName == TableAttribute) return false;

                    //search controls on the tabs
                    foreach (TabWrapper tabwrapper in Container.FormFormat.Tabs)
                        foreach (ControlWrapper controlwrapper in tabwrapper.Controls)
                            if (controlwrapper.TableAttribute == attributeName) return true;

                    //search controls not on a tab
                    foreach (ControlWrapper controlwrapper in Container.Controls)
                        if (controlwrapper.TableAttribute == attributeName) return true;

                    //couldn't find another control using the attribute, 
                    //it's a newly added attribute (not an Unbound)
                    return false;
                default:
                    return base.MarkValue(propertyName, value);
            }
        }

        /// <summary>
        /// Combines the base validation with the document-name checks. The checks form an else-if
        /// chain, so at most one of the three messages is added per call. Example: saving enabled
        /// with an empty attribute fails; saving disabled, an empty attribute, a required name and
        /// the prompt off gives a warning; an attribute entered while saving is disabled also gives
        /// a warning.
        /// </summary>
        public override ValidationResult Validate(IEnumerable<ITable> assignedTables) {
            ValidationResult result = new ValidationResult();
            result.AddChild(base.Validate(assignedTables));

            //Make sure attribute name is entered if saving to attribute is enabled.
            if (_pictureControl.SaveDocumentNameToAttribute && String.IsNullOrEmpty(_pictureControl.DocumentNameAttribute)) {
                // This is a hard failure. The two warnings below point the user at
                // SAVE_DOCUMENT_NAME_TO_ATTRIBUTE rather than at the attribute itself.
                result.AddFailedMessage("Document name attribute is required", DOCUMENT_NAME_ATTRIBUTE, this);
            } else if (String.IsNullOrEmpty(_pictureControl.DocumentNameAttribute) && _pictureControl.RequireDocumentName && !_pictureControl.PromptForPictureName) {
                //A document name is required but the prompt for a picture name is disabled and the document name attribute has not been defined.
                result.AddWarning("A document name is required but the prompt for a picture name is disabled and the document name attribute has not been defined.", SAVE_DOCUMENT_NAME_TO_ATTRIBUTE, this);
            } else if (!String.IsNullOrEmpty(_pictureControl.DocumentNameAttribute) && !_pictureControl.SaveDocumentNameToAttribute) {
                result.AddWarning("A document name attribute has been entered but saving of the document name to an attribute has not been enabled", SAVE_DOCUMENT_NAME_TO_ATTRIBUTE, this);
            }
            

            // Applied once every child result and message is in place, just before the result is
            // returned.
            FinalizeValidation(result);
            return result;
        }
    }
}
