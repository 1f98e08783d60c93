using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.IO;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using WellaVia.Core;

namespace WellaVia.Console
{
    /// <summary>
    /// Tracks which optical drives hold a disc with a known volume label and finds the drive for a
    /// given year's disc. LoadedOurDriveInfoCollectionChanged is raised whenever that drive list is
    /// updated.
    /// </summary>
    public class DVDManagerComponent : System.ComponentModel.Component
    {
        [DllImport("kernel32.dll", CharSet=CharSet.Auto)]
        static extern IntPtr LoadLibrary(string lpFileName);

        [DllImport("kernel32", SetLastError=true)]
        static extern bool FreeLibrary(IntPtr hModule);

        private byte[] dllHash = new byte[] { 0x24, 0xe7, 0x3d, 0x0c, 0x40, 0x38, 0xe0, 0x86, 0xa4, 0xe8, 0xef, 0x33, 0x83, 0x9d, 0x51, 0xf6, 0x5c, 0x35, 0x53, 0xae };
        private List<string> registeredVolumeLabelList = new List<string>();
        private List<OurDriveInfo> loadedOurDriveInfoList = new List<OurDriveInfo>();
        private bool validDLL;
        private bool alreadyInitialized;
        private System.ComponentModel.IContainer components;
        private System.ComponentModel.BackgroundWorker backgroundWorker;

        #region Declare Events

        // Reference: http://msdn.microsoft.com/en-us/library/w369ty8x.aspx
        // Reference: http://msdn.microsoft.com/en-us/library/8627sbea.aspx
        public event EventHandler BeginVerification;
        public event EventHandler EndVerification;

        #endregion

        public DVDManagerComponent()
        {
            this.InitializeComponent();
            this.InitializeObject();
        }

        public DVDManagerComponent(IContainer container)
        {
            container.Add(this);
            this.InitializeComponent();
            this.InitializeObject();
        }

        public event EventHandler LoadedOurDriveInfoCollectionChanged;

        public Collection<OurDriveInfo> LoadedOurDriveInfoCollection
        {
            get
            {
                // Collection<T> wraps the list instead of copying it, so a returned collection
                // reflects later adds and removes.
                return new Collection<OurDriveInfo>(loadedOurDriveInfoList);
            }
        }



        #region Component/Driver Exposed Methods

        // This method is called when a disk is inserted in a drive
        public void DiscInserted(string name)
        {
            try
            {
                // If the drive has no readable media, this throws. The catch below then skips both
                // the add and the change event.
                DriveInfo driveInfo = new DriveInfo(name);
                loadedOurDriveInfoList.Add(new OurDriveInfo(name, driveInfo.VolumeLabel));
                this.OnLoadedOurDriveInfoCollectionChanged(EventArgs.Empty);
            }
            catch (Exception)
            {
                // just ignore, this indicates that the drive cannot get information because there is no disk probably
            }
        }



        // This method is called when windows removes the DVD drive once a
        // disk is removed(DVD drive is no longer available)
        public void DiscRemoved(string name)
        {
            // Only the first entry with this name is removed.
            OurDriveInfo found = null;

            // now loop through our collection to see if we had the drive
            // stored so we can remove it.
            foreach (OurDriveInfo odi in loadedOurDriveInfoList)
            {
                if (odi.Name == name)
                {
                    found = odi;
                    break;
                }
            }

            if (found != null)
            {
                loadedOurDriveInfoList.Remove(found);
            }

            // This fires even when no entry matched.
            this.OnLoadedOurDriveInfoCollectionChanged(EventArgs.Empty);
        }


