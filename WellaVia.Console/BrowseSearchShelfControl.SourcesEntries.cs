/*
 * Pairs an icon bitmap with a display title for each entry in a list of sources, in three kinds
 * that define equality differently. The complete-collection entry equals only itself, a disc entry
 * is identified by drive name and volume label, and a reading-list entry by its numeric ID.
 * Callers can therefore find, compare or hash entries by value. The year range on a disc entry
 * rides along without affecting identity.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using WellaVia.UI;

namespace WellaVia.Console
{
	public partial class BrowseSearchShelfControl : ShelfControl
	{
		#region internal classes

		/// <summary>
		/// Base pair of icon and title; it keeps reference equality, so only the subclasses add
		/// value-based identity.
		/// </summary>
		private class SourcesEntry
		{
			#region variables

			private Bitmap bitmap;
			private string title;

			#endregion variables

			#region constructor

			public SourcesEntry(Bitmap bitmap, string title)
			{
				this.bitmap = bitmap;
				this.title = title;
			}

			#endregion constructor

			public Bitmap Bitmap
			{
				get
				{
					return bitmap;
				}
			}

			public string Title
			{
				get
				{
					return title;
				}
			}
		}

		private class SourcesEntryCompleteCollection : SourcesEntry
		{
			public SourcesEntryCompleteCollection()
				: base(GradientImages.CompleteLibraryIcon, "Complete Collection")
			{
			}

			/// <summary>
			/// Reference equality: two separately constructed complete-collection entries are not
			/// equal, and the inherited hash keeps Equals and GetHashCode consistent with that.
			/// </summary>
			public override bool Equals(object obj)
			{
				return this == obj;
			}

			public override int GetHashCode()
			{
				return base.GetHashCode();
			}
		}

		private class SourcesEntryDVD : SourcesEntry
		{
			#region variables

			private string name;
			private string volumeLabel;
			private long firstYear;
			private long lastYear;

			#endregion variables

			#region constructor

			public SourcesEntryDVD(OurDriveInfo ourDriveInfo, long firstYear, long lastYear, string title)
				: base(GradientImages.CurrentDiskIcon, title)
			{
				name = ourDriveInfo.Name;
				volumeLabel = ourDriveInfo.VolumeLabel;
				this.firstYear = firstYear;
				this.lastYear = lastYear;
			}

			#endregion constructor

			/// <summary>
			/// Uses the same name-and-label test as Equals, so a drive letter that now holds a disc
			/// with a different volume label no longer matches this entry.
			/// </summary>
			public bool Matches(DriveInfo comparisonDriveInfo)
			{
				return (comparisonDriveInfo.Name == name) && (comparisonDriveInfo.VolumeLabel == volumeLabel);
			}

			public string Name
			{
				get
				{
					return name;
				}
			}

			public long FirstYear
			{
				get
				{
					return firstYear;
				}
			}

			public long LastYear
			{
				get
				{
					return lastYear;
				}
			}


			public override bool Equals(object obj)
			{
				SourcesEntryDVD sourcesEntryDVD = obj as SourcesEntryDVD;
				if (sourcesEntryDVD == null)
					return false;

				return (sourcesEntryDVD.name == name) && (sourcesEntryDVD.volumeLabel == volumeLabel);
			}

			/// <summary>
			/// Hashes the two parts joined into one string, e.g. E:\ and DISC1 hash as E:\DISC1;
			/// equal entries always give equal hashes, and the years are left out just as Equals
			/// leaves them out.
			/// </summary>
			public override int GetHashCode()
			{
				return String.Concat(name, volumeLabel).GetHashCode();
			}
		}

		private class SourcesEntryReadingList : SourcesEntry
		{
			#region variables

			private long readingListID;

			#endregion variables

			#region constructor

			public SourcesEntryReadingList(long readingListID, string title)
				: base(GradientImages.ReadingListIcon, title)
			{
				this.readingListID = readingListID;
			}

			#endregion constructor

			public long ReadingListID
			{
				get
				{
					return readingListID;
				}
			}

			public override bool Equals(object obj)
			{
				SourcesEntryReadingList sourcesEntryReadingList = obj as SourcesEntryReadingList;
				if (sourcesEntryReadingList == null)
					return false;

				return (sourcesEntryReadingList.readingListID == readingListID);
			}

			public override int GetHashCode()
			{
				return readingListID.GetHashCode();
			}
		}
		#endregion internal classes

		public delegate void NoParamDelegate();
	}
}
