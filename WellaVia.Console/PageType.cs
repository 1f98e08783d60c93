/*
 * Where a page sits within an issue, plus a value for invalid pages.
 */
using System;

namespace WellaVia.Console
{
    #region PageType
    public enum PageType
    {
        CoverPage,
        LeftPage,
        RightPage,
        Spread,
        InvalidPage
    }
    #endregion
}
