/*
 * A dual COM interface for reading and writing a CSV file one cell at a time. A file is opened by
 * path, optionally read-only, and its cells are read or written in sequence until CloseFile. Each
 * read returns a bool and delivers its value through a by-reference argument, and writes take an
 * end-of-line flag. The EnableReread… calls let a cell, the last cell or a line be read again.
 */
namespace FenraVio
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// The DispIds below are not contiguous, so late-bound callers must use the listed numbers
    /// rather than counting members.
    /// </summary>
    [ComImport()]
    [Guid("8FE8B6A2-91BA-453A-B152-141B47081EED")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface ICSVFile
    {
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void OpenFile([In] [MarshalAs(UnmanagedType.BStr)] string bstrPath, [In] bool bReadOnly);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void CloseFile();
        
        /// <summary>
        /// pbstrValue is marshalled both ways as a BSTR, so the string produced by the COM object
        /// replaces the caller's variable.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        bool ReadCell([In, Out] [MarshalAs(UnmanagedType.BStr)] ref string pbstrValue);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void WriteCell([In] [MarshalAs(UnmanagedType.BStr)] string bstrValue, [In] bool bEndOfLine);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        void WriteEmptyCells([In] short sCellCount);
        
        /// <summary>
        /// psCellCount is a 16-bit short passed in and out, so both the count sent and the count
        /// returned lie within the short range.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        bool ReadEmptyCells([In, Out] ref short psCellCount);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        void EnableRereadOfCell();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        void WriteHeaderAndValue([In] short sBlankCells, [In] [MarshalAs(UnmanagedType.BStr)] string bstrHeader, [In] [MarshalAs(UnmanagedType.BStr)] string bstrValue);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        bool ReadBooleanCell([In, Out] ref bool pbValue);
        
        /// <summary>
        /// bEndOfLine is the last argument, as it is in WriteCell, so a boolean cell can end a row
        /// just as a text cell can.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        void WriteBooleanCell([In] bool bValue, [In] bool bYesNoFormat, [In] bool bEndOfLine);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(12)]
        void WriteHeaderAndBooleanValue([In] short sBlankCells, [In] [MarshalAs(UnmanagedType.BStr)] string bstrHeader, [In] bool bYesNoFormat, [In] bool bValue);
        
        /// <summary>
        /// bReplaceCellDelimiters has no [In] attribute, but a bool passed by value is marshalled
        /// into the call only.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(14)]
        void ReadLine(bool bReplaceCellDelimiters);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(15)]
        void EnableRereadOfLastCell();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(17)]
        void EnableRereadOfLine();
    }
}
