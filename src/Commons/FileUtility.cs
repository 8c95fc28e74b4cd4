/*
 * Static helpers for building file names and paths, guessing the text encoding of raw bytes, and
 * moving or copying a file into a folder. The path helpers normalise trailing backslashes so that
 * AppendLastFolder can join a folder and a file name. The move and copy methods use
 * AppendLastFolder after checking that the folder and the source file exist. GetEncoding(string)
 * reads a whole file and passes its bytes to GetEncoding(byte[]), which runs a fixed series of
 * tests and returns null when none decides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;

namespace EldeTor.Commons
{
    public static class FileUtility
    {
        /// <summary>
        /// Limits the suffixed candidates GetUniqueFileName generates to (1) through (9999).
        /// </summary>
        private const int MaxFileNumber = 10000;

        /// <summary>
        /// Candidates are compared only with the names of files directly in the folder. For
        /// example, when a.txt and a(1).txt exist, "a.txt" is bumped to a(1).txt and then to
        /// a(2).txt, which is returned. Nothing is created on disk.
        /// </summary>
        public static string GetUniqueFileName(this string fileName, string directory)
        {
            string value = fileName;
            string baseName = Path.GetFileNameWithoutExtension(fileName);
            string extension = Path.GetExtension(fileName);
            var currentFiles = Directory.GetFiles(directory);
            IList<string> files = new List<string>();
            currentFiles.ToList().ForEach(c => files.Add(Path.GetFileName(c)));
            for (int i = 1; i < MaxFileNumber; i++)
            {
                if (!files.Contains(value)) break;
                value = string.Format("{0}({1}){2}", baseName, i, extension);
            }
            return value;
        }

        public static string AddDirectoryBackslashEnd(string path)
        {
            if (string.IsNullOrEmpty(path)) return path;
            // All trailing backslashes are trimmed before one is added, so both C:\a\\ and C:\a
            // become C:\a\. Null and empty strings pass through unchanged.
            path = path.TrimEnd('\\') + '\\';
            return path;
        }

        public static string CutDirectoryBackslashEnd(string path)
        {
            if (string.IsNullOrEmpty(path)) return path;
            // Every trailing backslash is trimmed, so the drive root C:\ becomes C:.
            path = path.TrimEnd('\\');
            return path;
        }

        public static string ValidFileName(string fileName, char replaceChar)
        {
            string result = fileName;
            char[] invalidChars = Path.GetInvalidFileNameChars();
            // Each character the platform reports as invalid in a file name is replaced, so
            // "a:b?.txt" with '_' becomes a_b_.txt.
            foreach (var c in invalidChars)
            {
                result = result.Replace(c, replaceChar);
            }
            return result;
        }

        public static string ValidFileName(this string fileName)
        {
            return ValidFileName(fileName, '_');
        }

        public static string CutQuestionToEnd(this string fileName)
        {
            // Removes everything from the first question mark to the end of the line, so
            // file.jpg?size=2 becomes file.jpg.
            Regex reg = new Regex("\\?.*?$");
            return reg.Replace(fileName, string.Empty);
        }

        public static Encoding GetEncoding(byte[] bytes)
        {
            int length = bytes.Length;
            byte byte1;
            byte byte2;
            byte byte3;
            byte byte4;
            bool isBinary = false;
            // A byte at or below 0x06, or equal to 0x7F or 0xFF, marks the data as binary. The
            // exception is a zero byte followed by a byte up to 0x7F, which returns
            // Encoding.Unicode at once.
            for (int i = 0; i < length; i++)
            {
                byte1 = bytes[i];
                if ((byte1 <= 0x06 || byte1 == 0x7F || byte1 == 0xFF))
                {
                    isBinary = true;
                    if (byte1 == 0x00 && i < length - 1 && bytes[i + 1] <= 0x7F)
                    {
                        return Encoding.Unicode;
                    }
                }
            }
            // Binary data without such a zero byte gets no encoding.
            if (isBinary) return null;
            // Stays true only when no byte is 0x1B or at or above 0x80. In that case, and for an
            // empty array, Encoding.ASCII is returned.
            bool isEscape = true;
            for (int i = 0; i < length; i++)
            {
                byte1 = bytes[i];
                if (byte1 == 0x1B || 0x80 <= byte1)
                {
                    isEscape = false;
                    break;
                }
            }
            if (isEscape) return Encoding.ASCII;
            // A 0x1B followed by one of the listed two-, three- or five-byte sequences returns
            // code page 50220. The index bounds keep every look-ahead inside the array.
            for (int i = 0; i < length - 2; i++)
            {
                byte1 = bytes[i];
                byte2 = bytes[i + 1];
                byte3 = bytes[i + 2];
                if (byte1 == 0x1b)
                {
                    if (byte2 == 0x24 && byte3 == 0x40)
                    {
                        return Encoding.GetEncoding(50220);

                    }
                    else if (byte2 == 0x24 && byte3 == 0x42)
                    {
                        return Encoding.GetEncoding(50220);

                    }
                    else if (byte2 == 0x28)
                    {
                        if (byte3 == 0x42 || byte3 == 0x4a)
                        {
                            return Encoding.GetEncoding(50220);

                        }
                    }
                    if (byte2 == 0x28 && byte3 == 0x49)
                    {
                        return Encoding.GetEncoding(50220);
                    }
                    else if (i < length - 3)
                    {
                        byte4 = bytes[i + 3];
                        if (byte2 == 0x24 && byte3 == 0x28 && byte4 == 0x44)
                        {

                            return Encoding.GetEncoding(50220);
                        }
                        else if (i < length - 5 && byte2 == 0x26 && byte3 == 0x40 && byte4 == 0x1B && bytes[i + 4] == 0x24 && bytes[i + 5] == 0x42)
                        {
                            return Encoding.GetEncoding(50220);
                        }
                    }
                }
            }
            // Each of the next three loops counts the bytes that fit its own pair or triple
            // pattern and skips past every match. For example, for E3 81 82 the sjis loop counts 2
            // and stops, the euc loop counts 0, and the utf8 loop counts 3.
            int sjisBytesCount = 0;
            int eucBytesCount = 0;
            int utf8BytesCount = 0;
            for (int i = 0; i < length - 1; i++)
            {
                byte1 = bytes[i];
                byte2 = bytes[i + 1];
                if ((0x81 <= byte1 && byte1 <= 0x9F) || (0xE0 <= byte1 && byte1 <= 0xFC))
                {
                    if ((0x40 <= byte2 && byte2 <= 0x7E) || (0x80 <= byte2 && byte2 <= 0xFC))
                    {
                        sjisBytesCount += 2;
                        i++;
                    }
                }
            }
            for (int i = 0; i < length - 1; i++)
            {
                byte1 = bytes[i];
                byte2 = bytes[i + 1];
                if ((0xA1 <= byte1 && byte1 <= 0xFE && 0xA1 <= byte2 && byte2 <= 0xFE) ||
                            (byte1 == 0x8E && 0xA1 <= byte2 && byte2 <= 0xDF))
                {
                    eucBytesCount += 2;
                    i++;
                }
                else if (i < length - 2)
                {
                    byte3 = bytes[i + 2];
                    if (byte1 == 0x8F && 0xA1 <= byte2 && byte2 <= 0xFE &&
                        0xA1 <= byte3 && byte3 <= 0xFE)
                    {
                        eucBytesCount += 3;
                        i += 2;
                    }
                }
            }
            for (int i = 0; i < length - 1; i++)
            {
                byte1 = bytes[i];
                byte2 = bytes[i + 1];
                if ((0xC0 <= byte1 && byte1 <= 0xDF) && (0x80 <= byte2 && byte2 <= 0xBF))
                {
                    utf8BytesCount += 2;
                    i++;
                }
                else if (i < length - 2)
                {
                    byte3 = bytes[i + 2];
                    if ((0xE0 <= byte1 && byte1 <= 0xEF) && (0x80 <= byte2 && byte2 <= 0xBF) &&
                        (0x80 <= byte3 && byte3 <= 0xBF))
                    {
                        utf8BytesCount += 3;
                        i += 2;
                    }
                }
            }
            // Only a strict maximum wins, so that example returns UTF8. Any tie for the highest
            // count, including all three at zero, gives null.
            if (eucBytesCount > sjisBytesCount && eucBytesCount > utf8BytesCount)
            {
                return Encoding.GetEncoding(51932);
            }
            else if (sjisBytesCount > eucBytesCount && sjisBytesCount > utf8BytesCount)
            {
                return Encoding.GetEncoding(932);
            }
            else if (utf8BytesCount > eucBytesCount && utf8BytesCount > sjisBytesCount)
            {
                return Encoding.UTF8;
            }
            return null;
        }

        public static Encoding GetEncoding(string path)
        {
            // The whole file is loaded into memory, and the stream is closed before detection
            // runs.
            FileStream filestream = new FileStream(path, FileMode.Open, FileAccess.Read);
            byte[] bytes = new byte[filestream.Length];
            filestream.Read(bytes, 0, bytes.Length);
            filestream.Close();
            return GetEncoding(bytes);
        }

        /// <summary>
        /// ファイルからURLを取得します
        /// </summary>
        public static string GetUrlFromFile(string filePath)
        {
            try
            {
                // Returns the text after URL= on the first line that starts with it. An unreadable
                // file, or a file with no such line, gives null.
                string[] lines = File.ReadAllLines(filePath);
                foreach (string s in lines)
                {
                    if (s.IndexOf("URL=") == 0)
                    {
                        return s.Substring("URL=".Length);
                    }
                }
            }
            catch
            {
            }
            return null;
        }

        public static string AppendLastFolder(string src, string dest)
        {
            // Joins the folder and the source's file name with one backslash: C:\in\a.xml and
            // C:\out give C:\out\a.xml.
            string path = AddDirectoryBackslashEnd(dest);
            string fileName = System.IO.Path.GetFileName(src);
            path += fileName;
            return path;
        }

        /// <summary>
        /// ファイル移動（最後のフォルダ階層が同名のディレクトリにファイルを移動させます）
        /// </summary>
        /// <param name="src">保存元のファイルパス</param>
        /// <param name="dest">保存先のディレクトリパス</param>
        public static void FileMoveToDirectory(string src, string dest)
        {
            // The destination folder is checked first, so when both the folder and the file are
            // missing, DirectoryNotFoundException is thrown.
            if (!System.IO.Directory.Exists(dest)) throw new System.IO.DirectoryNotFoundException("保存先のディレクトリが見つかりませんでした。");
            if (!System.IO.File.Exists(src)) throw new System.IO.FileNotFoundException("保存元のファイルが見つかりませんでした。");
            string path = AppendLastFolder(src, dest);
            System.IO.File.Move(src, path);
        }

        /// <summary>
        /// ファイルをコピーします。
        /// </summary>
        /// <param name="src">保存元のファイルパス</param>
        /// <param name="dest">保存用のディレクトリパス</param>
        /// <param name="overwrite">上書きしますか</param>
        public static void FileCopyToDirectory(string src, string dest, bool overwrite = false)
        {
            // With overwrite false, File.Copy throws when a file of that name already exists in
            // the folder.
            if (!System.IO.Directory.Exists(dest)) throw new System.IO.DirectoryNotFoundException("保存先のディレクトリが見つかりませんでした。");
            if (!System.IO.File.Exists(src)) throw new System.IO.FileNotFoundException("保存元のファイルが見つかりませんでした。");
            string path = AppendLastFolder(src, dest);
            System.IO.File.Copy(src, path, overwrite);
        }
    }
}
