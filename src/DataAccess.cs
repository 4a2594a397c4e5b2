using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

/// <summary>
/// Each instance keeps one connection in a field. Calls on the same instance must not overlap. Each
/// Run method opens it lazily and disposes it afterwards.
/// </summary>
public class DataAccess : MVPClassLib.DataAccess.IDataAccess
{
    // Member Variables
    private string DBPoolConString;
    private string DBNonPoolConString;
    private SqlConnection sqlConn;
    private int TIMEOUT = 90;

    private string strDBServer = "DBServer";
    private string strDBCredential = "DBCredential";

    // Constructors and Destructors
    public DataAccess(string DBServer = "DBServer",string DBCredential = "DBCredential")
    {
        strDBServer = DBServer;
        strDBCredential = DBCredential;
        this.sqlConn = null;
    }

    // Methods
    public DataSet RunQuery(string Query)
    {
        DataSet dstemp = new DataSet();
        OpenDB();
        SqlCommand sqlCom = new SqlCommand(Query, sqlConn);
        sqlCom.CommandType = CommandType.Text;
        SqlDataAdapter da = new SqlDataAdapter(sqlCom);
        da.Fill(dstemp);
        sqlCom.Dispose();
        Dispose();
        return dstemp;

    }
    /// <summary>
    /// Run a procedure and return an integer result.
    /// </summary>
    /// <param name="procName">The name of the procedure.</param>
    public int RunProc(string procName)
    {
        SqlCommand cmd = (SqlCommand)CreateCommand(procName, null);
        cmd.ExecuteNonQuery();
        cmd.Dispose();
        Dispose();
        // The ReturnValue parameter was added by CreateCommand and is filled once ExecuteNonQuery
        // completes.
        return (int)cmd.Parameters["ReturnValue"].Value;
    }

    /// <summary>
    /// Run a procedure and return an integer result with specified parameters.
    /// </summary>
    /// <param name="procName">The name of the procedure.</param>
    /// <param name="params">Parameters required by the procedure.</param>
    public int RunProc(string procName, IDbDataParameter[] @params)
    {
        SqlCommand cmd = (SqlCommand)CreateCommand(procName, @params);
        cmd.ExecuteNonQuery();
        cmd.Dispose();
        Dispose();
        return (int)cmd.Parameters["ReturnValue"].Value;
    }

    public void RunProc(string procName, ref DataSet dataSetObject)
    {
        SqlCommand cmd = (SqlCommand)CreateCommand(procName, null);
        SqlDataAdapter da = new SqlDataAdapter(cmd);
        DataSet ds = new DataSet();
        da.Fill(ds);
        dataSetObject = ds;
        cmd.Dispose();
        Dispose();
    }
    public void RunProc(string procName, IDbDataParameter[] @params, ref DataSet dataSetObject)
    {
        SqlCommand cmd = (SqlCommand)CreateCommand(procName, @params);
        SqlDataAdapter da = new SqlDataAdapter(cmd);
        DataSet ds = new DataSet();
        da.Fill(ds);
        dataSetObject = ds;
        cmd.Dispose();
        Dispose();
    }
    public void RunProc(string procName, IDbDataParameter[] @params, ref DataTable dataSetObject)
    {
        SqlCommand cmd = (SqlCommand)CreateCommand(procName, @params);
        SqlDataAdapter da = new SqlDataAdapter(cmd);
        // Rows are appended to the caller's table, which must not be null.
        da.Fill(dataSetObject);
        cmd.Dispose();
        Dispose();
    }
    public void RunProc(string procName, IDbDataParameter[] @params, ref IDataReader dataReader)
    {
        SqlCommand cmd = (SqlCommand)CreateCommand(procName, @params);
        // With CloseConnection, the reader owns the connection and closes it when the reader is
        // closed. The field is cleared so Dispose on this instance leaves it alone and the next
        // call opens a fresh one.
        dataReader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
        sqlConn = null;
    }
    // Utility methods
    public IDbCommand CreateCommand(string procName, IDbDataParameter[] @params)
    {
        // OpenDB runs before the command is built. It builds the connection string, which also
        // loads TIMEOUT, so the configured timeout is in place when CommandTimeout is assigned
        // below.
        OpenDB();
        SqlCommand cmd = new SqlCommand(procName, sqlConn);
        cmd.CommandTimeout = TIMEOUT;
        cmd.CommandType = CommandType.StoredProcedure;
        if (@params != null)
        {
            foreach(IDbDataParameter parm in @params)
            {
                // Every parameter must be a SqlParameter, or the cast throws. A SqlParameter can
                // belong to only one command's collection, so a parameter array cannot be passed
                // to a second call.
                SqlParameter spParam=(SqlParameter)parm;
                cmd.Parameters.Add(spParam);          
            }
        }
        // add a return code
        cmd.Parameters.Add(new SqlParameter("ReturnValue",
            SqlDbType.Int, 4, ParameterDirection.ReturnValue,
            false, 0, 0, string.Empty, DataRowVersion.Default, null));
        
        return cmd;
    }

    public IDbDataParameter MakeInParams(string paramName, SqlDbType paramType, int size, object obj)
    {
        return MakeParameter(paramName,paramType,size,ParameterDirection.Input,obj);
    }

