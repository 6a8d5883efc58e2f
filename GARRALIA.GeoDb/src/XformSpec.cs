/*
 * Wraps a native transformation spec at _spec, reading and writing its fields in native memory at
 * fixed byte offsets: Proj4 customer and CFS string pointers at 0 and 4, the NADCON choice at 8,
 * eight HARN state ints from 12 to 43, the HTDP choice at 44, the epoch year at 48, a
 * post-processed byte at 52 and the customer SRID at 60. Save and Load turn these fields and the
 * name into an XmlElement and back; Clone runs one through the other. Dispose releases the struct
 * through ReleaseSpec.
 */
using System;
using System.ComponentModel;
using System.Configuration.Install;
using System.Data.OleDb;
using System.Management;
using System.Xml;

namespace GARRALIA.GeoDb
{
	#region class XformSpec
	[DefaultProperty("Name")]
	public partial class XformSpec : IDisposable
	{
		#region Data
		/// <summary>
		/// Kept only in managed memory; Save and Load carry it through the Name attribute.
		/// </summary>
		String _name;
		internal unsafe global::XformSpec* _spec;
		
		public const string XML_ELEMENT_NAME = "XformSpec";
		#endregion
		
		#region Operations
		private unsafe void ReleaseSpec()
		{
			// A second call finds _spec null and returns at once.
			if( _spec == null )
				return;
			// The first four bytes hold the address of the customer Proj4 string; it is freed when
			// set and the slot cleared before the struct itself is deleted.
			uint custDefn = (uint)(*(int*)(_spec));
			if( custDefn != 0 )
			{
				NativeEngine.free((void*)custDefn);
			}
			*((int*)(_spec)) = 0;
			NativeEngine.delete((void*)(_spec));
			_spec = null;
		}
		
		public XformSpec Clone()
		{
			XformSpec result = new XformSpec();
			XmlDocument document = new XmlDocument();
			// The element built by Save is never added to the document; the document only serves
			// as the factory for the element Load reads back.
			result.Load(this.Save(document));
			return result;
		}
		#endregion
		
		#region Properties
		[Browsable(true)]
		[Description("The name/description of the transformation.")]
		[Category("Misc")]
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}
		#endregion
		#region ToString
		public override string ToString()
		{
			return _name;
		}
		#endregion

		#region Xform.Load
		#region Properties
		[Description("Proj4:\r\n\t-- 'proj4SrcDefn' defines the coordinate system for data in the customer database.\r\n\t-- 'proj4DstDefn' defines the coordinate system desired as output from Proj4 during download (or input to Proj4 during upload).\r\n\tIf Proj4 output is wgs84, both definitions need a +towgs84 term!!!!!")]
		[Browsable(true)]
		[Category("Proj-4")]
		public unsafe string Proj4CustDefn
		{
			get
			{
				// The slot holds a 32-bit address of a null-terminated UTF-16 string; 0 means no
				// definition and gives null.
				uint h = (uint)(*((int*)(_spec)));
				if( h == 0 )
					return null;
				return new string((char*)h);
			}
			set
			{
				SetProj4CustDefn(value);
			}
		}
		
		[Category("Proj-4")]
		[Browsable(true)]
		[Description("Proj4:\r\n\t-- 'proj4SrcDefn' defines the coordinate system for data in the customer database.\r\n\t-- 'proj4DstDefn' defines the coordinate system desired as output from Proj4 during download (or input to Proj4 during upload).\r\n\tIf Proj4 output is wgs84, both definitions need a +towgs84 term!!!!!")]
		public unsafe string Proj4CfsDefn
		{
			get
			{
				// Same as Proj4CustDefn but read from the slot at byte 4.
				uint h = (uint)(*(int*)((byte*)_spec + 4));
				if( h == 0 )
					return null;
				return new string((char*)h);
			}
			set
			{
				SetProj4CfsDefn(value);
			}
		}
		
		[Description("NADCON: For optional NAD27 to NAD83 (1986) and/or NAD83 (1986) to NAD83 (HARN) transformation")]
		[Category("NADCON")]
		[Browsable(true)]
		[DefaultValue(NadconDefn.None)]
		public unsafe NadconDefn NadconDefn
		{
			get
			{
				return (NadconDefn) (*((int*)((byte*)_spec + 8)));
			}
			set
			{
				*((int*)((byte*)_spec + 8)) = (int)value;
			}
		}
		
