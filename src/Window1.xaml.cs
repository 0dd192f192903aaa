/*
 * Settings window that fills its controls from the app configuration when constructed and writes
 * them back when closed. It handles three appSettings keys: a regex for media file names, a flag
 * for searching subfolders, and the playlist file extension. main_class reads the same keys
 * through config_class at the start of each batch, so a change takes effect on the next batch
 * after this window closes.
 */
using System;
using System.Configuration;
using System.IO;
using System.Windows;
using System.Windows.Controls;


namespace playlist_creator
{
    /// <summary>
    /// Window1.xaml の相互作用ロジック
    /// </summary>
    public partial class Window1 : Window
    {
        private MainWindow _mainWindow;

        public Window1()
        {
            InitializeComponent();

            this.Closed += this.Window1_Closed;
            // Runs after InitializeComponent because it fills the named controls.
            read_config_file();
            this.Loaded += Window1_Loaded;
        }
        public Window1(MainWindow mainWindow)
        {
            _mainWindow = mainWindow;
        }

        private void Window1_Loaded(object? sender, EventArgs e)
        {
        }

        private void Window1_Closed(object? sender, EventArgs e)
        {
            save_config_file();
        }
        private void save_config_file()
        {
            // Both load and save require the config file next to the executable; otherwise only a
            // message is shown and nothing is read or written.
            if (File.Exists(Path.Combine(AppContext.BaseDirectory, "プレイリスト作成ソフト.dll.config")))
            {
                try
                {
                    System.Configuration.Configuration configuration = System.Configuration.ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                    System.Configuration.AppSettingsSection appSettings = configuration.AppSettings;


                    // The checkbox is stored as "1" or "0" through bool_to_text; IsChecked.Value
                    // requires the box not to be in the indeterminate state.
                    appSettings.Settings["サブフォルダを取得する"].Value = bool_to_text.to_st(check_sub_folder.IsChecked.Value);
                    appSettings.Settings["リストファイルの拡張子"].Value = textbox_ex.Text;
                    appSettings.Settings["対象ファイル拡張子"].Value = media_ex.Text;

                    // Save writes only the changed settings; RefreshSection drops the cached
                    // appSettings so later ConfigurationManager.AppSettings reads, including those
                    // in config_class, see the new values.
                    configuration.Save(ConfigurationSaveMode.Modified);
                    System.Configuration.ConfigurationManager.RefreshSection("appSettings");
                }
                catch (Exception e)
                {
                    MessageBox.Show("config書き込みでエラー：" + e.Message);
                }
            }
            else
            {
                MessageBox.Show("dll.configが無いです。");
            }
        }

        private void read_config_file()
        {
            if (File.Exists(Path.Combine(AppContext.BaseDirectory, "プレイリスト作成ソフト.dll.config")))
            {
                try
                {
                    var settings = ConfigurationManager.AppSettings;
                    String[] values = null;
                    
                    values = settings.GetValues("対象ファイル拡張子");
                    // GetValues returns null for a missing key, so the indexer throws and the
                    // catch shows the message; the remaining keys are then left unread.
                    media_ex.Text = values[0].ToString();

                    values = settings.GetValues("サブフォルダを取得する");
                    check_sub_folder.IsChecked = bool_to_text.to_bool(values[0].ToString());

                    values = settings.GetValues("リストファイルの拡張子");
                    textbox_ex.Text = values[0].ToString();
                }
                catch (Exception e)
                {
                    MessageBox.Show("config書き込みでエラー：" + e.Message);
                }

            }
            else
            {
                MessageBox.Show("dll.configが無いです。");
            }
        }

        /// <summary>
        /// textboxにファイルがドロップされた処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_Drop(object sender, DragEventArgs e)
        {
            // Replaces the box content with the dropped data read as a string.
            var textBox = e.Source as TextBox;
            //ドロップされた文字列を設定
            textBox.Text = e.Data.GetData(typeof(string)) as string;
        }

        /// <summary>
        /// ドラッグ中のデータを判定する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Grid_PreviewDragOver(object sender, DragEventArgs e)
        {
            //ドラッグ中のデータが、ファイル(FileDrop型のデータ)である場合
            if (e.Data.GetDataPresent(DataFormats.FileDrop, true) == true)
            {
                //コピーを許可する
                e.Effects = DragDropEffects.Copy;
            }
            else
            {
                //ドラッグ中のファイルをドロップできないようにする
                e.Effects = DragDropEffects.None;
            }
            //イベント終了
            e.Handled = true;
        }

    }

}
