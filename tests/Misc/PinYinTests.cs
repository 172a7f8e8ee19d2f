using Blaze;
using Xunit;

namespace Tests.Misc
{
    public class PinYinTests
    {
        [Fact]
        public void ConvertsHanziToTonelessPinyin()
        {
            Assert.Equal("zhongwenpinyin", CHS2PinYin.Convert(" 中文拼音 "));
            // D7F3..D7F9 sit at the top of the table.
            Assert.Equal("zuozuo", CHS2PinYin.Convert("左做"));
            Assert.Equal("a1b", CHS2PinYin.Convert("a1b"));
        }
    }
}
