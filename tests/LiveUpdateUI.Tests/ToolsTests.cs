/*
 * Tests the Tools singleton's conversions between bit strings, byte arrays, hex strings and
 * integers, including short, null and malformed input.
 */
using System;
using System.Collections;
using LiveUpdateUI;
using Xunit;

namespace LiveUpdateUI.Tests
{
    public class ToolsTests
    {
        private readonly Tools m_tools = Tools.getInstance();

        [Fact]
        public void BitStringRoundTripsThroughBytes()
        {
            string strBits = m_tools.ToBitString(new BitArray(new byte[] { 0xFF, 0x01 }));

            // Bits run from the last byte's high bit down to the first byte's low bit, so 0x01
            // gives the leading 00000001.
            Assert.Equal("0000000111111111", strBits);
            Assert.Equal(new byte[] { 0xFF, 0x01 }, m_tools.GetBytes(strBits));
        }

        [Fact]
        public void GetBytesDropsTrailingBitsAndRejectsOtherCharacters()
        {
            // Of 19 characters, the trailing three are dropped, and the eight-character groups map
            // in reverse: 00000001 becomes the last byte, 00000010 the first.
            Assert.Equal(new byte[] { 0x02, 0x01 }, m_tools.GetBytes("0000000100000010111"));
            // Fewer than eight characters gives an empty array, not an exception.
            Assert.Empty(m_tools.GetBytes("1010101"));
            Assert.Throws<FormatException>(() => m_tools.GetBytes("0000000200000000"));
        }

        [Fact]
        public void HexStringToIntTakesEitherPrefixOrNoneAndRejectsBadHex()
        {
            Assert.Equal(31, m_tools.HexStringToInt("0x1F"));
            Assert.Equal(31, m_tools.HexStringToInt("0X1f"));
            Assert.Equal(31, m_tools.HexStringToInt("1f"));
            // The prefix is optional, but every following character must be a hex digit.
            Assert.Throws<FormatException>(() => m_tools.HexStringToInt("0xG1"));
        }

        [Fact]
        public void BytesToStringGivesTwoUppercaseDigitsAByteAndEmptyForNull()
        {
            Assert.Equal(string.Empty, m_tools.BytesToString(null));
            Assert.Equal("0AFF00", m_tools.BytesToString(new byte[] { 0x0A, 0xFF, 0x00 }));
        }

        [Fact]
        public void IntToHexStringGivesThePrefixedUppercaseForm()
        {
            Assert.Equal("0xFF", Tools.IntToHexString(255));
        }
    }
}
