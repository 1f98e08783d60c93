/*
 * Checks the archive table adapters against the fixture's sample rows. Each theory builds a
 * filtered query, runs it into a fresh typed data set and compares one column, comma separated,
 * with the expected IDs. In each theory -1 and null mean "no filter", so the first row lists the
 * whole table and every other row shows what one filter, or a pair of them, removes. The last test
 * uses the fixed Fill and GetData queries instead of BuildQuery.
 */
using System;
using WellaVia.Console;
using WellaVia.Console.WeltalixDataSetTableAdapters;
using Xunit;

namespace WellaVia.Tests.Data
{
	[Collection("Archive")]
	public class ArchiveAdapterTests
	{
		/// <summary>
		/// Expected IDs come from SAMPLE. Author 1 wrote articles 10 and 12. Category 1 is the
		/// first category of 12 and the second of 11, so either slot matches. 1953 covers issues 1
		/// and 2, which hold 10, 11 and 12. The range 1954 to 1955 gives only 13, because issue 4
		/// has no articles. The IDs {13, 11} come back ascending. Author 2 with category 2 gives
		/// nothing, because both filters must hold on the same article.
		/// </summary>
		[Theory]
		[InlineData(-1, -1, -1, -1, -1, -1, null, "10,11,12,13")]
		[InlineData(1, -1, -1, -1, -1, -1, null, "10,12")]
		[InlineData(-1, 1, -1, -1, -1, -1, null, "11,12")]
		[InlineData(-1, -1, 1953, -1, -1, -1, null, "10,11,12")]
		[InlineData(-1, -1, -1, 3, -1, -1, null, "13")]
		[InlineData(-1, -1, -1, -1, 1954, 1955, null, "13")]
		[InlineData(-1, -1, -1, -1, -1, -1, new long[] { 13, 11 }, "11,13")]
		[InlineData(2, 2, -1, -1, -1, -1, null, "")]
		public void ArticlesMatchEveryFilter(long authorID, long categoryID, long year, long issueID, long firstYear, long lastYear, long[] articleIDs, string expected)
		{
			WeltalixDataSet dataSet = new WeltalixDataSet();
			ArticlesTableAdapter adapter = ArchiveFixture.Adapter<ArticlesTableAdapter>();

			Assert.True(adapter.BuildQuery(authorID, categoryID, year, issueID, firstYear, lastYear, articleIDs));
			adapter.ExecuteQuery(dataSet.Articles);

			Assert.Equal(expected, ArchiveFixture.Column(dataSet.Articles, "ArticleID"));
		}

		/// <summary>
		/// Issue 4 has no articles, yet it is listed when no article filter applies, as the range
		/// 1954 to 1955 giving "3,4" shows. Search text only counts together with a column:
		/// "Spring" with None keeps all four issues, while "102" on IssueNumber keeps issue 2. The
		/// CoverDate text, with % on both sides, finds issue 3 by the second date of its range.
		/// Authors 2 and categories 2 both have articles in issue 1, yet they give nothing, so the
		/// two must meet on one article.
		/// </summary>
		[Theory]
		[InlineData(-1, -1, -1, null, IssueSearchColumn.None, -1, -1, null, "1,2,3,4")]
		[InlineData(1, -1, -1, null, IssueSearchColumn.None, -1, -1, null, "1,2")]
		[InlineData(-1, 3, -1, null, IssueSearchColumn.None, -1, -1, null, "1")]
		[InlineData(-1, -1, 1953, null, IssueSearchColumn.None, -1, -1, null, "1,2")]
		[InlineData(-1, -1, -1, "%1954-06-01%", IssueSearchColumn.CoverDate, -1, -1, null, "3")]
		[InlineData(-1, -1, -1, "102", IssueSearchColumn.IssueNumber, -1, -1, null, "2")]
		[InlineData(-1, -1, -1, "Spring", IssueSearchColumn.None, -1, -1, null, "1,2,3,4")]
		[InlineData(-1, -1, -1, null, IssueSearchColumn.None, 1954, 1955, null, "3,4")]
		[InlineData(-1, -1, -1, null, IssueSearchColumn.None, -1, -1, new long[] { 4, 2 }, "2,4")]
		[InlineData(2, 2, -1, null, IssueSearchColumn.None, -1, -1, null, "")]
		public void IssuesMatchEveryFilter(long authorID, long categoryID, long year, string searchText, IssueSearchColumn column, long firstYear, long lastYear, long[] issueIDs, string expected)
		{
			WeltalixDataSet dataSet = new WeltalixDataSet();
			IssuesTableAdapter adapter = ArchiveFixture.Adapter<IssuesTableAdapter>();

			Assert.True(adapter.BuildQuery(authorID, categoryID, year, searchText, column, firstYear, lastYear, issueIDs));
			adapter.ExecuteQuery(dataSet.Issues);

			Assert.Equal(expected, ArchiveFixture.Column(dataSet.Issues, "IssueID"));
		}

