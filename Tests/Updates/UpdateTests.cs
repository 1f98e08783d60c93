/*
 * Tests both halves of updating: UpdateTests serves canned answers from a local HttpListener to
 * CheckForUpdates and DownloadUpdates, and UpdaterTests calls the Updater form's private steps by
 * reflection on folders under the temp folder. In UpdateTests each test fills the answers
 * dictionary before any request, the listener callback reads it on its own thread and records the
 * check's query, and Dispose undoes the folder changes the constructor made.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Xml;
using WellaVia.Console;
using Xunit;

namespace WellaVia.Tests.Updates
{
	/// <summary>
	/// CheckForUpdates and DownloadUpdates against an HttpListener on 127.0.0.1 that the test starts.
	/// </summary>
	/// <remarks>
	/// CheckForUpdates reads the server address from the appSettings value "UpdateServerUrl". Mono reads a
	/// process's configuration once and hands out read-only copies of appSettings, so each check runs in an
	/// AppDomain of its own whose configuration file points at the listener.
	/// DownloadUpdates writes into the real Updates folder: an existing one is moved aside and put back.
	/// </remarks>
	public class UpdateTests : IDisposable
	{
		#region Fields

		/// <summary>
		/// Filled by each test before its first request and read on the listener's thread; keys are
		/// absolute paths that start with a slash.
		/// </summary>
		private Dictionary<string, byte[]> answers = new Dictionary<string, byte[]>();
		private HttpListener httpListener = new HttpListener();
		private string serverUrl;
		/// <summary>
		/// Written by the listener thread when /check is requested, so a test reads it only after
		/// the check call has returned.
		/// </summary>
		private string lastCheckQuery;
		private string tempFolder = Path.Combine(Path.GetTempPath(), "WellaViaUpdateTests-" + Guid.NewGuid().ToString("N"));
		private string updatesFolder;
		/// <summary>
		/// The outermost folder on the Updates path that did not exist before the test, and so the
		/// one Dispose deletes whole.
		/// </summary>
		private string createdFolder;
		private string backupFolder;

		#endregion

		#region Set-up and clean-up

		/// <summary>
		/// Moves an existing Updates folder aside (or notes the first of its folders that the test will create)
		/// and starts the listener on a free port.
		/// </summary>
		public UpdateTests()
		{
			Directory.CreateDirectory(this.tempFolder);

			this.updatesFolder = Path.Combine(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Weltalix"), "Elvivia"), "Updates");
			this.createdFolder = this.updatesFolder;
			if (Directory.Exists(this.updatesFolder))
			{
				this.backupFolder = this.updatesFolder + ".tests-" + Guid.NewGuid().ToString("N");
				Directory.Move(this.updatesFolder, this.backupFolder);
			}
			else
			{
				// Walks up while the parent is missing: if only the CommonApplicationData folder
				// exists, createdFolder ends two levels above Updates, so clean-up removes the
				// whole new chain.
				while (!Directory.Exists(Path.GetDirectoryName(this.createdFolder)))
				{
					this.createdFolder = Path.GetDirectoryName(this.createdFolder);
				}
			}

			this.serverUrl = string.Format("http://127.0.0.1:{0}/", FreePort());
			this.httpListener.Prefixes.Add(this.serverUrl);
			this.httpListener.Start();
			// Only one request is awaited at a time; the callback starts the wait for the next.
			this.httpListener.BeginGetContext(new AsyncCallback(this.httpListener_GetContext), null);
		}

		/// <summary>
		/// Stops the listener, removes what the test wrote and puts a moved Updates folder back.
		/// </summary>
		public void Dispose()
		{
			// Closing first makes the pending EndGetContext throw, which ends the accept loop
			// before the folders are touched.
			this.httpListener.Close();
			if (Directory.Exists(this.createdFolder))
			{
				Directory.Delete(this.createdFolder, true);
			}
			if (this.backupFolder != null)
			{
				Directory.Move(this.backupFolder, this.updatesFolder);
			}
			Directory.Delete(this.tempFolder, true);
		}

		#endregion

		#region Tests

		[Fact]
		public void AvailableUpdatesAreDownloadedIntoTheUpdatesFolder()
		{
			this.answers["/files/WellaVia.UI.dll"] = Encoding.UTF8.GetBytes("new library");
			this.answers["/files/Help/Index.txt"] = Encoding.UTF8.GetBytes("new help");
			// The check answer lists two updates whose addresses point back at this listener, one
			// in a subfolder, so the download must recreate Help below the Updates folder.
			this.answers["/check"] = Encoding.UTF8.GetBytes(string.Format("<updates><update file=\"WellaVia.UI.dll\" url=\"{0}files/WellaVia.UI.dll\"/><update file=\"Help/Index.txt\" url=\"{0}files/Help/Index.txt\"/></updates>", this.serverUrl));

			string updatesXml;
			Assert.Equal(CheckForUpdatesResult.UpdatesAvailable, Check(this.serverUrl + "check", out updatesXml));
			// The product, major and build passed to PerformCheck reach the server as this query
			// string.
			Assert.Equal("?product=Elvivia&major=1&build=2007", this.lastCheckQuery);

			XmlDocument updatesXmlDocument = new XmlDocument();
			updatesXmlDocument.LoadXml(updatesXml);
			Assert.Equal(DownloadUpdatesResult.Success, new DownloadUpdates(updatesXmlDocument).PerformDownload());
			Assert.Equal("new library", File.ReadAllText(Path.Combine(RuntimeInformation.UpdatesFolder, "WellaVia.UI.dll")));
			Assert.Equal("new help", File.ReadAllText(Path.Combine(Path.Combine(RuntimeInformation.UpdatesFolder, "Help"), "Index.txt")));
		}

		[Fact]
		public void AnAnswerWithoutUpdateElementsMeansNoUpdates()
		{
			this.answers["/check"] = Encoding.UTF8.GetBytes("<updates/>");

			string updatesXml;
			Assert.Equal(CheckForUpdatesResult.NoUpdates, Check(this.serverUrl + "check", out updatesXml));
			Assert.Null(updatesXml);
		}

		[Fact]
		public void AServerThatIsDownIsAConnectionError()
		{
			string updatesXml;
			// A port that was just free has no listener, so the request is refused.
			Assert.Equal(CheckForUpdatesResult.ConnectionError, Check(string.Format("http://127.0.0.1:{0}/check", FreePort()), out updatesXml));
			Assert.Null(updatesXml);
		}

		[Fact]
		public void AFileMissingOnTheServerIsAConnectionErrorAndLeavesNoDownloads()
		{
			XmlDocument updatesXmlDocument = new XmlDocument();
			updatesXmlDocument.LoadXml(string.Format("<updates><update file=\"WellaVia.UI.dll\" url=\"{0}files/WellaVia.UI.dll\"/></updates>", this.serverUrl));

			Assert.Equal(DownloadUpdatesResult.ConnectionError, new DownloadUpdates(updatesXmlDocument).PerformDownload());
			// The folder must still exist for GetFileSystemEntries to succeed; it is expected
			// empty because no answer was stored and the listener returned 404.
			Assert.Empty(Directory.GetFileSystemEntries(RuntimeInformation.UpdatesFolder));
		}

		[Fact]
		public void AnUpdateWithoutAnAddressIsAConnectionError()
		{
			XmlDocument updatesXmlDocument = new XmlDocument();
			updatesXmlDocument.LoadXml("<updates><update file=\"WellaVia.UI.dll\"/></updates>");

			Assert.Equal(DownloadUpdatesResult.ConnectionError, new DownloadUpdates(updatesXmlDocument).PerformDownload());
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Runs CheckForUpdates.PerformCheck("Elvivia", 1, 2007) in an AppDomain whose appSettings hold UpdateServerUrl.
		/// </summary>
		private CheckForUpdatesResult Check(string updateServerUrl, out string updatesXml)
		{
			// Each check gets its own file in the temp folder, so the address written here is the
			// only UpdateServerUrl the new domain sees.
			string configurationFile = Path.Combine(this.tempFolder, "CheckForUpdates.config");
			File.WriteAllText(configurationFile, string.Format("<?xml version=\"1.0\"?><configuration><appSettings><add key=\"UpdateServerUrl\" value=\"{0}\"/></appSettings></configuration>", updateServerUrl));

			AppDomainSetup appDomainSetup = new AppDomainSetup();
			// Pointing ApplicationBase at the test assembly's folder lets the new domain load the
			// test assembly and what it references from there.
			appDomainSetup.ApplicationBase = Path.GetDirectoryName(typeof(UpdateTests).Assembly.Location);
			appDomainSetup.ConfigurationFile = configurationFile;

			AppDomain appDomain = AppDomain.CreateDomain("CheckForUpdates", null, appDomainSetup);
			try
			{
				// The callback runs inside the new domain; its results come back through that
				// domain's data slots.
				appDomain.DoCallBack(new CrossAppDomainDelegate(PerformCheckInThisAppDomain));
				updatesXml = (string)appDomain.GetData("UpdatesXml");
				return (CheckForUpdatesResult)appDomain.GetData("Result");
			}
			finally
			{
				AppDomain.Unload(appDomain);
			}
		}

		/// <summary>
		/// Static so the delegate carries no UpdateTests instance into the other domain; the
		/// document is stored as its OuterXml string rather than as the XmlDocument, so that only a
		/// string and the enum cross the domain boundary.
		/// </summary>
		private static void PerformCheckInThisAppDomain()
		{
			CheckForUpdates checkForUpdates = new CheckForUpdates();
			AppDomain.CurrentDomain.SetData("Result", checkForUpdates.PerformCheck("Elvivia", 1, 2007));
			AppDomain.CurrentDomain.SetData("UpdatesXml", checkForUpdates.UpdatesXmlDocument == null ? null : checkForUpdates.UpdatesXmlDocument.OuterXml);
		}

		private static int FreePort()
		{
			// Port 0 asks the system for any free loopback port; stopping the listener releases it
			// for the caller.
			TcpListener tcpListener = new TcpListener(IPAddress.Loopback, 0);
			tcpListener.Start();
			int port = ((IPEndPoint)tcpListener.LocalEndpoint).Port;
			tcpListener.Stop();
			return port;
		}

		/// <summary>
		/// Answers a request with the bytes stored for its path, or 404.
		/// </summary>
		private void httpListener_GetContext(IAsyncResult asyncResult)
		{
			HttpListenerContext context;
			try
			{
				context = this.httpListener.EndGetContext(asyncResult);
				// The next wait starts before this request is answered, so a request that arrives
				// meanwhile is still accepted.
				this.httpListener.BeginGetContext(new AsyncCallback(this.httpListener_GetContext), null);
			}
			catch (Exception)
			{
				// Reached after Close; returning without starting another wait ends the loop.
				return;
			}

			string path = context.Request.Url.AbsolutePath;
			if (path == "/check")
			{
				// Only the check request's query is kept; file downloads do not overwrite it.
				this.lastCheckQuery = context.Request.Url.Query;
			}

			byte[] answer;
			if (this.answers.TryGetValue(path, out answer))
			{
				// The length is set before the first write, while the headers can still change.
				context.Response.ContentLength64 = answer.Length;
				context.Response.OutputStream.Write(answer, 0, answer.Length);
			}
			else
			{
				context.Response.StatusCode = 404;
			}
			context.Response.Close();
		}

		#endregion
	}

	/// <summary>
	/// The Updater's move of the Updates folder into the install folder, through the private steps of
	/// MainForm.backgroundWorkerDoUpdate_DoWork, on an Updates and an install folder under the temp folder.
	/// </summary>
	public class UpdaterTests : IDisposable
	{
		#region Fields

		/// <summary>
		/// A fresh root for each instance; xUnit creates one instance per test, so each test starts
		/// from the files the constructor writes.
		/// </summary>
		private string rootFolder = Path.Combine(Path.GetTempPath(), "WellaViaUpdaterTests-" + Guid.NewGuid().ToString("N"));
		private string updatesFolder;
		private string installFolder;
		/// <summary>
		/// The Updater's form, whose private methods and updateDescriptorList field are reached
		/// only by reflection.
		/// </summary>
		private WellaVia.Updater.MainForm mainForm = new WellaVia.Updater.MainForm();

		#endregion

		#region Set-up and clean-up

		/// <summary>
		/// Downloaded updates of two installed files, plus a new Updater.
		/// </summary>
		public UpdaterTests()
		{
			this.updatesFolder = Path.Combine(this.rootFolder, "Updates");
			this.installFolder = Path.Combine(this.rootFolder, "Install");
			WriteFile(this.updatesFolder, "WellaVia.Console.exe", "new console");
			WriteFile(this.updatesFolder, "WellaVia.Updater.New.exe", "new updater");
			WriteFile(Path.Combine(this.updatesFolder, "Help"), "Index.txt", "new help");
			WriteFile(this.installFolder, "WellaVia.Console.exe", "old console");
			WriteFile(Path.Combine(this.installFolder, "Help"), "Index.txt", "old help");
		}

		public void Dispose()
		{
			this.mainForm.Dispose();
			Directory.Delete(this.rootFolder, true);
		}

		#endregion

		#region Tests

		[Fact]
		public void EveryUpdateButTheNewUpdaterGoesToTheSamePathInTheInstallFolder()
		{
			Assert.True(BuildUpdateDescriptorList());

			List<string> moves = new List<string>();
			foreach (object updateDescriptor in (IEnumerable)typeof(WellaVia.Updater.MainForm).GetField("updateDescriptorList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(this.mainForm))
			{
				moves.Add(Property(updateDescriptor, "SourceFileName") + " -> " + Property(updateDescriptor, "DestinationFileName"));
			}
			// Sorting makes the check independent of the order the folder walk yields; the Help
			// path sorts before WellaVia.Console.exe.
			moves.Sort();

			// WellaVia.Updater.New.exe is absent from the expected moves, and each destination
			// keeps the source's path relative to its root.
			Assert.Equal(new string[] { Move(Path.Combine("Help", "Index.txt")), Move("WellaVia.Console.exe") }, moves);
		}

		[Fact]
		public void AnUpdatesFolderWithOnlyTheNewUpdaterIsNoUpdate()
		{
			File.Delete(Path.Combine(this.updatesFolder, "WellaVia.Console.exe"));
			Directory.Delete(Path.Combine(this.updatesFolder, "Help"), true);

			// With only the new Updater left there is nothing to move, so building the list
			// reports false.
			Assert.False(BuildUpdateDescriptorList());
		}

		[Fact]
		public void AFailedUpdateLeavesEveryInstalledFileAsItWas()
		{
			Assert.True(BuildUpdateDescriptorList());

			// Under Mono File.GetAccessControl throws PlatformNotSupportedException: the first move is rolled back.
			Assert.False((bool)Invoke("DoUpdates"));
			Invoke("UndoUpdates");

			Assert.Equal("old console", File.ReadAllText(Path.Combine(this.installFolder, "WellaVia.Console.exe")));
			Assert.Equal("old help", File.ReadAllText(Path.Combine(Path.Combine(this.installFolder, "Help"), "Index.txt")));
			// Exactly two files means no update was left behind in the install folder.
			Assert.Equal(2, Directory.GetFiles(this.installFolder, "*", SearchOption.AllDirectories).Length);
			Assert.Equal("new console", File.ReadAllText(Path.Combine(this.updatesFolder, "WellaVia.Console.exe")));
			Assert.Equal("new help", File.ReadAllText(Path.Combine(Path.Combine(this.updatesFolder, "Help"), "Index.txt")));
		}

		#endregion

		#region Helpers

		private bool BuildUpdateDescriptorList()
		{
			// The arguments are the Updates root, the install root and the folder to walk, here
			// the root itself.
			return (bool)Invoke("BuildUpdateDescriptorList", this.updatesFolder, this.installFolder, new DirectoryInfo(this.updatesFolder));
		}

		private object Invoke(string methodName, params object[] arguments)
		{
			// The method is found by name alone among non-public instance methods, so that name
			// must not be overloaded there.
			return typeof(WellaVia.Updater.MainForm).GetMethod(methodName, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this.mainForm, arguments);
		}

		private static object Property(object target, string propertyName)
		{
			return target.GetType().GetProperty(propertyName).GetValue(target, null);
		}

		/// <summary>
		/// Builds the same "source -&gt; destination" text as the test's loop, for one path
		/// relative to both roots.
		/// </summary>
		private string Move(string relativePath)
		{
			return Path.Combine(this.updatesFolder, relativePath) + " -> " + Path.Combine(this.installFolder, relativePath);
		}

		private static void WriteFile(string folder, string fileName, string text)
		{
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, fileName), text);
		}

		#endregion
	}
}
