/*
 * Which button combination a message form shows, from OK to Yes and No.
 */
using System;

namespace WellaVia.Console
{
    #region MessageFormButtons
    public enum MessageFormButtons
    {
        OK,
        Cancel,
        OKAndCancel,
        YesAndNo
    }
    #endregion
}
