// These are blank placeholders for the product's missing art: every bitmap is one flat colour,
// with no drawing, no text and no gradient. Each size is the one the layout of the callers needs
// (the comment above each group says what decides it); the colours only keep the window usable.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace WellaVia.Console
{
	/// <summary>
	/// The bitmaps of the window frame, the bars, the buttons, the shelf and the icons, as blank
	/// placeholders of the sizes the layout needs.
	/// </summary>
	public static class GradientImages
	{
		#region Colours

		/// <summary>
		/// FrameColor is shared by the window frame, both bars and the shelf and panel frames, so
		/// changing it recolours all of them together.
		/// </summary>
		private static readonly Color FrameColor = Color.FromArgb(128, 131, 137);
		private static readonly Color EnabledColor = Color.FromArgb(212, 214, 218);
		private static readonly Color SelectedColor = Color.FromArgb(228, 230, 234);
		private static readonly Color PressedColor = Color.FromArgb(160, 164, 171);
		/// <summary>
		/// PressedColor and LatchedColor hold the same ARGB value. A pressed button and a latched
		/// one therefore look alike, and Blank hands both the same bitmap.
		/// </summary>
		private static readonly Color LatchedColor = Color.FromArgb(160, 164, 171);
		private static readonly Color DisabledColor = Color.FromArgb(238, 238, 240);
		/// <summary>
		/// IconColor is internal so that the Properties.Resources menu images can reuse it, and so
		/// share its cached bitmaps.
		/// </summary>
		internal static readonly Color IconColor = Color.FromArgb(70, 74, 82);
		/// <summary>
		/// ShadowColor has an alpha of 72 out of 255, about 28 percent black. The page beneath
		/// darkens under it rather than being covered.
		/// </summary>
		private static readonly Color ShadowColor = Color.FromArgb(72, 0, 0, 0);
		private static readonly Color FieldColor = Color.FromArgb(58, 62, 70);
		private static readonly Color FieldIconEnabledColor = Color.FromArgb(205, 208, 213);
		private static readonly Color FieldIconPressedColor = Color.FromArgb(255, 255, 255);
		/// <summary>
		/// The three FieldIcon colours step from dim through light to white, so the arrow states
		/// stay distinct against FieldColor.
		/// </summary>
		private static readonly Color FieldIconDisabledColor = Color.FromArgb(100, 104, 112);
		/// <summary>
		/// In this file only ArticleCountIndicator uses IndicatorColor. It has no state variants.
		/// </summary>
		private static readonly Color IndicatorColor = Color.FromArgb(246, 246, 247);
		/// <summary>
		/// This is used for the score bar of selected rows. Unselected rows use IconColor.
		/// </summary>
		private static readonly Color ScoreOnHighlightColor = Color.FromArgb(235, 235, 235);

		#endregion

		#region Window frame and bars

		// Frame: 4 px sides and bottom, 24 px top (title text at y 2-22, title buttons at y 3); tile length 64 is only the loop step.
		public static Bitmap WindowFrameTopLeftCorner { get { return Blank(4, 24, FrameColor); } }
		/// <summary>
		/// InsertDiskForm reads this tile's Height as its topInset. Changing 24 moves that form's
		/// content area and its gradient.
		/// </summary>
		public static Bitmap WindowFrameTopTile { get { return Blank(64, 24, FrameColor); } }
		public static Bitmap WindowFrameTopRightCorner { get { return Blank(4, 24, FrameColor); } }
		/// <summary>
		/// InsertDiskForm takes its side insets from the widths of the left and right tiles, and
		/// its bottom inset from the bottom tile's height.
		/// </summary>
		public static Bitmap WindowFrameLeftTile { get { return Blank(4, 64, FrameColor); } }
		public static Bitmap WindowFrameRightTile { get { return Blank(4, 64, FrameColor); } }
		public static Bitmap WindowFrameBottomLeftCorner { get { return Blank(4, 4, FrameColor); } }
		public static Bitmap WindowFrameBottomTile { get { return Blank(64, 4, FrameColor); } }
		public static Bitmap WindowFrameBottomRightCorner { get { return Blank(4, 4, FrameColor); } }

		// Bars: the top one holds the logo (y 31) and buttons (y 35-59) above the viewer at topInset - 11; the bottom one buttons at Height - 31, 3 px clear.
		public static Bitmap TopBarTile { get { return Blank(64, 48, FrameColor); } }
		public static Bitmap BottomBarTile { get { return Blank(64, 30, FrameColor); } }

		#endregion

		#region Title bar buttons

		// Title bar: 16 px squares at y 3, anchored 19 px apart (-59, -40, -21); the system menu icon at (3, 3).
		public static Bitmap WeltalixSystemMenuIcon { get { return Blank(16, 16, IconColor); } }
		/// <summary>
		/// Bitmaps are shared across title buttons. Every Enabled one here is the same 16 x 16
		/// EnabledColor instance, and the same holds for Pressed and for Selected.
		/// </summary>
		public static Bitmap WindowMinimizeEnabled { get { return Blank(16, 16, EnabledColor); } }
		public static Bitmap WindowMinimizePressed { get { return Blank(16, 16, PressedColor); } }
		public static Bitmap WindowMinimizeSelected { get { return Blank(16, 16, SelectedColor); } }
		public static Bitmap WindowMaximizeEnabled { get { return Blank(16, 16, EnabledColor); } }
		public static Bitmap WindowMaximizePressed { get { return Blank(16, 16, PressedColor); } }
		public static Bitmap WindowMaximizeSelected { get { return Blank(16, 16, SelectedColor); } }
		public static Bitmap WindowRestoreEnabled { get { return Blank(16, 16, EnabledColor); } }
		public static Bitmap WindowRestorePressed { get { return Blank(16, 16, PressedColor); } }
		public static Bitmap WindowRestoreSelected { get { return Blank(16, 16, SelectedColor); } }
		public static Bitmap WindowCloseEnabled { get { return Blank(16, 16, EnabledColor); } }
		public static Bitmap WindowClosePressed { get { return Blank(16, 16, PressedColor); } }
		public static Bitmap WindowCloseSelected { get { return Blank(16, 16, SelectedColor); } }

		#endregion

		#region Top bar

		// Logo: at (16, 31) in the top bar, left of the centred Contents button, as tall as the button row plus 4.
		public static Bitmap WeltalixLogoSmall { get { return Blank(100, 28, IconColor); } }

		// Labelled buttons: LabelRectangle (5, 3, w, 18) plus a 5 px right margin and 3 px below: Contents 62 -> 72, Browse and Search 48 -> 58.
		public static Bitmap ContentsDisabled { get { return Blank(72, 24, DisabledColor); } }
		public static Bitmap ContentsEnabled { get { return Blank(72, 24, EnabledColor); } }
		public static Bitmap ContentsLatched { get { return Blank(72, 24, LatchedColor); } }
		public static Bitmap ContentsPressed { get { return Blank(72, 24, PressedColor); } }
		public static Bitmap ContentsSelected { get { return Blank(72, 24, SelectedColor); } }
		/// <summary>
		/// Browse and Search match in size and colour, so each of their states resolves to one
		/// shared bitmap. Giving either one a different size splits them.
		/// </summary>
		public static Bitmap BrowseDisabled { get { return Blank(58, 24, DisabledColor); } }
		public static Bitmap BrowseEnabled { get { return Blank(58, 24, EnabledColor); } }
		public static Bitmap BrowseLatched { get { return Blank(58, 24, LatchedColor); } }
		public static Bitmap BrowsePressed { get { return Blank(58, 24, PressedColor); } }
		public static Bitmap BrowseSelected { get { return Blank(58, 24, SelectedColor); } }
		public static Bitmap SearchDisabled { get { return Blank(58, 24, DisabledColor); } }
		public static Bitmap SearchEnabled { get { return Blank(58, 24, EnabledColor); } }
		public static Bitmap SearchLatched { get { return Blank(58, 24, LatchedColor); } }
		public static Bitmap SearchPressed { get { return Blank(58, 24, PressedColor); } }
		public static Bitmap SearchSelected { get { return Blank(58, 24, SelectedColor); } }

		// Help and Eject: anchored at -102 and -61 (41 px apart), Eject ending 23 px from the right edge like Zoom below.
		public static Bitmap HelpDisabled { get { return Blank(38, 24, DisabledColor); } }
		/// <summary>
		/// Help and Eject share bitmaps state by state in the same way.
		/// </summary>
		public static Bitmap HelpEnabled { get { return Blank(38, 24, EnabledColor); } }
		public static Bitmap HelpLatched { get { return Blank(38, 24, LatchedColor); } }
		public static Bitmap HelpPressed { get { return Blank(38, 24, PressedColor); } }
		public static Bitmap HelpSelected { get { return Blank(38, 24, SelectedColor); } }
		public static Bitmap EjectDisabled { get { return Blank(38, 24, DisabledColor); } }
		public static Bitmap EjectEnabled { get { return Blank(38, 24, EnabledColor); } }
		public static Bitmap EjectLatched { get { return Blank(38, 24, LatchedColor); } }
		public static Bitmap EjectPressed { get { return Blank(38, 24, PressedColor); } }
		public static Bitmap EjectSelected { get { return Blank(38, 24, SelectedColor); } }

		#endregion

		#region Display fields

		// Display field: as tall as the button rows (the article navigator and the page number take its height), text from x 4; dark for white text.
		public static Bitmap DisplayFieldLeft { get { return Blank(4, 24, FieldColor); } }
		public static Bitmap DisplayFieldMiddle { get { return Blank(64, 24, FieldColor); } }
		public static Bitmap DisplayFieldRight { get { return Blank(4, 24, FieldColor); } }

		// Article page arrows: centred inside the 24 px field (at most Height - 2); light, because they sit on the dark field.
		public static Bitmap PreviousArticlePageDisabled { get { return Blank(16, 16, FieldIconDisabledColor); } }
		public static Bitmap PreviousArticlePageEnabled { get { return Blank(16, 16, FieldIconEnabledColor); } }
		public static Bitmap PreviousArticlePagePressed { get { return Blank(16, 16, FieldIconPressedColor); } }
		public static Bitmap NextArticlePageDisabled { get { return Blank(16, 16, FieldIconDisabledColor); } }
		public static Bitmap NextArticlePageEnabled { get { return Blank(16, 16, FieldIconEnabledColor); } }
		public static Bitmap NextArticlePagePressed { get { return Blank(16, 16, FieldIconPressedColor); } }

		#endregion

		#region Bottom bar

		// Icon buttons: FlipMode, FitWidth and FitHeight are anchored 33 and 32 px apart (-222, -189, -157), so 32 wide; the rest match.
		public static Bitmap PrintDisabled { get { return Blank(32, 24, DisabledColor); } }
		public static Bitmap PrintEnabled { get { return Blank(32, 24, EnabledColor); } }
		public static Bitmap PrintLatched { get { return Blank(32, 24, LatchedColor); } }
		public static Bitmap PrintPressed { get { return Blank(32, 24, PressedColor); } }
		public static Bitmap PrintSelected { get { return Blank(32, 24, SelectedColor); } }
		public static Bitmap FirstPageDisabled { get { return Blank(32, 24, DisabledColor); } }
		public static Bitmap FirstPageEnabled { get { return Blank(32, 24, EnabledColor); } }
		public static Bitmap FirstPageLatched { get { return Blank(32, 24, LatchedColor); } }
		public static Bitmap FirstPagePressed { get { return Blank(32, 24, PressedColor); } }
		public static Bitmap FirstPageSelected { get { return Blank(32, 24, SelectedColor); } }
		public static Bitmap PreviousPageDisabled { get { return Blank(32, 24, DisabledColor); } }
		public static Bitmap PreviousPageEnabled { get { return Blank(32, 24, EnabledColor); } }
		public static Bitmap PreviousPageLatched { get { return Blank(32, 24, LatchedColor); } }
		public static Bitmap PreviousPagePressed { get { return Blank(32, 24, PressedColor); } }
		public static Bitmap PreviousPageSelected { get { return Blank(32, 24, SelectedColor); } }
		public static Bitmap NextPageDisabled { get { return Blank(32, 24, DisabledColor); } }
		public static Bitmap NextPageEnabled { get { return Blank(32, 24, EnabledColor); } }
		public static Bitmap NextPageLatched { get { return Blank(32, 24, LatchedColor); } }
		public static Bitmap NextPagePressed { get { return Blank(32, 24, PressedColor); } }
		public static Bitmap NextPageSelected { get { return Blank(32, 24, SelectedColor); } }
		public static Bitmap LastPageDisabled { get { return Blank(32, 24, DisabledColor); } }
		public static Bitmap LastPageEnabled { get { return Blank(32, 24, EnabledColor); } }
		public static Bitmap LastPageLatched { get { return Blank(32, 24, LatchedColor); } }
		public static Bitmap LastPagePressed { get { return Blank(32, 24, PressedColor); } }
		public static Bitmap LastPageSelected { get { return Blank(32, 24, SelectedColor); } }
		public static Bitmap RotateCounterEnabled { get { return Blank(32, 24, EnabledColor); } }
		public static Bitmap RotateCounterLatched { get { return Blank(32, 24, LatchedColor); } }
		public static Bitmap RotateCounterPressed { get { return Blank(32, 24, PressedColor); } }
		public static Bitmap RotateCounterSelected { get { return Blank(32, 24, SelectedColor); } }
		public static Bitmap RotateClockEnabled { get { return Blank(32, 24, EnabledColor); } }
		public static Bitmap RotateClockLatched { get { return Blank(32, 24, LatchedColor); } }
		public static Bitmap RotateClockPressed { get { return Blank(32, 24, PressedColor); } }
		public static Bitmap RotateClockSelected { get { return Blank(32, 24, SelectedColor); } }
		public static Bitmap FlipModeDisabled { get { return Blank(32, 24, DisabledColor); } }
		public static Bitmap FlipModeEnabled { get { return Blank(32, 24, EnabledColor); } }
		public static Bitmap FlipModeLatched { get { return Blank(32, 24, LatchedColor); } }
		public static Bitmap FlipModePressed { get { return Blank(32, 24, PressedColor); } }
		public static Bitmap FlipModeSelected { get { return Blank(32, 24, SelectedColor); } }
		public static Bitmap FitWidthDisabled { get { return Blank(32, 24, DisabledColor); } }
		public static Bitmap FitWidthEnabled { get { return Blank(32, 24, EnabledColor); } }
		public static Bitmap FitWidthLatched { get { return Blank(32, 24, LatchedColor); } }
		public static Bitmap FitWidthPressed { get { return Blank(32, 24, PressedColor); } }
		public static Bitmap FitWidthSelected { get { return Blank(32, 24, SelectedColor); } }
		public static Bitmap FitHeightDisabled { get { return Blank(32, 24, DisabledColor); } }
		public static Bitmap FitHeightEnabled { get { return Blank(32, 24, EnabledColor); } }
		public static Bitmap FitHeightLatched { get { return Blank(32, 24, LatchedColor); } }
		public static Bitmap FitHeightPressed { get { return Blank(32, 24, PressedColor); } }
		public static Bitmap FitHeightSelected { get { return Blank(32, 24, SelectedColor); } }

		// Zoom: anchored at -23 - its width, filling the slot from FitHeight's right edge (-125) with a 70 px label at (5, 3).
		public static Bitmap ZoomDisabled { get { return Blank(100, 24, DisabledColor); } }
		public static Bitmap ZoomEnabled { get { return Blank(100, 24, EnabledColor); } }
		public static Bitmap ZoomLatched { get { return Blank(100, 24, LatchedColor); } }
		public static Bitmap ZoomPressed { get { return Blank(100, 24, PressedColor); } }
		public static Bitmap ZoomSelected { get { return Blank(100, 24, SelectedColor); } }

		#endregion

		#region Page shadows

		// Shadows: 6 px wide, inside the 8 px padding around the pages; the bottom right corner is drawn Height / 2 up and left, so 12 reaches both fills.
		public static Bitmap PageShadowTopRight { get { return Blank(6, 6, ShadowColor); } }
		public static Bitmap PageShadowRightFill { get { return Blank(6, 64, ShadowColor); } }
		public static Bitmap PageShadowBottomRight { get { return Blank(12, 12, ShadowColor); } }
		public static Bitmap PageShadowBottomLeft { get { return Blank(6, 6, ShadowColor); } }
		public static Bitmap PageShadowBottomFill { get { return Blank(64, 6, ShadowColor); } }

		#endregion

		#region Shelf and panel frames

		// Shelf frame: 4 px, inside the 7 px above the shelf's first widgets and the 10 px margin around its panels.
		public static Bitmap ShelfTopLeftCorner { get { return Blank(4, 4, FrameColor); } }
		/// <summary>
		/// Every 4 x 4 FrameColor corner is one shared bitmap: shelf, panel, tab panel and window
		/// bottom. The 64-long FrameColor tiles of equal thickness pair up the same way.
		/// </summary>
		public static Bitmap ShelfTopTile { get { return Blank(64, 4, FrameColor); } }
		public static Bitmap ShelfTopRightCorner { get { return Blank(4, 4, FrameColor); } }
		public static Bitmap ShelfLeftTile { get { return Blank(4, 64, FrameColor); } }
		public static Bitmap ShelfRightTile { get { return Blank(4, 64, FrameColor); } }
		public static Bitmap ShelfBottomLeftCorner { get { return Blank(4, 4, FrameColor); } }
		public static Bitmap ShelfBottomTile { get { return Blank(64, 4, FrameColor); } }
		public static Bitmap ShelfBottomRightCorner { get { return Blank(4, 4, FrameColor); } }

		// Panel frames: 4 px, inside the 6 px the panels' contents keep from their edges (children at x 6, the article panel at 305 = 299 + 6).
		public static Bitmap PanelTopLeftCorner { get { return Blank(4, 4, FrameColor); } }
		public static Bitmap PanelTopTile { get { return Blank(64, 4, FrameColor); } }
		public static Bitmap PanelTopRightCorner { get { return Blank(4, 4, FrameColor); } }
		public static Bitmap PanelLeftTile { get { return Blank(4, 64, FrameColor); } }
		public static Bitmap PanelRightTile { get { return Blank(4, 64, FrameColor); } }
		public static Bitmap PanelBottomLeftCorner { get { return Blank(4, 4, FrameColor); } }
		public static Bitmap PanelBottomTile { get { return Blank(64, 4, FrameColor); } }
		public static Bitmap PanelBottomRightCorner { get { return Blank(4, 4, FrameColor); } }
		public static Bitmap TabPanelTopLeftCornerEnabled { get { return Blank(4, 4, FrameColor); } }
		public static Bitmap TabPanelTopTileEnabled { get { return Blank(64, 4, FrameColor); } }
		public static Bitmap TabPanelTopRightCornerEnabled { get { return Blank(4, 4, FrameColor); } }
		public static Bitmap TabPanelLeftTileEnabled { get { return Blank(4, 64, FrameColor); } }
		public static Bitmap TabPanelRightTileEnabled { get { return Blank(4, 64, FrameColor); } }
		public static Bitmap TabPanelBottomLeftCornerEnabled { get { return Blank(4, 4, FrameColor); } }
		public static Bitmap TabPanelBottomTileEnabled { get { return Blank(64, 4, FrameColor); } }
		public static Bitmap TabPanelBottomRightCornerEnabled { get { return Blank(4, 4, FrameColor); } }

		#endregion

		#region Shelf buttons

		// Wide double buttons: labels (4, 2, 123, 20) and (1, 2, 125, 20) plus 2 px below; the right half is anchored at 150 = 20 + 130.
		public static Bitmap WideDoubleButtonLeftDisabled { get { return Blank(130, 24, DisabledColor); } }
		public static Bitmap WideDoubleButtonLeftEnabled { get { return Blank(130, 24, EnabledColor); } }
		public static Bitmap WideDoubleButtonLeftLatched { get { return Blank(130, 24, LatchedColor); } }
		public static Bitmap WideDoubleButtonLeftPressed { get { return Blank(130, 24, PressedColor); } }
		public static Bitmap WideDoubleButtonLeftSelected { get { return Blank(130, 24, SelectedColor); } }
		public static Bitmap WideDoubleButtonRightDisabled { get { return Blank(130, 24, DisabledColor); } }
		public static Bitmap WideDoubleButtonRightEnabled { get { return Blank(130, 24, EnabledColor); } }
		public static Bitmap WideDoubleButtonRightLatched { get { return Blank(130, 24, LatchedColor); } }
		public static Bitmap WideDoubleButtonRightPressed { get { return Blank(130, 24, PressedColor); } }
		public static Bitmap WideDoubleButtonRightSelected { get { return Blank(130, 24, SelectedColor); } }

		// Right column: anchored at -166 with a 16 px margin, labels up to (6, 2, 136, 20), icons at x 122.
		public static Bitmap SingleButtonDisabled { get { return Blank(150, 24, DisabledColor); } }
		public static Bitmap SingleButtonEnabled { get { return Blank(150, 24, EnabledColor); } }
		public static Bitmap SingleButtonLatched { get { return Blank(150, 24, LatchedColor); } }
		public static Bitmap SingleButtonPressed { get { return Blank(150, 24, PressedColor); } }
		public static Bitmap SingleButtonSelected { get { return Blank(150, 24, SelectedColor); } }
		public static Bitmap WideDropdownDisabled { get { return Blank(150, 24, DisabledColor); } }
		public static Bitmap WideDropdownEnabled { get { return Blank(150, 24, EnabledColor); } }
		public static Bitmap WideDropdownLatched { get { return Blank(150, 24, LatchedColor); } }
		public static Bitmap WideDropdownPressed { get { return Blank(150, 24, PressedColor); } }
		public static Bitmap WideDropdownSelected { get { return Blank(150, 24, SelectedColor); } }
		/// <summary>
		/// It is 150 wide, the same as the right column's buttons, so it lines up with them under
		/// the -166 anchor.
		/// </summary>
		public static Bitmap ArticleCountIndicator { get { return Blank(150, 24, IndicatorColor); } }

		// Year dropdowns: placed at x 136 and 260 with the "and" label between them, label (5, 3, 70, 18).
		public static Bitmap DropdownDisabled { get { return Blank(100, 24, DisabledColor); } }
		public static Bitmap DropdownEnabled { get { return Blank(100, 24, EnabledColor); } }
		public static Bitmap DropdownLatched { get { return Blank(100, 24, LatchedColor); } }
		public static Bitmap DropdownPressed { get { return Blank(100, 24, PressedColor); } }
		public static Bitmap DropdownSelected { get { return Blank(100, 24, SelectedColor); } }

		// Small buttons (Go, OK, Cancel): label (3, 3, 34, 18) and the 24 px GoIcon at x 35; anchored at -67.
		public static Bitmap SmallSingleButtonDisabled { get { return Blank(60, 24, DisabledColor); } }
		public static Bitmap SmallSingleButtonEnabled { get { return Blank(60, 24, EnabledColor); } }
		public static Bitmap SmallSingleButtonLatched { get { return Blank(60, 24, LatchedColor); } }
		public static Bitmap SmallSingleButtonPressed { get { return Blank(60, 24, PressedColor); } }
		public static Bitmap SmallSingleButtonSelected { get { return Blank(60, 24, SelectedColor); } }

		// Button face icons: drawn at y 0 on 24 px buttons, at x 122 or 118 of 150 and at 35 of 60.
		public static Bitmap ClearAllIcon { get { return Blank(24, 24, IconColor); } }
		/// <summary>
		/// These four and GoIcon are one shared 24 x 24 IconColor bitmap.
		/// </summary>
		public static Bitmap ReadArticleIcon { get { return Blank(24, 24, IconColor); } }
		public static Bitmap AddToReadingListIcon { get { return Blank(24, 24, IconColor); } }
		public static Bitmap GoIcon { get { return Blank(24, 24, IconColor); } }

		#endregion

		#region Lists

		// Source icons: drawn at x + 2, y + 2 in 24 px rows, with the text from x + 22.
		public static Bitmap CompleteLibraryIcon { get { return Blank(16, 16, IconColor); } }
		/// <summary>
		/// The three source icons and WeltalixSystemMenuIcon are one shared 16 x 16 IconColor
		/// bitmap.
		/// </summary>
		public static Bitmap CurrentDiskIcon { get { return Blank(16, 16, IconColor); } }
		public static Bitmap ReadingListIcon { get { return Blank(16, 16, IconColor); } }

		// Row glyphs: centred in the 15 px ReadArticle column of Font.Height + 2 rows; the score bars are clipped to Score x the 100 px Relevance column.
		public static Bitmap GlyphReadArticle { get { return Blank(11, 11, IconColor); } }
		/// <summary>
		/// The bar is as wide as the Relevance column. With a Score of 0.4 the clip keeps the left
		/// 40 px of the 100.
		/// </summary>
		public static Bitmap ScoreSelected { get { return Blank(100, 9, ScoreOnHighlightColor); } }
		public static Bitmap ScoreUnselected { get { return Blank(100, 9, IconColor); } }

		// List title bar: stretched over the bar, which is a text box's height + 2.
		public static Bitmap ListViewTitleBarBackground { get { return Blank(64, 22, EnabledColor); } }

		#endregion

		#region Covers and messages

		// Cover button: the 130 x 130 thumbnail at (0, 0) and the label (0, 125, 130, 40); transparent, so the grid shows the panel.
		public static Bitmap CoverEnabled { get { return Blank(130, 165, Color.Transparent); } }

		// Message icons: drawn at (12, 30), with the text from x 45.
		public static Bitmap ErrorIcon { get { return Blank(32, 32, IconColor); } }
		public static Bitmap InfoIcon { get { return Blank(32, 32, IconColor); } }
		public static Bitmap QuestionIcon { get { return Blank(32, 32, IconColor); } }
		public static Bitmap WarningIcon { get { return Blank(32, 32, IconColor); } }

		#endregion

		#region Blank bitmaps

		/// <summary>
		/// The cache is keyed by size and ARGB colour, and entries are never removed. Each distinct
		/// request costs one bitmap for the life of the process. Every size and colour passed in
		/// this file is a constant, so the cache stays bounded.
		/// </summary>
		private static readonly Dictionary<string, Bitmap> blankBitmaps = new Dictionary<string, Bitmap>();

		/// <summary>
		/// Returns a bitmap of the given size filled with one colour, created on the first request and
		/// shared by every later request for the same size and colour. Callers must not dispose it.
		/// </summary>
		/// <param name="width">The width in pixels.</param>
		/// <param name="height">The height in pixels.</param>
		/// <param name="color">The fill colour.</param>
		/// <returns>The cached blank bitmap.</returns>
		internal static Bitmap Blank(int width, int height, Color color)
		{
			// X8 writes all 32 bits of ToArgb, alpha included. A translucent colour and an opaque
			// one with the same RGB therefore get separate entries. For example, IconColor at 16 x
			// 16 gives the key 16x16#FF464A52.
			string key = string.Format("{0}x{1}#{2:X8}", width, height, color.ToArgb());
			// The lock covers lookup and insert together. Without it, two threads could both miss
			// on the same key and the second Add would throw on the duplicate.
			lock (GradientImages.blankBitmaps)
			{
				Bitmap bitmap;
				if (!GradientImages.blankBitmaps.TryGetValue(key, out bitmap))
				{
					// 32bppArgb keeps the alpha of ShadowColor and Color.Transparent. Clear writes
					// the colour as is instead of blending it, so a new bitmap comes out exactly
					// that colour.
					bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
					using (Graphics graphics = Graphics.FromImage(bitmap))
					{
						graphics.Clear(color);
					}
					GradientImages.blankBitmaps.Add(key, bitmap);
				}
				// Every caller gets this same instance. Disposing it or drawing into it changes it
				// for every property with the same size and colour, so InsertDiskForm's Dispose
				// leaves its frame bitmaps alone.
				return bitmap;
			}
		}

		#endregion
	}

	/// <summary>
	/// Stand-in pictures used where the real one cannot be loaded, as blank placeholders.
	/// </summary>
	public static class ResourceImages
	{
		#region Public properties

		// Missing cover: covers are 800 px tall images (*_cover_800.jpg) scaled down to fit; 600 wide keeps a magazine's 3:4.
		public static Bitmap MissingCover { get { return GradientImages.Blank(600, 800, Color.FromArgb(176, 178, 182)); } }

		#endregion
	}
}

namespace WellaVia.Console.Properties
{
	/// <summary>
	/// The images of the designer's resources, as blank placeholders.
	/// </summary>
	internal static class Resources
	{
		#region Public properties

		// Menu item images: 16 x 16, dark so they show on the menu.
		internal static Bitmap WindowMinimizeEnabled { get { return GradientImages.Blank(16, 16, GradientImages.IconColor); } }
		/// <summary>
		/// These share names with GradientImages properties but not their bitmaps. They are
		/// IconColor, not EnabledColor, and all three are the same instance as
		/// WeltalixSystemMenuIcon.
		/// </summary>
		internal static Bitmap WindowMaximizeEnabled { get { return GradientImages.Blank(16, 16, GradientImages.IconColor); } }
		internal static Bitmap WindowCloseEnabled { get { return GradientImages.Blank(16, 16, GradientImages.IconColor); } }
		/// <summary>
		/// This returns the GradientImages property, which is that same shared 16 x 16 IconColor
		/// bitmap.
		/// </summary>
		internal static Bitmap CurrentDiskIcon { get { return GradientImages.CurrentDiskIcon; } }

		#endregion
	}
}
