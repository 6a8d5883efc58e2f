/*
 * Holds a point as four managed doubles, X, Y, Z and M, copied in from native point structs or
 * plain values and written back out to native LLPOINT and LLPOINT_2D structs. Native structs are
 * read and written as doubles at byte offsets 0, 8, 16 and 24 in that order, so those layouts must
 * stay four consecutive doubles.
 */
using System.Configuration.Install;
using System.Data.OleDb;
using System.Management;

namespace GARRALIA.GeoDb
{
	#region class Point
	public partial class Point
	{
		#region Data
		private double _x;
		private double _y;
		private double _z;
		private double _m;
		#endregion
		#region Constructor/Destructor
		/// <summary>
		/// The 2D struct carries only X and Y, so Z and M start at zero.
		/// </summary>
		public unsafe Point(LLPOINT_2D* point)
		{
			_x = *((double*)(point));
			_y = *((double*)((byte*)point + 8));
			_z = 0;
			_m = 0;    
		}
		
		public unsafe Point(LLPOINT_4D* point)
		{
			_x = *((double*)(point));
			_y = *((double*)((byte*)point + 0x8));
			_z = *((double*)((byte*)point + 0x10));
			_m = *((double*)((byte*)point + 0x18));    
		}
		
		public unsafe Point(LLPOINT* point)
		{
			_x = *((double*)(point));
			_y = *((double*)((byte*)point + 8));
			_z = *((double*)((byte*)point + 16));
			_m = *((double*)((byte*)point + 24));    
		}
		
		public Point(Point point)
		{
			_x = point.X;
			_y = point.Y;
			_z = point.Z;
			_m = point.M;
		}
		
		public Point(double x, double y, double z, double m)
		{
			_x = x;
			_y = y;
			_z = z;
			_m = m;
		}

		public Point()
		{
			_x = 0;
			_y = 0;
			_z = 0;
			_m = 0;
		}
		#endregion
		#region Properties
		public virtual double X
		{
			get
			{
				return _x;
			}
			set
			{
				_x = value;
			}
		}
		
		public virtual double Y
		{
			get
			{
				return _y;
			}
			set
			{
				_y = value;
			}
		}
		
		public virtual double Z
		{
			get
			{
				return _z;
			}
			set
			{
				_z = value;
			}
		}
		
		public virtual double M
		{
			get
			{
				return _m;
			}
			set
			{
				_m = value;
			}
		}
		
		public virtual bool IsNull
		{
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				// True only when all four values are zero: (0, 0, 0, 5) is not null, while a real
				// point at the origin with no Z or M counts as null.
				return _m == 0 && _z == 0 && _x == 0 && _y == 0;
			}
		}
		#endregion
		#region Operations
		public unsafe virtual LLPOINT* ToLLPOINT(LLPOINT* result)
		{
			// Zeroes the whole struct before writing each field; the caller's pointer is returned
			// so the call can be nested.
			result->Initialize(0d, 0d, 0d, 0d);
			*((double*)(result)) = _x;
			*((double*)((byte*)result + 8)) = _y;
			*((double*)((byte*)result + 24)) = _m;
			*((double*)((byte*)result + 16)) = _z;
			return result;
		}
		
		public unsafe virtual LLPOINT_2D* ToLLPOINT_2D(LLPOINT_2D* result)
		{
			// Z and M are dropped.
			result->Initialize(_x, _y);
			return result;
		}
		#endregion
	}
	#endregion
}
