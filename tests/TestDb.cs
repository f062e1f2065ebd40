/*
 * Test helper that points Setting at the test database, clears its tables and MetaData's cache,
 * and runs raw SQL against udidb with one new connection per call.
 */
using System;
using System.Reflection;
using MySql.Data.MySqlClient;
using UDI_API;

namespace UDI.Tests
{
    /// <summary>
    /// Points Setting at the MariaDB that test.sh started, and empties udidb and the product
    /// cache before each test that uses them.
    /// </summary>
    public static class TestDb
    {
        /// <summary>
        /// Read once when the type loads; a non-numeric value makes int.Parse throw, which fails
        /// every test that uses TestDb.
        /// </summary>
        public static readonly int Port = int.Parse(Environment.GetEnvironmentVariable("UDI_TEST_DB_PORT") ?? "3306");

        public static void Reset()
        {
            Setting.SetSqlIP("127.0.0.1");
            Setting.SetSqlPort(Port);
            Setting.SetUsername("udi");
            Setting.SetUserPassword("udi");
            Setting.SetLang("en");
            Execute("DELETE FROM product_list; DELETE FROM product_detail; DELETE FROM udisubmit; DELETE FROM udiprint;");
            // The private cache reset is reached by reflection; if the method is renamed,
            // GetMethod returns null and Invoke throws.
            typeof(MetaData).GetMethod("_cleanLocalData", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        }

        public static void Execute(string sql, params MySqlParameter[] args)
        {
            Scalar(sql, args);
        }

        public static object Scalar(string sql, params MySqlParameter[] args)
        {
            // The using block disposes the connection after each call, and Execute simply drops
            // the scalar result.
            using (MySqlConnection cn = new MySqlConnection("Server=127.0.0.1;Port=" + Port + ";User ID=udi;Password=udi;Database=udidb"))
            {
                cn.Open();
                MySqlCommand cmd = new MySqlCommand(sql, cn);
                cmd.Parameters.AddRange(args);
                return cmd.ExecuteScalar();
            }
        }
    }
}
