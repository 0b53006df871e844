// Stand-in for the UnityScript runtime (UnityScript.Lang), written for this project from what
// the converted scripts call. It is not the real library: only the members the scripts use are
// here, and behaviour follows what those call sites need.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace UnityScript
{
}

namespace UnityScript.Lang
{
	/// <summary>
	/// The script-side growable list of objects. Reading past the end gives null (LevelBuilder
	/// reads lines until it gets null), and writing past the end grows the list with nulls.
	/// </summary>
	public class Array : IList
	{
		private readonly List<object> items = new List<object>();

		public Array()
		{
		}

		/// <summary>
		/// The values become the items. A single argument that is a System.Array (int[],
		/// Transform[], string[] ...) is copied element by element; any other single value,
		/// an int included, becomes the one item.
		/// </summary>
		public Array(params object[] values)
		{
			if (values == null)
			{
				items.Add(null);
			}
			else if (values.Length == 1 && values[0] is System.Array)
			{
				foreach (object o in (System.Array)values[0])
				{
					items.Add(o);
				}
			}
			else
			{
				items.AddRange(values);
			}
		}

		/// <summary>Copies a built-in array, as in <c>Array all = text.Split('\n');</c>.</summary>
		public static implicit operator Array(System.Array values)
		{
			return values == null ? null : new Array((object)values);
		}

		/// <summary>Setting a larger length pads with nulls; a smaller one drops the tail.</summary>
		public int length
		{
			get { return items.Count; }
			set
			{
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("value");
				}
				if (value < items.Count)
				{
					items.RemoveRange(value, items.Count - value);
				}
				while (items.Count < value)
				{
					items.Add(null);
				}
			}
		}

		public object this[int index]
		{
			get { return index >= 0 && index < items.Count ? items[index] : null; }
			set
			{
				if (index < 0)
				{
					throw new ArgumentOutOfRangeException("index");
				}
				if (index >= items.Count)
				{
					length = index + 1;
				}
				items[index] = value;
			}
		}

		/// <summary>Appends the values and returns the new length.</summary>
		public int Push(object value, params object[] more)
		{
			items.Add(value);
			if (more != null)
			{
				items.AddRange(more);
			}
			return items.Count;
		}

		/// <summary>Removes and returns the last item; null when empty.</summary>
		public object Pop()
		{
			if (items.Count == 0)
			{
				return null;
			}
			object last = items[items.Count - 1];
			items.RemoveAt(items.Count - 1);
			return last;
		}

		/// <summary>Removes and returns the first item; null when empty.</summary>
		public object Shift()
		{
			if (items.Count == 0)
			{
				return null;
			}
			object first = items[0];
			items.RemoveAt(0);
			return first;
		}

		/// <summary>
		/// A new Array holding these items followed by the items of each argument that is a
		/// list or array (a string counts as one value), or the argument itself otherwise.
		/// </summary>
		public Array Concat(params object[] values)
		{
			Array result = new Array();
			result.items.AddRange(items);
			if (values != null)
			{
				foreach (object v in values)
				{
					if (v is IEnumerable && !(v is string))
					{
						foreach (object o in (IEnumerable)v)
						{
							result.items.Add(o);
						}
					}
					else
					{
						result.items.Add(v);
					}
				}
			}
			return result;
		}

		/// <summary>Reverses the items in place.</summary>
		public void Reverse()
		{
			items.Reverse();
		}

