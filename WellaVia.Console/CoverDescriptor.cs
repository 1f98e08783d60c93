/*
 * Pairs an issue's descriptor with the bitmap of its cover so the two travel together; both are
 * set once in the constructor and are only readable afterwards.
 */
using System;
using System.Drawing;

namespace WellaVia.Console
{
    public class CoverDescriptor
    {
        private IssueDescriptor issueDescriptor;
        private Bitmap bitmap;

        public CoverDescriptor(IssueDescriptor issueDescriptor, Bitmap bitmap)
        {
            this.issueDescriptor = issueDescriptor;
            this.bitmap = bitmap;
        }

        public IssueDescriptor IssueDescriptor
        {
            get
            {
                return issueDescriptor;
            }
        }

        public Bitmap Bitmap
        {
            get
            {
                return bitmap;
            }
        }
    }
}
