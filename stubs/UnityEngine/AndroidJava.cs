// Stand-in for the Unity engine's Android bridge (AndroidJavaClass) and the phone it reaches: the
// phone-book plug-in answers as a phone with an empty address book.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			Engine.Write("", "[Android] " + methodName);
			if (typeof(ReturnType).IsArray) return (ReturnType)(object)Array.CreateInstance(typeof(ReturnType).GetElementType(), 0);
			return default(ReturnType);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
	}
}
