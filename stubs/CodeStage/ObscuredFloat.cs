// Stands in for Code Stage's Anti-Cheat Toolkit ObscuredFloat: the float's bit pattern kept XOR-ed with a random key.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredFloat : IEquatable<ObscuredFloat>
    {
        private int mKey;
        private int mHidden;

        private ObscuredFloat(float value)
        {
            mKey = ObscuredKeys.NextInt();
            mHidden = BitConverter.ToInt32(BitConverter.GetBytes(value), 0) ^ mKey;
        }

        /// <summary>
        /// Decrypting here checks nothing, while the toolkit's version can compare against a plain
        /// copy and report cheating to its detector.
        /// </summary>
        public float GetDecrypted() { return BitConverter.ToSingle(BitConverter.GetBytes(mHidden ^ mKey), 0); }

        public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
        public static implicit operator float(ObscuredFloat value) { return value.GetDecrypted(); }

        public bool Equals(ObscuredFloat other) { return GetDecrypted().Equals(other.GetDecrypted()); }
        public override bool Equals(object obj) { return obj is ObscuredFloat && Equals((ObscuredFloat)obj); }
        public override int GetHashCode() { return GetDecrypted().GetHashCode(); }
        public override string ToString() { return GetDecrypted().ToString(); }
    }
}