		/// <summary>
		/// Category 3 holds only article 11, which is by author 2. 1954 holds only article 13,
		/// which has no authors, so the list is empty. Issue 2's only article, 12, has both
		/// authors. "DOE" finds "Doe, Jane", so the text match ignores case.
		/// </summary>
		[Theory]
		[InlineData(-1, -1, -1, null, -1, -1, null, "1,2")]
		[InlineData(3, -1, -1, null, -1, -1, null, "2")]
		[InlineData(-1, 1954, -1, null, -1, -1, null, "")]
		[InlineData(-1, -1, 2, null, -1, -1, null, "1,2")]
		[InlineData(-1, -1, -1, "DOE", -1, -1, null, "1")]
		[InlineData(-1, -1, -1, null, 1953, 1953, null, "1,2")]
		[InlineData(-1, -1, -1, null, -1, -1, new long[] { 2 }, "2")]
		public void AuthorsMatchEveryFilter(long categoryID, long year, long issueID, string searchText, long firstYear, long lastYear, long[] authorIDs, string expected)
		{
			WeltalixDataSet dataSet = new WeltalixDataSet();
			AuthorsTableAdapter adapter = ArchiveFixture.Adapter<AuthorsTableAdapter>();

			Assert.True(adapter.BuildQuery(categoryID, year, issueID, searchText, firstYear, lastYear, authorIDs));
			adapter.ExecuteQuery(dataSet.Authors);

			Assert.Equal(expected, ArchiveFixture.Column(dataSet.Authors, "AuthorID"));
		}

		/// <summary>
		/// Categories are listed by name (Fiction, Humor, Science are 1, 3, 2), not by ID. Author
		/// 1's articles 10 and 12 carry categories 2 and 1. 1955 has no articles and therefore no
		/// categories. "sci" finds Science whatever the case.
		/// </summary>
		[Theory]
		[InlineData(-1, -1, -1, null, -1, -1, null, "1,3,2")]
		[InlineData(1, -1, -1, null, -1, -1, null, "1,2")]
		[InlineData(-1, 1954, -1, null, -1, -1, null, "2")]
		[InlineData(-1, -1, 1, null, -1, -1, null, "1,3,2")]
		[InlineData(-1, -1, -1, "sci", -1, -1, null, "2")]
		[InlineData(-1, -1, -1, null, 1955, 1955, null, "")]
		[InlineData(-1, -1, -1, null, -1, -1, new long[] { 3 }, "3")]
		public void CategoriesMatchEveryFilter(long authorID, long year, long issueID, string searchText, long firstYear, long lastYear, long[] categoryIDs, string expected)
		{
			WeltalixDataSet dataSet = new WeltalixDataSet();
			CategoriesTableAdapter adapter = ArchiveFixture.Adapter<CategoriesTableAdapter>();

			Assert.True(adapter.BuildQuery(authorID, year, issueID, searchText, firstYear, lastYear, categoryIDs));
			adapter.ExecuteQuery(dataSet.Categories);

			Assert.Equal(expected, ArchiveFixture.Column(dataSet.Categories, "CategoryID"));
		}