    public IDbDataParameter MakeOutParams(string paramName, SqlDbType paramType, int size)
    {
        return MakeParameter(paramName,paramType,size,ParameterDirection.Output,null);
    }
    public IDbDataParameter MakeParameter(string paramName, SqlDbType paramType, int size,ParameterDirection paramDirection, object obj)
    {
        SqlParameter devParameter = null;

        // A size of 0 or less leaves the size to the provider.
        if (size > 0)
        {
            devParameter = new SqlParameter(paramName, paramType, size);
        }
        else
        {
            devParameter = new SqlParameter(paramName, paramType);
        }
        devParameter.Direction = paramDirection;
        // An output parameter with no value is left unset. Any other null is sent as DBNull:
        // MakeInParams("@x", SqlDbType.Int, 0, null) sends NULL.
        if(!(devParameter.Direction ==ParameterDirection.Output && obj ==null ))
            devParameter.Value=obj ?? DBNull.Value;
        return devParameter;
    }

    public string getPoolConSting()
    {
        // Built once per instance and cached. TIMEOUT is refreshed only at that moment.
        if (DBPoolConString == null)
        {
            string strServerName = ConfigurationManager.AppSettings.Get(this.strDBServer);
            string strCredentials = ConfigurationManager.AppSettings.Get(this.strDBCredential);
            string strDBDetails = ConfigurationManager.AppSettings.Get("PoolOn");
            try
            {
                // A missing setting converts to 0 and a non-numeric one throws. Both fall back to
                // 90 seconds.
                TIMEOUT = Convert.ToInt32(ConfigurationManager.AppSettings.Get("TIMEOUT"));
                if (TIMEOUT == 0)
                {
                    TIMEOUT = 90;
                }

            }
            catch
            {
                TIMEOUT = 90;
            }
            // The parts are joined with no separator, so each app setting must carry its own
            // delimiters, such as a trailing ';'.
            DBPoolConString = strServerName + strCredentials + strDBDetails;
        }
        return DBPoolConString;
    }
    public string getnonPoolConString()
    {
        if (DBNonPoolConString == null)
        {
            string strServerName = ConfigurationManager.AppSettings.Get(this.strDBServer);
            string strCredentials = ConfigurationManager.AppSettings.Get(this.strDBCredential);
            string strDBDetails = ConfigurationManager.AppSettings.Get("PoolOff");
            try
            {
                TIMEOUT = Convert.ToInt32(ConfigurationManager.AppSettings.Get("TIMEOUT"));
                if (TIMEOUT == 0)
                {
                    TIMEOUT = 90;
                }

            }
            catch
            {
                TIMEOUT = 90;
            }
            DBNonPoolConString = strServerName + strCredentials + strDBDetails;
        }
        return DBNonPoolConString;
    }

    public void OpenDB()
    {
        if (this.sqlConn == null)
        {
            try
            {
                sqlConn = new SqlConnection(getPoolConSting());
                sqlConn.Open();
            }
            catch (SqlException)
            {
                // If opening with the pooled string fails, the non-pooled string is tried once. A
                // failure there propagates to the caller.
                if (sqlConn.State == ConnectionState.Closed)
                {
                    sqlConn.Close();
                    sqlConn = new SqlConnection(getnonPoolConString());
                    sqlConn.Open();
                }
            }
        }
    }

    public void Dispose()
    {
        if (sqlConn != null)
        {
            sqlConn.Dispose();
            sqlConn = null;
        }
    }

    /// <summary>
    /// Close leaves the field non-null, so OpenDB will not reopen it. Only Dispose resets it.
    /// </summary>
    public void Close()
    {
        if (sqlConn != null)
        {
            sqlConn.Close();
        }
    }

    /// <summary>
    /// This method is used to convert the incoming string value into an enum of type SqlDbType.
    /// It will first try to see if the string is valid for the enum, and if so, will cast into
    /// the particular enumerated type based on the ASCII text value. If not, it will return a
    /// default value of SqlDbType.Variant.
    /// </summary>
    /// <param name="strName">The string representation of the enumerated SqlDbType.</param>
    /// <returns>The enumerated type, or a default value of SqlDbType.Variant.</returns>
    public SqlDbType EnumFromString(string strName)
    {
        // Matching ignores case: "nvarchar" gives SqlDbType.NVarChar. An unknown name gives
        // Variant.
        SqlDbType enumValue = SqlDbType.Variant;

        //Get the enum names for the SqlDbType
        string[] enumNames = typeof(SqlDbType).GetEnumNames();

        //iterate over the names to see if the input string value matches any of the enum types
        for (int i = 0; i < enumNames.Length; i++)
        {
            //if matching, convert and break!
            if (enumNames[i].ToUpper() == strName.ToUpper())
            {
                enumValue = StringToEnum<SqlDbType>(enumNames[i]);
                break;
            }
        }
        //return the parsed type
        return enumValue;
    }

    /// <summary>
    /// Convert a string to an Enum of the same name, or default value if not valid
    /// </summary>
    public T StringToEnum<T>(string name)
    {
        // Names are always looked up in SqlDbType whatever T is, and the match is case-sensitive.
        // A miss returns default(T).
        string[] names = Enum.GetNames(typeof(SqlDbType));
        if (names.Contains(name))
        {
            return (T)Enum.Parse(typeof(SqlDbType), name);
        }
        return default(T);
    }
}
