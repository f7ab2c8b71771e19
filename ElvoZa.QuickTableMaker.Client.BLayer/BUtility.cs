/*
 * Static helpers for the business layer: number rounding and range checks, file lock detection,
 * and proxy setup from configuration. The class also provides application paths, tracing to both
 * System.Diagnostics.Trace and EventLogHelper, and small dictionary operations used when linking
 * cells. LinkContinueStartEnd relies on OrderByKey to rebuild a dictionary with its keys inserted
 * in ascending order before walking it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.IO;
using System.Net;
using ElvoZa.QuickTableMaker.Client.CommonLib;

namespace ElvoZa.QuickTableMaker.Client.BLayer
{
    public class BUtility
    {
        /// <summary>
        /// Round-trips the value through its string form: the string passes through
        /// UtilityForCommon.SubWidthHeight and is parsed back. double.Parse throws if the helper
        /// returns text that is not a number.
        /// </summary>
        public static double SubLongDouble(double longNum)
        {
            string numString = UtilityForCommon.SubWidthHeight(longNum.ToString());
            return double.Parse(numString);
        }

        /// <summary>
        /// Check if specified file is open/locked OR READONLY
        /// </summary>
        /// <param name="file">File path</param>
        /// <returns>True is locked/readonly, False if unlocked and NOT readonly</returns>
        public static bool isFileOpenOrReadOnly(string file)
        {
            try
            {
                // A read-only file returns true without being opened. Otherwise the file is opened
                // with FileShare.None, which fails with an IOException when another handle is
                // open, and that case also returns true.
                if ((File.GetAttributes(file) & FileAttributes.ReadOnly) != FileAttributes.ReadOnly)
                {
                    using (FileStream stream = new FileStream(file, FileMode.OpenOrCreate, FileAccess.Read, FileShare.None))
                    {
                        try
                        {
                            stream.ReadByte();
                            return false;
                        }
                        catch (IOException)
                        {
                            return true;
                        }
                    }
                }
                else return true;
            }
            catch (IOException)
            {
                return true;
            }
        }

        public static List<double> RenderNumberBetween(List<double> basedArray, double smallNum, double largeNum)
        {
            List<double> reuslt = new List<double>();

            foreach (double currentNum in basedArray)//在保证不小于small的情况下， 并且计算误差等于0.01.
            {
                // A value is kept only if it lies strictly inside the range by more than 0.01 on
                // both sides. With a range of 10 to 20, the value 15 is kept, while 10.005 and
                // 19.995 are dropped.
                if (currentNum > smallNum && currentNum - smallNum > 0.01
                    && currentNum < largeNum && largeNum - currentNum > 0.01)
                {
                    reuslt.Add(currentNum);
                }
            }

            return reuslt;
        }

        /// <summary>
        /// Initial proxy setting.
        /// </summary>
        public static void InitialProxySetting()
        {
            // Failures are traced and swallowed, so the default proxy stays as it was if setup
            // fails before the assignment.
            try
            {
                bool useProxy = ConfigureManager.UseProxyValue;
                if (useProxy)
                {
                    string proxy = ConfigureManager.ProxyValue;
                    int port = ConfigureManager.PortValue;
                    if (!string.IsNullOrEmpty(proxy))
                    {
                        // The proxy is installed only when proxy use is enabled and a host is set.
                        // It authenticates with the current user's default network credentials.
                        WebRequest.DefaultWebProxy = new WebProxy(proxy, port) { Credentials = CredentialCache.DefaultNetworkCredentials };
                    }
                }
            }
             catch (Exception ex)
            {
                TraceWarning("InitialProxySetting: " + ex.Message);
            }

        }

        public static string AppPath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        public static string ImgePath
        {
            get
            {
                string currentPath = AppDomain.CurrentDomain.BaseDirectory;
                return currentPath + "\\Images";
            }
        }

        public static List<string> ConvertArryToList(string[] array)
        {
            List<string> result = new List<string>();
            for (int i = 0; i < array.Length; i++)
            {
                result.Add(array[i]);
            }
            return result;
        }

        /// <summary>
        /// Writes one trace entry that lists each merged range as its start and end cells in (row,
        /// column) form.
        /// </summary>
        public static void LogMeregeCellsInformation(List<CMergeCells> mergeCellList)
        {
            StringBuilder information = new StringBuilder();

            foreach (var item in mergeCellList)
            {
                int startRow = item.StartCell.RowIndex;
                int startCol = item.StartCell.ColumnIndex;
                int endRow = item.EndCell.RowIndex;
                int endCol = item.EndCell.ColumnIndex;

                information.Append(string.Format("Cell-({0},{1}),({2},{3});", startRow, startCol, endRow, endCol));
            }

            TraceInform(information.ToString());
        }

        /// <summary>
        /// Make verticle continue linked-cells linked.For example:when user click 1,3,4,7
        /// then change to 1,7.
        /// </summary>
        /// <param name="dic">
        /// Key is verticle index.
        /// Vlaue is hortial index
        /// </param>
        public static Dictionary<int, int> LinkContinueStartEnd(Dictionary<int, int> dic)
        {
            try
            {
                if (dic == null || dic.Count == 0)
                {
                    return null;
                }

                // Keys are sorted first. A key equal to the previous entry's value extends the
                // current run instead of starting a new one. Tracing {1:3, 3:4, 4:7}: key 1 starts
                // a run ending at 3, key 3 extends it to 4, and key 4 extends it to 7, giving
                // {1:7}.
                dic = OrderByKey(dic);

                Dictionary<int, int> result = new Dictionary<int, int>();

                if (dic != null && dic.Count != 0)
                {
                    int currentKey = -1;
                    int lastVlaue = -1;
                    foreach (var item in dic.Keys)
                    {
                        if (lastVlaue == item)
                        {
                            //index不变，只改变val
                            result[currentKey] = dic[item];
                            lastVlaue = dic[item];
                        }
                        else
                        {
                            //index变，value改变。
                            currentKey = item;
                            lastVlaue = dic[item];

                            result.Add(item, dic[item]);
                        }

                    }
                }
                return result;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message ?? "");
            }
        }

        /// <summary>
        /// Each pair is ordered low to high first, so the order of arguments within a pair does not
        /// matter. For example, (1,3) and (3,5) overlap because they share 3, while (1,2) and (4,5)
        /// do not.
        /// </summary>
        public static bool CheckMixed(int start1, int end1, int start2, int end2)
        {
            int low1 = start1 <= end1 ? start1 : end1;
            int high1 = end1 >= start1 ? end1 : start1;
            int low2 = start2 <= end2 ? start2 : end2;
            int high2 = end2 >= start2 ? end2 : start2;

            // Returns true when the range [low1,high1] and the range [low2,high2] overlap,
            // including when they touch at one end.
            if (low2 >= low1 && low2 <= high1)
            {
                return true;
            }
            if (low1 >= low2 && low1 <= high2)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Looks the index up first as a key, then as a value. It removes the matching entry and
        /// returns the entry's other end. With {2:5}, index 2 returns 5 and index 5 returns 2, and
        /// either call empties the dictionary. Returns null when nothing matches. The removal
        /// inside the loop is followed at once by return, so enumeration does not continue.
        /// </summary>
        public static int? RenderKeyValue(Dictionary<int, int> dic, int index)
        {
            if (dic.ContainsKey(index))
            {
                var value = dic[index];
                dic.Remove(index);

                return value;
            }
            else
            {
                foreach (var item in dic.Keys)
                {
                    if (dic[item] == index)
                    {
                        dic.Remove(item);
                        return item;
                    }

                }

                return null;
            }
        }

        /// <summary>
        /// Each message goes both to the trace listeners, prefixed with the current time and a
        /// level tag, and to the event log.
        /// </summary>
        public static void TraceInform(string information)
        {
            Trace.WriteLine(string.Format("{0},INFOR:{1}", DateTime.Now, information));
            EventLogHelper.LogInformation(information);
        }

        public static void TraceWarning(string warning)
        {
            Trace.WriteLine(string.Format("{0},WARNING:{1}", DateTime.Now, warning));
            EventLogHelper.LogWarning(warning);
        }

        public static void TraceError(Exception ex)
        {
            Trace.WriteLine(string.Format("{0},Error:{1}", DateTime.Now, ex.Message + "," + ex.StackTrace));
            EventLogHelper.LogError(ex.Message + "," + ex.StackTrace);
        }

        public static void TraceError(string error)
        {
            Trace.WriteLine(string.Format("{0},Error:{1}", DateTime.Now, error));
            EventLogHelper.LogError(error);
        }

        /// <summary>
        /// 强制排序
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public static Dictionary<int, int> OrderByKey(Dictionary<int, int> dic)
        {
            // The result is filled in ascending key order, and LinkContinueStartEnd walks it
            // expecting that order. Null or empty input gives null.
            if (dic == null || dic.Count == 0) return null;

            List<int> keyList = new List<int>();

            foreach (var item in dic.Keys)
            {
                keyList.Add(item);
            }

            keyList.Sort();

            Dictionary<int, int> result = new Dictionary<int, int>();

            foreach (var item in keyList)
            {
                result.Add(item, dic[item]);
            }

            return result;
        }
    }
}
