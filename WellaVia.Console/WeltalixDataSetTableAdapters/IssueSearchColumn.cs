using System;

namespace WellaVia.Console.WeltalixDataSetTableAdapters {
    /// <summary>
    /// Search column.
    /// </summary>
    public enum IssueSearchColumn
    {
        /// <summary>
        /// None. That is: no search condition.
        /// </summary>
        None,
        /// <summary>
        /// Search with issue number.
        /// </summary>
        IssueNumber,
        /// <summary>
        /// Search with cover date.
        /// </summary>
        CoverDate
    }
}
