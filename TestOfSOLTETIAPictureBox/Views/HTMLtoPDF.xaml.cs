/*
 * Page whose WebView2 control shows the file appName plus ".html" from the UsakoDX_Album folder
 * under the user's roaming application data directory.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Web.WebView2.Core;
using PdfSharp.Pdf;
using PdfSharp;

namespace TestOfSOLTETIAPictureBox.Views
{
  /// <summary>
  /// HTMLtoPDF.xaml の相互作用ロジック
  /// </summary>
  public partial class HTMLtoPDF : Page
  {
    readonly string appName = "TorvalorDX_Album";
    readonly string g_DataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\UsakoDX_Album";
    public HTMLtoPDF()
    {
      InitializeComponent();
      string outPath = g_DataPath + @"\" + appName + ".html";
      WV2.Source = new Uri(outPath);
    }
  }
}
