/*
 * Checks the fixed-width parsing rules directly. Parse fills each StringLayout property from its
 * character range, trimming as TrimInput says, and ToString writes the properties back padded and
 * cut to width. FlatFileReader splits a file into fixed-size blocks, and StringLayoutAttribute
 * refuses bad ranges.
 */
using System;
using System.IO;
using TALDANEX.ParserUtils;
using Xunit;

namespace VeldeNix.Tests
{
    /// <summary>
    /// The rules of FlatFileReader, StringLayoutUtility and StringLayoutAttribute.
    /// </summary>
    public class ParserTests
    {
        /// <summary>
        /// Properties are declared out of position order, so ToString must place each by its start
        /// index, not by declaration order. Ranges include both ends, giving widths of 5 and 3.
        /// </summary>
        private class Reversed : StringLayoutUtility
        {
            [StringLayout(5, 7)]
            public string B { get; set; }

            [StringLayout(0, 4)]
            public string A { get; set; }

            public override bool IsValid()
            {
                return true;
            }
        }

        [Fact]
        public void ParseCutsFieldsShortAtTheEndOfTheInput()
        {
            var record = new PSAR_Software();
            // Parsing past the end of the input yields what is left. Id gets the four characters
            // after RecLen, and SoftwareVersion, which starts at index 11, is empty, which IsValid
            // rejects.
            record.Parse("628SOFT");

            Assert.Equal("628", record.RecLen);
            Assert.Equal("SOFT", record.Id);
            Assert.Equal(string.Empty, record.SoftwareVersion);
            Assert.False(record.IsValid());
        }

        [Theory]
        [InlineData(StringLayoutUtility.TrimInputMode.NoTrim, "  v1  ")]
        [InlineData(StringLayoutUtility.TrimInputMode.Trim, "v1")]
        [InlineData(StringLayoutUtility.TrimInputMode.TrimStart, "v1  ")]
        [InlineData(StringLayoutUtility.TrimInputMode.TrimEnd, "  v1")]
        public void ParseTrimsAsTheModeSays(StringLayoutUtility.TrimInputMode mode, string expected)
        {
            var record = new PSAR_Software { TrimInput = mode };
            // SoftwareVersion runs from index 11 to the end, here v1 with two spaces on each side.
            record.Parse("628SOFTWARE  v1  ");

            Assert.Equal(expected, record.SoftwareVersion);
        }

        [Fact]
        public void ToStringPadsFieldsInPlaceWhateverTheirOrder()
        {
            var record = new Reversed { A = "AB", B = "X", PaddingChar = '.' };

            // A fills 0 to 4 as AB plus three dots, and B fills 5 to 7 as X plus two dots, eight
            // characters in all.
            Assert.Equal("AB...X..", record.ToString());

            // A value longer than its field is cut to the field's width.
            record.A = "ABCDEFG";
            // Only ABCDE fits in A's five characters.
            Assert.Equal("ABCDEX..", record.ToString());
        }

        [Fact]
        public void FlatFileReaderReadsFixedBlocksUntilTheEnd()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "AAAABBBBCC");
            // Blocks are 4 characters, so the 10 characters are read as 4, 4 and 2.
            var reader = new FlatFileReader(path, System.Text.Encoding.ASCII, 4);

            Assert.True(reader.ParseLine());
            Assert.Equal("AAAA", reader.CurrentLine);
            Assert.True(reader.ParseLine());
            Assert.Equal("BBBB", reader.CurrentLine);
            Assert.True(reader.ParseLine());
            Assert.Equal("CC", reader.CurrentLine);
            // At the end, ParseLine returns false, clears CurrentLine and disposes the reader, so
            // a further call throws.
            Assert.False(reader.ParseLine());
            Assert.Equal(string.Empty, reader.CurrentLine);
            Assert.Throws<ObjectDisposedException>(() => reader.ParseLine());
        }

        [Theory]
        [InlineData(-1, 3)]
        [InlineData(5, 4)]
        public void StringLayoutAttributeRefusesABadRange(int start, int end)
        {
            // A negative start, or an end before the start, is refused.
            Assert.Throws<ArgumentException>(() => new StringLayoutAttribute(start, end));
        }
    }
}
