/*
 * Wraps one input control of a form layout so a property-grid editor can show and change it. It
 * exposes size, position, label, control logic and data binding as named property definitions, and
 * answers get and set requests through the ProcessGetValue and ProcessSetValue handlers. It also
 * fills drop-down lists of bindable attributes, moves and resizes the control on the container's
 * grid, and validates it. Create picks a subclass from the control's type, and the constructor
 * builds the property list through RefreshProperties, which runs again whenever a choice changes
 * which properties appear or are read-only. Edits are written straight into the wrapped control;
 * the container then reorders its controls and DataChanged fires, unless SuspendDataUpdate is set.
 */
using System;
using System.Collections.Generic;
using System.Text;

using GARRALIA.DataInterchange;

using GARRALIA.DataInterchangeUI.Editor.PropertyUIEditors;
using GARRALIA.DataInterchangeUI.Editor.PropertyWrappers;
using GARRALIA.DataInterchangeUI.Editor.Forms.PropertyEditors;
using System.Drawing;
using GARRALIA.FieldCast;

namespace GARRALIA.DataInterchangeUI.Editor.Forms
{
	/// <summary>
	/// Each instance pairs one input control with the container that holds it, and both references
	/// are fixed at construction. Changing a control's type therefore goes through ConvertTo, which
	/// builds a new wrapper and removes this one.
	/// </summary>
	class ControlWrapper : RuntimePropertyWrapper, ITreeViewUpdater, IFindFormat, PropertyUIEditors.IDropDownListProvider, PropertyEditors.IQueryTypeEditorClient
	{
		/// <summary>
		/// These strings are both the display names of the property definitions and the keys
		/// matched in ProcessGetValue, ProcessSetValue, GetList, AllowTextEntry, MarkValue and
		/// QueryBuilderType, so changing a value changes what the grid shows and what every switch
		/// matches.
		/// </summary>
		public const string HEIGHT = "Height";
		public const string WIDTH = "Width";
		public const string LABEL = "Label";
    /// <summary>
    /// This property is only added to the list when RuntimeAliasVisible is true.
    /// </summary>
    public const string DISPLAY_RUNTIME_ALIAS_LABEL = "Use attribute alias as label";
    public const string LEFT = "Left";
		public const string TOP = "Top";
		public const string LOGICAL_TYPE = "Logic Type";
		public const string LOGICAL_QUERY = "Logical Query";
		public const string OPTIONAL_CONTROL = "Optional";
		public const string REC_SOURCE = "Record Source";
		public const string REC_SOURCE_QUERY = "Query";
    public const string SAVE_DISABLED_CONTROL = "Save value even when disabled";
    public const string TABLE_ATTRIBUTE = "Bound Attribute";
		
		#region Member variables
		/// <summary>
		/// Read by RefreshProperties; when true, the bound-attribute property is left out of the
		/// list even if the control has a record source.
		/// </summary>
		private bool _bHideTableAttribute = false;
		private readonly IControlContainer _container;
		/// <summary>
		/// Backing value for ValidateRecordSource; while true, Validate also checks the bound
		/// attribute against the assigned tables.
		/// </summary>
		private bool _validateRecordSource = true;
		/// <summary>
		/// The wrapped control; every geometry, label and logic member reads and writes it
		/// directly.
		/// </summary>
		protected readonly FenraVio.IInputControl _control = null;
		/// <summary>
		/// While true, position and size changes skip AdjustControlOrder and RaiseDataChanged
		/// returns without notifying, so a batch of moves (as in SnapToGrid) produces one
		/// notification at the end.
		/// </summary>
		public bool SuspendDataUpdate;
		/// <summary>
		/// The same object as _control when that control also implements IRecordSource, otherwise
		/// null; many members treat null as "this control has no data binding".
		/// </summary>
		protected FenraVio.IRecordSource _recordSource = null;
    #endregion Member variables



		#region Public methods
    /// <summary>
    /// Creates the correct subclass of ControlWrapper based on the type of IInputControl passed
    /// </summary>
    public static ControlWrapper Create( IControlContainer container, FenraVio.IInputControl control )
    {
      // Each case casts the control to the interface that matches its Type value, so a control
      // whose Type disagrees with the interface it implements makes the cast throw
      // InvalidCastException.
      switch ( control.Type )
      {
        case FenraVio.INPUT_CONTROL_TYPE.INPUT_CALCULATION:
          return new ICalculationControlWrapper( container, ( FenraVio.ICalculationControl )control );

        case FenraVio.INPUT_CONTROL_TYPE.INPUT_CALCULATED_AREA:
          return new ICalculatedAreaControlWrapper( container, ( FenraVio.ICalculatedAreaControl )control );

        case FenraVio.INPUT_CONTROL_TYPE.INPUT_CALCULATED_LENGTH:
          return new ICalculatedLengthControlWrapper( container, ( FenraVio.ICalculatedLengthControl )control );

        case FenraVio.INPUT_CONTROL_TYPE.INPUT_COMBOBOX:
          return new IComboBoxControlWrapper( container, ( FenraVio.IComboBoxControl )control );

        case FenraVio.INPUT_CONTROL_TYPE.INPUT_EDIT:
          return new IEditControlWrapper( container, ( FenraVio.IEditControl )control );

        case FenraVio.INPUT_CONTROL_TYPE.INPUT_ASTM_F2897_DECODER:
          return new IASTMF2897DecoderControlWrapper( container, ( FenraVio.IASTMF2897DecoderControl )control );

        case FenraVio.INPUT_CONTROL_TYPE.INPUT_BOREHOLE:
          return new IBoreholeControlWrapper( container, ( FenraVio.IBoreholeControl )control );

        case FenraVio.INPUT_CONTROL_TYPE.INPUT_SETVALUES:
          return new ISetValuesControlWrapper( container, ( FenraVio.ISetValuesControl )control );

        case FenraVio.INPUT_CONTROL_TYPE.INPUT_CHECKBOX:
          return new ICheckBoxControlWrapper( container, ( FenraVio.ICheckBoxControl )control );

        case FenraVio.INPUT_CONTROL_TYPE.INPUT_COORDINATE:
          return new ICoordinateControlWrapper( container, ( FenraVio.ICoordinateControl )control );

        case FenraVio.INPUT_CONTROL_TYPE.INPUT_TEXT:
          return new ITextControlWrapper( container, ( FenraVio.ITextControl )control );

        case FenraVio.INPUT_CONTROL_TYPE.INPUT_ATTACHMENT:
          return new IAttachmentControlWrapper( container, ( FenraVio.IAttachmentControl )control );

        case FenraVio.INPUT_CONTROL_TYPE.INPUT_SUMMARY:
          return new ISummaryControlWrapper( container, ( FenraVio.ISummaryControl )control );

        case FenraVio.INPUT_CONTROL_TYPE.INPUT_INDEXING:
          return new IIndexingControlWrapper( container, ( FenraVio.IIndexingControl )control );

        case FenraVio.INPUT_CONTROL_TYPE.INPUT_OFFSET_MEASUREMENT:
          return new IOffsetMeasurementControlWrapper( container, ( FenraVio.IOffsetMeasurementControl )control );

        case FenraVio.INPUT_CONTROL_TYPE.INPUT_PICTURE:
          return new IPictureControlWrapper( container, ( FenraVio.IPictureControl )control );

				case FenraVio.INPUT_CONTROL_TYPE.INPUT_EXTERNAL_APP:
					return new IExternalAppControlWrapper(container, (FenraVio.IExternalAppControl)control);

				case FenraVio.INPUT_CONTROL_TYPE.INPUT_RROFFSET:
					return new IRROffsetControlWrapper(container, (FenraVio.IRROffsetControl)control);

        default:
          // Types without a dedicated case get the plain base wrapper, which offers only the
          // common properties.
          return new ControlWrapper( container, control );
      }
    }

