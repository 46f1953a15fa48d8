/*
 * Builds and manages the value-editing panel for the scenario node selected in the tree.
 * ShowEditControls is the entry point. It pairs the menu's value types with the node's stored
 * bytes and walks the configured collections and groups. From them it creates one editor control
 * per value, wires the visibility conditions and the apply button, and then hands the resulting
 * panel to MoveEditPanel, which lays it out by the saved direction. The current panel is kept in
 * flpMenus.Tag so that a resize or a later rebuild can find it. The same file also deep-clones
 * tree nodes for copying and matches key presses against shortcut combinations.
 */
using SyneRix.Config;
using SyneRix.Enums;
using SyneRix.Errors;
using SyneRix.Evaluator;
using SyneRix.InternelControl;
using SyneRix.Properties;
using SyneRix.Scenario;
using SyneRix.Scenario.Controls;
using SyneRix.Scenario.ValueTypeMenu;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace SyneRix
{
    public partial class MainScenarioForm : Form
    {
        /// <summary>
        /// Returns an empty list when no display forms are registered for the menu number. Each
        /// registered form is instantiated once only to read its button text and is then disposed.
        /// Every click creates a fresh form, fills it with the given menus' current values, shows
        /// it modally and disposes it after it closes.
        /// </summary>
        private IEnumerable<Button> CreateDisplayFormButtons(int menuNumber, IReadOnlyList<IScenarioValueType> valueTypeMenus)
        {
            var buttons = new List<Button>();
            if (!displayFormTypesByMenuNumber.TryGetValue(menuNumber, out var displayFormTypes))
            {
                return buttons;
            }

            foreach (var displayFormType in displayFormTypes)
            {
                var form = (BaseDisplayForm)Activator.CreateInstance(displayFormType);
                var displayFormButton = new Button()
                {
                    Text = form.GetButtonText()
                };
                displayFormButton.Click += new EventHandler((sender, e) =>
                {
                    var displayForm = (BaseDisplayForm)Activator.CreateInstance(displayFormType);
                    displayForm.SetValues(valueTypeMenus);
                    displayForm.ShowDialog();
                    displayForm.Dispose();
                });
                form.Dispose();
                buttons.Add(displayFormButton);
            }

            return buttons;
        }

        /// <summary>
        /// Builds the editors for one group's values. Every member receives the group's index as
        /// its title index, and values whose type maps to no control are left out, so the result
        /// can be shorter than the input.
        /// </summary>
        private BaseValueTypeMenu[] CreateGroupValueTypeMenus(int menuNumber, IEnumerable<SimpleValueType> valueTypes, int groupIndex)
        {
            var controls = new List<BaseValueTypeMenu>();
            foreach (var valueType in valueTypes)
            {
                ScenarioMenuOption option = ScenarioMenuOption.CreateOption(menuNumber, valueType.Type);
                var control = CreateMenuValueTypeControl(option, valueType.Bytes, groupIndex);
                if (control != null)
                {
                    controls.Add(control);
                }
            }

            return controls.ToArray();
        }

        /// <summary>
        /// Chooses the control class. A registered specific class is used only when the default
        /// display type is Specific. Any other display type maps to a default class. Specific
        /// without a registered class, or an unknown type, returns null.
        /// </summary>
        private BaseValueTypeMenu CreateMenuValueTypeControl(ScenarioMenuOption option, IReadOnlyList<byte> bytes, int menuIndex)
        {
            var defaultDisplayType = ScenarioMenuUtil.GetDefaultDisplayType(option.ValueTypeNumber, option);
            Type controlType = specificControlTypeByValueType.TryGetValue(option.ValueTypeNumber, out var specificType) ? specificType : null;
            if (controlType == null || defaultDisplayType != MenuValueDisplayType.Specific)
            {
                controlType = defaultDisplayType switch
                {
                    MenuValueDisplayType.Checked => typeof(DefaultChecked),
                    MenuValueDisplayType.Number => typeof(DefaultNumber),
                    MenuValueDisplayType.LongNumber => typeof(DefaultLongNumber),
                    MenuValueDisplayType.Text => typeof(DefaultText),
                    MenuValueDisplayType.DropDown => typeof(DefaultDropDown),
                    _ => null
                };
            }

            if (controlType == null) return null;
            // Text setup failures are rewrapped with the menu and value type numbers in two-digit
            // hex, for example 10 shown as 0x0A, plus the chosen control class.
            var control = (BaseValueTypeMenu)Activator.CreateInstance(controlType);
            try
            {
                var text = ScenarioMenuUtil.GetValueTypeDisplayString(option.ValueTypeNumber);
                if (text != null)
                {
                    control.SetText(text);
                }

                // A non-blank title at the group index replaces the generic display string. A
                // menuIndex of -1 or past the end of the titles array keeps the generic text.
                if (menuIndex != -1 && menuIndex < option.DisplayValueTypeTitles.Length && !string.IsNullOrWhiteSpace(option.DisplayValueTypeTitles[menuIndex]))
                {
                    control.SetText(new string[] { option.DisplayValueTypeTitles[menuIndex] });
                }
            }
            catch (Exception ex)
            {
                throw new ProgramException("컨트롤 생성에 실패했습니다.", ex,
                    new ProgramExceptionArg("MenuNumber", string.Format("0x{0:X2}", option.MenuNumber)),
                    new ProgramExceptionArg("ValueTypeNumber", string.Format("0x{0:X2}", option.ValueTypeNumber)),
                    new ProgramExceptionArg("controlType", controlType));
            }
            // The raw bytes are converted using the control's own return type, so the same bytes
            // can become a bool, a number or text depending on which control was chosen.
            control.Init(Util.GetValueByTypeCode(control.GetReturnType(), bytes), option);
            control.TypeNumber = option.ValueTypeNumber;

            return control;
        }

        /// <summary>
        /// Discovers every option control class by reflection. An option whose menu-number list is
        /// non-empty and lacks this menu is discarded, while an empty list means it applies to any
        /// menu. The option is then bound to each editor whose type number it declares, and it is
        /// kept only if at least one editor was bound; otherwise it is disposed.
        /// </summary>
        private IEnumerable<Scenario.ValueTypeMenu.BaseOption> CreateOptionMenus(int menuNumber, IReadOnlyCollection<IScenarioValueType> valueTypeMenus)
        {
            var optionTypes = Util.GetTypes("SyneRix.Scenario.ValueTypeMenu.Option");
            var optionControls = new List<Scenario.ValueTypeMenu.BaseOption>();
            foreach (var optionType in optionTypes)
            {
                var optionControl = (Scenario.ValueTypeMenu.BaseOption)Activator.CreateInstance(optionType);
                var typeNumbers = optionControl.GetSpecificTypeNumbers();
                var optionValueTypeMenus = valueTypeMenus.Where(typeMenu => typeNumbers.Contains(typeMenu.TypeNumber)).ToList();
                var menuNumbers = optionControl.GetSpecificMenuNumbers().ToArray();
                if (menuNumbers.Any() && !menuNumbers.Contains(menuNumber))
                {
                    optionControl.Dispose();
                    continue;
                }
                foreach (var valueTypeMenu in optionValueTypeMenus)
                {
                    optionControl.Bind(valueTypeMenu);
                }

                if (optionValueTypeMenus.Any())
                {
                    optionControls.Add(optionControl);
                }
                else
                {
                    optionControl.Dispose();
                }
            }

            return optionControls;
        }

        /// <summary>
        /// Does nothing until ShowEditControls has stored a groups panel in the Tag. The direction
        /// is read from settings on each resize, and layout errors are shown to the user instead of
        /// propagating.
        /// </summary>
        private void flpMenus_SizeChanged(object sender, EventArgs e)
        {
            var flpControls = (FlowLayoutPanel)flpMenus.Tag;
            if (flpControls == null) return;
            var direction = (EditPanelDirection)Settings.Default.EditPanelDirection;
            try
            {
                var orientation = GetOrientation(direction);
                AdjustOptionPanel(orientation);
                AdjustControlPanel(flpControls, orientation);
            }
            catch (Exception ex)
            {
                Util.ShowError("크기 조절", ex);
            }
        }

        /// <summary>
        /// Width leaves room for a vertical scroll bar plus 6 pixels. Height removes the option
        /// panel (with the given panel's margin and padding, or none when null), another 6 pixels
        /// and a horizontal scroll bar.
        /// </summary>
        private Size GetMenuPanelSize(Control panel)
        {
            int optionPanelHeight = flpOptions.Height;
            int width = flpMenus.Width - SystemInformation.VerticalScrollBarWidth - 6;
            int height = flpMenus.Height - (Util.GetHeightIncludingSpace(optionPanelHeight, panel?.Margin ?? Padding.Empty, panel?.Padding ?? Padding.Empty) + 6) - SystemInformation.HorizontalScrollBarHeight;

            return new Size(width, height);
        }

        /// <summary>
        /// Only Bottom gives a horizontal split; Right, Manual and any unknown value all lay out
        /// vertically.
        /// </summary>
        private Orientation GetOrientation(EditPanelDirection direction)
        {
            return direction switch
            {
                EditPanelDirection.Right => Orientation.Vertical,
                EditPanelDirection.Bottom => Orientation.Horizontal,
                EditPanelDirection.Manual => Orientation.Vertical,
                _ => Orientation.Vertical,
            };
        }

        /// <summary>
        /// Pairs each type with the value at the same index, so values must have at least as many
        /// entries as types. Extra values are ignored.
        /// </summary>
        private IEnumerable<SimpleValueType> GetValueTypes(IReadOnlyList<int> types, IReadOnlyList<IReadOnlyList<byte>> values)
        {
            var valueTypes = new List<SimpleValueType>();
            for (var index = 0; index < types.Count; index++)
            {
                valueTypes.Add(new SimpleValueType() { Type = types[index], Bytes = values[index] });
            }

            return valueTypes;
        }

        /// <summary>
        /// The groups panel is recorded in the Tag before layout so that size-change handling
        /// targets it. startLayout stays false while the splitters are moved and is set back to
        /// true at the end.
        /// </summary>
        private void MoveEditPanel(EditPanelDirection direction, FlowLayoutPanel flpControls, int menuNumber = -1)
        {
            startLayout = false;
            flpMenus.Tag = flpControls;
            var orientation = GetOrientation(direction);
            switch (orientation)
            {
                // Bottom layout: the edit area takes the saved default height at the bottom, and
                // the control split keeps a 110-pixel strip on the right for the apply button.
                case Orientation.Horizontal:
                    scScenario.Orientation = Orientation.Horizontal;
                    scControls.Orientation = Orientation.Vertical;
                    scScenario.SplitterDistance = scScenario.Height - (Settings.Default.DefaultEditPanelHeight + scScenario.SplitterWidth);
                    scControls.SplitterDistance = scControls.Width - 110;
                    break;
                // Right layout: the edit area takes the saved default width on the right, and the
                // apply-button strip is 45 pixels high at the bottom.
                case Orientation.Vertical:
                    scScenario.Orientation = Orientation.Vertical;
                    scControls.Orientation = Orientation.Horizontal;
                    scScenario.SplitterDistance = scScenario.Width - (Settings.Default.DefaultEditPanelWidth + scScenario.SplitterWidth);
                    scControls.SplitterDistance = scControls.Height - 45;
                    break;
            }

            AdjustOptionPanel(orientation);
            if (flpControls != null)
            {
                AdjustControlPanel(flpControls, orientation);
            }

            startLayout = true;
        }

        /// <summary>
        /// Marks the menu items, persists the direction and rebuilds the panel for the selected
        /// node, because the layout is applied only during ShowEditControls.
        /// </summary>
        private void MoveEditPanelToBottom()
        {
            menuEditPanelToBottom.Checked = true;
            menuEditPanelToRight.Checked = false;

            Settings.Default.EditPanelDirection = (int)EditPanelDirection.Bottom;
            Settings.Default.Save();

            ShowEditControls(selectedEditingNode);
        }

        private void MoveEditPanelToRight()
        {
            menuEditPanelToRight.Checked = true;
            menuEditPanelToBottom.Checked = false;

            Settings.Default.EditPanelDirection = (int)EditPanelDirection.Right;
            Settings.Default.Save();

            ShowEditControls(selectedEditingNode);
        }

        /// <summary>
        /// The previous groups panel, apply button and option controls are disposed and removed
        /// before anything else. As a result, even a non-menu node leaves an empty editor behind.
        /// </summary>
        private void ShowEditControls(TreeNode node)
        {
            bool fixedPanel = Settings.Default.FixEditPanel;
            Control lastPanel = flpMenus.Tag as Control;
            if(lastPanel != null)
            {
                flpMenus.Controls.Remove(lastPanel);
                lastPanel.Dispose();
                flpMenus.Tag = null;
            }
            foreach (Control control in scControls.Panel2.Controls.Cast<Control>().Concat(flpOptions.Controls.Cast<Control>()).ToList())
            {
                control.Dispose();
            }
            scControls.Panel2.Controls.Clear();
            flpOptions.Controls.Clear();
            if (!ScenarioTreeNode.IsScenarioMenuNode(node, out var item))
            {
                return;
            }

            var menuTypes = ScenarioMenuUtil.GetMenuValueTypes(item.MenuNumber);
            if (menuTypes.Count == 0)
            {
                // A menu with no values hides the edit area unless the FixEditPanel setting keeps
                // it open.
                scScenario.Panel2Collapsed = !fixedPanel;
                return;
            }

            scScenario.Panel2Collapsed = false;
            try
            {
                var typeControls = new List<Control>();
                var editValueTypeMenus = new List<IScenarioValueType>();
                var valueTypes = GetValueTypes(menuTypes, item.Values).ToList();

                // memberOffset indexes the flat list of values and groupOffset indexes the menu's
                // group definitions. Both advance once per collection.
                CollectionInfo[] collectionInfos = MenuConfigure.GetMenuCollectionInfos(item.MenuNumber, menuTypes.Count).ToArray();
                int memberOffset = 0;
                int groupOffset = 0;
                var baseValueTypeMenus = new List<BaseValueTypeMenu>();
                var allGroupControls = new List<Control>();
                var groupVisibleConditions = new List<Node<bool>>();

                foreach (var collectionInfo in collectionInfos)
                {
                    var groupInfos = MenuConfigure.GetMenuGroupInfos(item.MenuNumber, groupOffset, collectionInfo.GroupCount).ToArray();
                    var groupControls = new List<Control>();
                    var groupMenus = new List<BaseValueTypeMenu>();

                    int memberOffsetTemp = memberOffset;
                    int groupOffsetTemp = groupOffset;
                    foreach (var groupInfo in groupInfos)
                    {
                        // The temporary offsets walk the groups of one collection. Each group
                        // takes the next MemberCount values and the running group index.
                        var groupValueTypeMenus = CreateGroupValueTypeMenus
                            (
                                item.MenuNumber,
                                valueTypes.Skip(memberOffsetTemp).Take(groupInfo.MemberCount),
                                groupOffsetTemp++
                            );
                        var groupControl = CreateGroupControl(groupValueTypeMenus, groupInfo.Title);
                        memberOffsetTemp += groupInfo.MemberCount;
                        editValueTypeMenus.AddRange(groupValueTypeMenus);
                        baseValueTypeMenus.AddRange(groupValueTypeMenus);
                        groupMenus.AddRange(groupValueTypeMenus);
                        groupControls.Add(groupControl);
                        groupVisibleConditions.Add(groupInfo.VisibleCondition);
                    }

                    // A collection that is not repeated shows its group controls directly. Each of
                    // its editors re-evaluates group visibility before a value changes, using a
                    // context where value is 1 and $0, $1, and so on hold the current editor
                    // values in order.
                    if (collectionInfo.RepeatCount == 1)
                    {
                        foreach (var menu in groupMenus)
                        {
                            menu.ValueWillChange += new EventHandler<ValueChangeEventArgs>(
                                (sender, e) =>
                                {
                                    var values = new Dictionary<string, object> { ["value"] = 1 };
                                    for (int index = 0; index < editValueTypeMenus.Count; index++)
                                    {
                                        values[string.Format("${0}", index)] = editValueTypeMenus[index].GetValue();
                                    }
                                    Context context = new Context(values);

                                    for (int index = 0; index < typeControls.Count; index++)
                                        typeControls[index].Visible = groupVisibleConditions[index].Eval(context);
                                }
                            );
                        }

                        typeControls.AddRange(groupControls);
                    }
                    else
                    {
                        // A repeated collection is replaced by a ValueTypeCollection control. It
                        // returns one list of editors per repeat, and each repeat receives one
                        // editor per group menu.
                        var collection = new Scenario.ValueTypeMenu.ValueTypeCollection();
                        var list = collection.SetCollection(groupControls, groupMenus, collectionInfo.RepeatCount);
                        memberOffsetTemp = memberOffset;
                        // Values are loaded sequentially from memberOffset. For example, 2 repeats
                        // of 3 editors read values memberOffset to memberOffset+5, repeat by
                        // repeat.
                        for (int collectionIndex = 0; collectionIndex < collectionInfo.RepeatCount; collectionIndex++)
                        {
                            for (int groupIndex = 0; groupIndex < groupMenus.Count; groupIndex++)
                            {
                                IReadOnlyList<byte> bytes = valueTypes.Skip(memberOffsetTemp).ElementAt(0).Bytes;
                                list[collectionIndex][groupIndex].SetValue(Util.GetValueByTypeCode(list[collectionIndex][groupIndex].GetReturnType(), bytes));
                                memberOffsetTemp++;
                            }
                        }

                        collection.SetListItems(collectionInfo.DisplayItemFormat);
                        // The template editors are swapped for the repeated copies so that the
                        // apply button reads every repeat's values.
                        editValueTypeMenus.RemoveAll(menu => groupMenus.Contains(menu));
                        editValueTypeMenus.AddRange(list.SelectMany((menus) => menus));
                        typeControls.Add(collection);
                    }


                    allGroupControls.AddRange(groupControls);
                    groupOffset += collectionInfo.GroupCount;
                    // The pointer skips all repeats of the collection: RepeatCount × the members
                    // of all its groups. For example, 3 repeats of 2 groups with 1 member each
                    // advance it by 6 values.
                    memberOffset += collectionInfo.RepeatCount * groupInfos.Sum(group => group.MemberCount);
                }

                // Every editor, repeated or not, also triggers a global visibility update before
                // its value changes. The same update runs once immediately so the initial values
                // decide which groups start hidden.
                foreach (var menu in baseValueTypeMenus)
                {
                    menu.ValueWillChange += new EventHandler<ValueChangeEventArgs>(
                        (sender, e) =>
                        {
                            ApplyMenuVisibles(baseValueTypeMenus, allGroupControls, groupVisibleConditions);
                        }
                    );
                }

                ApplyMenuVisibles(baseValueTypeMenus, allGroupControls, groupVisibleConditions);

                var groupsPanel = new FlowLayoutPanel()
                {
                    WrapContents = true,
                    AutoSizeMode = AutoSizeMode.GrowAndShrink,
                    AutoSize = true,
                    TabStop = false,
                };
                groupsPanel.Controls.AddRange(typeControls.ToArray());

                // Display forms and option controls receive the group editors themselves, not the
                // per-repeat copies.
                var displayFormButtons = CreateDisplayFormButtons(item.MenuNumber, baseValueTypeMenus);
                groupsPanel.Controls.AddRange(displayFormButtons.ToArray<Control>());

                var optionMenus = CreateOptionMenus(item.MenuNumber, baseValueTypeMenus);
                flpOptions.Controls.AddRange(optionMenus.ToArray<Control>());

                flpMenus.Controls.Add(groupsPanel);

                // Pressing the apply key inside any editor performs the apply button's click, so
                // keyboard and mouse share one apply path.
                var applyButton = CreateApplyButton(node, item, editValueTypeMenus);
                foreach (var menu in baseValueTypeMenus)
                {
                    menu.ApplyByKeyDown += new EventHandler(
                        (sender, e) =>
                        {
                            applyButton.PerformClick();
                        }
                    );
                }
                scControls.Panel2.Controls.Add(applyButton);

                var direction = (EditPanelDirection)Settings.Default.EditPanelDirection;
                MoveEditPanel(direction, groupsPanel);
                // With the FocusControl setting at 1, the first editor gets focus;
                // ElementAtOrDefault avoids a failure when there are no editors.
                if (Settings.Default.FocusControl == 1)
                {
                    baseValueTypeMenus.ElementAtOrDefault(0)?.Focus();
                }
            }
            catch (Exception ex)
            {
                // Any build failure is reported with the menu number in two-digit hex.
                Util.ShowError($"0x{item.MenuNumber:X2}", ex);
            }
        }

        /// <summary>
        /// Recursively deep-copies a node and all its descendants, copying the text, the colours
        /// and a new info object built from the type and item info. Any node in the subtree that is
        /// not a scenario node throws ArgumentException.
        /// </summary>
        private static TreeNode CreateCloneNode(TreeNode originalNode, TabFileInfo fileInfo = null)
        {
            if (!ScenarioTreeNode.IsScenarioNode(originalNode, out var info))
            {
                throw new ArgumentException();
            }

            var node = new ScenarioTreeNode()
            {
                Info = new ScenarioTreeNodeInfo(info.Type, info.ItemInfo),
                Text = originalNode.Text,
                BackColor = originalNode.BackColor,
                ForeColor = originalNode.ForeColor
            };

            // When a target file is given, each cloned menu node takes the file's next node index
            // (post-increment) and is registered under it. Without a file no index is assigned.
            if (fileInfo != null && ScenarioTreeNode.IsScenarioMenuNode(node, out var item))
            {
                int nodeIndex = fileInfo.LastNodeIndex++;
                item.Index = nodeIndex;
                fileInfo.TreeNodesByNodeIndex[nodeIndex] = node;
            }

            foreach (TreeNode originalChild in originalNode.Nodes)
            {
                var childNode = CreateCloneNode(originalChild, fileInfo);
                node.Nodes.Add(childNode);
            }

            return node;
        }

        /// <summary>
        /// Matches only the exact modifier combination. For example, with keys Ctrl+C, pressing
        /// Ctrl+C passes: Control is stripped and C equals KeyCode. Ctrl+Shift+C fails because
        /// Shift is not in keys. Plain C fails because Control remains in keys.
        /// </summary>
        private bool CheckKeyDown(KeyEventArgs e, Keys keys)
        {
            bool result = true;
            if (e.Control)
            {
                result = keys.HasFlag(Keys.Control);
                keys &= ~Keys.Control;
            }
            if (e.Shift)
            {
                result = result && keys.HasFlag(Keys.Shift);
                keys &= ~Keys.Shift;
            }
            if (e.Alt)
            {
                result = result && keys.HasFlag(Keys.Alt);
                keys &= ~Keys.Alt;
            }

            if (result && keys == e.KeyCode)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Collapse(false) also collapses every descendant, and the loop runs over a snapshot of
        /// the selection.
        /// </summary>
        private void CollapseAll()
        {
            var scenario = (TabFileInfo)tabFile.SelectedTab.Tag;
            var selectedNodes = new List<TreeNode>(scenario.TreeView.SelectedNodes);
            foreach (var node in selectedNodes)
            {
                node.Collapse(false);
            }
        }

        /// <summary>
        /// Copying works only while the tree has focus. Menu nodes with menu number 0 are skipped,
        /// and the copy is abandoned when nothing remains or when the root node is selected.
        /// </summary>
        private void CopySelectedNodes()
        {
            try
            {
                var scenario = (TabFileInfo)tabFile.SelectedTab.Tag;
                if (!scenario.TreeView.Focused) return;
                var selectedNodes = scenario.TreeView.SelectedNodes.Where(node =>
                {
                    return !(ScenarioTreeNode.IsScenarioMenuNode(node, out var item) && item.MenuNumber == 0);
                }).ToList();

                if (selectedNodes.Count <= 0 || selectedNodes.Contains(scenario.TreeView.Nodes[0])) return;

                // Sorting uses the position among siblings, so nodes under different parents are
                // ordered only by that position.
                selectedNodes.Sort((a, b) => a.Index - b.Index);
                copiedNodes.Clear();
                // Clones are made without a file so that node indices are assigned later, at paste
                // time. The previous clipboard is replaced and the paste menus are enabled.
                foreach (var node in selectedNodes.Select((selectedNode) => CreateCloneNode(selectedNode)))
                {
                    copiedNodes.Add(node);
                }

                SetEnablePasteMenus(true);
            }
            catch (Exception ex)
            {
                Util.ShowError("복사 실패", ex);
            }
        }
    }
}
