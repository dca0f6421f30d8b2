/*
 * Contract for a patient object that moves between Vector2i positions, occupies hospital rooms,
 * beds and spots, and holds a swappable IState. It exposes its Animator, AI component and
 * character info. SaveToString gives its stored form.
 */
using Hospital;
using IsoEngine;
using UnityEngine;

public interface IHospitalPatient
{
    /// <summary>
    /// Takes a start and a destination position; if spawnMode is left out, SpawnMode.Default is
    /// used.
    /// </summary>
    void InitializeOnSpawn(Vector2i startPos, Vector2i destPos, BaseHospitalRoomPatientAI.SpawnMode spawnMode = BaseHospitalRoomPatientAI.SpawnMode.Default);
    void Initialize(RotatableObject room, string info);
    void StartFollowing();
    void GoToRoom(HospitalRoom room);
    void StartWaitingAnimation();
    void WaitState(Vector2i desPos, float delay = 0f);
    void LayInBed(bool whileMoving = false);
    void GetOutOfBed();
    void UnCoverBed();
    void FreePatient(bool discharge);
    void TeleportToSpot(HospitalRoom hospRoom = null);
    string SaveToString();
    int GetSpotID();
    int GetBedID();
    HospitalRoom GetRoom();
    HospitalCharacterInfo GetHospitalCharacterInfo();
    Component GetAI();
    Animator GetAnimator();
    IState GetState();
    void SetState(IState iState);
    void SetGoHome(bool goHome);
    void RemoveHappyEffect();
    void TeleportTo(Vector2i pos);
    void SetCollider(bool active);
}
