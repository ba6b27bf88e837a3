/*
 * Spells a money amount in Chinese capital numerals. The yuan part is written digit by digit with
 * place units, a section word every four digits and 零 for skipped zeros. Then come 角 and 分, or 整,
 * and negative amounts get 负 in front.
 */
using System;
using System.Text;

namespace SB_Common
{
    /// <summary>
    /// 人民币金额大写
    /// </summary>
    public class RMBCapitalization
    {
        private const string Digits = "零壹贰叁肆伍陆柒捌玖";
        private static readonly string[] Units = { "", "拾", "佰", "仟" };
        private static readonly string[] Sections = { "", "万", "亿", "万" };

        /// <summary>
        /// 金额转换为大写，如：壹佰贰拾叁元肆角伍分、壹仟元整
        /// </summary>
        public string RMBAmount(double amount)
        {
            // Works in whole fen of the absolute value, and a half fen rounds away from zero, e.g.
            // 0.125 gives 13 fen.
            long fen = (long)Math.Round(Math.Abs(amount) * 100, MidpointRounding.AwayFromZero);
            string yuan = (fen / 100).ToString();
            int jiao = (int)(fen / 10 % 10), cent = (int)(fen % 10);
            StringBuilder sb = new StringBuilder();
            bool zero = false, section = false;
            // The loop runs only for one yuan and up. Example 1005: 壹仟 is written, the two zeros
            // set the flag, then 零伍 follows, giving 壹仟零伍元整.
            for (int i = 0; fen >= 100 && i < yuan.Length; i++)
            {
                int digit = yuan[i] - '0', pos = yuan.Length - 1 - i;
                if (digit == 0)
                {
                    zero = sb.Length > 0;
                }
                else
                {
                    sb.Append(zero ? "零" : "").Append(Digits[digit]).Append(Units[pos % 4]);
                    zero = false;
                    section = true;
                }
                // Positions 4, 8 and 12 close a section, and its word is written only if that
                // section had a nonzero digit. So 10000 gives 壹万, and 100000000 gives 壹亿 with no
                // 万.
                if (pos % 4 == 0 && pos > 0 && section)
                {
                    sb.Append(Sections[pos / 4]);
                    section = false;
                }
            }
            if (sb.Length > 0)
            {
                sb.Append("元");
            }
            if (jiao == 0 && cent == 0)
            {
                sb.Append(sb.Length == 0 ? "零元整" : "整");
            }
            else
            {
                // With no 角 but a 分, 零 follows the yuan, e.g. 1.05 gives 壹元零伍分. Below one yuan,
                // nothing comes before 伍分.
                sb.Append(jiao > 0 ? Digits[jiao] + "角" : (sb.Length > 0 ? "零" : ""));
                sb.Append(cent > 0 ? Digits[cent] + "分" : "");
            }
            return (amount < 0 ? "负" : "") + sb.ToString();
        }
    }
}
