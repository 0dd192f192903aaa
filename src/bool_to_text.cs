/*
 * Converts between booleans and the "1"/"0" text form used for the subfolder setting in the
 * configuration.
 */
namespace playlist_creator
{
    public class bool_to_text
    {
        /// <summary>
        /// stringからbool
        /// </summary>
        public static bool to_bool(string text)
        {
            // Only the exact text "1" gives true; "0", "true", empty, null or any other text gives
            // false.
            bool text_bool=false;
            if (text == "1")
            {
                text_bool = true;
            }
            if (text == "0")
            {
                text_bool = false;
            }
            return text_bool;
        }
        /// <summary>
        /// boolからstring
        /// </summary>
        public static string to_st(bool value)
        {
            string text = "";
            if (value == true)
            {
                text = "1";
            }
            if (value == false)
            {
                text = "0";
            }
            return text;
        }
    }


}
