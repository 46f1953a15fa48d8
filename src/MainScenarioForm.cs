/*
 * Holds the main scenario editor window: at construction it builds lookup tables by reflection,
 * then restores recent files, configurations, layout options, the game folder and the menu combo
 * box. Each open file is a tab page whose Tag holds a TabFileInfo with its tree view, undo history
 * and node index counter, and SelectedFileInfo is reread from the selected tab before edits.
 * Editing builds scenario, scene, section and menu tree nodes, numbering each menu node from the
 * file's counter and registering it by index. Edit panels group value-type controls, show or hide
 * groups by evaluating conditions against current values, and an apply button writes converted
 * bytes back into the menu item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using SyneRix.Config;
using SyneRix.Enums;
using SyneRix.Errors;
using SyneRix.Evaluator;
using SyneRix.InternelControl;
using SyneRix.Properties;
using SyneRix.Scenario;
using SyneRix.Scenario.Controls;
using SyneRix.Scenario.DisplayForm;
using SyneRix.Scenario.ValueTypeMenu;

using Newtonsoft.Json;

namespace SyneRix
{
    public partial class MainScenarioForm : Form
    {
        /// <summary>
        /// Created once in the constructor with this form passed to it, so it can reach the form.
        /// </summary>
        private readonly Form searchForm;
        /// <summary>
        /// Null when no tab is selected or the selected tab's Tag is not a TabFileInfo; refreshed
        /// on tab change and at the start of each insert method.
        /// </summary>
        public TabFileInfo SelectedFileInfo { get; private set; } = null;
        private TreeNode selectedEditingNode = null;
        /// <summary>
        /// Stays false until LoadOption runs, so scScenario_Panel2_SizeChanged ignores the size
        /// changes made while the designer layout is built and does not overwrite the saved edit
        /// panel size.
        /// </summary>
        private bool startLayout = false;

        private IContainer components;
        private ToolStrip toolStrip;
        private ToolStripButton tsbNew;
        private ToolStripButton tsbOpen;
        private ToolStripButton tsbSave;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton tsbCutMenu;
        private ToolStripButton tsbCopyMenu;
        private ToolStripButton tsbPasteMenu;
        private ToolStripButton tsbDelMenu;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripButton tsbRefresh;
        private ToolStripButton tsbSelectFolder;
        private MenuStrip menuStrip;
        private ToolStripMenuItem menuFile;
        private ToolStripMenuItem menuNewFile;
        private ToolStripMenuItem menuOpen;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem menuSave;
        private ToolStripMenuItem menuAnotherSave;
        private ToolStripMenuItem menuSaveAllFiles;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem menuClose;
        private ToolStripMenuItem menuCloseAll;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem menuRefresh;
        private ToolStripMenuItem menuRecentFiles;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem menuExit;
        private ToolStripMenuItem menuEdit;
        private ToolStripMenuItem menuUndo;
        private ToolStripMenuItem menuRedo;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripMenuItem menuFastInsertMenu;
        private ToolStripMenuItem menuFastInsertChildMenu;
        private ToolStripMenuItem menuModifyMenu;
        private ToolStripSeparator toolStripMenuItem5;
        private ToolStripMenuItem menuCut;
        private ToolStripMenuItem menuCopy;
        private ToolStripMenuItem menuPaste;
        private ToolStripMenuItem menuDel;
        private ToolStripSeparator toolStripMenuItem6;
        private ToolStripMenuItem menuMoveToUp;
        private ToolStripMenuItem menuMoveToDown;
        private ToolStripSeparator toolStripMenuItem13;
        private ToolStripMenuItem menuExpandAll;
        private ToolStripMenuItem menuCollapseAll;
        private ToolStripMenuItem menuView;
        private ToolStripMenuItem menuShowToolbar;
        private ToolStripMenuItem menuShowStatusbar;
        private ToolStripMenuItem menuShowDebugView;
        private ToolStripMenuItem 검색SToolStripMenuItem;
        private ToolStripMenuItem menuFindMenu;
        private ToolStripMenuItem menuReplaceMenu;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem menuListVar;
        private ToolStripMenuItem menuSetting;
        private ToolStripComboBox tscConfigFiles;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem menuSetFolderPath;
        private ToolStripTextBox tstFolderPath;
        private ToolStripSeparator toolStripMenuItem11;
        private ToolStripMenuItem 창WToolStripMenuItem;
        private ToolStripMenuItem menuEditPanelPosition;
        private ToolStripMenuItem menuFixEditPanel;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripMenuItem menuEditPanelToRight;
        private ToolStripMenuItem menuEditPanelToBottom;
        private ToolStripMenuItem menuHelp;
        private ToolStripMenuItem menuInformation;
        private StatusStrip statusStrip1;
        private ToolStripProgressBar pbProgress;
        private ToolStripStatusLabel lbStatus;
        private SplitContainer scMain;
        private SimpleSplitContainer scScenario;
        private SplitContainer scControls;
        private FlowLayoutPanel flpMenus;
        private FlowLayoutPanel flpOptions;
        private ListView lvDebug;
        private ColumnHeader colType;
        private ColumnHeader colBytes;
        private OpenFileDialog openFileDialog;
        private FolderBrowserDialog folderBrowserDialog;
        private ImageList imageList;
        private ContextMenuStrip cmsTab;
        private ToolStripMenuItem cmiCloseSelectedTab;
        private ToolStripMenuItem cmiCloseAllTab;
        private ToolStripSeparator toolStripMenuItem10;
        private ToolStripMenuItem cmiSaveFile;
        private ContextMenuStrip cmsTreeView;
        private ToolStripMenuItem cmiModifyMenu;
        private ToolStripMenuItem cmiFastInsertMenu;
        private ToolStripMenuItem cmiFastInsertChildMenu;
        private ToolStripSeparator toolStripMenuItem8;
        private ToolStripMenuItem cmiCut;
        private ToolStripMenuItem cmiCopy;
        private ToolStripMenuItem cmiPaste;
        private ToolStripMenuItem cmiRemoveMenu;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem cmiMoveToUp;
        private ToolStripMenuItem cmiMoveToDown;
        private ToolStripSeparator toolStripMenuItem9;
        private ToolStripMenuItem cmiExpandAllNodes;
        private CustomTabControl tabFile;
        private ToolStripMenuItem menuOption;
        private ToolStripButton btnInsertMenu;
        private SaveFileDialog saveFileDialog;
        private ToolStripLabel toolStripLabel1;
        private ToolStripMenuItem menuInsertItem;
        private ToolStripMenuItem cmiInsertMenu;
        private ToolTip toolTip;
        private ToolStripButton btnInsertChildMenu;
        /// <summary>
        /// Holds ScenarioMenu items; its text may also be typed as a hexadecimal menu number, which
        /// GetScenarioMenuFromCombobox resolves.
        /// </summary>
        private ToolStripComboBoxEx cbMenus;

        /// <summary>
        /// InitializeComponent must come first because every later step reads or fills designer
        /// controls; AddScenarioMenus runs last, after Program.LoadGameFolder, and reads
        /// Program.Menus.
        /// </summary>
        public MainScenarioForm()
        {
            this.InitializeComponent();
            this.searchForm = new SearchForm(this);

            this.tabFile.Dock = DockStyle.Fill;
            this.scScenario.InitTitleBar();

            this.InitDynamicTypes();
            this.LoadRecentFiles();
            this.LoadConfigurations();
            this.LoadOption();
            this.LoadGameFolder();
            this.AddScenarioMenus();
        }

        /// <summary>
        /// Selecting index 0 assumes Program.Menus has at least one entry; the combo box then
        /// starts on the first menu.
        /// </summary>
        private void AddScenarioMenus()
        {
            this.cbMenus.Items.AddRange(Program.Menus.Values.ToArray());
            this.cbMenus.SelectedIndex = 0;
        }

        /// <summary>
        /// Fills specificControlTypeByValueType and displayFormTypesByMenuNumber, which both stay
        /// fixed for the form's lifetime.
        /// </summary>
        private void InitDynamicTypes()
        {
            this.ReadSpecificValueTypes();
            this.ReadDisplayFormTypes();
        }

        private void LoadConfigurations()
        {
            // 설정 파일 목록을 할당
            this.tscConfigFiles.Items.Clear();
            this.tscConfigFiles.Items.AddRange(GameConfigure.GetConfigures().ToArray());

            // A saved configuration type that is no longer among the listed files falls back to
            // the first listed entry instead of leaving nothing selected.
            var configType = Settings.Default.CurrentConfigType;
            if (!this.tscConfigFiles.Items.Contains(configType))
            {
                this.tscConfigFiles.SelectedIndex = 0;
            }
            else
            {
                this.tscConfigFiles.SelectedItem = configType;
            }
        }

        /// <summary>
        /// The saved path is used only when it is non-empty and the directory still exists; then
        /// the folder button is hidden, the path is shown and file opening starts in its "RS"
        /// subfolder. Otherwise the button is shown so a folder can be chosen.
        /// Program.LoadGameFolder is called in both cases.
        /// </summary>
        private void LoadGameFolder()
        {
            // 저장된 폴더 경로를 가져옴
            string path = Settings.Default.CurrentFolderPath;

            if (!string.IsNullOrEmpty(path) && Directory.Exists(path))
            {
                this.tsbSelectFolder.Visible = false;
                this.tstFolderPath.Text = path;
                this.openFileDialog.InitialDirectory = Path.Combine(path, "RS");
            }
            else
            {
                this.tsbSelectFolder.Visible = true;
            }

            Program.LoadGameFolder();
        }

        private void LoadOption()
        {
            // Set before the edit panel is collapsed or moved, so size changes from here on are
            // written to the settings.
            this.startLayout = true;

            var fixedEditPanel = Settings.Default.FixEditPanel;
            this.menuFixEditPanel.Checked = fixedEditPanel;
            this.scScenario.Panel2Collapsed = !fixedEditPanel;

            // The stored number is cast to the enum, so any value outside Right and Bottom reaches
            // the default branch, reports an error and falls back to Right.
            var direction = (EditPanelDirection)Settings.Default.EditPanelDirection;
            switch (direction)
            {
                case EditPanelDirection.Right:
                    this.menuEditPanelToRight.Checked = true;
                    break;

                case EditPanelDirection.Bottom:
                    this.menuEditPanelToBottom.Checked = true;
                    break;

                default:
                    Util.ShowArgumentRangeOutError("editPanelDirection", direction);
                    direction = EditPanelDirection.Right;
                    break;
            }

            // The cast requires flpMenus.Tag to hold a FlowLayoutPanel; any other value throws
            // InvalidCastException here.
            this.MoveEditPanel(direction, (FlowLayoutPanel)this.flpMenus.Tag, -1);
        }

        private void LoadRecentFiles()
        {
            // The recent list is kept as a JSON string array under one config key; a missing key
            // disables the recent files menu instead of showing it empty.
            var recentFiles = AppConfigure.GetValue("RecentFiles");
            if (recentFiles != null)
            {
                this.SetRecentFileMenu(JsonConvert.DeserializeObject<string[]>(recentFiles));
            }
            else
            {
                this.menuRecentFiles.Enabled = false;
            }
        }

        /// <summary>
        /// Offers each open tab's file to SaveBeforeClosed in tab order; the first true result
        /// cancels closing and leaves the remaining tabs unchecked.
        /// </summary>
        private void MainScenarioForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // With no tabs open there is nothing to save, so the form closes without prompting.
            if (this.tabFile.TabCount <= 0)
            {
                return;
            }

            foreach (TabPage page in this.tabFile.TabPages)
            {
                if (page.Tag is TabFileInfo fileInfo && this.SaveBeforeClosed(fileInfo))
                {
                    e.Cancel = true;
                    return;
                }
            }
        }

        private readonly List<TreeNode> copiedNodes = new List<TreeNode>();

        /// <summary>
        /// One menu number can map to several display form types; a form reporting numbers 3 and 7
        /// is added to both lists.
        /// </summary>
        private readonly IDictionary<int, IList<Type>> displayFormTypesByMenuNumber = new Dictionary<int, IList<Type>>();

        private readonly List<string> openFilePaths = new List<string>();

        /// <summary>
        /// Every type in the DisplayForm namespace is instantiated and cast to BaseDisplayForm with
        /// no subclass filter, so any other type placed there throws InvalidCastException during
        /// construction. Example: forms A and B both reporting menu 3 leave the list for 3 as [A,
        /// B], in enumeration order.
        /// </summary>
        private void ReadDisplayFormTypes()
        {
            var displayFormTypes = Util.GetTypes($"{nameof(SyneRix)}.{nameof(SyneRix.Scenario)}.{nameof(SyneRix.Scenario.DisplayForm)}");

            foreach (var type in displayFormTypes)
            {
                var displayForm = (BaseDisplayForm)Activator.CreateInstance(type);

                var specificMenuNumbers = displayForm.GetSpecificMenuNumbers();

                foreach (var menuNumber in specificMenuNumbers.ToArray())
                {
                    if (!this.displayFormTypesByMenuNumber.ContainsKey(menuNumber))
                    {
                        this.displayFormTypesByMenuNumber[menuNumber] = new List<Type>();
                    }

                    this.displayFormTypesByMenuNumber[menuNumber].Add(type);
                }
            }
        }

        private void ReadOptionTypes()
        {
        }

        /// <summary>
        /// Keyed by value type number; when two helper types claim the same value type, the one
        /// enumerated later replaces the earlier through the indexer.
        /// </summary>
        private readonly IDictionary<int, Type> specificControlTypeByValueType = new Dictionary<int, Type>();

        private List<ActionCommand<TreeNode>> actions = new List<ActionCommand<TreeNode>>();

        /// <summary>
        /// The Where filter keeps only strict subclasses, so BaseValueTypeMenu itself is never
        /// created; each instance exists only to be asked for its types and is disposed right
        /// after.
        /// </summary>
        private void ReadSpecificValueTypes()
        {
            // 모든 값 형식 입력도우미 타입들에 대해 순회한다
            // Actvator 인스턴스를 생성한다
            // 인스턴스에 대해 IsSpecificMenu를 호출한다
            // 특정 메뉴 형식이면 그 타입을 specificControlTypeByValueType에 추가한다
            var baseValueTypeMenus = Util.GetTypes($"{nameof(SyneRix)}.{nameof(SyneRix.Scenario)}.{nameof(SyneRix.Scenario.ValueTypeMenu)}")
                                      .Where(type => type.IsSubclassOf(typeof(BaseValueTypeMenu)));

            foreach (var type in baseValueTypeMenus)
            {
                var instance = (BaseValueTypeMenu)Activator.CreateInstance(type);
                if (instance.IsSpecificMenu())
                {
                    foreach (var valueType in instance.GetSpecificTypes())
                    {
                        this.specificControlTypeByValueType[valueType] = type;
                    }
                }

                instance.Dispose();
            }
        }

        /// <summary>
        /// Only collapses the panel; the FixEditPanel setting and its menu check stay unchanged.
        /// </summary>
        private void scScenario_CloseButtonClick(object sender, EventArgs e)
        {
            this.scScenario.Panel2Collapsed = true;
        }

        /// <summary>
        /// Swaps the edit panel between its two positions according to the current orientation; any
        /// other orientation value does nothing.
        /// </summary>
        private void scScenario_MoveArrowButtonClick(object sender, EventArgs e)
        {
            if (this.scScenario.Orientation == Orientation.Vertical)
            {
                this.MoveEditPanelToBottom();
            }
            else if (this.scScenario.Orientation == Orientation.Horizontal)
            {
                this.MoveEditPanelToRight();
            }
        }

        /// <summary>
        /// Chooses which size to save from the stored direction setting, not from the live
        /// orientation, and saves the settings on every size change once startLayout is true.
        /// </summary>
        private void scScenario_Panel2_SizeChanged(object sender, EventArgs e)
        {
            if (!this.startLayout)
            {
                return;
            }

            switch ((EditPanelDirection)Settings.Default.EditPanelDirection)
            {
                case EditPanelDirection.Right:
                    Settings.Default.DefaultEditPanelWidth = this.scScenario.Panel2.Width;
                    break;

                case EditPanelDirection.Bottom:
                    Settings.Default.DefaultEditPanelHeight = this.scScenario.Panel2.Height;
                    break;
            }

            Settings.Default.Save();
        }

        /// <summary>
        /// Cancelling the dialog leaves the stored path untouched; on OK the path is saved first
        /// and LoadGameFolder then checks again that it exists.
        /// </summary>
        private void SetGameFolderPath()
        {
            if (this.folderBrowserDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            var path = this.folderBrowserDialog.SelectedPath;
            Settings.Default.CurrentFolderPath = path;
            Settings.Default.Save();
            this.LoadGameFolder();
        }

        /// <summary>
        /// A null SelectedFileInfo, when the last tab is closed, still reaches ValidateMenus so
        /// menu states follow the empty selection.
        /// </summary>
        private void tabFile_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.SelectedFileInfo = this.tabFile.SelectedTab?.Tag as TabFileInfo;

            this.ValidateMenus();
        }

        /// <summary>
        /// Uses the file's counter with post-increment: with LastNodeIndex 5 the item gets index 5,
        /// the counter becomes 6, and the node is stored under key 5, replacing any node already
        /// there. The displayed text comes from the menu's default values.
        /// </summary>
        private TreeNode CreateDefaultScenarioMenu(int menuNumber, TabFileInfo fileInfo)
        {
            // 기본 시나리오 메뉴 생성
            var values = ScenarioMenuUtil.GetDefaultMenuValues(menuNumber);
            var valueTypes = ScenarioMenuUtil.GetMenuValueTypes(menuNumber);
            var text = ScenarioMenuUtil.GetDisplayValueText(menuNumber, valueTypes, values);
            var (node, item) = this.CreateMenuNode(menuNumber, values);
            node.Text = text;
            item.Index = fileInfo.LastNodeIndex++;
            fileInfo.TreeNodesByNodeIndex[item.Index] = node;
            return node;
        }

        /// <summary>
        /// A new file's tree therefore has one top node, one scene and one section, and creating it
        /// uses three node indexes.
        /// </summary>
        private TreeNode CreateEmptyScenarioNode(TabFileInfo fileInfo)
        {
            // 장편 만들기
            // Scenario
            //      Scene
            //          Section
            //              2
            //              0
            //                  0 '\r\n'

            // 큰 최상위 노드 생성
            return new ScenarioTreeNode
            {
                Text = "Scenario",
                Info = new ScenarioTreeNodeInfo(ScenarioTreeNodeType.Top),
                Nodes =
                {
                    this.CreateEmptySceneNode(fileInfo)
                }
            };
        }

        /// <summary>
        /// The scene is never empty; it always starts with one section built by
        /// CreateEmptySectionNode.
        /// </summary>
        private TreeNode CreateEmptySceneNode(TabFileInfo fileInfo)
        {
            var sceneNode = new ScenarioTreeNode
            {
                Text = Resources.MainForm_Scene,
                Info = new ScenarioTreeNodeInfo(ScenarioTreeNodeType.Scene)
            };

            var sectionNode = this.CreateEmptySectionNode(fileInfo);

            sceneNode.Nodes.Add(sectionNode);
            return sceneNode;
        }

        /// <summary>
        /// Makes three menu nodes in order, each taking the next index: with LastNodeIndex 10 the
        /// start menu gets 10, menu 0 gets 11 and its child menu 0 gets 12, leaving the counter at
        /// 13.
        /// </summary>
        private TreeNode CreateEmptySectionNode(TabFileInfo fileInfo)
        {
            var sectionNode = new ScenarioTreeNode
            {
                Text = Resources.MainForm_Section,
                Info = new ScenarioTreeNodeInfo(ScenarioTreeNodeType.Section)
            };

            // 줄바꿈 + 종료문까지만 포함한 2가지 메뉴 node 생성
            var startMenu = this.CreateDefaultScenarioMenu((int)MenuType.SEQ_Start, fileInfo);

            var endMenu = this.CreateDefaultScenarioMenu(0, fileInfo);
            var endMenuChild = this.CreateDefaultScenarioMenu(0, fileInfo);
            endMenu.Nodes.Add(endMenuChild);

            sectionNode.Nodes.Add(startMenu);
            sectionNode.Nodes.Add(endMenu);
            return sectionNode;
        }

        /// <summary>
        /// Menu numbers outside AvailableParentMenus return (null, null) before any index is taken.
        /// Otherwise three indexes are taken in the order condition start, target, then the child
        /// menu 0. firstChild is not attached to target; the caller places it as a sibling.
        /// </summary>
        private (TreeNode, TreeNode) CreateMenuNodeWithChild(int menuNumber, TabFileInfo fileInfo)
        {
            if (!ScenarioMenuUtil.AvailableParentMenus.Contains(menuNumber))
            {
                return (null, null);
            }

            var firstChild = this.CreateDefaultScenarioMenu((int)MenuType.CON_Start, fileInfo); // 조건 종료
            var target = this.CreateDefaultScenarioMenu(menuNumber, fileInfo);
            var secondChild = this.CreateDefaultScenarioMenu(0, fileInfo); // 줄바꿈 + 종료문
            target.Nodes.Add(secondChild);
            return (firstChild, target);
        }

        /// <summary>
        /// Parses the text as hexadecimal, so "1A" looks up menu number 26 among the items. Text
        /// that is not hex, such as an item's display text, throws and falls back to the selected
        /// item; valid hex that matches no item returns null rather than the selected item.
        /// </summary>
        private ScenarioMenu GetScenarioMenuFromCombobox()
        {
            try
            {
                var menuNumber = Convert.ToInt32(this.cbMenus.Text, 16);
                foreach (ScenarioMenu menu in this.cbMenus.Items)
                {
                    if (menu.MenuNumber == menuNumber)
                    {
                        return menu;
                    }
                }
            }
            catch (Exception)
            {
                return this.cbMenus.SelectedItem as ScenarioMenu;
            }

            return null;
        }

        /// <summary>
        /// The snapshot is taken before the tree changes but captured only when a node was actually
        /// inserted, so refused or empty inserts leave the history unchanged. Top nodes match no
        /// case and return null.
        /// </summary>
        private TreeNode InsertNodeAboveSelectedNode()
        {
            this.SelectedFileInfo = this.tabFile.SelectedTab?.Tag as TabFileInfo;
            if (!(this.SelectedFileInfo?.TreeView.SelectedNode is ScenarioTreeNode currentNode))
            {
                return null;
            }

            var snapshot = this.SelectedFileInfo.History.GetCurrentSnapshot();

            var info = currentNode.Info;
            TreeNode insertNode = null;

            switch (info.Type)
            {
                case ScenarioTreeNodeType.Scene:
                    insertNode = this.CreateEmptySceneNode(this.SelectedFileInfo);
                    currentNode.Parent.Nodes.Insert(currentNode.Index, insertNode);
                    break;
                case ScenarioTreeNodeType.Section:
                    insertNode = this.CreateEmptySectionNode(this.SelectedFileInfo);
                    currentNode.Parent.Nodes.Insert(currentNode.Index, insertNode);
                    break;
                case ScenarioTreeNodeType.Menu:
                    // A menu directly after a condition start menu is refused, so the pair built
                    // by CreateMenuNodeWithChild stays adjacent.
                    if (ScenarioTreeNode.IsScenarioMenuNode(currentNode.PrevNode, out var prevMenuItem)
                        && prevMenuItem.MenuNumber == (int)MenuType.CON_Start)
                    {
                        return null;
                    }

                    var menu = this.GetScenarioMenuFromCombobox();
                    if (menu != null)
                    {
                        // Setting the item back turns typed hex text into the matching item, so
                        // the combo box shows the menu that was used.
                        this.cbMenus.SelectedItem = menu;
                        var menuNumber = menu.MenuNumber;
                        insertNode = this.CreateDefaultScenarioMenu(menuNumber, this.SelectedFileInfo);
                        currentNode.Parent.Nodes.Insert(currentNode.Index, insertNode);
                    }

                    break;
            }

            if (insertNode != null)
            {
                this.SelectedFileInfo.History.Capture(snapshot);

                this.DenoteSelectedFile();

                this.ValidateMenus();
            }

            return insertNode;
        }

        /// <summary>
        /// Only menu nodes accept this insert; the history is captured after every check has passed
        /// and right before the two inserts, so a refused attempt adds no undo entry.
        /// </summary>
        private TreeNode InsertNodeWithChildAboveSelectedNode()
        {
            this.SelectedFileInfo = this.tabFile.SelectedTab?.Tag as TabFileInfo;
            if (this.SelectedFileInfo?.TreeView.SelectedNode is ScenarioTreeNode currentNode)
            {
                // 선택된 메뉴가 메뉴 노드가 아닌 경우 아무 처리도 하지 않음
                if (currentNode.Info.Type != ScenarioTreeNodeType.Menu)
                {
                    return null;
                }

                // 선택된 콤보 박스 값의 시나리오 메뉴가 없으면 아무 처리도 하지 않음
                var menu = this.GetScenarioMenuFromCombobox();
                if (menu == null)
                {
                    return null;
                }

                this.cbMenus.SelectedItem = menu;
                var menuNumber = menu.MenuNumber;

                var (firstChild, target) = this.CreateMenuNodeWithChild(menuNumber, this.SelectedFileInfo);
                if (target == null)
                {
                    return null;
                }

                this.SelectedFileInfo.History.Capture(this.SelectedFileInfo.History.GetCurrentSnapshot());

                // firstChild goes in directly above the selected node, and target then goes in at
                // the selected node's new index; the result is firstChild (menu 1), then target,
                // then the selected node, as menu 1 stands right before a command with a block.
                currentNode.Parent.Nodes.Insert(currentNode.Index, firstChild);
                currentNode.Parent.Nodes.Insert(currentNode.Index, target);
                return target;
            }

            return null;
        }

        /// <summary>
        /// Builds the evaluation variables: "value" is fixed at 1 and each menu's current value
        /// goes into "$0", "$1" and so on by position; two menus holding 3 and 0 give $0 = 3 and $1
        /// = 0. Group i is shown when condition i is true, so the two group lists must line up by
        /// index and the conditions list must be at least as long as the controls list.
        /// </summary>
        private static void ApplyMenuVisibles(List<BaseValueTypeMenu> baseValueTypeMenus,
                                              List<Control> allGroupControls,
                                              List<Node<bool>> groupVisibleConditions)
        {
            var variables = new Dictionary<string, object>
            {
                ["value"] = 1
            };

            for (var i = 0; i < baseValueTypeMenus.Count; i++)
            {
                variables[string.Format("${0}", i)] = baseValueTypeMenus[i].GetValue();
            }

            var ctx = new Context(variables);
            for (var i = 0; i < allGroupControls.Count; i++)
            {
                allGroupControls[i].Visible = groupVisibleConditions[i].Eval(ctx);
            }
        }

        /// <summary>
        /// The title label is added first so it sits at the left; a blank title takes the first
        /// non-blank menu title, and the group height is the tallest menu's height, never below 1.
        /// Tag holds the label so the resize handler can find it.
        /// </summary>
        private static FlowLayoutPanel CreateGroupControl(IReadOnlyCollection<BaseValueTypeMenu> menus, string title)
        {
            var flpGroup = new FlowLayoutPanel
            {
                WrapContents = false
            };

            var lbTitle = new Label();
            flpGroup.Controls.Add(lbTitle);

            var maxHeight = 1;
            foreach (var menu in menus)
            {
                title = string.IsNullOrWhiteSpace(title) ? menu.Title : title;
                maxHeight = maxHeight < menu.Height ? menu.Height : maxHeight;
                flpGroup.Controls.Add(menu);
            }

            lbTitle.AutoSize = false;
            lbTitle.Text = title;
            lbTitle.Height = maxHeight;
            lbTitle.TextAlign = ContentAlignment.MiddleCenter;

            flpGroup.Height = maxHeight;
            flpGroup.Tag = lbTitle;
            flpGroup.Margin = Padding.Empty;
            flpGroup.TabStop = false;
            // On each resize the label is sized to its text and hidden when that width is 0; the
            // rest is split evenly among the menus. Example: width 400, label 80 with margins 3
            // and 3, two menus with margins 3 and 3 gives 400 - 86 = 314, so each menu is 314 / 2
            // - 6 = 151 wide.
            flpGroup.Resize += (sender, e) =>
            {
                var current = (FlowLayoutPanel)sender;
                var label = (Label)current.Tag;

                using (var graphics = label.CreateGraphics())
                {
                    var size = TextRenderer.MeasureText(graphics, label.Text, label.Font);
                    label.Width = size.Width;
                    label.Height = current.Height;
                    label.Visible = label.Width != 0;

                    var pureWidth = current.Width -
                                    (label.Width + label.Margin.Left + label.Margin.Right);

                    var controls = current.Controls
                                          .Cast<Control>()
                                          .ToList()
                                          .Where(control => control != label);

                    foreach (var control in controls)
                    {
                        control.Width = (pureWidth / menus.Count) - (control.Margin.Left + control.Margin.Right);
                        control.Height = current.Height;
                    }
                }
            };

            return flpGroup;
        }

        /// <summary>
        /// Vertical stacks groups top-down, each as wide as the panel; horizontal lays them side by
        /// side, so a width of 600 with three groups gives 200 each at full height. With no groups
        /// the horizontal loop never runs, so the count division is never reached.
        /// </summary>
        private void AdjustControlPanel(FlowLayoutPanel flpControls, Orientation orientation)
        {
            var size = this.GetMenuPanelSize(flpControls);

            switch (orientation)
            {
                case Orientation.Vertical:
                    flpControls.FlowDirection = FlowDirection.TopDown;
                    foreach (var group in flpControls.Controls)
                    {
                        ((Control)group).Width = size.Width;
                    }

                    break;

                case Orientation.Horizontal:
                    flpControls.FlowDirection = FlowDirection.LeftToRight;
                    foreach (Control group in flpControls.Controls)
                    {
                        group.Width = size.Width / flpControls.Controls.Count;
                        group.Height = size.Height;
                    }

                    break;

                default:
                    // Any orientation other than the two handled stops with a ProgramException
                    // that carries the value.
                    throw new ProgramException("패널 방향을 설정할 수 없습니다.",
                                               new ArgumentOutOfRangeException(),
                                               new ProgramExceptionArg(nameof(orientation), orientation));
            }
        }

        /// <summary>
        /// Only BaseOption controls are resized; their width is the menu panel width minus the
        /// vertical scroll bar width and 6 pixels, and their height matches the menu panel.
        /// </summary>
        private void AdjustOptionPanel(Orientation orientation)
        {
            foreach (var control in this.flpOptions.Controls)
            {
                if (control is BaseOption option)
                {
                    option.SetOrientation(orientation);
                    option.SetSize(this.flpMenus.Width - SystemInformation.VerticalScrollBarWidth - 6,
                                   this.flpMenus.Height);
                }
            }
        }

        /// <summary>
        /// The button's Tag keeps the file that was selected when the panel was built, so a later
        /// click edits that file even if another tab is now selected.
        /// </summary>
        private Button CreateApplyButton(TreeNode node, ScenarioMenuItem item,
                                         IReadOnlyCollection<IScenarioValueType> valueTypeMenus)
        {
            var button = new Button
            {
                Dock = DockStyle.Fill,
                Text = "수정",
                Font = new Font("맑은고딕", 11, FontStyle.Bold),
                Margin = Padding.Empty,
                Tag = this.SelectedFileInfo,
                TabStop = true
            };

            // Every value is converted before anything changes; an InvalidDataException shows an
            // error and returns before the history capture or any SetValue, so a bad entry never
            // leaves the item half updated.
            button.Click += (sender, e) =>
            {
                var newValues = new List<byte[]>();
                foreach (var control in valueTypeMenus)
                {
                    try
                    {
                        newValues.Add(Util.GetBytes(control.GetReturnType(), control.GetValue()));
                    }
                    catch (InvalidDataException ex)
                    {
                        Util.ShowError("수정",
                                       new ProgramException("잘못된 값을 입력했습니다.", ex));
                        return;
                    }
                }

                var fileInfo = ((Button)sender).Tag as TabFileInfo;
                fileInfo?.History.Capture(fileInfo.History.GetCurrentSnapshot());

                // Values are written by position, so the order of valueTypeMenus must match the
                // item's value order.
                for (var i = 0; i < newValues.Count; i++)
                {
                    item.SetValue(i, newValues[i]);
                }

                // The node text is rebuilt from the item's stored values so the tree shows the new
                // contents.
                node.Text = ScenarioMenuUtil.GetDisplayValueText(item.MenuNumber,
                                                                 ScenarioMenuUtil.GetMenuValueTypes(item.MenuNumber),
                                                                 item.Values);

                // Focus goes back to the tree so keyboard editing can continue on the same node.
                node.TreeView.Focus();

                this.DenoteFile(fileInfo);

                this.ValidateMenus();
            };

            return button;
        }
    }
}
