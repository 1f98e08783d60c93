using Mono.Data.Sqlite;

namespace WellaVia.Console.ReadingListDataSetTableAdapters
{
	/// <summary>
	/// Reads and saves the reading lists.
	/// </summary>
	public class ReadingListsTableAdapter : TableAdapter
	{
		#region Public methods

		/// <summary>Fills the table with every reading list.</summary>
		public int Fill(ReadingListDataSet.ReadingListsDataTable table)
		{
			// Lists come back in ascending id order, and GetReadingLists keeps that order.
			return this.Fill(table, new SqliteCommand("SELECT ReadingListID, Title FROM ReadingLists ORDER BY ReadingListID", this.Connection));
		}

		/// <summary>Fills the table with the reading list of an id.</summary>
		public int FillByReadingListID(ReadingListDataSet.ReadingListsDataTable table, long readingListID)
		{
			SqliteCommand command = new SqliteCommand("SELECT ReadingListID, Title FROM ReadingLists WHERE ReadingListID = @ReadingListID", this.Connection);

			command.Parameters.AddWithValue("@ReadingListID", readingListID);

			return this.Fill(table, command);
		}

		/// <summary>Saves the table's added, renamed and deleted reading lists; a deleted list takes its entries with it.</summary>
		public int Update(ReadingListDataSet.ReadingListsDataTable table)
		{
			// The delete statement removes the list's entries before the list itself, so no entry
			// is left pointing at a removed list.
			return this.Update(table,
				"INSERT INTO ReadingLists (ReadingListID, Title) VALUES (@ReadingListID, @Title)",
				"UPDATE ReadingLists SET Title = @Title WHERE ReadingListID = @ReadingListID",
				"DELETE FROM ReadingListEntries WHERE ReadingListID = @ReadingListID; DELETE FROM ReadingLists WHERE ReadingListID = @ReadingListID");
		}
		#endregion
	}

	/// <summary>
	/// Reads and saves the entries of the reading lists: their articles.
	/// </summary>
	public class ReadingListEntriesTableAdapter : TableAdapter
	{
		#region Public methods

		/// <summary>Fills the table with every entry.</summary>
		public int Fill(ReadingListDataSet.ReadingListEntriesDataTable table)
		{
			// Passing -1 for both filters matches every row.
			return this.FillByReadingListIDAndArticleID(table, -1, -1);
		}

		/// <summary>Fills the table with the entries of a reading list.</summary>
		public int FillByReadingListID(ReadingListDataSet.ReadingListEntriesDataTable table, long readingListID)
		{
			return this.FillByReadingListIDAndArticleID(table, readingListID, -1);
		}

		/// <summary>Fills the table with the entries of an article in a reading list; -1 stands for any.</summary>
		public int FillByReadingListIDAndArticleID(ReadingListDataSet.ReadingListEntriesDataTable table, long readingListID, long articleID)
		{
			// "@X = -1 OR" lets one statement serve filtered and unfiltered reads. A real id of -1
			// therefore cannot be selected on its own.
			SqliteCommand command = new SqliteCommand("SELECT ReadingListEntryID, ReadingListID, ArticleID FROM ReadingListEntries"
				+ " WHERE (@ReadingListID = -1 OR ReadingListID = @ReadingListID) AND (@ArticleID = -1 OR ArticleID = @ArticleID) ORDER BY ReadingListEntryID", this.Connection);

			command.Parameters.AddWithValue("@ReadingListID", readingListID);
			command.Parameters.AddWithValue("@ArticleID", articleID);

			return this.Fill(table, command);
		}

		/// <summary>Saves the table's added and deleted entries.</summary>
		public int Update(ReadingListDataSet.ReadingListEntriesDataTable table)
		{
			return this.Update(table,
				"INSERT INTO ReadingListEntries (ReadingListEntryID, ReadingListID, ArticleID) VALUES (@ReadingListEntryID, @ReadingListID, @ArticleID)",
				"UPDATE ReadingListEntries SET ReadingListID = @ReadingListID, ArticleID = @ArticleID WHERE ReadingListEntryID = @ReadingListEntryID",
				"DELETE FROM ReadingListEntries WHERE ReadingListEntryID = @ReadingListEntryID");
		}
		#endregion
	}
}
