// Stand-in for the export server's Export coclass (ExportClass, CLSID 3E9653F4-…, ProgID
// "MelsaVex.Application"), whose native server is not on these machines. Every Export object
// holds a licence seat of the office software; like a licence server, this stand-in has no seat
// to give, so creating one fails the way the server fails when no seat is free.
using System;
using System.Runtime.InteropServices;

namespace MelsaVex
{
    [Guid("3E9653F4-E784-11D1-884F-0020AF6D8CA9")]
    [ClassInterface(ClassInterfaceType.None)]
    public class ExportClass : IExport, Export, IExportEvents_Event
    {
        /// <summary>
        /// The HRESULT creation fails with when the server has no licence seat free and does not
        /// start (CO_E_SERVER_EXEC_FAILURE).
        /// </summary>
        public const int E_NO_LICENCE_SEAT = unchecked((int)0x80080005);

        public ExportClass()
        {
            throw NoSeat();
        }

        private static COMException NoSeat()
        {
            return new COMException("There are no more licences available for the export server.", E_NO_LICENCE_SEAT);
        }

        // No instance is ever made, so none of the members below is reached.
        public virtual string Version => throw NoSeat();
        public virtual short NumberOfSetupNames => throw NoSeat();
        public virtual string SetupName { set => throw NoSeat(); }
        public virtual string OutputFiles => throw NoSeat();
        public virtual void PerformExport(object ShowProgress = null, object ParentWindow = null) => throw NoSeat();
        public virtual void Stop() => throw NoSeat();
        public virtual bool ShowSettingsDialog(object ParentWindow = null) => throw NoSeat();
        public virtual bool AddInputFile(string File) => throw NoSeat();
        public virtual bool SetInputFolder(string Path) => throw NoSeat();
        public virtual string GetSetupName(short Index) => throw NoSeat();
        public virtual bool NewSetup(object ParentWindow = null) => throw NoSeat();
        public virtual bool DeleteSetup() => throw NoSeat();
        public virtual void ChangeTimeZone(double NewTimeZoneOffset) => throw NoSeat();
        public virtual void SetExportUncorrected(int ExportUncorrected) => throw NoSeat();
        public virtual event IExportEvents_ProgressEventHandler Progress { add => throw NoSeat(); remove { } }
        public virtual event IExportEvents_LogEventHandler Log { add => throw NoSeat(); remove { } }
        public virtual event IExportEvents_ProcessingCompleteEventHandler ProcessingComplete { add => throw NoSeat(); remove { } }
    }
}
