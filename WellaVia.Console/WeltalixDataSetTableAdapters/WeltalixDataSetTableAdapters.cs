using System;
using System.Data;
using Mono.Data.Sqlite;
using WellaVia.Core;

namespace WellaVia.Console
{
	/// <summary>
	/// Base of the table adapters: a SQLite connection, whose ConnectionString the callers set, and fills and updates by parameterised SQL.
	/// </summary>
	public abstract class TableAdapter
	{
		#region Public properties

		/// <summary>The connection to the database.</summary>
		public SqliteConnection Connection
		{
			get { return this.connection; }
		}

		/// <summary>Whether a Fill clears the table first.</summary>
		public bool ClearBeforeFill
		{
			get { return this.clearBeforeFill; }
			set { this.clearBeforeFill = value; }
		}
		#endregion

		#region Protected methods

		/// <summary>
		/// Fills a table from a command, clearing it first when ClearBeforeFill is set, and disposes of the command
		/// (its statements would hold the connection's database open).
		/// </summary>
		protected int Fill(DataTable table, SqliteCommand command)
		{
			if (this.clearBeforeFill)
			{
				table.Clear();
			}

			// Disposing here ends each filled command, which is why ExecuteQuery passes a clone of
			// its kept query.
			using (command)
			{
				// The adapter opens the connection if it is closed and closes it again afterwards.
				// The result is the number of rows added or refreshed.
				return new SqliteDataAdapter(command).Fill(table);
			}
		}

		/// <summary>
		/// Saves a table's added, changed and deleted rows. The SQL names each column of the table as a parameter, "@" and its name.
		/// </summary>
		protected int Update(DataTable table, string insertSql, string updateSql, string deleteSql)
		{
			SqliteDataAdapter adapter = new SqliteDataAdapter();

			// Deleted rows have no Current values, so the delete command reads Original ones.
			// Every command binds a parameter for each column, whether its SQL uses it or not.
			using (adapter.InsertCommand = this.CreateRowCommand(table, insertSql, DataRowVersion.Current))
			using (adapter.UpdateCommand = this.CreateRowCommand(table, updateSql, DataRowVersion.Current))
			using (adapter.DeleteCommand = this.CreateRowCommand(table, deleteSql, DataRowVersion.Original))
			{
				// An update or delete that changes no row throws DBConcurrencyException.
				return adapter.Update(table);
			}
		}
		#endregion

		#region Private methods

		private SqliteCommand CreateRowCommand(DataTable table, string sql, DataRowVersion version)
		{
			SqliteCommand command = new SqliteCommand(sql, this.connection);

			foreach (DataColumn column in table.Columns)
			{
				SqliteParameter parameter = new SqliteParameter("@" + column.ColumnName);

				parameter.SourceColumn = column.ColumnName;
				parameter.SourceVersion = version;
				command.Parameters.Add(parameter);
			}

			return command;
		}
		#endregion

		#region Private data members

		/// <summary>
		/// The connection is created unopened and without a connection string, and every command of
		/// this adapter shares it.
		/// </summary>
		private SqliteConnection	connection		= new SqliteConnection();
		private bool				clearBeforeFill	= true;
		#endregion
	}
}

namespace WellaVia.Console.WeltalixDataSetTableAdapters
{
	/// <summary>
	/// Base of the archive's table adapters: the query that BuildQuery keeps and ExecuteQuery runs.
	/// Every query reads Issues i and Articles a, filtered by FILTERS and, optionally, a set of ids.
	/// </summary>
	public abstract class QueryTableAdapter : TableAdapter
	{
		#region Public methods

		/// <summary>
		/// Clears a table and fills it from the query of the last BuildQuery.
		/// </summary>
		public int ExecuteQuery(DataTable table)
		{
			// This clears the table even when ClearBeforeFill is false. BuildQuery must have run
			// first, because the kept query is null until then.
			table.Clear();

			// A clone is passed because Fill disposes its command and the kept query runs again on
			// each call.
			return this.Fill(table, (SqliteCommand)this.query.Clone());
		}
		#endregion

		#region Protected methods

		/// <summary>
		/// Keeps a query as the one ExecuteQuery runs.
		/// </summary>
		/// <returns>Always true: every combination of arguments makes a query.</returns>
		protected bool KeepQuery(SqliteCommand query)
		{
			this.query = query;

			return true;
		}

