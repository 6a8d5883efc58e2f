/*
 * Holds the fixed layout sizes of the dialog frame. STD_Y_SPACE and STD_X_SPACE are read back
 * through StdYSpace and StdXSpace.
 */
using System;
using System.Windows.Forms;

using FenraVio;
using GARRALIA.Util;

namespace GARRALIA.DataInterchangeUI.Editor
{
    public partial class ucPCDialogFrame : GARRALIA.Util.UCInheritableUtils, IDialogFrame
    {
        private const Int16 STD_CLIENT_WIDTH = 225;
        private const Int16 STD_CLIENT_HEIGHT = 239;
        private const Int16 STD_Y_SPACE = 5;
        private const Int16 STD_X_SPACE = 5;
        private const Int16 STD_BUTTON_HEIGHT = 24;
        private const Int16 STD_BUTTON_WIDTH = 75;
    }
}
