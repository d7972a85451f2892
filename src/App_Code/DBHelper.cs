/*
 * Runs one SQL statement per call on a new connection and returns its scalar result; both BLL
 * classes send every query through it.
 */
using System;
using System.Configuration;
using System.IO;
using System.Web;
using Mono.Data.Sqlite;

namespace EvreTix.BLL
{
    //打开SQLite数据库，首次查询前执行App_Data/EvreTix.sql建表
    public static class DBHelper
    {
        /// <summary>
        /// Because this flag is static, the setup script runs once per AppDomain, and the flag is
        /// set only after the script succeeds.
        /// </summary>
        static bool created;
        public static object ExecuteScalar(string sql, params object[] values)
        {
            using (SqliteConnection conn = new SqliteConnection(ConfigurationManager.ConnectionStrings["EvreTix"].ConnectionString))
            {
                conn.Open();
                SqliteCommand cmd = conn.CreateCommand();
                if (!created)
                {
                    cmd.CommandText = File.ReadAllText(HttpRuntime.AppDomainAppPath + "App_Data/EvreTix.sql");
                    cmd.ExecuteNonQuery();
                    created = true;
                }
                cmd.CommandText = sql;
                // The i-th argument binds to "@p" plus i, so the third argument fills @p2.
                for (int i = 0; i < values.Length; i++)
                    cmd.Parameters.AddWithValue("@p" + i, values[i]);
                // Returns the first column of the first row, or null when there is no row, which
                // B_User checks for.
                return cmd.ExecuteScalar();
            }
        }
    }
}
