/// <summary>
/// Lists the events on which a dialog closes itself.
/// </summary>
public enum CloseTrigger
{
    //go for next tap
    NextTap,
    //go to next match
    NextMatch,
    //handle self
    HandleSelf,
    //state change
    StateChange,
    //short delay
    ShortDelay
}
