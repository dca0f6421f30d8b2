namespace Hospital
{
    /// <summary>
    /// Base of the models that stand for another player known by the id of their save.
    /// </summary>
    public class BaseUserModel
    {
        protected string SaveID;

        public BaseUserModel(string SaveID)
        {
            this.SaveID = SaveID;
        }

        public string GetSaveID()
        {
            return SaveID;
        }
    }
}
