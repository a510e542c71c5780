/// <summary>
/// An alert view: gets the parameter it was opened with.
/// </summary>
public interface AlertHandler
{
    void F_ShowAlert(string Parameter);
}
