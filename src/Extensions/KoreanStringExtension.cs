/*
 * Splits precomposed Hangul syllables into letters by Unicode offset arithmetic and uses the same
 * arithmetic for a loose Korean search. The keyword character sets the looseness: a lone initial
 * consonant matches any syllable starting with it, a syllable without a final matches any syllable
 * with the same initial and vowel, and anything else must be equal. Index search, equality,
 * containment and match extraction all build on that comparison, each with delegate, IKoreanString
 * and default overloads.
 */
using System.Collections.Generic;
using System.Text;

namespace SyneRix.Extensions
{
	public static class KoreanStringExtension
	{
		public interface IKoreanString
		{
			string GetKoreanMatchingString(string source, string keyword);

			int GetKoreanMatchingStringIndex(string source, string keyword);

			bool EqualKorean(char source, char keyword);
		}

		/// <summary>
		/// An index finder must return -1 for no match and the match start otherwise, since
		/// ContainKorean and EqualKorean test only for -1 and 0.
		/// </summary>
		public delegate string GetKoreanMatchingStringDelegate(string source, string keyword);

		public delegate int GetKoreanMatchingStringIndexDelegate(string source, string keyword);

		public delegate bool CompareCharacterDelegate(char source, char keyword);

		/// <summary>
		/// Precomposed syllables; a syllable's offset from U+AC00 encodes its initial, vowel and
		/// final.
		/// </summary>
		private const char HangulSyllableStart = '\uac00';

		private const char HangulSyllableEnd = '\ud7a3';

		/// <summary>
		/// Conjoining jamo: initials from U+1100, vowels from U+1161, finals from U+11A8; U+3130 to
		/// U+318F holds the standalone compatibility letters.
		/// </summary>
		private const char HangulJamoStart = '\u1100';

		private const char HangulJamoEnd = '\u11ff';

		private const char HangulJamoMoumStart = '\u1161';

		private const char HangulJamoJongsungStart = '\u11a8';

		private const char HangulLetterStart = '\u3130';

		private const char HangulLetterEnd = '\u318f';

		/// <summary>
		/// Each initial covers 588 syllables (21 vowels × 28 final slots) and each initial-vowel
		/// pair covers 28, so offset / 588 is the initial index and offset % 588 / 28 the vowel
		/// index.
		/// </summary>
		private const char ChosungInterval = '\u024c';

		private const char JoongsungInterval = '\u001c';

		/// <summary>
		/// Maps compatibility initials to conjoining initials so a typed consonant compares with an
		/// initial computed from a syllable; the reverse tables turn computed letters back into
		/// compatibility letters.
		/// </summary>
		private static readonly Dictionary<char, char> ChosungDictionary = new Dictionary<char, char>
		{
			{
				'ㄱ',
				'ᄀ'
			},
			{
				'ㄲ',
				'ᄁ'
			},
			{
				'ㄴ',
				'ᄂ'
			},
			{
				'ㄷ',
				'ᄃ'
			},
			{
				'ㄸ',
				'ᄄ'
			},
			{
				'ㄹ',
				'ᄅ'
			},
			{
				'ㅁ',
				'ᄆ'
			},
			{
				'ㅂ',
				'ᄇ'
			},
			{
				'ㅃ',
				'ᄈ'
			},
			{
				'ㅅ',
				'ᄉ'
			},
			{
				'ㅆ',
				'ᄊ'
			},
			{
				'ㅇ',
				'ᄋ'
			},
			{
				'ㅈ',
				'ᄌ'
			},
			{
				'ㅉ',
				'ᄍ'
			},
			{
				'ㅊ',
				'ᄎ'
			},
			{
				'ㅋ',
				'ᄏ'
			},
			{
				'ㅌ',
				'ᄐ'
			},
			{
				'ㅍ',
				'ᄑ'
			},
			{
				'ㅎ',
				'ᄒ'
			}
		};

