/*
 * The browsing shelf's states, from browsing categories or covers to searches and contents.
 */
namespace WellaVia.Console {

	#region BrowseShelfMode
	public enum BrowseShelfMode {
		Uninitialized,
		BrowseByCategory,
		BrowseByCover,
		BrowseByCoverZoomed,
		BasicSearch,
		AdvancedSearch,
		TableOfContents
	}
	#endregion
}
