/*
 * Declares the callbacks a post-processing run reports through: log and progress calls that can
 * ask for cancellation by setting pCancel, a completion notice, and an error exit with status and
 * message.
 */
namespace TalraFen
{
    using System;
    using PFOCorrectUILib;
    using System.Windows.Forms;

    /// <summary>
    /// Interface definition for callbacks received during post-processing.
    /// </summary>
    public interface ISSFPostProcessingCallback
    {
        void OnLog(object oThis, IntPtr ipProcessHandle, int iDetailLevel, string Description, ref bool  pCancel);
        void OnProgress(object oThis, IntPtr ipProcessHandle, int ProgressValue, string Operation, ref bool  pCancel);
        void OnComplete(object oThis, IntPtr ipProcessHandle);  // complete.
        void OnErrorExit(object oThis, IntPtr ipProcessHandle, int iPostProcessingStatus, string strMessage);
   }
}
