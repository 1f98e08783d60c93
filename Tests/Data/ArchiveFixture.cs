/*
 * Builds an installed archive in a fresh temporary folder and points the program at it, once for
 * the whole Archive collection. The constructor writes the two databases from the shipped SQL,
 * indexes the sample article texts and renders one issue file. Only then does it swap the registry
 * value and XDG_DATA_HOME, saving their old values; Dispose puts those back and deletes the
 * folder. The tests compare across SAMPLE, INDEX and ISSUE_101_PAGE_MAP, so the IDs and page maps
 * in them must agree.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Store;
using Lucene.Net.Util;
using Microsoft.Win32;
using Mono.Data.Sqlite;
using WellaVia.Console;
using Xunit;

namespace WellaVia.Tests.Data
{
	/// <summary>
	/// A temporary install for the data tests: Database/Elvivia.db and Database/ReadingList.db built from the shipped
	/// schemas (Elvivia.db with four issues, the fourth without articles, and four articles), an Index of the articles,
	/// HKLM InstallDirectory pointing at it and LocalApplicationData (XDG_DATA_HOME under Mono) in a temporary folder.
	/// Dispose restores both.
	/// </summary>
	public class ArchiveFixture : IDisposable
	{
		#region Constructors

		/// <summary>
		/// The registry and environment are changed last, so a failure while building files leaves
		/// both untouched.
		/// </summary>
		public ArchiveFixture()
		{
			// Every installed file goes under root/Install, which becomes the InstallDirectory
			// value.
			string database = Path.Combine(Path.Combine(this.root, "Install"), "Database");

			System.IO.Directory.CreateDirectory(database);
			// The schema and the sample rows run as one SQL string, so the inserts follow the
			// table creation. ReadingList.db gets only its schema.
			Execute(Path.Combine(database, "Elvivia.db"), Schema("Elvivia.sql") + SAMPLE);
			Execute(Path.Combine(database, "ReadingList.db"), Schema("ReadingList.sql"));

			using (FSDirectory directory = FSDirectory.Open(Path.Combine(Path.Combine(this.root, "Install"), "Index")))
			using (IndexWriter writer = new IndexWriter(directory, new IndexWriterConfig(LuceneVersion.LUCENE_48, new StandardAnalyzer(LuceneVersion.LUCENE_48))))
			{
				// INDEX alternates ID and text, so i steps by two and i + 1 is the text; INDEX
				// must therefore hold an even number of entries.
				for (int i = 0; i < INDEX.Length; i += 2)
				{
					Document document = new Document();

					// The ID is a StringField: it is indexed as one untokenized term and stored,
					// so a hit can return it. The text is a TextField: the StandardAnalyzer splits
					// it, and it is searchable but not stored.
					document.Add(new StringField("ArticleID", INDEX[i], Field.Store.YES));
					document.Add(new TextField("Text", INDEX[i + 1], Field.Store.NO));
					// Disposing the writer at the end of the using block commits the documents, so
					// the index is complete before any test opens it.
					writer.AddDocument(document);
				}
			}

			// Only issue 101 gets an issue file, and its page names are the same map as issue 1's
			// PageMap row.
			CreateIssueFile(Path.Combine(Path.Combine(this.root, "Install"), "Issues"), ISSUE_101_PAGE_MAP);

			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(KEY))
			{
				// CreateSubKey opens the key if it exists and creates it otherwise; writing under
				// HKLM needs the rights to do so. A missing value reads as null, which Dispose
				// takes as "delete the value".
				this.installDirectory = key.GetValue("InstallDirectory") as string;
				key.SetValue("InstallDirectory", Path.Combine(this.root, "Install"));
			}

			// The old value is kept for Dispose, null if it was unset. Pointing this variable at
			// root/Data is what makes LocalApplicationData resolve inside the temporary folder.
			this.dataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(this.root, "Data"));
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Restores the registry value, then the environment variable (setting null removes it),
		/// then deletes the whole temporary tree, with the databases, index and issue file.
		/// </summary>
		public void Dispose()
		{
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(KEY))
			{
				if (this.installDirectory == null)
				{
					// With false, no exception is thrown if the value is already gone.
					key.DeleteValue("InstallDirectory", false);
				}
				else
				{
					key.SetValue("InstallDirectory", this.installDirectory);
				}
			}

			Environment.SetEnvironmentVariable("XDG_DATA_HOME", this.dataHome);
			System.IO.Directory.Delete(this.root, true);
		}

		/// <summary>
		/// An archive table adapter connected as its callers connect it.
		/// </summary>
		public static T Adapter<T>() where T : TableAdapter, new()
		{
			T adapter = new T();

			// The adapter is given the same connection string the program uses, instead of the one
			// it was generated with.
			adapter.Connection.ConnectionString = RuntimeInformation.ConnectionString;

			return adapter;
		}

		/// <summary>
		/// A column's values, comma separated.
		/// </summary>
		public static string Column(DataTable table, string column)
		{
			List<string> values = new List<string>();

			// Rows are read in table order, so the tests also check the order a query returns.
			// DBNull becomes "", and an empty table gives "".
			foreach (DataRow row in table.Rows)
			{
				values.Add(row[column].ToString());
			}

			return String.Join(",", values.ToArray());
		}
		#endregion

		#region Private methods

		private static string Schema(string fileName, [CallerFilePath] string sourcePath = null)
		{
			// Through CallerFilePath, C# fills sourcePath with this source file's path, so the
			// schemas are read from the source tree two folders up from Tests/Data. That tree must
			// therefore be present when the tests run.
			return File.ReadAllText(Path.Combine(Path.GetDirectoryName(sourcePath), "../../WellaVia.Console/Database/" + fileName));
		}

		/// <summary>
		/// Issues/PB0101.djvu: one 60x80 page per page name (a spread twice as wide), each a grey of its own,
		/// 40 * (page index + 1), with a black 15x20 block in its top-left corner; made with c44 and djvm.
		/// </summary>
		private static void CreateIssueFile(string folder, string pageMap)
		{
			// Example: "C1,1,2,3-4,5,C4" gives six pages, and index 3 is the "3-4" spread.
			string[] pageNames = pageMap.Split(',');
			// The bundle file comes first after -c; each page file is appended below in page
			// order.
			string arguments = "-c \"" + Path.Combine(folder, "PB0101.djvu") + "\"";

			System.IO.Directory.CreateDirectory(folder);
			for (int pageIndex = 0; pageIndex < pageNames.Length; pageIndex++)
			{
				// A hyphenated name stands for two facing pages, hence the double width.
				int width = pageNames[pageIndex].Contains("-") ? 120 : 60;
				// Binary greyscale PGM header: P5, width, height 80 and maximum value 255,
				// followed by one byte per pixel.
				byte[] header = System.Text.Encoding.ASCII.GetBytes(String.Format("P5\n{0} 80\n255\n", width));
				byte[] image = new byte[header.Length + width * 80];
				string pageFile = Path.Combine(folder, pageIndex + ".djvu");

				header.CopyTo(image, 0);
				for (int i = 0; i < width * 80; i++)
				{
					// Pixel i sits at column i % width and row i / width, so the first 15 columns
					// of the first 20 rows are black. For the six pages above, the greys run 40,
					// 80, ..., 240.
					image[header.Length + i] = (byte)((i % width < 15 && i / width < 20) ? 0 : 40 * (pageIndex + 1));
				}
				File.WriteAllBytes(pageFile + ".pgm", image);
				// Each page becomes its own single-page file at 100 dpi, next to its .pgm.
				Run("c44", String.Format("-dpi 100 \"{0}.pgm\" \"{0}\"", pageFile));
				arguments += " \"" + pageFile + "\"";
			}
			Run("djvm", arguments);
		}

		private static void Run(string program, string arguments)
		{
			using (Process process = Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false }))
			{
				process.WaitForExit();
			}
		}

		internal static void Execute(string databaseFile, string sql)
		{
			// A new connection is opened for each call, so the statement is done before the call
			// returns. The method is internal so the shelf tests can change a row and restore it.
			using (SqliteConnection connection = new SqliteConnection("Data Source=" + databaseFile))
			{
				connection.Open();

				using (SqliteCommand command = new SqliteCommand(sql, connection))
				{
					command.ExecuteNonQuery();
				}
			}
		}
		#endregion

		#region Private data members

		private const string KEY = "Software\\Weltalix\\WellaVia\\Elvivia";

		/// <summary>
		/// Equals issue 1's PageMap in SAMPLE, and is public so other tests can reuse it.
		/// </summary>
		public const string ISSUE_101_PAGE_MAP = "C1,1,2,3-4,5,C4";

		/// <summary>
		/// The tests read Issues as ID, number, file name, cover date, year, page count and page
		/// map, and ArticleAuthors as article and author. Issue 4 has no articles and article 13 no
		/// authors; the empty-result cases rely on both.
		/// </summary>
		private const string SAMPLE = @"
INSERT INTO Issues VALUES (1, '101', 'PB0101.djvu', '1953-01-01', 1953, 6, 'C1,1,2,3-4,5,C4');
INSERT INTO Issues VALUES (2, '102', 'PB0102.djvu', '1953-02-01', 1953, 4, 'C1,1,2-3,C4');
INSERT INTO Issues VALUES (3, '5/6', 'PB0005_0006.djvu', '1954-05-01/1954-06-01', 1954, 4, 'C1,1,2-3,C4');
INSERT INTO Issues VALUES (4, '201', 'PB0201.djvu', '1955-01-01', 1955, 2, 'C1,C2');
INSERT INTO Authors VALUES (1, 'Doe, Jane');
INSERT INTO Authors VALUES (2, 'Roe, Richard');
INSERT INTO Categories VALUES (1, 'Fiction');
INSERT INTO Categories VALUES (2, 'Science');
INSERT INTO Categories VALUES (3, 'Humor');
INSERT INTO Articles VALUES (10, 1, 'Moon Rockets', 'Jane Doe', '3-4', 'Rockets to the moon.', 2, NULL, NULL);
INSERT INTO Articles VALUES (11, 1, 'The Last Laugh', 'Richard Roe', '4', 'A clown.', 3, 1, NULL);
INSERT INTO Articles VALUES (12, 2, 'Star Garden', 'Jane Doe and Richard Roe', '1', 'Flowers.', 1, NULL, NULL);
INSERT INTO Articles VALUES (13, 3, 'Ocean Depths', NULL, NULL, NULL, 2, NULL, NULL);
INSERT INTO ArticleAuthors VALUES (10, 1);
INSERT INTO ArticleAuthors VALUES (11, 2);
INSERT INTO ArticleAuthors VALUES (12, 1);
INSERT INTO ArticleAuthors VALUES (12, 2);";

		/// <summary>
		/// Each text repeats its article's title and byline, so full-text search finds author names
		/// too. "moon" occurs in articles 10 and 13 only.
		/// </summary>
		private static readonly string[] INDEX = new string[] {
			"10", "Moon Rockets Jane Doe atomic rockets fly to the moon",
			"11", "The Last Laugh Richard Roe a clown tells a joke",
			"12", "Star Garden Jane Doe and Richard Roe flowers grow on a distant star",
			"13", "Ocean Depths a submarine dives under the moon light" };

		/// <summary>
		/// A new Guid per fixture keeps separate runs out of each other's folders.
		/// </summary>
		private string root = Path.Combine(Path.GetTempPath(), "WellaViaData" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// The InstallDirectory value found before the swap, or null.
		/// </summary>
		private string installDirectory;
		private string dataHome;
		#endregion
	}

	/// <summary>
	/// The tests that share the temporary install; they run one after the other.
	/// </summary>
	[CollectionDefinition("Archive")]
	public class ArchiveCollection : ICollectionFixture<ArchiveFixture>
	{
	}
}
