/*
 * Draws text into a bitmap from two font files: 16-pixel-wide glyphs for two-byte codes and 8×16
 * glyphs for the rest. DrawLines copies the locked pixels into an array, draws each character
 * through DrawLetter while handling newlines and [Cxx…] colour tags, then copies the array back.
 */
using SyneRix.Config;
using SyneRix.Data;
using SyneRix.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
namespace SyneRix.FontGraphics
{
	public static class FontHelper
	{
		/// <summary>
		/// Returns the advance, 16 or 8, or 0 when anything throws; pixels set before the exception
		/// stay drawn.
		/// </summary>
		public static int DrawLetter(ref byte[] rgbValues, string letter, int width, int x, int y, Color color)
		{
			int advance = 0;
			try
			{
				int code = Util.GetAsciiCode(letter);
				// The high byte picks a row and the low byte one of 94 columns: 45217 (0xB0A1)
				// gives row 176 − 164 = 12 and column 0, so 28 bytes are read at (12 × 94) × 30 +
				// 2 = 33842.
				if (code >= 41377 && code <= 44286 || code >= 45217 && code <= 51454)
				{
					BinaryFileData binaryFileData = new BinaryFileData(Path.Combine(Settings.Default.CurrentFolderPath, GameConfigure.GetValue(GameConfigureKey.AllFontFileName)));
					int column = (code & 0xFF) - 161;
					int row = code / 256;
					row = (row >= 176) ? (row - 164) : (row - 161);
					IReadOnlyList<byte> bytes = binaryFileData.GetBytes((row * 94 + column) * 30 + 2, 28);
					binaryFileData.Dispose();
					for (int i = 0; i < 28; i++)
					{
						string text = Convert.ToString(bytes[i], 2).PadLeft(8, '0');
						for (int j = 0; j < 8; j++)
						{
							if (text[j] == '1')
							{
								SetPixel(ref rgbValues, width, x + j, y + i / 2, color);
							}
						}
						// Bytes alternate between the left and right 8-pixel halves of one row,
						// which is why i / 2 keeps each pair on the same line.
						if (i % 2 == 1)
						{
							x -= 8;
						}
						else
						{
							x += 8;
						}
					}
					advance = 16;
				}
				else
				{
					BinaryFileData binaryFileData = new BinaryFileData(Path.Combine(Settings.Default.CurrentFolderPath, GameConfigure.GetValue(GameConfigureKey.AnkFontFileName)));
					// Codes outside 32 to 127 use the first glyph; code 65 reads 16 bytes at (65 −
					// 32) × 16 = 528.
					if (code < 32 || code > 127)
					{
						code = 0;
					}
					else
					{
						code -= 32;
					}
					IReadOnlyList<byte> bytes = binaryFileData.GetBytes(code * 16, 16);
					binaryFileData.Dispose();
					for (int k = 0; k < 16; k++)
					{
						string text = Convert.ToString(bytes[k], 2).PadLeft(8, '0');
						for (int l = 0; l < 8; l++)
						{
							if (text[l] == '1')
							{
								SetPixel(ref rgbValues, width, x + l, y + k, color);
							}
						}
					}
					advance = 8;
				}
			}
			catch (Exception)
			{
			}
			return advance;
		}

		/// <summary>
		/// Writes blue, green and red at 4 bytes per pixel without touching the fourth; rows are
		/// taken as width × 4 bytes, so the buffer must be 32 bits per pixel without row padding.
		/// </summary>
		private static void SetPixel(ref byte[] bytes, int width, int x, int y, Color pixelColor)
		{
			int index = y * width * 4 + x * 4;
			bytes[index + 2] = pixelColor.R;
			bytes[index + 1] = pixelColor.G;
			bytes[index] = pixelColor.B;
		}

		/// <summary>
		/// Only digits and uppercase A to F count, so [Ca1 is drawn as plain text.
		/// </summary>
		private static bool IsHexCharacter(char ch)
		{
			if (ch >= '0' && ch <= '9')
			{
				return true;
			}
			if (ch >= 'A' && ch <= 'F')
			{
				return true;
			}
			return false;
		}

		public static void DrawLines(Bitmap img, Point startPoint, string content, int startLineNumber, int lineHeight, Color defaultColor, bool applyColorFormat = true)
		{
			BitmapData bitmapData = img.LockBits(new Rectangle(0, 0, img.Width, img.Height), ImageLockMode.ReadWrite, img.PixelFormat);
			IntPtr scan0 = bitmapData.Scan0;
			int length = Math.Abs(bitmapData.Stride) * img.Height;
			byte[] rgbValues = new byte[length];
			Marshal.Copy(scan0, rgbValues, 0, length);
			int x = startPoint.X;
			int lineNumber = startLineNumber;
			Color? color = null;
			for (int i = 0; i < content.Length; i++)
			{
				if (content[i] == '\n')
				{
					x = startPoint.X;
					lineNumber++;
				}
				else if (content[i] == '[' && i + 3 < content.Length && content[i + 1] == 'C' && IsHexCharacter(content[i + 2]) && IsHexCharacter(content[i + 3]))
				{
					// A tag opened while a colour is active makes that colour the default for the
					// rest of the call: in "[C01a[C02b]c]d", c and d use colour 01 and the second
					// ] is drawn.
					if (color.HasValue)
					{
						defaultColor = color.Value;
					}
					int colorIndex = Convert.ToInt32($"{content[i + 2]}{content[i + 3]}", 16);
					GameColor gameColor = MenuConfigure.GetColorPalette()[colorIndex];
					color = Color.FromArgb(gameColor.R, gameColor.G, gameColor.B);
					i += 3;
				}
				else
				{
					// A ] that closes an active colour is not drawn; otherwise it is drawn like
					// any other character.
					if (color.HasValue && content[i] == ']')
					{
						color = null;
						continue;
					}
					x += DrawLetter(ref rgbValues, content[i].ToString(), img.Width, x, lineNumber * lineHeight + startPoint.Y, color ?? defaultColor);
				}
			}
			Marshal.Copy(rgbValues, 0, scan0, length);
			img.UnlockBits(bitmapData);
		}
	}
}
