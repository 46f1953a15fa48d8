/*
 * A TreeView with owner-drawn text that keeps its own multi-selection list alongside the control's
 * single SelectedNode. Mouse and key handlers pick a Ctrl, Shift, plain-click or arrow-key path,
 * and each path sets SelectedNode. That assignment raises BeforeSelect and AfterSelect, which
 * update selectedNodes. The cancelNode and clearNodes flags carry the click handler's intent into
 * those select events. OnDrawNode caches each node's drawn bounds, and hit tests and invalidation
 * reuse them. It also draws quick-add buttons beside the focused menu node; a press on one is
 * recorded on mouse down and raises ClickAddButton on mouse up.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SyneRix.Extensions;

namespace SyneRix.Scenario.Controls
{
    public class ScenarioTreeView : TreeView
    {
        #region                 필드

        /// <summary>
        /// The multi-selection, kept in the order nodes were added and painted highlighted by
        /// OnDrawNode. BeforeSelect keeps Ctrl and Shift additions among siblings of the focused
        /// node.
        /// </summary>
        private readonly List<TreeNode> selectedNodes = new List<TreeNode>();
        /// <summary>
        /// Raised by SelectByControlClick when Ctrl-clicking a member of a multi-selection. The
        /// next BeforeSelect seen with Ctrl held consumes it, drops that node and cancels the
        /// selection.
        /// </summary>
        private bool cancelNode;
        /// <summary>
        /// Set when mouse down lands on a quick-add button. Mouse up reads it and then always
        /// resets it.
        /// </summary>
        private bool isButtonPressed;
        /// <summary>
        /// Anchor for Shift ranges and for Escape. It is set by plain clicks, Ctrl clicks and plain
        /// arrow moves, but never by Shift selection.
        /// </summary>
        private TreeNode lastSelectedNode;
        /// <summary>
        /// While false, AfterSelect adds the node without clearing the existing selection.
        /// </summary>
        private bool clearNodes = true;

        #endregion
        #region                 생성자

        public ScenarioTreeView()
        {
            DrawMode = TreeViewDrawMode.OwnerDrawText;

            BeforeSelect += OnTreeViewBeforeSelectEventHandler;
            AfterSelect += OnTreeViewAfterSelectEventHandler;
            KeyDown += OnTreeViewKeyDownEventHandler;
            MouseDown += OnTreeViewMouseDownEventHandler;
            MouseUp += OnTreeViewMouseUpEventHandler;
            MouseMove += OnTreeViewMouseMoveEventHandler;
            MouseWheel += OnTreeViewMouseWheelEventHandler;
            DrawNode += OnDrawNode;
        }

        #endregion

        #region                 클래스

        /// <summary>
        /// A snapshot of the modifier flags from a key event, so IsPressedModifierKeys reads the
        /// event's state instead of the live ModifierKeys.
        /// </summary>
        internal class ModifierKeyDown
        {
            #region             속성 Alt

            public bool Alt { get; }

            #endregion          속성 Alt

            #region             속성 Control

            public bool Control { get; }

            #endregion          속성 Control

            #region             속성 Shift

            public bool Shift { get; }

            #endregion          속성 Shift

            #region             생성자

            public ModifierKeyDown(bool control, bool alt, bool shift)
            {
                Control = control;
                Alt = alt;
                Shift = shift;
            }

            #endregion          생성자
        }

        #endregion

        #region                 속성 FastAddNumbers

        /// <summary>
        /// One quick-add button is drawn per entry, in order. The entry is shown as two-digit hex
        /// and passed to ClickAddButton; an empty list draws no buttons.
        /// </summary>
        public IReadOnlyList<int> FastAddNumbers { get; set; } = new int[0];

        #endregion              속성 FastAddNumbers

        #region                 속성 InputKeys

        /// <summary>
        /// Key combinations (a key code plus modifier flags) that OnPreviewKeyDown marks as input
        /// keys, so they reach KeyDown instead of being taken as dialog navigation.
        /// </summary>
        public IReadOnlyList<Keys> InputKeys { get; set; } = new Keys[0];

        #endregion              속성 InputKeys

        #region                 이벤트 핸들러 ClickAddButton

        public event EventHandler<ClickMenuEventArgs> ClickAddButton;

        #endregion              이벤트 핸들러 ClickAddButton

        #region                 속성 SelectedNodes

        /// <summary>
        /// A read-only wrapper over the live list, so it reflects later selection changes.
        /// </summary>
        public IReadOnlyList<TreeNode> SelectedNodes => selectedNodes.AsReadOnly();

        #endregion              속성 SelectedNodes

        #region                 속성 FirstTopNode

        /// <summary>
        /// Null when the tree is empty or the first root is not a ScenarioTreeNode.
        /// </summary>
        public ScenarioTreeNode FirstTopNode => Nodes.Count > 0 ? Nodes[0] as ScenarioTreeNode : null;

        #endregion              속성 FirstTopNode

        #region                 속성 IsCtrlPressed

        private bool IsCtrlPressed => (ModifierKeys & Keys.Control) != 0;

        #endregion              속성 IsCtrlPressed

        #region                 속성 IsShiftPressed

        private bool IsShiftPressed => (ModifierKeys & Keys.Shift) != 0;

        #endregion              속성 IsShiftPressed

        #region                 직렬화 Serialize()

        /// <summary>
        /// Only the first root is serialized. The result is empty when there are no roots or the
        /// root is not a ScenarioTreeNode.
        /// </summary>
        public string Serialize()
        {
            if (Nodes.Count > 0)
            {
                return (Nodes[0] as ScenarioTreeNode)?.Serialize() ?? string.Empty;
            }

            return string.Empty;
        }

        #endregion              직렬화 Serialize()

        #region                 페이지번호 정렬 SortNodeIndex()

        /// <summary>
        /// Requires at least one root, since Nodes[0] throws otherwise. Starting at the root's
        /// first child and following GetNextNode, menu nodes are numbered 0, 1, 2 in visit order.
        /// Each number is written to the item's Index and also used as the key in the returned map.
        /// For example, menu, group, menu get indices 0 and 1, and the group is skipped.
        /// </summary>
        public Dictionary<int, TreeNode> SortNodeIndex()
        {
            var node = Nodes[0].FirstNode;
            var index = 0;
            var dictionary = new Dictionary<int, TreeNode>();
            for (; node != null; node = node.GetNextNode())
            {
                if (ScenarioTreeNode.IsScenarioMenuNode(node, out var item))
                {
                    dictionary[index] = node;
                    item.Index = index++;
                }
            }

            return dictionary;
        }

        #endregion              페이지번호 정렬 SortNodeIndex()

        #region                 노드텍스트 갱신 RenewAllNodeText()

        /// <summary>
        /// Uses the same walk as SortNodeIndex and has the same root requirement. For each menu
        /// node, the menu types are looked up by its MenuNumber, and the node's text is rebuilt
        /// from the number, those types and the item's values.
        /// </summary>
        public void RenewAllNodeText(Func<int, IReadOnlyList<int>> getMenuTypeListFunc,
                                     Func<int, IReadOnlyList<int>, IReadOnlyList<IReadOnlyList<byte>>, string>
                                         getDisplayTextFunc)
        {
            for (var node = Nodes[0].FirstNode; node != null; node = node.GetNextNode())
            {
                if (ScenarioTreeNode.IsScenarioMenuNode(node, out var item))
                {
                    var menuNumber = item.MenuNumber;
                    var menuTypeList = getMenuTypeListFunc(menuNumber);
                    var valueList = item.Values;
                    node.Text = getDisplayTextFunc(menuNumber, menuTypeList, valueList);
                }
            }
        }

        #endregion              노드텍스트 갱신 RenewAllNodeText()

        #region                 입력키 처리 OnPreviewKeyDown()

        /// <summary>
        /// For each entry, the held modifiers are stripped from it and what remains must equal the
        /// key code. For example, entry Ctrl|Up with Ctrl held leaves Up, which matches. With
        /// nothing held it stays Ctrl|Up and does not match Up. With Ctrl+Shift held it fails,
        /// because Shift is not in the entry.
        /// </summary>
        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            foreach (var inputKey in InputKeys)
            {
                var isActionKeyPressed = IsPressedModifierKeys(
                    new ModifierKeyDown(e.Control, e.Alt, e.Shift), inputKey, out var pressedModifierKeys);
                var actionKey = inputKey & ~pressedModifierKeys;
                if (isActionKeyPressed && actionKey == e.KeyCode)
                {
                    e.IsInputKey = true;
                }
            }
        }

        #endregion              입력키 처리 OnPreviewKeyDown()

        #region                 노드 경계 GetNodeBound()

        /// <summary>
        /// Returns the node's live bounds with the width and height taken from the bounds
        /// OnDrawNode cached, and X the smaller of the two. A null node yields an empty rectangle,
        /// so hit tests against it fail.
        /// </summary>
        private static Rectangle GetNodeBound(TreeNode node)
        {
            if (node == null)
            {
                return new Rectangle();
            }

            var nodeBound = node.Bounds;
            var scenarioTreeNode = node as ScenarioTreeNode;
            if (scenarioTreeNode != null)
            {
                var bounds = scenarioTreeNode.Info.Bounds;
                nodeBound.Width = bounds.Width;
                nodeBound.Height = bounds.Height;

                nodeBound.X = bounds.X < nodeBound.X ? bounds.X : nodeBound.X;
            }


            return nodeBound;
        }

        #endregion              노드 경계 GetNodeBound()

        #region                 패스트 버튼 경계 GetButtonBounds()

        /// <summary>
        /// Rectangles matching the quick-add buttons drawn in OnDrawNode; root nodes, nodes other
        /// than menus or a null node get none.
        /// </summary>
        private List<Rectangle> GetButtonBounds(TreeNode node)
        {
            var nodeBounds = new List<Rectangle>();
            if (node?.Parent == null)
            {
                return nodeBounds;
            }

            var scenarioTreeNode = node as ScenarioTreeNode;
            if (scenarioTreeNode != null && scenarioTreeNode.Info.Type == ScenarioTreeNodeType.Menu)
            {
                var info = scenarioTreeNode.Info;
                for (var i = 0; i < FastAddNumbers.Count; i++)
                {
                    var bound = node.Bounds;
                    bound.Width = 35;
                    bound.Height = info.Bounds.Height - 1;
                    // Buttons start 10 px past the cached right edge and repeat every 45 px, each
                    // 35 wide, matching OnDrawNode. With a cached X of 20 and width 100, button 1
                    // starts at 20 + 100 + 55 = 175.
                    bound.X = (info.Bounds.X < bound.X ? info.Bounds.X : bound.X) + info.Bounds.Width + (i * 45 + 10);

                    nodeBounds.Add(bound);
                }
            }

            return nodeBounds;
        }

        #endregion              패스트 버튼 경계 GetButtonBounds()

        #region                 노드 갱신 InvalidateNode()

        /// <summary>
        /// Repaints only the node's area, using the same bounds as hit testing.
        /// </summary>
        private void InvalidateNode(TreeNode node)
        {
            Invalidate(GetNodeBound(node));
        }

        #endregion              노드 갱신 InvalidateNode()

        #region                 조합키 체크 IsPressedModifierKeys()

        /// <summary>
        /// True when every held modifier is part of inputKey; with no modifier held it is true.
        /// </summary>
        private bool IsPressedModifierKeys(ModifierKeyDown modifierKeyDown, Keys inputKey,
                                           out Keys pressedModifierKeys)
        {
            var isExactlyPressed = true;
            // Collects the held modifiers so the caller can strip them from inputKey and compare
            // the remaining key code.
            pressedModifierKeys = Keys.None;
            if (modifierKeyDown.Control)
            {
                isExactlyPressed &= (inputKey & Keys.Control) != 0;
                pressedModifierKeys |= Keys.Control;
            }

            if (modifierKeyDown.Alt)
            {
                isExactlyPressed &= (inputKey & Keys.Alt) != 0;
                pressedModifierKeys |= Keys.Alt;
            }

            if (modifierKeyDown.Shift)
            {
                isExactlyPressed &= (inputKey & Keys.Shift) != 0;
                pressedModifierKeys |= Keys.Shift;
            }

            return isExactlyPressed;
        }

        #endregion              조합키 체크 IsPressedModifierKeys()

        #region                 노드 그리기 OnDrawNode()

        private void OnDrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            // Zero-sized draws are skipped, and so the cached bounds are not overwritten with
            // them.
            if (e.Bounds.Height < 1 || e.Bounds.Width < 1)
            {
                return;
            }

            var scenarioTreeNode = e.Node as ScenarioTreeNode;
            // Buttons follow the control's own Selected state, so only the focused node gets them,
            // and only when it is a menu node.
            if ((e.State & TreeNodeStates.Selected) != 0 && scenarioTreeNode != null &&
                scenarioTreeNode.Info.Type == ScenarioTreeNodeType.Menu)
            {
                var x = 10;
                foreach (var value in FastAddNumbers)
                {
                    // Each button sits right of the node's bounds, starting 10 px past them, 35 px
                    // wide and on a 45 px pitch. The height is one pixel less than the row.
                    var rect = new Rectangle(e.Bounds.X + e.Bounds.Width + x, e.Bounds.Y, 35, e.Bounds.Height - 1);
                    e.Graphics.FillRectangle(Brushes.MediumAquamarine, rect);
                    using (var buttonFont = new Font(Font.Name, Font.Size - 2))
                    {
                        // The value is shown as two uppercase hex digits followed by the 번 suffix.
                        TextRenderer.DrawText(e.Graphics, $"{value:X2}번", buttonFont,
                                              rect, Color.Black,
                                              TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
                    }
                    x += 45;
                }
            }

            var bounds = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
            // The background is filled only as wide as the measured text, not the whole row.
            var width = TextRenderer.MeasureText(e.Node.Text, Font).Width;
            bounds.Width = width;
            // An ARGB of 0, which is what an unset color gives, falls back to the control's
            // BackColor.
            var backBrush = new SolidBrush(e.Node.BackColor.ToArgb() == 0 ? BackColor : e.Node.BackColor);
            Brush brush = backBrush;
            var color = e.Node.ForeColor;
            // The highlight comes from selectedNodes rather than the draw state, so every member
            // of a multi-selection is drawn selected.
            if (selectedNodes.Contains(e.Node))
            {
                brush = Brushes.CornflowerBlue;
                color = Color.White;
            }

            if (scenarioTreeNode != null)
            {
                // GetNodeBound and GetButtonBounds read these cached bounds, so hit tests use
                // whatever was last drawn.
                scenarioTreeNode.Info.Bounds = e.Bounds;
            }

            e.Graphics.FillRectangle(brush, bounds);
            backBrush.Dispose();

            TextRenderer.DrawText(e.Graphics, e.Node.Text, Font, bounds, color, TextFormatFlags.Default);
        }

        #endregion              노드 그리기 OnDrawNode()

        #region                 노드 선택 OnTreeViewAfterSelectEventHandler()

        /// <summary>
        /// The list is replaced unless Ctrl or Shift is held or clearNodes is lowered. The node is
        /// then added only once.
        /// </summary>
        private void OnTreeViewAfterSelectEventHandler(object sender, TreeViewEventArgs e)
        {
            if (clearNodes && !IsCtrlPressed && !IsShiftPressed)
            {
                selectedNodes.Clear();
            }

            if (!selectedNodes.Contains(e.Node))
            {
                selectedNodes.Add(e.Node);
            }
        }

        #endregion              노드 선택 OnTreeViewAfterSelectEventHandler()

        #region                 노드 선택 OnTreeViewBeforeSelectEventHandler()

        private void OnTreeViewBeforeSelectEventHandler(object sender, TreeViewCancelEventArgs e)
        {
            // Consumes the flag left by a Ctrl-click on a selected node: the node leaves the list
            // and the focus does not move to it.
            if (IsCtrlPressed && cancelNode)
            {
                cancelNode = false;
                selectedNodes.Remove(e.Node);
                e.Cancel = true;
            }

            // With Ctrl or Shift held, focus may move only to a node with the same parent and
            // level, which keeps a multi-selection among siblings.
            if ((IsCtrlPressed || IsShiftPressed) && SelectedNode != null)
            {
                if (SelectedNode.Level != e.Node.Level || SelectedNode.Parent != e.Node.Parent)
                {
                    e.Cancel = true;
                }
            }
        }

        #endregion              노드 선택 OnTreeViewBeforeSelectEventHandler()

        #region                 키다운 OnTreeViewKeyDownEventHandler()

        /// <summary>
        /// Right and Left expand and collapse in place of the default handling. Both need a focused
        /// node.
        /// </summary>
        private void OnTreeViewKeyDownEventHandler(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Right)
            {
                e.SuppressKeyPress = true;
                SelectedNode.Expand();
            }
            else if (e.KeyCode == Keys.Left)
            {
                e.SuppressKeyPress = true;
                SelectedNode.Collapse();
            }
            else if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
            {
                // Ctrl+Up/Down is left to the control's default handling.
                if (IsCtrlPressed)
                {
                    return;
                }

                // Default movement is suppressed so that SelectByUpAndDownKey decides the target
                // and the list.
                e.SuppressKeyPress = true;
                var node = SelectByUpAndDownKey(e.KeyCode);
                if (node != null)
                {
                    SelectedNode = node;
                }
            }
            else if (e.KeyCode == Keys.Escape && lastSelectedNode != null)
            {
                // Escape returns the selection to the last anchor node only; before any anchor is
                // set it does nothing.
                SelectedNode = lastSelectedNode;
                selectedNodes.Clear();
                selectedNodes.Add(lastSelectedNode);
                Invalidate();
            }
        }

        #endregion              키다운 OnTreeViewKeyDownEventHandler()

        #region                 마우스다운 OnTreeViewMouseDownEventHandler()

        /// <summary>
        ///   마우스 버튼을 클릭했을 때
        /// </summary>
        /// <param name="sender">이벤트 보낸 객체</param>
        /// <param name="e">이벤트 사용자 지정 데이터 객체</param>
        private void OnTreeViewMouseDownEventHandler(object sender, MouseEventArgs e)
        {
            // The focused node's buttons are checked first. A hit only records the press and
            // leaves the selection as it is.
            var isButtonHit = GetButtonBounds(SelectedNode).FindIndex(bound => bound.Contains(e.X, e.Y)) != -1;
            if (isButtonHit)
            {
                isButtonPressed = true;
                return;
            }

            var node = GetNodeAt(e.X, e.Y);
            // A null node, or a click outside the node's drawn bounds, is ignored.
            var isHit = GetNodeBound(node).Contains(e.X, e.Y);
            if (!isHit)
            {
                return;
            }

            if (e.Button == MouseButtons.Left && IsCtrlPressed)
            {
                SelectByControlClick(node);
            }
            else if (e.Button == MouseButtons.Left && IsShiftPressed)
            {
                SelectByShiftClick(node);
            }
            else if (e.Button == MouseButtons.Right && selectedNodes.Contains(node))
            {
                clearNodes = false;
                SelectedNode = node;
                clearNodes = true;
            }
            else
            {
                SelectByNormalClick(node);
            }
        }

        #endregion              마우스다운 OnTreeViewMouseDownEventHandler()

        #region                 마우스이동시 OnTreeViewMouseMoveEventHandler()

        private void OnTreeViewMouseMoveEventHandler(object sender, MouseEventArgs e)
        {
            // Shows a hand cursor over the focused node's buttons.
            var isButtonHit = GetButtonBounds(SelectedNode).Any(bound => bound.Contains(e.X, e.Y));
            if (isButtonHit)
            {
                Cursor = Cursors.Hand;
            }
            else
            {
                Cursor = Cursors.Default;
            }
        }

        #endregion              마우스이동시 OnTreeViewMouseMoveEventHandler()

        #region                 마우스업 OnTreeViewMouseUpEventHandler()

        private void OnTreeViewMouseUpEventHandler(object sender, MouseEventArgs e)
        {
            if (isButtonPressed)
            {
                // Fires only when both the press and the release fall on buttons. The release
                // decides which one, so releasing over the second button passes FastAddNumbers[1].
                var index = GetButtonBounds(SelectedNode).FindIndex(bound => bound.Contains(e.X, e.Y));
                if (index != -1)
                {
                    ClickAddButton?.Invoke(this, new ClickMenuEventArgs(FastAddNumbers[index]));
                }
            }

            isButtonPressed = false;
        }

        #endregion              마우스업 OnTreeViewMouseUpEventHandler()

        #region                 휠 돌릴 때 OnTreeViewMouseWheelEventHandler()

        private void OnTreeViewMouseWheelEventHandler(object sender, MouseEventArgs e)
        {
            if ((ModifierKeys & Keys.Control) != 0)
            {
                // Ctrl+wheel changes the font size by one point per notch direction, down to three
                // points, since the quick-add buttons are drawn two points smaller.
                Font = e.Delta > 0
                           ? new Font(Font.FontFamily, Font.Size + 1)
                           : new Font(Font.FontFamily, Math.Max(Font.Size - 1, 3));
            }
        }

        #endregion              휠 돌릴 때 OnTreeViewMouseWheelEventHandler()

        #region                 Ctrl 키와 함께 노드 선택 SelectByControlClick()

        /// <summary>
        ///   Ctrl + 마우스 왼쪽 버튼으로 노드 선택
        /// </summary>
        /// <param name="selectedNode">선택한 노드</param>
        private void SelectByControlClick(TreeNode selectedNode)
        {
            // Ctrl-clicking a member of a selection of two or more removes it from the list. If it
            // is the focused node, focus moves to the last remaining node and the clicked node
            // becomes the anchor. For example, with [A, B] and focus on B, clicking B leaves [A]
            // with focus on A. Any other Ctrl-click focuses the node, and AfterSelect adds it
            // without clearing because Ctrl is held.
            cancelNode = false;
            if (selectedNodes.Count > 1 && selectedNodes.Contains(selectedNode))
            {
                if (selectedNode == SelectedNode)
                {
                    selectedNodes.Remove(selectedNode);
                    SelectedNode = selectedNodes.LastOrDefault();
                    lastSelectedNode = selectedNode;
                }

                // Raised only after the focus change above, so the BeforeSelect from that
                // assignment is not cancelled.
                cancelNode = true;
            }
            else
            {
                SelectedNode = selectedNode;
                lastSelectedNode = selectedNode;
            }
        }

        #endregion              Ctrl 키와 함께 노드 선택 SelectByControlClick()

        #region                 일반 클릭으로 노드선택 SelectByNormalClick()

        /// <summary>
        ///   마우스 왼쪽 버튼으로 노드 선택
        /// </summary>
        /// <param name="selectedNode">선택한 노드</param>
        private void SelectByNormalClick(TreeNode selectedNode)
        {
            // The old members are saved for repainting and the list is emptied. AfterSelect adds
            // the new node when SelectedNode changes. A click on the node that already has focus
            // re-adds it here so it stays listed.
            var nodes = new List<TreeNode>();
            nodes.AddRange(selectedNodes);
            selectedNodes.Clear();
            if (SelectedNode == selectedNode)
            {
                selectedNodes.Add(selectedNode);
            }

            foreach (var node in nodes)
            {
                InvalidateNode(node);
            }

            // Paints the cleared highlights before the selection moves.
            Update();

            SelectedNode = selectedNode;
            lastSelectedNode = selectedNode;
        }

        #endregion              일반 클릭으로 노드선택 SelectByNormalClick()

        #region                 Shift와 일반 클릭으로 노드선택 SelectByShiftClick()

        /// <summary>
        ///   Shift + 마우스 왼쪽 버튼으로 노드 선택
        /// </summary>
        /// <param name="selectedNode">선택한 노드</param>
        private void SelectByShiftClick(TreeNode selectedNode)
        {
            // A range needs an anchor that is a sibling of the clicked node; otherwise nothing
            // happens.
            if (lastSelectedNode == null)
            {
                return;
            }

            if (lastSelectedNode.Level != selectedNode.Level || lastSelectedNode.Parent != selectedNode.Parent)
            {
                return;
            }


            TreeNode topNode;
            TreeNode nextNode;
            // The range runs from the lower index to the higher one, inclusive, and the walk stops
            // at the node after the far end. For example, an anchor at index 2 and a click at
            // index 5 select indices 2 to 5.
            if (lastSelectedNode.Index < selectedNode.Index)
            {
                topNode = lastSelectedNode;
                nextNode = selectedNode.NextNode;
            }
            else
            {
                topNode = selectedNode;
                nextNode = lastSelectedNode.NextNode;
            }

            var nodes = new List<TreeNode>();
            while (topNode != nextNode)
            {
                nodes.Add(topNode);
                topNode = topNode.NextNode;
            }


            // Members outside the range are dropped and the missing ones in the range are added,
            // with each change repainted.
            foreach (var node in selectedNodes.Except(nodes).ToList())
            {
                selectedNodes.Remove(node);
                InvalidateNode(node);
            }


            foreach (var node in nodes.Where(node => !selectedNodes.Contains(node)))
            {
                selectedNodes.Add(node);
                InvalidateNode(node);
            }


            Update();

            // Focus moves to the clicked node while the anchor stays put, so later Shift clicks
            // pivot from the same node. AfterSelect does not clear the list because Shift is held.
            SelectedNode = selectedNode;
        }

        #endregion              Shift와 일반 클릭으로 노드선택 SelectByShiftClick()

        #region                 상하향키로 노드 선택 SelectByUpAndDownKey()

        /// <summary>
        /// Requires a focused node. With Shift held, the move stays among siblings, and stepping
        /// back onto a selected node drops the node being left. For example, A then Shift+Down
        /// gives [A, B], and Shift+Up then removes B. Without Shift, the move follows visible
        /// nodes, the list is cleared and repainted, and the target becomes the anchor. In both
        /// cases null means there is no node in that direction.
        /// </summary>
        private TreeNode SelectByUpAndDownKey(Keys keyCode)
        {
            TreeNode selectedNode;
            if (IsShiftPressed)
            {
                selectedNode = keyCode == Keys.Up ? SelectedNode.PrevNode : SelectedNode.NextNode;
                if (selectedNode == null)
                {
                    return null;
                }

                if (selectedNodes.Contains(selectedNode))
                {
                    selectedNodes.Remove(SelectedNode);
                }
            }
            else
            {
                selectedNode = keyCode == Keys.Up ? SelectedNode.PrevVisibleNode : SelectedNode.NextVisibleNode;
                if (selectedNode == null)
                {
                    return null;
                }

                var oldSelectedNodes = new List<TreeNode>();
                oldSelectedNodes.AddRange(selectedNodes);
                selectedNodes.Clear();
                foreach (var node in oldSelectedNodes)
                {
                    InvalidateNode(node);
                }

                Update();

                lastSelectedNode = selectedNode;
            }

            return selectedNode;
        }

        #endregion              상하향키로 노드 선택 SelectByUpAndDownKey()
    }
}
