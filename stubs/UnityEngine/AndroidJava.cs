// Stand-in for UnityEngine.AndroidJavaObject / AndroidJavaClass (Unity 5.0): there is no Java VM here, so a
// Java class has no static fields to read and its static calls do nothing.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public T GetStatic<T>(string fieldName)
		{
			return default(T);
		}

		public void CallStatic(string methodName, params object[] args)
		{
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
		}
	}
}
