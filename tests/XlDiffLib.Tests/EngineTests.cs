/*
 * Checks the character aligner, the CRC-32 hash and A1 column naming against small fixed inputs.
 * Align turns each character of a text into a LineVal and runs XlAligner over the two lists. It
 * records every pair that the aligner reports through its delegate as one compact string, so each
 * theory can compare the whole alignment, and the point where it stopped, with a single expected
 * string.
 */
using System.Collections.Generic;
using System.Text;
using WinDiff;
using Xunit;
using XlDiffLib.DifferenceEngine;
using XlDiffLib.Processing;
using AlignOptions = XlDiffTypes.TaskSettings.AlignOptions;

namespace XlDiffLib.Tests
{
    public class EngineTests
    {
        /// <summary>
        /// Aligns the characters of two texts as CompareCells does; each pair is written as left,
        /// right ('-' for none) and N, R, D or A for its status, then the last progress.
        /// </summary>
        static string Align(string left, string right, AlignOptions.AlignMethod method, AlignOptions.AlignTarget target, int stopAfter)
        {
            StringBuilder pairs = new StringBuilder();
            int calls = 0;
            // The status's numeric value indexes into "NRDA", so the letters follow the order of
            // the status values. With stopAfter 0 the run never stops here, because calls is at
            // least 1 when compared, and progress is written only once it reaches total.
            XlAligner.WritePairDelegate writePair = delegate (LineVal l, LineVal r, DiffResultSpanStatus status, int progress, int total)
            {
                calls++;
                pairs.Append(l == null ? '-' : (char)l.Data).Append(r == null ? '-' : (char)r.Data)
                    .Append("NRDA"[(int)status]).Append(' ');
                if (calls == stopAfter || progress == total)
                    pairs.Append(progress).Append('/').Append(total);
                // Returning false on the stopAfter-th pair stops the aligner. With stopAfter 2 on
                // abcdef/abXdfg the string ends "aaN bbN 4/12": the two matched pairs used 4 of
                // the 12 characters.
                return calls != stopAfter;
            };
            new XlAligner(Chars(left), Chars(right), method, target, writePair).Run();
            return pairs.ToString();
        }

        static LinkedList<LineVal> Chars(string text)
        {
            LinkedList<LineVal> items = new LinkedList<LineVal>();
            for (int i = 0; i < text.Length; i++)
                items.AddLast(new LineVal(i, text[i]));
            return items;
        }

        /// <summary>
        /// Total is the sum of both lengths, 6 + 6 = 12. With target None, the trailing e,f and f,g
        /// come out as two replacements instead of f being matched with f.
        /// </summary>
        [Theory]
        [InlineData(AlignOptions.AlignMethod.WinDiff, AlignOptions.AlignTarget.Rows, "aaN bbN cXR ddN e-D ffN -gA 12/12")]
        [InlineData(AlignOptions.AlignMethod.Slow, AlignOptions.AlignTarget.Rows, "aaN bbN cXR ddN e-D ffN -gA 12/12")]
        [InlineData(AlignOptions.AlignMethod.Slow, AlignOptions.AlignTarget.None, "aaN bbN cXR ddN efR fgR 12/12")]
        public void ChangedDeletedAndInsertedLinesPairUp(AlignOptions.AlignMethod method, AlignOptions.AlignTarget target, string expected)
        {
            Assert.Equal(expected, Align("abcdef", "abXdfg", method, target, 0));
        }

        /// <summary>
        /// The longest run "qrstuvw" starts inside the shorter run "pqrs": Slow finds it, Medium
        /// and Fast skip past part or all of the shorter run and settle for less.
        /// </summary>
        [Theory]
        [InlineData(AlignOptions.AlignMethod.Slow, "ppN -qA -rA -sA -0A qqN rrN ssN ttN uuN vvN wwN 20/20")]
        [InlineData(AlignOptions.AlignMethod.Medium, "ppN qqN -rA -sA -0A -qA rrN ssN ttN uuN vvN wwN 20/20")]
        [InlineData(AlignOptions.AlignMethod.Fast, "ppN qqN rrN ssN -0A -qA -rA -sA ttN uuN vvN wwN 20/20")]
        public void LevelsSearchStartsDifferently(AlignOptions.AlignMethod method, string expected)
        {
            Assert.Equal(expected, Align("pqrstuvw", "pqrs0qrstuvw", method, AlignOptions.AlignTarget.Rows, 0));
        }

        [Theory]
        [InlineData(AlignOptions.AlignMethod.WinDiff, AlignOptions.AlignTarget.Rows)]
        [InlineData(AlignOptions.AlignMethod.Slow, AlignOptions.AlignTarget.Rows)]
        [InlineData(AlignOptions.AlignMethod.WinDiff, AlignOptions.AlignTarget.None)]
        public void WritePairReturningFalseStopsTheRun(AlignOptions.AlignMethod method, AlignOptions.AlignTarget target)
        {
            Assert.Equal("aaN bbN 4/12", Align("abcdef", "abXdfg", method, target, 2));
        }

        [Fact]
        public void Crc32HashesTheBytesOfTheInts()
        {
            // An empty array hashes to 0. The expected value is cast unchecked because it exceeds
            // int.MaxValue.
            Assert.Equal(0, Hash.CRC32.GetHash(new int[0]));
            // The bytes "abcd", whose CRC-32 is ED82CD11.
            Assert.Equal(unchecked((int)0xED82CD11), Hash.CRC32.GetHash(new int[] { 0x64636261 }));
        }

        /// <summary>
        /// The names count without a zero digit: 26 is Z and 27 rolls over to AA.
        /// </summary>
        [Theory]
        [InlineData(1, "A")]
        [InlineData(26, "Z")]
        [InlineData(27, "AA")]
        public void A1ColumnNameCountsInLetters(int column, string name)
        {
            Assert.Equal(name, Tools.A1ColumnName.GetName(column));
        }
    }
}