    /// <summary>
    /// Returns a fixed caption for five types and builds one from the enum name for all others.
    /// </summary>
    public static string GetDefaultControlLabel( FenraVio.INPUT_CONTROL_TYPE type )
    {
      string ret;
      switch ( type )
      {
        case FenraVio.INPUT_CONTROL_TYPE.INPUT_TEXT:
          ret = "Label";
          break;

        case FenraVio.INPUT_CONTROL_TYPE.INPUT_COMBOBOX:
          ret = "DropDown";
          break;

        case FenraVio.INPUT_CONTROL_TYPE.INPUT_EDIT:
          ret = "Text Box";
          break;

        case FenraVio.INPUT_CONTROL_TYPE.INPUT_SUMMARY:
          ret = "Relationship";
          break;

        case FenraVio.INPUT_CONTROL_TYPE.INPUT_ASTM_F2897_DECODER:
          ret = "ASTM F2897-11a Decoder";
          break;

        default:
          // The enum name loses its "INPUT_" prefix, is lower-cased and gets a trailing space. For
          // example, INPUT_OFFSET_MEASUREMENT becomes "offset_measurement ", which the loop turns
          // into "Offset Measurement " with the space kept at the end.
          ret = type.ToString().Replace( "INPUT_", "" ).ToLower() + " ";
          string newRet = "";
          for ( int i = 0; i < ret.Length; i++ )
          {
            if ( i == 0 )
            {
              newRet += char.ToUpper( ret[0] );
            }
            else if ( ret[i] == '_' && ret.Length > i + 1 )
            {
              // The pre-increment consumes the letter after the underscore, so the underscore
              // becomes a space and that letter is upper-cased; the appended trailing space means
              // an underscore at the end of the name still has a character after it.
              newRet += " " + char.ToUpper( ret[++i] );
            }
            else
            {
              newRet += ret[i];
            }
          }
          ret = newRet;
          break;
      }
      return ret;
    }
    #endregion



    #region Protected methods & ctor
    /// <summary>
    /// Protected, so callers obtain wrappers through Create or through subclasses. _control must be
    /// assigned before RefreshProperties runs, because the property list reads it.
    /// </summary>
    protected ControlWrapper( IControlContainer container, FenraVio.IInputControl control )
    {
      _container = container;
      _control = control;

      // A control that is not an IRecordSource leaves _recordSource null, which hides the Data
      // properties and makes TableAttribute return null.
      if ( _control is FenraVio.IRecordSource )
      {
        _recordSource = ( FenraVio.IRecordSource )_control;
      }

      GetValue += new PropertyDefEventHandler( ProcessGetValue );
      SetValue += new PropertyDefEventHandler( ProcessSetValue );

      // RefreshProperties is virtual, so a subclass override runs here before the subclass
      // constructor body; such overrides can only rely on state this constructor has already set.
      RefreshProperties();
    }

    /// <summary>
    /// Resolved on every access through container, form, library wrapper and editor, so it works
    /// only once that chain is attached.
    /// </summary>
    public GARRALIA.DataInterchange.QueryHelper QueryHelper
    {
      get
      {
        return Container.Form.FormsLibraryWrapper.Editor.QueryHelper;
      }
    }

    /// <summary>
    /// Exposes the raw control so ConvertTo and CopyTo can reach the control held by another
    /// wrapper.
    /// </summary>
    protected FenraVio.IInputControl __Control
    {
      get
      {
        return _control;
      }
    }
    #endregion



    #region Public properties
    public IControlContainer Container
    {
      get
      {
        return _container;
      }
    }

    public string Label
    {
      get
      {
        return _control.Label;
      }
      set
      {
        // Unlike the position setters, this raises DataChanged whether or not the label actually
        // changed, and it does not reorder the container.
        _control.Label = value;

        RaiseDataChanged();
      }
    }

		public short Index
		{
			get
			{
				return _control.Index;
			}
		}

    public FenraVio.INPUT_CONTROL_TYPE Type
    {
      get
      {
        return _control.Type;
      }
    }
    #endregion

    
    #region Size, shape, & location
    public short IncHeight  // read only
    {
      get
      {
        return _control.IncHeight;
      }
    }

    public short Top
    {
      get
      {
        return _control.Top;
      }
      set
      {
        // The comparison is made before the assignment so that bChanged reflects the old value;
        // the write itself happens even when nothing changes.
        bool bChanged = _control.Top != value;

        _control.Top = value;

        if ( bChanged && !SuspendDataUpdate )
        {
          // The container reorders first so that DataChanged subscribers see the new order; both
          // steps are skipped when the value is unchanged or updates are suspended.
          _container.AdjustControlOrder();

          RaiseDataChanged();
        }
      }
    }

    public short Height
    {
      get
      {
        return _control.Height;
      }
      set
      {
        // Only negative values are rejected; zero is accepted.
        if ( value < 0 ) { throw new ArgumentOutOfRangeException( "Height must be greater than 0" ); }

        bool bChanged = _control.Height != value;

        _control.Height = value;

        if ( bChanged && !SuspendDataUpdate )
        {
          _container.AdjustControlOrder();

          RaiseDataChanged();
        }

      }
    }

    public short Left
    {
      get
      {
        return _control.Left;
      }
      set
      {
        bool bChanged = _control.Left != value;

        _control.Left = value;

        if ( bChanged && !SuspendDataUpdate )
        {
          _container.AdjustControlOrder();

          RaiseDataChanged();
        }
      }
    }

    public short Width
    {
      get
      {
        return _control.Width;
      }
      set
      {
        // As with Height, zero is accepted and only negative values throw.
        if ( value < 0 ) { throw new ArgumentOutOfRangeException( "Height must be greater than 0" ); }

        bool bChanged = _control.Width != value;

        _control.Width = value;

        if ( bChanged && !SuspendDataUpdate )
        {
          _container.AdjustControlOrder();

          RaiseDataChanged();
        }
      }
    }
    #endregion


    #region Attribute binding methods & props
    /// <summary>
    /// The attribute name the control is bound to; reading it yields null for controls without a
    /// record source.
    /// </summary>
    public string TableAttribute
    {
      get
      {
        if ( this._recordSource == null ) return null;
        return this._recordSource.TableAttribute;
      }

      set
      {
        // Writing to a control without a record source throws, so callers should check
        // RecordSourceReadOnly or the type first.
        if ( this._recordSource == null )
          throw new ApplicationException( "Control does not implement IRecordSource" );
        this._recordSource.TableAttribute = value;
      }
    }
    #endregion Attribute binding methods & props



