using System.Reflection;
using playlist_creator;
using Xunit;

namespace tests
{
    public class main_class_tests
    {
        // The leading-number rule that main_loop sorts by; the playlist job itself needs the window.
        [Fact]
        public void file_number_reads_long_prefix_and_sorts_unnumbered_last()
        {
            var method = typeof(main_class).GetMethod("GetFileNumber", BindingFlags.NonPublic | BindingFlags.Static)!;
            long number(string path) => System.Convert.ToInt64(method.Invoke(null, new object[] { path }));

            Assert.Equal(20261213123000L, number("/music/20261213123000 live.mp3"));
            Assert.True(number("/music/3000000000 a.mp3") < number("/music/intro.mp3"));
        }
    }
}
