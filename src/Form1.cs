/*
 * Runs a Windows Forms wizard, or a silent command-line pass, that installs and removes game
 * packages, which are .rpk zip archives. The user moves through stacked panels that are shown and
 * hidden in turn: choose install or uninstall, pick a package, pick and check the game folder,
 * then run the job. An install reads each archive twice with SharpZipLib: the first pass merges
 * route and scenario records into the game's Routes.xml and Scenarios files, and the second
 * extracts every other entry and writes a .inf log under PackageUninstallInfo. An uninstall
 * replays that log to delete files, restore .bak copies and strip the logged record IDs from the
 * same XML files. The two folder text boxes mirror each other, and in silent mode failures end the
 * process with eFatalErrorCodes values.
 */
namespace RailSim_Package_Manager
{
    using ICSharpCode.SharpZipLib;
    using ICSharpCode.SharpZipLib.Zip;
    using Microsoft.Win32;
    using Package_Manager.Properties;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Schema;

    public class Form1 : Form
    {
		/// <summary>
		/// Result flag for the XML checks. ValidateXMLFromString sets it true, and both a load
		/// failure and XMLValidationEvent set it false. Because it is static and shared, two
		/// validations must never run at the same time.
		/// </summary>
		private static bool sXMLIsValid = true;
		/// <summary>
		/// Set by Main when -Silent is passed. While it is true, the failure points call
		/// Environment.Exit with an eFatalErrorCodes value as well as, or instead of, showing red
		/// text.
		/// </summary>
		private static bool sIsSilentMode = false;
		/// <summary>
		/// Appended to the game folder path to name the folder that holds one .inf log per
		/// installed package, e.g. C:\Game becomes C:\Game\PackageUninstallInfo.
		/// </summary>
		private const string PACKAGE_UNINSTALL_INFORMATION_FOLDER_EXTENSION = "\\PackageUninstallInfo";
		/// <summary>
		/// Log files are named after the package with its last four characters replaced, so
		/// Route1.rpk is logged as Route1.inf. findPackages lists only files with this ending.
		/// </summary>
		private const string UNINSTALL_FILE_EXTENSION = ".inf";
		/// <summary>
		/// Checked when each findRailSimFile call starts and again before it returns; while it is
		/// false the search yields an empty array.
		/// </summary>
		private bool allowAutoSearch = true;
        /// <summary>
        /// True when the form was built with package paths, which makes Form1_Load skip the wizard
        /// and install inputArgs at once.
        /// </summary>
        private bool hasArguments = false;
        /// <summary>
        /// Package paths from the command line. InstallClick installs every one of them when
        /// hasArguments is set.
        /// </summary>
        private string[] inputArgs = new string[0];
        /// <summary>
        /// With -NoButtons, Form1_Load hides the install page's buttons and exits once the install
        /// has finished.
        /// </summary>
        private bool noButtons = false;
        /// <summary>
        /// Set when the only argument is -Uninstall; Form1_Load then opens straight on the list of
        /// installed packages.
        /// </summary>
        private bool uninstallMode = false;
	    /// <summary>
	    /// Folder of the running executable, filled by the constructor through removeEXE. serz.exe
	    /// is looked for here before it is looked for in the game folder.
	    /// </summary>
	    private string currentDirectory = "";
        private Panel IntroductionPanel;
        private PictureBox railSimPictureBox;
        private Label idIntro;
        private Label label2;
        private Label label1Intro;
        private Label label2Intro;
        private RadioButton rbInstall;
        private RadioButton rbUninstall;
        private Button nextCancel;
        private Button nextIntro;
        private Button nextIChoosePackage;
        private Button cancelIChoosePackage;
        private Button previousIChoosePackage;
        private Label label3;
        private Button icfPackageSelect;
        private OpenFileDialog icfOpenFileBrowser;
        private TextBox sourceLabelChooseFile;
        private Label notRPKWarning;
        private Panel InstallChoosePackagePanel;
        private Panel InstallChooseDirectoryPanel;
        private Label label4;
        private FolderBrowserDialog iRailSimDirectoryBrowser;
        private Button icfRailSimDirectorySelect;
        private TextBox installDirectoryLabelInstall;
        private Button nextIChooseDirectory;
        private Button previousIChooseDirectory;
        private Label label6;
        private Label label7;
        private Label label9;
        private ProgressBar installationProgressBar;
        private Button install;
        private Button previousiInstallation;
        private Button cancelInstallation;
        private Button nextiInstallation;
        private Label CurrentInstallingFile;
        private Label label5;
        private Panel SuccesfullInstallPanel;
        private Label label8;
        private Panel InstallationPanel;
        private Label informationLabeliChooseDirectory;
        private Label informationLabeliChooseDirectory2;
        private Label automaticSearchLabeliChooseDirectory;
        private Button icfAutomaticSearch;
        private Button cancelIChooseDirectory;
        private Label searchingLabeliChooseDirectory;
        private ProgressBar installDirectorySearchBar;
        private Button button1;
        private Button button3;
        private Panel UninstallChooseDirectoryPanel;
        private Label label16;
        private Button previousUChooseDirectory;
        private Button nextUChooseDirectory;
        private Button cancelUChooseDirectory;
        private Label informationLabeluChooseDirectory;
        private Label informationLabeluChooseDirectory2;
        private TextBox uninstallDirectoryLabelInstall;
        private Button ucfRailSimDirectorySelect;
        private Label automaticSearchLabeluChooseDirectory;
        private Button ucfAutomaticSearch;
        private Label searchingLabeluChooseDirectory;
        private ProgressBar uninstallDirectorySearchBar;
        private Panel UninstallBrowsePackagesPanel;
        private Label label14;
        private CheckedListBox uninstallPackagesListBox;
        private Label noPackagesInstalledWarning;
        private Button previousUBrowsePackages;
        private Button nextUBrowsePackages;
        private Button cancelUBrowsePackages;
        private Label label12;
        private Panel UninstallationPanel;
        private Button previousuUninstallation;
        private Button nextuUninstallation;
        private Button canceluUninstallation;
        private ListBox UninstallationList;
        private Label CurrentUninstallingFile;
        private Label label13;
        private ProgressBar uninstallProgressBar;
		private Label uninstallInfoLabel;
        private Label label15;
        private Button uninstall;
		private Label finishedInfo2;
        private Label finishedInfo1;
        private Label confirmInstallationFile;
        private Label confirmInstallationDirectory;
		private System.ComponentModel.Container components;
		