		private static readonly Dictionary<char, char> ReverseChosungDictionary = new Dictionary<char, char>
		{
			{
				'ᄀ',
				'ㄱ'
			},
			{
				'ᄁ',
				'ㄲ'
			},
			{
				'ᄂ',
				'ㄴ'
			},
			{
				'ᄃ',
				'ㄷ'
			},
			{
				'ᄄ',
				'ㄸ'
			},
			{
				'ᄅ',
				'ㄹ'
			},
			{
				'ᄆ',
				'ㅁ'
			},
			{
				'ᄇ',
				'ㅂ'
			},
			{
				'ᄈ',
				'ㅃ'
			},
			{
				'ᄉ',
				'ㅅ'
			},
			{
				'ᄊ',
				'ㅆ'
			},
			{
				'ᄋ',
				'ㅇ'
			},
			{
				'ᄌ',
				'ㅈ'
			},
			{
				'ᄍ',
				'ㅉ'
			},
			{
				'ᄎ',
				'ㅊ'
			},
			{
				'ᄏ',
				'ㅋ'
			},
			{
				'ᄐ',
				'ㅌ'
			},
			{
				'ᄑ',
				'ㅍ'
			},
			{
				'ᄒ',
				'ㅎ'
			}
		};

		private static readonly Dictionary<char, char> ReverseJoongsungDictionary = new Dictionary<char, char>
		{
			{
				'ᅡ',
				'ㅏ'
			},
			{
				'ᅢ',
				'ㅐ'
			},
			{
				'ᅣ',
				'ㅑ'
			},
			{
				'ᅤ',
				'ㅒ'
			},
			{
				'ᅥ',
				'ㅓ'
			},
			{
				'ᅦ',
				'ㅔ'
			},
			{
				'ᅧ',
				'ㅕ'
			},
			{
				'ᅨ',
				'ㅖ'
			},
			{
				'ᅩ',
				'ㅗ'
			},
			{
				'ᅪ',
				'ㅘ'
			},
			{
				'ᅫ',
				'ㅙ'
			},
			{
				'ᅬ',
				'ㅚ'
			},
			{
				'ᅭ',
				'ㅛ'
			},
			{
				'ᅮ',
				'ㅜ'
			},
			{
				'ᅯ',
				'ㅝ'
			},
			{
				'ᅰ',
				'ㅞ'
			},
			{
				'ᅱ',
				'ㅟ'
			},
			{
				'ᅲ',
				'ㅠ'
			},
			{
				'ᅳ',
				'ㅡ'
			},
			{
				'ᅴ',
				'ㅢ'
			},
			{
				'ᅵ',
				'ㅣ'
			}
		};

		private static readonly Dictionary<char, char> ReverseJongsungDictionary = new Dictionary<char, char>
		{
			{
				'ᆨ',
				'ㄱ'
			},
			{
				'ᆩ',
				'ㄲ'
			},
			{
				'ᆪ',
				'ㄳ'
			},
			{
				'ᆫ',
				'ㄴ'
			},
			{
				'ᆬ',
				'ㄵ'
			},
			{
				'ᆭ',
				'ㄶ'
			},
			{
				'ᆮ',
				'ㄷ'
			},
			{
				'ᆯ',
				'ㄹ'
			},
			{
				'ᆰ',
				'ㄺ'
			},
			{
				'ᆱ',
				'ㄻ'
			},
			{
				'ᆲ',
				'ㄼ'
			},
			{
				'ᆳ',
				'ㄽ'
			},
			{
				'ᆴ',
				'ㄾ'
			},
			{
				'ᆵ',
				'ㄿ'
			},
			{
				'ᆶ',
				'ㅀ'
			},
			{
				'ᆷ',
				'ㅁ'
			},
			{
				'ᆸ',
				'ㅂ'
			},
			{
				'ᆹ',
				'ㅄ'
			},
			{
				'ᆺ',
				'ㅅ'
			},
			{
				'ᆻ',
				'ㅆ'
			},
			{
				'ᆼ',
				'ㅇ'
			},
			{
				'ᆽ',
				'ㅈ'
			},
			{
				'ᆾ',
				'ㅊ'
			},
			{
				'ᆿ',
				'ㅋ'
			},
			{
				'ᇀ',
				'ㅌ'
			},
			{
				'ᇁ',
				'ㅍ'
			},
			{
				'ᇂ',
				'ㅎ'
			}
		};

