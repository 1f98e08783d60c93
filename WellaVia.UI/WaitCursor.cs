using System;
using System.Windows.Forms;

namespace WellaVia.UI
{
	/// <summary>
	/// Shows the wait cursor until the object is disposed: use it in a using block.
	/// </summary>
	public class WaitCursor : IDisposable
	{
		/// <summary>
		/// Shows the wait cursor.
		/// </summary>
		public WaitCursor()
		{
			// Saved first so that Dispose restores it and nested blocks unwind in order.
			this.previousCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
		}

		/// <summary>
		/// Shows the cursor that was shown before.
		/// </summary>
		public void Dispose()
		{
			Cursor.Current = this.previousCursor;
		}

		private Cursor previousCursor;
	}
}
