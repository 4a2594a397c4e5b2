namespace AlravanMVP.General
{
    public class CommonFunctions
    {
        protected DataAccess DAL;

        public CommonFunctions(DataAccess objDAL)
        {
            DAL = objDAL;
        }
    }

    public class AdminCommonFunctions : CommonFunctions
    {
        public AdminCommonFunctions(DataAccess objDAL) : base(objDAL)
        {
        }
    }
}
