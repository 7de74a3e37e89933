// Stands in for Code Stage's Anti-Cheat Toolkit ObscuredInt: an int kept XOR-ed with a random per-value key.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt : IEquatable<ObscuredInt>
    {
        private int mKey;
        private int mHidden;

        private ObscuredInt(int value)
        {
            mKey = ObscuredKeys.NextInt();
            mHidden = value ^ mKey;
        }

        public int GetDecrypted() { return mHidden ^ mKey; }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt value) { return value.GetDecrypted(); }
        // Explicit casts the game makes; (uint) alone would make (float) ambiguous.
        public static explicit operator uint(ObscuredInt value) { return (uint)value.GetDecrypted(); }
        public static explicit operator float(ObscuredInt value) { return value.GetDecrypted(); }
        public static ObscuredInt operator ++(ObscuredInt value) { return value.GetDecrypted() + 1; }
        public static ObscuredInt operator --(ObscuredInt value) { return value.GetDecrypted() - 1; }

        public bool Equals(ObscuredInt other) { return GetDecrypted() == other.GetDecrypted(); }
        public override bool Equals(object obj) { return obj is ObscuredInt && Equals((ObscuredInt)obj); }
        public override int GetHashCode() { return GetDecrypted().GetHashCode(); }
        public override string ToString() { return GetDecrypted().ToString(); }
    }

    /// <summary>Random keys for the obscured values (System.Random, so UnityEngine.Random's sequence is untouched).</summary>
    internal static class ObscuredKeys
    {
        private static readonly Random sRandom = new Random();

        public static int NextInt()
        {
            lock (sRandom)
            {
                return sRandom.Next(int.MinValue, int.MaxValue);
            }
        }
    }
}
