// Stand-in for the Boo runtime (Boo.Lang, Boo.Lang.Runtime), written for this project from what
// the converted scripts call. It is not the real library: only the members the scripts use are
// here, and behaviour follows what those call sites need.
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using UnityScript.Lang;

namespace Boo.Lang
{
	/// <summary>Marks a method whose result is used late-bound. It has no effect here.</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class DuckTypedAttribute : Attribute
	{
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		private const BindingFlags Declared = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
		private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		/// <summary>
		/// Converts value to toType: null and values already of that type pass through; lists and
		/// arrays become an UnityScript Array, a single value a one-item Array; numbers, strings and bools convert with Convert
		/// (invariant culture); otherwise a public op_Implicit or op_Explicit of either type is
		/// used. Anything else throws InvalidCastException.
		/// </summary>
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value))
			{
				return value;
			}
			if (toType == typeof(UnityScript.Lang.Array))
			{
				// A single value, such as a header line's name, becomes a one-item Array.
				UnityScript.Lang.Array result = new UnityScript.Lang.Array();
				foreach (object o in value is IEnumerable && !(value is string) ? (IEnumerable)value : new object[] { value })
				{
					result.Add(o);
				}
				return result;
			}
			if (value is IConvertible && (toType.IsPrimitive || toType == typeof(string) || toType == typeof(decimal)))
			{
				return Convert.ChangeType(value, toType, Inv);
			}
			if (toType.IsEnum && IsNumber(value))
			{
				return Enum.ToObject(toType, value);
			}
			foreach (Type t in new Type[] { toType, value.GetType() })
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Public | BindingFlags.Static))
				{
					if ((m.Name == "op_Implicit" || m.Name == "op_Explicit") && m.ReturnType == toType && m.GetParameters()[0].ParameterType.IsInstanceOfType(value))
					{
						return m.Invoke(null, new object[] { value });
					}
				}
			}
			throw new InvalidCastException("Cannot coerce " + value.GetType().FullName + " to " + toType.FullName + ".");
		}

		/// <summary>
		/// Script equality: numbers of any boxed type compare by value (0 == 0f), strings by
		/// value, anything else with Equals.
		/// </summary>
		public static bool EqualityOperator(object a, object b)
		{
			if (a == null || b == null)
			{
				return a == null && b == null;
			}
			if (IsNumber(a) && IsNumber(b))
			{
				return Convert.ToDouble(a, Inv) == Convert.ToDouble(b, Inv);
			}
			return a.Equals(b);
		}

		/// <summary>
		/// target[args]: with an empty name the target itself is indexed, otherwise its property
		/// of that name. Lists and one-dimensional arrays take one index (past the end of an
		/// UnityScript Array gives null), other arrays one index per dimension, strings give a
		/// char, dictionaries take a key.
		/// </summary>
		public static object GetSlice(object target, string name, object[] args)
		{
			if (!string.IsNullOrEmpty(name))
			{
				target = UnityRuntimeServices.GetProperty(target, name);
			}
			if (target == null)
			{
				throw new NullReferenceException("Indexing null.");
			}
			if (target is IDictionary)
			{
				return ((IDictionary)target)[args[0]];
			}
			if (target is string)
			{
				return ((string)target)[UnboxInt32(args[0])];
			}
			if (target is System.Array && ((System.Array)target).Rank > 1)
			{
				int[] indices = new int[args.Length];
				for (int i = 0; i < args.Length; i++)
				{
					indices[i] = UnboxInt32(args[i]);
				}
				return ((System.Array)target).GetValue(indices);
			}
			if (target is IList)
			{
				return ((IList)target)[UnboxInt32(args[0])];
			}
			throw new InvalidOperationException("Cannot index a " + target.GetType().FullName + ".");
		}

		/// <summary>
		/// a op b for the operator method names op_Addition, op_Subtraction, op_Multiply,
		/// op_Division, op_Modulus, op_GreaterThan, op_GreaterThanOrEqual, op_LessThan and
		/// op_LessThanOrEqual. Numbers of any boxed type are promoted to the wider of int, float
		/// and double (int / int stays int); op_Addition with a string on either side joins
		/// the two as text. Other operands use a public static operator method of either type.
		/// </summary>
		public static object InvokeBinaryOperator(string op, object a, object b)
		{
			if (op == "op_Addition" && (a is string || b is string))
			{
				return ToText(a) + ToText(b);
			}
			if (IsNumber(a) && IsNumber(b))
			{
				TypeCode ta = Convert.GetTypeCode(a), tb = Convert.GetTypeCode(b);
				bool integral = ta != TypeCode.Single && ta != TypeCode.Double && tb != TypeCode.Single && tb != TypeCode.Double;
				object r = Arith(op, Convert.ToDouble(a, Inv), Convert.ToDouble(b, Inv));
				if (!(r is double)) return r;
				double d = (double)r;
				if (!integral) return ta == TypeCode.Double || tb == TypeCode.Double ? d : (object)(float)d;
				// int / int stays int, cut toward zero.
				return (int)Math.Truncate(d);
			}
			object[] args = new object[] { a, b };
			foreach (object side in args)
			{
				if (side != null)
				{
					MethodInfo m = UnityRuntimeServices.FindMethod(side.GetType(), op, args, true);
					if (m != null)
					{
						return m.Invoke(null, args);
					}
				}
			}
			throw new InvalidOperationException("No operator " + op + " for " + TypeName(a) + " and " + TypeName(b) + ".");
		}

		/// <summary>Arithmetic (as double) and comparisons shared by the numeric cases.</summary>
		private static object Arith(string op, double x, double y)
		{
			switch (op)
			{
				case "op_Addition": return x + y;
				case "op_Subtraction": return x - y;
				case "op_Multiply": return x * y;
				case "op_Division": return x / y;
				case "op_Modulus": return x % y;
				case "op_GreaterThan": return x > y;
				case "op_GreaterThanOrEqual": return x >= y;
				case "op_LessThan": return x < y;
				case "op_LessThanOrEqual": return x <= y;
			}
			throw new InvalidOperationException("Unsupported operator " + op + ".");
		}

		/// <summary>Sets a public property or field by name, coercing the value to its type.</summary>
		public static void SetProperty(object target, string name, object value)
		{
			if (target == null)
			{
				throw new NullReferenceException("SetProperty '" + name + "' on null.");
			}
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				PropertyInfo p = t.GetProperty(name, Declared);
				if (p != null && p.CanWrite && p.GetIndexParameters().Length == 0)
				{
					p.SetValue(target, Coerce(value, p.PropertyType), null);
					return;
				}
				FieldInfo f = t.GetField(name, Declared);
				if (f != null)
				{
					f.SetValue(target, Coerce(value, f.FieldType));
					return;
				}
			}
			throw new MissingMemberException(target.GetType().FullName, name);
		}

		/// <summary>Null is false, a bool is itself, a number is true when nonzero, anything else is true.</summary>
		public static bool ToBool(object value)
		{
			if (value == null)
			{
				return false;
			}
			if (value is bool)
			{
				return (bool)value;
			}
			if (IsNumber(value))
			{
				return Convert.ToDouble(value, Inv) != 0;
			}
			return true;
		}

		/// <summary>
		/// Any boxed number as int, fractions cut toward zero (1.9f gives 1); a numeric string is
		/// parsed in invariant culture; null gives 0.
		/// </summary>
		public static int UnboxInt32(object value)
		{
			if (value is float || value is double || value is decimal)
			{
				return (int)Convert.ToDouble(value, Inv);
			}
			return Convert.ToInt32(value, Inv);
		}

		/// <summary>Any boxed number as float; a numeric string is parsed in invariant culture; null gives 0.</summary>
		public static float UnboxSingle(object value)
		{
			return Convert.ToSingle(value, Inv);
		}

		/// <summary>String joining for script "+" with a string on one side; null joins as empty.</summary>
		public static string op_Addition(string a, string b)
		{
			return a + b;
		}

		public static string op_Addition(string a, object b)
		{
			return a + ToText(b);
		}

		public static string op_Addition(object a, string b)
		{
			return ToText(a) + b;
		}

		private static string ToText(object value)
		{
			return Convert.ToString(value, Inv);
		}

		private static bool IsNumber(object value)
		{
			TypeCode c = Convert.GetTypeCode(value);
			return c >= TypeCode.SByte && c <= TypeCode.Decimal && !(value is Enum);
		}

		private static string TypeName(object value)
		{
			return value == null ? "null" : value.GetType().FullName;
		}
	}
}