		#region Conversion methods
    /// <summary>
    /// Converts the current control to one of a different type. All common properties are copied to the new control
    /// </summary>
    /// <param name="newType">the type of the newly created control.</param>
    /// <returns>the new control created</returns>
    public ControlWrapper ConvertTo( FenraVio.INPUT_CONTROL_TYPE newType )
    {
      // The container creates a wrapper of the new type first; the old control is only removed at
      // the end, so both exist while properties are copied.
      ControlWrapper newControl = Container.AddControl( newType );
      // copy common properties
      this.__Control.CopyTo( newControl.__Control );
      // The required-validation setting is copied only when both the old and the new wrapper
      // support it.
      if ( newControl is IRequiredFieldValidation && this is IRequiredFieldValidation )
      {
        ( ( IRequiredFieldValidation )newControl ).RequiredValidation = ( ( IRequiredFieldValidation )this ).RequiredValidation;
      }

      // TableAttribute here reads the new control after the copy, so a non-empty value means the
      // old control carried a binding over.
      if ( newControl is ITextControlWrapper )
      {
        // if origin control had a value in the tableattribute field, set the datasource to DYNAMIC
        if ( !String.IsNullOrEmpty( newControl.TableAttribute ) )
        {
          ( ( ITextControlWrapper )newControl )._textControl.DataSource = FenraVio.INPUT_CONTROL_DATA_SOURCE.DATA_SOURCE_DYNAMIC;
        }
      }

      // reset height to minimum height
      newControl.Height = newControl._control.MinHeight;

      // The property list is rebuilt because it was built in the new wrapper's constructor, before
      // the copied values existed.
      newControl.RefreshProperties();
      newControl.RaiseDataChanged();

      // The old control leaves the container only after the new one is fully set up.
      Remove();

      // Reordering and the children-reordered notification come last so views see the final set of
      // controls.
      Container.AdjustControlOrder();
      Container.RaiseChildrenReordered();

      return newControl;
    }

    /// <summary>
    /// Copies the common properties into an existing wrapper, then rebuilds that wrapper's property
    /// list and notifies its subscribers so the grid reflects the copied values.
    /// </summary>
    public void CopyTo( ControlWrapper target )
    {
      __Control.CopyTo( target.__Control ); // COM function
      target.RefreshProperties();
      target.RaiseDataChanged();
    } 
    #endregion



    #region Common property support & work functions
    /// <summary>
    /// Clears and rebuilds the whole property list; call it again whenever a change alters which
    /// properties exist or which are read-only.
    /// </summary>
    protected virtual void RefreshProperties()
    {
			this.Properties.Clear();

      this.DefaultProperty = ControlWrapper.LABEL;

      // The height is passed only when it is on the grid and not below MinHeight, otherwise -1.
      // For example, with a row height of 25, a height of 45 passes 45, while a height of 40
      // passes -1.
      this.Properties.Add( new PropertyDef( ControlWrapper.HEIGHT, typeof( short ), "Position", "The height of the control (in pixels)",
        ( HeightIsOnGrid && _control.Height >= _control.MinHeight ) ? _control.Height : ( short )-1 ) );

      this.Properties.Add( new PropertyDef( ControlWrapper.WIDTH, typeof( short ), "Position", "The width of the control (in pixels)",
        ( WidthIsOnGrid && _control.Width >= _control.MinWidth ) ? _control.Width : ( short )-1 ) );

      this.Properties.Add( new PropertyDef( ControlWrapper.LABEL, typeof( string ), "Display", "", _control.Label ) );

      if ( RuntimeAliasVisible )
      {
        this.Properties.Add( new PropertyDef( ControlWrapper.DISPLAY_RUNTIME_ALIAS_LABEL, typeof( bool ), "Display", "", _control.DisplayRuntimeAliasLabel ) );
      }

			this.Properties.Add( new PropertyDef( ControlWrapper.LEFT, typeof( short ), "Position", "The position of the left side of the control (in pixels)",
				LeftIsOnGrid ? _control.Left : ( short )-1 ) );

			this.Properties.Add( new PropertyDef( ControlWrapper.TOP, typeof( short ), "Position", "The position of the top of the control (in pixels)",
				TopIsOnGrid ? _control.Top : ( short )-1 ) );

			this.Properties.Add( new PropertyDef( ControlWrapper.LOGICAL_TYPE, typeof( LOGICAL_CONTROL_TYPE_WRAPPER ), "Logical Control", "What type of control logic should be applied to this control",
					FenraVio.LOGICAL_CONTROL_TYPE.LOGICAL_CONTROL_DISABLED ) );

			// Properties.Add returns the index of the new definition, which is used on the next
			// line to attach attributes to it.
			int iPDef = this.Properties.Add( new PropertyDef( ControlWrapper.LOGICAL_QUERY, typeof( string ), "Logical Control", "", "",
					typeof( PropertyEditors.QueryTypeEditor ), "" ) );

			// The logical query is read-only while control logic is disabled; changing
			// LOGICAL_TYPE rebuilds the list so this flag follows.
			this.Properties[ iPDef ].Attributes = new System.Attribute[] { new System.ComponentModel.ReadOnlyAttribute( _control.LogicalControlType == FenraVio.LOGICAL_CONTROL_TYPE.LOGICAL_CONTROL_DISABLED ) };

			this.Properties.Add( new PropertyDef( ControlWrapper.OPTIONAL_CONTROL, typeof( bool ), "Behavior", "Specifies whether the form should allow entry even if this control has an error", false ) );

      this.Properties.Add( new PropertyDef( ControlWrapper.SAVE_DISABLED_CONTROL, typeof( bool ), "Behavior", "Indicates whether the value in the control should be stored even when the control is disabled", false ) );

			// NUMBER_OF_RECORD_SOURCE_TYPES is the value RecordSourceType returns when there is no
			// record source, so the whole Data section is only built for controls that can be
			// bound.
			if ( RecordSourceType != FenraVio.RECORD_SOURCE.NUMBER_OF_RECORD_SOURCE_TYPES )
			{
        iPDef = this.Properties.Add( new PropertyDef( ControlWrapper.REC_SOURCE, typeof( RECORD_SOURCE_WRAPPER ), "Data", "The source of the data for this control", FenraVio.RECORD_SOURCE.CURRENT_RECORD ) );
        this.Properties[iPDef].Attributes = new System.Attribute[] { new System.ComponentModel.ReadOnlyAttribute( RecordSourceReadOnly ) };

				// The query property appears only when the source is a queried record; switching
				// REC_SOURCE triggers a rebuild that adds or drops it.
				if ( RecordSourceType == FenraVio.RECORD_SOURCE.QUERIED_RECORD )
				{
          iPDef = this.Properties.Add(new PropertyDef( ControlWrapper.REC_SOURCE_QUERY, typeof( string ), "Data", "The query to access the queried record source", "",
					typeof( PropertyEditors.QueryTypeEditor ), "" ) );

          this.Properties[iPDef].Attributes = new System.Attribute[] { new System.ComponentModel.ReadOnlyAttribute( RecordSourceReadOnly || !(RecordSourceType == FenraVio.RECORD_SOURCE.QUERIED_RECORD) ) };
				}

				// The bound attribute uses ObjectConverter and is read-only under the same rule as
				// the record source.
				if ( _recordSource != null && !_bHideTableAttribute )
				{
          iPDef = this.Properties.Add( new PropertyDef( ControlWrapper.TABLE_ATTRIBUTE, typeof( string ), "Data", "The attribute this control is bound to.",
						_recordSource.TableAttribute, "", typeof( ObjectConverter ) ) );

          this.Properties[iPDef].Attributes = new System.Attribute[] { new System.ComponentModel.ReadOnlyAttribute( RecordSourceReadOnly ) };
				}
			}

			// Tells the view to redraw the grid after the list has been rebuilt.
			RaiseRefreshPropertyView();
    }

