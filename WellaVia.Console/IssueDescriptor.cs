namespace WellaVia.Console
{
	/// <summary>
	/// An issue as the shelf and the viewer show it: its id, number and display title.
	/// </summary>
	public class IssueDescriptor
	{
		#region Constructors

		/// <summary>
		/// Values are stored exactly as given and never change; a null number or title is returned
		/// as null.
		/// </summary>
		public IssueDescriptor(long issueID, string issueNumber, string title)
		{
			this.issueID		= issueID;
			this.issueNumber	= issueNumber;
			this.title			= title;
		}
		#endregion

		#region Public properties

		public long IssueID
		{
			get { return issueID; }
		}

		public string IssueNumber
		{
			get { return issueNumber; }
		}

		public string Title
		{
			get { return title; }
		}
		#endregion

		#region Private data members

		private long	issueID;
		private string	issueNumber;
		private string	title;
		#endregion
	}
}
