/*
 * Runs the console program's entry point with the NoCheckForUpdates argument while the install's
 * Database folder is moved aside, and expects one message and exit code 1.
 */
using System;
using System.IO;
using System.Windows.Forms;
using WellaVia.Console;
using WellaVia.Tests.Shelf;
using Xunit;

namespace WellaVia.Tests.Start
{
	/// <summary>
	/// WellaVia.Console.exe's Main, as start.sh runs it, over the test archive (Tests/Data/ArchiveFixture.cs).
	/// </summary>
	[Collection("Archive")]
	public class StartTests
	{
		[Fact]
		public void AStartThatFailsSaysWhyAndExitsWithAFailureCode()
		{
			string database = Path.Combine(RuntimeInformation.InstallDirectory, "Database");
			Directory.Move(database, database + ".away");
			try
			{
				string messages = ShelfTests.Answer(delegate { typeof(MainForm).Assembly.EntryPoint.Invoke(null, new object[] { new string[] { "NoCheckForUpdates" } }); }, 100);

				Assert.Equal("Unable to open the database file", messages);
				Assert.Equal(1, Environment.ExitCode);
			}
			finally
			{
				// ExitCode belongs to the whole process, so it is reset to keep later tests in the
				// run from seeing the failure.
				Environment.ExitCode = 0;
				Directory.Move(database + ".away", database);
			}
		}
	}
}