    /// <summary>
    /// Applies a grid edit to the control. Position, size and label go through the wrapper's
    /// properties, so their grid checks and reordering apply; bChangedVal is captured before the
    /// write so DataChanged is raised only for a real change.
    /// </summary>
    protected virtual void ProcessSetValue( object sender, PropertyDefEventArgs e )
    {
      bool bChangedVal = false;

      switch ( e.Property.Name )
      {
        case HEIGHT:
          // The casts are unboxing conversions, so e.Value must hold exactly a short here; a boxed
          // int would throw InvalidCastException.
          bChangedVal = this.Height != ( short )e.Value;
          this.Height = ( short )e.Value;
          break;

        case WIDTH:
          bChangedVal = this.Width != ( short )e.Value;
          this.Width = ( short )e.Value;
          break;

        case LABEL:
          bChangedVal = this.Label != ( string )e.Value;
          this.Label = ( string )e.Value;
          break;

        case DISPLAY_RUNTIME_ALIAS_LABEL:
          bChangedVal = _control.DisplayRuntimeAliasLabel != ( bool )e.Value;
          _control.DisplayRuntimeAliasLabel = ( bool ) e.Value;
          break;

        case LEFT:
          bChangedVal = this.Left != ( short )e.Value;
          this.Left = ( short )e.Value;
          break;

        case TOP:
          bChangedVal = this.Top != ( short )e.Value;
          this.Top = ( short )e.Value;
          break;

        case LOGICAL_TYPE:
          _control.LogicalControlType = ( FenraVio.LOGICAL_CONTROL_TYPE )e.Value;
          // A new logic type changes whether the logical query is read-only, so the list is
          // rebuilt.
          this.RefreshProperties();
          break;

        // This case and the Optional, Record Source, Query and Save cases never set bChangedVal,
        // so this method raises no DataChanged for them.
        case LOGICAL_QUERY:
          _control.LogicalQuery = ( string )e.Value;
          break;

        case OPTIONAL_CONTROL:
          _control.OptionalControl = ( bool )e.Value;
          break;

        case REC_SOURCE:
          RecordSourceType = ( FenraVio.RECORD_SOURCE )e.Value;
          // A new record source type changes which Data properties exist, so the list is rebuilt.
          this.RefreshProperties();
          break;

        case REC_SOURCE_QUERY:
          this.RecordSourceQuery = ( string )e.Value;
          break;

        case TABLE_ATTRIBUTE:
          // _recordSource is non-null here because the bound-attribute property is only added when
          // a record source exists.
          bChangedVal = _recordSource.TableAttribute != ( string )e.Value;
          _recordSource.TableAttribute = ( string )e.Value;
          break;

        case SAVE_DISABLED_CONTROL:
          _control.SaveDisabledControl = (bool) e.Value;
          break;

        default:
          // Names not handled here return without notifying; overrides in subclasses can handle
          // their own properties.
          return;
      }

      if ( bChangedVal )
      {
        this.RaiseDataChanged();
      }
    }

    /// <summary>
    /// Supplies the current value for a grid property straight from the control, so the grid always
    /// shows live values rather than the ones passed when the list was built.
    /// </summary>
    protected virtual void ProcessGetValue( object sender, PropertyDefEventArgs e )
		{
			switch ( e.Property.Name )
			{
				case HEIGHT:
          e.Value = _control.Height;
					break;

				case WIDTH:
          e.Value = _control.Width;
					break;

				case LABEL:
					e.Value = _control.Label;
					break;

        case DISPLAY_RUNTIME_ALIAS_LABEL:
          e.Value = _control.DisplayRuntimeAliasLabel;
          break;

				case LEFT:
          e.Value = _control.Left;
					break;

				case TOP:
          e.Value = _control.Top;
					break;

				case LOGICAL_TYPE:
          e.Value = _control.LogicalControlType;
					break;

				case LOGICAL_QUERY:
					e.Value = _control.LogicalQuery;
					break;

				case OPTIONAL_CONTROL:
          e.Value = _control.OptionalControl;
					break;

				case REC_SOURCE:
          e.Value = this.RecordSourceType;
					break;

				case REC_SOURCE_QUERY:
          e.Value = this.RecordSourceQuery;
					break;

				case TABLE_ATTRIBUTE:
					// Safe only because this property is added to the list only when _recordSource
					// is set.
					e.Value = _recordSource.TableAttribute;
					break;

        case SAVE_DISABLED_CONTROL:
          e.Value = _control.SaveDisabledControl;
					break;

				default:
					return;
			}
		}

    /// <summary>
    /// sets whether the record source (table attribute) of the control can be modified
    /// </summary>
		public virtual bool RecordSourceReadOnly
		{
			get
			{
			  // With no record source, the Data properties are read-only; subclasses can override
			  // this to lock binding in other cases.
			  return this._recordSource == null; 
      }
		}

    /// <summary>
    /// hides or dispalys the table attribute parameter of the given control type
    /// </summary>
		public virtual bool HideTableAttribute
		{
			get
			{
				return _bHideTableAttribute;
			}
			set
			{
				// The new value is read only when RefreshProperties next runs.
				_bHideTableAttribute = value;
			}
		}

    /// <summary>
    /// Wrappers for setting the values of Recordsource and SQLQuery for COM object
    /// This value is only set when the object implements IRecordsource
    /// returns FenraVio.RECORD_SOURCE.NUMBER_OF_RECORD_SOURCE_TYPES when undefined
    /// should not be called when undefined
    /// </summary>
    protected virtual FenraVio.RECORD_SOURCE RecordSourceType
    {
      get
      {
        // Controls without a record source report NUMBER_OF_RECORD_SOURCE_TYPES, which
        // RefreshProperties and GetList treat as "not bindable".
        if ( _recordSource != null )
          return _recordSource.RecordSource;
        return FenraVio.RECORD_SOURCE.NUMBER_OF_RECORD_SOURCE_TYPES; 
      }
      set
      {
        // Writes are silently ignored when there is no record source.
        if ( _recordSource != null )
          _recordSource.RecordSource = value;
      }
    }

    /// <summary>
    /// Passes the record source's SQL query through; it yields null when the control has no record
    /// source.
    /// </summary>
    protected virtual string RecordSourceQuery
    {
      //should only be called when this..RecordSource == FenraVio.RECORD_SOURCE.QUERIED_RECORD
      get
      {
        if ( _recordSource != null )
          return _recordSource.SQLQuery;
        return null;
      }
      set
      {
        if ( _recordSource != null )
          _recordSource.SQLQuery = value;
      }

    }