		/// <summary>
		/// Replaces each syllable by its initial as a compatibility letter and copies other
		/// characters, so "한국 A" gives "ㅎㄱ A"; an empty or whitespace-only string gives an empty
		/// string, not the original spaces.
		/// </summary>
		public static string ExtractChosung(this string source)
		{
			if (source.Trim().Length == 0)
			{
				return "";
			}
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < source.Length; i++)
			{
				if (source[i].IsInHangulSyllableRange())
				{
					// For '한' (54620): 10588/588 = 18, giving U+1112, which maps to ㅎ.
					char chosungLetter = (char)((source[i] - HangulSyllableStart) / ChosungInterval + HangulJamoStart);
					stringBuilder.Append(chosungLetter.GetChosungLetter());
				}
				else
				{
					stringBuilder.Append(source[i]);
				}
			}
			return stringBuilder.ToString();
		}

		public static string GetKoreanMatchingString(this string source, string keyword, GetKoreanMatchingStringDelegate getKoreanMatchingStringDelegate)
		{
			return getKoreanMatchingStringDelegate(source, keyword);
		}

		public static string GetKoreanMatchingString(this string source, string keyword)
		{
			return source.GetKoreanMatchingString(keyword, PredefinedStringMatcher.Default);
		}

		public static string GetKoreanMatchingString(this string source, string keyword, IKoreanString koreanString)
		{
			return koreanString.GetKoreanMatchingString(source, keyword);
		}

		/// <summary>
		/// Lengths are compared first, so a mismatch returns false without calling the finder;
		/// equal lengths then need a loose match at index 0, e.g. "한국" equals keyword "ㅎㄱ".
		/// </summary>
		public static bool EqualKorean(this string source, string keyword, GetKoreanMatchingStringIndexDelegate getKoreanMatchingStringIndexDelegate)
		{
			if (source.Length == keyword.Length)
			{
				return getKoreanMatchingStringIndexDelegate(source, keyword) == 0;
			}
			return false;
		}

		public static bool EqualKorean(this string source, string keyword)
		{
			return source.EqualKorean(keyword, PredefinedStringIndexFinder.Default);
		}

		public static bool EqualKorean(this string source, string keyword, IKoreanString koreanString)
		{
			if (source.Length != keyword.Length)
			{
				return false;
			}
			return koreanString.GetKoreanMatchingStringIndex(source, keyword) == 0;
		}

		/// <summary>
		/// With the default finder an empty keyword is found at 0, so it is contained in every
		/// string.
		/// </summary>
		public static bool ContainKorean(this string source, string keyword, GetKoreanMatchingStringIndexDelegate getKoreanMatchingStringIndexDelegate)
		{
			return getKoreanMatchingStringIndexDelegate(source, keyword) != -1;
		}

		public static bool ContainKorean(this string source, string keyword)
		{
			return source.ContainKorean(keyword, PredefinedStringIndexFinder.Default);
		}

		public static bool ContainKorean(this string source, string keyword, IKoreanString koreanString)
		{
			return koreanString.GetKoreanMatchingStringIndex(source, keyword) != -1;
		}

		public static int GetKoreanIndex(this string source, string keyword, GetKoreanMatchingStringIndexDelegate getKoreanMatchingStringIndexDelegate)
		{
			return getKoreanMatchingStringIndexDelegate(source, keyword);
		}

		public static int GetKoreanIndex(this string source, string keyword)
		{
			return source.GetKoreanIndex(keyword, PredefinedStringIndexFinder.Default);
		}

		public static int GetKoreanIndex(this string source, string keyword, IKoreanString koreanString)
		{
			return koreanString.GetKoreanMatchingStringIndex(source, keyword);
		}

		/// <summary>
		/// The keyword decides how loose the comparison is, so swapping arguments can change the
		/// result: source '한' with keyword '하' is true, the reverse is false.
		/// </summary>
		public static bool EqualKorean(this char source, char keyword, CompareCharacterDelegate compareCharacterDelegate)
		{
			return compareCharacterDelegate(source, keyword);
		}

		public static bool EqualKorean(this char source, char keyword)
		{
			return source.EqualKorean(keyword, PredefinedCharComparator.Default);
		}

		public static bool EqualKorean(this char source, char keyword, IKoreanString koreanString)
		{
			return koreanString.EqualKorean(source, keyword);
		}

