/*
 * Shows the images of a chosen folder as a list of MyParts rows and lets the user reorder, rename,
 * check, recycle and export them. Three loaders fill the collection bound to the page: a whole
 * folder, or a folder narrowed by a start date and a day count. Each row has a check state kept in
 * MPCkb, a pink or aqua brush that mirrors it, and an MPOrder number that handlers use to find the
 * row again. Export reads only the checked rows, in list order, and writes them as copied or
 * JPEG-converted files, a PDF, or linked HTML pages. Almost every UI step is followed by DoEvents,
 * which pumps the dispatcher so the list redraws part-way through long loops.
 */
using ImageMagick;
using Microsoft.VisualBasic.FileIO;
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Navigation;
using System.Windows.Threading;
using TestOfSOLTETIAPictureBox.Models;
using TestOfSOLTETIAPictureBox.ViewModels;
using CommonFileDialogResult = Microsoft.WindowsAPICodePack.Dialogs.CommonFileDialogResult;
using 写真情報 = TestOfSOLTETIAPictureBox.Models.写真情報;

namespace TestOfSOLTETIAPictureBox.Views
{
    /// <summary>
    /// 画像一覧.xaml の相互作用ロジック
    /// </summary>
    public partial class 画像一覧 : Page
    {
        /// <summary>
        /// Set while the list is rebuilt or redrawn so that Ckb選択_Checked and Ckb選択_Unchecked
        /// return at once instead of reacting to checkbox changes caused by rebinding; DoEvents
        /// also sets it for the length of its pump and then clears it.
        /// </summary>
        private bool flgEscape = false;
        private readonly string AppName = "Covert HEIC";
        /// <summary>
        /// Number of checked images placed on the HTML index before a forced page break is
        /// inserted.
        /// </summary>
        private readonly int ページ当たりの画像の個数 = 5;
        private readonly string appName = "Convert HEIC";
        /// <summary>
        /// Bound to the page as its DataContext; its order is the display order and the export
        /// order.
        /// </summary>
        private readonly ObservableCollection<MyParts> list = new ObservableCollection<MyParts>();
        /// <summary>
        /// One entry is added per loaded image, and Btn削除_Click indexes it by MPOrder to mark the
        /// image deleted.
        /// </summary>
        private readonly ObservableCollection<削除情報> listDelete = new ObservableCollection<削除情報>();
        /// <summary>
        /// Output folder for file export and JPEG conversion; 変換する reads this field directly, so it
        /// must hold the target folder before that method runs.
        /// </summary>
        private string 保存先 = "";
        /// <summary>
        /// True only after 出力先指定 returned a non-empty folder; otherwise file export asks for a
        /// folder each time.
        /// </summary>
        private bool 出力先を指定した = false;

        public 画像一覧()
        {
            InitializeComponent();
            // XAML bindings resolve against the collection itself, so adding, removing or
            // reinserting items updates the ListView.
            DataContext = list;
            // The Desktop default is replaced before any export, because Btnファイル出力_Click assigns
            // 保存先 from its chosen path before converting.
            保存先 = System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + @"\変換先";
        }

        /// <summary>
        /// Public entry point for opening a folder from outside the page; an empty path does
        /// nothing, and the page must be hosted directly in a NavigationWindow or the Parent cast
        /// throws.
        /// </summary>
        public void DisplayFolder(string apath)
        {
            string 初めに開くフォルダ = apath;
            if (初めに開くフォルダ == "") return;
            // Pumps pending UI work first so the window is ready before its title changes and
            // loading starts.
            DoEvents();
            NavigationWindow nw = (NavigationWindow)this.Parent;
            nw.Title = appName + " (" + 初めに開くフォルダ + ")";
            選択フォルダの表示(初めに開くフォルダ);
        }

