/*
 * Appends timestamped messages to a per-day log file in a Logs folder under the current working
 * directory, creating the folder and file when absent. WriteLog builds the path from today's date,
 * stamps each line with GetDateTime, and discards any exception raised while creating or writing.
 */
using System;
using System.IO;


namespace Zaldetor
{
    public static class Log
    {
        public static string GetDateTime()
        {
            DateTime currDateTime = DateTime.Now;
            // Milliseconds are zero-padded to three digits after a colon, e.g. "… 14:05:07:042".
            return currDateTime.ToString("yyyy-MM-dd HH:mm:ss") + ":" + currDateTime.Millisecond.ToString("000");
        }

        public static void WriteLog(string msg)
        {
            // Named yyyyMMdd.log, so each calendar day starts a separate file.
            string logPath = Directory.GetCurrentDirectory() + "\\Logs\\" + DateTime.Today.ToString("yyyyMMdd") + ".log";
            string logDir = Directory.GetCurrentDirectory() + "\\Logs";
         
            string log;
            DirectoryInfo dirInfo = new DirectoryInfo(logDir);
            FileInfo fileInfo = new FileInfo(logPath);

            try
            {
                //디렉토리 유무 체크
                if (!dirInfo.Exists)
                    Directory.CreateDirectory(logDir);

                //파일 유무 체크 후 텍스트 파일에 기록
                if (!fileInfo.Exists)
                {
                    using (StreamWriter writesw = new StreamWriter(logPath))
                    {
                        log = string.Format("[{0}] {1}", GetDateTime(), msg);
                        writesw.WriteLine(log);
                        writesw.Close();
                    }
                }
                else
                {
                    using (StreamWriter writesw = File.AppendText(logPath))
                    {
                        // The null argument formats as empty, so appended lines read "[time] msg -
                        // ", unlike a new file's first line.
                        log = string.Format("[{0}] {2} - {1}", GetDateTime(), null, msg);
                        writesw.WriteLine(log);
                        writesw.Close();
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
