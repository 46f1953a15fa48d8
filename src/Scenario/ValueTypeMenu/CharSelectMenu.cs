/*
 * Lets the user pick a character index in one of three modes, set through PropertyChange: a
 * drop-down list, a typed name or a typed number. Init builds characterItems off the UI thread
 * from the game's character list (or "?" placeholders), optional extra entries, optional variable
 * slots counting down from 65534 and a final entry at 65535. It then fills the combo box in chunks
 * while a progress bar advances. While loading is true, GetValue returns the value Init received
 * and cbList is not touched. The TextChanged and SelectedIndexChanged handlers keep the three
 * controls in step, each acting only in its own mode and raising OnValueWillChange with the
 * resolved index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using SyneRix.Config;
using SyneRix.Data;
using SyneRix.Properties;
using Newtonsoft.Json;
using static SyneRix.Util;
#pragma warning disable 0649

namespace SyneRix.Scenario.ValueTypeMenu
{
    public class CharSelectMenu : BaseValueTypeMenu
    {
        /// <summary>
        /// Combo box entry that pairs a character index with its display name. ToString shows the
        /// index as uppercase hex with a minimum width of two digits before the name: index 10
        /// gives "0A: ..." and index 300 gives "12C: ...".
        /// </summary>
        private class CharacterItem
        {
            public CharacterItem(string name, int index)
            {
                Name = name;
                Index = index;
            }

            public int Index { get; }
            public string Name { get; }

            public override string ToString()
            {
                return string.Format("{0:X2}: {1}", Index, Name);
            }

            protected bool Equals(CharacterItem other)
            {
                return Name == other.Name && Index == other.Index;
            }
        }

        /// <summary>
        /// Number of items added to cbList per step in Init, and the divisor that sets the progress
        /// bar's maximum.
        /// </summary>
        private const int ReadOnceCount = 100;

        /// <summary>
        /// Read once when the control is constructed. When true, Init adds one entry per configured
        /// variable.
        /// </summary>
        private readonly bool includeVariable = Settings.Default.AddVariableToCharList;
        /// <summary>
        /// Set in Init to 4 when the option asks for extra entries, otherwise 0.
        /// </summary>
        private int additionalItemCount;
        /// <summary>
        /// Keyed by character index. Init replaces the whole dictionary once its background build
        /// finishes, and every lookup in the handlers and GetValue goes through it.
        /// </summary>
        private IDictionary<int, CharacterItem> characterItems = new Dictionary<int, CharacterItem>();
        private int initSelectedValue;
        /// <summary>
        /// True from the start of Init until cbList is filled. While it is set, SetValue and the
        /// text handlers skip selecting in the still-empty combo box.
        /// </summary>
        private bool loading;
        /// <summary>
        /// Set only by OnPropertyChange. It decides which control GetValue reads and which change
        /// handler reacts.
        /// </summary>
        private CharSelectType type;

        public CharSelectMenu()
        {
            InitializeComponent();
            PropertyChange += OnPropertyChange;
            // The combo box applies on Ctrl+Enter only, while the text boxes apply on plain Enter.
            // SuppressKeyPress keeps the key from reaching the control afterwards.
            cbList.KeyDown += (sender, e) =>
            {
                if (e.Control && e.KeyCode == Keys.Return)
                {
                    e.SuppressKeyPress = true;
                    OnApplyByKeyDown(e);
                }
            };
            tbName.KeyDown += (sender, e) =>
            {
                if (e.KeyCode == Keys.Return)
                {
                    e.SuppressKeyPress = true;
                    OnApplyByKeyDown(e);
                }
            };
            tbNumber.KeyDown += (sender, e) =>
            {
                if (e.KeyCode == Keys.Return)
                {
                    e.SuppressKeyPress = true;
                    OnApplyByKeyDown(e);
                }
            };
        }

        public override IReadOnlyList<int> GetSpecificTypes()
        {
            // Type codes this menu serves. Their meanings are noted above GetValue.
            return new[] {2, 56, 57};
        }

        //2 인물번호 콤보박스
        //56 인물이름 텍스트박스
        //57 인물번호 텍스트박스
        public override object GetValue()
        {
            // While Init is still running the controls may be empty or half filled, so the value
            // Init received is returned instead.
            if (loading)
            {
                return initSelectedValue;
            }

            int value;
            switch (type)
            {
                case CharSelectType.List:
                    // With no selection the result is 65535, the index of the entry Init always
                    // adds last.
                    value = (cbList.SelectedItem as CharacterItem)?.Index ?? 65535;
                    break;
                case CharSelectType.Name:
                    try
                    {
                        if (string.IsNullOrWhiteSpace(tbName.Text))
                        {
                            value = 65535;
                        }
                        else
                        {
                            // The name must match exactly, case included. With duplicate names the
                            // first one enumerated wins. If nothing matches, First throws and the
                            // catch turns that into 65535.
                            value = characterItems.First(item => item.Value.Name.Equals(tbName.Text)).Key;
                        }
                    }
                    catch (Exception)
                    {
                        value = 65535;
                    }

                    break;
                case CharSelectType.Number:
                    // A number not present in characterItems, such as an excluded character, is
                    // rejected with InvalidDataException carrying the number.
                    value = ToUInt16(tbNumber.Text);
                    if (!characterItems.ContainsKey(value))
                    {
                        throw new InvalidDataException($"{value}");
                    }

                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return value;
        }

        /// <summary>
        /// Because the method is async void, the caller regains control at the first await with
        /// loading still true.
        /// </summary>
        public override async void Init(object value, ScenarioMenuOption option = null)
        {
            loading = true;

            // value must be a boxed int. Any other type, even a short, throws InvalidCastException
            // here.
            initSelectedValue = (int) value;
            // Configuration is read on the calling thread before the background task starts.
            var characterCount = GameConfigure.GetIntValue(GameConfigureKey.CharacterCount);
            var varCount = GameConfigure.GetIntValue(GameConfigureKey.VarCount);
            var exceptCharacterList = GetExceptCharacterList();
            additionalItemCount = option != null && option.NeedAdditionalItems ? 4 : 0;

            await Task.Run(() =>
            {
                // Excluded characters are dropped, except the one being initialised, so the
                // current value can still be found and shown. The list is filled here and only
                // then handed to the UI thread, which reads characterItems without a lock.
                var items = GetCharacterItems(exceptCharacterList, characterCount, initSelectedValue);

                lock (items)
                {
                    //추가 항목
                    if (option != null && option.NeedAdditionalItems)
                    {
                        // Extra entries take the indices just past the last character. With
                        // CharacterCount 1024 they are 1024 to 1027.
                        items[characterCount] = new CharacterItem("모든인물", characterCount);
                        items[characterCount + 1] = new CharacterItem("아군or우군", characterCount + 1);
                        items[characterCount + 2] = new CharacterItem("적군", characterCount + 2);
                        items[characterCount + 3] = new CharacterItem("아군직면인물", characterCount + 3);
                    }

                    if (includeVariable)
                    {
                        for (var i = 0; i < varCount; i++)
                        {
                            // Variable entries count down from 65534. With VarCount 3 they are
                            // 65534, 65533 and 65532, named Var0 to Var2. Assigning through the
                            // indexer replaces any entry already at that key.
                            items[65534 - i] = new CharacterItem($"Var{i}", 65534 - i);
                        }
                    }

                    // Index 65535 is always present, so the value GetValue uses for "nothing"
                    // resolves in every lookup.
                    items[65535] = new CharacterItem(Resources.Display_Item_None, 65535);
                }

                characterItems = items;
            });

            // This first SetValue runs with loading still true, so it fills only the name and
            // number boxes while cbList is still empty.
            SetValue(value);

            // The loop runs max + 1 times so the remainder is loaded too. 250 items give max 2 and
            // chunks of 100, 100 and 50. With exactly 200 items, the third chunk is empty.
            pbBar.Maximum = characterItems.Count / ReadOnceCount;
            var max = characterItems.Count / ReadOnceCount;
            for (var i = 0; i <= max; i++)
            {
                cbList.Items.AddRange(characterItems.Values.Skip(i * ReadOnceCount).Take(ReadOnceCount).ToArray());
                pbBar.Value = i;
                // Yields to the message loop between chunks so the progress bar repaints and the
                // control stays responsive.
                await Task.Delay(1);
            }

            pbBar.Visible = false;
            ttNumber.SetToolTip(tbNumber, "앞에 0x를 붙이면 16진수로 입력할 수 있습니다.");
            loading = false;
            // This second call runs with loading false, so it now selects the matching item in the
            // filled combo box.
            SetValue(value);
        }

        public override bool IsSpecificMenu()
        {
            return true;
        }

        public override void SetText(IReadOnlyList<string> strings)
        {
            if (strings.Count <= 0)
            {
                return;
            }

            Title = strings[0];
        }

        /// <summary>
        /// Any failure, such as a value that is not an int or an index missing from characterItems,
        /// is swallowed. Controls updated before the failure keep their new state.
        /// </summary>
        public override void SetValue(object value)
        {
            try
            {
                var changedValue = (int) value;

                if (!loading)
                {
                    try
                    {
                        // An index missing from characterItems throws here, and the catch then
                        // selects the last combo item instead.
                        cbList.SelectedItem = characterItems[changedValue];
                    }
                    catch (Exception)
                    {
                        cbList.SelectedIndex = cbList.Items.Count - 1;
                    }
                }

                // This lookup sits outside the inner try, so a missing index jumps to the outer
                // catch and both boxes keep their previous text. Setting these texts raises their
                // TextChanged handlers, which act only in their own mode.
                tbName.Text = characterItems[changedValue].Name;
                tbNumber.Text = changedValue.ToString();
            }
            catch (Exception)
            {
            }
        }

        private void cbList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Acts only in List mode, so selections made while another mode is active raise no
            // value change from here.
            if (type != CharSelectType.List)
            {
                return;
            }

            var selectedItem = (CharacterItem) cbList.SelectedItem;

            tbName.Text = selectedItem.Name;

            var value = selectedItem.Index;
            tbNumber.Text = value.ToString();
            OnValueWillChange(new ValueChangeEventArgs(value));
        }

        /// <summary>
        /// An item's index is its position in GameData.Characters, or 0 to characterCount - 1 with
        /// "?" names when no game data is loaded. Excluded indices are dropped unless equal to
        /// selectedValue.
        /// </summary>
        private IDictionary<int, CharacterItem> GetCharacterItems(ICollection<int> exceptCharacterList, int characterCount,
            int selectedValue)
        {
            if (Program.GameData != null)
            {
                return Program.GameData.Characters
                    .Select((data, index) => new CharacterItem(data.Name, index))
                    .Where(item => !exceptCharacterList.Contains(item.Index) || selectedValue == item.Index)
                    .ToDictionary(item => item.Index);
            }
            else
            {
                return Enumerable.Repeat("?", characterCount)
                    .Select((name, index) => new CharacterItem(name, index))
                    .Where(item => !exceptCharacterList.Contains(item.Index) || selectedValue == item.Index)
                    .ToDictionary(item => item.Index);
            }
        }

        /// <summary>
        /// The settings hold a JSON array of integer arrays, and SelectedCharacterList picks which
        /// inner array is used. For "[[1,2],[5]]" with index 1 the result is {5}. Invalid JSON, a
        /// null result or an out-of-range index all yield an empty list, so nothing is excluded.
        /// </summary>
        private ICollection<int> GetExceptCharacterList()
        {
            var index = Settings.Default.SelectedCharacterList;
            var jsonString = Settings.Default.ExceptChartersList;

            try
            {
                return JsonConvert.DeserializeObject<int[][]>(jsonString).ToList()[index];
            }
            catch (Exception)
            {
                return new int[] { };
            }
        }

        private void OnPropertyChange(object sender, PropertyEventArgs e)
        {
            // type always takes the new value. For an unknown mode, the visibility of the controls
            // is left unchanged.
            type = (CharSelectType) e.Value;
            switch (type)
            {
                case CharSelectType.List:
                    cbList.Visible = true;
                    tbName.Visible = false;
                    tbNumber.Visible = false;
                    break;
                case CharSelectType.Name:
                    cbList.Visible = false;
                    tbName.Visible = true;
                    tbNumber.Visible = false;
                    break;
                case CharSelectType.Number:
                    cbList.Visible = false;
                    tbName.Visible = false;
                    tbNumber.Visible = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// An unmatched name is ignored silently: First throws and the catch drops it, so no value
        /// change is raised until the text matches exactly.
        /// </summary>
        private void tbName_TextChanged(object sender, EventArgs e)
        {
            if (type != CharSelectType.Name)
            {
                return;
            }

            try
            {
                var value = characterItems
                    .First(item => item.Value.Name.Equals(tbName.Text))
                    .Key;
                tbNumber.Text = value.ToString();
                if (!loading)
                {
                    cbList.SelectedItem = characterItems[value];
                }

                OnValueWillChange(new ValueChangeEventArgs(value));
            }
            catch (Exception)
            {
            }
        }

        private void tbNumber_TextChanged(object sender, EventArgs e)
        {
            if (type != CharSelectType.Number)
            {
                return;
            }

            try
            {
                var number = tbNumber.Text;
                // Decimal is tried first. If it fails, the text is parsed as hex, and
                // Convert.ToUInt16 with base 16 accepts an optional 0x prefix. "0x1F" and "1F"
                // both give 31, while "10" gives ten.
                if (!ushort.TryParse(number, out var value))
                {
                    value = Convert.ToUInt16(number, 16);
                }

                // An index absent from characterItems throws here, so nothing is raised.
                tbName.Text = characterItems[value].Name;
                if (!loading)
                {
                    cbList.SelectedItem = characterItems[value];
                }

                OnValueWillChange(new ValueChangeEventArgs((int) value));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        ///     사용중인 모든 리소스를 정리합니다.
        /// </summary>
        /// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region 구성 요소 디자이너에서 생성한 코드

        /// <summary>
        ///     디자이너 지원에 필요한 메서드입니다. 이 메서드의 내용을
        ///     코드 편집기로 수정하지 마세요.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pbBar = new System.Windows.Forms.ProgressBar();
            this.tbNumber = new SyneRix.InternelControl.InnerTextBox();
            this.tbName = new SyneRix.InternelControl.InnerTextBox();
            this.cbList = new System.Windows.Forms.ComboBox();
            this.ttNumber = new System.Windows.Forms.ToolTip(this.components);
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.pbBar);
            this.panel1.Controls.Add(this.tbNumber);
            this.panel1.Controls.Add(this.tbName);
            this.panel1.Controls.Add(this.cbList);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(164, 29);
            this.panel1.TabIndex = 0;
            // 
            // pbBar
            // 
            this.pbBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.pbBar.Location = new System.Drawing.Point(3, 3);
            this.pbBar.Name = "pbBar";
            this.pbBar.Size = new System.Drawing.Size(147, 23);
            this.pbBar.TabIndex = 22;
            // 
            // tbNumber
            // 
            this.tbNumber.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbNumber.Location = new System.Drawing.Point(3, 5);
            this.tbNumber.Name = "tbNumber";
            this.tbNumber.Size = new System.Drawing.Size(147, 21);
            this.tbNumber.TabIndex = 29;
            this.tbNumber.Visible = false;
            this.tbNumber.TextChanged += new System.EventHandler(this.tbNumber_TextChanged);
            // 
            // tbName
            // 
            this.tbName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbName.HideSelection = false;
            this.tbName.Location = new System.Drawing.Point(3, 5);
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(147, 21);
            this.tbName.TabIndex = 28;
            this.tbName.Visible = false;
            this.tbName.TextChanged += new System.EventHandler(this.tbName_TextChanged);
            // 
            // cbList
            // 
            this.cbList.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cbList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbList.FormattingEnabled = true;
            this.cbList.Location = new System.Drawing.Point(3, 5);
            this.cbList.Name = "cbList";
            this.cbList.Size = new System.Drawing.Size(147, 20);
            this.cbList.TabIndex = 26;
            this.cbList.SelectedIndexChanged += new System.EventHandler(this.cbList_SelectedIndexChanged);
            // 
            // ttNumber
            // 
            this.ttNumber.AutomaticDelay = 100;
            this.ttNumber.AutoPopDelay = 5000;
            this.ttNumber.InitialDelay = 100;
            this.ttNumber.ReshowDelay = 20;
            // 
            // CharSelectMenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.panel1);
            this.Name = "Menu02";
            this.Size = new System.Drawing.Size(164, 29);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private IContainer components;
        private Panel panel1;
        private ProgressBar pbBar;
        private InternelControl.InnerTextBox tbNumber;
        private InternelControl.InnerTextBox tbName;
        private ComboBox cbList;
        private ToolTip ttNumber;
    }
}
