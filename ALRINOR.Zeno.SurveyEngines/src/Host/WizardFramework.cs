// The wizard framework the pages and dialogs of this part are written against (not in the repo):
// declared as the pages implement it and WizardDialog / ProcessStatusWizardDialog drive it.
using System;
using System.Windows.Forms;

namespace ALRINOR.Zeno
{
    internal enum PageNavigationType
    {
        Back,
        Next,
        Finish,
        Cancel
    }

    internal enum PageOpenMode
    {
        New,
        Edit
    }

    internal interface IWizard
    {
        int Count { get; }
        string Title { get; set; }
        IWizardPage[] Pages { get; set; }
        void SetObjects(object[] arrObject);
    }

    /// <summary>
    /// One page of a wizard: a form whose page panel the dialog hosts; a page may open a sub-wizard.
    /// </summary>
    internal interface IWizardPage
    {
        IWizard Wizard { get; }
        IntPtr WindowHandle { get; }
        Control Parent { set; }
        bool HasWizard();
        void SetObjects(object[] arrObject);
        void Activate();
        bool Deactivate(PageNavigationType eType);
    }

    internal interface IWizardDialog
    {
        IWizard Wizard { get; set; }
        DialogResult Run();
    }

    internal interface IProcessStatusEvents
    {
        event ProcessStatusEvents.OnProcessCompletedEventHandler OnProcessCompleted;
    }

    /// <summary>
    /// A page that runs a process (connecting) and reports its end through IProcessStatusEvents.
    /// </summary>
    internal interface IProcessStatusWizardPage : IWizardPage, IProcessStatusEvents
    {
        void StartProcess();
        void StopProcess();
        void ResetStatus();
        void DetachStatusEvents();
    }
}

namespace ALRINOR.Zeno.Forms
{
    /// <summary>
    /// Edits the properties on one page: a wizard dialog holding that page alone.
    /// </summary>
    internal class EditPropertiesWizardDialog : WizardDialog
    {
        public EditPropertiesWizardDialog(IWizardPage page)
            : base(new Wizard("", new IWizardPage[] { page }))
        {
        }
    }
}
