/*
 * Stores reading lists and their article entries in a per-user database file through one
 * ReadingListDataSet and two table adapters. At construction InitializeObject creates the folder
 * under local application data, copies a template database there on first use and points both
 * adapters at it. Each public method refills the table it needs (the adapters clear before
 * filling), adds, changes or deletes rows, then writes them back with Update. New IDs are one past
 * the largest ID found, titles are made unique case-insensitively by appending a number, and every
 * exception is swallowed and reported as -1, false or null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace WellaVia.Console
{
	/// <summary>
	/// Wrapper component for the reading list database.
	/// </summary>
	public class ReadingListManagerComponent : Component
	{
		public ReadingListManagerComponent()
		{
			this.InitializeComponent();

			this.InitializeObject();
		}

		public ReadingListManagerComponent(IContainer container)
		{
			// Adding to the container lets it dispose this component with its other members.
			container.Add(this);

			this.InitializeComponent();

			this.InitializeObject();
		}

		/// <summary>
		/// Returns the new list's ID, or -1 on any failure. Example: existing IDs 1 and 4 with
		/// titles "New Reading List" and "new reading list 2" give ID 5; differentiators 1 and 2
		/// match, 3 does not, so the title becomes "New Reading List 3".
		/// </summary>
		public long CreateReadingList()
		{
			try
			{
				string title = "New Reading List";

				// Also loads the whole ReadingLists table, so the row added below joins unchanged
				// rows and Update sends only that insert; a null result, from no lists or from an
				// error, is treated as no lists.
				ReadingListDescriptor[] readingListDescriptorArray = this.GetReadingLists();

				long id = 0;

				if (readingListDescriptorArray != null)
				{
					foreach (ReadingListDescriptor readingListDescriptor in readingListDescriptorArray)
					{
						if (readingListDescriptor.ReadingListID > id)
							id = readingListDescriptor.ReadingListID;
					}
				}

				id++;

				int differentiator = 0;
				bool titleFound = false;

				do
				{
					titleFound = false;
					differentiator++;

					// Differentiator 1 stands for the bare title, later ones for "title N".
					string newTitle = (differentiator == 1) ? title : String.Format("{0} {1}", title, differentiator);

					if (readingListDescriptorArray != null)
					{
						foreach (ReadingListDescriptor readingListDescriptor in readingListDescriptorArray)
						{
							// If the title exists, we generate a new title and regenerate the
							// indices.
							if (readingListDescriptor.Title.ToLower() == newTitle.ToLower())
							{
								titleFound = true;
								break;
							}
						}
					}
				}
				while (titleFound == true);

				// NOTE: For some reason there's no need to add the differentiator
				// to the title for the first item in a list.
				if (differentiator != 1)
				{
					// Uses the differentiator that found no match, so the stored title is the one
					// the loop proved free.
					title = String.Format("{0} {1}", title, differentiator);
				}

				this.readingListDataSet.ReadingLists.AddReadingListsRow(id, title);

				this.readingListsTableAdapter.Update(this.readingListDataSet.ReadingLists);

				return id;
			}
			catch (Exception ex)
			{
				return -1;
			}
		}

		/// <summary>
		/// Deletes a reading list.
		/// </summary>
		/// <param name="readingListID"></param>
		/// <returns></returns>
		public bool DeleteReadingList(long readingListID)
		{
			try
			{
				// Replaces the table contents with the row or rows for this ID; only the first is
				// deleted, and entries pointing at the list are not touched here.
				this.readingListsTableAdapter.FillByReadingListID(this.readingListDataSet.ReadingLists, readingListID);

				if (this.readingListDataSet.ReadingLists.Count == 0)
				{
					return false;
				}

				this.readingListDataSet.ReadingLists[0].Delete();

				this.readingListsTableAdapter.Update(this.readingListDataSet.ReadingLists);

				return true;
			}
			catch (Exception ex)
			{
				return false;
			}
		}

		/// <summary>
		/// Renames a list, making the title unique among the other lists only, so a list keeps a
		/// title equal to its own current one without a number. Example: renaming list 3 to "Books"
		/// while list 5 is "books" stores "Books 2". Returns false when the ID does not exist or
		/// anything throws.
		/// </summary>
		public bool RenameReadingList(long readingListID, string title)
		{
			try
			{
				ReadingListDescriptor[] readingListDescriptorArray = this.GetReadingLists();

				int differentiator = 0;
				bool titleFound = false;

				do
				{
					titleFound = false;
					differentiator++;

					string newTitle = (differentiator == 1) ? title : String.Format("{0} {1}", title, differentiator);

					if (readingListDescriptorArray != null)
					{
						foreach (ReadingListDescriptor readingListDescriptor in readingListDescriptorArray)
						{
							// If the title exists, we generate a new title and regenerate the
							// indices.
							if (readingListDescriptor.ReadingListID != readingListID && readingListDescriptor.Title.ToLower() == newTitle.ToLower())
							{
								titleFound = true;
								break;
							}
						}
					}
				}
				while (titleFound == true);

				// NOTE: For some reason there's no need to add the differentiator
				// to the title for the first item in a list.
				if (differentiator != 1)
				{
					title = String.Format("{0} {1}", title, differentiator);
				}

				// Refilling with only the target row discards the full table loaded by
				// GetReadingLists, so Update touches just this row.
				this.readingListsTableAdapter.FillByReadingListID(this.readingListDataSet.ReadingLists, readingListID);

				if (this.readingListDataSet.ReadingLists.Count == 0)
				{
					return false;
				}

				this.readingListDataSet.ReadingLists[0].Title = title;

				this.readingListsTableAdapter.Update(this.readingListDataSet.ReadingLists);

				return true;
			}
			catch (Exception ex)
			{
				return false;
			}
		}

		/// <summary>
		/// Returns all reading lists.
		/// </summary>
		/// <returns></returns>
		public ReadingListDescriptor[] GetReadingLists()
		{
			// Returns null both when there are no lists and on any error, and leaves the full
			// table loaded in the shared dataset.
			try
			{
				this.readingListsTableAdapter.Fill(this.readingListDataSet.ReadingLists);

				if (this.readingListDataSet.ReadingLists.Count == 0)
				{
					return null;
				}

				List<ReadingListDescriptor> list = new List<ReadingListDescriptor>();

				foreach (ReadingListDataSet.ReadingListsRow readingListsRow in this.readingListDataSet.ReadingLists)
				{
					list.Add(new ReadingListDescriptor(readingListsRow.ReadingListID, readingListsRow.Title));
				}

				return list.ToArray();
			}
			catch (Exception ex)
			{
				return null;
			}
		}

		/// <summary>
		/// Reads entries of every list; AddArticleToReadingList relies on this to find the largest
		/// entry ID overall.
		/// </summary>
		public ReadingListEntryDescriptor[] GetReadingListEntries()
		{
			try
			{
				this.readingListEntriesTableAdapter.Fill(this.readingListDataSet.ReadingListEntries);

				if (this.readingListDataSet.ReadingListEntries.Count == 0)
				{
					return null;
				}

				List<ReadingListEntryDescriptor> list = new List<ReadingListEntryDescriptor>();

				foreach (ReadingListDataSet.ReadingListEntriesRow readingListEntriesRow in this.readingListDataSet.ReadingListEntries)
				{
					list.Add(new ReadingListEntryDescriptor(readingListEntriesRow.ReadingListEntryID, readingListEntriesRow.ReadingListID, readingListEntriesRow.ArticleID));
				}

				return list.ToArray();
			}
			catch (Exception ex)
			{
				return null;
			}
		}

		/// <summary>
		/// Returns all reading list entries for a reading list with a given id.
		/// </summary>
		/// <param name="readingListID"></param>
		/// <returns></returns>
		public ReadingListEntryDescriptor[] GetReadingListEntries(long readingListID)
		{
			try
			{
				this.readingListEntriesTableAdapter.FillByReadingListID(this.readingListDataSet.ReadingListEntries, readingListID);

				if (this.readingListDataSet.ReadingListEntries.Count == 0)
				{
					return null;
				}

				List<ReadingListEntryDescriptor> list = new List<ReadingListEntryDescriptor>();

				foreach (ReadingListDataSet.ReadingListEntriesRow readingListEntriesRow in this.readingListDataSet.ReadingListEntries)
				{
					list.Add(new ReadingListEntryDescriptor(readingListEntriesRow.ReadingListEntryID, readingListEntriesRow.ReadingListID, readingListEntriesRow.ArticleID));
				}

				return list.ToArray();
			}
			catch (Exception ex)
			{
				return null;
			}
		}

		/// <summary>
		/// Adds an article to a reading list.
		/// </summary>
		/// <param name="readingListID"></param>
		/// <param name="articleID"></param>
		/// <returns></returns>
		public bool AddArticleToReadingList(long readingListID, long articleID)
		{
			// Entry IDs are one past the largest across all lists, not per list. There is no check
			// for an existing pair, so adding the same article twice stores two entries.
			try
			{
				ReadingListEntryDescriptor[] readingListEntryDescriptorArray = this.GetReadingListEntries();

				long id = 0;

				if (readingListEntryDescriptorArray != null)
				{
					foreach (ReadingListEntryDescriptor readingListEntryDescriptor in readingListEntryDescriptorArray)
					{
						if (readingListEntryDescriptor.ReadingListEntryID > id)
							id = readingListEntryDescriptor.ReadingListEntryID;
					}
				}

				id++;

				// The table was just filled with all entries by GetReadingListEntries, so this new
				// row is the only insert Update sends.
				this.readingListDataSet.ReadingListEntries.AddReadingListEntriesRow(id, readingListID, articleID);

				this.readingListEntriesTableAdapter.Update(this.readingListDataSet.ReadingListEntries);

				return true;
			}
			catch (Exception ex)
			{
				return false;
			}
		}

		/// <summary>
		/// Removes an article from a reading list.
		/// </summary>
		/// <param name="readingListID"></param>
		/// <param name="articleID"></param>
		/// <returns></returns>
		public bool RemoveArticleFromReadingList(long readingListID, long articleID)
		{
			try
			{
				// Loads only entries matching both IDs; every match is deleted, so duplicate
				// entries go together.
				this.readingListEntriesTableAdapter.FillByReadingListIDAndArticleID(this.readingListDataSet.ReadingListEntries, readingListID, articleID);

				if (this.readingListDataSet.ReadingListEntries.Count == 0)
				{
					return false;
				}

				foreach (ReadingListDataSet.ReadingListEntriesRow row in this.readingListDataSet.ReadingListEntries)
				{
					// Delete only marks these filled rows as deleted, so they stay in the table
					// and the loop can keep iterating over it.
					row.Delete();
				}

				this.readingListEntriesTableAdapter.Update(this.readingListDataSet.ReadingListEntries);

				return true;
			}
			catch (Exception ex)
			{
				return false;
			}
		}

		/// <summary>
		/// Initializes the object.
		/// </summary>
		private void InitializeObject()
		{
			try
			{
				// The database ends up at
				// LocalApplicationData\Weltalix\ProductName\ReadingList.db, with ProductName taken
				// from RuntimeInformation.
				string applicationData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Weltalix");

				if (!Directory.Exists(applicationData))
				{
					Directory.CreateDirectory(applicationData);
				}

				string localData = Path.Combine(applicationData, RuntimeInformation.ProductName);
				string databaseFile = Path.Combine(localData, "ReadingList.db");

				if (!Directory.Exists(localData))
				{
					Directory.CreateDirectory(localData);
				}

				// An existing database is never overwritten; the template is copied only when the
				// file is missing.
				if (!File.Exists(databaseFile))
				{
					File.Copy(Path.Combine(RuntimeInformation.DatabasePath, "ReadingList.db"), databaseFile);
				}

				string connectionString = String.Format("Data Source={0}", databaseFile);

				this.readingListsTableAdapter.Connection.ConnectionString = connectionString;
				this.readingListEntriesTableAdapter.Connection.ConnectionString = connectionString;
			}
			catch (Exception e)
			{
				// Any setup failure is recorded in error and swallowed, leaving the adapters with
				// whatever connection string they had.
				this.error = true;
			}
		}

		private bool error;

		private IContainer components;
		/// <summary>
		/// Shared by every method; each Fill replaces what the previous call left in the table.
		/// </summary>
		private ReadingListDataSet readingListDataSet;
		private WellaVia.Console.ReadingListDataSetTableAdapters.ReadingListsTableAdapter readingListsTableAdapter;
		private WellaVia.Console.ReadingListDataSetTableAdapters.ReadingListEntriesTableAdapter readingListEntriesTableAdapter;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.readingListDataSet = new ReadingListDataSet();
			this.readingListsTableAdapter = new WellaVia.Console.ReadingListDataSetTableAdapters.ReadingListsTableAdapter();
			this.readingListEntriesTableAdapter = new WellaVia.Console.ReadingListDataSetTableAdapters.ReadingListEntriesTableAdapter();
			((System.ComponentModel.ISupportInitialize)(this.readingListDataSet)).BeginInit();
			//
			// readingListDataSet
			//
			this.readingListDataSet.DataSetName = "ReadingListDataSet";
			this.readingListDataSet.EnforceConstraints = false;
			this.readingListDataSet.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
			//
			// readingListsTableAdapter
			//
			this.readingListsTableAdapter.ClearBeforeFill = true;
			//
			// readingListEntriesTableAdapter
			//
			this.readingListEntriesTableAdapter.ClearBeforeFill = true;
			((System.ComponentModel.ISupportInitialize)(this.readingListDataSet)).EndInit();
		}

		#endregion
	}
}
