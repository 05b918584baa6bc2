/*
 * Reads and writes the flat text files the downloader keeps checksums in, with one key and one
 * value per line separated by a single space. Write replaces a file with a whole dictionary,
 * WriteLine appends one line, and ReadFile parses a file back into a dictionary. Write and
 * WriteLine log errors through DyFileLog instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace DyFile
{
    public static class DyFileRW
    {
        /// <summary>
        /// 字典写入文件
        /// </summary>
        /// <param name="path"></param>
        /// <param name="dic"></param>
        public static void Write(string path, Dictionary<string, string> dic)
        {
            if (dic != null)
            {
                try
                {
                    var fStream = File.CreateText(path);
                    var sw = new StringWriter();
                    // Keys and values must not contain spaces, since ReadFile keeps only lines
                    // that split into exactly two parts.
                    foreach (var p in dic) sw.WriteLine(p.Key + " " + p.Value);
                    fStream.Write(sw.ToString());
                    sw.Close();
                    fStream.Close();

                }
                catch (Exception e)
                {
                    DyFileLog.Log(e.ToString());
                }
            }
        }

        /// <summary>
        /// Appends content plus CRLF in UTF-8 and creates the file if needed; OpenWrite starts at
        /// offset 0, so moving Position to Length is what makes this an append instead of an
        /// overwrite.
        /// </summary>
        public static void WriteLine(string path, string content)
        {
            FileStream fs = null;
            try
            {
                if (!File.Exists(path))
                    fs = File.Create(path);
                else
                    fs = File.OpenWrite(path);

                var elementBytes = System.Text.Encoding.UTF8.GetBytes(content + "\r\n");
                fs.Position = fs.Length;
                fs.Write(elementBytes, 0, elementBytes.Length);
            }
            catch (Exception e)
            {
                DyFileLog.Log(e.ToString());
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }
        }

        /// <summary>
        /// 字典形式读取文件
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static Dictionary<string, string> ReadFile(string path)
        {
            if (File.Exists(path))
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                StreamReader sr = File.OpenText(path);
                string line = sr.ReadLine();
                while (line != null)
                {
                    // "a.png 1f2e" gives key a.png and value 1f2e. A line with an extra space
                    // splits into three parts and is skipped, and for a repeated key the first
                    // value is kept.
                    string[] sp = line.Split(' ');
                    if (sp.Length == 2)
                    {
                        if (dic.ContainsKey(sp[0]))
                        {
                            Debug.LogWarning("duplicate key=" + sp[0] + "   " + line);
                        }
                        else
                        {
                            dic.Add(sp[0], sp[1]);
                        }
                    }
                    line = sr.ReadLine();
                }
                sr.Close();
                return dic;
            }
            else
            {
                // A missing file yields an empty dictionary, never null, so callers can use Count
                // and ContainsKey directly.
                return new Dictionary<string, string>();
            }
        }
    }
}
