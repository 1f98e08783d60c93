using System;
using System.Collections;
using System.Data;
using System.Globalization;

namespace WellaVia.Console
{
	/// <summary>
	/// Typed data set of the archive (Database/Elvivia.db): the tables Issues, Articles, Authors,
	/// Categories and Years, filled by the WeltalixDataSetTableAdapters.
	/// </summary>
	public class WeltalixDataSet : DataSet
	{
		#region Constructors

		/// <summary>
		/// Creates the data set with its five tables.
		/// </summary>
		public WeltalixDataSet()
		{
			// The field initializers run before this body, so every table already exists when it
			// is added.
			this.DataSetName = "WeltalixDataSet";
			this.Tables.Add(this.issues);
			this.Tables.Add(this.articles);
			this.Tables.Add(this.authors);
			this.Tables.Add(this.categories);
			this.Tables.Add(this.years);
		}
		#endregion

		#region Public properties

		/// <summary>The Issues table.</summary>
		public IssuesDataTable Issues
		{
			get { return this.issues; }
		}

		/// <summary>The Articles table.</summary>
		public ArticlesDataTable Articles
		{
			get { return this.articles; }
		}

		/// <summary>The Authors table.</summary>
		public AuthorsDataTable Authors
		{
			get { return this.authors; }
		}

		/// <summary>The Categories table.</summary>
		public CategoriesDataTable Categories
		{
			get { return this.categories; }
		}

		/// <summary>The Years table.</summary>
		public YearsDataTable Years
		{
			get { return this.years; }
		}
		#endregion

		#region Tables

		/// <summary>Issues: one row per issue file.</summary>
		public class IssuesDataTable : TypedDataTable<IssuesRow>
		{
			/// <summary>Creates the table with its columns.</summary>
			public IssuesDataTable() : base("Issues")
			{
				// Fill matches these names to the result columns of the adapters' SELECTs, and
				// Update binds a parameter "@" plus each name, so a rename must reach the SQL too.
				this.Columns.Add("IssueID", typeof(long));
				this.Columns.Add("IssueNumber", typeof(string));
				this.Columns.Add("IssueName", typeof(string));
				this.Columns.Add("CoverDate", typeof(string));
				this.Columns.Add("Year", typeof(long));
				this.Columns.Add("NumberOfPages", typeof(long));
				this.Columns.Add("PageMap", typeof(string));
			}

			/// <summary>Makes the table's rows IssuesRows.</summary>
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				// NewRow and Fill create rows through this override, which is what lets
				// TypedDataTable's indexer cast them to IssuesRow.
				return new IssuesRow(builder);
			}
		}

		/// <summary>Articles, each with its issue's number and (first) cover date.</summary>
		public class ArticlesDataTable : TypedDataTable<ArticlesRow>
		{
			/// <summary>Creates the table with its columns.</summary>
			public ArticlesDataTable() : base("Articles")
			{
				this.Columns.Add("ArticleID", typeof(long));
				this.Columns.Add("IssueID", typeof(long));
				this.Columns.Add("Title", typeof(string));
				this.Columns.Add("Byline", typeof(string));
				this.Columns.Add("Pages", typeof(string));
				this.Columns.Add("Body", typeof(string));
				this.Columns.Add("Category0ID", typeof(long));
				this.Columns.Add("Category1ID", typeof(long));
				this.Columns.Add("Category2ID", typeof(long));
				this.Columns.Add("IssueNumber", typeof(string));
				// This column holds the text of SQL date(), either "yyyy-MM-dd" or null, and
				// ArticlesRow.CoverDate parses it.
				this.Columns.Add("CoverDate", typeof(string));
			}

