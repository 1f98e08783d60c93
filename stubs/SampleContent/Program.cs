// STAND-IN for the product's installer and its installed archive (the Elvivia issues, database, covers and index that
// the real installer copies from the discs).
//
// Usage: mono bin/SampleContent.exe <installFolder>
//
// Fills the install folder with a small sample archive, the way RuntimeInformation reads it:
//   Database/Elvivia.db      the shipped schema (WellaVia.Console/Database/Elvivia.sql) and the sample table below;
//   Database/ReadingList.db  the shipped schema (ReadingList.sql), empty;
//   Issues/<IssueName>       one multi-page DjVu per issue (ImageMagick page images, c44, djvm), one file page per PageMap entry;
//   Covers/PB..._cover_800.jpg and Thumbnails/PB..._cover_thumbnail.jpg, from each issue's first page;
//   Index/                   a Lucene 4.8 index of the articles, as FullTextSearch describes it;
// then sets HKLM Software\Weltalix\WellaVia\Elvivia InstallDirectory to the folder (under Mono: /etc/mono/registry).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Util;
using Microsoft.Win32;
using Mono.Data.Sqlite;

namespace WellaVia.SampleContent
{
	public class Program
	{
		/// <summary>Page images are drawn at 100 dpi times SCALE.</summary>
		private const int SCALE = 4;

		#region Sample data

		/// <summary>IssueID, IssueNumber, CoverDate ("yyyy-MM-dd", or two joined by "/"), PageMap, cover colour.</summary>
		private static readonly string[][] ISSUES = new string[][] {
			new string[] { "1", "101", "1957-01-04", "C1,1,2,3-4,5,6,7,8,9,10,C4", "#c0392b" },
			new string[] { "2", "102", "1957-01-11", "C1,1,2,3,4,5,6,7,8,C4", "#2e86c1" },
			new string[] { "3", "130", "1957-07-26", "C1,1,2,3,4,5,6,7,8,9,10,C4", "#f1c40f" },
			new string[] { "4", "154/155", "1958-01-03/1958-01-10", "C1,1,2,3,4,5,6,7,8,9,10,11,12,13,14,C4", "#27ae60" },
			new string[] { "5", "160", "1958-02-21", "C1,1,2,3,4,5,6,7,8,C4", "#8e44ad" } };

		/// <summary>AuthorID, Author.</summary>
		private static readonly string[][] AUTHORS = new string[][] {
			new string[] { "1", "Ashby, Margaret" },
			new string[] { "2", "Cole, Leonard" },
			new string[] { "3", "Moss, Harriet" },
			new string[] { "4", "Lindqvist, Victor" },
			new string[] { "5", "Okafor, Paul" },
			new string[] { "6", "Delaney, Ruth" } };

		/// <summary>CategoryID, Category.</summary>
		private static readonly string[][] CATEGORIES = new string[][] {
			new string[] { "1", "Fiction" },
			new string[] { "2", "Interview" },
			new string[] { "3", "Humor" },
			new string[] { "4", "Travel" },
			new string[] { "5", "Music" } };

