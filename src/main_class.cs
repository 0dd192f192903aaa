/*
 * Builds one playlist per folder from dropped files and folders, then keeps processing queued
 * drops from the shared State until the queue is empty or a stop is requested. start_main clears
 * the lock flag for the whole run, calls main_loop for each batch, reports the elapsed time, and
 * then sets the lock flag back. main_loop gathers candidate files, keeps those whose names match
 * the configured regex, groups them by folder and writes the sorted names to a playlist inside
 * each folder. Log output goes through the dispatcher because this code runs off the UI thread.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace playlist_creator
{
    public class main_class
    {
        private State _state;
        MainWindow _mainWindow;
        public main_class(MainWindow mainWindow, State state)
        {
            _mainWindow = mainWindow;
            _state = state;
        }
        //ドロップされたパスの処理を開始する
        public void start_main (string[] droppedPaths)
        {
            // lock_flag false makes further drops queue instead of starting a second run;
            // stop_flag is reset so a stop from an earlier run does not end this one.
            _state.lock_flag = false;
            _state.stop_flag = false;

            //処理開始時間
            System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
            stopWatch.Start();
            main_loop(droppedPaths);

            if (_state.queue != null)
            {
                Console.WriteLine(_state.queue.Count);
                if (_state.queue.Count > 0) {
                    _mainWindow.Dispatcher.Invoke(() => _mainWindow.textbox_add("キューに入れた処理を開始します。処理数：" + _state.queue.Count.ToString(), 2));

                    // Items enqueued while this loop runs are also picked up, because TryDequeue
                    // is checked on each pass.
                    while (_state.queue.TryDequeue(out var item))
                    {
                        //状態監視。中止メッセージが来たらbreak
                        if (_state.stop_flag == true)
                        {
                            break;
                        }

                        main_loop(item);                        
                    }
                }
            }



            TimeSpan ts = stopWatch.Elapsed;

            string time_st = "";
            string ts_h="";
            string ts_m = "";
            string ts_s = "";
            try
            {
                // Hours and minutes appear only when non-zero: 3725 seconds gives "1時間2分5秒", and
                // 65 seconds gives "1分5秒".
                if (ts.Hours >= 1)
                {
                    ts_h = ts.Hours.ToString() + "時間";
                }
                if (ts.Minutes >= 1)
                {
                    ts_m = ts.Minutes.ToString() + "分";
                }
                ts_s = ts.Seconds.ToString() + "秒";
            }
            catch (Exception ex1)
            {
                _mainWindow.Dispatcher.Invoke(() => _mainWindow.textbox_add(ex1.Message + ex1.StackTrace, 2));
            }

            time_st = ts_h + ts_m + ts_s;

            // A run under one second sums to 0, so only the finish message is logged.
            int check_int = ts.Hours + ts.Minutes + ts.Seconds;


            _mainWindow.Dispatcher.Invoke(() => _mainWindow.textbox_add("終わりました。", 2));
            //0秒でなければ処理時間を追加（1秒未満は0になる）
            if (check_int > 0)
            {
                _mainWindow.Dispatcher.Invoke(() => _mainWindow.textbox_add("処理時間:" + time_st, 2));
            }

            _state.lock_flag = true;

        }
        /// <summary>
        /// Reads the leading digits of the file name: "03 Intro.mp3" gives 3. A name without them
        /// gives long.MaxValue, so it sorts after numbered names.
        /// </summary>
        private static long GetFileNumber(string path)
        {
            //ファイル名のみ
            var fileName = Path.GetFileNameWithoutExtension(path);

            //文字列から数字取得
            Match match = Regex.Match(fileName, @"^\d+");

            if (match.Success == true && long.TryParse(match.Value, out long number))
            {
                return number;
            }

            return long.MaxValue;
        }
        private void main_loop(string[] droppedPaths)
        {
            // Settings are reread for every batch, so changes saved in the settings window apply
            // to the next batch; empty or missing values fall back to the built-in pattern and
            // extension.
            string mediaExPattern = config_class.config_text_read("対象ファイル拡張子");
            if (string.IsNullOrEmpty(mediaExPattern))
                mediaExPattern = @"\.(mp3|flac|ape|ogg|wma)$";

            string playlistExtension = config_class.config_text_read("リストファイルの拡張子");
            if (string.IsNullOrEmpty(playlistExtension))
                playlistExtension = ".m3u8";


            

            // ドロップされたフォルダ＋その子フォルダから、対象ファイルだけ抽出
            var musicFiles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            try
            {
                foreach (var path in droppedPaths)
                {
                    // 中止フラグ
                    if (_state.stop_flag == true)
                        return;

                    if (Directory.Exists(path))
                    {
                        // サブフォルダ（子フォルダ）含めて再帰的に取得
                        if (config_class.config_bool_read("サブフォルダを取得する"))
                        {
                            // The subfolder setting is read for each dropped folder: "1" searches
                            // all levels, anything else only the top level. Every file is
                            // collected here; filtering happens later.
                            foreach (var file in Directory.EnumerateFiles(path, "*", SearchOption.AllDirectories))
                            {
                                musicFiles.Add(file); // HashSetで重複排除
                            }
                        }
                        else
                        {
                            // 直下のファイルのみ取得
                            foreach (var file in Directory.EnumerateFiles(path, "*", SearchOption.TopDirectoryOnly))
                            {
                                musicFiles.Add(file); // HashSetで重複排除
                            }
                        }
                    }
                    else if (File.Exists(path))
                    {
                        // ドラッグ＆ドロップしてきた直接ファイルもそのまま対象に
                        musicFiles.Add(path);
                    }
                }
                // 中止フラグ
                if (_state.stop_flag == true)
                    return;
                // mediaExPattern に合うものだけ残す
                var regex = new Regex(mediaExPattern, RegexOptions.IgnoreCase);
                // The regex is matched against the file name only, ignoring case, so folder names
                // cannot make a file match; with the default pattern "Song.MP3" matches and
                // "cover.jpg" does not.
                var audioFiles = musicFiles
                    .Where(x => regex.IsMatch(Path.GetFileName(x)))
                    .ToList();

                // 親フォルダごとにグループ化 → それぞれにプレイリストを作る
                var foldersWithFiles = audioFiles.GroupBy(x => Path.GetDirectoryName(x));

                foreach (var group in foldersWithFiles)
                {
                    // 中止フラグ
                    if (_state.stop_flag == true)
                        return;
                    var folderPath = group.Key;

                    // Files with a non-zero track tag come first, ordered by track; the rest sort
                    // by leading number, then by name. For example, untagged "10 b.mp3" and "2
                    // a.mp3" give 10 and 2, so "2 a.mp3" is listed first, unlike a plain text
                    // sort.
                    var orderedFiles = group
                        .OrderBy(x => HasTrack(x) ? 0 : 1)
                        .ThenBy(x => GetTrack(x))
                        .ThenBy(x => GetFileNumber(x))
                        .ThenBy(x => Path.GetFileName(x), StringComparer.CurrentCultureIgnoreCase)
                        .ToList();

                    // プレイリスト出力先（ディレクトリ名 + 拡張子）
                    var playlistPath = Path.Combine(folderPath, Path.GetFileName(folderPath) + playlistExtension);

                    // For folder C:\Music\Album with extension .m3u8 the playlist is
                    // C:\Music\Album\Album.m3u8, in the same folder as the files whose bare names
                    // are written below.
                    _mainWindow.Dispatcher.Invoke(() => _mainWindow.textbox_add(playlistPath + "を書き出します。", 2));

                    // 同名のプレイリストがあれば上書きでOK！
                    // プレイリストに書くのはファイル名だけ
                    File.WriteAllLines(playlistPath, orderedFiles.Select(Path.GetFileName), new UTF8Encoding(false));
                }
            }
            catch (Exception ex)
            {
                // Any failure ends the whole batch, so folders after the failing one get no
                // playlist; the run then continues with queued batches.
                _mainWindow.Dispatcher.Invoke(() => _mainWindow.textbox_add(ex.Message + ex.StackTrace, 2));
            }
        }



        // TagLibでトラック番号を取得する
        private static uint GetTrack(string path)
        {
            try
            {
                // The file is opened through TagLib and disposed at once; a file TagLib cannot
                // read, or a zero track, gives uint.MaxValue so it sorts after tagged files.
                using var f = TagLib.File.Create(path);
                var n = f.Tag.Track;
                if (n > 0) return n;
            }
            catch { }
            return uint.MaxValue;
        }

        private static bool HasTrack(string path)
        {
            try
            {
                using var f = TagLib.File.Create(path);
                return f.Tag.Track != 0;
            }
            catch
            {
                return false;
            }
        }
    }
}
