using System.Drawing;
using System.Windows.Forms;

namespace GARRALIA.DataInterchangeUI.Editor
{
    /// <summary>
    /// The PC and tablet preview frames: the PC frame with the hosted input-form control sized for
    /// the screen format (client width x client height).
    /// </summary>
    public abstract class ucSizedPCDialogFrame : ucPCDialogFrame
    {
        protected ucSizedPCDialogFrame(int clientWidth, int clientHeight)
        {
            Control ctrl = Controls["axCustomInputFormCtrl1"];
            if (ctrl != null)
                ctrl.Size = new Size(clientWidth + 8, clientHeight);
            Size = new Size(clientWidth + 26, clientHeight + 72);
        }
    }

    public class ucVGAPortraitPCDialogFrame : ucSizedPCDialogFrame
    {
        public ucVGAPortraitPCDialogFrame() : base(480, 588) { }
    }

    public class ucVGALandscapePCDialogFrame : ucSizedPCDialogFrame
    {
        public ucVGALandscapePCDialogFrame() : base(640, 428) { }
    }

    public class ucQVGALandscapePCDialogFrame : ucSizedPCDialogFrame
    {
        public ucQVGALandscapePCDialogFrame() : base(320, 188) { }
    }

    public class ucTabletPortraitDialogFrame : ucSizedPCDialogFrame
    {
        public ucTabletPortraitDialogFrame() : base(600, 900) { }
    }

    public class ucTabletLandscapeDialogFrame : ucSizedPCDialogFrame
    {
        public ucTabletLandscapeDialogFrame() : base(900, 600) { }
    }
}
