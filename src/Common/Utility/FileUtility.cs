/*
 * Thin helpers over System.IO. They read and write whole text files and list directories and files
 * directly under a root, returning empty results when a path is missing. They also XOR each
 * character of a string with a fixed key.
 */
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GalriTec.Common.Utility
{
    public static class FileUtility
    {
        public static string Load(string filePath)
        {
            // A missing file and an empty file both return an empty string.
            if (!File.Exists(filePath))
            {
                return string.Empty;
            }

            return File.ReadAllText(filePath);
        }

        public static void Save(string filePath, string data)
        {
            if (!File.Exists(filePath))
            {
                string dir = Path.GetDirectoryName(filePath);
                // A bare file name has no directory part to create.
                if (dir != "" && !Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                // Closing the handle right away releases the file before WriteAllText opens it.
                // WriteAllText then replaces the whole content.
                File.Create(filePath).Close();
            }

            File.WriteAllText(filePath, data);
        }
        
        public static DirectoryInfo[] GetDirectorysAtRoot(string rootPath)
        {
            if (!Directory.Exists(rootPath))
            {
                // A missing root returns an empty array instead of throwing.
                return new DirectoryInfo[0];
            }

            var dirInfo = new DirectoryInfo(rootPath);
            return dirInfo.GetDirectories();
        }

        public static FileInfo[] GetFilesAtRoot(string rootPath, string extension = "")
        {
            if (!Directory.Exists(rootPath))
            {
                return new FileInfo[0];
            }

            var dirInfo = new DirectoryInfo(rootPath);
            var fileInfos = dirInfo.GetFiles();
            if (string.IsNullOrEmpty(extension))
            {
                return fileInfos;
            }

            List<FileInfo> res = new List<FileInfo>();
            foreach (var file in fileInfos)
            {
                // The extension must include the dot and match exactly, so ".csv" matches a.csv,
                // but "csv" or ".CSV" does not.
                if (extension == Path.GetExtension(file.Name))
                {
                    res.Add(file);
                }
            }

            return res.ToArray();
        }

        public static string XOREncrypt(string text)
        {
            const char key = 'J';
            var builder = new StringBuilder();
            using (var reader = new StringReader(text))
            {
                // Reads one character at a time until Peek reports the end. XOR with the same key
                // is its own inverse, so calling this twice returns the original text.
                while (reader.Peek() > -1)
                {
                    builder.Append((char)(reader.Read() ^ key));
                }
            }

            return builder.ToString();
        }
    }
}
