using System;
using System.Collections.Generic;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Index;
using Lucene.Net.QueryParsers.Classic;
using Lucene.Net.Search;
using Lucene.Net.Store;
using Lucene.Net.Util;

namespace WellaVia.Console
{
	/// <summary>
	/// Full-text search of the articles in the Lucene index in RuntimeInformation.IndexPath (Lucene.Net 4.8).
	/// The index holds one document per article, with two fields:
	/// "ArticleID", the article's id as a stored, not analysed string (StringField, Field.Store.YES);
	/// "Text", the article's title, byline and text, analysed by StandardAnalyzer(LuceneVersion.LUCENE_48) (TextField; need not be stored).
	/// </summary>
	public class FullTextSearch
	{
		#region Public methods

		/// <summary>
		/// Builds the query of the basic search: every word of the text (the classic query syntax is understood).
		/// </summary>
		/// <returns>False when the text makes no valid query.</returns>
		public bool BuildBasicQuery(string text)
		{
			this.query = Parse(text, Operator.AND);

			return this.query != null;
		}

		/// <summary>
		/// Builds the query of the advanced search: all the words, the exact phrase, any of the words and none of the words
		/// (each may be empty, but not all of the first three).
		/// </summary>
		/// <returns>False when the texts make no valid query.</returns>
		public bool BuildAdvancedQuery(string allWords, string exactPhrase, string anyWords, string withoutWords)
		{
			BooleanQuery query = new BooleanQuery();
			// At least one positive part is required, because a query holding only MUST_NOT
			// clauses matches nothing.
			bool valid = !IsBlank(allWords) || !IsBlank(exactPhrase) || !IsBlank(anyWords);

			// && stops at the first invalid part, and the half-built query is then discarded.
			valid = valid && Add(query, allWords, Operator.AND, Occur.MUST);
			valid = valid && Add(query, IsBlank(exactPhrase) ? null : "\"" + exactPhrase + "\"", Operator.AND, Occur.MUST);
			// Parsed with OR and added as MUST, so at least one of these words has to match.
			valid = valid && Add(query, anyWords, Operator.OR, Occur.MUST);
			// Parsed with OR and added as MUST_NOT, so any one of these words excludes an article.
			valid = valid && Add(query, withoutWords, Operator.OR, Occur.MUST_NOT);

			this.query = valid ? query : null;

			return valid;
		}

		/// <summary>
		/// Runs the last query built.
		/// </summary>
		/// <returns>One result per article, scored from 0 to 1 and sorted, or null when nothing is found.</returns>
		public FullTextResult[] ExecuteQuery()
		{
			if (this.query == null)
			{
				return null;
			}

			using (Directory directory = FSDirectory.Open(RuntimeInformation.IndexPath))
			{
				if (!DirectoryReader.IndexExists(directory))
				{
					return null;
				}

				using (DirectoryReader reader = DirectoryReader.Open(directory))
				{
					IndexSearcher searcher = new IndexSearcher(reader);
					// Asks for every document so that no article's hits are cut off. The minimum
					// of 1 covers an empty index, where MaxDoc is 0.
					TopDocs topDocs = searcher.Search(this.query, Math.Max(1, reader.MaxDoc));
					Dictionary<long, FullTextResult> results = new Dictionary<long, FullTextResult>();

					foreach (ScoreDoc scoreDoc in topDocs.ScoreDocs)
					{
						// Several documents may share one ArticleID; results are keyed by it so
						// each article appears once.
						long articleID = long.Parse(searcher.Doc(scoreDoc.Doc).Get("ArticleID"));

						// The hits come best first: an article's first hit is its best.
						if (!results.ContainsKey(articleID))
						{
							// Scores are scaled by the best hit. For example, 2.4 with a best of
							// 3.0 gives 0.8, and the best article gets 1.
							results.Add(articleID, new FullTextResult(articleID, scoreDoc.Score / topDocs.MaxScore));
						}
					}

					if (results.Count == 0)
					{
						return null;
					}

					FullTextResult[] fullTextResults = new FullTextResult[results.Count];

					results.Values.CopyTo(fullTextResults, 0);
					// The order is the one FullTextResult's comparison defines.
					Array.Sort(fullTextResults);

					return fullTextResults;
				}
			}
		}
		#endregion

		#region Private methods

		private static bool IsBlank(string text)
		{
			return text == null || text.Trim().Length == 0;
		}

		/// <summary>
		/// Parses a text in the "Text" field.
		/// </summary>
		/// <returns>Null when the text does not parse or has no word to search (blank, or only stop words).</returns>
		private static Query Parse(string text, Operator defaultOperator)
		{
			QueryParser queryParser = new QueryParser(LuceneVersion.LUCENE_48, "Text", new StandardAnalyzer(LuceneVersion.LUCENE_48));
			Query query;

			if (IsBlank(text))
			{
				return null;
			}

			queryParser.DefaultOperator = defaultOperator;

			try
			{
				query = queryParser.Parse(text);
			}
			catch (ParseException)
			{
				return null;
			}

			// Stop words are dropped by StandardAnalyzer, so a text made only of them parses to a
			// BooleanQuery with no clauses.
			if (query is BooleanQuery && ((BooleanQuery)query).Clauses.Count == 0)
			{
				return null;
			}

			return query;
		}

		/// <summary>
		/// Adds a text's query to a query; a blank text adds nothing.
		/// </summary>
		/// <returns>False when the text is not blank and makes no valid query.</returns>
		private static bool Add(BooleanQuery query, string text, Operator defaultOperator, Occur occur)
		{
			Query textQuery = Parse(text, defaultOperator);

			if (textQuery != null)
			{
				query.Add(textQuery, occur);
			}

			return textQuery != null || IsBlank(text);
		}
		#endregion

		#region Private data members

		private Query query;
		#endregion
	}
}
