/*
 * Component holding inspector-assigned sprite arrays for each body and clothing part, with
 * separate front and back sets for head and torso.
 */
using UnityEngine;

public class PersonParts : MonoBehaviour
{
    public Sprite[] ApronList;
    public Sprite[] ArmsList;
    public Sprite[] CalfList;
    public Sprite[] FootList;
    public Sprite[] HandsList;
    public Sprite[] HeadListBack;
    public Sprite[] HeadListFront;
    public Sprite[] StomachList;
    public Sprite[] ThighList;
    public Sprite[] TorsoListBack;
    public Sprite[] TorsoListFront;
}
