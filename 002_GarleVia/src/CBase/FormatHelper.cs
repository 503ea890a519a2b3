/*
 * Converts loosely typed values to string, double or int, returning an empty string or zero on
 * null or a failed conversion. It also normalises comma-separated send times to HH:mm.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace GarleVia.CBase
{
    /// <summary>
    /// 类型格式化
    /// </summary>
    public static class FormatHelper
    {
        #region object转成string
        /// <summary>
        /// object转成string     转成null 时返回""		转换出错返回""
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string FormatToString(object obj)
        {
            string s = "";
            try
            {
                if (obj == null)
                    return "";
                // Convert.ToString formats numbers with the current culture, so a double 1.5 can
                // become "1,5" on some systems.
                s = Convert.ToString(obj);
            }
            catch (Exception)
            { }
            return s;
        }
        #endregion

        #region object转成double
        /// <summary>
        /// object转成double		转成null时返回0		转换出错返回0
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static double FormatToDouble(object obj)
        {
            double i = 0;
            try
            {
                if (obj == null)
                    return 0;
                // A failed conversion leaves i at 0, so "abc", null and a real zero all give 0.
                i = Convert.ToDouble(obj);
            }
            catch (Exception)
            {
            }
            return i;
        }
        #endregion

        #region object转成int
        /// <summary>
        /// object转成int		转成null时返回0		转换出错返回0
        /// </summary>
        /// <param name="vText"></param>
        /// <returns></returns>
        public static int FormatToInt(object vText)
        {
            if (vText == null)
                return 0;
            if (vText.ToString() == "")
                return 0;
            else
            {
                try
                {
                    // int.Parse rejects decimals and values out of int range, so "3.5" or
                    // "99999999999" give 0; spaces around the digits are accepted.
                    return int.Parse(vText.ToString());
                }
                catch
                {
                    return 0;
                }
            }
        }
        #endregion

        #region 发送时间转成HH:mm
        /// <summary>
        /// 逗号分隔的发送时间转成HH:mm，如"8:30"转成"08:30"		有一项不是时间时返回null
        /// </summary>
        /// <param name="times"></param>
        /// <returns></returns>
        public static string FormatToTimes(string times)
        {
            List<string> list = new List<string>();
            // times must not be null. Split keeps empty pieces, and these are skipped, so
            // "8:30,,9:05" gives "08:30,09:05".
            foreach (string t in times.Split(','))
            {
                DateTime time;
                if (t.Trim() == "")
                    continue;
                // "H:mm" takes one or two hour digits but exactly two minute digits, so "8:5" or
                // "25:00" makes the whole result null.
                if (!DateTime.TryParseExact(t.Trim(), "H:mm", null, DateTimeStyles.None, out time))
                    return null;
                list.Add(time.ToString("HH:mm"));
            }
            // Input made only of commas or spaces gives an empty string, not null.
            return string.Join(",", list);
        }
        #endregion
    }
}
