using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TestOfSOLTETIAPictureBox.Models;

namespace TestOfSOLTETIAPictureBox.ViewModels
{
    /// <summary>
    /// Finds the image files that the picture list shows: all of them under a folder, or those
    /// last written within a span of days.
    /// </summary>
    public class 指定期間のイメージの取得
    {
        private static readonly string[] 画像の拡張子 = { ".jpg", ".jpeg", ".png", ".bmp", ".gif", ".heic", ".psd" };

        /// <summary>
        /// Every image file in the folder and its subfolders, in path order.
        /// </summary>
        public List<写真情報> GetTargetFiles(string folder)
        {
            return Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories)
                .Where(path => 画像の拡張子.Contains(Path.GetExtension(path).ToLowerInvariant()))
                .OrderBy(path => path, StringComparer.OrdinalIgnoreCase)
                .Select(path => new 写真情報 { apath = path })
                .ToList();
        }

        /// <summary>
        /// The images last written on the start day or the days after it, days days in all: start
        /// 2024-05-01 with 3 days keeps May 1, 2 and 3.
        /// </summary>
        public List<写真情報> GetTargetFiles(string folder, DateTime start, int days)
        {
            DateTime 最初 = start.Date;
            DateTime 最後の翌日 = 最初.AddDays(days);
            return GetTargetFiles(folder).Where(info =>
            {
                DateTime 更新日時 = File.GetLastWriteTime(info.apath);
                return 最初 <= 更新日時 && 更新日時 < 最後の翌日;
            }).ToList();
        }
    }
}