    public virtual bool RuntimeAliasVisible
    {
      get
      {
        // Overrides that return false keep the runtime-alias option out of the property list.
        return true;
      }
    }
    #endregion 


		#region IDropDownListProvider Members

    /// <summary>
    /// Returns the list of attributes for this control to bind to
    /// </summary>
    /// <returns>a list of string attribute names.</returns> 
    public virtual object[] GetList( string propertyName )
		{
      // Builds the drop-down choices for binding properties; the list's contents depend on the
      // record source type.
      List<object> ret = new List<object>();
      switch ( propertyName )
      {
        case ControlWrapper.TABLE_ATTRIBUTE:
        // The key-field property shares the table-attribute logic, but AllowTextEntry does not
        // allow typing for it.
        case "Source Table Key Field":
          // Controls that cannot be bound get an empty list rather than null.
          if ( RecordSourceType == FenraVio.RECORD_SOURCE.NUMBER_OF_RECORD_SOURCE_TYPES )
            return new object[] { };

          switch ( RecordSourceType )
          {
            case FenraVio.RECORD_SOURCE.QUERIED_RECORD:
              // For a queried record, each table named in the query contributes its attributes,
              // qualified with the table name; for example, table T with attributes A and B yields
              // "T.A" and "T.B".
              List<string> queryTableNames = QueryHelper.TableNamesInQuery( RecordSourceQuery, true );
              foreach ( string tableName in queryTableNames )
              {
                List<string> names = QueryHelper.FindCommonAttributeNames( QueryHelper.FindTables( tableName, AssignedTables ) );
                foreach ( string attrName in names )
                {
                  ret.Add( tableName + "." + attrName );
                }
              }
              return ret.ToArray();
            // For an unbound record, the choices are the names of the form's unbound values, with
            // no ordering or marking.
            case FenraVio.RECORD_SOURCE.UNBOUND_RECORD:
              // get the form's collection of unbounds
              List<object> unbounds = new List<object>();
              for ( short i = 0; i < this.Container.Form.Unbounds.Count; i++ )
              {
                unbounds.Add( this.Container.Form.Unbounds[i].Name );
              }
              return unbounds.ToArray();
          }

          // A current-record binding needs at least one assigned table; with none, the list is
          // empty.
          List<ITable> assignedTables = Container.Form.TablesImAssignedTo();
          if ( assignedTables.Count == 0 ) return new string[] { };

          // find all common attributes (use all if this control is optional)
          List<string> commonAttributeNames;
          // An optional control may bind to an attribute found in any assigned table, while others
          // are limited to attributes common to all of them.
          if ( _control.OptionalControl )
            commonAttributeNames = QueryHelper.FindAllAttributeNames( this.AssignedTables );
          else
            commonAttributeNames = QueryHelper.FindCommonAttributeNames( this.AssignedTables );

          // first load current value
          if ( !String.IsNullOrEmpty( TableAttribute ) )
          {
            ret.Add( TableAttribute );
          }

          // then load attributes that haven't been bound yet
          foreach ( string s in commonAttributeNames )
          {
            // Attributes not yet used by another control come first, and already used ones follow.
            // For example, common attributes A, B and C with B bound elsewhere and no current
            // value give the list A, C, B.
            if ( !this.MarkValue( ControlWrapper.TABLE_ATTRIBUTE, s ) )
            {
              ret.Add( s );
            }
          }

          // then load attributes that HAVE been bound
          foreach ( string s in commonAttributeNames )
          {
            if ( this.MarkValue( ControlWrapper.TABLE_ATTRIBUTE, s ) )
            {
              ret.Add( s );
            }
          }

          return ret.ToArray();
      }

      // Properties other than the two binding ones have no drop-down list.
      return null;
		}

    /// <summary>
    /// Returns a value indicating whether or not we allow the user to type in their own value for a propertyname
    /// </summary>
    public virtual bool AllowTextEntry( string propertyName )
		{
			// Only the bound attribute accepts free text besides the list, so the user can enter a
			// name the table lookup did not return.
			switch ( propertyName )
			{
				case ControlWrapper.TABLE_ATTRIBUTE:
					return true;

				default:
					return false;
			}
		}

    /// <summary>
    /// Indicates whether a value for a given propertyname has already been used in the form, so that the editor can bold the value.
    /// </summary>
    /// <param name="value">the value of the string to test</param>
    /// <returns>true if the value in the string has already been used</returns>
    public virtual bool MarkValue( string propertyName, object value )
    {
      // Reports whether another control already uses the value as its bound attribute, so the
      // editor can show it in bold.
      switch ( propertyName )
      {
        case ControlWrapper.TABLE_ATTRIBUTE:

          // must be a string (sanity)
          if ( !( value is string ) ) return false;

          // can't be in bold if it's the current table attribute (it must be being replaced)
          string tableAttribute = (string)value;
          // Matching ignores case under the current culture; the control's own current attribute
          // is never marked, so it can be kept or replaced without looking taken.
          if ( tableAttribute.Equals( TableAttribute, StringComparison.CurrentCultureIgnoreCase ) ) return false;

          // see if the table attribute is already in use
          foreach ( TabWrapper tab in Container.FormFormat.Tabs )
          {
            // Every control on every tab of the form format is searched, and then the controls of
            // this control's own container.
            foreach ( ControlWrapper cw in tab.Controls )
            {
              if ( tableAttribute.Equals( cw.TableAttribute, StringComparison.CurrentCultureIgnoreCase ) )
              {
                return true;
              }
            }
          }

          // Uses the same case-insensitive comparison as the tab search.
          foreach ( ControlWrapper cw in Container.Controls )
          {
            if ( tableAttribute.Equals( cw.TableAttribute, StringComparison.CurrentCultureIgnoreCase ) )
            {
              return true;
            }
          }

          return false;

        default:
          return false;
      }
    }
		#endregion



		#region Movement and resize support methods
		/// <summary>
		/// Moves up one row and lands on the grid. With DefaultTop 5 and row height 25, a Top of 55
		/// (on the grid) becomes 30, while a Top of 60 snaps to 55, the grid line above it.
		/// </summary>
		public void MoveUp()
		{
			short siTemp = (short)(this._control.Top - _container.DefaultTop);

			// if we are at a factor of the control interval,
			// simply subtract the interval in the next step
			if ( siTemp % this._container.DefaultRowHeight == 0 )
			{
				this._control.Top = (short)(siTemp - this._container.DefaultRowHeight + _container.DefaultTop);
			}
			else
			{
				// Integer division truncates, which rounds the offset down to the previous row
				// line.
				this._control.Top = (short)(siTemp / this._container.DefaultRowHeight * this._container.DefaultRowHeight + _container.DefaultTop);
			}

			if ( !SuspendDataUpdate )
			{
				_container.AdjustControlOrder();

				RaiseDataChanged();
			}
		}

		/// <summary>
		/// Always ends on the next grid line below. With DefaultTop 5 and row height 25, a Top of
		/// 55 and a Top of 60 both become 80.
		/// </summary>
		public void MoveDown()
		{
			short siTemp = (short)(this._control.Top + this._container.DefaultRowHeight - _container.DefaultTop);

			this._control.Top = (short)(siTemp / this._container.DefaultRowHeight * this._container.DefaultRowHeight + _container.DefaultTop);

			if ( !SuspendDataUpdate )
			{
				_container.AdjustControlOrder();

				RaiseDataChanged();
			}
		}

