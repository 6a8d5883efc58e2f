using System;
using System.Collections.Generic;
using System.Linq;
using GARRALIA.Util.Async;
using GARRALIA.GeoDb;
using System.Drawing;

using System.Xml;
using System.IO;
using GARRALIA.DataInterchange.Base;
using System.Drawing.Imaging;
using System.Globalization;

namespace GARRALIA.DataInterchange.Base
{
	/// <summary>
	/// Describes a folder on a disk from which raster data can be exported.
	/// </summary>
	public class FolderDatabase : Database
	{
		/// <summary>
		/// An array of supported providers on this platform.  This will
		/// always be <c>{"Default"}</c>, but it is included because most
		/// other Database subclasses will include it.
		/// </summary>
		public static string[] AvailableProviders
		{
			get { return new string[] { "Default" }; }
		}
		/// <summary>
		/// Retrieves properties needed to build a connection string for this
		/// database type.
		/// </summary>
		/// <param name="provider">Indicates the database provider; always "Default"</param>
		/// <returns>An array of <see cref="ConnectionProperty"/>s, describing
		/// the connecting string to be constructed.</returns>
		public static ConnectionProperty[] GetConnectionStringProperties(string provider)
		{
			// Path is flagged as a directory but not as a file name; since IsDirectory is
			// documented as ignored without IsFileName, the UI may not offer a folder browser for
			// it.
			return new[] {
					new ConnectionProperty("Path", false, false, true),
					new ConnectionProperty("DefaultZone")
				};
		}
		/// <summary>
		/// Create a new <see cref="FolderDatabase"/> object.
		/// </summary>
		/// <param name="transferDef"></param>
		/// <param name="dbConfiguration"></param>
		public FolderDatabase(TransferDef transferDef, XmlElement dbConfiguration)
			: this(transferDef, dbConfiguration.GetAttribute("Name"), dbConfiguration.GetAttribute("ConnectionString")) { }
		/// <summary>
		/// Create a new <see cref="FolderDatabase"/> object.
		/// </summary>
		/// <param name="transferDef"></param>
		/// <param name="name"></param>
		/// <param name="connectionString"></param>
		public FolderDatabase(TransferDef transferDef, string name, string connectionString)
			: base(name, transferDef, DatabaseCapabilities.ConnectionStringEditable)
		{
			try
			{
				this._connectionString = connectionString;
				// Path is parsed out of the connection string, so a missing or empty Path entry
				// yields "" and fails this check as well.
				if (!Directory.Exists(this.Path))
				{
					throw new CouldNotOpenConnectionException("Path not found: " + this.Path);
				}
			}
			catch
			{
				// The base object is already constructed, so it is disposed before the exception
				// is rethrown to the caller.
				this.Dispose();
				throw;
			}
		}

		private string _connectionString;