		[Description("NADCON: For optional NAD27 to NAD83 (1986) and/or NAD83 (1986) to NAD83 (HARN) transformation")]
		[Category("NADCON")]
		[Browsable(true)]
		public unsafe NadconHarnStates[] NadconHarnStates
		{
			get
			{
				NadconHarnStates[] result = new NadconHarnStates[8];
				IntPtr states = new IntPtr((byte*)_spec + 12);
				// The eight enum values are copied as raw ints; casting through object lets the
				// enum array pass to Marshal.Copy as int[].
				System.Runtime.InteropServices.Marshal.Copy(states, (int[])(object) result, 0, 8);
				return result;
			}
			set
			{
				IntPtr states = new IntPtr((byte*)_spec + 12);
				// Exactly eight values are written, so the array given must hold at least eight.
				System.Runtime.InteropServices.Marshal.Copy((int[])(object) value, 0, states, 8);
			}
		}
		
		[Description("HTDP: For optional HTDP supported datum/epoch to WGS84_G1150 (Jan 1 of current year) transformation on download and from WGS84_G1150 (Jan 1 of current year) for non-post-processed or ITRF00 (Jan 1, 1997) on upload.")]
		[Browsable(true)]
		[DefaultValue(HtdpDefn.None)]
		[Category("HTDP")]
		public unsafe HtdpDefn HtdpDefn
		{
			get
			{
				return (HtdpDefn) (*((int*)((byte*)_spec + 44)));
			}
			set
			{
				*((int*)((byte*)_spec + 44)) = (int)value;
			}
		}
		
		[Description("HTDP: For optional HTDP supported datum/epoch to WGS84_G1150 (Jan 1 of current year) transformation on download and from WGS84_G1150 (Jan 1 of current year) for non-post-processed or ITRF00 (Jan 1, 1997) on upload.")]
		[DefaultValue(0)]
		[Category("HTDP")]
		public unsafe int HtdpEpochYear
		{
			get
			{
				return *((int*)((byte*)_spec + 48));
			}
			set
			{
				*((int*)((byte*)_spec + 48)) = value;
			}
		}
		
		[Browsable(false)]
		public unsafe bool HtdpPostProcessed
		{
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				// Any nonzero byte reads as true; the setter writes a one-byte bool.
				return *((byte*)_spec + 52) != 0;
			}
			[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			set
			{
				*((bool*)((byte*)_spec + 52)) = value;
			}
		}
		
