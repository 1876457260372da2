/*
 * Static helpers for display text, colours and sounds. TimeString and the two money formatters
 * turn numbers into short strings. The colour pair converts between Color and RRGGBBAA hex, and
 * PlayDogeSound picks one of two sounds by a table type and plays it through MusicSystem.
 */
using System.Globalization;
using UnityEngine;

public class UsefullMethod
{
    /// <summary>
    /// Tier thresholds, checked from the largest down so that the first match picks the unit.
    /// </summary>
    private const long ONE_Quadrillion = 1000000000000000;
    private const long ONE_TRILLION = 1000000000000;
    private const long ONE_BILLION = 1000000000;
    private const long ONE_MILLION = 1000000;
    private const long ONE_THOUSAND = 1000;

    private const string NUMERAL_Q = "Q";
    private const string NUMERAL_T = "T";
    private const string NUMERAL_B = "B";
    private const string NUMERAL_M = "M";
    private const string NUMERAL_K = "K";

    /// <summary>
    /// Decimal counts for MoneyString4Digit, chosen so the shown number keeps four significant
    /// digits: 123.4, 12.34, 1.234.
    /// </summary>
    private const string TDP_Format = "0.000";
    private const string TDP_Format_4Digit_100 = "0.0";
    private const string TDP_Format_4Digit_10 = "0.00";
    private const string TDP_Format_4Digit_1 = "0.000";

    public static string TimeString(int seconds)
    {
        // Minutes are not wrapped into hours: 125 gives "02:05" and 6000 gives "100:00".
        int minutes = seconds / 60;
        int second = seconds % 60;

        string minuteString = (minutes < 10 ? "0" : string.Empty) + minutes;
        string secondString = (second < 10 ? "0" : string.Empty) + second;

        return string.Format("{0}:{1}", minuteString, secondString);
    }

    /// <summary>
    /// 數字位數轉換成K 等等之後的字串表示(7位數)
    /// </summary>
    /// <param name="money">數字</param>
    /// <returns>字串</returns>
    public static string MoneyString(long money)
    {
        // Each tier divides by its threshold, writes three decimals with a comma, then appends the
        // next lower unit letter, so the comma reads as a thousands separator. For example,
        // 1,234,567,890 becomes 1.234567890 and then "1,235M", that is 1,235 million. The thousand
        // tier adds no letter: 12,345 gives "12,345".
        if (money >= ONE_Quadrillion)//1000比1Q
        {
            return (money / 1000000000000000d).ToString(TDP_Format).Replace(".", ",") + NUMERAL_T;
        }
        else if (money >= ONE_TRILLION)//1000比1T
        {
            return (money / 1000000000000d).ToString(TDP_Format).Replace(".", ",") + NUMERAL_B;
        }
        else if (money >= ONE_BILLION)//1000比1Billion
        {
            return (money / 1000000000d).ToString(TDP_Format).Replace(".", ",") + NUMERAL_M;
        }
        else if (money >= ONE_MILLION)//1000比1Million
        {
            return (money / 1000000d).ToString(TDP_Format).Replace(".", ",") + NUMERAL_K;
        }
        else if (money >= ONE_THOUSAND)//1000比1K
        {
            return (money / 1000d).ToString(TDP_Format).Replace(".", ",");
        }
        else
        {
            // Below 1000, and for any negative value, the plain digits are returned.
            return money.ToString();
        }
    }

