// Stand-in for the anti-cheat ObscuredInt: a plain int holder (no obscuring), converting both ways.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredInt : IEquatable<ObscuredInt>, IFormattable
	{
		/// <summary>
		/// Unlike the Anti-Cheat Toolkit's ObscuredInt, which keeps its value encrypted in memory.
		/// </summary>
		private int value;

		public ObscuredInt(int value)
		{
			this.value = value;
		}

		public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
		public static implicit operator int(ObscuredInt obscured) { return obscured.value; }

		public bool Equals(ObscuredInt other) { return value == other.value; }
		public override bool Equals(object obj) { return obj is ObscuredInt && Equals((ObscuredInt)obj); }
		public override int GetHashCode() { return value.GetHashCode(); }
		public override string ToString() { return value.ToString(); }
		public string ToString(string format) { return value.ToString(format); }
		public string ToString(string format, IFormatProvider provider) { return value.ToString(format, provider); }
	}
}
