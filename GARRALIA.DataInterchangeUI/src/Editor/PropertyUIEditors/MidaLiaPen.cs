/*
 * Builds and owns the GDI+ pens for drawing a line with a given GeoDbLineStyle, color and width.
 * Init turns the style into a main Pen, and also a wider dashed Pen2 for the dashed-background
 * style only. The four-argument Init adds a solid background pen two pixels wider. Callers draw
 * with Pen, then with Pen2 when it is not null, and call Dispose when done, because the object
 * holds its pens until then.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using GARRALIA.GeoDb;

namespace GARRALIA.DataInterchangeUI.Editor.PropertyUIEditors
{
	internal class MidaLiaPen
	{
		private Pen m_pen;
		public Pen Pen
		{
			get{
				return m_pen;
			}
		}

		private Pen m_pen2;
		public Pen Pen2
		{
			get{
				return m_pen2;
			}
		}

		private Pen m_penLineBackground;
		public Pen PenLineBackground
		{
			get{
				return m_penLineBackground;
			}
		}

		public void Dispose()
		{
			if(m_pen != null){
				m_pen.Dispose();
				m_pen = null;
			}
			if(m_pen2 != null){
				m_pen2.Dispose();
				m_pen2 = null;
			}
			if(m_penLineBackground != null){
				m_penLineBackground.Dispose();
				m_penLineBackground = null;
			}
		}

		/// <summary>
		/// Pens from an earlier Init are disposed first, so one instance can be re-initialised.
		/// Styles with no case below keep a plain solid pen, and Pen2 stays null.
		/// </summary>
		public void Init(Color color, int iWidth, GeoDbLineStyle linestyle)
		{
			if(m_pen != null){
				m_pen.Dispose();
				m_pen = null;
			}
			if(m_pen2 != null){
				m_pen2.Dispose();
				m_pen2 = null;
			}
			if(m_penLineBackground != null){
				m_penLineBackground.Dispose();
				m_penLineBackground = null;
			}
			m_pen = new Pen(color);
			m_pen.Width = iWidth;
			switch(linestyle)
			{
				// The cast keeps the numeric value, so these five cases depend on each
				// GeoDbLineStyle value equalling the DashStyle member of the same name.
				case GeoDbLineStyle.Solid:
					m_pen.DashStyle = (DashStyle)linestyle;
					break;
				case GeoDbLineStyle.Dash:
					m_pen.DashStyle = (DashStyle)linestyle;
					break;
				case GeoDbLineStyle.Dot:
					m_pen.DashStyle = (DashStyle)linestyle;
					break;
				case GeoDbLineStyle.DashDot:
					m_pen.DashStyle = (DashStyle)linestyle;
					break;
				case GeoDbLineStyle.DashDotDot:
					m_pen.DashStyle = (DashStyle)linestyle;
					break;
				case GeoDbLineStyle.SolidParallel:
				{
					m_pen.DashStyle = DashStyle.Solid;
					// The compound array paints bands 0–0.25 and 0.75–1 of the pen width and
					// leaves the middle half empty. This draws two parallel lines, each a quarter
					// of the pen width.
					float[] fCompoundArray = {0.0f, 0.25f, 0.75f, 1.0f};
					m_pen.CompoundArray = fCompoundArray;
					break;
				}
				case GeoDbLineStyle.DashParallel:
				{
					m_pen.DashStyle = DashStyle.Dash;
					float[] fCompoundArray = {0.0f, 0.25f, 0.75f, 1.0f};
					m_pen.CompoundArray = fCompoundArray;
					break;
				}
				case GeoDbLineStyle.SolidParallel3:
				{
					m_pen.DashStyle = DashStyle.Solid;
					float[] fCompoundArray = {0.0f, 0.2f, 0.4f, 0.6f, 0.8f, 1.0f};
					m_pen.CompoundArray = fCompoundArray;
					break;
				}
				case GeoDbLineStyle.DashParallel3:
				{
					m_pen.DashStyle = DashStyle.Dash;
					float[] fCompoundArray = {0.0f, 0.2f, 0.4f, 0.6f, 0.8f, 1.0f};
					m_pen.CompoundArray = fCompoundArray;
					break;
				}
				case GeoDbLineStyle.DashedBackground:
				{
					m_pen.DashStyle = DashStyle.Solid;
					// DashPattern entries are multiples of Pen2's width (3 × iWidth), so the
					// divisions fix the pixel lengths. With iWidth 2 the entries become 0.5 and 4,
					// which at width 6 give 3-pixel dashes and 24-pixel gaps.
					float[] fDashPattern = {1.0f, 24.0f};
					fDashPattern[0] /= iWidth;
					fDashPattern[1] /= iWidth*3;
					m_pen2 = new Pen(color);
					m_pen2.Width = iWidth*3;
					m_pen2.DashPattern = fDashPattern;
					m_pen2.DashStyle = DashStyle.Custom;
					break;
				}
			}
		}
		public void Init(Color color, Color colorLineBackground, int iWidth, GeoDbLineStyle linestyle)
		{
			Init(color, iWidth, linestyle);
			m_penLineBackground = new Pen(colorLineBackground);
			m_penLineBackground.Width = iWidth+2;
			m_penLineBackground.DashStyle = DashStyle.Solid;
		}
	}
}