		/// <summary>
		/// Creates a query: the SQL with the ids condition (when ids is not null) and the order appended, and the parameters of
		/// FILTERS and @Text (null when the search text is empty) bound. -1 in a filter keeps every row.
		/// </summary>
		protected SqliteCommand CreateQuery(string sql, string idColumn, long[] ids, string order, long authorID, long categoryID, long year, long issueID, string searchText, long firstYear, long lastYear)
		{
			// Null adds no condition. An empty array gives "IN ()", which SQLite accepts and which
			// matches no row.
			if (ids != null)
			{
				// The ids are numbers: written into the SQL, they set no limit on the number of parameters.
				sql += String.Format(" AND {0} IN ({1})", idColumn, String.Join(",", ids));
			}

			SqliteCommand command = new SqliteCommand(sql + " ORDER BY " + order, this.Connection);

			// All seven parameters are bound for every query, whether its SQL uses them or not; -1
			// turns a filter in FILTERS off.
			command.Parameters.AddWithValue("@AuthorID", authorID);
			command.Parameters.AddWithValue("@CategoryID", categoryID);
			command.Parameters.AddWithValue("@Year", year);
			command.Parameters.AddWithValue("@IssueID", issueID);
			command.Parameters.AddWithValue("@FirstYear", firstYear);
			command.Parameters.AddWithValue("@LastYear", lastYear);
			// A null @Text makes every "@Text IS NULL OR ..." test pass.
			command.Parameters.AddWithValue("@Text", Utility.IsEmpty(searchText) ? (object)DBNull.Value : searchText);

			return command;
		}
		#endregion

		#region Protected constants

		/// <summary>
		/// The filters over Issues i and Articles a: author (through ArticleAuthors), category (any of the three), year,
		/// issue and first/last year.
		/// </summary>
		protected const string FILTERS = "(@AuthorID = -1 OR a.ArticleID IN (SELECT ArticleID FROM ArticleAuthors WHERE AuthorID = @AuthorID))"
			+ " AND (@CategoryID = -1 OR @CategoryID IN (a.Category0ID, a.Category1ID, a.Category2ID))"
			+ " AND (@Year = -1 OR i.Year = @Year) AND (@IssueID = -1 OR i.IssueID = @IssueID)"
			+ " AND (@FirstYear = -1 OR i.Year >= @FirstYear) AND (@LastYear = -1 OR i.Year <= @LastYear)";
		#endregion

		#region Private data members

		private SqliteCommand query;
		#endregion
	}

	/// <summary>
	/// Reads the issues. Issues without articles are kept unless an author or category is asked for.
	/// </summary>
	public class IssuesTableAdapter : QueryTableAdapter
	{
		#region Public methods

		/// <summary>Fills the table with the issue of a number.</summary>
		public int FillByIssueNumber(WeltalixDataSet.IssuesDataTable table, string issueNumber)
		{
			// The number is used as the LIKE pattern as it stands, with no wildcards added. It
			// matches the whole IssueNumber (ASCII case aside), and a % or _ in it acts as a
			// wildcard.
			return this.Fill(table, this.CreateIssuesQuery(-1, -1, -1, -1, issueNumber, IssueSearchColumn.IssueNumber, -1, -1, null));
		}

		/// <summary>Fills the table with the issue of an id.</summary>
		public int FillByIssueID(WeltalixDataSet.IssuesDataTable table, long issueID)
		{
			return this.Fill(table, this.CreateIssuesQuery(-1, -1, -1, issueID, null, IssueSearchColumn.None, -1, -1, null));
		}

		/// <summary>Returns a table with the issue of an id.</summary>
		public WeltalixDataSet.IssuesDataTable GetDataByIssueID(long issueID)
		{
			WeltalixDataSet.IssuesDataTable table = new WeltalixDataSet.IssuesDataTable();

			this.FillByIssueID(table, issueID);

			return table;
		}

		/// <summary>Keeps the query of every issue.</summary>
		public bool BuildQuery()
		{
			return this.BuildQuery(-1);
		}

		/// <summary>Keeps the query of a year's issues.</summary>
		public bool BuildQuery(long year)
		{
			return this.BuildQuery(-1, -1, year, null, IssueSearchColumn.None, -1, -1, null);
		}