		/// <summary>
		/// Years include 1955 although its issue has no articles. Author 2's articles 11 and 12 are
		/// both in 1953 issues. Category 2 is on articles 10 (1953) and 13 (1954). "54" matches
		/// 1954 as text.
		/// </summary>
		[Theory]
		[InlineData(-1, -1, -1, null, -1, -1, null, "1955,1954,1953")]
		[InlineData(2, -1, -1, null, -1, -1, null, "1953")]
		[InlineData(-1, 2, -1, null, -1, -1, null, "1954,1953")]
		[InlineData(-1, -1, 3, null, -1, -1, null, "1954")]
		[InlineData(-1, -1, -1, "54", -1, -1, null, "1954")]
		[InlineData(-1, -1, -1, null, 1954, 1955, null, "1955,1954")]
		[InlineData(-1, -1, -1, null, -1, -1, new long[] { 1953 }, "1953")]
		public void YearsMatchEveryFilterNewestFirst(long authorID, long categoryID, long issueID, string searchText, long firstYear, long lastYear, long[] years, string expected)
		{
			WeltalixDataSet dataSet = new WeltalixDataSet();
			YearsTableAdapter adapter = ArchiveFixture.Adapter<YearsTableAdapter>();

			Assert.True(adapter.BuildQuery(authorID, categoryID, issueID, searchText, firstYear, lastYear, years));
			adapter.ExecuteQuery(dataSet.Years);

			Assert.Equal(expected, ArchiveFixture.Column(dataSet.Years, "Year"));
		}

		[Fact]
		public void FillsReadOneIssueItsArticlesAndEveryYearAndCategory()
		{
			WeltalixDataSet dataSet = new WeltalixDataSet();
			IssuesTableAdapter issuesTableAdapter = ArchiveFixture.Adapter<IssuesTableAdapter>();
			ArticlesTableAdapter articlesTableAdapter = ArchiveFixture.Adapter<ArticlesTableAdapter>();

			// The issue is found by its number text "5/6". CoverDate keeps the raw range string,
			// while Year is a separate column.
			issuesTableAdapter.FillByIssueNumber(dataSet.Issues, "5/6");
			Assert.Equal(1, dataSet.Issues.Count);
			Assert.Equal(3, dataSet.Issues[0].IssueID);
			Assert.Equal("1954-05-01/1954-06-01", dataSet.Issues[0].CoverDate);
			Assert.Equal(1954, dataSet.Issues[0].Year);

			// Issues[0] is issue 1 afterwards, so this fill replaced the row the previous fill
			// left rather than appending to it. GetDataByIssueID returns its own table.
			issuesTableAdapter.FillByIssueID(dataSet.Issues, 1);
			Assert.Equal("101 PB0101.djvu 6 C1,1,2,3-4,5,C4", String.Join(" ", dataSet.Issues[0].IssueNumber, dataSet.Issues[0].IssueName, dataSet.Issues[0].NumberOfPages, dataSet.Issues[0].PageMap));
			Assert.Equal(1, issuesTableAdapter.GetDataByIssueID(2).Count);

			// Article rows carry their issue's IssueNumber and CoverDate. The range
			// "1954-05-01/1954-06-01" becomes the DateTime of its first date.
			articlesTableAdapter.FillByIssueID(dataSet.Articles, 3);
			WeltalixDataSet.ArticlesRow articlesRow = dataSet.Articles[0];
			Assert.Equal("13 5/6 Ocean Depths", String.Join(" ", articlesRow.ArticleID, articlesRow.IssueNumber, articlesRow.Title));
			Assert.Equal(new DateTime(1954, 5, 1), articlesRow.CoverDate);
			// Article 13's byline, pages and second category are NULL in SAMPLE, and the typed row
			// reports each through its Is...Null check.
			Assert.True(articlesRow.IsBylineNull() && articlesRow.IsPagesNull() && articlesRow.IsCategory1IDNull() && !articlesRow.IsCategory0IDNull());

			// Unfiltered GetData lists years newest first and categories by name.
			Assert.Equal("1955,1954,1953", ArchiveFixture.Column(ArchiveFixture.Adapter<YearsTableAdapter>().GetData(), "Year"));
			Assert.Equal("Fiction,Humor,Science", ArchiveFixture.Column(ArchiveFixture.Adapter<CategoriesTableAdapter>().GetData(), "Category"));
		}
	}
}
