/*
 * User control whose read-only text box is filled with the third-party software acknowledgements
 * when the control loads.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace GARRALIA.Imagery.Application
{
  public partial class ucAboutAcknowledgements : UserControl
  {
    public ucAboutAcknowledgements()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Builds the text by appending one entry after another, each separated by a blank line; the
    /// text box needs the \r\n pairs to break lines.
    /// </summary>
    private void ucAboutAcknowledgements_Load(object sender, EventArgs e)
    {
      textBoxAck.Text = "The following third party software has been integrated into this application:\r\n";
      textBoxAck.Text += "\r\nThe Geospatial Data Abstraction Library (GDAL) from the Open Source Geospatial Foundation.";
      textBoxAck.Text += "\r\n\r\nMD4Transform derived from the RSA Data Security, Inc. MD4 Message-Digest Algorithm";
      textBoxAck.Text += "\r\n\r\nC# FTP Library Copyright (c) 2009 Jordan Sample";
      textBoxAck.Text += "\r\n\r\nOpen Street Map licensed as CC BY-SA. URL: openstreetmap.org";
      textBoxAck.Text += "\r\n\r\nWPF Map Control licensed under \"The Code Project File Open License (CPOL) 1.02\". URL: http://www.codeproject.com/info/cpol10.aspx";
    }
  }
}
