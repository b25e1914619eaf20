/*
 * Checks AlbumItem's save and load, the day-span filter of 指定期間のイメージの取得 and the time setter of
 * 撮影日時の変更 on real files. xUnit builds one TempFolder for the class and shares it among these
 * tests, so each test writes under its own subfolder or file name. Only the AlbumItem test works
 * outside that folder, on the data file in the user's application data folder.
 */
using System;
using System.IO;
using System.Linq;
using TestOfSOLTETIAPictureBox.Models;
using TestOfSOLTETIAPictureBox.ViewModels;
using Xunit;

namespace PhotoAlbum.Tests
{
    public class AlbumTests : IClassFixture<TempFolder>
    {
        private readonly TempFolder folder;

        public AlbumTests(TempFolder folder) => this.folder = folder;

        [Fact]
        public void AlbumItem_reads_back_what_WriteData_saved_in_order()
        {
            // The same folder MainWindow creates; whatever a user saved there is put back afterwards.
            string dataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "UsakoDX_MyAlbum_SC");
            // WriteData opens the file with File.Create, which makes no folders, so where the
            // folder is missing the write would throw.
            Directory.CreateDirectory(dataFolder);
            string dataFile = Path.Combine(dataFolder, "AlbumItems.xml");
            string kept = Path.Combine(folder.Path, "kept.xml");
            // Moving a user's file aside lets ReadData find no file, which is what the empty-list
            // assertion below relies on.
            if (File.Exists(dataFile)) File.Move(dataFile, kept);
            try
            {
                Assert.Empty(new AlbumItem().ReadData());
                new AlbumItem().WriteData(new[]
                {
                    new AlbumItem { アルバム名 = "旅", 親フォルダ名 = @"C:\旅", 表示開始日 = new DateTime(2024, 5, 1), 表示日数 = 3, 全表示 = true },
                    new AlbumItem { アルバム名 = "家", 親フォルダ名 = @"C:\家" },
                });
                var read = new AlbumItem().ReadData();
                Assert.Equal(new[] { "旅", "家" }, read.Select(a => a.アルバム名));
                Assert.Equal(@"C:\旅", read[0].親フォルダ名);
                Assert.Equal(new DateTime(2024, 5, 1), read[0].表示開始日);
                Assert.Equal(3, read[0].表示日数);
                Assert.True(read[0].全表示);
                // The second album never set these, so null and false must come back.
                Assert.Null(read[1].表示開始日);
                Assert.False(read[1].全表示);
            }
            finally
            {
                // Runs even after a failed assertion; File.Delete does not throw on an absent
                // file, and the user's file is then moved back.
                File.Delete(dataFile);
                if (File.Exists(kept)) File.Move(kept, dataFile);
            }
        }

        [Fact]
        public void GetTargetFiles_finds_images_in_subfolders_and_skips_other_files()
        {
            string top = folder.Picture(Path.Combine("all", "a.jpg"));
            string deep = folder.Picture(Path.Combine("all", "sub", "b.JPG"));
            File.WriteAllText(Path.Combine(folder.Path, "all", "notes.txt"), "not a picture");

            var found = new 指定期間のイメージの取得().GetTargetFiles(Path.Combine(folder.Path, "all"));

            // b.JPG is kept because the extension is lowercased before matching. The order is
            // ordinal ignoring case, where "a.jpg" sorts before "sub".
            Assert.Equal(new[] { top, deep }, found.Select(f => f.apath));
        }

        [Fact]
        public void GetTargetFiles_for_a_period_keeps_its_days_and_drops_the_days_around_it()
        {
            string before = folder.Picture(Path.Combine("period", "before.jpg"));
            string first = folder.Picture(Path.Combine("period", "first.png"));
            string last = folder.Picture(Path.Combine("period", "last.gif"));
            string after = folder.Picture(Path.Combine("period", "after.jpg"));
            // Set after Picture wrote the files, since writing stamps them with the current time.
            File.SetLastWriteTime(before, new DateTime(2024, 4, 30, 23, 59, 0));
            File.SetLastWriteTime(first, new DateTime(2024, 5, 1, 0, 0, 0));
            File.SetLastWriteTime(last, new DateTime(2024, 5, 3, 23, 59, 0));
            File.SetLastWriteTime(after, new DateTime(2024, 5, 4, 0, 0, 0));

            // The start is passed at 15:00 but cut to midnight, so first, written at midnight of
            // the start day, counts. Last, at 23:59 of the third day, is still below the bound.
            // After, at midnight of the fourth day, meets the strict upper bound and is dropped.
            var found = new 指定期間のイメージの取得().GetTargetFiles(Path.Combine(folder.Path, "period"), new DateTime(2024, 5, 1, 15, 0, 0), 3);

            Assert.Equal(new[] { first, last }, found.Select(f => f.apath));
        }

        [Fact]
        public void 変更_gives_the_file_the_three_times()
        {
            string path = folder.Picture("times.jpg");
            DateTime creation = new DateTime(2020, 1, 2, 3, 4, 5);
            DateTime lastWrite = new DateTime(2021, 6, 7, 8, 9, 10);
            DateTime lastAccess = new DateTime(2022, 11, 12, 13, 14, 15);

            new 撮影日時の変更().変更(path, creation, lastWrite, lastAccess);

            Assert.Equal(lastWrite, File.GetLastWriteTime(path));
            Assert.Equal(lastAccess, File.GetLastAccessTime(path));
            // Linux file systems keep no settable creation time.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT) Assert.Equal(creation, File.GetCreationTime(path));
        }
    }
}
