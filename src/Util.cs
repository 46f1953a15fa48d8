using SyneRix.Data;
using SyneRix.Errors;
using SyneRix.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;


namespace SyneRix {

    /// <summary>
    /// 유틸? 프로그램에 도움이 되는 정적함수들을 모아놓은 곳.
    /// </summary>
    public static class Util {
        /// <summary>
        /// Copies every byte of n into o from startIndex onward, overwriting in place; o must
        /// already hold startIndex + n.Count bytes or the indexer throws.
        /// </summary>
        public static void ChangeByteValue(IList<byte> o, IList<byte> n, int startIndex) {
            foreach (byte value in n) {
                o[startIndex++] = value;
            }
        }

        /// <summary>
        /// 문자를 아스키 코드 숫자로 바꾼다. 2바이트 문자는 빅 엔디안 형식으로 읽는다.
        /// </summary>
        /// <param name="letter">반드시 1바이트나 2바이트. (예: a, c1)</param>
        /// <returns>1바이트인 경우 그대로, 2바이트인 경우 빅 엔디안으로 읽어 리턴</returns>
        public static int GetAsciiCode(string letter) {
            // Encoding.Default is the system ANSI code page, so whether a letter yields one or two
            // bytes depends on the machine's locale.
            byte[] bytes = Encoding.Default.GetBytes(letter);
            if (bytes.Length == 1) {
                return bytes[0];
            } else {
                // Anything other than one byte is read as the first two bytes big-endian, e.g.
                // bytes { 0xC1, 0xA4 } give 0xC1A4; a longer string silently drops the rest and an
                // empty string throws.
                return ToUInt16(bytes, 0, false);
            }
        }

        /// <summary>
        /// 입력된 데이터를 바이트 배열로 변환한다.
        /// </summary>
        public static byte[] GetBytes(ushort value, bool isLittleEndian = true) {
            byte[] bytes = BitConverter.GetBytes(value);

            // BitConverter follows machine order, which is little-endian on the platforms this
            // runs on, so reversing yields big-endian.
            if (!isLittleEndian) {
                bytes = Enumerable.Reverse(bytes).ToArray();
            }
            return bytes;
        }

        public static byte[] GetBytes(int value, bool isLittleEndian = true) {
            byte[] bytes = BitConverter.GetBytes(value);

            if (!isLittleEndian) {
                bytes = Enumerable.Reverse(bytes).ToArray();
            }
            return bytes;
        }

        /// <summary>
        /// byte에 타입 정보가 없어서 보내는 쪽과 받는 쪽의 byte의 의미가 다르기 때문에 타입 정보를 보내서 적용하려는 전략을 사용
        /// </summary>
        public static byte[] GetBytes(Type type, object value) {
            if (type == typeof(int)) {
                return GetBytes((int)value);
            } else if (type == typeof(ushort)) {
                // Goes through ToString and Parse so a boxed value of another numeric type is
                // accepted, as long as its text fits in 0..65535.
                return GetBytes(ushort.Parse(value.ToString()));
            } else if (type == typeof(string)) {
                return GetBytes((string)value);
            } else if (type == typeof(ushort[])) {
                // Each element is written as two little-endian bytes, back to back, matching how
                // GetValueByTypeCode reads ushort[].
                List<byte> bytes = new List<byte>();
                foreach (ushort data in (ushort[])value) {
                    bytes.AddRange(GetBytes(data));
                }
                return bytes.ToArray();
            }

            throw new ProgramException("알 수 없는 타입 코드입니다.", new ArgumentOutOfRangeException(), new ProgramExceptionArg("type", type));
        }




        public static byte[] GetBytes(string str) {
            // A terminating zero byte is appended so the game reads a C-style string; e.g. "ab"
            // becomes three bytes.
            return Encoding.GetEncoding("euc-kr").GetBytes(str + '\0');
        }


        /// <summary>
        /// ListItem의 HeightEx에 값을 대입했을 떄 나오는 값을 구한다.
        /// </summary>
        /// <param name="height">ListItem.Size.Height</param>
        /// <param name="margin">ListItem.Margin</param>
        /// <param name="padding">ListItem.Padding</param>
        public static int GetHeightIncludingSpace(int height, Padding margin, Padding padding) {
            return height + margin.Top + margin.Bottom + padding.Top + padding.Bottom;
        }

        /// <summary>
        /// 1바이트 리스트를 문자열로 표현 가능한 것끼리 연결한다.
        /// </summary>
        /// <param name="bytes">스트링값으로 표현 가능한 바이트가 들어가야 함(예: { 97, 98, 99} = "abc" 등)</param>
        /// <returns>연결한 문자열</returns>
        public static string GetString(byte[] bytes) {
            // Trailing zero bytes are dropped, so a fixed-width, zero-padded field reads back as
            // just its text.
            return Encoding.GetEncoding("euc-kr").GetString(bytes).TrimEnd('\0');
        }


        /// <summary>
        /// 지정한 네임스페이스에 있는 타입들을 열거한다.
        /// </summary>
        public static IEnumerable<Type> GetTypes(string ns) {
            return GetTypes(new string[] { ns });
        }


