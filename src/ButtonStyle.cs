/// <summary>
/// Lists dialog button styles; Confirm is the zero default value.
/// </summary>
public enum ButtonStyle
{
    Confirm,
    Reject,
    Social
}
