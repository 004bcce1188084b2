using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using App.Editing;
using App.Geometry.References;
using App.Resources;
using CadLayerSelection;
using Telerik.WinControls;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.Tests;
using Telerik.WinControls.Themes;
using Telerik.WinControls.UI;

namespace ControlsEnhanced {
    public sealed partial class RibbonNestControl : RadRibbonForm, INestingHost {
        private void InitializeComponent() {
            components = new Container();
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(RibbonNestControl));
            RadListDataItem radListDataItem = new RadListDataItem();
            RadListDataItem radListDataItem2 = new RadListDataItem();
            RadListDataItem radListDataItem3 = new RadListDataItem();
            RadListDataItem radListDataItem4 = new RadListDataItem();
            RadListDataItem radListDataItem5 = new RadListDataItem();
            RadListDataItem radListDataItem6 = new RadListDataItem();
            RadListDataItem radListDataItem7 = new RadListDataItem();
            RadListDataItem radListDataItem8 = new RadListDataItem();
            RadListDataItem radListDataItem9 = new RadListDataItem();
            GridViewTextBoxColumn gridViewTextBoxColumn = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn2 = new GridViewTextBoxColumn();
            GridViewTextBoxColumn gridViewTextBoxColumn3 = new GridViewTextBoxColumn();
            TableViewDefinition tableViewDefinition = new TableViewDefinition();
            radRibbonBar1 = new RadRibbonBar();
            radRibbonBarBackstageView1 = new RadRibbonBarBackstageView();
            backstageViewPageWelcome = new BackstageViewPage();
            pictureBoxPlay = new PictureBox();
            pictureBoxVideo = new PictureBox();
            radLabelRecentFiles = new RadLabel();
            radLabelVersionInfo = new RadLabel();
            radLabelProductName = new RadLabel();
            radLabelSEVideo = new RadLabel();
            radButtonWelcomeSEHelp = new RadButton();
            pictureBoxLogo = new PictureBox();
            radListControlRecentItems = new RadListControl();
            VideoDescriptionLabel = new Label();
            backstageViewPagePreferences = new BackstageViewPage();
            radCheckBoxLowCPUPriority = new RadCheckBox();
            radCheckBoxExtendedSheetSpacing = new RadCheckBox();
            radCheckBoxSELogImport = new RadCheckBox();
            radCheckBoxSEReportNoFlats = new RadCheckBox();
            radTextBoxSELogLocation = new RadTextBox();
            radLabelThemeSecondary = new RadLabel();
            radLabelTheme = new RadLabel();
            radDropDownListTheme = new RadDropDownList();
            radGroupBox2 = new RadGroupBox();
            radGroupBoxSENestingPreferences = new RadGroupBox();
            radRadioButtonModernImporter = new RadRadioButton();
            radRadioButtonLegacyImporter = new RadRadioButton();
            radGroupBox1 = new RadGroupBox();
            radRadioButtonMoveWork = new RadRadioButton();
            radRadioButtonMoveCamera = new RadRadioButton();
            radButtonAngleSettings = new RadButton();
            radButtonSELogLocationPicker = new RadButton();
            radLabel2 = new RadLabel();
            radGroupBoxuUnits = new RadGroupBox();
            panel3 = new Panel();
            label3 = new Label();
            radRadioButtonAreaUnitsSmall = new RadRadioButton();
            radRadioButtonAreaUnitsLarge = new RadRadioButton();
            panel2 = new Panel();
            label2 = new Label();
            radRadioButtonINCHES = new RadRadioButton();
            radRadioButtonMM = new RadRadioButton();
            backstageViewPageLicensing = new BackstageViewPage();
            radLabelLicensedTo = new RadLabel();
            radLabel6 = new RadLabel();
            radButtonDeactivate = new RadButton();
            radLabel5 = new RadLabel();
            radLabel4 = new RadLabel();
            radTextBoxMachineHash = new RadTextBox();
            radTextBoxSerialNo = new RadTextBox();
            radLabel3 = new RadLabel();
            backstageTabItemWelcome = new BackstageTabItem();
            backstageTabItemNew = new BackstageTabItem();
            backstageTabItemOpen = new BackstageTabItem();
            backstageTabItemSave = new BackstageTabItem();
            backstageTabItemSaveAs = new BackstageTabItem();
            backstageTabItemSELicensing = new BackstageTabItem();
            backstageTabItemSETechnicalSupport = new BackstageTabItem();
            backstageTabItemSEAboutDialog = new BackstageTabItem();
            backstageTabItemSEUpdates = new BackstageTabItem();
            backstageTabItemSEExit = new BackstageTabItem();
            backstageButtonItemNew = new BackstageButtonItem();
            backstageButtonItemOpen = new BackstageButtonItem();
            backstageButtonItemSave = new BackstageButtonItem();
            backstageButtonItemSaveAs = new BackstageButtonItem();
            backstageTabItemPreferences = new BackstageTabItem();
            backstageTabItemLicensing = new BackstageTabItem();
            backstageButtonItemCheckForUpdates = new BackstageButtonItem();
            backstageButtonItemHelp = new BackstageButtonItem();
            backstageButtonItemEmailSupport = new BackstageButtonItem();
            ribbonTabParts = new RibbonTab();
            radRibbonBarGroupPartsGridMode = new RadRibbonBarGroup();
            radButtonElementSwitchToStandardGrid = new RadButtonElement();
            radButtonElementSwitchToDetailedGrid = new RadButtonElement();
            radRibbonBarGroupImport = new RadRibbonBarGroup();
            radButtonElementImportDXFDWG = new RadButtonElement();
            radButtonElementCSVImport = new RadButtonElement();
            radButtonElementAddBasicShapes = new RadButtonElement();
            radRibbonBarGroupSelectedParts = new RadRibbonBarGroup();
            radButtonElementEditQuantity = new RadButtonElement();
            radButtonElementEditAngles = new RadButtonElement();
            radButtonElementEditTilt = new RadButtonElement();
            radButtonElementRemove = new RadButtonElement();
            radButtonElementClone = new RadButtonElement();
            radButtonElementRotateMirror = new RadButtonElement();
            radRibbonBarGroup1 = new RadRibbonBarGroup();
            radButtonElementPartDataCSVExport = new RadButtonElement();
            radButtonElementCleanedPartExport = new RadButtonElement();
            ribbonTabSheets = new RibbonTab();
            radRibbonBarGroupCreate = new RadRibbonBarGroup();
            radButtonElementCreateSheet = new RadButtonElement();
            radButtonElementImportSheet = new RadButtonElement();
            radRibbonBarGroupSelectedSheets = new RadRibbonBarGroup();
            radButtonElementEditSheet = new RadButtonElement();
            radButtonElementRemoveSheet = new RadButtonElement();
            ribbonTabNesting = new RibbonTab();
            radRibbonBarGroupNesting = new RadRibbonBarGroup();
            radRibbonBarButtonGroupStartStop = new RadRibbonBarButtonGroup();
            radRibbonBarButtonGroupStartStopButtons = new RadRibbonBarButtonGroup();
            radButtonElementStart = new RadButtonElement();
            radButtonElementStop = new RadButtonElement();
            radRibbonBarButtonGroupElapsed = new RadRibbonBarButtonGroup();
            radLabelElementTimeElapsed = new RadLabelElement();
            radRibbonBarButtonGroupFixedTime = new RadRibbonBarButtonGroup();
            radCheckBoxElementUseFixedTime = new RadCheckBoxElement();
            radMaskedEditBoxElementCustomTime = new RadMaskedEditBoxElement();
            radRibbonBarGroupRotation = new RadRibbonBarGroup();
            radRibbonBarButtonGroupRotation = new RadRibbonBarButtonGroup();
            radLabelElement5 = new RadLabelElement();
            radDropDownListElementRotation = new RadDropDownListElement();
            radRibbonBarButtonGroupTilt = new RadRibbonBarButtonGroup();
            radLabelElementTilt = new RadLabelElement();
            radMaskedEditBoxTiltAngle = new RadMaskedEditBoxElement();
            radCheckBoxElementMirrorAllowed = new RadCheckBoxElement();
            radRibbonBarGroupSettings = new RadRibbonBarGroup();
            radRibbonBarGroupSheetEdgeSpacing = new RadRibbonBarGroup();
            radRibbonBarButtonGroup5 = new RadRibbonBarButtonGroup();
            radLabelElementLeftEdgeSpacing = new RadLabelElement();
            radMaskedEditBoxElementLeftEdgeSpacing = new RadMaskedEditBoxElement();
            radLabelElementTopEdgeSpacing = new RadLabelElement();
            radMaskedEditBoxElementTopEdgeSpacing = new RadMaskedEditBoxElement();
            radRibbonBarButtonGroup6 = new RadRibbonBarButtonGroup();
            radLabelElementRightEdgeSpacing = new RadLabelElement();
            radMaskedEditBoxElementRightEdgeSpacing = new RadMaskedEditBoxElement();
            radLabelElementBottomEdgeSpacing = new RadLabelElement();
            radMaskedEditBoxElementBottomEdgeSpacing = new RadMaskedEditBoxElement();
            radRibbonBarGroupNestAngle = new RadRibbonBarGroup();
            radRibbonBarGroupNestPreference = new RadRibbonBarGroup();
            radRibbonBarButtonGroupRepeats = new RadRibbonBarButtonGroup();
            radRadioButtonElementRepeatNone = new RadRadioButtonElement();
            radRadioButtonElementRepeatBalanced = new RadRadioButtonElement();
            radRadioButtonElementRepeatPreferred = new RadRadioButtonElement();
            radRibbonBarGroupCompareCNS = new RadRibbonBarGroup();
            radButtonElementCompareCNS = new RadButtonElement();
            radRibbonBarGroupSubscriptionExpiry = new RadRibbonBarGroup();
            radRibbonBarButtonGroup1 = new RadRibbonBarButtonGroup();
            radRibbonBarButtonGroup2 = new RadRibbonBarButtonGroup();
            radLabelElement2 = new RadLabelElement();
            radLabelElementRemainingDays = new RadLabelElement();
            radButtonElementRenewSubscription = new RadButtonElement();
            ribbonTabExport = new RibbonTab();
            radRibbonBarGroupExport = new RadRibbonBarGroup();
            radButtonElementExportLayout = new RadButtonElement();
            radButtonElementSummaryReport = new RadButtonElement();
            radButtonElementPrintNestReport = new RadButtonElement();
            radRibbonBarGroupSpecialExport = new RadRibbonBarGroup();
            radButtonElementExportPartPositions = new RadButtonElement();
            radButtonElementExportToBRIVOVAN = new RadButtonElement();
            radButtonElementSave = new RadButtonElement();
            radStatusStrip1 = new RadStatusStrip();
            radLabelElementStatus = new RadLabelElement();
            panel1 = new Panel();
            splitContainerShapes = new SplitContainer();
            shapeBrowser1 = new ShapeBrowser();
            splitContainerPreviewAndStats = new SplitContainer();
            detailedPartPreview1 = new DetailedPartPreview();
            radGridViewPartStats = new RadGridView();
            panelSheets = new Panel();
            sheetBrowser1 = new SheetBrowser();
            panelNesting = new Panel();
            layout1 = new AngleDialogs.Layout();
            helpProvider = new HelpProvider();
            office2010BlueTheme = new Office2010BlueTheme();
            windows7Theme = new Windows7Theme();
            contextMenuStrip1 = new ContextMenuStrip(components);
            radLabelElement1 = new RadLabelElement();
            qaShape = new QAShape();
            diamondShape = new DiamondShape();
            heartShape = new HeartShape();
            officeShape = new OfficeShape();
            mediaShape = new MediaShape();
            donutShape = new DonutShape();
            tabIEShape = new TabIEShape();
            tabOffice12Shape = new TabOffice12Shape();
            trackBarDThumbShape = new TrackBarDThumbShape();
            radCheckBoxElement1 = new RadCheckBoxElement();
            radLabelElement4 = new RadLabelElement();
            radRibbonBarButtonGroup4 = new RadRibbonBarButtonGroup();
            radMaskedEditBoxElement1 = new RadMaskedEditBoxElement();
            radLabelElement3 = new RadLabelElement();
            radRibbonBarButtonGroup3 = new RadRibbonBarButtonGroup();
            radDropDownListElement1 = new RadDropDownListElement();
            office2010BlackTheme = new Office2010BlackTheme();
            themeManager = new RadThemeManager();
            office2010SilverTheme = new Office2010SilverTheme();
            windows8Theme = new Windows8Theme();
            visualStudio2012LightTheme = new VisualStudio2012LightTheme();
            desertTheme = new DesertTheme();
            office2013LightTheme = new Office2013LightTheme();
            radButtonElementImportSolidEdge = new RadButtonElement();
            radButtonElementExportSolidEdge = new RadButtonElement();
            pictureBoxSEVideo = new PictureBox();
            radRibbonBarGroupCosting = new RadRibbonBarGroup();
            radButtonElementEstimateMaterialCost = new RadButtonElement();
            radButtonElementMultiplyQuantity = new RadButtonElement();
            radRibbonBar1.BeginInit();
            radRibbonBarBackstageView1.BeginInit();
            radRibbonBarBackstageView1.SuspendLayout();
            backstageViewPageWelcome.SuspendLayout();
            ((ISupportInitialize)pictureBoxPlay).BeginInit();
            ((ISupportInitialize)pictureBoxVideo).BeginInit();
            ((ISupportInitialize)pictureBoxSEVideo).BeginInit();
            radLabelRecentFiles.BeginInit();
            radLabelVersionInfo.BeginInit();
            radButtonWelcomeSEHelp.BeginInit();
            radLabelSEVideo.BeginInit();
            radLabelProductName.BeginInit();
            ((ISupportInitialize)pictureBoxLogo).BeginInit();
            radListControlRecentItems.BeginInit();
            backstageViewPagePreferences.SuspendLayout();
            radLabelThemeSecondary.BeginInit();
            radDropDownListTheme.BeginInit();
            radGroupBox2.BeginInit();
            radGroupBox2.SuspendLayout();
            radGroupBoxSENestingPreferences.BeginInit();
            radGroupBoxSENestingPreferences.SuspendLayout();
            radRadioButtonModernImporter.BeginInit();
            radRadioButtonLegacyImporter.BeginInit();
            radGroupBox1.BeginInit();
            radGroupBox1.SuspendLayout();
            radRadioButtonMoveWork.BeginInit();
            radRadioButtonMoveCamera.BeginInit();
            radButtonAngleSettings.BeginInit();
            radLabel2.BeginInit();
            radGroupBoxuUnits.BeginInit();
            radGroupBoxuUnits.SuspendLayout();
            panel3.SuspendLayout();
            radRadioButtonAreaUnitsSmall.BeginInit();
            radRadioButtonAreaUnitsLarge.BeginInit();
            panel2.SuspendLayout();
            radRadioButtonINCHES.BeginInit();
            radRadioButtonMM.BeginInit();
            backstageViewPageLicensing.SuspendLayout();
            radLabelLicensedTo.BeginInit();
            radLabel6.BeginInit();
            radButtonDeactivate.BeginInit();
            radLabel5.BeginInit();
            radLabel4.BeginInit();
            radTextBoxMachineHash.BeginInit();
            radTextBoxSerialNo.BeginInit();
            radLabel3.BeginInit();
            ((ISupportInitialize)radDropDownListElementRotation).BeginInit();
            radStatusStrip1.BeginInit();
            panel1.SuspendLayout();
            ((ISupportInitialize)splitContainerShapes).BeginInit();
            splitContainerShapes.Panel1.SuspendLayout();
            splitContainerShapes.Panel2.SuspendLayout();
            splitContainerShapes.SuspendLayout();
            ((ISupportInitialize)splitContainerPreviewAndStats).BeginInit();
            splitContainerPreviewAndStats.Panel1.SuspendLayout();
            splitContainerPreviewAndStats.Panel2.SuspendLayout();
            splitContainerPreviewAndStats.SuspendLayout();
            radGridViewPartStats.BeginInit();
            ((ISupportInitialize)radGridViewPartStats.MasterTemplate).BeginInit();
            panelSheets.SuspendLayout();
            panelNesting.SuspendLayout();
            ((ISupportInitialize)radDropDownListElement1).BeginInit();
            ((ISupportInitialize)this).BeginInit();
            SuspendLayout();
            radRibbonBar1.ApplicationMenuStyle = ApplicationMenuStyle.BackstageView;
            radRibbonBar1.BackstageControl = radRibbonBarBackstageView1;
            radRibbonBar1.ShowHelpButton = true;
            radRibbonBar1.CommandTabs.AddRange(new RadItem[]
            {
                ribbonTabParts,
                ribbonTabSheets,
                ribbonTabNesting,
                ribbonTabExport
            });
            radRibbonBar1.ExitButton.Text = "退出";
            radRibbonBar1.Location = new Point(0, 0);
            radRibbonBar1.Name = "radRibbonBar1";
            radRibbonBar1.OptionsButton.Text = "选项";
            radRibbonBar1.QuickAccessToolBarHeight = 0;
            radRibbonBar1.QuickAccessToolBarItems.AddRange(new RadItem[]
            {
                radButtonElementSave
            });
            radRibbonBar1.RootElement.AutoSizeMode = RadAutoSizeMode.WrapAroundChildren;
            radRibbonBar1.Size = new Size(1492, 177);
            radRibbonBar1.TabIndex = 0;
            radRibbonBar1.Text = "RibbonNestingControl";
            radRibbonBar1.ThemeName = "Office2010Black";
            radRibbonBar1.HelpRequested += radRibbonBar1_HelpRequested;
            radRibbonBar1.HelpButton.Click += OnHelpAction;
            ((RadRibbonBarElement)radRibbonBar1.GetChildAt(0)).QuickAccessMenuHeight = 0;
            ((RadItem)radRibbonBar1.GetChildAt(0)).Text = "RibbonNestingControl";
            radRibbonBarBackstageView1.Controls.Add(backstageViewPageWelcome);
            radRibbonBarBackstageView1.Controls.Add(backstageViewPagePreferences);
            radRibbonBarBackstageView1.Controls.Add(backstageViewPageLicensing);
            radRibbonBarBackstageView1.EnableKeyMap = true;
            radRibbonBarBackstageView1.Items.AddRange(new RadItem[]
            {
                backstageTabItemWelcome,
                backstageButtonItemNew,
                backstageButtonItemOpen,
                backstageButtonItemSave,
                backstageButtonItemSaveAs,
                backstageTabItemNew,
                backstageTabItemOpen,
                backstageTabItemSave,
                backstageTabItemSaveAs,
                backstageTabItemPreferences,
                backstageTabItemSELicensing,
                backstageTabItemSEUpdates,
                backstageTabItemSETechnicalSupport,
                backstageTabItemSEAboutDialog,
                backstageTabItemSEExit,
                backstageTabItemLicensing,
                backstageButtonItemCheckForUpdates,
                backstageButtonItemHelp,
                backstageButtonItemEmailSupport
            });
            radRibbonBarBackstageView1.Location = new Point(0, 60);
            radRibbonBarBackstageView1.Name = "radRibbonBarBackstageView1";
            radRibbonBarBackstageView1.RightToLeft = RightToLeft.No;
            radRibbonBarBackstageView1.SelectedItem = backstageTabItemWelcome;
            radRibbonBarBackstageView1.Size = new Size(1492, 635);
            radRibbonBarBackstageView1.TabIndex = 1;
            radRibbonBarBackstageView1.Text = "文件";
            radRibbonBarBackstageView1.ThemeName = "Office2010Black";
            backstageViewPageWelcome.BackColor = Color.White;
            backstageViewPageWelcome.Controls.Add(pictureBoxPlay);
            backstageViewPageWelcome.Controls.Add(pictureBoxVideo);
            backstageViewPageWelcome.Controls.Add(radLabelRecentFiles);
            backstageViewPageWelcome.Controls.Add(radLabelVersionInfo);
            backstageViewPageWelcome.Controls.Add(radLabelProductName);
            backstageViewPageWelcome.Controls.Add(pictureBoxLogo);
            backstageViewPageWelcome.Controls.Add(radListControlRecentItems);
            backstageViewPageWelcome.Controls.Add(VideoDescriptionLabel);
            backstageViewPageWelcome.Controls.Add(radLabelSEVideo);
            backstageViewPageWelcome.Controls.Add(radButtonWelcomeSEHelp);
            backstageViewPageWelcome.Controls.Add(pictureBoxSEVideo);
            backstageViewPageWelcome.Location = new Point(165, 3);
            backstageViewPageWelcome.Name = "backstageViewPageWelcome";
            backstageViewPageWelcome.Size = new Size(1327, 632);
            backstageViewPageWelcome.TabIndex = 0;
            pictureBoxPlay.BackColor = Color.Transparent;
            pictureBoxPlay.Image = (Image)componentResourceManager.GetObject("pictureBoxPlay.Image");
            pictureBoxPlay.Location = new Point(207, 151);
            pictureBoxPlay.Name = "pictureBoxPlay";
            pictureBoxPlay.Size = new Size(59, 36);
            pictureBoxPlay.TabIndex = 7;
            pictureBoxPlay.TabStop = false;
            pictureBoxPlay.Click += pictureBoxVideo_Click;
            pictureBoxPlay.MouseEnter += pictureBoxVideo_MouseEnter;
            pictureBoxVideo.Image = (Image)componentResourceManager.GetObject("pictureBoxVideo.Image");
            pictureBoxVideo.Location = new Point(15, 34);
            pictureBoxVideo.Name = "pictureBoxVideo";
            pictureBoxVideo.Size = new Size(443, 270);
            pictureBoxVideo.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBoxVideo.TabIndex = 5;
            pictureBoxVideo.TabStop = false;
            pictureBoxVideo.Click += pictureBoxVideo_Click;
            pictureBoxVideo.MouseEnter += pictureBoxVideo_MouseEnter;
            pictureBoxVideo.MouseLeave += pictureBoxVideo_MouseLeave;
            radLabelRecentFiles.Location = new Point(15, 320);
            radLabelRecentFiles.Name = "radLabelRecentFiles";
            radLabelRecentFiles.Size = new Size(65, 18);
            radLabelRecentFiles.TabIndex = 4;
            radLabelRecentFiles.Text = "近期文件";
            radLabelVersionInfo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            radLabelVersionInfo.AutoSize = false;
            radLabelVersionInfo.Location = new Point(1093, 197);
            radLabelVersionInfo.Name = "radLabelVersionInfo";
            radLabelVersionInfo.Size = new Size(234, 65);
            radLabelVersionInfo.TabIndex = 3;
            radLabelVersionInfo.Text = "ProductVersionInfo";
            radLabelVersionInfo.TextAlignment = ContentAlignment.TopCenter;
            radLabelProductName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            radLabelProductName.AutoSize = false;
            radLabelProductName.Font = new Font("Segoe UI", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
            radLabelProductName.Location = new Point(1104, 158);
            radLabelProductName.Name = "radLabelProductName";
            radLabelProductName.Size = new Size(212, 33);
            radLabelProductName.TabIndex = 2;
            radLabelProductName.Text = "Product Name";
            radLabelProductName.TextAlignment = ContentAlignment.TopCenter;
            radLabelSEVideo.BackColor = Color.Transparent;
            radLabelSEVideo.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            radLabelSEVideo.Font = new Font("Segoe UI", 18f, FontStyle.Regular, GraphicsUnit.Point, 0);
            radLabelSEVideo.ForeColor = Color.FromArgb(106, 159, 184);
            radLabelSEVideo.Location = new Point(203, 562);
            radLabelSEVideo.Name = "radLabelSEVideo";
            radLabelSEVideo.Size = new Size(276, 37);
            radLabelSEVideo.TabIndex = 8;
            radLabelSEVideo.Text = "教程（约5分钟）";
            radLabelSEVideo.TextAlignment = ContentAlignment.TopLeft;
            radLabelSEVideo.Visible = false;
            radLabelSEVideo.Click += pictureBoxSEVideo_Click;
            radLabelSEVideo.Cursor = Cursors.Hand;
            pictureBoxSEVideo.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            pictureBoxSEVideo.Image = ResourceAccessor._2D_Nesting_Get_Started_Video_Smaller;
            pictureBoxSEVideo.Location = new Point(137, 349);
            pictureBoxSEVideo.Name = "pictureBoxSEVideo";
            pictureBoxSEVideo.Size = new Size(400, 207);
            pictureBoxSEVideo.SizeMode = PictureBoxSizeMode.AutoSize;
            pictureBoxSEVideo.TabIndex = 10;
            pictureBoxSEVideo.TabStop = false;
            pictureBoxSEVideo.Visible = false;
            pictureBoxSEVideo.Click += pictureBoxSEVideo_Click;
            pictureBoxSEVideo.Cursor = Cursors.Hand;
            radButtonWelcomeSEHelp.Dock = DockStyle.Right;
            radButtonWelcomeSEHelp.Image = ResourceAccessor.help_symbol_for_SE2DNesting;
            radButtonWelcomeSEHelp.AutoSize = true;
            radButtonWelcomeSEHelp.Name = "radButtonWelcomeSEHelp";
            radButtonWelcomeSEHelp.TabIndex = 9;
            radButtonWelcomeSEHelp.Visible = false;
            radButtonWelcomeSEHelp.Click += radButtonWelcomeSEHelp_Click;
            radButtonWelcomeSEHelp.ButtonElement.ShowBorder = false;
            pictureBoxLogo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            pictureBoxLogo.Location = new Point(1139, 30);
            pictureBoxLogo.Name = "pictureBoxLogo";
            pictureBoxLogo.Size = new Size(142, 122);
            pictureBoxLogo.TabIndex = 1;
            pictureBoxLogo.TabStop = false;
            radListControlRecentItems.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            radListControlRecentItems.Location = new Point(15, 344);
            radListControlRecentItems.Name = "radListControlRecentItems";
            radListControlRecentItems.Size = new Size(685, 275);
            radListControlRecentItems.TabIndex = 0;
            radListControlRecentItems.Text = "radListControl1";
            radListControlRecentItems.SelectedIndexChanged += radListControlRecentItems_SelectedIndexChanged;
            VideoDescriptionLabel.Font = new Font("Segoe UI Semibold", 11.25f, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Point, 0);
            VideoDescriptionLabel.ForeColor = Color.MidnightBlue;
            VideoDescriptionLabel.Location = new Point(11, 8);
            VideoDescriptionLabel.Name = "VideoDescriptionLabel";
            VideoDescriptionLabel.Size = new Size(315, 24);
            VideoDescriptionLabel.TabIndex = 6;
            VideoDescriptionLabel.Text = "视频：排版入门（3分钟）";
            backstageViewPagePreferences.BackColor = Color.White;
            backstageViewPagePreferences.Controls.Add(radGroupBoxSENestingPreferences);
            backstageViewPagePreferences.Controls.Add(radCheckBoxExtendedSheetSpacing);
            backstageViewPagePreferences.Controls.Add(radCheckBoxLowCPUPriority);
            backstageViewPagePreferences.Controls.Add(radLabelThemeSecondary);
            backstageViewPagePreferences.Controls.Add(radDropDownListTheme);
            backstageViewPagePreferences.Controls.Add(radGroupBox2);
            backstageViewPagePreferences.Controls.Add(radGroupBox1);
            backstageViewPagePreferences.Controls.Add(radButtonAngleSettings);
            backstageViewPagePreferences.Controls.Add(radLabel2);
            backstageViewPagePreferences.Controls.Add(radGroupBoxuUnits);
            backstageViewPagePreferences.Location = new Point(165, 3);
            backstageViewPagePreferences.Name = "backstageViewPagePreferences";
            backstageViewPagePreferences.Size = new Size(1327, 632);
            backstageViewPagePreferences.TabIndex = 2;
            radCheckBoxLowCPUPriority.Location = new Point(29, 430);
            radCheckBoxLowCPUPriority.Name = "radCheckBoxLowCPUPriority";
            radCheckBoxLowCPUPriority.Size = new Size(206, 18);
            radCheckBoxLowCPUPriority.TabIndex = 8;
            radCheckBoxLowCPUPriority.Text = "以较低的CPU优先级运行程序";
            radCheckBoxLowCPUPriority.ToggleStateChanged += radCheckBoxLowCPUPriority_ToggleStateChanged;
            radCheckBoxExtendedSheetSpacing.Location = new Point(29, 450);
            radCheckBoxExtendedSheetSpacing.Name = "radCheckBoxExtendedSheetSpacing";
            radCheckBoxExtendedSheetSpacing.Size = new Size(206, 18);
            radCheckBoxExtendedSheetSpacing.TabIndex = 8;
            radCheckBoxExtendedSheetSpacing.Text = "使用延长的板材边缘间距";
            radCheckBoxExtendedSheetSpacing.Click += radCheckBoxExtendedSheetSpacing_Click;
            radCheckBoxExtendedSheetSpacing.ToggleStateChanged += radCheckBoxExtendedSheetSpacing_ToggleStateChanged;
            radCheckBoxSEReportNoFlats.Location = new Point(10, 25);
            radCheckBoxSEReportNoFlats.Name = "radCheckBoxSEReportNoFlats";
            radCheckBoxSEReportNoFlats.Size = new Size(206, 18);
            radCheckBoxSEReportNoFlats.TabIndex = 8;
            radCheckBoxSEReportNoFlats.Text = "导入期间没有展开模式的报告文件";
            radCheckBoxSEReportNoFlats.ToggleStateChanged += radCheckBoxSEReportNoFlats_ToggleStateChanged;
            radCheckBoxSELogImport.Location = new Point(10, 45);
            radCheckBoxSELogImport.Name = "radCheckBoxSELogImport";
            radCheckBoxSELogImport.Size = new Size(206, 18);
            radCheckBoxSELogImport.TabIndex = 8;
            radCheckBoxSELogImport.Text = "保存Solid Edge导入日志";
            radCheckBoxSELogImport.ToggleStateChanged += radCheckBoxSELogImport_ToggleStateChanged;
            radLabelTheme.AutoSize = true;
            radLabelTheme.Font = new Font("Segoe UI", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            radLabelTheme.Location = new Point(10, 70);
            radLabelTheme.Name = "radLabelTheme";
            radLabelTheme.Size = new Size(178, 23);
            radLabelTheme.TabIndex = 7;
            radLabelTheme.Text = "日志文件位置：";
            radLabelTheme.TextAlignment = ContentAlignment.TopRight;
            radTextBoxSELogLocation.Font = new Font("Segoe UI", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            radTextBoxSELogLocation.Location = new Point(110, 70);
            radTextBoxSELogLocation.Name = "radTextBoxSELogLocation";
            radTextBoxSELogLocation.ReadOnly = false;
            radTextBoxSELogLocation.Size = new Size(296, 23);
            radTextBoxSELogLocation.TabIndex = 6;
            radTextBoxSELogLocation.TabStop = false;
            radButtonSELogLocationPicker.Location = new Point(416, 70);
            radButtonSELogLocationPicker.Name = "radButtonSELogLocationPicker";
            radButtonSELogLocationPicker.Size = new Size(155, 24);
            radButtonSELogLocationPicker.TabIndex = 3;
            radButtonSELogLocationPicker.Text = "选择日志文件位置";
            radButtonSELogLocationPicker.ThemeName = "Office2010Black";
            radButtonSELogLocationPicker.Click += radButtonSELogLocationPicker_Click;
            radLabelThemeSecondary.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            radLabelThemeSecondary.AutoSize = false;
            radLabelThemeSecondary.Font = new Font("Segoe UI", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            radLabelThemeSecondary.Location = new Point(1015, 26);
            radLabelThemeSecondary.Name = "radLabelTheme";
            radLabelThemeSecondary.Size = new Size(178, 23);
            radLabelThemeSecondary.TabIndex = 7;
            radLabelThemeSecondary.Text = "选择配色主题：";
            radLabelThemeSecondary.TextAlignment = ContentAlignment.TopRight;
            radDropDownListTheme.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            radDropDownListTheme.DropDownStyle = RadDropDownStyle.DropDownList;
            radListDataItem.Tag = "Office2010Black";
            radListDataItem.Text = "Default";
            radListDataItem2.Tag = "Office2010Blue";
            radListDataItem2.Text = "Blue";
            radListDataItem3.Tag = "Office2010Silver";
            radListDataItem3.Text = "Silver";
            radListDataItem4.Tag = "Office2010Black";
            radListDataItem4.Text = "Black";
            radListDataItem5.Tag = "VisualStudio2012Light";
            radListDataItem5.Text = "VS Light";
            radListDataItem6.Tag = "Windows8";
            radListDataItem6.Text = "Windows 8";
            radListDataItem7.Tag = "Windows7";
            radListDataItem7.Text = "Windows 7";
            radListDataItem8.Tag = "Desert";
            radListDataItem8.Text = "Chilled";
            radListDataItem9.Tag = "Office2013Light";
            radListDataItem9.Text = "Office 2013 Light";
            radDropDownListTheme.Items.Add(radListDataItem);
            radDropDownListTheme.Items.Add(radListDataItem2);
            radDropDownListTheme.Items.Add(radListDataItem3);
            radDropDownListTheme.Items.Add(radListDataItem4);
            radDropDownListTheme.Items.Add(radListDataItem5);
            radDropDownListTheme.Items.Add(radListDataItem6);
            radDropDownListTheme.Items.Add(radListDataItem7);
            radDropDownListTheme.Items.Add(radListDataItem8);
            radDropDownListTheme.Items.Add(radListDataItem9);
            radDropDownListTheme.Location = new Point(1201, 25);
            radDropDownListTheme.Name = "radDropDownListTheme";
            radDropDownListTheme.Size = new Size(114, 20);
            radDropDownListTheme.TabIndex = 6;
            radDropDownListTheme.SelectedIndexChanged += radDropDownListTheme_SelectedIndexChanged;
            radGroupBox2.AccessibleRole = AccessibleRole.Grouping;
            radGroupBox2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            radGroupBox2.BackColor = Color.White;
            radGroupBox2.Controls.Add(radRadioButtonModernImporter);
            radGroupBox2.Controls.Add(radRadioButtonLegacyImporter);
            radGroupBox2.HeaderText = "CAD Importer";
            radGroupBox2.Location = new Point(17, 167);
            radGroupBox2.Name = "radGroupBox2";
            radGroupBox2.Size = new Size(1299, 58);
            radGroupBox2.TabIndex = 5;
            radGroupBox2.Text = "CAD导入界面";
            radGroupBox2.ThemeName = "Office2010BlackGroupBox";
            radGroupBoxSENestingPreferences.AccessibleRole = AccessibleRole.Grouping;
            radGroupBoxSENestingPreferences.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            radGroupBoxSENestingPreferences.Controls.Add(radCheckBoxSELogImport);
            radGroupBoxSENestingPreferences.Controls.Add(radCheckBoxSEReportNoFlats);
            radGroupBoxSENestingPreferences.Controls.Add(radTextBoxSELogLocation);
            radGroupBoxSENestingPreferences.Controls.Add(radLabelTheme);
            radGroupBoxSENestingPreferences.Controls.Add(radButtonSELogLocationPicker);
            radGroupBoxSENestingPreferences.BackColor = Color.White;
            radGroupBoxSENestingPreferences.HeaderText = "Solid Edge Importer Options";
            radGroupBoxSENestingPreferences.Location = new Point(17, 567);
            radGroupBoxSENestingPreferences.Name = "radGroupBoxSENestingPreferences";
            radGroupBoxSENestingPreferences.Size = new Size(1299, 100);
            radGroupBoxSENestingPreferences.TabIndex = 5;
            radGroupBoxSENestingPreferences.Text = "Solid Edge 导入选项";
            radGroupBoxSENestingPreferences.ThemeName = "Office2010BlackGroupBox";
            radRadioButtonModernImporter.Location = new Point(13, 27);
            radRadioButtonModernImporter.Name = "radRadioButtonModernImporter";
            radRadioButtonModernImporter.Size = new Size(60, 18);
            radRadioButtonModernImporter.TabIndex = 0;
            radRadioButtonModernImporter.Text = "新界面";
            radRadioButtonModernImporter.ToggleStateChanged += radRadioButtonModernImporter_ToggleStateChanged;
            radRadioButtonLegacyImporter.Location = new Point(107, 27);
            radRadioButtonLegacyImporter.Name = "radRadioButtonLegacyImporter";
            radRadioButtonLegacyImporter.Size = new Size(55, 18);
            radRadioButtonLegacyImporter.TabIndex = 1;
            radRadioButtonLegacyImporter.Text = "旧界面";
            radGroupBox1.AccessibleRole = AccessibleRole.Grouping;
            radGroupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            radGroupBox1.BackColor = Color.White;
            radGroupBox1.Controls.Add(radRadioButtonMoveWork);
            radGroupBox1.Controls.Add(radRadioButtonMoveCamera);
            radGroupBox1.HeaderText = "CAD View";
            radGroupBox1.Location = new Point(17, 355);
            radGroupBox1.Name = "radGroupBox1";
            radGroupBox1.Size = new Size(1299, 61);
            radGroupBox1.TabIndex = 3;
            radGroupBox1.Text = "CAD查看界面";
            radGroupBox1.ThemeName = "Office2010BlackGroupBox";
            radRadioButtonMoveWork.Location = new Point(13, 27);
            radRadioButtonMoveWork.Name = "radRadioButtonMoveWork";
            radRadioButtonMoveWork.Size = new Size(78, 18);
            radRadioButtonMoveWork.TabIndex = 0;
            radRadioButtonMoveWork.Text = "移动工作区";
            radRadioButtonMoveWork.ToggleStateChanged += radRadioButtonMoveWork_ToggleStateChanged;
            radRadioButtonMoveCamera.Location = new Point(129, 27);
            radRadioButtonMoveCamera.Name = "radRadioButtonMoveCamera";
            radRadioButtonMoveCamera.Size = new Size(90, 18);
            radRadioButtonMoveCamera.TabIndex = 1;
            radRadioButtonMoveCamera.Text = "移动镜头";
            radButtonAngleSettings.Location = new Point(17, 315);
            radButtonAngleSettings.Name = "radButtonAngleSettings";
            radButtonAngleSettings.Size = new Size(155, 24);
            radButtonAngleSettings.TabIndex = 3;
            radButtonAngleSettings.Text = "默认零件旋转";
            radButtonAngleSettings.ThemeName = "Office2010Black";
            radButtonAngleSettings.Click += radButtonAngleSettings_Click;
            radLabel2.Font = new Font("Segoe UI", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            radLabel2.Location = new Point(17, 15);
            radLabel2.Name = "radLabel2";
            radLabel2.Size = new Size(116, 30);
            radLabel2.TabIndex = 4;
            radLabel2.Text = "配置";
            radGroupBoxuUnits.AccessibleRole = AccessibleRole.Grouping;
            radGroupBoxuUnits.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            radGroupBoxuUnits.BackColor = Color.White;
            radGroupBoxuUnits.Controls.Add(panel3);
            radGroupBoxuUnits.Controls.Add(panel2);
            radGroupBoxuUnits.HeaderText = "Units";
            radGroupBoxuUnits.Location = new Point(16, 55);
            radGroupBoxuUnits.Name = "radGroupBoxuUnits";
            radGroupBoxuUnits.Size = new Size(1299, 91);
            radGroupBoxuUnits.TabIndex = 2;
            radGroupBoxuUnits.Text = "单位";
            radGroupBoxuUnits.ThemeName = "Office2010Black";
            panel3.Controls.Add(label3);
            panel3.Controls.Add(radRadioButtonAreaUnitsSmall);
            panel3.Controls.Add(radRadioButtonAreaUnitsLarge);
            panel3.Location = new Point(5, 50);
            panel3.Name = "panel3";
            panel3.Size = new Size(295, 29);
            panel3.TabIndex = 7;
            label3.AutoSize = true;
            label3.Location = new Point(22, 7);
            label3.Name = "label3";
            label3.Size = new Size(63, 13);
            label3.TabIndex = 2;
            label3.Text = "面积单位：";
            radRadioButtonAreaUnitsSmall.Location = new Point(195, 5);
            radRadioButtonAreaUnitsSmall.Name = "radRadioButtonAreaUnitsSmall";
            radRadioButtonAreaUnitsSmall.Size = new Size(47, 18);
            radRadioButtonAreaUnitsSmall.TabIndex = 1;
            radRadioButtonAreaUnitsSmall.Text = "小";
            radRadioButtonAreaUnitsSmall.ToggleStateChanged += radRadioButtonAreaUnitsSmall_ToggleStateChanged;
            radRadioButtonAreaUnitsLarge.Location = new Point(103, 5);
            radRadioButtonAreaUnitsLarge.Name = "radRadioButtonAreaUnitsLarge";
            radRadioButtonAreaUnitsLarge.Size = new Size(48, 18);
            radRadioButtonAreaUnitsLarge.TabIndex = 0;
            radRadioButtonAreaUnitsLarge.Text = "大";
            panel2.Controls.Add(label2);
            panel2.Controls.Add(radRadioButtonINCHES);
            panel2.Controls.Add(radRadioButtonMM);
            panel2.Location = new Point(5, 20);
            panel2.Name = "panel2";
            panel2.Size = new Size(295, 29);
            panel2.TabIndex = 6;
            label2.AutoSize = true;
            label2.Location = new Point(9, 7);
            label2.Name = "label2";
            label2.Size = new Size(76, 13);
            label2.TabIndex = 2;
            label2.Text = "长度单位：";
            radRadioButtonINCHES.Location = new Point(195, 5);
            radRadioButtonINCHES.Name = "radRadioButtonINCHES";
            radRadioButtonINCHES.Size = new Size(52, 18);
            radRadioButtonINCHES.TabIndex = 1;
            radRadioButtonINCHES.Text = "英寸";
            radRadioButtonMM.Location = new Point(103, 5);
            radRadioButtonMM.Name = "radRadioButtonMM";
            radRadioButtonMM.Size = new Size(76, 18);
            radRadioButtonMM.TabIndex = 0;
            radRadioButtonMM.Text = "毫米";
            radRadioButtonMM.ToggleStateChanged += radRadioButtonMM_ToggleStateChanged;
            backstageViewPageLicensing.BackColor = Color.White;
            backstageViewPageLicensing.Controls.Add(radLabelLicensedTo);
            backstageViewPageLicensing.Controls.Add(radLabel6);
            backstageViewPageLicensing.Controls.Add(radButtonDeactivate);
            backstageViewPageLicensing.Controls.Add(radLabel5);
            backstageViewPageLicensing.Controls.Add(radLabel4);
            backstageViewPageLicensing.Controls.Add(radTextBoxMachineHash);
            backstageViewPageLicensing.Controls.Add(radTextBoxSerialNo);
            backstageViewPageLicensing.Controls.Add(radLabel3);
            backstageViewPageLicensing.Location = new Point(165, 3);
            backstageViewPageLicensing.Name = "backstageViewPageLicensing";
            backstageViewPageLicensing.Size = new Size(777, 632);
            backstageViewPageLicensing.TabIndex = 3;
            radLabelLicensedTo.AutoSize = false;
            radLabelLicensedTo.Font = new Font("Segoe UI", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            radLabelLicensedTo.Location = new Point(137, 156);
            radLabelLicensedTo.Name = "radLabelLicensedTo";
            radLabelLicensedTo.Size = new Size(296, 122);
            radLabelLicensedTo.TabIndex = 9;
            radLabelLicensedTo.Text = "Licensed To:";
            radLabel6.AutoSize = false;
            radLabel6.Font = new Font("Segoe UI", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            radLabel6.Location = new Point(28, 156);
            radLabel6.Name = "radLabel6";
            radLabel6.Size = new Size(103, 25);
            radLabel6.TabIndex = 8;
            radLabel6.Text = "Licensed To:";
            radLabel6.TextAlignment = ContentAlignment.TopRight;
            radButtonDeactivate.Location = new Point(17, 296);
            radButtonDeactivate.Name = "radButtonDeactivate";
            radButtonDeactivate.Size = new Size(134, 24);
            radButtonDeactivate.TabIndex = 8;
            radButtonDeactivate.Text = "Deactivate";
            radButtonDeactivate.ThemeName = "Office2010Black";
            radButtonDeactivate.Click += radButtonDeactivate_Click;
            radLabel5.AutoSize = false;
            radLabel5.Font = new Font("Segoe UI", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            radLabel5.Location = new Point(16, 112);
            radLabel5.Name = "radLabel5";
            radLabel5.Size = new Size(117, 25);
            radLabel5.TabIndex = 7;
            radLabel5.Text = "Machine Hash:";
            radLabel5.TextAlignment = ContentAlignment.TopRight;
            radLabel4.AutoSize = false;
            radLabel4.Font = new Font("Segoe UI", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            radLabel4.Location = new Point(41, 83);
            radLabel4.Name = "radLabel4";
            radLabel4.Size = new Size(90, 25);
            radLabel4.TabIndex = 7;
            radLabel4.Text = "Serial No.:";
            radLabel4.TextAlignment = ContentAlignment.TopRight;
            radTextBoxMachineHash.Font = new Font("Segoe UI", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            radTextBoxMachineHash.Location = new Point(137, 110);
            radTextBoxMachineHash.Name = "radTextBoxMachineHash";
            radTextBoxMachineHash.ReadOnly = true;
            radTextBoxMachineHash.Size = new Size(296, 23);
            radTextBoxMachineHash.TabIndex = 6;
            radTextBoxMachineHash.TabStop = false;
            radTextBoxMachineHash.Text = "radTextBox1";
            radTextBoxSerialNo.Font = new Font("Segoe UI", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            radTextBoxSerialNo.Location = new Point(137, 81);
            radTextBoxSerialNo.Name = "radTextBoxSerialNo";
            radTextBoxSerialNo.ReadOnly = true;
            radTextBoxSerialNo.Size = new Size(442, 23);
            radTextBoxSerialNo.TabIndex = 6;
            radTextBoxSerialNo.TabStop = false;
            radTextBoxSerialNo.Text = "radTextBox1";
            radLabel3.Font = new Font("Segoe UI", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            radLabel3.Location = new Point(17, 15);
            radLabel3.Name = "radLabel3";
            radLabel3.Size = new Size(192, 30);
            radLabel3.TabIndex = 5;
            radLabel3.Text = "许可信息";
            backstageTabItemWelcome.DrawBorder = false;
            backstageTabItemWelcome.Name = "backstageTabItemWelcome";
            backstageTabItemWelcome.Page = backstageViewPageWelcome;
            backstageTabItemWelcome.ShowHorizontalLine = false;
            backstageTabItemWelcome.Text = "示例用户 欢迎你";
            backstageTabItemNew.Name = "backstageTabItemNew";
            backstageTabItemNew.Text = "新建";
            backstageTabItemNew.Click += backstageButtonItemNew_Click;
            backstageTabItemNew.Visibility = ElementVisibility.Collapsed;
            backstageTabItemNew.Page = backstageViewPageWelcome;
            backstageTabItemNew.ToolTipText = "创建一个新项目。";
            backstageTabItemOpen.Name = "backstageTabItemOpen";
            backstageTabItemOpen.Text = "打开";
            backstageTabItemOpen.Click += backstageButtonItemOpen_Click;
            backstageTabItemOpen.Visibility = ElementVisibility.Collapsed;
            backstageTabItemOpen.Page = backstageViewPageWelcome;
            backstageTabItemOpen.ToolTipText = "打开现有项目。";
            backstageTabItemSave.Name = "backstageTabItemSave";
            backstageTabItemSave.Text = "保存";
            backstageTabItemSave.Click += backstageButtonItemSave_Click;
            backstageTabItemSave.Visibility = ElementVisibility.Collapsed;
            backstageTabItemSave.Page = backstageViewPageWelcome;
            backstageTabItemSave.ToolTipText = "保存当前项目。";
            backstageTabItemSaveAs.Name = "backstageTabItemSaveAs";
            backstageTabItemSaveAs.Text = "另存为";
            backstageTabItemSaveAs.Click += backstageButtonItemSaveAs_Click;
            backstageTabItemSaveAs.Visibility = ElementVisibility.Collapsed;
            backstageTabItemSaveAs.Page = backstageViewPageWelcome;
            backstageTabItemSaveAs.ToolTipText = "使用新名称保存活动项目。";
            backstageTabItemSELicensing.Name = "backstageTabItemSELicensing";
            backstageTabItemSELicensing.Text = "许可";
            backstageTabItemSELicensing.Click += backstageTabItemSELicensing_Click;
            backstageTabItemSELicensing.Visibility = ElementVisibility.Collapsed;
            backstageTabItemSELicensing.Page = backstageViewPageWelcome;
            backstageTabItemSELicensing.ToolTipText = "打开许可证实用程序以选择运行应用程序的许可证。";
            backstageTabItemSEUpdates.Name = "backstageTabItemSEUpdates";
            backstageTabItemSEUpdates.Text = "升级";
            backstageTabItemSEUpdates.Click += backstageTabItemSEUpdates_Click;
            backstageTabItemSEUpdates.Visibility = ElementVisibility.Collapsed;
            backstageTabItemSEUpdates.Page = backstageViewPageWelcome;
            backstageTabItemSEUpdates.ToolTipText = "连接到下载位置以升级到新的维护包。";
            backstageTabItemSETechnicalSupport.Name = "backstageTabItemSETechnicalSupport";
            backstageTabItemSETechnicalSupport.Text = "技术支持";
            backstageTabItemSETechnicalSupport.Click += backstageTabItemSETechnicalSupport_Click;
            backstageTabItemSETechnicalSupport.Visibility = ElementVisibility.Collapsed;
            backstageTabItemSETechnicalSupport.Page = backstageViewPageWelcome;
            backstageTabItemSETechnicalSupport.ToolTipText = "连接到在线客户支持网站。";
            backstageTabItemSEAboutDialog.Name = "backstageTabItemSEAboutDialog";
            backstageTabItemSEAboutDialog.Text = "关于";
            backstageTabItemSEAboutDialog.Click += backstageTabItemSEAboutDialog_Click;
            backstageTabItemSEAboutDialog.Visibility = ElementVisibility.Collapsed;
            backstageTabItemSEAboutDialog.Page = backstageViewPageWelcome;
            backstageTabItemSEAboutDialog.ToolTipText = "显示 本软件 相关的版本信息。";
            backstageTabItemSEExit.Name = "backstageTabItemSEExit";
            backstageTabItemSEExit.Text = "退出";
            backstageTabItemSEExit.Click += backstageTabItemSEExit_Click;
            backstageTabItemSEExit.Visibility = ElementVisibility.Collapsed;
            backstageTabItemSEExit.Page = backstageViewPageWelcome;
            backstageTabItemSEExit.ToolTipText = "提示保存文档并关闭软件。";
            backstageButtonItemNew.Image = (Image)componentResourceManager.GetObject("backstageButtonItemNew.Image");
            backstageButtonItemNew.Name = "backstageButtonItemNew";
            backstageButtonItemNew.Text = "新建";
            backstageButtonItemNew.TextAlignment = ContentAlignment.MiddleLeft;
            backstageButtonItemNew.Click += backstageButtonItemNew_Click;
            backstageButtonItemOpen.Image = (Image)componentResourceManager.GetObject("backstageButtonItemOpen.Image");
            backstageButtonItemOpen.Name = "backstageButtonItemOpen";
            backstageButtonItemOpen.Text = "打开";
            backstageButtonItemOpen.TextAlignment = ContentAlignment.MiddleLeft;
            backstageButtonItemOpen.Click += backstageButtonItemOpen_Click;
            backstageButtonItemSave.Image = (Image)componentResourceManager.GetObject("backstageButtonItemSave.Image");
            backstageButtonItemSave.Name = "backstageButtonItemSave";
            backstageButtonItemSave.Text = "保存";
            backstageButtonItemSave.TextAlignment = ContentAlignment.MiddleLeft;
            backstageButtonItemSave.Click += backstageButtonItemSave_Click;
            backstageButtonItemSaveAs.Image = (Image)componentResourceManager.GetObject("backstageButtonItemSaveAs.Image");
            backstageButtonItemSaveAs.Name = "backstageButtonItemSaveAs";
            backstageButtonItemSaveAs.Text = "另存为";
            backstageButtonItemSaveAs.TextAlignment = ContentAlignment.MiddleLeft;
            backstageButtonItemSaveAs.Click += backstageButtonItemSaveAs_Click;
            backstageTabItemPreferences.DrawBorder = false;
            backstageTabItemPreferences.Name = "backstageTabItemPreferences";
            backstageTabItemPreferences.Page = backstageViewPagePreferences;
            backstageTabItemPreferences.Text = "配置";
            backstageTabItemPreferences.ToolTipText = "配置应用程序选项。";
            backstageTabItemLicensing.DrawBorder = false;
            backstageTabItemLicensing.Name = "backstageTabItemLicensing";
            backstageTabItemLicensing.Page = backstageViewPageLicensing;
            backstageTabItemLicensing.Text = "许可";
            backstageButtonItemCheckForUpdates.Font = new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            backstageButtonItemCheckForUpdates.Image = (Image)componentResourceManager.GetObject("backstageButtonItemCheckForUpdates.Image");
            backstageButtonItemCheckForUpdates.Name = "backstageButtonItemCheckForUpdates";
            backstageButtonItemCheckForUpdates.Text = "检查更新";
            backstageButtonItemCheckForUpdates.Click += backstageButtonItemCheckForUpdates_Click;
            backstageButtonItemHelp.Image = (Image)componentResourceManager.GetObject("backstageButtonItemHelp.Image");
            backstageButtonItemHelp.Name = "backstageButtonItemHelp";
            backstageButtonItemHelp.Text = "帮助";
            backstageButtonItemHelp.TextAlignment = ContentAlignment.MiddleLeft;
            backstageButtonItemHelp.Click += backstageButtonItemHelp_Click;
            backstageButtonItemEmailSupport.Image = (Image)componentResourceManager.GetObject("backstageButtonItemEmailSupport.Image");
            backstageButtonItemEmailSupport.Name = "backstageButtonItemEmailSupport";
            backstageButtonItemEmailSupport.Text = "Email支持";
            backstageButtonItemEmailSupport.Click += backstageButtonItemEmailSupport_Click;
            ribbonTabParts.IsSelected = false;
            ribbonTabParts.Items.AddRange(new RadItem[]
            {
                radRibbonBarGroupPartsGridMode,
                radRibbonBarGroupImport,
                radRibbonBarGroupSelectedParts,
                radRibbonBarGroup1
            });
            ribbonTabParts.Name = "ribbonTabParts";
            ribbonTabParts.Text = "零件";
            ribbonTabParts.Click += ribbonTabParts_Click;
            radRibbonBarGroupPartsGridMode.AccessibleDescription = "Edit Mode";
            radRibbonBarGroupPartsGridMode.AccessibleName = "Edit Mode";
            radRibbonBarGroupPartsGridMode.Items.AddRange(new RadItem[]
            {
                radButtonElementSwitchToStandardGrid,
                radButtonElementSwitchToDetailedGrid
            });
            radRibbonBarGroupPartsGridMode.Name = "radRibbonBarGroupPartsGridMode";
            radRibbonBarGroupPartsGridMode.Text = "";
            radButtonElementSwitchToStandardGrid.AccessibleDescription = "Standard Grid";
            radButtonElementSwitchToStandardGrid.AccessibleName = "Standard Grid";
            radButtonElementSwitchToStandardGrid.AutoSize = false;
            radButtonElementSwitchToStandardGrid.Bounds = new Rectangle(0, 0, 100, 80);
            radButtonElementSwitchToStandardGrid.Font = new Font("Segoe UI", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            radButtonElementSwitchToStandardGrid.Image = (Image)componentResourceManager.GetObject("radButtonElementSwitchToStandardGrid.Image");
            radButtonElementSwitchToStandardGrid.ImageAlignment = ContentAlignment.TopCenter;
            radButtonElementSwitchToStandardGrid.Margin = new Padding(0);
            radButtonElementSwitchToStandardGrid.Name = "radButtonElementSwitchToStandardGrid";
            radButtonElementSwitchToStandardGrid.Padding = new Padding(0, 4, 0, 0);
            radButtonElementSwitchToStandardGrid.Text = "切换\r\n标准网格";
            radButtonElementSwitchToStandardGrid.TextAlignment = ContentAlignment.BottomCenter;
            radButtonElementSwitchToStandardGrid.TextWrap = true;
            radButtonElementSwitchToStandardGrid.ToolTipText = "切换到标准网格，以便可以使用常规控制选项。";
            radButtonElementSwitchToStandardGrid.Click += radButtonElementSwitchToStandardGrid_Click;
            radButtonElementSwitchToDetailedGrid.AccessibleDescription = "Detailed Grid";
            radButtonElementSwitchToDetailedGrid.AccessibleName = "Detailed Grid";
            radButtonElementSwitchToDetailedGrid.AutoSize = false;
            radButtonElementSwitchToDetailedGrid.Bounds = new Rectangle(0, 0, 100, 80);
            radButtonElementSwitchToDetailedGrid.Font = new Font("Segoe UI", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            radButtonElementSwitchToDetailedGrid.Image = (Image)componentResourceManager.GetObject("radButtonElementSwitchToDetailedGrid.Image");
            radButtonElementSwitchToDetailedGrid.ImageAlignment = ContentAlignment.TopCenter;
            radButtonElementSwitchToDetailedGrid.Margin = new Padding(0);
            radButtonElementSwitchToDetailedGrid.Name = "radButtonElementSwitchToDetailedGrid";
            radButtonElementSwitchToDetailedGrid.Padding = new Padding(0, 4, 0, 0);
            radButtonElementSwitchToDetailedGrid.Text = "切换\r\n详细网格";
            radButtonElementSwitchToDetailedGrid.TextAlignment = ContentAlignment.BottomCenter;
            radButtonElementSwitchToDetailedGrid.TextWrap = true;
            radButtonElementSwitchToDetailedGrid.ToolTipText = "切换到详细网格，以便可以使用单个零件控制选项。";
            radButtonElementSwitchToDetailedGrid.Click += radButtonElementSwitchToDetailedGrid_Click;
            radRibbonBarGroupImport.AccessibleDescription = "Import";
            radRibbonBarGroupImport.AccessibleName = "Import";
            radRibbonBarGroupImport.Items.AddRange(new RadItem[]
            {
                radButtonElementImportSolidEdge,
                radButtonElementImportDXFDWG,
                radButtonElementCSVImport,
                radButtonElementAddBasicShapes
            });
            radRibbonBarGroupImport.Name = "radRibbonBarGroupImport";
            radRibbonBarGroupImport.Text = "导入零件";
            radButtonElementImportDXFDWG.Image = (Image)componentResourceManager.GetObject("radButtonElementImportDXFDWG.Image");
            radButtonElementImportDXFDWG.ImageAlignment = ContentAlignment.MiddleCenter;
            radButtonElementImportDXFDWG.Name = "radButtonElementImportDXFDWG";
            radButtonElementImportDXFDWG.Text = "DXF/DWG";
            radButtonElementImportDXFDWG.TextAlignment = ContentAlignment.BottomCenter;
            radButtonElementImportDXFDWG.TextImageRelation = TextImageRelation.ImageAboveText;
            radButtonElementImportDXFDWG.Click += radButtonElementImportDXFDWG_Click;
            radButtonElementImportDXFDWG.ToolTipText = "将DXF或DWG文件导入到项目中。";
            radButtonElementCSVImport.Image = (Image)componentResourceManager.GetObject("radButtonElementCSVImport.Image");
            radButtonElementCSVImport.ImageAlignment = ContentAlignment.MiddleCenter;
            radButtonElementCSVImport.Name = "radButtonElementCSVImport";
            radButtonElementCSVImport.Text = "   CSV   ";
            radButtonElementCSVImport.TextAlignment = ContentAlignment.BottomCenter;
            radButtonElementCSVImport.TextImageRelation = TextImageRelation.ImageAboveText;
            radButtonElementCSVImport.Click += radButtonElementCSVImport_Click;
            radButtonElementCSVImport.ToolTipText = "导入CSV文件中定义的文件列表。";
            radButtonElementAddBasicShapes.AccessibleDescription = "radButtonElementAddBasicShapes";
            radButtonElementAddBasicShapes.AccessibleName = "radButtonElementAddBasicShapes";
            radButtonElementAddBasicShapes.Image = (Image)componentResourceManager.GetObject("radButtonElementAddBasicShapes.Image");
            radButtonElementAddBasicShapes.ImageAlignment = ContentAlignment.MiddleCenter;
            radButtonElementAddBasicShapes.Name = "radButtonElementAddBasicShapes";
            radButtonElementAddBasicShapes.Text = "形状";
            radButtonElementAddBasicShapes.TextAlignment = ContentAlignment.BottomCenter;
            radButtonElementAddBasicShapes.TextImageRelation = TextImageRelation.ImageAboveText;
            radButtonElementAddBasicShapes.Click += radButtonElementAddBasicShapes_Click;
            radButtonElementAddBasicShapes.ToolTipText = "添加要在项目中使用的用户定义形状。";
            radRibbonBarGroupSelectedParts.AccessibleDescription = "Selected Parts";
            radRibbonBarGroupSelectedParts.AccessibleName = "Selected Parts";
            radRibbonBarGroupSelectedParts.Items.AddRange(new RadItem[]
            {
                radButtonElementEditQuantity,
                radButtonElementEditAngles,
                radButtonElementEditTilt,
                radButtonElementRemove,
                radButtonElementClone,
                radButtonElementRotateMirror,
                radButtonElementMultiplyQuantity
            });
            radRibbonBarGroupSelectedParts.Name = "radRibbonBarGroupSelectedParts";
            radRibbonBarGroupSelectedParts.Text = "编辑选定零件";
            radButtonElementEditQuantity.AccessibleDescription = "Edit Quantities";
            radButtonElementEditQuantity.AccessibleName = "Edit Quantities";
            radButtonElementEditQuantity.Image = (Image)componentResourceManager.GetObject("radButtonElementEditQuantity.Image");
            radButtonElementEditQuantity.ImageAlignment = ContentAlignment.MiddleCenter;
            radButtonElementEditQuantity.Name = "radButtonElementEditQuantity";
            radButtonElementEditQuantity.Text = "编辑数量";
            radButtonElementEditQuantity.TextAlignment = ContentAlignment.BottomCenter;
            radButtonElementEditQuantity.TextImageRelation = TextImageRelation.ImageAboveText;
            radButtonElementEditQuantity.Click += radButtonElementEditQuantity_Click;
            radButtonElementEditQuantity.ToolTipText = "指定项目中使用的选定零件的数量。";
            radButtonElementEditAngles.AccessibleDescription = "Edit Angles";
            radButtonElementEditAngles.AccessibleName = "Edit Angles";
            radButtonElementEditAngles.Image = (Image)componentResourceManager.GetObject("radButtonElementEditAngles.Image");
            radButtonElementEditAngles.ImageAlignment = ContentAlignment.MiddleCenter;
            radButtonElementEditAngles.Name = "radButtonElementEditAngles";
            radButtonElementEditAngles.Text = "编辑旋转";
            radButtonElementEditAngles.TextAlignment = ContentAlignment.BottomCenter;
            radButtonElementEditAngles.TextImageRelation = TextImageRelation.ImageAboveText;
            radButtonElementEditAngles.Click += radButtonElementEditAngles_Click;
            radButtonElementEditAngles.ToolTipText = "指定所选零件允许的旋转量。";
            radButtonElementEditTilt.Image = (Image)componentResourceManager.GetObject("radButtonElementEditTilt.Image");
            radButtonElementEditTilt.ImageAlignment = ContentAlignment.MiddleCenter;
            radButtonElementEditTilt.Name = "radButtonElementEditTilt";
            radButtonElementEditTilt.Text = "编辑倾斜";
            radButtonElementEditTilt.TextAlignment = ContentAlignment.BottomCenter;
            radButtonElementEditTilt.TextImageRelation = TextImageRelation.ImageAboveText;
            radButtonElementEditTilt.Click += radButtonElementEditTilt_Click;
            radButtonElementEditTilt.ToolTipText = "指定所选零件允许的倾斜量。";
            radButtonElementRemove.Image = (Image)componentResourceManager.GetObject("radButtonElementRemove.Image");
            radButtonElementRemove.ImageAlignment = ContentAlignment.MiddleCenter;
            radButtonElementRemove.Name = "radButtonElementRemove";
            radButtonElementRemove.Text = "删除";
            radButtonElementRemove.TextAlignment = ContentAlignment.BottomCenter;
            radButtonElementRemove.TextImageRelation = TextImageRelation.ImageAboveText;
            radButtonElementRemove.TextOrientation = Orientation.Horizontal;
            radButtonElementRemove.Click += radButtonElementRemove_Click;
            radButtonElementRemove.ToolTipText = "从项目中删除选定零件。";
            radButtonElementClone.Image = (Image)componentResourceManager.GetObject("radButtonElementClone.Image");
            radButtonElementClone.ImageAlignment = ContentAlignment.MiddleCenter;
            radButtonElementClone.Name = "radButtonElementClone";
            radButtonElementClone.Text = "  克隆  ";
            radButtonElementClone.TextAlignment = ContentAlignment.BottomCenter;
            radButtonElementClone.TextImageRelation = TextImageRelation.ImageAboveText;
            radButtonElementClone.Click += radButtonElementClone_Click;
            radButtonElementClone.ToolTipText = "克隆选定零件，使其在项目中完全重复。";
            radButtonElementRotateMirror.Image = (Image)componentResourceManager.GetObject("radButtonElementRotateMirror.Image");
            radButtonElementRotateMirror.ImageAlignment = ContentAlignment.MiddleCenter;
            radButtonElementRotateMirror.Name = "radButtonElementRotateMirror";
            radButtonElementRotateMirror.Text = "旋转/镜像";
            radButtonElementRotateMirror.TextAlignment = ContentAlignment.BottomCenter;
            radButtonElementRotateMirror.TextImageRelation = TextImageRelation.ImageAboveText;
            radButtonElementRotateMirror.Click += radButtonElementRotateMirror_Click;
            radButtonElementRotateMirror.ToolTipText = "旋转或镜像选定零件。";
            radButtonElementMultiplyQuantity.Name = "radButtonElementMultiplyQuantity";
            radButtonElementMultiplyQuantity.Text = "倍增数量";
            radButtonElementMultiplyQuantity.ImageAlignment = ContentAlignment.MiddleCenter;
            radButtonElementMultiplyQuantity.TextAlignment = ContentAlignment.BottomCenter;
            radButtonElementMultiplyQuantity.TextImageRelation = TextImageRelation.ImageAboveText;
            radButtonElementMultiplyQuantity.Click += radButtonElementMultiplyQuantity_Click;
            radButtonElementMultiplyQuantity.ToolTipText = "为项目中使用的选定零件指定数量倍增。";
            radRibbonBarGroup1.Items.AddRange(new RadItem[]
            {
                radButtonElementPartDataCSVExport,
                radButtonElementCleanedPartExport
            });
            radRibbonBarGroup1.Name = "radRibbonBarGroup1";
            radRibbonBarGroup1.Text = "导出";
            radButtonElementPartDataCSVExport.Image = (Image)componentResourceManager.GetObject("radButtonElementPartDataCSVExport.Image");
            radButtonElementPartDataCSVExport.ImageAlignment = ContentAlignment.MiddleCenter;
            radButtonElementPartDataCSVExport.Name = "radButtonElementPartDataCSVExport";
            radButtonElementPartDataCSVExport.Padding = new Padding(3, 0, 3, 0);
            radButtonElementPartDataCSVExport.Text = "CSV零件";
            radButtonElementPartDataCSVExport.TextAlignment = ContentAlignment.BottomCenter;
            radButtonElementPartDataCSVExport.TextImageRelation = TextImageRelation.ImageAboveText;
            radButtonElementPartDataCSVExport.Click += radButtonElementPartDataCSVExport_Click;
            radButtonElementPartDataCSVExport.ToolTipText = "将当前文件列表导出为CSV文件。";
            radButtonElementCleanedPartExport.Image = (Image)componentResourceManager.GetObject("radButtonElementCleanedPartExport.Image");
            radButtonElementCleanedPartExport.ImageAlignment = ContentAlignment.MiddleCenter;
            radButtonElementCleanedPartExport.Name = "radButtonElementCleanedPartExport";
            radButtonElementCleanedPartExport.Padding = new Padding(3, 0, 3, 0);
            radButtonElementCleanedPartExport.Text = "DXF零件";
            radButtonElementCleanedPartExport.TextAlignment = ContentAlignment.BottomCenter;
            radButtonElementCleanedPartExport.TextImageRelation = TextImageRelation.ImageAboveText;
            radButtonElementCleanedPartExport.Click += radButtonElementCleanedPartExport_Click;
            radButtonElementCleanedPartExport.ToolTipText = "将列表中的零件导出为DXF格式。";
            ribbonTabSheets.IsSelected = false;
            ribbonTabSheets.Items.AddRange(new RadItem[]
            {
                radRibbonBarGroupCreate,
                radRibbonBarGroupSelectedSheets
            });
            ribbonTabSheets.Name = "ribbonTabSheets";
            ribbonTabSheets.Text = "板材";
            ribbonTabSheets.Click += ribbonTabSheets_Click;
            radRibbonBarGroupCreate.Items.AddRange(new RadItem[]
            {
                radButtonElementCreateSheet,
                radButtonElementImportSheet
            });
            radRibbonBarGroupCreate.Name = "radRibbonBarGroupCreate";
            radRibbonBarGroupCreate.Text = "创建";
            radButtonElementCreateSheet.Image = (Image)componentResourceManager.GetObject("radButtonElementCreateSheet.Image");
            radButtonElementCreateSheet.ImageAlignment = ContentAlignment.MiddleCenter;
            radButtonElementCreateSheet.Name = "radButtonElementCreateSheet";
            radButtonElementCreateSheet.Text = "创建板材";
            radButtonElementCreateSheet.TextAlignment = ContentAlignment.BottomCenter;
            radButtonElementCreateSheet.TextImageRelation = TextImageRelation.ImageAboveText;
            radButtonElementCreateSheet.Click += radButtonElementCreateSheet_Click;
            radButtonElementCreateSheet.ToolTipText = "创建用于排版的新板材。";
            radButtonElementImportSheet.Image = (Image)componentResourceManager.GetObject("radButtonElementImportSheet.Image");
            radButtonElementImportSheet.ImageAlignment = ContentAlignment.MiddleCenter;
            radButtonElementImportSheet.Name = "radButtonElementImportSheet";
            radButtonElementImportSheet.Text = "DXF/DWG";
            radButtonElementImportSheet.TextAlignment = ContentAlignment.BottomCenter;
            radButtonElementImportSheet.TextImageRelation = TextImageRelation.ImageAboveText;
            radButtonElementImportSheet.Click += radButtonElementImportSheet_Click;
            radButtonElementImportSheet.ToolTipText = "导入DXF或DWG文件以创建项目的新板材。";
            radRibbonBarGroupSelectedSheets.Items.AddRange(new RadItem[]
            {
                radButtonElementEditSheet,
                radButtonElementRemoveSheet
            });
            radRibbonBarGroupSelectedSheets.Name = "radRibbonBarGroupSelectedSheets";
            radRibbonBarGroupSelectedSheets.Text = "选中板材";
            radButtonElementEditSheet.Image = (Image)componentResourceManager.GetObject("radButtonElementEditSheet.Image");
            radButtonElementEditSheet.ImageAlignment = ContentAlignment.MiddleCenter;
            radButtonElementEditSheet.Name = "radButtonElementEditSheet";
            radButtonElementEditSheet.Text = "编辑板材";
            radButtonElementEditSheet.TextAlignment = ContentAlignment.BottomCenter;
            radButtonElementEditSheet.TextImageRelation = TextImageRelation.ImageAboveText;
            radButtonElementEditSheet.Click += radButtonElementEditSheet_Click;
            radButtonElementEditSheet.ToolTipText = "编辑选定的板材。";
            radButtonElementRemoveSheet.Image = (Image)componentResourceManager.GetObject("radButtonElementRemoveSheet.Image");
            radButtonElementRemoveSheet.ImageAlignment = ContentAlignment.MiddleCenter;
            radButtonElementRemoveSheet.Name = "radButtonElementRemoveSheet";
            radButtonElementRemoveSheet.Text = "删除";
            radButtonElementRemoveSheet.TextAlignment = ContentAlignment.BottomCenter;
            radButtonElementRemoveSheet.TextImageRelation = TextImageRelation.ImageAboveText;
            radButtonElementRemoveSheet.Click += radButtonElementRemoveSheet_Click;
            radButtonElementRemoveSheet.ToolTipText = "删除选定的板材。";
            ribbonTabNesting.IsSelected = false;
            ribbonTabNesting.Items.AddRange(new RadItem[]
            {
                radRibbonBarGroupNesting,
                radRibbonBarGroupRotation,
                radRibbonBarGroupSettings,
                radRibbonBarGroupSheetEdgeSpacing,
                radRibbonBarGroupNestAngle,
                radRibbonBarGroupNestPreference,
                radRibbonBarGroupCompareCNS,
                radRibbonBarGroupSubscriptionExpiry,
                radRibbonBarGroupCosting
            });
            ribbonTabNesting.Name = "ribbonTabNesting";
            ribbonTabNesting.Text = "排版";
            ribbonTabNesting.Click += ribbonTabNesting_Click;
            radRibbonBarGroupCosting.AutoSize = true;
            radRibbonBarGroupCosting.Items.AddRange(new RadItem[]
            {
                radButtonElementEstimateMaterialCost
            });
            radRibbonBarGroupCosting.Name = "radRibbonBarGroupCosting";
            radRibbonBarGroupCosting.Text = "成本";
            radButtonElementEstimateMaterialCost.Name = "radButtonElementEstimateMaterialCost";
            radButtonElementEstimateMaterialCost.Text = "估算材料成本";
            radButtonElementEstimateMaterialCost.ImageAlignment = ContentAlignment.MiddleCenter;
            radButtonElementEstimateMaterialCost.TextAlignment = ContentAlignment.BottomCenter;
            radButtonElementEstimateMaterialCost.TextImageRelation = TextImageRelation.ImageAboveText;
            radButtonElementEstimateMaterialCost.Click += radButtonElementEstimateMaterialCost_Click;
            radButtonElementEstimateMaterialCost.ToolTipText = "指定项目中使用的材料的单位面积成本。";
            radRibbonBarGroupNesting.AutoSize = true;
            radRibbonBarGroupNesting.Bounds = new Rectangle(0, 0, 200, 100);
            radRibbonBarGroupNesting.Items.AddRange(new RadItem[]
            {
                radRibbonBarButtonGroupStartStop,
                radRibbonBarButtonGroupFixedTime
            });
            radRibbonBarGroupNesting.Name = "radRibbonBarGroupNesting";
            radRibbonBarGroupNesting.Padding = new Padding(2);
            radRibbonBarGroupNesting.Text = "排版";
            radRibbonBarButtonGroupStartStop.AutoSize = true;
            radRibbonBarButtonGroupStartStop.Items.AddRange(new RadItem[]
            {
                radRibbonBarButtonGroupStartStopButtons,
                radRibbonBarButtonGroupElapsed
            });
            radRibbonBarButtonGroupStartStop.Name = "radRibbonBarButtonGroupStartStop";
            radRibbonBarButtonGroupStartStop.Orientation = Orientation.Vertical;
            radRibbonBarButtonGroupStartStop.Padding = new Padding(1);
            radRibbonBarButtonGroupStartStop.ShowBackColor = false;
            radRibbonBarButtonGroupStartStop.ShowBorder = false;
            radRibbonBarButtonGroupStartStopButtons.Items.AddRange(new RadItem[]
            {
                radButtonElementStart,
                radButtonElementStop
            });
            radRibbonBarButtonGroupStartStopButtons.Margin = new Padding(0, -5, 0, 0);
            radRibbonBarButtonGroupStartStopButtons.Name = "radRibbonBarButtonGroupStartStopButtons";
            radRibbonBarButtonGroupStartStopButtons.Padding = new Padding(1);
            radRibbonBarButtonGroupStartStopButtons.ShowBackColor = false;
            radRibbonBarButtonGroupStartStopButtons.ShowBorder = false;
            radRibbonBarButtonGroupStartStopButtons.Text = "radRibbonBarButtonGroup2";
            radButtonElementStart.AutoSize = false;
            radButtonElementStart.Bounds = new Rectangle(0, 0, 45, 55);
            radButtonElementStart.Image = (Image)componentResourceManager.GetObject("radButtonElementStart.Image");
            radButtonElementStart.ImageAlignment = ContentAlignment.MiddleCenter;
            radButtonElementStart.Margin = new Padding(0);
            radButtonElementStart.Name = "radButtonElementStart";
            radButtonElementStart.ShowBorder = false;
            radButtonElementStart.Text = "开始";
            radButtonElementStart.TextAlignment = ContentAlignment.BottomCenter;
            radButtonElementStart.TextImageRelation = TextImageRelation.ImageAboveText;
            radButtonElementStart.Click += radButtonElementStart_Click;
            radButtonElementStart.ToolTipText = "开始排版进程。";
            radButtonElementStop.AutoSize = false;
            radButtonElementStop.Bounds = new Rectangle(0, 0, 45, 55);
            radButtonElementStop.Image = (Image)componentResourceManager.GetObject("radButtonElementStop.Image");
            radButtonElementStop.ImageAlignment = ContentAlignment.MiddleCenter;
            radButtonElementStop.Margin = new Padding(0);
            radButtonElementStop.Name = "radButtonElementStop";
            radButtonElementStop.ShowBorder = false;
            radButtonElementStop.Text = "停止";
            radButtonElementStop.TextAlignment = ContentAlignment.BottomCenter;
            radButtonElementStop.TextImageRelation = TextImageRelation.ImageAboveText;
            radButtonElementStop.Click += radButtonElementStop_Click;
            radButtonElementStop.ToolTipText = "停止排版进程。";
            radRibbonBarButtonGroupElapsed.AccessibleDescription = "radRibbonBarButtonGroupElapsed";
            radRibbonBarButtonGroupElapsed.AccessibleName = "radRibbonBarButtonGroupElapsed";
            radRibbonBarButtonGroupElapsed.Alignment = ContentAlignment.MiddleCenter;
            radRibbonBarButtonGroupElapsed.AutoSize = true;
            radRibbonBarButtonGroupElapsed.Items.AddRange(new RadItem[]
            {
                radLabelElementTimeElapsed
            });
            radRibbonBarButtonGroupElapsed.Name = "radRibbonBarButtonGroupElapsed";
            radRibbonBarButtonGroupElapsed.Padding = new Padding(1);
            radRibbonBarButtonGroupElapsed.ShowBackColor = false;
            radRibbonBarButtonGroupElapsed.ShowBorder = false;
            radRibbonBarButtonGroupElapsed.StretchVertically = true;
            radRibbonBarButtonGroupElapsed.Text = "radRibbonBarButtonGroup2";
            radLabelElementTimeElapsed.AutoSize = false;
            radLabelElementTimeElapsed.AutoSizeMode = RadAutoSizeMode.WrapAroundChildren;
            radLabelElementTimeElapsed.Bounds = new Rectangle(0, 0, 90, 20);
            radLabelElementTimeElapsed.Enabled = false;
            radLabelElementTimeElapsed.Font = new Font("Microsoft Sans Serif", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            radLabelElementTimeElapsed.Name = "radLabelElementTimeElapsed";
            radLabelElementTimeElapsed.Padding = new Padding(0);
            radLabelElementTimeElapsed.Text = "00:00:00";
            radLabelElementTimeElapsed.TextAlignment = ContentAlignment.BottomCenter;
            radLabelElementTimeElapsed.TextWrap = true;
            radRibbonBarButtonGroupFixedTime.BackColor = Color.Transparent;
            radRibbonBarButtonGroupFixedTime.Items.AddRange(new RadItem[]
            {
                radCheckBoxElementUseFixedTime,
                radMaskedEditBoxElementCustomTime
            });
            radRibbonBarButtonGroupFixedTime.Name = "radRibbonBarButtonGroupFixedTime";
            radRibbonBarButtonGroupFixedTime.Orientation = Orientation.Vertical;
            radRibbonBarButtonGroupFixedTime.Padding = new Padding(10, 0, 0, 0);
            radRibbonBarButtonGroupFixedTime.ShowBackColor = false;
            radRibbonBarButtonGroupFixedTime.ShowBorder = false;
            radCheckBoxElementUseFixedTime.AutoSize = false;
            radCheckBoxElementUseFixedTime.Bounds = new Rectangle(0, 0, 80, 25);
            radCheckBoxElementUseFixedTime.Checked = false;
            radCheckBoxElementUseFixedTime.Name = "radCheckBoxElementUseFixedTime";
            radCheckBoxElementUseFixedTime.ReadOnly = false;
            radCheckBoxElementUseFixedTime.Text = "定时";
            radCheckBoxElementUseFixedTime.ToggleStateChanged += radCheckBoxElementUseFixedTime_ToggleStateChanged;
            radCheckBoxElementUseFixedTime.ToolTipText = "指定排版过程的固定时间量。";
            radMaskedEditBoxElementCustomTime.AccessibleDescription = "00h:10m";
            radMaskedEditBoxElementCustomTime.AccessibleName = "00h:10m";
            radMaskedEditBoxElementCustomTime.AutoSize = false;
            radMaskedEditBoxElementCustomTime.BackColor = Color.WhiteSmoke;
            radMaskedEditBoxElementCustomTime.Bounds = new Rectangle(0, 0, 60, 25);
            radMaskedEditBoxElementCustomTime.Mask = "00h:00m";
            radMaskedEditBoxElementCustomTime.MaskType = MaskType.Standard;
            radMaskedEditBoxElementCustomTime.Name = "radMaskedEditBoxElementCustomTime";
            radMaskedEditBoxElementCustomTime.Padding = new Padding(0, 2, 0, 3);
            radMaskedEditBoxElementCustomTime.Text = "__h:__m";
            radMaskedEditBoxElementCustomTime.TextAlign = HorizontalAlignment.Center;
            radMaskedEditBoxElementCustomTime.Value = "__h:__m";
            ((RadTextBoxItem)radMaskedEditBoxElementCustomTime.GetChildAt(0)).Enabled = true;
            ((RadTextBoxItem)radMaskedEditBoxElementCustomTime.GetChildAt(0)).BackColor = Color.WhiteSmoke;
            ((RadTextBoxItem)radMaskedEditBoxElementCustomTime.GetChildAt(0)).AutoSize = false;
            ((FillPrimitive)radMaskedEditBoxElementCustomTime.GetChildAt(1)).BackColor2 = SystemColors.Control;
            ((FillPrimitive)radMaskedEditBoxElementCustomTime.GetChildAt(1)).BackColor3 = Color.Transparent;
            ((FillPrimitive)radMaskedEditBoxElementCustomTime.GetChildAt(1)).BackColor4 = Color.Transparent;
            ((FillPrimitive)radMaskedEditBoxElementCustomTime.GetChildAt(1)).GradientStyle = GradientStyles.Solid;
            ((FillPrimitive)radMaskedEditBoxElementCustomTime.GetChildAt(1)).GradientAngle = 90f;
            ((FillPrimitive)radMaskedEditBoxElementCustomTime.GetChildAt(1)).GradientPercentage = 0.5f;
            ((FillPrimitive)radMaskedEditBoxElementCustomTime.GetChildAt(1)).GradientPercentage2 = 0.666f;
            ((FillPrimitive)radMaskedEditBoxElementCustomTime.GetChildAt(1)).BackColor = SystemColors.Control;
            radRibbonBarGroupRotation.AutoSize = true;
            radRibbonBarGroupRotation.Bounds = new Rectangle(0, 0, 140, 100);
            radRibbonBarGroupRotation.Items.AddRange(new RadItem[]
            {
                radRibbonBarButtonGroupRotation,
                radRibbonBarButtonGroupTilt,
                radCheckBoxElementMirrorAllowed
            });
            radRibbonBarGroupRotation.Name = "radRibbonBarGroupRotation";
            radRibbonBarGroupRotation.Orientation = Orientation.Vertical;
            radRibbonBarGroupRotation.Padding = new Padding(5, 2, 5, 2);
            radRibbonBarGroupRotation.Text = "零件旋转";
            radRibbonBarButtonGroupRotation.Items.AddRange(new RadItem[]
            {
                radLabelElement5,
                radDropDownListElementRotation
            });
            radRibbonBarButtonGroupRotation.Name = "radRibbonBarButtonGroupRotation";
            radRibbonBarButtonGroupRotation.Padding = new Padding(0, 0, 0, 3);
            radRibbonBarButtonGroupRotation.ShowBackColor = false;
            radRibbonBarButtonGroupRotation.ShowBorder = false;
            radLabelElement5.AutoSize = false;
            radLabelElement5.Bounds = new Rectangle(0, 0, 65, 20);
            radLabelElement5.Name = "radLabelElement5";
            radLabelElement5.Padding = new Padding(0);
            radLabelElement5.Text = "旋转：";
            radLabelElement5.TextAlignment = ContentAlignment.MiddleRight;
            radLabelElement5.TextWrap = true;
            radLabelElement5.ToolTipText = "允许的零件旋转。值是以度为单位的旋转步长（即90=0、90、180、270）。";
            radDropDownListElementRotation.AccessibleDescription = "Any";
            radDropDownListElementRotation.AccessibleName = "Any";
            radDropDownListElementRotation.ArrowButtonMinWidth = 5;
            radDropDownListElementRotation.AutoCompleteAppend = null;
            radDropDownListElementRotation.AutoCompleteDataSource = null;
            radDropDownListElementRotation.AutoCompleteDisplayMember = null;
            radDropDownListElementRotation.AutoCompleteSuggest = null;
            radDropDownListElementRotation.AutoCompleteValueMember = null;
            radDropDownListElementRotation.AutoSize = false;
            radDropDownListElementRotation.Bounds = new Rectangle(0, 0, 53, 20);
            radDropDownListElementRotation.DataMember = "";
            radDropDownListElementRotation.DataSource = null;
            radDropDownListElementRotation.DefaultValue = null;
            radDropDownListElementRotation.DisplayMember = "";
            radDropDownListElementRotation.DropDownAnimationEasing = RadEasingType.InQuad;
            radDropDownListElementRotation.DropDownAnimationEnabled = true;
            radDropDownListElementRotation.DropDownStyle = RadDropDownStyle.DropDownList;
            radDropDownListElementRotation.EditableElementText = "";
            radDropDownListElementRotation.EditorElement = radDropDownListElementRotation;
            radDropDownListElementRotation.EditorManager = null;
            radDropDownListElementRotation.Filter = null;
            radDropDownListElementRotation.FilterExpression = "";
            radDropDownListElementRotation.Focusable = true;
            radDropDownListElementRotation.FormatString = "";
            radDropDownListElementRotation.FormattingEnabled = true;
            radDropDownListElementRotation.ItemHeight = 18;
            radDropDownListElementRotation.MaxDropDownItems = 0;
            radDropDownListElementRotation.MaxLength = 32767;
            radDropDownListElementRotation.MaxValue = null;
            radDropDownListElementRotation.MinValue = null;
            radDropDownListElementRotation.Name = "radDropDownListElementRotation";
            radDropDownListElementRotation.NullValue = null;
            radDropDownListElementRotation.OwnerOffset = 0;
            radDropDownListElementRotation.ShowImageInEditorArea = true;
            radDropDownListElementRotation.SortStyle = Telerik.WinControls.Enumerations.SortStyle.Descending;
            radDropDownListElementRotation.SyncSelectionWithText = false;
            radDropDownListElementRotation.Value = null;
            radDropDownListElementRotation.ValueMember = "";
            radRibbonBarButtonGroupTilt.Items.AddRange(new RadItem[]
            {
                radLabelElementTilt,
                radMaskedEditBoxTiltAngle
            });
            radRibbonBarButtonGroupTilt.Name = "radRibbonBarButtonGroupTilt";
            radRibbonBarButtonGroupTilt.Padding = new Padding(0, 0, 0, 3);
            radRibbonBarButtonGroupTilt.ShowBackColor = false;
            radRibbonBarButtonGroupTilt.ShowBorder = false;
            radLabelElementTilt.AccessibleDescription = "Tilt (+/-):";
            radLabelElementTilt.AccessibleName = "Tilt (+/-):";
            radLabelElementTilt.AutoSize = false;
            radLabelElementTilt.Bounds = new Rectangle(0, 0, 65, 20);
            radLabelElementTilt.Name = "radLabelElementTilt";
            radLabelElementTilt.Padding = new Padding(0, 0, 3, 0);
            radLabelElementTilt.Text = "倾斜(+/-)°:";
            radLabelElementTilt.TextAlignment = ContentAlignment.MiddleRight;
            radLabelElementTilt.TextWrap = true;
            radLabelElementTilt.ToolTipText = "如果排版得到改善，允许零件进一步旋转+/-度公差。";
            radMaskedEditBoxTiltAngle.AccessibleDescription = "0.00";
            radMaskedEditBoxTiltAngle.AccessibleName = "0.00";
            radMaskedEditBoxTiltAngle.AutoSize = false;
            radMaskedEditBoxTiltAngle.Bounds = new Rectangle(0, 0, 53, 20);
            radMaskedEditBoxTiltAngle.Mask = "F1";
            radMaskedEditBoxTiltAngle.MaskType = MaskType.Numeric;
            radMaskedEditBoxTiltAngle.Name = "radMaskedEditBoxTiltAngle";
            radMaskedEditBoxTiltAngle.Padding = new Padding(0, 2, 0, 3);
            radMaskedEditBoxTiltAngle.Text = "0.0";
            radMaskedEditBoxTiltAngle.TextAlign = HorizontalAlignment.Left;
            radMaskedEditBoxTiltAngle.ToolTipText = "如果排版得到改善，允许零件进一步旋转+/-度公差。";
            radMaskedEditBoxTiltAngle.Value = "0.0";
            radCheckBoxElementMirrorAllowed.AccessibleDescription = "Can Mirror Parts:";
            radCheckBoxElementMirrorAllowed.AccessibleName = "Can Mirror Parts:";
            radCheckBoxElementMirrorAllowed.Alignment = ContentAlignment.MiddleCenter;
            radCheckBoxElementMirrorAllowed.AutoSize = true;
            radCheckBoxElementMirrorAllowed.Bounds = new Rectangle(0, 0, 105, 25);
            radCheckBoxElementMirrorAllowed.CheckAlignment = ContentAlignment.MiddleRight;
            radCheckBoxElementMirrorAllowed.Checked = false;
            radCheckBoxElementMirrorAllowed.Margin = new Padding(5, 0, 0, 0);
            radCheckBoxElementMirrorAllowed.Name = "radCheckBoxElementMirrorAllowed";
            radCheckBoxElementMirrorAllowed.Padding = new Padding(0, 3, 0, 0);
            radCheckBoxElementMirrorAllowed.ReadOnly = false;
            radCheckBoxElementMirrorAllowed.StretchVertically = false;
            radCheckBoxElementMirrorAllowed.Text = "允许镜像：";
            radCheckBoxElementMirrorAllowed.TextAlignment = ContentAlignment.MiddleLeft;
            radCheckBoxElementMirrorAllowed.ToolTipText = "如果可以提高效率，则允许使用零件的镜像副本。";
            radRibbonBarGroupSettings.AccessibleDescription = "Settings";
            radRibbonBarGroupSettings.AccessibleName = "Settings";
            radRibbonBarGroupSettings.AutoSize = true;
            radRibbonBarGroupSettings.Name = "radRibbonBarGroupSettings";
            radRibbonBarGroupSettings.Orientation = Orientation.Vertical;
            radRibbonBarGroupSettings.Padding = new Padding(2, 2, 5, 2);
            radRibbonBarGroupSettings.Text = "间距";
            radRibbonBarGroupSheetEdgeSpacing.AutoSize = true;
            radRibbonBarGroupSheetEdgeSpacing.Items.AddRange(new RadItem[]
            {
                radRibbonBarButtonGroup5,
                radRibbonBarButtonGroup6
            });
            radRibbonBarGroupSheetEdgeSpacing.Margin = new Padding(2, 2, 5, 2);
            radRibbonBarGroupSheetEdgeSpacing.Name = "radRibbonBarGroupSheetEdgeSpacing";
            radRibbonBarGroupSheetEdgeSpacing.Padding = new Padding(2, 0, 5, 2);
            radRibbonBarGroupSheetEdgeSpacing.StretchVertically = true;
            radRibbonBarGroupSheetEdgeSpacing.Text = "板材边缘间距";
            radRibbonBarButtonGroup5.Items.AddRange(new RadItem[]
            {
                radLabelElementLeftEdgeSpacing,
                radMaskedEditBoxElementLeftEdgeSpacing,
                radLabelElementTopEdgeSpacing,
                radMaskedEditBoxElementTopEdgeSpacing
            });
            radRibbonBarButtonGroup5.Margin = new Padding(0);
            radRibbonBarButtonGroup5.Name = "radRibbonBarButtonGroup5";
            radRibbonBarButtonGroup5.Orientation = Orientation.Vertical;
            radRibbonBarButtonGroup5.Padding = new Padding(1);
            radRibbonBarButtonGroup5.ShowBackColor = false;
            radRibbonBarButtonGroup5.ShowBorder = false;
            radRibbonBarButtonGroup5.AutoSize = true;
            radRibbonBarButtonGroup5.Text = "radRibbonBarButtonGroup5";
            radLabelElementLeftEdgeSpacing.Margin = new Padding(-3, 0, 0, 0);
            radLabelElementLeftEdgeSpacing.Name = "radLabelElementLeftEdgeSpacing";
            radLabelElementLeftEdgeSpacing.Text = "左：";
            radLabelElementLeftEdgeSpacing.TextWrap = true;
            radMaskedEditBoxElementLeftEdgeSpacing.AutoSize = false;
            radMaskedEditBoxElementLeftEdgeSpacing.Bounds = new Rectangle(0, 0, 50, 20);
            radMaskedEditBoxElementLeftEdgeSpacing.Margin = new Padding(0);
            radMaskedEditBoxElementLeftEdgeSpacing.Mask = "F3";
            radMaskedEditBoxElementLeftEdgeSpacing.MaskType = MaskType.Numeric;
            radMaskedEditBoxElementLeftEdgeSpacing.Name = "radMaskedEditBoxElementLeftEdgeSpacing";
            radMaskedEditBoxElementLeftEdgeSpacing.Padding = new Padding(0, 2, 0, 1);
            radMaskedEditBoxElementLeftEdgeSpacing.Text = "0.000";
            radMaskedEditBoxElementLeftEdgeSpacing.TextAlign = HorizontalAlignment.Left;
            radMaskedEditBoxElementLeftEdgeSpacing.Value = "0.000";
            radMaskedEditBoxElementLeftEdgeSpacing.Culture = CultureInfo.InvariantCulture;
            radLabelElementTopEdgeSpacing.Margin = new Padding(-3, 1, 0, 0);
            radLabelElementTopEdgeSpacing.Name = "radLabelElementTopEdgeSpacing";
            radLabelElementTopEdgeSpacing.Text = "上：";
            radLabelElementTopEdgeSpacing.TextWrap = true;
            radMaskedEditBoxElementTopEdgeSpacing.AutoSize = false;
            radMaskedEditBoxElementTopEdgeSpacing.Bounds = new Rectangle(0, 0, 50, 20);
            radMaskedEditBoxElementTopEdgeSpacing.Margin = new Padding(0);
            radMaskedEditBoxElementTopEdgeSpacing.Mask = "F3";
            radMaskedEditBoxElementTopEdgeSpacing.MaskType = MaskType.Numeric;
            radMaskedEditBoxElementTopEdgeSpacing.Name = "radMaskedEditBoxElementTopEdgeSpacing";
            radMaskedEditBoxElementTopEdgeSpacing.Padding = new Padding(0, 2, 0, 1);
            radMaskedEditBoxElementTopEdgeSpacing.Text = "0.000";
            radMaskedEditBoxElementTopEdgeSpacing.TextAlign = HorizontalAlignment.Left;
            radMaskedEditBoxElementTopEdgeSpacing.Value = "0.000";
            radMaskedEditBoxElementTopEdgeSpacing.Culture = CultureInfo.InvariantCulture;
            radRibbonBarButtonGroup6.Items.AddRange(new RadItem[]
            {
                radLabelElementRightEdgeSpacing,
                radMaskedEditBoxElementRightEdgeSpacing,
                radLabelElementBottomEdgeSpacing,
                radMaskedEditBoxElementBottomEdgeSpacing
            });
            radRibbonBarButtonGroup6.Margin = new Padding(3, 0, 0, 0);
            radRibbonBarButtonGroup6.Name = "radRibbonBarButtonGroup6";
            radRibbonBarButtonGroup6.Orientation = Orientation.Vertical;
            radRibbonBarButtonGroup6.Padding = new Padding(1);
            radRibbonBarButtonGroup6.ShowBackColor = false;
            radRibbonBarButtonGroup6.ShowBorder = false;
            radRibbonBarButtonGroup6.Text = "radRibbonBarButtonGroup6";
            radLabelElementRightEdgeSpacing.Margin = new Padding(-3, 0, 0, 0);
            radLabelElementRightEdgeSpacing.Name = "radLabelElementRightEdgeSpacing";
            radLabelElementRightEdgeSpacing.Text = "右：";
            radLabelElementRightEdgeSpacing.TextWrap = true;
            radMaskedEditBoxElementRightEdgeSpacing.AutoSize = false;
            radMaskedEditBoxElementRightEdgeSpacing.Bounds = new Rectangle(0, 0, 50, 20);
            radMaskedEditBoxElementRightEdgeSpacing.Margin = new Padding(0);
            radMaskedEditBoxElementRightEdgeSpacing.Mask = "F3";
            radMaskedEditBoxElementRightEdgeSpacing.MaskType = MaskType.Numeric;
            radMaskedEditBoxElementRightEdgeSpacing.Name = "radMaskedEditBoxElementRightEdgeSpacing";
            radMaskedEditBoxElementRightEdgeSpacing.Padding = new Padding(0, 2, 0, 1);
            radMaskedEditBoxElementRightEdgeSpacing.Text = "0.000";
            radMaskedEditBoxElementRightEdgeSpacing.TextAlign = HorizontalAlignment.Left;
            radMaskedEditBoxElementRightEdgeSpacing.Value = "0.000";
            radMaskedEditBoxElementRightEdgeSpacing.Culture = CultureInfo.InvariantCulture;
            radLabelElementBottomEdgeSpacing.Margin = new Padding(-3, 1, 0, 0);
            radLabelElementBottomEdgeSpacing.Name = "radLabelElementBottomEdgeSpacing";
            radLabelElementBottomEdgeSpacing.Text = "下：";
            radLabelElementBottomEdgeSpacing.TextWrap = true;
            radMaskedEditBoxElementBottomEdgeSpacing.AutoSize = false;
            radMaskedEditBoxElementBottomEdgeSpacing.Bounds = new Rectangle(0, 0, 50, 20);
            radMaskedEditBoxElementBottomEdgeSpacing.Margin = new Padding(0);
            radMaskedEditBoxElementBottomEdgeSpacing.Mask = "F3";
            radMaskedEditBoxElementBottomEdgeSpacing.MaskType = MaskType.Numeric;
            radMaskedEditBoxElementBottomEdgeSpacing.Name = "radMaskedEditBoxElementBottomEdgeSpacing";
            radMaskedEditBoxElementBottomEdgeSpacing.Padding = new Padding(0, 2, 0, 1);
            radMaskedEditBoxElementBottomEdgeSpacing.Text = "0.000";
            radMaskedEditBoxElementBottomEdgeSpacing.TextAlign = HorizontalAlignment.Left;
            radMaskedEditBoxElementBottomEdgeSpacing.Value = "0.000";
            radMaskedEditBoxElementBottomEdgeSpacing.Culture = CultureInfo.InvariantCulture;
            radRibbonBarGroupNestAngle.AccessibleDescription = "Nest Angle";
            radRibbonBarGroupNestAngle.AccessibleName = "Nest Angle";
            radRibbonBarGroupNestAngle.Name = "radRibbonBarGroupNestAngle";
            radRibbonBarGroupNestAngle.Padding = new Padding(0);
            radRibbonBarGroupNestAngle.Text = "排版方向";
            radRibbonBarGroupNestAngle.AutoSize = true;
            radRibbonBarGroupNestPreference.AutoSize = true;
            radRibbonBarGroupNestPreference.Bounds = new Rectangle(0, 0, 160, 100);
            radRibbonBarGroupNestPreference.Items.AddRange(new RadItem[]
            {
                radRibbonBarButtonGroupRepeats
            });
            radRibbonBarGroupNestPreference.Name = "radRibbonBarGroupNestPreference";
            radRibbonBarGroupNestPreference.Padding = new Padding(5, 2, 0, 2);
            radRibbonBarGroupNestPreference.Text = "排版重复";
            radRibbonBarButtonGroupRepeats.Alignment = ContentAlignment.TopLeft;
            radRibbonBarButtonGroupRepeats.Items.AddRange(new RadItem[]
            {
                radRadioButtonElementRepeatNone,
                radRadioButtonElementRepeatBalanced,
                radRadioButtonElementRepeatPreferred
            });
            radRibbonBarButtonGroupRepeats.Name = "radRibbonBarButtonGroupRepeats";
            radRibbonBarButtonGroupRepeats.Orientation = Orientation.Vertical;
            radRibbonBarButtonGroupRepeats.Padding = new Padding(1, 5, 1, 1);
            radRibbonBarButtonGroupRepeats.ShowBackColor = false;
            radRibbonBarButtonGroupRepeats.ShowBorder = false;
            radRadioButtonElementRepeatNone.AutoSize = false;
            radRadioButtonElementRepeatNone.Bounds = new Rectangle(0, 0, 135, 20);
            radRadioButtonElementRepeatNone.CheckState = CheckState.Checked;
            radRadioButtonElementRepeatNone.Margin = new Padding(0, 0, 0, 4);
            radRadioButtonElementRepeatNone.Name = "radRadioButtonElementRepeatNone";
            radRadioButtonElementRepeatNone.RadioCheckAlignment = ContentAlignment.MiddleLeft;
            radRadioButtonElementRepeatNone.ReadOnly = false;
            radRadioButtonElementRepeatNone.ShowBorder = false;
            radRadioButtonElementRepeatNone.Text = "最佳效率";
            radRadioButtonElementRepeatNone.ToggleState = ToggleState.On;
            radRadioButtonElementRepeatNone.ToolTipText = "最大的材料节约\r\n用更少的重复排版布局以尽可能高的材料效率创建排版。";
            radRadioButtonElementRepeatNone.ToggleStateChanged += radRadioButtonElementRepeatPreferred_ToggleStateChanged;
            radRadioButtonElementRepeatBalanced.AutoSize = false;
            radRadioButtonElementRepeatBalanced.Bounds = new Rectangle(0, 0, 135, 20);
            radRadioButtonElementRepeatBalanced.Margin = new Padding(0, 0, 0, 4);
            radRadioButtonElementRepeatBalanced.Name = "radRadioButtonElementRepeatBalanced";
            radRadioButtonElementRepeatBalanced.ReadOnly = false;
            radRadioButtonElementRepeatBalanced.ShowBorder = false;
            radRadioButtonElementRepeatBalanced.Text = "平衡重复";
            radRadioButtonElementRepeatBalanced.ToolTipText = "使用重复排版平衡物料使用\r\n在物料效率不受太大影响时使用重复排版。";
            radRadioButtonElementRepeatBalanced.ToggleStateChanged += radRadioButtonElementRepeatPreferred_ToggleStateChanged;
            radRadioButtonElementRepeatPreferred.AccessibleDescription = "Most Repeats";
            radRadioButtonElementRepeatPreferred.AccessibleName = "Most Repeats";
            radRadioButtonElementRepeatPreferred.AutoSize = false;
            radRadioButtonElementRepeatPreferred.Bounds = new Rectangle(0, 0, 135, 20);
            radRadioButtonElementRepeatPreferred.Margin = new Padding(0, 0, 0, 4);
            radRadioButtonElementRepeatPreferred.Name = "radRadioButtonElementRepeatPreferred";
            radRadioButtonElementRepeatPreferred.ReadOnly = false;
            radRadioButtonElementRepeatPreferred.ShowBorder = false;
            radRadioButtonElementRepeatPreferred.Text = "始终重复";
            radRadioButtonElementRepeatPreferred.ToolTipText = "对重复排版的强烈偏好\r\n以牺牲材料效率为代价减少不同图纸布局的数量\r\n（编程排版非常耗时时非常有用）。";
            radRadioButtonElementRepeatPreferred.ToggleStateChanged += radRadioButtonElementRepeatPreferred_ToggleStateChanged;
            radRibbonBarGroupCompareCNS.AccessibleDescription = "Ultra-Performance Comparison";
            radRibbonBarGroupCompareCNS.AccessibleName = "Ultra-Performance Comparison";
            radRibbonBarGroupCompareCNS.Alignment = ContentAlignment.TopLeft;
            radRibbonBarGroupCompareCNS.Items.AddRange(new RadItem[]
            {
                radButtonElementCompareCNS
            });
            radRibbonBarGroupCompareCNS.Name = "radRibbonBarGroupCompareCNS";
            radRibbonBarGroupCompareCNS.Padding = new Padding(2);
            radRibbonBarGroupCompareCNS.Text = "Compare to Ultra-Performance Nesting Option";
            radButtonElementCompareCNS.AccessibleDescription = "radButtonElementCompareCNS";
            radButtonElementCompareCNS.AccessibleName = "radButtonElementCompareCNS";
            radButtonElementCompareCNS.Alignment = ContentAlignment.MiddleCenter;
            radButtonElementCompareCNS.AutoSize = false;
            radButtonElementCompareCNS.Bounds = new Rectangle(0, 0, 232, 70);
            radButtonElementCompareCNS.Enabled = false;
            radButtonElementCompareCNS.Image = (Image)componentResourceManager.GetObject("radButtonElementCompareCNS.Image");
            radButtonElementCompareCNS.ImageAlignment = ContentAlignment.MiddleCenter;
            radButtonElementCompareCNS.Margin = new Padding(0);
            radButtonElementCompareCNS.Name = "radButtonElementCompareCNS";
            radButtonElementCompareCNS.Text = "";
            radButtonElementCompareCNS.TextAlignment = ContentAlignment.BottomCenter;
            radButtonElementCompareCNS.Click += radButtonElementCompareCNS_Click;
            radRibbonBarGroupSubscriptionExpiry.AccessibleDescription = "Ultra-Performance Nesting";
            radRibbonBarGroupSubscriptionExpiry.AccessibleName = "Ultra-Performance Nesting";
            radRibbonBarGroupSubscriptionExpiry.AutoSize = true;
            radRibbonBarGroupSubscriptionExpiry.Items.AddRange(new RadItem[]
            {
                radRibbonBarButtonGroup1
            });
            radRibbonBarGroupSubscriptionExpiry.Name = "radRibbonBarGroupSubscriptionExpiry";
            radRibbonBarGroupSubscriptionExpiry.Padding = new Padding(2);
            radRibbonBarGroupSubscriptionExpiry.Text = "Ultra-Performance Nesting Subscription";
            radRibbonBarGroupSubscriptionExpiry.Visibility = ElementVisibility.Collapsed;
            radRibbonBarButtonGroup1.AutoSize = true;
            radRibbonBarButtonGroup1.BackColor = Color.Transparent;
            radRibbonBarButtonGroup1.Items.AddRange(new RadItem[]
            {
                radRibbonBarButtonGroup2,
                radButtonElementRenewSubscription
            });
            radRibbonBarButtonGroup1.Name = "radRibbonBarButtonGroup1";
            radRibbonBarButtonGroup1.Orientation = Orientation.Vertical;
            radRibbonBarButtonGroup1.Padding = new Padding(1);
            radRibbonBarButtonGroup1.ShowBackColor = false;
            radRibbonBarButtonGroup1.ShowBorder = false;
            radRibbonBarButtonGroup1.StretchHorizontally = false;
            radRibbonBarButtonGroup2.Alignment = ContentAlignment.MiddleCenter;
            radRibbonBarButtonGroup2.Items.AddRange(new RadItem[]
            {
                radLabelElement2,
                radLabelElementRemainingDays
            });
            radRibbonBarButtonGroup2.Name = "radRibbonBarButtonGroup2";
            radRibbonBarButtonGroup2.Padding = new Padding(1);
            radRibbonBarButtonGroup2.ShowBackColor = false;
            radRibbonBarButtonGroup2.ShowBorder = false;
            radRibbonBarButtonGroup2.StretchHorizontally = false;
            radRibbonBarButtonGroup2.Text = "radRibbonBarButtonGroup2";
            radLabelElement2.AutoSize = false;
            radLabelElement2.Bounds = new Rectangle(0, 0, 164, 22);
            radLabelElement2.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
            radLabelElement2.Name = "radLabelElement2";
            radLabelElement2.Text = "Subscription expiry in";
            radLabelElement2.TextWrap = true;
            radLabelElementRemainingDays.AutoSize = false;
            radLabelElementRemainingDays.Bounds = new Rectangle(0, 0, 65, 22);
            radLabelElementRemainingDays.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
            radLabelElementRemainingDays.ForeColor = Color.FromArgb(110, 6, 6);
            radLabelElementRemainingDays.Margin = new Padding(-6, 0, 0, 0);
            radLabelElementRemainingDays.Name = "radLabelElementRemainingDays";
            radLabelElementRemainingDays.Text = "30 days";
            radLabelElementRemainingDays.TextAlignment = ContentAlignment.MiddleLeft;
            radLabelElementRemainingDays.TextWrap = true;
            radButtonElementRenewSubscription.Alignment = ContentAlignment.MiddleCenter;
            radButtonElementRenewSubscription.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
            radButtonElementRenewSubscription.ForeColor = Color.FromArgb(114, 0, 0);
            radButtonElementRenewSubscription.Margin = new Padding(0, 5, 0, 0);
            radButtonElementRenewSubscription.Name = "radButtonElementRenewSubscription";
            radButtonElementRenewSubscription.Padding = new Padding(5, 3, 5, 3);
            radButtonElementRenewSubscription.StretchHorizontally = false;
            radButtonElementRenewSubscription.Text = "Renew Subscription";
            radButtonElementRenewSubscription.Click += radButtonElementRenewSubscription_Click;
            ribbonTabExport.IsSelected = true;
            ribbonTabExport.Items.AddRange(new RadItem[]
            {
                radRibbonBarGroupExport,
                radRibbonBarGroupSpecialExport
            });
            ribbonTabExport.Name = "ribbonTabExport";
            ribbonTabExport.Text = "导出";
            ribbonTabExport.Click += ribbonTabExport_Click;
            radRibbonBarGroupExport.AccessibleDescription = "Export As";
            radRibbonBarGroupExport.AccessibleName = "Export As";
            radRibbonBarGroupExport.Items.AddRange(new RadItem[]
            {
                radButtonElementExportSolidEdge,
                radButtonElementExportLayout,
                radButtonElementSummaryReport,
                radButtonElementPrintNestReport
            });
            radRibbonBarGroupExport.Name = "radRibbonBarGroupExport";
            radRibbonBarGroupExport.Text = "导出/打印";
            radButtonElementExportLayout.AutoSize = true;
            radButtonElementExportLayout.Bounds = new Rectangle(0, 0, 65, 76);
            radButtonElementExportLayout.Image = (Image)componentResourceManager.GetObject("radButtonElementExportLayout.Image");
            radButtonElementExportLayout.ImageAlignment = ContentAlignment.MiddleCenter;
            radButtonElementExportLayout.Margin = new Padding(0);
            radButtonElementExportLayout.Name = "radButtonElementExportLayout";
            radButtonElementExportLayout.Padding = new Padding(0);
            radButtonElementExportLayout.Text = "DXF/DWG";
            radButtonElementExportLayout.TextAlignment = ContentAlignment.BottomCenter;
            radButtonElementExportLayout.TextImageRelation = TextImageRelation.ImageAboveText;
            radButtonElementExportLayout.TextWrap = true;
            radButtonElementExportLayout.Click += radButtonElementExportLayout_Click;
            radButtonElementExportLayout.ToolTipText = "将生成的排版导出到DXF或DWG文件。";
            radButtonElementSummaryReport.AutoSize = true;
            radButtonElementSummaryReport.Bounds = new Rectangle(0, 0, 65, 76);
            radButtonElementSummaryReport.Image = (Image)componentResourceManager.GetObject("radButtonElementSummaryReport.Image");
            radButtonElementSummaryReport.ImageAlignment = ContentAlignment.MiddleCenter;
            radButtonElementSummaryReport.Name = "radButtonElementSummaryReport";
            radButtonElementSummaryReport.Text = "摘要报告";
            radButtonElementSummaryReport.TextAlignment = ContentAlignment.BottomCenter;
            radButtonElementSummaryReport.TextImageRelation = TextImageRelation.ImageAboveText;
            radButtonElementSummaryReport.Click += radButtonElementSummaryReport_Click;
            radButtonElementSummaryReport.ToolTipText = "创建排版结果的摘要报告。";
            radButtonElementPrintNestReport.AccessibleDescription = "Nest Report";
            radButtonElementPrintNestReport.AccessibleName = "Nest Report";
            radButtonElementPrintNestReport.AutoSize = true;
            radButtonElementPrintNestReport.Bounds = new Rectangle(0, 0, 65, 76);
            radButtonElementPrintNestReport.Image = (Image)componentResourceManager.GetObject("radButtonElementPrintNestReport.Image");
            radButtonElementPrintNestReport.ImageAlignment = ContentAlignment.MiddleCenter;
            radButtonElementPrintNestReport.Name = "radButtonElementPrintNestReport";
            radButtonElementPrintNestReport.Text = "详细报告";
            radButtonElementPrintNestReport.TextAlignment = ContentAlignment.BottomCenter;
            radButtonElementPrintNestReport.TextImageRelation = TextImageRelation.ImageAboveText;
            radButtonElementPrintNestReport.Click += radButtonElementPrintNestReport_Click;
            radButtonElementPrintNestReport.ToolTipText = "创建排版结果的详细报告。";
            radRibbonBarGroupSpecialExport.Items.AddRange(new RadItem[]
            {
                radButtonElementExportPartPositions,
                radButtonElementExportToBRIVOVAN
            });
            radRibbonBarGroupSpecialExport.Name = "radRibbonBarGroupSpecialExport";
            radRibbonBarGroupSpecialExport.Text = "指定";
            radButtonElementExportPartPositions.Image = (Image)componentResourceManager.GetObject("radButtonElementExportPartPositions.Image");
            radButtonElementExportPartPositions.ImageAlignment = ContentAlignment.MiddleCenter;
            radButtonElementExportPartPositions.Name = "radButtonElementExportPartPositions";
            radButtonElementExportPartPositions.Text = " 导出零件\r\n位置";
            radButtonElementExportPartPositions.TextAlignment = ContentAlignment.BottomCenter;
            radButtonElementExportPartPositions.TextImageRelation = TextImageRelation.ImageAboveText;
            radButtonElementExportPartPositions.TextWrap = true;
            radButtonElementExportPartPositions.Visibility = ElementVisibility.Collapsed;
            radButtonElementExportPartPositions.Click += radButtonElementExportPartPositions_Click;
            radButtonElementExportToBRIVOVAN.AutoSize = false;
            radButtonElementExportToBRIVOVAN.Bounds = new Rectangle(0, 0, 65, 76);
            radButtonElementExportToBRIVOVAN.Image = (Image)componentResourceManager.GetObject("radButtonElementExportToBRIVOVAN.Image");
            radButtonElementExportToBRIVOVAN.ImageAlignment = ContentAlignment.TopCenter;
            radButtonElementExportToBRIVOVAN.Name = "radButtonElementExportToBRIVOVAN";
            radButtonElementExportToBRIVOVAN.Padding = new Padding(0, 5, 0, 0);
            radButtonElementExportToBRIVOVAN.Text = " 导出到OMAX";
            radButtonElementExportToBRIVOVAN.TextAlignment = ContentAlignment.BottomCenter;
            radButtonElementExportToBRIVOVAN.TextWrap = true;
            radButtonElementExportToBRIVOVAN.Visibility = ElementVisibility.Collapsed;
            radButtonElementExportToBRIVOVAN.Click += radButtonElementExportToBRIVOVAN_Click;
            radButtonElementSave.DisplayStyle = DisplayStyle.Image;
            radButtonElementSave.Image = (Image)componentResourceManager.GetObject("radButtonElementSave.Image");
            radButtonElementSave.MaxSize = new Size(0, 18);
            radButtonElementSave.Name = "radButtonElementSave";
            radButtonElementSave.StretchHorizontally = false;
            radButtonElementSave.StretchVertically = false;
            radButtonElementSave.Text = "保存";
            radButtonElementSave.ZIndex = 1;
            radButtonElementSave.Click += radButtonElementSave_Click;
            radStatusStrip1.Items.AddRange(new RadItem[]
            {
                radLabelElementStatus
            });
            radStatusStrip1.Location = new Point(0, 669);
            radStatusStrip1.Name = "radStatusStrip1";
            radStatusStrip1.Size = new Size(1492, 26);
            radStatusStrip1.SizingGrip = false;
            radStatusStrip1.TabIndex = 1;
            radStatusStrip1.Text = "radStatusStrip1";
            radLabelElementStatus.Name = "radLabelElementStatus";
            radStatusStrip1.SetSpring(radLabelElementStatus, false);
            radLabelElementStatus.Text = "";
            radLabelElementStatus.TextWrap = true;
            panel1.Controls.Add(splitContainerShapes);
            panel1.Controls.Add(panelSheets);
            panel1.Controls.Add(panelNesting);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(0, 177);
            panel1.Name = "panel1";
            panel1.Size = new Size(1492, 492);
            panel1.TabIndex = 2;
            splitContainerShapes.Dock = DockStyle.Fill;
            splitContainerShapes.Location = new Point(0, 0);
            splitContainerShapes.Name = "splitContainerShapes";
            splitContainerShapes.Panel1.Controls.Add(shapeBrowser1);
            splitContainerShapes.Panel2.Controls.Add(splitContainerPreviewAndStats);
            splitContainerShapes.Size = new Size(1492, 492);
            splitContainerShapes.SplitterDistance = 991;
            splitContainerShapes.TabIndex = 2;
            shapeBrowser1.AllowMoveToSheets = true;
            shapeBrowser1.Dock = DockStyle.Fill;
            shapeBrowser1.GridBackgroundColour = Color.Black;
            shapeBrowser1.GridTextColour = Color.White;
            shapeBrowser1.Location = new Point(0, 0);
            shapeBrowser1.Name = "shapeBrowser1";
            shapeBrowser1.Size = new Size(991, 492);
            shapeBrowser1.TabIndex = 0;
            shapeBrowser1.ResultSelected += ShowSelectedResult;
            shapeBrowser1.ResultSelectedSendStats += FillPartStats;
            shapeBrowser1.QuantitiesChanged += HandleQuantitiesChanged;
            shapeBrowser1.OnMoveToSheets += MoveSelectedToSheets;
            splitContainerPreviewAndStats.Dock = DockStyle.Fill;
            splitContainerPreviewAndStats.Location = new Point(0, 0);
            splitContainerPreviewAndStats.Name = "splitContainerPreviewAndStats";
            splitContainerPreviewAndStats.Orientation = Orientation.Horizontal;
            splitContainerPreviewAndStats.Panel1.Controls.Add(detailedPartPreview1);
            splitContainerPreviewAndStats.Panel2.Controls.Add(radGridViewPartStats);
            splitContainerPreviewAndStats.Size = new Size(497, 492);
            splitContainerPreviewAndStats.SplitterDistance = 329;
            splitContainerPreviewAndStats.TabIndex = 3;
            detailedPartPreview1.Dock = DockStyle.Fill;
            detailedPartPreview1.Location = new Point(0, 0);
            detailedPartPreview1.Name = "detailedPartPreview1";
            detailedPartPreview1.Size = new Size(497, 329);
            detailedPartPreview1.TabIndex = 1;
            radGridViewPartStats.Dock = DockStyle.Fill;
            radGridViewPartStats.EnableAnalytics = false;
            radGridViewPartStats.EnableGestures = false;
            radGridViewPartStats.Font = new Font("Segoe UI", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            radGridViewPartStats.Location = new Point(0, 0);
            radGridViewPartStats.MasterTemplate.AddNewRowPosition = SystemRowPosition.Bottom;
            radGridViewPartStats.MasterTemplate.AllowAddNewRow = false;
            radGridViewPartStats.MasterTemplate.AllowCellContextMenu = false;
            radGridViewPartStats.MasterTemplate.AllowColumnChooser = false;
            radGridViewPartStats.MasterTemplate.AllowColumnHeaderContextMenu = false;
            radGridViewPartStats.MasterTemplate.AllowColumnReorder = false;
            radGridViewPartStats.MasterTemplate.AllowColumnResize = false;
            radGridViewPartStats.MasterTemplate.AllowDeleteRow = false;
            radGridViewPartStats.MasterTemplate.AllowDragToGroup = false;
            radGridViewPartStats.MasterTemplate.AllowEditRow = false;
            radGridViewPartStats.MasterTemplate.AllowRowHeaderContextMenu = false;
            radGridViewPartStats.MasterTemplate.AllowRowResize = false;
            radGridViewPartStats.MasterTemplate.AutoGenerateColumns = false;
            radGridViewPartStats.MasterTemplate.AutoSizeColumnsMode = GridViewAutoSizeColumnsMode.Fill;
            gridViewTextBoxColumn.HeaderText = "统计";
            gridViewTextBoxColumn.Name = "column1";
            gridViewTextBoxColumn.ReadOnly = true;
            gridViewTextBoxColumn.TextAlignment = ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn.Width = 205;
            gridViewTextBoxColumn2.HeaderText = "唯一";
            gridViewTextBoxColumn2.Name = "column2";
            gridViewTextBoxColumn2.ReadOnly = true;
            gridViewTextBoxColumn2.TextAlignment = ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn2.Width = 152;
            gridViewTextBoxColumn3.HeaderText = "总计";
            gridViewTextBoxColumn3.Name = "column3";
            gridViewTextBoxColumn3.ReadOnly = true;
            gridViewTextBoxColumn3.TextAlignment = ContentAlignment.MiddleCenter;
            gridViewTextBoxColumn3.Width = 141;
            radGridViewPartStats.MasterTemplate.Columns.AddRange(new[]
            {
                gridViewTextBoxColumn,
                gridViewTextBoxColumn2,
                gridViewTextBoxColumn3
            });
            radGridViewPartStats.MasterTemplate.EnableGrouping = false;
            radGridViewPartStats.MasterTemplate.EnableSorting = false;
            radGridViewPartStats.MasterTemplate.SelectionMode = GridViewSelectionMode.CellSelect;
            radGridViewPartStats.MasterTemplate.ShowFilteringRow = false;
            radGridViewPartStats.MasterTemplate.ShowRowHeaderColumn = false;
            radGridViewPartStats.MasterTemplate.ViewDefinition = tableViewDefinition;
            radGridViewPartStats.Name = "radGridViewPartStats";
            radGridViewPartStats.ReadOnly = true;
            radGridViewPartStats.ShowGroupPanel = false;
            radGridViewPartStats.Size = new Size(497, 159);
            radGridViewPartStats.TabIndex = 2;
            radGridViewPartStats.Text = "radGridView1";
            radGridViewPartStats.ThemeName = "Office2010Black";
            radGridViewPartStats.RowFormatting += radGridViewPartStats_RowFormatting;
            radGridViewPartStats.CellFormatting += radGridViewPartStats_CellFormatting;
            radGridViewPartStats.CurrentRowChanging += radGridViewPartStats_CurrentRowChanging;
            panelSheets.Controls.Add(sheetBrowser1);
            panelSheets.Dock = DockStyle.Fill;
            panelSheets.Location = new Point(0, 0);
            panelSheets.Name = "panelSheets";
            panelSheets.Size = new Size(1492, 492);
            panelSheets.TabIndex = 1;
            sheetBrowser1.Dock = DockStyle.Fill;
            sheetBrowser1.GridBackgroundColour = Color.Black;
            sheetBrowser1.GridTextColour = Color.White;
            sheetBrowser1.Location = new Point(0, 0);
            sheetBrowser1.Name = "sheetBrowser1";
            sheetBrowser1.Size = new Size(1492, 492);
            sheetBrowser1.TabIndex = 0;
            sheetBrowser1.QuantitiesChanged += UpdateNestButtons;
            sheetBrowser1.OnMoveToParts += RefreshShapes;
            panelNesting.Controls.Add(layout1);
            panelNesting.Dock = DockStyle.Fill;
            panelNesting.Location = new Point(0, 0);
            panelNesting.Name = "panelNesting";
            panelNesting.Size = new Size(1492, 492);
            panelNesting.TabIndex = 2;
            layout1.BackColor = Color.Transparent;
            layout1.Dock = DockStyle.Fill;
            layout1.Location = new Point(0, 0);
            layout1.Name = "layout1";
            layout1.Size = new Size(1492, 492);
            layout1.TabIndex = 2;
            helpProvider.HelpNamespace = "Help.chm";
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.Size = new Size(61, 4);
            radLabelElement1.Font = new Font("Arial Narrow", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
            radLabelElement1.Name = "radLabelElement1";
            radLabelElement1.Text = "Subscription expiring in";
            radLabelElement1.TextAlignment = ContentAlignment.MiddleCenter;
            radLabelElement1.TextWrap = true;
            radCheckBoxElement1.AutoSize = false;
            radCheckBoxElement1.Bounds = new Rectangle(0, 0, 105, 16);
            radCheckBoxElement1.CheckAlignment = ContentAlignment.MiddleRight;
            radCheckBoxElement1.Checked = false;
            radCheckBoxElement1.Margin = new Padding(0, 5, 0, 0);
            radCheckBoxElement1.Name = "radCheckBoxElement1";
            radCheckBoxElement1.ReadOnly = false;
            radCheckBoxElement1.StretchVertically = false;
            radCheckBoxElement1.Text = "可镜像零件";
            radCheckBoxElement1.TextAlignment = ContentAlignment.MiddleLeft;
            radLabelElement4.AutoSize = false;
            radLabelElement4.Bounds = new Rectangle(0, 0, 50, 20);
            radLabelElement4.Name = "radLabelElement4";
            radLabelElement4.Text = "倾斜(+/-):";
            radLabelElement4.TextAlignment = ContentAlignment.MiddleRight;
            radLabelElement4.TextWrap = true;
            radRibbonBarButtonGroup4.AutoSize = true;
            radRibbonBarButtonGroup4.Items.AddRange(new RadItem[]
            {
                radLabelElement4
            });
            radRibbonBarButtonGroup4.Name = "radRibbonBarButtonGroup4";
            radMaskedEditBoxElement1.AutoSize = false;
            radMaskedEditBoxElement1.Bounds = new Rectangle(0, 0, 50, 20);
            radMaskedEditBoxElement1.Name = "radMaskedEditBoxElement1";
            radMaskedEditBoxElement1.Padding = new Padding(0, 2, 0, 3);
            radMaskedEditBoxElement1.Text = "radMaskedEditBoxElement1";
            radMaskedEditBoxElement1.TextAlign = HorizontalAlignment.Left;
            radMaskedEditBoxElement1.Value = "radMaskedEditBoxElement1";
            radLabelElement3.AutoSize = false;
            radLabelElement3.Bounds = new Rectangle(0, 0, 50, 20);
            radLabelElement3.Name = "radLabelElement3";
            radLabelElement3.Text = "旋转:";
            radLabelElement3.TextAlignment = ContentAlignment.MiddleRight;
            radLabelElement3.TextWrap = true;
            radRibbonBarButtonGroup3.AutoSize = true;
            radRibbonBarButtonGroup3.Items.AddRange(new RadItem[]
            {
                radLabelElement3
            });
            radRibbonBarButtonGroup3.Name = "radRibbonBarButtonGroup3";
            radDropDownListElement1.AccessibleDescription = "radDropDownListElement1";
            radDropDownListElement1.AccessibleName = "radDropDownListElement1";
            radDropDownListElement1.AutoCompleteAppend = null;
            radDropDownListElement1.AutoCompleteDataSource = null;
            radDropDownListElement1.AutoCompleteDisplayMember = null;
            radDropDownListElement1.AutoCompleteSuggest = null;
            radDropDownListElement1.AutoCompleteValueMember = null;
            radDropDownListElement1.AutoSize = false;
            radDropDownListElement1.Bounds = new Rectangle(0, 0, 140, 105);
            radDropDownListElement1.DataMember = "";
            radDropDownListElement1.DataSource = null;
            radDropDownListElement1.DefaultValue = null;
            radDropDownListElement1.DisplayMember = "";
            radDropDownListElement1.DropDownAnimationEasing = RadEasingType.InQuad;
            radDropDownListElement1.DropDownAnimationEnabled = true;
            radDropDownListElement1.EditableElementText = "";
            radDropDownListElement1.EditorElement = radDropDownListElement1;
            radDropDownListElement1.EditorManager = null;
            radDropDownListElement1.Filter = null;
            radDropDownListElement1.FilterExpression = "";
            radDropDownListElement1.Focusable = true;
            radDropDownListElement1.FormatString = "";
            radDropDownListElement1.FormattingEnabled = true;
            radDropDownListElement1.ItemHeight = 18;
            radDropDownListElement1.MaxDropDownItems = 0;
            radDropDownListElement1.MaxLength = 32767;
            radDropDownListElement1.MaxValue = null;
            radDropDownListElement1.MinValue = null;
            radDropDownListElement1.Name = "radDropDownListElement1";
            radDropDownListElement1.NullValue = null;
            radDropDownListElement1.OwnerOffset = 0;
            radDropDownListElement1.ShowImageInEditorArea = true;
            radDropDownListElement1.SortStyle = Telerik.WinControls.Enumerations.SortStyle.Descending;
            radDropDownListElement1.Value = null;
            radDropDownListElement1.ValueMember = "";
            radButtonElementImportSolidEdge.Image = (Image)componentResourceManager.GetObject("radButtonElementImportSolidEdge.Image");
            radButtonElementImportSolidEdge.ImageAlignment = ContentAlignment.MiddleCenter;
            radButtonElementImportSolidEdge.Name = "radButtonElementImportSolidEdge";
            radButtonElementImportSolidEdge.Text = "Solid Edge";
            radButtonElementImportSolidEdge.TextAlignment = ContentAlignment.BottomCenter;
            radButtonElementImportSolidEdge.TextImageRelation = TextImageRelation.ImageAboveText;
            radButtonElementImportSolidEdge.Visibility = ElementVisibility.Collapsed;
            radButtonElementImportSolidEdge.Click += radButtonElementImportSolidEdge_Click;
            radButtonElementImportSolidEdge.ToolTipText = "将Solid Edge零件导入到项目中。";
            radButtonElementExportSolidEdge.Image = (Image)componentResourceManager.GetObject("radButtonElementExportSolidEdge.Image");
            radButtonElementExportSolidEdge.ImageAlignment = ContentAlignment.MiddleCenter;
            radButtonElementExportSolidEdge.Name = "radButtonElementExportSolidEdge";
            radButtonElementExportSolidEdge.Text = "Solid Edge";
            radButtonElementExportSolidEdge.TextAlignment = ContentAlignment.BottomCenter;
            radButtonElementExportSolidEdge.TextImageRelation = TextImageRelation.ImageAboveText;
            radButtonElementExportSolidEdge.Visibility = ElementVisibility.Collapsed;
            radButtonElementExportSolidEdge.Click += radButtonElementExportSolidEdge_Click;
            radButtonElementExportSolidEdge.ToolTipText = "将生成的排版导出到Solid Edge文件。";
            AllowAero = false;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(1492, 695);
            Controls.Add(radRibbonBarBackstageView1);
            Controls.Add(panel1);
            Controls.Add(radStatusStrip1);
            Controls.Add(radRibbonBar1);
            HelpButton = true;
            Name = "RibbonNestControl";
            RootElement.ApplyShapeToControl = true;
            Text = "RibbonNestingControl";
            ThemeName = "Office2010Black";
            FormClosing += RibbonNestControl_FormClosing;
            Load += RibbonNestControl_Load;
            Shown += RibbonNestControl_Shown;
            HelpRequested += RibbonNestControl_HelpRequested;
            radRibbonBar1.EndInit();
            radRibbonBarBackstageView1.EndInit();
            radRibbonBarBackstageView1.ResumeLayout(false);
            backstageViewPageWelcome.ResumeLayout(false);
            backstageViewPageWelcome.PerformLayout();
            ((ISupportInitialize)pictureBoxPlay).EndInit();
            ((ISupportInitialize)pictureBoxVideo).EndInit();
            radLabelRecentFiles.EndInit();
            radLabelVersionInfo.EndInit();
            radLabelProductName.EndInit();
            radLabelSEVideo.EndInit();
            ((ISupportInitialize)pictureBoxSEVideo).EndInit();
            ((ISupportInitialize)pictureBoxLogo).EndInit();
            radListControlRecentItems.EndInit();
            radButtonWelcomeSEHelp.EndInit();
            backstageViewPagePreferences.ResumeLayout(false);
            backstageViewPagePreferences.PerformLayout();
            radCheckBoxLowCPUPriority.EndInit();
            radLabelThemeSecondary.EndInit();
            radDropDownListTheme.EndInit();
            radGroupBoxSENestingPreferences.EndInit();
            radGroupBoxSENestingPreferences.ResumeLayout(false);
            radGroupBoxSENestingPreferences.PerformLayout();
            radGroupBox2.EndInit();
            radGroupBox2.ResumeLayout(false);
            radGroupBox2.PerformLayout();
            radRadioButtonModernImporter.EndInit();
            radRadioButtonLegacyImporter.EndInit();
            radGroupBox1.EndInit();
            radGroupBox1.ResumeLayout(false);
            radGroupBox1.PerformLayout();
            radRadioButtonMoveWork.EndInit();
            radRadioButtonMoveCamera.EndInit();
            radButtonAngleSettings.EndInit();
            radLabel2.EndInit();
            radGroupBoxuUnits.EndInit();
            radGroupBoxuUnits.ResumeLayout(false);
            panel3.ResumeLayout(false);
            panel3.PerformLayout();
            radRadioButtonAreaUnitsSmall.EndInit();
            radRadioButtonAreaUnitsLarge.EndInit();
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            radRadioButtonINCHES.EndInit();
            radRadioButtonMM.EndInit();
            backstageViewPageLicensing.ResumeLayout(false);
            backstageViewPageLicensing.PerformLayout();
            radLabelLicensedTo.EndInit();
            radLabel6.EndInit();
            radButtonDeactivate.EndInit();
            radLabel5.EndInit();
            radLabel4.EndInit();
            radTextBoxMachineHash.EndInit();
            radTextBoxSerialNo.EndInit();
            radLabel3.EndInit();
            ((ISupportInitialize)radDropDownListElementRotation).EndInit();
            radStatusStrip1.EndInit();
            panel1.ResumeLayout(false);
            splitContainerShapes.Panel1.ResumeLayout(false);
            splitContainerShapes.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainerShapes).EndInit();
            splitContainerShapes.ResumeLayout(false);
            splitContainerPreviewAndStats.Panel1.ResumeLayout(false);
            splitContainerPreviewAndStats.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainerPreviewAndStats).EndInit();
            splitContainerPreviewAndStats.ResumeLayout(false);
            ((ISupportInitialize)radGridViewPartStats.MasterTemplate).EndInit();
            radGridViewPartStats.EndInit();
            panelSheets.ResumeLayout(false);
            panelNesting.ResumeLayout(false);
            ((ISupportInitialize)radDropDownListElement1).EndInit();
            ((ISupportInitialize)this).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        private HelpProvider helpProvider;

        private RadRibbonBar radRibbonBar1;

        private Office2010BlueTheme office2010BlueTheme;

        private Windows7Theme windows7Theme;

        private RadRibbonBarBackstageView radRibbonBarBackstageView1;

        private BackstageViewPage backstageViewPageWelcome;

        private BackstageViewPage backstageViewPagePreferences;

        private BackstageViewPage backstageViewPageLicensing;

        private PictureBox pictureBoxVideo;

        private RadLabel radLabelVersionInfo;

        private RadLabel radLabelProductName;

        private BackstageTabItem backstageTabItemWelcome;

        private BackstageButtonItem backstageButtonItemNew;

        private BackstageButtonItem backstageButtonItemOpen;

        private BackstageButtonItem backstageButtonItemSave;

        private BackstageButtonItem backstageButtonItemSaveAs;

        private BackstageTabItem backstageTabItemNew;

        private BackstageTabItem backstageTabItemOpen;

        private BackstageTabItem backstageTabItemSave;

        private BackstageTabItem backstageTabItemSaveAs;

        private BackstageTabItem backstageTabItemPreferences;

        private RadListControl radListControlRecentItems;

        private RadLabel radLabelRecentFiles;

        private Label VideoDescriptionLabel;

        private BackstageTabItem backstageTabItemLicensing;

        private RadRibbonBarGroup radRibbonBarGroupPartsGridMode;

        private RadButtonElement radButtonElementSwitchToStandardGrid;

        private RadButtonElement radButtonElementSwitchToDetailedGrid;

        private RadRibbonBarButtonGroup radRibbonBarButtonGroupStartStop;

        private RadRibbonBarButtonGroup radRibbonBarButtonGroupFixedTime;

        private RadButtonElement radButtonElementEditQuantity;

        private RadButtonElement radButtonElementEditAngles;

        private RadButtonElement radButtonElementEditTilt;

        private PictureBox pictureBoxLogo;

        private RadButton radButtonAngleSettings;

        private RadLabel radLabel2;

        private RadGroupBox radGroupBoxuUnits;

        private RadRadioButton radRadioButtonINCHES;

        private RadRadioButton radRadioButtonMM;

        private Panel panel3;

        private Label label3;

        private RadRadioButton radRadioButtonAreaUnitsSmall;

        private RadRadioButton radRadioButtonAreaUnitsLarge;

        private Panel panel2;

        private Label label2;

        private RadGroupBox radGroupBox1;

        private RadRadioButton radRadioButtonMoveWork;

        private RadRadioButton radRadioButtonMoveCamera;

        private RadGroupBox radGroupBox2;

        private RadLabel radLabelTheme;

        private RadLabel radLabelThemeSecondary;

        private RadDropDownList radDropDownListTheme;

        private RadGroupBox radGroupBoxSENestingPreferences;

        private RadRadioButton radRadioButtonModernImporter;

        private RadRadioButton radRadioButtonLegacyImporter;

        private RadLabel radLabel3;

        private RadLabel radLabel5;

        private RadLabel radLabel4;

        private RadTextBox radTextBoxMachineHash;

        private RadTextBox radTextBoxSerialNo;

        private RadButton radButtonDeactivate;

        private RadLabel radLabelLicensedTo;

        private RadLabel radLabel6;

        private BackstageTabItem backstageTabItemSELicensing;

        private QAShape qaShape;

        private DiamondShape diamondShape;

        private HeartShape heartShape;

        private OfficeShape officeShape;

        private MediaShape mediaShape;

        private DonutShape donutShape;

        private TabIEShape tabIEShape;

        private TabOffice12Shape tabOffice12Shape;

        private TrackBarDThumbShape trackBarDThumbShape;

        private RadCheckBoxElement radCheckBoxElement1;

        private RadLabelElement radLabelElement4;

        private RadRibbonBarButtonGroup radRibbonBarButtonGroup4;

        private RadMaskedEditBoxElement radMaskedEditBoxElement1;

        private RadLabelElement radLabelElement3;

        private RadRibbonBarButtonGroup radRibbonBarButtonGroup3;

        private RadDropDownListElement radDropDownListElement1;

        private RadStatusStrip radStatusStrip1;

        private RadLabelElement radLabelElementStatus;

        private Panel panel1;

        private SplitContainer splitContainerShapes;

        private ShapeBrowser shapeBrowser1;

        private SplitContainer splitContainerPreviewAndStats;

        private RadGridView radGridViewPartStats;

        private Panel panelSheets;

        private SheetBrowser sheetBrowser1;

        private Panel panelNesting;

        private AngleDialogs.Layout layout1;

        private RadRibbonBarGroup radRibbonBarGroupImport;

        private RadRibbonBarGroup radRibbonBarGroupSelectedParts;

        private RadRibbonBarGroup radRibbonBarGroupSelectedSheets;

        private RadButtonElement radButtonElementEditSheet;

        private RadButtonElement radButtonElementRemoveSheet;

        private RadRibbonBarGroup radRibbonBarGroupCreate;

        private RadButtonElement radButtonElementCreateSheet;

        private RadButtonElement radButtonElementImportSheet;

        private RadRibbonBarGroup radRibbonBarGroupNesting;

        private RadButtonElement radButtonElementStart;

        private RadButtonElement radButtonElementStop;

        private RadRibbonBarGroup radRibbonBarGroupSettings;

        private RadRibbonBarGroup radRibbonBarGroupCompareCNS;

        private RadButtonElement radButtonElementRemove;

        private RadButtonElement radButtonElementClone;

        private RadButtonElement radButtonElementCleanedPartExport;

        private RadRibbonBarGroup radRibbonBarGroupExport;

        private RadButtonElement radButtonElementExportLayout;

        private RadButtonElement radButtonElementSave;

        private RadRibbonBarButtonGroup radRibbonBarButtonGroupTilt;

        private RadRibbonBarButtonGroup radRibbonBarButtonGroupRepeats;

        private RadRibbonBarGroup radRibbonBarGroupSheetEdgeSpacing;

        private RadButtonElement radButtonElementMultiplyQuantity;

        private RibbonTab ribbonTabParts;

        private RibbonTab ribbonTabSheets;

        private RibbonTab ribbonTabNesting;

        private RibbonTab ribbonTabExport;

        private Office2010BlackTheme office2010BlackTheme;

        private RadThemeManager themeManager;

        private Office2010SilverTheme office2010SilverTheme;

        private Windows8Theme windows8Theme;

        private VisualStudio2012LightTheme visualStudio2012LightTheme;

        private DesertTheme desertTheme;

        private Office2013LightTheme office2013LightTheme;

        private RadButtonElement radButtonElementImportSolidEdge;

        private RadButtonElement radButtonElementExportSolidEdge;

        private PictureBox pictureBoxSEVideo;

        private BackstageTabItem backstageTabItemSEUpdates;

        private BackstageTabItem backstageTabItemSETechnicalSupport;

        private BackstageTabItem backstageTabItemSEAboutDialog;

        private BackstageTabItem backstageTabItemSEExit;

        private BackstageButtonItem backstageButtonItemCheckForUpdates;

        private BackstageButtonItem backstageButtonItemHelp;

        private BackstageButtonItem backstageButtonItemEmailSupport;

        private PictureBox pictureBoxPlay;

        private RadLabel radLabelSEVideo;

        private RadButton radButtonWelcomeSEHelp;

        private RadRibbonBarGroup radRibbonBarGroupSpecialExport;

        private RadButtonElement radButtonElementSummaryReport;

        private RadButtonElement radButtonElementPrintNestReport;

        private RadButtonElement radButtonElementPartDataCSVExport;

        private RadRibbonBarGroup radRibbonBarGroup1;

        private RadButtonElement radButtonElementCSVImport;

        private RadButtonElement radButtonElementImportDXFDWG;

        private RadCheckBoxElement radCheckBoxElementUseFixedTime;

        private RadMaskedEditBoxElement radMaskedEditBoxElementCustomTime;

        private RadLabelElement radLabelElementTimeElapsed;

        private RadRibbonBarButtonGroup radRibbonBarButtonGroupStartStopButtons;

        private RadRibbonBarButtonGroup radRibbonBarButtonGroupElapsed;

        private RadRibbonBarGroup radRibbonBarGroupRotation;

        private RadRibbonBarButtonGroup radRibbonBarButtonGroupRotation;

        private RadLabelElement radLabelElement5;

        private RadDropDownListElement radDropDownListElementRotation;

        private RadLabelElement radLabelElementTilt;

        private RadMaskedEditBoxElement radMaskedEditBoxTiltAngle;

        private RadCheckBoxElement radCheckBoxElementMirrorAllowed;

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

        private RadRibbonBarGroup radRibbonBarGroupNestAngle;

        private RadRibbonBarGroup radRibbonBarGroupNestPreference;

        private RadRadioButtonElement radRadioButtonElementRepeatNone;

        private RadRadioButtonElement radRadioButtonElementRepeatBalanced;

        private RadRadioButtonElement radRadioButtonElementRepeatPreferred;

        private RadButtonElement radButtonElementCompareCNS;

        private RadRibbonBarGroup radRibbonBarGroupSubscriptionExpiry;

        private RadRibbonBarButtonGroup radRibbonBarButtonGroup1;

        private RadRibbonBarButtonGroup radRibbonBarButtonGroup2;

        private RadLabelElement radLabelElement2;

        private RadLabelElement radLabelElementRemainingDays;

        private RadButtonElement radButtonElementRenewSubscription;

        private RadLabelElement radLabelElement1;

        private ContextMenuStrip contextMenuStrip1;

        private RadRibbonBarGroup radRibbonBarGroupCosting;

        private RadButtonElement radButtonElementEstimateMaterialCost;

        private RadButtonElement radButtonElementRotateMirror;

        private RadButtonElement radButtonElementExportPartPositions;

        private RadButtonElement radButtonElementExportToBRIVOVAN;
    }
}
