/*
 * Writes text to a file and replaces any earlier content, either one string or each list entry on
 * its own line. File.CreateText creates the file, and every write ends with a line terminator.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
namespace Assets.External_Assets.Utils.components
{
    public class FileSaveHelper
    {

        public static void Save(string fileName, string data)
        {
            StreamWriter sr = File.CreateText(fileName);
            sr.WriteLine(data);
            sr.Close();
        }
        public static void Save(string fileName, List<string> data)
        {
            StreamWriter sr = File.CreateText(fileName);
            for(int i = 0; i < data.Count; i++)
            {
                string line = data[i];
                sr.WriteLine(line);
            }
            sr.Close();
        }

    }
}