		/// <summary>ArticleID, IssueID, Title, Byline, Pages, Body, CategoryIDs (1 to 3), AuthorIDs.</summary>
		private static readonly string[][] ARTICLES = new string[][] {
			new string[] { "1001", "1", "The Last Midnight Train", "Margaret Ashby", "1,2",
				"A conductor on the midnight train to Duluth finds a stranger's trumpet case under seat nine. He carries it through one long snowy night.", "1", "1" },
			new string[] { "1002", "1", "Jazz After Dark", "Leonard Cole", "3-4,5",
				"A jazz pianist talks about late sets, smoky clubs and the trumpet player who never showed up.", "2,5", "2" },
			new string[] { "1003", "1", "How to Survive a Dinner Party", "Paul Okafor", "6,7",
				"A guide to small talk, cold soup and the host's accordion.", "3", "5" },
			new string[] { "1004", "1", "Skiing the Alps on a Budget", "Harriet Moss", "8,9,10",
				"A night train climbs to the glacier towns, where the midnight fondue costs less than the lift ticket.", "4", "3" },

			new string[] { "1005", "2", "The Saxophone Thief", "Ruth Delaney", "1,2,3",
				"A jazz saxophone vanishes from a Harlem club, and a young detective follows its trail to a pawnshop.", "1,5", "6" },
			new string[] { "1006", "2", "Conversation with a Volcano Watcher", "Victor Lindqvist", "4,5",
				"A scientist who has lived beside an active volcano in Iceland for eleven years explains what the mountain says before it wakes.", "2,4", "4" },
			new string[] { "1007", "2", "Office Etiquette for the Modern Man", "Paul Okafor and Leonard Cole", "6",
				"Where to hang your hat, when to laugh at the boss, and why the water cooler is dangerous.", "3", "5,2" },
			new string[] { "1008", "2", "Records of the Month", "Leonard Cole", "7,8",
				"Reviews of new long-playing records: a trumpet concerto, a jazz quartet from Chicago and a calypso album.", "5", "2" },

			new string[] { "1009", "3", "Summer on the Riviera", "Harriet Moss", "1,2",
				"Beaches, yachts and a casino evening on the French Riviera, with notes on where to eat bouillabaisse.", "4", "3" },
			new string[] { "1010", "3", "The Glacier Pilot", "Margaret Ashby", "3,4,5",
				"A bush pilot lands on an Alaskan glacier to rescue a stranded geologist before the storm closes in.", "1,4", "1" },
			new string[] { "1011", "3", "An Evening with Duke Monroe", "Ruth Delaney and Leonard Cole", "6,7,8",
				"The bandleader remembers touring by midnight train, his first trumpet, and the night his orchestra played in the rain.", "2,5", "6,2" },
			new string[] { "1012", "3", "The Mower Rebellion", "Paul Okafor", "9,10",
				"A suburban husband declares war on his lawn mower, and the lawn mower wins.", "3,1", "5" },

			new string[] { "1013", "4", "Winter Tale: The Lighthouse Keeper", "Margaret Ashby", "1,2,3,4",
				"A lighthouse keeper's daughter signals a lost fishing boat home through the winter storm.", "1", "1" },
			new string[] { "1014", "4", "Ten Questions for a Test Pilot", "Victor Lindqvist", "5,6",
				"A test pilot describes breaking the sound barrier over the desert and the quiet of the cockpit afterwards.", "2", "4" },
			new string[] { "1015", "4", "Jazz in Paris", "Leonard Cole", "7,8,9",
				"From the cellars of Saint-Germain to the cafes of Montmartre, a tour of the city's jazz clubs, ending with a trumpet solo at dawn.", "5,4", "2" },
			new string[] { "1016", "4", "The Year in Laughs", "Paul Okafor and Ruth Delaney", "10,11,12",
				"The best cartoons and jokes of 1957, chosen by the editors.", "3", "5,6" },
			new string[] { "1017", "4", "Ski Lodges of Vermont", "Harriet Moss", "13,14",
				"Warm fires, cold slopes and a volcano of hot chocolate at five lodges in Vermont.", "4", "3" },

			new string[] { "1018", "5", "The Clockmaker's Wager", "Ruth Delaney", "1,2,3",
				"An old clockmaker bets his shop that he can build a clock that never needs winding.", "1", "6" },
			new string[] { "1019", "5", "Talking with a Volcano Photographer", "Victor Lindqvist", "4,5",
				"A photographer explains how he filmed lava flows in Hawaii from a small helicopter.", "2,4", "4" },
			new string[] { "1020", "5", "Hi-Fi for Beginners", "Leonard Cole", "6,7,8",
				"How to choose an amplifier and speakers, and how to explain the bill to your landlord.", "5,3", "2" } };
		#endregion

		#region Entry point

		public static int Main(string[] args)
		{
			if (args.Length != 1)
			{
				Console.Error.WriteLine("Usage: mono SampleContent.exe <installFolder>");
				return 2;
			}

			Program program = new Program(args[0]);

			try
			{
				program.Install();
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("SampleContent: {0}", e is ApplicationException ? e.Message : e.ToString());
				return 1;
			}
			finally
			{
				program.RemoveTemporaryFolder();
			}

			Console.WriteLine("SampleContent: installed the sample archive in {0}", program.installFolder);
			return 0;
		}
		#endregion

		#region Constructors

