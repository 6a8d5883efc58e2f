using System;
using System.Runtime.InteropServices;
using GalsaTor;

namespace FenraVio
{
	// Summary:
	//     Signature of the IInputFormDlgEventsWrapper interface.
	[ComImport]
	[Guid("69B3E08B-BD58-4BF1-8C40-47FBEB4ED4E3")]
	[TypeLibType(4160)]
	public interface IInputFormDlgEventsWrapper
	{
		// Summary:
		//     Fires the fire Nullify Spatial Queries MessageMessage.
		[DispId(1)]
		void FireNullifySpatialQueriesMessage();
		//
		// Summary:
		//     Fires the fire Close Modeless FormMessage.
		//
		// Parameters:
		//   pbCancelClose:
		//     WM_CLOSE handled.
		//
		//   bOKExit:
		//     PopInputFormEvent OK or Exit flag.
		[DispId(2)]
		void FireCloseModelessForm([In][Out] ref bool pbCancelClose, [In] bool bOKExit);
		//
		// Summary:
		//     Fires the fire NewMessage.
		//
		// Parameters:
		//   bOffsetNew:
		//     Offset new feature flag.
		[DispId(3)]
		bool FireNew([In] bool bOffsetNew);
		//
		// Summary:
		//     Fires the fire Update Current Position Message ShownMessage.
		//
		// Parameters:
		//   bShown:
		//     Always Run flag.
		[DispId(4)]
		void FireUpdateCurrentPositionMessageShown([In] bool bShown);
		//
		// Summary:
		//     Fires the fire Get Parent Input FormMessage.
		//
		// Parameters:
		//   ppinformform:
		//     Main input form.
		[DispId(5)]
		void FireGetParentInputForm([In][Out][MarshalAs(UnmanagedType.Interface)] ref InputForm ppinformform);
	}
}
