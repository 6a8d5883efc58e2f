/*
 * Exposes five settings of a text control to the property grid and keeps them in step with the
 * control. RefreshProperties declares each setting with a category, description and default value,
 * and the same name constants then act as switch keys in ProcessSetValue and ProcessGetValue.
 * Setting a value writes it to the control and raises DataChanged only when it differs from what
 * the control held. Reading a value converts it back to the type the grid was given. Both handlers
 * then pass the call on to the base class, which deals with names not matched here.
 */
using FenraVio;
using GARRALIA.DataInterchangeUI.Editor.PropertyWrappers;

namespace GARRALIA.DataInterchangeUI.Editor.Forms
{
	/// <summary>
	/// Exposes a text (label/display) control's settings to the property editor: where its text
	/// comes from, the units shown after it, wrapping, spacing and the display format.
	/// </summary>
	internal class ITextControlWrapper : ControlWrapper
	{
		/// <summary>
		/// Each string is both the name shown in the grid and the key matched in the get/set
		/// switches, so renaming one changes both.
		/// </summary>
		private const string DATA_SOURCE = "Data Source";
		private const string UNITS = "Units";
		private const string WRAP = "Wrap Text";
		private const string SPACES = "Spaces After Label";
		private const string DISPLAY_FORMAT = "Display Format";

		/// <summary>
		/// Holds the control passed to the constructor, typed as a text control so its
		/// text-specific members can be reached without casting.
		/// </summary>
		internal FenraVio.ITextControl _textControl;

		public ITextControlWrapper(IControlContainer container, FenraVio.ITextControl control)
			: base(container, control)
		{
			_textControl = control;
		}

		public INPUT_CONTROL_DATA_SOURCE DataSource
		{
			get { return _textControl.DataSource; }
			set { _textControl.DataSource = value; }
		}

		protected override void RefreshProperties()
		{
			// The base class's properties are added first, and the five text settings follow them.
			base.RefreshProperties();

			this.Properties.Add(new PropertyDef(DATA_SOURCE, typeof(INPUT_CONTROL_DATA_SOURCE_WRAPPER), "Data", "Whether the control shows static text or a value from the database.", INPUT_CONTROL_DATA_SOURCE.DATA_SOURCE_STATIC));
			this.Properties.Add(new PropertyDef(UNITS, typeof(string), "Display", "Units shown after the value.", ""));
			this.Properties.Add(new PropertyDef(WRAP, typeof(bool), "Display", "Whether the text wraps onto more lines.", true));
			this.Properties.Add(new PropertyDef(SPACES, typeof(int), "Display", "Number of spaces placed after the label text.", 0));
			this.Properties.Add(new PropertyDef(DISPLAY_FORMAT, typeof(DISPLAY_FORMAT_WRAPPER), "Display", "How a value is formatted.", FenraVio.DISPLAY_FORMAT.DF_STANDARD));

			// Raised once, after every definition is added, so the view is rebuilt with the full
			// list.
			RaiseRefreshPropertyView();
		}

		protected override void ProcessSetValue(object sender, PropertyDefEventArgs e)
		{
			// Each case compares the old value before writing, so an edit that repeats the current
			// value raises no DataChanged.
			bool changed = false;
			switch (e.Property.Name)
			{
				case DATA_SOURCE:
					changed = _textControl.DataSource != (INPUT_CONTROL_DATA_SOURCE)e.Value;
					_textControl.DataSource = (INPUT_CONTROL_DATA_SOURCE)e.Value;
					break;
				case UNITS:
					changed = _textControl.Units != (string)e.Value;
					_textControl.Units = (string)e.Value;
					break;
				case WRAP:
					// The grid shows "Wrap Text" while the control stores NoWrap, its negation.
					// For example, with NoWrap false (wrapping) and the user choosing false,
					// NoWrap equals the new value, so changed is true and NoWrap becomes true.
					changed = _textControl.NoWrap == (bool)e.Value;
					_textControl.NoWrap = !(bool)e.Value;
					break;
				case SPACES:
					// The grid supplies a boxed int, declared as typeof(int) above. It must be
					// unboxed as int before narrowing, because unboxing a boxed int straight to
					// ushort throws.
					changed = _textControl.Spaces != (ushort)(int)e.Value;
					_textControl.Spaces = (ushort)(int)e.Value;
					break;
				case DISPLAY_FORMAT:
					changed = _textControl.DisplayFormat != (FenraVio.DISPLAY_FORMAT)e.Value;
					_textControl.DisplayFormat = (FenraVio.DISPLAY_FORMAT)e.Value;
					break;
			}
			if (changed)
				RaiseDataChanged();
			// Runs for every property, including those handled above, so the base class still sees
			// each edit.
			base.ProcessSetValue(sender, e);
		}

		protected override void ProcessGetValue(object sender, PropertyDefEventArgs e)
		{
			switch (e.Property.Name)
			{
				case DATA_SOURCE: e.Value = _textControl.DataSource; break;
				case UNITS: e.Value = _textControl.Units; break;
				// Inverted again so the grid shows Wrap Text rather than NoWrap.
				case WRAP: e.Value = !_textControl.NoWrap; break;
				// Widened back to int to match the type declared for this property.
				case SPACES: e.Value = (int)_textControl.Spaces; break;
				case DISPLAY_FORMAT: e.Value = _textControl.DisplayFormat; break;
			}
			base.ProcessGetValue(sender, e);
		}
	}
}
