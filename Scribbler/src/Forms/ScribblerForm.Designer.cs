namespace Scribbler.Forms
{
    partial class ScribblerForm
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ribbonControl1 = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.ribbonPageHome = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageView = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageSmartEdit = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroupBook = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroupEdit = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroupCount = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroupStartPage = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroupLeft = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroupRight = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.deleteItemBtn = new DevExpress.XtraBars.BarButtonItem();
            this.backupBtn = new DevExpress.XtraBars.BarButtonItem();
            this.singleDocumentBtn = new DevExpress.XtraBars.BarButtonItem();
            this.settingsBtn = new DevExpress.XtraBars.BarButtonItem();
            this.pastePlainTextBtn = new DevExpress.XtraBars.BarButtonItem();
            this.liveSpellingBtn = new DevExpress.XtraBars.BarButtonItem();
            this.zoomInBtn = new DevExpress.XtraBars.BarButtonItem();
            this.zoomOutBtn = new DevExpress.XtraBars.BarButtonItem();
            this.pageWordCountBtn = new DevExpress.XtraBars.BarButtonItem();
            this.manuscriptWordCountBtn = new DevExpress.XtraBars.BarButtonItem();
            this.fragmentsWordCountBtn = new DevExpress.XtraBars.BarButtonItem();
            this.mailingListBtn = new DevExpress.XtraBars.BarButtonItem();
            this.documentBtn = new DevExpress.XtraBars.BarButtonItem();
            this.SearchAllBtn = new DevExpress.XtraBars.BarButtonItem();
            this.fragmentsBtn = new DevExpress.XtraBars.BarButtonItem();
            this.ResearchBtn = new DevExpress.XtraBars.BarButtonItem();
            this.notesBtn = new DevExpress.XtraBars.BarButtonItem();
            this.barStatsBtn = new DevExpress.XtraBars.BarButtonItem();
            this.smartEditBtn = new DevExpress.XtraBars.BarButtonItem();
            this.statsPopup = new DevExpress.XtraBars.PopupMenu();
            this.dailyFiguresBtn = new DevExpress.XtraBars.BarButtonItem();
            this.currentMonthStatsBtn = new DevExpress.XtraBars.BarButtonItem();
            this.configureStatsBtn = new DevExpress.XtraBars.BarButtonItem();
            this.scenesTabsMenu = new DevExpress.XtraBars.PopupMenu();
            this.closeAllButThisBtn = new DevExpress.XtraBars.BarButtonItem();
            this.closeAllToRightBtn = new DevExpress.XtraBars.BarButtonItem();
            this.closeAllToLeftBtn = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonStatusBar1 = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
            this.wordCountText = new DevExpress.XtraBars.BarStaticItem();
            this.panelControlLeft = new DevExpress.XtraEditors.PanelControl();
            this.splitterControl1 = new DevExpress.XtraEditors.SplitterControl();
            this.xtraTabControlLeft = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPageManuscript = new DevExpress.XtraTab.XtraTabPage();
            this.xtraTabPageFragments = new DevExpress.XtraTab.XtraTabPage();
            this.xtraTabPageSearch = new DevExpress.XtraTab.XtraTabPage();
            this.treeListManuscript = new DevExpress.XtraTreeList.TreeList();
            this.treeListFragments = new DevExpress.XtraTreeList.TreeList();
            this.searchBox = new System.Windows.Forms.TextBox();
            this.searchLayout = new System.Windows.Forms.TableLayoutPanel();
            this.treeListSearchDocument = new DevExpress.XtraTreeList.TreeList();
            this.treeListSearchFragments = new DevExpress.XtraTreeList.TreeList();
            this.treeListSearchResearch = new DevExpress.XtraTreeList.TreeList();
            this.panelControlRight = new DevExpress.XtraEditors.PanelControl();
            this.splitterControl2 = new DevExpress.XtraEditors.SplitterControl();
            this.xtraTabControlRight = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPageResearchRight = new DevExpress.XtraTab.XtraTabPage();
            this.xtraTabPageNotes = new DevExpress.XtraTab.XtraTabPage();
            this.tabPageStats = new DevExpress.XtraTab.XtraTabPage();
            this.SmartEdit = new DevExpress.XtraTab.XtraTabPage();
            this.treeListResearch = new DevExpress.XtraTreeList.TreeList();
            this.statsTypeCombo = new DevExpress.XtraEditors.ComboBoxEdit();
            this.statsButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.refreshWordCountBtn = new System.Windows.Forms.Button();
            this.chartBtn = new System.Windows.Forms.Button();
            this.gridStats = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.xtraTabControlWordProcessor = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabStartPage = new DevExpress.XtraTab.XtraTabPage();
            this.pictureEdit1 = new DevExpress.XtraEditors.PictureEdit();
            this.pictureEdit2 = new DevExpress.XtraEditors.PictureEdit();
            this.pictureEdit3 = new DevExpress.XtraEditors.PictureEdit();
            this.singleDocumentLabel = new DevExpress.XtraEditors.LabelControl();
            this.backupLabel = new DevExpress.XtraEditors.LabelControl();
            this.recentLabel = new DevExpress.XtraEditors.LabelControl();
            this.saveDocsTimer = new System.Windows.Forms.Timer(this.components);
            this.recentlyOpenedTimer = new System.Windows.Forms.Timer(this.components);
            this.dailyWordCountTimer = new System.Windows.Forms.Timer(this.components);
            this.sceneWordCountTimer = new System.Windows.Forms.Timer(this.components);
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.spellChecker1 = new DevExpress.XtraSpellChecker.SpellChecker();
            this.spellCheckerNotes = new DevExpress.XtraSpellChecker.SpellChecker();
            this.dockManager1 = new DevExpress.XtraBars.Docking.DockManager();
            this.SuspendLayout();
            //
            // ribbonControl1
            //
            this.ribbonControl1.Controls.Add(this.ribbonPageHome);
            this.ribbonControl1.Controls.Add(this.ribbonPageView);
            this.ribbonControl1.Controls.Add(this.ribbonPageSmartEdit);
            this.ribbonPageHome.Text = "Home";
            this.ribbonPageHome.Groups.AddRange(new System.Windows.Forms.Control[] { this.ribbonPageGroupBook, this.ribbonPageGroupEdit, this.ribbonPageGroupCount, this.ribbonPageGroupStartPage });
            this.ribbonPageView.Text = "View";
            this.ribbonPageView.Groups.AddRange(new System.Windows.Forms.Control[] { this.ribbonPageGroupLeft, this.ribbonPageGroupRight });
            this.ribbonPageSmartEdit.Text = "Smart Edit";
            this.ribbonPageGroupBook.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.deleteItemBtn, this.backupBtn, this.singleDocumentBtn, this.settingsBtn, this.mailingListBtn });
            this.ribbonPageGroupEdit.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.pastePlainTextBtn, this.liveSpellingBtn, this.zoomInBtn, this.zoomOutBtn });
            this.ribbonPageGroupCount.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.pageWordCountBtn, this.manuscriptWordCountBtn, this.fragmentsWordCountBtn });
            this.ribbonPageGroupLeft.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.documentBtn, this.SearchAllBtn, this.fragmentsBtn });
            this.ribbonPageGroupRight.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.ResearchBtn, this.notesBtn, this.barStatsBtn, this.smartEditBtn });
            this.deleteItemBtn.Caption = "Delete";
            this.deleteItemBtn.ItemClick += this.DeleteItemClick;
            this.backupBtn.Caption = "Back up";
            this.backupBtn.ItemClick += this.backupClick;
            this.singleDocumentBtn.Caption = "Export";
            this.singleDocumentBtn.ItemClick += this.singleDocumentClick;
            this.settingsBtn.Caption = "Settings";
            this.settingsBtn.ItemClick += this.settingsClick;
            this.pastePlainTextBtn.Caption = "Paste plain text";
            this.pastePlainTextBtn.ItemClick += this.PastePlainTextClick;
            this.liveSpellingBtn.Caption = "Live spelling";
            this.liveSpellingBtn.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.liveSpellingBtn.ItemClick += this.liveSpellingClick;
            this.zoomInBtn.Caption = "Zoom in";
            this.zoomInBtn.ItemClick += this.ZoomInClick;
            this.zoomOutBtn.Caption = "Zoom out";
            this.zoomOutBtn.ItemClick += this.ZoomOutClick;
            this.pageWordCountBtn.Caption = "Word count";
            this.pageWordCountBtn.ItemClick += this.pageWordCountClick;
            this.manuscriptWordCountBtn.Caption = "Manuscript words";
            this.manuscriptWordCountBtn.ItemClick += this.manuscriptWordCountClick;
            this.fragmentsWordCountBtn.Caption = "Fragments words";
            this.fragmentsWordCountBtn.ItemClick += this.fragmentsWordCountClick;
            this.mailingListBtn.Caption = "Mailing list";
            this.mailingListBtn.ItemClick += this.MailingListClick;
            this.documentBtn.Caption = "Manuscript";
            this.documentBtn.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.documentBtn.ItemClick += this.ContentClick;
            this.SearchAllBtn.Caption = "Find in project";
            this.SearchAllBtn.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.SearchAllBtn.ItemClick += this.FindInProjectClick;
            this.fragmentsBtn.Caption = "Fragments";
            this.fragmentsBtn.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.fragmentsBtn.ItemClick += this.FragmentsClick;
            this.ResearchBtn.Caption = "Research";
            this.ResearchBtn.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.ResearchBtn.ItemClick += this.ResearchClick;
            this.notesBtn.Caption = "Notes";
            this.notesBtn.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.notesBtn.ItemClick += this.NotesClick;
            this.barStatsBtn.Caption = "Stats";
            this.barStatsBtn.DropDownControl = this.statsPopup;
            this.barStatsBtn.ItemClick += this.statsClick;
            this.smartEditBtn.Caption = "Smart Edit";
            this.smartEditBtn.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.smartEditBtn.ItemClick += this.smartEditOpenClick;
            //
            // statsPopup, scenesTabsMenu
            //
            this.statsPopup.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.dailyFiguresBtn, this.currentMonthStatsBtn, this.configureStatsBtn });
            this.statsPopup.Opening += this.DailyStatsPopup;
            this.dailyFiguresBtn.Caption = "Daily figures";
            this.dailyFiguresBtn.ItemClick += this.statsMenuClick;
            this.currentMonthStatsBtn.Caption = "This month's chart";
            this.currentMonthStatsBtn.ItemClick += this.ChartClick;
            this.configureStatsBtn.Caption = "Charts";
            this.configureStatsBtn.ItemClick += this.ConfigureCharts;
            this.scenesTabsMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.closeAllButThisBtn, this.closeAllToRightBtn, this.closeAllToLeftBtn });
            this.closeAllButThisBtn.Caption = "Close all but this";
            this.closeAllButThisBtn.ItemClick += this.closeAllButThisClick;
            this.closeAllToRightBtn.Caption = "Close all to the right";
            this.closeAllToRightBtn.ItemClick += this.closeAllToRightClick;
            this.closeAllToLeftBtn.Caption = "Close all to the left";
            this.closeAllToLeftBtn.ItemClick += this.closeAllToLeftClick;
            this.ribbonStatusBar1.Items.Add(this.wordCountText);
            //
            // panelControlLeft: the manuscript, the fragments and the search
            //
            this.panelControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelControlLeft.Width = 240;
            this.panelControlLeft.Controls.Add(this.xtraTabControlLeft);
            this.splitterControl1.Dock = System.Windows.Forms.DockStyle.Left;
            this.xtraTabControlLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraTabControlLeft.SelectedIndexChanged += this.LeftPageChanged;
            this.xtraTabControlLeft.TabPages.Add(this.xtraTabPageManuscript);
            this.xtraTabControlLeft.TabPages.Add(this.xtraTabPageFragments);
            this.xtraTabControlLeft.TabPages.Add(this.xtraTabPageSearch);
            this.xtraTabPageManuscript.Text = "Manuscript";
            this.xtraTabPageManuscript.Controls.Add(this.treeListManuscript);
            this.xtraTabPageFragments.Text = "Fragments";
            this.xtraTabPageFragments.Controls.Add(this.treeListFragments);
            this.xtraTabPageSearch.Text = "Search";
            this.xtraTabPageSearch.Controls.Add(this.searchLayout);
            this.xtraTabPageSearch.Controls.Add(this.searchBox);
            this.searchBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.searchBox.KeyDown += this.SearchBoxKeyDown;
            this.searchLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.searchLayout.ColumnCount = 1;
            this.searchLayout.Controls.Add(new System.Windows.Forms.Label { Text = "Manuscript", AutoSize = true }, 0, 0);
            this.searchLayout.Controls.Add(this.treeListSearchDocument, 0, 1);
            this.searchLayout.Controls.Add(new System.Windows.Forms.Label { Text = "Fragments", AutoSize = true }, 0, 2);
            this.searchLayout.Controls.Add(this.treeListSearchFragments, 0, 3);
            this.searchLayout.Controls.Add(new System.Windows.Forms.Label { Text = "Research", AutoSize = true }, 0, 4);
            this.searchLayout.Controls.Add(this.treeListSearchResearch, 0, 5);
            for (int row = 0; row < 6; row++)
            {
                this.searchLayout.RowStyles.Add(row % 2 == 0 ? new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize) : new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33F));
            }

            foreach (var tree in new[] { this.treeListManuscript, this.treeListFragments, this.treeListResearch })
            {
                tree.Dock = System.Windows.Forms.DockStyle.Fill;
                tree.AllowDrop = true;
                tree.KeyFieldName = "ID";
                tree.ParentFieldName = "ParentId";
                tree.CaptionFieldName = "Caption";
                tree.BeforeDragNode += this.BeforeDragNode;
                tree.BeforeDropNode += this.BeforeDropNode;
                tree.AfterDropNode += this.TreelistAfterDrop;
                tree.DragDrop += this.TreelistDragDrop;
                tree.DragOver += this.TreelistDragOver;
                tree.DragEnter += this.TreelistDragEnter;
                tree.MouseDown += this.TreeMouseDown;
                tree.NodeMouseClick += this.TreeNodeClick;
                tree.NodeMouseDoubleClick += this.TreeNodeDoubleClick;
                tree.AfterSelect += this.TreeAfterSelect;
            }

            this.treeListManuscript.CustomColumnSort += this.treeListManuscript_CustomColumnSort;
            foreach (var tree in new[] { this.treeListSearchDocument, this.treeListSearchFragments, this.treeListSearchResearch })
            {
                tree.Dock = System.Windows.Forms.DockStyle.Fill;
                tree.CaptionFieldName = "DisplayExtract";
                tree.NodeMouseClick += this.SearchResultClick;
            }
            //
            // panelControlRight: the research, the notes, the stats and smart edit
            //
            this.panelControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelControlRight.Width = 300;
            this.panelControlRight.Controls.Add(this.xtraTabControlRight);
            this.splitterControl2.Dock = System.Windows.Forms.DockStyle.Right;
            this.xtraTabControlRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraTabControlRight.SelectedIndexChanged += this.RightPageChanged;
            this.xtraTabControlRight.TabPages.Add(this.xtraTabPageResearchRight);
            this.xtraTabControlRight.TabPages.Add(this.xtraTabPageNotes);
            this.xtraTabControlRight.TabPages.Add(this.tabPageStats);
            this.xtraTabControlRight.TabPages.Add(this.SmartEdit);
            this.xtraTabPageResearchRight.Text = "Research";
            this.xtraTabPageResearchRight.Controls.Add(this.treeListResearch);
            this.xtraTabPageNotes.Text = "Notes";
            this.xtraTabPageNotes.AutoScroll = true;
            this.xtraTabPageNotes.Resize += this.notesUserControl_Resize;
            this.tabPageStats.Text = "Stats";
            this.tabPageStats.Controls.Add(this.gridStats);
            this.tabPageStats.Controls.Add(this.statsButtons);
            this.tabPageStats.Controls.Add(this.statsTypeCombo);
            this.SmartEdit.Text = "Smart Edit";
            this.statsTypeCombo.Dock = System.Windows.Forms.DockStyle.Top;
            this.statsTypeCombo.Items.AddRange(new object[] { "Manuscript", "Fragments", "Manuscript and fragments" });
            this.statsTypeCombo.SelectedIndex = 0;
            this.statsTypeCombo.SelectedIndexChanged += this.StatsTypeChange;
            this.statsButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.statsButtons.AutoSize = true;
            this.statsButtons.Controls.Add(this.refreshWordCountBtn);
            this.statsButtons.Controls.Add(this.chartBtn);
            this.refreshWordCountBtn.Text = "Refresh";
            this.refreshWordCountBtn.Click += this.refreshWordCountClick;
            this.chartBtn.Text = "Chart";
            this.chartBtn.Click += this.chartClick;
            this.gridStats.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridView1.Columns.Add(new DevExpress.XtraGrid.Columns.GridColumn { FieldName = "DateString", Caption = "Date", SummaryItem = new DevExpress.XtraGrid.GridColumnSummaryItem { FieldName = "DateString" } });
            this.gridView1.Columns.Add(new DevExpress.XtraGrid.Columns.GridColumn { FieldName = "WordCount", Caption = "Words", SummaryItem = new DevExpress.XtraGrid.GridColumnSummaryItem { FieldName = "DisplayTotalWordCount" } });
            this.gridView1.CustomSummaryCalculate += this.WordCountTotalCalculate;
            this.gridStats.MainView = this.gridView1;
            //
            // xtraTabControlWordProcessor: the start page and the scenes
            //
            this.xtraTabControlWordProcessor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraTabControlWordProcessor.AllowDrop = true;
            this.xtraTabControlWordProcessor.TabPages.Add(this.xtraTabStartPage);
            this.xtraTabControlWordProcessor.MouseDown += this.TabControlMouseDown;
            this.xtraTabControlWordProcessor.MouseMove += this.TabControlMouseMove;
            this.xtraTabControlWordProcessor.DragOver += this.TabControlDragOver;
            this.xtraTabControlWordProcessor.SelectedIndexChanged += this.WordProcessorPageChanged;
            this.xtraTabStartPage.Text = "Start";
            this.xtraTabStartPage.Controls.Add(this.pictureEdit1);
            this.xtraTabStartPage.Controls.Add(this.pictureEdit2);
            this.xtraTabStartPage.Controls.Add(this.pictureEdit3);
            this.pictureEdit1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureEdit1.Controls.Add(this.recentLabel);
            this.pictureEdit2.Dock = System.Windows.Forms.DockStyle.Top;
            this.pictureEdit2.Height = 56;
            this.pictureEdit2.Controls.Add(this.singleDocumentLabel);
            this.pictureEdit2.Controls.Add(this.backupLabel);
            this.pictureEdit3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pictureEdit3.Height = 24;
            this.singleDocumentLabel.Text = "Export the manuscript";
            this.singleDocumentLabel.Location = new System.Drawing.Point(24, 20);
            this.singleDocumentLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.singleDocumentLabel.Click += this.singleDocumentLabelClick;
            this.backupLabel.Text = "Back up the book";
            this.backupLabel.Location = new System.Drawing.Point(220, 20);
            this.backupLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.backupLabel.Click += this.backupLabelClick;
            this.recentLabel.Text = "Recently opened";
            this.recentLabel.Font = new System.Drawing.Font(this.Font.FontFamily, 12F);
            this.recentLabel.Location = new System.Drawing.Point(24, 12);
            //
            // timers, dialogs, spell checkers, dock manager
            //
            this.saveDocsTimer.Interval = 30000;
            this.saveDocsTimer.Tick += this.saveDocsEvent;
            this.recentlyOpenedTimer.Interval = 60000;
            this.recentlyOpenedTimer.Tick += this.recentlyOpenedSave;
            this.dailyWordCountTimer.Interval = 300000;
            this.dailyWordCountTimer.Tick += this.dailyWordCountEv;
            this.sceneWordCountTimer.Interval = 2000;
            this.sceneWordCountTimer.Tick += this.SceneWordCountTick;
            this.components.Add(this.spellChecker1);
            this.components.Add(this.spellCheckerNotes);
            this.components.Add(this.dockManager1);
            this.dockManager1.ClosingPanel += this.NotesPanelClosing;
            this.dockManager1.StartDocking += this.dockManager1_StartDocking;
            //
            // ScribblerForm
            //
            this.ClientSize = new System.Drawing.Size(1100, 700);
            this.Controls.Add(this.xtraTabControlWordProcessor);
            this.Controls.Add(this.splitterControl2);
            this.Controls.Add(this.panelControlRight);
            this.Controls.Add(this.splitterControl1);
            this.Controls.Add(this.panelControlLeft);
            this.Controls.Add(this.ribbonStatusBar1);
            this.Controls.Add(this.ribbonControl1);
            this.Text = "Scribbler";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl1;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageHome;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageView;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageSmartEdit;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupBook;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupEdit;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupCount;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupStartPage;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupLeft;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupRight;
        private DevExpress.XtraBars.BarButtonItem deleteItemBtn;
        private DevExpress.XtraBars.BarButtonItem backupBtn;
        private DevExpress.XtraBars.BarButtonItem singleDocumentBtn;
        private DevExpress.XtraBars.BarButtonItem settingsBtn;
        private DevExpress.XtraBars.BarButtonItem pastePlainTextBtn;
        private DevExpress.XtraBars.BarButtonItem liveSpellingBtn;
        private DevExpress.XtraBars.BarButtonItem zoomInBtn;
        private DevExpress.XtraBars.BarButtonItem zoomOutBtn;
        private DevExpress.XtraBars.BarButtonItem pageWordCountBtn;
        private DevExpress.XtraBars.BarButtonItem manuscriptWordCountBtn;
        private DevExpress.XtraBars.BarButtonItem fragmentsWordCountBtn;
        private DevExpress.XtraBars.BarButtonItem mailingListBtn;
        private DevExpress.XtraBars.BarButtonItem documentBtn;
        private DevExpress.XtraBars.BarButtonItem SearchAllBtn;
        private DevExpress.XtraBars.BarButtonItem fragmentsBtn;
        private DevExpress.XtraBars.BarButtonItem ResearchBtn;
        private DevExpress.XtraBars.BarButtonItem notesBtn;
        private DevExpress.XtraBars.BarButtonItem barStatsBtn;
        private DevExpress.XtraBars.BarButtonItem smartEditBtn;
        private DevExpress.XtraBars.PopupMenu statsPopup;
        private DevExpress.XtraBars.BarButtonItem dailyFiguresBtn;
        private DevExpress.XtraBars.BarButtonItem currentMonthStatsBtn;
        private DevExpress.XtraBars.BarButtonItem configureStatsBtn;
        private DevExpress.XtraBars.PopupMenu scenesTabsMenu;
        private DevExpress.XtraBars.BarButtonItem closeAllButThisBtn;
        private DevExpress.XtraBars.BarButtonItem closeAllToRightBtn;
        private DevExpress.XtraBars.BarButtonItem closeAllToLeftBtn;
        private DevExpress.XtraBars.Ribbon.RibbonStatusBar ribbonStatusBar1;
        private DevExpress.XtraBars.BarStaticItem wordCountText;
        private DevExpress.XtraEditors.PanelControl panelControlLeft;
        private DevExpress.XtraEditors.SplitterControl splitterControl1;
        private DevExpress.XtraTab.XtraTabControl xtraTabControlLeft;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageManuscript;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageFragments;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageSearch;
        private DevExpress.XtraTreeList.TreeList treeListManuscript;
        private DevExpress.XtraTreeList.TreeList treeListFragments;
        private System.Windows.Forms.TextBox searchBox;
        private System.Windows.Forms.TableLayoutPanel searchLayout;
        private DevExpress.XtraTreeList.TreeList treeListSearchDocument;
        private DevExpress.XtraTreeList.TreeList treeListSearchFragments;
        private DevExpress.XtraTreeList.TreeList treeListSearchResearch;
        private DevExpress.XtraEditors.PanelControl panelControlRight;
        private DevExpress.XtraEditors.SplitterControl splitterControl2;
        private DevExpress.XtraTab.XtraTabControl xtraTabControlRight;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageResearchRight;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageNotes;
        private DevExpress.XtraTab.XtraTabPage tabPageStats;
        private DevExpress.XtraTab.XtraTabPage SmartEdit;
        private DevExpress.XtraTreeList.TreeList treeListResearch;
        private DevExpress.XtraEditors.ComboBoxEdit statsTypeCombo;
        private System.Windows.Forms.FlowLayoutPanel statsButtons;
        private System.Windows.Forms.Button refreshWordCountBtn;
        private System.Windows.Forms.Button chartBtn;
        private DevExpress.XtraGrid.GridControl gridStats;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraTab.XtraTabControl xtraTabControlWordProcessor;
        private DevExpress.XtraTab.XtraTabPage xtraTabStartPage;
        private DevExpress.XtraEditors.PictureEdit pictureEdit1;
        private DevExpress.XtraEditors.PictureEdit pictureEdit2;
        private DevExpress.XtraEditors.PictureEdit pictureEdit3;
        private DevExpress.XtraEditors.LabelControl singleDocumentLabel;
        private DevExpress.XtraEditors.LabelControl backupLabel;
        private DevExpress.XtraEditors.LabelControl recentLabel;
        private System.Windows.Forms.Timer saveDocsTimer;
        private System.Windows.Forms.Timer recentlyOpenedTimer;
        private System.Windows.Forms.Timer dailyWordCountTimer;
        private System.Windows.Forms.Timer sceneWordCountTimer;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private DevExpress.XtraSpellChecker.SpellChecker spellChecker1;
        private DevExpress.XtraSpellChecker.SpellChecker spellCheckerNotes;
        private DevExpress.XtraBars.Docking.DockManager dockManager1;
    }
}
