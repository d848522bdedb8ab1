/*
 * Checks the Sunday class's substring counting and its common-substring searches. findChr counts
 * non-overlapping hits whichever argument holds the pattern. The common-substring methods return
 * the longest shared run, all shared runs by length, or disjoint runs together with their
 * positions in each string.
 */
using System.Threading.Tasks;
using Common;
using Xunit;

namespace Tests
{
    public class SundayTests
    {
        [Fact]
        public void FindChrCountsNonOverlappingMatchesEitherWay()
        {
            var sunday = new Sunday();
            // Matches do not overlap: "aa" fits twice in "aaaa", not three times.
            Assert.Equal(2, sunday.findChr("aaaa", "aa"));
            Assert.Equal(3, sunday.findChr("ab", "xxabyyabzzab"));
            Assert.Equal(0, sunday.findChr("hello world", "xyz"));
            Assert.Equal(2, sunday.findChr("abcabd", "b"));
            // The empty pattern runs on a task with a 5-second limit, so a call that never returns
            // fails the test instead of hanging it; the expected result is 0.
            var empty = Task.Run(() => sunday.findChr("abc", ""));
            Assert.True(empty.Wait(5000), "findChr did not return");
            Assert.Equal(0, empty.Result);
        }

        [Fact]
        public void CommonSubstrings()
        {
            var sunday = new Sunday();
            Assert.Equal(" world", sunday.GetLargePublicString("hello world", "a world!"));
            Assert.Equal(string.Empty, sunday.GetLargePublicString("abc", "xyz"));
            // Every common substring of "ab" and "xaby" is listed, longest first.
            Assert.Equal(new[] { "ab", "a", "b" }, sunday.GetLargePublicStringArray("ab", "xaby"));

            string a = "0123456789-abcdefghij-XYZ";
            string b = "__abcdefghij__0123456789__";
            Assert.Equal(new[] { "0123456789", "abcdefghij" }, sunday.GetLargePublicStringArrayNew(a, b));

            int[] inLonger, inShorter, lengths;
            Assert.Equal(new[] { "0123456789", "abcdefghij" }, sunday.GetLargePublicStringArrayText(a, b, out inLonger, out inShorter, out lengths));
            // b has 26 characters to a's 25, so b counts as the longer string. "0123456789" starts
            // at 14 in b and at 0 in a, and "abcdefghij" starts at 2 and at 11.
            Assert.Equal(new[] { 14, 2 }, inLonger);
            Assert.Equal(new[] { 0, 11 }, inShorter);
            Assert.Equal(new[] { 10, 10 }, lengths);

            Assert.Equal(new[] { "0123456789", "abcdefghij" }, sunday.GetArrayText(a, b, out inLonger, out inShorter));
            Assert.Equal(new[] { 14, 2 }, inLonger);
        }
    }
}
