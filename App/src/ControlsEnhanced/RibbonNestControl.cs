/*
 * Builds the main ribbon window for the nesting program and adjusts it to the product being
 * hosted, its license and any integration settings. The constructor sets the global colour scheme,
 * builds the controls, and switches between the Solid Edge backstage layout and the standard one.
 * It gives the shape and sheet browsers one shared NestProblem and subscribes to the nesting
 * engine's result, status, stop and error events. ApplyLicenseState reads the license level and
 * may lower it for standard mode or raise it through the trial dialog. That level then decides
 * angle editing, the compare group and the subscription-expiry countdown, which
 * RefreshRemainingTime keeps updated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Point = System.Drawing.Point;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CadLayerSelection;
using App.Nesting;
using App.Grid;
using Transforms;
using App.Editing;
using App.Geometry.References;
using AngleDialogs;
using App.Geometry.Proximity;
using DxfConversion;
using Resources;
using CnsPartRotation;
using AngleChoices;
using Nesting.SheetAllocation;
using App.Editing.Elements;
using App.CadControls;
using AtlasManaged;
using LorlaNia;
using Telerik.WinControls;
using Telerik.WinControls.Themes;
using Telerik.WinControls.UI;
using Telerik.WinControls.Tests;
using System.Diagnostics;
using GlobalStatic;

namespace ControlsEnhanced
{
	public sealed partial class RibbonNestControl : RadRibbonForm, INestingHost
	{
		/// <summary>
		/// Holds the working license level. It starts as the license's own value, but
		/// ApplyLicenseState can lower it to const_1 in standard mode or raise it to const_2 for an
		/// Ultra trial, so it can differ from what the license reports.
		/// </summary>
		private LicenseLevel licenseLevel;
		private LicenseType licenseType;
		private GridNester compareRunner;
		private RotationBatchRunner nestingOptions;
		private CnsRotationBatchRunner alternateFillRunner;
		private RadMaskedEditBox minSpacingBox;
		private RadMaskedEditBox radMaskedEditBoxSpacingTop;
		private bool compareOpen;
		private ILicense license;
		private AngleDirectionControl angleDirectionControl;
		private RadMaskedEditBox radMaskedEditBoxSpacingRight;
		/// <summary>
		/// Integration settings passed in by the host. ApplyLicenseState reads StandardMode,
		/// StartMinimized and RegistrationSerial from it, and ResetIntegrationSettings swaps it for
		/// a default instance.
		/// </summary>
		private NestingSettings automationOptions;
		private bool isBusy;
		private FolderWatcher endpointPool;
		private MonitoredFile currentEndpoint;
		/// <summary>
		/// Set to true only by ApplyLicenseState, and only when the working level is const_2 or
		/// const_3.
		/// </summary>
		private bool allowAngleEdit;
		private int elapsedSeconds;
		private bool elapsedTimeVisible;
		private int lastSheetCount;
		private SynchronizationContext syncContext;
		private PictureBox welcomeBackgroundBox;
		private FormWindowState previousWindowState;
		private bool isRestoringWindow;
		private NorriTecXML nestingXml;
		private SE2DNestingAdapter.SE2DNestingAdapter nestingAdapter;
		private IContainer components;
		private RadRibbonBar radRibbonBar1;
		private RadStatusStrip radStatusStrip1;
		private Panel panel1;
		private RadRibbonBarBackstageView radRibbonBarBackstageView1;
		private RibbonTab ribbonTabParts;
		private RibbonTab ribbonTabSheets;
		private RibbonTab ribbonTabNesting;
		private BackstageViewPage backstageViewPageWelcome;
		private BackstageViewPage backstageViewPagePreferences;
		private BackstageViewPage backstageViewPageLicensing;
		private BackstageTabItem backstageTabItemWelcome;
		private BackstageTabItem backstageTabItemNew;
		private BackstageTabItem backstageTabItemOpen;
		private BackstageTabItem backstageTabItemSave;
		private BackstageTabItem backstageTabItemSaveAs;
		private BackstageTabItem backstageTabItemSELicensing;
		private BackstageTabItem backstageTabItemSEUpdates;
		private BackstageTabItem backstageTabItemSETechnicalSupport;
		private BackstageTabItem backstageTabItemSEAboutDialog;
		private BackstageTabItem backstageTabItemSEExit;
		private BackstageButtonItem backstageButtonItemNew;
		private BackstageButtonItem backstageButtonItemOpen;
		private BackstageButtonItem backstageButtonItemSave;
		private BackstageButtonItem backstageButtonItemSaveAs;
		private BackstageTabItem backstageTabItemPreferences;
		private BackstageTabItem backstageTabItemLicensing;
		private BackstageButtonItem backstageButtonItemHelp;
		private RibbonTab ribbonTabExport;
		private RadRibbonBarGroup radRibbonBarGroupImport;
		private RadButtonElement radButtonElementImportDXFDWG;
		private RadRibbonBarGroup radRibbonBarGroupSelectedParts;
		private RadButtonElement radButtonElementClone;
		private RadButtonElement radButtonElementRotateMirror;
		private RadButtonElement radButtonElementRemove;
		private RadRibbonBarGroup radRibbonBarGroupCreate;
		private RadButtonElement radButtonElementImportSheet;
		private RadButtonElement radButtonElementCreateSheet;
		private RadRibbonBarGroup radRibbonBarGroupSelectedSheets;
		private RadButtonElement radButtonElementEditSheet;
		private RadButtonElement radButtonElementRemoveSheet;
		private RadRibbonBarGroup radRibbonBarGroupNesting;
		private RadButtonElement radButtonElementStart;
		private RadButtonElement radButtonElementStop;
		private RadRibbonBarGroup radRibbonBarGroupSettings;
		private RadRibbonBarGroup radRibbonBarGroupExport;
		private RadButtonElement radButtonElementExportLayout;
		private RadButtonElement radButtonElementPrintNestReport;
		private RadButtonElement radButtonElementEditQuantity;
		private RadButtonElement radButtonElementEditAngles;
		private RadButtonElement radButtonElementEditTilt;
		private Panel panelNesting;
		private Panel panelSheets;
		private ShapeBrowser shapeBrowser1;
		private SheetBrowser sheetBrowser1;
		private AngleDialogs.Layout layout1;
		private DetailedPartPreview detailedPartPreview1;
		private SplitContainer splitContainerShapes;
		private RadGroupBox radGroupBoxuUnits;
		private RadRadioButton radRadioButtonMM;
		private RadRadioButton radRadioButtonINCHES;
		private RadLabel radLabelRecentFiles;
		private RadLabel radLabelVersionInfo;
		private RadLabel radLabelSEVideo;
		private RadButton radButtonWelcomeSEHelp;
		private RadLabel radLabelProductName;
		private PictureBox pictureBoxLogo;
		private RadListControl radListControlRecentItems;
		private RadButton radButtonAngleSettings;
		private RadButton radButtonSELogLocationPicker;
		private RadLabel radLabel2;
		private RadLabel radLabelLicensedTo;
		private RadLabel radLabel6;
		private RadButton radButtonDeactivate;
		private RadLabel radLabel5;
		private RadLabel radLabel4;
		private RadTextBox radTextBoxMachineHash;
		private RadTextBox radTextBoxSerialNo;
		private RadLabel radLabel3;
		private HelpProvider helpProvider;
		private Office2010BlueTheme office2010BlueTheme;
		private Windows7Theme windows7Theme;
		private RadGroupBox radGroupBox1;
		private RadRadioButton radRadioButtonMoveWork;
		private RadRadioButton radRadioButtonMoveCamera;
		private RadRibbonBarGroup radRibbonBarGroupNestAngle;
		private RadButtonElement radButtonElementSave;
		private RadLabelElement radLabelElementStatus;
		private RadButtonElement radButtonElementCSVImport;
		private ContextMenuStrip contextMenuStrip1;
		private RadRibbonBarButtonGroup radRibbonBarButtonGroupFixedTime;
		private RadCheckBoxElement radCheckBoxElementUseFixedTime;
		private RadMaskedEditBoxElement radMaskedEditBoxElementCustomTime;
		private RadRibbonBarButtonGroup radRibbonBarButtonGroupStartStop;
		private RadRibbonBarButtonGroup radRibbonBarButtonGroupStartStopButtons;
		private RadRibbonBarButtonGroup radRibbonBarButtonGroupElapsed;
		private RadLabelElement radLabelElementTimeElapsed;
		private RadRibbonBarGroup radRibbonBarGroupCompareCNS;
		private RadButtonElement radButtonElementCompareCNS;
		private RadRibbonBarGroup radRibbonBarGroupSubscriptionExpiry;
		private RadRibbonBarButtonGroup radRibbonBarButtonGroup1;
		private RadRibbonBarButtonGroup radRibbonBarButtonGroup2;
		private RadLabelElement radLabelElement2;
		private RadLabelElement radLabelElementRemainingDays;
		private RadLabelElement radLabelElement1;
		private QAShape qaShape;
		private DiamondShape diamondShape;
		private HeartShape heartShape;
		private OfficeShape officeShape;
		private MediaShape mediaShape;
		private DonutShape donutShape;
		private TabIEShape tabIEShape;
		private TabOffice12Shape tabOffice12Shape;
		private TrackBarDThumbShape trackBarDThumbShape;
		private RadButtonElement radButtonElementRenewSubscription;
		private RadGroupBox radGroupBox2;
		private RadGroupBox radGroupBoxSENestingPreferences;
		private RadRibbonBarGroup radRibbonBarGroupRotation;
		private RadRibbonBarGroup radRibbonBarGroupNestPreference;
		private RadRibbonBarButtonGroup radRibbonBarButtonGroupRepeats;
		private RadRadioButtonElement radRadioButtonElementRepeatNone;
		private RadRadioButtonElement radRadioButtonElementRepeatBalanced;
		private RadRadioButtonElement radRadioButtonElementRepeatPreferred;
		private RadCheckBoxElement radCheckBoxElement1;
		private RadLabelElement radLabelElement4;
		private RadRibbonBarButtonGroup radRibbonBarButtonGroup4;
		private RadMaskedEditBoxElement radMaskedEditBoxElement1;
		private RadLabelElement radLabelElement3;
		private RadRibbonBarButtonGroup radRibbonBarButtonGroup3;
		private RadDropDownListElement radDropDownListElement1;
		private RadRibbonBarButtonGroup radRibbonBarButtonGroupRotation;
		private RadLabelElement radLabelElement5;
		private RadDropDownListElement radDropDownListElementRotation;
		private RadRibbonBarButtonGroup radRibbonBarButtonGroupTilt;
		private RadLabelElement radLabelElementTilt;
		private RadMaskedEditBoxElement radMaskedEditBoxTiltAngle;
		private RadCheckBoxElement radCheckBoxElementMirrorAllowed;
		private RadRibbonBarGroup radRibbonBarGroupPartsGridMode;
		private RadButtonElement radButtonElementSwitchToStandardGrid;
		private RadButtonElement radButtonElementSwitchToDetailedGrid;
		private BackstageButtonItem backstageButtonItemCheckForUpdates;
		private Office2010BlackTheme office2010BlackTheme;
		private RadThemeManager themeManager;
		private Office2010SilverTheme office2010SilverTheme;
		private Windows8Theme windows8Theme;
		private VisualStudio2012LightTheme visualStudio2012LightTheme;
		private DesertTheme desertTheme;
		private Office2013LightTheme office2013LightTheme;
		private RadLabel radLabelThemeSecondary;
		private RadLabel radLabelTheme;
		private RadDropDownList radDropDownListTheme;
		private RadButtonElement radButtonElementSummaryReport;
		private Label VideoDescriptionLabel;
		private PictureBox pictureBoxVideo;
		private PictureBox pictureBoxPlay;
		private BackstageButtonItem backstageButtonItemEmailSupport;
		private RadCheckBox radCheckBoxLowCPUPriority;
		private RadCheckBox radCheckBoxExtendedSheetSpacing;
		private RadCheckBox radCheckBoxSEReportNoFlats;
		private RadCheckBox radCheckBoxSELogImport;
		private RadTextBox radTextBoxSELogLocation;
		private RadRibbonBarGroup radRibbonBarGroupSpecialExport;
		private RadButtonElement radButtonElementExportToBRIVOVAN;
		private RadGridView radGridViewPartStats;
		private SplitContainer splitContainerPreviewAndStats;
		private Panel panel3;
		private Label label3;
		private RadRadioButton radRadioButtonAreaUnitsSmall;
		private RadRadioButton radRadioButtonAreaUnitsLarge;
		private Panel panel2;
		private Label label2;
		private RadButtonElement radButtonElementAddBasicShapes;
		private RadRadioButton radRadioButtonModernImporter;
		private RadRadioButton radRadioButtonLegacyImporter;
		private RadRibbonBarGroup radRibbonBarGroup1;
		private RadButtonElement radButtonElementPartDataCSVExport;
		private RadButtonElement radButtonElementCleanedPartExport;
		private RadRibbonBarGroup radRibbonBarGroupSheetEdgeSpacing;
		private RadRibbonBarButtonGroup radRibbonBarButtonGroup5;
		private RadLabelElement radLabelElementLeftEdgeSpacing;
		private RadMaskedEditBoxElement radMaskedEditBoxElementLeftEdgeSpacing;
		private RadLabelElement radLabelElementTopEdgeSpacing;
		private RadMaskedEditBoxElement radMaskedEditBoxElementTopEdgeSpacing;
		private RadRibbonBarButtonGroup radRibbonBarButtonGroup6;
		private RadLabelElement radLabelElementRightEdgeSpacing;
		private RadMaskedEditBoxElement radMaskedEditBoxElementRightEdgeSpacing;
		private RadLabelElement radLabelElementBottomEdgeSpacing;
		private RadMaskedEditBoxElement radMaskedEditBoxElementBottomEdgeSpacing;
		private RadButtonElement radButtonElementExportPartPositions;
		private RadButtonElement radButtonElementImportSolidEdge;
		private RadButtonElement radButtonElementExportSolidEdge;
		private PictureBox pictureBoxSEVideo;
		private RadRibbonBarGroup radRibbonBarGroupCosting;
		private RadButtonElement radButtonElementEstimateMaterialCost;
		private RadButtonElement radButtonElementMultiplyQuantity;
		/// <summary>
		/// The one problem instance that both the shape browser and the sheet browser are given in
		/// the constructor, so a change made through either browser is seen by the other.
		/// </summary>
		private NestProblem currentProblem = new NestProblem();
		private NestProblem latestNestProblem = new NestProblem();
		/// <summary>
		/// Nesting engine whose NewResultFound, StatusChanged, Stopped and ErrorOccurred events are
		/// wired to this form's handlers in the constructor.
		/// </summary>
		private MercuryEnhanced mercuryEnhanced = new MercuryEnhanced(LayoutDirection.Horizontal, NestingStrategy.Grouped, true, -1, true);
		/// <summary>
		/// The constructor only attaches the Tick handler to this timer and does not set its
		/// interval.
		/// </summary>
		private System.Windows.Forms.Timer nestTimeoutTimer = new System.Windows.Forms.Timer();
		/// <summary>
		/// Counts elapsed time. The constructor sets it to tick every 1000 ms, which is once per
		/// second.
		/// </summary>
		private System.Windows.Forms.Timer elapsedTimer = new System.Windows.Forms.Timer();
		/// <summary>
		/// Field initializers run before the constructor body, so this setting has already been
		/// read when the first colour-scheme check runs.
		/// </summary>
		private bool useWhiteBackground = Settings.Colours.WhiteBackground;

		public RibbonNestControl(ILicense licenseProvider, Image productImage, Image welcomeBackgroundImage, string productName, Icon productIcon, Dictionary<string, Image> customIconImages, NestingSettings integrationData, bool bShowTuturialVideo)
		{
			// Writes the static colour scheme, which is global rather than per form. It happens
			// before InitializeComponent, so controls created there that read these colours at
			// creation get the off-white background and black part outline.
			if (useWhiteBackground)
			{
				ColourScheme.ColourScheme.GSCADBackground = ColourScheme.ColourScheme.OffWhite;
				ColourScheme.ColourScheme.GraphBackground = ColourScheme.ColourScheme.OffWhite;
				ColourScheme.ColourScheme.GSPartOutline = Color.Black;
			}
			InitializeComponent();
			// Stores the starting window state so that later state changes can be compared against
			// it.
			previousWindowState = WindowState;
			automationOptions = integrationData;
			radRibbonBar1.Text = productName;
			// Both browsers get the same problem object. Giving them separate instances would make
			// parts and sheets edited in one browser invisible to the other.
			shapeBrowser1.NestProblem = currentProblem;
			sheetBrowser1.NestProblem = currentProblem;
			radLabelProductName.Text = productName;
			pictureBoxLogo.Image = productImage;
			// A null background image skips the welcome-page picture and leaves the page as
			// designed.
			if (welcomeBackgroundImage != null)
			{
				ShowWelcomeBackground(welcomeBackgroundImage);
			}
			// The product name is compared in lower case, so any capitalisation of "solid edge"
			// selects the Solid Edge layout: logo and version text hidden, its backstage tabs
			// shown, and the generic buttons collapsed.
			if (radLabelProductName.Text.ToLowerInvariant().Contains("solid edge"))
			{
				pictureBoxLogo.Visible = false;
				radLabelProductName.Visible = false;
				radLabelVersionInfo.Visible = false;
				// Seeds the Solid Edge import-log defaults only when no log path is stored. In
				// that case it turns on import logging and no-flats reporting and points the log
				// at Logging\ImportLog.txt next to the executing assembly. A path that is already
				// stored leaves all three settings as the user left them.
				if (Settings.SolidEdgeSettings.LogImportProcessPath == "")
				{
					Settings.SolidEdgeSettings.LogImportProcess = true;
					Settings.SolidEdgeSettings.ReportNoFlats = true;
					Settings.SolidEdgeSettings.LogImportProcessPath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Logging\\ImportLog.txt";
				}
				backstageTabItemNew.Visibility = ElementVisibility.Visible;
				backstageTabItemOpen.Visibility = ElementVisibility.Visible;
				backstageTabItemSave.Visibility = ElementVisibility.Visible;
				backstageTabItemSaveAs.Visibility = ElementVisibility.Visible;
				backstageTabItemSELicensing.Visibility = ElementVisibility.Visible;
				backstageTabItemSETechnicalSupport.Visibility = ElementVisibility.Visible;
				backstageTabItemSEAboutDialog.Visibility = ElementVisibility.Visible;
				backstageTabItemSEUpdates.Visibility = ElementVisibility.Visible;
				// Adds 20 to the top padding of the exit item and keeps the other three sides.
				// This separates the exit item from the tab items above it.
				backstageTabItemSEExit.Padding = new System.Windows.Forms.Padding(backstageTabItemSEExit.Padding.Left, backstageTabItemSEExit.Padding.Top + 20, backstageTabItemSEExit.Padding.Right, backstageTabItemSEExit.Padding.Bottom);
				backstageTabItemSEExit.Visibility = ElementVisibility.Visible;
				// The Solid Edge tab items stand in for these generic New, Open, Save, Save As and
				// Help buttons, so the buttons are collapsed to avoid showing both sets.
				backstageButtonItemNew.Visibility = ElementVisibility.Collapsed;
				backstageButtonItemOpen.Visibility = ElementVisibility.Collapsed;
				backstageButtonItemSave.Visibility = ElementVisibility.Collapsed;
				backstageButtonItemSaveAs.Visibility = ElementVisibility.Collapsed;
				backstageButtonItemHelp.Visibility = ElementVisibility.Collapsed;
				radLabelSEVideo.Visible = true;
				pictureBoxSEVideo.Visible = true;
				radButtonWelcomeSEHelp.Visible = true;
			}
			else
			{
				// Outside the Solid Edge product, material costing and quantity multiplication are
				// hidden.
				radRibbonBarGroupCosting.Visibility = ElementVisibility.Collapsed;
				radButtonElementMultiplyQuantity.Visibility = ElementVisibility.Collapsed;
			}
			FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location);
			radLabelVersionInfo.Text = "v" + ProgramInfo.version + Environment.NewLine + versionInfo.LegalCopyright;
			((Form)this).Icon = productIcon;
			// When the tutorial video is hidden, the recent-files label and list move up to top
			// offsets 20 and 40 to fill the space it would have used.
			if (!bShowTuturialVideo)
			{
				VideoDescriptionLabel.Visible = false;
				pictureBoxPlay.Visible = false;
				pictureBoxVideo.Visible = false;
				radListControlRecentItems.Top = 40;
				radLabelRecentFiles.Top = 20;
			}
			license = licenseProvider;
			// customIconImages must not be null, because Keys is read directly. An empty
			// dictionary skips the icon pass and keeps every default image.
			if (customIconImages.Keys.Count > 0)
			{
				ApplyCustomIcons(customIconImages);
			}
			// Any edit reported by either browser goes through MarkProjectChanged, so both feed
			// one project-changed state.
			shapeBrowser1.ChangeMade += new ShapeBrowser.ChangeMadeHandler(MarkProjectChanged);
			sheetBrowser1.ChangeMade += new SheetBrowser.ChangeMadeHandler(MarkProjectChanged);
			// Selecting unplaced parts in the layout's results browser selects the same geometry
			// IDs in the shape browser.
			layout1.ResultsBrowser.UnplacedSelected += shapeBrowser1.SelectGeomIds;
			mercuryEnhanced.NewResultFound += new NewResultHandler(OnNewResultFound);
			mercuryEnhanced.StatusChanged += new StatusChangedHandler(OnNestStatusChanged);
			mercuryEnhanced.Stopped += OnNestStopped;
			mercuryEnhanced.ErrorOccurred += new ErrorOccurredHandler(OnNestErrorOccurred);
			nestTimeoutTimer.Tick += nestTimeoutTimer_Tick;
			elapsedTimer.Interval = 1000;
			elapsedTimer.Tick += elapsedTimer_Tick;
		}

		/// <summary>
		/// Places the image in the bottom-right corner of the welcome page. For example, an 800x600
		/// page and a 200x100 image give a location of (600, 500). The bottom-right anchor keeps it
		/// in that corner when the page is resized.
		/// </summary>
		private void ShowWelcomeBackground(Image image)
		{
			welcomeBackgroundBox = new PictureBox();
			welcomeBackgroundBox.Image = image;
			welcomeBackgroundBox.Size = image.Size;
			welcomeBackgroundBox.Location = new Point(((Control)backstageViewPageWelcome).Size.Width - welcomeBackgroundBox.Size.Width, ((Control)backstageViewPageWelcome).Size.Height - welcomeBackgroundBox.Size.Height);
			welcomeBackgroundBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			welcomeBackgroundBox.SendToBack();
			((Control)backstageViewPageWelcome).Controls.Add(welcomeBackgroundBox);
		}

		/// <summary>
		/// Swaps icons by element name. The first pass walks the ribbon bar's whole element tree
		/// and the second walks the backstage view's tree. Each element whose exact runtime type
		/// name matches, and whose Name is a key in the dictionary, gets that image. Any other
		/// element keeps its designer image.
		/// </summary>
		private void ApplyCustomIcons(Dictionary<string, Image> iconImages)
		{
			// The filter compares GetType().Name, not the type itself, so an element of a subclass
			// with a different name is skipped even though it derives from RadButtonElement.
			foreach (var current in from RadElement element in ((Telerik.WinControls.RadElement)((RadControl)radRibbonBar1).RootElement).ChildrenHierarchy
			where element.GetType().Name == "RadButtonElement"
			select element)
			{
				if (iconImages.ContainsKey(current.Name))
				{
					((RadButtonItem)current).Image = iconImages[current.Name];
				}
			}
			foreach (var current2 in from RadElement element in ((Telerik.WinControls.RadElement)((RadControl)radRibbonBarBackstageView1).RootElement).ChildrenHierarchy
			where element.GetType().Name == "BackstageButtonItem"
			select element)
			{
				if (iconImages.ContainsKey(current2.Name))
				{
					((LightVisualElement)current2).Image = iconImages[current2.Name];
				}
			}
		}

		/// <summary>
		/// Timer handler that shows the remaining evaluation time in the coarsest unit that is
		/// non-zero. For example, 2 days 5 hours gives "2 days", 0 days 3 hours 20 minutes gives "3
		/// hours", and 0 days 0 hours 45 minutes gives "45 mins". It uses the same rule as the
		/// first text set in ApplyLicenseState.
		/// </summary>
		private void RefreshRemainingTime(object sender, EventArgs e)
		{
			var licenseTimeSpan = license.GetEvaluationPeriod();
			if (licenseTimeSpan.Days >= 1)
			{
				// Days is an integer, so F0 prints it with no decimal places.
				radLabelElementRemainingDays.Text = string.Format("{0:F0} days", licenseTimeSpan.Days);
				return;
			}
			int hours = licenseTimeSpan.Hours;
			if (hours > 0)
			{
				radLabelElementRemainingDays.Text = string.Format("{0} hours", hours);
				return;
			}
			radLabelElementRemainingDays.Text = string.Format("{0} mins", licenseTimeSpan.Minutes);
		}

		/// <summary>
		/// Replaces the host's settings with a default NestingSettings. Any later ApplyLicenseState
		/// call then reads the default StandardMode, StartMinimized and RegistrationSerial values.
		/// </summary>
		private void ResetIntegrationSettings()
		{
			automationOptions = new NestingSettings();
		}

		/// <summary>
		/// Works out the working license level in a fixed order, then applies the features that
		/// depend on it. First it reads the license, then lowers const_2/const_3 to const_1 in
		/// standard mode, then offers the trial, then applies features. Lowering the level before
		/// the feature checks keeps standard-mode sessions from getting angle editing or the expiry
		/// countdown.
		/// </summary>
		private void ApplyLicenseState()
		{
			licenseLevel = license.GetLicenseLevel();
			// At const_0 the licensing page is disabled and the registration fields stay empty.
			// Any other level fills in hash, serial and the licensee's contact lines from the
			// stored registration info.
			if (licenseLevel == LicenseLevel.const_0)
			{
				backstageTabItemLicensing.Enabled = false;
			}
			else
			{
				radTextBoxMachineHash.Text = Settings.RegInfo.Hash;
				radTextBoxSerialNo.Text = Settings.RegInfo.Serial;
				radLabelLicensedTo.Text = Settings.RegInfo.Name + Environment.NewLine + Settings.RegInfo.Company + Environment.NewLine + Settings.RegInfo.Email + Environment.NewLine + Settings.RegInfo.Telephone;
			}
			if ((licenseLevel == LicenseLevel.const_2 || licenseLevel == LicenseLevel.const_3) && automationOptions.StandardMode == true)
			{
				licenseLevel = LicenseLevel.const_1;
			}
			// The trial dialog is modal and appears only for const_0, when the window is not
			// starting minimised and no registration serial was supplied. This keeps automated or
			// pre-registered launches from being blocked by it.
			if (licenseLevel == LicenseLevel.const_0 && automationOptions.StartMinimized == false && string.IsNullOrEmpty(automationOptions.RegistrationSerial))
			{
				TrialNestingModeForm trialNestingModeForm = new TrialNestingModeForm(pictureBoxLogo.Image)
				{
					StartPosition = FormStartPosition.CenterScreen
				};
				trialNestingModeForm.ShowDialog();
				// Choosing the Ultra trial raises this session to const_2, so it gets angle
				// editing below. The usage event is recorded with TrackEventOnce.
				if (trialNestingModeForm.TrialUltra)
				{
					licenseLevel = LicenseLevel.const_2;
					UsageTracker.TrackEventOnce("Ultra_Trial_Session");
				}
			}
			// Both const_2 and const_3 allow angle editing and hide the compare-with-CNS group.
			// This includes a const_2 that came from the trial dialog.
			if (licenseLevel == LicenseLevel.const_2 || licenseLevel == LicenseLevel.const_3)
			{
				allowAngleEdit = true;
				radRibbonBarGroupCompareCNS.Visibility = ElementVisibility.Collapsed;
			}
			// Only const_3 shows a subscription countdown, and only when 50 or fewer whole days
			// remain. For example, 51 days shows nothing, while 50 days shows "50 days".
			if (licenseLevel == LicenseLevel.const_3)
			{
				var timeSpan = license.GetEvaluationPeriod();
				var days = timeSpan.Days;
				if(days <= 50)
				{
					radRibbonBarGroupSubscriptionExpiry.Visibility = ElementVisibility.Visible;
					// The refresh timer is a local variable that is started here and not stored in
					// a field. Its Tick handler is RefreshRemainingTime.
					System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
					timer.Tick += RefreshRemainingTime;

					// The tick interval is chosen once, here. With at least one day left it
					// refreshes every 3,600,000 ms (one hour). With less, it refreshes every
					// 10,000 ms (ten seconds) and shows hours, or minutes when no whole hour
					// remains. RefreshRemainingTime updates only the text and never changes the
					// interval.
					if (days >= 1)
					{
						radLabelElementRemainingDays.Text = string.Format("{0:F0} days", days);
						timer.Interval = 3600000;
					}
					else
					{
						timer.Interval = 10000;
						var hours = timeSpan.Hours;
						if (hours > 0)
						{
							radLabelElementRemainingDays.Text = string.Format("{0} hours", hours);
						}
						else
						{
							radLabelElementRemainingDays.Text = string.Format("{0} mins", timeSpan.Minutes);
						}
					}
					timer.Start();
				}
			}
		}
	}
}
