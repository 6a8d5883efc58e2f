/*
 * Declares the COM-visible contract for one correction file: where it lives, its device and
 * project, base-file choice, required horizontal and vertical accuracy, a post-process flag, and
 * log, summary and status values. The fixed Guid and dual interface type let COM clients bind
 * through IDispatch or the vtable, so member order and signatures form part of that binding.
 */
namespace TalraFen
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using PFOCorrectUILib;

    /// <summary>
    /// Encapsulates the concept of a correction file.
    /// </summary>
    [Guid("44C64D28-C32F-4079-A323-51D63321B511")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICorrectionFile
    {
        string Path
        {
            get;
            set;
        }

        /// <summary>
        /// MergePath, Directory, FileName and Type have only getters, so COM callers can read them
        /// but never set them here.
        /// </summary>
        string MergePath
        {
            get;
        }

        string Directory
        {
            get;
        }

        string Device
        {
            get;
            set;
        }

        string Project
        {
            get;
            set;
        }

        string FileName
        {
            get;
        }

        DateTime DateModified
        {
            get;
            set;
        }

        CORRECTION_FILE_TYPE Type
        {
            get;
        }

        BASE_FILE_LOCATION BaseFileLocation
        {
            get;
            set;
        }

        string BaseFile
        {
            get;
            set;
        }

        double RequiredHorizontalEstimatedAccuracy
        {
            get;
            set;
        }

        double RequiredVerticalEstimatedAccuracy
        {
            get;
            set;
        }

        bool PostProcess
        {
            get;
            set;
        }

        string Log
        {
            get;
            set;
        }

        /// <summary>
        /// Complements the Log setter, which takes the whole text, by taking only an addition.
        /// </summary>
        void AddToLog(string strLogAddition);

        string Summary
        {
            get;
            set;
        }

        void AddToSummary(string strSummaryAddition);

        POST_PROCESSING_STATUS Status
        {
            get;
            set;
        }
    }
}
