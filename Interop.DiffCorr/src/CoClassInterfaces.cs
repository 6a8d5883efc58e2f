// The parts of the interop assembly that tlbimp writes beside the dumped types and that the
// dumps lack: the coclass interfaces (X for XClass : IX, X) and the _Event interfaces of the
// event sources. A coclass interface carries its default interface's Guid.
namespace DiffCorr
{
    using System.Runtime.InteropServices;

    [ComImport, Guid("FD185075-6567-4649-8809-08FBF99C49F7"), CoClass(typeof(BaseDataClass))]
    public interface BaseData : IBaseData
    {
    }

    [ComImport, Guid("1E8FC7A7-2447-491E-8620-C805373AF9F4"), CoClass(typeof(BaseDataManagerClass))]
    public interface BaseDataManager : IBaseDataManager, IBaseDataManagerEvents_Event
    {
    }

    [ComImport, Guid("B9138F6B-FB3A-4031-8D7A-F4D75BB83D34"), CoClass(typeof(BaseDataSetClass))]
    public interface BaseDataSet : IBaseDataSet
    {
    }

    [ComImport, Guid("664240D0-7082-4CBC-8CC0-654F3D6FB3B0"), CoClass(typeof(BaseProviderClass))]
    public interface BaseProvider : IBaseProvider
    {
    }

    [ComImport, Guid("C8B3B3D7-F16B-415C-B7CA-B6606CB7247A"), CoClass(typeof(BaseProviderGroupArrayClass))]
    public interface BaseProviderGroupArray : IBaseProviderGroupArray
    {
    }

    [ComImport, Guid("1E503632-7482-4846-95A6-DA7A8C22F819"), CoClass(typeof(BaseProviderManagerClass))]
    public interface BaseProviderManager : IBaseProviderManager, IBaseProviderManagerEvents_Event
    {
    }

    [ComImport, Guid("DBB38528-2329-423A-BF46-D0ABF8514875"), CoClass(typeof(BaseProviderSetClass))]
    public interface BaseProviderSet : IBaseProviderSet
    {
    }

    [ComImport, Guid("AED82BE7-BFE5-4AB3-AAE6-8FC1137B2C0E"), CoClass(typeof(CorrectProcessorClass))]
    public interface CorrectProcessor : ICorrectProcessor, ICorrectProcessorEvents_Event
    {
    }

    [ComImport, Guid("1C7651B6-A39D-4E18-8877-3310ED8D5205"), CoClass(typeof(MultiBaseProviderDataClass))]
    public interface MultiBaseProviderData : IMultiBaseProviderData
    {
    }

    [ComImport, Guid("CA9AF1C4-4D7D-4D4B-BA8B-9FD65B060C6F"), CoClass(typeof(MultiBaseProviderDownloadClass))]
    public interface MultiBaseProviderDownload : IMultiBaseProviderDownload, IBaseDataManagerEvents_Event
    {
    }

    [ComImport, Guid("2CF1A716-0545-4848-B1B4-2BD9F72DF2B4"), CoClass(typeof(RequestedSolutionTypesClass))]
    public interface RequestedSolutionTypes : IRequestedSolutionTypes
    {
    }

    [ComImport, Guid("E7B6FE75-5EB0-40D8-9986-106DD784952C"), CoClass(typeof(SessionSegmentClass))]
    public interface SessionSegment : ISessionSegment
    {
    }

    [ComImport, Guid("3E2237DA-FD24-4191-BE19-328EE3427462"), CoClass(typeof(SessionSegmentSetClass))]
    public interface SessionSegmentSet : ISessionSegmentSet
    {
    }

    [ComImport, Guid("24B3DEF1-26D5-4F21-A30B-0E9931A2AE11"), CoClass(typeof(SessionSegmentSetBuilderClass))]
    public interface SessionSegmentSetBuilder : ISessionSegmentSetBuilder
    {
    }

    [ComImport, Guid("058DD407-01C4-4567-B144-1715C748C21E"), CoClass(typeof(TimePeriodSetClass))]
    public interface TimePeriodSet : ITimePeriodSet
    {
    }

    /// <summary>
    /// An element of a TimePeriodSet. Its own interface and class are in none of the dumps, and no
    /// caller reads a member of it.
    /// </summary>
    public interface TimePeriod
    {
    }

    /// <summary>
    /// A named group of base providers. Its own interface is in none of the dumps; the members are
    /// the ones the callers use. BaseProviderGroupClass is its stand-in.
    /// </summary>
    public interface BaseProviderGroup
    {
        string Name { get; set; }

        BaseProviderSet Providers { get; set; }
    }

    [ComEventInterface(typeof(IBaseDataManagerEvents), typeof(IBaseDataManagerEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface IBaseDataManagerEvents_Event
    {
        event IBaseDataManagerEvents_OnProgressEventHandler OnProgress;

        event IBaseDataManagerEvents_OnLogEventHandler OnLog;
    }

    [ComEventInterface(typeof(IBaseProviderManagerEvents), typeof(IBaseProviderManagerEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface IBaseProviderManagerEvents_Event
    {
        event IBaseProviderManagerEvents_OnProgressEventHandler OnProgress;

        event IBaseProviderManagerEvents_OnLogEventHandler OnLog;
    }

    [ComEventInterface(typeof(ICorrectProcessorEvents), typeof(ICorrectProcessorEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface ICorrectProcessorEvents_Event
    {
        event ICorrectProcessorEvents_OnProgressEventHandler OnProgress;

        event ICorrectProcessorEvents_OnLogEventHandler OnLog;
    }
}
