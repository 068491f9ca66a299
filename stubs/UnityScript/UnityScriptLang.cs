// Stand-in for the UnityScript runtime (UnityScript.Lang), written for this project from the
// game's call sites. It is not the real library: only what the scripts use is here.
using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace UnityScript.Lang
{
	/// <summary>
	/// A growable list of objects, as UnityScript's Array. Setting an index past the end grows it
	/// (filling with null); length can be set to grow or cut it.
	/// </summary>
	[Serializable]
	public class Array : ICollection
	{
		private ArrayList _items;

		public Array()
		{
			_items = new ArrayList();
		}

		/// <summary>An array of the given length, every element null.</summary>
		public Array(int length)
		{
			_items = new ArrayList(length > 0 ? length : 0);
			for (int i = 0; i < length; i++)
			{
				_items.Add(null);
			}
		}

		/// <summary>An array holding the elements of a collection, in order.</summary>
		public Array(IEnumerable items)
		{
			_items = new ArrayList();
			if (items != null)
			{
				foreach (object item in items)
				{
					_items.Add(item);
				}
			}
		}

		public static implicit operator Array(System.Array builtin)
		{
			return builtin == null ? null : new Array(builtin);
		}

		public int length
		{
			get { return _items.Count; }
			set
			{
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("value");
				}
				if (value < _items.Count)
				{
					_items.RemoveRange(value, _items.Count - value);
				}
				while (_items.Count < value)
				{
					_items.Add(null);
				}
			}
		}

		public object this[int index]
		{
			get { return _items[index]; }
			set
			{
				if (index >= _items.Count)
				{
					length = index + 1;
				}
				_items[index] = value;
			}
		}

		public int Add(object value)
		{
			return _items.Add(value);
		}

		/// <summary>Appends a value and returns the new length.</summary>
		public int Push(object value)
		{
			_items.Add(value);
			return _items.Count;
		}

		/// <summary>Removes and returns the last element (null when empty).</summary>
		public object Pop()
		{
			if (_items.Count == 0)
			{
				return null;
			}
			object last = _items[_items.Count - 1];
			_items.RemoveAt(_items.Count - 1);
			return last;
		}

		/// <summary>Removes and returns the first element (null when empty).</summary>
		public object Shift()
		{
			if (_items.Count == 0)
			{
				return null;
			}
			object first = _items[0];
			_items.RemoveAt(0);
			return first;
		}

		/// <summary>Puts a value at the front and returns the new length.</summary>
		public int Unshift(object value)
		{
			_items.Insert(0, value);
			return _items.Count;
		}

		/// <summary>A new array: this one's elements followed by those of each collection.</summary>
		public Array Concat(params ICollection[] collections)
		{
			Array result = new Array(_items);
			if (collections != null)
			{
				foreach (ICollection collection in collections)
				{
					if (collection != null)
					{
						foreach (object item in collection)
						{
							result._items.Add(item);
						}
					}
				}
			}
			return result;
		}

		/// <summary>The elements as text, separated by the given string (null shows as empty).</summary>
		public string Join(string separator)
		{
			StringBuilder text = new StringBuilder();
			for (int i = 0; i < _items.Count; i++)
			{
				if (i > 0)
				{
					text.Append(separator);
				}
				if (_items[i] != null)
				{
					text.Append(_items[i]);
				}
			}
			return text.ToString();
		}

		public void RemoveAt(int index)
		{
			_items.RemoveAt(index);
		}

		public void Clear()
		{
			_items.Clear();
		}

		/// <summary>
		/// A builtin array of the given element type holding these elements. Nulls become the
		/// default value for value types; other elements are converted when they are not already
		/// of the type (numbers between numeric types, for instance).
		/// </summary>
		public System.Array ToBuiltin(Type type)
		{
			System.Array result = System.Array.CreateInstance(type, _items.Count);
			for (int i = 0; i < _items.Count; i++)
			{
				object item = _items[i];
				if (item == null)
				{
					continue;
				}
				if (!type.IsInstanceOfType(item))
				{
					item = Boo.Lang.Runtime.RuntimeServices.Coerce(item, type);
				}
				result.SetValue(item, i);
			}
			return result;
		}

		public override string ToString()
		{
			return Join(",");
		}

		public IEnumerator GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		// The rest of ICollection, so that an Array can be passed to Concat.

		int ICollection.Count
		{
			get { return _items.Count; }
		}

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		object ICollection.SyncRoot
		{
			get { return _items.SyncRoot; }
		}

		void ICollection.CopyTo(System.Array array, int index)
		{
			_items.CopyTo(array, index);
		}
	}

	/// <summary>The length property UnityScript adds to builtin arrays and strings.</summary>
	public static class Extensions
	{
		public static int get_length(System.Array array)
		{
			return array.Length;
		}

		public static int get_length(string text)
		{
			return text.Length;
		}
	}

	/// <summary>UnityScript's global functions.</summary>
	public static class UnityBuiltins
	{
		/// <summary>
		/// The integer at the start of the text: leading white space and a sign are allowed and
		/// anything after the digits is ignored. Text without a leading number gives 0.
		/// </summary>
		public static int parseInt(string text)
		{
			if (text == null)
			{
				return 0;
			}
			int i = SkipSpace(text, 0);
			bool negative = false;
			if (i < text.Length && (text[i] == '-' || text[i] == '+'))
			{
				negative = text[i] == '-';
				i++;
			}
			long value = 0;
			while (i < text.Length && text[i] >= '0' && text[i] <= '9')
			{
				value = value * 10 + (text[i] - '0');
				if (value > (long)int.MaxValue + 1)
				{
					value = (long)int.MaxValue + 1;
				}
				i++;
			}
			if (negative)
			{
				value = -value;
			}
			if (value > int.MaxValue)
			{
				value = int.MaxValue;
			}
			return (int)value;
		}

		/// <summary>
		/// The number at the start of the text (invariant culture, '.' as the decimal point,
		/// an optional exponent); anything after it is ignored. Text without a leading number
		/// gives 0.
		/// </summary>
		public static float parseFloat(string text)
		{
			if (text == null)
			{
				return 0f;
			}
			int start = SkipSpace(text, 0);
			int i = start;
			if (i < text.Length && (text[i] == '-' || text[i] == '+'))
			{
				i++;
			}
			int digits = 0;
			while (i < text.Length && text[i] >= '0' && text[i] <= '9')
			{
				i++;
				digits++;
			}
			if (i < text.Length && text[i] == '.')
			{
				i++;
				while (i < text.Length && text[i] >= '0' && text[i] <= '9')
				{
					i++;
					digits++;
				}
			}
			if (digits == 0)
			{
				return 0f;
			}
			if (i < text.Length && (text[i] == 'e' || text[i] == 'E'))
			{
				int j = i + 1;
				if (j < text.Length && (text[j] == '-' || text[j] == '+'))
				{
					j++;
				}
				if (j < text.Length && text[j] >= '0' && text[j] <= '9')
				{
					while (j < text.Length && text[j] >= '0' && text[j] <= '9')
					{
						j++;
					}
					i = j;
				}
			}
			return float.Parse(text.Substring(start, i - start), NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		private static int SkipSpace(string text, int i)
		{
			while (i < text.Length && char.IsWhiteSpace(text[i]))
			{
				i++;
			}
			return i;
		}
	}

	/// <summary>Helpers the UnityScript compiler emits calls to.</summary>
	public static class UnityRuntimeServices
	{
		/// <summary>
		/// An enumerator over any enumerable value; a single non-enumerable value is enumerated
		/// as itself, and null as nothing.
		/// </summary>
		public static IEnumerator GetEnumerator(object value)
		{
			if (value == null)
			{
				return new object[0].GetEnumerator();
			}
			IEnumerator enumerator = value as IEnumerator;
			if (enumerator != null)
			{
				return enumerator;
			}
			IEnumerable enumerable = value as IEnumerable;
			if (enumerable != null)
			{
				return enumerable.GetEnumerator();
			}
			return new object[] { value }.GetEnumerator();
		}
	}
}