		/// <summary>
		/// Same arithmetic as MoveUp, using DefaultLeft and the column width: a position on the
		/// grid moves one column left, and one off the grid snaps to the column line to its left.
		/// </summary>
		public void MoveLeft()
		{
			short siTemp = (short)(this._control.Left - _container.DefaultLeft);
			if ( siTemp % this._container.DefaultColumnWidth == 0 )
			{
				this._control.Left = (short)(siTemp - this._container.DefaultColumnWidth + _container.DefaultLeft);
			}
			else
			{
				this._control.Left = (short)(siTemp / this._container.DefaultColumnWidth * this._container.DefaultColumnWidth + _container.DefaultLeft);
			}

			if ( !SuspendDataUpdate )
			{
				_container.AdjustControlOrder();

				RaiseDataChanged();
			}
		}

		/// <summary>
		/// Same arithmetic as MoveDown: the control lands on the next column line to the right.
		/// </summary>
		public void MoveRight()
		{
			short siTemp = (short)(this._control.Left + this._container.DefaultColumnWidth - _container.DefaultLeft);

			this._control.Left = (short)(siTemp / this._container.DefaultColumnWidth * this._container.DefaultColumnWidth + _container.DefaultLeft);

			if ( !SuspendDataUpdate )
			{
				_container.AdjustControlOrder();

				RaiseDataChanged();
			}
		}

		/// <summary>
		/// A height is on the grid when height + 5 is a multiple of the row height. With row height
		/// 25, a height of 45 becomes 70, and a height of 40 becomes 45, the next on-grid height.
		/// </summary>
		public void IncreaseHeight()
		{
			_control.Height += (short)(_container.DefaultRowHeight + 5);
			_control.Height = (short)(_control.Height / _container.DefaultRowHeight * _container.DefaultRowHeight - 5);

			if ( !SuspendDataUpdate )
			{
				_container.AdjustControlOrder();

				RaiseDataChanged();
			}
		}

		/// <summary>
		/// With row height 25, a height of 45 (on the grid) drops one row to 20, while a height of
		/// 40 rounds down to 20.
		/// </summary>
		public void DecreaseHeight()
		{
			int n = _control.Height + 5;
			if ( n % _container.DefaultRowHeight == 0 )
			{
				_control.Height -= _container.DefaultRowHeight;
			}
			else
			{
				_control.Height = (short)(n / _container.DefaultRowHeight * _container.DefaultRowHeight - 5);
			}

			// The result is never left below the control's minimum height.
			if ( _control.Height < _control.MinHeight ) _control.Height = _control.MinHeight;

			if ( !SuspendDataUpdate )
			{
				_container.AdjustControlOrder();

				RaiseDataChanged();
			}
		}

		/// <summary>
		/// With column width 100, a width of 95 becomes 195, and a width of 120 becomes 195 as
		/// well.
		/// </summary>
		public void IncreaseWidth()
		{
			short n = (short)(_control.Width + 5);
			n += _container.DefaultColumnWidth;

			_control.Width = (short)(n / _container.DefaultColumnWidth * _container.DefaultColumnWidth - 5);

			if ( !SuspendDataUpdate )
			{
				_container.AdjustControlOrder();

				RaiseDataChanged();
			}
		}

		/// <summary>
		/// With column width 100, a width of 195 becomes 95, and a width of 150 becomes 95 as well.
		/// </summary>
		public void DecreaseWidth()
		{
			short n = (short)(_control.Width + 5);
			if ( n % _container.DefaultColumnWidth == 0 )
			{
				n -= _container.DefaultColumnWidth;
			}
			else
			{
				n = (short)(n / _container.DefaultColumnWidth * _container.DefaultColumnWidth);
			}

			_control.Width = (short)(n - 5);

			// The lower bound here is 5 rather than MinWidth.
			if ( _control.Width < 5 ) _control.Width = 5;

			if ( !SuspendDataUpdate )
			{
				_container.AdjustControlOrder();

				RaiseDataChanged();
			}
		}

		public bool TopIsOnGrid
		{
			get
			{
				// Top is measured from DefaultTop in whole rows; RefreshProperties shows -1 for
				// Top when this is false.
				return ( this._control.Top - _container.DefaultTop ) % _container.DefaultRowHeight == 0;
			}
		}

		public bool LeftIsOnGrid
		{
			get
			{
				// The column counterpart of TopIsOnGrid, measured from DefaultLeft.
				return ( this._control.Left - _container.DefaultLeft ) % _container.DefaultColumnWidth == 0;
			}
		}

		public bool HeightIsOnGrid
		{
			get
			{
				// For example, with row height 25, heights of 20, 45 and 70 are on the grid.
				return ( this._control.Height + 5 ) % _container.DefaultRowHeight == 0;
			}
		}

		public bool WidthIsOnGrid
		{
			get
			{
				// For example, with column width 100, widths of 95 and 195 are on the grid.
				return ( this._control.Width + 5 ) % _container.DefaultColumnWidth == 0;
			}
		}

		/// <summary>
		/// Adjust the size and position so that the control aligns correctly to the grid
		/// </summary>
		public void SnapToGrid()
		{
			SnapToGrid( true );
		}

		/// <summary>
		/// Snaps position, and optionally size, to the nearest grid line by trying both directions
		/// and restoring the old value after each try.
		/// </summary>
		public void SnapToGrid( bool snapSize )
		{
			bool bOldSuspend = this.SuspendDataUpdate;
			// Updates are suspended so the trial moves do not reorder the container or raise
			// DataChanged; the previous flag is restored afterwards.
			SuspendDataUpdate = true;

			// position
			if ( !TopIsOnGrid )
			{
				// The trial moves write to _control directly, so resetting Top to oldVal undoes
				// each try exactly.
				short oldVal = this._control.Top;

				MoveUp();
				int iDifference = oldVal - this._control.Top;
				this._control.Top = oldVal;

				MoveDown();
				int iDifference2 = this._control.Top - oldVal;
				this._control.Top = oldVal;

				// The shorter move wins, and a tie goes up. With DefaultTop 5 and row height 25, a
				// Top of 65 is 10 below 55 and 15 above 80, so it snaps to 55.
				if ( iDifference > iDifference2 )
				{
					MoveDown();
				}
				else
				{
					MoveUp();
				}
			}

			if ( !LeftIsOnGrid )
			{
				short oldVal = this._control.Left;

				MoveLeft();
				int iDifference = oldVal - this._control.Left;
				this._control.Left = oldVal;

				MoveRight();
				int iDifference2 = this._control.Left - oldVal;
				this._control.Left = oldVal;

				if ( iDifference > iDifference2 )
				{
					MoveRight();
				}
				else
				{
					MoveLeft();
				}
			}

			// With snapSize false only position is snapped, and any off-grid size is kept.
			if ( snapSize )
			{
				if ( !HeightIsOnGrid )
				{
					int iOldValue = this._control.Height;

					IncreaseHeight();
					int iDifference = this._control.Height - iOldValue;
					this._control.Height = (short)iOldValue;

					DecreaseHeight();
					int iDifference2 = iOldValue - this._control.Height;
					this._control.Height = (short)iOldValue;

					// Shrinking is chosen only when growing would be the longer change and the
					// height is above MinHeight; otherwise the control grows, so ties also grow.
					if ( iDifference > iDifference2 && this._control.Height > this._control.MinHeight )
					{
						DecreaseHeight();
					}
					else
					{
						IncreaseHeight();
					}

				}

				if ( !WidthIsOnGrid )
				{
					int iOldValue = this._control.Width;

					IncreaseWidth();
					int iDifference = this._control.Width - iOldValue;
					this._control.Width = (short)iOldValue;

					DecreaseWidth();
					int iDifference2 = iOldValue - this._control.Width;
					this._control.Width = (short)iOldValue;

					if ( iDifference > iDifference2 && this._control.Width > this._control.MinWidth )
					{
						DecreaseWidth();
					}
					else
					{
						IncreaseWidth();
					}

				}
			}

			// A single reorder and notification follows, and only if the caller had not already
			// suspended updates.
			this.SuspendDataUpdate = bOldSuspend;

			if ( !SuspendDataUpdate )
			{
				_container.AdjustControlOrder();

				RaiseDataChanged();
			}
		}

