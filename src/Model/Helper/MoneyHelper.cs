/*
 * Turns amounts of cash into label text, in the Vietnamese style: "." between thousands and "," before
 * decimals. Absolute forms give the whole amount (1250000 -> "1.250.000"). Relative forms shorten it
 * with K (thousand), M (million) or B (billion), keep at most two decimals and cut the rest rather
 * than round, so an amount never shows more than it is (1250000 -> "1,25M", 1999 -> "1,99K"); below a
 * thousand they give the amount itself. The ForCenter form keeps one decimal, for the small labels of
 * the Xoc Dia table (chips, doors, seats). Forms with a unit add the currency after a space: "VP" for
 * gold, as the footer writes it, and "Silver" for silver; the forms that name no currency use silver,
 * the currency the tables are played with. Negative amounts get a leading "-".
 */
using System;
using System.Globalization;

namespace Model.Helper
{
    public static class MoneyHelper
    {
        #region Units

        /// <summary>
        /// The gold unit, as FooterViewScript writes it after the gold amount.
        /// </summary>
        public const string GOLD_UNIT = "VP";

        /// <summary>
        /// The silver unit.
        /// </summary>
        public const string SILVER_UNIT = "Silver";

        #endregion

        #region Absolute

        /// <summary>
        /// The whole amount in silver: 1250000 -> "1.250.000 Silver".
        /// </summary>
        public static string FormatAbsolute(long money)
        {
            return FormatAbsoluteSilver(money);
        }

        /// <summary>
        /// 1250000 -> "1.250.000 VP".
        /// </summary>
        public static string FormatAbsoluteGold(long money)
        {
            return FormatAbsoluteWithoutUnit(money) + " " + GOLD_UNIT;
        }

        /// <summary>
        /// 1250000 -> "1.250.000 Silver".
        /// </summary>
        public static string FormatAbsoluteSilver(long money)
        {
            return FormatAbsoluteWithoutUnit(money) + " " + SILVER_UNIT;
        }

        /// <summary>
        /// 1250000 -> "1.250.000".
        /// </summary>
        public static string FormatAbsoluteWithoutUnit(long money)
        {
            return money.ToString("#,0", Format);
        }

        /// <summary>
        /// The number alone, as FormatAbsoluteWithoutUnit: 1250000 -> "1.250.000".
        /// </summary>
        public static string FormatNumberAbsolute(long money)
        {
            return FormatAbsoluteWithoutUnit(money);
        }

        #endregion

        #region Relatively

        /// <summary>
        /// Shortened, in silver: 1250000 -> "1,25M Silver".
        /// </summary>
        public static string FormatRelatively(long money)
        {
            return FormatRelativelySilver(money);
        }

        /// <summary>
        /// 1250000 -> "1,25M Silver".
        /// </summary>
        public static string FormatRelativelySilver(long money)
        {
            return FormatRelativelyWithoutUnit(money) + " " + SILVER_UNIT;
        }

        /// <summary>
        /// 1250000 -> "1,25M"; 999 -> "999".
        /// </summary>
        public static string FormatRelativelyWithoutUnit(long money)
        {
            return Shorten(money, 2);
        }

        /// <summary>
        /// For the Xoc Dia table: one decimal, 1250000 -> "1,2M".
        /// </summary>
        public static string FormatRelativelyWithoutUnitForCenter(long money)
        {
            return Shorten(money, 1);
        }

        #endregion

        #region Format

        /// <summary>
        /// "." groups thousands and "," marks decimals.
        /// </summary>
        private static readonly NumberFormatInfo Format = new NumberFormatInfo
        {
            NumberGroupSeparator = ".",
            NumberDecimalSeparator = ",",
            NegativeSign = "-"
        };

        private static readonly string[] Suffixes = { "", "K", "M", "B" };

        /// <summary>
        /// Divides by the largest power of a thousand (up to a billion) not above the amount and
        /// cuts the quotient to the given number of decimals; the decimal type holds every long,
        /// long.MinValue included.
        /// </summary>
        private static string Shorten(long money, int decimals)
        {
            decimal value = Math.Abs((decimal)money);
            int step = 0;
            while (step < Suffixes.Length - 1 && value >= 1000m)
            {
                value /= 1000m;
                step++;
            }
            decimal scale = (decimal)Math.Pow(10, decimals);
            value = Math.Truncate(value * scale) / scale;
            string pattern = "#,0." + new string('#', decimals);
            return (money < 0 ? "-" : string.Empty) + value.ToString(pattern, Format) + Suffixes[step];
        }

        #endregion
    }
}
