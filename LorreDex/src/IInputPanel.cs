/*
 * Imports a COM interface that reports and sets whether an input panel is up.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace LorreDex
{
	[ComImport]
	[Guid("43D1A1D9-0314-4BAB-ADDF-B78BF1079F23")]
	[TypeLibType(4160)]
	public interface IInputPanel
	{
		/// <summary>
		/// plInputPanelHeight is in/out, so the callee may write a value back.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		bool IsUp([In] [Out] ref int plInputPanelHeight);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(2)]
		void Show([In] bool bUp);
	}
}
