using MySql.Data.MySqlClient;
using System;
using System.Windows.Forms;

namespace UDI_API
{
    public partial class MetaData
    {
        /// <summary>
        /// The error text of the last failed database call.
        /// </summary>
        private static string _cnMsg = "";

        /// <summary>
        /// The reader that _executeQuerySqlCmd left open for its caller.
        /// </summary>
        private static MySqlDataReader _rdr = null;

        /// <summary>
        /// Opens the one connection in _cn, to the database udidb on the SqlIP and SqlPort settings.
        /// A changed SqlIP setting drops the old connection and makes a new one. A reader still open
        /// from an earlier query is closed first, since a connection serves one reader at a time.
        /// </summary>
        private static void _openSqlConnection()
        {
            string sIP = Setting.GetSqlIP();
            if (_cn != null && _sqlIP != sIP)
            {
                _deleteSqlConnection();
            }
            if (_cn == null)
            {
                MySqlConnectionStringBuilder builder = new MySqlConnectionStringBuilder();
                builder.Server = sIP;
                builder.Port = (uint)Setting.GetSqlPort();
                builder.UserID = Setting.GetUsername();
                builder.Password = Setting.GetUserPassword();
                builder.Database = "udidb";
                builder.CharacterSet = "utf8mb4";
                _cn = new MySqlConnection(builder.ConnectionString);
                _sqlIP = sIP;
            }
            if (_rdr != null)
            {
                _rdr.Close();
                _rdr = null;
            }
            if (_cn.State != System.Data.ConnectionState.Open)
            {
                _cn.Open();
            }
        }

        private static MySqlCommand _newSqlCommand(string sql, MySqlParameter[] args)
        {
            _openSqlConnection();
            MySqlCommand cmd = new MySqlCommand(sql, _cn);
            cmd.Parameters.AddRange(args);
            return cmd;
        }

        /// <summary>
        /// Runs one statement. On failure _cnMsg gets the error text and false is returned.
        /// </summary>
        private static bool _executeSingleSqlCmd(string sql, params MySqlParameter[] args)
        {
            try
            {
                _newSqlCommand(sql, args).ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                _cnMsg = ex.Message;
                _closeSqlConnection();
                return false;
            }
        }

        /// <summary>
        /// Runs one query and leaves its reader open for the caller, who ends it with
        /// _closeSqlConnection(). On failure rdr is null, _cnMsg gets the error text and false is
        /// returned.
        /// </summary>
        private static bool _executeQuerySqlCmd(string sql, out MySqlDataReader rdr, params MySqlParameter[] args)
        {
            rdr = null;
            try
            {
                _rdr = rdr = _newSqlCommand(sql, args).ExecuteReader();
                return true;
            }
            catch (Exception ex)
            {
                _cnMsg = ex.Message;
                _closeSqlConnection();
                return false;
            }
        }

        /// <summary>
        /// Closes the open reader and the connection. The next command opens the connection again.
        /// </summary>
        private static void _closeSqlConnection()
        {
            try
            {
                if (_rdr != null)
                {
                    _rdr.Close();
                }
                if (_cn != null)
                {
                    _cn.Close();
                }
            }
            catch
            {
            }
            _rdr = null;
        }

        private static void _deleteSqlConnection()
        {
            _closeSqlConnection();
            if (_cn != null)
            {
                _cn.Dispose();
                _cn = null;
            }
            _sqlIP = null;
        }

        /// <summary>
        /// "yyyy/MM/dd HH:mm:ss.fffffff": the string order is the time order, which history sorting
        /// relies on. The fraction is kept to the tick, since versions written within one
        /// millisecond must still get distinct tags.
        /// </summary>
        private static string _dateTimeToString(DateTime date)
        {
            return DateToString(date) + " " + TimeToString(date) + "." + (date.Ticks % TimeSpan.TicksPerSecond).ToString("0000000");
        }

        /// <summary>
        /// The udisubmit row of this code, or null when there is none or the query fails.
        /// </summary>
        public static SubmitRecord QuerySubmitUDI(string sUDI)
        {
            MySqlDataReader rdr;
            if (!_executeQuerySqlCmd("SELECT UDI, variable, count, user, date FROM udidb.udisubmit WHERE UDI = @udi", out rdr,
                new MySqlParameter("@udi", sUDI)))
            {
                return null;
            }
            SubmitRecord rec = null;
            if (rdr.Read())
            {
                rec = new SubmitRecord();
                rec.UDI = rdr[0].ToString();
                rec.Variable = rdr[1].ToString();
                rec.Count = rdr.IsDBNull(2) ? 1 : rdr.GetInt32(2);
                rec.User = rdr[3].ToString();
                rec.Date = rdr.GetDateTime(4);
            }
            _closeSqlConnection();
            return rec;
        }

        /// <summary>
        /// The latest print-log row of this code, or null when there is none. A database error
        /// returns null too, shown in a message box when bShowError is set.
        /// </summary>
        public static PrintRecord QueryPrintUDI(string sUDI, bool bShowError)
        {
            MySqlDataReader rdr;
            if (!_executeQuerySqlCmd("SELECT UDI, count, lotidx, date, user, tag, remark FROM udidb.udiprint WHERE UDI = @udi ORDER BY date DESC LIMIT 1", out rdr,
                new MySqlParameter("@udi", sUDI)))
            {
                if (bShowError)
                {
                    MessageBox.Show(_cnMsg, "Database Error");
                }
                return null;
            }
            PrintRecord rec = null;
            if (rdr.Read())
            {
                rec = new PrintRecord();
                rec.UDI = rdr[0].ToString();
                rec.Count = rdr.GetInt32(1);
                rec.LotIdx = rdr.GetInt32(2);
                rec.Date = rdr.GetDateTime(3);
                rec.Usr = rdr[4].ToString();
                rec.Tag = rdr[5].ToString();
                rec.Remark = rdr[6].ToString();
            }
            _closeSqlConnection();
            return rec;
        }
    }
}
