/*
 * Provides static paths, product constants and disc metadata shared across the console. Most paths
 * are built under InstallDirectory, which is read from the local-machine registry on every access,
 * while UpdatesFolder lives under the common application data folder. GetIssueFileName looks for
 * an issue file installed on disk first and falls back to a disc found through the shared
 * DVDManagerComponent. VolumeLabelsForYear, DiscDisplayTitle and DiscYearRange list the same three
 * volume labels and must be kept in step.
 */
using System;
using System.IO;
using System.Windows.Forms;
using WellaVia.Core;

namespace WellaVia.Console
{
	public static class RuntimeInformation
	{
		#region Public properties

		/// <summary>
		/// Creates each missing level of CommonApplicationData, then the fixed top folder, the
		/// product folder and Updates, on every read, so the returned path exists.
		/// </summary>
		public static string UpdatesFolder
		{
			get
			{
				string	updatesFolder	= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Weltalix");

				if (!Directory.Exists(updatesFolder))
				{
					Directory.CreateDirectory(updatesFolder);
				}

				updatesFolder			= Path.Combine(updatesFolder, ProductName);

				if (!Directory.Exists(updatesFolder))
				{
					Directory.CreateDirectory(updatesFolder);
				}

				updatesFolder			= Path.Combine(updatesFolder, "Updates");

				if (!Directory.Exists(updatesFolder))
				{
					Directory.CreateDirectory(updatesFolder);
				}

				return updatesFolder;
			}
		}

		public static string ConnectionString
		{
			// Points the data source at InstallDirectory\Database\ProductName.db, inside the
			// folder DatabasePath returns.
			get { return string.Format("Data Source={0}", Path.Combine(Path.Combine(InstallDirectory, "Database"), string.Format("{0}.db", ProductName))); }
		}

		public static string DatabasePath
		{
			get { return Path.Combine(InstallDirectory, "Database"); }
		}

		public static string ThumbnailsPath
		{
			get { return Path.Combine(InstallDirectory, "Thumbnails"); }
		}

		public static string CoversPath
		{
			get { return Path.Combine(InstallDirectory, "Covers"); }
		}

		public static string IndexPath
		{
			get { return Path.Combine(InstallDirectory, "Index"); }
		}

		public static string InstalledIssuesPath
		{
			get { return Path.Combine(InstallDirectory, "Issues"); }
		}

		public static string InstallDirectory
		{
			// Read afresh on each call with a null default; when the value is missing, the
			// Path.Combine calls in the path properties throw ArgumentNullException.
			get { return Utility.GetLocalMachineApplicationRegistryString(ProductName, "InstallDirectory", null); }
		}

		public static bool HardDiskMode
		{
			get { return hardDiskMode; }
			set { hardDiskMode = value; }
		}

		public static Form MainForm
		{
			get { return mainForm; }
			set { mainForm = value; }
		}

		public static DVDManagerComponent DVDManagerComponent
		{
			get { return dvdManagerComponent; }
		}

		public static ThumbnailManager ThumbnailManager
		{
			get { return thumbnailManager; }
		}

		public static string ProductName
		{
			get { return "Elvivia"; }
		}

		public static string ProductTitle
		{
			get { return "Elvivia"; }
		}

		public static string DefaultIssueNumber
		{
			get { return "101"; }
		}
		#endregion

		#region Public methods

		public static string GetIssueFileName(long year, string issueName, bool prompt)
		{
			string	path	= Path.Combine(InstalledIssuesPath, issueName);

			if (File.Exists(path))
			{
				return path;
			}

			string	driveName;
			
			// Asks the disc manager for the drive holding the given year's disc, passing prompt
			// through; null means no drive was found.
			driveName	= DVDManagerComponent.GetDriveNameForYear(year, prompt);

			if (driveName == null)
			{
				return null;
			}

			// driveName is joined without a separator, so it is expected to end with one, as a
			// drive root does.
			path	= string.Format("{0}Weltalix\\{1}\\Issues\\{2}", driveName, ProductName, issueName);

			if (!File.Exists(path))
			{
				path	= string.Format("{0}Weltalix\\{1}\\Issues\\{2}", driveName, ProductTitle, issueName);
			}

			if (!File.Exists(path))
			{
				return null;
			}

			return path;
		}

		public static string[] VolumeLabelsForYear(long year)
		{
			// Only 1953 through 1959 map to known labels; any other year yields null.
			if (year >= 1953 && year <= 1959)
			{
				return new string[]	{	"PB1",
										"PB 1950S",
										"ELVIVIA 1950S"		};
			}
			else
			{
				return null;
			}
		}

		public static string DiscDisplayTitleWithDriveName(string volumeLabel, string driveName)
		{
			return string.Format("{0} ({1})", DiscDisplayTitle(volumeLabel), driveName);
		}


		public static string DiscDisplayTitle(string label)
		{
			switch (label)
			{
				case "PB1":
				case "PB 1950S":
				case "ELVIVIA 1950S":		{ return "Elvivia 1950s";	}
				default:					{ return "Elvivia";			}
			}
		}

		/// <summary>
		/// Unknown labels give -1 for both years.
		/// </summary>
		public static void DiscYearRange(OurDriveInfo ourDriveInfo, out long firstYear, out long lastYear)
		{
			switch (ourDriveInfo.VolumeLabel)
			{
				case "PB1":
				case "PB 1950S":
				case "ELVIVIA 1950S":		firstYear = 1953; lastYear = 1959; break;
				default:					firstYear = -1;	  lastYear = -1;   break;
			}
		}
		#endregion

		#region Private data members

		private	static CoverManager				coverManager		= new CoverManager();
		private static bool						hardDiskMode		= false;
		private static Form						mainForm			= null;
		/// <summary>
		/// Created when the class is first used and shared by every caller of DVDManagerComponent.
		/// </summary>
		private static DVDManagerComponent		dvdManagerComponent	= new DVDManagerComponent();
		private static ThumbnailManager			thumbnailManager	= new ThumbnailManager();
		#endregion
	}
}
