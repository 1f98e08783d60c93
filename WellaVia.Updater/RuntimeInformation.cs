/*
 * Supplies the two locations the updater moves files between. The first is a staged-updates folder
 * under the machine-wide application data folder, built from a fixed company folder, the product
 * name and Updates. The second is an install directory read from the local-machine registry. A
 * missing key, missing value or non-string value yields the caller's default, which the install
 * directory passes as null.
 */
using System;
using Microsoft.Win32;
using System.IO;

namespace WellaVia.Updater
{
	/// <summary>
	/// Provides runtime information such as the product name, the install directory
	/// and the folder that holds downloaded updates.
	/// </summary>
	public static class RuntimeInformation
	{
		public static string UpdatesFolder
		{
			get
			{
				string sharedApplicationDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Weltalix");
				string productSpecificSharedApplicationDataFolder = Path.Combine(sharedApplicationDataFolder, ProductName);
				return Path.Combine(productSpecificSharedApplicationDataFolder, "Updates");
			}
		}

		public static string InstallDirectory
		{
			get
			{
				return GetLocalMachineApplicationRegistryString(ProductName, "InstallDirectory", null);
			}
		}

		#region Product Title/Name

		public static string ProductName
		{
			get
			{
				return "Elvivia";
			}
		}

		public static string ProductTitle
		{
			get
			{
				return "Elvivia";
			}
		}

		#endregion

		#region Registry

		private static string APPLICATION_KEY = "Software\\Weltalix\\WellaVia\\";

		public static string GetLocalMachineApplicationRegistryString(string productName, string valueName, string defaultValue)
		{
			RegistryKey applicationKey = OpenLocalMachineApplicationRegistryKey(productName);
			if (applicationKey == null)
			{
				return defaultValue;
			}
			try
			{
				return (string) applicationKey.GetValue(valueName, defaultValue);
			}
			catch (Exception)
			{
				return defaultValue;
			}
			finally
			{
				applicationKey.Close();
			}
		}

		private static RegistryKey OpenLocalMachineApplicationRegistryKey(string productName)
		{
			// OpenSubKey opens the key read-only and returns null when it is absent. Since
			// APPLICATION_KEY ends in a backslash, Path.Combine appends the product name without
			// adding a separator.
			return Registry.LocalMachine.OpenSubKey(Path.Combine(APPLICATION_KEY, productName));
		}

		#endregion
	}
}
