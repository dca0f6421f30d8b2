/*
 * Maps each UI panel type to its behaviour entry from a serialized list.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIBehaviourDatabase : ScriptableObject
{
    private Dictionary<UiPanel, UIObjectBehaviour> _panelBehaviour;

    [SerializeField]
    private List<UIObjectBehaviour> UiObjectBehaviours;

    [HideInInspector]
    public Dictionary<UiPanel, UIObjectBehaviour> panelBehaviour
    {
        get
        {
            // The map is built from the list once, on first access. Later changes to the list are
            // not picked up, and Dictionary.Add throws if two entries share a panelType.
            if (_panelBehaviour == null)
            {
                _panelBehaviour = new Dictionary<UiPanel, UIObjectBehaviour>();
                foreach (var spwanable in UiObjectBehaviours)
                {
                    _panelBehaviour.Add(spwanable.panelType, spwanable);
                }
                return _panelBehaviour;
            }
            else
            {
                return _panelBehaviour;
            }

        }
    }
}
