/*
 * User control for picking an elevation angle in 5-degree steps on a track bar with 12 as its
 * maximum position, inside a bordered panel with seven value labels. The designer code builds the
 * controls and hooks up the Paint and Resize handlers. AngleValue converts between degrees and
 * track bar positions, and the Resize handler spaces the labels evenly along the track bar.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ALRINOR.Zeno.UIControls
{
	public class ElevationAngle : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel pnlSkyView;
		private System.Windows.Forms.TrackBar tbrElevationAngle;
		private System.Windows.Forms.Label lblSkyView;
		private System.Windows.Forms.Label lblVal30;
		private System.Windows.Forms.Label lblVal60;
		private System.Windows.Forms.Label lblVal50;
		private System.Windows.Forms.Label lblVal40;
		private System.Windows.Forms.Label lblVal20;
		private System.Windows.Forms.Label lblVal10;
		private System.Windows.Forms.Label lblVal0;

		public ElevationAngle()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		#region Public Properties
		//	This method changes real angle value to the angle value of the scroll control.
		//	The degree of the scroll control is equal to real degree / 5.
		//	For example, the real value 15 will be turned into scrolling value 3.
		public int AngleValue
		{
			get
			{
				// Reading multiplies back, so setting 17 stores position 3 and reads back as 15.
				return this.tbrElevationAngle.Value * 5;
			}
			set
			{
				// Integer division truncates, so 60 to 64 all map to position 12, while 65 gives
				// 13, past Maximum, which the track bar rejects with an exception.
				this.tbrElevationAngle.Value = value / 5;
			}
		}
		#endregion
		
		private void DrawPanelBorder(Panel pnl,PaintEventArgs e)
		{
			try
			{
				int nPenWidth = 1;
				// The rectangle is one pen width smaller than the panel because DrawRectangle
				// draws one pixel past the given width and height, which would put the right and
				// bottom edges outside the panel.
				Rectangle rect = new Rectangle(0,0,pnl.Width-nPenWidth,pnl.Height-nPenWidth);
				Pen pen = new Pen(Color.Black,nPenWidth);
				e.Graphics.DrawRectangle(pen,rect);
			}
			catch(Exception)
			{
			}
		}

		private void pnlSkyView_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			DrawPanelBorder((Panel)sender,e);
		}

		//	Locate the labels to the right positions so that they stay there even if resizing happens.
		private void ElevationAngle_Resize(object sender, System.EventArgs e)
		{
			// The division is done in integers before the float store, so a width of 250 gives
			// 215/6 = 35 and the labels sit 35 pixels apart, starting 5 pixels right of the track
			// bar's left edge.
			float fValStep =(tbrElevationAngle.Size.Width-35)/6;
			int nValPos = tbrElevationAngle.Left+5;

			this.lblVal0.Left = nValPos;
			this.lblVal10.Left = nValPos + (int)fValStep;
			this.lblVal20.Left = nValPos + (int)(2*fValStep);
			this.lblVal30.Left = nValPos + (int)(3*fValStep);
			this.lblVal40.Left = nValPos + (int)(4*fValStep);
			this.lblVal50.Left = nValPos + (int)(5*fValStep);
			this.lblVal60.Left = nValPos + (int)(6*fValStep);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ElevationAngle));
			this.pnlSkyView = new System.Windows.Forms.Panel();
			this.lblVal0 = new System.Windows.Forms.Label();
			this.lblVal60 = new System.Windows.Forms.Label();
			this.lblVal50 = new System.Windows.Forms.Label();
			this.lblVal40 = new System.Windows.Forms.Label();
			this.lblVal20 = new System.Windows.Forms.Label();
			this.lblVal10 = new System.Windows.Forms.Label();
			this.lblVal30 = new System.Windows.Forms.Label();
			this.tbrElevationAngle = new System.Windows.Forms.TrackBar();
			this.lblSkyView = new System.Windows.Forms.Label();
			this.pnlSkyView.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlSkyView
			// 
			resources.ApplyResources(this.pnlSkyView, "pnlSkyView");
			this.pnlSkyView.BackColor = System.Drawing.SystemColors.Window;
			this.pnlSkyView.Controls.Add(this.lblVal0);
			this.pnlSkyView.Controls.Add(this.lblVal60);
			this.pnlSkyView.Controls.Add(this.lblVal50);
			this.pnlSkyView.Controls.Add(this.lblVal40);
			this.pnlSkyView.Controls.Add(this.lblVal20);
			this.pnlSkyView.Controls.Add(this.lblVal10);
			this.pnlSkyView.Controls.Add(this.lblVal30);
			this.pnlSkyView.Controls.Add(this.tbrElevationAngle);
			this.pnlSkyView.Name = "pnlSkyView";
			this.pnlSkyView.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlSkyView_Paint);
			// 
			// lblVal0
			// 
			resources.ApplyResources(this.lblVal0, "lblVal0");
			this.lblVal0.Name = "lblVal0";
			// 
			// lblVal60
			// 
			resources.ApplyResources(this.lblVal60, "lblVal60");
			this.lblVal60.Name = "lblVal60";
			// 
			// lblVal50
			// 
			resources.ApplyResources(this.lblVal50, "lblVal50");
			this.lblVal50.Name = "lblVal50";
			// 
			// lblVal40
			// 
			resources.ApplyResources(this.lblVal40, "lblVal40");
			this.lblVal40.Name = "lblVal40";
			// 
			// lblVal20
			// 
			resources.ApplyResources(this.lblVal20, "lblVal20");
			this.lblVal20.Name = "lblVal20";
			// 
			// lblVal10
			// 
			resources.ApplyResources(this.lblVal10, "lblVal10");
			this.lblVal10.Name = "lblVal10";
			// 
			// lblVal30
			// 
			resources.ApplyResources(this.lblVal30, "lblVal30");
			this.lblVal30.Name = "lblVal30";
			// 
			// tbrElevationAngle
			// 
			resources.ApplyResources(this.tbrElevationAngle, "tbrElevationAngle");
			this.tbrElevationAngle.BackColor = System.Drawing.SystemColors.Window;
			this.tbrElevationAngle.LargeChange = 1;
			this.tbrElevationAngle.Maximum = 12;
			this.tbrElevationAngle.Name = "tbrElevationAngle";
			// 
			// lblSkyView
			// 
			this.lblSkyView.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.lblSkyView, "lblSkyView");
			this.lblSkyView.Name = "lblSkyView";
			// 
			// ElevationAngle
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.lblSkyView);
			this.Controls.Add(this.pnlSkyView);
			this.Name = "ElevationAngle";
			resources.ApplyResources(this, "$this");
			this.Resize += new System.EventHandler(this.ElevationAngle_Resize);
			this.pnlSkyView.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

	}
}
