// Stand-in for the UnityScript / Boo runtime (UnityScript.Lang, Boo.Lang.Runtime): the few helpers that
// scripts converted from UnityScript call. Small working replacement written from its callers. Not the real runtime.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityScript.Lang
{
	/// <summary>UnityScript's dynamic array: a growable list of objects.</summary>
	public class Array : IEnumerable
	{
		private readonly List<object> items;

		public Array() { items = new List<object>(); }

		/// <summary>The elements in order: new Array(a, b, c) or new Array(new object[] { a, b, c }).</summary>
		public Array(params object[] values) { items = new List<object>(values ?? new object[0]); }

		/// <summary>Count of elements; setting it pads with null or cuts the tail.</summary>
		public int length
		{
			get { return items.Count; }
			set
			{
				if (value < 0) throw new ArgumentOutOfRangeException("value");
				if (value < items.Count) items.RemoveRange(value, items.Count - value);
				while (items.Count < value) items.Add(null);
			}
		}

		public object this[int index]
		{
			get { return items[index]; }
			set { items[index] = value; }
		}

		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }

		public override string ToString() { return string.Join(",", items); }
	}

	/// <summary>UnityScript's global functions.</summary>
	public static class UnityBuiltins
	{
		public static int parseInt(string value)
		{
			int result;
			if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result)) return result;
			return int.Parse(value, NumberStyles.Integer, CultureInfo.CurrentCulture);
		}

		/// <summary>Invariant text first ("0.1"); text written with the current culture ("0,1") second.</summary>
		public static float parseFloat(string value)
		{
			float result;
			if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result)) return result;
			return float.Parse(value, NumberStyles.Float, CultureInfo.CurrentCulture);
		}

		public static float parseFloat(int value) { return value; }
	}

	/// <summary>Loop helpers emitted for UnityScript for-in loops.</summary>
	public static class UnityRuntimeServices
	{
		/// <summary>Enumerator over a list, an enumerable (a Transform gives its children) or nothing (null).</summary>
		public static IEnumerator GetEnumerator(object obj)
		{
			if (obj == null) return new object[0].GetEnumerator();
			IList list = obj as IList;
			if (list != null) return new ListEnumerator(list);
			IEnumerable enumerable = obj as IEnumerable;
			if (enumerable != null) return enumerable.GetEnumerator();
			throw new ArgumentException("Cannot iterate over " + obj.GetType().Name);
		}

		/// <summary>Writes the (possibly changed) loop value back into the list being iterated; for
		/// other enumerables (references only) there is nothing to write back.</summary>
		public static void Update(IEnumerator enumerator, object newValue)
		{
			ListEnumerator listEnum = enumerator as ListEnumerator;
			if (listEnum != null) listEnum.Write(newValue);
		}

		private sealed class ListEnumerator : IEnumerator
		{
			private readonly IList list;
			private int index = -1;
			public ListEnumerator(IList list) { this.list = list; }
			public object Current { get { return list[index]; } }
			public bool MoveNext() { index++; return index < list.Count; }
			public void Reset() { index = -1; }
			public void Write(object value)
			{
				if (index >= 0 && index < list.Count && !list.IsReadOnly && !object.Equals(list[index], value))
					list[index] = value;
			}
		}
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		/// <summary>The == of UnityScript: engine objects compare with the engine's rule (a destroyed
		/// object equals null), numbers by value across types, anything else with Equals.</summary>
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs == null && rhs == null) return true;
			UnityEngine.Object ul = lhs as UnityEngine.Object, ur = rhs as UnityEngine.Object;
			bool engineL = !ReferenceEquals(ul, null), engineR = !ReferenceEquals(ur, null);
			if (engineL || engineR)
			{
				// The engine's operator: a destroyed object equals null.
				if (lhs == null) return ur == null;
				if (rhs == null) return ul == null;
				if (engineL && engineR) return ul == ur;
				return false;
			}
			if (lhs == null || rhs == null) return false;
			if (IsNumber(lhs) && IsNumber(rhs))
				return Convert.ToDouble(lhs, CultureInfo.InvariantCulture) == Convert.ToDouble(rhs, CultureInfo.InvariantCulture);
			return lhs.Equals(rhs);
		}

		private static bool IsNumber(object o)
		{
			switch (Type.GetTypeCode(o.GetType()))
			{
				case TypeCode.SByte: case TypeCode.Byte: case TypeCode.Int16: case TypeCode.UInt16:
				case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64:
				case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal:
					return true;
			}
			return false;
		}
	}
}
