using Hospital;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Clients and treatments in the started game: a service room treats the client it takes on the frame
    /// loop and pays the reward of the client's package; a room's wave of clients joins the lobby queue;
    /// an empty relax hut bed calls a premium client.
    /// </summary>
    public class ClientsTests
    {
        [Fact]
        public void ServiceRoomTreatsItsClientOnTheFrameLoopAndPaysTheReward()
        {
            TestGame.StartToMainScene();
            DiagnosticRoom room = (DiagnosticRoom)RotatableObjectGenerator.CreateRotatableObject("Massage$(82,62)/North/working/null/", 0f);
            Assert.Equal(DiagRoomType.Massage, room.RoomType);
            GameObject client = new GameObject("client", typeof(HospitalCharacterInfo), typeof(HospitalRoomPatientAI));
            BeautyPackDataInfo pack = ScriptableObject.CreateInstance<BeautyPackDataInfo>();
            pack.TreatmentType = DiagRoomType.Massage;
            pack.TreatmentTime = 60;
            pack.CoinReward = 40;
            client.GetComponent<HospitalCharacterInfo>().SetBeautyPack(pack, 0, 0);
            HospitalRoomPatientAI patient = client.GetComponent<HospitalRoomPatientAI>();
            int coins = GameState.Get().CoinAmount;

            room.SetPatient(patient);
            PlayerLoop.Advance(30, 1f);
            Assert.Same(patient, room.currentPatient);
            PlayerLoop.Advance(40, 1f);

            Assert.Null(room.currentPatient);
            Assert.Equal(DiagnoseStage.Healed, patient.GetHospitalCharacterInfo().GetDiagnosisStateForDiagRoomType(DiagRoomType.Massage));
            room.CollectAllCollectableOfType(CollectableData.CollectableType.Coin, true);
            Assert.Equal(coins + 40, GameState.Get().CoinAmount);
        }

        [Fact]
        public void ARoomsWaveOfClientsJoinsTheLobbyQueueAndTheClosedWaveIsSaved()
        {
            TestGame.StartToMainScene();
            LobbyAISpawner lobby = ReferenceHolder.Get().LobbySpawner;
            Assert.Empty(lobby.Clients);

            RotatableObjectGenerator.CreateRotatableObject("Massage$(82,62)/North/working/null/", 0f);
            PlayerLoop.Advance(2, 1f);

            HospitalCharacterInfo info = Assert.Single(lobby.Clients).patient.GetHospitalCharacterInfo();
            Assert.Equal(DiagRoomType.Massage, info.GetClientWaveType());
            Assert.Equal(DiagnoseStage.Diagnose, info.GetDiagnosisStateForDiagRoomType(DiagRoomType.Massage));
            Save save = SaveLoadController.Get().CollectSave();
            Assert.StartsWith("Massage^0^0^True^", save.ClientWaves);
            Assert.Equal(lobby.SaveToString(), save.LobbyPatients);
            Assert.False(string.IsNullOrEmpty(save.LobbyPatients));
        }

        [Fact]
        public void AnEmptyRelaxHutBedCallsAPremiumClientByBoatWhoWalksToIt()
        {
            TestGame.StartToMainScene();
            HospitalRoom hut = TestGame.WorkingRelaxHut();
            HospitalBed bed = HospitalAreasMapController.Map.hospitalBedSystem.GetBedWithIDFromRoom(hut);
            Boat boat = ReferenceHolder.Get().boatsController.GetBoatByType(((HospitalRoomInfo)hut.GetRoomInfo()).boatType);
            Assert.Equal(Boat.BoatStatus.boatFree, boat.BoatCurrentStatus);

            TestGame.Until(() => boat.BoatCurrentStatus == Boat.BoatStatus.boatDriveIn, 6000);
            Assert.Empty(hut.patientList);
            TestGame.Until(() => boat.BoatCurrentStatus == Boat.BoatStatus.boatWaitForClient, 6000);

            Assert.Equal(HospitalBed.BedStatus.OccupiedBed, bed.BedState);
            IHospitalPatient client = Assert.Single(hut.patientList);
            Assert.Same(client, bed.patient.GetAI().GetComponent<IHospitalPatient>());
            Assert.IsType<HospitalPatientGoToRoomsState>(client.GetState());
            TestGame.Until(() => client.GetState() is HospitalPatientInBedState, 6000);
            Assert.Equal(BaseHospitalRoomPatientAI.GetCenterTile(hut), client.GetAI().GetComponent<BasePatientAI>().position);
        }

        [Fact]
        public void ARelaxHutClientWhoseTimeRunsOutIsDeclinedItsShelvedEnhancementsComeBackAndTheBoatBringsTheNext()
        {
            TestGame.StartToMainScene();
            HospitalRoom hut = TestGame.WorkingRelaxHut();
            HospitalBed bed = HospitalAreasMapController.Map.hospitalBedSystem.GetBedWithIDFromRoom(hut);
            Boat boat = ReferenceHolder.Get().boatsController.GetBoatByType(((HospitalRoomInfo)hut.GetRoomInfo()).boatType);
            TestGame.Until(() => bed.patient != null, 6000);
            IDiagnosePatient client = bed.patient;
            HospitalCharacterInfo info = client.GetHospitalCharacterInfo();
            TestGame.GiveMassagePack(info);
            Hospital.MedicineDatabaseEntry enhancement = ResourcesHolder.Get().GetAllMedicinesOfType(MedicineType.Syrop)[0];
            info.BeautyPack.GetFirstNotCompletedBeautyPackElement().requiredEnhancements.Add(new BeautyPackElementRequiredCure(enhancement, 2) { IsEnhancementAddToShelf = true });
            int stock = GameState.Get().GetCureCount(enhancement.GetMedicineRef());

            client.EmulateAutoDiscardTime(info.AutoDiscardTimeLeft);
            PlayerLoop.Advance(2, 1f);

            Assert.Null(bed.patient);
            Assert.Empty(hut.patientList);
            Assert.Equal(stock + 2, GameState.Get().GetCureCount(enhancement.GetMedicineRef()));
            Assert.Contains(hut.collectables, c => c.data.collectableType == CollectableData.CollectableType.ClientNotes);
            Assert.Equal(Boat.BoatStatus.boatDriveOut, boat.BoatCurrentStatus);
            hut.OnClick(); // the notes collected, the bed calls its next client
            TestGame.Until(() => bed.patient != null, 6000);
            Assert.NotSame(client, bed.patient);
            Assert.Equal(Boat.BoatStatus.boatWaitForClient, boat.BoatCurrentStatus);
        }
    }
}
