using Hospital;

/// <summary>
/// A client as the treatment rooms, the bed system and the client cards see it: its info, what
/// it is doing, how long its current treatment has run, and the progress bar a card shows for it.
/// </summary>
public interface IDiagnosePatient
{
    HospitalCharacterInfo GetHospitalCharacterInfo();
    BaseCharacterInfo GetBaseCharacterInfo();
    BasePatientAI GetAI();
    CharacterStatus GetCharacterStatus();
    void SetCharacterStatus(CharacterStatus status);
    /// <summary>
    /// Seconds the treatment room treating the client has spent on it; 0 when none treats it.
    /// </summary>
    float GetCurrentDiagnoseTime();
    int GetProgresBarID();
    void SetProgresBarID(int id);
    /// <summary>
    /// Counts the client's waiting time before it leaves down by the given seconds.
    /// </summary>
    void EmulateAutoDiscardTime(float time);
}
