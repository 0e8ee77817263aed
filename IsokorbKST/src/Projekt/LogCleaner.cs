/*
 * Deletes surplus .log files from one log folder and keeps the newest ones by creation time.
 * ClearLog first stores its arguments in the static fields, then calls getLogFiles, which reads
 * those fields. getLogFiles therefore always works on the folder and name from the latest ClearLog
 * call.
 */
using Sollavex.Gemeinsam.Logbuch;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;





namespace IsokorbKST.Projekt
{
    public static class LogCleaner
    {
        public static string _LogbuchPfad;
        public static string _LogbuchDateiname;
        public static int _LogbuchDateienMax;

        public static void ClearLog(string LogbuchPfad, string LogbuchDateiname, int LogbuchDateienMax = 5)
        {
            _LogbuchPfad = LogbuchPfad;
            _LogbuchDateiname = LogbuchDateiname;
            _LogbuchDateienMax = LogbuchDateienMax;

            List<FileInfo> logFiles = getLogFiles();
            // Sorted newest first, by creation time and then by full path as a tie-break, so every
            // index from LogbuchDateienMax upward is an older file. With 8 files and the default
            // 5, indices 5 to 7 are deleted, which are the three oldest.
            var files_old_first = logFiles.OrderByDescending(fi => fi.CreationTime).ThenByDescending(fi => fi.FullName).Select(fi => fi.FullName).ToArray();
            for (int i = LogbuchDateienMax; i < files_old_first.Count(); ++i)
            {
                try
                {
                    // A file that cannot be deleted is skipped, and the loop goes on with the
                    // rest.
                    File.Delete(files_old_first[i]);
                }
                catch (Exception ex)
                { }
            }
        }

        private static List<FileInfo> getLogFiles()
        {
            List<FileInfo> logfiles = new List<FileInfo>();

            // A missing folder yields an empty list, so ClearLog deletes nothing.
            if (Directory.Exists(_LogbuchPfad))
            {
                // The pattern is the base name, then anything, then .log; for example, the name
                // "Logbuch" matches both "Logbuch.log" and "Logbuch_2.log".
                string NParts = string.Format("{0}*.log", _LogbuchDateiname);
                string[] files = Directory.GetFiles(_LogbuchPfad, NParts);
                foreach (var f in files)
                {
                    logfiles.Add(new FileInfo(f));
                }
            }
            return logfiles;
        }
    }


}
