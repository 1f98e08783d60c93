using System;
using Microsoft.Win32;

namespace WellaVia.Core
{
	/// <summary>
	/// Helpers shared by the WellaVia programs: string tests, centring and the application's
	/// registry values (Software\Weltalix\WellaVia\&lt;product&gt;, in HKLM and HKCU).
	/// </summary>
	public static class Utility
	{
		#region Strings and Layout

		/// <summary>
		/// Returns true if the string is null or has no characters.
		/// </summary>
		public static bool IsEmpty(string s)
		{
			// Both null and "" count as empty; a string of spaces does not.
			return (s == null || s.Length == 0);
		}
		/// <summary>
		/// Returns true if the string is made of decimal digits only.
		/// </summary>
		public static bool IsNumeric(string s)
		{
			// Null or "" is rejected first, so an empty string never counts as a number.
			if (IsEmpty(s))
			{
				return false;
			}
			foreach (char c in s)
			{
				// Only ASCII '0' to '9' pass: signs, spaces, decimal points and other scripts'
				// digits fail. There is no length limit, so a true result can still overflow
				// int.Parse.
				if (c < '0' || c > '9')
				{
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// Returns the offset that centres an item of the given size within the available size,
		/// never less than zero.
		/// </summary>
		public static int CenterMinZero(int size, int availableSize)
		{
			// Integer division truncates: size 5 in 10 gives 2. An item larger than the space
			// gives a negative offset, which is clamped to 0 so the item stays at the left or top
			// edge.
			return Math.Max(0, (availableSize - size) / 2);
		}
		/// <summary>
		/// Returns the offset that centres an item of the given size within the available size,
		/// never less than zero.
		/// </summary>
		public static double CenterMinZero(double size, double availableSize)
		{
			// Keeps the half pixel: size 5 in 10 gives 2.5.
			return Math.Max(0.0, (availableSize - size) / 2.0);
		}

		#endregion
		#region Registry

		/// <summary>
		/// Reads a string value of the application from HKEY_LOCAL_MACHINE.
		/// </summary>
		public static string GetLocalMachineApplicationRegistryString(string productName, string valueName, string defaultValue)
		{
			// A value of another kind, such as a DWORD, becomes null through "as", so the default
			// is returned instead of a cast exception.
			string value = GetValue(Registry.LocalMachine, productName, valueName) as string;
			return (value == null) ? defaultValue : value;
		}
		/// <summary>
		/// Reads an integer value of the current user's application settings.
		/// </summary>
		public static int GetUserApplicationRegistryInt(string productName, string valueName, int defaultValue)
		{
			object value = GetValue(Registry.CurrentUser, productName, valueName);
			// Only DWORD values come back boxed as int; a string "1" or a QWORD falls back to the
			// default.
			return (value is int) ? (int)value : defaultValue;
		}
		/// <summary>
		/// Reads a boolean value of the current user's application settings.
		/// </summary>
		public static bool GetUserApplicationRegistryBool(string productName, string valueName, bool defaultValue)
		{
			// Any nonzero DWORD reads as true.
			return GetUserApplicationRegistryInt(productName, valueName, defaultValue ? 1 : 0) != 0;
		}
		/// <summary>
		/// Reads a string value of the current user's application settings.
		/// </summary>
		public static string GetUserApplicationRegistryString(string productName, string valueName, string defaultValue)
		{
			string value = GetValue(Registry.CurrentUser, productName, valueName) as string;
			return (value == null) ? defaultValue : value;
		}
		/// <summary>
		/// Writes an integer value of the current user's application settings.
		/// </summary>
		public static void SetUserApplicationRegistryInt(string productName, string valueName, int value)
		{
			SetValue(productName, valueName, value, RegistryValueKind.DWord);
		}
		/// <summary>
		/// Writes a boolean value of the current user's application settings.
		/// </summary>
		public static void SetUserApplicationRegistryBool(string productName, string valueName, bool value)
		{
			SetUserApplicationRegistryInt(productName, valueName, value ? 1 : 0);
		}
		/// <summary>
		/// Writes a string value of the current user's application settings.
		/// </summary>
		public static void SetUserApplicationRegistryString(string productName, string valueName, string value)
		{
			SetValue(productName, valueName, value, RegistryValueKind.String);
		}

		#endregion
		#region Private Methods

		/// <summary>
		/// The name is relative to whichever root hive the caller opens it under.
		/// </summary>
		private static string ApplicationKeyName(string productName)
		{
			return APPLICATION_KEY + productName;
		}

		/// <summary>
		/// A missing key and any exception both give null, so every reader falls back to its
		/// default.
		/// </summary>
		private static object GetValue(RegistryKey root, string productName, string valueName)
		{
			try
			{
				// OpenSubKey opens read-only; the using block releases the key handle.
				using (RegistryKey key = root.OpenSubKey(ApplicationKeyName(productName)))
				{
					return (key == null) ? null : key.GetValue(valueName);
				}
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Writes always go to HKCU. CreateSubKey creates any missing keys on the path, and
		/// failures are dropped, so the caller cannot tell a value was not stored.
		/// </summary>
		private static void SetValue(string productName, string valueName, object value, RegistryValueKind kind)
		{
			try
			{
				using (RegistryKey key = Registry.CurrentUser.CreateSubKey(ApplicationKeyName(productName)))
				{
					key.SetValue(valueName, value, kind);
				}
			}
			catch (Exception)
			{
			}
		}

		#endregion
		#region Private Fields

		/// <summary>
		/// The trailing backslash matters because ApplicationKeyName appends the product name
		/// directly.
		/// </summary>
		private const string APPLICATION_KEY = "Software\\Weltalix\\WellaVia\\";

		#endregion
	}
}
