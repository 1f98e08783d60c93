/*
 * Icon a message form shows to mark error, info, question or warning.
 */
using System;

namespace WellaVia.Console
{
    #region MessageFormIcon
    public enum MessageFormIcon
    {
        Error,
        Info,
        Question,
        Warning
    }
    #endregion
}
