using System;

namespace WellaVia.Console
{
    #region CheckForNewResult
    public enum CheckForUpdatesResult
    {
        NoPrivileges,
        ConnectionError,
        NoUpdates,
        UpdatesAvailable
    }
    #endregion
}
