/*
 * Serializable settings for one UiPanel type, holding two lists of other UiPanel values.
 */
using System;
using System.Collections.Generic;

[Serializable]
public struct UIObjectBehaviour
{
    public UiPanel panelType;
    public List<UiPanel> panelsRequestingToWait;
    public List<UiPanel> neverClosedBy;
}
