/*
 * Holds string matching routines that compare text ordinally and keep no state between calls.
 * findChr counts non-overlapping occurrences of one string in another, moving its window by the
 * shift findPos computes from the window's last character. GetLargePublicString returns the
 * longest common substring, and GetLargePublicStringArray lists all common substrings from longest
 * to shortest. The New, Text and ArrayText variants keep only matches of at least eight characters
 * that no earlier kept match contains, and the last two also report positions through parallel out
 * arrays.
 */
namespace Common
{
    using System;
    using System.Collections.Generic;

    public class Sunday
    {
        /// <summary>
        /// Counts matches of the shorter string inside the longer one, swapping the arguments when
        /// str is the shorter, so their order does not matter. After a match the window jumps past
        /// it, so matches never overlap: "aaaa" with "aa" gives 2. A null argument throws on the
        /// Length access.
        /// </summary>
        public int findChr(string str, string Sfind)
        {
            int count = 0;
            int index = 0;
            if (str.Length < Sfind.Length)
            {
                string swap = str;
                str = Sfind;
                Sfind = swap;
            }
            int length = str.Length;
            int findLength = Sfind.Length;
            // An empty string matches nowhere: without the length test the window would never move.
            while (findLength > 0 && (index + findLength) <= length)
            {
                bool matched = false;
                string window = str.Substring(index, findLength);
                if (window == Sfind)
                {
                    count++;
                    index += findLength;
                    matched = true;
                }
                if (!matched)
                {
                    // On a mismatch findPos gives the shift, which is at least 1, so the loop
                    // always advances.
                    int skip = this.findPos(str, Sfind, index, findLength);
                    index += skip;
                }
            }
            return count;
        }

        /// <summary>
        /// Returns how far to move a window of length fin_length that starts at pos. It takes the
        /// window's last character in str and scans find backwards from its second-to-last
        /// character, returning the distance to the first equal character so that character lines
        /// up under the window's end. With no such character, or a one-character pattern, it
        /// returns fin_length. findChr passes find.Length as fin_length. Example: find "ca", window
        /// "bc" at pos 4 of "abcabc": last is 'c' and find[0] is 'c', so the shift is 1.
        /// </summary>
        public int findPos(string str, string find, int pos, int fin_length)
        {
            int skip = fin_length;
            int distance = 1;
            char[] chars = str.ToCharArray();
            char[] findChars = find.ToCharArray();
            char last = chars[(pos + fin_length) - 1];
            if (fin_length > 1)
            {
                for (int i = findChars.GetLength(0) - 2; i >= 0; i--)
                {
                    char findChar = findChars[i];
                    if (findChar == last)
                    {
                        return distance;
                    }
                    distance++;
                }
            }
            return skip;
        }

