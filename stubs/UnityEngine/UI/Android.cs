// Stand-in for Unity's UnityEngine.AndroidJavaObject and AndroidJavaClass (the phone and its Java SDK): every call is written to the log.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		// What the object stands for: a Java class name, or the call that returned it.
		private readonly string name;

		internal AndroidJavaObject(string name)
		{
			this.name = name;
		}

		public void Call(string methodName, params object[] args)
		{
			Log("Call", methodName, args);
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			Log("Call", methodName, args);
			return Result<ReturnType>(methodName);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Log("CallStatic", methodName, args);
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			Debug.Log("Android: " + name + ".GetStatic " + fieldName);
			return Result<FieldType>(fieldName);
		}

		public void Dispose()
		{
		}

		// An object-typed result is another stand-in object; a value-typed one is its default.
		private T Result<T>(string member)
		{
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject(name + "." + member);
			return default(T);
		}

		private void Log(string kind, string methodName, object[] args)
		{
			// Unity passes a null argument list as one null argument.
			if (args == null)
				args = new object[] { null };
			List<string> parts = new List<string>();
			foreach (object arg in args)
				parts.Add(Format(arg));
			Debug.Log("Android: " + name + "." + kind + " " + methodName + "(" + string.Join(", ", parts) + ")");
		}

		private static string Format(object arg)
		{
			if (arg == null)
				return "null";
			if (arg is string)
				return "\"" + arg + "\"";
			if (arg is IEnumerable)
			{
				List<string> items = new List<string>();
				foreach (object item in (IEnumerable)arg)
					items.Add(Format(item));
				return "[" + string.Join(", ", items) + "]";
			}
			return arg.ToString();
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
			Debug.Log("Android: new AndroidJavaClass(\"" + className + "\")");
		}
	}
}
