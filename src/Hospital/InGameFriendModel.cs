using Amazon.DynamoDBv2.DataModel;

namespace Hospital
{
    /// <summary>
    /// One side of an in-game friendship: the row of MeSaveID about SaveID. Every friendship is
    /// stored twice, once for each player (CreateRevesedModel gives the other side). An invitation
    /// carries the time it runs out; accepting it removes that time, so a row without one is an
    /// accepted friendship. InvitingSaveID tells who sent the invitation.
    /// </summary>
    [DynamoDBTable("InGameFriends")]
    public class InGameFriendModel
    {
        /// <summary>
        /// Seconds an invitation waits for an answer before it runs out.
        /// </summary>
        private const long INVITATION_LIFETIME = 7 * 24 * 60 * 60;

        [DynamoDBHashKey]
        public string MeSaveID;

        [DynamoDBRangeKey]
        public string SaveID;

        [DynamoDBProperty]
        public string InvitingSaveID;

        /// <summary>
        /// When the invitation was sent (Unix seconds); friendships are listed in this order.
        /// </summary>
        [DynamoDBProperty]
        public long InvitationTimestamp;

        /// <summary>
        /// When an unanswered invitation runs out (Unix seconds); null once accepted.
        /// </summary>
        [DynamoDBProperty]
        public long? ExpireTime;

        public InGameFriendModel()
        {
        }

        /// <summary>
        /// A new invitation from invitingSaveID, seen from meSaveID's side, running out after the
        /// invitation lifetime.
        /// </summary>
        public InGameFriendModel(string meSaveID, string saveID, string invitingSaveID)
        {
            MeSaveID = meSaveID;
            SaveID = saveID;
            InvitingSaveID = invitingSaveID;
            InvitationTimestamp = ServerTime.getTime();
            ExpireTime = InvitationTimestamp + INVITATION_LIFETIME;
        }

        public bool Accepted
        {
            get { return ExpireTime == null; }
        }

        /// <summary>
        /// An invitation nobody accepted before its time ran out; the friendship list skips it.
        /// </summary>
        public bool IsExpired
        {
            get { return ExpireTime != null && ExpireTime.Value < ServerTime.getTime(); }
        }

        public bool IsFriend()
        {
            return Accepted;
        }

        /// <summary>
        /// An open invitation this side sent: it can be taken back.
        /// </summary>
        public bool CanIRevoke()
        {
            return !Accepted && InvitingSaveID == MeSaveID;
        }

        /// <summary>
        /// An open invitation the other player sent: it can be accepted or rejected.
        /// </summary>
        public bool CanIAccept()
        {
            return !Accepted && InvitingSaveID != MeSaveID;
        }

        public void RemoveExpireTime()
        {
            ExpireTime = null;
        }

        /// <summary>
        /// The same friendship seen from the other player's side.
        /// </summary>
        public static InGameFriendModel CreateRevesedModel(InGameFriendModel model)
        {
            return new InGameFriendModel()
            {
                MeSaveID = model.SaveID,
                SaveID = model.MeSaveID,
                InvitingSaveID = model.InvitingSaveID,
                InvitationTimestamp = model.InvitationTimestamp,
                ExpireTime = model.ExpireTime
            };
        }
    }
}
