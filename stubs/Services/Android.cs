// Stand-in for the Android Java bridge (UnityEngine.AndroidJavaClass/AndroidJavaObject) and the billing library it reaches: plain replacement so the game's scripts run here.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal AndroidJavaObject() { }

		public void Dispose() { }
	}

	/// <summary>Knows two classes: the player class (static field currentActivity) and the billing library
	/// classes (Billing); any other class, field or method throws, like a missing Java class or method.</summary>
	public class AndroidJavaClass : AndroidJavaObject
	{
		const string PLAYER = "com.unity3d.player.UnityPlayer";
		readonly string m_className;

		public AndroidJavaClass(string p_className)
		{
			if (p_className != PLAYER && !Billing.isLibraryClass(p_className))
				throw new Exception("java.lang.ClassNotFoundException: " + p_className);
			m_className = p_className;
		}

		public T GetStatic<T>(string p_field)
		{
			if (m_className == PLAYER && p_field == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject();
			throw new Exception("java.lang.NoSuchFieldError: " + m_className + "." + p_field);
		}

		public void CallStatic(string p_method, params object[] p_args)
		{
			if (m_className == PLAYER || !Billing.call(p_method, p_args))
				throw new Exception("java.lang.NoSuchMethodError: " + m_className + "." + p_method);
		}
	}

	/// <summary>The billing library: doInit; getItems answers receiveItemList with the catalogue on the next frame
	/// (online only); purchaseItem answers receivePurchaseStatus "1:id:profile" (cancelled) on the next frame.
	/// Both answers go by SendMessage to the active object named OnlineShopManager. It never answers paid.</summary>
	public static class Billing
	{
		public const string DEFAULT_CATALOGUE =
			"<items>\n" +
			" <item id=\"1\">\n  <name>6 Energy Drinks</name>\n  <price>0.99</price>\n </item>\n" +
			" <item id=\"2\">\n  <name>12 Energy Drinks</name>\n  <price>1.99</price>\n </item>\n" +
			" <item id=\"3\">\n  <name>24 Energy Drinks</name>\n  <price>3.99</price>\n </item>\n" +
			"</items>\n";

		/// <summary>The store's item list the host gives getItems (item id attribute, name, price). Keep the line
		/// breaks between elements: the game's reader skips a price element that follows name directly.</summary>
		public static string catalogue = DEFAULT_CATALOGUE;

		static readonly string[] PROVIDERS = { "Dunia", "Playphone", "GooglePlay", "AIS" };
		const string RECEIVER = "OnlineShopManager";

		internal static bool isLibraryClass(string p_className)
		{
			// The library's classes are named by the game: a fixed prefix ending in '_', then the provider.
			return p_className != null && Array.IndexOf(PROVIDERS, p_className.Substring(p_className.LastIndexOf('_') + 1)) >= 0;
		}

		internal static bool call(string p_method, object[] p_args)
		{
			switch (p_method)
			{
			case "doInit":
				return true;
			case "getItems":
				if (Engine.online) send("receiveItemList", catalogue);
				return true;
			case "purchaseItem":
				string id = p_args.Length > 0 ? Convert.ToString(p_args[0]) : "";
				Debug.Log("Billing purchaseItem " + id + ": cancelled");
				send("receivePurchaseStatus", "1:" + id + ":guest");
				return true;
			}
			return false;
		}

		static void send(string p_message, string p_arg)
		{
			Engine.invokeNextFrame(() =>
			{
				GameObject receiver = GameObject.Find(RECEIVER);
				if (receiver != null) receiver.SendMessage(p_message, p_arg);
			});
		}

		internal static void reset()
		{
			catalogue = DEFAULT_CATALOGUE;
		}
	}
}
