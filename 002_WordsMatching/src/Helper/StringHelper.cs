/*
 * Parses and reshapes text, mostly by whitespace-separated tokens, where space, tab, CR and LF
 * count as separators. TrimToNext and LastTrimToNext drop one token from the front or back, and
 * TrimToNextN, GetToken and LastGetToken call them in a loop to reach the Nth token. Other helpers
 * split on a chosen character, remove substrings, collapse spaces, join arrays, cut around a
 * marker and scale numeric strings; the numeric ones show a MessageBox and return "0" when parsing
 * fails.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Helper
{
    public class StringHelper
    {
        /// <summary>
        /// Empty fields are dropped, so repeated separators count as one: "a,,b" split on ',' gives
        /// "b" at index 1. An index past the last field returns an empty string.
        /// </summary>
        public static string GetFileldStringSlow(string str, char splitChar, int index)
        {
            string[] fields = str.Split(new char[] { splitChar }, StringSplitOptions.RemoveEmptyEntries);

            if (index < fields.Length)
            {
                return fields[index];
            }
            else
            {
                return ("");
            }
        }

        //----------------------------------------------------------------
        // 消去str中开头部分的字符，到出现空白字符为止
        //来源 = "  xxx   yyy   zzz   "な≪ト" xxx   yyy   zzz   "
        public static string TrimToNext(string str)
        {
            // TrimStart removes any Unicode whitespace, while the scan below stops only at space,
            // LF, CR or tab.
            str = str.TrimStart();
            if (str != "")
            {
                int start;
                for (start = 0; start < str.Length; start++)
                {
                    if (str[start].Equals(' ') || str[start].Equals('\n') || str[start].Equals('\r') || str[start].Equals('\t'))
                    {
                        break;
                    }
                }
                // No separator means the string is a single token, so nothing is left once it is
                // removed.
                if (start == str.Length)
                {
                    return ("");
                }
                // Removes the token and its first separator, then the rest of the gap: "xxx  yyy"
                // stops at index 3, leaving " yyy", then "yyy".
                str = str.Remove(0, start + 1);
                str = str.TrimStart();
                return (str);
            }
            else
            {
                return ("");
            }
        }

        //----------------------------------------------------------------
        // 消去str中开头部分的字符，到出现空白字符为止
        //来源 = "  xxx   yyy   zzz   "な≪ト" xxx   yyy   zzz   "
        public static string TrimToNextN(string str, int N)
        {
            // An N of zero or less returns str unchanged, without trimming its leading whitespace.
            for (int i = 0; i < N; i++)
            {
                str = TrimToNext(str);
            }
            return (str);
        }

        //----------------------------------------------------------------
        // 消去str中末尾部分的字符，到出现空白字符为止
        //来源 = "  xxx   yyy   zzz   "，结果 = "  xxx   yyy"
        public static string LastTrimToNext(string str)
        {
            str = str.TrimEnd();
            if (str != "")
            {
                int start;
                for (start = str.Length - 1; start >= 0; start--)
                {
                    // Space, newline, carriage return and tab end a token here, as in TrimToNext.
                    if (str[start].Equals(' ') || str[start].Equals('\n') || str[start].Equals('\r') || str[start].Equals('\t'))
                    {
                        break;
                    }
                }
                // A start of -1 means no separator was found, so the whole string was one token.
                if (start == -1)
                {
                    return ("");
                }
                // Example: "  xxx   yyy" stops at the space at index 7, keeps "  xxx   ", and
                // TrimEnd leaves "  xxx"; leading spaces stay.
                str = str.Remove(start, str.Length - start);
                str = str.TrimEnd();
                return (str);
            }
            else
            {
                return ("");
            }
        }

        //----------------------------------------------------------------
        // 消去str中开头部分的字符，到出现换行')为止
        //来源 = "  xxx  \n yyy   zzz   "な≪ト"yyy   zzz   "
        public static string TrimToNextLine(string str)
        {
            // Whitespace-only input returns empty; otherwise everything through the first '\n' is
            // removed, and input without one returns empty. Leading spaces of the next line are
            // kept, so "  xxx  \n yyy" gives " yyy".
            if (str.TrimStart() != "")
            {
                int start;
                for (start = 0; start < str.Length; start++)
                {
                    if (str[start].Equals('\n'))
                    {
                        break;
                    }
                }
                if (start == str.Length)
                {
                    return ("");
                }
                str = str.Remove(0, start + 1);
                return (str);
            }
            else
            {
                return ("");
            }
        }

        //str=（/sf edfs关键词?是  b sfa的风格sd。）。_sfdsf?｜~，b
        //eraseString=｜=
        public static string Erase(string str, string eraseString)
        {
            // Every occurrence is removed; String.Replace throws ArgumentException if eraseString
            // is empty.
            str = str.Replace(eraseString, "");
            return (str);
        }

        // 压缩只留下一个' '
        public static string CompressSpace(string str)
        {
            // Number counts the current run of spaces; at the second, that space is removed and
            // start steps back so the character shifted into its place is checked next. CR becomes
            // a space first, while tabs and LF stay: "a \r b" becomes "a   b", then "a b".
            int start;
            int Number = 0;
            str = str.TrimStart();
            str = str.Replace('\r', ' ');
            for (start = 0; start < str.Length; start++)
            {
                if (str[start].Equals(' '))
                {
                    Number++;
                    if (Number == 2)
                    {
                        str = str.Remove(start, 1);
                        start--;
                        Number--;
                    }
                }
                else
                {
                    Number = 0;
                }
            }
            str = str.TrimEnd();
            return (str);
        }

        //非0非空白字符串计数
        // 从str=xxx yyy zzz 得到  第nonzero_token_num个非0非空白字符串
        //来源 = " xxx    yyy   zzz     "な≪ト"xxx   yyy   zzz     "
        //第2个非0非空白字符串 "yyy"a
        public static string GetToken(string str, int nonzero_token_num)
        {
            // Tokens count from 1, and 0 or 1 both give the first token. Example: " xxx yyy zzz"
            // with 2 drops "xxx", leaving "yyy zzz", and the cut below returns "yyy". Fewer tokens
            // than asked returns empty.
            str = str.TrimStart();
            if (str != "")
            {
                //let "yyy   zzz     "
                for (int i = 1; i < nonzero_token_num; i++)
                {
                    str = TrimToNext(str);
                    if (str == "")
                    {
                        return ("");
                    }
                }
                //let "yyy"
                int start;
                for (start = 0; start < str.Length; start++)
                {
                    if (str[start].Equals(' ') || str[start].Equals('\n') || str[start].Equals('\r') || str[start].Equals('\t'))
                    {
                        break;
                    }
                }
                // If no separator follows, start equals the length and the whole remaining string
                // is the token.
                str = str.Substring(0, start);
                return (str);
            }
            else
            {
                return ("");
            }
        }

        // 从str=xxx yyy zzz 得到  第nonzero_token_num个非0非空白字符串
        //来源 = " xxx    yyy   zzz     "な≪ト"xxx   yyy   zzz     "
        //第2个非0非空白字符串 "yyy"
        public static string LastGetToken(string str, int nonzero_token_num)
        {
            // Counts from the end, so token 1 is the last one: " xxx yyy zzz" with 2 gives "yyy";
            // a start of -1 below takes the whole string.
            str = str.TrimEnd();
            if (str != "")
            {
                //let "  xxx    yyy"
                for (int i = 1; i < nonzero_token_num; i++)
                {
                    str = LastTrimToNext(str);
                    if (str == "")
                    {
                        return ("");
                    }
                }
                //let "yyy"
                int start;
                for (start = str.Length - 1; start >= 0; start--)
                {
                    if (str[start].Equals(' ') || str[start].Equals('\n') || str[start].Equals('\r') || str[start].Equals('\t'))
                    {
                        break;
                    }
                }
                str = str.Substring(start + 1, str.Length - start - 1);
                return (str);
            }
            else
            {
                return ("");
            }
        }

        public static string MultiplyDouble(string BaseVal, Double MultiplyVal, string ToStringPara)
        {
            Double DoubleBaseVal;
            // TryParse uses the current culture; ToStringPara is a numeric format string and is
            // not applied to the "0" returned on failure.
            if (!Double.TryParse(BaseVal, out DoubleBaseVal))
            {
                MessageBox.Show("Double.Parse Failure");
                return (Convert.ToString(0));
            }
            return ((DoubleBaseVal * MultiplyVal).ToString(ToStringPara));
        }

        public static string MultiplyDouble_TrimDiditalN(string BaseVal, Double MultiplyVal, string ToStringPara, int TrimN)
        {
            Double DoubleBaseVal;
            if (!Double.TryParse(BaseVal, out DoubleBaseVal))
            {
                MessageBox.Show("Double.Parse Failure");
                return (Convert.ToString(0));
            }
            DoubleBaseVal *= MultiplyVal;
            // Products above 10^TrimN lose their lower TrimN digits and fraction: 123456.7 with
            // TrimN 3 becomes 123.4567, then 123, then 123000. Smaller products, negatives
            // included, are only formatted.
            if (DoubleBaseVal > Math.Pow(10, TrimN))
            {
                DoubleBaseVal /= Math.Pow(10, TrimN);
                DoubleBaseVal = (int)DoubleBaseVal;
                DoubleBaseVal *= Math.Pow(10, TrimN);
            }
            return (DoubleBaseVal.ToString(ToStringPara));
        }

        public static string StringArrayToString(string[] StrArray, string interval)
        {
            string str;
            str = "";
            int i;
            // Adds interval after every element but the last; the loop leaves i at the last index,
            // which is appended alone: {"a","b","c"} with "," gives "a,b,c".
            for (i = 0; i < StrArray.Length - 1; i++)
            {
                str = str + StrArray[i] + interval;
            }

            str = str + StrArray[i];
            return (str);
        }

        public static string StringArrayToString(string[] StrArray)
        {
            return (StringArrayToString(StrArray, " "));
        }

        public static string Between(string str1, string str)
        {

            return (str);
        }

        public static string Leftof(string str, string value)
        {
            // Returns the text before the first match of value: Leftof("a=b=c", "=") gives "a".
            int index = str.IndexOf(value);
            str = str.Substring(0, index);
            return (str);
        }

        public static string Rightof(string str, string value)
        {
            // Returns the text after the first match: "a=b=c" with "=" gives "b=c".
            int index = str.IndexOf(value);
            str = str.Substring(index + value.Length, str.Length - index - value.Length);
            return (str);
        }

        public static string LastLeftof(string str, string value)
        {
            // Cuts at the last match instead: "a=b=c" gives "a=b".
            int index = str.LastIndexOf(value);
            str = str.Substring(0, index);
            return (str);
        }

        public static string LastRightof(string str, string value)
        {
            // Returns the text after the last match: "a=b=c" gives "c".
            int index = str.LastIndexOf(value);
            str = str.Substring(index + value.Length, str.Length - index - value.Length);
            return (str);
        }

        public static bool IsNullMatPropStr(string value)
        {
            if (Convert.ToDouble(value) <= -9.999999E+99) return true;
            return false;
        }
    }
}
