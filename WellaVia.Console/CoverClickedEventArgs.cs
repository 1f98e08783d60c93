/*
 * Event data for a cover click, carrying a CoverDescriptor that is set once in the constructor and
 * only read afterwards.
 */
using System;

namespace WellaVia.Console
{
    public class CoverClickedEventArgs : EventArgs
    {
        private CoverDescriptor coverDescriptor;

        public CoverClickedEventArgs(CoverDescriptor coverDescriptor)
        {
            this.coverDescriptor = coverDescriptor;
        }

        public CoverDescriptor CoverDescriptor
        {
            get { return this.coverDescriptor; }
        }
    }
}
