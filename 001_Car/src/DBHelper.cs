using System;
using System.Data;
using System.Data.SqlClient;

/// <summary>
/// 数据库访问（SQL Server）
/// </summary>
public class DBHelper
{
    public static readonly DBHelper Instance = new DBHelper();

    SqlCommand CreateCommand(SqlConnection conn, string sql, SqlParameter[] paras)
    {
        SqlCommand cmd = new SqlCommand(sql, conn);
        if (paras != null) cmd.Parameters.AddRange(paras);
        return cmd;
    }

    public DataSet ExeDataSet(string sql)
    {
        return ExeDataSet(sql, null);
    }

    public DataSet ExeDataSet(string sql, SqlParameter[] paras)
    {
        using (SqlConnection conn = new SqlConnection(Helper.GetCon()))
        {
            DataSet ds = new DataSet();
            SqlCommand cmd = CreateCommand(conn, sql, paras);
            new SqlDataAdapter(cmd).Fill(ds);
            cmd.Parameters.Clear();
            return ds;
        }
    }

    public int ExeNonquery(string sql)
    {
        return ExeNonquery(sql, null);
    }

    public int ExeNonquery(string sql, SqlParameter[] paras)
    {
        using (SqlConnection conn = new SqlConnection(Helper.GetCon()))
        {
            conn.Open();
            SqlCommand cmd = CreateCommand(conn, sql, paras);
            int n = cmd.ExecuteNonQuery();
            cmd.Parameters.Clear();
            return n;
        }
    }

    public object ExeScalar(string sql)
    {
        return ExeScalar(sql, null);
    }

    public object ExeScalar(string sql, SqlParameter[] paras)
    {
        using (SqlConnection conn = new SqlConnection(Helper.GetCon()))
        {
            conn.Open();
            SqlCommand cmd = CreateCommand(conn, sql, paras);
            object obj = cmd.ExecuteScalar();
            cmd.Parameters.Clear();
            return obj;
        }
    }

    // 调用方读完后关闭，连接随之关闭
    public SqlDataReader ExeDataReader(string sql)
    {
        SqlConnection conn = new SqlConnection(Helper.GetCon());
        conn.Open();
        return new SqlCommand(sql, conn).ExecuteReader(CommandBehavior.CloseConnection);
    }
}
