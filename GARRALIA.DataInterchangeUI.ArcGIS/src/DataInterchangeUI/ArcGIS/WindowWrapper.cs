/*
 * Wraps a raw window handle as an IWin32Window so that Windows Forms calls expecting an owner
 * window can use it.
 */
using System;
using System.Windows.Forms;

namespace GARRALIA.DataInterchangeUI.ArcGIS
{
    internal class WindowWrapper : IWin32Window
    {

        private IntPtr _hwnd;

        public WindowWrapper(IntPtr handle)
        {
            _hwnd = handle;
        }

    	public WindowWrapper(int handle)
    	{
			_hwnd = new IntPtr(handle);
		}

    	#region IWin32Window Members

        public IntPtr Handle
        {
            get
            {
                return _hwnd;
            }
        }

        #endregion
    }
}
