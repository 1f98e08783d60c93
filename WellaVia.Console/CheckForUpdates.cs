using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Xml;

namespace WellaVia.Console
{
    /// <summary>
    /// Asks the update server whether a newer version of a product is available.
    /// </summary>
    /// <remarks>
    /// The server's address is the appSettings value "UpdateServerUrl" of WellaVia.Console.exe.config.
    /// The request is GET {UpdateServerUrl}?product={productName}&amp;major={major}&amp;build={build};
    /// the answer is an XML document whose &lt;update file="..." url="..."/&gt; elements name the files
    /// of the newer version (read by <see cref="DownloadUpdates"/>). No &lt;update&gt; element means no updates.
    /// </remarks>
    public class CheckForUpdates
    {
        #region Constants

        /// <summary>
        /// The appSettings key that holds the address of the update server.
        /// </summary>
        private const string UPDATE_SERVER_URL_SETTING = "UpdateServerUrl";

        #endregion

        #region Fields

        private XmlDocument updatesXmlDocument;

        #endregion

        #region Public Properties

        /// <summary>
        /// The server's answer after a check that found updates; otherwise null.
        /// </summary>
        public XmlDocument UpdatesXmlDocument
        {
            get
            {
                return this.updatesXmlDocument;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Asks the update server for updates of a product version.
        /// </summary>
        /// <param name="productName">The product, e.g. "Elvivia".</param>
        /// <param name="major">The major version that is installed.</param>
        /// <param name="build">The build that is installed.</param>
        /// <returns>
        /// UpdatesAvailable (see <see cref="UpdatesXmlDocument"/>), NoUpdates, or ConnectionError when the
        /// address is not configured or the server cannot be reached or gives no XML answer.
        /// </returns>
        public CheckForUpdatesResult PerformCheck(string productName, int major, int build)
        {
            // Cleared first, so a failed or empty check never leaves an earlier answer visible
            // through UpdatesXmlDocument.
            this.updatesXmlDocument = null;

            XmlDocument xmlDocument = new XmlDocument();

            try
            {
                string updateServerUrl = ConfigurationManager.AppSettings[UPDATE_SERVER_URL_SETTING];

                if (string.IsNullOrEmpty(updateServerUrl))
                {
                    return CheckForUpdatesResult.ConnectionError;
                }

                // The configured address must not carry its own query string, since "?" is always
                // appended. Only productName needs escaping; major and build are integers.
                string url = string.Format("{0}?product={1}&major={2}&build={3}", updateServerUrl, Uri.EscapeDataString(productName), major, build);

                HttpWebRequest httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(url);

                using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    using (Stream webInputStream = httpWebResponse.GetResponseStream())
                    {
                        xmlDocument.Load(webInputStream);
                    }
                }
            }
            catch (Exception)
            {
                // Every failure is reported as ConnectionError and the exception is dropped: bad
                // address, network failure, a non-success HTTP status (GetResponse throws
                // WebException) or a body that is not XML.
                return CheckForUpdatesResult.ConnectionError;
            }

            // Counts update elements at any depth in the document, not just under the root.
            if (xmlDocument.GetElementsByTagName("update").Count == 0)
            {
                return CheckForUpdatesResult.NoUpdates;
            }

            // Kept only when at least one update element exists.
            this.updatesXmlDocument = xmlDocument;

            return CheckForUpdatesResult.UpdatesAvailable;
        }

        #endregion
    }
}
