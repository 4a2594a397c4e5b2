namespace MVPClassLib.Views
{
    /// <summary>
    /// The view of a page (MVP); BasePage clears its variables on a first load.
    /// </summary>
    public interface IView
    {
        void ClearVariables();
    }
}
