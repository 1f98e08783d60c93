/*
 * Runs a small progress window that installs staged update files into the install directory and
 * then relaunches the console executable. Main accepts only the expected arguments. The form's
 * first paint starts a background worker, which waits until the console executable can be opened
 * exclusively. The worker then builds one descriptor per staged file and moves each file into
 * place, keeping a backup of any file it replaces. On the first failure it rolls back; on success
 * it deletes the backups. It reports the outcome on the UI thread before closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Diagnostics;
using System.Security.AccessControl;
using System.Security.Principal;

namespace WellaVia.Updater
{
	class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			bool hardDiskMode = false;
			// The comparison is exact and case-sensitive. "GoGoUpdater" alone, or followed by
			// "HardDiskMode", starts the form; any other arguments, including none, end the
			// process without showing anything.
			if (args.Length == 2 && args[0] == "GoGoUpdater" && args[1] == "HardDiskMode")
			{
				hardDiskMode = true;
			}
			else if (args.Length != 1 || args[0] != "GoGoUpdater")
			{
				return;
			}
			System.Windows.Forms.Application.Run(new MainForm(hardDiskMode));
		}
	}

	/// <summary>
	/// Holds the staged-update list and the worker that drives it. The list is filled and consumed
	/// on the worker thread, while progress and the final result come back through the worker's
	/// events on the UI thread.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		#region Constructors

		public MainForm()
		{
			InitializeComponent();
		}

		public MainForm(bool hardDiskMode)
		{
			InitializeComponent();
			this.hardDiskMode = hardDiskMode;
		}

		#endregion

		#region Overridden Framework Methods

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			base.OnPaint(e);
			// The flag starts the worker once, after the window is first drawn; calling
			// RunWorkerAsync again while it is busy would throw InvalidOperationException.
			if (!firstPaint)
			{
				firstPaint = true;
				backgroundWorkerDoUpdate.RunWorkerAsync();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

	
		#endregion

		#region Private Methods

		private void backgroundWorkerDoUpdate_DoWork(object sender, DoWorkEventArgs e)
		{
			string wellaViaConsoleFullName = Path.Combine(RuntimeInformation.InstallDirectory, "WellaVia.Console.exe");

			Thread.Sleep(2000);
			// Opening with FileShare.None succeeds only when no other process holds the console
			// executable open. A sharing failure shows a blocking prompt and retries after it is
			// dismissed. A missing file ends the wait, since there is nothing to replace. An
			// access denial ends the worker with false without attempting any update.
			while (true)
			{
				try
				{
					using (FileStream fileStream = new FileStream(wellaViaConsoleFullName, FileMode.Open, FileAccess.Read, FileShare.None))
					{
						break;
					}
				}
				catch (UnauthorizedAccessException)
				{
					e.Result = false;
					return;
				}
				catch (Exception)
				{
					if (!File.Exists(wellaViaConsoleFullName))
					{
						break;
					}
					MessageBox.Show("Please close all running instances of the Northwind Manager application.", "Northwind Audio");
				}
			}
			try
			{
				DirectoryInfo destinationDirectoryInfo = new DirectoryInfo(RuntimeInformation.InstallDirectory);
				DirectoryInfo sourceDirectoryInfo = new DirectoryInfo(RuntimeInformation.UpdatesFolder);

				// Descriptors are all built before any file moves, so an unreadable folder or an
				// empty updates folder stops the run with no file touched.
				if (!BuildUpdateDescriptorList(sourceDirectoryInfo.FullName, destinationDirectoryInfo.FullName, sourceDirectoryInfo))
				{
					e.Result = false;
				}
				else if (!DoUpdates())
				{
					UndoUpdates();
					e.Result = false;
				}
				else
				{
					// Backups are deleted only after every file has moved.
					CompleteUpdates();
					e.Result = true;
				}
			}
			catch (Exception)
			{
				e.Result = false;
			}
		}

		private void backgroundWorkerDoUpdate_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			progressBar.Value = e.ProgressPercentage;
		}

		private void backgroundWorkerDoUpdate_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			try
			{
				// Reading e.Result rethrows when DoWork ended with an exception; the empty catch
				// lets the relaunch below still run.
				if (!(bool)e.Result)
				{
					MessageBox.Show(this, "Updates are available but could not be installed.\r\nPlease log in as an Administrator and run the WellaVia to download and install the updates.", "WellaVia - Software Update", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			catch (Exception)
			{
			}
			try
			{
				// The console executable is relaunched with this argument whether or not the
				// update succeeded.
				Process.Start(Path.Combine(RuntimeInformation.InstallDirectory, "WellaVia.Console.exe"), "NoCheckForUpdates");
			}
			catch (Exception exception)
			{
				MessageBox.Show(this, exception.Message, "WellaVia - Software Update", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			Close();
		}

		/// <summary>
		/// Walks the source tree depth-first and maps each file to the same relative path under the
		/// destination root, appending to the shared list. For root C:\U, file C:\U\bin\a.dll and
		/// destination C:\I, Substring drops the first 4 characters to leave \bin\a.dll, giving
		/// C:\I\bin\a.dll. The lowercase check leaves out one named file in any folder. Only the
		/// root call's result is used: true when the list holds at least one descriptor.
		/// </summary>
		private bool BuildUpdateDescriptorList(string rootSourceFolder, string rootDestinationFolder, DirectoryInfo sourceDirectoryInfo)
		{
			try
			{
				FileInfo[] fileInfoList = sourceDirectoryInfo.GetFiles();
				if (fileInfoList != null && fileInfoList.Length > 0)
				{
					foreach (FileInfo fileInfo in fileInfoList)
					{
						if (fileInfo.Name.ToLower() != "wellavia.updater.new.exe")
						{
							updateDescriptorList.Add(new UpdateDescriptor(fileInfo.FullName, rootDestinationFolder + fileInfo.FullName.Substring(rootSourceFolder.Length)));
						}
					}
				}

				DirectoryInfo[] directoryInfoList = sourceDirectoryInfo.GetDirectories();
				if (directoryInfoList != null && directoryInfoList.Length > 0)
				{
					foreach (DirectoryInfo directoryInfo in directoryInfoList)
					{
						BuildUpdateDescriptorList(rootSourceFolder, rootDestinationFolder, directoryInfo);
					}
				}
				return (updateDescriptorList.Count > 0);
			}
			catch (Exception)
			{
				// A subfolder that cannot be read fails the whole list, not only itself.
				if (sourceDirectoryInfo.FullName != rootSourceFolder)
				{
					throw;
				}
				return false;
			}
		}

		/// <summary>
		/// Moves files in list order and reports progress after each success; for 3 files the bar
		/// goes to 33, 67 and 100.
		/// </summary>
		private bool DoUpdates()
		{
			for (int i = 0; i < updateDescriptorList.Count; i++)
			{
				bool ok = updateDescriptorList[i].DoUpdate();
				if (!ok)
				{
					return false;
				}
				backgroundWorkerDoUpdate.ReportProgress(Percent(i + 1, updateDescriptorList.Count));
			}
			return true;
		}

		/// <summary>
		/// A descriptor whose DoUpdate returned false has already put its files back and is not
		/// marked done, so it is skipped here and only earlier descriptors are reversed.
		/// </summary>
		private void UndoUpdates()
		{
			foreach (UpdateDescriptor updateDescriptor in updateDescriptorList)
			{
				if (updateDescriptor.Done)
				{
					updateDescriptor.UndoUpdate();
				}
			}
		}

		private void CompleteUpdates()
		{
			foreach (UpdateDescriptor updateDescriptor in updateDescriptorList)
			{
				updateDescriptor.CompleteUpdate();
			}
		}

		/// <summary>
		/// decimal.Round with no mode rounds halves to even: 1 of 8 gives 12.5, which becomes 12,
		/// while 3 of 8 gives 37.5, which becomes 38. A zero total throws DivideByZeroException;
		/// DoUpdates only calls this with a positive count.
		/// </summary>
		public static int Percent(int current, int total)
		{
			decimal currentDecimal = current;
			decimal totalDecimal = total;
			return (int) decimal.Round(currentDecimal / totalDecimal * 100, 0);
		}
		#endregion

		#region Helper Classes

		#region UpdateDescriptor

		/// <summary>
		/// Tracks one staged file through move, rollback and cleanup. done becomes true only once
		/// the file is in place with its access rule set. backupDestinationFileName holds the
		/// renamed file it replaced until CompleteUpdate or UndoUpdate clears it.
		/// </summary>
		class UpdateDescriptor
		{
			#region Constructors

			public UpdateDescriptor(string sourceFileName, string destinationFileName)
			{
				this.sourceFileName = sourceFileName;
				this.destinationFileName = destinationFileName;
			}

			#endregion

			#region Public Properties

			public bool Done
			{
				get
				{
					return done;
				}
			}

			public string SourceFileName
			{
				get
				{
					return sourceFileName;
				}
				set
				{
					sourceFileName = value;
				}
			}

			public string DestinationFileName
			{
				get
				{
					return destinationFileName;
				}
				set
				{
					destinationFileName = value;
				}
			}

			#endregion

			#region Public Methods

			/// <summary>
			/// Renames any existing destination to a random .tmp name in its own folder, or creates
			/// the destination folder, then moves the staged file over and grants the built-in
			/// Users group read and execute. If the move or the permission change fails, it moves
			/// the file back to its staged path and restores the renamed original, ignoring errors
			/// during that restore, and returns false. Calling it again after success throws
			/// InvalidOperationException.
			/// </summary>
			public bool DoUpdate()
			{
				if (done)
				{
					throw new InvalidOperationException();
				}
				bool destinationExists;
				try
				{
					destinationExists = File.Exists(destinationFileName);
				}
				catch (Exception)
				{
					return false;
				}
				if (destinationExists)
				{
					string tmpFileName = Path.Combine(Path.GetDirectoryName(destinationFileName), string.Format("{0}.tmp", Guid.NewGuid().ToString()));
					try
					{
						File.Move(destinationFileName, tmpFileName);
						backupDestinationFileName = tmpFileName;
					}
					catch (Exception)
					{
						if (File.Exists(tmpFileName))
						{
							File.Delete(tmpFileName);
						}
						return false;
					}
				}
				else
				{
					try
					{
						string destinationDirectoryName = Path.GetDirectoryName(destinationFileName);
						if (!Directory.Exists(destinationDirectoryName))
						{
							Directory.CreateDirectory(destinationDirectoryName);
						}
					}
					catch (Exception)
					{
						return false;
					}
				}
				try
				{
					File.Move(sourceFileName, destinationFileName);
					FileSecurity fileSecurity = File.GetAccessControl(destinationFileName);
					fileSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null), FileSystemRights.ReadAndExecute, AccessControlType.Allow));
					File.SetAccessControl(destinationFileName, fileSecurity);
					done = true;
					return true;
				}
				catch (Exception)
				{
					try
					{
						if (File.Exists(destinationFileName))
						{
							File.Move(destinationFileName, sourceFileName);
						}
						if (backupDestinationFileName != null)
						{
							File.Move(backupDestinationFileName, destinationFileName);
						}
					}
					catch (Exception)
					{
					}
					return false;
				}
			}

			/// <summary>
			/// Reverses a completed DoUpdate by moving the installed file back to its staged path
			/// and renaming the backup into place. A failure on either move ends the undo silently,
			/// leaving files where they are at that point.
			/// </summary>
			public void UndoUpdate()
			{
				if (!done)
				{
					throw new InvalidOperationException();
				}
				try
				{
					if (File.Exists(destinationFileName))
					{
						File.Move(destinationFileName, sourceFileName);
					}
					if (backupDestinationFileName != null)
					{
						File.Move(backupDestinationFileName, destinationFileName);
						backupDestinationFileName = null;
					}
				}
				catch (Exception)
				{
					return;
				}
			}

			/// <summary>
			/// Deletion errors are swallowed, so a backup that cannot be deleted stays beside the
			/// installed file under its .tmp name.
			/// </summary>
			public void CompleteUpdate()
			{
				try
				{
					if (backupDestinationFileName != null)
					{
						File.Delete(backupDestinationFileName);
						backupDestinationFileName = null;
					}
				}
				catch (Exception)
				{
				}
			}
			#endregion

			#region Private Variables

			private bool done;
			private string sourceFileName;
			private string destinationFileName;
			private string backupDestinationFileName;

			#endregion
		}
		#endregion
		#endregion

		#region Private Constants

		private const int WAIT_TIMEOUT_SECONDS = 30;

		#endregion

		#region Private Variables

		private System.ComponentModel.IContainer components;
		private System.ComponentModel.BackgroundWorker backgroundWorkerUpdater;
		private System.ComponentModel.BackgroundWorker backgroundWorkerDoUpdate;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.Label label1;
		private bool hardDiskMode;
		private bool firstPaint;
		/// <summary>
		/// Filled by BuildUpdateDescriptorList and then walked in the same order by DoUpdates,
		/// UndoUpdates and CompleteUpdates, all on the worker thread.
		/// </summary>
		private List<UpdateDescriptor> updateDescriptorList = new List<UpdateDescriptor>();

		#endregion

		#region Initialize Component

		private void InitializeComponent()
		{
			this.backgroundWorkerUpdater = new System.ComponentModel.BackgroundWorker();
			this.backgroundWorkerDoUpdate = new System.ComponentModel.BackgroundWorker();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// backgroundWorkerUpdater
			// 
			this.backgroundWorkerUpdater.WorkerReportsProgress = true;
			this.backgroundWorkerUpdater.WorkerSupportsCancellation = true;
			// 
			// backgroundWorkerDoUpdate
			// 
			this.backgroundWorkerDoUpdate.WorkerReportsProgress = true;
			this.backgroundWorkerDoUpdate.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerDoUpdate_DoWork);
			this.backgroundWorkerDoUpdate.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerDoUpdate_RunWorkerCompleted);
			this.backgroundWorkerDoUpdate.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorkerDoUpdate_ProgressChanged);
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(12, 27);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(363, 23);
			this.progressBar.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(88, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Update progress:";
			// 
			// MainForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(387, 64);
			this.ControlBox = false;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.progressBar);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "WellaVia - Software Update";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
