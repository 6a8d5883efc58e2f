namespace FenraVio
{
	// Summary:
	//     Enumerator of the indexing starts at.
	public enum INDEXING_STARTS_AT
	{
		// Summary:
		//     Starts at Zero.
		ISA_ZERO,
		// Summary:
		//     Starts at One.
		ISA_ONE,
		// Summary:
		//     The number of indexing starts at.
		NUM_INDEXING_STARTS_AT
	}

	// Summary:
	//     GARRALIACustomizableDataFormsDT the input control data source.
	public enum INPUT_CONTROL_DATA_SOURCE
	{
		// Summary:
		//     Data source is static.
		DATA_SOURCE_STATIC,
		// Summary:
		//     Data source is dependent on a feature.
		DATA_SOURCE_DEPENDENT_FEATURE,
		// Summary:
		//     Data source is dyanmic.
		DATA_SOURCE_DYNAMIC,
		// Summary:
		//     The number of input control data sources.
		NUMBER_OF_INPUT_CONTROL_DATA_SOURCES
	}

	// Summary:
	//     GARRALIACustomizableDataFormsDT the input control data target.
	public enum INPUT_CONTROL_DATA_TARGET
	{
		// Summary:
		//     Data target is static.
		DATA_TARGET_STATIC,
		// Summary:
		//     Data target is a database.
		DATA_TARGET_DATABASE,
		// Summary:
		//     The number of input control data targets.
		NUMBER_OF_INPUT_CONTROL_DATA_TARGETS
	}

	// Summary:
	//     Contains the input control type.
	public enum INPUT_CONTROL_TYPE
	{
		// Summary:
		//     INPUT CALC.
		INPUT_CALCULATION,
		// Summary:
		//     INPUT CALC AREA.
		INPUT_CALCULATED_AREA,
		// Summary:
		//     INPUT CALC LENGTH.
		INPUT_CALCULATED_LENGTH,
		// Summary:
		//     INPUT COMBO.
		INPUT_COMBOBOX,
		// Summary:
		//     INPUT EDIT.
		INPUT_EDIT,
		// Summary:
		//     INPUT_CHECKBOX.
		INPUT_CHECKBOX,
		// Summary:
		//     INPUT COORD.
		INPUT_COORDINATE,
		// Summary:
		//     INPUT GROUPBOX.
		INPUT_GROUPBOX,
		// Summary:
		//     INPUT RADIO.
		INPUT_RADIO,
		// Summary:
		//     INPUT TEXT.
		INPUT_TEXT,
		// Summary:
		//     INPUT ATTACHMENT.
		INPUT_ATTACHMENT,
		// Summary:
		//     INPUT NARRATIVE.
		INPUT_NARRATIVE,
		// Summary:
		//     INPUT SUMMARY.
		INPUT_SUMMARY,
		// Summary:
		//     INPUT OFFSET.
		INPUT_OFFSET_MEASUREMENT,
		// Summary:
		//     INPUT PICTURE.
		INPUT_PICTURE,
		// Summary:
		//     INPUT SET VALUES.
		INPUT_SETVALUES,
		// Summary:
		//     INPUT ASTM F2897 DECODER.
		INPUT_ASTM_F2897_DECODER,
		// Summary:
		//     INPUT BOREHOLE.
		INPUT_BOREHOLE,
		// Summary:
		//     INPUT EXTERNAL APP.
		INPUT_EXTERNAL_APP,
		// Summary:
		//     INPUT INDEXING CONTROL.
		INPUT_INDEXING,
		// Summary:
		//     INPUT RROFFSET CONTROL.
		INPUT_RROFFSET,
		// Summary:
		//     The number of defined input control types.
		NUMBER_OF_INPUT_CONTROL_TYPES
	}

	// Summary:
	//     Contains the input form type.
	public enum INPUT_FORM_TYPE
	{
		// Summary:
		//     LIBRARY FORM.
		LIBRARY_FORM,
		// Summary:
		//     CUSTOM FORM.
		CUSTOM_FORM,
		// Summary:
		//     The number of defined Input Form Types.
		NUMBER_OF_INPUT_FORM_TYPES
	}
}
