// Stand-ins for the Android device services (native dialog, resources, package data, analytics):
// the dialog keeps what it shows, and the host presses its buttons; analytics sends nothing.
using System;
using UnityEngine;

namespace Cross.Android
{
	public static class R
	{
		public static class drawable
		{
			public const int none = 0;
		}
	}

	public static class UserData
	{
		public static string PackageName { get { return System.Reflection.Assembly.GetEntryAssembly()?.GetName().Name ?? "game"; } }
	}

	/// <summary>Native alert dialog with positive, neutral and negative buttons.</summary>
	public static class AlertDialog
	{
		/// The dialog on screen, if any.
		public static Paramater Current { get; internal set; }

		public static void Show(Paramater paramater)
		{
			Current = paramater;
			Debug.Log("AlertDialog: " + paramater.Title + " / " + paramater.Message);
		}

		/// Host control: presses button 0 (positive), 1 (neutral) or 2 (negative) of the shown dialog.
		public static void Press(int which)
		{
			Paramater shown = Current;
			Current = null;
			Paramater.Button button = shown == null ? null : new[] { shown.Positive, shown.Neutral, shown.Negative }[which];
			if (button != null && button.GameObject != null)
				button.GameObject.SendMessage(button.Method, string.IsNullOrEmpty(button.Argument) ? null : button.Argument, SendMessageOptions.DontRequireReceiver);
		}

		[Serializable]
		public class Paramater
		{
			public string Title;
			public string Message;
			public Button Positive, Neutral, Negative;

			public Paramater() { }
			public Paramater(int icon, string title, string message, Button positive, Button neutral, Button negative)
			{
				Title = title; Message = message;
				Positive = positive; Neutral = neutral; Negative = negative;
			}

			[Serializable]
			public class Button
			{
				public GameObject GameObject;
				public string Method;
				public string Argument;

				public Button(string text, GameObject gameObject, string method, string argument)
				{
					GameObject = gameObject; Method = method; Argument = argument;
				}
			}
		}
	}
}

namespace Cross.Android.Analytics
{
	public static class AnalyticsManager
	{
		public static void SendScreenView(string name) { }
	}
}
