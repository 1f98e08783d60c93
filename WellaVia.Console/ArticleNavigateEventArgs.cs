/*
 * Event data for navigating to an article, carrying its page number as a string that is set once
 * in the constructor and only readable afterwards.
 */
using System;


namespace WellaVia.Console
{
    #region ArticleNavigateEventHandler
    public delegate void ArticleNavigateEventHandler(Object sender, ArticleNavigateEventArgs e);

    public class ArticleNavigateEventArgs : EventArgs
    {
        private string pageNumber;

        public ArticleNavigateEventArgs(string pageNumber)
        {
            this.pageNumber = pageNumber;
        }

        public string PageNumber
        {
            get
            {
                return pageNumber;
            }
        }
    }
    #endregion
}
