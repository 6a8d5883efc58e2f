/*
 * Declares the enums, delegates and interfaces the forms designer uses to describe input-form
 * controls and their containers. Most enums give each member an explicit integer, so a cast to or
 * from another type keeps the numeric value, not the declaration order. Several enums skip values
 * or list them out of order. IControlContainer lets forms and tabs expose the same layout
 * defaults, control list and reorder event. The query-format callback lets an insert or paste ask
 * the caller which format to use.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using GARRALIA.DataInterchange.Base;

namespace GARRALIA.DataInterchangeUI.Editor.Forms
{
    /// <summary>
    /// Declared out of numeric order: Combo is 0 and List is 1, so
    /// default(COMBO_CONTROL_TYPE_WRAPPER) is Combo.
    /// </summary>
    internal enum COMBO_CONTROL_TYPE_WRAPPER
    {
        List = 1,
        Combo = 0
    }

    internal enum COORDINATE_DISPLAY_WRAPPER
    {
        Application = 0,
        UTM = 1,
        LL_Deg = 2,
        LL_DegMin = 3,
        LL_DegMinSec = 4
    }

    internal enum COORDINATE_LOCATION_WRAPPER
    {
        ExtentUpperLeft = 0,
        ExtentCenter = 1,
        VertexAverage = 2
    }

    internal delegate void ChildAddedRemovedEventHandler(object child);

    internal delegate void ControlHitEventHandler();

    internal enum DISPLAY_FORMAT_WRAPPER
    {
        Standard = 0,
        NumericAsStation = 1,
        IntegerAsI64Hex = 2
    }

    internal delegate void DataChangedEventHandler();

    internal enum FORMS_AREA_UNITS_WRAPPER
    {
        SqMeters = 0,
        SqKM = 1,
        SqFt = 2,
        SqYds = 3,
        SqMi = 4,
        Acres = 5,
        Hectares = 6
    }

    internal enum FORMS_DISTANCE_UNITS_WRAPPER
    {
        Meters = 0,
        KM = 1,
        Feet = 2,
        Yards = 3,
        Miles = 4
    }

    /// <summary>
    /// An event can only be raised inside the class that declares it. RaiseChildrenReordered exists
    /// so that code outside the implementer can fire ChildrenReordered.
    /// </summary>
    internal interface IControlContainer
    {
        short DefaultColumnWidth { get; }

        short DefaultRowHeight { get; }

        short DefaultTop { get; }

        short DefaultLeft { get; }

        ControlWrapper AddControl(FenraVio.INPUT_CONTROL_TYPE type);

        void RemoveControl(ControlWrapper control);

        short NumColumns { get; }

        bool ControlsContains(string name);

        void AdjustControlOrder();

        List<ControlWrapper> Controls { get; }

        FormWrapper Form { get; }

        FormFormatWrapper FormFormat { get; }

        short NextControlTop { get; }

        short ClientHeight { get; }

        short ClientWidth { get; }

        event DataChangedEventHandler ChildrenReordered;

        void RaiseChildrenReordered();

        bool IsTab { get; }

        short TabIndex { get; }
    }

    internal interface IFindFormat
    {
        FormFormatWrapper FormFormat { get; }
    }

    internal interface IInsertFormComponentTarget
    {
        bool CanInsert(List<object> objs);

        bool Insert(List<object> objs, QueryFormatCallbackHandler queryFormatCallback, Point pasteOffset);
    }

    internal enum INDEXING_STARTS_AT_WRAPPER
    {
        Zero = 0,
        One = 1
    }

    /// <summary>
    /// No member has the value 1. Casting 1 to this type still compiles, but the result matches no
    /// name. LIST_CONTROL_DATA_SOURCE_WRAPPER has the same gap.
    /// </summary>
    internal enum INPUT_CONTROL_DATA_SOURCE_WRAPPER
    {
        StaticText = 0,
        FromDatabase = 2
    }

    internal enum INPUT_CONTROL_DATA_TARGET_WRAPPER
    {
        Display = 0,
        DisplayAndStore = 1
    }

    internal interface IRequiredFieldValidation
    {
        FenraVio.REQUIRED_FIELD RequiredValidation { get; set; }
    }

    internal interface ITreeViewUpdater
    {
        event DataChangedEventHandler DataChanged;

        event ChildAddedRemovedEventHandler ChildAdded;

        event ChildAddedRemovedEventHandler ChildRemoved;
    }

    internal enum LIST_CONTROL_DATA_SOURCE_WRAPPER
    {
        Static = 0,
        Queried = 2
    }

    /// <summary>
    /// EnableDisable is 1 and ShowHide is 2, whatever the listing order suggests.
    /// </summary>
    internal enum LOGICAL_CONTROL_TYPE_WRAPPER
    {
        Disabled = 0,
        ShowHide = 2,
        EnableDisable = 1
    }

    internal enum MIN_MAX_TYPE_WRAPPER
    {
        Double = 0,
        Datetime = 1
    }

    internal enum OFFSET_MEASUREMENT_TYPE_WRAPPER
    {
        OneShotHeight = 0,
        TwoShotMissingLine = 1,
        TwoShotArea = 2,
        ThreeShotHeight = 3,
        MultiShotLength = 4,
        MultiShotMultiCornerArea = 5
    }

    /// <summary>
    /// Given the candidate formats, the handler returns the single FORMAT_TYPE chosen.
    /// </summary>
    internal delegate FenraVio.FORMAT_TYPE QueryFormatCallbackHandler(List<FenraVio.FORMAT_TYPE> AvailableFormats);

    internal enum RECORD_SOURCE_WRAPPER
    {
        CurrentRecord = 0,
        QueriedRecord = 1,
        Temporary = 2
    }

    internal enum REQUIRED_FIELD_TYPE_WRAPPER
    {
        NotRequired = 0,
        AlwaysRequired = 1,
        OnlyOnFinalValidation = 2
    }

    internal delegate FormsLibraryWrapper RetrieveWrapperEventHandler(FormsLibrary library);

    internal enum SETVALUE_SOURCE_WRAPPER
    {
        Static = 0,
        Temporary = 1,
        Query = 2,
        Nullify = 3,
        CurrentRecord = 4
    }

    /// <summary>
    /// Descending is 0, so the default value of this enum is Descending, not Ascending.
    /// </summary>
    internal enum SORT_DIRECTION_WRAPPER
    {
        Ascending = 1,
        Descending = 0
    }

    internal enum SUMMARY_MODE_WRAPPER
    {
        OneToMany = 0,
        OneToOne = 1,
        SelfReference = 2
    }

    /// <summary>
    /// Value 1 is absent here, whereas in LOGICAL_CONTROL_TYPE_WRAPPER it is EnableDisable, so a
    /// tab has only Disabled or ShowHide.
    /// </summary>
    internal enum TAB_LOGICAL_CONTROL_TYPE_WRAPPER
    {
        Disabled = 0,
        ShowHide = 2
    }
}
