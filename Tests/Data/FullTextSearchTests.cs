/*
 * Runs FullTextSearch against the Lucene index built by the Archive collection's fixture. A query
 * is built from user text, and ExecuteQuery returns scored hits whose article IDs are sorted and
 * compared with INDEX. When the build fails, ExecuteQuery has nothing to run and returns null.
 */
using System;
using System.Collections.Generic;
using WellaVia.Console;
using Xunit;

namespace WellaVia.Tests.Data
{
	[Collection("Archive")]
	public class FullTextSearchTests
	{
		/// <summary>
		/// Every word must appear, whatever its case: "jane doe" leaves out 11, which has neither
		/// word.
		/// </summary>
		[Theory]
		[InlineData("moon", "10,13")]
		[InlineData("Moon rockets", "10")]
		[InlineData("jane doe", "10,12")]
		[InlineData("zebra", "")]
		public void BasicSearchFindsArticlesWithEveryWord(string text, string expected)
		{
			FullTextSearch fullTextSearch = new FullTextSearch();

			Assert.True(fullTextSearch.BuildBasicQuery(text));
			Assert.Equal(expected, ArticleIDs(fullTextSearch.ExecuteQuery()));
		}

		/// <summary>
		/// "roe richard" finds nothing although both words occur, so the exact phrase keeps word
		/// order. The last row needs all four parts to hold at once, which leaves only 12.
		/// </summary>
		[Theory]
		[InlineData("jane richard", null, null, null, "12")]
		[InlineData(null, "richard roe", null, null, "11,12")]
		[InlineData(null, "roe richard", null, null, "")]
		[InlineData(null, null, "clown submarine", null, "11,13")]
		[InlineData("moon", null, null, "rockets", "13")]
		[InlineData("doe", "distant star", "flowers rockets", "clown", "12")]
		public void AdvancedSearchCombinesAllPhraseAnyAndWithout(string allWords, string exactPhrase, string anyWords, string withoutWords, string expected)
		{
			FullTextSearch fullTextSearch = new FullTextSearch();

			Assert.True(fullTextSearch.BuildAdvancedQuery(allWords, exactPhrase, anyWords, withoutWords));
			Assert.Equal(expected, ArticleIDs(fullTextSearch.ExecuteQuery()));
		}

		[Fact]
		public void ResultsAreScoredFromZeroToOneBestFirst()
		{
			FullTextSearch fullTextSearch = new FullTextSearch();

			// Article 10 holds all three words and 13 only "moon", so 10 comes first with its
			// score scaled to exactly 1.
			fullTextSearch.BuildAdvancedQuery(null, null, "moon rockets atomic", null);
			FullTextResult[] results = fullTextSearch.ExecuteQuery();

			Assert.Equal(10, results[0].ArticleID);
			Assert.Equal(1.0, results[0].Score, 6);
			Assert.InRange(results[1].Score, 0.0, results[0].Score);
		}

		/// <summary>
		/// Each row fails for one reason: null or blank text, a dangling operator, an unclosed
		/// quote, a stop word the StandardAnalyzer drops, or nothing but excluded words. The last
		/// column is the same failure written in basic syntax.
		/// </summary>
		[Theory]
		[InlineData(null, null, null, null, null)]
		[InlineData("  ", "  ", "", "", "")]
		[InlineData("moon AND", null, null, null, "moon AND")]
		[InlineData(null, "moon \"rockets", null, null, "\"moon")]
		[InlineData("the", null, null, null, "the")]
		[InlineData(null, null, null, "moon", "-moon -")]
		public void InvalidTextsMakeNoQuery(string allWords, string exactPhrase, string anyWords, string withoutWords, string basicText)
		{
			FullTextSearch fullTextSearch = new FullTextSearch();

			Assert.False(fullTextSearch.BuildAdvancedQuery(allWords, exactPhrase, anyWords, withoutWords));
			Assert.False(fullTextSearch.BuildBasicQuery(basicText));
			Assert.Null(fullTextSearch.ExecuteQuery());
		}

		private static string ArticleIDs(FullTextResult[] results)
		{
			List<long> articleIDs = new List<long>();

			if (results != null)
			{
				foreach (FullTextResult result in results)
				{
					articleIDs.Add(result.ArticleID);
				}
			}

			// Sorting drops the score order, so only which articles were found is compared; null
			// results give "".
			articleIDs.Sort();

			return String.Join(",", articleIDs.ToArray());
		}
	}
}
