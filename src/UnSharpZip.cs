/*
 * Extracts a zip file into a directory with SharpZipLib's ZipInputStream, reading entry by entry
 * and synchronously inside UnzipWithPath. After each file it reports a percentage through
 * proceessCB. At the end it calls unPackDone with the caller's index, unless quit was set. Entries
 * whose paths resolve outside the target directory are skipped.
 */
using System;

using System.IO;

using ICSharpCode.SharpZipLib.Zip;



public class UnSharpZip
{


    public Action<int> unPackDone;
    long totalSize;
    long curSize;
    float curProcess;
    int curZipIndex;
    public Action<float> proceessCB;
    public bool quit = false;
    protected string extractPath = string.Empty;

    float UnZipTime = 0f;
    public void UnzipWithPath(int curIndex, string path, string extractPath, Action<int> donePack)
    {
        curZipIndex = curIndex;
        unPackDone = donePack;
        FileInfo fileInfo = new System.IO.FileInfo(path);
        // Progress divides uncompressed bytes written by this compressed size, so it can exceed
        // 100. For example, a 1 MB zip that expands to 3 MB ends at 300.
        totalSize = fileInfo.Length;


        // Entry names are appended directly to this path, so it needs a trailing slash.
        if (!extractPath.EndsWith("/"))
        {
            extractPath = extractPath + "/";
        }


        this.extractPath = extractPath;
        UnZip(path);
    }


    private void UnZip(string zipFilePath)
    {
        if (zipFilePath == string.Empty)
        {
        }
        if (!File.Exists(zipFilePath))
        {
        }

        string extractPath = this.extractPath;

        using (ZipInputStream s = new ZipInputStream(File.OpenRead(zipFilePath)))
        {
            UnZipTime = 0f;


            ZipEntry theEntry;

            while ((theEntry = s.GetNextEntry()) != null)
            {
                // quit is checked only between entries, so a file already being copied is
                // finished. When quit is set, unPackDone is not called.
                if (quit)
                {
                    break;
                }

                // Rejects names such as "../x" that would resolve to a location outside the
                // extraction root.
                if (!IsInsideExtractPath(extractPath, theEntry.Name))
                {
                    continue;
                }




                string directoryName = Path.GetDirectoryName(theEntry.Name);
                string fileName = Path.GetFileName(theEntry.Name);
                // Creates the entry's folder before its file is written.
                if (directoryName.Length > 0)
                {
                    Directory.CreateDirectory(extractPath + directoryName);
                }


                if (!directoryName.EndsWith("\\"))
                {
                    directoryName += "\\";
                }
                // Directory entries have an empty file name and produce no file.
                if (fileName != String.Empty)
                {
                    int size = 1024;

                    byte[] data = new byte[size];

                    using (FileStream streamWriter = File.Create(extractPath + theEntry.Name))
                    {

                        
                        while (true)
                        {

                            // Copies in 1 KB chunks until Read returns 0, which marks the end of
                            // the current entry.
                            size = s.Read(data, 0, data.Length);
                            if (size > 0)
                            {
                                streamWriter.Write(data, 0, size);
                                curSize += size;
                            }
                            else
                            {
                                curProcess = ((float)curSize / totalSize)*100f;
                                if (proceessCB!=null)
                                {
                                    proceessCB(curProcess);
                                }
                           
                                break;
                            }
                        }

                        streamWriter.Close();
                        streamWriter.Dispose();
                    }
                }


            }
            s.Close();
            s.Dispose();
        }


        if (unPackDone != null && quit == false)
        {
            unPackDone(curZipIndex);
        }
    }

    private static bool IsInsideExtractPath(string basePath, string entryName)
    {
        string root = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath);
        // The trailing separator stops a root such as "/out" from prefix-matching "/outside". The
        // ordinal comparison is case-sensitive.
        if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
        {
            root += Path.DirectorySeparatorChar;
        }
        string target = Path.GetFullPath(basePath + entryName);
        return target.StartsWith(root, StringComparison.Ordinal);
    }
}
