/*
 * Static helpers that read appSettings values by key as text, int or bool, falling back to a
 * default instead of throwing. They also write a single existing key back to the executable's
 * configuration file.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;

namespace playlist_creator
{
    public class config_class
    {
        /// <summary>
        /// configファイルから値を読む
        /// </summary>
        public static string config_text_read(string keyword)
        {
            string[] values = null;
            string readValue = "";
            try
            {
                values = ConfigurationManager.AppSettings.GetValues(keyword);
                if (values == null)
                {
                    // A missing key yields an empty string; callers such as main_loop treat empty
                    // as the signal to use their built-in default.
                    return "";
                }
                
                readValue = values[0].ToString();
            }
            catch (Exception)
            {
            }

            return readValue;
        }

        //app.configの値を変更
        /// <summary>
        /// app.configの値を変える
        /// </summary>
        public static void save_config_file(string name, string value)
        {


            try
            {
                Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                // The indexer returns null for a key not already in the file, so the assignment
                // throws and the catch drops the write; this method updates keys but never adds
                // them.
                configuration.AppSettings.Settings[name].Value = value;
                configuration.Save(ConfigurationSaveMode.Modified);
                ConfigurationManager.RefreshSection("appSettings");
            }
            catch (Exception)
            {

            }
           
        }

        public static int config_int_read(string keyword)
        {
            string Value = ConfigurationManager.AppSettings[keyword];

            if (string.IsNullOrWhiteSpace(Value))
                return 0;

            int result;
            // Blank, missing or non-numeric values all give 0, so a stored 0 cannot be told apart
            // from a missing setting.
            return int.TryParse(Value, out result) ? result: 0;
        }

        public static bool config_bool_read(string keyword)
        {
            string[] values = null;
            bool readValue = false;
            try
            {
                values = ConfigurationManager.AppSettings.GetValues(keyword);
                if (values == null)
                {
                    return readValue;
                }
                
                readValue = bool_to_text.to_bool( values[0].ToString());
            }
            catch (Exception)
            {
            }
            return readValue;
        }
    }
}
