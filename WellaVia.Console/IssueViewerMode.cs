/*
 * Whether the issue viewer shows single pages or a booklet layout.
 */
using System;

namespace WellaVia.Console
{
    #region IssueViewerMode
    public enum IssueViewerMode
    {
        SinglePage, 
        Booklet
    }
    #endregion
}
