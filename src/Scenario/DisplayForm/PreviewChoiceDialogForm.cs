/*
 * Previews a choice prompt for menu number 18. SetValues loads resource image 9, draws the
 * speaker's name and the numbered choices into it, and shows it beside the speaker's face. Moving
 * the mouse over a choice redraws a copy of that base image with the hovered row filled in blue.
 * choiceCount stays zero until SetValues runs, so mouse moves do nothing before then.
 */
using SyneRix.Config;
using SyneRix.FontGraphics;
using SyneRix.ResourcesFile;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace SyneRix.Scenario.DisplayForm {
    public partial class PreviewChoiceDialogForm : BaseDisplayForm {
        /// <summary>
        /// Text origin and row height, shared with PreviewTalkDialogForm; the mouse mapping treats
        /// row 0 as the name and row n as choice n.
        /// </summary>
        internal const int StartX = 28;
        internal const int StartY = 4;
        internal const int LineHeight = 20;

        private string content = "";
        private int choiceCount;
        /// <summary>
        /// Row last highlighted, -1 before any; lets moves within the same row skip redrawing.
        /// </summary>
        private int prevSelecteLineNumber = -1;

        private Bitmap bitmap;

        public PreviewChoiceDialogForm() {
            InitializeComponent();
        }

        public override IEnumerable<int> GetSpecificMenuNumbers() {
            return new[] { 18 };
        }

        public override void SetValues(IReadOnlyList<IScenarioValueType> values) {
            string resPath = Properties.Settings.Default.CurrentFolderPath;
            // values[0] holds the choices separated by \n; values[1] holds the character index.
            string lines = (string)values[0].GetValue();

            USelectResourcesFile res = new USelectResourcesFile(Path.Combine(resPath, GameConfigure.GetValue(GameConfigureKey.USelectFileName)));

            // This bitmap is the base that the name and choices are drawn into and that each
            // highlight copies.
            bitmap = (Bitmap)res.GetImage(9);

            //얼굴 이미지 설정
            int sid = (int)values[1].GetValue();
            // A character list that is missing, or an index past its end, gives a blank 120×120
            // face and no name.
            if (Program.GameData.Characters != null && sid < Program.GameData.Characters.Count) {
                FaceResourcesFile faceRes = new FaceResourcesFile(Path.Combine(resPath, GameConfigure.GetValue(GameConfigureKey.FaceFileName)));
                pbFace.Image = faceRes.GetImage(Program.GameData.Characters[sid].FaceIndex);

                // The lazy group stops before trailing digits, so "Guard12" draws as "Guard".
                Regex regex = new Regex(@"([\w\W]+?)\d*$");
                var match = regex.Match(Program.GameData.Characters[sid].Name);

                try {
                    // A failure while drawing the name is swallowed so the choices still render.
                    FontHelper.DrawLines(bitmap, new Point(StartX, StartY), match.Groups[1].Value, 0, LineHeight, Color.Blue, true);
                } catch (Exception) {
                }
            } else {
                pbFace.Image = new Bitmap(120, 120);
            }

            // Counts \n-separated pieces; a trailing \n adds an empty last choice, and an empty
            // string still counts as one.
            choiceCount = lines.Split('\n').Length;

            // Numbers each choice from 1: "Yes\nNo" becomes "1.Yes\n2.No".
            content = string.Join("\n", lines.Split('\n').Select((line, index) => {
                return $"{index + 1}.{line}";
            }));

            FontHelper.DrawLines(bitmap, new Point(StartX, StartY), content, 1, LineHeight, Color.Black, true);

            pbLetters.Image = bitmap;

            // Width follows the auto-sized picture box plus a 30-pixel margin, and the picture is
            // centered vertically.
            Width = pbLetters.Left + pbLetters.Width + 30;
            pbLetters.Top = (ClientSize.Height - pbLetters.Height) / 2;
        }

        private void pbLetters_MouseMove(object sender, MouseEventArgs e) {
            if (e.Y < StartY) {
                return;
            }

            // With StartY 4 and LineHeight 20, Y=30 gives (30-4)/20 = 1, the first choice; row 0
            // (the name) and rows past the last choice are ignored.
            int lineNumber = (e.Y - StartY) / LineHeight;

            if (lineNumber < 1 || lineNumber > choiceCount) {
                return;
            }

            if (prevSelecteLineNumber == lineNumber) {
                return;
            }

            prevSelecteLineNumber = lineNumber;

            // Each highlight starts from a fresh copy of the base, so the previous row's fill
            // doesn't linger.
            Bitmap tmpBitmap = new Bitmap(bitmap);

            using (Graphics g = Graphics.FromImage(tmpBitmap)) {
                //현재 선택된 줄 파랗게 표시
                g.FillRectangle(Brushes.Blue, new Rectangle(StartX, StartY + lineNumber * LineHeight, 305, LineHeight));
                // The choices are redrawn over the blue fill so the highlighted text stays
                // visible.
                FontHelper.DrawLines(tmpBitmap, new Point(StartX, StartY), content, 1, LineHeight, Color.Black, true);

                // The previous highlight copy is released; the base bitmap is kept.
                var previous = pbLetters.Image;
                pbLetters.Image = tmpBitmap;
                if (previous != bitmap)
                {
                    previous?.Dispose();
                }
            }
        }
    }
}