		public Program(string installFolder)
		{
			this.installFolder = Path.GetFullPath(installFolder);
			this.schemaFolder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../WellaVia.Console/Database"));
			this.temporaryFolder = Path.Combine(Path.GetTempPath(), "SampleContent" + Guid.NewGuid().ToString("N"));
		}
		#endregion

		#region Installing

		private void Install()
		{
			CheckSampleData();

			Directory.CreateDirectory(this.temporaryFolder);
			Directory.CreateDirectory(Path.Combine(this.installFolder, "Database"));
			Directory.CreateDirectory(Path.Combine(this.installFolder, "Issues"));
			Directory.CreateDirectory(Path.Combine(this.installFolder, "Covers"));
			Directory.CreateDirectory(Path.Combine(this.installFolder, "Thumbnails"));
			Directory.CreateDirectory(Path.Combine(this.installFolder, "Index"));

			this.CreateArchiveDatabase();
			this.CreateReadingListDatabase();

			foreach (string[] issue in ISSUES)
			{
				this.CreateIssue(issue);
			}

			this.CreateIndex();
			this.SetInstallDirectory();
		}

		private void CreateArchiveDatabase()
		{
			string databaseFile = Path.Combine(Path.Combine(this.installFolder, "Database"), "Elvivia.db");

			using (SqliteConnection connection = this.CreateDatabase(databaseFile, "Elvivia.sql"))
			using (SqliteTransaction transaction = connection.BeginTransaction())
			{
				foreach (string[] issue in ISSUES)
				{
					Insert(connection, "INSERT INTO Issues (IssueID, IssueNumber, IssueName, CoverDate, Year, NumberOfPages, PageMap) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
						long.Parse(issue[0]), issue[1], IssueName(issue), issue[2], long.Parse(issue[2].Substring(0, 4)), (long)issue[3].Split(',').Length, issue[3]);
				}

				foreach (string[] author in AUTHORS)
				{
					Insert(connection, "INSERT INTO Authors (AuthorID, Author) VALUES (@p0, @p1)", long.Parse(author[0]), author[1]);
				}

				foreach (string[] category in CATEGORIES)
				{
					Insert(connection, "INSERT INTO Categories (CategoryID, Category) VALUES (@p0, @p1)", long.Parse(category[0]), category[1]);
				}

				foreach (string[] article in ARTICLES)
				{
					object[] categoryIDs = new object[] { DBNull.Value, DBNull.Value, DBNull.Value };
					string[] categories = article[6].Split(',');

					for (int i = 0; i < categories.Length; i++)
					{
						categoryIDs[i] = long.Parse(categories[i]);
					}

					Insert(connection, "INSERT INTO Articles (ArticleID, IssueID, Title, Byline, Pages, Body, Category0ID, Category1ID, Category2ID) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)",
						long.Parse(article[0]), long.Parse(article[1]), article[2], article[3], article[4], article[5], categoryIDs[0], categoryIDs[1], categoryIDs[2]);

					foreach (string authorID in article[7].Split(','))
					{
						Insert(connection, "INSERT INTO ArticleAuthors (ArticleID, AuthorID) VALUES (@p0, @p1)", long.Parse(article[0]), long.Parse(authorID));
					}
				}

				transaction.Commit();
			}
		}

		private void CreateReadingListDatabase()
		{
			string databaseFile = Path.Combine(Path.Combine(this.installFolder, "Database"), "ReadingList.db");

			using (SqliteConnection connection = this.CreateDatabase(databaseFile, "ReadingList.sql"))
			{
			}
		}

		/// <summary>
		/// Replaces a database file by a new one made by a shipped schema.
		/// </summary>
		/// <returns>The open connection to it.</returns>
		private SqliteConnection CreateDatabase(string databaseFile, string schemaFileName)
		{
			string schemaFile = Path.Combine(this.schemaFolder, schemaFileName);

			if (!File.Exists(schemaFile))
			{
				throw new ApplicationException(String.Format("the schema {0} is missing (SampleContent.exe reads it from <exe folder>/../WellaVia.Console/Database)", schemaFile));
			}

			File.Delete(databaseFile);

			SqliteConnection connection = new SqliteConnection("Data Source=" + databaseFile);

			connection.Open();

			using (SqliteCommand command = new SqliteCommand(File.ReadAllText(schemaFile), connection))
			{
				command.ExecuteNonQuery();
			}

			return connection;
		}

