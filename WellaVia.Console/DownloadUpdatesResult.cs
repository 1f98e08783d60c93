/*
 * Possible outcomes of downloading updates, including no privileges, connection errors and nothing
 * to download.
 */
using System;

namespace WellaVia.Console
{
    #region DownloadUpdatesResult
    public enum DownloadUpdatesResult
    {
        NoPrivileges,
        ConnectionError,
        NoUpdates,
        Success
    }
    #endregion
}