		/// <summary>
		/// Keeps the query of the issues that match every argument that is not -1 or null. The search text is matched,
		/// with LIKE, against the search column; issueIDList is the set of issue ids to keep.
		/// </summary>
		public bool BuildQuery(long authorID, long categoryID, long year, string searchText, IssueSearchColumn issueSearchColumn, long firstYear, long lastYear, long[] issueIDList)
		{
			return this.KeepQuery(this.CreateIssuesQuery(authorID, categoryID, year, -1, searchText, issueSearchColumn, firstYear, lastYear, issueIDList));
		}
		#endregion

		#region Private methods

		/// <summary>
		/// The LEFT JOIN keeps issues without articles. An author or category filter fails on their
		/// null article columns, which drops those issues. DISTINCT folds the one row per article
		/// back to one row per issue.
		/// </summary>
		private SqliteCommand CreateIssuesQuery(long authorID, long categoryID, long year, long issueID, string searchText, IssueSearchColumn issueSearchColumn, long firstYear, long lastYear, long[] issueIDList)
		{
			// The search column's name is the column's name in Issues; None searches nothing.
			string sql = "SELECT DISTINCT i.IssueID, i.IssueNumber, i.IssueName, i.CoverDate, i.Year, i.NumberOfPages, i.PageMap"
				+ " FROM Issues i LEFT JOIN Articles a ON a.IssueID = i.IssueID WHERE " + FILTERS;

			if (issueSearchColumn != IssueSearchColumn.None)
			{
				// The search text goes to LIKE unchanged, so the caller supplies any wildcards,
				// unlike the "contains" match used for authors and categories.
				sql += " AND (@Text IS NULL OR i." + issueSearchColumn.ToString() + " LIKE @Text)";
			}

			// "yyyy-MM-dd" text sorts in date order, so ordering by the string is chronological,
			// and the issue id breaks ties.
			return this.CreateQuery(sql, "i.IssueID", issueIDList, "i.CoverDate, i.IssueID", authorID, categoryID, year, issueID, searchText, firstYear, lastYear);
		}
		#endregion
	}

	/// <summary>
	/// Reads the articles, each with its issue's number and first cover date.
	/// </summary>
	public class ArticlesTableAdapter : QueryTableAdapter
	{
		#region Public methods

		/// <summary>Fills the table with the articles of an issue.</summary>
		public int FillByIssueID(WeltalixDataSet.ArticlesDataTable table, long issueID)
		{
			return this.Fill(table, this.CreateArticlesQuery(-1, -1, -1, issueID, -1, -1, null));
		}

		/// <summary>Keeps the query of the articles of an issue.</summary>
		public bool BuildQuery(long issueID)
		{
			return this.BuildQuery(-1, -1, -1, issueID, -1, -1, null);
		}

		/// <summary>
		/// Keeps the query of the articles that match every argument that is not -1 or null; articleIDList is the set of article ids to keep.
		/// </summary>
		public bool BuildQuery(long authorID, long categoryID, long year, long issueID, long firstYear, long lastYear, long[] articleIDList)
		{
			return this.KeepQuery(this.CreateArticlesQuery(authorID, categoryID, year, issueID, firstYear, lastYear, articleIDList));
		}
		#endregion

		#region Private methods

		private SqliteCommand CreateArticlesQuery(long authorID, long categoryID, long year, long issueID, long firstYear, long lastYear, long[] articleIDList)
		{
			// substr takes the first ten characters, which are the first date of a double cover
			// date; date() returns null when they are not a valid date. The inner join keeps only
			// issues that have articles.
			string sql = "SELECT a.ArticleID, a.IssueID, a.Title, a.Byline, a.Pages, a.Body, a.Category0ID, a.Category1ID, a.Category2ID,"
				+ " i.IssueNumber, date(substr(i.CoverDate, 1, 10)) AS CoverDate FROM Issues i JOIN Articles a ON a.IssueID = i.IssueID WHERE " + FILTERS;

			return this.CreateQuery(sql, "a.ArticleID", articleIDList, "i.CoverDate, a.IssueID, a.ArticleID", authorID, categoryID, year, issueID, null, firstYear, lastYear);
		}
		#endregion
	}

	/// <summary>
	/// Reads the authors of the articles.
	/// </summary>
	public class AuthorsTableAdapter : QueryTableAdapter
	{
		#region Public methods

