/*
 * Builds every bitmap-button widget for the shelf's controls: the close button, two pairs of mode
 * selectors (browse by category or cover, basic or advanced search), the reading list and disc
 * buttons, the reset, year and cover buttons, the search Go and year-range buttons, and the
 * article count and article action buttons in the lower right. Each widget gets a bitmap for each
 * state, a label style, a click handler and a position, then joins either the shelf's Widgets or
 * masterPanelSearch.Widgets. It reads the shared wideDoubleButton and singleButton bitmap fields
 * and the designer-built masterPanelSearch, so those must be set, and InitializeComponent must
 * have run, before this is called.
 */
using WellaVia.Console.Properties;
using WellaVia.Core;
using WellaVia.UI;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using ThreadStart = System.Threading.ThreadStart;

namespace WellaVia.Console {
	public partial class BrowseSearchShelfControl : ShelfControl {
		/// <summary> 
		/// Create the widgets that are used on this shelf and assign them as appropriate. This is
		/// odd in that we do this in code rather than using the forms designer. There are two reasons
		/// for this. First, that each widget's bitmaps are stored in the resources file and are
		/// referenced by properties which are not available from the forms designer. Second, it's just
		/// so much easier to rearrange the layout in code with appropriate values rather than hunting
		/// the designer to see what value is in which Y location and so on.
		/// </summary>
		private void CreateWidgets() {

			// The close button takes its images straight from GradientImages rather than from the
			// shared bitmap fields. It sets no latched image, label or font, so it is a plain icon
			// button.
			this.bitmapButtonWidgetClose = new BitmapButtonWidget();
			this.bitmapButtonWidgetClose.DisabledBitmap =
				GradientImages.WindowCloseEnabled;
			this.bitmapButtonWidgetClose.EnabledBitmap =
				GradientImages.WindowCloseEnabled;
			this.bitmapButtonWidgetClose.PressedBitmap =
				GradientImages.WindowClosePressed;
			this.bitmapButtonWidgetClose.SelectedBitmap =
				GradientImages.WindowCloseSelected;
			// Every widget here has its Click handler attached before it is added, so the widget
			// is wired from the moment it joins a collection.
			this.bitmapButtonWidgetClose.Click +=
				new EventHandler(this.bitmapButtonWidgetClose_Click);
			// The close button uses a fixed Location. The reading list, reset, count and article
			// buttons below use AnchorPoint instead.
			this.bitmapButtonWidgetClose.Location = new Point(11, 12);
			// Goes into the shelf's own Widgets collection, not the search panel's. Only the Go
			// and year-range buttons go into masterPanelSearch.Widgets.
			Widgets.Add(this.bitmapButtonWidgetClose);

			// add the browse and basic/advanced search selectors
			this.bitmapButtonWidgetBrowseByCategory = new BitmapButtonWidget();
			// Browse by Category is the left half of a two-part button. It uses the
			// wideDoubleButtonLeft fields, and its partner, Browse by Cover, uses the matching
			// wideDoubleButtonRight fields.
			this.bitmapButtonWidgetBrowseByCategory.DisabledBitmap =
				this.wideDoubleButtonLeftDisabledBitmap;
			this.bitmapButtonWidgetBrowseByCategory.EnabledBitmap =
				this.wideDoubleButtonLeftEnabledBitmap;
			// Unlike the close button, the selectors get a latched image, which gives them a state
			// beyond pressed and selected.
			this.bitmapButtonWidgetBrowseByCategory.LatchedBitmap =
				this.wideDoubleButtonLeftLatchedBitmap;
			this.bitmapButtonWidgetBrowseByCategory.PressedBitmap =
				this.wideDoubleButtonLeftPressedBitmap;
			this.bitmapButtonWidgetBrowseByCategory.SelectedBitmap =
				this.wideDoubleButtonLeftSelectedBitmap;
			// Each widget gets its own bold Font built from the shelf's Font as it stands when
			// this method runs. A later change to the shelf's Font does not carry over to these
			// widgets.
			this.bitmapButtonWidgetBrowseByCategory.Font =
				new Font(Font, FontStyle.Bold);
			// The disabled label colour is the only one that differs. The enabled, pressed and
			// selected colours below are all (62, 69, 82), and most widgets in this method repeat
			// this pattern.
			this.bitmapButtonWidgetBrowseByCategory.DisabledLabelColor =
				System.Drawing.Color.FromArgb(187, 189, 193);
			this.bitmapButtonWidgetBrowseByCategory.EnabledLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetBrowseByCategory.PressedLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetBrowseByCategory.SelectedLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			// Centring on both axes with NoWrap keeps each label on a single line in the middle of
			// its LabelRectangle. Text that does not fit is not wrapped onto a second line.
			this.bitmapButtonWidgetBrowseByCategory.LabelAlignment =
				System.Drawing.StringAlignment.Center;
			this.bitmapButtonWidgetBrowseByCategory.LabelLineAlignment =
				System.Drawing.StringAlignment.Center;
			this.bitmapButtonWidgetBrowseByCategory.LabelFormatFlags =
				System.Drawing.StringFormatFlags.NoWrap;
			// Left-half buttons put their label at x 4 with width 123, ending at 127. Right-half
			// buttons start at x 1 with width 125, ending at 126. This matches the padding of each
			// bitmap half.
			this.bitmapButtonWidgetBrowseByCategory.LabelRectangle =
				new System.Drawing.Rectangle(4, 2, 123, 20);
			this.bitmapButtonWidgetBrowseByCategory.Label =
				"Browse by Category";
			this.bitmapButtonWidgetBrowseByCategory.Click +=
				new EventHandler(this.bitmapButtonWidgetBrowseByCategory_Click);
			// Browse by Category and Basic Search both sit at (10, 7) and share the same left-half
			// bitmaps and label rectangle, so the two selector pairs occupy the same spot.
			this.bitmapButtonWidgetBrowseByCategory.Location =
				new Point(10, 7);
			Widgets.Add(this.bitmapButtonWidgetBrowseByCategory);

			// The right half of the browse pair has the same colour and alignment settings as its
			// left half. Only the bitmaps, label rectangle, label text and handler differ.
			this.bitmapButtonWidgetBrowseByCover = new BitmapButtonWidget();
			this.bitmapButtonWidgetBrowseByCover.DisabledBitmap =
				this.wideDoubleButtonRightDisabledBitmap;
			this.bitmapButtonWidgetBrowseByCover.EnabledBitmap =
				this.wideDoubleButtonRightEnabledBitmap;
			this.bitmapButtonWidgetBrowseByCover.LatchedBitmap =
				this.wideDoubleButtonRightLatchedBitmap;
			this.bitmapButtonWidgetBrowseByCover.PressedBitmap =
				this.wideDoubleButtonRightPressedBitmap;
			this.bitmapButtonWidgetBrowseByCover.SelectedBitmap =
				this.wideDoubleButtonRightSelectedBitmap;
			this.bitmapButtonWidgetBrowseByCover.Font =
				new Font(Font, FontStyle.Bold);
			this.bitmapButtonWidgetBrowseByCover.DisabledLabelColor =
				System.Drawing.Color.FromArgb(187, 189, 193);
			this.bitmapButtonWidgetBrowseByCover.EnabledLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetBrowseByCover.PressedLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetBrowseByCover.SelectedLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetBrowseByCover.LabelAlignment =
				System.Drawing.StringAlignment.Center;
			this.bitmapButtonWidgetBrowseByCover.LabelLineAlignment =
				System.Drawing.StringAlignment.Center;
			this.bitmapButtonWidgetBrowseByCover.LabelFormatFlags =
				System.Drawing.StringFormatFlags.NoWrap;
			// Right-half label rectangle: x 1, width 125. See the left half above for the
			// comparison.
			this.bitmapButtonWidgetBrowseByCover.LabelRectangle =
				new System.Drawing.Rectangle(1, 2, 125, 20);
			this.bitmapButtonWidgetBrowseByCover.Label =
				"Browse by Cover";
			this.bitmapButtonWidgetBrowseByCover.Click +=
				new EventHandler(this.bitmapButtonWidgetBrowseByCover_Click);
			// Right is read once, here, from the already configured Browse by Category widget.
			// This line must therefore stay after that widget is set up, and the result does not
			// follow the left half if it moves later.
			this.bitmapButtonWidgetBrowseByCover.Location =
				new Point(this.bitmapButtonWidgetBrowseByCategory.Right, 7);
			Widgets.Add(this.bitmapButtonWidgetBrowseByCover);

			// Basic Search copies Browse by Category's bitmaps, label rectangle and location
			// exactly. Only its label and click handler differ.
			this.bitmapButtonWidgetBasicSearch = new BitmapButtonWidget();
			this.bitmapButtonWidgetBasicSearch.DisabledBitmap =
				this.wideDoubleButtonLeftDisabledBitmap;
			this.bitmapButtonWidgetBasicSearch.EnabledBitmap =
				this.wideDoubleButtonLeftEnabledBitmap;
			this.bitmapButtonWidgetBasicSearch.LatchedBitmap =
				this.wideDoubleButtonLeftLatchedBitmap;
			this.bitmapButtonWidgetBasicSearch.PressedBitmap =
				this.wideDoubleButtonLeftPressedBitmap;
			this.bitmapButtonWidgetBasicSearch.SelectedBitmap =
				this.wideDoubleButtonLeftSelectedBitmap;
			this.bitmapButtonWidgetBasicSearch.Font =
				new Font(Font, FontStyle.Bold);
			this.bitmapButtonWidgetBasicSearch.DisabledLabelColor =
				System.Drawing.Color.FromArgb(187, 189, 193);
			this.bitmapButtonWidgetBasicSearch.EnabledLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetBasicSearch.PressedLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetBasicSearch.SelectedLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetBasicSearch.LabelAlignment =
				System.Drawing.StringAlignment.Center;
			this.bitmapButtonWidgetBasicSearch.LabelLineAlignment =
				System.Drawing.StringAlignment.Center;
			this.bitmapButtonWidgetBasicSearch.LabelFormatFlags =
				System.Drawing.StringFormatFlags.NoWrap;
			this.bitmapButtonWidgetBasicSearch.LabelRectangle =
				new System.Drawing.Rectangle(4, 2, 123, 20);
			this.bitmapButtonWidgetBasicSearch.Label =
				"Basic Search";
			// Like every other button in this method, it gets its own handler. The selector pairs
			// do not share a click method.
			this.bitmapButtonWidgetBasicSearch.Click +=
				new EventHandler(this.bitmapButtonWidgetBasicSearch_Click);
			this.bitmapButtonWidgetBasicSearch.Location =
				new Point(10, 7);
			Widgets.Add(this.bitmapButtonWidgetBasicSearch);

			// Advanced Search is the right-half partner of Basic Search and takes the same
			// right-half bitmaps as Browse by Cover.
			this.bitmapButtonWidgetAdvancedSearch = new BitmapButtonWidget();
			this.bitmapButtonWidgetAdvancedSearch.DisabledBitmap =
				this.wideDoubleButtonRightDisabledBitmap;
			this.bitmapButtonWidgetAdvancedSearch.EnabledBitmap =
				this.wideDoubleButtonRightEnabledBitmap;
			this.bitmapButtonWidgetAdvancedSearch.LatchedBitmap =
				this.wideDoubleButtonRightLatchedBitmap;
			this.bitmapButtonWidgetAdvancedSearch.PressedBitmap =
				this.wideDoubleButtonRightPressedBitmap;
			this.bitmapButtonWidgetAdvancedSearch.SelectedBitmap =
				this.wideDoubleButtonRightSelectedBitmap;
			this.bitmapButtonWidgetAdvancedSearch.Font =
				new Font(Font, FontStyle.Bold);
			this.bitmapButtonWidgetAdvancedSearch.DisabledLabelColor =
				System.Drawing.Color.FromArgb(187, 189, 193);
			this.bitmapButtonWidgetAdvancedSearch.EnabledLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetAdvancedSearch.PressedLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetAdvancedSearch.SelectedLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetAdvancedSearch.LabelAlignment =
				System.Drawing.StringAlignment.Center;
			this.bitmapButtonWidgetAdvancedSearch.LabelLineAlignment =
				System.Drawing.StringAlignment.Center;
			this.bitmapButtonWidgetAdvancedSearch.LabelFormatFlags =
				System.Drawing.StringFormatFlags.NoWrap;
			this.bitmapButtonWidgetAdvancedSearch.LabelRectangle =
				new System.Drawing.Rectangle(1, 2, 125, 20);
			this.bitmapButtonWidgetAdvancedSearch.Label =
				"Advanced Search";
			this.bitmapButtonWidgetAdvancedSearch.Click +=
				new EventHandler(this.bitmapButtonWidgetAdvancedSearch_Click);
			// This position comes from Browse by Category's Right, not Basic Search's. Nothing
			// moves Browse by Category in between, so the value equals the one Browse by Cover
			// received, and Advanced Search lands exactly on top of Browse by Cover.
			this.bitmapButtonWidgetAdvancedSearch.Location =
				new Point(this.bitmapButtonWidgetBrowseByCategory.Right, 7);
			Widgets.Add(this.bitmapButtonWidgetAdvancedSearch);

			// add the reading list and disc controls
			this.bitmapButtonWidgetAddReadingList = new BitmapButtonWidget();
			// The reading list and disc buttons form a two-by-two block. Add and Edit use
			// left-half bitmaps, while Delete and Eject use right-half bitmaps.
			this.bitmapButtonWidgetAddReadingList.DisabledBitmap =
				this.wideDoubleButtonLeftDisabledBitmap;
			this.bitmapButtonWidgetAddReadingList.EnabledBitmap =
				this.wideDoubleButtonLeftEnabledBitmap;
			this.bitmapButtonWidgetAddReadingList.LatchedBitmap =
				this.wideDoubleButtonLeftLatchedBitmap;
			this.bitmapButtonWidgetAddReadingList.PressedBitmap =
				this.wideDoubleButtonLeftPressedBitmap;
			this.bitmapButtonWidgetAddReadingList.SelectedBitmap =
				this.wideDoubleButtonLeftSelectedBitmap;
			this.bitmapButtonWidgetAddReadingList.Font =
				new Font(Font, FontStyle.Bold);
			this.bitmapButtonWidgetAddReadingList.DisabledLabelColor =
				System.Drawing.Color.FromArgb(187, 189, 193);
			this.bitmapButtonWidgetAddReadingList.EnabledLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetAddReadingList.PressedLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetAddReadingList.SelectedLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetAddReadingList.LabelAlignment =
				System.Drawing.StringAlignment.Center;
			this.bitmapButtonWidgetAddReadingList.LabelLineAlignment =
				System.Drawing.StringAlignment.Center;
			this.bitmapButtonWidgetAddReadingList.LabelFormatFlags =
				System.Drawing.StringFormatFlags.NoWrap;
			this.bitmapButtonWidgetAddReadingList.LabelRectangle =
				new System.Drawing.Rectangle(4, 2, 123, 20);
			this.bitmapButtonWidgetAddReadingList.Label =
				"Add Reading List";
			this.bitmapButtonWidgetAddReadingList.Click +=
				new EventHandler(this.bitmapButtonWidgetAddReadingList_Click);
			// Add Reading List is at anchor (20, -73) and Edit Reading List at (20, -45): the same
			// column, 28 pixels apart. Delete and Eject repeat those two rows at x 150, giving
			// columns 130 apart.
			this.bitmapButtonWidgetAddReadingList.AnchorPoint =
				new Point(20, -73);
			Widgets.Add(this.bitmapButtonWidgetAddReadingList);

			// Edit Reading List reuses the left-half bitmaps and label rectangle of Add Reading
			// List. It differs only in label, handler and anchor row.
			this.bitmapButtonWidgetEditReadingList = new BitmapButtonWidget();
			this.bitmapButtonWidgetEditReadingList.DisabledBitmap =
				this.wideDoubleButtonLeftDisabledBitmap;
			this.bitmapButtonWidgetEditReadingList.EnabledBitmap =
				this.wideDoubleButtonLeftEnabledBitmap;
			this.bitmapButtonWidgetEditReadingList.LatchedBitmap =
				this.wideDoubleButtonLeftLatchedBitmap;
			this.bitmapButtonWidgetEditReadingList.PressedBitmap =
				this.wideDoubleButtonLeftPressedBitmap;
			this.bitmapButtonWidgetEditReadingList.SelectedBitmap =
				this.wideDoubleButtonLeftSelectedBitmap;
			this.bitmapButtonWidgetEditReadingList.Font =
				new Font(Font, FontStyle.Bold);
			this.bitmapButtonWidgetEditReadingList.DisabledLabelColor =
				System.Drawing.Color.FromArgb(187, 189, 193);
			this.bitmapButtonWidgetEditReadingList.EnabledLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetEditReadingList.PressedLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetEditReadingList.SelectedLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetEditReadingList.LabelAlignment =
				System.Drawing.StringAlignment.Center;
			this.bitmapButtonWidgetEditReadingList.LabelLineAlignment =
				System.Drawing.StringAlignment.Center;
			this.bitmapButtonWidgetEditReadingList.LabelFormatFlags =
				System.Drawing.StringFormatFlags.NoWrap;
			this.bitmapButtonWidgetEditReadingList.LabelRectangle =
				new System.Drawing.Rectangle(4, 2, 123, 20);
			this.bitmapButtonWidgetEditReadingList.Label =
				"Edit Reading List";
			this.bitmapButtonWidgetEditReadingList.Click +=
				new EventHandler(this.bitmapButtonWidgetEditReadingList_Click);
			this.bitmapButtonWidgetEditReadingList.AnchorPoint =
				new Point(20, -45);
			Widgets.Add(this.bitmapButtonWidgetEditReadingList);

			// Delete Reading List pairs with Add Reading List on the -73 row and takes the
			// right-half bitmaps and the (1, 2, 125, 20) label rectangle.
			this.bitmapButtonWidgetDeleteReadingList = new BitmapButtonWidget();
			this.bitmapButtonWidgetDeleteReadingList.DisabledBitmap =
				this.wideDoubleButtonRightDisabledBitmap;
			this.bitmapButtonWidgetDeleteReadingList.EnabledBitmap =
				this.wideDoubleButtonRightEnabledBitmap;
			this.bitmapButtonWidgetDeleteReadingList.LatchedBitmap =
				this.wideDoubleButtonRightLatchedBitmap;
			this.bitmapButtonWidgetDeleteReadingList.PressedBitmap =
				this.wideDoubleButtonRightPressedBitmap;
			this.bitmapButtonWidgetDeleteReadingList.SelectedBitmap =
				this.wideDoubleButtonRightSelectedBitmap;
			this.bitmapButtonWidgetDeleteReadingList.Font =
				new Font(Font, FontStyle.Bold);
			this.bitmapButtonWidgetDeleteReadingList.DisabledLabelColor =
				System.Drawing.Color.FromArgb(187, 189, 193);
			this.bitmapButtonWidgetDeleteReadingList.EnabledLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetDeleteReadingList.PressedLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetDeleteReadingList.SelectedLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetDeleteReadingList.LabelAlignment =
				System.Drawing.StringAlignment.Center;
			this.bitmapButtonWidgetDeleteReadingList.LabelLineAlignment =
				System.Drawing.StringAlignment.Center;
			this.bitmapButtonWidgetDeleteReadingList.LabelFormatFlags =
				System.Drawing.StringFormatFlags.NoWrap;
			this.bitmapButtonWidgetDeleteReadingList.LabelRectangle =
				new System.Drawing.Rectangle(1, 2, 125, 20);
			this.bitmapButtonWidgetDeleteReadingList.Label =
				"Delete Reading List";
			this.bitmapButtonWidgetDeleteReadingList.Click +=
				new EventHandler(this.bitmapButtonWidgetDeleteReadingList_Click);
			// Anchor (150, -73) matches the row of Add Reading List at (20, -73).
			this.bitmapButtonWidgetDeleteReadingList.AnchorPoint =
				new Point(150, -73);
			Widgets.Add(this.bitmapButtonWidgetDeleteReadingList);

			// Eject Disc completes the block, pairing with Edit Reading List on the -45 row. Its
			// settings otherwise match Delete Reading List.
			this.bitmapButtonWidgetEjectDisc = new BitmapButtonWidget();
			this.bitmapButtonWidgetEjectDisc.DisabledBitmap =
				this.wideDoubleButtonRightDisabledBitmap;
			this.bitmapButtonWidgetEjectDisc.EnabledBitmap =
				this.wideDoubleButtonRightEnabledBitmap;
			this.bitmapButtonWidgetEjectDisc.LatchedBitmap =
				this.wideDoubleButtonRightLatchedBitmap;
			this.bitmapButtonWidgetEjectDisc.PressedBitmap =
				this.wideDoubleButtonRightPressedBitmap;
			this.bitmapButtonWidgetEjectDisc.SelectedBitmap =
				this.wideDoubleButtonRightSelectedBitmap;
			this.bitmapButtonWidgetEjectDisc.Font =
				new Font(Font, FontStyle.Bold);
			this.bitmapButtonWidgetEjectDisc.DisabledLabelColor =
				System.Drawing.Color.FromArgb(187, 189, 193);
			this.bitmapButtonWidgetEjectDisc.EnabledLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetEjectDisc.PressedLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetEjectDisc.SelectedLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetEjectDisc.LabelAlignment =
				System.Drawing.StringAlignment.Center;
			this.bitmapButtonWidgetEjectDisc.LabelLineAlignment =
				System.Drawing.StringAlignment.Center;
			this.bitmapButtonWidgetEjectDisc.LabelFormatFlags =
				System.Drawing.StringFormatFlags.NoWrap;
			this.bitmapButtonWidgetEjectDisc.LabelRectangle =
				new System.Drawing.Rectangle(1, 2, 125, 20);
			this.bitmapButtonWidgetEjectDisc.Label =
				"Eject Disc";
			this.bitmapButtonWidgetEjectDisc.Click +=
				new EventHandler(this.bitmapButtonWidgetEjectDisc_Click);
			// Anchor (150, -45) matches the row of Edit Reading List at (20, -45).
			this.bitmapButtonWidgetEjectDisc.AnchorPoint =
				new Point(150, -45);
			Widgets.Add(this.bitmapButtonWidgetEjectDisc);

			this.bitmapButtonWidgetResetCategories = new BitmapButtonWidget();
			// Reset Categories switches from the two-part bitmaps to the singleButton fields for a
			// free-standing button.
			this.bitmapButtonWidgetResetCategories.DisabledBitmap =
				this.singleButtonDisabledBitmap;
			this.bitmapButtonWidgetResetCategories.EnabledBitmap =
				this.singleButtonEnabledBitmap;
			this.bitmapButtonWidgetResetCategories.LatchedBitmap =
				this.singleButtonLatchedBitmap;
			this.bitmapButtonWidgetResetCategories.PressedBitmap =
				this.singleButtonPressedBitmap;
			this.bitmapButtonWidgetResetCategories.SelectedBitmap =
				this.singleButtonSelectedBitmap;
			this.bitmapButtonWidgetResetCategories.Font =
				new Font(Font, FontStyle.Bold);
			this.bitmapButtonWidgetResetCategories.DisabledLabelColor =
				System.Drawing.Color.FromArgb(187, 189, 193);
			this.bitmapButtonWidgetResetCategories.EnabledLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetResetCategories.PressedLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetResetCategories.SelectedLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetResetCategories.LabelAlignment =
				System.Drawing.StringAlignment.Center;
			this.bitmapButtonWidgetResetCategories.LabelLineAlignment =
				System.Drawing.StringAlignment.Center;
			this.bitmapButtonWidgetResetCategories.LabelFormatFlags =
				System.Drawing.StringFormatFlags.NoWrap;
			// The label rectangle spans x 5 to 122 (5 + 117). That is exactly where the face icon
			// begins, so text and icon meet without overlapping.
			this.bitmapButtonWidgetResetCategories.LabelRectangle =
				new System.Drawing.Rectangle(5, 3, 117, 18);
			this.bitmapButtonWidgetResetCategories.Label =
				"Reset Categories";
			// FaceBitmap adds an icon over the button background, placed at FaceBitmapLocation.
			// The same ClearAllIcon also appears on All Covers, Reset Search and both year-range
			// buttons.
			this.bitmapButtonWidgetResetCategories.FaceBitmap =
				GradientImages.ClearAllIcon;
			this.bitmapButtonWidgetResetCategories.FaceBitmapLocation =
				new Point(122, 0);
			this.bitmapButtonWidgetResetCategories.Click +=
				new EventHandler(this.bitmapButtonWidgetResetCategories_Click);
			// Reset Categories, the year selector, All Covers and Reset Search all use anchor
			// (-166, 28), so they share one position on the shelf.
			this.bitmapButtonWidgetResetCategories.AnchorPoint =
				new Point(-166, 28);
			Widgets.Add(this.bitmapButtonWidgetResetCategories);

			this.bitmapButtonWidgetYearSelector = new BitmapButtonWidget();
			// The year selector takes its images directly from the GradientImages wide dropdown
			// set, not from the shared fields, and carries no face icon.
			this.bitmapButtonWidgetYearSelector.DisabledBitmap =
				GradientImages.WideDropdownDisabled;
			this.bitmapButtonWidgetYearSelector.EnabledBitmap =
				GradientImages.WideDropdownEnabled;
			this.bitmapButtonWidgetYearSelector.LatchedBitmap =
				GradientImages.WideDropdownLatched;
			this.bitmapButtonWidgetYearSelector.PressedBitmap =
				GradientImages.WideDropdownPressed;
			this.bitmapButtonWidgetYearSelector.SelectedBitmap =
				GradientImages.WideDropdownSelected;
			this.bitmapButtonWidgetYearSelector.Font =
				new Font(Font, FontStyle.Bold);
			this.bitmapButtonWidgetYearSelector.DisabledLabelColor =
				System.Drawing.Color.FromArgb(187, 189, 193);
			this.bitmapButtonWidgetYearSelector.EnabledLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetYearSelector.PressedLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetYearSelector.SelectedLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetYearSelector.LabelAlignment =
				System.Drawing.StringAlignment.Center;
			this.bitmapButtonWidgetYearSelector.LabelLineAlignment =
				System.Drawing.StringAlignment.Center;
			this.bitmapButtonWidgetYearSelector.LabelFormatFlags =
				System.Drawing.StringFormatFlags.NoWrap;
			// This rectangle is 127 wide, from x 5 to 132, leaving room for the label "All Years"
			// set below.
			this.bitmapButtonWidgetYearSelector.LabelRectangle =
				new System.Drawing.Rectangle(5, 3, 127, 18);
			this.bitmapButtonWidgetYearSelector.Label =
				"All Years";
			// A click here is the only input these lines give the year selector. The designer's
			// contextMenuStripSelectYear is not attached to it in this method.
			this.bitmapButtonWidgetYearSelector.Click +=
				new EventHandler(this.bitmapButtonWidgetYearSelector_Click);
			this.bitmapButtonWidgetYearSelector.AnchorPoint =
				new Point(-166, 28);
			Widgets.Add(this.bitmapButtonWidgetYearSelector);

			// All Covers shares the singleButton bitmaps, ClearAllIcon and anchor (-166, 28) with
			// Reset Categories. Its label rectangle starts at x 3 instead of 5.
			this.bitmapButtonWidgetShowAllCovers = new BitmapButtonWidget();
			this.bitmapButtonWidgetShowAllCovers.DisabledBitmap =
				this.singleButtonDisabledBitmap;
			this.bitmapButtonWidgetShowAllCovers.EnabledBitmap =
				this.singleButtonEnabledBitmap;
			this.bitmapButtonWidgetShowAllCovers.LatchedBitmap =
				this.singleButtonLatchedBitmap;
			this.bitmapButtonWidgetShowAllCovers.PressedBitmap =
				this.singleButtonPressedBitmap;
			this.bitmapButtonWidgetShowAllCovers.SelectedBitmap =
				this.singleButtonSelectedBitmap;
			this.bitmapButtonWidgetShowAllCovers.Font =
				new Font(Font, FontStyle.Bold);
			this.bitmapButtonWidgetShowAllCovers.DisabledLabelColor =
				System.Drawing.Color.FromArgb(187, 189, 193);
			this.bitmapButtonWidgetShowAllCovers.EnabledLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetShowAllCovers.PressedLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetShowAllCovers.SelectedLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetShowAllCovers.LabelAlignment =
				System.Drawing.StringAlignment.Center;
			this.bitmapButtonWidgetShowAllCovers.LabelLineAlignment =
				System.Drawing.StringAlignment.Center;
			this.bitmapButtonWidgetShowAllCovers.LabelFormatFlags =
				System.Drawing.StringFormatFlags.NoWrap;
			this.bitmapButtonWidgetShowAllCovers.LabelRectangle =
				new System.Drawing.Rectangle(3, 3, 127, 18);
			this.bitmapButtonWidgetShowAllCovers.Label =
				"All Covers";
			this.bitmapButtonWidgetShowAllCovers.FaceBitmap =
				GradientImages.ClearAllIcon;
			this.bitmapButtonWidgetShowAllCovers.FaceBitmapLocation =
				new Point(122, 0);
			this.bitmapButtonWidgetShowAllCovers.Click +=
				new EventHandler(this.bitmapButtonWidgetShowAllCovers_Click);
			this.bitmapButtonWidgetShowAllCovers.AnchorPoint =
				new Point(-166, 28);
			Widgets.Add(this.bitmapButtonWidgetShowAllCovers);

			// Go uses the smaller SmallSingleButton image set with a 34-pixel-wide label
			// rectangle. The GoIcon face sits at x 35.
			this.bitmapButtonWidgetSearchGo = new BitmapButtonWidget();
			this.bitmapButtonWidgetSearchGo.DisabledBitmap =
				GradientImages.SmallSingleButtonDisabled;
			this.bitmapButtonWidgetSearchGo.EnabledBitmap =
				GradientImages.SmallSingleButtonEnabled;
			this.bitmapButtonWidgetSearchGo.LatchedBitmap =
				GradientImages.SmallSingleButtonLatched;
			this.bitmapButtonWidgetSearchGo.PressedBitmap =
				GradientImages.SmallSingleButtonPressed;
			this.bitmapButtonWidgetSearchGo.SelectedBitmap =
				GradientImages.SmallSingleButtonSelected;
			this.bitmapButtonWidgetSearchGo.Font =
				new Font(Font, FontStyle.Bold);
			this.bitmapButtonWidgetSearchGo.DisabledLabelColor =
				System.Drawing.Color.FromArgb(187, 189, 193);
			this.bitmapButtonWidgetSearchGo.EnabledLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetSearchGo.PressedLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetSearchGo.SelectedLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetSearchGo.LabelAlignment =
				System.Drawing.StringAlignment.Center;
			this.bitmapButtonWidgetSearchGo.LabelLineAlignment =
				System.Drawing.StringAlignment.Center;
			this.bitmapButtonWidgetSearchGo.LabelFormatFlags =
				System.Drawing.StringFormatFlags.NoWrap;
			this.bitmapButtonWidgetSearchGo.LabelRectangle =
				new System.Drawing.Rectangle(3, 3, 34, 18);
			this.bitmapButtonWidgetSearchGo.Label =
				"Go";
			this.bitmapButtonWidgetSearchGo.FaceBitmap =
				GradientImages.GoIcon;
			this.bitmapButtonWidgetSearchGo.FaceBitmapLocation =
				new Point(35, 0);
			this.bitmapButtonWidgetSearchGo.Click +=
				new EventHandler(this.bitmapButtonWidgetSearchGo_Click);
			// Anchor (-67, 0) sets this widget apart from the shelf-level buttons anchored at x
			// -166.
			this.bitmapButtonWidgetSearchGo.AnchorPoint =
				new Point(-67, 0);
			// Go joins the search panel's Widgets rather than the shelf's. This reads
			// masterPanelSearch, which InitializeComponent creates, so the designer setup has to
			// run first.
			this.masterPanelSearch.Widgets.Add(this.bitmapButtonWidgetSearchGo);

			// Reset Search is configured like Reset Categories but with a narrower label (5 to
			// 115) and the icon at x 118. Like Reset Categories, it goes into the shelf's
			// collection.
			this.bitmapButtonWidgetResetSearch = new BitmapButtonWidget();
			this.bitmapButtonWidgetResetSearch.DisabledBitmap =
				this.singleButtonDisabledBitmap;
			this.bitmapButtonWidgetResetSearch.EnabledBitmap =
				this.singleButtonEnabledBitmap;
			this.bitmapButtonWidgetResetSearch.LatchedBitmap =
				this.singleButtonLatchedBitmap;
			this.bitmapButtonWidgetResetSearch.PressedBitmap =
				this.singleButtonPressedBitmap;
			this.bitmapButtonWidgetResetSearch.SelectedBitmap =
				this.singleButtonSelectedBitmap;
			this.bitmapButtonWidgetResetSearch.Font =
				new Font(Font, FontStyle.Bold);
			this.bitmapButtonWidgetResetSearch.DisabledLabelColor =
				System.Drawing.Color.FromArgb(187, 189, 193);
			this.bitmapButtonWidgetResetSearch.EnabledLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetResetSearch.PressedLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetResetSearch.SelectedLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetResetSearch.LabelAlignment =
				System.Drawing.StringAlignment.Center;
			this.bitmapButtonWidgetResetSearch.LabelLineAlignment =
				System.Drawing.StringAlignment.Center;
			this.bitmapButtonWidgetResetSearch.LabelFormatFlags =
				System.Drawing.StringFormatFlags.NoWrap;
			this.bitmapButtonWidgetResetSearch.LabelRectangle =
				new System.Drawing.Rectangle(5, 3, 110, 18);
			this.bitmapButtonWidgetResetSearch.Label =
				"Reset Search";
			this.bitmapButtonWidgetResetSearch.FaceBitmap =
				GradientImages.ClearAllIcon;
			this.bitmapButtonWidgetResetSearch.FaceBitmapLocation =
				new Point(118, 0);
			this.bitmapButtonWidgetResetSearch.Click +=
				new EventHandler(this.bitmapButtonWidgetResetSearch_Click);
			this.bitmapButtonWidgetResetSearch.AnchorPoint =
				new Point(-166, 28);
			Widgets.Add(this.bitmapButtonWidgetResetSearch);

			// The start year button uses the regular dropdown image set, not the wide one used by
			// the year selector, and a 70-pixel label rectangle for a short year label.
			this.bitmapButtonWidgetAdvancedSearchStartYear = new BitmapButtonWidget();
			this.bitmapButtonWidgetAdvancedSearchStartYear.DisabledBitmap =
				GradientImages.DropdownDisabled;
			this.bitmapButtonWidgetAdvancedSearchStartYear.EnabledBitmap =
				GradientImages.DropdownEnabled;
			this.bitmapButtonWidgetAdvancedSearchStartYear.LatchedBitmap =
				GradientImages.DropdownLatched;
			this.bitmapButtonWidgetAdvancedSearchStartYear.PressedBitmap =
				GradientImages.DropdownPressed;
			this.bitmapButtonWidgetAdvancedSearchStartYear.SelectedBitmap =
				GradientImages.DropdownSelected;
			this.bitmapButtonWidgetAdvancedSearchStartYear.Font =
				new Font(Font, FontStyle.Bold);
			this.bitmapButtonWidgetAdvancedSearchStartYear.DisabledLabelColor =
				System.Drawing.Color.FromArgb(187, 189, 193);
			this.bitmapButtonWidgetAdvancedSearchStartYear.EnabledLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetAdvancedSearchStartYear.PressedLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetAdvancedSearchStartYear.SelectedLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetAdvancedSearchStartYear.LabelAlignment =
				System.Drawing.StringAlignment.Center;
			this.bitmapButtonWidgetAdvancedSearchStartYear.LabelLineAlignment =
				System.Drawing.StringAlignment.Center;
			this.bitmapButtonWidgetAdvancedSearchStartYear.LabelFormatFlags =
				System.Drawing.StringFormatFlags.NoWrap;
			this.bitmapButtonWidgetAdvancedSearchStartYear.LabelRectangle =
				new System.Drawing.Rectangle(5, 3, 70, 18);
			this.bitmapButtonWidgetAdvancedSearchStartYear.Label =
				"1967";
			this.bitmapButtonWidgetAdvancedSearchStartYear.FaceBitmap =
				GradientImages.ClearAllIcon;
			this.bitmapButtonWidgetAdvancedSearchStartYear.FaceBitmapLocation =
				new Point(118, 0);
			this.bitmapButtonWidgetAdvancedSearchStartYear.Click +=
				new EventHandler(this.bitmapButtonWidgetAdvancedSearchStartYear_Click);
			// (136, 115) lines up with the designer layout on the search panel. The "Published
			// between:" label also sits at y 115, and 136 is the x at which every advanced search
			// field starts.
			this.bitmapButtonWidgetAdvancedSearchStartYear.Location =
				new Point(136, 115);
			// Added to the search panel together with the Go button and the end year button.
			this.masterPanelSearch.Widgets.Add(
				this.bitmapButtonWidgetAdvancedSearchStartYear);

			// The end year button is the second half of the year range and mirrors the start year
			// button, apart from its label, handler and location.
			this.bitmapButtonWidgetAdvancedSearchEndYear = new BitmapButtonWidget();
			this.bitmapButtonWidgetAdvancedSearchEndYear.DisabledBitmap =
				this.singleButtonDisabledBitmap;
			this.bitmapButtonWidgetAdvancedSearchEndYear.DisabledBitmap =
				GradientImages.DropdownDisabled;
			this.bitmapButtonWidgetAdvancedSearchEndYear.EnabledBitmap =
				GradientImages.DropdownEnabled;
			this.bitmapButtonWidgetAdvancedSearchEndYear.LatchedBitmap =
				GradientImages.DropdownLatched;
			this.bitmapButtonWidgetAdvancedSearchEndYear.PressedBitmap =
				GradientImages.DropdownPressed;
			this.bitmapButtonWidgetAdvancedSearchEndYear.SelectedBitmap =
				GradientImages.DropdownSelected;
			this.bitmapButtonWidgetAdvancedSearchEndYear.Font =
				new Font(Font, FontStyle.Bold);
			this.bitmapButtonWidgetAdvancedSearchEndYear.DisabledLabelColor =
				System.Drawing.Color.FromArgb(187, 189, 193);
			this.bitmapButtonWidgetAdvancedSearchEndYear.EnabledLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetAdvancedSearchEndYear.PressedLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetAdvancedSearchEndYear.SelectedLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetAdvancedSearchEndYear.LabelAlignment =
				System.Drawing.StringAlignment.Center;
			this.bitmapButtonWidgetAdvancedSearchEndYear.LabelLineAlignment =
				System.Drawing.StringAlignment.Center;
			this.bitmapButtonWidgetAdvancedSearchEndYear.LabelFormatFlags =
				System.Drawing.StringFormatFlags.NoWrap;
			this.bitmapButtonWidgetAdvancedSearchEndYear.LabelRectangle =
				new System.Drawing.Rectangle(5, 3, 70, 18);
			this.bitmapButtonWidgetAdvancedSearchEndYear.Label =
				"2007";
			this.bitmapButtonWidgetAdvancedSearchEndYear.FaceBitmap =
				GradientImages.ClearAllIcon;
			this.bitmapButtonWidgetAdvancedSearchEndYear.FaceBitmapLocation =
				new Point(118, 0);
			// Its own click handler keeps the end year separate from the start year.
			this.bitmapButtonWidgetAdvancedSearchEndYear.Click +=
				new EventHandler(this.bitmapButtonWidgetAdvancedSearchEndYear_Click);
			// The "and" label in the designer spans x 232 to 258 (232 + 26), so x 260 puts the end
			// year button 2 pixels to its right.
			this.bitmapButtonWidgetAdvancedSearchEndYear.Location =
				new Point(260, 115);
			this.masterPanelSearch.Widgets.Add(
				this.bitmapButtonWidgetAdvancedSearchEndYear);

			// add the article information area in the lower right
			Bitmap articleCountBackgroundBitmap = GradientImages.ArticleCountIndicator;
			// The article count widget uses the single ArticleCountIndicator image for all five
			// states. It therefore looks the same whatever state it reports.
			this.bitmapButtonWidgetArticleCount = new BitmapButtonWidget();
			this.bitmapButtonWidgetArticleCount.DisabledBitmap =
				articleCountBackgroundBitmap;
			this.bitmapButtonWidgetArticleCount.EnabledBitmap =
				articleCountBackgroundBitmap;
			this.bitmapButtonWidgetArticleCount.LatchedBitmap =
				articleCountBackgroundBitmap;
			this.bitmapButtonWidgetArticleCount.PressedBitmap =
				articleCountBackgroundBitmap;
			this.bitmapButtonWidgetArticleCount.SelectedBitmap =
				articleCountBackgroundBitmap;
			this.bitmapButtonWidgetArticleCount.Font =
				new Font(Font, FontStyle.Bold);
			// All four label colours are (71, 106, 139), the same ForeColor the designer gives
			// labelArticleCategory. The count text therefore keeps one colour even though the
			// widget is disabled.
			this.bitmapButtonWidgetArticleCount.DisabledLabelColor =
				System.Drawing.Color.FromArgb(71, 106, 139);
			this.bitmapButtonWidgetArticleCount.EnabledLabelColor =
				System.Drawing.Color.FromArgb(71, 106, 139);
			this.bitmapButtonWidgetArticleCount.PressedLabelColor =
				System.Drawing.Color.FromArgb(71, 106, 139);
			this.bitmapButtonWidgetArticleCount.SelectedLabelColor =
				System.Drawing.Color.FromArgb(71, 106, 139);
			this.bitmapButtonWidgetArticleCount.LabelAlignment =
				System.Drawing.StringAlignment.Center;
			this.bitmapButtonWidgetArticleCount.LabelLineAlignment =
				System.Drawing.StringAlignment.Center;
			this.bitmapButtonWidgetArticleCount.LabelFormatFlags =
				System.Drawing.StringFormatFlags.NoWrap;
			this.bitmapButtonWidgetArticleCount.LabelRectangle =
				new System.Drawing.Rectangle(6, 2, 136, 20);
			// "0 Articles" is only the starting text. Nothing in these lines changes it.
			this.bitmapButtonWidgetArticleCount.Label =
				"0 Articles";
			// The count sits at anchor (-166, -101), above Read Article at -73 and Add to Reading
			// List at -45. This gives a three-row column in 28-pixel steps, the same x as the
			// shared -166 anchors.
			this.bitmapButtonWidgetArticleCount.AnchorPoint =
				new Point(-166, -101);
			// Disabling it makes the count a display element rather than a button. It is the only
			// widget here with no Click handler.
			this.bitmapButtonWidgetArticleCount.Enabled = false;
			Widgets.Add(this.bitmapButtonWidgetArticleCount);
			
			// Read Article aligns its label Near, to the left, while most buttons above centre
			// theirs. This leaves the ReadArticleIcon at x 122 on the right side of the button.
			this.bitmapButtonWidgetReadArticle = new BitmapButtonWidget();
			this.bitmapButtonWidgetReadArticle.DisabledBitmap =
				this.singleButtonDisabledBitmap;
			this.bitmapButtonWidgetReadArticle.EnabledBitmap =
				this.singleButtonEnabledBitmap;
			this.bitmapButtonWidgetReadArticle.LatchedBitmap =
				this.singleButtonLatchedBitmap;
			this.bitmapButtonWidgetReadArticle.PressedBitmap =
				this.singleButtonPressedBitmap;
			this.bitmapButtonWidgetReadArticle.SelectedBitmap =
				this.singleButtonSelectedBitmap;
			this.bitmapButtonWidgetReadArticle.Font =
				new Font(Font, FontStyle.Bold);
			this.bitmapButtonWidgetReadArticle.DisabledLabelColor =
				System.Drawing.Color.FromArgb(187, 189, 193);
			this.bitmapButtonWidgetReadArticle.EnabledLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetReadArticle.PressedLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetReadArticle.SelectedLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetReadArticle.LabelAlignment =
				System.Drawing.StringAlignment.Near;
			this.bitmapButtonWidgetReadArticle.LabelLineAlignment =
				System.Drawing.StringAlignment.Center;
			this.bitmapButtonWidgetReadArticle.LabelFormatFlags =
				System.Drawing.StringFormatFlags.NoWrap;
			this.bitmapButtonWidgetReadArticle.LabelRectangle =
				new System.Drawing.Rectangle(6, 2, 136, 20);
			this.bitmapButtonWidgetReadArticle.Label =
				"Read Article";
			this.bitmapButtonWidgetReadArticle.FaceBitmap =
				GradientImages.ReadArticleIcon;
			this.bitmapButtonWidgetReadArticle.FaceBitmapLocation =
				new Point(122, 0);
			this.bitmapButtonWidgetReadArticle.Click +=
				new EventHandler(this.bitmapButtonWidgetReadArticle_Click);
			this.bitmapButtonWidgetReadArticle.AnchorPoint =
				new Point(-166, -73);
			Widgets.Add(this.bitmapButtonWidgetReadArticle);

			// Add to Reading List copies Read Article's layout: left-aligned label, rectangle (6,
			// 2, 136, 20) and a face icon at x 122. It sits one 28-pixel row below.
			this.bitmapButtonWidgetAddArticleToReadingList = new BitmapButtonWidget();
			this.bitmapButtonWidgetAddArticleToReadingList.DisabledBitmap =
				this.singleButtonDisabledBitmap;
			this.bitmapButtonWidgetAddArticleToReadingList.EnabledBitmap =
				this.singleButtonEnabledBitmap;
			this.bitmapButtonWidgetAddArticleToReadingList.LatchedBitmap =
				this.singleButtonLatchedBitmap;
			this.bitmapButtonWidgetAddArticleToReadingList.PressedBitmap =
				this.singleButtonPressedBitmap;
			this.bitmapButtonWidgetAddArticleToReadingList.SelectedBitmap =
				this.singleButtonSelectedBitmap;
			this.bitmapButtonWidgetAddArticleToReadingList.Font =
				new Font(Font, FontStyle.Bold);
			this.bitmapButtonWidgetAddArticleToReadingList.DisabledLabelColor =
				System.Drawing.Color.FromArgb(187, 189, 193);
			this.bitmapButtonWidgetAddArticleToReadingList.EnabledLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetAddArticleToReadingList.PressedLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetAddArticleToReadingList.SelectedLabelColor =
				System.Drawing.Color.FromArgb(62, 69, 82);
			this.bitmapButtonWidgetAddArticleToReadingList.LabelAlignment =
				System.Drawing.StringAlignment.Near;
			this.bitmapButtonWidgetAddArticleToReadingList.LabelLineAlignment =
				System.Drawing.StringAlignment.Center;
			this.bitmapButtonWidgetAddArticleToReadingList.LabelFormatFlags =
				System.Drawing.StringFormatFlags.NoWrap;
			this.bitmapButtonWidgetAddArticleToReadingList.LabelRectangle =
				new System.Drawing.Rectangle(6, 2, 136, 20);
			this.bitmapButtonWidgetAddArticleToReadingList.Label =
				"Add to Reading List";
			this.bitmapButtonWidgetAddArticleToReadingList.FaceBitmap =
				GradientImages.AddToReadingListIcon;
			this.bitmapButtonWidgetAddArticleToReadingList.FaceBitmapLocation =
				new Point(122, 0);
			this.bitmapButtonWidgetAddArticleToReadingList.Click +=
				new EventHandler(this.bitmapButtonWidgetAddArticleToReadingList_Click);
			// Anchor (-166, -45) is the bottom of the three-row column that starts with the
			// article count at -101.
			this.bitmapButtonWidgetAddArticleToReadingList.AnchorPoint =
				new Point(-166, -45);
			// This is the last widget added to the shelf's collection, after Read Article and
			// every widget above.
			Widgets.Add(this.bitmapButtonWidgetAddArticleToReadingList);
		}
	}
}
