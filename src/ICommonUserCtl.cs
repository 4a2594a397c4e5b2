/*
 * Declares an interface with no members.
 */
namespace MVPClassLib
{
    public interface ICommonUserCtl
    {
    }
}
