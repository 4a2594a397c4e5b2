/*
 * Declares two public connection-string fields; the class itself neither sets nor reads them.
 */
using System.Data.SqlClient;

class DBConnection
{
    public string DBPoolConString;
    public string DBNonPoolConString;    
}