		/// <summary>
		/// The path from which rasters in this database will be loaded.
		/// </summary>
		public string Path
		{
			get
			{
				foreach (string sPart in _connectionString.Split(';'))
				{
					// A key with nothing after the equals sign is skipped, so "Path=" alone makes
					// this property return "".
					if (sPart.StartsWith("Path=", StringComparison.CurrentCultureIgnoreCase) &&
						sPart.Length > "Path=".Length)
						return sPart.Substring("Path=".Length);

				}
				return "";
			}
		}
		internal int DefaultZone
		{
			get
			{
				int iRet = 0;
				// Every DefaultZone entry is parsed in turn, so the last one wins; if that last
				// one fails to parse, TryParse resets the value to 0.
				foreach (string sPart in _connectionString.Split(';'))
				{
					if (sPart.StartsWith("DefaultZone=", StringComparison.CurrentCultureIgnoreCase) &&
						sPart.Length > "DefaultZone=".Length)
						int.TryParse(sPart.Substring("DefaultZone=".Length), out iRet);
				}
				return iRet;
			}
		}
		/// <summary>
		/// Gets a list of tables available in from this connection at the top level.
		/// Since FolderDatabases only include rasters in a folder, this will always
		/// include the list of available raster files in the folder specified that
		/// have a matching world file, so long as the folder exists.
		/// </summary>
		/// <remarks>
		/// Before calling this, <see cref="State"/> should be set to <see cref="DatabaseState.Online"/>.  
		/// If you're creating a UI to deal with this,
		/// you should set a handler for <see cref="Database.StateChanged"/> so you know
		/// when the list can actually be retrieved.
		/// </remarks>
		public override TableList AvailableRootLevelTables
		{
			get
			{
				if (!Directory.Exists(this.Path))
				{
					return new TableList();
				}
				TableList lRet = new TableList();
				// Each extension is matched as a suffix, for example "*.tif". A file like "a.jpg"
				// and its world file "a.jgw" are listed once, under the ".jpg" pass.
				foreach (string sType in RasterLayer.SupportedImageTypes)
				{
					foreach (string sFileName in Directory.GetFiles(this.Path, "*" + sType))
					{
						if (File.Exists(RasterLayer.GetWorldFileName(sFileName)) &&
							System.IO.Path.GetExtension(sFileName).Equals(sType, StringComparison.OrdinalIgnoreCase))
						{
							lRet.Add(new TableListItem(System.IO.Path.GetFileName(sFileName)));
						}
					}
				}
				return lRet;
			}
		}

		/// <summary>
		/// Gets the architecture class (<see cref="DatabaseClass.XML"/>) for database
		/// SQL queries and other such database-related commands.
		/// </summary>
		public override DatabaseClass Architecture
		{
			get { return DatabaseClass.XML; }
		}
		/// <summary>
		/// Gets the database provider (always "Default").
		/// </summary>
		public override string Provider
		{
			get { return "Default"; }
		}
		/// <summary>
		/// Gets the maximum  length in characters that identifiers (i.e. table and attribute names)
		/// can be.
		/// </summary>
		public override int MaxIdentifierLength
		{
			get { return 256; }
		}
		/// <summary>
		/// For all folders, this value will be <c>False</c>, since we will be writing
		/// individual files and not caching anything in a database table.
		/// </summary>
		public override bool SupportsTableCaching
		{
			get { return false; }
		}
		/// <summary>
		/// Retrieves the connection string used in this connection.
		/// </summary>
		public override string ConnectionString
		{
			get
			{
				return this._connectionString;
			}
			set
			{
				this._connectionString = value;
			}
		}
		/// <summary>
		/// Always <c>False</c>.
		/// </summary>
		public override bool SupportsCustomGuidCase
		{
			get { return false; }
		}
		/// <summary>
		/// Always returns an empty <see cref="TransferSet"/>, since FolderDatabases may
		/// not be the sources of transfers.
		/// </summary>
		/// <param name="h"></param>
		/// <param name="args"></param>
		/// <param name="cropByLayers"></param>
		/// <returns></returns>
		protected internal override TransferSet BuildTransferSet(
			AsyncMethodWrapperHandle<TransferSet, TransferDef.BuildTransferSetArgs> h,
			TransferDef.BuildTransferSetArgs args, List<ITable> cropByLayers)
		{
			return new TransferSet();
		}
		/// <summary>
		/// Does nothing, since Folders cannot host transfer sets.
		/// </summary>
		/// <param name="h"></param>
		/// <param name="args"></param>
		/// <param name="cropByLayers"></param>
		/// <param name="transferSet"></param>
		protected internal override void AddCropByLayersToTransferSet(
			AsyncMethodWrapperHandle<TransferSet, TransferDef.BuildTransferSetArgs> h,
			TransferDef.BuildTransferSetArgs args, List<ITable> cropByLayers, TransferSet transferSet)
		{
		}

