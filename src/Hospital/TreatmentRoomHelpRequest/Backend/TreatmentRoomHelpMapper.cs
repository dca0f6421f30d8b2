/*
 * Converts between the stored DynamoDB models and the game-side help entities in both directions.
 * The list Map joins request models to cure models by matching SaveID and PatientID, giving each
 * package the cures that belong to it. The single-model Map leaves cures null. Medicine goals are
 * stored as one string of "medicine,amount;" entries: StringifyMedicinesAmount writes it and
 * ParseMedicinesAmount reads it back.
 */
using System.Collections.Generic;
using System.Text;

namespace Hospital.TreatmentRoomHelpRequest.Backend
{
    public class TreatmentRoomHelpMapper
    {
        /// <summary>
        /// A single static list reused by every call of the list Map. Each call clears it and
        /// returns the same instance, so a list held from an earlier call is emptied and refilled
        /// by the next call.
        /// </summary>
        private static List<TreatmentHelpPackage> packages = new List<TreatmentHelpPackage>();

        /// <summary>
        /// Compares every cure with every request, so the cost grows as requests times cures, and a
        /// cure matching no request is silently dropped. Example: requests (S,1) and (S,2) with
        /// cures whose PatientIDs are 1, 1 and 2 yield packages holding 2 and 1 cures.
        /// </summary>
        public static List<TreatmentHelpPackage> Map(List<TreatmentHelpPackageModel> packagesModels,
            List<TreatmentHelpCureModel> helpersModels)
        {
            packages.Clear();
            for (int i = 0; i < packagesModels.Count; i++)
            {
                List<TreatmentHelpCure> cures = new List<TreatmentHelpCure>();
                for (int j = 0; j < helpersModels.Count; j++)
                {
                    if (packagesModels[i].SaveID == helpersModels[j].SaveID &&
                        packagesModels[i].PatientID == helpersModels[j].PatientID)
                    {
                        cures.Add(Map(helpersModels[j]));
                    }
                }

                packages.Add(new TreatmentHelpPackage(packagesModels[i].PatientID, packagesModels[i].SaveID,
                    ParseMedicinesAmount(packagesModels[i].UnparsedMedicinesGoals), cures, packagesModels[i].FriendsIds));
            }
            return packages;
        }

        /// <summary>
        /// Cures are passed as null, not as an empty list.
        /// </summary>
        public static TreatmentHelpPackage Map(TreatmentHelpPackageModel model)
        {
            return new TreatmentHelpPackage(model.PatientID, model.SaveID, ParseMedicinesAmount(model.UnparsedMedicinesGoals), null, model.FriendsIds);
        }

        /// <summary>
        /// The entity's HelpID is stored as the model's PatientID.
        /// </summary>
        public static TreatmentHelpPackageModel Map(TreatmentHelpPackage entitiy)
        {
            return new TreatmentHelpPackageModel
            {
                SaveID = entitiy.SaveID,
                PatientID = entitiy.HelpID,
                UnparsedMedicinesGoals = StringifyMedicinesAmount(entitiy.MedicinesGoals),
                FriendsIds = entitiy.FriendsSavesIDs,
            };
        }

        public static TreatmentHelpCure Map(TreatmentHelpCureModel model)
        {
            return new TreatmentHelpCure(model.ID, model.PatientID, model.SaveID, new MedicineAmount(model.Medicine, model.Amount), model.HelperSaveID, model.IsFbFriend, model.SendPush);
        }

        public static TreatmentHelpCureModel Map(TreatmentHelpCure entity)
        {
            return new TreatmentHelpCureModel
            {
                SaveID = entity.SaveID,
                ID = entity.ID,
                PatientID = entity.PatientID,
                Medicine = entity.MedicineInfo.medicine,
                Amount = entity.MedicineInfo.amount,
                HelperSaveID = entity.HelperSaveID,
                IsFbFriend = entity.IsFbFriend,
                SendPush = entity.SendPush,
            };
        }

        /// <summary>
        /// Example: "m1,2;m2,1;" splits on ';' into "m1,2", "m2,1" and a trailing "", which is
        /// skipped. Each remaining part splits on ','. The text before the comma goes to
        /// MedicineRef.Parse and the text after it goes to int.Parse. A part without a comma throws
        /// IndexOutOfRangeException, and a non-numeric amount throws FormatException.
        /// </summary>
        private static List<MedicineAmount> ParseMedicinesAmount(string unparsedMedicinesAmount)
        {
            List<MedicineAmount> medicinesAmount = new List<MedicineAmount>();
            string[] medicinesAmountStrings = unparsedMedicinesAmount.Split(';');
            for (int i = 0; i < medicinesAmountStrings.Length; i++)
            {
                if (!string.IsNullOrEmpty(medicinesAmountStrings[i]))
                {
                    string[] medicineAmount = medicinesAmountStrings[i].Split(',');
                    MedicineRef medicine = MedicineRef.Parse(medicineAmount[0]);
                    int amount = int.Parse(medicineAmount[1]);
                    medicinesAmount.Add(new MedicineAmount(medicine, amount));
                }
            }
            return medicinesAmount;
        }

        /// <summary>
        /// Appends each medicine through its ToString, so that text must be what MedicineRef.Parse
        /// accepts. Every entry ends in ';', and an empty list yields an empty string.
        /// </summary>
        public static string StringifyMedicinesAmount(List<MedicineAmount> medicinesAmount)
        {
            var builder = new StringBuilder();
            for (int i = 0; i < medicinesAmount.Count; i++)
            {
                builder.Append(medicinesAmount[i].medicine);
                builder.Append(",");
                builder.Append(medicinesAmount[i].amount);
                builder.Append(";");
            }
            return builder.ToString();
        }
    }
}
