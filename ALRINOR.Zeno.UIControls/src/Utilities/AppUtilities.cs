/*
 * Supplies process-wide font settings to the controls and reads them at most once, guarded by a
 * static flag.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Microsoft.Win32; 


namespace ALRINOR.Zeno.Utilities
{
    class AppUtilities
    {
        const int c_nSysFontHtOpt = 550;
        const int c_nSysFontHtBig = 700;
        const string c_strRegKeyHt = "Ht";
        const string c_strRegKeySysFont = @"\System\GDI\SYSFNT";
        /// <summary>
        /// Reduction in points applied by FormEx and PanelEx. Nothing here changes it, so it stays
        /// 5.
        /// </summary>
        private static float m_fFontAdjustment = 5f;
        private static bool m_bSystemSetToBigFont;
        private static bool m_bSystemFontAlreadyRead;

        public AppUtilities()
        {

        }

        public static bool IsSystemSetToBigFont
        {
            get
            {
                if (!m_bSystemFontAlreadyRead)
                {
                    CheckForSystemFont();
                }
                return m_bSystemSetToBigFont;
            }
        }

        public static float FontReduction
        {
            get
            {
                if (!m_bSystemFontAlreadyRead)
                {
                    CheckForSystemFont();
                }
                return m_fFontAdjustment;
            }
        }

        /// <summary>
        /// The first read of either property triggers this, and later reads return the cached
        /// values. It marks the settings as read and reports a normal font, so IsSystemSetToBigFont
        /// always returns false.
        /// </summary>
        private static void CheckForSystemFont()
        {
            try
            {
                m_bSystemFontAlreadyRead = true;
                m_bSystemSetToBigFont = false;

            }
            catch { }
        }
    }
}
