using System.Text;
using Amazon.DynamoDBv2.DataModel;

namespace Hospital
{
    /// <summary>
    /// The account row of one signed-in identity: the save it plays and the login providers linked
    /// to it.
    /// </summary>
    [DynamoDBTable("Users")]
    public class UserModel
    {
        public enum Providers
        {
            FACEBOOK,
            GAMECENTER
        }

        /// <summary>
        /// The Cognito identity (with the save postfix) this row belongs to.
        /// </summary>
        [DynamoDBHashKey]
        public string ID;

        [DynamoDBProperty]
        public string SaveID;

        [DynamoDBProperty]
        public string FacebookID;

        [DynamoDBProperty]
        public string GameCenterID;

        /// <summary>
        /// The provider id linked to this account, or null when that provider is not linked.
        /// </summary>
        public string GetProviderID(Providers provider)
        {
            return provider == Providers.FACEBOOK ? FacebookID : GameCenterID;
        }

        public void SetProviderID(Providers provider, string providerID)
        {
            if (provider == Providers.FACEBOOK)
            {
                FacebookID = providerID;
            }
            else
            {
                GameCenterID = providerID;
            }
        }

        /// <summary>
        /// A readable one-line form for the log.
        /// </summary>
        public string Preety()
        {
            StringBuilder text = new StringBuilder();
            text.Append("UserModel { ID: ").Append(ID ?? "null");
            text.Append(", SaveID: ").Append(SaveID ?? "null");
            text.Append(", FacebookID: ").Append(FacebookID ?? "null");
            text.Append(", GameCenterID: ").Append(GameCenterID ?? "null");
            text.Append(" }");
            return text.ToString();
        }
    }
}
