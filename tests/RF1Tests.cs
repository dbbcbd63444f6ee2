using System;
using System.Linq;
using RF1Kommunikation;
using Xunit;

namespace ProgrammGeruest.Tests
{
    /// <summary>
    /// The radio-sensor receiver of 013.
    /// </summary>
    public class RF1Tests
    {
        [Fact]
        public void FrameCarriesCommandAndValueAndAChecksumThatZeroesTheSum()
        {
            RF1Message l_Message = new RF1Message();
            l_Message.Kommando = Kommando.MessUndSchaltParameterSchreiben;
            l_Message.Alarm = 23.45;
            byte[] l_Frame = l_Message.DatenByteBlock;

            Assert.Equal(0xCC, l_Frame[0]);
            Assert.Equal(13 + 17, l_Frame[9]);
            Assert.Equal((byte)Kommando.MessUndSchaltParameterSchreiben, l_Frame[10]);
            Assert.Equal(2345, l_Frame[13] + (l_Frame[14] << 8));
            Assert.Equal(RF1Message.PrüfsummeBerechnen(l_Frame), l_Frame[l_Frame.Length - 1]);
            Assert.Equal(0, l_Frame.Sum(b => b) % 256);
        }
    }
}
