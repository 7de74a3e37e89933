// Stands in for Code Stage's Anti-Cheat Toolkit ObscuredString: the characters kept XOR-ed with a random key.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public sealed class ObscuredString : IEquatable<ObscuredString>
    {
        private int mKey;
        private int[] mHidden;

        /// <summary>
        /// Unlike the toolkit's type, one int key masks every character and nothing is reported to
        /// its cheating detector.
        /// </summary>
        private ObscuredString(string value)
        {
            mKey = ObscuredKeys.NextInt();
            mHidden = new int[value.Length];
            for (int i = 0; i < value.Length; i++)
            {
                mHidden[i] = value[i] ^ mKey;
            }
        }

        public int Length { get { return mHidden.Length; } }

        public string GetDecrypted()
        {
            char[] chars = new char[mHidden.Length];
            for (int i = 0; i < chars.Length; i++)
            {
                chars[i] = (char)(mHidden[i] ^ mKey);
            }
            return new string(chars);
        }

        public static implicit operator ObscuredString(string value) { return value == null ? null : new ObscuredString(value); }
        public static implicit operator string(ObscuredString value) { return (object)value == null ? null : value.GetDecrypted(); }

        public static bool operator ==(ObscuredString a, ObscuredString b) { return (object)a == null ? (object)b == null : a.Equals(b); }
        public static bool operator !=(ObscuredString a, ObscuredString b) { return !(a == b); }

        public bool Equals(ObscuredString other) { return (object)other != null && GetDecrypted() == other.GetDecrypted(); }
        public override bool Equals(object obj) { return Equals(obj as ObscuredString); }
        public override int GetHashCode() { return GetDecrypted().GetHashCode(); }
        public override string ToString() { return GetDecrypted(); }
    }
}
