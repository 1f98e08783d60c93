/*
 * Holds the three ids of one reading-list entry, which are the entry, its list and its article,
 * the same ids a ReadingListEntriesRow carries; they are fixed once constructed.
 */
namespace WellaVia.Console
{
	/// <summary>
	/// An entry of a reading list: an article in the list.
	/// </summary>
	public class ReadingListEntryDescriptor
	{
		#region Constructors

		/// <summary>
		/// Stores the ids as given, with no check that they name existing rows.
		/// </summary>
		public ReadingListEntryDescriptor(long readingListEntryID, long readingListID, long articleID)
		{
			this.readingListEntryID	= readingListEntryID;
			this.readingListID		= readingListID;
			this.articleID			= articleID;
		}
		#endregion

		#region Public properties

		public long ReadingListEntryID
		{
			get { return readingListEntryID; }
		}

		public long ReadingListID
		{
			get { return readingListID; }
		}

		public long ArticleID
		{
			get { return articleID; }
		}
		#endregion

		#region Private data members

		private long	readingListEntryID;
		private long	readingListID;
		private long	articleID;
		#endregion
	}
}
