using System.Web;

namespace AlravanMVP.General
{
    public static class StateManager
    {
        /// <summary>
        /// True when the session holds the key.
        /// </summary>
        public static bool Exist(string strKey)
        {
            return HttpContext.Current.Session[strKey] != null;
        }
    }
}
