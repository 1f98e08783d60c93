/*
 * Downloads the files listed in an updates XML document into the application's updates folder and
 * reports the result as a DownloadUpdatesResult. PerformDownload first reads every update
 * element's file and url attributes into UpdateDescriptor objects, then empties or creates the
 * updates folder through CleanUpdatesFolder, then fetches each URL with DoDownload. The folder is
 * emptied before any download and again when one fails, so a failed run leaves behind no partial
 * set of updates, provided that second cleanup succeeds. Missing documents or elements give
 * NoUpdates, a folder that can't be prepared gives NoPrivileges, and any other failure gives
 * ConnectionError.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Net;
using System.IO;

using WellaVia.Core;

namespace WellaVia.Console
{
    public class DownloadUpdates
    {
        //-----------------------------------------------------------------------
        public static string UPDATES_FOLDER_NAME = "Updates";

        private static string UPDATES_FILE_NAME = "Updates.xml";

        //-----------------------------------------------------------------------
        private XmlDocument updatesXmlDocument;

        /// <summary>
        /// Filled by PerformDownload with one entry per update element, in document order; the
        /// download loop walks it in the same order.
        /// </summary>
        private List<UpdateDescriptor> updateDescriptorList = new List<UpdateDescriptor>();

        //-----------------------------------------------------------------------
        public DownloadUpdates(XmlDocument updatesXmlDocument)
        {
            this.updatesXmlDocument = updatesXmlDocument;
        }

        //-----------------------------------------------------------------------
        public DownloadUpdatesResult PerformDownload()
        {
            try
            {
                // No document means nothing to install, which is reported as NoUpdates rather than
                // as an error.
                if (updatesXmlDocument == null)
                {
                    return DownloadUpdatesResult.NoUpdates;
                }

                XmlNodeList xmlNodeList = updatesXmlDocument.GetElementsByTagName("update");

                if (xmlNodeList.Count == 0)
                {
                    return DownloadUpdatesResult.NoUpdates;
                }

                foreach (XmlNode xmlNode in xmlNodeList)
                {
                    // GetNamedItem returns null for a missing attribute, so an update element
                    // without file or url throws on InnerText and ends up as ConnectionError in
                    // the catch below.
                    XmlNode fileXmlNode = xmlNode.Attributes.GetNamedItem("file");
                    XmlNode urlXmlNode = xmlNode.Attributes.GetNamedItem("url");

                    updateDescriptorList.Add(new UpdateDescriptor(fileXmlNode.InnerText, urlXmlNode.InnerText));
                }

                // The whole document is parsed before the folder is touched, so a malformed
                // document fails without wiping existing content. A false result here means the
                // folder could not be created or emptied.
                if (!CleanUpdatesFolder())
                {
                    return DownloadUpdatesResult.NoPrivileges;
                }

                foreach (UpdateDescriptor updateDescriptor in updateDescriptorList)
                {
                    if (!DoDownload(updateDescriptor))
                    {
                        // Removes the files already downloaded in this run so the folder never
                        // holds half of an update set; the result of this cleanup is ignored.
                        CleanUpdatesFolder();

                        return DownloadUpdatesResult.ConnectionError;
                    }
                }
            }
            catch (Exception)
            {
                return DownloadUpdatesResult.ConnectionError;
            }

            return DownloadUpdatesResult.Success;        
        }

        //-----------------------------------------------------------------------
        private static bool CleanUpdatesFolder()
        {
            // Returns true when the folder exists and is empty afterwards, and false on any
            // exception while creating it or deleting its contents.
            string updatesFolder = RuntimeInformation.UpdatesFolder;

            try
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(updatesFolder);

                if (!directoryInfo.Exists)
                {
                    Directory.CreateDirectory(updatesFolder);
                }
                else
                {
                    CleanFolder(directoryInfo);
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        //-----------------------------------------------------------------------
        private static void CleanFolder(DirectoryInfo directoryInfo)
        {
            // Deletes the folder's contents but keeps the folder itself: files first, then each
            // subdirectory with everything in it.
            FileInfo[] folderFileInfoArray = directoryInfo.GetFiles();

            if (folderFileInfoArray != null && folderFileInfoArray.Length > 0)
            {
                foreach (FileInfo fileInfo in folderFileInfoArray)
                {
                    fileInfo.Delete();
                }
            }

            DirectoryInfo[] tmpDirectoryInfoArray = directoryInfo.GetDirectories();

            if (tmpDirectoryInfoArray != null && tmpDirectoryInfoArray.Length > 0)
            {
                foreach (DirectoryInfo tmpDirectoryInfo in tmpDirectoryInfoArray)
                {
                    tmpDirectoryInfo.Delete(true);
                }
            }
        }

        //-----------------------------------------------------------------------
        private bool DoDownload(UpdateDescriptor updateDescriptor)
        {
            HttpWebResponse httpWebResponse = null;
            try
            {
                // For HTTP URLs, GetResponse throws a WebException on an error status, which the
                // catch turns into a false result like any network failure.
                HttpWebRequest httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(updateDescriptor.URL);
                httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                string updatesFolder = RuntimeInformation.UpdatesFolder;

                string localPath;

                // The file attribute may hold a relative path. For example "Plugins/Reader.dll"
                // yields the directory "Plugins", which is created under the updates folder, and
                // the file is written as Reader.dll inside it; "Reader.dll" alone is written
                // straight into the updates folder.
                string directory = System.IO.Path.GetDirectoryName(updateDescriptor.File);

                if (Utility.IsEmpty(directory))
                {
                    localPath = System.IO.Path.Combine(updatesFolder, updateDescriptor.File);
                }
                else
                {
                    updatesFolder = System.IO.Path.Combine(updatesFolder, directory);

                    if (!System.IO.Directory.Exists(updatesFolder))
                    {
                         System.IO.Directory.CreateDirectory(updatesFolder);
                    }

                    string file = System.IO.Path.GetFileName(updateDescriptor.File);

                    localPath = System.IO.Path.Combine(updatesFolder, file);
                }

                using (Stream webInputStream = httpWebResponse.GetResponseStream())
                {
                    using (FileStream dowloadedFileStream = System.IO.File.Create(localPath))
                    {
                        int bytesReaded;

                        // Copies the response in 8192 byte chunks until Read returns 0 at the end
                        // of the stream, so files of any size are saved without being held in
                        // memory.
                        byte[] buffer = new byte[8192];

                        while ((bytesReaded = webInputStream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            dowloadedFileStream.Write(buffer, 0, bytesReaded);
                        }

                        dowloadedFileStream.Flush();
                    }
                }

            }
            catch (Exception)
            {
                // The response is closed only on failure; on success it is released when the using
                // block disposes its response stream.
                if (httpWebResponse != null)
                {
                    httpWebResponse.Close();
                }
                return false;
            }

            return true;
        }

        //-----------------------------------------------------------------------
        private class UpdateDescriptor
        {
            /// <summary>
            /// Path of the downloaded file relative to the updates folder, taken from the update
            /// element's file attribute.
            /// </summary>
            private string file;

            /// <summary>
            /// Address the file is fetched from, taken from the update element's url attribute.
            /// </summary>
            private string url;

            //-------------------------------------------------------------------
            public UpdateDescriptor(string file, string url)
            {
                this.file = file;
                this.url = url;
            }

            public string File
            {
                get
                {
                    return file;
                }
            }

            public string URL
            {
                get
                {
                    return url;
                }
            }
        }
    }
}
