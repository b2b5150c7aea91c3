/*
 * Turns text into lowercase pinyin initials. ASCII letters and digits pass through lower-cased and
 * other ASCII is dropped. Every other character is encoded in GB2312, and its two-byte code is
 * placed among the ascending range starts to pick a letter.
 */
using System;
using System.Text;

namespace DotNet.Components
{
    /// <summary>
    /// 汉字拼音首字母（按 GB2312 一级汉字的拼音排序区间）
    /// </summary>
    public class Pinyin
    {
        static readonly int[] starts = { 0xB0A1, 0xB0C5, 0xB2C1, 0xB4EE, 0xB6EA, 0xB7A2, 0xB8C1, 0xB9FE, 0xBBF7, 0xBFA6, 0xC0AC, 0xC2E8,
            0xC4C3, 0xC5B6, 0xC5BE, 0xC6DA, 0xC8BB, 0xC8F6, 0xCBFA, 0xCDDA, 0xCEF4, 0xD1B9, 0xD4D1, 0xD7FA };
        /// <summary>
        /// There are 23 letters for 24 starts: letter i covers codes from starts[i] up to but
        /// excluding starts[i+1], so the last start only closes the final range.
        /// </summary>
        const string letters = "abcdefghjklmnopqrstwxyz";

        public static string GetFirst(string text)
        {
            Encoding gb = Encoding.GetEncoding("gb2312");
            StringBuilder sb = new StringBuilder();
            foreach (char c in text ?? "")
            {
                if (c < 0x80)
                {
                    if (char.IsLetterOrDigit(c)) sb.Append(char.ToLower(c));
                    continue;
                }
                byte[] b = gb.GetBytes(c.ToString());
                // Characters GB2312 cannot map come back as a single replacement byte, so they are
                // skipped here.
                if (b.Length < 2) continue;
                int code = b[0] * 256 + b[1];
                for (int i = 0; i < letters.Length; i++)
                {
                    // Codes below the first start or at or after the last start match no range and
                    // add nothing.
                    if (code >= starts[i] && code < starts[i + 1]) { sb.Append(letters[i]); break; }
                }
            }
            return sb.ToString();
        }
    }
}