    /// <summary>
    /// 數字位數轉換成K 等等之後的字串表示(4位數)
    /// </summary>
    /// <param name="money">數字</param>
    /// <returns>字串</returns>
    public static string MoneyString4Digit(long money)
    {
        // The integer quotient picks the decimals. For 12,345,678 the quotient is 12, so two
        // decimals give "12.35M". For 2^62 the quotient is 4611 Q-units, so the one-decimal branch
        // gives "4611.7Q".
        if (money >= ONE_Quadrillion)//1000比1Q
        {
            if (money / ONE_Quadrillion >= 100)//000,000,000,000,000
            {
                return (money / 1000000000000000d).ToString(TDP_Format_4Digit_100) + NUMERAL_Q;
            }
            else if (money / ONE_Quadrillion >= 10)
            {
                return (money / 1000000000000000d).ToString(TDP_Format_4Digit_10) + NUMERAL_Q;
            }
            else
            {
                return (money / 1000000000000000d).ToString(TDP_Format_4Digit_1) + NUMERAL_Q;
            }
        }
        else if (money >= ONE_TRILLION)//1000比1T
        {
            if (money / ONE_TRILLION >= 100)//000,000,000,000,000
            {
                return (money / 1000000000000d).ToString(TDP_Format_4Digit_100) + NUMERAL_T;
            }
            else if (money / ONE_TRILLION >= 10)
            {
                return (money / 1000000000000d).ToString(TDP_Format_4Digit_10) + NUMERAL_T;
            }
            else
            {
                return (money / 1000000000000d).ToString(TDP_Format_4Digit_1) + NUMERAL_T;
            }
        }
        else if (money >= ONE_BILLION)//1000比1Billion
        {
            if (money / ONE_BILLION >= 100)//000,000,000,000,000
            {
                return (money / 1000000000d).ToString(TDP_Format_4Digit_100) + NUMERAL_B;
            }
            else if (money / ONE_BILLION >= 10)
            {
                return (money / 1000000000d).ToString(TDP_Format_4Digit_10) + NUMERAL_B;
            }
            else
            {
                return (money / 1000000000d).ToString(TDP_Format_4Digit_1) + NUMERAL_B;
            }
        }
        else if (money >= ONE_MILLION)//1000比1Million
        {
            if (money / ONE_MILLION >= 100)//000,000,000,000,000
            {
                return (money / 1000000d).ToString(TDP_Format_4Digit_100) + NUMERAL_M;
            }
            else if (money / ONE_MILLION >= 10)
            {
                return (money / 1000000d).ToString(TDP_Format_4Digit_10) + NUMERAL_M;
            }
            else
            {
                return (money / 1000000d).ToString(TDP_Format_4Digit_1) + NUMERAL_M;
            }
        }
        else if (money >= ONE_THOUSAND)//1000比1K
        {
            if (money / ONE_THOUSAND >= 100)//000,000,000,000,000
            {
                return (money / 1000d).ToString(TDP_Format_4Digit_100) + NUMERAL_K;
            }
            else if (money / ONE_THOUSAND >= 10)
            {
                return (money / 1000d).ToString(TDP_Format_4Digit_10) + NUMERAL_K;
            }
            else
            {
                // Unlike the other branches, this one swaps the point for a comma and adds no K,
                // so 5,678 shows as "5,678", the full number.
                return (money / 1000d).ToString(TDP_Format_4Digit_1).Replace(".", ",");
            }
        }
        else
        {
            return money.ToString();
        }
    }

    //UnityEngine.Color to Hex
    public static string ColorToHex(Color color)
    {
        // The implicit Color32 conversion scales each 0–1 channel to a byte; Color.red becomes
        // "FF0000FF".
        Color32 color32 = color;
        return color32.r.ToString("X2") + color32.g.ToString("X2") + color32.b.ToString("X2") + color32.a.ToString("X2");
    }
    //Hex to  UnityEngine.Color
    public static Color HexToColor(string hex)
    {
        // Expects at least six bare hex digits with no leading '#'. Alpha is read only when the
        // length is exactly 8 and is otherwise 255, so "00FF00" gives opaque green.
        byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
        if (hex.Length == 8)
        {
            byte a = byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber);
            return new Color32(r, g, b, a);
        }
        return new Color32(r, g, b, 255);
    }

    public static void PlayDogeSound(string id)
    {
        // Used for types outside 0 to 2.
        SoundName soundName = SoundName.Doge_S_1;

        // The DogeTable lookup maps the id to a type. Types 0 to 2 each pick one of their two
        // sounds with about even odds.
        int type = TableStation.Load<DogeTable>().Type(id);
        switch (type)
        {
            case 0:
                soundName = UnityEngine.Random.Range(0f, 1f) < 0.5 ? SoundName.Doge_B_1 : SoundName.Doge_B_2;
                break;
            case 1:
                soundName = UnityEngine.Random.Range(0f, 1f) < 0.5 ? SoundName.Doge_W_1 : SoundName.Doge_W_2;
                break;
            case 2:
                soundName = UnityEngine.Random.Range(0f, 1f) < 0.5 ? SoundName.Doge_2_1 : SoundName.Doge_2_2;
                break;
        }

        SingletonMono<MusicSystem>.Instance.PlaySound(soundName);
    }
}
