/*
 * Wraps a native value record, copying its content as a string and keeping the raw pointer in
 * ptrvalue, while numeric conversions go through MdbLib.
 */
using System;

namespace NETMdbTools
{
	public unsafe class NETMdbValue
	{
		public string Value;
		public CMdbLibValue* value;
		public IntPtr ptrvalue;

		public int GetIntValue()
		{
			return MdbLib.ToInt(value);
		}

		public double GetDoubleValue()
		{
			return MdbLib.ToDouble(value);
		}

		public int GetLen()
		{
			return value->len;
		}

		public void LoadFromLib()
		{
			Value = new string(value->value);
			ptrvalue = new IntPtr(value->value);
		}
	}
}
