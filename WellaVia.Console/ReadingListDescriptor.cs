/*
 * Holds a reading list's numeric ID, fixed at construction, together with a title that can be
 * changed later.
 */
using System;
using WellaVia.Core;

namespace WellaVia.Console
{
	public class ReadingListDescriptor
	{
		#region Constructors

		public ReadingListDescriptor(long readingListID, string title)
		{
			this.readingListID	= readingListID;
			this.title			= title;
		}
		#endregion

		#region Public properties

		public long ReadingListID
		{
			get { return readingListID; }
		}

		public string Title
		{
			get { return title; }
			set { title = value; }
		}
		#endregion

		#region Private data members

		private long	readingListID;
		private string	title;
		#endregion
	}
}
