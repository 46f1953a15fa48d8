using SyneRix.Config;
using SyneRix.FontGraphics;
using SyneRix.ResourcesFile;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

//대사 대화창(noname_talk)
namespace SyneRix.Scenario.DisplayForm {
    public partial class PreviewTalkDialogForm : BaseDisplayForm {
        private string[] lines;
        private Bitmap bitmap;
        /// <summary>
        /// The first line of the page that ShowNextTalk draws.
        /// </summary>
        private int pageStart;

        public PreviewTalkDialogForm() {
            InitializeComponent();
            pbLetters.Click += (sender, e) => ShowNextTalk();
        }

        public override IEnumerable<int> GetSpecificMenuNumbers() {
            // This preview is tied only to menu number 20.
            return new[] { 20 };
        }

        /// <summary>
        /// Draws the next page of lines on a copy of the dialog image, placed as in the choice
        /// preview. A page holds as many lines as the image does at the choice preview's line
        /// height; after the last page the first one comes again.
        /// </summary>
        private void ShowNextTalk() {
            int linesPerPage = Math.Max(1, bitmap.Height / PreviewChoiceDialogForm.LineHeight);
            Bitmap page = new Bitmap(bitmap);
            FontHelper.DrawLines(page, new Point(PreviewChoiceDialogForm.StartX, PreviewChoiceDialogForm.StartY), string.Join("\n", lines.Skip(pageStart).Take(linesPerPage)), 0, PreviewChoiceDialogForm.LineHeight, Color.Black, true);
            pbLetters.Image = page;

            pageStart += linesPerPage;
            if (pageStart >= lines.Length) {
                pageStart = 0;
            }
        }

        public override void SetValues(IReadOnlyList<IScenarioValueType> values) {
            USelectResourcesFile res = new USelectResourcesFile(Path.Combine(Properties.Settings.Default.CurrentFolderPath, GameConfigure.GetValue(GameConfigureKey.USelectFileName)));
            bitmap = (Bitmap)res.GetImage(9);
            // Each talk line is kept separately, split on '\n'.
            lines = ((string)values[0].GetValue()).Split('\n');
            ShowNextTalk();

            // pbLetters is AutoSize, so these lines must come after Image is set for its new size
            // to count.
            pbLetters.Top = (ClientSize.Height - pbLetters.Height) / 2;
            Width = pbLetters.Left + pbLetters.Width + 30;
        }
    }
}
