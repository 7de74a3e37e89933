// Stands in for Code Stage's Anti-Cheat Toolkit ObscuredBool: the bool kept as a number XOR-ed with a random key.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredBool : IEquatable<ObscuredBool>
    {
        private int mKey;
        private int mHidden;

        private ObscuredBool(bool value)
        {
            mKey = ObscuredKeys.NextInt();
            mHidden = (value ? 1 : 0) ^ mKey;
        }

        /// <summary>
        /// Decrypting here checks nothing, while the toolkit's version can compare against a plain
        /// copy and report cheating to its detector.
        /// </summary>
        public bool GetDecrypted() { return (mHidden ^ mKey) != 0; }

        public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
        public static implicit operator bool(ObscuredBool value) { return value.GetDecrypted(); }

        public bool Equals(ObscuredBool other) { return GetDecrypted() == other.GetDecrypted(); }
        public override bool Equals(object obj) { return obj is ObscuredBool && Equals((ObscuredBool)obj); }
        public override int GetHashCode() { return GetDecrypted().GetHashCode(); }
        public override string ToString() { return GetDecrypted().ToString(); }
    }
}
