/*
 * Main navigation window that first seeds the shared application properties, creates the data
 * folder under roaming application data, and opens on the image list page. It publishes the image
 * list and photo edit page instances under property keys so other pages can reach them. Before
 * every navigation it redraws the image list item at the stored target number.
 */
using System;
using System.Collections.Generic;
using TestOfSOLTETIAPictureBox.Models;
using System.Windows;
using System.Windows.Navigation;
using TestOfSOLTETIAPictureBox.Views;
using System.IO;

namespace TestOfSOLTETIAPictureBox
{
  /// <summary>
  /// MainWindow.xaml の相互作用ロジック
  /// </summary>
  public partial class MainWindow : NavigationWindow
  {
    画像一覧 page画像一覧 = new 画像一覧();
    HTMLtoPDF pageHTMLtoPDF = new HTMLtoPDF();
    写真編集ページ page写真編集 = new 写真編集ページ();

    string AppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\UsakoDX_MyAlbum_SC";
    public MainWindow()
    {
      Application.Current.Properties["strファイルの完全パス"] = "";
      // -1 means no target item. The Navigating handler casts this value to int, so it must be set
      // before the first Navigate call.
      Application.Current.Properties["ターゲット番号"] = -1;
      Application.Current.Properties["MyParts"] = new List<MyParts>();
      InitializeComponent();
      this.Title = "Convert HEIC";

      _ = Directory.CreateDirectory(AppData);
      NavigationService.Navigate(page画像一覧);//初期状態は、pageImageList

      Application.Current.Properties["画像一覧"] = page画像一覧; //ページのinstancnceを渡しておく
      Application.Current.Properties["写真編集"] = page写真編集; //整理と管理

      WindowStartupLocation = WindowStartupLocation.CenterScreen;
      WindowState = WindowState.Maximized;
    }
    private void NavigationWindow_Navigating(object sender, NavigatingCancelEventArgs e)
    {
      int ナンバー = (int)Application.Current.Properties["ターゲット番号"];
      page画像一覧.アイテムの再描画(ナンバー);
    }
  }
}
