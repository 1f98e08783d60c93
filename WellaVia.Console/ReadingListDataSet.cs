using System.Data;

namespace WellaVia.Console
{
	/// <summary>
	/// Typed data set of the reading lists (ReadingList.db): the tables ReadingLists and ReadingListEntries,
	/// filled and saved by the ReadingListDataSetTableAdapters.
	/// </summary>
	public class ReadingListDataSet : DataSet
	{
		#region Constructors

		/// <summary>
		/// Creates the data set with its two tables.
		/// </summary>
		public ReadingListDataSet()
		{
			this.DataSetName = "ReadingListDataSet";
			// The table fields are initialised before the constructor body runs, so both tables
			// exist when they are added here.
			this.Tables.Add(this.readingLists);
			this.Tables.Add(this.readingListEntries);
		}
		#endregion

		#region Public properties

		/// <summary>The ReadingLists table.</summary>
		public ReadingListsDataTable ReadingLists
		{
			get { return this.readingLists; }
		}

		/// <summary>The ReadingListEntries table.</summary>
		public ReadingListEntriesDataTable ReadingListEntries
		{
			get { return this.readingListEntries; }
		}
		#endregion

		#region Tables

		/// <summary>Reading lists.</summary>
		public class ReadingListsDataTable : TypedDataTable<ReadingListsRow>
		{
			/// <summary>Creates the table with its columns.</summary>
			public ReadingListsDataTable() : base("ReadingLists")
			{
				// Rows.Add fills columns by position, so this order must match AddReadingListsRow
				// and the adapter's SELECT column order.
				this.Columns.Add("ReadingListID", typeof(long));
				this.Columns.Add("Title", typeof(string));
			}

			/// <summary>Adds a new reading list.</summary>
			public void AddReadingListsRow(long readingListID, string title)
			{
				this.Rows.Add(readingListID, title);
			}

			/// <summary>Makes the table's rows ReadingListsRows.</summary>
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				// Every row the table creates, including rows loaded by Fill, becomes a
				// ReadingListsRow. This is what makes the typed foreach casts in the manager
				// succeed.
				return new ReadingListsRow(builder);
			}
		}

		/// <summary>The articles of the reading lists.</summary>
		public class ReadingListEntriesDataTable : TypedDataTable<ReadingListEntriesRow>
		{
			/// <summary>Creates the table with its columns.</summary>
			public ReadingListEntriesDataTable() : base("ReadingListEntries")
			{
				// Column order must match AddReadingListEntriesRow and the SELECT in the entries
				// adapter.
				this.Columns.Add("ReadingListEntryID", typeof(long));
				this.Columns.Add("ReadingListID", typeof(long));
				this.Columns.Add("ArticleID", typeof(long));
			}

			/// <summary>Adds a new entry: an article of a reading list.</summary>
			public void AddReadingListEntriesRow(long readingListEntryID, long readingListID, long articleID)
			{
				this.Rows.Add(readingListEntryID, readingListID, articleID);
			}

			/// <summary>Makes the table's rows ReadingListEntriesRows.</summary>
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new ReadingListEntriesRow(builder);
			}
		}
		#endregion

		#region Rows

		/// <summary>A reading list.</summary>
		public class ReadingListsRow : DataRow
		{
			internal ReadingListsRow(DataRowBuilder builder) : base(builder)
			{
			}

			/// <summary>The reading list's id.</summary>
			public long ReadingListID
			{
				// Read-only, because the id is the key the UPDATE and DELETE statements match on.
				// The cast throws if the column holds DBNull.
				get { return (long)this["ReadingListID"]; }
			}

			/// <summary>The reading list's title.</summary>
			public string Title
			{
				// The cast throws on DBNull. Setting the title marks the row Modified, so a later
				// Update writes it.
				get { return (string)this["Title"]; }
				set { this["Title"] = value; }
			}
		}

		/// <summary>An article of a reading list.</summary>
		public class ReadingListEntriesRow : DataRow
		{
			internal ReadingListEntriesRow(DataRowBuilder builder) : base(builder)
			{
			}

			/// <summary>The entry's id.</summary>
			public long ReadingListEntryID
			{
				get { return (long)this["ReadingListEntryID"]; }
			}

			/// <summary>The id of the entry's reading list.</summary>
			public long ReadingListID
			{
				// The cast throws if the column holds DBNull, as with every typed getter here.
				get { return (long)this["ReadingListID"]; }
			}

			/// <summary>The id of the entry's article.</summary>
			public long ArticleID
			{
				get { return (long)this["ArticleID"]; }
			}
		}
		#endregion

		#region Private data members

		private ReadingListsDataTable		readingLists		= new ReadingListsDataTable();
		private ReadingListEntriesDataTable	readingListEntries	= new ReadingListEntriesDataTable();
		#endregion
	}
}