		public unsafe int CustSrid
		{
			get
			{
				return *((int*)((byte*)_spec + 60));
			}
			set
			{
				*((int*)((byte*)_spec + 60)) = value;
			}
		}
		#endregion
		#region Operations
		public unsafe XmlElement Save(XmlDocument document)
		{
			int j;
			int count;
			XmlElement node;
			
			XmlElement xformNode = document.CreateElement(XML_ELEMENT_NAME);
			xformNode.SetAttribute("Name", _name);
			xformNode.SetAttribute("Proj4CustDefn", Proj4CustDefn);
			xformNode.SetAttribute("Proj4CfsDefn", Proj4CfsDefn);
			NadconDefn nadconDefn =(NadconDefn) (*((int*)((byte*)_spec + 8)));
			// Enum fields are written by name so Load's Enum.Parse can read them back.
			xformNode.SetAttribute("NadconDefn", Enum.GetName(typeof(NadconDefn), nadconDefn));
			xformNode.SetAttribute("HtdpDefn", Enum.GetName(typeof(HtdpDefn), (HtdpDefn)(*((int*)((byte*)_spec + 44)))));
			int epoch = *((int*)((byte*)_spec + 48));
			xformNode.SetAttribute("HtdpEpoch", string.Format("{0}", epoch));
			byte postProcessed = *((byte*)_spec + 52);
			// Written as True or False for Boolean.Parse in Load.
			xformNode.SetAttribute("HtdpPostProcessed", string.Format("{0}", postProcessed != 0));
			int custSrid = *((int*)((byte*)_spec + 60));
			xformNode.SetAttribute("CustSrid", string.Format("{0}", custSrid));
			j = 0;
			count = 12;
			// Writes HARN states in order until the first zero slot or the eighth slot; states
			// after a zero are not saved. Example: slots holding 3, 5, 0, 7 give two
			// NadconHarnState children, named for 3 and 5.
			while( *((int*)((byte*)_spec + count)) != 0 )
			{
				node = document.CreateElement("NadconHarnState");
				xformNode.AppendChild(node);
				node.SetAttribute("Value", Enum.GetName(typeof(NadconHarnStates), NadconHarnStates[j]));
				j = j + 1;
				count = count + 4;
				if (count >= 44)
					break;
			}
			return xformNode;
		}
		#endregion
		#region Operations
		public unsafe void Load(XmlElement savedData)
		{
			// Attributes may come in any order; unknown names are ignored and fields with no
			// attribute keep their current values.
			foreach( XmlAttribute attribute in savedData.Attributes )
			{
				if( attribute.Name.Equals("Name") )
				{
					_name = attribute.Value;
				}
				else if( attribute.Name.Equals("Proj4CustDefn") )
				{
					Proj4CustDefn = attribute.Value;
				}
				else if( attribute.Name.Equals("Proj4CfsDefn") )
				{
					Proj4CfsDefn = attribute.Value;
				}
				else if( attribute.Name.Equals("NadconDefn") )
				{
					NadconDefn nadconDefn = (NadconDefn)System.Enum.Parse(typeof(NadconDefn), attribute.Value);
					*((int*)((byte*)_spec + 8)) = (int)nadconDefn;
				}
				else if( attribute.Name.Equals("HtdpDefn") )
				{
					HtdpDefn htdpDefn = (HtdpDefn)System.Enum.Parse(typeof(HtdpDefn), attribute.Value);
					*((int*)((byte*)_spec + 44)) = (int)htdpDefn;
				}
				else if( attribute.Name.Equals("HtdpEpoch") )
				{
					int epoch = Int32.Parse(attribute.Value);
					*((int*)((byte*)_spec + 48)) = epoch;
				}
				else if( attribute.Name.Equals("HtdpPostProcessed") )
				{
					bool postProcessed = Boolean.Parse(attribute.Value);
					*((bool*)((byte*)_spec + 52)) = postProcessed;
				}
				else if( attribute.Name.Equals("CustSrid") )
				{
					int custSrid = Int32.Parse(attribute.Value);
					*((int*)((byte*)_spec + 60)) = custSrid;
				}
			}
			int i = 0;
			// NadconHarnState children fill slots from byte 12 onward in document order, stopping
			// after eight; slots past the last child keep their old values, so loading fewer
			// states over an existing spec leaves older trailing ones.
			foreach( XmlNode node in savedData.ChildNodes )
			{
				if( node.Name.Equals("NadconHarnState") )
				{
					if( i >= 8 )
						break;
					*((int*)((byte*)_spec + (i * 4) + 12)) = (int)System.Enum.Parse(typeof(NadconHarnStates), node.Attributes["Value"].Value);
					i = i + 1;
				}
			}
		}
		#endregion
		#endregion

		#region Validation
		#region Operations
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool IsValid()
		{
			// Valid exactly when ValidationErrors returns null or empty.
			return string.IsNullOrEmpty(ValidationErrors());
		}
		
		public string ValidationErrors()
		{
			// The only rule checked: a customer Proj4 definition needs a CFS Proj4 definition too;
			// an empty result means no errors.
			string errorString = "";
			
			// Check CFS defns.
			if( (!string.IsNullOrEmpty(Proj4CustDefn)) && string.IsNullOrEmpty(Proj4CfsDefn) )
				errorString = "Invalid spatial xform.  Must specify CFS Proj4 definition.";
			
			return errorString;
		}
		#endregion
		#endregion

		#region Dispose
		#region Protected operations
		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			// Native memory is released only on the disposing path.
			if( disposing )
			{
				ReleaseSpec();
			}
		}
		#endregion
		#region IDisposable.Dispose
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion

		#endregion
	}
	#endregion
}
