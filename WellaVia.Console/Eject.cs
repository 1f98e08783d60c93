using System;

using Microsoft.Win32.SafeHandles;

namespace WellaVia.Console
{
    /// <summary>
    /// Interface for devices that support ejecting media.
    /// </summary>
    public interface IEjector
    {
        /// <summary>
        /// The drive arrives as text, and the interface leaves its format to implementations.
        /// </summary>
        void Eject(string drive);
    }
}
