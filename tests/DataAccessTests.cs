/*
 * Exercises DataAccess against a live database through System.Data.SqlClient. Before any test
 * runs, the static constructor uses RunQuery to create, in MariaDB syntax, a procedure with out
 * parameters, a function, and a procedure that returns two result sets. The tests then check how
 * queries, parameters, result shapes, a failed pooled open and a server error come back.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using Xunit;

public class DataAccessTests
{
    static DataAccessTests()
    {
        DataAccess dal = new DataAccess();
        dal.RunQuery("CREATE OR REPLACE PROCEDURE TestAdd(IN A INT, IN Label VARCHAR(20), OUT Total INT, OUT Note VARCHAR(40)) " +
            "BEGIN SET Total = A + 1; SET Note = CONCAT(Label, '!'); END");
        dal.RunQuery("CREATE OR REPLACE FUNCTION TestStatus(Code INT) RETURNS INT RETURN Code * 2");
        dal.RunQuery("CREATE OR REPLACE PROCEDURE TestSets() BEGIN " +
            "SELECT 1 AS N, 'a' AS Name UNION ALL SELECT 2, 'b'; SELECT CAST(3.5 AS DECIMAL(10,2)) AS Price, NULL AS Nothing; END");
    }

    [Fact]
    public void RunQueryGivesTheRowsAsADataSet()
    {
        DataSet ds = new DataAccess().RunQuery("SELECT UserId, UserName, CAST('2024-03-05 10:30:00' AS DATETIME) AS At, 2.5E0 AS Ratio FROM Users WHERE UserId = 1");
        DataRow row = ds.Tables[0].Rows[0];
        Assert.Equal(1, row["UserId"]);
        Assert.Equal("admin", row["UserName"]);
        // The DATETIME and the double literal must come back as .NET DateTime and double values,
        // not as text.
        Assert.Equal(new DateTime(2024, 3, 5, 10, 30, 0), row["At"]);
        Assert.Equal(2.5, row["Ratio"]);
    }

    [Fact]
    public void RunProcPassesInAndOutParametersAndGivesTheReturnStatus()
    {
        DataAccess dal = new DataAccess();
        IDbDataParameter total = dal.MakeOutParams("@Total", SqlDbType.Int, 4);
        IDbDataParameter note = dal.MakeParameter("@Note", dal.EnumFromString("nvarchar"), 40, ParameterDirection.Output, null);
        int status = dal.RunProc("TestAdd", new IDbDataParameter[] {
            dal.MakeInParams("@A", SqlDbType.Int, 4, 41), dal.MakeInParams("@Label", SqlDbType.NVarChar, 20, "it's"), total, note });
        // A plain procedure's status is 0, and the out parameters carry 41 + 1 = 42 and Label with
        // an exclamation mark appended.
        Assert.Equal(0, status);
        Assert.Equal(42, total.Value);
        Assert.Equal("it's!", note.Value);
        IDbDataParameter noNote = dal.MakeOutParams("@Note", SqlDbType.NVarChar, 40);
        dal.RunProc("TestAdd", new IDbDataParameter[] { dal.MakeInParams("@A", SqlDbType.Int, 4, 1),
            dal.MakeInParams("@Label", SqlDbType.NVarChar, 20, null), dal.MakeOutParams("@Total", SqlDbType.Int, 4), noNote });
        // A null Label makes CONCAT give NULL, which must arrive as DBNull rather than as an empty
        // string.
        Assert.Equal(DBNull.Value, noNote.Value);
        // For a function the return status is its result: 21 doubled gives 42.
        Assert.Equal(42, dal.RunProc("TestStatus", new IDbDataParameter[] { dal.MakeInParams("@Code", SqlDbType.Int, 4, 21) }));
    }

    [Fact]
    public void RunProcFillsADataSetADataTableAndADataReader()
    {
        DataAccess dal = new DataAccess();
        DataSet ds = null;
        dal.RunProc("TestSets", ref ds);
        Assert.Equal(2, ds.Tables.Count);
        Assert.Equal("b", ds.Tables[0].Rows[1]["Name"]);
        Assert.Equal(3.5m, ds.Tables[1].Rows[0]["Price"]);
        Assert.Equal(DBNull.Value, ds.Tables[1].Rows[0]["Nothing"]);
        DataTable dt = new DataTable();
        dal.RunProc("TestSets", new IDbDataParameter[0], ref dt);
        Assert.Equal(2, dt.Rows.Count);
        IDataReader reader = null;
        dal.RunProc("TestSets", new IDbDataParameter[0], ref reader);
        using (reader)
        {
            // Two reads reach the second row of the first set, where N is 2; NextResult then moves
            // to the set that holds Price.
            Assert.True(reader.Read() && reader.Read());
            Assert.Equal(2, reader["N"]);
            Assert.True(reader.NextResult() && reader.Read());
            Assert.Equal(3.5m, reader["Price"]);
        }
        // The overload that takes only a name returns the status, which is 0 for this procedure.
        Assert.Equal(0, dal.RunProc("TestSets"));
    }

    [Fact]
    public void AFailedPooledOpenRetriesWithPoolOff()
    {
        DataAccess dal = new DataAccess();
        // Reflection swaps the private pooled connection string for one with a wrong password. The
        // query must still return the admin row, so the failed open has to be retried with other
        // settings.
        typeof(DataAccess).GetField("DBPoolConString", BindingFlags.NonPublic | BindingFlags.Instance)
            .SetValue(dal, "Data Source=127.0.0.1,14330;User ID=backend;Password=wrong;Initial Catalog=backend;Pooling=true;");
        Assert.Equal("admin", dal.RunQuery("SELECT UserName FROM Users WHERE UserId = 1").Tables[0].Rows[0][0]);
    }

    [Fact]
    public void ASqlErrorSurfacesAsSqlException()
    {
        SqlException e = Assert.Throws<SqlException>(() => new DataAccess().RunQuery("SELECT * FROM NoSuchTable"));
        Assert.Contains("NoSuchTable", e.Errors[0].Message);
    }
}
