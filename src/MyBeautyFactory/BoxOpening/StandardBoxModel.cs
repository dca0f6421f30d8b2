
/*
 * Describes a gift box. Its look comes from the box assets database by box type, its title is the
 * given tag, and its rewards are credited as gift rewards. The base model takes the reward list,
 * the callbacks and the save flag. This subclass only supplies box-specific answers and the
 * treatment icons.
 */
namespace MyBeautyFactory.BoxOpening
{
    public class StandardBoxModel : BaseBoxModel
    {
        private string tag;
        private UnityEngine.Sprite[] treatmentIcons;

        public StandardBoxModel(BoxAssetsDatabase.BoxAssetsType boxType, string tag, UnityEngine.Sprite[] treatmentIcons, 
            System.Collections.Generic.List<GiftReward> rewards, System.Action onSaveCallback = null, System.Action onCloseCallback = null, bool instantSave = true) 
            : base(rewards, onSaveCallback, onCloseCallback, instantSave)
        {
            this.tag = tag;
            // The box type is kept in the inherited arb field, which both GetAssets and GetBoxType
            // read.
            this.arb = boxType;
            this.treatmentIcons = treatmentIcons;
        }

        public override BoxAssetsDatabase.BoxAssets GetAssets()
        {
            return ResourcesHolder.Get().boxAssetsDatabase.GetBoxAssets(arb);
        }

        public override EconomySource GetEconomySource()
        {
            return EconomySource.GiftReward;
        }

        public override string GetTopTitle()
        {
            return tag;
        }

        public UnityEngine.Sprite[] GetTreatmentIcons()
        {
            return treatmentIcons;
        }

        public override BoxAssetsDatabase.BoxAssetsType GetBoxType()
        {
            return arb;
        }

        /// <summary>
        /// Empty, so collecting this box reports nothing from here.
        /// </summary>
        protected override void ReportBoxCollected()
        {
        }
    }
}
