namespace SimpleHID.Report
{
    /// <summary>
    /// Common base for button items; it declares no members of its own.
    /// </summary>
    public abstract class ButtonBaseItem
    {
    }
}
