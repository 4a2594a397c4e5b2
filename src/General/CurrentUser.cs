/*
 * Keeps the signed-in user's id, e-mail address, menu table and rights table in the current
 * request's session, one session key per value. Every property therefore needs HttpContext.Current
 * with a session, or it throws.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;

namespace AlravanMVP.General
{
    /// <summary>
    /// The signed-in user, kept in session; the sign-in sets it.
    /// MenuDataTable and UserRightsData share their session keys with CommonProperties.
    /// </summary>
    public static class CurrentUser
    {
        private static HttpSessionState Session
        {
            get
            {
                return HttpContext.Current.Session;
            }
        }

        /// <summary>
        /// 0 when nobody is signed in.
        /// </summary>
        public static int UserId
        {
            get
            {
                // Convert.ToInt32 turns the null of a missing key into 0.
                return Convert.ToInt32(Session["UserId"]);
            }
            set
            {
                Session["UserId"] = value;
            }
        }

        /// <summary>
        /// Another name for UserId: both read and write the same key.
        /// </summary>
        public static int LoggedInUserId
        {
            get
            {
                return UserId;
            }
            set
            {
                UserId = value;
            }
        }

        public static string UserEmailID
        {
            get
            {
                // Convert.ToString gives an empty string for a missing key.
                return Convert.ToString(Session["UserEmailID"]);
            }
            set
            {
                Session["UserEmailID"] = value;
            }
        }

        public static DataTable MenuDataTable
        {
            get
            {
                // The cast gives null for a missing key and throws InvalidCastException if
                // anything but a DataTable is stored under it.
                return (DataTable)Session["_MenuDataTable"];
            }
            set
            {
                Session["_MenuDataTable"] = value;
            }
        }

        public static DataTable UserRightsData
        {
            get
            {
                return (DataTable)Session["_UserRightsData"];
            }
            set
            {
                Session["_UserRightsData"] = value;
            }
        }
    }
}