        /// <summary>
        /// 지정한 네임스페이스에 있는 타입들을 열거한다.
        /// </summary>
        public static IEnumerable<Type> GetTypes(IEnumerable<string> namespaces) {
            HashSet<string> nsSet = new HashSet<string>(namespaces);
            // Names starting with "<" are compiler-generated helper classes and are excluded;
            // GetTypes on an assembly that cannot load all its types throws.
            return AppDomain.CurrentDomain.GetAssemblies().SelectMany(asm => asm.GetTypes())
                .Where(type => nsSet.Contains(type.Namespace) && type.IsClass && !type.Name.StartsWith("<")).ToList();
        }

        /// <summary>
        /// byte 리스트를 지정한 타입으로 변환하여 리턴한다.
        /// </summary>
        public static object GetValueByTypeCode(Type type, IReadOnlyList<byte> bytes) {
            if (type == typeof(int)) {
                return ToInt32(bytes);
            }
            if (type == typeof(string)) {
                return GetString(bytes.ToArray());
            }
            if (type == typeof(ushort)) {
                return ToUInt16(bytes);
            }
            if (type == typeof(ushort[])) {
                List<ushort> shortArr = new List<ushort>();
                // An odd trailing byte is ignored; e.g. 5 bytes give 2 values.
                for (int i = bytes.Count / 2, j = 0; j < i; j++) {
                    shortArr.Add((ushort)ToUInt16(bytes, j * 2));
                }
                return shortArr.ToArray();
            }
            // Unknown types return null instead of throwing, unlike GetBytes(Type, object).
            return null;
        }


        /// <summary>
        /// 인자로 예상된 범위를 벗어났을 때 나오는 메시지 창
        /// </summary>
        /// <param name="paramName">인자 이름</param>
        /// <param name="value">실수로 넣은 인자</param>
        public static void ShowArgumentRangeOutError(string paramName, object value) {
            MessageBox.Show($"예상된 값을 벗어났습니다. ({paramName}: {value})", Resources.Error_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Exception 처리 후 실행되는 메서드. 보여주는 타이틀만 다르므로 별개로 만들어 놓았다. 예외 메시지를 누적하여 사용자에게 알려줌
        /// </summary>
        public static void ShowError(string title, Exception e) {
            MessageBox.Show(GetIndentExceptionMessage(e), Resources.Error_Title + " - " + title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }


        /// <summary>
        /// 문자열을 정수로 변환한다. 변환할 수 없으면 0을 리턴한다.
        /// </summary>
        public static int ToInt32(string str) {
            // Text that cannot be parsed and real zero both yield 0, so callers cannot tell them
            // apart.
            return int.TryParse(str, out int value) ? value : 0;
        }

        /// <summary>
        /// 4바이트 리스트를 리틀 엔디안 또는 빅 엔디안 형식으로 읽어서 변환.
        /// </summary>
        public static int ToInt32(IReadOnlyList<byte> bytes, int start = 0, bool isLittleEndian = true) {
            // Only the four bytes from start are used; the list must hold at least start + 4
            // bytes.
            byte[] dataBytes = new byte[] { bytes[start + 0], bytes[start + 1], bytes[start + 2], bytes[start + 3] };
            if (!isLittleEndian) {
                dataBytes = Enumerable.Reverse(dataBytes).ToArray();
            }
            return BitConverter.ToInt32(dataBytes, 0);
        }

        public static ushort ToUInt16(string str) {
            if (ushort.TryParse(str, out ushort value)) {
                return value;
            } else {
                try {
                    // Falls back to reading the text as hexadecimal; values from 0x8000 to 0xFFFF
                    // overflow Int16 and end up in the InvalidDataException.
                    return (ushort)Convert.ToInt16(str, 16);
                } catch (Exception) {
                    throw new System.IO.InvalidDataException(str ?? "");
                }
            }
        }

        /// <summary>
        /// Returns int even though the value is always in 0..65535.
        /// </summary>
        public static int ToUInt16(IReadOnlyList<byte> bytes, int start = 0, bool isLittleEndian = true) {
            byte[] dataBytes = new byte[] { bytes[start + 0], bytes[start + 1] };
            if (!isLittleEndian) {
                dataBytes = Enumerable.Reverse(dataBytes).ToArray();
            }
            return BitConverter.ToUInt16(dataBytes, 0);
        }

        /// <summary>
        /// 예외 메시지들 누적
        /// </summary>
        private static string GetIndentExceptionMessage(Exception e, int depth = 0) {
            string indent = string.Join("", Enumerable.Repeat("    ", depth));
            // Each line of a multi-line message is indented too, so nested exceptions stay
            // visually grouped.
            string thisExceptionMessage = string.Join("\n", e.Message.Split('\n').Select(line => indent + line));
            if (e.InnerException == null) {
                return thisExceptionMessage;
            } else {
                return thisExceptionMessage + "\n" + GetIndentExceptionMessage(e.InnerException, depth + 1);
            }
        }

    }
}
