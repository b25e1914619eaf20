  /*
   * Modal dialog for entering an album name and a parent folder, which can be chosen with a folder
   * picker. OK stores a new AlbumItem in DlgAlbumItem and sets DlgResult to true; Cancel sets it
   * to false. Callers test DlgResult after ShowDialog and read the text boxes directly.
   */
  using System.Windows;
using System.Windows.Controls;
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using TestOfSOLTETIAPictureBox.Models;

namespace TestOfSOLTETIAPictureBox.Views
{
  /// <summary>
  /*
   *
  マイアルバム
  「アルバム側の」編集ダイアログ (ModalWindowで　戻り値、参照渡しの変数)
  
  */
  /// </summary>
  public partial class WinAlbumGuide : Window
  {
    #region property
    public string SelPath { get; set; }
    public DateTime? SelDateTime { get; set; }
    public AlbumItem DlgAlbumItem = new AlbumItem();
    /// <summary>
    /// Stays false when the window is closed any way other than OK.
    /// </summary>
    public bool DlgResult = false;
    #endregion
    public WinAlbumGuide()
    {
      InitializeComponent();
    }
    #region　探索
    private string フォルダを開く()
    {
      CommonOpenFileDialog selDlg = new CommonOpenFileDialog
      {
        Title = "フォルダ選択",
        IsFolderPicker = true,
        InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures),
        DefaultDirectory = @"C:\" //あえて入れちゃった
      };
      if (selDlg.ShowDialog() == CommonFileDialogResult.Ok)
      {
        return selDlg.FileName;
      }
      // An empty string signals that the picker was cancelled; Btn検索_Click then leaves the folder
      // box unchanged.
      return "";
    }

    private void Btn検索_Click(object sender, RoutedEventArgs e)
    {
      string selitem = フォルダを開く();
      if (selitem == "") { return; }
      SelPath = selitem;
      Txb親フォルダ.Text = selitem;
    }
    #endregion

    private void BtnOK_Click(object sender, RoutedEventArgs e)
    {
      AlbumItem newalbum = new AlbumItem
      {
        アルバム名 = Txbアルバム名.Text,
        親フォルダ名 = Txb親フォルダ.Text
      };
      DlgAlbumItem = newalbum;
      DlgResult = true;
      Close();
    }

    private void BtnCancel_Click(object sender, RoutedEventArgs e)
    {
      DlgResult = false;
      Close();
    }
  }
}
