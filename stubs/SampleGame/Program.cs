// Stand-in for the game's files. The game itself can't be had, so this program writes a small game
// folder in the layouts the editor reads: the executable's class names, data.e5 (characters and
// items, LS11-compressed), star.e5, the face and dialog images, the two bitmap fonts and
// RS/sample.eex. Every count, offset, length, range and file name comes from the editor's
// Default.config. Names and text are our own.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace SampleGame
{
    /// <summary>
    /// Writes a sample game folder from the keys of a configuration file. Write reads the key and
    /// value of every add element into a dictionary, reads each number as hex when it starts with
    /// 0x and as decimal otherwise, and builds the output files one after another. Characters and
    /// items share one buffer that starts at the character data offset and is the only entry
    /// written through WriteE5 with compression; the star items, faces and dialog images are stored
    /// uncompressed. Both fonts are drawn glyph by glyph through DrawGlyph, which turns an
    /// anti-aliased white-on-black bitmap into one bit a pixel. WriteScenario builds a tree of
    /// Command objects, writes it with length fields patched in after each block, and fills in goto
    /// distances once every position is known.
    /// </summary>
    public static class Program
    {
        private static readonly Encoding Korean = Encoding.GetEncoding("euc-kr");

        public static readonly string[] CharacterNames =
        {
            "한별", "도윤", "서진", "하람", "이슬", "가온", "나래", "다온", "라온", "마루", "바다", "사랑",
            "아름", "자람", "차오", "카이", "타래", "파랑", "하늘", "누리", "보라", "새봄", "여름", "겨울",
            "구름", "노을", "달빛", "별빛", "솔바람", "은하", "초롱", "해솔"
        };

        public static readonly string[] ClassNames =
        {
            "보병", "궁병", "기병", "책사", "도사", "무희", "적병", "산적", "수군", "포병", "근위병", "창병",
            "검사", "궁기병", "전차", "군악대"
        };

        /// <summary> Name and type byte: weapons, armors, auxiliaries, consumables, auxiliaries. </summary>
        public static readonly (string Name, byte Type)[] Items =
        {
            ("나무검", 0x00), ("철검", 0x00), ("청동창", 0x01), ("장창", 0x01), ("단궁", 0x02), ("장궁", 0x02),
            ("철퇴", 0x03), ("부채", 0x05), ("가죽갑옷", 0x06), ("철갑옷", 0x06), ("비단옷", 0x07), ("도포", 0x08),
            ("가죽신", 0x09), ("옥반지", 0x0A), ("명마", 0x0B), ("병법서", 0x0C), ("부적", 0x0D), ("방패", 0x0E),
            ("투구", 0x0F), ("목걸이", 0x10), ("콩", 0x14), ("보리", 0x15), ("약초", 0x16), ("술", 0x17),
            ("은팔찌", 0x11), ("금관", 0x12), ("허리띠", 0x13), ("장갑", 0x09), ("망토", 0x0A), ("호리병", 0x0B),
            ("나침반", 0x0C), ("지도", 0x0D)
        };

        public static readonly (string Name, byte Type)[] StarItems =
        {
            ("별의 검", 0x00), ("별의 갑옷", 0x06), ("별 반지", 0x09), ("별 목걸이", 0x0A), ("유성", 0x0B),
            ("혜성", 0x0C), ("은하수", 0x0D), ("북극성", 0x0E)
        };

        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: SampleGame.exe <output folder> <path of src/Resources/Default.config>");
                return 1;
            }

            Write(args[0], args[1]);
            Console.WriteLine("Sample game folder written to " + Path.GetFullPath(args[0]));
            return 0;
        }

        public static void Write(string folder, string configPath)
        {
            var config = XDocument.Load(configPath).Descendants("add")
                                  .ToDictionary(add => (string)add.Attribute("key"), add => (string)add.Attribute("value"));
            int Int(string key) => config[key].StartsWith("0x") ? Convert.ToInt32(config[key], 16) : Convert.ToInt32(config[key]);
            string PathOf(string key) => Path.Combine(folder, config[key]);

            Directory.CreateDirectory(Path.Combine(folder, "RS"));

            // Class names as fixed-width records inside the executable.
            var exe = new byte[Int("ClassNameExeOffset") + Int("ClassCount") * Int("ClassNameLength")];
            // Only the two signature bytes of an MZ header are set and every other byte before the
            // class names stays zero, so unlike a real Windows executable the file has no further
            // header and cannot run.
            exe[0] = (byte)'M';
            exe[1] = (byte)'Z';
            for (var i = 0; i < Int("ClassCount"); i++)
            {
                PutText(exe, Int("ClassNameExeOffset") + i * Int("ClassNameLength"), ClassNames[i % ClassNames.Length], Int("ClassNameLength") - 1);
            }

            File.WriteAllBytes(PathOf("ExeName"), exe);

            // Characters and items in one block that starts at the character data.
            int characterOffset = Int("CharacterDataOffset"), characterLength = Int("CharacterDataLength");
            int itemOffset = Int("ItemDataOffset"), itemLength = Int("ItemDataLength");
            var characterEnd = characterOffset + Int("CharacterCount") * characterLength;
            var itemEnd = itemOffset + Int("ItemCount") * itemLength;
            var data = new byte[Math.Max(characterEnd, itemEnd) - characterOffset];
            for (var i = 0; i < Int("CharacterCount"); i++)
            {
                var at = i * characterLength;
                PutText(data, at, CharacterNames[i % CharacterNames.Length], 12);
                var face = FaceIndexOf(i);
                data[at + 13] = (byte)face;
                data[at + 14] = (byte)(face >> 8);
                data[at + 15] = (byte)(i % 4);
            }

            for (var i = 0; i < Int("ItemCount"); i++)
            {
                PutItem(data, itemOffset - characterOffset + i * itemLength, Items[i % Items.Length], i);
            }

            WriteE5(PathOf("DataFileName"), new[] { data }, characterOffset, true);

            var star = new byte[Int("StarItemCount") * Int("StarItemDataLength")];
            for (var i = 0; i < Int("StarItemCount"); i++)
            {
                PutItem(star, i * Int("StarItemDataLength"), StarItems[i % StarItems.Length], i);
            }

            WriteE5(PathOf("StarFileName"), new[] { star }, Int("StarItemDataOffset"), false);

            // Faces: entry 0 and, shifted by 7, one for every face index the characters use.
            WriteE5(PathOf("FaceFileName"), Enumerable.Range(0, 16).Select(DrawFace).ToArray(), 0, false);

            // Dialog images: only entries 9 and 10 are read, after a 10-byte header.
            var dialogs = Enumerable.Range(0, 11).Select(index => index < 9 ? new byte[1] : DrawDialog(index == 9 ? 15 : 7)).ToArray();
            WriteE5(PathOf("USelectFileName"), dialogs, 0, false);

            File.WriteAllBytes(PathOf("AnkFontFileName"), DrawHalfWidthFont());
            File.WriteAllBytes(PathOf("AllFontFileName"), DrawFullWidthFont());
            File.WriteAllBytes(Path.Combine(folder, "RS", "sample.eex"), WriteScenario());
        }

        public static int FaceIndexOf(int character)
        {
            return character % 8 + 1;
        }

        private static void PutText(byte[] target, int offset, string text, int maxLength)
        {
            var bytes = Korean.GetBytes(text);
            Array.Copy(bytes, 0, target, offset, Math.Min(bytes.Length, maxLength));
        }

        private static void PutItem(byte[] target, int offset, (string Name, byte Type) item, int index)
        {
            PutText(target, offset, item.Name, 15);
            target[offset + 16] = (byte)(10 + index);
            target[offset + 17] = item.Type;
        }

        /// <summary>
        /// E5 file: 16-byte header, 256-byte dictionary (byte i at i), then from 0x110 the index of
        /// big-endian stored length, decoded length and offset per entry, ended by a zero entry.
        /// Entries go at firstOffset, or after the index when it is 0.
        /// </summary>
        private static void WriteE5(string path, IReadOnlyList<byte[]> entries, int firstOffset, bool compress)
        {
            var bytes = new List<byte>(Encoding.ASCII.GetBytes("LS11"));
            bytes.AddRange(new byte[12]);
            bytes.AddRange(Enumerable.Range(0, 256).Select(i => (byte)i));
            var offset = firstOffset != 0 ? firstOffset : 0x110 + (entries.Count + 1) * 12;
            var stored = entries.Select(entry => compress ? Compress(entry) : entry).ToList();
            for (var i = 0; i < entries.Count; i++)
            {
                bytes.AddRange(BigEndian(stored[i].Length));
                bytes.AddRange(BigEndian(entries[i].Length));
                bytes.AddRange(BigEndian(offset));
                offset += stored[i].Length;
            }

            bytes.AddRange(new byte[12]);
            if (firstOffset != 0)
            {
                bytes.AddRange(new byte[firstOffset - bytes.Count]);
            }

            foreach (var entry in stored)
            {
                bytes.AddRange(entry);
            }

            File.WriteAllBytes(path, bytes.ToArray());
        }

        private static byte[] BigEndian(int value)
        {
            return new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }

        /// <summary>
        /// LS11 with literal codes only: each byte is its dictionary code, written as k one bits,
        /// a zero bit and k + 1 bits of (code - (2^(k+1) - 2)), most significant bit first.
        /// </summary>
        public static byte[] Compress(byte[] plain)
        {
            var output = new List<byte>();
            int current = 0, used = 0;
            void Bit(int bit)
            {
                current = (current << 1) | bit;
                if (++used == 8)
                {
                    output.Add((byte)current);
                    current = used = 0;
                }
            }

            foreach (var code in plain)
            {
                var k = 0;
                while (code >= (1 << (k + 2)) - 2)
                {
                    k++;
                }

                for (var i = 0; i < k; i++)
                {
                    Bit(1);
                }

                Bit(0);
                var rest = code - ((1 << (k + 1)) - 2);
                for (var i = k; i >= 0; i--)
                {
                    Bit((rest >> i) & 1);
                }
            }

            while (used != 0)
            {
                Bit(0);
            }

            // A stored length equal to the decoded length would read as not compressed.
            if (output.Count == plain.Length)
            {
                output.Add(0);
            }

            return output.ToArray();
        }

        /// <summary> A 120x120 face in palette indices: a coloured background, a face and eyes. </summary>
        private static byte[] DrawFace(int index)
        {
            var pixels = new byte[120 * 120];
            for (var y = 0; y < 120; y++)
            {
                for (var x = 0; x < 120; x++)
                {
                    int dx = x - 60, dy = y - 64;
                    byte color = (byte)(1 + index % 6);
                    if (dx * dx + dy * dy < 44 * 44)
                    {
                        color = 14;
                    }

                    if ((x - 44) * (x - 44) + (y - 54) * (y - 54) < 25 || (x - 76) * (x - 76) + (y - 54) * (y - 54) < 25)
                    {
                        color = 0;
                    }

                    if (y >= 82 && y <= 85 && x >= 46 && x <= 74)
                    {
                        color = 4;
                    }

                    pixels[y * 120 + x] = color;
                }
            }

            return pixels;
        }

        /// <summary> A 10-byte header and a 344x84 dialog: a background with a grey border. </summary>
        private static byte[] DrawDialog(int background)
        {
            var bytes = new byte[10 + 344 * 84];
            for (var y = 0; y < 84; y++)
            {
                for (var x = 0; x < 344; x++)
                {
                    bytes[10 + y * 344 + x] = (byte)(x < 3 || y < 3 || x >= 341 || y >= 81 ? 8 : background);
                }
            }

            return bytes;
        }

        /// <summary> Half-width glyphs for codes 32 to 127: 16 rows of 8 pixels, one byte a row. </summary>
        private static byte[] DrawHalfWidthFont()
        {
            var font = new byte[96 * 16];
            for (var code = 32; code < 128; code++)
            {
                var rows = DrawGlyph(((char)code).ToString(), 8, 16, 11f);
                Array.Copy(rows, 0, font, (code - 32) * 16, 16);
            }

            return font;
        }

        /// <summary>
        /// Full-width glyphs for the EUC-KR codes the editor takes from this file: 30-byte records,
        /// 14 rows of 16 pixels from byte 2, at the record the editor computes from the code.
        /// </summary>
        private static byte[] DrawFullWidthFont()
        {
            var font = new byte[(36 * 94 + 94) * 30];
            foreach (var first in Enumerable.Range(0xA1, 12).Concat(Enumerable.Range(0xB0, 25)))
            {
                for (var second = 0xA1; second <= 0xFE; second++)
                {
                    var text = Korean.GetString(new[] { (byte)first, (byte)second });
                    if (text.Length != 1 || text[0] == '?' || text[0] == '\uFFFD')
                    {
                        continue;
                    }

                    var row = first >= 176 ? first - 164 : first - 161;
                    var rows = DrawGlyph(text, 16, 14, 13f);
                    Array.Copy(rows, 0, font, (row * 94 + second - 161) * 30 + 2, 28);
                }
            }

            return font;
        }

        private static byte[] DrawGlyph(string text, int width, int height, float size)
        {
            var rows = new byte[height * width / 8];
            using (var bitmap = new Bitmap(width, height))
            using (var graphics = Graphics.FromImage(bitmap))
            using (var font = new Font("NanumGothic", size, GraphicsUnit.Pixel))
            {
                graphics.Clear(Color.Black);
                graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
                graphics.DrawString(text, font, Brushes.White, 0, 0, StringFormat.GenericTypographic);
                for (var y = 0; y < height; y++)
                {
                    for (var x = 0; x < width; x++)
                    {
                        if (bitmap.GetPixel(x, y).R > 96)
                        {
                            rows[(y * width + x) / 8] |= (byte)(0x80 >> (x % 8));
                        }
                    }
                }
            }

            return rows;
        }

        private class Command
        {
            public Command(int menu, params object[] values)
            {
                Menu = menu;
                Values = values;
            }

            public int Menu { get; }
            public object[] Values { get; }
            public List<Command> Children { get; } = new List<Command>();
            public Command Target { get; set; }
        }

        private static Command Values(int menu, params object[] typesAndValues) => new Command(menu, typesAndValues);

        /// <summary>
        /// Two scenes; the first uses every configured command, a goto over a talk to the 01 + 03
        /// pair, and Korean text in 0x12 and 0x14.
        /// </summary>
        private static byte[] WriteScenario()
        {
            var jumpTarget = Values(0x01);
            var gotoCommand = Values(0x76, 4, 0);
            gotoCommand.Target = jumpTarget;
            var condition = Values(0x03, 50, 3, 39, 1);
            condition.Children.Add(Values(0x14, 5, "변수가 참이다.", 2, 2));
            condition.Children.Add(Values(0x00));

            var first = Values(0x00);
            first.Children.AddRange(new[]
            {
                Values(0x0B, 4, 1500),
                Values(0x04, 50, 3, 38, 1),
                Values(0x05, 2, 1, 3, 2, 54, 10),
                Values(0x06, 23, 5),
                Values(0x07, 2, 1, 59, 3, 60, 3, 61, 4),
                Values(0x08, 57, 2, 48, 0x12),
                Values(0x09, 12, 3),
                Values(0x0A, 2, 3, 54, 5, 2, 4, 54, 6, 2, 5, 54, 7),
                Values(0x12, 5, "싸운다\n물러난다", 2, 0),
                Values(0x14, 5, "적이 몰려온다!\n모두 준비하라.", 2, 0),
                gotoCommand,
                Values(0x14, 5, "이 말은 건너뛴다.", 2, 1),
                jumpTarget,
                condition,
                Values(0x00)
            });

            var second = Values(0x00);
            second.Children.Add(Values(0x14, 5, "두 번째 장면", 2, 3));
            second.Children.Add(Values(0x00));

            var scenes = new[] { new[] { Values(0x02), first }, new[] { Values(0x02), second } };
            var bytes = new List<byte> { 0x45, 0x45, 0x58, 0x00, 0x01, 0x02, 0x00, 0x00, 0x00, 0x00 };
            bytes.AddRange(new byte[scenes.Length * 4]);
            var positions = new Dictionary<Command, int>();
            for (var scene = 0; scene < scenes.Length; scene++)
            {
                Patch(bytes, 10 + scene * 4, BitConverter.GetBytes(bytes.Count));
                bytes.AddRange(BitConverter.GetBytes((ushort)1));
                var lengthAt = bytes.Count;
                bytes.AddRange(new byte[2]);
                WriteCommands(bytes, scenes[scene], positions);
                Patch(bytes, lengthAt, BitConverter.GetBytes((ushort)(bytes.Count - lengthAt - 2)));
            }

            // A goto holds the distance from the end of its 8-byte record to its target.
            foreach (var command in positions.Keys.Where(command => command.Target != null))
            {
                Patch(bytes, positions[command] + 4, BitConverter.GetBytes(positions[command.Target] - (positions[command] + 8)));
            }

            return bytes.ToArray();
        }

        private static void WriteCommands(List<byte> bytes, IEnumerable<Command> commands, IDictionary<Command, int> positions)
        {
            foreach (var command in commands)
            {
                positions[command] = bytes.Count;
                bytes.AddRange(BitConverter.GetBytes((ushort)command.Menu));
                for (var i = 0; i < command.Values.Length; i += 2)
                {
                    var type = (int)command.Values[i];
                    bytes.AddRange(BitConverter.GetBytes((ushort)type));
                    var value = command.Values[i + 1];
                    if (type == 5)
                    {
                        bytes.AddRange(Korean.GetBytes((string)value + "\0"));
                    }
                    else if (type == 4)
                    {
                        bytes.AddRange(BitConverter.GetBytes((int)value));
                    }
                    else
                    {
                        bytes.AddRange(BitConverter.GetBytes((ushort)(int)value));
                    }
                }

                if (command.Children.Count > 0)
                {
                    var lengthAt = bytes.Count;
                    bytes.AddRange(new byte[2]);
                    WriteCommands(bytes, command.Children, positions);
                    Patch(bytes, lengthAt, BitConverter.GetBytes((ushort)(bytes.Count - lengthAt - 2)));
                }
            }
        }

        private static void Patch(List<byte> bytes, int offset, byte[] value)
        {
            for (var i = 0; i < value.Length; i++)
            {
                bytes[offset + i] = value[i];
            }
        }
    }
}
