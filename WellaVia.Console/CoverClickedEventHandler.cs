/*
 * Signature for handlers of a cover click, receiving the sender and CoverClickedEventArgs.
 */
using System;


namespace WellaVia.Console
{
    #region CoverClickedEventHandler
    public delegate void CoverClickedEventHandler(Object sender, CoverClickedEventArgs e);
    #endregion
}
