namespace Lornevia.FormsAndControls
{
    /// <summary>
    /// The columns of a status message list; the list's view sets its columns itself.
    /// </summary>
    public class ColumnsViewModel
    {
    }
}
