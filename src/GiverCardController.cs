/// <summary>
/// Friend card controller that adds no extra behaviours and does nothing on visit.
/// </summary>
public class GiverCardController : BaseFriendCardController {
    protected override void AddAdditionalBehaviours(Hospital.IFollower person) { }
    protected override void OnVisiting() { }
}
