namespace Common
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Substring search and common-substring helpers built on ordinal character comparison of plain
    /// strings.
    /// </summary>
    public class Sunday
    {
        /// <summary>
        /// Counts non-overlapping occurrences of the shorter string inside the longer, e.g.
        /// ("aaaa", "aa") gives 2.
        /// </summary>
        public int findChr(string str, string Sfind)
        {
            int num = 0;
            int index = 0;
            int num3 = 0;
            // Arguments are swapped if needed so the longer string is always the one searched.
            if (str.Length < Sfind.Length)
            {
                string str2 = str;
                str = Sfind;
                Sfind = str2;
            }
            int length = str.Length;
            int num6 = Sfind.Length;
            // An empty string matches nowhere: without the length test the window would never move.
            while (num6 > 0 && (index + num6) <= length)
            {
                num3++;
                bool flag = false;
                string str3 = str.Substring(index, num6);
                if (str3 == Sfind)
                {
                    num++;
                    // Jumping past the whole match is what keeps counted occurrences from
                    // overlapping.
                    index += num6;
                    flag = true;
                }
                if (!flag)
                {
                    // On a mismatch the window moves by the skip from findPos, never less than 1.
                    int num7 = this.findPos(str, Sfind, index, num6);
                    index += num7;
                }
            }
            return num;
        }

        /// <summary>
        /// Returns how far to slide the window starting at pos, keyed on the window's last
        /// character.
        /// </summary>
        public int findPos(string str, string find, int pos, int fin_length)
        {
            int num = fin_length;
            int num2 = 1;
            char[] chArray = str.ToCharArray();
            char[] chArray2 = find.ToCharArray();
            char ch = chArray[(pos + fin_length) - 1];
            // A one-character pattern always slides by 1.
            if (fin_length > 1)
            {
                for (int i = chArray2.GetLength(0) - 2; i >= 0; i--)
                {
                    char ch2 = chArray2[i];
                    if (ch2 == ch)
                    {
                        num = num2;
                        return num;
                    }
                    num2++;
                }
            }
            return num;
        }

        /// <summary>
        /// Returns the longest common substring, or an empty string if none exists.
        /// </summary>
        public string GetLargePublicString(string A, string B)
        {
            // With equal lengths A is treated as the shorter string.
            string text = (A.Length > B.Length) ? B : A;
            string text2 = (A.Length > B.Length) ? A : B;
            for (int i = text.Length; i > 0; i--)
            {
                for (int j = 0; j <= (text.Length - i); j++)
                {
                    if (text2.IndexOf(text.Substring(j, i), StringComparison.Ordinal) != -1)
                    {
                        return text.Substring(j, i);
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Lists every common substring longest first, including repeats and single characters. The
        /// result can grow with the square of the shorter length.
        /// </summary>
        public string[] GetLargePublicStringArray(string A, string B)
        {
            List<string> list = new List<string>();
            string text = (A.Length > B.Length) ? B : A;
            string text2 = (A.Length > B.Length) ? A : B;
            for (int i = text.Length; i > 0; i--)
            {
                for (int j = 0; j <= (text.Length - i); j++)
                {
                    if ((text2.IndexOf(text.Substring(j, i), StringComparison.Ordinal) != -1) && (text.Substring(j, i).Length >= 1))
                    {
                        list.Add(text.Substring(j, i));
                    }
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Keeps only common substrings of at least 8 characters that are not already inside a kept
        /// one.
        /// </summary>
        public string[] GetLargePublicStringArrayNew(string A, string B)
        {
            int num;
            List<string> list = new List<string>();
            string text = (A.Length > B.Length) ? B : A;
            string text2 = (A.Length > B.Length) ? A : B;
            // Because longer candidates come first, pieces of an already kept match are filtered
            // out by the containment check.
            for (int i = text.Length; i > 7; i--)
            {
                for (int j = 0; j <= (text.Length - i); j++)
                {
                    if ((text2.IndexOf(text.Substring(j, i), StringComparison.Ordinal) != -1) && (text.Substring(j, i).Length >= 1))
                    {
                        if (list.Count <= 0)
                        {
                            list.Add(text.Substring(j, i));
                            continue;
                        }
                        num = 0;
                        while ((num < list.Count) && (list[num].ToString().IndexOf(text.Substring(j, i), StringComparison.Ordinal) == -1))
                        {
                            num++;
                        }
                        if (num == list.Count)
                        {
                            list.Add(text.Substring(j, i));
                        }
                    }
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Parallel outputs: IndexStr1 is the first position in the longer string, IndexStr2 the
        /// position in the shorter, lenstr the length.
        /// </summary>
        public string[] GetLargePublicStringArrayText(string A, string B, out int[] IndexStr1, out int[] IndexStr2, out int[] lenstr)
        {
            int num;
            List<int> list = new List<int>();
            List<int> list2 = new List<int>();
            List<int> list3 = new List<int>();
            List<string> list4 = new List<string>();
            string text = (A.Length > B.Length) ? B : A;
            // With equal lengths B is the longer string, so IndexStr1 then indexes into B.
            string text2 = (A.Length > B.Length) ? A : B;
            for (int i = text.Length; i > 7; i--)
            {
                for (int j = 0; j <= (text.Length - i); j++)
                {
                    if ((text2.IndexOf(text.Substring(j, i), StringComparison.Ordinal) != -1) && (text.Substring(j, i).Length >= 1))
                    {
                        if (list4.Count <= 0)
                        {
                            list4.Add(text.Substring(j, i));
                            list.Add(text2.IndexOf(text.Substring(j, i), StringComparison.Ordinal));
                            list2.Add(j);
                            list3.Add(i);
                            continue;
                        }
                        num = 0;
                        while ((num < list4.Count) && (list4[num].ToString().IndexOf(text.Substring(j, i), StringComparison.Ordinal) == -1))
                        {
                            num++;
                        }
                        if (num == list4.Count)
                        {
                            list4.Add(text.Substring(j, i));
                            list.Add(text2.IndexOf(text.Substring(j, i), StringComparison.Ordinal));
                            list2.Add(j);
                            list3.Add(i);
                        }
                    }
                }
            }
            IndexStr1 = list.ToArray();
            IndexStr2 = list2.ToArray();
            lenstr = list3.ToArray();
            return list4.ToArray();
        }

        /// <summary>
        /// Same filtering as GetLargePublicStringArrayText, but returns positions without lengths.
        /// </summary>
        public string[] GetArrayText(string A, string B, out int[] IndexStr1, out int[] IndexStr2)
        {
            int num;
            List<int> list = new List<int>();
            List<int> list2 = new List<int>();
            List<string> list3 = new List<string>();
            string text = (A.Length > B.Length) ? B : A;
            string text2 = (A.Length > B.Length) ? A : B;
            for (int i = text.Length; i > 7; i--)
            {
                for (int j = 0; j <= (text.Length - i); j++)
                {
                    if ((text2.IndexOf(text.Substring(j, i), StringComparison.Ordinal) != -1) && (text.Substring(j, i).Length >= 1))
                    {
                        if (list3.Count <= 0)
                        {
                            list3.Add(text.Substring(j, i));
                            list.Add(text2.IndexOf(text.Substring(j, i), StringComparison.Ordinal));
                            list2.Add(j);
                            continue;
                        }
                        num = 0;
                        while ((num < list3.Count) && (list3[num].ToString().IndexOf(text.Substring(j, i), StringComparison.Ordinal) == -1))
                        {
                            num++;
                        }
                        if (num == list3.Count)
                        {
                            list3.Add(text.Substring(j, i));
                            list.Add(text2.IndexOf(text.Substring(j, i), StringComparison.Ordinal));
                            list2.Add(j);
                        }
                    }
                }
            }
            IndexStr1 = list.ToArray();
            IndexStr2 = list2.ToArray();
            list = null;
            list2 = null;
            return list3.ToArray();
        }
    }
}
