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

        public PreviewTalkDialogForm() {
            InitializeComponent();
        }

        public override IEnumerable<int> GetSpecificMenuNumbers() {
            // This preview is tied only to menu number 20.
            return new[] { 20 };
        }

        private void ShowNextTalk() {
        }

        public override void SetValues(IReadOnlyList<IScenarioValueType> values) {
            USelectResourcesFile res = new USelectResourcesFile(Path.Combine(Properties.Settings.Default.CurrentFolderPath, GameConfigure.GetValue(GameConfigureKey.USelectFileName)));
            bitmap = (Bitmap)res.GetImage(9);
            // Each talk line is kept separately, split on '\n'.
            lines = ((string)values[0].GetValue()).Split('\n').ToArray();
            pbLetters.Image = bitmap;

            // pbLetters is AutoSize, so these lines must come after Image is set for its new size
            // to count.
            pbLetters.Top = (ClientSize.Height - pbLetters.Height) / 2;
            Width = pbLetters.Left + pbLetters.Width + 30;
        }
    }
}
