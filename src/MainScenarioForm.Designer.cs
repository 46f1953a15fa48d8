namespace SyneRix
{
    partial class MainScenarioForm
    {
        /// <summary>
        /// 디자이너 지원에 필요한 메서드입니다.
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마세요.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lbStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.pbProgress = new System.Windows.Forms.ToolStripProgressBar();
            this.tscConfigFiles = new System.Windows.Forms.ToolStripComboBox();
            this.tstFolderPath = new System.Windows.Forms.ToolStripTextBox();
            this.cbMenus = new SyneRix.InternelControl.ToolStripComboBoxEx();
            this.scMain = new System.Windows.Forms.SplitContainer();
            this.scScenario = new SyneRix.InternelControl.SimpleSplitContainer();
            this.scControls = new System.Windows.Forms.SplitContainer();
            this.tabFile = new System.Windows.Forms.CustomTabControl();
            this.flpMenus = new System.Windows.Forms.FlowLayoutPanel();
            this.flpOptions = new System.Windows.Forms.FlowLayoutPanel();
            this.lvDebug = new System.Windows.Forms.ListView();
            this.colType = new System.Windows.Forms.ColumnHeader();
            this.colBytes = new System.Windows.Forms.ColumnHeader();
            this.cmsTab = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmsTreeView = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tsbNew = new System.Windows.Forms.ToolStripButton();
            this.tsbOpen = new System.Windows.Forms.ToolStripButton();
            this.tsbSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbCutMenu = new System.Windows.Forms.ToolStripButton();
            this.tsbCopyMenu = new System.Windows.Forms.ToolStripButton();
            this.tsbPasteMenu = new System.Windows.Forms.ToolStripButton();
            this.tsbDelMenu = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbRefresh = new System.Windows.Forms.ToolStripButton();
            this.tsbSelectFolder = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.btnInsertMenu = new System.Windows.Forms.ToolStripButton();
            this.btnInsertChildMenu = new System.Windows.Forms.ToolStripButton();
            this.menuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuNewFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuSave = new System.Windows.Forms.ToolStripMenuItem();
            this.menuAnotherSave = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSaveAllFiles = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuClose = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCloseAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuRefresh = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRecentFiles = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuUndo = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRedo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.menuInsertItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFastInsertMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFastInsertChildMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.menuModifyMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.menuCut = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.menuPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDel = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.menuMoveToUp = new System.Windows.Forms.ToolStripMenuItem();
            this.menuMoveToDown = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripSeparator();
            this.menuExpandAll = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCollapseAll = new System.Windows.Forms.ToolStripMenuItem();
            this.menuView = new System.Windows.Forms.ToolStripMenuItem();
            this.menuShowToolbar = new System.Windows.Forms.ToolStripMenuItem();
            this.menuShowStatusbar = new System.Windows.Forms.ToolStripMenuItem();
            this.menuShowDebugView = new System.Windows.Forms.ToolStripMenuItem();
            this.검색SToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFindMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.menuReplaceMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuListVar = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOption = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.menuSetFolderPath = new System.Windows.Forms.ToolStripMenuItem();
            this.창WToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFixEditPanel = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.menuEditPanelPosition = new System.Windows.Forms.ToolStripMenuItem();
            this.menuEditPanelToRight = new System.Windows.Forms.ToolStripMenuItem();
            this.menuEditPanelToBottom = new System.Windows.Forms.ToolStripMenuItem();
            this.menuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.menuInformation = new System.Windows.Forms.ToolStripMenuItem();
            this.cmiCloseSelectedTab = new System.Windows.Forms.ToolStripMenuItem();
            this.cmiCloseAllTab = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripSeparator();
            this.cmiSaveFile = new System.Windows.Forms.ToolStripMenuItem();
            this.cmiModifyMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.cmiInsertMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.cmiFastInsertMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.cmiFastInsertChildMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this.cmiCut = new System.Windows.Forms.ToolStripMenuItem();
            this.cmiCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.cmiPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.cmiRemoveMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.cmiMoveToUp = new System.Windows.Forms.ToolStripMenuItem();
            this.cmiMoveToDown = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
            this.cmiExpandAllNodes = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.cmsTab.SuspendLayout();
            this.cmsTreeView.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scMain)).BeginInit();
            this.scMain.Panel1.SuspendLayout();
            this.scMain.Panel2.SuspendLayout();
            this.scMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scScenario)).BeginInit();
            this.scScenario.Panel1.SuspendLayout();
            this.scScenario.Panel2.SuspendLayout();
            this.scScenario.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scControls)).BeginInit();
            this.scControls.Panel1.SuspendLayout();
            this.scControls.Panel2.SuspendLayout();
            this.scControls.SuspendLayout();
            this.flpMenus.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.menuFile, this.menuEdit, this.menuView, this.검색SToolStripMenuItem, this.menuSetting, this.창WToolStripMenuItem, this.menuHelp});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(1184, 24);
            this.menuStrip.TabIndex = 0;
            // 
            // menuNewFile
            // 
            this.menuNewFile.Name = "menuNewFile";
            this.menuNewFile.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N));
            this.menuNewFile.Text = "새 파일(&N)";
            this.menuNewFile.Click += new System.EventHandler(this.menuNewFile_Click);
            // 
            // menuOpen
            // 
            this.menuOpen.Name = "menuOpen";
            this.menuOpen.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O));
            this.menuOpen.Text = "열기(&O)...";
            this.menuOpen.Click += new System.EventHandler(this.menuOpen_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            // 
            // menuSave
            // 
            this.menuSave.Enabled = false;
            this.menuSave.Name = "menuSave";
            this.menuSave.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S));
            this.menuSave.Text = "저장(&S)";
            this.menuSave.Click += new System.EventHandler(this.menuSave_Click);
            // 
            // menuAnotherSave
            // 
            this.menuAnotherSave.Enabled = false;
            this.menuAnotherSave.Name = "menuAnotherSave";
            this.menuAnotherSave.Text = "다른 이름으로 저장(&A)...";
            this.menuAnotherSave.Click += new System.EventHandler(this.menuAnotherSave_Click);
            // 
            // menuSaveAllFiles
            // 
            this.menuSaveAllFiles.Enabled = false;
            this.menuSaveAllFiles.Name = "menuSaveAllFiles";
            this.menuSaveAllFiles.Text = "모든 파일 저장(&L)";
            this.menuSaveAllFiles.Click += new System.EventHandler(this.menuSaveAllFiles_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            // 
            // menuClose
            // 
            this.menuClose.Enabled = false;
            this.menuClose.Name = "menuClose";
            this.menuClose.Text = "닫기(&C)";
            this.menuClose.Click += new System.EventHandler(this.menuClose_Click);
            // 
            // menuCloseAll
            // 
            this.menuCloseAll.Enabled = false;
            this.menuCloseAll.Name = "menuCloseAll";
            this.menuCloseAll.Text = "모두 닫기";
            this.menuCloseAll.Click += new System.EventHandler(this.menuCloseAll_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // menuRefresh
            // 
            this.menuRefresh.Enabled = false;
            this.menuRefresh.Name = "menuRefresh";
            this.menuRefresh.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.F5));
            this.menuRefresh.Text = "새로고침(&R)";
            this.menuRefresh.Click += new System.EventHandler(this.menuRefresh_Click);
            // 
            // menuRecentFiles
            // 
            this.menuRecentFiles.Name = "menuRecentFiles";
            this.menuRecentFiles.Text = "최근 파일(&F)";
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            // 
            // menuExit
            // 
            this.menuExit.Name = "menuExit";
            this.menuExit.Text = "끝내기(&X)";
            this.menuExit.Click += new System.EventHandler(this.menuExit_Click);
            // 
            // menuFile
            // 
            this.menuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.menuNewFile, this.menuOpen, this.toolStripSeparator3, this.menuSave, this.menuAnotherSave, this.menuSaveAllFiles, this.toolStripMenuItem2, this.menuClose, this.menuCloseAll, this.toolStripSeparator2, this.menuRefresh, this.menuRecentFiles, this.toolStripMenuItem3, this.menuExit});
            this.menuFile.Name = "menuFile";
            this.menuFile.Text = "파일(&F)";
            // 
            // menuUndo
            // 
            this.menuUndo.Enabled = false;
            this.menuUndo.Name = "menuUndo";
            this.menuUndo.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z));
            this.menuUndo.Text = "실행 취소(&U)";
            this.menuUndo.Click += new System.EventHandler(this.menuUndo_Click);
            // 
            // menuRedo
            // 
            this.menuRedo.Enabled = false;
            this.menuRedo.Name = "menuRedo";
            this.menuRedo.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y));
            this.menuRedo.Text = "다시 실행(&R)";
            this.menuRedo.Click += new System.EventHandler(this.menuRedo_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            // 
            // menuInsertItem
            // 
            this.menuInsertItem.Enabled = false;
            this.menuInsertItem.Name = "menuInsertItem";
            this.menuInsertItem.Text = "메뉴 삽입(&I)";
            this.menuInsertItem.Click += new System.EventHandler(this.menuInsertItem_Click);
            // 
            // menuFastInsertMenu
            // 
            this.menuFastInsertMenu.Enabled = false;
            this.menuFastInsertMenu.Name = "menuFastInsertMenu";
            this.menuFastInsertMenu.Text = "선택한 메뉴 바로 삽입";
            this.menuFastInsertMenu.Click += new System.EventHandler(this.menuFastInsertMenu_Click);
            // 
            // menuFastInsertChildMenu
            // 
            this.menuFastInsertChildMenu.Enabled = false;
            this.menuFastInsertChildMenu.Name = "menuFastInsertChildMenu";
            this.menuFastInsertChildMenu.Text = "선택한 메뉴를 자식과 함께 삽입";
            this.menuFastInsertChildMenu.Click += new System.EventHandler(this.menuFastInsertChildMenu_Click);
            // 
            // menuModifyMenu
            // 
            this.menuModifyMenu.Enabled = false;
            this.menuModifyMenu.Name = "menuModifyMenu";
            this.menuModifyMenu.Text = "메뉴 수정(&M)";
            this.menuModifyMenu.Click += new System.EventHandler(this.menuModifyMenu_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            // 
            // menuCut
            // 
            this.menuCut.Enabled = false;
            this.menuCut.Name = "menuCut";
            this.menuCut.Text = "잘라내기(&T)";
            this.menuCut.Click += new System.EventHandler(this.menuCut_Click);
            // 
            // menuCopy
            // 
            this.menuCopy.Enabled = false;
            this.menuCopy.Name = "menuCopy";
            this.menuCopy.Text = "복사(&C)";
            this.menuCopy.Click += new System.EventHandler(this.menuCopy_Click);
            // 
            // menuPaste
            // 
            this.menuPaste.Enabled = false;
            this.menuPaste.Name = "menuPaste";
            this.menuPaste.Text = "붙여넣기(&P)";
            this.menuPaste.Click += new System.EventHandler(this.menuPaste_Click);
            // 
            // menuDel
            // 
            this.menuDel.Enabled = false;
            this.menuDel.Name = "menuDel";
            this.menuDel.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Delete));
            this.menuDel.Text = "삭제(&D)";
            this.menuDel.Click += new System.EventHandler(this.menuDel_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            // 
            // menuMoveToUp
            // 
            this.menuMoveToUp.Enabled = false;
            this.menuMoveToUp.Name = "menuMoveToUp";
            this.menuMoveToUp.Text = "위로 이동";
            this.menuMoveToUp.Click += new System.EventHandler(this.menuMoveToUp_Click);
            // 
            // menuMoveToDown
            // 
            this.menuMoveToDown.Enabled = false;
            this.menuMoveToDown.Name = "menuMoveToDown";
            this.menuMoveToDown.Text = "아래로 이동";
            this.menuMoveToDown.Click += new System.EventHandler(this.menuMoveToDown_Click);
            // 
            // toolStripMenuItem13
            // 
            this.toolStripMenuItem13.Name = "toolStripMenuItem13";
            // 
            // menuExpandAll
            // 
            this.menuExpandAll.Enabled = false;
            this.menuExpandAll.Name = "menuExpandAll";
            this.menuExpandAll.Text = "모두 펼치기";
            this.menuExpandAll.Click += new System.EventHandler(this.menuExpandAll_Click);
            // 
            // menuCollapseAll
            // 
            this.menuCollapseAll.Enabled = false;
            this.menuCollapseAll.Name = "menuCollapseAll";
            this.menuCollapseAll.Text = "모두 접기";
            this.menuCollapseAll.Click += new System.EventHandler(this.menuCollapseAll_Click);
            // 
            // menuEdit
            // 
            this.menuEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.menuUndo, this.menuRedo, this.toolStripMenuItem4, this.menuInsertItem, this.menuFastInsertMenu, this.menuFastInsertChildMenu, this.menuModifyMenu, this.toolStripMenuItem5, this.menuCut, this.menuCopy, this.menuPaste, this.menuDel, this.toolStripMenuItem6, this.menuMoveToUp, this.menuMoveToDown, this.toolStripMenuItem13, this.menuExpandAll, this.menuCollapseAll});
            this.menuEdit.Name = "menuEdit";
            this.menuEdit.Text = "편집(&E)";
            // 
            // menuShowToolbar
            // 
            this.menuShowToolbar.CheckOnClick = true;
            this.menuShowToolbar.Checked = true;
            this.menuShowToolbar.CheckState = System.Windows.Forms.CheckState.Checked;
            this.menuShowToolbar.Name = "menuShowToolbar";
            this.menuShowToolbar.Text = "도구 모음";
            this.menuShowToolbar.CheckedChanged += new System.EventHandler(this.menuShowToolbar_CheckedChanged);
            // 
            // menuShowStatusbar
            // 
            this.menuShowStatusbar.CheckOnClick = true;
            this.menuShowStatusbar.Checked = true;
            this.menuShowStatusbar.CheckState = System.Windows.Forms.CheckState.Checked;
            this.menuShowStatusbar.Name = "menuShowStatusbar";
            this.menuShowStatusbar.Text = "상태 표시줄";
            this.menuShowStatusbar.CheckedChanged += new System.EventHandler(this.menuShowStatusbar_CheckedChanged);
            // 
            // menuShowDebugView
            // 
            this.menuShowDebugView.CheckOnClick = true;
            this.menuShowDebugView.Name = "menuShowDebugView";
            this.menuShowDebugView.Text = "디버그 보기";
            this.menuShowDebugView.CheckedChanged += new System.EventHandler(this.menuShowDebugView_CheckedChanged);
            // 
            // menuView
            // 
            this.menuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.menuShowToolbar, this.menuShowStatusbar, this.menuShowDebugView});
            this.menuView.Name = "menuView";
            this.menuView.Text = "보기(&V)";
            // 
            // menuFindMenu
            // 
            this.menuFindMenu.Enabled = false;
            this.menuFindMenu.Name = "menuFindMenu";
            this.menuFindMenu.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F));
            this.menuFindMenu.Text = "찾기(&F)";
            this.menuFindMenu.Click += new System.EventHandler(this.menuFindMenu_Click);
            // 
            // menuReplaceMenu
            // 
            this.menuReplaceMenu.Enabled = false;
            this.menuReplaceMenu.Name = "menuReplaceMenu";
            this.menuReplaceMenu.Text = "바꾸기(&R)";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            // 
            // menuListVar
            // 
            this.menuListVar.Enabled = false;
            this.menuListVar.Name = "menuListVar";
            this.menuListVar.Text = "변수 목록(&V)";
            // 
            // 검색SToolStripMenuItem
            // 
            this.검색SToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.menuFindMenu, this.menuReplaceMenu, this.toolStripMenuItem1, this.menuListVar});
            this.검색SToolStripMenuItem.Name = "검색SToolStripMenuItem";
            this.검색SToolStripMenuItem.Text = "검색(&S)";
            // 
            // menuOption
            // 
            this.menuOption.Name = "menuOption";
            this.menuOption.Text = "환경 설정(&O)...";
            this.menuOption.Click += new System.EventHandler(this.menuOption_Click);
            // 
            // toolStripMenuItem11
            // 
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            // 
            // menuSetFolderPath
            // 
            this.menuSetFolderPath.Name = "menuSetFolderPath";
            this.menuSetFolderPath.Text = "게임 폴더 설정";
            this.menuSetFolderPath.Click += new System.EventHandler(this.menuSetFolderPath_Click);
            // 
            // menuSetting
            // 
            this.menuSetting.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.menuOption, this.toolStripMenuItem11, this.tscConfigFiles, this.toolStripSeparator6, this.menuSetFolderPath, this.tstFolderPath});
            this.menuSetting.Name = "menuSetting";
            this.menuSetting.Text = "설정";
            // 
            // menuFixEditPanel
            // 
            this.menuFixEditPanel.CheckOnClick = true;
            this.menuFixEditPanel.Name = "menuFixEditPanel";
            this.menuFixEditPanel.Text = "편집 창 고정";
            this.menuFixEditPanel.CheckedChanged += new System.EventHandler(this.menuFixEditPanel_CheckedChanged);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            // 
            // menuEditPanelToRight
            // 
            this.menuEditPanelToRight.Name = "menuEditPanelToRight";
            this.menuEditPanelToRight.Text = "오른쪽";
            this.menuEditPanelToRight.Click += new System.EventHandler(this.menuEditPanelToRight_Click);
            // 
            // menuEditPanelToBottom
            // 
            this.menuEditPanelToBottom.Name = "menuEditPanelToBottom";
            this.menuEditPanelToBottom.Text = "아래쪽";
            this.menuEditPanelToBottom.Click += new System.EventHandler(this.menuEditPanelToBottom_Click);
            // 
            // menuEditPanelPosition
            // 
            this.menuEditPanelPosition.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.menuEditPanelToRight, this.menuEditPanelToBottom});
            this.menuEditPanelPosition.Name = "menuEditPanelPosition";
            this.menuEditPanelPosition.Text = "편집 창 위치";
            // 
            // 창WToolStripMenuItem
            // 
            this.창WToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.menuFixEditPanel, this.toolStripSeparator8, this.menuEditPanelPosition});
            this.창WToolStripMenuItem.Name = "창WToolStripMenuItem";
            this.창WToolStripMenuItem.Text = "창(&W)";
            // 
            // menuInformation
            // 
            this.menuInformation.Name = "menuInformation";
            this.menuInformation.Text = "정보(&A)";
            this.menuInformation.Click += new System.EventHandler(this.menuInformation_Click);
            // 
            // menuHelp
            // 
            this.menuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.menuInformation});
            this.menuHelp.Name = "menuHelp";
            this.menuHelp.Text = "도움말(&H)";
            // 
            // tscConfigFiles
            // 
            this.tscConfigFiles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tscConfigFiles.Name = "tscConfigFiles";
            this.tscConfigFiles.Size = new System.Drawing.Size(160, 23);
            this.tscConfigFiles.SelectedIndexChanged += new System.EventHandler(this.tscConfigFiles_SelectedIndexChanged);
            // 
            // tstFolderPath
            // 
            this.tstFolderPath.Name = "tstFolderPath";
            this.tstFolderPath.ReadOnly = true;
            this.tstFolderPath.Size = new System.Drawing.Size(240, 23);
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.tsbNew, this.tsbOpen, this.tsbSave, this.toolStripSeparator5, this.tsbCutMenu, this.tsbCopyMenu, this.tsbPasteMenu, this.tsbDelMenu, this.toolStripSeparator7, this.tsbRefresh, this.tsbSelectFolder, this.toolStripLabel1, this.cbMenus, this.btnInsertMenu, this.btnInsertChildMenu});
            this.toolStrip.Location = new System.Drawing.Point(0, 24);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(1184, 25);
            this.toolStrip.TabIndex = 1;
            // 
            // tsbNew
            // 
            this.tsbNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbNew.Name = "tsbNew";
            this.tsbNew.Text = "새 파일";
            this.tsbNew.Click += new System.EventHandler(this.menuNewFile_Click);
            // 
            // tsbOpen
            // 
            this.tsbOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbOpen.Name = "tsbOpen";
            this.tsbOpen.Text = "열기";
            this.tsbOpen.Click += new System.EventHandler(this.menuOpen_Click);
            // 
            // tsbSave
            // 
            this.tsbSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbSave.Enabled = false;
            this.tsbSave.Name = "tsbSave";
            this.tsbSave.Text = "저장";
            this.tsbSave.Click += new System.EventHandler(this.menuSave_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            // 
            // tsbCutMenu
            // 
            this.tsbCutMenu.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbCutMenu.Enabled = false;
            this.tsbCutMenu.Name = "tsbCutMenu";
            this.tsbCutMenu.Text = "잘라내기";
            this.tsbCutMenu.Click += new System.EventHandler(this.menuCut_Click);
            // 
            // tsbCopyMenu
            // 
            this.tsbCopyMenu.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbCopyMenu.Enabled = false;
            this.tsbCopyMenu.Name = "tsbCopyMenu";
            this.tsbCopyMenu.Text = "복사";
            this.tsbCopyMenu.Click += new System.EventHandler(this.menuCopy_Click);
            // 
            // tsbPasteMenu
            // 
            this.tsbPasteMenu.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbPasteMenu.Enabled = false;
            this.tsbPasteMenu.Name = "tsbPasteMenu";
            this.tsbPasteMenu.Text = "붙여넣기";
            this.tsbPasteMenu.Click += new System.EventHandler(this.menuPaste_Click);
            // 
            // tsbDelMenu
            // 
            this.tsbDelMenu.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbDelMenu.Enabled = false;
            this.tsbDelMenu.Name = "tsbDelMenu";
            this.tsbDelMenu.Text = "삭제";
            this.tsbDelMenu.Click += new System.EventHandler(this.menuDel_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            // 
            // tsbRefresh
            // 
            this.tsbRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbRefresh.Enabled = false;
            this.tsbRefresh.Name = "tsbRefresh";
            this.tsbRefresh.Text = "새로고침";
            this.tsbRefresh.Click += new System.EventHandler(this.menuRefresh_Click);
            // 
            // tsbSelectFolder
            // 
            this.tsbSelectFolder.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbSelectFolder.Name = "tsbSelectFolder";
            this.tsbSelectFolder.Text = "게임 폴더 설정";
            this.tsbSelectFolder.Click += new System.EventHandler(this.menuSetFolderPath_Click);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Text = "메뉴";
            // 
            // cbMenus
            // 
            this.cbMenus.Enabled = false;
            this.cbMenus.Name = "cbMenus";
            this.cbMenus.Size = new System.Drawing.Size(220, 25);
            this.cbMenus.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cbMenus_KeyDown);
            this.cbMenus.SelectedIndexChanged += new System.EventHandler(this.cbMenus_SelectedIndexChanged);
            // 
            // btnInsertMenu
            // 
            this.btnInsertMenu.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnInsertMenu.Enabled = false;
            this.btnInsertMenu.Name = "btnInsertMenu";
            this.btnInsertMenu.Text = "삽입";
            this.btnInsertMenu.Click += new System.EventHandler(this.menuFastInsertMenu_Click);
            // 
            // btnInsertChildMenu
            // 
            this.btnInsertChildMenu.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnInsertChildMenu.Enabled = false;
            this.btnInsertChildMenu.Name = "btnInsertChildMenu";
            this.btnInsertChildMenu.Text = "자식과 삽입";
            this.btnInsertChildMenu.Click += new System.EventHandler(this.menuFastInsertChildMenu_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.lbStatus, this.pbProgress});
            this.statusStrip1.Location = new System.Drawing.Point(0, 739);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1184, 22);
            this.statusStrip1.TabIndex = 2;
            // 
            // lbStatus
            // 
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new System.Drawing.Size(967, 17);
            this.lbStatus.Spring = true;
            this.lbStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pbProgress
            // 
            this.pbProgress.Name = "pbProgress";
            this.pbProgress.Size = new System.Drawing.Size(200, 16);
            // 
            // scMain
            // 
            this.scMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scMain.Location = new System.Drawing.Point(0, 49);
            this.scMain.Name = "scMain";
            this.scMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.scMain.Panel1.Controls.Add(this.scScenario);
            this.scMain.Panel2.Controls.Add(this.lvDebug);
            this.scMain.Panel2Collapsed = true;
            this.scMain.Size = new System.Drawing.Size(1184, 690);
            this.scMain.SplitterDistance = 540;
            this.scMain.TabIndex = 3;
            // 
            // scScenario
            // 
            this.scScenario.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scScenario.Location = new System.Drawing.Point(0, 0);
            this.scScenario.Name = "scScenario";
            this.scScenario.Panel1.Controls.Add(this.tabFile);
            this.scScenario.Panel2.Controls.Add(this.scControls);
            this.scScenario.Panel2.SizeChanged += new System.EventHandler(this.scScenario_Panel2_SizeChanged);
            this.scScenario.Size = new System.Drawing.Size(1184, 690);
            this.scScenario.SplitterDistance = 860;
            this.scScenario.TabIndex = 0;
            this.scScenario.CloseButtonClick += new System.EventHandler(this.scScenario_CloseButtonClick);
            this.scScenario.MoveArrowButtonClick += new System.EventHandler(this.scScenario_MoveArrowButtonClick);
            // 
            // tabFile
            // 
            this.tabFile.AllowDrop = true;
            this.tabFile.ImageList = this.imageList;
            this.tabFile.Location = new System.Drawing.Point(0, 0);
            this.tabFile.Name = "tabFile";
            this.tabFile.ShowToolTips = true;
            this.tabFile.Size = new System.Drawing.Size(860, 690);
            this.tabFile.TabIndex = 0;
            this.tabFile.TabClosing += new System.EventHandler<System.Windows.Forms.TabControlCancelEventArgs>(this.tabFile_TabClosing);
            this.tabFile.SelectedIndexChanged += new System.EventHandler(this.tabFile_SelectedIndexChanged);
            this.tabFile.DragDrop += new System.Windows.Forms.DragEventHandler(this.tabFile_DragDrop);
            this.tabFile.DragOver += new System.Windows.Forms.DragEventHandler(this.tabFile_DragOver);
            // 
            // scControls
            // 
            this.scControls.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scControls.Location = new System.Drawing.Point(0, 0);
            this.scControls.Name = "scControls";
            this.scControls.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.scControls.Panel1.Controls.Add(this.flpMenus);
            this.scControls.Size = new System.Drawing.Size(320, 690);
            this.scControls.SplitterDistance = 645;
            this.scControls.TabIndex = 0;
            // 
            // flpMenus
            // 
            this.flpMenus.AutoScroll = true;
            this.flpMenus.Controls.Add(this.flpOptions);
            this.flpMenus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpMenus.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpMenus.Location = new System.Drawing.Point(0, 0);
            this.flpMenus.Name = "flpMenus";
            this.flpMenus.Size = new System.Drawing.Size(320, 645);
            this.flpMenus.TabIndex = 0;
            this.flpMenus.WrapContents = false;
            this.flpMenus.SizeChanged += new System.EventHandler(this.flpMenus_SizeChanged);
            // 
            // flpOptions
            // 
            this.flpOptions.AutoSize = true;
            this.flpOptions.Location = new System.Drawing.Point(3, 3);
            this.flpOptions.Name = "flpOptions";
            this.flpOptions.Size = new System.Drawing.Size(0, 0);
            this.flpOptions.TabIndex = 0;
            // 
            // lvDebug
            // 
            this.lvDebug.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                this.colType, this.colBytes});
            this.lvDebug.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvDebug.FullRowSelect = true;
            this.lvDebug.HideSelection = false;
            this.lvDebug.Location = new System.Drawing.Point(0, 0);
            this.lvDebug.Name = "lvDebug";
            this.lvDebug.Size = new System.Drawing.Size(1184, 146);
            this.lvDebug.TabIndex = 0;
            this.lvDebug.UseCompatibleStateImageBehavior = false;
            this.lvDebug.View = System.Windows.Forms.View.Details;
            // 
            // colType
            // 
            this.colType.Text = "Type";
            this.colType.Width = 80;
            // 
            // colBytes
            // 
            this.colBytes.Text = "Bytes";
            this.colBytes.Width = 1000;
            // 
            // cmsTab
            // 
            this.cmsTab.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.cmiCloseSelectedTab, this.cmiCloseAllTab, this.toolStripMenuItem10, this.cmiSaveFile});
            this.cmsTab.Name = "cmsTab";
            this.cmsTab.Size = new System.Drawing.Size(241, 92);
            // 
            // cmiCloseSelectedTab
            // 
            this.cmiCloseSelectedTab.Enabled = false;
            this.cmiCloseSelectedTab.Name = "cmiCloseSelectedTab";
            this.cmiCloseSelectedTab.Text = "닫기";
            this.cmiCloseSelectedTab.Click += new System.EventHandler(this.menuClose_Click);
            // 
            // cmiCloseAllTab
            // 
            this.cmiCloseAllTab.Enabled = false;
            this.cmiCloseAllTab.Name = "cmiCloseAllTab";
            this.cmiCloseAllTab.Text = "모두 닫기";
            this.cmiCloseAllTab.Click += new System.EventHandler(this.menuCloseAll_Click);
            // 
            // toolStripMenuItem10
            // 
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            // 
            // cmiSaveFile
            // 
            this.cmiSaveFile.Enabled = false;
            this.cmiSaveFile.Name = "cmiSaveFile";
            this.cmiSaveFile.Text = "저장";
            this.cmiSaveFile.Click += new System.EventHandler(this.menuSave_Click);
            // 
            // cmsTreeView
            // 
            this.cmsTreeView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.cmiModifyMenu, this.cmiInsertMenu, this.cmiFastInsertMenu, this.cmiFastInsertChildMenu, this.toolStripMenuItem8, this.cmiCut, this.cmiCopy, this.cmiPaste, this.cmiRemoveMenu, this.toolStripSeparator4, this.cmiMoveToUp, this.cmiMoveToDown, this.toolStripMenuItem9, this.cmiExpandAllNodes});
            this.cmsTreeView.Name = "cmsTreeView";
            this.cmsTreeView.Size = new System.Drawing.Size(241, 312);
            // 
            // cmiModifyMenu
            // 
            this.cmiModifyMenu.Enabled = false;
            this.cmiModifyMenu.Name = "cmiModifyMenu";
            this.cmiModifyMenu.Text = "메뉴 수정";
            this.cmiModifyMenu.Click += new System.EventHandler(this.menuModifyMenu_Click);
            // 
            // cmiInsertMenu
            // 
            this.cmiInsertMenu.Enabled = false;
            this.cmiInsertMenu.Name = "cmiInsertMenu";
            this.cmiInsertMenu.Text = "메뉴 삽입";
            this.cmiInsertMenu.Click += new System.EventHandler(this.menuInsertItem_Click);
            // 
            // cmiFastInsertMenu
            // 
            this.cmiFastInsertMenu.Enabled = false;
            this.cmiFastInsertMenu.Name = "cmiFastInsertMenu";
            this.cmiFastInsertMenu.Text = "선택한 메뉴 바로 삽입";
            this.cmiFastInsertMenu.Click += new System.EventHandler(this.menuFastInsertMenu_Click);
            // 
            // cmiFastInsertChildMenu
            // 
            this.cmiFastInsertChildMenu.Enabled = false;
            this.cmiFastInsertChildMenu.Name = "cmiFastInsertChildMenu";
            this.cmiFastInsertChildMenu.Text = "선택한 메뉴를 자식과 함께 삽입";
            this.cmiFastInsertChildMenu.Click += new System.EventHandler(this.menuFastInsertChildMenu_Click);
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            // 
            // cmiCut
            // 
            this.cmiCut.Enabled = false;
            this.cmiCut.Name = "cmiCut";
            this.cmiCut.Text = "잘라내기";
            this.cmiCut.Click += new System.EventHandler(this.menuCut_Click);
            // 
            // cmiCopy
            // 
            this.cmiCopy.Enabled = false;
            this.cmiCopy.Name = "cmiCopy";
            this.cmiCopy.Text = "복사";
            this.cmiCopy.Click += new System.EventHandler(this.menuCopy_Click);
            // 
            // cmiPaste
            // 
            this.cmiPaste.Enabled = false;
            this.cmiPaste.Name = "cmiPaste";
            this.cmiPaste.Text = "붙여넣기";
            this.cmiPaste.Click += new System.EventHandler(this.menuPaste_Click);
            // 
            // cmiRemoveMenu
            // 
            this.cmiRemoveMenu.Enabled = false;
            this.cmiRemoveMenu.Name = "cmiRemoveMenu";
            this.cmiRemoveMenu.Text = "삭제";
            this.cmiRemoveMenu.Click += new System.EventHandler(this.menuDel_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            // 
            // cmiMoveToUp
            // 
            this.cmiMoveToUp.Enabled = false;
            this.cmiMoveToUp.Name = "cmiMoveToUp";
            this.cmiMoveToUp.Text = "위로 이동";
            this.cmiMoveToUp.Click += new System.EventHandler(this.menuMoveToUp_Click);
            // 
            // cmiMoveToDown
            // 
            this.cmiMoveToDown.Enabled = false;
            this.cmiMoveToDown.Name = "cmiMoveToDown";
            this.cmiMoveToDown.Text = "아래로 이동";
            this.cmiMoveToDown.Click += new System.EventHandler(this.menuMoveToDown_Click);
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            // 
            // cmiExpandAllNodes
            // 
            this.cmiExpandAllNodes.Name = "cmiExpandAllNodes";
            this.cmiExpandAllNodes.Text = "모두 펼치기";
            this.cmiExpandAllNodes.Click += new System.EventHandler(this.menuExpandAll_Click);
            // 
            // openFileDialog
            // 
            this.openFileDialog.Filter = "시나리오 파일 (*.eex)|*.eex";
            this.openFileDialog.Multiselect = true;
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "eex";
            this.saveFileDialog.Filter = "시나리오 파일 (*.eex)|*.eex";
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // MainScenarioForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1184, 761);
            this.Controls.Add(this.scMain);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;
            this.Name = "MainScenarioForm";
            this.Text = "시나리오 수정기";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainScenarioForm_FormClosing);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.cmsTab.ResumeLayout(false);
            this.cmsTab.PerformLayout();
            this.cmsTreeView.ResumeLayout(false);
            this.cmsTreeView.PerformLayout();
            this.scControls.Panel1.ResumeLayout(false);
            this.scControls.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.scControls)).EndInit();
            this.scControls.ResumeLayout(false);
            this.scScenario.Panel1.ResumeLayout(false);
            this.scScenario.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.scScenario)).EndInit();
            this.scScenario.ResumeLayout(false);
            this.scMain.Panel1.ResumeLayout(false);
            this.scMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.scMain)).EndInit();
            this.scMain.ResumeLayout(false);
            this.flpMenus.ResumeLayout(false);
            this.flpMenus.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
