/*
 * Issue viewer zoom: fixed percentages from 75 to 300, or fit frame, height or width.
 */
using System;

namespace WellaVia.Console
{
    #region IssueViewerScale
    public enum IssueViewerScale
    {
        Scale75,
        Scale100,
        Scale150,
        Scale200,
        Scale250,
        Scale300,
        ScaleFitFrame,
        ScaleFitHeight,
        ScaleFitWidth
    }
    #endregion
}
