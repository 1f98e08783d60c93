using System;

namespace WellaVia.Console
{
    #region OpenArticleEventHandler
    public delegate void OpenArticleEventHandler(Object sender, OpenArticleEventArgs e);
    #endregion
}
