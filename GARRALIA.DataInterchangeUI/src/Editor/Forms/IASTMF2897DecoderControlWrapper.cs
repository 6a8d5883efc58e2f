/*
 * Exposes a decoder control's required-field setting in the form editor's property grid and keeps
 * it in step with the control. RefreshProperties registers a single "Required" entry under
 * Validation. The grid's get and set events, routed through ProcessGetValue and ProcessSetValue by
 * property name, read and write the wrapped control's RequiredField, and RequiredValidation reads
 * and writes the same value directly. Validate returns the base ControlWrapper result with nothing
 * added.
 */
using System.Collections.Generic;
using GARRALIA.DataInterchangeUI.Editor.PropertyWrappers;
using GARRALIA.DataInterchangeUI.Editor.Forms.PropertyEditors;
using GARRALIA.DataInterchange;
using FenraVio;
using GARRALIA.Util.Validation;

namespace GARRALIA.DataInterchangeUI.Editor.Forms
{
    class IASTMF2897DecoderControlWrapper : ControlWrapper, IRequiredFieldValidation
    {
        /// <summary>
        /// The property definition in RefreshProperties and the switch cases in both handlers use
        /// this name, so all three must match or the value never reaches the control.
        /// </summary>
        private const string REQUIRED = "Required";

        /// <summary>
        /// This is the same object passed to the base constructor, kept with its specific type so
        /// RequiredField can be reached.
        /// </summary>
        private FenraVio.IASTMF2897DecoderControl m_astmf2897decodercontrol;
        public IASTMF2897DecoderControlWrapper(IControlContainer container, FenraVio.IASTMF2897DecoderControl control)
          : base(container, control)
        {
            this.m_astmf2897decodercontrol = control;
        }

        protected override void RefreshProperties()
        {
            base.RefreshProperties();
            // This entry is appended after the base call, so it follows whatever the base placed
            // in Properties, and the grid shows NotRequired as its default.
            Properties.Add(new PropertyDef(REQUIRED, typeof(REQUIRED_FIELD_TYPE_WRAPPER), "Validation", "Specifies if and when the field must be filled out.", REQUIRED_FIELD_TYPE_WRAPPER.NotRequired));
            // This is raised only after the list is complete, so the view redraws with the new
            // entry included.
            RaiseRefreshPropertyView();
        }

        protected override void ProcessSetValue(object sender, PropertyDefEventArgs e)
        {
            bool dataChanged = false;
            switch (e.Property.Name)
            {
                case REQUIRED:
                    this.m_astmf2897decodercontrol.RequiredField = (REQUIRED_FIELD)e.Value;
                    dataChanged = true;
                    break;
                default:
                    break;
            }

            // Only a change to Required marks the form data as changed, and that happens before
            // the base handler sees the event.
            if (dataChanged)
                RaiseDataChanged();

            // The base handler runs for every property name, including Required, after the local
            // assignment.
            base.ProcessSetValue(sender, e);
        }

        protected override void ProcessGetValue(object sender, PropertyDefEventArgs e)
        {
            switch (e.Property.Name)
            {
                case REQUIRED:
                    e.Value = this.m_astmf2897decodercontrol.RequiredField;
                    break;
                default:
                    break;
            }
            // The base handler runs after the switch, so the value set above is already in e when
            // it runs.
            base.ProcessGetValue(sender, e);
        }

        public override GARRALIA.Util.Validation.ValidationResult Validate(System.Collections.Generic.IEnumerable<GARRALIA.DataInterchange.ITable> assignedTables)
        {
            GARRALIA.Util.Validation.ValidationResult result = base.Validate(assignedTables);
            if (string.IsNullOrEmpty(m_astmf2897decodercontrol.TableAttribute))
                return (result);
            return (result);
        }

        /// <summary>
        /// This reads and writes the control directly, and unlike ProcessSetValue it raises no
        /// DataChanged when set.
        /// </summary>
        public REQUIRED_FIELD RequiredValidation
        {
            get
            {
                return (this.m_astmf2897decodercontrol.RequiredField);
            }
            set
            {
                this.m_astmf2897decodercontrol.RequiredField = value;
            }
        }
    }
}
