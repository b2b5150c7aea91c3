/*
 * Runs SQL Server commands on a new connection per call, using the string from Helper.GetCon. The
 * DataSet, non-query and scalar methods share Run, which opens the connection, attaches optional
 * parameters, executes and disposes. ExeDataReader instead leaves its connection open for the
 * caller.
 */
using System;
using System.Data;
using System.Data.SqlClient;

/// <summary>
/// 数据库访问（SQL Server）
/// </summary>
public class DBHelper
{
    /// <summary>
    /// Holds no per-instance state; callers share this one instance.
    /// </summary>
    public static readonly DBHelper Instance = new DBHelper();

    // 在新连接上执行命令，参数用完后移除以便调用方再次使用
    T Run<T>(string sql, SqlParameter[] paras, Func<SqlCommand, T> action)
    {
        using (SqlConnection conn = new SqlConnection(Helper.GetCon()))
        {
            conn.Open();
            SqlCommand cmd = new SqlCommand(sql, conn);
            if (paras != null) cmd.Parameters.AddRange(paras);
            T result = action(cmd);
            // A SqlParameter can belong to only one command's collection. Clearing releases the
            // array so the same parameters can be passed to another call.
            cmd.Parameters.Clear();
            return result;
        }
    }

    public DataSet ExeDataSet(string sql)
    {
        return ExeDataSet(sql, null);
    }

    public DataSet ExeDataSet(string sql, SqlParameter[] paras)
    {
        return Run(sql, paras, cmd => { DataSet ds = new DataSet(); new SqlDataAdapter(cmd).Fill(ds); return ds; });
    }

    public int ExeNonquery(string sql)
    {
        return ExeNonquery(sql, null);
    }

    public int ExeNonquery(string sql, SqlParameter[] paras)
    {
        return Run(sql, paras, cmd => cmd.ExecuteNonQuery());
    }

    public object ExeScalar(string sql)
    {
        return ExeScalar(sql, null);
    }

    public object ExeScalar(string sql, SqlParameter[] paras)
    {
        return Run(sql, paras, cmd => cmd.ExecuteScalar());
    }

    // 调用方读完后关闭，连接随之关闭
    public SqlDataReader ExeDataReader(string sql)
    {
        SqlConnection conn = new SqlConnection(Helper.GetCon());
        conn.Open();
        return new SqlCommand(sql, conn).ExecuteReader(CommandBehavior.CloseConnection);
    }
}
