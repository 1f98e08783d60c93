/*
 * Takes reading lists through their whole life with ReadingListManagerComponent on the shared
 * fixture. Their database lives under LocalApplicationData, which the fixture redirects into its
 * temporary folder, and the file is checked after the manager is disposed.
 */
using System;
using System.IO;
using WellaVia.Console;
using Xunit;

namespace WellaVia.Tests.Data
{
	[Collection("Archive")]
	public class ReadingListTests
	{
		[Fact]
		public void ListsAreCreatedRenamedFilledEmptiedAndDeleted()
		{
			using (ReadingListManagerComponent manager = new ReadingListManagerComponent())
			{
				long first = manager.CreateReadingList();
				long second = manager.CreateReadingList();

				// New lists take a default title, numbered from 2 once that title is taken.
				Assert.Equal("New Reading List|New Reading List 2", Titles(manager));
				Assert.True(manager.RenameReadingList(second, "Space"));
				// Renaming a list to its own title succeeds.
				Assert.True(manager.RenameReadingList(second, "Space"));
				// "space" collides with "Space" when case is ignored, so it becomes "space 2".
				// Lists stay in creation order, not title order.
				Assert.True(manager.RenameReadingList(first, "space"));
				Assert.Equal("space 2|Space", Titles(manager));
				Assert.True(manager.AddArticleToReadingList(first, 10));
				Assert.True(manager.AddArticleToReadingList(first, 12));
				Assert.True(manager.AddArticleToReadingList(second, 13));
				Assert.True(manager.RemoveArticleFromReadingList(first, 10));
				// The entry is already gone, so a second removal returns false.
				Assert.False(manager.RemoveArticleFromReadingList(first, 10));
				Assert.Equal(12, manager.GetReadingListEntries(first)[0].ArticleID);
				Assert.Single(manager.GetReadingListEntries(first));

				Assert.True(manager.DeleteReadingList(first));
				Assert.Equal("Space", Titles(manager));
				// A deleted list's entries read as null, not as an empty array.
				Assert.Null(manager.GetReadingListEntries(first));
				Assert.Equal(13, manager.GetReadingListEntries(second)[0].ArticleID);
			}

			Assert.True(File.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Weltalix/Elvivia/ReadingList.db")));
		}

		private static string Titles(ReadingListManagerComponent manager)
		{
			ReadingListDescriptor[] readingLists = manager.GetReadingLists();
			string[] titles = new string[readingLists.Length];

			for (int i = 0; i < titles.Length; i++)
			{
				titles[i] = readingLists[i].Title;
			}

			return String.Join("|", titles);
		}
	}
}
