/*
 * Holds a list of processing notes to display, a blank note for the entry form, a hide flag and a
 * message; the constructor starts both note members non-null.
 */
#region

using System.Collections.Generic;
using GARRALIA.FieldServer.StateMachine;

#endregion

namespace GARRALIA.FieldServer.Web.Areas.DataProcessing.Models
{
    public class ProcessingNotesViewModel
    {
        public ProcessingNotesViewModel()
        {
            this.ProcessingNotes = new List<ProcessingNote>();
            this.NewProcessingNote = new ProcessingNote();
        }

        public List<ProcessingNote> ProcessingNotes { get; set; }
        public ProcessingNote NewProcessingNote { get; set; }
        public bool HideProcessingNotes { get; set; }
        public string Message { get; set; }
    }
}
