using Hospital;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Clients and treatments in the started game: a service room treats the client it takes on the frame
    /// loop and pays the reward of the client's package.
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
    }
}