		/// <summary>
		/// Builds the header picture and eight equal panels, all placed at (0,120) with size
		/// 504x240, so that exactly one is meant to be visible and enabled at a time. Only
		/// IntroductionPanel starts that way, and every page change toggles Visible and Enabled in
		/// pairs. Each panel carries a hidden label whose text names the page. Every Cancel button
		/// and the Finish button call CancelClick, and the install and uninstall folder text boxes
		/// get TextChanged handlers that check the typed path.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
			this.IntroductionPanel = new Panel();
			this.nextIntro = new Button();
			this.nextCancel = new Button();
			this.rbUninstall = new RadioButton();
			this.rbInstall = new RadioButton();
			this.label2Intro = new Label();
			this.label1Intro = new Label();
			this.idIntro = new Label();
			this.InstallChoosePackagePanel = new Panel();
			this.notRPKWarning = new Label();
			this.sourceLabelChooseFile = new TextBox();
			this.icfPackageSelect = new Button();
			this.label3 = new Label();
			this.previousIChoosePackage = new Button();
			this.nextIChoosePackage = new Button();
			this.cancelIChoosePackage = new Button();
			this.label2 = new Label();
			this.icfOpenFileBrowser = new OpenFileDialog();
			this.InstallChooseDirectoryPanel = new Panel();
			this.installDirectorySearchBar = new ProgressBar();
			this.searchingLabeliChooseDirectory = new Label();
			this.automaticSearchLabeliChooseDirectory = new Label();
			this.icfAutomaticSearch = new Button();
			this.informationLabeliChooseDirectory2 = new Label();
			this.informationLabeliChooseDirectory = new Label();
			this.installDirectoryLabelInstall = new TextBox();
			this.icfRailSimDirectorySelect = new Button();
			this.previousIChooseDirectory = new Button();
			this.nextIChooseDirectory = new Button();
			this.cancelIChooseDirectory = new Button();
			this.label4 = new Label();
			this.iRailSimDirectoryBrowser = new FolderBrowserDialog();
			this.InstallationPanel = new Panel();
			this.confirmInstallationDirectory = new Label();
			this.confirmInstallationFile = new Label();
			this.CurrentInstallingFile = new Label();
			this.nextiInstallation = new Button();
			this.installationProgressBar = new ProgressBar();
			this.label9 = new Label();
			this.label7 = new Label();
			this.previousiInstallation = new Button();
			this.install = new Button();
			this.cancelInstallation = new Button();
			this.label6 = new Label();
			this.SuccesfullInstallPanel = new Panel();
			this.label8 = new Label();
			this.finishedInfo2 = new Label();
			this.finishedInfo1 = new Label();
			this.button1 = new Button();
			this.button3 = new Button();
			this.label5 = new Label();
			this.UninstallChooseDirectoryPanel = new Panel();
			this.uninstallDirectorySearchBar = new ProgressBar();
			this.searchingLabeluChooseDirectory = new Label();
			this.automaticSearchLabeluChooseDirectory = new Label();
			this.ucfAutomaticSearch = new Button();
			this.informationLabeluChooseDirectory2 = new Label();
			this.informationLabeluChooseDirectory = new Label();
			this.uninstallDirectoryLabelInstall = new TextBox();
			this.ucfRailSimDirectorySelect = new Button();
			this.previousUChooseDirectory = new Button();
			this.nextUChooseDirectory = new Button();
			this.cancelUChooseDirectory = new Button();
			this.label16 = new Label();
			this.UninstallBrowsePackagesPanel = new Panel();
			this.noPackagesInstalledWarning = new Label();
			this.label14 = new Label();
			this.uninstallPackagesListBox = new CheckedListBox();
			this.previousUBrowsePackages = new Button();
			this.nextUBrowsePackages = new Button();
			this.cancelUBrowsePackages = new Button();
			this.label12 = new Label();
			this.UninstallationPanel = new Panel();
			this.CurrentUninstallingFile = new Label();
			this.label13 = new Label();
			this.uninstallProgressBar = new ProgressBar();
			this.uninstallInfoLabel = new Label();
			this.label15 = new Label();
			this.UninstallationList = new ListBox();
			this.uninstall = new Button();
			this.previousuUninstallation = new Button();
			this.nextuUninstallation = new Button();
			this.canceluUninstallation = new Button();
			this.railSimPictureBox = new PictureBox();
			this.IntroductionPanel.SuspendLayout();
			this.InstallChoosePackagePanel.SuspendLayout();
			this.InstallChooseDirectoryPanel.SuspendLayout();
			this.InstallationPanel.SuspendLayout();
			this.SuccesfullInstallPanel.SuspendLayout();
			this.UninstallChooseDirectoryPanel.SuspendLayout();
			this.UninstallBrowsePackagesPanel.SuspendLayout();
			this.UninstallationPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.railSimPictureBox)).BeginInit();
            this.SuspendLayout();
			this.IntroductionPanel.Controls.Add(this.nextIntro);
			this.IntroductionPanel.Controls.Add(this.nextCancel);
			this.IntroductionPanel.Controls.Add(this.rbUninstall);
			this.IntroductionPanel.Controls.Add(this.rbInstall);
			this.IntroductionPanel.Controls.Add(this.label2Intro);
			this.IntroductionPanel.Controls.Add(this.label1Intro);
			this.IntroductionPanel.Controls.Add(this.idIntro);
			this.IntroductionPanel.Location = new System.Drawing.Point(0, 120);
			this.IntroductionPanel.Name = "IntroductionPanel";
			this.IntroductionPanel.Size = new System.Drawing.Size(504, 240);
			this.IntroductionPanel.TabIndex = 0;
			this.nextIntro.Location = new System.Drawing.Point(344, 208);
			this.nextIntro.Name = "nextIntro";
			this.nextIntro.Size = new System.Drawing.Size(75, 23);
			this.nextIntro.TabIndex = 15;
			this.nextIntro.Text = "Next >";
			this.nextIntro.Click += new EventHandler(this.NextIntroClick);
			this.nextCancel.Location = new System.Drawing.Point(424, 208);
			this.nextCancel.Name = "nextCancel";
			this.nextCancel.Size = new System.Drawing.Size(75, 23);
			this.nextCancel.TabIndex = 14;
			this.nextCancel.Text = "Cancel";
			this.nextCancel.Click += new EventHandler(this.CancelClick);
			this.rbUninstall.Location = new System.Drawing.Point(128, 160);
			this.rbUninstall.Name = "rbUninstall";
			this.rbUninstall.Size = new System.Drawing.Size(160, 24);
			this.rbUninstall.TabIndex = 4;
			this.rbUninstall.Text = "Uninstall Existing Package";
			this.rbUninstall.Click += new EventHandler(this.radioClick);
			this.rbInstall.Checked = true;
			this.rbInstall.Location = new System.Drawing.Point(128, 120);
			this.rbInstall.Name = "rbInstall";
			this.rbInstall.Size = new System.Drawing.Size(160, 24);
			this.rbInstall.TabIndex = 3;
			this.rbInstall.TabStop = true;
			this.rbInstall.Text = "Install New Package";
			this.rbInstall.Click += new EventHandler(this.radioClick);
			this.label2Intro.Location = new System.Drawing.Point(72, 72);
			this.label2Intro.Name = "label2Intro";
			this.label2Intro.Size = new System.Drawing.Size(368, 23);
			this.label2Intro.TabIndex = 2;
			this.label2Intro.Text = "What would you like to do today?";
			this.label2Intro.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.label1Intro.Location = new System.Drawing.Point(144, 32);
			this.label1Intro.Name = "label1Intro";
			this.label1Intro.Size = new System.Drawing.Size(216, 24);
			this.label1Intro.TabIndex = 1;
			this.label1Intro.Text = "RailSim Package Manager MK2";
			this.label1Intro.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.idIntro.Location = new System.Drawing.Point(440, 16);
			this.idIntro.Name = "idIntro";
			this.idIntro.Size = new System.Drawing.Size(100, 23);
			this.idIntro.TabIndex = 0;
			this.idIntro.Text = "IntroPanel";
			this.idIntro.Visible = false;
			this.InstallChoosePackagePanel.Controls.Add(this.notRPKWarning);
			this.InstallChoosePackagePanel.Controls.Add(this.sourceLabelChooseFile);
			this.InstallChoosePackagePanel.Controls.Add(this.icfPackageSelect);
			this.InstallChoosePackagePanel.Controls.Add(this.label3);
			this.InstallChoosePackagePanel.Controls.Add(this.previousIChoosePackage);
			this.InstallChoosePackagePanel.Controls.Add(this.nextIChoosePackage);
			this.InstallChoosePackagePanel.Controls.Add(this.cancelIChoosePackage);
			this.InstallChoosePackagePanel.Controls.Add(this.label2);
			this.InstallChoosePackagePanel.Enabled = false;
			this.InstallChoosePackagePanel.Location = new System.Drawing.Point(0, 120);
			this.InstallChoosePackagePanel.Name = "InstallChoosePackagePanel";
			this.InstallChoosePackagePanel.Size = new System.Drawing.Size(504, 240);
			this.InstallChoosePackagePanel.TabIndex = 8;
			this.InstallChoosePackagePanel.Visible = false;
			this.notRPKWarning.Location = new System.Drawing.Point(8, 152);
			this.notRPKWarning.Name = "notRPKWarning";
			this.notRPKWarning.Size = new System.Drawing.Size(488, 23);
			this.notRPKWarning.TabIndex = 23;
			this.notRPKWarning.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.sourceLabelChooseFile.Location = new System.Drawing.Point(48, 105);
            this.sourceLabelChooseFile.Name = "sourceLabelChooseFile";
            this.sourceLabelChooseFile.Size = new System.Drawing.Size(336, 20);
            this.sourceLabelChooseFile.TabIndex = 22;
            this.sourceLabelChooseFile.WordWrap = false;
            this.sourceLabelChooseFile.TextChanged += new EventHandler(this.installPackageTextChanged);
			this.icfPackageSelect.Location = new System.Drawing.Point(384, 104);
			this.icfPackageSelect.Name = "icfPackageSelect";
			this.icfPackageSelect.Size = new System.Drawing.Size(75, 23);
			this.icfPackageSelect.TabIndex = 21;
			this.icfPackageSelect.Text = "Browse";
			this.icfPackageSelect.Click += new EventHandler(this.icfPackageSelectClick);
			this.label3.Location = new System.Drawing.Point(128, 48);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(248, 24);
			this.label3.TabIndex = 19;
			this.label3.Text = "Please Select a RailSim Package to Install";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.previousIChoosePackage.Location = new System.Drawing.Point(264, 208);
			this.previousIChoosePackage.Name = "previousIChoosePackage";
			this.previousIChoosePackage.Size = new System.Drawing.Size(75, 23);
			this.previousIChoosePackage.TabIndex = 18;
			this.previousIChoosePackage.Text = "< Previous";
			this.previousIChoosePackage.Click += new EventHandler(this.previousIChoosePackageClick);
			this.nextIChoosePackage.Enabled = false;
			this.nextIChoosePackage.Location = new System.Drawing.Point(344, 208);
			this.nextIChoosePackage.Name = "nextIChoosePackage";
			this.nextIChoosePackage.Size = new System.Drawing.Size(75, 23);
			this.nextIChoosePackage.TabIndex = 17;
			this.nextIChoosePackage.Text = "Next >";
			this.nextIChoosePackage.Click += new EventHandler(this.NextIChoosePackageClick);
			this.cancelIChoosePackage.Location = new System.Drawing.Point(424, 208);
			this.cancelIChoosePackage.Name = "cancelIChoosePackage";
			this.cancelIChoosePackage.Size = new System.Drawing.Size(75, 23);
			this.cancelIChoosePackage.TabIndex = 16;
			this.cancelIChoosePackage.Text = "Cancel";
			this.cancelIChoosePackage.Click += new EventHandler(this.CancelClick);
			this.label2.Location = new System.Drawing.Point(400, 16);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(100, 23);
			this.label2.TabIndex = 0;
			this.label2.Text = "iChoosePackage";
			this.label2.Visible = false;
			this.InstallChooseDirectoryPanel.Controls.Add(this.installDirectorySearchBar);
			this.InstallChooseDirectoryPanel.Controls.Add(this.searchingLabeliChooseDirectory);
			this.InstallChooseDirectoryPanel.Controls.Add(this.automaticSearchLabeliChooseDirectory);
			this.InstallChooseDirectoryPanel.Controls.Add(this.icfAutomaticSearch);
			this.InstallChooseDirectoryPanel.Controls.Add(this.informationLabeliChooseDirectory2);
			this.InstallChooseDirectoryPanel.Controls.Add(this.informationLabeliChooseDirectory);
			this.InstallChooseDirectoryPanel.Controls.Add(this.installDirectoryLabelInstall);
			this.InstallChooseDirectoryPanel.Controls.Add(this.icfRailSimDirectorySelect);
			this.InstallChooseDirectoryPanel.Controls.Add(this.previousIChooseDirectory);
			this.InstallChooseDirectoryPanel.Controls.Add(this.nextIChooseDirectory);
			this.InstallChooseDirectoryPanel.Controls.Add(this.cancelIChooseDirectory);
			this.InstallChooseDirectoryPanel.Controls.Add(this.label4);
			this.InstallChooseDirectoryPanel.Enabled = false;
			this.InstallChooseDirectoryPanel.Location = new System.Drawing.Point(0, 120);
			this.InstallChooseDirectoryPanel.Name = "InstallChooseDirectoryPanel";
			this.InstallChooseDirectoryPanel.Size = new System.Drawing.Size(504, 240);
			this.InstallChooseDirectoryPanel.TabIndex = 10;
			this.InstallChooseDirectoryPanel.Visible = false;
			this.installDirectorySearchBar.Enabled = false;
			this.installDirectorySearchBar.Location = new System.Drawing.Point(48, 112);
			this.installDirectorySearchBar.Name = "installDirectorySearchBar";
			this.installDirectorySearchBar.Size = new System.Drawing.Size(336, 24);
			this.installDirectorySearchBar.TabIndex = 30;
			this.installDirectorySearchBar.Visible = false;
			this.searchingLabeliChooseDirectory.Location = new System.Drawing.Point(136, 48);
			this.searchingLabeliChooseDirectory.Name = "searchingLabeliChooseDirectory";
			this.searchingLabeliChooseDirectory.Size = new System.Drawing.Size(240, 23);
			this.searchingLabeliChooseDirectory.TabIndex = 29;
			this.searchingLabeliChooseDirectory.Text = "Searching for RailSim Install location...";
			this.searchingLabeliChooseDirectory.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.searchingLabeliChooseDirectory.Visible = false;
			this.automaticSearchLabeliChooseDirectory.Location = new System.Drawing.Point(8, 152);
			this.automaticSearchLabeliChooseDirectory.Name = "automaticSearchLabeliChooseDirectory";
			this.automaticSearchLabeliChooseDirectory.Size = new System.Drawing.Size(336, 24);
			this.automaticSearchLabeliChooseDirectory.TabIndex = 28;
			this.automaticSearchLabeliChooseDirectory.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.icfAutomaticSearch.Location = new System.Drawing.Point(356, 152);
			this.icfAutomaticSearch.Name = "icfAutomaticSearch";
			this.icfAutomaticSearch.Size = new System.Drawing.Size(104, 23);
			this.icfAutomaticSearch.TabIndex = 27;
			this.icfAutomaticSearch.Text = "Automatic Search";
			this.icfAutomaticSearch.Click += new EventHandler(this.setupInstallChooseDirectoryClick);
			this.informationLabeliChooseDirectory2.Location = new System.Drawing.Point(8, 72);
			this.informationLabeliChooseDirectory2.Name = "informationLabeliChooseDirectory2";
			this.informationLabeliChooseDirectory2.Size = new System.Drawing.Size(488, 24);
			this.informationLabeliChooseDirectory2.TabIndex = 26;
			this.informationLabeliChooseDirectory2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.informationLabeliChooseDirectory.Location = new System.Drawing.Point(8, 32);
			this.informationLabeliChooseDirectory.Name = "informationLabeliChooseDirectory";
			this.informationLabeliChooseDirectory.Size = new System.Drawing.Size(488, 24);
			this.informationLabeliChooseDirectory.TabIndex = 25;
			this.informationLabeliChooseDirectory.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.installDirectoryLabelInstall.Location = new System.Drawing.Point(48, 113);
			this.installDirectoryLabelInstall.Name = "installDirectoryLabelInstall";
			this.installDirectoryLabelInstall.Size = new System.Drawing.Size(336, 20);
			this.installDirectoryLabelInstall.TabIndex = 24;
			this.installDirectoryLabelInstall.WordWrap = false;
			this.installDirectoryLabelInstall.TextChanged += new EventHandler(this.chooseInstallDirectoryTextChanged);
			this.icfRailSimDirectorySelect.Location = new System.Drawing.Point(384, 112);
			this.icfRailSimDirectorySelect.Name = "icfRailSimDirectorySelect";
			this.icfRailSimDirectorySelect.Size = new System.Drawing.Size(75, 23);
			this.icfRailSimDirectorySelect.TabIndex = 23;
			this.icfRailSimDirectorySelect.Text = "Browse";
			this.icfRailSimDirectorySelect.Click += new EventHandler(this.icfRailSimDirectorySelectClick);
			this.previousIChooseDirectory.Location = new System.Drawing.Point(264, 208);
			this.previousIChooseDirectory.Name = "previousIChooseDirectory";
			this.previousIChooseDirectory.Size = new System.Drawing.Size(75, 23);
			this.previousIChooseDirectory.TabIndex = 18;
			this.previousIChooseDirectory.Text = "< Previous";
			this.previousIChooseDirectory.Click += new EventHandler(this.PreviousIChooseDirectoryClick);
			this.nextIChooseDirectory.Enabled = false;
			this.nextIChooseDirectory.Location = new System.Drawing.Point(344, 208);
			this.nextIChooseDirectory.Name = "nextIChooseDirectory";
			this.nextIChooseDirectory.Size = new System.Drawing.Size(75, 23);
			this.nextIChooseDirectory.TabIndex = 17;
			this.nextIChooseDirectory.Text = "Next >";
			this.nextIChooseDirectory.Click += new EventHandler(this.NextIChooseDirectoryClick);
			this.cancelIChooseDirectory.Location = new System.Drawing.Point(424, 208);
			this.cancelIChooseDirectory.Name = "cancelIChooseDirectory";
			this.cancelIChooseDirectory.Size = new System.Drawing.Size(75, 23);
			this.cancelIChooseDirectory.TabIndex = 16;
			this.cancelIChooseDirectory.Text = "Cancel";
			this.cancelIChooseDirectory.Click += new EventHandler(this.CancelClick);
			this.label4.Location = new System.Drawing.Point(400, 16);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(100, 23);
			this.label4.TabIndex = 0;
			this.label4.Text = "iChooseDirectory";
			this.label4.Visible = false;
			this.iRailSimDirectoryBrowser.SelectedPath = "c";
			this.InstallationPanel.Controls.Add(this.confirmInstallationDirectory);
			this.InstallationPanel.Controls.Add(this.confirmInstallationFile);
			this.InstallationPanel.Controls.Add(this.CurrentInstallingFile);
			this.InstallationPanel.Controls.Add(this.nextiInstallation);
			this.InstallationPanel.Controls.Add(this.installationProgressBar);
			this.InstallationPanel.Controls.Add(this.label9);
			this.InstallationPanel.Controls.Add(this.label7);
			this.InstallationPanel.Controls.Add(this.previousiInstallation);
			this.InstallationPanel.Controls.Add(this.install);
			this.InstallationPanel.Controls.Add(this.cancelInstallation);
			this.InstallationPanel.Controls.Add(this.label6);
			this.InstallationPanel.Enabled = false;
			this.InstallationPanel.Location = new System.Drawing.Point(0, 120);
			this.InstallationPanel.Name = "InstallationPanel";
			this.InstallationPanel.Size = new System.Drawing.Size(504, 240);
			this.InstallationPanel.TabIndex = 11;
			this.InstallationPanel.Visible = false;
			this.confirmInstallationDirectory.Location = new System.Drawing.Point(8, 112);
			this.confirmInstallationDirectory.Name = "confirmInstallationDirectory";
			this.confirmInstallationDirectory.Size = new System.Drawing.Size(488, 16);
			this.confirmInstallationDirectory.TabIndex = 30;
			this.confirmInstallationDirectory.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.confirmInstallationFile.Location = new System.Drawing.Point(8, 56);
			this.confirmInstallationFile.Name = "confirmInstallationFile";
			this.confirmInstallationFile.RightToLeft = RightToLeft.No;
			this.confirmInstallationFile.Size = new System.Drawing.Size(488, 16);
			this.confirmInstallationFile.TabIndex = 29;
			this.confirmInstallationFile.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.CurrentInstallingFile.BackColor = SystemColors.Control;
			this.CurrentInstallingFile.Location = new System.Drawing.Point(8, 176);
			this.CurrentInstallingFile.Name = "CurrentInstallingFile";
			this.CurrentInstallingFile.Size = new System.Drawing.Size(488, 13);
			this.CurrentInstallingFile.TabIndex = 28;
			this.CurrentInstallingFile.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.nextiInstallation.Enabled = false;
			this.nextiInstallation.Location = new System.Drawing.Point(344, 208);
			this.nextiInstallation.Name = "nextiInstallation";
			this.nextiInstallation.Size = new System.Drawing.Size(75, 23);
			this.nextiInstallation.TabIndex = 27;
			this.nextiInstallation.Text = "Next >";
			this.nextiInstallation.Click += new EventHandler(this.NextiInstallationClick);
			this.installationProgressBar.Location = new System.Drawing.Point(8, 144);
			this.installationProgressBar.Name = "installationProgressBar";
			this.installationProgressBar.Size = new System.Drawing.Size(488, 24);
			this.installationProgressBar.TabIndex = 23;
			this.label9.Location = new System.Drawing.Point(8, 80);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(488, 23);
			this.label9.TabIndex = 21;
			this.label9.Text = "To your RailSim directory, located at";
			this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.label7.Location = new System.Drawing.Point(8, 24);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(488, 23);
			this.label7.TabIndex = 19;
			this.label7.Text = "Press Install to install the following RailSim Package";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.previousiInstallation.Location = new System.Drawing.Point(184, 208);
			this.previousiInstallation.Name = "previousiInstallation";
			this.previousiInstallation.Size = new System.Drawing.Size(75, 23);
			this.previousiInstallation.TabIndex = 18;
			this.previousiInstallation.Text = "< Previous";
			this.previousiInstallation.Click += new EventHandler(this.PreviousiInstallationClick);
			this.install.Location = new System.Drawing.Point(264, 208);
			this.install.Name = "install";
			this.install.Size = new System.Drawing.Size(75, 23);
			this.install.TabIndex = 17;
			this.install.Text = "Install";
			this.install.Click += new EventHandler(this.InstallClick);
			this.cancelInstallation.Location = new System.Drawing.Point(424, 208);
			this.cancelInstallation.Name = "cancelInstallation";
			this.cancelInstallation.Size = new System.Drawing.Size(75, 23);
			this.cancelInstallation.TabIndex = 16;
			this.cancelInstallation.Text = "Cancel";
			this.cancelInstallation.Click += new EventHandler(this.CancelClick);
			this.label6.Location = new System.Drawing.Point(400, 8);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(100, 23);
			this.label6.TabIndex = 0;
			this.label6.Text = "iConfirmInstall";
			this.label6.Visible = false;
			this.SuccesfullInstallPanel.Controls.Add(this.label8);
			this.SuccesfullInstallPanel.Controls.Add(this.finishedInfo2);
			this.SuccesfullInstallPanel.Controls.Add(this.finishedInfo1);
			this.SuccesfullInstallPanel.Controls.Add(this.button1);
			this.SuccesfullInstallPanel.Controls.Add(this.button3);
			this.SuccesfullInstallPanel.Controls.Add(this.label5);
			this.SuccesfullInstallPanel.Enabled = false;
			this.SuccesfullInstallPanel.Location = new System.Drawing.Point(0, 120);
			this.SuccesfullInstallPanel.Name = "SuccesfullInstallPanel";
			this.SuccesfullInstallPanel.Size = new System.Drawing.Size(504, 240);
			this.SuccesfullInstallPanel.TabIndex = 12;
			this.SuccesfullInstallPanel.Visible = false;
			this.label8.Location = new System.Drawing.Point(8, 136);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(488, 23);
			this.label8.TabIndex = 23;
			this.label8.Text = "What would you like to do?";
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.finishedInfo2.Location = new System.Drawing.Point(8, 80);
			this.finishedInfo2.Name = "finishedInfo2";
			this.finishedInfo2.Size = new System.Drawing.Size(488, 23);
			this.finishedInfo2.TabIndex = 22;
			this.finishedInfo2.Text = "";
			this.finishedInfo2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.finishedInfo1.Location = new System.Drawing.Point(8, 48);
			this.finishedInfo1.Name = "finishedInfo1";
			this.finishedInfo1.Size = new System.Drawing.Size(488, 23);
			this.finishedInfo1.TabIndex = 21;
			this.finishedInfo1.Text = "";
			this.finishedInfo1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.button1.Location = new System.Drawing.Point(8, 208);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(88, 23);
			this.button1.TabIndex = 18;
			this.button1.Text = "Return to Start";
			this.button1.Click += new EventHandler(this.returnToStartClick);
			this.button3.Location = new System.Drawing.Point(424, 208);
			this.button3.Name = "button3";
			this.button3.Size = new System.Drawing.Size(75, 23);
			this.button3.TabIndex = 16;
			this.button3.Text = "Finish";
			this.button3.Click += new EventHandler(this.CancelClick);
			this.label5.Location = new System.Drawing.Point(400, 16);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(100, 23);
			this.label5.TabIndex = 0;
			this.label5.Text = "iChoosePackage";
			this.label5.Visible = false;
			this.UninstallChooseDirectoryPanel.Controls.Add(this.uninstallDirectorySearchBar);
			this.UninstallChooseDirectoryPanel.Controls.Add(this.searchingLabeluChooseDirectory);
			this.UninstallChooseDirectoryPanel.Controls.Add(this.automaticSearchLabeluChooseDirectory);
			this.UninstallChooseDirectoryPanel.Controls.Add(this.ucfAutomaticSearch);
			this.UninstallChooseDirectoryPanel.Controls.Add(this.informationLabeluChooseDirectory2);
			this.UninstallChooseDirectoryPanel.Controls.Add(this.informationLabeluChooseDirectory);
			this.UninstallChooseDirectoryPanel.Controls.Add(this.uninstallDirectoryLabelInstall);
			this.UninstallChooseDirectoryPanel.Controls.Add(this.ucfRailSimDirectorySelect);
			this.UninstallChooseDirectoryPanel.Controls.Add(this.previousUChooseDirectory);
			this.UninstallChooseDirectoryPanel.Controls.Add(this.nextUChooseDirectory);
			this.UninstallChooseDirectoryPanel.Controls.Add(this.cancelUChooseDirectory);
			this.UninstallChooseDirectoryPanel.Controls.Add(this.label16);
			this.UninstallChooseDirectoryPanel.Enabled = false;
			this.UninstallChooseDirectoryPanel.Location = new System.Drawing.Point(0, 120);
			this.UninstallChooseDirectoryPanel.Name = "UninstallChooseDirectoryPanel";
			this.UninstallChooseDirectoryPanel.Size = new System.Drawing.Size(504, 240);
			this.UninstallChooseDirectoryPanel.TabIndex = 13;
			this.UninstallChooseDirectoryPanel.Visible = false;
			this.uninstallDirectorySearchBar.Enabled = false;
			this.uninstallDirectorySearchBar.Location = new System.Drawing.Point(48, 112);
			this.uninstallDirectorySearchBar.Name = "uninstallDirectorySearchBar";
			this.uninstallDirectorySearchBar.Size = new System.Drawing.Size(336, 24);
			this.uninstallDirectorySearchBar.TabIndex = 30;
			this.uninstallDirectorySearchBar.Visible = false;
			this.searchingLabeluChooseDirectory.Location = new System.Drawing.Point(136, 48);
			this.searchingLabeluChooseDirectory.Name = "searchingLabeluChooseDirectory";
			this.searchingLabeluChooseDirectory.Size = new System.Drawing.Size(240, 23);
			this.searchingLabeluChooseDirectory.TabIndex = 29;
			this.searchingLabeluChooseDirectory.Text = "Searching for RailSim Install location...";
			this.searchingLabeluChooseDirectory.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.searchingLabeluChooseDirectory.Visible = false;
			this.automaticSearchLabeluChooseDirectory.Location = new System.Drawing.Point(8, 152);
			this.automaticSearchLabeluChooseDirectory.Name = "automaticSearchLabeluChooseDirectory";
			this.automaticSearchLabeluChooseDirectory.Size = new System.Drawing.Size(336, 24);
			this.automaticSearchLabeluChooseDirectory.TabIndex = 28;
			this.automaticSearchLabeluChooseDirectory.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.ucfAutomaticSearch.Location = new System.Drawing.Point(356, 152);
			this.ucfAutomaticSearch.Name = "ucfAutomaticSearch";
			this.ucfAutomaticSearch.Size = new System.Drawing.Size(104, 23);
			this.ucfAutomaticSearch.TabIndex = 27;
			this.ucfAutomaticSearch.Text = "Automatic Search";
			this.ucfAutomaticSearch.Click += new EventHandler(this.setupUninstallChooseDirectoryClick);
			this.informationLabeluChooseDirectory2.Location = new System.Drawing.Point(8, 72);
			this.informationLabeluChooseDirectory2.Name = "informationLabeluChooseDirectory2";
			this.informationLabeluChooseDirectory2.Size = new System.Drawing.Size(488, 24);
			this.informationLabeluChooseDirectory2.TabIndex = 26;
			this.informationLabeluChooseDirectory2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.informationLabeluChooseDirectory.Location = new System.Drawing.Point(8, 32);
			this.informationLabeluChooseDirectory.Name = "informationLabeluChooseDirectory";
			this.informationLabeluChooseDirectory.Size = new System.Drawing.Size(488, 24);
			this.informationLabeluChooseDirectory.TabIndex = 25;
			this.informationLabeluChooseDirectory.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.uninstallDirectoryLabelInstall.Location = new System.Drawing.Point(48, 113);
			this.uninstallDirectoryLabelInstall.Name = "uninstallDirectoryLabelInstall";
			this.uninstallDirectoryLabelInstall.Size = new System.Drawing.Size(336, 20);
			this.uninstallDirectoryLabelInstall.TabIndex = 24;
			this.uninstallDirectoryLabelInstall.TextChanged += new EventHandler(this.chooseUninstallDirectoryTextChanged);
			this.ucfRailSimDirectorySelect.Location = new System.Drawing.Point(384, 112);
			this.ucfRailSimDirectorySelect.Name = "ucfRailSimDirectorySelect";
			this.ucfRailSimDirectorySelect.Size = new System.Drawing.Size(75, 23);
			this.ucfRailSimDirectorySelect.TabIndex = 23;
			this.ucfRailSimDirectorySelect.Text = "Browse";
			this.ucfRailSimDirectorySelect.Click += new EventHandler(this.ufcRailSimDirectorySelectClick);
			this.previousUChooseDirectory.Location = new System.Drawing.Point(264, 208);
			this.previousUChooseDirectory.Name = "previousUChooseDirectory";
			this.previousUChooseDirectory.Size = new System.Drawing.Size(75, 23);
			this.previousUChooseDirectory.TabIndex = 18;
			this.previousUChooseDirectory.Text = "< Previous";
			this.previousUChooseDirectory.Click += new EventHandler(this.PreviousUChooseDirectoryClick);
			this.nextUChooseDirectory.Enabled = false;
			this.nextUChooseDirectory.Location = new System.Drawing.Point(344, 208);
			this.nextUChooseDirectory.Name = "nextUChooseDirectory";
			this.nextUChooseDirectory.Size = new System.Drawing.Size(75, 23);
			this.nextUChooseDirectory.TabIndex = 17;
			this.nextUChooseDirectory.Text = "Next >";
			this.nextUChooseDirectory.Click += new EventHandler(this.NextUChooseDirectoryClick);
			this.cancelUChooseDirectory.Location = new System.Drawing.Point(424, 208);
			this.cancelUChooseDirectory.Name = "cancelUChooseDirectory";
			this.cancelUChooseDirectory.Size = new System.Drawing.Size(75, 23);
			this.cancelUChooseDirectory.TabIndex = 16;
			this.cancelUChooseDirectory.Text = "Cancel";
			this.cancelUChooseDirectory.Click += new EventHandler(this.CancelClick);
			this.label16.Location = new System.Drawing.Point(400, 16);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(100, 23);
			this.label16.TabIndex = 0;
			this.label16.Text = "uChooseDirectory";
			this.label16.Visible = false;
			this.UninstallBrowsePackagesPanel.Controls.Add(this.noPackagesInstalledWarning);
			this.UninstallBrowsePackagesPanel.Controls.Add(this.label14);
			this.UninstallBrowsePackagesPanel.Controls.Add(this.uninstallPackagesListBox);
			this.UninstallBrowsePackagesPanel.Controls.Add(this.previousUBrowsePackages);
			this.UninstallBrowsePackagesPanel.Controls.Add(this.nextUBrowsePackages);
			this.UninstallBrowsePackagesPanel.Controls.Add(this.cancelUBrowsePackages);
			this.UninstallBrowsePackagesPanel.Controls.Add(this.label12);
			this.UninstallBrowsePackagesPanel.Enabled = false;
			this.UninstallBrowsePackagesPanel.Location = new System.Drawing.Point(0, 120);
			this.UninstallBrowsePackagesPanel.Name = "UninstallBrowsePackagesPanel";
			this.UninstallBrowsePackagesPanel.Size = new System.Drawing.Size(504, 240);
			this.UninstallBrowsePackagesPanel.TabIndex = 14;
			this.UninstallBrowsePackagesPanel.Visible = false;
			this.noPackagesInstalledWarning.Location = new System.Drawing.Point(8, 176);
			this.noPackagesInstalledWarning.Name = "noPackagesInstalledWarning";
			this.noPackagesInstalledWarning.Size = new System.Drawing.Size(488, 16);
			this.noPackagesInstalledWarning.TabIndex = 22;
			this.noPackagesInstalledWarning.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.label14.Location = new System.Drawing.Point(8, 32);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(488, 23);
			this.label14.TabIndex = 21;
			this.label14.Text = "Please select which of your Installed packages you would like to Uninstall";
			this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.uninstallPackagesListBox.Location = new System.Drawing.Point(40, 72);
			this.uninstallPackagesListBox.Name = "uninstallPackagesListBox";
			this.uninstallPackagesListBox.Size = new System.Drawing.Size(416, 94);
			this.uninstallPackagesListBox.TabIndex = 20;
			this.uninstallPackagesListBox.ItemCheck += new ItemCheckEventHandler(this.uninstallPackageListChecked);
			this.uninstallPackagesListBox.KeyPress += new KeyPressEventHandler(this.chooseUPackageEnter);
			this.previousUBrowsePackages.Location = new System.Drawing.Point(264, 208);
			this.previousUBrowsePackages.Name = "previousUBrowsePackages";
			this.previousUBrowsePackages.Size = new System.Drawing.Size(75, 23);
			this.previousUBrowsePackages.TabIndex = 18;
			this.previousUBrowsePackages.Text = "< Previous";
			this.previousUBrowsePackages.Click += new EventHandler(this.PreviousUBrowsePackagesClick);
			this.nextUBrowsePackages.Location = new System.Drawing.Point(344, 208);
			this.nextUBrowsePackages.Name = "nextUBrowsePackages";
			this.nextUBrowsePackages.Size = new System.Drawing.Size(75, 23);
			this.nextUBrowsePackages.TabIndex = 17;
			this.nextUBrowsePackages.Text = "Next >";
			this.nextUBrowsePackages.Click += new EventHandler(this.NextUBrowsePackagesClick);
			this.cancelUBrowsePackages.Location = new System.Drawing.Point(424, 208);
			this.cancelUBrowsePackages.Name = "cancelUBrowsePackages";
			this.cancelUBrowsePackages.Size = new System.Drawing.Size(75, 23);
			this.cancelUBrowsePackages.TabIndex = 16;
			this.cancelUBrowsePackages.Text = "Cancel";
			this.cancelUBrowsePackages.Click += new EventHandler(this.CancelClick);
			this.label12.Location = new System.Drawing.Point(400, 16);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(100, 23);
			this.label12.TabIndex = 0;
			this.label12.Text = "uBrowsePackages";
			this.label12.Visible = false;
			this.UninstallationPanel.Controls.Add(this.CurrentUninstallingFile);
			this.UninstallationPanel.Controls.Add(this.label13);
			this.UninstallationPanel.Controls.Add(this.uninstallProgressBar);
			this.UninstallationPanel.Controls.Add(this.uninstallInfoLabel);
			this.UninstallationPanel.Controls.Add(this.label15);
			this.UninstallationPanel.Controls.Add(this.UninstallationList);
			this.UninstallationPanel.Controls.Add(this.uninstall);
			this.UninstallationPanel.Controls.Add(this.previousuUninstallation);
			this.UninstallationPanel.Controls.Add(this.nextuUninstallation);
			this.UninstallationPanel.Controls.Add(this.canceluUninstallation);
			this.UninstallationPanel.Enabled = false;
			this.UninstallationPanel.Location = new System.Drawing.Point(0, 120);
			this.UninstallationPanel.Name = "UninstallationPanel";
			this.UninstallationPanel.Size = new System.Drawing.Size(504, 240);
			this.UninstallationPanel.TabIndex = 15;
			this.UninstallationPanel.Visible = false;
			this.CurrentUninstallingFile.BackColor = SystemColors.Control;
			this.CurrentUninstallingFile.Location = new System.Drawing.Point(8, 176);
			this.CurrentUninstallingFile.Name = "CurrentUninstallingFile";
			this.CurrentUninstallingFile.RightToLeft = RightToLeft.Yes;
			this.CurrentUninstallingFile.Size = new System.Drawing.Size(488, 13);
			this.CurrentUninstallingFile.TabIndex = 26;
			this.CurrentUninstallingFile.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.label13.Location = new System.Drawing.Point(400, 16);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(100, 23);
			this.label13.TabIndex = 0;
			this.label13.Text = "uConfirmUninstall";
			this.label13.Visible = false;
			this.uninstallProgressBar.Location = new System.Drawing.Point(8, 144);
			this.uninstallProgressBar.Name = "uninstallProgressBar";
			this.uninstallProgressBar.Size = new System.Drawing.Size(488, 24);
			this.uninstallProgressBar.TabIndex = 24;
			this.uninstallInfoLabel.Location = new System.Drawing.Point(8, 112);
			this.uninstallInfoLabel.Name = "uninstallInfoLabel";
			this.uninstallInfoLabel.Size = new System.Drawing.Size(488, 23);
			this.uninstallInfoLabel.TabIndex = 22;
			this.uninstallInfoLabel.Text = "Press Uninstall to remove them from your computer";
			this.uninstallInfoLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.label15.Location = new System.Drawing.Point(8, 24);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(488, 23);
			this.label15.TabIndex = 21;
			this.label15.Text = "You are about to Uninstall the following packages";
			this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.UninstallationList.Location = new System.Drawing.Point(128, 56);
			this.UninstallationList.Name = "UninstallationList";
			this.UninstallationList.Size = new System.Drawing.Size(248, 43);
			this.UninstallationList.TabIndex = 20;
			this.uninstall.Location = new System.Drawing.Point(264, 208);
			this.uninstall.Name = "uninstall";
			this.uninstall.Size = new System.Drawing.Size(75, 23);
			this.uninstall.TabIndex = 19;
			this.uninstall.Text = "Uninstall";
			this.uninstall.Click += new EventHandler(this.UninstallClick);
			this.previousuUninstallation.Location = new System.Drawing.Point(184, 208);
			this.previousuUninstallation.Name = "previousuUninstallation";
			this.previousuUninstallation.Size = new System.Drawing.Size(75, 23);
			this.previousuUninstallation.TabIndex = 18;
			this.previousuUninstallation.Text = "< Previous";
			this.previousuUninstallation.Click += new EventHandler(this.PreviousuUninstallationClick);
			this.nextuUninstallation.Enabled = false;
			this.nextuUninstallation.Location = new System.Drawing.Point(344, 208);
			this.nextuUninstallation.Name = "nextuUninstallation";
			this.nextuUninstallation.Size = new System.Drawing.Size(75, 23);
			this.nextuUninstallation.TabIndex = 17;
			this.nextuUninstallation.Text = "Next >";
			this.nextuUninstallation.Click += new EventHandler(this.NextuUninstallationClick);
			this.canceluUninstallation.Location = new System.Drawing.Point(424, 208);
			this.canceluUninstallation.Name = "canceluUninstallation";
			this.canceluUninstallation.Size = new System.Drawing.Size(75, 23);
			this.canceluUninstallation.TabIndex = 16;
			this.canceluUninstallation.Text = "Cancel";
			this.canceluUninstallation.Click += new EventHandler(this.CancelClick);
            this.railSimPictureBox.Image = Resources.RailSim_Logo;
			this.railSimPictureBox.Location = new System.Drawing.Point(0, 0);
			this.railSimPictureBox.Name = "railSimPictureBox";
			this.railSimPictureBox.Size = new System.Drawing.Size(511, 120);
			this.railSimPictureBox.TabIndex = 7;
			this.railSimPictureBox.TabStop = false;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(506, 359);
			this.Controls.Add(this.UninstallBrowsePackagesPanel);
			this.Controls.Add(this.UninstallChooseDirectoryPanel);
			this.Controls.Add(this.SuccesfullInstallPanel);
			this.Controls.Add(this.InstallationPanel);
			this.Controls.Add(this.InstallChooseDirectoryPanel);
			this.Controls.Add(this.railSimPictureBox);
			this.Controls.Add(this.IntroductionPanel);
			this.Controls.Add(this.InstallChoosePackagePanel);
			this.Controls.Add(this.UninstallationPanel);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
			this.Name = "Form1";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "RailSim Package Manager";
			this.Load += new EventHandler(this.Form1_Load);
			this.IntroductionPanel.ResumeLayout(false);
			this.InstallChoosePackagePanel.ResumeLayout(false);
			this.InstallChoosePackagePanel.PerformLayout();
			this.InstallChooseDirectoryPanel.ResumeLayout(false);
			this.InstallChooseDirectoryPanel.PerformLayout();
			this.InstallationPanel.ResumeLayout(false);
			this.SuccesfullInstallPanel.ResumeLayout(false);
			this.UninstallChooseDirectoryPanel.ResumeLayout(false);
			this.UninstallChooseDirectoryPanel.PerformLayout();
			this.UninstallBrowsePackagesPanel.ResumeLayout(false);
			this.UninstallationPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.railSimPictureBox)).EndInit();
			this.ResumeLayout(false);
		}

        #region Program Entry and Setup

        /// <summary>
        /// Enum of Fatal Error Codes returned by the program
        /// </summary>
        private enum eFatalErrorCodes
        {
            /// <summary>
            /// The members take the values 0 to 7 in the order listed, and those numbers become the
            /// process exit codes, so inserting or reordering members changes what a calling script
            /// receives.
            /// </summary>
            SUCCESS,                // Successful Install/Uninstall
            FATAL_INVALID_UNKNOWN,  // Invalid RPK / Unknown error
            FATAL_NO_RAILSIM,       // No RailSim Folder Installed
            FATAL_INVALID_ROUTES,   // /Content/Routes.xml is corrupt
            FATAL_INVALID_RPK,      // Corrupted RPK
            FATAL_INVALID_ROUTE,    // Corrupted Route.xml inside RPK
            FATAL_INVALID_ARGS,     // Invalid Command-Line Arguments
            FATAL_NO_PERMISSION,    // Cannot write to Content/Routes.xml
        };

        /// <summary>
        /// Main method.  Called when application is started
        /// </summary>
        /// <param name="args">Input Arguments</param>
		[STAThread]
		private static void Main(string[] args)
		{
            // Read in Arguments and look for RPK files and/or parameters
            String[] rpks = new String[0];
            // This local flag is handed to the constructor, which copies it into the field of the
            // same name.
            bool noButtons = false;
            for (int i = 0; i < args.Length; i++)
            {
                // An argument counts as a package only if the file exists and ends in lower-case
                // .rpk, e.g. C:\p\Route.rpk. Route.RPK or a missing file falls through to the flag
                // checks, and if it matches none of them it is ignored as long as some other
                // package was found.
                if (File.Exists(args[i]) && (args[i].Length > 4) && (args[i].Substring(args[i].Length - 4, 4) == ".rpk"))
                {
                    // Valid RPK file - add to array
                    rpks = addElement(rpks, args[i]);
                }
                else if (args[i] == "-Silent")
                {
                    // Silent Mode - don't display UI
                    sIsSilentMode = true;
                }
                else if (args[i] == "-NoButtons")
                {
                    // Begin install immediately and remove the UI/buttons, closing the form at the end
                    noButtons = true;
                }
            }

            // If we found any RPKS, initialise the form and begin install
            if (rpks.Length > 0)
            {
                // The silent path never calls Application.Run, so Form1_Load never fires. The form
                // exists only so that installPackage can use its controls and fields.
                if (sIsSilentMode)
                {
                    // If we are doing a silent install, short-circuit the Form UI
                    Form1 form = new Form1(rpks, true);
                    // Here the folder comes only from the registry, because a manual choice needs
                    // the UI.
                    String installDir = Form1.getRailSim();
                    // An empty string from the registry lookup is treated like a missing folder.
                    if (installDir != "")
                    {
                        if (Directory.Exists(installDir))
                        {
                            // RailSim has been found
                            foreach (String rpk in rpks)
                            {
                                // Packages are installed in the order given. A fatal check inside
                                // installPackage or its helpers ends the process through
                                // Environment.Exit, so later packages are not reached.
                                form.installPackage(new FileInfo(rpk), installDir);
                            }
                        }
                        else
                        {
                            // Didn't find the directory - error
                            Console.WriteLine("FATAL_NO_RAILSIM");
                            // A registry path that does not exist on disk ends the run with code 2
                            // before any package is touched.
                            Environment.Exit((int)eFatalErrorCodes.FATAL_NO_RAILSIM);
                        }
                    }
                    else
                    {
                        Console.WriteLine("FATAL_NO_RAILSIM");
                        Environment.Exit((int)eFatalErrorCodes.FATAL_NO_RAILSIM);
                    }
                }
                else
                {
                    // Standard install - begin the form and install the packages when requested
                    Application.Run(new Form1(rpks, noButtons));
                }
            }
            else
            {
                // No valid RPKS were sent
                if (args.Length == 0)
                {
                    // No arguments sent - run as uninstaller
                    Application.Run(new Form1(args, false));
                }
                else if ((args.Length == 1) && (args[0] == "-Uninstall"))
                {
                    // Uninstall explicitly requested - run as uninstaller
                    Application.Run(new Form1(args, false));
                }
                else
                {
                    // Invalid commandline arguments sent - return an error code
                    Console.WriteLine("FATAL_INVALID_ARGS");
                    // Setting ExitCode instead of calling Exit lets Main return normally, and the
                    // process then ends with code 6. This branch is also taken when -Silent or
                    // -NoButtons is given without a valid package.
                    Environment.ExitCode = (int)eFatalErrorCodes.FATAL_INVALID_ARGS;
                    Console.WriteLine("Invalid Arguments");
                }
            }
		}
		
        /// <summary>
        /// Method called when Form Loads.  Sets up environment prior to user interaction
        /// </summary>
        /// <param name="sender">Not used</param>
        /// <param name="e">Not used</param>
		private void Form1_Load(Object sender, EventArgs e)
		{
            // Pinning MaximumSize and MinimumSize to the current size, together with the
            // FixedSingle border, keeps the window at its designed size.
            this.MaximizeBox = false;
            this.MaximumSize = this.Size;
            this.MinimumSize = this.Size;

            // Set Button TabIndexes
            this.nextIntro.TabIndex = 0;
            // Tab order is numbered across all panels at once. The Tab key skips controls on
            // hidden or disabled panels, so only the order within the visible page matters.
            // uninstall is numbered twice below and keeps the later value, 31.
            this.nextCancel.TabIndex = 1;
            this.rbInstall.TabIndex = 2;
            this.rbUninstall.TabIndex = 3;
            this.previousIChoosePackage.TabIndex = 4;
            this.nextIChoosePackage.TabIndex = 5;
            this.cancelIChoosePackage.TabIndex = 6;
            this.sourceLabelChooseFile.TabIndex = 7;
            this.icfPackageSelect.TabIndex = 8;
            this.previousIChooseDirectory.TabIndex = 9;
            this.nextIChooseDirectory.TabIndex = 10;
            this.cancelIChooseDirectory.TabIndex = 11;
            this.installDirectoryLabelInstall.TabIndex = 12;
            this.icfRailSimDirectorySelect.TabIndex = 13;
            this.icfAutomaticSearch.TabIndex = 14;
            this.previousiInstallation.TabIndex = 15;
            this.install.TabIndex = 16;
            this.nextiInstallation.TabIndex = 17;
            this.cancelInstallation.TabIndex = 18;
            this.uninstall.TabIndex = 19;
            this.previousUChooseDirectory.TabIndex = 20;
            this.nextUChooseDirectory.TabIndex = 21;
            this.cancelUChooseDirectory.TabIndex = 22;
            this.uninstallDirectoryLabelInstall.TabIndex = 23;
            this.ucfRailSimDirectorySelect.TabIndex = 24;
            this.ucfAutomaticSearch.TabIndex = 25;
            this.previousUBrowsePackages.TabIndex = 26;
            this.nextUBrowsePackages.TabIndex = 27;
            this.cancelUBrowsePackages.TabIndex = 28;
            this.uninstallPackagesListBox.TabIndex = 29;
            this.previousuUninstallation.TabIndex = 30;
            this.uninstall.TabIndex = 31;
            this.nextuUninstallation.TabIndex = 32;
            this.canceluUninstallation.TabIndex = 33;
            this.UninstallationList.TabIndex = 34;
            this.button1.TabIndex = 35;
            this.button3.TabIndex = 36;
            // These Enter-key handlers are attached here rather than in InitializeComponent. Each
            // one runs its page's Next handler only when that button is enabled.
            this.sourceLabelChooseFile.KeyPress += new KeyPressEventHandler(chooseIPackageEnter);
            this.installDirectoryLabelInstall.KeyPress += new KeyPressEventHandler(chooseIDirectoryEnter);
            this.uninstallDirectoryLabelInstall.KeyPress += new KeyPressEventHandler(chooseUDirectoryEnter);

            // The constructor sets hasArguments and uninstallMode, and never sets both.
            if (this.hasArguments)
            {
                // If command-line arguments are loaded in - do not open this form in the way that it was originally designed
                // We need a silent install ready for the uninstaller
                if (this.noButtons)
                {
                    // If we want it to close as soon as the silent install is complete remove the buttons
                    this.install.Enabled = false;
                    // The buttons are hidden as well as disabled because InstallClick re-enables
                    // nextiInstallation and cancelInstallation when it finishes. It changes only
                    // Enabled, so the buttons stay out of sight.
                    this.install.Visible = false;
                    this.nextiInstallation.Enabled = false;
                    this.nextiInstallation.Visible = false;
                    this.cancelInstallation.Enabled = true;
                    this.cancelInstallation.Visible = false;
                }
                // Hide the Introduction Panel
                this.IntroductionPanel.Enabled = false;
                this.IntroductionPanel.Visible = false;
                // Disable the previous RailSim Package Choose Button
                this.previousiInstallation.Enabled = false;
                this.previousiInstallation.Visible = false;
                // Disable the success button
                this.button1.Enabled = false;
                this.button1.Visible = false;

                // Find the RailSim installation
                this.findRailSim();
                // Enter all the information about the file (as previous user selects)
                this.sourceLabelChooseFile.Text = this.inputArgs[0];
                this.installDirectoryLabelInstall.Text = this.installDirectoryLabelInstall.Text;
                // Only the first package's name is shown on the confirmation page, even when
                // several were passed; InstallClick still installs all of them. processAmpersands
                // doubles & so that the label prints it literally.
                this.confirmInstallationFile.Text = this.processAmpersands(this.getFileName(this.sourceLabelChooseFile.Text));
                // installDirectoryLabelInstall already holds the registry path written by
                // findRailSim. Its TextChanged handler has already checked that path and set the
                // Next buttons.
                this.confirmInstallationDirectory.Text = this.processAmpersands(this.installDirectoryLabelInstall.Text);
                // Move to the installation panel
                this.InstallationPanel.Visible = true;
                this.InstallationPanel.Enabled = true;
                // Do the Installation
                InstallClick(new Object(), new EventArgs());
                // Install has finished - if we want it to be a silent install - exit now
                if (this.noButtons)
                {
                    // This is reached only after InstallClick returns, because the install runs
                    // synchronously on this thread.
                    Application.Exit();
                }
            } else if (uninstallMode)
            {

                // Hide the Introduction Panel
                this.IntroductionPanel.Enabled = false;
                this.IntroductionPanel.Visible = false;
                // Disable the previous RailSim Package Choose Button
                this.previousUBrowsePackages.Enabled = false;
                this.previousUBrowsePackages.Visible = false;
                // Disable the success button
                this.button1.Enabled = false;
                this.button1.Visible = false;

                // Find the RailSim installation & Packages
                this.findRailSim();
                // findPackages reads uninstallDirectoryLabelInstall, which findRailSim has just
                // filled, so these two calls must stay in this order.
                this.findPackages();
                // Enter all the information about the file (as previous user selects)
                this.installDirectoryLabelInstall.Text = this.installDirectoryLabelInstall.Text;
                // Move to the installation panel
                this.UninstallBrowsePackagesPanel.Visible = true;
                this.UninstallBrowsePackagesPanel.Enabled = true;
                // Next stays disabled until uninstallPackageListChecked sees at least one item
                // checked.
                this.nextUBrowsePackages.Enabled = false;
                this.uninstallPackagesListBox.Focus();

            } else
            {
                // Focus on Start Button
                this.nextIntro.Focus();

            }
		}
		
        #endregion

        #region Arguments Processing

		/// <summary>
		/// Returns the last backslash-separated segment, e.g. C:\Pk\Route1.rpk gives Route1.rpk. An
		/// empty path gives an empty string. A path that ends in a backslash gives its last folder
		/// name, because breakDownPath drops the empty tail.
		/// </summary>
		private string getFileName(string line)
		{
			string[] parts = this.breakDownPath(line);
			string result;
			if (parts.Length > 0)
			{
				result = parts[parts.Length - 1];
			}
			else
			{
				result = "";
			}
			return result;
		}
		
        #endregion

        #region Form Control Methods

        /// <summary>
        /// Used for Quit button to stop execution
        /// </summary>
        /// <param name="sender">Not used</param>
        /// <param name="e">Not used</param>
		private void CancelClick(object sender, EventArgs e)
		{
			// Serves the Cancel button on every page and the Finish button. Application.Exit
			// closes the form, which ends Application.Run in Main.
			Console.WriteLine("cancel button clicked - exiting");
			Application.Exit();
		}
		
		/// <summary>
		/// Leaves the introduction page for the first install page or the first uninstall page,
		/// depending on which radio button is checked.
		/// </summary>
		private void NextIntroClick(object sender, EventArgs e)
		{
			if (this.rbInstall.Checked)
			{
				Console.WriteLine("Install selected");
				this.IntroductionPanel.Enabled = false;
				this.IntroductionPanel.Visible = false;
				// A leftover warning means the earlier package choice was rejected, so the path is
				// cleared. Clearing it raises installPackageTextChanged, which writes the "Please
				// select a file" prompt; the next line blanks that prompt again.
				if (this.notRPKWarning.Text != "")
				{
                    this.sourceLabelChooseFile.Text = "";
					this.notRPKWarning.Text = "";
					Console.WriteLine();
					Console.WriteLine("!");
					Console.WriteLine();
				}
				this.InstallChoosePackagePanel.Visible = true;
				this.InstallChoosePackagePanel.Enabled = true;
                // Focus goes to Next when a valid package was already chosen, and to the path box
                // otherwise.
                if (nextIChoosePackage.Enabled)
                {
                    nextIChoosePackage.Focus();
                }
                else
                {
                    sourceLabelChooseFile.Focus();
                }
			}
			else if (this.rbUninstall.Checked)
			{
				Console.WriteLine("Uninstall selected");
				// DoEvents lets pending paint and input messages run before the registry lookup
				// and the folder check below.
				Application.DoEvents();
				// The folder box is reset only when none of the four comparisons match, that is,
				// when the labels show neither the initial prompt from initialTextText nor the
				// success text from validDirectoryText. For example, after autoSearchFailureText
				// all four differ and the reset runs. These literals must match those methods word
				// for word.
				if ((this.informationLabeluChooseDirectory.Text != "Please Select your RailSim install directory below") && (this.informationLabeluChooseDirectory2.Text != "Or altenatvely try using the Automatic Search function") && (this.informationLabeluChooseDirectory.Text != "RailSim was found in the location below") && (this.informationLabeluChooseDirectory2.Text != "Please make sure that this is your correct RailSim install location"))
				{
					this.uninstallDirectoryLabelInstall.Text = "";
					this.initialTextText();
				}
				this.IntroductionPanel.Enabled = false;
				this.IntroductionPanel.Visible = false;
				// findRailSim writes the registry path into both folder boxes, which checks them
				// again through TextChanged and sets both Next buttons.
				this.findRailSim();
				this.UninstallChooseDirectoryPanel.Visible = true;
				this.UninstallChooseDirectoryPanel.Enabled = true;
                if (nextUChooseDirectory.Enabled)
                {
                    nextUChooseDirectory.Focus();
                }
                else
                {
                    uninstallDirectoryLabelInstall.Focus();
                }
			}
		}
		
		/// <summary>
		/// Moving focus to Next after a radio button is chosen lets Enter or Space continue at
		/// once.
		/// </summary>
		private void radioClick(object sender, EventArgs e)
		{
            this.nextIntro.Focus();
		}
		
		private void previousIChoosePackageClick(object sender, EventArgs e)
		{
			this.InstallChoosePackagePanel.Enabled = false;
			this.InstallChoosePackagePanel.Visible = false;
			this.IntroductionPanel.Visible = true;
			this.IntroductionPanel.Enabled = true;
            this.nextIntro.Focus();
		}
		
		/// <summary>
		/// Lets the user pick a package and checks it in two stages. Changing the text runs
		/// installPackageTextChanged; after that, this method checks the .rpk ending and opens the
		/// archive with ValidRouteXML.
		/// </summary>
		private void icfPackageSelectClick(object sender, EventArgs e)
		{
			Console.WriteLine("File Browser Opened");
			this.icfOpenFileBrowser.InitialDirectory = "C:\\";
			this.icfOpenFileBrowser.Title = "Select a File";
			this.icfOpenFileBrowser.FileName = "";
			this.icfOpenFileBrowser.Filter = "RailSim Package (*.rpk)|*.rpk";
			this.icfOpenFileBrowser.FilterIndex = 1;
			if (this.icfOpenFileBrowser.ShowDialog() != DialogResult.Cancel)
			{
				string fileName = this.icfOpenFileBrowser.FileName;
				// Setting Text raises installPackageTextChanged first, so the stricter checks
				// below can overwrite what that handler set.
				this.sourceLabelChooseFile.Text = fileName;
				// Compares the last four characters case-sensitively, so Route1.RPK fails here
				// even though the file dialog's filter showed it.
				string fileType = fileName.Substring(fileName.Length - 4, 4);
				Console.Write("FileType = ");
				Console.WriteLine(fileType);
				Console.Write("FileType Test = ");
				if (fileType == ".rpk")
				{
					this.nextIChoosePackage.Enabled = true;
					FileInfo fileInfo = new FileInfo(fileName);
					// ValidRouteXML reads the archive's Content\Routes\Route.xml fragment and
					// checks it against the routes schema. An archive without that entry counts as
					// valid.
					if (!ValidRouteXML(fileInfo))
					{
						this.notRPKWarning.Text = "RPK Contains Corrupt Data";
						this.notRPKWarning.ForeColor = Color.Red;
						this.nextIChoosePackage.Enabled = false;
						if (Form1.sIsSilentMode)
						{
							// If Silent Mode is activated - return as failure code
							Console.WriteLine("FATAL_INVALID_ROUTE");
							Environment.Exit((int)eFatalErrorCodes.FATAL_INVALID_ROUTE);
						}
					}
					else
					{
						// Shows only the file name. NextIChooseDirectoryClick later replaces it
						// with the name with its ampersands doubled.
						this.confirmInstallationFile.Text = fileInfo.Name;
						this.notRPKWarning.Text = "";
					}
				}
				else
				{
					this.nextIChoosePackage.Enabled = false;
					this.notRPKWarning.ForeColor = Color.Red;
					this.notRPKWarning.Text = "File must be a (*.rpk) file. Please select a different file";
				}
			}
			else if (this.sourceLabelChooseFile.Text == "")
			{
				// Reached when the dialog was cancelled and no path had been entered before. A
				// cancel while a path is already present keeps that path and its state.
				this.nextIChoosePackage.Enabled = false;
				this.notRPKWarning.ForeColor = Color.Red;
				this.notRPKWarning.Text = "Please select a file";
			}
			if (this.nextIChoosePackage.Enabled)
			{
				this.nextIChoosePackage.Focus();
			}
			else
			{
                sourceLabelChooseFile.Focus();
			}
		}
		
		/// <summary>
		/// Checks the typed path again on every keystroke. The file must exist and its last three
		/// characters must be rpk, so C:\p\a.rpk passes and C:\p\a.zip fails. The archive itself is
		/// not opened here.
		/// </summary>
		private void installPackageTextChanged(object sender, EventArgs e)
		{
			string text = this.sourceLabelChooseFile.Text;
			// The length is checked before Substring runs, so a one- or two-character entry cannot
			// make Substring throw.
			if (File.Exists(this.sourceLabelChooseFile.Text) && (text.Length >= 3) && (text.Substring(text.Length - 3, 3) == "rpk"))
			{
				this.nextIChoosePackage.Enabled = true;
				FileInfo fileInfo = new FileInfo(text);
				this.confirmInstallationFile.Text = fileInfo.Name;
				this.notRPKWarning.Text = "";
			}
			else
			{
				this.nextIChoosePackage.Enabled = false;
				this.notRPKWarning.ForeColor = Color.Red;
				// The messages are chosen in order of precedence: empty text first, then a missing
				// file, then a wrong ending.
				if (this.sourceLabelChooseFile.Text == "")
				{
					this.notRPKWarning.Text = "Please select a file";
				}
				else if (!File.Exists(this.sourceLabelChooseFile.Text))
				{
					this.notRPKWarning.Text = "File does not exist";
				}
				else
				{
					this.notRPKWarning.Text = "File must be a (*.rpk) file. Please select a different file";
				}
			}
		}
		
		/// <summary>
		/// Moves from the package choice to the folder page and looks up the game folder in the
		/// registry each time.
		/// </summary>
		private void NextIChoosePackageClick(object sender, EventArgs e)
		{
			Console.WriteLine("Install selected");
			Application.DoEvents();
			// Same reset rule as in NextIntroClick, applied to the install page's labels. For
			// example, after notRailSimDirectoryText none of the four literals match, so the box
			// and messages go back to the initial prompt.
			if ((this.informationLabeliChooseDirectory.Text != "Please Select your RailSim install directory below") && (this.informationLabeliChooseDirectory2.Text != "Or altenatvely try using the Automatic Search function") && (this.informationLabeliChooseDirectory.Text != "RailSim was found in the location below") && (this.informationLabeliChooseDirectory2.Text != "Please make sure that this is the RailSim install location where the route to be packaged was created"))
			{
				this.installDirectoryLabelInstall.Text = "";
				this.initialTextText();
			}
			this.InstallChoosePackagePanel.Enabled = false;
			this.InstallChoosePackagePanel.Visible = false;
			this.findRailSim();
			this.InstallChooseDirectoryPanel.Visible = true;
			this.InstallChooseDirectoryPanel.Enabled = true;
            if (nextIChooseDirectory.Enabled)
            {
                nextIChooseDirectory.Focus();
            }
            else
            {
                installDirectoryLabelInstall.Focus();
            }
		}
		
		private void PreviousIChooseDirectoryClick(object sender, EventArgs e)
		{
			this.InstallChooseDirectoryPanel.Enabled = false;
			this.InstallChooseDirectoryPanel.Visible = false;
			// The two folder boxes already mirror each other, so this copy usually changes nothing
			// and raises no TextChanged.
			this.uninstallDirectoryLabelInstall.Text = this.installDirectoryLabelInstall.Text;
			this.InstallChoosePackagePanel.Visible = true;
			this.InstallChoosePackagePanel.Enabled = true;
            if (nextUChooseDirectory.Enabled)
            {
                nextUChooseDirectory.Focus();
            }
            else
            {
                uninstallDirectoryLabelInstall.Focus();
            }
		}
		
		/// <summary>
		/// The Automatic Search buttons run the registry lookup again rather than scanning the
		/// disk.
		/// </summary>
		private void setupInstallChooseDirectoryClick(object sender, EventArgs e)
		{
			this.findRailSim();
		}

        /// <summary>
        /// Shared by both folder pages. The registry path is written into both text boxes, and
        /// those writes raise TextChanged, so the full check in manualDirectoryChoice runs and sets
        /// the Next buttons and messages. On failure the boxes keep their text and only the
        /// messages change.
        /// </summary>
        private void findRailSim()
        {
            // Find the Installed RailSim Directory
            string installDir = Form1.getRailSim();

            if (installDir == "")
            {
                // Falure, Error Text is shown instead
                autoSearchFailureText();
            }
            else
            {
                // Pop Location into Text Boxes
                this.installDirectoryLabelInstall.Text = installDir;
                // Writing the second box usually changes nothing, because the first box's
                // TextChanged handler has already copied the same value across.
                this.uninstallDirectoryLabelInstall.Text = installDir;
            }
        }
	
		private void icfRailSimDirectorySelectClick(object sender, EventArgs e)
		{
			Console.WriteLine("Directory Browser Opened");
			// A cancelled dialog leaves the box and its earlier check result untouched.
			if (this.iRailSimDirectoryBrowser.ShowDialog() != DialogResult.Cancel)
			{
				string selectedPath = this.iRailSimDirectoryBrowser.SelectedPath;
				DirectoryInfo dir = new DirectoryInfo(selectedPath);
				// The folder is checked directly with errors set to true. manualDirectoryChoice
				// then writes the path into the box, whose TextChanged handler runs the check
				// again.
				this.manualDirectoryChoice(dir, true);
			}
			Console.WriteLine("Directory Browser Closed");
            if (this.nextIChooseDirectory.Enabled)
            {
                nextIChooseDirectory.Focus();
            }
            else
            {
                installDirectoryLabelInstall.Focus();
            }
		}
		
		/// <summary>
		/// Prepares the confirmation page. It blocks the install when a log with the same base name
		/// already exists in the uninstall-info folder.
		/// </summary>
		private void NextIChooseDirectoryClick(object sender, EventArgs e)
		{
			this.InstallChooseDirectoryPanel.Enabled = false;
			this.InstallChooseDirectoryPanel.Visible = false;
			// The package name comes from the path box, not from the dialog, so a typed path is
			// handled the same way as a browsed one.
			this.confirmInstallationFile.Text = this.processAmpersands(this.getFileName(this.sourceLabelChooseFile.Text));
			this.confirmInstallationDirectory.Text = this.processAmpersands(this.installDirectoryLabelInstall.Text);
			this.uninstallDirectoryLabelInstall.Text = this.installDirectoryLabelInstall.Text;
			Console.WriteLine();
			Console.WriteLine("Checking if package is already installed");
			Console.WriteLine(this.installDirectoryLabelInstall.Text + PACKAGE_UNINSTALL_INFORMATION_FOLDER_EXTENSION);
			Console.WriteLine();
			bool alreadyInstalled = false;
			// No info folder means nothing was ever installed here, so the duplicate check is
			// skipped.
			if (Directory.Exists(this.installDirectoryLabelInstall.Text + PACKAGE_UNINSTALL_INFORMATION_FOLDER_EXTENSION))
			{
				DirectoryInfo directoryInfo = new DirectoryInfo(this.installDirectoryLabelInstall.Text + PACKAGE_UNINSTALL_INFORMATION_FOLDER_EXTENSION);
				FileInfo[] files = directoryInfo.GetFiles();
				Console.WriteLine(files.Length);
				// The label's text has doubled ampersands, so the name is taken from the path box.
				string packageName = this.getFileName(this.sourceLabelChooseFile.Text);
				for (int i = 0; i < files.Length; i++)
				{
					Console.WriteLine(files[i].Name.Substring(0, files[i].Name.Length - 4));
					Console.WriteLine(packageName.Substring(0, packageName.Length - 4));
					Console.WriteLine(files[i].Name.Substring(0, files[i].Name.Length - 4).CompareTo(packageName.Substring(0, packageName.Length - 4)));
					// Strips the last four characters from both names and compares the rest, e.g.
					// log Route1.inf and package Route1.rpk both give Route1, which marks the
					// package as installed. Every log is compared, and one match is enough.
					if (files[i].Name.Substring(0, files[i].Name.Length - 4).CompareTo(packageName.Substring(0, packageName.Length - 4)) == 0)
					{
						alreadyInstalled = true;
					}
				}
			}
			if (alreadyInstalled)
			{
				this.CurrentInstallingFile.ForeColor = Color.Red;
				this.CurrentInstallingFile.Text = "THIS PACKAGE IS ALREADY INSTALLED. PLEASE UNINSTALL IT FIRST";
				// Only the Install button is disabled. Previous stays available so the user can
				// choose another package or folder.
				this.install.Enabled = false;
			}
			else
			{
				this.CurrentInstallingFile.ForeColor = Color.Black;
				this.CurrentInstallingFile.Text = "";
				this.install.Enabled = true;
                this.install.Focus();
			}
			this.InstallationPanel.Visible = true;
			this.InstallationPanel.Enabled = true;
		}
		
		/// <summary>
		/// Doubles each ampersand so that a Label, which reads &amp; as a mnemonic marker, prints
		/// it literally; e.g. A&amp;B.rpk becomes A&amp;&amp;B.rpk.
		/// </summary>
		private string processAmpersands(string line)
		{
			string text = "";
			for (int i = 0; i < line.Length; i++)
			{
				text += line[i];
				if (line[i] == '&')
				{
					text += '&';
				}
			}
			return text;
		}
		
		private void PreviousiInstallationClick(object sender, EventArgs e)
		{
			this.InstallationPanel.Enabled = false;
			this.InstallationPanel.Visible = false;
			this.InstallChooseDirectoryPanel.Visible = true;
			this.InstallChooseDirectoryPanel.Enabled = true;
            if (nextIChooseDirectory.Enabled)
            {
                nextIChooseDirectory.Focus();
            }
            else
            {
                installDirectoryLabelInstall.Focus();
            }
		}
		
		/// <summary>
		/// Runs the installs synchronously on the UI thread. The buttons are disabled and repainted
		/// first, because the screen is refreshed only by the Update and DoEvents calls made during
		/// the work.
		/// </summary>
		private void InstallClick(object sender, EventArgs e)
		{
			this.install.Enabled = false;
			this.previousiInstallation.Enabled = false;
			this.cancelInstallation.Enabled = false;
			this.previousiInstallation.Update();
			this.CurrentInstallingFile.ForeColor = Color.Black;
			this.install.Update();
            // When the form was started with packages, every path from the command line is
            // installed into the same folder. Otherwise only the path in the package box is
            // installed.
            if (hasArguments && inputArgs.Length > 0)
            {
                for (int i = 0; i < inputArgs.Length; i++)
                {
                    this.installPackage(new FileInfo(inputArgs[i]), this.installDirectoryLabelInstall.Text);         
                }
            } else
            {
			    this.installPackage(new FileInfo(this.sourceLabelChooseFile.Text), this.installDirectoryLabelInstall.Text);
            }
			// Next and Cancel come back even when an install step reported a problem in
			// finishedInfo2, so the result page decides what to show.
			this.nextiInstallation.Enabled = true;
			this.cancelInstallation.Enabled = true;
			this.nextiInstallation.Focus();
		}
		
		private void NextiInstallationClick(object sender, EventArgs e)
		{
			this.InstallationPanel.Enabled = false;
			this.InstallationPanel.Visible = false;

			// installPackage normally fills finishedInfo2 with the success line, and a missing
			// serz.exe puts red text there. The package name is shown only when finishedInfo2 is
			// empty.
			if(finishedInfo2.Text == "")
			{
				finishedInfo2.ForeColor = Color.Black;
				finishedInfo2.Text = confirmInstallationFile.Text;
			}

			this.SuccesfullInstallPanel.Visible = true;
			this.SuccesfullInstallPanel.Enabled = true;
			this.button3.Focus();
		}
		
		private void returnToStartClick(object sender, EventArgs e)
		{
			this.SuccesfullInstallPanel.Enabled = false;
			this.SuccesfullInstallPanel.Visible = false;
			// Clears the previous run's state before showing the introduction page, so a second
			// install or uninstall starts fresh. The folder boxes keep their values.
			this.resetToInitialPanelStatus();
			this.IntroductionPanel.Visible = true;
			this.IntroductionPanel.Enabled = true;
            this.nextIntro.Focus();
		}
		
		private void resetToInitialPanelStatus()
		{
			this.rbInstall.Checked = true;
			this.rbUninstall.Checked = false;
			this.sourceLabelChooseFile.Text = "";
			this.nextIChoosePackage.Enabled = false;
			this.notRPKWarning.Text = "";
			// String.CompareTo returns 1 for ordinary non-empty text compared with the empty
			// string, so Next stays enabled when a folder is already entered.
			if (this.installDirectoryLabelInstall.Text.CompareTo("") == 1)
			{
				this.nextIChooseDirectory.Enabled = true;
			}
			else
			{
				this.nextIChooseDirectory.Enabled = false;
			}
			this.CurrentInstallingFile.Text = "";
			this.CurrentInstallingFile.ForeColor = Color.Black;
			this.installationProgressBar.Value = 0;
			this.previousiInstallation.Enabled = true;
			this.install.Enabled = true;
			this.nextiInstallation.Enabled = false;
			this.uninstallPackagesListBox.Items.Clear();
			this.noPackagesInstalledWarning.Text = "";
			this.uninstallPackagesListBox.Enabled = true;
			this.nextUBrowsePackages.Enabled = true;
			this.previousuUninstallation.Enabled = true;
			this.uninstall.Enabled = true;
			this.nextuUninstallation.Enabled = false;
			this.CurrentUninstallingFile.Text = "";
			this.UninstallationList.Items.Clear();
			this.UninstallationList.Enabled = true;
			this.uninstallProgressBar.Value = 0;
			this.uninstallInfoLabel.Text = "Press Uninstall to remove them from your computer";
			this.finishedInfo1.Text = "";
			this.finishedInfo2.Text = "";
			this.finishedInfo2.ForeColor = Color.Black;
		}
		
		/// <summary>
		/// Puts the install folder page into a busy state and is paired with endingInstallSearch.
		/// The Update calls repaint at once because the caller keeps working on the UI thread.
		/// </summary>
		private void startingInstallSearch()
		{
			this.installDirectorySearchBar.Visible = true;
			this.installDirectorySearchBar.Enabled = true;
			// Clearing the box raises TextChanged, which takes the empty-path branch and disables
			// Next before the box is locked.
			this.installDirectoryLabelInstall.Text = "";
			this.installDirectoryLabelInstall.Update();
			this.installDirectoryLabelInstall.Enabled = false;
			this.installDirectoryLabelInstall.Update();
			this.informationLabeliChooseDirectory.Visible = false;
			this.informationLabeliChooseDirectory2.Visible = false;
			this.automaticSearchLabeliChooseDirectory.Visible = false;
			this.icfRailSimDirectorySelect.Enabled = false;
			this.nextIChooseDirectory.Enabled = false;
			this.previousIChooseDirectory.Enabled = false;
			this.searchingLabeliChooseDirectory.Visible = true;
			this.searchingLabeliChooseDirectory.Update();
		}
		
		/// <summary>
		/// Undoes startingInstallSearch. Next is not re-enabled here, because that depends on
		/// whether a folder was found.
		/// </summary>
		private void endingInstallSearch()
		{
			this.installDirectorySearchBar.Value = 0;
			this.installDirectorySearchBar.Enabled = false;
			this.installDirectorySearchBar.Visible = false;
			this.installDirectoryLabelInstall.Enabled = true;
			this.installDirectoryLabelInstall.Update();
			this.searchingLabeliChooseDirectory.Visible = false;
			this.informationLabeliChooseDirectory.Visible = true;
			this.informationLabeliChooseDirectory2.Visible = true;
			this.automaticSearchLabeliChooseDirectory.Visible = true;
			this.icfRailSimDirectorySelect.Enabled = true;
			this.icfAutomaticSearch.Enabled = true;
			this.previousIChooseDirectory.Enabled = true;
			this.cancelIChooseDirectory.Enabled = true;
			this.icfAutomaticSearch.Text = "Automatic Search";
		}
		
		/// <summary>
		/// Mirror of startingInstallSearch for the uninstall page, so that both pages show the same
		/// search state.
		/// </summary>
		private void startingUninstallSearch()
		{
			this.uninstallDirectorySearchBar.Visible = true;
			this.uninstallDirectorySearchBar.Enabled = true;
			this.uninstallDirectoryLabelInstall.Text = "";
			this.uninstallDirectoryLabelInstall.Update();
			this.uninstallDirectoryLabelInstall.Enabled = false;
			this.uninstallDirectoryLabelInstall.Update();
			this.informationLabeluChooseDirectory.Visible = false;
			this.informationLabeluChooseDirectory2.Visible = false;
			this.automaticSearchLabeluChooseDirectory.Visible = false;
			this.ucfRailSimDirectorySelect.Enabled = false;
			this.nextUChooseDirectory.Enabled = false;
			this.previousUChooseDirectory.Enabled = false;
			this.searchingLabeluChooseDirectory.Visible = true;
			this.searchingLabeluChooseDirectory.Update();
		}
		
		private void endingUninstallSearch()
		{
			this.uninstallDirectorySearchBar.Value = 0;
			this.uninstallDirectorySearchBar.Enabled = false;
			this.uninstallDirectorySearchBar.Visible = false;
			this.uninstallDirectoryLabelInstall.Enabled = true;
			this.searchingLabeluChooseDirectory.Visible = false;
			this.informationLabeluChooseDirectory.Visible = true;
			this.informationLabeluChooseDirectory2.Visible = true;
			this.automaticSearchLabeluChooseDirectory.Visible = true;
			this.ucfRailSimDirectorySelect.Enabled = true;
			this.ucfAutomaticSearch.Enabled = true;
			this.previousUChooseDirectory.Enabled = true;
			this.cancelUChooseDirectory.Enabled = true;
			this.ucfAutomaticSearch.Text = "Automatic Search";
		}
		
		/// <summary>
		/// Scans drive C: for the game instead of asking the registry. Both pages go into the busy
		/// state and findRailSimFile walks the folders. The only hit, or the one chosen by
		/// getEarliestRailSimFile when there are several, fills both boxes.
		/// </summary>
		private void setupInstallChooseDirectory(bool install)
		{
			this.startingInstallSearch();
			this.startingUninstallSearch();
			Console.WriteLine("Trying to find RailSim directory");
			DirectoryInfo dir = new DirectoryInfo("c:\\");
			// A depth limit of 7 with a starting depth of 0 means C:\ and up to five folder levels
			// below it are listed.
			FileInfo[] railSimFiles = this.findRailSimFile(dir, 0, 7);
			if (railSimFiles.Length > 0)
			{
				FileInfo fileInfo = railSimFiles[0];
				if (railSimFiles.Length > 1)
				{
					fileInfo = this.getEarliestRailSimFile(railSimFiles);
				}
				this.nextIChooseDirectory.Enabled = true;
				// Setting the text raises chooseInstallDirectoryTextChanged, which checks the
				// found folder at this point.
				this.installDirectoryLabelInstall.Text = fileInfo.DirectoryName;
				this.confirmInstallationDirectory.Text = fileInfo.DirectoryName;
				this.validDirectoryText();
				this.nextUChooseDirectory.Enabled = true;
				this.uninstallDirectoryLabelInstall.Text = fileInfo.DirectoryName;
			}
			else
			{
				// Clearing both boxes runs their TextChanged handlers. The empty-path message they
				// write is then replaced by the search failure text.
				this.installDirectoryLabelInstall.Text = "";
				this.uninstallDirectoryLabelInstall.Text = "";
				this.autoSearchFailureText();
			}
			this.endingInstallSearch();
			this.endingUninstallSearch();
			Console.WriteLine("Finished trying to find RailSim directory");
		}
		
		/// <summary>
		/// Compares each later file's LastWriteTime with that of the first file only and keeps the
		/// last one that is older. For example, times 10:00, 09:00, 08:30 return the third file,
		/// while 10:00, 11:00 keep the first. The array must not be empty.
		/// </summary>
		private FileInfo getEarliestRailSimFile(FileInfo[] railSimFiles)
		{
			DateTime lastWriteTime = railSimFiles[0].LastWriteTime;
			FileInfo result = railSimFiles[0];
			for (int i = 1; i < railSimFiles.Length; i++)
			{
				if (railSimFiles[i].LastWriteTime.CompareTo(lastWriteTime) == -1)
				{
					Console.WriteLine("Success");
					result = railSimFiles[i];
				}
				else
				{
					Console.WriteLine("Failure");
				}
			}
			return result;
		}
		
		/// <summary>
		/// Depth-first walk that returns every RailSim.exe whose folder also has
		/// plugins\GameManager.rsp or Content\Routes.xml. An executable is added once for each of
		/// the two it finds, so one install can appear twice. A folder that cannot be listed is
		/// skipped along with its subtree.
		/// </summary>
		private FileInfo[] findRailSimFile(DirectoryInfo dir, int currentDepth, int depthLimit)
		{
			// DoEvents keeps the window responsive during the long scan, and it also lets other
			// handlers run in the middle of it.
			Application.DoEvents();
			FileInfo[] result;
			if (!this.allowAutoSearch)
			{
				result = new FileInfo[0];
			}
			else
			{
				FileInfo[] railSimFiles = new FileInfo[0];
				// The depth counts the folder being examined, so the first call with 0 treats the
				// starting folder as depth 1.
				currentDepth++;
				if (currentDepth != depthLimit)
				{
					try
					{
						FileInfo[] files = dir.GetFiles();
						for (int i = 0; i < files.Length; i++)
						{
							if (files[i].Name == "RailSim.exe")
							{
								DirectoryInfo[] directories = dir.GetDirectories();
								for (int j = 0; j < directories.Length; j++)
								{
									if (directories[j].Name == "plugins")
									{
										Console.WriteLine("plugins found - checking for GameManager.rsp");
										Console.WriteLine(directories[j].FullName);
										FileInfo[] pluginFiles = directories[j].GetFiles();
										for (int k = 0; k < pluginFiles.Length; k++)
										{
											if (pluginFiles[k].Name == "GameManager.rsp")
											{
												railSimFiles = this.addFile(railSimFiles, files[i]);
												Console.Write("GameManager.rsp found - adding file - ");
												Console.WriteLine(pluginFiles[k].FullName);
											}
										}
									}
									if (directories[j].Name == "Content")
									{
										Console.WriteLine("Content found - checking for Routes.xml");
										Console.WriteLine(directories[j].FullName);
										FileInfo[] contentFiles = directories[j].GetFiles();
										for (int l = 0; l < contentFiles.Length; l++)
										{
											if (contentFiles[l].Name == "Routes.xml")
											{
												railSimFiles = this.addFile(railSimFiles, files[i]);
												Console.Write("Routes.xml found - adding file - ");
												Console.WriteLine(contentFiles[l].FullName);
											}
										}
									}
								}
								Console.Write("FILE FOUND at - ");
								Console.WriteLine(files[i].FullName);
							}
							Application.DoEvents();
						}
						DirectoryInfo[] subDirectories = dir.GetDirectories();
						// Only top-level subfolders move the progress bars. Maximum is their
						// count, one step is taken before the loop, and one more is taken after
						// each subfolder.
						if (currentDepth == 1)
						{
							this.installDirectorySearchBar.Maximum = subDirectories.Length;
							this.installDirectorySearchBar.Step = 1;
							this.installDirectorySearchBar.PerformStep();
							this.uninstallDirectorySearchBar.Maximum = subDirectories.Length;
							this.uninstallDirectorySearchBar.Step = 1;
							this.uninstallDirectorySearchBar.PerformStep();
						}
						for (int m = 0; m < subDirectories.Length; m++)
						{
							// Results from each subtree are appended in the order in which the
							// folders are listed.
							railSimFiles = this.addFileList(railSimFiles, this.findRailSimFile(subDirectories[m], currentDepth, depthLimit));
							if (currentDepth == 1)
							{
								this.installDirectorySearchBar.PerformStep();
								this.uninstallDirectorySearchBar.PerformStep();
							}
						}
					}
					catch (UnauthorizedAccessException)
					{
						// The exception stops the listing of this folder, but results already
						// found in it are kept and returned.
						Console.WriteLine("UnauthorizedAccessException thrown");
                        if (sIsSilentMode)
                        {
                            Console.WriteLine("FATAL_NO_PERMISSION");
                            Environment.Exit((int)eFatalErrorCodes.FATAL_NO_PERMISSION);
                        }
					}
				}
				// allowAutoSearch is read again after the walk, so a false value at this point
				// discards everything that was found.
				result = (this.allowAutoSearch ? railSimFiles : new FileInfo[0]);
			}
			return result;
		}
		
		/// <summary>
		/// Returns a new array that holds the first list followed by the second; neither input is
		/// changed.
		/// </summary>
		private FileInfo[] addFileList(FileInfo[] railSimFileLocation, FileInfo[] additionalLocations)
		{
			FileInfo[] array = new FileInfo[railSimFileLocation.Length + additionalLocations.Length];
			for (int i = 0; i < railSimFileLocation.Length; i++)
			{
				array[i] = railSimFileLocation[i];
			}
			for (int j = 0; j < additionalLocations.Length; j++)
			{
				array[j + railSimFileLocation.Length] = additionalLocations[j];
			}
			return array;
		}
		
		/// <summary>
		/// Copies the array and appends one item, so each addition costs a full copy.
		/// </summary>
		private FileInfo[] addFile(FileInfo[] railSimFileLocation, FileInfo file)
		{
			FileInfo[] array = new FileInfo[railSimFileLocation.Length + 1];
			for (int i = 0; i < railSimFileLocation.Length; i++)
			{
				array[i] = railSimFileLocation[i];
			}
			array[array.Length - 1] = file;
			return array;
		}
		
		/// <summary>
		/// Decides whether a folder can be used and sets both pages' Next buttons and messages. It
		/// looks in the folder's direct subfolders for plugins\GameManager.rsp or
		/// Content\Routes.xml, checks that Routes.xml is not read-only, and checks Routes.xml
		/// against the routes schema. Failures are tested in that order and only the first one is
		/// shown. With errors false, the not-a-game-folder and missing-folder cases blank the boxes
		/// and messages instead of warning.
		/// </summary>
		private void manualDirectoryChoice(DirectoryInfo dir, bool errors)
		{
			// Valid Routes.xml file found
            bool foundRoutesOrGM = false;
			// Routes.xml is editable (user has permission to edit Routes.xml)
            bool routesWritable = false;
			// Routes.xml is a valid XML file according to the schema
            bool xmlValidated = true;

            try
            {
                // GetDirectories throws DirectoryNotFoundException for a missing folder, which is
                // handled at the end of this method. Other exceptions go to the caller.
                DirectoryInfo[] directories = dir.GetDirectories();
                for (int i = 0; i < directories.Length; i++)
                {
                    if (directories[i].Name == "plugins")
                    {
                        Console.WriteLine("plugins found - checking for GameManager.rsp");
                        Console.WriteLine(directories[i].FullName);
                        FileInfo[] files = directories[i].GetFiles();
                        for (int j = 0; j < files.Length; j++)
                        {
                            if (files[j].Name == "GameManager.rsp")
                            {
                                foundRoutesOrGM = true;
                                break;
                            }
                        }
                    }
                    if (directories[i].Name == "Content")
                    {
                        Console.WriteLine("Content found - checking for Routes.xml");
                        Console.WriteLine(directories[i].FullName);
                        FileInfo[] files = directories[i].GetFiles();
                        for (int j = 0; j < files.Length; j++)
                        {
                            if (files[j].Name == "Routes.xml")
                            {
                                foundRoutesOrGM = true;

                                // Check to see if the user has rights to edit this file
                                routesWritable = (File.GetAttributes(files[j].FullName) & FileAttributes.ReadOnly) != FileAttributes.ReadOnly;

                                // Validate Routes.xml provieded
                                xmlValidated = ValidateXMLFromFile(files[j].FullName, eSchema.routesXSL);
                                Console.WriteLine("Routes.xml is " + (xmlValidated ? " valid" : " INVALID"));
                                break;
                            }
                        }
                    }
                }

                // Writing the full path back raises TextChanged only if it differs from the
                // current text, e.g. when a relative path was typed. The check then runs once more
                // on the full path.
                this.installDirectoryLabelInstall.Text = dir.FullName;

                // Check fail points
                if (!foundRoutesOrGM)
                {
                    // Install Mode - Not a RailSim directory structure
                    if (errors)
                    {
                        this.notRailSimDirectoryText();
                    }
                    else
                    {
                        this.clearText();
                    }
                    this.invalidDirectorySetup();
                    Console.WriteLine("Selected Directory is not a RailSim directory structure");
                    if (sIsSilentMode)
                    {
                        Console.WriteLine("FATAL_NO_RAILSIM2");
                        // Exit code 2, the same code Main uses when the registry folder is
                        // missing.
                        Environment.Exit((int)eFatalErrorCodes.FATAL_NO_RAILSIM);
                    }
                }
                else if (!xmlValidated)
                {
                    // Install Mode - Invalid Routes.xml file
                    this.badRailSimDirectoryText();
                    this.invalidDirectorySetup();
                    if (sIsSilentMode)
                    {
                        Console.WriteLine("FATAL_INVALID_ROUTES");
                        Environment.Exit((int)eFatalErrorCodes.FATAL_INVALID_ROUTES);
                    }
                }
                else if (!routesWritable)
                {
                    // Install Mode - Insufficient Privs
                    this.insufficientPrivsText();
                    this.invalidDirectorySetup();
                    if (sIsSilentMode)
                    {
                        Console.WriteLine("FATAL_NO_PERMISSION");
                        Environment.Exit((int)Form1.eFatalErrorCodes.FATAL_NO_PERMISSION);
                    }
                }
                else
                {
                    // Found a directory sturcutre valid ot the needs of the installer
                    this.nextIChooseDirectory.Enabled = true;
                    // Both pages' Next buttons are enabled together, because the two boxes always
                    // hold the same folder.
                    this.nextUChooseDirectory.Enabled = true;
                    this.validDirectoryText();
                }
            }
            catch (DirectoryNotFoundException)
            {
                // Chosen Directory Does not Exist
                this.invalidDirectorySetup();
                // A DirectoryInfo cannot be built from an empty string, so an empty box normally
                // ends in the caller's catch rather than here.
                if (this.installDirectoryLabelInstall.Text == "" && errors != false)
                {
                    // No Text Entered in Text Box
                    this.noTextText();
                }
                else if (errors)
                {
                    // Invalid Text Entered in Text Box
                    this.invalidDirectoryText();
                }
                else
                {
                    this.clearText();
                }
            }

		}
		
        #region Text Changed Event Handlers

		/// <summary>
		/// Checks the folder on every text change. The two folder boxes copy their text into each
		/// other; setting a TextBox to the text it already has raises no TextChanged, so the
		/// copying stops after one round.
		/// </summary>
		private void chooseInstallDirectoryTextChanged(object sender, EventArgs e)
		{
			// Update The Uninstall Textbox to the Same as the Install Text box - both different  facets of the same requirement
			this.uninstallDirectoryLabelInstall.Text = this.installDirectoryLabelInstall.Text;
			try
			{
				// Try to get the dir specified
				DirectoryInfo dir = new DirectoryInfo(this.installDirectoryLabelInstall.Text);
				this.manualDirectoryChoice(dir, true);
			}
			catch
			{
				Console.WriteLine();
				Console.WriteLine("no file");
				Console.WriteLine();
				// Any exception while building the DirectoryInfo or checking the folder lands
				// here. For example, an empty box, which the DirectoryInfo constructor rejects
				// with ArgumentException, shows the select-a-folder prompt.
				this.invalidDirectorySetup();
				if (this.installDirectoryLabelInstall.Text == "")
				{
					this.noTextText();
				}
				else
				{
					this.invalidDirectoryText();
				}
			}
		}

		/// <summary>
		/// Works like the install box handler with the roles reversed. A change typed here is
		/// checked twice: once through the install box's handler during the copy, and once here.
		/// </summary>
		private void chooseUninstallDirectoryTextChanged(object sender, EventArgs e)
		{
			this.installDirectoryLabelInstall.Text = this.uninstallDirectoryLabelInstall.Text;
			try
			{
				DirectoryInfo dir = new DirectoryInfo(this.uninstallDirectoryLabelInstall.Text);
				this.manualDirectoryChoice(dir, true);
			}
			catch
			{
				this.invalidDirectorySetup();
				if (this.uninstallDirectoryLabelInstall.Text == "")
				{
					this.noTextText();
				}
				else
				{
					this.invalidDirectoryText();
				}
			}
		}
		
		/// <summary>
		/// Disables Next on both folder pages. Every failure path calls it, and the message text is
		/// set separately.
		/// </summary>
		private void invalidDirectorySetup()
		{
			this.nextIChooseDirectory.Enabled = false;
			this.nextUChooseDirectory.Enabled = false;
		}

        #endregion

        #endregion

        #region Install methods

        /// <summary>
        /// Primary Install method.  Accepts the RailSim RPK file, and the RailSim Install Directory
        /// </summary>
        /// <param name="zipFileName">RailSim RPK File to Install</param>
        /// <param name="installDestination">RailSim Install Directory</param>
		public void installPackage(FileInfo zipFileName, string installDestination)
		{

			// Create Standard Text Strings
			string installInformationFileName = zipFileName.Name.Substring(0, zipFileName.Name.Length - 4) + UNINSTALL_FILE_EXTENSION;
			// Installs one package in two passes over the archive. The first pass reads route and
			// scenario entries and merges their records into the game's XML files, collecting the
			// IDs it added. The second pass reopens the archive and extracts every other entry.
			// The .inf log receives, in this order, IDNO and ID lines for routes, SCENARIOIDNO and
			// ID lines for scenarios, the entry count, and one path per extracted entry;
			// uninstallPackage reads it back in exactly this order.
			this.CurrentInstallingFile.ForeColor = Color.Black;
			
			// Check if the uninstall info folder exists, and create it if it doesn't
			if (!Directory.Exists(installDestination + PACKAGE_UNINSTALL_INFORMATION_FOLDER_EXTENSION))
			{
                Directory.CreateDirectory(installDestination + PACKAGE_UNINSTALL_INFORMATION_FOLDER_EXTENSION);
			}

            // Create the uninstall information file
            StreamWriter installInformationFile = new StreamWriter(installDestination + PACKAGE_UNINSTALL_INFORMATION_FOLDER_EXTENSION + "\\" + installInformationFileName, false, Encoding.Unicode);

            // Open the RPK File
			bool flag = false;
            // The log opened above uses append false, so a reinstall overwrites an older log of
            // the same name. It is written as UTF-16 through Encoding.Unicode, which the
            // StreamReader in uninstallPackage detects from the byte order mark.
            ZipInputStream rpkFileStream = new ZipInputStream(File.OpenRead(zipFileName.FullName));

			// Counts every entry in the first pass, including directory entries and route or
			// scenario records. The count sizes the progress bar and is written to the log.
			int fileCount = 0;
            ZipEntry rpkFileEntry;

            // routeIDs holds the route IDs merged into Routes.xml. The two scenario arrays run in
            // parallel: index i pairs a scenario ID with a folder name.
            String[] routeIDs = new string[0];
            String[] scenarioIDs = new string[0];
            String[] scenarioRouteIDs = new string[0];

            CurrentInstallingFile.Text = "Adding Game Framework";
            CurrentInstallingFile.Update();
            // The first pass gets a nominal 20-step bar and advances it once; the real scale is
            // set before the second pass.
            installationProgressBar.Maximum = 20;
            installationProgressBar.Step = 1;
            installationProgressBar.PerformStep();

            // Read the contents of the package, counting the entries and merging route and scenario records into the XML files
            while ((rpkFileEntry = rpkFileStream.GetNextEntry()) != null)
            {
                // Process any messages that need processing to avoid the program hanging
                Application.DoEvents();
                // Increse the number of files found
                fileCount++;

                // Entries whose names end in ScenarioInfo.xml carry scenario records rather than a
                // file to extract.
                if ((rpkFileEntry.Name.Length >= 16) && (rpkFileEntry.Name.Substring(rpkFileEntry.Name.Length - 16, 16) == "ScenarioInfo.xml"))
                {
                    // Scenario Found - add a record to Scenarios.xml
                    if (File.Exists(installDestination + "\\" + rpkFileEntry.Name.Substring(0, rpkFileEntry.Name.Length - 16) + "Scenarios.bin"))
                    {
                        // 1. Merge the scenario records into the existing Scenarios.xml
                        string[] scenarioIDsTemp = this.addToXML(rpkFileEntry, installDestination, rpkFileStream, "\t\t<cScenarioProperties d:id=\"", rpkFileEntry.Name.Substring(0, rpkFileEntry.Name.Length - 16)
                                                            + "Scenarios.xml", true);

                        // Add Scenario Info to log file
                        string[] scenarioRouteIDsTemp = new string[scenarioIDsTemp.Length];
                        // Takes the 36 characters that end one character before ScenarioInfo.xml,
                        // which is the name of the folder that directly holds the entry when that
                        // name is 36 characters long; e.g. \A\<36-character name>\ScenarioInfo.xml
                        // yields that name.
                        string currRouteID = rpkFileEntry.Name.Substring(rpkFileEntry.Name.Length - 53, 36);
                        for (int i = 0; i < scenarioIDsTemp.Length; i++)
                        {
                            // Every scenario ID from this entry is paired with the same folder
                            // name, which keeps the two arrays the same length.
                            scenarioRouteIDsTemp[i] = currRouteID;
                        }
                        scenarioIDs = this.concatenateLists(scenarioIDs, scenarioIDsTemp);
                        scenarioRouteIDs = this.concatenateLists(scenarioRouteIDs, scenarioRouteIDsTemp);
                    }
                    else
                    {
                        // 2. File doesn't exist?  Create Scenarios.xml
                        string[] scenarioIDsTemp = this.createNewXML(rpkFileEntry, installDestination, rpkFileStream, rpkFileEntry.Name.Substring(0,
                                rpkFileEntry.Name.Length - 16) + "Scenarios.xml", true);

                        // Add Scenario Info to log file
                        string[] scenarioRouteIDsTemp = new string[scenarioIDsTemp.Length];
                        string currRouteID = rpkFileEntry.Name.Substring(rpkFileEntry.Name.Length - 53, 36);
                        for (int i = 0; i < scenarioIDsTemp.Length; i++)
                        {
                            scenarioRouteIDsTemp[i] = currRouteID;
                        }
                        scenarioIDs = this.concatenateLists(scenarioIDs, scenarioIDsTemp);
                        scenarioRouteIDs = this.concatenateLists(scenarioRouteIDs, scenarioRouteIDsTemp);
                    }
                }
                else if ((rpkFileEntry.Name.Length > 10) && (rpkFileEntry.Name.Substring(rpkFileEntry.Name.Length - 9, 9) == "Route.xml"))
                {
                    // Route File Found
                    if (File.Exists(installDestination + "\\Content\\Routes.xml"))
                    {
                        // Routes.xml already exists
                        if (Form1.ValidateXMLFromFile(installDestination + "\\Content\\Routes.xml", eSchema.routesXSL))
                        {
                            // The Route.xml files is valid
                            routeIDs = this.addToXML(rpkFileEntry, installDestination, rpkFileStream, "\t\t<cRouteProperties d:id=\"", "\\Content\\Routes.xml", false);
                        }
                        else
                        {
                            // Validation Failure - Corrupt Routes.xml
                            Console.WriteLine("Routes.xml is corrupt!");
                            if (sIsSilentMode)
                            {
                                // Exit code 3. In interactive mode this route entry is skipped and
                                // the install goes on with the remaining entries.
                                Environment.Exit((int)eFatalErrorCodes.FATAL_INVALID_ROUTES);
                            }
                        }
                    }
                    else
                    {
                        // Need to create Routes.xml
                        routeIDs = this.createNewXML(rpkFileEntry, installDestination, rpkFileStream, "\\Content\\Routes.xml", false);
                    }
                }
			}
            Console.WriteLine("Loop finished");

            // Route information to log file - how many routes are installed
			Console.WriteLine("IDNO " + routeIDs.Length);
			// These header lines must come first in the log: uninstallPackage expects IDNO on the
			// first line and SCENARIOIDNO right after the listed IDs.
			installInformationFile.WriteLine("IDNO " + routeIDs.Length);
			for (int i = 0; i < routeIDs.Length; i++)
			{
				Console.WriteLine("ID " + routeIDs[i]);
				installInformationFile.WriteLine("ID " + routeIDs[i]);
			}

            // Scenario information to log file - how many scenarios are installed
            Console.WriteLine("SCENARIOIDNO " + scenarioIDs.Length);
            installInformationFile.WriteLine("SCENARIOIDNO " + scenarioIDs.Length);
            for (int i = 0; i < scenarioIDs.Length; i++)
            {
                Console.WriteLine("ID " + scenarioIDs[i] + " " + scenarioRouteIDs[i]);
                // Each scenario line is ID, the 36-character scenario ID, a space and the
                // 36-character folder name, 76 characters in all. uninstallPackage takes
                // characters 3 to 38 and the last 36.
                installInformationFile.WriteLine("ID " + scenarioIDs[i] + " " + scenarioRouteIDs[i]);
            }

            // Close the Package
            rpkFileStream.Close();

            // Reopen the RPK
            ZipInputStream rpkStream = new ZipInputStream(File.OpenRead(zipFileName.FullName));


            // Check the uninstall info folder exists - if not, create it
            if (!Directory.Exists(installDestination + PACKAGE_UNINSTALL_INFORMATION_FOLDER_EXTENSION))
            {
                Directory.CreateDirectory(installDestination + PACKAGE_UNINSTALL_INFORMATION_FOLDER_EXTENSION);
            }

            // Setup the progress bar - we have FileCount + 1 % 20 steps to do
            installationProgressBar.Maximum = fileCount + 1 + ((fileCount + 1) / 20);
			// With fileCount entries, the bar's maximum is fileCount + 1 plus one twentieth of
			// that, and it starts one step past that twentieth. For example, 39 entries give a
			// maximum of 42 and a start of 3, so one step per entry reaches exactly 42.
			installationProgressBar.Step = 1;
            installationProgressBar.Value = ((fileCount + 1) / 20);
            installationProgressBar.PerformStep();

			int amountCopied = 0;
            Console.WriteLine("UNZIPPING FILE");
			Console.WriteLine(fileCount + " files");
			Console.WriteLine();

		    // The entry count line follows the scenario section; uninstallPackage uses it to scale
		    // its progress bar.
		    installInformationFile.WriteLine(fileCount);

			while ((rpkFileEntry = rpkStream.GetNextEntry()) != null)
			{
                // Route and scenario record entries were already used in the first pass, so they
                // are not extracted.
                if ((rpkFileEntry.Name.Length >= 9) && (rpkFileEntry.Name.Substring(rpkFileEntry.Name.Length - 9, 9) == "Route.xml" || 
                        rpkFileEntry.Name.Length >= 16 && rpkFileEntry.Name.Substring(rpkFileEntry.Name.Length - 16, 16) == "ScenarioInfo.xml"))
                {
                    Console.WriteLine("FOUND ROUTE OR SCENARIO");
				}
                else
                {
                    // Increment the number of extracted files
                    amountCopied++;
					Console.WriteLine(rpkFileEntry.Name);

                    // If we don't have enough room for the full file name, display the last section and infer the first
					string displayName = rpkFileEntry.Name;
					// Long names are shortened for the status label. The last segment is kept,
					// earlier segments are put in front of it, each with a leading backslash,
					// while the result stays under 64 characters, and then ... is added at the
					// start.
					if (displayName.Length > 67)
					{
                        // Break down the String seperated by \ and trim as we need
						string[] pathParts = this.breakDownPath(displayName);
						displayName = pathParts[pathParts.Length - 1];
						for (int j = pathParts.Length - 2; j >= 0; j--)
						{
							if (displayName.Length + pathParts[j].Length >= 64)
							{
								break;
							}
							displayName = "\\" + pathParts[j] + displayName;
						}
						displayName = "..." + displayName;
					}

                    // Set the Install Panel Item to the current path (fully qualified)
					this.CurrentInstallingFile.Text = "Installing " + displayName;
					this.CurrentInstallingFile.Update();

					// Get the directory path for the current file we are extracting from the Package 
                    string fileDirectory = Path.GetDirectoryName(rpkFileEntry.Name);
                    // Get the file name of the entry
					string fileName = Path.GetFileName(rpkFileEntry.Name);

					// Only extract entries that resolve to a location inside the install folder
					if (!isInsideFolder(installDestination, installDestination + "\\" + rpkFileEntry.Name))
					{
						// Entries whose path climbs out of the install folder, e.g. \..\x.dll, are
						// neither logged nor written. The continue statement also skips this
						// entry's progress step.
						Console.WriteLine("Skipping entry outside the install folder: " + rpkFileEntry.Name);
						continue;
					}

					// Record the file for a later uninstall
					installInformationFile.WriteLine(installDestination + fileDirectory + "\\" + fileName);
					
					// The log line above is written before the blank-name check, so directory
					// entries are logged too. At uninstall File.Exists is false for them, so they
					// only advance the bar.
					if (fileDirectory.Length > 0)
					{
						Directory.CreateDirectory(installDestination + "\\" + fileDirectory);
					}
					if (fileName == string.Empty)
					{
                        // File name is blank - ignore - this is a dir add line perhaps??
						continue;
					}

                    // Full destination path of the file
					string destinationPath = installDestination + "\\" + rpkFileEntry.Name;
					// An existing file is made writable and then kept as name.bak, unless a .bak
					// already exists, in which case the file is deleted. The backup therefore
					// holds the first version that was replaced, which uninstallPackage moves
					// back.
					if (File.Exists(destinationPath))
					{
						File.SetAttributes(destinationPath, FileAttributes.Normal);
						if (File.Exists(destinationPath + ".bak"))
						{
							File.Delete(destinationPath);
						}
						else
						{
							File.Move(destinationPath, destinationPath + ".bak");
						}
					}

					// Create the new file by stream
                    using (FileStream fileDestStream = File.Create(destinationPath))
                    {
                        // Copies the current entry in 2048-byte chunks. ZipInputStream.Read
                        // returns 0 at the end of the current entry, not at the end of the
                        // archive.
                        int bytesRead;
                        byte[] buffer = new byte[2048];
                        for (; ; )
                        {
                            bytesRead = rpkStream.Read(buffer, 0, buffer.Length);
                            if (bytesRead <= 0)
                            {
                                break;
                            }
                            fileDestStream.Write(buffer, 0, bytesRead);
                        }
                    }
				}
                installationProgressBar.PerformStep();
                
                Application.DoEvents();
			}
            rpkStream.Close();
            Console.WriteLine(flag);
            // Complete
			installationProgressBar.Value = this.installationProgressBar.Maximum;
			Console.WriteLine("FINISHED UNZIPPING");
			Console.WriteLine(amountCopied + " files");
			this.CurrentInstallingFile.Text = "Installation Complete";
			installInformationFile.Close();
			this.finishedInfo1.Text = zipFileName.Name;
			if(finishedInfo2.Text == "")
			{
				finishedInfo2.ForeColor = Color.Black;
				// The success text is written only when finishedInfo2 is empty, so a red serz.exe
				// message set during the merge is kept.
				finishedInfo2.Text = "has been succesfully installed!";
			}
            // Deletes every file named Blueprints.pak anywhere under the install folder after each
            // package, not only those that came from this package.
            DeleteAllBlueprintsPak(installDestination);
		}
		
		/// <summary>
		/// Returns a new array with list followed by list2, e.g. [a] and [b, c] give [a, b, c].
		/// </summary>
		private string[] concatenateLists(string[] list, string[] list2)
		{
			string[] array = new string[list.Length + list2.Length];
			for (int i = 0; i < list.Length; i++)
			{
				array[i] = list[i];
			}
			for (int j = list.Length; j < list.Length + list2.Length; j++)
			{
				array[j] = list2[j - list.Length];
			}
			return array;
		}

		/// <summary>
		/// Merges the records carried by one package entry into an existing record file. The file
		/// is read into lines; each record starts at a line beginning with startTag, and its ID is
		/// the 36 characters after the DevString tag seven lines further down. Existing records
		/// whose ID also appears in the entry's header are dropped, so a reinstall replaces them,
		/// and the entry's XML is added after the kept records. Returns the IDs from the header.
		/// </summary>
		private string[] addToXML(ZipEntry file, string installDestination, ZipInputStream zipFile, string startTag, string fileDetails, bool scenario)
		{
			// Paths built from entry names that resolve outside the install folder are ignored and
			// add no IDs.
			if (!isInsideFolder(installDestination, installDestination + fileDetails))
			{
				Console.WriteLine("Skipping record outside the install folder: " + fileDetails);
				return new string[0];
			}
			if (scenario)
			{
				// Swaps the last three characters, so \...\Scenarios.xml names \...\Scenarios.bin.
				// serz.exe is run on that file, with the path in quotes.
				string binFile = installDestination + fileDetails.Substring(0, fileDetails.Length - 3) + "bin";
				Process process = new Process();
				process.StartInfo.CreateNoWindow = true;
				process.StartInfo.Arguments = "\"" + binFile + "\"";
				if (!File.Exists(binFile))
				{
					return new string[0];
				}
				// serz.exe is looked for first next to this program and then in the install folder.
				// Without it the merge stops and red text is left for the result page.
				if (File.Exists(this.currentDirectory + "\\serz.exe"))
				{
					process.StartInfo.FileName = this.currentDirectory + "\\serz.exe";
				}
				else if (File.Exists(installDestination + "\\serz.exe"))
				{
					process.StartInfo.FileName = installDestination + "\\serz.exe";
				}
				else
				{
					this.finishedInfo2.ForeColor = Color.Red;
					this.finishedInfo2.Text = "was not successfully installed - serz.exe could not be located";
					return new string[0];
				}
				if (File.Exists(binFile))
				{
					process.Start();
					// The .xml is read right after this, so the code waits for the process to
					// finish first.
					process.WaitForExit();
				}
			}
			Console.WriteLine(installDestination + fileDetails);
			string[] packageIDs = new string[0];
			StreamReader streamReader = new StreamReader(installDestination + fileDetails);
			string[] xmlLines = new string[0];
			Form1.idLocation[] recordLocations = new Form1.idLocation[0];
			string line;
			while ((line = streamReader.ReadLine()) != null)
			{
				xmlLines = this.addXMLLine(xmlLines, line);
			}
			streamReader.Close();
			string devStringTag = "\t\t\t\t\t<DevString d:type=\"cDeltaString\">";
			for (int i = 3; i < xmlLines.Length - 2; i++)
			{
				Application.DoEvents();
				if (xmlLines[i].Length > startTag.Length && xmlLines[i].Substring(0, startTag.Length) == startTag)
				{
					if (xmlLines[i + 7].Substring(0, devStringTag.Length) == devStringTag)
					{
						recordLocations = this.addID(recordLocations, xmlLines[i + 7].Substring(devStringTag.Length, 36), i);
					}
					else
					{
						Console.WriteLine("GUID TAG NOT FOUND");
					}
				}
			}
			if (recordLocations.Length > 0)
			{
				// The last record ends just before the two footer lines.
				recordLocations[recordLocations.Length - 1].end = xmlLines.Length - 3;
			}
			Console.WriteLine(installDestination + fileDetails);
			StreamWriter streamWriter = null;
			try
			{
				// Opening the writer empties the file, so from here on the old records exist only
				// in xmlLines.
				streamWriter = new StreamWriter(installDestination + fileDetails);
			}
			catch (UnauthorizedAccessException)
			{
				Console.WriteLine("Not allowed to write " + installDestination + fileDetails);
                if (sIsSilentMode)
                {
                    Environment.Exit((int)eFatalErrorCodes.FATAL_NO_PERMISSION);
                }
				// In interactive mode the entry is skipped and the install goes on.
				return new string[0];
			}
			byte[] header = new byte[2];
			// The entry starts with a two-byte header whose first byte is the number of IDs, 0 to
			// 255. That many 37-byte blocks follow, and the first 36 bytes of each block are the
			// ID's characters.
			int bytesRead = zipFile.Read(header, 0, header.Length);
			try
			{
				if (bytesRead > 0)
				{
					int idCount = header[0];
					packageIDs = new string[idCount];
					for (int j = 0; j < idCount; j++)
					{
						byte[] idBytes = new byte[37];
						bytesRead = zipFile.Read(idBytes, 0, idBytes.Length);
						char[] idChars = new char[idBytes.Length - 1];
						for (int k = 0; k < idChars.Length; k++)
						{
							// Each byte becomes one char directly, so the IDs are read as
							// single-byte text.
							idChars[k] = (char)idBytes[k];
						}
						packageIDs[j] = new string(idChars);
					}
					Form1.idLocation[] keptRecords = new Form1.idLocation[0];
					for (int l = 0; l < recordLocations.Length; l++)
					{
						// An existing record is kept only if its ID is not among the entry's IDs.
						if (!this.contains(packageIDs, recordLocations[l]))
						{
							keptRecords = this.addID(keptRecords, recordLocations[l]);
						}
					}
					// The rest of the entry is read as text and written after the kept records,
					// with each line ended by CRLF.
					StreamReader entryReader = new StreamReader(zipFile);
					string newRecords = "";
					while (!entryReader.EndOfStream)
					{
						newRecords = newRecords + entryReader.ReadLine() + "\r\n";
					}
					// Writes the header lines, then the kept records in their original order, then
					// the new records, then the two footer lines.
					streamWriter.WriteLine(xmlLines[0]);
					streamWriter.WriteLine(xmlLines[1]);
					streamWriter.WriteLine(xmlLines[2]);
					for (int m = 0; m < keptRecords.Length; m++)
					{
						for (int n = keptRecords[m].start; n <= keptRecords[m].end; n++)
						{
							streamWriter.WriteLine(xmlLines[n]);
						}
					}
					streamWriter.Write(newRecords);
					streamWriter.WriteLine(xmlLines[xmlLines.Length - 2]);
					streamWriter.WriteLine(xmlLines[xmlLines.Length - 1]);
				}
				else
				{
					// An empty entry adds nothing, so the file is written back as it was read.
					for (int m = 0; m < xmlLines.Length; m++)
					{
						streamWriter.WriteLine(xmlLines[m]);
					}
				}
			}
			finally
			{
				streamWriter.Close();
			}
			if (scenario)
			{
				// After the rewritten .xml has been passed to serz.exe, the .xml is deleted.
				string xmlFile = installDestination + fileDetails;
				Process process = new Process();
				process.StartInfo.CreateNoWindow = true;
				process.StartInfo.Arguments = "\"" + xmlFile + "\"";
				if (File.Exists(this.currentDirectory + "\\serz.exe"))
				{
					process.StartInfo.FileName = this.currentDirectory + "\\serz.exe";
					if (File.Exists(xmlFile))
					{
						process.Start();
						process.WaitForExit();
					}
				}
				else if (File.Exists(installDestination + "\\serz.exe"))
				{
					process.StartInfo.FileName = installDestination + "\\serz.exe";
					if (File.Exists(xmlFile))
					{
						process.Start();
						process.WaitForExit();
					}
				}
				else
				{
					this.finishedInfo2.ForeColor = Color.Red;
					this.finishedInfo2.Text = "was not successfully installed - serz.exe could not be located";
				}
				if (File.Exists(xmlFile))
				{
					File.Delete(xmlFile);
				}
			}
			return packageIDs;
		}
		
		/// <summary>
		/// Opens the package and checks only the entry named exactly \Content\Routes\Route.xml. It
		/// reads the first byte as an ID count, skips that many lines plus one, and checks the
		/// remaining text against the routes schema. A missing entry or an empty fragment counts as
		/// valid, and an unreadable archive returns false.
		/// </summary>
		private static bool ValidRouteXML(FileInfo rpk)
		{
			ZipInputStream zipInputStream = new ZipInputStream(File.OpenRead(rpk.FullName));
			ZipEntry zipEntry;
			string routeXml = "";
			try
			{
				while ((zipEntry = zipInputStream.GetNextEntry()) != null)
				{
					if (zipEntry.Name == "\\Content\\Routes\\Route.xml")
					{
						// Skipping count + 1 lines steps over the header and the ID blocks, on the
						// assumption that each ends with a line break; e.g. a count of 2 skips 3
						// lines.
						int linesToSkip = zipInputStream.ReadByte () + 1;
						StreamReader streamReader = new StreamReader(zipInputStream);
						string line;
						while ((line = streamReader.ReadLine()) != null)
						{
							if (linesToSkip == 0)
							{
								routeXml = routeXml + line + "\r\n";
							}
							else
							{
								linesToSkip--;
							}
						}
						streamReader.Close();
						break;
					}
				}
				zipInputStream.Close();
			}
			catch (SharpZipBaseException)
			{
				Console.WriteLine("The RPK is corrupt and invalid");
				zipInputStream.Close();
				if (Form1.sIsSilentMode)
				{
					Console.WriteLine("FATAL_INVALID_RPK");
					Environment.Exit((int)eFatalErrorCodes.FATAL_INVALID_RPK);
				}
				return false;
			}
			bool result;
			if (routeXml.Length == 0)
			{
				result = true;
			}
			else
			{
				result = Form1.ValidateXMLFromString(routeXml, eSchema.routesXSL);
			}
			return result;
		}
		
		/// <summary>
		/// Creates a record file that does not exist yet from one package entry. It reads the same
		/// ID header as addToXML, writes a fixed XML declaration and cRecordSet wrapper, and copies
		/// the rest of the entry inside it. Returns the IDs from the header. For scenarios the
		/// written .xml is passed to serz.exe and then deleted.
		/// </summary>
		private string[] createNewXML(ZipEntry file, string installDestination, ZipInputStream zipFile, string fileDetails, bool scenario)
		{
			if (!isInsideFolder(installDestination, installDestination + fileDetails))
			{
				Console.WriteLine("Skipping record outside the install folder: " + fileDetails);
				return new string[0];
			}
			Console.WriteLine(installDestination + fileDetails);
			string[] packageIDs = new string[0];
			Console.WriteLine(installDestination + fileDetails);
			FileInfo fileInfo = new FileInfo(installDestination + fileDetails);
			if (!Directory.Exists(fileInfo.DirectoryName))
			{
				// The folder may not exist yet, because files are extracted only in the second
				// pass.
				Directory.CreateDirectory(fileInfo.DirectoryName);
			}
			StreamWriter streamWriter = new StreamWriter(installDestination + fileDetails);
			byte[] block = new byte[40];
			byte[] header = new byte[2];
			int bytesRead = zipFile.Read(header, 0, header.Length);
			try
			{
				if (bytesRead > 0)
				{
					int idCount = header[0];
					packageIDs = new string[idCount];
					for (int i = 0; i < idCount; i++)
					{
						byte[] idBytes = new byte[37];
						bytesRead = zipFile.Read(idBytes, 0, idBytes.Length);
						char[] idChars = new char[idBytes.Length - 1];
						for (int j = 0; j < idChars.Length; j++)
						{
							idChars[j] = (char)idBytes[j];
						}
						packageIDs[i] = new string(idChars);
					}
					streamWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
					streamWriter.WriteLine("<cRecordSet xmlns:d=\"http://www.kuju.com/TnT/2003/Delta\" d:version=\"1.0\" d:id=\"356721456\">");
					streamWriter.WriteLine("\t<Record>");
					// Copies in 40-byte blocks. A short final block is padded with spaces and ends
					// with a line feed; e.g. a 25-byte read fills bytes 25 to 38 with spaces and
					// byte 39 with \n.
					while ((bytesRead = zipFile.Read(block, 0, block.Length)) > 0)
					{
						Application.DoEvents();
						if (bytesRead < 40)
						{
							for (int k = bytesRead; k < block.Length - 1; k++)
							{
								block[k] = 32;
							}
							block[block.Length - 1] = 10;
						}
						char[] blockChars = new char[block.Length];
						for (int l = 0; l < block.Length; l++)
						{
							// Bytes are turned into chars one to one and echoed to the console as
							// they are written.
							blockChars[l] = (char)block[l];
							Console.Write(blockChars[l]);
						}
						Console.WriteLine();
						streamWriter.Write(blockChars);
					}
					streamWriter.WriteLine("\t</Record>");
					streamWriter.WriteLine("</cRecordSet>");
				}
			}
			finally
			{
				streamWriter.Close();
			}
			if (scenario)
			{
				string xmlFile = installDestination + fileDetails;
				Process process = new Process();
				process.StartInfo.CreateNoWindow = true;
				process.StartInfo.Arguments = "\"" + xmlFile + "\"";
				if (File.Exists(this.currentDirectory + "\\serz.exe"))
				{
					process.StartInfo.FileName = this.currentDirectory + "\\serz.exe";
					if (File.Exists(xmlFile))
					{
						process.Start();
						process.WaitForExit();
					}
				}
				else if (File.Exists(installDestination + "\\serz.exe"))
				{
					process.StartInfo.FileName = installDestination + "\\serz.exe";
					if (File.Exists(xmlFile))
					{
						process.Start();
						process.WaitForExit();
					}
				}
				else
				{
					this.finishedInfo2.ForeColor = Color.Red;
					this.finishedInfo2.Text = "was not successfully installed - serz.exe could not be located";
				}
				if (File.Exists(xmlFile))
				{
					File.Delete(xmlFile);
				}
			}
			return packageIDs;
		}
		
		/// <summary>
		/// Copies the array and appends one string. It is used for file lines, IDs and path
		/// segments alike.
		/// </summary>
		private string[] addXMLLine(string[] routesXML, string nextLine)
		{
			string[] array = new string[routesXML.Length + 1];
			for (int i = 0; i < routesXML.Length; i++)
			{
				array[i] = routesXML[i];
			}
			array[array.Length - 1] = nextLine;
			return array;
		}
		
		/// <summary>
		/// Exact, case-sensitive match of the record's ID against each package ID.
		/// </summary>
		private bool contains(string[] packageIDs, Form1.idLocation id)
		{
			for (int i = 0; i < packageIDs.Length; i++)
			{
				if (packageIDs[i] == id.id)
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Appends a record that starts at idLine. Before copying, it sets the end of the previous
		/// last record to idLine - 1 in the caller's array.
		/// </summary>
		private Form1.idLocation[] addID(Form1.idLocation[] ids, string idNo, int idLine)
		{
			Form1.idLocation[] array = new Form1.idLocation[ids.Length + 1];
			if (ids.Length > 0)
			{
				ids[ids.Length - 1].end = idLine - 1;
			}
			for (int i = 0; i < ids.Length; i++)
			{
				array[i] = ids[i];
			}
			// end stays 0 until the next record or the caller fills it in.
			array[array.Length - 1] = default(Form1.idLocation);
			array[array.Length - 1].id = idNo;
			array[array.Length - 1].start = idLine;
			return array;
		}
		
		/// <summary>
		/// Appends an existing record unchanged; it is used to build the list of records to keep.
		/// </summary>
		private Form1.idLocation[] addID(Form1.idLocation[] revisedIDLocation, Form1.idLocation id)
		{
			Form1.idLocation[] array = new Form1.idLocation[revisedIDLocation.Length + 1];
			for (int i = 0; i < revisedIDLocation.Length; i++)
			{
				array[i] = revisedIDLocation[i];
			}
			array[array.Length - 1] = id;
			return array;
		}
		
		/// <summary>
		/// Resolves both paths, including .. parts, and tests whether the path starts with the base
		/// plus a separator, ignoring case. With base C:\Game, C:\Game\Content\a.bin passes, while
		/// C:\Game2\a.bin and C:\Game\..\a.bin fail.
		/// </summary>
		private static bool isInsideFolder(string baseFolder, string path)
		{
			string fullBase = Path.GetFullPath(baseFolder + "\\");
			string fullPath = Path.GetFullPath(path);
			return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Splits on backslashes and on the platform's directory separator, e.g. C:\A\b.txt gives
		/// C:, A and b.txt. A leading separator gives an empty first part, and a trailing one adds
		/// no empty last part.
		/// </summary>
		private string[] breakDownPath(string path)
		{
			string[] parts = new string[0];
			int segmentStart = 0;
			for (int i = 0; i < path.Length; i++)
			{
				if (path[i].CompareTo('\\') == 0 || path[i] == Path.DirectorySeparatorChar)
				{
					parts = this.addXMLLine(parts, path.Substring(segmentStart, i - segmentStart));
					segmentStart = i + 1;
				}
			}
			if (segmentStart < path.Length)
			{
				parts = this.addXMLLine(parts, path.Substring(segmentStart, path.Length - segmentStart));
			}
			return parts;
		}

        #endregion

        #region Uninstall Methods

		private void PreviousUChooseDirectoryClick(object sender, EventArgs e)
		{
			this.UninstallChooseDirectoryPanel.Enabled = false;
			this.UninstallChooseDirectoryPanel.Visible = false;
			// Copies the folder into the install box so that the install page shows the same
			// folder later.
			this.installDirectoryLabelInstall.Text = this.uninstallDirectoryLabelInstall.Text;
			this.IntroductionPanel.Visible = true;
			this.IntroductionPanel.Enabled = true;
            this.nextIntro.Focus();
		}
		
		private void setupUninstallChooseDirectoryClick(object sender, EventArgs e)
		{
			this.findRailSim();
		}
		
		/// <summary>
		/// Browse handler for the uninstall page. It repeats the plugins and Content checks only to
		/// choose a message; writing the path into the box runs the full check in
		/// manualDirectoryChoice through TextChanged.
		/// </summary>
		private void ufcRailSimDirectorySelectClick(object sender, EventArgs e)
		{
			Console.WriteLine("Directory Browser Opened");
			if (this.iRailSimDirectoryBrowser.ShowDialog() != DialogResult.Cancel)
			{
				string selectedPath = this.iRailSimDirectoryBrowser.SelectedPath;
				bool foundRoutesOrGM = false;
				DirectoryInfo directoryInfo = new DirectoryInfo(selectedPath);
				DirectoryInfo[] directories = directoryInfo.GetDirectories();
				for (int i = 0; i < directories.Length; i++)
				{
					if (directories[i].Name == "plugins")
					{
						Console.WriteLine("plugins found - checking for GameManager.rsp");
						Console.WriteLine(directories[i].FullName);
						FileInfo[] files = directories[i].GetFiles();
						for (int j = 0; j < files.Length; j++)
						{
							if (files[j].Name == "GameManager.rsp")
							{
								foundRoutesOrGM = true;
								break;
							}
						}
					}
					if (directories[i].Name == "Content")
					{
						Console.WriteLine("Content found - checking for Routes.xml");
						Console.WriteLine(directories[i].FullName);
						FileInfo[] contentFiles = directories[i].GetFiles();
						for (int k = 0; k < contentFiles.Length; k++)
						{
							if (contentFiles[k].Name == "Routes.xml")
							{
								foundRoutesOrGM = true;
								break;
							}
						}
					}
				}
				if (foundRoutesOrGM)
				{
					this.uninstallDirectoryLabelInstall.Text = selectedPath;
					Console.WriteLine();
					Console.WriteLine("1");
				}
				else
				{
					this.uninstallDirectoryLabelInstall.Text = selectedPath;
					Console.WriteLine("Selected Directory is not a RailSim directory structure");
					Console.WriteLine();
					Console.WriteLine("2");
					// Runs after the box assignment, so this warning replaces whatever message the
					// TextChanged check wrote.
					this.notRailSimDirectoryText();
				}
			}
			else
			{
				this.nextIChooseDirectory.Enabled = false;
				Console.WriteLine();
				Console.WriteLine("3");
			}
			Console.WriteLine("Directory Browser Closed");
            if (this.nextUChooseDirectory.Enabled)
            {
                nextUChooseDirectory.Focus();
            }
            else
            {
                uninstallDirectoryLabelInstall.Focus();
            }
		}
		
		/// <summary>
		/// Loads the logged packages for the chosen folder. findPackages adds to the list, and
		/// PreviousUBrowsePackagesClick clears the list when going back, so entries are not listed
		/// twice.
		/// </summary>
		private void NextUChooseDirectoryClick(object sender, EventArgs e)
		{
			this.UninstallChooseDirectoryPanel.Enabled = false;
			this.UninstallChooseDirectoryPanel.Visible = false;
			this.installDirectoryLabelInstall.Text = this.uninstallDirectoryLabelInstall.Text;
			this.findPackages();
			this.nextUBrowsePackages.Enabled = false;
			// With no logs, the list is disabled and a warning is shown. Next is already off, so
			// the user can only go back or cancel.
			if (this.uninstallPackagesListBox.Items.Count == 0)
			{
				this.uninstallPackagesListBox.Enabled = false;
				this.noPackagesInstalledWarning.ForeColor = Color.Red;
				this.noPackagesInstalledWarning.Text = "You have no RailSim packages currently installed";
			}
			this.UninstallBrowsePackagesPanel.Visible = true;
			this.UninstallBrowsePackagesPanel.Enabled = true;
            if (this.nextUBrowsePackages.Enabled)
            {
                nextUBrowsePackages.Focus();
            }
            else
            {
                uninstallPackagesListBox.Focus();
            }
		}
		
		/// <summary>
		/// This method and the message methods after it each set both pages' labels, so whichever
		/// page is showing reads correctly. Here the boxes are cleared first; their TextChanged
		/// handlers write the red empty-path prompt, and the lines that follow turn it back to
		/// black with the same wording.
		/// </summary>
		private void initialTextText()
		{
			this.installDirectoryLabelInstall.Text = "";
			this.uninstallDirectoryLabelInstall.Text = "";
			this.informationLabeliChooseDirectory.ForeColor = Color.Black;
			this.informationLabeliChooseDirectory.Text = "Please Select your RailSim install directory below";
			this.informationLabeliChooseDirectory2.Text = "Or altenatvely try using the Automatic Search function";
			this.informationLabeluChooseDirectory.ForeColor = Color.Black;
			this.informationLabeluChooseDirectory.Text = "Please Select your RailSim install directory below";
			this.informationLabeluChooseDirectory2.Text = "Or altenatvely try using the Automatic Search function";
		}
		
		private void invalidDirectoryText()
		{
			this.informationLabeliChooseDirectory.ForeColor = Color.Red;
			this.informationLabeliChooseDirectory.Text = "The folder below does not exist on your system";
			this.informationLabeliChooseDirectory2.Text = "Please select your RailSim install folder using the options below";
			this.informationLabeluChooseDirectory.ForeColor = Color.Red;
			this.informationLabeluChooseDirectory.Text = "The folder below does not exist on your system";
			this.informationLabeluChooseDirectory2.Text = "Please select your RailSim install folder using the options below";
		}
		
        /// <summary>
        /// Here the install and uninstall pages get different first lines for the same read-only
        /// Routes.xml.
        /// </summary>
        private void insufficientPrivsText()
        {
            this.informationLabeliChooseDirectory.ForeColor = Color.Red;
            this.informationLabeliChooseDirectory.Text = "Cannot install to this folder";
            this.informationLabeliChooseDirectory2.Text = "Cannot write to Content\\Routes.xml.  Please remove readonly flag.";
            this.informationLabeluChooseDirectory.ForeColor = Color.Red;
            this.informationLabeluChooseDirectory.Text = "Cannot uninstall from this folder";
            this.informationLabeluChooseDirectory2.Text = "Cannot write to Content\\Routes.xml.  Please remove readonly flag.";
        }

		private void notRailSimDirectoryText()
		{
			this.informationLabeliChooseDirectory.ForeColor = Color.Red;
			this.informationLabeliChooseDirectory.Text = "RailSim not found in this Directory";
			this.informationLabeliChooseDirectory2.Text = "Please select your RailSim install folder using the options below";
			this.informationLabeluChooseDirectory.ForeColor = Color.Red;
			this.informationLabeluChooseDirectory.Text = "RailSim not found in this Directory";
			this.informationLabeluChooseDirectory2.Text = "Please select your RailSim install folder using the options below";
		}
		
		/// <summary>
		/// The two pages get different first lines for the same corrupt-file case.
		/// </summary>
		private void badRailSimDirectoryText()
		{
			this.informationLabeliChooseDirectory.ForeColor = Color.Red;
			this.informationLabeliChooseDirectory.Text = "RailSim Directory has corrupt Routes.XML - Reinstall Rail Simulator";
			this.informationLabeliChooseDirectory2.Text = "Please select your RailSim install folder using the options below";
			this.informationLabeluChooseDirectory.ForeColor = Color.Red;
			this.informationLabeluChooseDirectory.Text = "RailSim Directory has corrupt Routes.XML - Uninstall at your own risk";
			this.informationLabeluChooseDirectory2.Text = "Please select your RailSim install folder using the options below";
		}
		
		private void noTextText()
		{
			this.informationLabeliChooseDirectory.ForeColor = Color.Red;
			this.informationLabeliChooseDirectory.Text = "Please Select your RailSim install directory below";
			this.informationLabeliChooseDirectory2.Text = "Or altenatvely try using the Automatic Search function";
			this.informationLabeluChooseDirectory.ForeColor = Color.Red;
			this.informationLabeluChooseDirectory.Text = "Please Select your RailSim install directory below";
			this.informationLabeluChooseDirectory2.Text = "Or altenatvely try using the Automatic Search function";
		}
		
		/// <summary>
		/// These exact strings are what NextIntroClick and NextIChoosePackageClick compare against
		/// when they decide whether to reset the folder page.
		/// </summary>
		private void validDirectoryText()
		{
			this.informationLabeliChooseDirectory.ForeColor = Color.Black;
			this.informationLabeliChooseDirectory.Text = "RailSim was found in the location below";
			this.informationLabeliChooseDirectory2.Text = "Please make sure that this is your correct RailSim install location";
			this.informationLabeluChooseDirectory.ForeColor = Color.Black;
			this.informationLabeluChooseDirectory.Text = "RailSim was found in the location below";
			this.informationLabeluChooseDirectory2.Text = "Please make sure that this is your correct RailSim install location";
		}
		
		private void autoSearchFailureText()
		{
			this.informationLabeliChooseDirectory.ForeColor = Color.Red;
			this.informationLabeliChooseDirectory.Text = "Your RailSim install directory could not be found";
			this.informationLabeliChooseDirectory2.Text = "Please locate your RailSim install by clicking on browse below";
			this.informationLabeluChooseDirectory.ForeColor = Color.Red;
			this.informationLabeluChooseDirectory.Text = "Your RailSim install directory could not be found";
			this.informationLabeluChooseDirectory2.Text = "Please locate your RailSim install by clicking on browse below";
		}
		
		/// <summary>
		/// The boxes are emptied first. Their TextChanged handlers write the empty-path prompt,
		/// which the label assignments after them then blank.
		/// </summary>
		private void clearText()
		{
			this.installDirectoryLabelInstall.Text = "";
			this.uninstallDirectoryLabelInstall.Text = "";
			this.informationLabeliChooseDirectory.Text = "";
			this.informationLabeliChooseDirectory2.Text = "";
			this.informationLabeluChooseDirectory.Text = "";
			this.informationLabeluChooseDirectory2.Text = "";
		}
		
		private void PreviousUBrowsePackagesClick(object sender, EventArgs e)
		{
			this.UninstallBrowsePackagesPanel.Enabled = false;
			this.UninstallBrowsePackagesPanel.Visible = false;
			// Clearing the list here is what stops findPackages from listing packages twice on the
			// next visit.
			this.uninstallPackagesListBox.Items.Clear();
			this.noPackagesInstalledWarning.Text = "";
			this.uninstallPackagesListBox.Enabled = true;
			this.nextUBrowsePackages.Enabled = true;
			this.UninstallChooseDirectoryPanel.Visible = true;
			this.UninstallChooseDirectoryPanel.Enabled = true;
            if (this.nextUChooseDirectory.Enabled)
            {
                nextUChooseDirectory.Focus();
            }
            else
            {
                uninstallDirectoryLabelInstall.Focus();
            }
		}
		
		/// <summary>
		/// Adds a FileInfo for every .inf file in the uninstall-info folder of the uninstall box's
		/// path. The list shows each item's text and passes the FileInfo objects on to
		/// uninstallPackages.
		/// </summary>
		private void findPackages()
		{
			Console.WriteLine("Finding Existing Packages");
			Console.WriteLine(this.uninstallDirectoryLabelInstall.Text + PACKAGE_UNINSTALL_INFORMATION_FOLDER_EXTENSION);
			if (Directory.Exists(this.uninstallDirectoryLabelInstall.Text + PACKAGE_UNINSTALL_INFORMATION_FOLDER_EXTENSION))
			{
				DirectoryInfo directoryInfo = new DirectoryInfo(this.uninstallDirectoryLabelInstall.Text + PACKAGE_UNINSTALL_INFORMATION_FOLDER_EXTENSION);
				FileInfo[] files = directoryInfo.GetFiles();
				FileInfo[] logFiles = new FileInfo[0];
				Console.WriteLine("scanning list");
				for (int i = 0; i < files.Length; i++)
				{
					if (files[i].FullName.Length >= 4)
					{
						Console.WriteLine(files[i].Name);
						// The ending comparison is case-sensitive, so a log named X.INF is not
						// listed.
						if (files[i].Name.Substring(files[i].Name.Length - 4, 4).CompareTo(UNINSTALL_FILE_EXTENSION) == 0)
						{
							logFiles = this.addFile(logFiles, files[i]);
						}
					}
				}
				this.uninstallPackagesListBox.Items.AddRange(logFiles);
			}
			else
			{
				Console.WriteLine("No packages exist");
			}
			Console.WriteLine("Finished Package Search");
		}
		
		/// <summary>
		/// ItemCheck fires before the item's state changes, so CheckedItems.Count still holds the
		/// old count and is adjusted by one. For example, with one item checked, unchecking it
		/// gives 0 and disables Next.
		/// </summary>
		private void uninstallPackageListChecked(object sender, ItemCheckEventArgs e)
		{
			int checkedCount = this.uninstallPackagesListBox.CheckedItems.Count;
			Console.WriteLine(e.CurrentValue.ToString());
			if (e.CurrentValue.ToString() == "Checked")
			{
				Console.WriteLine("checked");
				checkedCount--;
			}
			else
			{
				Console.WriteLine("unchecked");
				checkedCount++;
			}
			Console.WriteLine(checkedCount);
			if (checkedCount > 0)
			{
				this.nextUBrowsePackages.Enabled = true;
			}
			else
			{
				this.nextUBrowsePackages.Enabled = false;
			}
		}
		
		private void NextUBrowsePackagesClick(object sender, EventArgs e)
		{
			this.UninstallBrowsePackagesPanel.Enabled = false;
			this.UninstallBrowsePackagesPanel.Visible = false;
			// The confirmation list is rebuilt from the checked items each time and holds the same
			// FileInfo objects.
			this.UninstallationList.Items.Clear();
			for (int i = 0; i < this.uninstallPackagesListBox.CheckedItems.Count; i++)
			{
				this.UninstallationList.Items.Add(this.uninstallPackagesListBox.CheckedItems[i]);
			}
			this.UninstallationPanel.Visible = true;
			this.UninstallationPanel.Enabled = true;
            this.uninstall.Focus();
		}
		
		private void PreviousuUninstallationClick(object sender, EventArgs e)
		{
			this.UninstallationPanel.Enabled = false;
			this.UninstallationPanel.Visible = false;
			this.UninstallationList.Items.Clear();
			this.UninstallBrowsePackagesPanel.Visible = true;
			this.UninstallBrowsePackagesPanel.Enabled = true;
            if (this.nextUBrowsePackages.Enabled)
            {
                nextUBrowsePackages.Focus();
            }
            else
            {
                uninstallPackagesListBox.Focus();
            }
		}

		/// <summary>
		/// Disables navigation, repaints, then removes the listed packages synchronously before
		/// re-enabling Next and Cancel. The list is disabled afterwards so the finished set cannot
		/// be changed.
		/// </summary>
		private void UninstallClick(object sender, EventArgs e)
		{
			this.previousuUninstallation.Enabled = false;
			this.uninstall.Enabled = false;
			this.canceluUninstallation.Enabled = false;
			this.UninstallationPanel.Update();
			this.uninstallPackages();
			this.nextuUninstallation.Enabled = true;
			this.UninstallationList.Enabled = false;
			this.canceluUninstallation.Enabled = true;
            this.nextuUninstallation.Focus();
		}
        /// <summary>
        /// Deletes every file named Blueprints.pak in the folder and all its subfolders. It is
        /// called after each install and after each package's uninstall.
        /// </summary>
        private static void DeleteAllBlueprintsPak(string installDir)
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(installDir);
            FileInfo[] selectedFiles = directoryInfo.GetFiles("Blueprints.pak", SearchOption.AllDirectories);
            foreach (FileInfo fileInfo in selectedFiles)
            {
                Console.WriteLine("delete " + fileInfo);
                fileInfo.Delete();
            }
        }
		
		private void NextuUninstallationClick(object sender, EventArgs e)
		{
			this.UninstallationPanel.Enabled = false;
			this.UninstallationPanel.Visible = false;
			// Only an empty finishedInfo2 gets the uninstall success text. Any text already there,
			// such as a red serz.exe message from removeXML, is kept.
			if(finishedInfo2.Text == "")
			{
				finishedInfo2.Text = "Uninstallation succesful!";
			}

			this.SuccesfullInstallPanel.Visible = true;
			this.SuccesfullInstallPanel.Enabled = true;
			this.button3.Focus();
		}
		
		/// <summary>
		/// Uninstalls each listed package in turn and deletes its .inf log afterwards. At the end
		/// it removes the uninstall-info folder if that folder has become empty.
		/// </summary>
		private void uninstallPackages()
		{
			FileInfo[] logFiles = new FileInfo[this.UninstallationList.Items.Count];
			for (int i = 0; i < logFiles.Length; i++)
			{
				// The items are the FileInfo objects that findPackages added, so the cast holds.
				logFiles[i] = (FileInfo)this.UninstallationList.Items[i];
			}
			for (int j = 0; j < logFiles.Length; j++)
			{
				this.uninstallProgressBar.Value = 0;
				string displayName = logFiles[j].Name;
				if (displayName.Length > 67)
				{
					string[] pathParts = this.breakDownPath(displayName);
					displayName = pathParts[pathParts.Length - 1];
					for (int k = pathParts.Length - 2; k >= 0; k--)
					{
						if (displayName.Length + pathParts[k].Length >= 64)
						{
							break;
						}
						displayName = "\\" + pathParts[k] + displayName;
					}
					displayName = "..." + displayName;
				}
				this.uninstallInfoLabel.Text = "Uninstalling " + logFiles[j].Name;
				this.uninstallInfoLabel.Update();
                this.uninstallPackage(logFiles[j]);
                // Blueprints.pak files are removed from the folder in the install box after every
                // package.
                DeleteAllBlueprintsPak(this.installDirectoryLabelInstall.Text);
				// Deleting the log removes the package from future package lists.
				logFiles[j].Delete();
			}
			Console.WriteLine();
			Console.WriteLine(this.uninstallDirectoryLabelInstall.Text + PACKAGE_UNINSTALL_INFORMATION_FOLDER_EXTENSION);
			Console.WriteLine();
			if (Directory.Exists(this.uninstallDirectoryLabelInstall.Text + PACKAGE_UNINSTALL_INFORMATION_FOLDER_EXTENSION))
			{
				DirectoryInfo directoryInfo = new DirectoryInfo(this.uninstallDirectoryLabelInstall.Text + PACKAGE_UNINSTALL_INFORMATION_FOLDER_EXTENSION);
				DirectoryInfo[] directories = directoryInfo.GetDirectories();
				FileInfo[] files = directoryInfo.GetFiles();
				if (files.Length == 0 && directories.Length == 0)
				{
					directoryInfo.Delete();
				}
			}
			else
			{
				Console.WriteLine("DID NOT FIND THE FILE");
			}
			this.uninstallInfoLabel.Text = "";
			this.uninstallInfoLabel.Update();
			this.CurrentUninstallingFile.Text = "Uninstallation Complete";
			this.CurrentUninstallingFile.Update();
		}
		
		/// <summary>
		/// Replays one .inf log in the order installPackage wrote it: route IDs, scenario and
		/// folder pairs, the entry count, then the file paths. Scenario records are removed from
		/// each folder's Scenarios file. Files are then deleted, .bak copies restored and emptied
		/// folders removed. Last, the route IDs whose folders are now gone are removed from
		/// Content\Routes.xml. Always returns 0.
		/// </summary>
		private int uninstallPackage(FileInfo uninstallInfo)
		{
			StreamReader streamReader = new StreamReader(uninstallInfo.FullName);
			string line = streamReader.ReadLine();
			if (line != null)
			{
				int idCount = 0;
				string[] routeIDs = new string[0];
				// The IDNO section is optional when reading, but a count line and the file list
				// are expected after whatever sections are present.
				if (line.Substring(0, 5) == "IDNO ")
				{
					idCount = int.Parse(line.Substring(5, line.Length - 5));
					for (int i = 0; i < idCount; i++)
					{
						line = streamReader.ReadLine();
						if (line.Substring(0, 3) == "ID ")
						{
							// Takes everything after "ID " as the route ID.
							routeIDs = this.addXMLLine(routeIDs, line.Substring(3, line.Length - 3));
						}
					}
					line = streamReader.ReadLine();
					Console.WriteLine("ID FOUND");
				}
				if (line.Substring(0, 13) == "SCENARIOIDNO ")
				{
					idCount = int.Parse(line.Substring(13, line.Length - 13));
					string[] scenarioIDs = new string[0];
					string[] scenarioRouteIDs = new string[0];
					for (int j = 0; j < idCount; j++)
					{
						line = streamReader.ReadLine();
						if (line.Substring(0, 3) == "ID ")
						{
							// Scenario lines are ID, the 36-character scenario ID, a space and the
							// 36-character folder name; the folder name is taken from the end of
							// the line.
							scenarioIDs = this.addXMLLine(scenarioIDs, line.Substring(3, 36));
							scenarioRouteIDs = this.addXMLLine(scenarioRouteIDs, line.Substring(line.Length - 36, 36));
						}
					}
					if (scenarioIDs.Length > 0)
					{
						string currentRouteID = scenarioRouteIDs[0];
						string[] collectedScenarioIDs = new string[0];
						for (int k = 0; k < scenarioIDs.Length; k++)
						{
							collectedScenarioIDs = this.addXMLLine(collectedScenarioIDs, scenarioIDs[k]);
							// Calls removeXML whenever the next pair names a different folder, and
							// after the last pair, passing the scenario IDs collected so far. For
							// example, the pairs (s1,F1), (s2,F1), (s3,F2) call it for F1 after s2
							// and for F2 after s3.
							if ((k < scenarioIDs.Length - 1 && currentRouteID != scenarioRouteIDs[k + 1]) || k == scenarioIDs.Length - 1)
							{
								// The scenario file is found at Content\Routes\<folder
								// name>\Scenarios.xml under the uninstall box's path.
								this.removeXML(collectedScenarioIDs, this.uninstallDirectoryLabelInstall.Text + "\\Content\\Routes\\" + currentRouteID + "\\Scenarios.xml", "\t\t<cScenarioProperties d:id=\"", false);
								if (k < scenarioIDs.Length - 1)
								{
									currentRouteID = scenarioRouteIDs[k + 1];
								}
							}
						}
					}
					line = streamReader.ReadLine();
					Console.WriteLine("SCENARIOID FOUND");
				}
				// The line after the sections is the entry count that installPackage wrote; the
				// bar's maximum is that count plus one.
				this.uninstallProgressBar.Maximum = int.Parse(line) + 1;
				int entryNumber = 1;
				string filePath;
				while ((filePath = streamReader.ReadLine()) != null)
				{
					// Paths that no longer exist, and logged directory entries, only advance the
					// bar.
					if (File.Exists(filePath))
					{
						string displayName = filePath;
						// Same shortening as during install, with 65 and 62 as the limits.
						if (displayName.Length > 65)
						{
							string[] pathParts = this.breakDownPath(displayName);
							displayName = pathParts[pathParts.Length - 1];
							for (int l = pathParts.Length - 2; l >= 0; l--)
							{
								if (displayName.Length + pathParts[l].Length >= 62)
								{
									break;
								}
								displayName = "\\" + pathParts[l] + displayName;
							}
							displayName = "..." + displayName;
						}
						this.CurrentUninstallingFile.Text = "Uninstalling " + displayName;
						this.CurrentUninstallingFile.Update();
						this.uninstallProgressBar.Value = entryNumber;
						FileInfo fileInfo = new FileInfo(filePath);
						DirectoryInfo directory = fileInfo.Directory;
						fileInfo.Delete();
						// If the install kept a backup, the backup is moved back to the original
						// name after the package's copy is deleted.
						if (File.Exists(filePath + ".bak"))
						{
							File.Move(filePath + ".bak", filePath);
						}
						// Removes the file's folder, and any parents left empty, after the file is
						// gone.
						this.delete(directory);
					}
					this.uninstallProgressBar.Value = entryNumber;
					this.uninstallProgressBar.Update();
					Application.DoEvents();
					entryNumber++;
				}
				if (routeIDs.Length > 0)
				{
					string[] removedRouteIDs = new string[0];
					for (int m = 0; m < routeIDs.Length; m++)
					{
						// A route ID is removed from Routes.xml only if its folder
						// Content\Routes\<ID> no longer exists, i.e. deleting the package's files
						// emptied that folder and it was removed.
						if (!Directory.Exists(this.uninstallDirectoryLabelInstall.Text + "\\Content\\Routes\\" + routeIDs[m]))
						{
							removedRouteIDs = this.addXMLLine(removedRouteIDs, routeIDs[m]);
						}
					}
					this.removeXML(removedRouteIDs, this.uninstallDirectoryLabelInstall.Text + "\\Content\\Routes.xml", "\t\t<cRouteProperties d:id=\"", true);
				}
				this.uninstallProgressBar.Value = this.uninstallProgressBar.Maximum;
			}
			streamReader.Close();
			return 0;
		}
		
		/// <summary>
		/// Deletes the folder if it has no files and no subfolders, then repeats on its parent. A
		/// chain of folders emptied by one deletion is thus removed up to the first folder that is
		/// not empty; the folder in the uninstall box itself is kept.
		/// </summary>
		private void delete(DirectoryInfo dir)
		{
			if (dir.FullName.CompareTo(this.uninstallDirectoryLabelInstall.Text) != 0)
			{
				FileInfo[] files = dir.GetFiles();
				DirectoryInfo[] directories = dir.GetDirectories();
				if (directories.Length == 0 && files.Length == 0)
				{
					DirectoryInfo parent = dir.Parent;
					dir.Delete();
					if (Directory.Exists(dir.Parent.FullName))
					{
						this.delete(parent);
					}
				}
			}
		}
		
		/// <summary>
		/// Removes the given IDs from a record file using the same line layout as addToXML. Records
		/// are located by startTag and by the DevString line seven lines below, and records whose
		/// ID is listed are left out when the file is rewritten. For scenarios (route false),
		/// serz.exe is run on the .bin first and on the rewritten .xml afterwards, and the .xml is
		/// then deleted. If no records would remain, the file is not rewritten and the matching
		/// .bin is deleted instead.
		/// </summary>
		private void removeXML(string[] packageIDs, string xmlFile, string startTag, bool route)
		{
			if (!route)
			{
				// Swaps xml for bin in the last three characters to get the file that serz.exe is
				// run on.
				string binFile = xmlFile.Substring(0, xmlFile.Length - 3) + "bin";
				Process process = new Process();
				process.StartInfo.CreateNoWindow = true;
				process.StartInfo.Arguments = "\"" + binFile + "\"";
				if (File.Exists(this.currentDirectory + "\\serz.exe"))
				{
					process.StartInfo.FileName = this.currentDirectory + "\\serz.exe";
				}
				else if (File.Exists(this.installDirectoryLabelInstall.Text + "\\serz.exe"))
				{
					process.StartInfo.FileName = this.installDirectoryLabelInstall.Text + "\\serz.exe";
				}
				else
				{
					this.finishedInfo2.ForeColor = Color.Red;
					this.finishedInfo2.Text = "Uninstall Not Complete - serz.exe could not be located";
					// Without serz.exe the scenario file is left untouched and the result page
					// shows the red message.
					return;
				}
				if (File.Exists(binFile))
				{
					process.Start();
					process.WaitForExit();
				}
			}
			Console.WriteLine(xmlFile);
			// A missing XML file means nothing is removed.
			if (File.Exists(xmlFile))
			{
				StreamReader streamReader = new StreamReader(xmlFile);
				string[] xmlLines = new string[0];
				Form1.idLocation[] recordLocations = new Form1.idLocation[0];
				string line;
				while ((line = streamReader.ReadLine()) != null)
				{
					xmlLines = this.addXMLLine(xmlLines, line);
				}
				streamReader.Close();
				string devStringTag = "\t\t\t\t\t<DevString d:type=\"cDeltaString\">";
				for (int i = 3; i < xmlLines.Length - 2; i++)
				{
					if (xmlLines[i].Length > startTag.Length && xmlLines[i].Substring(0, startTag.Length) == startTag)
					{
						if (xmlLines[i + 7].Substring(0, devStringTag.Length) == devStringTag)
						{
							recordLocations = this.addID(recordLocations, xmlLines[i + 7].Substring(devStringTag.Length, 36), i);
						}
						else
						{
							Console.WriteLine("GUID TAG NOT FOUND");
						}
					}
				}
				if (recordLocations.Length > 0)
				{
					recordLocations[recordLocations.Length - 1].end = xmlLines.Length - 3;
				}
				Form1.idLocation[] keptRecords = new Form1.idLocation[0];
				for (int j = 0; j < recordLocations.Length; j++)
				{
					if (!this.contains(packageIDs, recordLocations[j]))
					{
						keptRecords = this.addID(keptRecords, recordLocations[j]);
					}
				}
				// The file is rewritten only when at least one record is kept.
				if (keptRecords.Length > 0)
				{
					StreamWriter streamWriter = new StreamWriter(xmlFile);
					streamWriter.WriteLine(xmlLines[0]);
					streamWriter.WriteLine(xmlLines[1]);
					streamWriter.WriteLine(xmlLines[2]);
					for (int k = 0; k < keptRecords.Length; k++)
					{
						for (int l = keptRecords[k].start; l <= keptRecords[k].end; l++)
						{
							streamWriter.WriteLine(xmlLines[l]);
						}
					}
					streamWriter.WriteLine(xmlLines[xmlLines.Length - 2]);
					streamWriter.WriteLine(xmlLines[xmlLines.Length - 1]);
					streamWriter.Close();
					if (!route)
					{
						Process process = new Process();
						process.StartInfo.CreateNoWindow = true;
						process.StartInfo.Arguments = "\"" + xmlFile + "\"";
						if (File.Exists(this.currentDirectory + "\\serz.exe"))
						{
							process.StartInfo.FileName = this.currentDirectory + "\\serz.exe";
						}
						else if (File.Exists(this.installDirectoryLabelInstall.Text + "\\serz.exe"))
						{
							process.StartInfo.FileName = this.installDirectoryLabelInstall.Text + "\\serz.exe";
						}
						else
						{
							this.finishedInfo2.ForeColor = Color.Red;
							this.finishedInfo2.Text = "was not successfully installed - serz.exe could not be located";
							return;
						}
						if (File.Exists(xmlFile))
						{
							process.Start();
							process.WaitForExit();
						}
					}
				}
				else
				{
					// With no records left, the .bin named like the XML is deleted. For Routes.xml
					// this targets Routes.bin, and Routes.xml itself stays as it was.
					string binFile = xmlFile.Substring(0, xmlFile.Length - 3) + "bin";
					if (File.Exists(binFile))
					{
						File.Delete(binFile);
					}
				}
				// For scenarios, the .xml is always deleted at the end.
				if (!route && File.Exists(xmlFile))
				{
					File.Delete(xmlFile);
				}
			}
		}

        #endregion

        #region Key Event Handling

		// On "Enter" key events on the file paths, call the next button events
		private void chooseIPackageEnter(object sender, KeyPressEventArgs e)
		{
			// KeyChar '\r' is the Enter key. The Next handler runs only when its button is
			// enabled, matching what a click could do.
			if (e.KeyChar == '\r')
			{
				if (this.nextIChoosePackage.Enabled)
				{
					this.NextIChoosePackageClick(sender, e);
				}
			}
		}
		
		private void chooseIDirectoryEnter(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				if (this.nextIChooseDirectory.Enabled)
				{
					this.NextIChooseDirectoryClick(sender, e);
				}
			}
		}
		
		private void chooseUDirectoryEnter(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				if (this.nextUChooseDirectory.Enabled)
				{
					this.NextUChooseDirectoryClick(sender, e);
				}
			}
		}
		
		private void chooseUPackageEnter(object sender, KeyPressEventArgs e)
		{
            // On any key press, selects or deselects the current item to match its checked state,
            // so the highlight follows the check box. With no current item there is nothing to do.
            if (this.uninstallPackagesListBox.SelectedIndex >= 0)
            {
                this.uninstallPackagesListBox.SetSelected(this.uninstallPackagesListBox.SelectedIndex, this.uninstallPackagesListBox.GetItemChecked(this.uninstallPackagesListBox.SelectedIndex));
            }
		}
		
        #endregion

        #region Other
        /// <summary>
        /// Get the RailSim install location from the registry
        /// </summary>
        /// <returns>The install location, or an empty string if it was not found</returns>
		private static string getRailSim()
		{
			string result = "";
			RegistryKey localMachine = Registry.LocalMachine;
			// Reads the game's uninstall entry under HKLM. 32-bit registrations on 64-bit Windows
			// live under Wow6432Node, which is tried next.
			RegistryKey registryKey = localMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{0824EE6D-137F-4B83-9628-8E7B000BEBA6}", false);
			if (registryKey == null)
			{
				registryKey = localMachine.OpenSubKey("SOFTWARE\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{0824EE6D-137F-4B83-9628-8E7B000BEBA6}", false);
			}
			if (registryKey != null)
			{
				result = registryKey.GetValue("InstallLocation").ToString();
				Console.WriteLine(result);
				// Drops one trailing backslash, e.g. C:\Games\Sim\ becomes C:\Games\Sim, because
				// callers append paths that start with a backslash.
				if (result.Length > 0 && result[result.Length - 1] == '\\')
				{
					result = result.Substring(0, result.Length - 1);
				}
			}
			return result;
		}
		
		/// <summary>
		/// Static copy of addXMLLine, so that Main, which has no form instance yet, can collect
		/// package paths.
		/// </summary>
		private static string[] addElement(string[] routesXML, string nextLine)
		{
			string[] array = new string[routesXML.Length + 1];
			for (int i = 0; i < routesXML.Length; i++)
			{
				array[i] = routesXML[i];
			}
			array[array.Length - 1] = nextLine;
			return array;
		}
		
		/// <summary>
		/// Joins every backslash-separated part except the last, e.g. C:\Tools\pm.exe gives
		/// C:\Tools. An empty path gives an empty string.
		/// </summary>
		private string removeEXE(string path)
		{
			string[] parts = this.breakDownPath(path);
			string folder = "";
			if (path.Length > 0)
			{
				for (int i = 0; i < parts.Length - 1; i++)
				{
					folder += parts[i];
					if (i < parts.Length - 2)
					{
						folder += "\\";
					}
				}
			}
			return folder;
		}
		
		/// <summary>
		/// Reads the whole file and checks it as text, so the same rules apply to files on disk and
		/// to fragments inside packages.
		/// </summary>
		private static bool ValidateXMLFromFile(string filename, eSchema schema)
		{
			TextReader textReader = new StreamReader(filename);
			string sourceString = textReader.ReadToEnd();
			textReader.Close();
			return Form1.ValidateXMLFromString(sourceString, schema);
		}
		
		/// <summary>
		/// Checks that the text is well-formed XML and, for routesXSL, checks it against the
		/// embedded routes schema. The root cRecordSet is renamed with the d: prefix declared on
		/// it. Text without that root, such as a package fragment, is first wrapped in a full
		/// record set so that it can be parsed. Any load error or schema message makes the result
		/// false.
		/// </summary>
		private static bool ValidateXMLFromString(string sourceString, eSchema schema)
		{
			// Renaming the root puts it into the namespace that the same tag binds to d:.
			string xml = sourceString.Replace("<cRecordSet xmlns", "<d:cRecordSet xmlns");
			xml = xml.Replace("</cRecordSet>", "</d:cRecordSet>");
			if (xml.IndexOf("<d:cRecordSet xmlns") == -1)
			{
				xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n" + "<d:cRecordSet xmlns:d=\"http://www.kuju.com/TnT/2003/Delta\" d:version=\"1.0\" d:id=\"1\">\r\n" + "\t<Record>\r\n" + xml + "\t</Record>\r\n" + "</d:cRecordSet>\r\n";
			}
			StringReader documentReader = new StringReader(xml);
			XmlDocument xmlDocument = new XmlDocument();
			// Reset before each run. XMLValidationEvent clears it for each schema error or warning
			// reported.
			Form1.sXMLIsValid = true;
			try
			{
				xmlDocument.Load(documentReader);
			}
			catch (XmlException ex)
			{
				Console.WriteLine (ex.Message);
				Form1.sXMLIsValid = false;
			}
			// The schema check runs only for routesXSL, and only if the text parsed.
			if (Form1.sXMLIsValid && schema == eSchema.routesXSL)
			{
				StringReader input = new StringReader(Resources.Routes);
				XmlReader schemaReader = XmlReader.Create(input);
				xmlDocument.Schemas.Add(null, schemaReader);
				xmlDocument.Validate(new ValidationEventHandler(Form1.XMLValidationEvent));
			}
			return Form1.sXMLIsValid;
		}
		
		private static void XMLValidationEvent(object sender, ValidationEventArgs args)
		{
			Console.WriteLine(args.Message);
			Form1.sXMLIsValid = false;
		}
		
		/// <summary>
		/// Only routesXSL changes the behaviour; the other values check well-formedness only.
		/// </summary>
		private enum eSchema
		{
			noXSL,
			routesXSL,
			sxenariosXSL
		}

		/// <summary>
		/// One record in a parsed XML file: its 36-character ID and its first and last line
		/// indices, both inclusive.
		/// </summary>
		private struct idLocation
		{
			public string id;
			public int start;
			public int end;
		}

        #endregion
		
		/// <summary>
		/// Records the executable's folder and the launch mode before building the controls. A
		/// single -Uninstall argument selects uninstall mode; any other non-empty array is taken as
		/// package paths, so Main passes only checked .rpk paths here. An empty array leaves both
		/// flags off, and the form opens on its introduction page.
		/// </summary>
		public Form1(string[] args, bool noButtons)
		{
			this.currentDirectory = this.removeEXE(System.Windows.Forms.Application.ExecutablePath);
			if (args.Length > 0)
			{
                if (args.Length == 1 && args[0] == "-Uninstall")
                {
                    // Uninstall Mode
                    this.uninstallMode = true;
                }
                else
                {
				    this.noButtons = noButtons;
				    this.hasArguments = true;
				    this.inputArgs = args;
                }
			}
			this.InitializeComponent();
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
    }
}
