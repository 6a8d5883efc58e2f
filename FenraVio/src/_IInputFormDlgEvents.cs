/*
 * Declares a dispatch-only COM interface, so its four members are reached through IDispatch by
 * DispIds 1 to 4. The namespace also declares a handler delegate type for each member.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace FenraVio
{
	[ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable), Guid("5148DE40-9D74-4C1B-8D86-D5338F94B791"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface _IInputFormDlgEvents
	{
		[DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
		void NullifySpatialQueriesMessage();
	
		/// <summary>
		/// pbCancelClose is marked in and out, so a value set by the implementer goes back to the
		/// caller.
		/// </summary>
		[DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
		void CloseModelessForm([In, Out] ref bool pbCancelClose, [In] bool bOKExit);
	
		[DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
		void New([In] bool bOffsetNew, [In, Out] ref bool pbSuccess);
	
		[DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
		void UpdateCurrentPositionMessageShown([In] bool bShown);
	
	}

}
