/*
 * Fetches a URL into a randomly named temporary file in the target directory, optionally discards
 * it as too small, then renames it into place. With no path given, the name comes from the URL and
 * is made unique within the downloads directory.
 */
using System;
using System.Net;
using System.IO;

using EldeTor.Commons;
using System.Diagnostics;
using Microsoft.Win32;

namespace EldeTor.Browser.Forms {
    public static class Downloader {
        public class DownloadCancelException : Exception {
            public DownloadCancelException(string message)
                : base(message) {
            }
        }

        [DebuggerStepThrough]
        public static void Download(string url, string path = null, int minSize = 0) {
            string outputPath;
            if (path != null) {
                outputPath = path;
            }
            else {
                // Path.GetFileName yields the text after the last slash; a name still empty after
                // CutQuestionToEnd becomes "Unknown".
                string fileName = Path.GetFileName(url);
                fileName = fileName.CutQuestionToEnd();
                if (string.IsNullOrEmpty(fileName)) {
                    fileName = "Unknown";
                }
                fileName = fileName.ValidFileName();

                string outputDir = ProjectUtility.GetDownloadsPath();

                if (!Directory.Exists(outputDir)) {
                    Directory.CreateDirectory(outputDir);
                }

                // 同じファイル名が存在していたらファイル名を変える
                fileName = fileName.GetUniqueFileName(outputDir);

                Console.WriteLine("download:" + url);

                outputPath = outputDir.TrimEnd('\\') + "\\" + fileName;
            }

            // Sharing the output directory makes File.Move a rename, and the final name never
            // holds a partial file. When path is given, its directory must already exist.
            string tempPath = Path.GetDirectoryName(outputPath) + "\\" + Path.GetRandomFileName();

            if (Global.Configuration.DownloaderType == DownloaderType.WebClient) {
                DownloadHelper.DownloadFileUsingWebClient(url, tempPath);
            }
            else if (Global.Configuration.DownloaderType == DownloaderType.MSXML) {
                DownloadHelper.DownloadFileUsingMSXML(url, tempPath);
            }

            // minSizeがセットされていて、それより小さかったら削除する
            if (minSize > 0) {
                var info = new FileInfo(tempPath);
                // minSize は KB。それに対して Length は byte
                if (info.Length < minSize * 1024) {
                    File.Delete(tempPath);
                    throw new DownloadCancelException("ファイルサイズを指定したサイズより小さいため保存を中止します。");
                }
            }

            // File.Move throws if outputPath already exists; only a derived name is made unique.
            File.Move(tempPath, outputPath);
        }
    }
}