		/// <summary>
		/// '한' (offset 10588) gives initial 10588 / 588 = 18, vowel 10588 % 588 / 28 = 0 and final
		/// 10588 % 28 = 4, producing "ㅎㅏㄴ"; a syllable without a final yields two letters and a
		/// non-syllable comes back unchanged.
		/// </summary>
		public static string SeparateKorean(this char source)
		{
			if (!source.IsInHangulSyllableRange())
			{
				return source.ToString();
			}
			StringBuilder stringBuilder = new StringBuilder();
			char chosungLetter = (char)((source - HangulSyllableStart) / ChosungInterval + HangulJamoStart);
			char joongsungLetter = (char)((source - HangulSyllableStart) % ChosungInterval / JoongsungInterval + HangulJamoMoumStart);
			char chosung = chosungLetter.GetChosungLetter();
			char joongsung = joongsungLetter.GetJoongsungLetter();
			stringBuilder.Append(chosung).Append(joongsung);
			// 4519 is one below U+11A8, so final index 4 lands on U+11AB and index 1 on the first
			// final.
			if (source.IsCharacterLevel3())
			{
				char jongsung = ((char)((source - HangulSyllableStart) % ChosungInterval % JoongsungInterval + 4519)).GetJongsungLetter();
				stringBuilder.Append(jongsung);
			}
			return stringBuilder.ToString();
		}

		public static string SeparateKorean(this string source)
		{
			StringBuilder stringBuilder = new StringBuilder();
			foreach (char character in source)
			{
				stringBuilder.Append(character.SeparateKorean());
			}
			return stringBuilder.ToString();
		}

		private static bool IsInRange(char startCharacter, char character, char endCharacter)
		{
			if (character >= startCharacter)
			{
				return character <= endCharacter;
			}
			return false;
		}

		private static bool IsInJamoRange(this char source)
		{
			if (!IsInRange(HangulJamoStart, source, HangulJamoEnd))
			{
				return IsInRange(HangulLetterStart, source, HangulLetterEnd);
			}
			return true;
		}

		/// <summary>
		/// These dictionary lookups return the input unchanged when it has no entry, so any
		/// character can pass through them.
		/// </summary>
		private static char GetChosung(this char source)
		{
			try
			{
				return ChosungDictionary[source];
			}
			catch (KeyNotFoundException)
			{
				return source;
			}
		}

		private static char GetChosungLetter(this char source)
		{
			try
			{
				return ReverseChosungDictionary[source];
			}
			catch (KeyNotFoundException)
			{
				return source;
			}
		}

		private static char GetJoongsungLetter(this char source)
		{
			try
			{
				return ReverseJoongsungDictionary[source];
			}
			catch (KeyNotFoundException)
			{
				return source;
			}
		}

		private static char GetJongsungLetter(this char source)
		{
			try
			{
				return ReverseJongsungDictionary[source];
			}
			catch (KeyNotFoundException)
			{
				return source;
			}
		}

		private static bool IsInHangulSyllableRange(this char source)
		{
			return IsInRange(HangulSyllableStart, source, HangulSyllableEnd);
		}

		/// <summary>
		/// Level 1 is a lone initial consonant in either block: the character is mapped to its
		/// conjoining form and must fall in U+1100 to U+1112, so vowels and final-only clusters
		/// such as ㄳ fail.
		/// </summary>
		private static bool IsCharacterLevel1(this char source)
		{
			if (source.IsInJamoRange())
			{
				source = source.GetChosung();
				return IsInRange(HangulJamoStart, source, '\u1112');
			}
			return false;
		}

		/// <summary>
		/// Level 2 is a syllable without a final, whose offset is a multiple of 28 ('하' is 10584 =
		/// 28 × 378); level 3 is any other syllable.
		/// </summary>
		private static bool IsCharacterLevel2(this char source)
		{
			return source.IsInHangulSyllableRange() && (source - HangulSyllableStart) % JoongsungInterval == 0;
		}

		private static bool IsCharacterLevel3(this char source)
		{
			if (source.IsInHangulSyllableRange())
			{
				return !source.IsCharacterLevel2();
			}
			return false;
		}

		private static int GetJamoLevel(this char source)
		{
			if (source.IsCharacterLevel1())
			{
				return 1;
			}
			if (source.IsCharacterLevel2())
			{
				return 2;
			}
			if (source.IsCharacterLevel3())
			{
				return 3;
			}
			return 0;
		}

		/// <summary>
		/// Reduces compatibility consonants and syllables to a conjoining initial, syllables via
		/// offset / 588; vowels and other characters come back unchanged.
		/// </summary>
		private static char NormalizeLevel1(this char source)
		{
			if (source.IsInJamoRange())
			{
				return source.GetChosung();
			}
			if (source.IsInHangulSyllableRange())
			{
				return (char)((source - HangulSyllableStart) / ChosungInterval + HangulJamoStart);
			}
			return source;
		}

