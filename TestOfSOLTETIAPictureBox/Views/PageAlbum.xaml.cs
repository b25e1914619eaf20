/*
 * Album list page: it loads stored AlbumItem records into an observable collection bound to
 * lsvAlbum, and shows the selected record in the detail fields. Add, edit, remove, move and the
 * show-all checkbox each change the collection and then write the whole collection back with
 * WriteData. Opening an album reuses the image list page instance that MainWindow stored in the
 * application properties and shows the album's parent folder there. 選択行 mirrors the list
 * selection, and every handler that acts on a row stops when it is -1.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using TestOfSOLTETIAPictureBox.Models;

namespace TestOfSOLTETIAPictureBox.Views
{
  /// <summary>
  /// PageAlbum.xaml の相互作用ロジック
  /// </summary>
  public partial class PageAlbum : Page
  {
    public PageAlbum()
    {
      InitializeComponent();
      lsvAlbum.DataContext = g_AlbumItems;

      foreach (AlbumItem item in new AlbumItem().ReadData())
      {
        g_AlbumItems.Add(item);
      }
      if (g_AlbumItems.Count > 0)
      {
        // Selects the last album, which raises SelectionChanged and fills the detail fields.
        lsvAlbum.SelectedIndex = g_AlbumItems.Count - 1;
      }
    }

    //　内部変数
    readonly ObservableCollection<AlbumItem> g_AlbumItems = new ObservableCollection<AlbumItem>(); //画面表示用
    /// <summary>
    /// Set while Up/Down change the selection, because refilling the fields sets Ckb全表示.IsChecked,
    /// which raises the Checked/Unchecked handlers; those handlers would otherwise write data in
    /// the middle of the swap.
    /// </summary>
    bool 移動中 = false;

    #region アルバム おおもと
    int 選択行 = -1;
    private void LsvAlbum_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      選択行 = lsvAlbum.SelectedIndex;
      if (選択行 == -1) { return; }
      一覧に反映させる();
    }
    //各アイテムをダブルクリック
    private void LsvAlbum_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      // The page instance comes from the application properties, so the image list keeps its state
      // between visits.
      NavigationWindow naviWin = (NavigationWindow)this.Parent;
      object page画像一覧 = Application.Current.Properties["画像一覧"];
      AlbumItem selItem = (AlbumItem)lsvAlbum.SelectedItem;
      if (selItem == null) { return; }
      naviWin.NavigationService.Navigate(page画像一覧);//初期状態は、pageImageList
      ((画像一覧)page画像一覧).DisplayFolder(selItem.親フォルダ名);
    }

    private void Ckb全表示_Checked(object sender, RoutedEventArgs e)
    {
      //動作中はスキップ
      if (移動中) { return; }
      if (選択行 == -1) { return; }
      g_AlbumItems[選択行].全表示 = true;
      new AlbumItem().WriteData(g_AlbumItems);

    }

    private void Ckb全表示_Unchecked(object sender, RoutedEventArgs e)
    {
      //動作中はスキップ
      if (移動中) { return; }
      if (選択行 == -1) { return; }
      g_AlbumItems[選択行].全表示 = false;
      new AlbumItem().WriteData(g_AlbumItems);
    }
    #endregion
    #region データグリッドのキー操作で反応
    private void LsvAlbum_KeyDown(object sender, KeyEventArgs e)
    {
      if (選択行 == -1) { return; }
      if (e.Key == Key.Return)
      {
        // Both arguments are null; the double-click handler uses neither of them.
        LsvAlbum_MouseDoubleClick(null, null);
      }
    }
    #endregion
    #region アルバム編集 msg
    private void BtnAdd_Click(object sender, RoutedEventArgs e)
    {
      WinAlbumGuide guide = new WinAlbumGuide();
      guide.ShowDialog();
      if (guide.DlgResult)
      {
        g_AlbumItems.Add(new AlbumItem { アルバム名 = guide.Txbアルバム名.Text, 親フォルダ名 = guide.Txb親フォルダ.Text });
        new AlbumItem().WriteData(g_AlbumItems);
        // Selecting the new last row refills the fields; DoEvents then lets the list process that
        // change before the handler returns.
        lsvAlbum.SelectedIndex = g_AlbumItems.Count - 1;
        DoEvents();
      }
    }
    /// <summary>
    /// Pushes a nested dispatcher frame and queues a Background-priority callback that ends it, so
    /// pending higher-priority work such as layout and rendering runs first.
    /// </summary>
    private void DoEvents()
    {
      var frame = new System.Windows.Threading.DispatcherFrame();

      try
      {
        System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(
                      System.Windows.Threading.DispatcherPriority.Background,
                      new System.Windows.Threading.DispatcherOperationCallback(obj =>
                      {
                        ((System.Windows.Threading.DispatcherFrame)obj).Continue = false;
                        return null;
                      }), frame);

        System.Windows.Threading.Dispatcher.PushFrame(frame);
      }
      catch { }
    }



    AlbumItem 一覧に反映させる()
    {
      if (選択行 == -1) { return null; }
      // Reads the stored records rather than g_AlbumItems, so the index must match the order that
      // was last written.
      AlbumItem albumItem = new AlbumItem().ReadData()[選択行];
      Txbアルバム名.Text = albumItem.アルバム名;
      Txb親フォルダ.Text = albumItem.親フォルダ名;
      if (albumItem.表示開始日.HasValue)
      {
        Txb表示開始日.Text = albumItem.表示開始日.Value.ToString("yyyy/MM/dd");
      }
      else { Txb表示開始日.Text = ""; }
      if (albumItem.表示日数.HasValue)
      {
        Txb表示日数.Text = albumItem.表示日数.ToString();
      }
      else { Txb表示日数.Text = ""; }
      Ckb全表示.IsChecked = albumItem.全表示;
      return albumItem;

    }

    private void BtnEdit_Click(object sender, RoutedEventArgs e)
    {
      //編集
      if (選択行 == -1) { return; }
      // Also returns the current record, so the fields that the dialog does not edit (start date,
      // day count, show-all) are carried into the replacement.
      AlbumItem albumItem = 一覧に反映させる();
      WinAlbumGuide guide = new WinAlbumGuide();
      guide.Txbアルバム名.Text = albumItem.アルバム名;
      guide.Txb親フォルダ.Text = albumItem.親フォルダ名;
      #region edit
      // Replacing the selected item can clear the list selection, and SelectionChanged then sets
      // 選択行 to -1; the saved index restores it below.
      int last = 選択行;
      guide.ShowDialog();
      if (guide.DlgResult)
      {
        AlbumItem albumItem1 = new AlbumItem { アルバム名 = guide.Txbアルバム名.Text, 親フォルダ名 = guide.Txb親フォルダ.Text,
          表示開始日 = albumItem.表示開始日, 表示日数 = albumItem.表示日数, 全表示 = albumItem.全表示 };
        g_AlbumItems[last] = albumItem1;
        new AlbumItem().WriteData(g_AlbumItems);
      }
      選択行 = last;
      一覧に反映させる();
      #endregion
    }

    private void BtnRemove_Click(object sender, RoutedEventArgs e)
    {
      //削除
      if (選択行 == -1) { return; }
      // 選択行 is left unchanged here; the list's own selection change after removal updates it.
      g_AlbumItems.RemoveAt(選択行);
      new AlbumItem().WriteData(g_AlbumItems);
      Txbアルバム名.Text = "";
      Txb親フォルダ.Text = "";
    }

    private void BtnUp_Click(object sender, RoutedEventArgs e)
    {
      if (選択行 == -1) { return; }

      // Row 0 cannot move up. For row 3, items 2 and 3 swap and the selection moves to row 2.
      int 元の行 = 選択行; if (元の行 <= 0) { return; }
      AlbumItem 隣のアイテム = g_AlbumItems[元の行 - 1];
      g_AlbumItems[元の行 - 1] = g_AlbumItems[元の行];
      g_AlbumItems[元の行] = 隣のアイテム;
      移動中 = true;
      lsvAlbum.SelectedIndex = 元の行 - 1;
      new AlbumItem().WriteData(g_AlbumItems);
      一覧に反映させる();
      //選択項目再描画
      移動中 = false;
    }


    private void BtnDown_Click(object sender, RoutedEventArgs e)
    {
      if (選択行 == -1) { return; }

      // The last row cannot move down: with 5 items, row 4 > 3 returns, while row 3 swaps with row
      // 4.
      int 元の行 = 選択行; if (元の行 > g_AlbumItems.Count - 1 - 1) { return; }
      AlbumItem 隣のアイテム = g_AlbumItems[元の行 + 1];
      g_AlbumItems[元の行 + 1] = g_AlbumItems[元の行];
      g_AlbumItems[元の行] = 隣のアイテム;
      移動中 = true;
      lsvAlbum.SelectedIndex = 元の行 + 1;
      new AlbumItem().WriteData(g_AlbumItems);
      一覧に反映させる();

      //選択項目再描画
      移動中 = false;
    }
    #endregion
  }
}
