/*
 * Declares a delegate matching the Project event signature: one string, no result.
 */
using System;
using System.Windows.Forms;
using TalraFen;

namespace TalraFen
{
    public delegate void frmPostProcess_Project(String strProject);
}
