/*
 * Shows an exception in a small dialog. Load puts m_exception's message in the label. More Info
 * replaces that text with source, target site, stack trace and any inner exception details, then
 * enlarges the window once. Continue closes only this dialog, and Quit exits the whole
 * application. m_exception has to be set before the form is shown.
 */
using System;
using System.Windows.Forms;

namespace ElraNix
{
    public partial class frmSoftwareException : Form
    {
		private void frmSoftwareException_Load(object sender, EventArgs e)
		{
			labelMessage.Text = m_exception.Message ;
			buttonMoreInfo.Enabled = true ;
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			Close() ;
		}

		private void buttonMoreInfo_Click(object sender, EventArgs e)
		{
            labelMessage.Text = "Message:  " + m_exception.Message;
            labelMessage.Text += "\n\nSource:  " ;
            labelMessage.Text += m_exception.Source ;
            labelMessage.Text += "\n\nTarget Site:  ";
            labelMessage.Text += m_exception.TargetSite;
            labelMessage.Text += "\n\nStack Trace:  " ;
            labelMessage.Text += m_exception.StackTrace ;
            if (m_exception.InnerException != null) 
            {
                labelMessage.Text += "\n\nInner Exception Source:  ";
                labelMessage.Text += m_exception.InnerException.Source;
                labelMessage.Text += "\n\nInner Exception:  ";
                labelMessage.Text += m_exception.InnerException.Message;
            }
			
            // Disabled so that a second click cannot triple the width again.
            buttonMoreInfo.Enabled = false ;
			CenterToScreen() ;

			// The tripled width is capped at 90% of the working area. For example, a width of 320
			// becomes 960, and on an 800-wide area it is cut to 720.
			Width *= 3 ;
            if (Width > System.Windows.Forms.SystemInformation.WorkingArea.Width)
            {
                Width = (int)(0.9 * System.Windows.Forms.SystemInformation.WorkingArea.Width);
            }
			Height *= 2 ;
            if (Height > System.Windows.Forms.SystemInformation.WorkingArea.Height)
            {
                Height = (int)(0.9 * System.Windows.Forms.SystemInformation.WorkingArea.Height);
            }
		}

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }
    }
}
