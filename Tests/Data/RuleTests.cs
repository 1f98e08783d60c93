/*
 * Checks formatting rules that work on single rows without the database: article page lists, issue
 * titles built from cover dates, and cover file names derived from issue numbers.
 */
using System;
using System.IO;
using WellaVia.Console;
using Xunit;

namespace WellaVia.Tests.Data
{
	[Collection("Archive")]
	public class RuleTests
	{
		[Theory]
		[InlineData(" 2-3, c4 ", "2-3|C4", "c4 ", true)]
		[InlineData("7", "7", "8", false)]
		[InlineData(null, null, "1", false)]
		public void ArticlePagesAreUpperCaseNamesWithoutSpaces(string pages, string expected, string pageNumber, bool isArticlePage)
		{
			// NewRow gives a detached row, so only the columns set below hold values. Title is
			// never set and shows as "[Untitled]".
			WeltalixDataSet.ArticlesRow articlesRow = (WeltalixDataSet.ArticlesRow)new WeltalixDataSet.ArticlesDataTable().NewRow();

			articlesRow["ArticleID"] = 10L;
			articlesRow["IssueID"] = 1L;
			// Pages are split at commas, trimmed and upper-cased, so " 2-3, c4 " gives "2-3" and
			// "C4". The page lookup normalizes "c4 " the same way. Null Pages gives no array, and
			// no page matches.
			articlesRow["Pages"] = (pages == null) ? (object)DBNull.Value : pages;
			ArticleManager articleManager = new ArticleManager(articlesRow);

			Assert.Equal(expected, (articleManager.PageNumberArray == null) ? null : String.Join("|", articleManager.PageNumberArray));
			Assert.Equal(isArticlePage, articleManager.IsArticlePageNumber(pageNumber));
			Assert.Equal("[Untitled]", articleManager.Title);
		}

		/// <summary>
		/// A valid yyyy-MM-dd date shows as "Jan 1, 1953", and a two-date range puts each date on
		/// its own line. Text that is not a date, including month 13, is shown unchanged.
		/// </summary>
		[Theory]
		[InlineData("101", "1953-01-01", "Issue 101\r\nJan 1, 1953")]
		[InlineData("5/6", "1954-05-01/1954-06-01", "Issue 5/6\r\nMay 1, 1954\r\nJun 1, 1954")]
		[InlineData("7", "Spring 1953", "Issue 7\r\nSpring 1953")]
		[InlineData("8", "1953-13-01", "Issue 8\r\n1953-13-01")]
		public void IssueTitlesShowEachCoverDate(string issueNumber, string coverDate, string expected)
		{
			WeltalixDataSet.IssuesRow issuesRow = (WeltalixDataSet.IssuesRow)new WeltalixDataSet.IssuesDataTable().NewRow();

			issuesRow["IssueID"] = 3L;
			issuesRow["IssueNumber"] = issueNumber;
			issuesRow["IssueName"] = "PB0101.djvu";
			issuesRow["CoverDate"] = coverDate;
			IssueDescriptor issueDescriptor = Helpers.MakeIssueDescriptor(issuesRow);

			Assert.Equal(expected, issueDescriptor.Title);
			Assert.Equal(issueNumber, issueDescriptor.IssueNumber);
		}

		/// <summary>
		/// Each number is zero-padded to four digits, and "5/6" joins its two numbers with an
		/// underscore. Any part that is not a number gives null.
		/// </summary>
		[Theory]
		[InlineData("101", "PB0101_cover_800.jpg")]
		[InlineData("5/6", "PB0005_0006_cover_800.jpg")]
		[InlineData("5/x", null)]
		[InlineData("abc", null)]
		public void CoverFilesAreNamedAfterTheIssueNumber(string issueNumber, string expected)
		{
			Assert.Equal((expected == null) ? null : Path.Combine(RuntimeInformation.CoversPath, expected), Helpers.CoverFileName(issueNumber));
		}
	}
}
