/*
 * Copies an article row into read-only values, using "[Untitled]" for an empty title and turning
 * the page text into an uppercase, space-free array of comma-separated entries.
 * IsArticlePageNumber checks whether a trimmed, uppercased page number equals one of those
 * entries, and OpenIssueEventArgs carries an issue ID.
 */
using System;
using System.Xml.XPath;
using WellaVia.Core;

namespace WellaVia.Console
{
	public class ArticleManager
	{
		private long issueID;
		private long articleID;
		private string title;
		private string[] pageNumberArray;

		public ArticleManager(WeltalixDataSet.ArticlesRow articlesRow)
		{
			this.issueID = articlesRow.IssueID;
			this.articleID = articlesRow.ArticleID;

			if (Utility.IsEmpty(articlesRow.Title))
				this.title = "[Untitled]";
			else
				this.title = articlesRow.Title;

			// When Pages is null the array stays null, so IsArticlePageNumber returns false for
			// every page.
			if (!articlesRow.IsPagesNull())
			{
				string pagesText = articlesRow.Pages.Trim().ToUpper();

				while (pagesText.Contains(" "))
					pagesText = pagesText.Replace(" ", String.Empty);

				// For example, " 12, 14a" becomes "12,14A" and then {"12", "14A"}.
				if (!pagesText.Contains(","))
					this.pageNumberArray = new string[] {pagesText};
				else
					this.pageNumberArray = pagesText.Split(',');
			}
		}

		public long IssueID
		{
			get { return this.issueID; }
		}

		public long ArticleID
		{
			get { return this.articleID; }
		}

		public string Title
		{
			get { return this.title; }
		}

		public string[] PageNumberArray
		{
			get { return this.pageNumberArray; }
		}

		public bool IsArticlePageNumber(string pageNumber)
		{
			if (this.pageNumberArray == null || this.pageNumberArray.Length == 0)
				return false;

			// Entries are matched only by exact string equality, so an entry such as "3-5" matches
			// only "3-5".
			pageNumber = pageNumber.Trim().ToUpper();

			foreach (string number in this.pageNumberArray)
				if (number == pageNumber)
					return true;

			return false;
		}
	}

	public class OpenIssueEventArgs : EventArgs
	{
		private long issueID;

		public OpenIssueEventArgs(long issueID)
		{
			this.issueID = issueID;
		}

		public long IssueID
		{
			get { return this.issueID; }
		}
	}
}
