// Stand-in for the UnityEngine device APIs the game calls: on-screen keyboard, iOS device generation, Android Java classes.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum iPhoneKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

	// No keyboard shows; the host types into iPhoneKeyboard.current (text) and finishes it (done = true).
	public class iPhoneKeyboard
	{
		public static iPhoneKeyboard current;
		static iPhoneKeyboard() { Engine.OnReset += () => current = null; }

		public string text;
		public bool done;
		public iPhoneKeyboardType type;

		public static iPhoneKeyboard Open(string text, iPhoneKeyboardType keyboardType = iPhoneKeyboardType.Default, bool autocorrection = true)
			=> current = new iPhoneKeyboard { text = text ?? "", type = keyboardType };
	}

	public enum iPhoneGeneration { Unknown, iPhone, iPhone3G, iPhone3GS, iPodTouch1Gen, iPodTouch2Gen, iPodTouch3Gen, iPad1Gen, iPhone4, iPodTouch4Gen, iPad2Gen, iPhone4S, iPad3Gen }

	public static class iPhoneSettings
	{
		// Unknown off iOS; the host may set it.
		public static iPhoneGeneration generation { get; set; }
		static iPhoneSettings() { Engine.OnReset += () => generation = iPhoneGeneration.Unknown; }
	}

	// No Java: static fields read default unless set (e.g. by the host, before the game reads them); Dispose releases nothing.
	public class AndroidJavaClass : System.IDisposable
	{
		static readonly Dictionary<string, object> statics = new Dictionary<string, object>();
		readonly string className;
		public AndroidJavaClass(string className) { this.className = className; }
		public T GetStatic<T>(string fieldName) => statics.TryGetValue(className + "." + fieldName, out object v) && v is T t ? t : default;
		public void SetStatic<T>(string fieldName, T value) => statics[className + "." + fieldName] = value;
		public void Dispose() { }
	}
}
