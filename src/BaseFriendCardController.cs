using Hospital;
using UnityEngine;

/// <summary>
/// Base of a card that shows another player. Initialize hands the player to the card, whose
/// subclass adds its own behaviour; Visit lets the subclass react, then visits the player's spa.
/// </summary>
public abstract class BaseFriendCardController : MonoBehaviour
{
    protected IFollower person;

    public void Initialize(IFollower person)
    {
        this.person = person;
        AddAdditionalBehaviours(person);
    }

    public void Visit()
    {
        if (person == null)
        {
            return;
        }
        OnVisiting();
        VisitingController.Instance.Visit(person.SaveID, false);
    }

    protected abstract void AddAdditionalBehaviours(IFollower person);

    protected abstract void OnVisiting();
}
