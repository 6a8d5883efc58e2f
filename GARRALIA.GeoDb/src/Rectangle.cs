/*
 * Keeps an axis-aligned rectangle as two Point corners: the upper-left corner carries MinX and
 * MaxY, the lower-right carries MaxX and MinY. Constructors copy the points they get, while the
 * UpperLeft and LowerRight setters store the given instance, so later edits to it show in the
 * rectangle. Expand grows it to cover another rectangle, Project builds a new one from projected
 * corners, and ToLLRC writes the bounds into a native LLRC.
 */
using System.Configuration.Install;
using System.Data.OleDb;
using System.Management;

namespace GARRALIA.GeoDb
{
	#region class Rectangle
	public class Rectangle
	{
		#region Data
		private Point _upperLeft;
		private Point _lowerRight;
		#endregion
		#region Constructor/Destructor
		public Rectangle(double upperLeftX, double upperLeftY, double lowerRightX, double lowerRightY)
		{
			_upperLeft = new Point(upperLeftX, upperLeftY, 0, 0);
			_lowerRight = new Point(lowerRightX, lowerRightY, 0, 0);
		}
		
		public Rectangle(Rectangle rectangle)
		{
			_upperLeft = new Point(rectangle.UpperLeft);
			_lowerRight = new Point(rectangle.LowerRight);
		}
		
		public Rectangle(Point upperLeft, Point lowerRight)
		{
			_upperLeft = new Point(upperLeft);
			_lowerRight = new Point(lowerRight);
		}
		
		public unsafe Rectangle(LLRC* llrc)
		{
			_upperLeft = new Point((LLPOINT_4D*)llrc);
			// Reads two four-double points from the LLRC, the upper-left at byte 0 and the
			// lower-right at byte 32.
			_lowerRight = new Point((LLPOINT_4D*)((byte*)llrc + 32));
		}

		public Rectangle()
		{
			_upperLeft = new Point();
			_lowerRight = new Point();
		}
		#endregion
		#region Properties
		public virtual Point UpperLeft
		{
			get
			{
				return _upperLeft;
			}
			set
			{
				_upperLeft = value;
			}
		}
		
		public virtual Point LowerRight
		{
			get
			{
				return _lowerRight;
			}
			set
			{
				_lowerRight = value;
			}
		}
		
		public virtual double MinX
		{
			get
			{
				// A null corner reads as 0; each setter creates a zeroed corner before writing
				// into it.
				Point point = _upperLeft;
				if (point == null)
					return 0;
				return point.X;
			}
			set
			{
				if( _upperLeft == null )
				{
					_upperLeft = new Point();
				}
				_upperLeft.X = value;
			}
		}
		
		public virtual double MaxX
		{
			get
			{
				Point point = _lowerRight;
				if (point == null)
					return 0;
				return point.X;
			}
			set
			{
				if( _lowerRight == null )
				{
					_lowerRight = new Point();
				}
				_lowerRight.X = value;
			}
		}        
		
		public virtual double MaxY
		{
			get
			{
				Point point = _upperLeft;
				if (point == null)
					return 0;
				return point.Y;
			}
			set
			{
				if( _upperLeft == null )
				{
					_upperLeft = new Point();
				}
				_upperLeft.Y = value;
			}
		}

		public virtual double MinY
		{
			get
			{
				Point point = _lowerRight;
				if (point == null)
					return 0;
				return point.Y;
			}
			set
			{
				if( _lowerRight == null )
				{
					_lowerRight = new Point();
				}
				_lowerRight.Y = value;
			}
		}
		
		public virtual bool IsNull
		{
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return _lowerRight.IsNull && _upperLeft.IsNull;
			}
		}
		#endregion
		#region Operations
		public virtual void Expand(Rectangle rect)
		{
			// Each bound only moves outward: larger MaxX, smaller MinY, smaller MinX, larger MaxY.
			// Example: (0, 10)-(5, 0) expanded by (-2, 12)-(3, 1) becomes (-2, 12)-(5, 0).
			if (_lowerRight.X < rect.LowerRight.X)
			{
				_lowerRight.X = rect.LowerRight.X;
			}
			if (_lowerRight.Y > rect.LowerRight.Y)
			{
				_lowerRight.Y = rect.LowerRight.Y;
			}
			if (_upperLeft.X > rect.UpperLeft.X)
			{
				_upperLeft.X = rect.UpperLeft.X;
			}
			if (_upperLeft.Y < rect.UpperLeft.Y)
			{
				_upperLeft.Y = rect.UpperLeft.Y;
			}
		}
		
		public virtual Rectangle Project(XformSpec transformation, TransformationDirection direction)
		{
			// With no transformation a copy is returned, so the result never shares corners with
			// this rectangle.
			if (transformation == null)
			{
				return new Rectangle(this);
			}
			return new Rectangle(_upperLeft.Project(transformation, direction), _lowerRight.Project(transformation, direction));
		}
		
		public virtual unsafe LLRC* ToLLRC(LLRC* result)
		{
			// Arguments go in the order MinX, MaxX, MinY, MaxY, followed by four zeros.
			result->Initialize(_upperLeft.X, _lowerRight.X, _lowerRight.Y, _upperLeft.Y, 0, 0, 0, 0);
			return result;
		}
		#endregion
	}
	#endregion
}
