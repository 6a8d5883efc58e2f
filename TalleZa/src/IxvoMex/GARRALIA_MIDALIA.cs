/*
 * Lists the application's modes and declares a callback that receives one of them; both are marked
 * for type equivalence by a scope GUID and a type name.
 */
using LorreDex;
using ZenreRel;
using StateLib;
using System.Runtime.InteropServices;

namespace IxvoMex
{
    [TypeIdentifier("5068584d-6d3c-4487-8b23-638ecdf8ce65", "IxvoMex.CP_APP_STATE")]
    public enum CP_APP_STATE
    {
        CP_STATE_EDIT,
        CP_STATE_EDIT_INSERT,
        CP_STATE_DATABASE,
        CP_STATE_ZOOM,
        CP_STATE_NAV,
        CP_STATE_PAN,
        CP_STATE_DATA_FORM_OPEN,
        CP_STATE_DATA_FORM_SPATIAL_EDIT,
        CP_STATE_SELECT_AOI,
        CP_STATE_SELECT_REFERENCE,
        /// <summary>
        /// This is a count sentinel, not a mode: its value, 10, equals the number of modes above
        /// it.
        /// </summary>
        NUM_CP_APP_STATES ,
    }

    [TypeIdentifier("5068584d-6d3c-4487-8b23-638ecdf8ce65", "IxvoMex._IWndProcEvents_SetModeImageEventHandler")]
    public delegate void _IWndProcEvents_SetModeImageEventHandler([In] IxvoMex.CP_APP_STATE app_state);
}
