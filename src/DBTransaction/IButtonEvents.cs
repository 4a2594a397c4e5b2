/*
 * Callbacks a page implements for the five toolbar buttons, each returning bool.
 */
using System.Web;

namespace DBTransaction
{      
    public interface IButtonEvents
    {
        bool AddButtonClicked();
        bool EditButtonClicked();
        bool DeleteButtonClicked();
        bool SaveButtonClicked();
        bool CancelButtonClicked();
    }
}
