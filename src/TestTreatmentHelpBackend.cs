/*
 * Manual test harness for the treatment-help backend. It seeds two requests, each with three cure
 * records, under the current save ID, then reads both tables back and logs each model. It also
 * drives the higher-level treatmentHelpAPI to add, remove, donate and fetch. Every call is fired
 * asynchronously, and results are only written to the Unity log, never checked. Reads log their
 * items with Debug.LogError even on success. The methods rely on CognitoEntry.saveID, GameState
 * and ReferenceHolder being ready, and on TreatmentHelpDynamoConnector having awoken.
 */
using Hospital;
using Hospital.TreatmentRoomHelpRequest;
using Hospital.TreatmentRoomHelpRequest.Backend;
using System.Collections.Generic;
using Transactions;
using UnityEngine;

public class TestTreatmentHelpBackend
{
    /// <summary>
    /// Hands the transaction to the request controller held by the TransactionManager singleton.
    /// </summary>
    public void AddTestTransaction(ITransaction<TreatmentHelpPackageModel> transaction)
    {
        TransactionManager.Instance.addRequestInTreatmentRoomTransactionController.AddTransaction(transaction);
    }

    /// <summary>
    /// Cure record IDs 1 to 6 are keyed to the two requests by SaveID and PatientID, so the mapper
    /// would attach records 1 to 3 to patient 1 and records 4 to 6 to patient 2. The posts are not
    /// awaited, so the order in which they land is not fixed. Each cure draws its own random
    /// special medicine, independent of the request's goal.
    /// </summary>
    public void SeedAWS()
    {
        long id1 = 1;
        string saveId1 = CognitoEntry.saveID;
        // The patient ID reuses the request number so the cure posts below key onto this request.
        long patientId1 = id1;
        string medicines = TreatmentRoomHelpMapper.StringifyMedicinesAmount(new List<MedicineAmount>() { new MedicineAmount(GameState.Get().GetRandomSpecial(), 1) });
        PostTestHelpRequestToAws(saveId1, patientId1, medicines, new List<string>() { "test1", "test2" });
        // Arguments are, in order: record ID, save ID, patient ID, amount, helper save ID,
        // medicine, then the IsFbFriend and SendPush flags.
        PostDoHelpToAws(1, CognitoEntry.saveID, id1, 1, "helper1", GameState.Get().GetRandomSpecial(), true, false);
        PostDoHelpToAws(2, CognitoEntry.saveID, id1, 2, "helper1", GameState.Get().GetRandomSpecial(), true, false);
        PostDoHelpToAws(3, CognitoEntry.saveID, id1, 3, "helper4", GameState.Get().GetRandomSpecial(), false, false);

        long id2 = 2;
        string saveId2 = CognitoEntry.saveID;
        long patientId2 = id2;
        string medicines2 = TreatmentRoomHelpMapper.StringifyMedicinesAmount(new List<MedicineAmount>() { new MedicineAmount(GameState.Get().GetRandomSpecial(), 1) });
        PostTestHelpRequestToAws(saveId2, patientId2, medicines2, new List<string>() { "test3", "test4" });
        PostDoHelpToAws(4, CognitoEntry.saveID, id2, 4, "helper3", GameState.Get().GetRandomSpecial(), false, false);
        PostDoHelpToAws(5, CognitoEntry.saveID, id2, 1, "helper1", GameState.Get().GetRandomSpecial(), true, false);
        PostDoHelpToAws(6, CognitoEntry.saveID, id2, 2, "helper7", GameState.Get().GetRandomSpecial(), false, false);
    }

    /// <summary>
    /// Both queries start at once, so their log lines may interleave.
    /// </summary>
    public void GetRequestData()
    {
        GetRequests(CognitoEntry.saveID);
        GetHelpers(CognitoEntry.saveID);
    }

    public void GetRequests(string SaveID)
    {
        TreatmentHelpDynamoConnector.Instance.GetHelpRequests(SaveID, (requests) =>
         {
             foreach (TreatmentHelpPackageModel request in requests)
             {
                 Debug.LogError(request.toString());
             }
         },
        ex =>
        {
            Debug.LogError($"Failure get requests for {SaveID}, {ex.Message}");
        }
        );
    }

    public void GetHelpers(string SaveID)
    {
        TreatmentHelpDynamoConnector.Instance.GetHelpers(SaveID, (helpers) =>
        {
            foreach (TreatmentHelpCureModel helper in helpers)
            {
                Debug.LogError(helper.toString());
            }
        },
       ex =>
       {
           Debug.LogError($"Failure get helpers for {SaveID}, {ex.Message}");
       }
       );
    }