		public bool HitTest( System.Drawing.Point pos )
		{
			// The bounds are inclusive on all four edges, so a point exactly on the right or
			// bottom edge counts as a hit.
			bool bRet = ( this._control.Left <= pos.X &&
				this._control.Left + this._control.Width >= pos.X &&
				this._control.Top <= pos.Y &&
				this._control.Top + this._control.Height >= pos.Y );

			// Subscribers are notified only for hits.
			if ( bRet && HitTestTrue != null )
				HitTestTrue();

			return bRet;
		}

		public bool OverlapsAnotherControl()
		{
			// Tests only this control's four corners against each other control in the same
			// container.
			foreach ( ControlWrapper c in _container.Controls )
			{
				if ( c != this )
				{
					if ( c.HitTest( new System.Drawing.Point( this.Left, this.Top ) ) ||
						c.HitTest( new System.Drawing.Point( this.Left + this.Width, this.Top ) ) ||
						c.HitTest( new System.Drawing.Point( this.Left, this.Top + this.Height ) ) ||
						c.HitTest( new System.Drawing.Point( this.Left + this.Width, this.Top + this.Height ) ) )
					{
						return true;
					}
				}
			}

			return false;
		}
		#endregion

		#region Misc methods
		public void Remove()
		{
			// The container does the actual removal.
			_container.RemoveControl( this );
		}
		#endregion

		#region Events and event posting support
		/// <summary>
		/// Raised by HitTest each time a point falls inside the control.
		/// </summary>
		public event ControlHitEventHandler HitTestTrue;

		/// <summary>
		/// Notify subscribers that something changed
		/// </summary>
		public void RaiseDataChanged()
		{
			// Suspension drops the notification entirely; SnapToGrid makes up for that by raising
			// once after restoring the flag.
			if ( SuspendDataUpdate ) return;

			if ( DataChanged != null )
				DataChanged();
		}

		public event DataChangedEventHandler DataChanged;

		public event ChildAddedRemovedEventHandler ChildAdded;

		public event ChildAddedRemovedEventHandler ChildRemoved;
		#endregion

		#region Validation
    protected virtual bool IsValidBoundAttributeType( IAttribute attr )
    {
      // The base level accepts every attribute type.
      return true;
    }

    //Derived class should first check the base implementation and only continue validation if the base was valid.
    /// <summary>
    /// validates this control
    /// </summary>
    /// <returns>validationResult containing recursive descent over children validationResults.</returns>
    public virtual Util.Validation.ValidationResult Validate(IEnumerable<ITable> assignedTables)
    {
      // Any exception during the checks, including one thrown by the query helper, is turned into
      // a single failed message instead of propagating.
      try
      {
        Util.Validation.ValidationResult vr = new Util.Validation.ValidationResult();

        if ( _control.Height < _control.MinHeight )
        {
          vr.AddWarning( "Control height is less than minimum height", ControlWrapper.HEIGHT, this );
        }

        if ( _control.Width < _control.MinWidth )
        {
          vr.AddWarning( "Control width is less than minimum width", ControlWrapper.WIDTH, this );
        }

        // A Left or Top below 5 is reported as outside the visible area.
        if ( _control.Left < 5 )
        {
          vr.AddWarning( "Control is outside of visible form area", ControlWrapper.LEFT, this );
        }

        if ( _control.Top < 5 )
        {
          vr.AddWarning( "Control is outside of visible form area", ControlWrapper.TOP, this );
        }

        // The right and bottom edges are compared with the container's client size.
        if ( _control.Left + _control.Width > _container.ClientWidth )
        {
          vr.AddWarning( "Control is outside of visible form area", ControlWrapper.WIDTH, this );
        }

        if ( _control.Top + _control.Height > _container.ClientHeight )
        {
          vr.AddWarning( "Control is outside of visible form area", ControlWrapper.HEIGHT, this );
        }

        // A null label would throw here and end up in the catch block as a failed message.
        if ( _control.Label.Length == 0 )
        {
          vr.AddWarning( "Control does not have a label", ControlWrapper.LABEL, this );
        }

        // The warning is attached to the Top property.
        if ( OverlapsAnotherControl() )
        {
          vr.AddWarning( "Control overlaps another control", ControlWrapper.TOP, this );
        }

        // A logical query is required only when logic enables, disables, shows or hides the
        // control; a disabled or other logic type needs no query.
        switch ( _control.LogicalControlType )
        {
          case FenraVio.LOGICAL_CONTROL_TYPE.LOGICAL_ENABLE_DISABLE:
          case FenraVio.LOGICAL_CONTROL_TYPE.LOGICAL_SHOW_HIDE:
            if ( String.IsNullOrEmpty( _control.LogicalQuery ) )
            {
              vr.AddFailedMessage( "Control must have a logical query if the logical control is enabled.", ControlWrapper.LOGICAL_QUERY, this );
            }
            else if ( !QueryHelper.IsValidQuery( _control.LogicalQuery, assignedTables, QueryClass.Logical ) )
            {
              // The query is validated a second time only to collect its individual errors, each
              // of which becomes its own failed message.
              List<QueryHelper.QueryError> errors = QueryHelper.ValidateQuery( _control.LogicalQuery, assignedTables, QueryClass.Logical );
              foreach ( QueryHelper.QueryError err in errors )
              {
                vr.AddFailedMessage( "Logical query error: " + err.Error, ControlWrapper.LOGICAL_QUERY, this );
              }
            }
            break;
          case FenraVio.LOGICAL_CONTROL_TYPE.LOGICAL_CONTROL_DISABLED:
          default:
            break;
        }

        //checks the bound attribue exists in the assigned tables,
        //(moved to virtual method since the ICoordinateControlValidation needed to change the description)
        if ( _recordSource != null && this.ValidateRecordSource )
          vr.AddChild( ValidateAttributeIsInBoundTables( this.BoundAttributeDescription, BoundAttributePropertyName, _recordSource.TableAttribute, assignedTables ) );


        // Runs only on the normal path, so an exception caught below stays a failure even for an
        // optional control.
        FinalizeValidation( vr );
        return vr;
      }
      catch ( Exception ex )
      {
        //catch all exceptions in this method, because exceptions from the database resulting in a web exception
        Util.Validation.ValidationResult vrTemp = new GARRALIA.Util.Validation.ValidationResult();
        // The message carries the full exception text and has no property name attached.
        vrTemp.AddFailedMessage( "Exception while validating: " + ex.ToString(), null, this );
        return vrTemp;
      }
    }