		/// <summary>
		/// Loads layers from list.
		/// </summary>
		/// <param name="tables"></param>
		protected internal override void LoadTables(TableList tables)
		{
			base.LoadTables(tables);
			foreach (TableListItem OneItem in tables)
			{
				_rasterLayers.Add(new RasterLayer(this, OneItem.Name));
			}
		}

		/// <summary>
		/// A <see cref="Database.RasterLayer"/> designed for use as a member of a
		/// <see cref="FolderDatabase"/>.
		/// </summary>
		public class RasterLayer : Database.RasterLayer
		{
			private readonly FolderDatabase _database;
			private readonly string _fileName;

			internal static string[] SupportedImageTypes
			{
				get { return new[] { ".jpg", ".jpeg", ".tif", ".tiff" }; }
			}
			internal static string GetWorldFileName(string fileName)
			{
				// The world file keeps the image's folder and base name and only changes the
				// extension.
				var val = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(fileName), System.IO.Path.GetFileNameWithoutExtension(fileName));
				var extension = System.IO.Path.GetExtension(fileName);
				// The extension keeps its dot, first letter and last letter and then adds "w". For
				// example ".tiff" becomes ".tfw" and ".jpeg" becomes ".jgw". An extension shorter
				// than two characters throws here.
				extension = extension.Remove(2) + extension[extension.Length - 1] + "w";
				return val + extension;
			}

			internal RasterLayer(FolderDatabase database, string fileName)
				: base(fileName)
			{
				try
				{
					this._database = database;

					this._fileName = System.IO.Path.Combine(database.Path, fileName);
					if (!File.Exists(this._fileName))
					{
						throw new FileNotFoundException("File not found: " + this._fileName);
					}
					if (!File.Exists(RasterLayer.GetWorldFileName(this._fileName)))
					{
						throw new FileNotFoundException("World file not found: " + RasterLayer.GetWorldFileName(this._fileName));
					}
					var lines = System.IO.File.ReadAllLines(RasterLayer.GetWorldFileName(this._fileName));
					// Only six lines are needed, but every line is checked below, so a trailing
					// blank line also fails.
					if (lines.Length < 6)
					{
						throw new InvalidDataException("Invalid world file (too few lines): " + RasterLayer.GetWorldFileName(this._fileName));
					}
					double i;
					foreach (var line in lines)
					{
						if (!double.TryParse(line, out i))
						{
							throw new InvalidDataException("Invalid world file (non-parsable text):" + RasterLayer.GetWorldFileName(this._fileName));
						}
					}
				}
				catch
				{
					this.Dispose();
					throw;
				}
			}
			/// <summary>
			/// Gets the <see cref="Database"/> hosting this <see cref="RasterLayer"/>.
			/// </summary>
			public override Database Database
			{
				get { return this._database; }
			}

