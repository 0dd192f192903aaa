/*
 * Takes files or folders dropped on the window and hands them to main_class on a thread-pool task,
 * or queues them while a run is in progress; the running task drains that queue when it finishes
 * its own batch. The shared State instance carries the queue and two flags: lock_flag true means a
 * new run may start, and stop_flag asks the running task to stop. Buttons open the settings
 * window, request a stop, clear the log or show the version.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace playlist_creator
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Shared with every main_class created here, so flags and queue set on the UI thread are
        /// seen by the background task.
        /// </summary>
        private State _state = new State();

        public MainWindow()
        {
            InitializeComponent();
            this.Loaded += MainWindow_Loaded;
        }
        private void MainWindow_Loaded(object? sender, EventArgs e)
        {
            // Starting value: true lets the first drop start a run, and the queue must exist
            // before any drop tries to enqueue.
            _state.lock_flag = true;
            _state.queue = new ConcurrentQueue<string[]>();
        }
        //textbox書き込み｜１＝クリア、２＝追記
        public void textbox_add(string mes_val,int mes_sel)
        {
            Console.WriteLine(mes_val);
            // Mode 1 clears the log and ignores the text, mode 2 appends it, and any other mode
            // only writes to the console. The control is touched directly, so background callers
            // go through Dispatcher.Invoke.
            if (mes_sel == 1)
            {
                textbox_main_mes.Text = "";
            }
            if (mes_sel == 2)
            {
                textbox_main_mes.AppendText(mes_val + Environment.NewLine);
                textbox_main_mes.ScrollToEnd();//一番新しいのが見えるように
            }
        }

        //ドラッグ中に参照する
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

        private void Grid_Drop(object sender, DragEventArgs e)
        {
            string[] path_list = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            string? path = path_list[0];

            if (!string.IsNullOrEmpty(path))
            {
                if (!System.IO.Directory.Exists(path) || !System.IO.File.Exists(path))
                {
                    if (_state.lock_flag == true)
                    { 
                        //メインの処理
                        Task.Run(() =>
                        { 
                            main_class main = new main_class(this, _state);
                            main.start_main(path_list);
                        });
                    }
                    else
                    {
                        textbox_add("スレッドが既に開始してるので開始できません。終了してから開始してください。", 2);
                        // The queued batch is run by the active start_main after its current
                        // batch.
                        _state.queue.Enqueue(path_list);
                        textbox_add(path + "をキューに追加します。", 2);
                    }
                }
            }
        }
        private void Button_setting(object sender, RoutedEventArgs e)
        {
            Window1 window1 = new Window1();// インスタンス化(new)
            window1.Show();
        }

        private void Button_stop(object sender, RoutedEventArgs e)
        {
            _state.stop_flag = true;
            _state.lock_flag = true;//ロックを外す
        }

        private void Button_clear(object sender, RoutedEventArgs e)
        {
            textbox_main_mes.Text = "";
        }

        private void Button_ver(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("プレイリスト作成ソフトver1.0.1");


        }

        private void Button_open_setting(object sender, RoutedEventArgs e)
        {
            Window1 window1 = new Window1();// インスタンス化(new)
            window1.Show();
        }
    }
}
