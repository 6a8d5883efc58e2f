/*
 * Reads and writes six-line world files that georeference a raster: pixel width, two rotation
 * terms, pixel height, then longitude and latitude of the upper-left pixel. Read parses with the
 * invariant culture, then rejects zero-size, bottom-up, rotated or non-square pixels by throwing.
 * Write stores its arguments and emits the same layout, so Read can parse it back. ValidData turns
 * true only at the end of a Read that passes every check or of a Write.
 */
using System;
using System.IO;
using System.Globalization;


namespace GARRALIA.Imagery
{
	public class WorldFile
	{
		private double		m_dblPixelSizeX;
		private double		m_dblPixelSizeY;
		private double		m_dblRotationRow;
		private double		m_dblRotationColumn;
		private double		m_dblLong;
		private double		m_dblLat;
		private string		m_strPath = "";
		/// <summary>
		/// Cleared by Init at the start of every Read and Write, so a Read that throws leaves it
		/// false, even though fields parsed before the failure keep their values.
		/// </summary>
		private bool		m_bValidData;

		public void Init()
		{
			m_dblPixelSizeX = 0;
			m_dblPixelSizeY = 0;
			m_dblRotationRow = 0;
			m_dblRotationColumn = 0;
			m_dblLong = 0;
			m_dblLat = 0;
			m_strPath = "";
			m_bValidData = false;
		}

		public double PixelSizeX
		{
			get
			{
				return m_dblPixelSizeX;
			}
		}

		public double PixelSizeY
		{
			get
			{
				return m_dblPixelSizeY;
			}
		}

		/// <summary>
		/// World files store a negative Y size for north-up images, and Read rejects positive ones;
		/// so after a valid Read this is the negated value, e.g. -0.5 gives 0.5.
		/// </summary>
		public double AbsPixelSizeY
		{
			get
			{
				if(m_dblPixelSizeY < 0)
					return (m_dblPixelSizeY * -1);
				else
					return m_dblPixelSizeY;
			}
		}


		public double Lat
		{
			get
			{
				return m_dblLat;
			}
		}

		public double Long
		{
			get
			{
				return m_dblLong;
			}
		}

		public bool ValidData
		{
			get
			{
				return m_bValidData;
			}
		}

		public void Read( string strPath )
		{
			Init();

			if ( !File.Exists( strPath ) )
			{
				throw new Exception( "The world file: \"" + strPath + "\" does not exist." );
			}

			string strReadStr = "";
			using ( StreamReader reader = new StreamReader( strPath ) )
			{
				//	Read pixel X size
				//---------------------------------------------------------
				strReadStr = reader.ReadLine();
				m_dblPixelSizeX = System.Convert.ToDouble( strReadStr, CultureInfo.InvariantCulture );

				//	Read Rotation Row
				//---------------------------------------------------------
				strReadStr = reader.ReadLine();
				m_dblRotationRow = System.Convert.ToDouble( strReadStr, CultureInfo.InvariantCulture );

				//	Read Rotation Column
				//---------------------------------------------------------
				strReadStr = reader.ReadLine();
				m_dblRotationColumn = System.Convert.ToDouble( strReadStr, CultureInfo.InvariantCulture );

				//	Read pixel Y size
				//---------------------------------------------------------
				strReadStr = reader.ReadLine();
				m_dblPixelSizeY = System.Convert.ToDouble( strReadStr, CultureInfo.InvariantCulture );

				//	Read Lon
				//---------------------------------------------------------
				strReadStr = reader.ReadLine();
				m_dblLong = System.Convert.ToDouble( strReadStr, CultureInfo.InvariantCulture );

				//	Read Lat
				//---------------------------------------------------------
				strReadStr = reader.ReadLine();
				m_dblLat = System.Convert.ToDouble( strReadStr, CultureInfo.InvariantCulture );
			}

			// A short file therefore fails here when a pixel size line is missing, but missing
			// longitude or latitude lines silently become 0.
			if ( m_dblPixelSizeX == 0 || 
				 m_dblPixelSizeY == 0 )
			{
				throw new Exception( "Invalid world file data.  The pixel size is zero." );
			}

			// A positive Y size means rows advance upward from the reference point.
			if ( m_dblPixelSizeY > 0 )
			{
				throw new Exception( "The world files specifies a bottom-up image.  This is not supported." );
			}

			if ( m_dblRotationColumn != 0 || 
				 m_dblRotationRow != 0 )
			{
				throw new Exception( "The world file specifies a column or row rotation.  This is not supported." );
			}

			// The tolerance is relative to the X size: with X 0.5 the limit is 0.00005, so Y
			// -0.50004 passes but Y -0.5001 throws.
			if ( Math.Abs( Math.Abs( m_dblPixelSizeX ) - 
				 Math.Abs( m_dblPixelSizeY ) ) > 
				 Math.Abs( m_dblPixelSizeX / 10000 ) )
			{
				throw new Exception( "The world file specifies non-square pixels.  This is not supported." );
			}

			m_strPath = strPath;
			m_bValidData = true;
		}

		/// <summary>
		/// StreamWriter creates or overwrites the file. The values are not checked, so a positive
		/// pixel height writes a file that Read later rejects as bottom-up.
		/// </summary>
		public void Write( string strPath, double dblLat, double dblLong, double dblPixelWidth, double dblPixelHeight )
		{
			Init();

			m_dblPixelSizeX = dblPixelWidth;
			m_dblPixelSizeY = dblPixelHeight;
			m_dblRotationRow = 0;
			m_dblRotationColumn = 0;
			m_dblLong = dblLong;
			m_dblLat = dblLat;

			m_strPath = strPath;

			string strReadStr = "";
			using ( StreamWriter writer = new StreamWriter( strPath ) )
			{
				//	Write pixel X size
				//---------------------------------------------------------
				strReadStr = string.Format( CultureInfo.InvariantCulture, "{0:0.000000}", dblPixelWidth );
				writer.WriteLine( strReadStr );

				//	Write Rotation Row
				//---------------------------------------------------------
				strReadStr = string.Format( CultureInfo.InvariantCulture, "{0:0.00000}", 0 );
				writer.WriteLine( strReadStr );

				//	Write Rotation Column
				//---------------------------------------------------------
				strReadStr = string.Format( CultureInfo.InvariantCulture, "{0:0.00000}", 0 );
				writer.WriteLine( strReadStr );

				//	Write pixel Y size
				//---------------------------------------------------------
				strReadStr = string.Format( CultureInfo.InvariantCulture, "{0:0.000000}", dblPixelHeight );
				writer.WriteLine( strReadStr );

				//	Write Lon
				//---------------------------------------------------------
				strReadStr = string.Format( CultureInfo.InvariantCulture, "{0:0.000000}", dblLong );
				writer.WriteLine( strReadStr );

				//	Write Lat
				//---------------------------------------------------------
				strReadStr = string.Format( CultureInfo.InvariantCulture, "{0:0.000000}", dblLat );
				writer.WriteLine( strReadStr );

				writer.Flush();
				writer.Dispose();
			}

			// Set without the checks Read applies, so ValidData after Write only means the file
			// was written.
			m_bValidData = true;
		}
	}
}
