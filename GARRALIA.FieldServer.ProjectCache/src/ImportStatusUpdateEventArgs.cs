/*
 * Carries import progress for an event: three counts, a job identifier and extra text;
 * AdditionalInfo starts empty rather than null, and jobid stays null until set.
 */
namespace GARRALIA.FieldServer.ProjectCache
{
    using System;

    public class ImportStatusUpdateEventArgs : EventArgs
    {
        #region Public Methods

        public ImportStatusUpdateEventArgs()
        {
            this.AdditionalInfo = "";
        }
        #endregion

        #region Properties

        public Int32 NumberProcessed { get; set; }

        public Int32 TotalToProcess { get; set; }

        public Int32 NumberLoaded { get; set; }

        public string jobid { get; set; }

        public string AdditionalInfo { get; set; }

        #endregion
    }
}
