/*
 * Event data for opening an article: the handler delegate and an EventArgs that hands over an
 * ArticleManager, set once at construction and readable through one property.
 */
using System;

namespace WellaVia.Console
{
    #region OpenArticleEventHandler
    public delegate void OpenArticleEventHandler(Object sender, OpenArticleEventArgs e);
    #endregion

    #region OpenArticleEventArgs
    /// <summary>
    /// The article to open.
    /// </summary>
    public class OpenArticleEventArgs : EventArgs
    {
        private ArticleManager articleManager;

        public OpenArticleEventArgs(ArticleManager articleManager)
        {
            this.articleManager = articleManager;
        }

        public ArticleManager ArticleManager
        {
            get { return this.articleManager; }
        }
    }
    #endregion
}
