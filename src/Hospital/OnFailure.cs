using System;

namespace Hospital
{
    /// <summary>
    /// Failure callback shared by the connectors and use cases; the exception may be null when
    /// the failure has no cause to report.
    /// </summary>
    public delegate void OnFailure(Exception ex);
}
