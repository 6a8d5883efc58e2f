/*
 * Helpers for mapping Oracle spatial UDTs: a factory that creates typed arrays for ODP.NET, and a
 * wrapper that reads and writes SDO_ELEM_INFO triplets of ordinate offset, element type and
 * interpretation.
 */
using System;
using Oracle.DataAccess.Types;

namespace GARRALIA.DataInterchange.AdoNet.OracleGeometryTypes
{
	public abstract class OracleArrayTypeFactory<T> : IOracleArrayTypeFactory
	{
		public Array CreateArray(int numElems)
		{
			return new T[numElems];
		}
		public Array CreateStatusArray(int numElems)
		{
			return null;
		}
	}

	public class SdoElementInfo
	{
		private decimal[] _elemArray;

		public SdoElementInfo(decimal[] elementArray)
		{
			_elemArray = elementArray;
		}

		public int Count
		{
			get
			{
				if (_elemArray == null) return 0;
				return _elemArray.Length / 3;
			}
		}

		/// <summary>
		/// The element argument is the flat index where a triplet starts, so the second triplet is
		/// at 3. Offsets are stored one-based and exposed zero-based.
		/// </summary>
		public decimal OrdinateOffset(int element)
		{
			return _elemArray[element] - 1;
		}
		public void OrdinateOffset(int element, int offset)
		{
			_elemArray[element] = offset + 1;
		}

		public SdoEType SDO_EType(int element)
		{
			return (SdoEType)((int)(_elemArray[element + 1]));
		}
		public void SDO_EType(int element, SdoEType value)
		{
			_elemArray[element + 1] = (int)value;
		}

		public int SDO_Interpretation(int element)
		{
			return (int)(_elemArray[element + 2]);
		}
		public void SDO_Interpretation(int element, int value)
		{
			_elemArray[element + 2] = value;
		}
	}
}
