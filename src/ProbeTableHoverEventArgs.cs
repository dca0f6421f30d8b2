/// <summary>
/// Sent when a probe table's hover or its draggable miniature opens or closes, with the state
/// the table was in at that moment.
/// </summary>
public class ProbeTableHoverEventArgs : BaseNotificationEventArgs
{
    public readonly TableState tableState;

    public ProbeTableHoverEventArgs(TableState tableState, string message = null) : base(message)
    {
        this.tableState = tableState;
    }
}