		/// <summary>
		/// Makes an issue's DjVu file, one page per PageMap entry (a spread "4-5" is one page twice as wide), and its cover and thumbnail.
		/// </summary>
		private void CreateIssue(string[] issue)
		{
			string[] pageNames = issue[3].Split(',');
			List<string> arguments = new List<string>();

			arguments.Add("-c");
			arguments.Add(Path.Combine(Path.Combine(this.installFolder, "Issues"), IssueName(issue)));

			for (int pageIndex = 0; pageIndex < pageNames.Length; pageIndex++)
			{
				string imageFile = Path.Combine(this.temporaryFolder, String.Format("{0}_{1:00}.ppm", issue[0], pageIndex));
				string pageFile = Path.Combine(this.temporaryFolder, String.Format("{0}_{1:00}.djvu", issue[0], pageIndex));
				bool cover = pageIndex == 0 || pageIndex == pageNames.Length - 1;

				this.CreatePageImage(issue, pageNames[pageIndex], cover, imageFile);
				Run("c44", "-dpi", (100 * SCALE).ToString(), imageFile, pageFile);
				arguments.Add(pageFile);

				if (pageIndex == 0)
				{
					Run("convert", imageFile, "-resize", "x800", "-quality", "90", Path.Combine(Path.Combine(this.installFolder, "Covers"), FileStem(issue[1]) + "_cover_800.jpg"));
					Run("convert", imageFile, "-resize", "x125", "-quality", "90", Path.Combine(Path.Combine(this.installFolder, "Thumbnails"), FileStem(issue[1]) + "_cover_thumbnail.jpg"));
				}
			}

			Run("djvm", arguments.ToArray());

			foreach (string file in Directory.GetFiles(this.temporaryFolder))
			{
				File.Delete(file);
			}
		}

		/// <summary>
		/// Draws a page: "Elvivia", the issue number, the cover date on covers, the page name and the titles of the articles that
		/// start on it; covers in the issue's colour, the other pages white; 8.5x11 in at 400 dpi, the resolution the viewer's zoom
		/// assumes (Page.RecalculatePageFrame), a spread twice as wide.
		/// </summary>
		private void CreatePageImage(string[] issue, string pageName, bool cover, string imageFile)
		{
			List<string> arguments = new List<string>();
			int y = 300;

			arguments.AddRange(new string[] { "-size", String.Format("{0}x{1}", (pageName.Contains("-") ? 1700 : 850) * SCALE, 1100 * SCALE), "xc:" + (cover ? issue[4] : "white") });
			arguments.AddRange(new string[] { "-font", "DejaVu-Sans-Bold", "-fill", "black", "-gravity", "center" });
			arguments.AddRange(new string[] { "-pointsize", (150 * SCALE).ToString(), "-annotate", String.Format("+0-{0}", 330 * SCALE), "Elvivia" });
			arguments.AddRange(new string[] { "-pointsize", (80 * SCALE).ToString(), "-annotate", String.Format("+0-{0}", 120 * SCALE), "Issue " + issue[1] });

			if (cover)
			{
				arguments.AddRange(new string[] { "-pointsize", (46 * SCALE).ToString(), "-annotate", String.Format("+0-{0}", 10 * SCALE), issue[2] });
			}

			arguments.AddRange(new string[] { "-pointsize", (110 * SCALE).ToString(), "-annotate", String.Format("+0+{0}", 130 * SCALE), "Page " + pageName });

			foreach (string[] article in ARTICLES)
			{
				if (article[1] == issue[0] && article[4].Split(',')[0] == pageName)
				{
					arguments.AddRange(new string[] { "-pointsize", (36 * SCALE).ToString(), "-annotate", "+0+" + (y * SCALE).ToString(), article[2] });
					y += 50;
				}
			}

			arguments.Add(imageFile);
			Run("convert", arguments.ToArray());
		}

