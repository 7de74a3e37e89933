// Stands in for Code Stage's Anti-Cheat Toolkit ObscuredLong: a long kept XOR-ed with a random per-value key.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredLong : IEquatable<ObscuredLong>
    {
        private long mKey;
        private long mHidden;

        /// <summary>
        /// Unlike the toolkit's type, no fake value is kept and nothing is reported to its cheating
        /// detector.
        /// </summary>
        private ObscuredLong(long value)
        {
            mKey = ((long)ObscuredKeys.NextInt() << 32) ^ (uint)ObscuredKeys.NextInt();
            mHidden = value ^ mKey;
        }

        public long GetDecrypted() { return mHidden ^ mKey; }

        public static implicit operator ObscuredLong(long value) { return new ObscuredLong(value); }
        public static implicit operator long(ObscuredLong value) { return value.GetDecrypted(); }

        public bool Equals(ObscuredLong other) { return GetDecrypted() == other.GetDecrypted(); }
        public override bool Equals(object obj) { return obj is ObscuredLong && Equals((ObscuredLong)obj); }
        public override int GetHashCode() { return GetDecrypted().GetHashCode(); }
        public override string ToString() { return GetDecrypted().ToString(); }
    }
}
