/*
 * Provides an immutable two-item tuple with value equality, plus static helpers that build one
 * with inferred type arguments and unpack it into out variables. Equality compares the items with
 * object.Equals. GetHashCode combines the item hashes, so equal tuples hash alike and tuples can
 * serve as dictionary keys.
 */
using System;

namespace Wellalia
{
	public static class Tuple
	{
		public static Tuple<T1, T2> Create <T1, T2> (T1 item1, T2 second)
		{
			return new Tuple <T1, T2> (item1, second);
		}

		/// <summary>
		/// This extension form of unpacking copies Item1 and Item2 into the two out arguments.
		/// </summary>
		public static void Unpack <T1, T2> (this Tuple<T1, T2> tuple, out T1 ref1, out T2 ref2)
		{
			ref1 = tuple.Item1;
			ref2 = tuple.Item2;
		}
	}

	// Implementation of Tuple http://en.wikipedia.org/wiki/Tuple

	public sealed class Tuple<T1, T2>
	{
		private readonly T1 item1;
		private readonly T2 item2;

		public Tuple (T1 item1, T2 item2)
		{
			this.item1 = item1;
			this.item2 = item2;
		}

		public T1 Item1 { get { return item1; } }
		public T2 Item2 { get { return item2; } }

		public override string ToString ()
		{
			return string.Format ("Tuple({0}, {1})", Item1, Item2);
		}
		
		public override int GetHashCode ()
		{
			unchecked
			{
				// Starts from seed 17 and multiplies by 23 before adding each item's hash, inside
				// unchecked so overflow wraps; a null item adds 0. With both items null, 17*23 =
				// 391, then 391*23 = 8993.
				int hash = 17;
				hash = hash * 23 + (item1 == null ? 0 : item1.GetHashCode ());
				hash = hash * 23 + (item2 == null ? 0 : item2.GetHashCode ());
				return hash;
			}
		}

		public override bool Equals (object o)
		{
			if(!(o is Tuple<T1, T2>))
				return false;

			Tuple <T1, T2> lTuple = (Tuple <T1, T2>)o;

			return this == lTuple;
		}

		public bool Equals (Tuple <T1, T2> other)
		{
			return this == other;
		}

		/// <summary>
		/// Two null references are equal, and a null and a non-null reference are not. Otherwise
		/// the items are compared pairwise with object.Equals, which also treats two null items as
		/// equal.
		/// </summary>
		public static bool operator == (Tuple <T1, T2> a, Tuple <T1, T2> b)
		{
			if (object.ReferenceEquals (a, null))
			{
				return object.ReferenceEquals (b, null);
			}

			if (object.ReferenceEquals (b, null))
			{
				return false;
			}

			if (a.item1 == null && b.item1 != null)
			{
				return false;
			}

			if (a.item2 == null && b.item2 != null)
			{
				return false;
			}

			return object.Equals (a.item1, b.item1) && object.Equals (a.item2, b.item2);
		}

		public static bool operator != (Tuple <T1, T2> a, Tuple <T1, T2> b)
		{
			return !(a == b);
		}

		/// <summary>
		/// Passes both items to the delegate, Item1 first.
		/// </summary>
		public void Unpack (Action <T1, T2> unpackerDelegate)
		{
			unpackerDelegate.Invoke (this.Item1, this.Item2);
		}
	}
}
