/*
 * Declares the dual COM collection contract for CorrectionFile objects, with count, base data
 * directory, bulk deletion and index lookup.
 */
namespace TalraFen
{
    using System;
    using System.Runtime.InteropServices;
    using PFOCorrectUILib;

    /// <summary>
    /// Collection of correction files.
    /// </summary>
    [Guid("CE023764-8CB3-4465-95DF-1B9F9BF2B00D")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICorrectionFiles
    {
        int Count { get; }

        string BaseDataDirectory { get; set; }

        bool DeleteAll();

        /// <summary>
        /// Takes the file by ref, unlike AddCorrectionFileReference, so the implementation may
        /// replace the caller's object.
        /// </summary>
        bool AddNewCorrectionFile(ref CorrectionFile correctionfile);

        bool AddCorrectionFileReference(CorrectionFile correctionfile);

        CorrectionFile CorrectionFile(int iIndex);
    }
}
