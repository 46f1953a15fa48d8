/*
 * Lets the user keep several named character lists and choose which characters each one includes;
 * each list is stored as the set of character indices it leaves out. Character_Load fills lbChar
 * from game data or placeholders and reads the saved list names and exclusion arrays from JSON
 * settings. It then selects the stored list, which fires lbSaved_SelectedIndexChanged to show that
 * list's exclusions as the selection in lbChar. The names in lbSaved and cbLoadList and the
 * entries of exceptCharacters stay aligned by index through add and remove. Apply serializes the
 * names, exclusions, checkbox and the combo's selected index back into the settings.
 */
using SyneRix.Config;
using SyneRix.Data;
using SyneRix.Extensions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SyneRix.SettingPanel
{
    public class Character : UserControl, ISettingPanel
    {
        /// <summary>
        /// One int array per saved list, at the same index as its name in lbSaved and cbLoadList;
        /// each array holds the lbChar indices that list leaves out, so an empty array means every
        /// character is included.
        /// </summary>
        private List<int[]> exceptCharacters = new List<int[]>();

        public Character()
        {
            this.InitializeComponent();
        }

        private void Character_Load(object sender, EventArgs e)
        {
            this.ckAddVariableToCharList.Checked = Properties.Settings.Default.AddVariableToCharList;
            int charactersCount = GameConfigure.GetIntValue(GameConfigureKey.CharacterCount);

            // Each entry shows its index as two uppercase hex digits, so index 10 reads "0A:
            // name"; without game data, CharacterCount entries named "?" are listed instead.
            var characters = Program.GameData == null
                ? Enumerable.Repeat("?", charactersCount)
                    .Select((name, index) => $"{index:X2}: {name}")
                    .ToArray()
                : Program.GameData.Characters
                    .Select((data, index) => $"{index:X2}: {data.Name}")
                    .ToArray();

            this.lbChar.Items.AddRange(characters);

            var loadedSavedCharacterListSettingValue = Properties.Settings.Default.SavedCharterList;
            string[] lists;
            try
            {
                // Missing or malformed JSON falls back to one list with a default name, so the
                // panel still has a list to select.
                lists = JsonConvert.DeserializeObject<string[]>(loadedSavedCharacterListSettingValue);
            }
            catch (Exception)
            {
                lists = new string[] { "기본" };
            }
            this.lbSaved.Items.AddRange(lists.ToArray());
            this.cbLoadList.Items.AddRange(lists.ToArray());

            var loadedExceptCharterListValue = Properties.Settings.Default.ExceptChartersList;
            try
            {
                this.exceptCharacters = JsonConvert.DeserializeObject<int[][]>(loadedExceptCharterListValue).ToList();
            }
            catch (Exception)
            {
                // The fallback is one empty exclusion array, matching the single fallback list, so
                // every character starts selected.
                this.exceptCharacters = new List<int[]>()
                {
                    new int[0],
                };
            }

            // Selecting in lbSaved fires lbSaved_SelectedIndexChanged, so the characters and
            // exclusions must be loaded before this point; -1, or an index past the end (which
            // throws and is caught), falls back to the first list.
            var selectedIndex = Properties.Settings.Default.SelectedCharacterList;
            try
            {
                if (selectedIndex == -1)
                {
                    this.lbSaved.SelectedIndex = 0;
                    this.cbLoadList.SelectedIndex = 0;
                }
                else
                {
                    this.lbSaved.SelectedIndex = selectedIndex;
                    this.cbLoadList.SelectedIndex = selectedIndex;
                }
                
            }
            catch (Exception)
            {
                this.lbSaved.SelectedIndex = 0;
                this.cbLoadList.SelectedIndex = 0;
            }
        }

        private void btnAddItem_Click(object sender, EventArgs e)
        {
            var name = this.tbName.Text;
            if (string.IsNullOrWhiteSpace(name))
                return;

            this.lbSaved.Items.Add(name);
            this.cbLoadList.Items.Add(name);
            // A new list starts with an empty exclusion array, so it includes every character and
            // keeps the three collections aligned.
            this.exceptCharacters.Add(new int[0]);
        }

        /// <summary>
        /// True while lbSaved_SelectedIndexChanged rewrites lbChar's selection, so
        /// lbChar_SelectedIndexChanged ignores the events each SetSelected call raises instead of
        /// storing a half-updated selection.
        /// </summary>
        private bool updated;

        private void lbSaved_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.updated = true;
            try
            {
                this.lbChar.BeginUpdate();
                for (int i = 0; i < this.lbChar.Items.Count; ++i)
                {
                    // A character is selected unless the current list excludes it; any exception,
                    // such as a selected index with no exclusion entry, is swallowed and leaves
                    // the selection as far as it got.
                    this.lbChar.SetSelected(i, !(this.exceptCharacters[this.lbSaved.SelectedIndex].Contains(i)));
                }
                this.lbChar.TopIndex = 0;
            }
            catch (Exception)
            {
            }
            finally
            {
                this.lbChar.EndUpdate();
                this.updated = false;
            }
        }

        private void lbChar_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.updated || this.lbSaved.SelectedIndex < 0)
                return;

            // Stores the complement of the selection: with 4 characters and 0 and 2 selected, this
            // list's entry becomes [1, 3].
            this.exceptCharacters[this.lbSaved.SelectedIndex] = Enumerable
                .Range(0, this.lbChar.Items.Count)
                .Where(index => !this.lbChar.SelectedIndices.Contains(index))
                .ToArray();
        }

        private void btnRemoveItem_Click(object sender, EventArgs e)
        {
            // The last remaining list cannot be removed.
            if (this.lbSaved.Items.Count <= 1)
            {
                MessageBox.Show("삭제할 수 없습니다.");
                return;
            }

            var dr = MessageBox.Show("선택한 리스트를 삭제하시겠습니까?", "삭제 여부", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
            if (dr == DialogResult.Yes)
            {
                var index = this.lbSaved.SelectedIndex;
                if (index < 0)
                    return;
                // Removing the same index from all three collections keeps them aligned.
                this.lbSaved.Items.RemoveAt(index);
                this.cbLoadList.Items.RemoveAt(index);
                this.exceptCharacters.RemoveAt(index);
            }
        }

        private void tbCharName_TextChanged(object sender, EventArgs e)
        {
            // Scrolls lbChar to the first entry matching the search text by plain substring or
            // ContainKorean; empty text matches the first entry, since every string contains the
            // empty string.
            foreach (string item in this.lbChar.Items)
            {
                if (item.Contains(this.tbCharName.Text) ||
                    item.ContainKorean(this.tbCharName.Text))
                {
                    this.lbChar.TopIndex = this.lbChar.Items.IndexOf(item);
                    return;
                }
            }
        }

        #region ISettingPanel Support
        void ISettingPanel.Show()
        {
            this.Show();
        }

        void ISettingPanel.Hide()
        {
            this.Hide();
        }

        public void Apply()
        {
            Properties.Settings.Default.AddVariableToCharList = this.ckAddVariableToCharList.Checked;
            // The stored index is cbLoadList's, not lbSaved's; Character_Load restores both
            // controls to it.
            Properties.Settings.Default.SelectedCharacterList = this.cbLoadList.SelectedIndex;
            Properties.Settings.Default.SavedCharterList = JsonConvert.SerializeObject(this.lbSaved.Items.Cast<string>());
            Properties.Settings.Default.ExceptChartersList = JsonConvert.SerializeObject(this.exceptCharacters);
        }
        #endregion 

        #region Designer
        private System.ComponentModel.IContainer components = null;
        private TextBox tbName;
        private Button btnAddItem;
        private Button btnRemoveItem;
        private Label label3;
        private Label label2;
        private CheckBox ckAddVariableToCharList;
        private ListBox lbSaved;
        private Label label1;
        private SyneRix.InternelControl.ExtendedListBox lbChar;
        private TextBox tbCharName;
        private ComboBox cbLoadList;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ckAddVariableToCharList = new System.Windows.Forms.CheckBox();
            this.lbSaved = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lbChar = new SyneRix.InternelControl.ExtendedListBox();
            this.tbCharName = new System.Windows.Forms.TextBox();
            this.cbLoadList = new System.Windows.Forms.ComboBox();
            this.tbName = new System.Windows.Forms.TextBox();
            this.btnAddItem = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.btnRemoveItem = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ckAddVariableToCharList
            // 
            this.ckAddVariableToCharList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ckAddVariableToCharList.Location = new System.Drawing.Point(3, 3);
            this.ckAddVariableToCharList.Name = "ckAddVariableToCharList";
            this.ckAddVariableToCharList.Size = new System.Drawing.Size(368, 38);
            this.ckAddVariableToCharList.TabIndex = 1;
            this.ckAddVariableToCharList.Text = "인물 리스트에서 변수 불러오기";
            this.ckAddVariableToCharList.UseVisualStyleBackColor = true;
            // 
            // lbSaved
            // 
            this.lbSaved.FormattingEnabled = true;
            this.lbSaved.ItemHeight = 15;
            this.lbSaved.Location = new System.Drawing.Point(3, 110);
            this.lbSaved.Name = "lbSaved";
            this.lbSaved.Size = new System.Drawing.Size(168, 229);
            this.lbSaved.TabIndex = 2;
            this.lbSaved.SelectedIndexChanged += new System.EventHandler(this.lbSaved_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 50);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(111, 15);
            this.label1.TabIndex = 3;
            this.label1.Text = "불러올 인물 리스트";
            // 
            // lbChar
            // 
            this.lbChar.FormattingEnabled = true;
            this.lbChar.ItemHeight = 15;
            this.lbChar.Location = new System.Drawing.Point(187, 110);
            this.lbChar.Name = "lbChar";
            this.lbChar.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.lbChar.Size = new System.Drawing.Size(144, 229);
            this.lbChar.TabIndex = 4;
            this.lbChar.SelectedIndexChanged += new System.EventHandler(this.lbChar_SelectedIndexChanged);
            // 
            // tbCharName
            // 
            this.tbCharName.Location = new System.Drawing.Point(216, 80);
            this.tbCharName.Name = "tbCharName";
            this.tbCharName.Size = new System.Drawing.Size(115, 23);
            this.tbCharName.TabIndex = 5;
            this.tbCharName.TextChanged += new System.EventHandler(this.tbCharName_TextChanged);
            // 
            // cbLoadList
            // 
            this.cbLoadList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLoadList.FormattingEnabled = true;
            this.cbLoadList.Location = new System.Drawing.Point(121, 47);
            this.cbLoadList.Name = "cbLoadList";
            this.cbLoadList.Size = new System.Drawing.Size(118, 23);
            this.cbLoadList.TabIndex = 6;
            // 
            // tbName
            // 
            this.tbName.Location = new System.Drawing.Point(36, 80);
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(88, 23);
            this.tbName.TabIndex = 7;
            // 
            // btnAddItem
            // 
            this.btnAddItem.Location = new System.Drawing.Point(129, 80);
            this.btnAddItem.Name = "btnAddItem";
            this.btnAddItem.Size = new System.Drawing.Size(22, 23);
            this.btnAddItem.TabIndex = 8;
            this.btnAddItem.Text = "+";
            this.btnAddItem.UseVisualStyleBackColor = true;
            this.btnAddItem.Click += new System.EventHandler(this.btnAddItem_Click);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(3, 80);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(33, 25);
            this.label2.TabIndex = 9;
            this.label2.Text = "이름";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(177, 80);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(33, 25);
            this.label3.TabIndex = 10;
            this.label3.Text = "검색";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnRemoveItem
            // 
            this.btnRemoveItem.Location = new System.Drawing.Point(153, 80);
            this.btnRemoveItem.Name = "btnRemoveItem";
            this.btnRemoveItem.Size = new System.Drawing.Size(22, 23);
            this.btnRemoveItem.TabIndex = 11;
            this.btnRemoveItem.Text = "-";
            this.btnRemoveItem.UseVisualStyleBackColor = true;
            this.btnRemoveItem.Click += new System.EventHandler(this.btnRemoveItem_Click);
            // 
            // Character
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnRemoveItem);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnAddItem);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.cbLoadList);
            this.Controls.Add(this.tbCharName);
            this.Controls.Add(this.lbChar);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lbSaved);
            this.Controls.Add(this.ckAddVariableToCharList);
            this.Font = new System.Drawing.Font("맑은 고딕", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.Name = "Character";
            this.Size = new System.Drawing.Size(374, 365);
            this.Load += new System.EventHandler(this.Character_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
