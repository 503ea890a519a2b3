using System;
using System.IO;
using System.Windows.Forms;

namespace  GarleVia.CBase
{
    public static class LogHelper
    {
        /// <summary>
        /// 日志
        /// </summary>
        /// <param name="infos"></param>
        /// <param name="itype"></param>
        public static void savelogs(string infos, int itype = 0)
        {

            string exeFolder = Application.StartupPath;
            // Logs go into one folder per month under the exe folder.
            string logsPath = exeFolder + "\\logfiles\\"+DateTime.Now.ToString("yyyy-MM");
            if (!Directory.Exists(logsPath))
            {
                Directory.CreateDirectory(logsPath);
            }

            // {0} becomes the "OK_" or "Error_" prefix. Any itype other than 0 or 1 leaves "{0}"
            // in the file name as written.
            string _filepath = logsPath + "\\{0}" + DateTime.Now.ToString("yyMMddHHmmss") + ".txt";

            if (itype == 0)
                _filepath = string.Format(_filepath, "OK_");
            else if (itype == 1)
                _filepath = string.Format(_filepath, "Error_");
            // Appended, so that two logs of one type within the same second are both kept.
            File.AppendAllText(_filepath, infos);
        }
    }
}
