/*
 * Rotation choices for the issue viewer: none, 90 or 270 degrees.
 */
using System;

namespace WellaVia.Console
{
    #region IssueViewerRotation
    public enum IssueViewerRotation
    {
        Rotation0,
        Rotation90,
        Rotation270
    }
    #endregion
}
