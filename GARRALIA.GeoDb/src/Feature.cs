/*
 * Owns a native CGeoDBFeature: each constructor allocates a raw block through
 * NativeEngine.FeatureNew and builds the feature in it, either empty by table type, sized for a
 * point count, or from another feature. Geometry is read through parts and vertices, and every
 * accessor forwards straight to the native object with no checks of its own. Disposing with
 * disposing set to true releases the native feature through DeleteFeature.
 */
using System;
using System.Configuration.Install;
using System.Data.OleDb;
using System.Management;

namespace GARRALIA.GeoDb
{
	#region class Feature
	public partial class Feature : IDisposable
	{
		#region Data
		internal unsafe CGeoDBFeature* _feature;
		/// <summary>
		/// One lock object shared by every Feature instance, since the field is static.
		/// </summary>
		private static object _binaryInOutLock = new object();
		#endregion
		#region Constructor/Destructor
		public unsafe Feature(GeoDbTableType type, int numPoints)
		{
			// If the in-place construction below throws, constructed stays false and the finally
			// block returns the raw block, so a failed constructor leaks no native memory. A null
			// block leaves _feature null instead of throwing.
			CGeoDBFeature* memory = (CGeoDBFeature*)NativeEngine.FeatureNew(4u);
			bool constructed = false;
			try
			{
				_feature = (memory != null) ? CGeoDBFeature.GeoDBFeature(memory, (int)type, 0, numPoints) : null;
			
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					NativeEngine.FeatureDelete((void*)memory);
				}
			}
		}
		
		/// <summary>
		/// Same as the sized constructor but with a point count of 0.
		/// </summary>
		public unsafe Feature(GeoDbTableType type)
		{
			CGeoDBFeature* memory = (CGeoDBFeature*)NativeEngine.FeatureNew(4u);
			bool constructed = false;
			try
			{
				_feature = (memory != null) ? CGeoDBFeature.GeoDBFeature(memory, (int)type, 0, 0) : null;
			
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					NativeEngine.FeatureDelete((void*)memory);
				}
			}
		}
		
		/// <summary>
		/// Builds a fresh native feature from the other wrapper's native feature, so the two
		/// wrappers hold separately allocated blocks.
		/// </summary>
		public unsafe Feature(Feature feature)
		{
			CGeoDBFeature* memory = (CGeoDBFeature*)NativeEngine.FeatureNew(4u);
			bool constructed = false;
			try
			{
				_feature = (memory != null) ? CGeoDBFeature.GeoDBFeature(memory, feature._feature) : null;
			
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					NativeEngine.FeatureDelete((void*)memory);
				}
			}
		}

		/// <summary>
		/// Never stores the given pointer: a new native feature is built from it in fresh memory,
		/// so the caller keeps whatever ownership it had of feature.
		/// </summary>
		internal unsafe Feature(CGeoDBFeature* feature)
		{
			CGeoDBFeature* memory = (CGeoDBFeature*)NativeEngine.FeatureNew(4u);
			bool constructed = false;
			try
			{
				_feature = (memory != null) ? CGeoDBFeature.GeoDBFeature(memory, feature) : null;
			
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					NativeEngine.FeatureDelete((void*)memory);
				}
			}
		}
		
		#endregion
		#region Properties
		public unsafe EsriShapeType NativeEsriType
		{
			get
			{
				// The native type is converted to int first, then to the managed enum, so both
				// must keep matching numeric values.
				return (EsriShapeType)((int)(_feature->GetNativeEsriType()));
			}
		}
		
		public unsafe GeoDbTableType Type
		{
			get
			{
				return (GeoDbTableType)((int)(_feature->GetType()));
			}
		}
		
		public unsafe string TypeName
		{
			get
			{
				return new string(_feature->GetTypeName());
			}
		}
		
		public unsafe int Zone
		{
			get
			{
				return _feature->GetZone();
			}
		}

		public unsafe bool IsNull
		{
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return _feature->IsNull();
			}
		}

		public unsafe int NumParts
		{
			get
			{
				return _feature->GetNumParts();
			}
		}
		
		/// <summary>
		/// No range check happens here or in the other accessors; IsValidPart and IsValidPointIndex
		/// let a caller test an index first.
		/// </summary>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public unsafe bool IsValidPart(int partNum)
		{
			return _feature->IsValidPart(partNum);
		}
		
		public unsafe int GetNumPointsInPart(int partNum)
		{
			return _feature->GetNumPointsInPart(partNum);
		}

		public unsafe int LastPointInPart(int partNum)
		{
			return _feature->LastPointInPart(partNum);
		}
		
		public unsafe int NumPoints
		{
			get
			{
				return _feature->GetNumPoints();
			}
		}        
		
		public unsafe int GetPointIndex(int partIndex, int vertexIndex)
		{
			return _feature->GetPointIndex(partIndex, vertexIndex);
		}
		
		public unsafe int GetPointIndexWithinPart(int vertexIndex)
		{
			return _feature->GetPointIndexWithinPart(vertexIndex);
		}
		
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public unsafe bool IsValidPointIndex(int vertexIndex)
		{
			return _feature->IsValidPointIndex(vertexIndex);
		}
		
		public unsafe int GetPartIndex(int vertexIndex)
		{
			return _feature->GetPartIndex(vertexIndex);
		}
		
		public unsafe bool HasZ
		{
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return _feature->HasZ();
			}
		}

		public unsafe bool HasM
		{
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return _feature->HasM();
			}
		}

		public unsafe bool MDataIsDescending
		{
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return _feature->MDataIsDescending();
			}
		}
		
		public unsafe bool HasVID
		{
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return _feature->HasVID();
			}
		}

		/// <summary>
		/// Each coordinate getter has two overloads: a part index with a vertex index within that
		/// part, or one vertex index over the whole feature.
		/// </summary>
		public unsafe double GetX(int partIndex, int vertexIndex)
		{
			return _feature->GetX(partIndex, vertexIndex);
		}
		
		public unsafe double GetX(int vertexIndex)
		{
			return _feature->GetX(vertexIndex);
		}
		
		public unsafe double GetY(int partIndex, int vertexIndex)
		{
			return _feature->GetY(partIndex, vertexIndex);
		}

		public unsafe double GetY(int vertexIndex)
		{
			return _feature->GetY(vertexIndex);
		}
		
		public unsafe double GetZ(int partIndex, int vertexIndex)
		{
			return _feature->GetZ(partIndex, vertexIndex);
		}
		
		public unsafe double GetZ(int vertexIndex)
		{
			return _feature->GetZ(vertexIndex);
		}
		
		public unsafe double GetM(int partIndex, int vertexIndex)
		{
			return _feature->GetM(partIndex, vertexIndex);
		}
		
		public unsafe double GetM(int vertexIndex)
		{
			return _feature->GetM(vertexIndex);
		}
		#endregion
		#region Operations
		/// <summary>
		/// Changes both table type and zone in one native call.
		/// </summary>
		public unsafe void SetType(GeoDbTableType type, int zone)
		{
			_feature->SetType((int)type, zone);
		}
		
		public unsafe void UpdateExtents()
		{
			_feature->UpdateExtents();
		}
		#endregion
		#region Dispose
		#region Protected operations
		/// <summary>
		/// Only the disposing path releases native memory; a call with false does nothing.
		/// </summary>
		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if( disposing )
			{
				DeleteFeature();
			}
		}
		#endregion
		#region IDisposable.Dispose
		public void Dispose()
		{
			Dispose(true);
			// Finalization is suppressed because Dispose(true) has already run.
			GC.SuppressFinalize(this);
		}
		#endregion
		#endregion
	}
	#endregion
}