		/// <summary>The items joined with ",", numbers in invariant culture, null as empty.</summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < items.Count; i++)
			{
				if (i > 0)
				{
					sb.Append(',');
				}
				sb.Append(Convert.ToString(items[i], CultureInfo.InvariantCulture));
			}
			return sb.ToString();
		}

		public int Add(object value)
		{
			items.Add(value);
			return items.Count - 1;
		}

		public int Count { get { return items.Count; } }
		public bool IsFixedSize { get { return false; } }
		public bool IsReadOnly { get { return false; } }
		public bool IsSynchronized { get { return false; } }
		public object SyncRoot { get { return this; } }
		public void Clear() { items.Clear(); }
		public bool Contains(object value) { return items.Contains(value); }
		public int IndexOf(object value) { return items.IndexOf(value); }
		public void Insert(int index, object value) { items.Insert(index, value); }
		public void Remove(object value) { items.Remove(value); }
		public void RemoveAt(int index) { items.RemoveAt(index); }

		public void CopyTo(System.Array array, int index)
		{
			((ICollection)items).CopyTo(array, index);
		}

		/// <summary>
		/// Walks by index, so items may be replaced while enumerating (the scripts do that).
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return new ListEnumerator(this);
		}
	}

	/// <summary>Index-based enumerator over a list; UnityRuntimeServices.Update writes through it.</summary>
	internal sealed class ListEnumerator : IEnumerator
	{
		internal readonly IList list;
		internal int index = -1;

		internal ListEnumerator(IList list)
		{
			this.list = list;
		}

		public object Current
		{
			get
			{
				if (index < 0 || index >= list.Count)
				{
					throw new InvalidOperationException("Enumeration has not started or has ended.");
				}
				return list[index];
			}
		}

		public bool MoveNext()
		{
			if (index < list.Count)
			{
				index++;
			}
			return index < list.Count;
		}

		public void Reset()
		{
			index = -1;
		}
	}

	public static class UnityBuiltins
	{
		private static readonly Regex intPrefix = new Regex(@"^[+-]?\d+");
		private static readonly Regex floatPrefix = new Regex(@"^[+-]?(\d+\.?\d*|\.\d+)([eE][+-]?\d+)?");

		/// <summary>
		/// The leading integer of the trimmed text, so "3.7" gives 3 and "12abc" gives 12.
		/// Null, text without a leading integer, and values outside int give 0.
		/// </summary>
		public static int parseInt(string value)
		{
			Match m = intPrefix.Match(value == null ? string.Empty : value.Trim());
			int result;
			if (m.Success && int.TryParse(m.Value, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out result))
			{
				return result;
			}
			return 0;
		}

		/// <summary>
		/// The leading number (invariant culture, '.' as decimal point, optional exponent) of the
		/// trimmed text. Null or text without a leading number gives 0.
		/// </summary>
		public static float parseFloat(string value)
		{
			Match m = floatPrefix.Match(value == null ? string.Empty : value.Trim());
			float result;
			if (m.Success && float.TryParse(m.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
			{
				return result;
			}
			return 0f;
		}
	}

	public static class UnityRuntimeServices
	{
		private const BindingFlags Declared = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;

		/// <summary>Enumerates a list by index, any other IEnumerable by its own enumerator; null gives nothing.</summary>
		public static IEnumerator GetEnumerator(object value)
		{
			if (value == null)
			{
				return new ListEnumerator(new object[0]);
			}
			if (value is IList)
			{
				return new ListEnumerator((IList)value);
			}
			if (value is IEnumerable)
			{
				return ((IEnumerable)value).GetEnumerator();
			}
			throw new InvalidCastException("Cannot enumerate a " + value.GetType().FullName + ".");
		}

		/// <summary>
		/// Writes the loop variable back into the item being enumerated when the enumerator came
		/// from GetEnumerator over an UnityScript Array; for anything else it does nothing.
		/// </summary>
		public static void Update(IEnumerator e, object newValue)
		{
			ListEnumerator le = e as ListEnumerator;
			if (le != null && le.list is Array && le.index >= 0 && le.index < le.list.Count)
			{
				le.list[le.index] = newValue;
			}
		}

		/// <summary>
		/// A public property or field by name, looked up from the target's own type to its bases.
		/// A list's "length" is its count.
		/// </summary>
		public static object GetProperty(object target, string name)
		{
			if (target == null)
			{
				throw new NullReferenceException("GetProperty '" + name + "' on null.");
			}
			if (target is ICollection && (name == "length" || name == "Length" || name == "Count"))
			{
				return ((ICollection)target).Count;
			}
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				PropertyInfo p = t.GetProperty(name, Declared);
				if (p != null && p.CanRead && p.GetIndexParameters().Length == 0)
				{
					return p.GetValue(target, null);
				}
				FieldInfo f = t.GetField(name, Declared);
				if (f != null)
				{
					return f.GetValue(target);
				}
			}
			throw new MissingMemberException(target.GetType().FullName, name);
		}

		/// <summary>
		/// Calls the public, non-generic method of that name whose parameters take the arguments,
		/// looking from the target's own type to its bases. scriptBaseType is not used.
		/// </summary>
		public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
		{
			if (target == null)
			{
				throw new NullReferenceException("Invoke '" + name + "' on null.");
			}
			args = args ?? new object[0];
			MethodInfo m = FindMethod(target.GetType(), name, args, false);
			if (m == null)
			{
				throw new MissingMethodException(target.GetType().FullName, name);
			}
			return m.Invoke(m.IsStatic ? null : target, args);
		}

		/// <summary>The first public method named so on type or its bases whose parameters fit args.</summary>
		internal static MethodInfo FindMethod(Type type, string name, object[] args, bool staticOnly)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Declared))
				{
					if (m.Name == name && !m.IsGenericMethodDefinition && (m.IsStatic || !staticOnly) && Fits(m.GetParameters(), args))
					{
						return m;
					}
				}
			}
			return null;
		}

		private static bool Fits(ParameterInfo[] ps, object[] args)
		{
			if (ps.Length != args.Length)
			{
				return false;
			}
			for (int i = 0; i < ps.Length; i++)
			{
				Type pt = ps[i].ParameterType;
				if (pt.IsByRef)
				{
					return false;
				}
				if (args[i] == null ? (pt.IsValueType && Nullable.GetUnderlyingType(pt) == null) : !pt.IsInstanceOfType(args[i]))
				{
					return false;
				}
			}
			return true;
		}
	}
}