        private void UMP_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The row's Tag carries its MPOrder, not its index, because deletions and moves make
            // the two differ.
            int order = int.Parse(((IxvaTix.IxvaTix)sender).Tag.ToString());
            int cnt = 0;
            // Linear search for the row whose MPOrder matches; if none matches, cnt ends at
            // list.Count and the next indexer throws ArgumentOutOfRangeException.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].MPOrder == order) break;
                cnt++;
            }
            // The edit page reads the index and the full path from application properties rather
            // than from parameters.
            Application.Current.Properties["ターゲット番号"] = cnt;
            var strファイルの完全パス = list[cnt].MPAPath;
            Application.Current.Properties["strファイルの完全パス"] = strファイルの完全パス;
            string strExt = Path.GetExtension(strファイルの完全パス).ToLower();
            // GIFs are opened with the shell's default program instead of the edit page.
            if (strExt == ".gif")
            {
                Process.Start(strファイルの完全パス);
                return;
            }
            // The edit page is one shared instance kept in application properties; 最初の手続き must run
            // before navigation so it loads the image just stored.
            写真編集ページ newPage = (写真編集ページ)Application.Current.Properties["写真編集"];
            newPage.最初の手続き();
            NavigationService.Navigate(newPage);
        }


        private void Btn名前変更_Click(object sender, RoutedEventArgs e)
        {
            // Same MPOrder-to-index lookup as the double-click handler; for example, after
            // deleting MPOrder 1 from rows 0, 1, 2, Tag 2 is found at index 1.
            int order = int.Parse(((Button)sender).Tag.ToString());
            int cnt = 0;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].MPOrder == order) break;
                cnt++;
            }
            MyParts target = list[cnt];
            string archiveName = Path.GetFileNameWithoutExtension(target.MPSPath);
            // InputBox returns an empty string both for a blank entry and for Cancel, so
            // cancelling also lands in the warning below.
            string newFileName = Microsoft.VisualBasic.Interaction.InputBox("Enter the new filename without the extension.",
                AppName, archiveName);
            if (newFileName == "")
            {
                MessageBox.Show("Empty characters are invalid.", AppName,
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            string dir = Path.GetDirectoryName(target.MPAPath);
            // The extension is re-attached in lower case, so renaming IMG_1.HEIC to "trip" gives
            // trip.heic.
            newFileName = newFileName + Path.GetExtension(target.MPAPath).ToLower();
            // RenameFile takes a bare name, not a path; a name containing path parts raises
            // ArgumentException, which 名前変更 turns into false.
            bool flg = 名前変更(target.MPAPath, newFileName);
            if (flg == false)
            {
                DoEvents();
                // Redrawing the unchanged row restores what the user saw before the failed
                // attempt.
                アイテムの再描画(cnt);
                MessageBox.Show("Name cannot be changed.", appName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                flgEscape = true;               // Checkedイベントを抑制
                // Both the full path and the display name are updated so later exports and the
                // edit page use the new file.
                list[cnt].MPAPath = dir + "\\" + newFileName;
                list[cnt].MPSPath = Path.GetFileName(newFileName);
                DoEvents();
                flgEscape = false;
                アイテムの再描画(cnt);
            }
        }

        private void Btn左へ_Click(object sender, RoutedEventArgs e)
        {
            // The move buttons act on the ListView selection, not on a Tag, so a row must be
            // selected first.
            int currPoint = LV画像一覧.SelectedIndex;
            if (currPoint == -1)
            {
                MessageBox.Show("画像が選択されていません", appName, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            if (currPoint == 0) return;
            // Swaps the selected row's contents with the one above instead of moving collection
            // items; MPOrder travels with the image, so Tag lookups still find it.
            if ((0 < currPoint) && (currPoint < list.Count))
            {
                MyParts target = list[currPoint];
                MyParts prev = list[currPoint - 1];
                // Both rows are snapshotted before either is overwritten, so the second copy does
                // not read values already replaced.
                MyParts tempMyParts = new MyParts
                {
                    MPAPath = target.MPAPath,
                    MPCkb = target.MPCkb,
                    MPColorBrush = target.MPColorBrush,
                    MPOrder = target.MPOrder,
                    MPSPath = target.MPSPath,
                    MPProgress = target.MPProgress
                };
                MyParts temp2MyParts = new MyParts
                {
                    MPAPath = prev.MPAPath,
                    MPCkb = prev.MPCkb,
                    MPColorBrush = prev.MPColorBrush,
                    MPOrder = prev.MPOrder,
                    MPSPath = prev.MPSPath,
                    MPProgress = prev.MPProgress
                };
                target.MPAPath = temp2MyParts.MPAPath;
                target.MPCkb = temp2MyParts.MPCkb;
                target.MPColorBrush = temp2MyParts.MPColorBrush;
                target.MPOrder = temp2MyParts.MPOrder;
                target.MPSPath = temp2MyParts.MPSPath;
                target.MPProgress = temp2MyParts.MPProgress;
                DoEvents();
                prev.MPAPath = tempMyParts.MPAPath;
                prev.MPCkb = tempMyParts.MPCkb;
                prev.MPColorBrush = tempMyParts.MPColorBrush;
                prev.MPOrder = tempMyParts.MPOrder;
                prev.MPSPath = tempMyParts.MPSPath;
                prev.MPProgress = tempMyParts.MPProgress;
                DoEvents();
                // Redrawing re-creates the rows' checkboxes; the flag keeps their Checked and
                // Unchecked events from recolouring or reselecting rows mid-swap.
                flgEscape = true;
                アイテムの再描画(currPoint);
                DoEvents();
                アイテムの再描画(currPoint - 1);
                DoEvents();
                flgEscape = false;
                GC.Collect();
                // Selection follows the moved image, so repeated clicks keep moving the same
                // picture upward.
                LV画像一覧.SelectedIndex = currPoint - 1;
            }
        }

        private void Btn右へ_Click(object sender, RoutedEventArgs e)
        {
            int currPoint = LV画像一覧.SelectedIndex;
            if (currPoint == -1)
            {
                MessageBox.Show("画像が選択されていません", appName, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // The last row cannot move down; with five rows, index 4 returns here.
            if (currPoint >= list.Count - 1) return;
            { 
                MyParts target = list[currPoint];
                MyParts next = list[currPoint + 1];
                MyParts tempMyParts = new MyParts
                {
                    MPAPath = target.MPAPath,
                    MPCkb = target.MPCkb,
                    MPColorBrush = target.MPColorBrush,
                    MPOrder = target.MPOrder,
                    MPSPath = target.MPSPath,
                    MPProgress = target.MPProgress,
                };
                MyParts temp2MyParts = new MyParts
                {
                    MPAPath = next.MPAPath,
                    MPCkb = next.MPCkb,
                    MPColorBrush = next.MPColorBrush,
                    MPOrder = next.MPOrder,
                    MPSPath = next.MPSPath,
                    MPProgress = next.MPProgress,
                };
                target.MPAPath = temp2MyParts.MPAPath;
                target.MPCkb = temp2MyParts.MPCkb;
                target.MPColorBrush = temp2MyParts.MPColorBrush;
                target.MPOrder = temp2MyParts.MPOrder;
                target.MPSPath = temp2MyParts.MPSPath;
                target.MPProgress = temp2MyParts.MPProgress;
                DoEvents();
                next.MPAPath = tempMyParts.MPAPath;
                next.MPCkb = tempMyParts.MPCkb;
                next.MPColorBrush = tempMyParts.MPColorBrush;
                next.MPOrder = tempMyParts.MPOrder;
                next.MPSPath = tempMyParts.MPSPath;
                next.MPProgress = tempMyParts.MPProgress;
                DoEvents();
                flgEscape = true;
                アイテムの再描画(currPoint);
                DoEvents();
                アイテムの再描画(currPoint + 1);
                DoEvents();
                flgEscape = false;
                GC.Collect();
                // Selection follows the image to its new index so repeated clicks continue moving
                // it down.
                LV画像一覧.SelectedIndex = currPoint + 1;
            }
        }

        private void Btnフォルダを開く_Click(object sender, RoutedEventArgs e)
        {
            string 開くフォルダ = フォルダを開く();
            if (開くフォルダ == "") return;
            NavigationWindow nw = (NavigationWindow)this.Parent;
            nw.Title = appName + " (" + 開くフォルダ + ")";
            選択フォルダの表示(開くフォルダ);
        }

        private void 選択フォルダの表示(string 選択フォルダ)
        {
            // Checkbox events are suppressed for the whole reload because every new row starts
            // checked.
            flgEscape = true;
            NavigationWindow nw = (NavigationWindow)this.Parent;
            nw.Cursor = Cursors.Wait;
            DoEvents();
            list.Clear();
            DoEvents();
            // The modal message lets the cursor change and the cleared list be shown before the
            // file scan blocks the UI thread.
            MessageBox.Show("Please wait a moment.", appName, MessageBoxButton.OK, MessageBoxImage.Information);
            DoEvents();
            // The scan runs on the UI thread; the window does not respond until GetTargetFiles
            // returns.
            List<写真情報> files = new 指定期間のイメージの取得().GetTargetFiles(選択フォルダ);
            if (files.Count > 0)
            {
                MessageBox.Show("I will display pictures now.", appName, MessageBoxButton.OK, MessageBoxImage.Information);
                DoEvents();
                int cnt = 0;
                foreach (var target in files)
                {
                    // Every loaded image starts checked and pink, so a fresh load exports
                    // everything; MPOrder runs 0, 1, 2 in scan order.
                    MyParts parts = new MyParts
                    {
                        MPCkb = true,
                        MPColorBrush = new SolidColorBrush(Colors.LightPink),
                        MPAPath = target.apath,
                        MPSPath = Path.GetFileName(target.apath),
                        MPOrder = cnt++,
                        MPProgress = 0
                    };
                    list.Add(parts);
                    listDelete.Add(new 削除情報 { 元の順番 = cnt, 削除した = false });
                    try
                    {
                        // The same collection instance is published to application properties so
                        // other pages see these rows.
                        Application.Current.Properties["MyParts"] = list;
                    }
                    catch
                    {
                        return;
                    }
                    // Pumping after each add shows rows as they arrive; ScrollIntoView keeps the
                    // newest row visible.
                    DoEvents();
                    LV画像一覧.ScrollIntoView(parts);
                }
            }
            else
            {
                MessageBox.Show("I have no pictures.", appName, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            if (list.Count > 0)
            {
                // After loading, the view returns to the first image.
                LV画像一覧.ScrollIntoView(list[0]);
            }
            DoEvents();
            nw.Cursor = Cursors.Arrow;
            DoEvents();
            flgEscape = false;
        }

        private void Btn期間指定_Click(object sender, RoutedEventArgs e)
        {
            NavigationWindow nw = (NavigationWindow)this.Parent;
            System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog
            {
                Description = "フォルダーを選択してください。",
            };
            // Cancelling the folder dialog ends the handler before the period dialog is shown.
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
            {
                期間指定または全部 period = new 期間指定または全部();
                if (period.ShowDialog() == true)
                {
                    flgEscape = true;
                    Application.Current.Properties["MyParts"] = list;
                    // 全検索 means no date filter: the whole folder is listed the same way as
                    // 選択フォルダの表示 does.
                    if (period.全検索)
                    {
                        nw.Cursor = Cursors.Wait;
                        DoEvents();
                        list.Clear();
                        string selPath = dlg.SelectedPath;
                        MessageBox.Show("時間がかかる処理をします。", appName, MessageBoxButton.OK, MessageBoxImage.Information);
                        DoEvents();
                        List<写真情報> files = new 指定期間のイメージの取得().GetTargetFiles(selPath);
                        if (files.Count > 0)
                        {
                            MessageBox.Show("画像を表示します。", appName, MessageBoxButton.OK, MessageBoxImage.Information);
                            DoEvents();
                            int cnt = 0;
                            foreach (var target in files)
                            {
                                MyParts parts = new MyParts
                                {
                                    MPCkb = true,
                                    MPColorBrush = new SolidColorBrush(Colors.LightPink),
                                    MPAPath = target.apath,
                                    MPSPath = Path.GetFileName(target.apath),
                                    MPOrder = cnt++,
                                    MPProgress = 0
                                };
                                list.Add(parts);
                                listDelete.Add(new 削除情報 { 元の順番 = cnt, 削除した = false });
                                DoEvents();
                                LV画像一覧.ScrollIntoView(parts);
                            }
                        }
                        else
                        {
                            MessageBox.Show("表示できる画像が存在しません", appName, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        nw.Cursor = Cursors.Arrow;
                        DoEvents();
                    }
                    else if (!period.全検索)
                    {
                        // Confirms the range, for example "2020-01-01から7日間" for a seven-day period
                        // starting that day.
                        MessageBox.Show(period.開始日.Value.Date.ToString("yyyy-MM-dd") + "から" + period.指定期間.ToString() + "日間");
                        DateTime selectedDate = (DateTime)period.開始日;
                        int numberOfDays = period.指定期間;
                        MessageBox.Show("時間がかかる処理をします。", appName, MessageBoxButton.OK, MessageBoxImage.Information);
                        nw.Cursor = Cursors.Wait;
                        DoEvents();
                        // In this branch the folder is scanned before the old rows are cleared, so
                        // the previous list stays visible while scanning.
                        List<写真情報> files = new 指定期間のイメージの取得().GetTargetFiles(dlg.SelectedPath, selectedDate, numberOfDays);
                        list.Clear();
                        if (files.Count > 0)
                        {
                            MessageBox.Show("画像を表示します。", appName, MessageBoxButton.OK, MessageBoxImage.Information);
                            DoEvents();
                            int cnt = 0;
                            foreach (var target in files)
                            {
                                MyParts parts = new MyParts
                                {
                                    MPCkb = true,
                                    MPColorBrush = new SolidColorBrush(Colors.LightPink),
                                    MPAPath = target.apath,
                                    MPSPath = Path.GetFileName(target.apath),
                                    MPOrder = cnt++,
                                    MPProgress = 0
                                };
                                list.Add(parts);
                                listDelete.Add(new 削除情報 { 元の順番 = cnt, 削除した = false });
                                DoEvents();
                                LV画像一覧.ScrollIntoView(parts);
                            }
                        }
                        else
                        {
                            MessageBox.Show("表示できる画像が存在しません", appName, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        nw.Cursor = Cursors.Arrow;
                        DoEvents();
                    }
                }
                flgEscape = false;
            }
        }

        private void Btn削除_Click(object sender, RoutedEventArgs e)
        {
            // The button's Tag is the row's MPOrder; the confirmation comes before any lookup.
            int order = int.Parse(((System.Windows.Controls.Button)sender).Tag.ToString());
            if (MessageBox.Show("May I move this image to trash folder.",
                AppName, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                int cnt = 0;
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].MPOrder == order) break;
                    cnt++;
                }
                MyParts target = list[cnt];
                DoEvents();
                GC.Collect();
                // The row is removed only after the file reaches the Recycle Bin; on failure both
                // the file and the row stay.
                if (ファイルをごみ箱に捨てる(target.MPAPath))
                {
                    NavigationWindow nw = (NavigationWindow)this.Parent;
                    nw.Cursor = Cursors.Wait;
                    DoEvents();
                    list.RemoveAt(cnt);
                    // listDelete is indexed by MPOrder, the number given at load time, not by the
                    // row's current position.
                    listDelete[order].元の順番 = order;
                    listDelete[order].削除した = true;
                    DoEvents();
                    nw.Cursor = Cursors.Arrow;
                    DoEvents();
                }
            }
        }

        private void Ckb選択_Checked(object sender, RoutedEventArgs e)
        {
            // Ignores events caused by loading, redrawing or moving rows, where flgEscape is set.
            if (flgEscape == true) return;
            // Returns while the checkbox has no Tag, because the MPOrder lookup needs it.
            if (((System.Windows.Controls.CheckBox)sender).Tag == null) return;
            int order = int.Parse(((System.Windows.Controls.CheckBox)sender).Tag.ToString());
            int cnt = 0;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].MPOrder == order) break;
                cnt++;
            }
            // Pink marks a checked row; redrawing the row makes the new brush visible, and the row
            // becomes the selection used by the move buttons.
            list[cnt].MPColorBrush = new SolidColorBrush(Colors.LightPink);
            DoEvents();
            アイテムの再描画(cnt);
            LV画像一覧.SelectedIndex = cnt;

        }

        private void Ckb選択_Unchecked(object sender, RoutedEventArgs e)
        {
            if (flgEscape == true) return;
            if (((System.Windows.Controls.CheckBox)sender).Tag == null) return;
            int order = int.Parse(((System.Windows.Controls.CheckBox)sender).Tag.ToString());
            int cnt = 0;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].MPOrder == order) break;
                cnt++;
            }
            // Aqua marks an unchecked row, the counterpart of the pink set in Ckb選択_Checked.
            list[cnt].MPColorBrush = new SolidColorBrush(Colors.Aqua);
            DoEvents();
            アイテムの再描画(cnt);
            LV画像一覧.SelectedIndex = cnt;
        }

        /// <summary>
        /// Returns the chosen folder, or an empty string on cancel, which callers treat as "do
        /// nothing".
        /// </summary>
        private string フォルダを開く()
        {
            System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
            dlg.Description = "Please select a folder.";
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                return dlg.SelectedPath;
            }
            return "";
        }

        private void Btn全選択_Click(object sender, RoutedEventArgs e)
        {
            アイテム再描画全選択();
        }
        /// <summary>
        /// Checks every row and paints it pink; each row is redrawn in turn while the cursor shows
        /// busy.
        /// </summary>
        private void アイテム再描画全選択()
        {
            NavigationWindow nw = (NavigationWindow)this.Parent;
            nw.Cursor = Cursors.Wait;
            DoEvents();
            for (int i = 0; i < list.Count; i++)
            {
                list[i].MPCkb = true;
                list[i].MPColorBrush = new SolidColorBrush(Colors.LightPink);
                DoEvents();
                // Redrawing happens inside DoEvents, where flgEscape is set, so the Checked
                // handler does not fire for each row.
                アイテムの再描画(i);
            }
            nw.Cursor = Cursors.Arrow;
            DoEvents();
        }

        private void Btn全選択解除_Click(object sender, RoutedEventArgs e)
        {
            アイテム再描画選択解除();
        }

        /// <summary>
        /// Unchecks every row and paints it aqua; the mirror of アイテム再描画全選択.
        /// </summary>
        private void アイテム再描画選択解除()
        {
            NavigationWindow nw = (NavigationWindow)this.Parent;
            nw.Cursor = Cursors.Wait;
            DoEvents();
            for (int i = 0; i < list.Count; i++)
            {
                list[i].MPCkb = false;
                list[i].MPColorBrush = new SolidColorBrush(Colors.Aqua);
                DoEvents();
                アイテムの再描画(i);
            }
            nw.Cursor = Cursors.Arrow;
            DoEvents();
        }

        /// <summary>
        /// Returns false when the file is missing, cannot be deleted or the user cancels; other
        /// exceptions propagate to the caller.
        /// </summary>
        private bool ファイルをごみ箱に捨てる(string apath)
        {
            try
            {
                // OnlyErrorDialogs suppresses progress and confirmation dialogs; the Recycle Bin
                // option keeps the file recoverable.
                FileSystem.DeleteFile(apath, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
                return true;
            }
            catch (FileNotFoundException ex)
            {
                Console.WriteLine("削除対象ファイルが存在しません：" + ex.Message);
                return false;
            }
            catch (IOException ex)
            {
                Console.WriteLine("ファイルが別のプロセスで使用されているため、プロセスはファイルにアクセスできません。：" + ex.Message);
                return false;
            }
            catch (OperationCanceledException ex)
            {
                Console.WriteLine("削除がキャンセルされました：" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Takes a list index, not an MPOrder. Removing and reinserting the same item at the same
        /// index makes the collection raise remove and add notifications, so the ListView
        /// regenerates that row and reads the current property values. An index of -1, as from an
        /// empty selection, is ignored; an out-of-range index ends in the catch block.
        /// </summary>
        public void アイテムの再描画(int order)
        {
            if (order == -1) return;
            try
            {
                MyParts target = list[order];
                list.RemoveAt(order);
                list.Insert(order, target);
                DoEvents();
            }
            catch
            {
                MessageBox.Show("!");
            }
        }

        private bool 名前変更(string apath, string newFileName)
        {
            try
            {
                // Renames the file in place within its current folder; only the name part changes.
                FileSystem.RenameFile(apath, newFileName);
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                MessageBox.Show("このファイルの名前を変える権限がありません。", appName,
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            catch (FileNotFoundException ex)
            {
                Console.WriteLine("削除対象ファイルが存在しません：" + ex.Message);
                return false;
            }
            catch (IOException ex)
            {
                Console.WriteLine("ファイルが別のプロセスで使用されているため、プロセスはファイルにアクセスできません。：" + ex.Message);
                return false;
            }
            catch (OperationCanceledException ex)
            {
                Console.WriteLine("削除がキャンセルされました：" + ex.Message);
                return false;
            }
            catch (ArgumentException ex)
            {
                Console.WriteLine("この名前は使えません：" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Pumps the dispatcher until all work queued above Background priority, such as layout,
        /// rendering and input, has run. The nested frame ends when the Background callback sets
        /// Continue to false. flgEscape is set while pumping and always cleared afterwards,
        /// whatever it was on entry.
        /// </summary>
        private void DoEvents()
        {
            flgEscape = true;
            DispatcherFrame frame = new DispatcherFrame();
            var callBack = new DispatcherOperationCallback(obj =>
            {
                ((DispatcherFrame)obj).Continue = false;
                return null;
            });
            try
            {
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, callBack, frame);
                Dispatcher.PushFrame(frame);
            }
            catch (System.Windows.Markup.XamlParseException)
            {
                Console.WriteLine("Not a JPEG file");
            }
            flgEscape = false;
        }

        /// <summary>
        /// Builds one &lt;img&gt; tag with single-quoted attributes: the full path as src, the
        /// display name plus "の写真" as alt text, and a fixed width of 240.
        /// </summary>
        private string 一要素(MyParts target)
        {
            return "<img class=" + "'MyParts'" + 
                " " + " src = " + "'" + target.MPAPath + "'" + 
                " " + " alt = " + "'" + target.MPSPath + "の写真" + "'" + 
                " width = 240" + "/>";

        }

        private void BtnPDF出力_Click(object sender, RoutedEventArgs e)
        {
            改行しないで出力();
        }

        private void 改行しないで出力()
        {
            // The file dialog is an open-file picker used to choose a save name; an empty result
            // means cancel.
            string 保存するファイル名 = Get保存するファイル名();
            if (保存するファイル名 == "")
            {
                MessageBox.Show("Please select output folder.", appName, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // A name typed without an extension gets .pdf, so "album" becomes "album.pdf"; any
            // other extension is kept.
            if (Path.GetExtension(保存するファイル名) == "") 保存するファイル名 += ".pdf";

            string filename = Path.GetFileNameWithoutExtension(保存するファイル名);
            string htmlText = "";
            int length = list.Count;
            // Only checked rows go into the page, in display order; the images are not separated,
            // so the renderer flows them side by side.
            for (int i = 0; i < length; i++)
            {
                MyParts target = list[i];
                if (target.MPCkb == false) continue;
                htmlText += 一要素(target);
            }
            string HTMLText = "<HTML><HEAD><TITLE>" + filename + "</TITLE></HEAD><BODY>" + htmlText + "</BODY></HTML>";
            Cursor = Cursors.Wait;
            DoEvents();
            // Rendering runs on the UI thread; the page cursor signals the wait and is reset
            // before the PDF is opened.
            PDFファイルの書き込み(HTMLText, 保存するファイル名);
            Cursor = Cursors.Arrow;
            DoEvents();
            // Opens the new PDF with the shell's default viewer.
            Process.Start(保存するファイル名);
        }


        private void PDFファイルの書き込み(string HTMLText, string apath)
        {
            // HtmlRenderer lays the HTML out onto A4 pages through PdfSharp; the img src values
            // are local file paths.
            PdfSharp.Pdf.PdfDocument pdf = TheArtOfDev.HtmlRenderer.PdfSharp.PdfGenerator.GeneratePdf(HTMLText, PdfSharp.PageSize.A4);
            pdf.Save(apath);
        }

        private void HTMLファイルの書き込み(string HTMLText, string apath)
        {
            System.IO.File.WriteAllText(apath, HTMLText);
        }

        private void BtnToHTML_Click(object sender, RoutedEventArgs e)
        {
            ObservableCollection<MyParts> outList = new ObservableCollection<MyParts>();
            string 保存するフォルダ名 = Get保存するフォルダ名();
            if (保存するフォルダ名 == "")
            {
                MessageBox.Show("Please select output folder.", appName, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            string メタタグ = 保存するフォルダ名;
            string パス = 保存するフォルダ名;
            // CreateDirectory does nothing if the folder already exists.
            System.IO.Directory.CreateDirectory(パス);
            string Style = "<style>" +
                         "h1{font-size : 15pt}" +
                         ".index{" +
                         "color : #ff0000;" +
                         "fontsize : 20pt;}" +
                         ".kaigyo{" +
                         "page-break-before : always;}" +
                         "</style>";
            // An empty heading with page-break-before forces a new printed page after each group
            // of images.
            string 改ページ = "<h1 class='kaigyo'></h1>";

            string html = "";
            int j = 0;
            int length = list.Count;
            // Builds the index of checked images, each wrapped in a link to its own page, named
            // after the display name plus .html.
            for (int i = 0; i < length; i++)
            {
                MyParts target = list[i];
                if (target.MPCkb == true)
                {
                    outList.Add(target);
                    html += "<a href=" + "'" + target.MPSPath + ".html'>" + 一要素(target) + "</a>";
                    j += 1;
                }
                // j counts checked images only; with 12 checked images, breaks follow the 5th and
                // the 10th. Unchecked rows leave j unchanged, so a break is added only once per
                // group.
                if (j == ページ当たりの画像の個数)
                {
                    j = 0;
                    html = html + 改ページ;
                }
            }
            string HTMLText = "<HTML><HEAD><TITLE>" + メタタグ + "</TITLE></HEAD><BODY>" + Style + html + "</BODY></HTML>";
            // Encoding.Default writes with the system's ANSI code page, and the pages declare no
            // charset.
            System.IO.File.WriteAllText(パス + "\\index.html", HTMLText, Encoding.Default);

            // Second pass: one page per checked image, with links to the next image, the index and
            // the previous image, followed by the picture at height 600.
            length = outList.Count;
            for (int i = 0; i < length; i++)
            {
                MyParts target = outList[i];
                html = "<img src=" + "'" + target.MPAPath + "'" + " " + "Height = " + "600" + " " + ">";
                HTMLText = "<HEAD><TITLE>" + メタタグ + "</TITLE></HEAD><BODY>" + Style +
                    後へHTML(outList, i) + "  " +
                    ホームへHTML(パス + @"\index.html") + "  " +
                    前へHTML(outList, i) + "  : " + target.MPSPath + "<BR/>" + html + "</BODY></HTML>";
                // Each page is named after the file's display name plus .html, so IMG_1.HEIC
                // becomes IMG_1.HEIC.html, the name the index links use.
                System.IO.File.WriteAllText(パス + "\\" + target.MPSPath + ".html", HTMLText, Encoding.Default);
            }
            // Opens the output folder in Explorer and the index in the default browser.
            Process.Start(パス);
            Process.Start(パス + @"\index.html");
        }

        private string ホームへHTML(string apath)
        {
            // The home link uses the absolute path of index.html, while the neighbour links are
            // relative names in the same folder.
            return "<a href=" + "'" + apath + "'" + ">HOMEへ</a>";
        }

        /// <summary>
        /// The list parameter hides the page's list field; callers pass the checked subset. The
        /// first page gets no link.
        /// </summary>
        private string 前へHTML(ObservableCollection<MyParts> list, int cnt)
        {
            if (cnt <= 0) return "";
            return "<a href=" + "'" + list[cnt - 1].MPSPath + ".html" + "'" + ">前へ</a>";
        }

        /// <summary>
        /// Links to the next checked image; the last page gets no link.
        /// </summary>
        private string 後へHTML(ObservableCollection<MyParts> list, int cnt)
        {
            if (cnt >= list.Count - 1) return "";
            return "<a href=" + "'" + list[cnt + 1].MPSPath + ".html" + "'" + ">後へ</a>";
        }

        private string Get保存するファイル名()
        {
            // File picker used as a save-name chooser; the caller adds .pdf when no extension is
            // given.
            CommonOpenFileDialog dlg = new CommonOpenFileDialog
            {
                Title = "フォルダ選択（Cドライブ直下は無理、拡張子は.htmlで）",
                IsFolderPicker = false,
                InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
                DefaultDirectory = "C:\\",
            };
            if (dlg.ShowDialog() != CommonFileDialogResult.Ok) return "";
            return (dlg.FileName);
        }

        private string Get保存するフォルダ名()
        {
            System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
            dlg.Description = "Please select a folder.";
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                return dlg.SelectedPath;
            }
            return "";
        }

        private string デスクトップフォルダを開く()
        {
            // Folder picker starting at the Desktop; returns an empty string on cancel, which the
            // caller uses to clear 出力先を指定した.
            CommonOpenFileDialog dlg = new CommonOpenFileDialog
            {
                Title = "フォルダ選択",
                IsFolderPicker = true,   // フォルダ選択形式かファイル選択形式か
                InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
                DefaultDirectory = "C:\\",
            };
            if (dlg.ShowDialog() != CommonFileDialogResult.Ok) return "";
            return (dlg.FileName);
        }

        /// <summary>
        /// Converts one row to JPEG in 保存先, keeping the base name: IMG_1.HEIC becomes IMG_1.jpg. An
        /// existing file of that name is left untouched, but its times are still set below.
        /// </summary>
        private void 変換する(int cnt)
        {
            MyParts target = list[cnt];

            MagickImage image = new MagickImage(target.MPAPath);

            string outFile = Path.GetFileNameWithoutExtension(target.MPSPath) + ".jpg";
            string saveFile = 保存先 + @"\" + outFile;
            try
            {
                if (System.IO.File.Exists(saveFile) == false)
                {
                    image.Write(saveFile, MagickFormat.Jpeg);
                }
            }
            finally
            {
                // The Magick image is disposed whether or not the write succeeds.
                image.Dispose();
            }

            // The source file's creation, write and access times are read and passed, with the
            // output path, to 撮影日時の変更.変更.
            DateTime 作成日時 = System.IO.File.GetCreationTime(list[cnt].MPAPath);
            DateTime 更新日時 = System.IO.File.GetLastWriteTime(list[cnt].MPAPath);
            DateTime アクセス日時 = System.IO.File.GetLastAccessTime(list[cnt].MPAPath);
            new 撮影日時の変更().変更(saveFile, 作成日時, 更新日時, アクセス日時);
        }

        private void Btn出力先指定_Click(object sender, RoutedEventArgs e)
        {
            // Cancelling stores an empty folder and clears the flag, so the next export asks for a
            // folder again.
            保存先 = デスクトップフォルダを開く();
            出力先を指定した = 保存先 != "";
            ((Button)sender).Background = Brushes.GreenYellow;
            ((Button)sender).ToolTip = 保存先;
        }

        /// <summary>
        /// Copies or converts every checked image into the chosen folder. HEIC, BMP and PSD go
        /// through Magick.NET as JPEG; others are copied as-is. An existing file of the same name
        /// is kept. The folder chosen with 出力先指定 is used; without one, a folder is asked for.
        /// </summary>
        private void Btnファイル出力_Click(object sender, RoutedEventArgs e)
        {
            string newPath = 出力先を指定した ? 保存先 : Get保存するフォルダ名();
            if (newPath == "")
            {
                MessageBox.Show("Please select output folder.", appName, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // Must be assigned before the loop, because 変換する writes to 保存先 rather than taking the
            // folder as a parameter.
            保存先 = newPath;
            NavigationWindow nw = (NavigationWindow)this.Parent;
            nw.Cursor = Cursors.Wait;
            DoEvents();
            System.IO.Directory.CreateDirectory(保存先);
            for (int i = 0; i < list.Count; i++)
            {
                // Lower-casing the extension makes .HEIC and .heic choose the same branch.
                string strExt = Path.GetExtension(list[i].MPAPath).ToLower();
                if (list[i].MPCkb == true)
                {
                    if (strExt == ".heic" || strExt == ".bmp" || strExt == ".psd")
                    {
                        変換する(i);
                    }
                    else
                    {
                        string filename = Path.GetFileName(list[i].MPSPath);
                        DateTime 作成日時 = System.IO.File.GetCreationTime(list[i].MPAPath);
                        DateTime 更新日時 = System.IO.File.GetLastWriteTime(list[i].MPAPath);
                        DateTime アクセス日時 = System.IO.File.GetLastAccessTime(list[i].MPAPath);

                        // Existing files are kept; the timestamp copy below runs either way.
                        if (System.IO.File.Exists(保存先 + @"\" + filename) == false)
                            System.IO.File.Copy(list[i].MPAPath, 保存先 + @"\" + list[i].MPSPath);
                        new 撮影日時の変更().変更(保存先 + @"\" + filename, 作成日時, 更新日時, アクセス日時);
                    }
                    // Marks the row finished and redraws it so its progress shows at once, then
                    // scrolls so the current row stays visible.
                    list[i].MPProgress = 100;
                    アイテムの再描画(i);
                    DoEvents();
                    LV画像一覧.ScrollIntoView(list[i]);
                    DoEvents();
                }
            }
            nw.Cursor = Cursors.Arrow;
            DoEvents();
            MessageBox.Show("Completed!", appName, MessageBoxButton.OK, MessageBoxImage.Information);
            // Opens the output folder once every checked row has been handled.
            Process.Start(保存先);
        }

        private void BtnSC_Click(object sender, RoutedEventArgs e)
        {
            NavigationWindow navWindow = (NavigationWindow)this.Parent;
            // Each click creates a new PageAlbum rather than reusing one.
            navWindow.Navigate(new PageAlbum());
        }

        private void BtnHELP_Click(object sender, RoutedEventArgs e)
        {
            // Opens the help page in the default browser through the shell.
            Process.Start("https://help.example/");
        }
    }
}
