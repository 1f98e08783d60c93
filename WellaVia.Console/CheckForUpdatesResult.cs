/*
 * Possible outcomes of checking for updates, from missing privileges to updates available.
 */
using System;

namespace WellaVia.Console
{
    #region CheckForUpdatesResult
    public enum CheckForUpdatesResult
    {
        NoPrivileges,
        ConnectionError,
        NoUpdates,
        UpdatesAvailable
    }
    #endregion
}
