/*
 * Holds the local settings read from JSON; OperatorChose uses dbname as the SQL Server data source
 * and zt as its database.
 */
namespace  GarleVia.CBase
{
    #region 配置参数

    /// <summary>
    /// 本地配置项（必须）
    /// </summary>
    public class CSetting
    {
        public string dbname { get; set; }

        public string zt { get; set; }

        public string mailinfo { get; set; }

        public string stime { get; set; }

        public string type { get; set; }

    }
    #endregion
}