		/// <summary>
		/// Builds the full-text index: one document per article, "ArticleID" (stored string) and "Text" (title, byline and body).
		/// </summary>
		private void CreateIndex()
		{
			IndexWriterConfig config = new IndexWriterConfig(LuceneVersion.LUCENE_48, new StandardAnalyzer(LuceneVersion.LUCENE_48));

			config.OpenMode = OpenMode.CREATE;

			using (Lucene.Net.Store.FSDirectory directory = Lucene.Net.Store.FSDirectory.Open(Path.Combine(this.installFolder, "Index")))
			using (IndexWriter writer = new IndexWriter(directory, config))
			{
				foreach (string[] article in ARTICLES)
				{
					Document document = new Document();

					document.Add(new StringField("ArticleID", article[0], Field.Store.YES));
					document.Add(new TextField("Text", article[2] + "\n" + article[3] + "\n" + article[5], Field.Store.NO));
					writer.AddDocument(document);
				}

				writer.Commit();
			}
		}

		private void SetInstallDirectory()
		{
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey("Software\\Weltalix\\WellaVia\\Elvivia"))
			{
				key.SetValue("InstallDirectory", this.installFolder);
			}
		}

		private void RemoveTemporaryFolder()
		{
			if (Directory.Exists(this.temporaryFolder))
			{
				Directory.Delete(this.temporaryFolder, true);
			}
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Checks that every article's pages are page names of its issue's PageMap.
		/// </summary>
		private static void CheckSampleData()
		{
			foreach (string[] article in ARTICLES)
			{
				string pageMap = null;

				foreach (string[] issue in ISSUES)
				{
					if (issue[0] == article[1])
					{
						pageMap = "," + issue[3] + ",";
					}
				}

				foreach (string page in article[4].Split(','))
				{
					if (pageMap == null || !pageMap.Contains("," + page + ","))
					{
						throw new ApplicationException(String.Format("sample article {0}: page {1} is not in its issue's PageMap", article[0], page));
					}
				}
			}
		}

		/// <summary>
		/// The start of an issue's file names, as Helpers.CoverFileName makes it: "PB0101", or "PB0154_0155" for "154/155".
		/// </summary>
		private static string FileStem(string issueNumber)
		{
			string[] parts = issueNumber.Split('/');

			if (parts.Length == 2)
			{
				return String.Format("PB{0:0000}_{1:0000}", int.Parse(parts[0]), int.Parse(parts[1]));
			}

			return String.Format("PB{0:0000}", int.Parse(issueNumber));
		}

		/// <summary>
		/// An issue's file name: "PB0101_19570104.djvu", or "PB0154_0155_19580103_19580110.djvu" for a double issue.
		/// </summary>
		private static string IssueName(string[] issue)
		{
			return FileStem(issue[1]) + "_" + issue[2].Replace("-", "").Replace("/", "_") + ".djvu";
		}

		private static void Insert(SqliteConnection connection, string sql, params object[] values)
		{
			using (SqliteCommand command = new SqliteCommand(sql, connection))
			{
				for (int i = 0; i < values.Length; i++)
				{
					command.Parameters.AddWithValue("@p" + i.ToString(), values[i]);
				}

				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Runs a tool and waits for it.
		/// </summary>
		/// <exception cref="ApplicationException">The tool does not start or exits with an error.</exception>
		private static void Run(string fileName, params string[] arguments)
		{
			StringBuilder commandLine = new StringBuilder();

			foreach (string argument in arguments)
			{
				commandLine.Append(commandLine.Length == 0 ? "\"" : " \"");
				commandLine.Append(argument.Replace("\\", "\\\\").Replace("\"", "\\\""));
				commandLine.Append("\"");
			}

			ProcessStartInfo startInfo = new ProcessStartInfo(fileName, commandLine.ToString());
			Process process;

			startInfo.UseShellExecute = false;

			try
			{
				process = Process.Start(startInfo);
			}
			catch (Win32Exception e)
			{
				throw new ApplicationException(String.Format("cannot run {0} ({1}): install imagemagick and djvulibre-bin", fileName, e.Message));
			}

			using (process)
			{
				process.WaitForExit();

				if (process.ExitCode != 0)
				{
					throw new ApplicationException(String.Format("{0} {1} failed with exit code {2}", fileName, commandLine, process.ExitCode));
				}
			}
		}
		#endregion

		#region Private data members

		private string installFolder;
		private string schemaFolder;
		private string temporaryFolder;
		#endregion
	}
}