			/// <summary>Makes the table's rows ArticlesRows.</summary>
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new ArticlesRow(builder);
			}
		}

		/// <summary>Authors.</summary>
		public class AuthorsDataTable : TypedDataTable<AuthorsRow>
		{
			/// <summary>Creates the table with its columns.</summary>
			public AuthorsDataTable() : base("Authors")
			{
				this.Columns.Add("AuthorID", typeof(long));
				this.Columns.Add("Author", typeof(string));
			}

			/// <summary>Makes the table's rows AuthorsRows.</summary>
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new AuthorsRow(builder);
			}
		}

		/// <summary>Categories.</summary>
		public class CategoriesDataTable : TypedDataTable<CategoriesRow>
		{
			/// <summary>Creates the table with its columns.</summary>
			public CategoriesDataTable() : base("Categories")
			{
				this.Columns.Add("CategoryID", typeof(long));
				this.Columns.Add("Category", typeof(string));
			}

			/// <summary>Makes the table's rows CategoriesRows.</summary>
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new CategoriesRow(builder);
			}
		}

		/// <summary>The years of the issues, newest first.</summary>
		public class YearsDataTable : TypedDataTable<YearsRow>
		{
			/// <summary>Creates the table with its column.</summary>
			public YearsDataTable() : base("Years")
			{
				// The order comes from the adapter's query; the table keeps the rows as they were
				// filled.
				this.Columns.Add("Year", typeof(long));
			}

			/// <summary>Makes the table's rows YearsRows.</summary>
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new YearsRow(builder);
			}
		}
		#endregion

		#region Rows

		/// <summary>An issue. Its strings read a null as empty.</summary>
		public class IssuesRow : DataRow
		{
			internal IssuesRow(DataRowBuilder builder) : base(builder)
			{
			}

			/// <summary>The issue's id.</summary>
			public long IssueID
			{
				// The cast throws InvalidCastException on a DBNull, and this row has no IsNull
				// checks, so its long columns must be filled.
				get { return (long)this["IssueID"]; }
			}

			/// <summary>The issue's number: "101", or "5/6" for a double issue.</summary>
			public string IssueNumber
			{
				get { return this["IssueNumber"].ToString(); }
			}

			/// <summary>The issue's .djvu file name.</summary>
			public string IssueName
			{
				get { return this["IssueName"].ToString(); }
			}

			/// <summary>"yyyy-MM-dd", or two such dates joined by one character.</summary>
			public string CoverDate
			{
				get { return this["CoverDate"].ToString(); }
			}

			/// <summary>The issue's year.</summary>
			public long Year
			{
				get { return (long)this["Year"]; }
			}

			/// <summary>The number of pages of the issue's file.</summary>
			public long NumberOfPages
			{
				get { return (long)this["NumberOfPages"]; }
			}

			/// <summary>Comma list of page names, one per page of the file ("a-b" for a spread).</summary>
			public string PageMap
			{
				get { return this["PageMap"].ToString(); }
			}
		}

		/// <summary>An article. Its strings read a null as empty.</summary>
		public class ArticlesRow : DataRow
		{
			internal ArticlesRow(DataRowBuilder builder) : base(builder)
			{
			}

			/// <summary>The article's id.</summary>
			public long ArticleID
			{
				get { return (long)this["ArticleID"]; }
			}

			/// <summary>The id of the article's issue.</summary>
			public long IssueID
			{
				get { return (long)this["IssueID"]; }
			}

			/// <summary>The article's title.</summary>
			public string Title
			{
				get { return this["Title"].ToString(); }
			}

			/// <summary>The article's byline.</summary>
			public string Byline
			{
				get { return this["Byline"].ToString(); }
			}

			/// <summary>The article's pages: a comma list of page names.</summary>
			public string Pages
			{
				get { return this["Pages"].ToString(); }
			}

			/// <summary>The article's summary.</summary>
			public string Body
			{
				get { return this["Body"].ToString(); }
			}

			/// <summary>The article's first category.</summary>
			public long Category0ID
			{
				// Each category getter throws InvalidCastException on a DBNull, so call its
				// Is...Null check first.
				get { return (long)this["Category0ID"]; }
			}

			/// <summary>The article's second category.</summary>
			public long Category1ID
			{
				get { return (long)this["Category1ID"]; }
			}

			/// <summary>The article's third category.</summary>
			public long Category2ID
			{
				get { return (long)this["Category2ID"]; }
			}

			/// <summary>The number of the article's issue.</summary>
			public string IssueNumber
			{
				get { return this["IssueNumber"].ToString(); }
			}

			/// <summary>The (first) cover date of the article's issue, read as "yyyy-MM-dd" (null when the issue's is no date).</summary>
			public DateTime CoverDate
			{
				// Casting a DBNull to string throws InvalidCastException, so call IsCoverDateNull
				// first. The invariant culture keeps the parse independent of the user's settings.
				get { return DateTime.ParseExact((string)this["CoverDate"], "yyyy-MM-dd", CultureInfo.InvariantCulture); }
			}

			/// <summary>Whether the article has no title.</summary>
			public bool IsTitleNull()
			{
				return this.IsNull("Title");
			}

			/// <summary>Whether the article has no byline.</summary>
			public bool IsBylineNull()
			{
				return this.IsNull("Byline");
			}

			/// <summary>Whether the article has no pages.</summary>
			public bool IsPagesNull()
			{
				return this.IsNull("Pages");
			}

			/// <summary>Whether the article has no first category.</summary>
			public bool IsCategory0IDNull()
			{
				return this.IsNull("Category0ID");
			}

			/// <summary>Whether the article has no second category.</summary>
			public bool IsCategory1IDNull()
			{
				return this.IsNull("Category1ID");
			}

			/// <summary>Whether the article has no third category.</summary>
			public bool IsCategory2IDNull()
			{
				return this.IsNull("Category2ID");
			}

			/// <summary>Whether the article's issue has no cover date.</summary>
			public bool IsCoverDateNull()
			{
				return this.IsNull("CoverDate");
			}
		}

		/// <summary>An author.</summary>
		public class AuthorsRow : DataRow
		{
			internal AuthorsRow(DataRowBuilder builder) : base(builder)
			{
			}

			/// <summary>The author's id.</summary>
			public long AuthorID
			{
				get { return (long)this["AuthorID"]; }
			}

			/// <summary>The author's name.</summary>
			public string Author
			{
				get { return this["Author"].ToString(); }
			}
		}

		/// <summary>A category.</summary>
		public class CategoriesRow : DataRow
		{
			internal CategoriesRow(DataRowBuilder builder) : base(builder)
			{
			}

			/// <summary>The category's id.</summary>
			public long CategoryID
			{
				get { return (long)this["CategoryID"]; }
			}

			/// <summary>The category's name.</summary>
			public string Category
			{
				get { return this["Category"].ToString(); }
			}
		}

		/// <summary>A year.</summary>
		public class YearsRow : DataRow
		{
			internal YearsRow(DataRowBuilder builder) : base(builder)
			{
			}

			/// <summary>The year.</summary>
			public long Year
			{
				get { return (long)this["Year"]; }
			}
		}
		#endregion

		#region Private data members

		/// <summary>
		/// These are created once with the data set, and the properties always return these same
		/// instances.
		/// </summary>
		private IssuesDataTable		issues		= new IssuesDataTable();
		private ArticlesDataTable	articles	= new ArticlesDataTable();
		private AuthorsDataTable	authors		= new AuthorsDataTable();
		private CategoriesDataTable	categories	= new CategoriesDataTable();
		private YearsDataTable		years		= new YearsDataTable();
		#endregion
	}

	/// <summary>
	/// A DataTable of typed rows, as the typed data sets' tables: Count, an indexer and foreach over its rows.
	/// </summary>
	public abstract class TypedDataTable<TRow> : DataTable, IEnumerable where TRow : DataRow
	{
		#region Constructors

		/// <summary>
		/// Creates the table with its name.
		/// </summary>
		protected TypedDataTable(string tableName) : base(tableName)
		{
		}
		#endregion

		#region Public properties

		/// <summary>The number of rows.</summary>
		public int Count
		{
			get { return this.Rows.Count; }
		}

		/// <summary>The row at an index.</summary>
		public TRow this[int index]
		{
			// An index outside 0..Count-1 throws. The cast holds only because each subclass's
			// NewRowFromBuilder makes TRow rows.
			get { return (TRow)this.Rows[index]; }
		}
		#endregion

		#region Public methods

		/// <summary>Enumerates the rows.</summary>
		public IEnumerator GetEnumerator()
		{
			// The enumerator is untyped, so a foreach with a typed loop variable casts each row.
			return this.Rows.GetEnumerator();
		}
		#endregion

		#region Protected methods

		/// <summary>The type of the rows.</summary>
		protected override Type GetRowType()
		{
			// This only names the row type; the rows themselves come from the subclasses'
			// NewRowFromBuilder.
			return typeof(TRow);
		}
		#endregion
	}
}
