/*
 * Drives the real browse and search shelf inside a visible Form on the test thread, reaching its
 * private members by reflection, and checks what a user would see. Host installs itself as the
 * synchronization context, so BackgroundWorker completions run when the test pumps messages.
 * Answer pumps through modal dialogs and closes them with OK. The database and reading lists are
 * shared with the rest of the Archive collection, so the tests here restore or delete what they
 * change.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using WellaVia.Console;
using WellaVia.Tests.Data;
using WellaVia.UI;
using Xunit;

namespace WellaVia.Tests.Shelf
{
	/// <summary>
	/// The browse and search shelf as MainForm creates it, shown in a Form, over the test archive (Tests/Data/ArchiveFixture.cs).
	/// Its lists, fields and buttons are private: they are reached by reflection and driven as a user drives them.
	/// </summary>
	[Collection("Archive")]
	public class ShelfTests
	{
		/// <summary>
		/// A shown Form holding the shelf, and the test thread's synchronization context, posting to the Form, through which the
		/// search's BackgroundWorker completes. (Mono's WindowsFormsSynchronizationContext posts to one control of the process,
		/// made on the thread that touched the class first; each new control installs one unless AutoInstall is off.)
		/// </summary>
		private sealed class Host : SynchronizationContext, IDisposable
		{
			/// <summary>
			/// The shelf under test, placed on form.
			/// </summary>
			public readonly BrowseSearchShelfControl Shelf;
			/// <summary>
			/// Field initializers run before the constructor body, so this holds the context that
			/// was current before the Host installs itself.
			/// </summary>
			private readonly SynchronizationContext previous = SynchronizationContext.Current;
			private readonly bool autoInstall = WindowsFormsSynchronizationContext.AutoInstall;
			private readonly Form form;

			public Host()
			{
				// This must come before new Form(), because the first control created is the one
				// that would install its own context.
				WindowsFormsSynchronizationContext.AutoInstall = false;
				this.form = new Form();
				this.Shelf = new BrowseSearchShelfControl();
				this.Shelf.AllowResize = false;
				this.Shelf.BackColor = Color.FromArgb(244, 244, 244);
				this.Shelf.BrowseShelfMode = BrowseShelfMode.BrowseByCategory;
				this.Shelf.DisableMove = true;
				this.Shelf.Font = new Font("Tahoma", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
				this.Shelf.Bounds = new Rectangle(0, 0, 1000, 630);
				this.form.ClientSize = new Size(1000, 630);
				this.form.Controls.Add(this.Shelf);
				// Showing the form creates the window handles that BeginInvoke needs, and DoEvents
				// processes the messages that showing queued.
				this.form.Show();
				Application.DoEvents();
				// Set last, once the form can accept BeginInvoke calls.
				SynchronizationContext.SetSynchronizationContext(this);
			}

			public override void Post(SendOrPostCallback d, object state)
			{
				// The callback is queued on the form's message loop, so it runs only when this
				// thread pumps messages, through DoEvents or a modal dialog.
				this.form.BeginInvoke(d, state);
			}

			public override SynchronizationContext CreateCopy()
			{
				// Returning this instead of a new copy makes every captured context post to the
				// same form.
				return this;
			}

			public void Dispose()
			{
				// The form is disposed first, then the previous context and AutoInstall are put
				// back for the next test.
				this.form.Dispose();
				SynchronizationContext.SetSynchronizationContext(this.previous);
				WindowsFormsSynchronizationContext.AutoInstall = this.autoInstall;
			}
		}

		private static T Field<T>(object o, string name)
		{
			// Only fields declared by the object's runtime type are found, not private fields of
			// base classes. A wrong name gives null and a NullReferenceException here.
			return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
		}

		private static void Call(object o, string name, params object[] arguments)
		{
			// Protected members inherited from Control, such as OnKeyDown, are found too.
			// Exceptions thrown by the target come back wrapped in a TargetInvocationException.
			o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, arguments);
		}

		private static void Press(Control control, Keys key)
		{
			// Calls the control's key handling directly, so no key message and no focus are
			// needed.
			Call(control, "OnKeyDown", new KeyEventArgs(key));
		}

		/// <summary>
		/// Clicks a button widget of the shelf: its Click handler with the widget as sender.
		/// </summary>
		private static void Click(BrowseSearchShelfControl shelf, string widget)
		{
			// The widget is passed as sender, as its own Click event would pass it.
			Call(shelf, "bitmapButtonWidget" + widget + "_Click", Field<object>(shelf, "bitmapButtonWidget" + widget), EventArgs.Empty);
		}

		private static void Select(BrowseSearchShelfControl shelf, string listBox, int index)
		{
			// Setting SelectedIndex raises SelectedIndexChanged, which makes the shelf requery
			// just as a click would.
			Field<ListBox>(shelf, listBox).SelectedIndex = index;
		}

		private static string ArticleCount(BrowseSearchShelfControl shelf)
		{
			return Field<BitmapButtonWidget>(shelf, "bitmapButtonWidgetArticleCount").Label;
		}

		/// <summary>
		/// A column of a data-bound list's rows, "|" separated.
		/// </summary>
		private static string Column(BrowseSearchShelfControl shelf, string listBox, string column)
		{
			List<string> values = new List<string>();
			foreach (object item in Field<ListBox>(shelf, listBox).Items)
			{
				// The lists are bound to DataViews, so each item is a DataRowView.
				values.Add(((DataRowView)item)[column].ToString());
			}
			return String.Join("|", values.ToArray());
		}

		/// <summary>
		/// Runs an action, answering OK, every wait milliseconds, the MessageForms open; returns their messages, "|" separated.
		/// </summary>
		internal static string Answer(MethodInvoker action, int wait)
		{
			List<string> messages = new List<string>();
			using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
			{
				timer.Interval = wait;
				// Ticks fire only while this thread pumps messages, which a modal dialog opened by
				// action does.
				timer.Tick += delegate
				{
					// Matching forms are collected first, because answering one can close it and
					// change OpenForms while it is being enumerated. DialogResult None marks a
					// form that has not been answered yet.
					List<MessageForm> messageForms = new List<MessageForm>();
					foreach (Form form in Application.OpenForms)
					{
						if (form is MessageForm && form.DialogResult == DialogResult.None)
						{
							messageForms.Add((MessageForm)form);
						}
					}
					foreach (MessageForm messageForm in messageForms)
					{
						messages.Add(Field<string>(messageForm, "message"));
						// Setting DialogResult ends that form's modal ShowDialog loop.
						messageForm.DialogResult = DialogResult.OK;
					}
				};
				timer.Start();
				// When action returns, the timer is disposed, so no later tick fires. If no dialog
				// opened, the result is "".
				action();
			}
			return String.Join("|", messages.ToArray());
		}

		/// <summary>
		/// Types a text in a search field and presses Enter; the search's "Searching..." dialog closes itself (or after 20 s).
		/// </summary>
		private static void Search(BrowseSearchShelfControl shelf, string searchField, string text)
		{
			SearchFieldControl searchFieldControl = Field<SearchFieldControl>(shelf, searchField);
			searchFieldControl.SearchText = text;
			// After 20 s, any MessageForm still open, the search dialog included, would be
			// recorded and fail the empty check, and so would an error message.
			Assert.Equal("", Answer(delegate { Press(Field<TextBox>(searchFieldControl, "textBoxSearch"), Keys.Return); }, 20000));
		}

		/// <summary>
		/// The search results as "ArticleID Title" of the row each is joined to, sorted, "|" separated.
		/// </summary>
		private static string Results(BrowseSearchShelfControl shelf)
		{
			List<string> results = new List<string>();
			foreach (FullTextResult fullTextResult in Field<ListBox>(shelf, "listBoxSearchResultsArticles").Items)
			{
				// Each result must carry the ArticlesRow for its own ID.
				Assert.Equal(fullTextResult.ArticleID, fullTextResult.ArticlesRow.ArticleID);
				results.Add(fullTextResult.ArticleID + " " + fullTextResult.ArticlesRow.Title);
			}
			// Sorted because results arrive in score order.
			results.Sort();
			return String.Join("|", results.ToArray());
		}

		private static ToolStripItem YearItem(BrowseSearchShelfControl shelf, string menu, string year)
		{
			foreach (ToolStripItem item in Field<ContextMenuStrip>(shelf, menu).Items)
			{
				if (item.Text == year)
				{
					return item;
				}
			}
			// Returns null when no item has that text.
			return null;
		}

		private static string Title(object sourcesEntry)
		{
			// Read by reflection, so any list item with a public Title property works.
			return (string)sourcesEntry.GetType().GetProperty("Title").GetValue(sourcesEntry, null);
		}

		private static int IndexOfSource(ListBox sources, string title)
		{
			for (int i = 0; i < sources.Items.Count; i++)
			{
				if (Title(sources.Items[i]) == title)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// The reading lists' ids with their titles, "id:title".
		/// </summary>
		private static List<string> ReadingLists(ReadingListManagerComponent manager)
		{
			List<string> readingLists = new List<string>();
			ReadingListDescriptor[] descriptors = manager.GetReadingLists();
			// A null array counts as no lists.
			for (int i = 0; descriptors != null && i < descriptors.Length; i++)
			{
				readingLists.Add(descriptors[i].ReadingListID + ":" + descriptors[i].Title);
			}
			return readingLists;
		}

		[Fact]
		public void EachModeShowsItsPanelAndCountsItsList()
		{
			using (Host host = new Host())
			{
				BrowseSearchShelfControl shelf = host.Shelf;
				string[] panels = new string[] { "masterPanelTOC", "masterPanelBrowseByCategory", "masterPanelBrowseByCover", "masterPanelBrowseByCoverTOC", "masterPanelSearch" };
				// TableOfContents appears twice to check that returning to a mode restores its
				// count; both search modes share one panel.
				BrowseShelfMode[] modes = new BrowseShelfMode[] { BrowseShelfMode.TableOfContents, BrowseShelfMode.BrowseByCategory, BrowseShelfMode.BrowseByCover, BrowseShelfMode.BasicSearch, BrowseShelfMode.AdvancedSearch, BrowseShelfMode.TableOfContents };
				List<string> shown = new List<string>();

				// Issue 1 holds articles 10 and 11, hence "2 Articles" in the table of contents.
				shelf.OpenIssueDescriptor = new IssueDescriptor(1, "101", "Issue 101");
				// Index 1 because categories are listed by name.
				Select(shelf, "listBoxCategory", 1); // Humor: article 11
				foreach (BrowseShelfMode mode in modes)
				{
					shelf.BrowseShelfMode = mode;
					List<string> visible = new List<string>();
					foreach (string panel in panels)
					{
						if (Field<Control>(shelf, panel).Visible)
						{
							visible.Add(panel);
						}
					}
					// Records the visible panels and the count label for each mode in turn. Browse
					// by cover and both search modes count 0 before any search.
					shown.Add(String.Join("+", visible.ToArray()) + " " + ArticleCount(shelf));
				}

				Assert.Equal(new string[] {
					"masterPanelTOC 2 Articles", "masterPanelBrowseByCategory 1 Article", "masterPanelBrowseByCover 0 Articles",
					"masterPanelSearch 0 Articles", "masterPanelSearch 0 Articles", "masterPanelTOC 2 Articles" }, shown.ToArray());
			}
		}

		[Fact]
		public void CategoryColumnsNarrowEachOtherAndTheArticlesUntilReset()
		{
			using (Host host = new Host())
			{
				BrowseSearchShelfControl shelf = host.Shelf;

				// Before any choice, each column lists everything.
				Assert.Equal("Doe, Jane|Roe, Richard", Column(shelf, "listBoxAuthor", "Author"));
				Select(shelf, "listBoxAuthor", 0); // Jane Doe: articles 10 and 12
				// Choosing an author narrows every other column to that author's articles: 10 and
				// 12 carry categories 2 and 1 and sit in issues 101 and 102, both from 1953.
				Assert.Equal("Fiction|Science", Column(shelf, "listBoxCategory", "Category"));
				Assert.Equal("1953", Column(shelf, "listBoxYear", "Year"));
				Assert.Equal("101|102", Column(shelf, "listBoxIssue", "IssueNumber"));
				Assert.Equal("10|12", Column(shelf, "listBoxBrowseByCategoryArticles", "ArticleID"));
				Assert.Equal("2 Articles", ArticleCount(shelf));

				Select(shelf, "listBoxCategory", 1); // Science: articles 10 and 13
				Assert.Equal("10", Column(shelf, "listBoxBrowseByCategoryArticles", "ArticleID"));
				Assert.Equal("101", Column(shelf, "listBoxIssue", "IssueNumber"));
				// The author column, chosen earlier, stays locked with its selection once a later
				// column narrows the lists; only the reset releases it.
				Assert.False(Field<ListBox>(shelf, "listBoxAuthor").Enabled);
				Assert.Equal(0, Field<ListBox>(shelf, "listBoxAuthor").SelectedIndex);
				Assert.Equal("1 Article", ArticleCount(shelf));

				Click(shelf, "ResetCategories");
				Assert.True(Field<ListBox>(shelf, "listBoxAuthor").Enabled);
				Assert.Equal("Doe, Jane|Roe, Richard", Column(shelf, "listBoxAuthor", "Author"));
				Assert.Equal("Fiction|Humor|Science", Column(shelf, "listBoxCategory", "Category"));
				Assert.Equal("1955|1954|1953", Column(shelf, "listBoxYear", "Year"));
				Assert.Equal("101|102|5/6|201", Column(shelf, "listBoxIssue", "IssueNumber"));
				// The reset clears the selection and the article list, so nothing is counted.
				Assert.Equal(-1, Field<ListBox>(shelf, "listBoxAuthor").SelectedIndex);
				Assert.Equal("", Column(shelf, "listBoxBrowseByCategoryArticles", "ArticleID"));
				Assert.Equal("0 Articles", ArticleCount(shelf));

				Select(shelf, "listBoxAuthor", 1); // Richard Roe
				// The filter "e" still matches both authors, so the list keeps its rows and the
				// selection survives the requery.
				Field<SearchColumnControl>(shelf, "searchColumnControlAuthor").SearchText = "e";
				Assert.Equal("Doe, Jane|Roe, Richard", Column(shelf, "listBoxAuthor", "Author"));
				Assert.Equal(1, Field<ListBox>(shelf, "listBoxAuthor").SelectedIndex);
			}
		}

		[Fact]
		public void AnEmptiedColumnIsDrawnWithoutARow()
		{
			using (Host host = new Host())
			using (Bitmap bitmap = new Bitmap(100, 20))
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				foreach (string column in new string[] { "Author", "Category", "Year", "Issue" })
				{
					ListBox listBox = Field<ListBox>(host.Shelf, "listBox" + column);
					// "999" matches no author, category, year or issue number, which leaves each
					// list empty.
					Field<SearchColumnControl>(host.Shelf, "searchColumnControl" + column).SearchText = "999";
					Assert.Equal(0, listBox.Items.Count);

					// What Windows sends an empty owner-drawn list that has the focus.
					Call(listBox, "OnDrawItem", new DrawItemEventArgs(graphics, listBox.Font, new Rectangle(0, 0, 100, 20), -1, DrawItemState.Focus));
				}

				using (SelectReadingListForm selectReadingListForm = new SelectReadingListForm(new ReadingListDescriptor[0]))
				{
					ListBox listBox = Field<ListBox>(selectReadingListForm, "listBoxSources");
					// The test passes if drawing index -1 throws nothing; this dialog's list holds
					// no reading lists at all.
					Call(listBox, "OnDrawItem", new DrawItemEventArgs(graphics, listBox.Font, new Rectangle(0, 0, 100, 20), -1, DrawItemState.Focus));
				}
			}
		}

		[Fact]
		public void AnIssueWithoutACoverDateIsDrawnWithItsNumber()
		{
			// Changed in the shared database before the Host loads it, and restored in finally so
			// later tests see SAMPLE's date.
			ArchiveFixture.Execute(Path.Combine(RuntimeInformation.DatabasePath, "Elvivia.db"), "UPDATE Issues SET CoverDate = '' WHERE IssueID = 4");
			try
			{
				using (Host host = new Host())
				using (Bitmap bitmap = new Bitmap(200, 20))
				using (Graphics graphics = Graphics.FromImage(bitmap))
				{
					ListBox listBox = Field<ListBox>(host.Shelf, "listBoxIssue");
					// Issue 201's position is read from the bound list rather than assumed.
					int index = Array.IndexOf(Column(host.Shelf, "listBoxIssue", "IssueNumber").Split('|'), "201");

					// Draws only that row into the bitmap.
					Call(listBox, "OnDrawItem", new DrawItemEventArgs(graphics, listBox.Font, new Rectangle(0, 0, 200, 20), index, DrawItemState.None));

					int darkPixels = 0;
					for (int x = 0; x < 200; x++)
					{
						for (int y = 0; y < 20; y++)
						{
							// A pixel counts as dark when its red channel is below 128.
							darkPixels += bitmap.GetPixel(x, y).R < 128 ? 1 : 0;
						}
					}
					Assert.NotEqual(0, darkPixels);
				}
			}
			finally
			{
				ArchiveFixture.Execute(Path.Combine(RuntimeInformation.DatabasePath, "Elvivia.db"), "UPDATE Issues SET CoverDate = '1955-01-01' WHERE IssueID = 4");
			}
		}

		[Fact]
		public void DialogKeysGiveOnlyAnAnswerThatTheirButtonsOffer()
		{
			// A dialog whose only button is Cancel.
			using (MessageForm messageForm = new MessageForm("Search", "Searching...", MessageFormIcon.Info, MessageFormButtons.Cancel, null))
			{
				Call(messageForm, "OnKeyPress", new KeyPressEventArgs((char)Keys.Escape));
				Assert.Equal(DialogResult.Cancel, messageForm.DialogResult);
				messageForm.DialogResult = DialogResult.None;
				// Enter also gives Cancel, because Cancel is the only answer the dialog offers.
				Call(messageForm, "OnKeyPress", new KeyPressEventArgs((char)Keys.Enter));
				Assert.Equal(DialogResult.Cancel, messageForm.DialogResult);
			}

			using (SelectReadingListForm selectReadingListForm = new SelectReadingListForm(new ReadingListDescriptor[] { new ReadingListDescriptor(1, "Jazz") }))
			{
				selectReadingListForm.Show();
				// Enter with no list selected shows this message instead of closing the form, so
				// DialogResult stays None.
				Assert.Equal("Please select a reading list.", Answer(delegate { Call(selectReadingListForm, "OnKeyPress", new KeyPressEventArgs((char)Keys.Enter)); }, 100));
				Assert.Equal(DialogResult.None, selectReadingListForm.DialogResult);
			}
		}

		[Fact]
		public void ACoverAskedForWhileAnotherLoadsIsTheOneShown()
		{
			string covers = RuntimeInformation.CoversPath;
			// The cover folder is created and deleted here; its file names follow CoverFileName.
			System.IO.Directory.CreateDirectory(covers);
			try
			{
				// The two covers have different sizes, so the loaded bitmap shows which one was
				// loaded.
				using (Bitmap cover101 = new Bitmap(30, 40))
				using (Bitmap cover102 = new Bitmap(50, 60))
				{
					cover101.Save(System.IO.Path.Combine(covers, "PB0101_cover_800.jpg"), System.Drawing.Imaging.ImageFormat.Jpeg);
					cover102.Save(System.IO.Path.Combine(covers, "PB0102_cover_800.jpg"), System.Drawing.Imaging.ImageFormat.Jpeg);
				}
				using (Host host = new Host())
				{
					CoverDisplayControl coverDisplayControl = Field<CoverDisplayControl>(host.Shelf, "coverDisplayControlTOC");
					coverDisplayControl.IssueDescriptor = new IssueDescriptor(1, "101", "Issue 101");
					// Set while issue 101's cover may still be loading.
					coverDisplayControl.IssueDescriptor = new IssueDescriptor(2, "102", "Issue 102");

					DateTime end = DateTime.Now.AddSeconds(10);
					// Pumps messages for up to 10 s, so the finished load can post back through
					// Host.
					while (Field<Bitmap>(coverDisplayControl, "coverBitmap") == null && DateTime.Now < end)
					{
						Application.DoEvents();
						Thread.Sleep(10);
					}
					// 50x60 is issue 102's cover, so the cover shown is the one asked for last.
					Assert.Equal(new Size(50, 60), Field<Bitmap>(coverDisplayControl, "coverBitmap").Size);
				}
			}
			finally
			{
				System.IO.Directory.Delete(covers, true);
			}
		}

		[Fact]
		public void BeforeItLoadsTheShelfListsEachSourceOnce()
		{
			// No Host or Form is used, so the shelf is never shown.
			using (BrowseSearchShelfControl shelf = new BrowseSearchShelfControl())
			{
				// There is one source besides the reading lists, and each list appears once, even
				// though the control has not loaded.
				Assert.Equal(ReadingLists(Field<ReadingListManagerComponent>(shelf, "readingListManagerComponent")).Count + 1, Field<ListBox>(shelf, "listBoxSources").Items.Count);
			}
		}

		[Fact]
		public void SearchResultsAreJoinedToTheirRowsAndKeptInTheYearRange()
		{
			using (Host host = new Host())
			{
				BrowseSearchShelfControl shelf = host.Shelf;

				// In basic search, "moon" finds articles 10 and 13.
				shelf.BrowseShelfMode = BrowseShelfMode.BasicSearch;
				Search(shelf, "searchFieldControlBasic", "moon");
				Assert.Equal("10 Moon Rockets|13 Ocean Depths", Results(shelf));
				Assert.Equal("2 Articles", ArticleCount(shelf));

				shelf.BrowseShelfMode = BrowseShelfMode.AdvancedSearch;
				// The basic search text carries over to the advanced all-words field.
				Assert.Equal("moon", Field<SearchFieldControl>(shelf, "searchFieldControlAllWords").SearchText);
				YearItem(shelf, "contextMenuStripAdvancedSearchStartYear", "1954").PerformClick();
				// Once the start year is 1954, earlier end years are disabled.
				Assert.False(YearItem(shelf, "contextMenuStripAdvancedSearchEndYear", "1953").Enabled);
				YearItem(shelf, "contextMenuStripAdvancedSearchEndYear", "1954").PerformClick();
				Assert.Equal("1954", Field<BitmapButtonWidget>(shelf, "bitmapButtonWidgetAdvancedSearchStartYear").Label);
				Assert.Equal("1954", Field<BitmapButtonWidget>(shelf, "bitmapButtonWidgetAdvancedSearchEndYear").Label);
				Search(shelf, "searchFieldControlAllWords", "moon");
				// Article 10 is in a 1953 issue, so the 1954 range keeps only 13.
				Assert.Equal("13 Ocean Depths", Results(shelf));

				shelf.BrowseShelfMode = BrowseShelfMode.BasicSearch;
				// Returning to basic search clears the results.
				Assert.Equal("", Results(shelf));
				// An empty search text builds no query, and the shelf reports that in a message.
				Assert.Equal("One or more search terms is invalid.", Answer(delegate { Click(shelf, "SearchGo"); }, 100));
				Assert.Equal("0 Articles", ArticleCount(shelf));
			}
		}

		[Fact]
		public void ReadingListsAreAddedNamedShownRenamedAndDeleted()
		{
			using (Host host = new Host())
			{
				BrowseSearchShelfControl shelf = host.Shelf;
				ReadingListManagerComponent manager = Field<ReadingListManagerComponent>(shelf, "readingListManagerComponent");
				ListBox sources = Field<ListBox>(shelf, "listBoxSources");
				// The reading list database is shared across the collection and may hold other
				// tests' lists, so changes are judged against this snapshot.
				List<string> before = ReadingLists(manager);

				try
				{
					// Adding opens an in-place editor with the default title; Enter commits the
					// title and hides the editor.
					Click(shelf, "AddReadingList");
					TextBox edit = Field<TextBox>(shelf, "textBoxEditReadingList");
					Assert.True(edit.Visible);
					Assert.Equal("New Reading List", edit.Text);
					edit.Text = "Space Shelf";
					Press(edit, Keys.Return);
					Assert.False(edit.Visible);
					List<string> added = ReadingLists(manager);
					added.RemoveAll(delegate(string readingList) { return before.Contains(readingList); });
					Assert.Single(added);
					long id = long.Parse(added[0].Split(':')[0]);
					Assert.Equal(id + ":Space Shelf", added[0]);
					// The sources list grows by two: the one entry besides the reading lists, plus
					// the new list.
					Assert.Equal(before.Count + 2, sources.Items.Count);

					// The article is added through the manager, not the UI; selecting the list
					// then shows it in the browse list.
					manager.AddArticleToReadingList(id, 12);
					sources.SelectedIndex = IndexOfSource(sources, "Space Shelf");
					Assert.Equal("12", Column(shelf, "listBoxBrowseByCategoryArticles", "ArticleID"));
					Assert.Equal("1 Article", ArticleCount(shelf));

					// F2 on the selected source reopens the editor with the list's current title.
					Press(sources, Keys.F2);
					Assert.True(edit.Visible);
					Assert.Equal("Space Shelf", edit.Text);
					edit.Text = "Star Shelf";
					Press(edit, Keys.Return);
					Assert.Contains(id + ":Star Shelf", ReadingLists(manager));
					Assert.Equal("Star Shelf", Title(sources.SelectedItem));

					// Deleting asks for confirmation, which Answer accepts with OK.
					Assert.Equal("Are you sure you would like to delete reading list 'Star Shelf'?", Answer(delegate { Click(shelf, "DeleteReadingList"); }, 100));
					Assert.Equal(before, ReadingLists(manager));
					Assert.Equal(-1, IndexOfSource(sources, "Star Shelf"));
					Assert.Null(manager.GetReadingListEntries(id));
				}
				finally
				{
					// Deletes any list made here that the test did not remove, so a failure leaves
					// the shared lists as they were.
					foreach (string readingList in ReadingLists(manager))
					{
						if (!before.Contains(readingList))
						{
							manager.DeleteReadingList(long.Parse(readingList.Split(':')[0]));
						}
					}
				}
			}
		}
	}
}
