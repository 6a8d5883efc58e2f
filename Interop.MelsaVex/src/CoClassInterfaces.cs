// The parts of the interop assembly that tlbimp writes beside the dumped types and that the
// dump lacks: the coclass interfaces (X for XClass : IX, X) and the _Event interface of the
// export server's event source. A coclass interface carries its default interface's Guid.
using System.Runtime.InteropServices;

namespace MelsaVex
{
    [ComImport, Guid("3E9653F6-E784-11D1-884F-0020AF6D8CA9"), CoClass(typeof(ExportClass))]
    public interface Export : IExport, IExportEvents_Event
    {
    }

    [ComImport, Guid("3E9653F8-E784-11D1-884F-0020AF6D8CA9"), CoClass(typeof(ExportStatisticsClass))]
    public interface ExportStatistics : IExportStatistics
    {
    }

    [ComEventInterface(typeof(IExportEvents), typeof(IExportEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface IExportEvents_Event
    {
        event IExportEvents_ProgressEventHandler Progress;

        event IExportEvents_LogEventHandler Log;

        event IExportEvents_ProcessingCompleteEventHandler ProcessingComplete;
    }
}
