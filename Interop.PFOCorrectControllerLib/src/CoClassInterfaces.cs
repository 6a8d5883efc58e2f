// The parts of the interop assembly that tlbimp writes beside the dumped types and that the
// dumps lack: the coclass interfaces (X for XClass : IX, X) and the _Event interface of the
// controller's event source. A coclass interface carries its default interface's Guid.
using System.Runtime.InteropServices;

namespace PFOCorrectControllerLib
{
    [ComImport, Guid("D1B2F668-A959-43D5-8B13-904620CB9B85"), CoClass(typeof(CorrectControllerClass))]
    public interface CorrectController : ICorrectController, ICorrectControllerEvents_Event
    {
    }

    [ComImport, Guid("8C9E919D-112D-45CB-A838-2707F3459EF2"), CoClass(typeof(CorrectEventHandlerClass))]
    public interface CorrectEventHandler : ICorrectControllerEvents
    {
    }

    [ComImport, Guid("1D2EC6DE-8317-4B95-9E87-EF4377ECD230"), CoClass(typeof(CorrectSetupWizardClass))]
    public interface CorrectSetupWizard : ICorrectSetupWizard
    {
    }

    [ComImport, Guid("72ED698B-60CE-477E-AF52-C5307570DACB"), CoClass(typeof(PFOCorrectWizardClass))]
    public interface PFOCorrectWizard : ICorrectWizard
    {
    }

    [ComEventInterface(typeof(ICorrectControllerEvents), typeof(ICorrectControllerEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface ICorrectControllerEvents_Event
    {
        event ICorrectControllerEvents_OnProgressEventHandler OnProgress;

        event ICorrectControllerEvents_OnLogEventHandler OnLog;
    }
}
