/*
 * Combinable alignment bits; AlignCenter is zero, meaning no edge flag is set.
 */
using System;


namespace WellaVia.Console
{
    #region PageAlignment
    [Flags]
    public enum PageAlignment
    {
        AlignCenter = 0,
        AlignTop = 1 << 0,
        AlignBottom = 1 << 1,
        AlignLeft = 1 << 2,
        AlignRight = 1 << 3
    }
    #endregion
}
