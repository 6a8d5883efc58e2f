using System;
using System.Runtime.InteropServices;

namespace FenraVio
{
	// Summary:
	//     Signature of the IIndexingCtrl interface.
	[ComImport]
	[Guid("8C89539B-FDC2-4C89-8269-23582BD112B9")]
	[TypeLibType(4160)]
	public interface IIndexingCtrl
	{
		// Summary:
		//     Initialize the Indexing Control.
		//
		// Parameters:
		//   pohCurrentTable:
		//     Original table.
		//
		//   lRecord:
		//     Number of the record.
		//
		//   pohScratchpadTable:
		//     Scratchpad table.
		//
		//   oh_hwndMap:
		//     Map window handle.
		//
		//   l_phandleMap:
		//     Map handle.
		//
		//   l_pllpointTopLeft:
		//     Left corner upper point.
		//
		//   pfltZoom:
		//     Zoom.
		//
		//   bCreatingNewRecord:
		//     New record.
		//
		//   bRepeatAttributes:
		//     Repeating attributes.
		//
		//   bAveragingInProgress:
		//     Are the averages running?
		//
		//   dwFormCapabilities:
		//     The form capability.
		//
		//   piinputcontrol:
		//     Input control.
		//
		//   pilayersimagelist:
		//     Layer image list.
		//
		//   piglobaldata:
		//     Global data.
		[DispId(1)]
		void Init([In][ComAliasName("stdole.OLE_HANDLE")] int pohCurrentTable, [In] int lRecord, [In][ComAliasName("stdole.OLE_HANDLE")] int pohScratchpadTable, [In][ComAliasName("stdole.OLE_HANDLE")] int oh_hwndMap, [In] int l_phandleMap, [In] int l_pllpointTopLeft, [In] ref float pfltZoom, [In] bool bCreatingNewRecord, [In] bool bRepeatAttributes, [In] bool bAveragingInProgress, [In] uint dwFormCapabilities, [In][MarshalAs(UnmanagedType.Interface)] IInputControl piinputcontrol, [In][MarshalAs(UnmanagedType.Interface)] LorreDex.LayersImageList pilayersimagelist, [In][MarshalAs(UnmanagedType.Interface)] LorreDex.GlobalData piglobaldata);
		//
		// Summary:
		//     The Control is Released.
		[DispId(6)]
		void ReleaseInputForm();
		//
		// Summary:
		//     Update RFID Data.
		//
		// Parameters:
		//   bOKToListen:
		//     Can I RFID?
		[DispId(8)]
		bool UpdateRFIDListening([In] bool bOKToListen);
		//
		// Summary:
		//     Update Cable Locator Data.
		//
		// Parameters:
		//   bOKToListen:
		//     Can I cable locater?
		[DispId(9)]
		bool UpdateCableLocListening([In] bool bOKToListen);
		//
		// Summary:
		//     Update Offset Listening.
		//
		// Parameters:
		//   bOKToListen:
		//     Can I offset?
		[DispId(10)]
		bool UpdateOffsetListening([In] bool bOKToListen);
		//
		// Summary:
		//     Update BCR Data.
		//
		// Parameters:
		//   bOKToListen:
		//     Can I Listen?
		[DispId(11)]
		bool UpdateBCRListening([In] bool bOKToListen);
	}
}
