/*
 * Pairs an article ID with a settable score and an optional articles row, which stays null until
 * assigned; sorting puts the highest scores first.
 */
using System;
using WellaVia.Core;

namespace WellaVia.Console
{
	public class FullTextResult: System.IComparable
	{
		private long articleID;
		private double score;
		private WeltalixDataSet.ArticlesRow articlesRow;

		public FullTextResult(long articleID, double score)
		{
			this.articleID = articleID;
			this.score = score;
		}
		
		public long ArticleID
		{
			get
			{
				return articleID;
			}
		}
		
		public double Score
		{
			get
			{
				return score;
			}
			set
			{
				score = value;
			}
		}
		
		public WeltalixDataSet.ArticlesRow ArticlesRow
		{
			get
			{
				return articlesRow;
			}
			set
			{
				articlesRow = value;
			}
		}
		
		#region IComparable methods
		public int CompareTo(Object obj)
		{
			FullTextResult fullTextResult = obj as FullTextResult;
			
			// Null or any other type throws InvalidCastException instead of being compared.
			if (fullTextResult == null)
			{
				throw new InvalidCastException();
			}
			// Equal scores fall back to article ID, also negated: IDs 12 and 7 with equal scores
			// sort 12 first.
			if (score == fullTextResult.score)
			{
				return articleID.CompareTo(fullTextResult.articleID) * -1;
			}
			// Negating flips the ascending order of double comparison, so a 0.9 score sorts before
			// 0.5.
			return score.CompareTo(fullTextResult.score) * -1;
		}
		#endregion
	}
}