        /// <summary>
        /// Tries lengths from the shorter string's length downward and, within each length, start
        /// positions left to right, so ties go to the leftmost piece of the shorter string. On
        /// equal lengths A counts as the shorter. Example: A "abcdef", B "zcdez": B is shorter,
        /// lengths 5 and 4 find nothing, and at length 3 "zcd" fails while "cde" is returned. No
        /// common character, or an empty input, gives an empty string.
        /// </summary>
        public string GetLargePublicString(string A, string B)
        {
            string shorter = (A.Length > B.Length) ? B : A;
            string longer = (A.Length > B.Length) ? A : B;
            for (int i = shorter.Length; i > 0; i--)
            {
                for (int j = 0; j <= (shorter.Length - i); j++)
                {
                    if (longer.IndexOf(shorter.Substring(j, i), StringComparison.Ordinal) != -1)
                    {
                        return shorter.Substring(j, i);
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Lists every substring of the shorter string that occurs in the longer one, longest
        /// first, keeping repeats and pieces of earlier entries: "ab" with "ab" gives "ab", "a",
        /// "b".
        /// </summary>
        public string[] GetLargePublicStringArray(string A, string B)
        {
            List<string> list = new List<string>();
            string shorter = (A.Length > B.Length) ? B : A;
            string longer = (A.Length > B.Length) ? A : B;
            for (int i = shorter.Length; i > 0; i--)
            {
                for (int j = 0; j <= (shorter.Length - i); j++)
                {
                    if ((longer.IndexOf(shorter.Substring(j, i), StringComparison.Ordinal) != -1) && (shorter.Substring(j, i).Length >= 1))
                    {
                        list.Add(shorter.Substring(j, i));
                    }
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Tries only lengths of eight or more and keeps a candidate only when no kept string
        /// contains it. Longer candidates come first, so this keeps maximal common runs and drops
        /// their pieces and repeats. A shorter input under eight characters gives an empty array.
        /// </summary>
        public string[] GetLargePublicStringArrayNew(string A, string B)
        {
            int keptIndex;
            List<string> list = new List<string>();
            string shorter = (A.Length > B.Length) ? B : A;
            string longer = (A.Length > B.Length) ? A : B;
            for (int i = shorter.Length; i > 7; i--)
            {
                for (int j = 0; j <= (shorter.Length - i); j++)
                {
                    if ((longer.IndexOf(shorter.Substring(j, i), StringComparison.Ordinal) != -1) && (shorter.Substring(j, i).Length >= 1))
                    {
                        if (list.Count <= 0)
                        {
                            list.Add(shorter.Substring(j, i));
                            continue;
                        }
                        keptIndex = 0;
                        // Stops at the first kept string that contains the candidate, so reaching
                        // list.Count means none does.
                        while ((keptIndex < list.Count) && (list[keptIndex].ToString().IndexOf(shorter.Substring(j, i), StringComparison.Ordinal) == -1))
                        {
                            keptIndex++;
                        }
                        if (keptIndex == list.Count)
                        {
                            list.Add(shorter.Substring(j, i));
                        }
                    }
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Selects the same matches as GetLargePublicStringArrayNew and fills three out arrays that
        /// line up by position with the result. IndexStr1 holds each match's first ordinal index in
        /// the longer input, IndexStr2 its start j in the shorter input, and lenstr its length. On
        /// equal lengths B is the longer input.
        /// </summary>
        public string[] GetLargePublicStringArrayText(string A, string B, out int[] IndexStr1, out int[] IndexStr2, out int[] lenstr)
        {
            int keptIndex;
            List<int> longerIndexes = new List<int>();
            List<int> shorterIndexes = new List<int>();
            List<int> lengths = new List<int>();
            List<string> matches = new List<string>();
            string shorter = (A.Length > B.Length) ? B : A;
            string longer = (A.Length > B.Length) ? A : B;
            for (int i = shorter.Length; i > 7; i--)
            {
                for (int j = 0; j <= (shorter.Length - i); j++)
                {
                    if ((longer.IndexOf(shorter.Substring(j, i), StringComparison.Ordinal) != -1) && (shorter.Substring(j, i).Length >= 1))
                    {
                        if (matches.Count <= 0)
                        {
                            matches.Add(shorter.Substring(j, i));
                            // IndexOf reports only the first occurrence, even when the same text
                            // appears again later in the longer string.
                            longerIndexes.Add(longer.IndexOf(shorter.Substring(j, i), StringComparison.Ordinal));
                            shorterIndexes.Add(j);
                            lengths.Add(i);
                            continue;
                        }
                        keptIndex = 0;
                        while ((keptIndex < matches.Count) && (matches[keptIndex].ToString().IndexOf(shorter.Substring(j, i), StringComparison.Ordinal) == -1))
                        {
                            keptIndex++;
                        }
                        if (keptIndex == matches.Count)
                        {
                            matches.Add(shorter.Substring(j, i));
                            longerIndexes.Add(longer.IndexOf(shorter.Substring(j, i), StringComparison.Ordinal));
                            shorterIndexes.Add(j);
                            lengths.Add(i);
                        }
                    }
                }
            }
            IndexStr1 = longerIndexes.ToArray();
            IndexStr2 = shorterIndexes.ToArray();
            lenstr = lengths.ToArray();
            return matches.ToArray();
        }

        /// <summary>
        /// Works like GetLargePublicStringArrayText without the lengths array; each match's length
        /// is the Length of its string.
        /// </summary>
        public string[] GetArrayText(string A, string B, out int[] IndexStr1, out int[] IndexStr2)
        {
            int keptIndex;
            List<int> longerIndexes = new List<int>();
            List<int> shorterIndexes = new List<int>();
            List<string> matches = new List<string>();
            string shorter = (A.Length > B.Length) ? B : A;
            string longer = (A.Length > B.Length) ? A : B;
            for (int i = shorter.Length; i > 7; i--)
            {
                for (int j = 0; j <= (shorter.Length - i); j++)
                {
                    if ((longer.IndexOf(shorter.Substring(j, i), StringComparison.Ordinal) != -1) && (shorter.Substring(j, i).Length >= 1))
                    {
                        if (matches.Count <= 0)
                        {
                            matches.Add(shorter.Substring(j, i));
                            longerIndexes.Add(longer.IndexOf(shorter.Substring(j, i), StringComparison.Ordinal));
                            shorterIndexes.Add(j);
                            continue;
                        }
                        keptIndex = 0;
                        while ((keptIndex < matches.Count) && (matches[keptIndex].ToString().IndexOf(shorter.Substring(j, i), StringComparison.Ordinal) == -1))
                        {
                            keptIndex++;
                        }
                        if (keptIndex == matches.Count)
                        {
                            matches.Add(shorter.Substring(j, i));
                            longerIndexes.Add(longer.IndexOf(shorter.Substring(j, i), StringComparison.Ordinal));
                            shorterIndexes.Add(j);
                        }
                    }
                }
            }
            IndexStr1 = longerIndexes.ToArray();
            IndexStr2 = shorterIndexes.ToArray();
            return matches.ToArray();
        }
    }
}