			/// <summary>
			/// Exports the raster data in this layer to a directory.
			/// </summary>
			/// <param name="h">Handles async callbacks and cancel signals.</param>
			/// <param name="llArea">The area of this raster database to export.</param>
			/// <param name="zone">The zone in which the output files should be exported.</param>
			/// <param name="directory">The directory to which the files should be exported.</param>
			/// <param name="fileNameBase">The prefix of the file name for each tile.</param>
			/// <param name="fileType">The file type of the output tiles.</param>
			/// <param name="tileSize"></param>
			/// <returns></returns>
			protected override ExportedFileInfo[] ExportRasterToFile(AsyncMethodWrapperHandle<ChopAndExportResult, ChopAndExportArgs> h, GARRALIA.GeoDb.Rectangle llArea, int zone, string directory, string fileNameBase, RasterFileType fileType, int tileSize)
			{
				// A zone of 0 means no zone was requested. Any other zone that differs from
				// DefaultZone makes this layer export nothing.
				if (zone != 0 && zone != this._database.DefaultZone)
				{
					return new ExportedFileInfo[0];
				}
				var lRet = new List<ExportedFileInfo>();

				var lines = System.IO.File.ReadAllLines(RasterLayer.GetWorldFileName(this._fileName));

				// Lines 4 and 5 of a world file hold the coordinates of the top-left pixel.
				var dTopLeftLL = double.Parse(lines[4], CultureInfo.InvariantCulture);
				var dTopLeftNN = double.Parse(lines[5], CultureInfo.InvariantCulture);

				using (var image = new Bitmap(this._fileName))
				{
					double dImageWidth = image.Width;
					double dImageHeight = image.Height;

					var outputCodec = this.GetCodec();
					var codecParams = this.GetCodecParams();

					// The total is only an estimate based on a fixed tile size of 1200. For
					// example, a 2400 by 1200 image gives 3 * 2 = 6, although it produces fewer
					// tiles.
					var iTotal = (int)((dImageWidth / 1200d + 1d) * (dImageHeight / 1200d + 1d));
					var iCurr = 0;

					// TILE_SIZE drives the loop and the edge clamps below; the tileSize parameter is
					// not read.
					for (var x = 0; x * TILE_SIZE < dImageWidth; x++)
					{
						int iWidth = TILE_SIZE;
						// The last column of tiles is trimmed to the image edge. For example, a
						// width of 2500 with tiles of 1200 leaves a final tile 100 pixels wide.
						if (x * TILE_SIZE + iWidth > dImageWidth)
						{
							iWidth -= (int)((x * TILE_SIZE + iWidth) - dImageWidth);
						}
						for (var y = 0; y * TILE_SIZE < dImageHeight; y++)
						{
							h.FireUpdate(string.Format("Exporting tile {0} of {1}", ++iCurr, iTotal), iCurr * 100 / iTotal);
							int iHeight = TILE_SIZE;
							if (y * TILE_SIZE + iHeight > dImageHeight)
							{
								iHeight -= (int)((y * TILE_SIZE + iHeight) - dImageHeight);
							}
							var outputImage = new Bitmap(iWidth, iHeight);

							var outFileName = TileFileName(directory, fileNameBase, x, y, fileType.ToString());

							try
							{
								using (var g = Graphics.FromImage(outputImage))
								{
									g.DrawImage(image, new System.Drawing.Rectangle(0, 0, iWidth, iHeight), new System.Drawing.Rectangle((x * TILE_SIZE), (y * TILE_SIZE), iWidth, iHeight), GraphicsUnit.Pixel);
								}
								outputImage.Save(outFileName, outputCodec, codecParams);
							}
							finally
							{
								outputImage.Dispose();
							}
							var sWorldFile = RasterLayer.GetWorldFileName(outFileName);


							// The pixel offset is scaled by MetersPerPixel to give map units.
							var dTop = dTopLeftNN - (y * TILE_SIZE * this.MetersPerPixel);
							var dLeft = dTopLeftLL + (x * TILE_SIZE * this.MetersPerPixel);

							// The rotation terms are written as zero. The Y scale is the negated
							// resolution because rows run downward.
							var worldFileText = String.Format(CultureInfo.InvariantCulture, "{0}\r\n0.00000000000000\r\n0.00000000000000\r\n-{0}\r\n{1}\r\n{2}\r\n", this.MetersPerPixel, dLeft, dTop);


							System.IO.File.WriteAllText(sWorldFile, worldFileText);
							lRet.Add(new ExportedFileInfo(outFileName, iWidth * this.MetersPerPixel, iHeight * this.MetersPerPixel, iWidth, iHeight, zone));
						}
					}
					return lRet.ToArray();
				}
			}

			/// <summary>
			/// Gets the resolution of the source raster in this layer.
			/// </summary>
			public override double MetersPerPixel
			{
				get
				{
					var lines = System.IO.File.ReadAllLines(RasterLayer.GetWorldFileName(this._fileName));
					// Line 0 of the world file is the X pixel size. The file is read again on
					// every call.
					return double.Parse(lines[0], CultureInfo.InvariantCulture);
				}
			}
		}
	}
}
