/*
 * Declares an interface with no members.
 */
namespace MVPClassLib.DataAccess
{
    public interface IDataAccess
    {
    }
}
