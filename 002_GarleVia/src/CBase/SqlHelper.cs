/*
 * Runs SQL text against the server named by the static connStr, which must be set before any call.
 * Each method opens and disposes its own connection, except ExecuteReader, which hands the open
 * connection to the returned reader. Failures are handled differently per method: ExecuteNonQuery
 * writes a log file and returns -1, and ExecuteScalar returns -1. ExecuteReader returns null,
 * while ExecuteDataTable and ExecuteDataSet let exceptions reach the caller.
 */
using System;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
namespace GarleVia.CBase
{
    public static class SqlHelper
    {

        /// <summary>
        /// Empty until set. A connection built from an empty string fails on Open, so calls made
        /// before then take each method's error path.
        /// </summary>
        public static string connStr = "";
        /// <summary>
        /// 进行数据库的增删改操作	异常返回-1
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static int ExecuteNonQuery(string sql)
        {

            try
            {
                using (SqlConnection conn = new SqlConnection(connStr))
                {
                    using (SqlCommand cmd = new SqlCommand(sql, conn))
                    {
                        conn.Open();
                        // Returns the number of affected rows. For statements that affect no
                        // counted rows, such as SELECT, SQL Server reports -1, the same value the
                        // catch returns.
                        return cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                string exeFolder = Application.StartupPath;
                string logsPath = exeFolder + "\\logfiles";
                if (!Directory.Exists(logsPath))
                {
                    Directory.CreateDirectory(logsPath);
                }
                // Log files go directly under logfiles, named "Errorlog" plus the time as
                // yyMMddHHmmss. Each file holds the message and the failing SQL.
                string _filepath = Application.StartupPath + "\\logfiles\\" + "Errorlog" + DateTime.Now.ToString("yyMMddHHmmss") + ".txt";
                // Appended, so that two failures within the same second are both kept.
                File.AppendAllText(_filepath, ex.Message + "\r\n" + sql + "\r\n");
                return -1;
            }
        }

        /// <summary>
        /// 查询数据库的第一行第一列	若出现异常，返回-1
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static Object ExecuteScalar(string sql)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(connStr))
                {
                    using (SqlCommand cmd = new SqlCommand(sql, conn))
                    {
                        conn.Open();
                        // Gives null when the query returns no rows and DBNull when the first cell
                        // is NULL. A boxed int -1 marks a failure.
                        return cmd.ExecuteScalar();
                    }
                }
            }
            catch (Exception)
            {

                return -1;
            }
        }

        /// <summary>
        /// 查询数据库，返回SqlDataReader对象
        /// 异常返回null		流关闭时会释放全部资源
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static SqlDataReader ExecuteReader(string sql)
        {
            try
            {
                // Not in a using block because the connection must stay open for the reader;
                // CommandBehavior.CloseConnection closes it when the caller closes the reader.
                SqlConnection conn = new SqlConnection(connStr);
                using (SqlCommand cmd = new SqlCommand(sql, conn))
                {
                    try
                    {
                        conn.Open();
                        return cmd.ExecuteReader(CommandBehavior.CloseConnection);
                    }
                    catch (Exception)
                    {
                        // If Open or ExecuteReader fails, no reader owns the connection, so it is
                        // released here before the outer catch turns the error into null.
                        conn.Close();
                        conn.Dispose();
                        throw;
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 查询数据库返回DataTable
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static DataTable ExecuteDataTable(string sql)
        {
            DataTable dataTable = new DataTable();
            using (SqlDataAdapter dataAdapter = new SqlDataAdapter(sql, connStr))
            {
                // Fill opens and closes the connection itself; errors reach the caller.
                dataAdapter.Fill(dataTable);
            }
            return dataTable;
        }

        /// <summary>
        /// 查询数据库返回dataset		包含多表格	Tables[0]...
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static DataSet ExecuteDataSet(string sql)
        {
            DataSet dataSet = new DataSet();
            using (SqlDataAdapter dataAdapter = new SqlDataAdapter(sql, connStr))
            {
                // Each result set of a batch becomes one table, in order: Tables[0], Tables[1],
                // and so on.
                dataAdapter.Fill(dataSet);
            }
            return dataSet;
        }

        /// <summary>
        /// 更新多个datatable
        /// </summary>
        public static void UpdateMutiTable()
        {
            using (SqlConnection connection = new SqlConnection(connStr))
            {
                SqlDataAdapter adapter = new SqlDataAdapter();
                adapter.UpdateCommand = new SqlCommand("UpdateDataTableStoredProcedure", connection);
                adapter.UpdateCommand.CommandType = CommandType.StoredProcedure;
                // A Structured parameter passes a table to the stored procedure; TypeName must
                // name a user-defined table type on the server.
                SqlParameter parameter = adapter.UpdateCommand.Parameters.Add("@MyTable", SqlDbType.Structured);
                parameter.TypeName = "MyTableType";
                parameter.SourceVersion = DataRowVersion.Current;
                DataTable MyTable = null;
                adapter.Update(MyTable);
            }
        }

    }

}
