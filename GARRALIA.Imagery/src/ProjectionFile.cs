/*
 * Parses the first line of a WKT projection file to find whether it is UTM, which of three datums
 * it names, and a signed UTM zone number. Read resets all state through Init, then fills the
 * fields that the getters expose. ValidData is true only when a zone number, a hemisphere letter
 * and a known datum were all found.
 */
using System;
using System.IO;

namespace GARRALIA.Imagery
{
	public class ProjectionFile
	{
		private SourceDatum			m_sourcedatum;

		private int					m_iZone;
		private bool				m_bIsUTM;
		private string				m_strPath = "";
		private bool				m_bValidData;

		public void Init()
		{
			m_sourcedatum = SourceDatum.Unknown;
			m_iZone = 0;
			m_bIsUTM = false;
			m_strPath = "";

			m_bValidData = false;
		}

		public bool ValidData
		{
			get
			{
				return m_bValidData;
			}
		}

		public bool IsUTM
		{
			get
			{
				return m_bIsUTM;
			}
		}

		public void Read( string strPath )
		{
			Init();

			if ( !File.Exists( strPath ) )
			{
				throw new Exception( "The projection file: \"" + strPath + "\" does not exist." );
			}

			string strReadStr = "";

			using ( StreamReader reader = new StreamReader( strPath ) )
			{
				//	Read zone
				//-------------------------------------------------------------
				strReadStr = reader.ReadLine();

				// The file must have a first line that contains PROJCS with a comma after it;
				// otherwise IndexOf returns -1 and Substring throws. Because the cut text starts
				// with PROJCS, no token can sit at index 0, so the later IndexOf(...) > 0 tests
				// still find any token present.
				string strDatum = strReadStr.Substring( strReadStr.IndexOf( "PROJCS" ) );
				if ( strDatum.Length > 0 )
				{
					//	Cut out the datum
					//-------------------------------------------------------------
					strDatum = strDatum.Substring( 0, strDatum.IndexOf( "," ) );
					
					if ( strDatum.Length > 0 )
					{
						//	Is utm?
						if ( strDatum.IndexOf( "UTM" ) > 0 )
						{
							m_bIsUTM = true;
						}
						else
						{
							m_bIsUTM = false;
						}

						// The datum name is the text before "Zone" in the first comma-separated
						// field; if that field has no "Zone", the whole field is used.
						int iZoneIdx = strDatum.IndexOf( "Zone" );
						// Example: for PROJCS["NAD_1983_UTM_Zone_10N", UTM is set, the datum text
						// PROJCS["NAD_1983_UTM_ maps to NAD_83 because it holds both NAD and 83,
						// and the zone text is Zone_10N".
						string strDatumText = iZoneIdx >= 0 ? strDatum.Substring( 0, iZoneIdx ) : strDatum;

						if ( strDatumText.Length > 0 )
						{
							if ( strDatumText.IndexOf( "WGS" ) > 0 )
							{
								if ( strDatumText.IndexOf( "84" ) > 0 )
								{
									m_sourcedatum = SourceDatum.WGS_84;
								}
								else
								{
									m_sourcedatum = SourceDatum.Unknown;
								}
							}
							else if ( strDatumText.IndexOf( "NAD" ) > 0 )
							{
								if ( strDatumText.IndexOf( "83" ) > 0 )
								{
									m_sourcedatum = SourceDatum.NAD_83;
								}
								else if ( strDatumText.IndexOf( "27" ) > 0 )
								{
									m_sourcedatum = SourceDatum.NAD_27;
								}
								else
								{
									m_sourcedatum = SourceDatum.Unknown;
								}
							}
							else
							{
								m_sourcedatum = SourceDatum.Unknown;
							}
						}
						else
						{
							m_sourcedatum = SourceDatum.Unknown;
						}

						string strZone = iZoneIdx >= 0 ? strDatum.Substring( iZoneIdx ) : "";
						if ( strZone.Length > 0 )
						{
							//	Find the first number
							int iPos = strZone.IndexOfAny( new[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' } );

							//	Find the second number
							int iPos2 = strZone.Substring( iPos + 1 ).IndexOfAny( new[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' } );

							string strZoneNum = "";

							if ( iPos > 0 )
							{
								// iPos2 counts from the character after the first digit, so iPos2
								// + 2 takes two digits when they are adjacent: Zone_10N gives 10.
								// Zone_9N has no second digit, so iPos2 is -1 and one character,
								// 9, is taken. The zone text must contain a digit; with none, iPos
								// is -1 and Substring throws.
								strZoneNum = strZone.Substring( iPos, iPos2 + 2 );
							}
							else
							{
								strZoneNum = strZone.Substring( iPos, 1 );
							}

							//	Get whether north or south zone.
							bool bNorth = false;
							// Matching is case-sensitive, so the lowercase n in Zone is skipped
							// and the first capital N or S decides the hemisphere; Zone_10N finds
							// N.
							int iIndex = strZone.IndexOfAny( new[] { 'N', 'S' } );
							if ( iIndex > 0 )
							{
								if ( strZone.Substring( iIndex, 1 ) == "N" )
								{
									bNorth = true;
								}
								else if ( strZone.Substring(iIndex, 1) == "S" )
								{
									bNorth = false;
								}

								if ( strZoneNum.Length > 0 )
								{
									m_iZone = System.Convert.ToInt32( strZoneNum );
									if ( !bNorth )
									{
										// South zones are stored as negative numbers, so zone 10
										// south becomes -10.
										m_iZone *= -1;
									}

									if ( m_sourcedatum != SourceDatum.Unknown )
									{
										m_bValidData = true;
									}
									else
									{
										m_bValidData = false;
									}
								}
							}
						}
					}
				}
			}

			m_strPath = strPath;
		}

		public int Zone
		{
			get
			{
				return m_iZone;
			}
		}

		public SourceDatum Datum
		{
			get
			{
				return m_sourcedatum;
			}
		}
	}
}
