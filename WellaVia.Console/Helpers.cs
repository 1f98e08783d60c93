/*
 * Static helpers for the console: a shared stopwatch whose timings are written to standard output,
 * building an IssueDescriptor whose title joins the issue number with readable cover dates, and
 * mapping an issue number to a cover image path under RuntimeInformation.CoversPath. The stopwatch
 * is a single static instance, so BeginStopwatch and EndStopwatch pairs must not overlap or nest.
 */
using System;
using System.Linq;
using System.IO;
using System.Diagnostics;
using WellaVia.Core;

namespace WellaVia.Console
{
    class Helpers
    {
        public static void BeginStopwatch()
        {
            stopwatch.Reset();
            stopwatch.Start();
        }

        public static void EndStopwatch(string description)
        {
            stopwatch.Stop();
            System.Console.WriteLine(String.Format("{0}ms - {1}", stopwatch.ElapsedMilliseconds, description));
            stopwatch.Reset();
        }

        /// <summary>
        /// Takes a zero-based month (0 is Jan); any value outside 0 to 11 returns an empty string.
        /// </summary>
        public static string GetAbbreviatedMonth(int month)
        {
            if (month < 0 || month > 11)
            {
                return string.Empty;
            }
            return MONTHS[month];
        }

        public static IssueDescriptor MakeIssueDescriptor(WeltalixDataSet.IssuesRow issuesRow)
        {
            string coverDateSlug = issuesRow.IssueName.ToLower();
            coverDateSlug = coverDateSlug.Replace(".djvu", string.Empty);
            if (coverDateSlug.Length == 15 || coverDateSlug.Length == 24)
            {
                coverDateSlug = coverDateSlug.Substring(0, 6);
            }
            else if (coverDateSlug.Length == 29)
            {
                coverDateSlug = coverDateSlug.Substring(0, 11);
            }
            // E.g. issue number "12" with cover date "1990-01-05" gives the title "Issue 12\r\nJan
            // 5, 1990".
            return new IssueDescriptor(issuesRow.IssueID, issuesRow.IssueNumber, string.Format("Issue {0}\r\n{1}", issuesRow.IssueNumber, FormatCoverDate(issuesRow.CoverDate)));
        }

        /// <summary>
        /// Length 10 is a single date; length 21 is two dates joined by one character, e.g.
        /// "1990-01-05/1990-01-19" becomes "Jan 5, 1990\r\nJan 19, 1990". Any other value is
        /// returned unchanged.
        /// </summary>
        private static string FormatCoverDate(string coverDate)
        {
            if (coverDate.Length == 10)
            {
                return FormatSingleCoverDate(coverDate);
            }
            else if (coverDate.Length == 21)
            {
                return string.Format("{0}\r\n{1}", FormatSingleCoverDate(coverDate.Substring(0, 10)), FormatSingleCoverDate(coverDate.Substring(11, 10)));
            }
            return coverDate;
        }

        private static string FormatSingleCoverDate(string coverDate)
        {
            if (coverDate.Length == 10)
            {
                // Requires the YYYY-MM-DD shape with all three parts numeric; failing any check
                // returns the input unchanged.
                if (coverDate[4] == '-' && coverDate[7] == '-')
                {
                    string[] coverDateParts = coverDate.Split('-');
                    if (coverDateParts.Length == 3)
                    {
                        if (Utility.IsNumeric(coverDateParts[0]) && Utility.IsNumeric(coverDateParts[1]) && Utility.IsNumeric(coverDateParts[2]))
                        {
                            string month = coverDateParts[1];
                            if (month.StartsWith("0"))
                            {
                                month = month.Substring(1);
                            }
                            // The day stays a string, so its leading zero is stripped here for
                            // display, e.g. "05" becomes "5".
                            string day = coverDateParts[2];
                            if (day.StartsWith("0"))
                            {
                                day = day.Substring(1);
                            }

                            int monthIndex = int.Parse(month);
                            // An out-of-range month such as 13 skips formatting and returns the
                            // original text.
                            if (monthIndex >= 1 && monthIndex <= 12)
                            {
                                return string.Format("{0} {1}, {2}", GetAbbreviatedMonth(monthIndex - 1), day, coverDateParts[0]);
                            }
                        }
                    }
                }
            }
            return coverDate;
        }

        /// <summary>
        /// "3/4" maps to PB0003_0004_cover_800.jpg and "12" to PB0012_cover_800.jpg; numbers are
        /// zero-padded to at least four digits. An unparseable number returns null, which callers
        /// treat as a missing file.
        /// </summary>
        public static string CoverFileName(string issueNumberString)
        {
            if (issueNumberString.Contains("/"))
            {
                // Find the cover image files, in RuntimeInformation.CoversPath
                string[] parts = issueNumberString.Split('/');
                if(parts.Length != 2 || !Utility.IsNumeric(parts[0]) || !Utility.IsNumeric(parts[1]))
                {
                    return null;
                }
                int firstPart = int.Parse(parts[0]);
                int secondPart = int.Parse(parts[1]);
                return Path.Combine(RuntimeInformation.CoversPath, string.Format("PB{0:0000}_{1:0000}_cover_800.jpg", firstPart, secondPart));
            }
            else
            {
                try
                {
                    // int.Parse throws on non-numeric or overflowing text, and the catch turns
                    // that into null.
                    int singlePart = int.Parse(issueNumberString);
                    return Path.Combine(RuntimeInformation.CoversPath, string.Format("PB{0:0000}_cover_800.jpg", singlePart));
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        static private string[] MONTHS = new string[] { "Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec" };
        static private Stopwatch stopwatch = new Stopwatch();
    }
}
