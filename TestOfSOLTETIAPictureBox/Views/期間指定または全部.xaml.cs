/*
 * Dialog that chooses between searching everything and searching a span of 1 to 31 days from a
 * calendar start date. The caller reads 全検索, 開始日 and 指定期間 after it closes; both search buttons
 * return true and Cancel returns false with 全検索 set.
 */
using System.Windows;
using System.Windows.Controls;

namespace TestOfSOLTETIAPictureBox.Views
{
    /// <summary>
    /// 期間指定または全部.xaml の相互作用ロジック
    /// </summary>
    public partial class 期間指定または全部 : Window
    {
        public 期間指定または全部()
        {
            InitializeComponent();
            // Today is preselected, so 開始日 has a value even if the user never touches the
            // calendar.
            Cal開始日付.SelectedDate = System.DateTime.Now.Date;
            開始日 = Cal開始日付.SelectedDate;
            for (int i = 1; i <= 31; i++)
            {
                Cmb指定期間.Items.Add(i.ToString());
            }

            Cmb指定期間.SelectedIndex = 0;
        }
        public System.DateTime? 開始日 { get; set; } = System.DateTime.Now.Date;

        public int 指定期間 { get; set; } = 1;
        public bool 全検索 { get; set; } = true;

        private void BtnAllSearch_Click(object sender, RoutedEventArgs e)
        {
            全検索 = true;
            this.DialogResult = true;
            Close();
        }

        private void BtnSpanSearch_Click(object sender, RoutedEventArgs e)
        {
            全検索 = false;
            // SelectedDate is null if the user cleared the selection.
            開始日 = Cal開始日付.SelectedDate;

            // Items start at "1", so index 0 gives 1 day and index 30 gives 31.
            指定期間 = Cmb指定期間.SelectedIndex + 1;
            this.DialogResult = true;
            Close();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            全検索 = true;
            this.DialogResult = false;
            Close();
        }
    }
}
