/*
 * Version number parts, major, minor and build, fixed as compile-time integer constants.
 */
using System;

namespace WellaVia.Console
{
    public static class Constants
    {
        public const int MAJOR_VERSION_NUMBER = 1;
        public const int MINOR_VERSION_NUMBER = 0;
        public const int BUILD_NUMBER = 2007;
    }
}
