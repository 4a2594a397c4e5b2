/*
 * Two classes, each with only a constructor that takes a DataAccess and does nothing with it.
 */
namespace AlravanMVP.General
{
    public class CommonFunctions
    {
        public CommonFunctions(DataAccess objDAL)
        {
        }
    }

    public class AdminCommonFunctions
    {
        public AdminCommonFunctions(DataAccess objDAL)
        {
        }
    }
}