    /// <summary>
    /// The default goal string is the literal four-letter text "null", not a null reference.
    /// </summary>
    public void PostTestHelpRequestToAws(string saveID, long PatientID, string UnparsedMedicinesGoals = "null", List<string> saveIds = null)
    {
        TreatmentHelpPackageModel model = new TreatmentHelpPackageModel
        {
            SaveID = saveID,
            PatientID = PatientID,
            UnparsedMedicinesGoals = UnparsedMedicinesGoals,
            FriendsIds = saveIds,
        };
        TreatmentHelpDynamoConnector.Instance.PostHelpRequest(model, () =>
         {
             // The lambda captures model, so the log shows its values as they are when the save
             // completes.
             Debug.Log("Sucess post " + model.GetType() + ": " + model.toString());
         },
        ex =>
         {
             Debug.LogError("Failure post " + model.GetType() + ": " + ex.Message);
         }
        );
    }

    public void PostDoHelpToAws(long ID, string SaveID, long PatientID, int Amount, string HelperSaveID, MedicineRef Medicine, bool IsFbFriend, bool SendPush)
    {
        TreatmentHelpCureModel model = new TreatmentHelpCureModel
        {
            ID = ID,
            SaveID = SaveID,
            Medicine = Medicine,
            Amount = Amount,
            HelperSaveID = HelperSaveID,
            PatientID = PatientID,
            IsFbFriend = IsFbFriend,
            SendPush = SendPush,
        };
        TreatmentHelpDynamoConnector.Instance.PostHelpInMedicine(model, () =>
        {
            Debug.Log("Success post: " + model.GetType() + ": " + model.toString());
        },
        ex =>
         {
             Debug.LogError("Failure post: " + model.GetType() + ": " + ex.Message);
         }
        );
    }

    public void RemoveRequest()
    {
        // Builds a package for patient 3 under the current save with one random medicine goal. Its
        // cures and friend list are null, and it is passed to treatmentHelpAPI for removal.
        TreatmentHelpPackage requestModel = new TreatmentHelpPackage(3, CognitoEntry.saveID,
            new List<MedicineAmount>() { new MedicineAmount(GameState.Get().GetRandomSpecial(), 1) }, null, null);
        ReferenceHolder.Get().treatmentHelpAPI.RemoveRequest(requestModel, () => {
            Debug.Log("Sucess remove request");
        },
        ex => {
            Debug.LogError("Failure remove request: " + ex.Message);
        });
    }

    public void DoHelp()
    {
        var treatmentHelpAPI = ReferenceHolder.Get().treatmentHelpAPI;
        // Two donations towards patient 3, with record IDs 100 and 101, amount 1 each, a null
        // helper save ID and both flags false.
        List<TreatmentHelpCure> treatmentHelpsCures = new List<TreatmentHelpCure>()
        {
            new TreatmentHelpCure(100, 3, CognitoEntry.saveID, new MedicineAmount(GameState.Get().GetRandomSpecial(), 1), null, false, false),
            new TreatmentHelpCure(101, 3, CognitoEntry.saveID, new MedicineAmount(GameState.Get().GetRandomSpecial(), 1), null, false, false)
        };
        treatmentHelpAPI.DoHelp(treatmentHelpsCures, () => {
            Debug.Log("Sucess donate medicines");
        },
        ex => {
            Debug.LogError("Failure donate medicines: " + ex.Message);
        });
    }

    public void AddRequest()
    {
        // Uses the same patient ID 3 as RemoveRequest and DoHelp, so all three target one request.
        TreatmentHelpPackage model = new TreatmentHelpPackage(3, CognitoEntry.saveID,
            new List<MedicineAmount>() { new MedicineAmount(GameState.Get().GetRandomSpecial(), 1)}, null, null);
        ReferenceHolder.Get().treatmentHelpAPI.AddRequest(model, () => {
            Debug.Log("Sucess post " + model.GetType());
        },
        ex => {
            Debug.LogError("Failure post " + model.GetType() + ": " + ex.Message);
        });
    }

    /// <summary>
    /// Casts to the concrete TreatmentHelpAPI to call TestGetRequestsFromAWS. If ReferenceHolder
    /// holds a different implementation, the cast throws InvalidCastException.
    /// </summary>
    public void GetRequestsAPI_AWS(string SaveID = null)
    {
        if (SaveID == null)
        {
            SaveID = CognitoEntry.saveID;
        }
        ((TreatmentHelpAPI)ReferenceHolder.Get().treatmentHelpAPI).TestGetRequestsFromAWS(SaveID);
    }

    /// <summary>
    /// A null SaveID falls back to the current save. The success callback receives no data, so this
    /// only reports that the call finished.
    /// </summary>
    public void GetRequestsAPI(string SaveID = null)
    {
        if (SaveID == null)
        {
            SaveID = CognitoEntry.saveID;
        }
        ReferenceHolder.Get().treatmentHelpAPI.GetRequests(SaveID, () =>
         {
             Debug.LogError("Success get requests");
        },
        ex =>
         {
             Debug.LogError("Error getting requests: " + ex.Message);
         });
    }
}
