// Stand-in for the Boo runtime (Boo.Lang.Runtime), written for this project from the game's
// call sites. It is not the real library: only what the scripts use is here. Declaring
// Boo.Lang.Runtime also provides the Boo.Lang namespace that some scripts import.
using System;
using System.Globalization;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	/// <summary>
	/// Dynamic operators and conversions on boxed values, as emitted by the UnityScript compiler
	/// where the static types were not known.
	/// </summary>
	public static class RuntimeServices
	{
		/// <summary>
		/// Applies a binary operator by its CLR name (op_Addition, op_Subtraction, op_Multiply,
		/// op_Division, op_Modulus, op_Equality, op_Inequality, op_LessThan, op_LessThanOrEqual,
		/// op_GreaterThan, op_GreaterThanOrEqual). A string on either side of op_Addition makes it
		/// a concatenation. Two numbers are promoted to a common type first: double, else float,
		/// else decimal, else long, else int (so int / int divides as integers). Otherwise a
		/// matching static operator method of either operand's type is called.
		/// </summary>
		public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
		{
			if (operatorName == "op_Addition" && (lhs is string || rhs is string))
			{
				return ToText(lhs) + ToText(rhs);
			}
			if (operatorName == "op_Equality")
			{
				return EqualityOperator(lhs, rhs);
			}
			if (operatorName == "op_Inequality")
			{
				return !EqualityOperator(lhs, rhs);
			}
			if (IsNumber(lhs) && IsNumber(rhs))
			{
				return NumericOperator(operatorName, lhs, rhs);
			}
			object result;
			if (TryUserOperator(operatorName, lhs, rhs, out result))
			{
				return result;
			}
			throw new InvalidOperationException(string.Format("Operator {0} is not defined for {1} and {2}.",
				operatorName, TypeName(lhs), TypeName(rhs)));
		}

		/// <summary>String concatenation; null is empty.</summary>
		public static string op_Addition(string lhs, string rhs)
		{
			return lhs + rhs;
		}

		/// <summary>String concatenation with any value's text; null is empty.</summary>
		public static string op_Addition(string lhs, object rhs)
		{
			return lhs + ToText(rhs);
		}

		public static bool op_Equality(object lhs, object rhs)
		{
			return EqualityOperator(lhs, rhs);
		}

		/// <summary>
		/// Equality as UnityScript's ==: numbers compare by value whatever their boxed types
		/// (1 == 1.0f), anything else by its Equals (so types that override Equals, such as
		/// engine objects, decide for themselves, including against null).
		/// </summary>
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs == rhs)
			{
				return true;
			}
			if (IsNumber(lhs) && IsNumber(rhs))
			{
				return CompareNumbers(lhs, rhs) == 0;
			}
			if (lhs != null)
			{
				return lhs.Equals(rhs);
			}
			return rhs.Equals(lhs);
		}

		/// <summary>
		/// Converts a value to the given type: values already of the type (and null) are returned
		/// as they are, numbers are converted between numeric types (truncating toward zero when
		/// going to an integer type), and otherwise an op_Implicit or op_Explicit of either type is
		/// used. Anything else throws InvalidCastException.
		/// </summary>
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType == typeof(object) || toType.IsInstanceOfType(value))
			{
				return value;
			}
			if (IsNumber(value) && IsNumberType(toType))
			{
				return ConvertNumber(value, toType);
			}
			MethodInfo conversion = FindConversion(value.GetType(), toType, value.GetType())
				?? FindConversion(toType, toType, value.GetType());
			if (conversion != null)
			{
				return conversion.Invoke(null, new object[] { value });
			}
			throw new InvalidCastException(string.Format("Cannot convert {0} to {1}.", TypeName(value), toType.FullName));
		}

		/// <summary>Any boxed number as an int (floating values truncated toward zero).</summary>
		public static int UnboxInt32(object value)
		{
			return (int)ConvertNumber(Unboxable(value), typeof(int));
		}

		/// <summary>Any boxed number as a float.</summary>
		public static float UnboxSingle(object value)
		{
			return (float)ConvertNumber(Unboxable(value), typeof(float));
		}

		private static object Unboxable(object value)
		{
			if (value == null)
			{
				throw new NullReferenceException("Cannot unbox null.");
			}
			if (!IsNumber(value))
			{
				throw new InvalidCastException(string.Format("{0} is not a number.", TypeName(value)));
			}
			return value;
		}

		private static string ToText(object value)
		{
			return value == null ? string.Empty : value.ToString();
		}

		private static string TypeName(object value)
		{
			return value == null ? "null" : value.GetType().FullName;
		}

		private static bool IsNumber(object value)
		{
			return value != null && IsNumberType(value.GetType());
		}

		private static bool IsNumberType(Type type)
		{
			switch (Type.GetTypeCode(type))
			{
				case TypeCode.SByte:
				case TypeCode.Byte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
				case TypeCode.Single:
				case TypeCode.Double:
				case TypeCode.Decimal:
					return !type.IsEnum;
				default:
					return false;
			}
		}

		/// <summary>The type two numbers are promoted to for an operation between them.</summary>
		private static TypeCode CommonType(object lhs, object rhs)
		{
			TypeCode a = Type.GetTypeCode(lhs.GetType());
			TypeCode b = Type.GetTypeCode(rhs.GetType());
			if (a == TypeCode.Double || b == TypeCode.Double)
			{
				return TypeCode.Double;
			}
			if (a == TypeCode.Single || b == TypeCode.Single)
			{
				return TypeCode.Single;
			}
			if (a == TypeCode.Decimal || b == TypeCode.Decimal)
			{
				return TypeCode.Decimal;
			}
			if (a == TypeCode.Int64 || b == TypeCode.Int64 || a == TypeCode.UInt64 || b == TypeCode.UInt64
				|| a == TypeCode.UInt32 || b == TypeCode.UInt32)
			{
				return TypeCode.Int64;
			}
			return TypeCode.Int32;
		}

		/// <summary>Compares two numbers by value: negative, zero or positive.</summary>
		private static int CompareNumbers(object lhs, object rhs)
		{
			switch (CommonType(lhs, rhs))
			{
				case TypeCode.Double:
				case TypeCode.Single:
					return ToDouble(lhs).CompareTo(ToDouble(rhs));
				default:
					// Every integer type and decimal fit in decimal exactly.
					return Convert.ToDecimal(lhs, CultureInfo.InvariantCulture)
						.CompareTo(Convert.ToDecimal(rhs, CultureInfo.InvariantCulture));
			}
		}

		private static object NumericOperator(string operatorName, object lhs, object rhs)
		{
			switch (operatorName)
			{
				case "op_LessThan":
					return CompareNumbers(lhs, rhs) < 0;
				case "op_LessThanOrEqual":
					return CompareNumbers(lhs, rhs) <= 0;
				case "op_GreaterThan":
					return CompareNumbers(lhs, rhs) > 0;
				case "op_GreaterThanOrEqual":
					return CompareNumbers(lhs, rhs) >= 0;
			}
			// Floating types compute in double and integers in long, then the result takes the
			// common type (single + single gives the single that float arithmetic gives).
			switch (CommonType(lhs, rhs))
			{
				case TypeCode.Double: return Apply(operatorName, ToDouble(lhs), ToDouble(rhs));
				case TypeCode.Single: return (float)Apply(operatorName, ToDouble(lhs), ToDouble(rhs));
				case TypeCode.Decimal: return (decimal)Apply(operatorName, ToDouble(lhs), ToDouble(rhs));
				case TypeCode.Int64: return Apply(operatorName, Convert.ToInt64(lhs, CultureInfo.InvariantCulture), Convert.ToInt64(rhs, CultureInfo.InvariantCulture));
				default: return (int)Apply(operatorName, Convert.ToInt64(lhs, CultureInfo.InvariantCulture), Convert.ToInt64(rhs, CultureInfo.InvariantCulture));
			}
		}

		private static double Apply(string operatorName, double a, double b)
		{
			switch (operatorName)
			{
				case "op_Addition": return a + b;
				case "op_Subtraction": return a - b;
				case "op_Multiply": return a * b;
				case "op_Division": return a / b;
				case "op_Modulus": return a % b;
			}
			throw new InvalidOperationException(string.Format("Operator {0} is not defined for numbers.", operatorName));
		}

		private static long Apply(string operatorName, long a, long b)
		{
			switch (operatorName)
			{
				case "op_Addition": return a + b;
				case "op_Subtraction": return a - b;
				case "op_Multiply": return a * b;
				case "op_Division": return a / b;
				case "op_Modulus": return a % b;
			}
			throw new InvalidOperationException(string.Format("Operator {0} is not defined for numbers.", operatorName));
		}

		private static double ToDouble(object number)
		{
			return Convert.ToDouble(number, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Converts a number to another numeric type. Floating values going to an integer type are
		/// truncated toward zero first, as a cast does (Convert alone would round).
		/// </summary>
		private static object ConvertNumber(object number, Type toType)
		{
			TypeCode from = Type.GetTypeCode(number.GetType());
			TypeCode to = Type.GetTypeCode(toType);
			bool toFloating = to == TypeCode.Single || to == TypeCode.Double || to == TypeCode.Decimal;
			if (!toFloating && (from == TypeCode.Single || from == TypeCode.Double))
			{
				number = Math.Truncate(ToDouble(number));
			}
			else if (!toFloating && from == TypeCode.Decimal)
			{
				number = decimal.Truncate((decimal)number);
			}
			return Convert.ChangeType(number, toType, CultureInfo.InvariantCulture);
		}

		/// <summary>A static operator of the lhs or rhs type whose parameters take both values.</summary>
		private static bool TryUserOperator(string operatorName, object lhs, object rhs, out object result)
		{
			foreach (object owner in new object[] { lhs, rhs })
			{
				if (owner == null)
				{
					continue;
				}
				foreach (MethodInfo method in owner.GetType().GetMethods(BindingFlags.Public | BindingFlags.Static))
				{
					if (method.Name != operatorName)
					{
						continue;
					}
					ParameterInfo[] parameters = method.GetParameters();
					if (parameters.Length == 2 && Accepts(parameters[0].ParameterType, lhs)
						&& Accepts(parameters[1].ParameterType, rhs))
					{
						result = method.Invoke(null, new object[] { lhs, rhs });
						return true;
					}
				}
			}
			result = null;
			return false;
		}

		private static bool Accepts(Type parameterType, object value)
		{
			if (value == null)
			{
				return !parameterType.IsValueType;
			}
			return parameterType.IsInstanceOfType(value);
		}

		/// <summary>An op_Implicit or op_Explicit declared on owner that turns from into to.</summary>
		private static MethodInfo FindConversion(Type owner, Type to, Type from)
		{
			foreach (MethodInfo method in owner.GetMethods(BindingFlags.Public | BindingFlags.Static))
			{
				if ((method.Name == "op_Implicit" || method.Name == "op_Explicit") && method.ReturnType == to)
				{
					ParameterInfo[] parameters = method.GetParameters();
					if (parameters.Length == 1 && parameters[0].ParameterType.IsAssignableFrom(from))
					{
						return method;
					}
				}
			}
			return null;
		}
	}
}
