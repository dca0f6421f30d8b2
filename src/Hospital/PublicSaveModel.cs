using Amazon.DynamoDBv2.DataModel;

namespace Hospital
{
    /// <summary>
    /// The part of a player's save that other players may read: name, level, linked Facebook id
    /// and whether the plantation, a treatment room or the epidemic building waits for help.
    /// </summary>
    [DynamoDBTable("PublicSaves")]
    public class PublicSaveModel
    {
        [DynamoDBHashKey]
        public string SaveID;

        [DynamoDBProperty]
        public string Name;

        [DynamoDBProperty]
        public int Level = 1;

        [DynamoDBProperty]
        public string FacebookID;

        [DynamoDBProperty]
        public bool PlantationHelpRequest;

        [DynamoDBProperty]
        public bool TreatmentHelpRequest;

        [DynamoDBProperty]
        public bool EpidemyHelpRequest;
    }
}
