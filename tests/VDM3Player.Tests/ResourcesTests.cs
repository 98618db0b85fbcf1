/*
 * Reads the error caption from the English and Japanese resources by setting the resource culture.
 * The finally block sets the culture back to null, so later code uses the thread's UI culture
 * again.
 */
using System.Globalization;
using Xunit;

namespace VDM3Player.Tests
{
    public class ResourcesTests
    {
        [Fact]
        public void EnglishAndJapaneseTextsAreRead()
        {
            try
            {
                Properties.Resources.Culture = new CultureInfo("en");
                Assert.Equal("Error", Properties.Resources.TX_C_ERROR);
                Properties.Resources.Culture = new CultureInfo("ja-JP");
                Assert.Equal("エラー", Properties.Resources.TX_C_ERROR);
            }
            finally
            {
                Properties.Resources.Culture = null;
            }
        }
    }
}