		/// <summary>
		/// Keeps the query of the authors whose name contains the search text and who wrote an article that matches every
		/// other argument that is not -1 or null; authorIDList is the set of author ids to keep.
		/// </summary>
		public bool BuildQuery(long categoryID, long year, long issueID, string searchText, long firstYear, long lastYear, long[] authorIDList)
		{
			// The author filter is passed as -1 because authors are what is listed. The name match
			// is a "contains" match.
			string sql = "SELECT AuthorID, Author FROM Authors WHERE (@Text IS NULL OR Author LIKE '%' || @Text || '%') AND AuthorID IN (SELECT aa.AuthorID"
				+ " FROM ArticleAuthors aa JOIN Articles a ON a.ArticleID = aa.ArticleID JOIN Issues i ON i.IssueID = a.IssueID WHERE " + FILTERS + ")";

			return this.KeepQuery(this.CreateQuery(sql, "AuthorID", authorIDList, "Author", -1, categoryID, year, issueID, searchText, firstYear, lastYear));
		}
		#endregion
	}

	/// <summary>
	/// Reads the categories of the articles.
	/// </summary>
	public class CategoriesTableAdapter : QueryTableAdapter
	{
		#region Public methods

		/// <summary>Returns every category of an article.</summary>
		public WeltalixDataSet.CategoriesDataTable GetData()
		{
			WeltalixDataSet.CategoriesDataTable table = new WeltalixDataSet.CategoriesDataTable();

			this.Fill(table, this.CreateCategoriesQuery(-1, -1, -1, null, -1, -1, null));

			return table;
		}

		/// <summary>
		/// Keeps the query of the categories whose name contains the search text and that hold an article that matches every
		/// other argument that is not -1 or null; categoryIDList is the set of category ids to keep.
		/// </summary>
		public bool BuildQuery(long authorID, long year, long issueID, string searchText, long firstYear, long lastYear, long[] categoryIDList)
		{
			return this.KeepQuery(this.CreateCategoriesQuery(authorID, year, issueID, searchText, firstYear, lastYear, categoryIDList));
		}
		#endregion

		#region Private methods

		private SqliteCommand CreateCategoriesQuery(long authorID, long year, long issueID, string searchText, long firstYear, long lastYear, long[] categoryIDList)
		{
			// EXISTS keeps each category once, however many articles hold it.
			string sql = "SELECT c.CategoryID, c.Category FROM Categories c WHERE (@Text IS NULL OR c.Category LIKE '%' || @Text || '%') AND EXISTS (SELECT 1"
				+ " FROM Articles a JOIN Issues i ON i.IssueID = a.IssueID WHERE c.CategoryID IN (a.Category0ID, a.Category1ID, a.Category2ID) AND " + FILTERS + ")";

			return this.CreateQuery(sql, "c.CategoryID", categoryIDList, "c.Category", authorID, -1, year, issueID, searchText, firstYear, lastYear);
		}
		#endregion
	}

	/// <summary>
	/// Reads the years of the issues, newest first.
	/// </summary>
	public class YearsTableAdapter : QueryTableAdapter
	{
		#region Public methods

		/// <summary>Returns every year of an issue, newest first.</summary>
		public WeltalixDataSet.YearsDataTable GetData()
		{
			WeltalixDataSet.YearsDataTable table = new WeltalixDataSet.YearsDataTable();

			this.Fill(table, this.CreateYearsQuery(-1, -1, -1, null, -1, -1, null));

			return table;
		}

		/// <summary>
		/// Keeps the query of the years, newest first, that contain the search text and hold an issue that matches every other
		/// argument that is not -1 or null; yearList is the set of years to keep.
		/// </summary>
		public bool BuildQuery(long authorID, long categoryID, long issueID, string searchText, long firstYear, long lastYear, long[] yearList)
		{
			return this.KeepQuery(this.CreateYearsQuery(authorID, categoryID, issueID, searchText, firstYear, lastYear, yearList));
		}
		#endregion

		#region Private methods

		private SqliteCommand CreateYearsQuery(long authorID, long categoryID, long issueID, string searchText, long firstYear, long lastYear, long[] yearList)
		{
			// LIKE compares the year's text, so a search text of "9" keeps every year with a 9 in
			// it.
			string sql = "SELECT DISTINCT i.Year FROM Issues i LEFT JOIN Articles a ON a.IssueID = i.IssueID WHERE (@Text IS NULL OR i.Year LIKE '%' || @Text || '%') AND " + FILTERS;

			// The year filter is passed as -1 because years are what is listed.
			return this.CreateQuery(sql, "i.Year", yearList, "i.Year DESC", authorID, categoryID, -1, issueID, searchText, firstYear, lastYear);
		}
		#endregion
	}
}