        public bool Start()
        {
            // RegisterVolumeLabel must be called at least once before Start.
            if (this.registeredVolumeLabelList.Count == 0)
            {
                throw new InvalidOperationException("DVDDriveManager cannot be started with 0 registered disks");
            }

            try
            {
                // Gets a new collection of drives on this computer
                DriveInfo[] drives = DriveInfo.GetDrives();

                // Loop through every drive we find to see if it is a media drive
                foreach (DriveInfo drive in drives)
                {
                    // If the drive type is DVD drive and it holds a registered
                    // disk, store it in the loaded drive list.
                    if (drive.DriveType == DriveType.CDRom)
                    {
                        // IsReady skips empty drives, but VolumeLabel can still throw. The inner
                        // catch skips only that drive, so the scan continues.
                        if (drive.IsReady)
                        {
                            try
                            {
                                string volumeLabel = drive.VolumeLabel;
                                if (this.IsRegisteredVolumeLabel(volumeLabel))
                                {
                                    loadedOurDriveInfoList.Add(new OurDriveInfo(drive.Name, drive.VolumeLabel));
                                }
                            }
                            catch (Exception)
                            {
                                // ignore. this should happen on things like a dvd drive without a disk in it
                                // thats why we are in a try catch block, because of the errors from the dvd drive
                            }
                        }
                    }
                }

                // The event is raised only when at least one registered disc is loaded.
                if (this.loadedOurDriveInfoList.Count > 0)
                {
                    this.OnLoadedOurDriveInfoCollectionChanged(EventArgs.Empty);
                }
            }
            catch (Exception)
            {
                // ignore
            }

            // Every failure inside the scan is swallowed, so the result is always true.
            return true;
        }

        public void Stop()
        {
        }

        /// <summary>
        /// Duplicates are kept. Matching uses string ==, so it is ordinal and case-sensitive.
        /// </summary>
        public void RegisterVolumeLabel(string volumeLabel)
        {
            this.registeredVolumeLabelList.Add(volumeLabel);
        }

        // Returns true if a disk for the passed year is loaded
        public bool IsYearLoaded(long year)
        {
            // This never prompts, so it only reports drives already in the list.
            return GetDriveNameForYear(year, false) != null;
        }


        // Returns the drive name of the DVD drive holding a disk for the passed
        // year, optionally prompting the user to insert it.
        public string GetDriveNameForYear(long year, bool prompt)
        {
            // A null or empty label list means no disc covers this year, so null is returned
            // before any prompt.
            string[] volumeLabels = RuntimeInformation.VolumeLabelsForYear(year);

            if (volumeLabels == null || volumeLabels.Length == 0)
            {
                return null;
            }

            // Drives are checked in load order, and the first drive holding any of the year's
            // labels wins.
            foreach (OurDriveInfo odi in this.loadedOurDriveInfoList)
            {
                foreach (string label in volumeLabels)
                {
                    if (odi.VolumeLabel == label)
                    {
                        return odi.Name;
                    }
                }
            }

            if (prompt == false)
            {
                // do not present UI with InsertDiskForm dialog
                return null;
            }



            // The first label supplies the dialog's display title, and the full label list is
            // passed along as well.
            using (InsertDiskForm insertDiskForm = new InsertDiskForm(RuntimeInformation.ProductTitle, RuntimeInformation.DiscDisplayTitle(volumeLabels[0]), volumeLabels))
            {
                DialogResult dialogResult = insertDiskForm.ShowDialog(RuntimeInformation.MainForm);
                if (dialogResult == DialogResult.Cancel)
                {
                    return null;
                }
            }

            // This repeats the search above after the modal dialog closes, because DiscInserted
            // may have added the inserted disc while the dialog was open. If no listed label is
            // found, null is returned even though the dialog was not cancelled.
            foreach (OurDriveInfo odi in this.loadedOurDriveInfoList)
            {
                foreach (string label in volumeLabels)
                {
                    if (odi.VolumeLabel == label)
                    {
                        return odi.Name;
                    }
                }
            }
            return null;
        }

        #endregion

        #region Declare Component Methods

        protected void OnBeginVerification(EventArgs e)
        {
            // Copy to a temporary variable to be thread-safe.
            EventHandler localVerificationBeginned = this.BeginVerification;
            // Event will be null if there are no subscribers
            if (localVerificationBeginned != null)
            {
                localVerificationBeginned(this, e);
            }
        }