		/// <summary>
		/// For a syllable, subtracting offset % 28 drops the final: '한' has remainder 4 and becomes
		/// '하'.
		/// </summary>
		private static char NormalizeLevel2(this char source)
		{
			return (char)(source - (source - HangulSyllableStart) % JoongsungInterval);
		}

		private static bool MatchLevel1Jamo(this char source, char keyword)
		{
			return source.NormalizeLevel1() == keyword.NormalizeLevel1();
		}

		/// <summary>
		/// The keyword is already a final-less syllable, so keyword '하' matches source '하', '한' and
		/// '학' but not '호'.
		/// </summary>
		private static bool MatchLevel2Jamo(this char source, char keyword)
		{
			return source.NormalizeLevel2() == keyword;
		}

		public static class PredefinedStringMatcher
		{
			/// <summary>
			/// Default and Jamo name the same method, so either gives identical results.
			/// </summary>
			public static GetKoreanMatchingStringDelegate Default = GetMatchingString;

			public static GetKoreanMatchingStringDelegate Jamo = GetMatchingString;

			/// <summary>
			/// Returns the source characters at the match, which can differ from keyword: "대한민국"
			/// with "ㅎ민" gives "한민"; null means no match.
			/// </summary>
			private static string GetMatchingString(string source, string keyword)
			{
				if (source.GetKoreanIndex(keyword) == -1)
				{
					return null;
				}
				return source.Substring(source.GetKoreanIndex(keyword), keyword.Length);
			}
		}

		public static class PredefinedStringIndexFinder
		{
			public static GetKoreanMatchingStringIndexDelegate Default = GetMatchingStringIndex;

			public static GetKoreanMatchingStringIndexDelegate Jamo = GetMatchingStringIndex;

			/// <summary>
			/// Finds a source character loosely equal to the first keyword character, then compares
			/// the rest pairwise, returning the first start where all of them match.
			/// </summary>
			private static int GetMatchingStringIndex(string source, string keyword)
			{
				if (keyword.Length > source.Length)
				{
					return -1;
				}
				if (keyword.Length == 0)
				{
					return 0;
				}
				// Last start where the keyword still fits, e.g. 2 for a four-letter source and a
				// two-letter keyword.
				int lastStart = source.Length - keyword.Length;
				char c = keyword[0];
				for (int i = 0; i <= lastStart; i++)
				{
					// Advances to the next candidate for the first character; after a candidate
					// fails, the for loop's own i++ moves past it.
					if (!source[i].EqualKorean(c))
					{
						do
						{
							i++;
						}
						while (i <= lastStart && !source[i].EqualKorean(c));
					}
					if (i > lastStart)
					{
						continue;
					}
					int sourceIndex = i + 1;
					// A full match leaves sourceIndex exactly keyword.Length past i.
					int sourceEnd = sourceIndex + keyword.Length - 1;
					int keywordIndex = 1;
					// For "대한민국" and "ㅎ민": candidate i = 1 ('한'), sourceIndex 2, sourceEnd 3; '민'
					// equals '민', sourceIndex reaches 3, so 1 is returned. A one-letter keyword
					// skips this loop.
					while (sourceIndex < sourceEnd && source[sourceIndex].EqualKorean(keyword[keywordIndex]))
					{
						sourceIndex++;
						keywordIndex++;
					}
					if (sourceIndex == sourceEnd)
					{
						return i;
					}
				}
				return -1;
			}
		}

		public class PredefinedCharComparator
		{
			public static CompareCharacterDelegate Default = CompareCharacter;

			public static CompareCharacterDelegate Jamo = CompareCharacter;

			private static bool CompareCharacter(char source, char keyword)
			{
				bool result = false;
				// Level 1 keywords compare initials, level 2 keywords ignore the source's final
				// consonant, and levels 3 and 0 require exact equality.
				switch (keyword.GetJamoLevel())
				{
				case 1:
					result = source.MatchLevel1Jamo(keyword);
					break;
				case 2:
					result = source.MatchLevel2Jamo(keyword);
					break;
				default:
					result = source == keyword;
					break;
				}
				return result;
			}
		}
	}
}
