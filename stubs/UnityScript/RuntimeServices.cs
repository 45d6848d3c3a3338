// Stand-in for Boo's runtime (Boo.Lang.Runtime.RuntimeServices), which compiled UnityScript calls
// for late-bound ("duck typed") code; written from the game's calls. Members are found by
// reflection by name, as the real runtime does; numbers mix as in UnityScript (int op int -> int,
// with a float -> float, with a double -> double).
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		const BindingFlags AnyDeclared = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// ---- string concatenation (UnityScript's "+" with a string on one side) ----

		public static string op_Addition(string lhs, string rhs)
		{
			return string.Concat(lhs, rhs);
		}

		public static string op_Addition(string lhs, object rhs)
		{
			return string.Concat(lhs, rhs);
		}

		public static string op_Addition(object lhs, string rhs)
		{
			return string.Concat(lhs, rhs);
		}

		// ---- truth, equality, unboxing ----

		public static bool ToBool(object value)
		{
			if (value == null) return false;
			if (value is bool) return (bool)value;
			if (IsNumeric(value)) return Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0.0;
			string s = value as string;
			if (s != null) return s.Length != 0;
			MethodInfo conversion = FindConversion(value.GetType(), typeof(bool));
			if (conversion != null) return (bool)conversion.Invoke(null, new object[] { value });
			return true;
		}

		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (ReferenceEquals(lhs, rhs)) return true;
			if (lhs != null && rhs != null)
			{
				if (IsNumeric(lhs) && IsNumeric(rhs))
				{
					TypeCode code = PromotedCode(lhs, rhs);
					if (code == TypeCode.Int32 || code == TypeCode.Int64)
						return Convert.ToInt64(lhs, CultureInfo.InvariantCulture) == Convert.ToInt64(rhs, CultureInfo.InvariantCulture);
					return Convert.ToDouble(lhs, CultureInfo.InvariantCulture) == Convert.ToDouble(rhs, CultureInfo.InvariantCulture);
				}
				if (lhs is string || rhs is string) return string.Equals(lhs as string, rhs as string);
			}
			// A user-defined == (the engine's Object treats a destroyed object as null, Vector3
			// compares approximately).
			MethodInfo op = FindOperator("op_Equality", lhs, rhs);
			if (op != null) return ToBool(CallWith(op, null, new object[] { lhs, rhs }));
			if (lhs == null || rhs == null) return false;
			return lhs.Equals(rhs);
		}

		public static int UnboxInt32(object value)
		{
			if (value is int) return (int)value;
			return (int)Coerce(NotNull(value), typeof(int));
		}

		public static float UnboxSingle(object value)
		{
			if (value is float) return (float)value;
			return (float)Coerce(NotNull(value), typeof(float));
		}

		// ---- conversion ----

		/// <summary>Converts value to type: as is when it already is one, numbers by
		/// numeric conversion, else through a user-defined implicit/explicit operator, a sequence
		/// into a typed array element by element.</summary>
		public static object Coerce(object value, Type toType)
		{
			if (toType == null) throw new ArgumentNullException("toType");
			if (value == null) return null;
			if (toType.IsInstanceOfType(value)) return value;
			if (IsNumeric(value) && IsNumericType(toType))
			{
				if (toType.IsEnum) return Enum.ToObject(toType, Convert.ToInt64(value, CultureInfo.InvariantCulture));
				return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
			}
			MethodInfo conversion = FindConversion(value.GetType(), toType);
			if (conversion != null) return conversion.Invoke(null, new object[] { value });
			if (toType.IsArray && value is IEnumerable && !(value is string))
			{
				Type elementType = toType.GetElementType();
				ArrayList items = new ArrayList();
				foreach (object item in (IEnumerable)value) items.Add(Coerce(item, elementType));
				System.Array result = System.Array.CreateInstance(elementType, items.Count);
				for (int i = 0; i < items.Count; i++) result.SetValue(items[i], i);
				return result;
			}
			throw new InvalidCastException("Cannot cast " + value.GetType().FullName + " to " + toType.FullName + ".");
		}

		// ---- operators ----

		/// <summary>A binary operator by its CLR name ("op_Addition", "op_LessThan", ...).</summary>
		public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
		{
			if (operatorName == "op_Addition" && (lhs is string || rhs is string))
				return string.Concat(lhs, rhs);
			if (operatorName == "op_Equality") return EqualityOperator(lhs, rhs);
			if (operatorName == "op_Inequality") return !EqualityOperator(lhs, rhs);
			if (lhs != null && rhs != null && IsNumeric(lhs) && IsNumeric(rhs))
				return NumericOperator(operatorName, lhs, rhs);
			MethodInfo op = FindOperator(operatorName, lhs, rhs);
			if (op == null)
				throw new MissingMethodException("No operator " + operatorName + " for " + TypeName(lhs) + " and " + TypeName(rhs) + ".");
			return CallWith(op, null, new object[] { lhs, rhs });
		}

		static object NumericOperator(string operatorName, object lhs, object rhs)
		{
			TypeCode code = PromotedCode(lhs, rhs);
			CultureInfo inv = CultureInfo.InvariantCulture;
			if (code == TypeCode.Double) return Arithmetic(operatorName, Convert.ToDouble(lhs, inv), Convert.ToDouble(rhs, inv));
			if (code == TypeCode.Single) return Arithmetic(operatorName, Convert.ToSingle(lhs, inv), Convert.ToSingle(rhs, inv));
			if (code == TypeCode.Int64) return Arithmetic(operatorName, Convert.ToInt64(lhs, inv), Convert.ToInt64(rhs, inv));
			return Arithmetic(operatorName, Convert.ToInt32(lhs, inv), Convert.ToInt32(rhs, inv));
		}

		// One operator on two numbers of the promoted type.
		static object Arithmetic<T>(string operatorName, T a, T b) where T : System.Numerics.INumber<T>
		{
			switch (operatorName)
			{
				case "op_Addition": return a + b;
				case "op_Subtraction": return a - b;
				case "op_Multiply": return a * b;
				case "op_Division": return a / b;
				case "op_Modulus": return a % b;
			}
			return Compare(operatorName, a.CompareTo(b));
		}

		static object Compare(string operatorName, int order)
		{
			switch (operatorName)
			{
				case "op_LessThan": return order < 0;
				case "op_LessThanOrEqual": return order <= 0;
				case "op_GreaterThan": return order > 0;
				case "op_GreaterThanOrEqual": return order >= 0;
			}
			throw new MissingMethodException("No numeric operator " + operatorName + ".");
		}

		// ---- members by name ----

		/// <summary>Calls the method called name on target (a Type for a static method) whose
		/// parameters best take args.</summary>
		public static object Invoke(object target, string name, object[] args)
		{
			if (target == null) throw new NullReferenceException("Invoke of " + name + " on null.");
			if (args == null) args = new object[0];
			Type type = target as Type;
			bool isStatic = type != null;
			if (!isStatic) type = target.GetType();
			MethodInfo method = FindMethod(type, name, args, isStatic);
			if (method == null && isStatic) { method = FindMethod(typeof(Type), name, args, false); isStatic = false; }
			if (method == null)
				throw new MissingMethodException(type.FullName, name);
			return CallWith(method, method.IsStatic ? null : target, args);
		}

		/// <summary>Writes the field or property called name of target (a boxed struct is changed
		/// in place), converting value to its type.</summary>
		public static object SetProperty(object target, string name, object value)
		{
			if (target == null) throw new NullReferenceException("Set of " + name + " on null.");
			Type type = target as Type;
			object instance = type != null ? null : target;
			MemberInfo member = FindMember(type ?? target.GetType(), name, type != null);
			if (member == null)
				throw new MissingFieldException((type ?? target.GetType()).FullName, name);
			FieldInfo field = member as FieldInfo;
			if (field != null)
				field.SetValue(field.IsStatic ? null : instance, Coerce(value, field.FieldType));
			else
			{
				PropertyInfo property = (PropertyInfo)member;
				MethodInfo setter = property.GetSetMethod(true);
				if (setter == null) throw new MissingFieldException((type ?? target.GetType()).FullName, name);
				setter.Invoke(setter.IsStatic ? null : instance, new object[] { Coerce(value, property.PropertyType) });
			}
			return value;
		}

		/// <summary>Reads the field or property called name of target (a Type for a static
		/// member). "length" also answers for arrays, strings and collections.</summary>
		internal static object GetProperty(object target, string name)
		{
			if (target == null) throw new NullReferenceException("Get of " + name + " on null.");
			Type type = target as Type;
			object instance = type != null ? null : target;
			MemberInfo member = FindMember(type ?? target.GetType(), name, type != null);
			if (member == null && type != null)
			{
				member = FindMember(typeof(Type), name, false);
				instance = target;
			}
			if (member == null)
			{
				if (name == "length")
				{
					if (target is System.Array) return ((System.Array)target).Length;
					if (target is string) return ((string)target).Length;
					if (target is ICollection) return ((ICollection)target).Count;
				}
				throw new MissingFieldException(target.GetType().FullName, name);
			}
			FieldInfo field = member as FieldInfo;
			if (field != null) return field.GetValue(field.IsStatic ? null : instance);
			MethodInfo getter = ((PropertyInfo)member).GetGetMethod(true);
			if (getter == null) throw new MissingFieldException(target.GetType().FullName, name);
			return getter.Invoke(getter.IsStatic ? null : instance, null);
		}

		/// <summary>target.name[args] (target[args] when name is empty): an array element, a
		/// string's char or an indexer.</summary>
		public static object GetSlice(object target, string name, object[] args)
		{
			if (!string.IsNullOrEmpty(name))
			{
				PropertyInfo named = FindIndexer(target, name, args);
				if (named != null) return CallWith(named.GetGetMethod(true), target, args);
				target = GetProperty(target, name);
			}
			if (target == null) throw new NullReferenceException("Index into null.");
			System.Array array = target as System.Array;
			if (array != null) return array.GetValue(Indices(array, args));
			string s = target as string;
			if (s != null && args.Length == 1)
			{
				int i = UnboxInt32(args[0]);
				return s[i < 0 ? i + s.Length : i];
			}
			PropertyInfo indexer = FindIndexer(target, null, args);
			if (indexer == null || indexer.GetGetMethod(true) == null)
				throw new MissingMemberException(target.GetType().FullName, "Item");
			return CallWith(indexer.GetGetMethod(true), target, args);
		}

		/// <summary>target.name[args[0..n-2]] = args[n-1] (target[...] when name is empty).</summary>
		public static object SetSlice(object target, string name, object[] args)
		{
			object value = args[args.Length - 1];
			object[] index = new object[args.Length - 1];
			System.Array.Copy(args, index, index.Length);
			if (!string.IsNullOrEmpty(name))
			{
				PropertyInfo named = FindIndexer(target, name, index);
				if (named != null && named.GetSetMethod(true) != null)
				{
					CallWith(named.GetSetMethod(true), target, args);
					return value;
				}
				target = GetProperty(target, name);
			}
			if (target == null) throw new NullReferenceException("Index into null.");
			System.Array array = target as System.Array;
			if (array != null)
			{
				array.SetValue(Coerce(value, array.GetType().GetElementType()), Indices(array, index));
				return value;
			}
			PropertyInfo indexer = FindIndexer(target, null, index);
			if (indexer == null || indexer.GetSetMethod(true) == null)
				throw new MissingMemberException(target.GetType().FullName, "Item");
			CallWith(indexer.GetSetMethod(true), target, args);
			return value;
		}

		// ---- helpers ----

		static object NotNull(object value)
		{
			if (value == null) throw new NullReferenceException("Unboxing null.");
			return value;
		}

		static string TypeName(object o)
		{
			return o == null ? "null" : o.GetType().FullName;
		}

		static int[] Indices(System.Array array, object[] args)
		{
			int[] indices = new int[args.Length];
			for (int i = 0; i < args.Length; i++)
			{
				int index = UnboxInt32(args[i]);
				if (index < 0) index += array.GetLength(i);
				indices[i] = index;
			}
			return indices;
		}

		internal static bool IsNumericType(Type type)
		{
			TypeCode code = Type.GetTypeCode(type);
			return code >= TypeCode.SByte && code <= TypeCode.Decimal;
		}

		internal static bool IsNumeric(object value)
		{
			return value != null && IsNumericType(value.GetType());
		}

		static int Rank(TypeCode code)
		{
			switch (code)
			{
				case TypeCode.SByte: case TypeCode.Byte: return 1;
				case TypeCode.Int16: case TypeCode.UInt16: return 2;
				case TypeCode.Int32: case TypeCode.UInt32: return 3;
				case TypeCode.Int64: case TypeCode.UInt64: return 4;
				case TypeCode.Single: return 5;
				default: return 6;
			}
		}

		static TypeCode PromotedCode(object lhs, object rhs)
		{
			int rank = Math.Max(Rank(Type.GetTypeCode(lhs.GetType())), Rank(Type.GetTypeCode(rhs.GetType())));
			if (rank >= 6) return TypeCode.Double;
			if (rank == 5) return TypeCode.Single;
			if (rank == 4) return TypeCode.Int64;
			return TypeCode.Int32;
		}

		/// <summary>How well arg fits a parameter of type p: -1 not at all, 1 by a conversion,
		/// 2 by a widening numeric conversion, 3 assignable, 4 exact.</summary>
		static int Fit(Type p, object arg)
		{
			if (p.IsByRef) p = p.GetElementType();
			if (arg == null) return (!p.IsValueType || Nullable.GetUnderlyingType(p) != null) ? 3 : -1;
			Type t = arg.GetType();
			if (t == p) return 4;
			if (p.IsAssignableFrom(t)) return 3;
			if (IsNumericType(t) && IsNumericType(p))
			{
				if (t.IsEnum || p.IsEnum) return 1;
				return Rank(Type.GetTypeCode(p)) >= Rank(Type.GetTypeCode(t)) ? 2 : 1;
			}
			if (FindConversion(t, p) != null) return 1;
			return -1;
		}

		static int Fit(ParameterInfo[] parameters, object[] args)
		{
			if (parameters.Length != args.Length) return -1;
			int total = 0;
			for (int i = 0; i < args.Length; i++)
			{
				int fit = Fit(parameters[i].ParameterType, args[i]);
				if (fit < 0) return -1;
				total += fit;
			}
			return total;
		}

		static object CallWith(MethodInfo method, object target, object[] args)
		{
			ParameterInfo[] parameters = method.GetParameters();
			object[] converted = new object[args.Length];
			for (int i = 0; i < args.Length; i++)
			{
				Type p = parameters[i].ParameterType;
				if (p.IsByRef) p = p.GetElementType();
				converted[i] = Coerce(args[i], p);
			}
			try
			{
				return method.Invoke(target, converted);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		static MethodInfo FindMethod(Type type, string name, object[] args, bool staticOnly)
		{
			MethodInfo best = null;
			int bestFit = -1;
			for (Type t = type; t != null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(AnyDeclared | BindingFlags.Static | (staticOnly ? 0 : BindingFlags.Instance)))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int fit = Fit(m.GetParameters(), args);
					if (fit > bestFit) { best = m; bestFit = fit; }
				}
			}
			return best;
		}

		static MemberInfo FindMember(Type type, string name, bool staticOnly)
		{
			BindingFlags flags = AnyDeclared | BindingFlags.Static | (staticOnly ? 0 : BindingFlags.Instance);
			for (Type t = type; t != null; t = t.BaseType)
			{
				FieldInfo field = t.GetField(name, flags);
				if (field != null) return field;
				foreach (PropertyInfo property in t.GetProperties(flags))
					if (property.Name == name && property.GetIndexParameters().Length == 0) return property;
			}
			return null;
		}

		/// <summary>An indexed property of target: the one called name, or the default indexer
		/// when name is null, that best takes args.</summary>
		static PropertyInfo FindIndexer(object target, string name, object[] args)
		{
			if (target == null) return null;
			PropertyInfo best = null;
			int bestFit = -1;
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				foreach (PropertyInfo property in t.GetProperties(AnyDeclared | BindingFlags.Instance))
				{
					ParameterInfo[] parameters = property.GetIndexParameters();
					if (parameters.Length == 0) continue;
					if (name != null && property.Name != name) continue;
					int fit = Fit(parameters, args);
					if (fit > bestFit) { best = property; bestFit = fit; }
				}
			}
			return best;
		}

		/// <summary>A user-defined static operator method on the type of either operand.</summary>
		static MethodInfo FindOperator(string name, object lhs, object rhs)
		{
			object[] args = new object[] { lhs, rhs };
			MethodInfo best = null;
			int bestFit = -1;
			foreach (object operand in args)
			{
				if (operand == null) continue;
				foreach (MethodInfo m in operand.GetType().GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy))
				{
					if (m.Name != name) continue;
					int fit = Fit(m.GetParameters(), args);
					if (fit > bestFit) { best = m; bestFit = fit; }
				}
			}
			return best;
		}

		/// <summary>A user-defined op_Implicit (else op_Explicit) from a value of type from to
		/// type to, declared on either type or their bases.</summary>
		static MethodInfo FindConversion(Type from, Type to)
		{
			foreach (string name in new string[] { "op_Implicit", "op_Explicit" })
			{
				foreach (Type owner in new Type[] { to, from })
				{
					foreach (MethodInfo m in owner.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy))
					{
						if (m.Name != name || !to.IsAssignableFrom(m.ReturnType)) continue;
						ParameterInfo[] parameters = m.GetParameters();
						if (parameters.Length == 1 && parameters[0].ParameterType.IsAssignableFrom(from)) return m;
					}
				}
			}
			return null;
		}
	}
}