        protected void OnEndVerification(EventArgs e)
        {
            // Copy to a temporary variable to be thread-safe.
            EventHandler localVerificationEnded = this.EndVerification;
            // Event will be null if there are no subscribers
            if (localVerificationEnded != null)
            {
                localVerificationEnded(this, e);
            }
        }

        protected void OnLoadedOurDriveInfoCollectionChanged(EventArgs e)
        {
            EventHandler localLoadedOurDriveInfoCollectionChanged = this.LoadedOurDriveInfoCollectionChanged;
            if (localLoadedOurDriveInfoCollectionChanged != null)
            {
                localLoadedOurDriveInfoCollectionChanged(this, e);
            }
        }
        #endregion

        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        #region Initialize object fields
        void InitializeObject()
        {
            // True only when the stored value is exactly 0x8D8. Any other value leaves it false.
            this.alreadyInitialized = (Utility.GetUserApplicationRegistryInt(RuntimeInformation.ProductName, "SystemState", 0) == 0x8D8);
        }
        #endregion

        private bool IsRegisteredVolumeLabel(string volumeLabel)
        {
            foreach (string testvolumeLabel in this.registeredVolumeLabelList)
            {
                if (testvolumeLabel == volumeLabel)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true if the lists differ, compared by Name and VolumeLabel with order ignored.
        /// Duplicates are not counted, so lists such as {A, A, B} and {A, B, B} compare as
        /// unchanged.
        /// </summary>
        private bool CheckForLoadedDriveInfoChange(List<OurDriveInfo> newOurDriveInfoList)
        {
            // A different count is a change, and returning early skips the two nested scans.
            if (newOurDriveInfoList.Count != this.loadedOurDriveInfoList.Count)
            {
                return true;
            }
            else
            {
                bool found;

                // loop through new OurDriveInfo list, and for each item, loop
                // through the loaded one. if one in the new list is not in the loaded list, return true
                foreach (OurDriveInfo newOurDriveInfo in newOurDriveInfoList)
                {
                    found = false;
                    foreach (OurDriveInfo loadedOurDriveInfo in this.loadedOurDriveInfoList)
                    {
                        if (newOurDriveInfo.Name == loadedOurDriveInfo.Name && newOurDriveInfo.VolumeLabel == loadedOurDriveInfo.VolumeLabel)
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        return true;
                    }
                }


                // loop through loaded OurDriveInfo list, and for each item, loop
                // through the new one. if one in the loaded list is not in the new list, return true
                foreach (OurDriveInfo loadedOurDriveInfo in this.loadedOurDriveInfoList)
                {
                    found = false;
                    foreach (OurDriveInfo newOurDriveInfo in newOurDriveInfoList)
                    {
                        if (loadedOurDriveInfo.Name == newOurDriveInfo.Name && loadedOurDriveInfo.VolumeLabel == newOurDriveInfo.VolumeLabel)
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Computes a SHA-1 of the file and compares it byte by byte with matchHash. A file that is
        /// missing, locked or unreadable returns false instead of throwing.
        /// </summary>
        private bool VerifyFileHash(string file, byte[] matchHash)
        {
            byte[] hash;
            try
            {
                // FileShare.Read lets other readers keep the file open while it is hashed.
                using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    SHA1Managed hashMan = new SHA1Managed();
                    hash = hashMan.ComputeHash(fs);
                }
            }
            catch (Exception)
            {
                return false;
            }

            // The length check keeps the loop below from indexing past the end of hash.
            if (matchHash.Length != hash.Length)
            {
                return false;
            }

            for (int i = 0; i < matchHash.Length; i++)
            {
                if (matchHash[i] != hash[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Disposes designer-created components only on explicit disposal, not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.WorkerReportsProgress = true;
            this.backgroundWorker.WorkerSupportsCancellation = true;
            this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
            this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
        }
    }
}
