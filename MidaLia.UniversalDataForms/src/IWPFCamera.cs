/*
 * Declares a COM-visible interface whose single method, DoModal on dispatch ID 1, takes a parent
 * window handle, names, two picture-name flags, a resolution and a path, returning a boolean plus
 * a by-reference picture name.
 */
using System;
using MidaLia.UniversalDataForms;

namespace MidaLia.UniversalDataForms
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("D1DA8496-6F6F-4DFA-A25C-2D5F1FF03642")]
    public interface IWPFCamera 
    {
        [System.Runtime.InteropServices.DispId(1)]
        bool DoModal(IntPtr ipParent,
                           string strProjectName,
                           bool   bPromptForPictureName, 
                           bool   bRequirePictureName,
                           string strCameraResolution,
                           string strPicturePath,
                           ref string strPictureName);
    }
}
