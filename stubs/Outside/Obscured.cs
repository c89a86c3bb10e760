// Stand-in for the anti-cheat toolkit's obscured types (CodeStage.AntiCheat.ObscuredTypes): the value is
// kept XOR-ed with a per-instance random key. Only the conversions and operators the game uses.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredInt
	{
		int k, v;
		ObscuredInt(int x) { k = Random.Shared.Next(); v = x ^ k; }
		public static implicit operator ObscuredInt(int x) { return new ObscuredInt(x); }
		public static implicit operator int(ObscuredInt o) { return o.v ^ o.k; }
		public static ObscuredInt operator ++(ObscuredInt o) { return (int)o + 1; }
		public override string ToString() { return ((int)this).ToString(); }
		public string ToString(string format) { return ((int)this).ToString(format); }
	}

	/// <summary>
	/// With no ToString override, ToString here gives the struct's type name, not the number that
	/// the toolkit's ObscuredUInt prints. ObscuredBool is the same.
	/// </summary>
	public struct ObscuredUInt
	{
		uint k, v;
		ObscuredUInt(uint x) { k = (uint)Random.Shared.Next(); v = x ^ k; }
		public static implicit operator ObscuredUInt(uint x) { return new ObscuredUInt(x); }
		public static implicit operator uint(ObscuredUInt o) { return o.v ^ o.k; }
		public static ObscuredUInt operator ++(ObscuredUInt o) { return (uint)o + 1; }
		public static ObscuredUInt operator --(ObscuredUInt o) { return (uint)o - 1; }
	}

	public struct ObscuredULong
	{
		ulong k, v;
		ObscuredULong(ulong x) { k = (ulong)Random.Shared.NextInt64(); v = x ^ k; }
		public static implicit operator ObscuredULong(ulong x) { return new ObscuredULong(x); }
		public static implicit operator ulong(ObscuredULong o) { return o.v ^ o.k; }
		public override string ToString() { return ((ulong)this).ToString(); }
	}

	public struct ObscuredDouble
	{
		long k, v;
		ObscuredDouble(double x) { k = Random.Shared.NextInt64(); v = BitConverter.DoubleToInt64Bits(x) ^ k; }
		public static implicit operator ObscuredDouble(double x) { return new ObscuredDouble(x); }
		public static implicit operator double(ObscuredDouble o) { return BitConverter.Int64BitsToDouble(o.v ^ o.k); }
		public override string ToString() { return ((double)this).ToString(); }
	}

	public struct ObscuredBool
	{
		int k, v;
		ObscuredBool(bool x) { k = Random.Shared.Next(); v = (x ? 1 : 0) ^ k; }
		public static implicit operator ObscuredBool(bool x) { return new ObscuredBool(x); }
		public static implicit operator bool(ObscuredBool o) { return (o.v ^ o.k) != 0; }
	}
}
