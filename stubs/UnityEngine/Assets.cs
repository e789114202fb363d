// Stand-in for the Unity engine's textures, text, renderers, UI text, on-screen keyboard and the Android bridge (java.util.Locale from the machine's culture; other Java classes are the device stand-in).
using System;
using System.Globalization;

namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24,
	}

	public class Texture : Object
	{
	}

	/// <summary>
	/// Keeps the bytes it is given.
	/// </summary>
	public class Texture2D : Texture
	{
		byte[] data = new byte[0];

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
		}

		/// <summary>
		/// Any non-empty bytes count as loaded, and the width, height and format given to the
		/// constructor are ignored; Unity decodes PNG or JPG data and returns false when it can't.
		/// </summary>
		public bool LoadImage(byte[] bytes)
		{
			data = bytes;
			return bytes.Length > 0;
		}

		public byte[] EncodeToPNG() { return data; }
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = new Color(1f, 1f, 1f);
	}

	public class Material : Object
	{
		public Color color = new Color(1f, 1f, 1f);
	}

	public class Renderer : Component
	{
		Material mMaterial;

		public Material material { get { return mMaterial ?? (mMaterial = new Material()); } }

		/// <summary>
		/// A text spans 20 units a character.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				TextMesh text = gameObject.components.Find(c => c is TextMesh) as TextMesh;
				return new Bounds(new Vector3(text == null ? 0f : text.text.Length * 20f, 40f, 0f));
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class HostData
	{
	}

	public enum TouchScreenKeyboardType
	{
		Default,
	}

	/// <summary>
	/// The stand-in's input hook Engine.Type finishes the open keyboard.
	/// </summary>
	public class TouchScreenKeyboard
	{
		internal static TouchScreenKeyboard current;

		public string text;
		public bool done;
		public bool wasCanceled;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType)
		{
			current = new TouchScreenKeyboard { text = text };
			return current;
		}
	}

	public class AndroidJavaObject
	{
		readonly string className;
		readonly CultureInfo locale;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
		}

		AndroidJavaObject(CultureInfo locale)
		{
			className = "java.util.Locale";
			this.locale = locale;
		}

		/// <summary>
		/// Apart from Locale.getDefault and its getISO3Language, every call here only logs and
		/// gives the type's default value; Unity calls the Java method on the device.
		/// </summary>
		public void Call(string methodName, params object[] args) { Device(methodName); }

		public T Call<T>(string methodName, params object[] args)
		{
			if (locale != null && methodName == "getISO3Language")
			{
				return (T)(object)locale.ThreeLetterISOLanguageName;
			}
			return Device<T>(methodName);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			if (className == "java.util.Locale" && methodName == "getDefault")
			{
				return (T)(object)new AndroidJavaObject(CultureInfo.CurrentCulture);
			}
			return Device<T>(methodName);
		}

		public T GetStatic<T>(string fieldName) { return Device<T>(fieldName); }

		T Device<T>(string member)
		{
			Device(member);
			return default(T);
		}

		void Device(string member) { Debug.Log("[device] " + className + "." + member); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = string.Empty;
	}
}
