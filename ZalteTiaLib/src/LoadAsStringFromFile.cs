/*
 * Rewrites 11.txt in the QuaviNo_init.CurrDir folder in place: every line loses everything up to
 * and including its first colon, the file is saved again as UTF-8 without a byte-order mark, and
 * the new lines are returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ZalteTia
{
    public static class LoadAsStringFromFile
    {
        public static List<string> colon()
        {
            var list = new List<string>();
            string inputPath = Path.Combine(QuaviNo_init.CurrDir(),"11.txt");
            string[] lines = File.ReadAllLines(inputPath);

            foreach (string line in lines)
            {
                // Only a colon after the first character counts, so "a:b:c" becomes "b:c", while
                // ":x" stays unchanged because IndexOf returns 0 there.
                if (line.IndexOf(":")>0)
                {
                    var pos = line.IndexOf(":");
                    list.Add(line.Remove(0, pos + 1));
                }
                else
                {
                    list.Add(line);
                }
            }

            // The file is overwritten (append is false) only after all lines have been read into
            // memory, so reading and writing never touch the file at the same time.
            using (StreamWriter writer = new StreamWriter(inputPath, false, new UTF8Encoding(false)))
            {
                foreach (var line in list)
                {
                    writer.WriteLine(line);
                }
            }

            return list;
        }

    }
}
