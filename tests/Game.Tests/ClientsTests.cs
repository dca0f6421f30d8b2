using System.Globalization;
using Hospital;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Clients and treatments in the started game: a service room treats the wave client it takes on the frame
    /// loop, pays the reward of the client's package and opens its next wave; a room's wave of clients joins the
    /// lobby queue; empty relax hut beds call premium clients, each by its own boat; the hut and the room show their badges.
    /// </summary>
    public class ClientsTests
    {
        [Fact]
        public void ServiceRoomTreatsItsWaveClientOnTheFrameLoopPaysTheRewardAndOpensTheNextWave()
        {
            DiagnosticRoom room;
            IDiagnosePatient client = TestGame.MassageRoomWaveClient(out room);
            BeautyPackElement service = client.GetHospitalCharacterInfo().BeautyPack.GetBeautyPackElement(DiagRoomType.Massage);
            Assert.True(service.CoinReward > 0); // the coin price of its cosmetics (MedicineDatabase.json)
            foreach (BeautyPackElementRequiredCure cosmetic in service.requiredCures)
            {
                GameState.Get().AddResource(cosmetic.Med.GetMedicineRef(), cosmetic.Amount, true, EconomySource.Compromised);
            }
            int coins = GameState.Get().CoinAmount;

            room.OnClick();
            TestGame.DragTheClientToTheQueue();
            // The next wave is on its way: due within the interval of DefaultClientWaveConfig.
            Assert.InRange(ReferenceHolder.Get().clientWaveController.GetTimeTillNextWaveWillBeAvailable(DiagRoomType.Massage), 1, 120);
            PlayerLoop.Advance(30, 1f);
            Assert.Same(client, room.currentPatient);
            PlayerLoop.Advance(40, 1f);

            Assert.Null(room.currentPatient);
            Assert.Equal(DiagnoseStage.Healed, service.diagnoseStage);
            room.CollectAllCollectableOfType(CollectableData.CollectableType.Coin, true);
            Assert.Equal(coins + (int)service.CoinReward, GameState.Get().CoinAmount);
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
        public void EmptyRelaxHutBedsCallPremiumClientsEachByItsOwnBoatWhoWalkToThem()
        {
            TestGame.StartToMainScene();
            HospitalRoom hut = TestGame.WorkingRelaxHut();
            HospitalBed bed = HospitalAreasMapController.Map.hospitalBedSystem.GetBedWithIDFromRoom(hut);
            Boat boat = ReferenceHolder.Get().boatsController.GetBoatByType(((HospitalRoomInfo)hut.GetRoomInfo()).boatType);
            Assert.Equal(Boat.BoatStatus.boatFree, boat.BoatCurrentStatus);
            // A second hut working beside it (as a save holds it) calls its client by its own boat at the same time.
            HospitalAreasMapController.Map.FindRotatableObject("RelaxRoom9").IsoDestroy();
            HospitalRoom secondHut = (HospitalRoom)RotatableObjectGenerator.CreateRotatableObject("RelaxRoom9$(60,111)/East/working/null/;WaitForPatientSpawn!1!1;", 0f);
            Boat secondBoat = ReferenceHolder.Get().boatsController.GetBoatByType(((HospitalRoomInfo)secondHut.GetRoomInfo()).boatType);
            var docked = new System.Collections.Generic.List<BoatsController.BoatType>();
            NotificationCenter.Instance.BoatDockCompleted.Notification += e => docked.Add(e.boatType);

            TestGame.Until(() => boat.BoatCurrentStatus == Boat.BoatStatus.boatDriveIn, 6000);
            Assert.Empty(hut.patientList);
            TestGame.Until(() => boat.BoatCurrentStatus == Boat.BoatStatus.boatWaitForClient, 6000);

            Assert.Equal(HospitalBed.BedStatus.OccupiedBed, bed.BedState);
            TestGame.Until(() => secondBoat.BoatCurrentStatus == Boat.BoatStatus.boatWaitForClient, 300);
            Assert.Single(secondHut.patientList);
            Assert.Contains(((HospitalRoomInfo)hut.GetRoomInfo()).boatType, docked); // each dock names its own boat
            Assert.Contains(((HospitalRoomInfo)secondHut.GetRoomInfo()).boatType, docked);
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
            float time = bed.patient.GetHospitalCharacterInfo().AutoDiscardTime, timeLeft = bed.patient.GetHospitalCharacterInfo().AutoDiscardTimeLeft;
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE"); // a device writing "28.800,00": the save and load run on this thread
            try
            {
                TestGame.Restart(); // the client kept in the save, its boat waits docked for it
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            hut = (HospitalRoom)HospitalAreasMapController.Map.FindRotatableObject("RelaxRoom3");
            bed = HospitalAreasMapController.Map.hospitalBedSystem.GetBedWithIDFromRoom(hut);
            boat = ReferenceHolder.Get().boatsController.GetBoatByType(((HospitalRoomInfo)hut.GetRoomInfo()).boatType);
            Assert.Equal(Boat.BoatStatus.boatWaitForClient, boat.BoatCurrentStatus);
            IDiagnosePatient client = bed.patient;
            HospitalCharacterInfo info = client.GetHospitalCharacterInfo();
            Assert.Equal(time, info.AutoDiscardTime); // its wait kept, as long as before the restart
            Assert.InRange(info.AutoDiscardTimeLeft, timeLeft - 5, timeLeft); // and its time left, less the seconds the restart took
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

        [Fact]
        public void TheServiceRoomAndTheHutShowTheirClientsBadges()
        {
            TestGame.StartToMainScene();
            HospitalRoom hut = TestGame.WorkingRelaxHut(); // past the tutorial steps that hide the badges
            GameState.Get().AddResource(new MedicineRef(MedicineType.Syrop, 0), 1, true, EconomySource.Compromised); // what a massage client asks (MedicineDatabase.json)
            DiagnosticRoom room = (DiagnosticRoom)RotatableObjectGenerator.CreateRotatableObject("Massage$(82,62)/North/working/null/", 0f);
            PlayerLoop.Advance(2, 1f);
            Assert.Equal(BadgeSystem.BadgeType.ClientsReadyToTreat, room.GetBadgeController().currentBadge);

            HospitalBed bed = HospitalAreasMapController.Map.hospitalBedSystem.GetBedWithIDFromRoom(hut);
            TestGame.Until(() => bed.patient != null, 6000);
            TestGame.Step(2);
            Assert.NotEqual(BadgeSystem.BadgeType.Empty, hut.GetBadgeController().currentBadge); // its client's state: new, or its treatment to start
        }
    }
}
