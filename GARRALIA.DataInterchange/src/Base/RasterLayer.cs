/*
 * Base for the raster image layers of a Database, which can be exported but never merged.
 * ChopAndExport runs ChopAndExportImp asynchronously: a subclass's ExportRasterToFile writes JPEG
 * tiles for the requested area and zone. Each tile is then recorded in a MapSet, either the one
 * passed in or a new "Master" set in the output folder. JPEG encoder helpers and the tile naming
 * scheme are shared with subclasses, and the layer persists its CP name, transfer flag and JPEG
 * quality.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Xml;
using GARRALIA.GeoDb;
using GARRALIA.Util.Async;
using GARRALIA.Maplib;
using GARRALIA.Maplib.Raster;
using GARRALIA.Util.Validation;

namespace GARRALIA.DataInterchange.Base
{
	public abstract partial class Database
	{
		public abstract class RasterLayer : TransferMergeItem, IRasterLayer, IPersistable, IValidate, IDisposable
		{
			public enum RasterFileType { jpg };
			public const String XML_ELEMENT_NAME = "RasterLayer";
			public const Double RASTER_PIXEL_RESOLUTION_TOLERANCE_PERCENT = 0.1;

			/// <summary>
			/// Sequential layout places blue, then green, then red, one byte each, matching
			/// three-byte pixels stored in that order.
			/// </summary>
			protected struct JpegPixelData
			{
				public Byte blue;
				public Byte green;
				public Byte red;
			}


			#region Fields (9) 

			protected bool _isDisposed;
			protected long _quality = 80;
			/// <summary>
			/// Tile edge length in pixels that ChopAndExportImp passes to ExportRasterToFile.
			/// </summary>
			protected internal const int TILE_SIZE = 1200;

			/// <summary>
			/// One written tile: file name, X and Y metre values, size in pixels and zone, as
			/// AddTileToSetFile records them.
			/// </summary>
			public class ExportedFileInfo
			{
				public readonly String FileName;
				public readonly Double MetersX;
				public readonly Double MetersY;
				public readonly Int32 PixelsX;
				public readonly Int32 PixelsY;
				public readonly Int32 Zone;
				public ExportedFileInfo(String fileName, Double metersX, Double metersY, Int32 pixelsX, Int32 pixelsY, Int32 zone)
				{
					this.FileName = fileName;
					this.MetersX = metersX;
					this.MetersY = metersY;
					this.PixelsX = pixelsX;
					this.PixelsY = pixelsY;
					this.Zone = zone;
				}
			}

			#endregion Fields 

			#region Properties (6) 

			/// <summary>
			/// 
			/// </summary>
			public abstract Database Database { get; }

			///<summary>
			/// Exports Raster Layer to local file
			///</summary>
			protected abstract ExportedFileInfo[] ExportRasterToFile(AsyncMethodWrapperHandle<ChopAndExportResult, ChopAndExportArgs> h, Rectangle area, Int32 zone, String directory, String fileNameBase, RasterFileType fileType, Int32 tileSize);
			
			public override IComparable ComparableParent { get { return this.Database; } }

			public override String CPName
			{
				get { return this._cpName; }
				// Dots become underscores, so "roads.v2" becomes "roads_v2". Load assigns the
				// field directly and skips this step.
				set { _cpName = value.Replace('.', '_'); }
			}

			public override String QualifiedQueryName { get { return this.QueryName; } }
			public override String ToString() { return _name; }

			public long Quality
			{
				get { return _quality; }
				set { _quality = value; }
			}

			// Override base implementation because it is not configurable, and the table cache requires a
			// TransferFlags value.
			public override TransferFlags TransferConfiguration
			{
				get { return base.TransferConfiguration; }
				set
				{
					// The Merge bit is refused with InvalidOperationException. The constructor
					// starts every layer at None, so a layer is exported only once Export is
					// switched on.
					if ((value & TransferFlags.Merge) == TransferFlags.Merge)
						throw new InvalidOperationException("Cannot import raster layers.");
					base.TransferConfiguration = value;
				}
			}

			public abstract double MetersPerPixel { get; }

			#endregion Properties 

			#region Constructors (1) 

			/// <summary>
			/// 
			/// </summary>
			/// <param name="name"></param>
			protected RasterLayer(String name)
				: base(name, name)
			{
				var path = Environment.GetEnvironmentVariable("Path");
				TransferConfiguration = TransferFlags.None;

				this._chopAndExport = new AsyncMethodWrapper<ChopAndExportResult, ChopAndExportArgs>(this.ChopAndExportImp);
			}

			#endregion Constructors 

			~RasterLayer()
			{
				Dispose(false);
			}
			/// <summary>
			/// Base implementation of IDisposable. Looks like this should be changed...
			/// </summary>
			public void Dispose()
			{
				Dispose(true);
				System.GC.SuppressFinalize(this);
			}

			/// <summary>
			/// Dispose method that should be called by all disposable subclasses. These subclasses
			/// should override this method and call base.Dispose after handling local resources.
			/// </summary>
			/// <param name="disposing"></param>
			protected virtual void Dispose(Boolean disposing)
			{
				if (!this._isDisposed)
				{
					this._isDisposed = true;
				}
			}

			#region Methods (11) 

			#region Protected Methods

			/// <summary>
			/// Finds the image encoder for a mime type
			/// </summary>
			protected System.Drawing.Imaging.ImageCodecInfo GetEncoderInfo(String mimeType)
			{
				// Linear search of the installed GDI+ encoders by exact MIME type; null when none
				// matches.
				int j;
				System.Drawing.Imaging.ImageCodecInfo[] encoders;
				encoders = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();
				for (j = 0; j < encoders.Length; ++j)
				{
					if (encoders[j].MimeType == mimeType)
						return encoders[j];
				}
				return null;
			}
			/// <summary>
			/// 
			/// </summary>
			/// <returns></returns>
			protected System.Drawing.Imaging.ImageCodecInfo GetCodec()
			{
				return GetEncoderInfo("image/jpeg");
			}
			/// <summary>
			/// 
			/// </summary>
			/// <returns></returns>
			protected System.Drawing.Imaging.EncoderParameters GetCodecParams()
			{
				// for the Encoder.Quality parameter category
				System.Drawing.Imaging.Encoder myEncoder = System.Drawing.Imaging.Encoder.Quality;

				// Create an EncoderParameter object. 
				System.Drawing.Imaging.EncoderParameter myEncoderParameter = new System.Drawing.Imaging.EncoderParameter(myEncoder, _quality);

				// Add the quality parameter to the list.
				System.Drawing.Imaging.EncoderParameters myEncoderParameters = new System.Drawing.Imaging.EncoderParameters(1);
				// A single Quality parameter carrying _quality as a long.
				myEncoderParameters.Param[0] = myEncoderParameter;

				return myEncoderParameters;
			}
			/// <summary>
			/// 
			/// </summary>
			/// <param name="exportDirectory"></param>
			/// <param name="fileNameBase"></param>
			/// <param name="hTileNum"></param>
			/// <param name="vTileNum"></param>
			/// <param name="type"></param>
			/// <returns></returns>
			protected string TileFileName(string exportDirectory, string fileNameBase, int hTileNum, int vTileNum, string type)
			{
				// The name holds the tile column and row: directory "out", base "ortho", tile 2,3
				// and type "jpg" give "ortho-x2y3.jpg" inside "out".
				return Path.Combine(exportDirectory, string.Format("{0}-x{1}y{2}.{3}", fileNameBase,
					hTileNum, vTileNum, type));
			}

			#endregion

			#region ChopAndExport
			private AsyncMethodWrapper<ChopAndExportResult, ChopAndExportArgs> _chopAndExport;
			public AsyncMethodWrapper<ChopAndExportResult, ChopAndExportArgs> ChopAndExport { get { return _chopAndExport; } }
			protected virtual ChopAndExportResult ChopAndExportImp(AsyncMethodWrapperHandle<ChopAndExportResult, ChopAndExportArgs> h, ChopAndExportArgs args)
			{
				String directory = args.OutputPath;
				Rectangle aoi = args.LlWgs84Aoi;
				Int32 zone = args.Zone;

				// A MapSet passed in is extended; without one, a new set is created from
				// GenerateMapSetData for the output directory.
				MapSet mapSet = (args.Mapset != null) ? args.Mapset : new MapSet(GenerateMapSetData(directory));
				var ret = new ChopAndExportResult { MapSet = mapSet, TilesExported = false };

				h.FireUpdate("Getting image settings", 0);
				ExportedFileInfo[] exportedFiles = ExportRasterToFile(h, aoi, zone, directory, Path.GetFileName(this._name), RasterFileType.jpg, TILE_SIZE);
				// If the subclass writes no tiles, TilesExported stays false and the map set is
				// left untouched.
				if (exportedFiles.Length == 0) return ret;

				// Record mapset information
				foreach (ExportedFileInfo info in exportedFiles)
				{
					h.FireUpdate("Cataloging images", 100);

					mapSet.AddTileToSetFile(info.FileName, info.MetersX, info.MetersY,
									   info.PixelsX, info.PixelsY, info.Zone);
				}
				ret.TilesExported = true;

				return ret;
			}
			#endregion

			public MapSetData GenerateMapSetData(String outputPath)
			{
				// The set is always named "Master", with its set file "Master.set" in the output
				// folder, and its native scale is the layer's metres per pixel.
				return new MapSetData
				{
					Directory = outputPath,
					Name = "Master",
					BitDepth = 0,
					NativeScale = this.MetersPerPixel,
					nCompression = 20,
					SetFileName = Path.Combine(outputPath, "Master.set")
				};
			}
			/// <summary>
			/// 
			/// </summary>
			/// <param name="document"></param>
			/// <returns></returns>
			public System.Xml.XmlElement Save(System.Xml.XmlDocument document)
			{
				XmlElement rasterLayerElement = document.CreateElement(RasterLayer.XML_ELEMENT_NAME);
				rasterLayerElement.SetAttribute("Name", this._name);
				rasterLayerElement.SetAttribute("CPName", this._cpName);
				rasterLayerElement.SetAttribute("Transfer", this.Export.ToString());
				rasterLayerElement.SetAttribute("Quality", this._quality.ToString());

				return rasterLayerElement;
			}
			/// <summary>
			/// 
			/// </summary>
			/// <param name="savedData"></param>
			public void Load(System.Xml.XmlElement savedData)
			{
				if (null == savedData)
					return;

				foreach (System.Xml.XmlAttribute da in savedData.Attributes)
				{
					switch (da.Name)
					{
						case "Transfer":
							this.Export = Convert.ToBoolean(da.Value);
							break;
						case "CPName":
							// Read straight into the field, so a saved CP name keeps any dots it
							// contains.
							this._cpName = da.Value;
							break;
						case "Quality":
							this._quality = Convert.ToInt64(da.Value);
							break;
					}
				}
			}
			/// <summary>
			/// 
			/// </summary>
			/// <returns></returns>
			public virtual ValidationResult Validate()
			{
				ValidationResult result = new ValidationResult();
				if (!this.Export)
					return result;

				// Quality must lie between 1 and 100 for an exported layer; non-exported layers
				// returned early above.
				if (_quality > 100 || _quality <= 0)
					result.AddFailedMessage("Invalid quality indicator.", "Compression", this);

				return result;
			}

			#endregion Methods 
		}
	}
}