    /// <summary>
    /// should return a textual pdecription of the attribute this control is bound to ( e.g. numeric wants integar attribute )
    /// used in developing display strings for validation errors.
    /// </summary>
    protected virtual string BoundAttributeDescription
    {
      get
      {
        // Used as the prefix of binding messages, for example "Bound attribute is required."
        return "Bound";
      }
    }

    protected virtual string BoundAttributePropertyName
    {
      get
      {
        // The property that binding messages point at; subclasses can redirect them to another
        // property.
        return ControlWrapper.TABLE_ATTRIBUTE;
      }
    }

    /// <summary>
    /// applies this attribute to the given table object
    /// </summary>
    /// <param name="attributeDescription">textual discription of the bound attribute e.g. "Bound integer"</param>
    protected Util.Validation.ValidationResult ValidateAttributeIsInBoundTables( string attributeDescription, string attributeProperty, string tableAttribute, IEnumerable<ITable> assignedTables )
    {
      // Expects _recordSource to be non-null, since it reads the bound attribute from it; Validate
      // only calls this after that check.
      Util.Validation.ValidationResult vr = new GARRALIA.Util.Validation.ValidationResult();

      if ( String.IsNullOrEmpty( this._recordSource.TableAttribute ) )
      {
        vr.AddFailedMessage( attributeDescription + " attribute is required.", attributeProperty, this );
      }
      else
      {
        // This cast succeeds because _recordSource, when set, is this same control.
        FenraVio.IRecordSource recordSource = (FenraVio.IRecordSource) this._control;

        switch ( recordSource.RecordSource )
        {
          case FenraVio.RECORD_SOURCE.CURRENT_RECORD:
            // A current-record binding must exist in every assigned table, not just in one of
            // them.
            if ( !QueryHelper.AttributeExistsInAllTables( this._recordSource.TableAttribute, assignedTables ) )
            {
              vr.AddFailedMessage( attributeDescription + " attribute: \"" + this._recordSource.TableAttribute + "\" not found all assigned tables", attributeProperty, this );
            }
            break;

          case FenraVio.RECORD_SOURCE.QUERIED_RECORD:
            if ( this._recordSource.TableAttribute != null )
            {
              //new checks for multiselect
              if ( this._recordSource.TableAttribute.Split( new char[] { '.' } ).Length == 3 )
              {
                // The query is checked only once the attribute has the three-part form.
                if ( !QueryHelper.IsValidQuery( this._recordSource.SQLQuery, assignedTables, QueryClass.Standard ) )
                {
                  List<QueryHelper.QueryError> errors = QueryHelper.ValidateQuery( this._recordSource.SQLQuery, assignedTables, QueryClass.Standard );
                  foreach ( QueryHelper.QueryError err in errors )
                  {
                    vr.AddFailedMessage( "Query Errors: " + err.Error, ControlWrapper.REC_SOURCE_QUERY, this );
                  }
                }
                // Each assigned table whose projection lacks the attribute adds its own failed
                // message, so a table-independent failure repeats once per table.
                foreach ( ITable t in assignedTables )
                {
                  if ( !QueryHelper.IsValidQueryProjectionAttribute( this._recordSource.TableAttribute, this._recordSource.SQLQuery, t.QualifiedCPName ) )
                  {
                    vr.AddFailedMessage( attributeDescription + " attribute not found in query.", attributeProperty, this );
                  }
                }
              }
              else
              {
                // For example, "DB.Table.Attr" splits into three parts and passes, while
                // "Table.Attr" gives two and fails.
                vr.AddFailedMessage( attributeDescription + " attribute must be a fully qualified attribute name (DB.Table.Attribute)", attributeProperty, this );
              }
            }
            break;

          case FenraVio.RECORD_SOURCE.UNBOUND_RECORD:

            bool bCreated = false;

            // make sure no dots
            if ( this._recordSource.TableAttribute.Contains( "." ) )
            {
              // A dot in an unbound name is a failure, reported against the record-source
              // property.
              vr.AddFailedMessage( "Unbound attributes must not contain reserverd characters (.)", ControlWrapper.REC_SOURCE, this);
            }

            // make sure it exists  
            for ( int i = 0; i < this.Container.Form.Unbounds.Count; i++ )
            {
              // Unlike MarkValue, this lookup is case-sensitive.
              if ( this.Container.Form.Unbounds[i].Name.Equals( this._recordSource.TableAttribute ) )
              {
                bCreated = true;
                break;
              }
            }

            if ( !bCreated )
            {
              // An unknown unbound name is only a warning, because it is created at runtime.
              vr.AddWarning( "Unbound attribute: \"" + this._recordSource.TableAttribute + "\" is not defined.  It will be created at runtime.", attributeProperty, this );
            }

            break;
        }
      }
      return vr;
    }

    protected void FinalizeValidation( Util.Validation.ValidationResult result )
    {
      // For an optional control, every error step in the result becomes a warning, so an optional
      // control's problems never block the form.
      if ( this._control.OptionalControl )
      {
        foreach ( Util.Validation.ValidationStepResult sr in result.ValidationStepResults )
        {
          if ( sr.Class == Util.Validation.ValidationStepResult.StepClass.Error )
            sr.Class = Util.Validation.ValidationStepResult.StepClass.Warning;
        }
      }
    }

    /// <summary>
    /// force disable validation when record source attribute is not meant to be validated (must return to this state when reverting to normal control properties E.G. @see RelationshipRunTimeControlWrapper.cs ). 
    /// This property is used to bypass record source validation for the control in all cases @see Validate()
    /// </summary>
    protected virtual bool ValidateRecordSource
    {
      get
      {
        // Subclasses can override this to turn off the record-source check.
        return _validateRecordSource;
      }
      set
      {
        _validateRecordSource = value;
      }
    }
    #endregion

    public FormFormatWrapper FormFormat
    {
      get
      {
        // Forwards to the container's form format, which MarkValue also searches through for bound
        // controls.
        return Container.FormFormat;
      }
    }

    #region IQueryTypeEditorClient Members

    public virtual DataInterchange.QueryClass QueryBuilderType( string propertyName )
    {
      // Tells the query editor which kind of builder to open; any name other than the logical
      // query gets the standard builder.
      switch ( propertyName )
      {
        case ControlWrapper.REC_SOURCE_QUERY:
          return DataInterchange.QueryClass.Standard;
        case ControlWrapper.LOGICAL_QUERY:
          return DataInterchange.QueryClass.Logical;
      }
      return DataInterchange.QueryClass.Standard;
    }

    public virtual List<DataInterchange.ITable> AssignedTables
    {
      get
      {
        // Read again on every access from the form; GetList uses it for attribute lookup, so an
        // override changes the offered attributes.
        return Container.Form.TablesImAssignedTo();
      }
    }

    #endregion
  }
}
