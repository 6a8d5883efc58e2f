using System;

namespace MidaLia.UniversalDataForms
{
    /// <summary>
    /// WPF Interop Interface for the text input pad dialog.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("E115712A-74AA-46B8-99D8-C6455649733B")]
    public interface IWPFTextInputPad
    {
        /// <summary>
        /// DispIds are the COM contract; renumbering breaks late-bound callers.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        void Init(string strTitle, int iFieldLength, bool bMultilineInput, bool bUseOnScreenKeyboard, string strText);
        [System.Runtime.InteropServices.DispId(2)]
        void Show(bool bShow);
    }
}
