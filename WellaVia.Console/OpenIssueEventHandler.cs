/*
 * Signature for handlers of an issue-open event, receiving OpenIssueEventArgs.
 */
using System;

namespace WellaVia.Console
{
    #region OpenIssueEventHandler
    public delegate void OpenIssueEventHandler(Object sender, OpenIssueEventArgs e);
    #endregion
}
