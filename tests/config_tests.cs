/*
 * Checks the static config reader and writer against the shipped settings, covering text, bool and
 * int reads of named keys and saves that are read back. Saved values are shared with later reads,
 * so each test that saves puts the shipped value back in a finally block.
 */
using playlist_creator;
using Xunit;

namespace tests
{
    public class config_tests
    {
        [Fact]
        public void text_read_gives_shipped_values_and_empty_for_missing_key()
        {
            Assert.Equal(@"\.(mp3|flac|ape|ogg|wma)$", config_class.config_text_read("対象ファイル拡張子"));
            Assert.Equal(".m3u8", config_class.config_text_read("リストファイルの拡張子"));
            // An unknown key reads as an empty string rather than throwing.
            Assert.Equal("", config_class.config_text_read("無いキー"));
        }

        [Fact]
        public void save_then_read_back_and_unknown_key_saves_nothing()
        {
            try
            {
                config_class.save_config_file("リストファイルの拡張子", ".m3u");
                Assert.Equal(".m3u", config_class.config_text_read("リストファイルの拡張子"));

                // Saving under an unknown key adds nothing, so the key still reads as empty
                // afterwards.
                config_class.save_config_file("無いキー", "1");
                Assert.Equal("", config_class.config_text_read("無いキー"));
            }
            finally
            {
                config_class.save_config_file("リストファイルの拡張子", ".m3u8");
            }
        }

        [Fact]
        public void only_one_reads_as_true()
        {
            // The text "true" does not parse as true, so flags are stored through to_st to read
            // back as set.
            Assert.False(bool_to_text.to_bool("true"));
            Assert.Equal("0", bool_to_text.to_st(false));
            try
            {
                Assert.False(config_class.config_bool_read("サブフォルダを取得する"));
                config_class.save_config_file("サブフォルダを取得する", bool_to_text.to_st(true));
                Assert.True(config_class.config_bool_read("サブフォルダを取得する"));
                Assert.False(config_class.config_bool_read("無いキー"));
            }
            finally
            {
                config_class.save_config_file("サブフォルダを取得する", bool_to_text.to_st(false));
            }
        }

        [Fact]
        public void int_read_gives_zero_for_non_numeric_value()
        {
            // A non-numeric value such as ".m3u8" reads as 0 from the int reader.
            Assert.Equal(0, config_class.config_int_read("リストファイルの拡張子"));
        }
    }
}
