using Hospital;

/// <summary>
/// The kinds of client as HospitalCharacterInfo.GetClientWaveType reports them: a wave client
/// carries the treatment type of its wave, while a premium client (a relax hut guest, who
/// came by boat) belongs to no wave and reports Default. The worker client of the tutorial and
/// the third-wave client of the older cards are premium clients too. No client of this version
/// of the game is a level-up service client or an easy-wave client, so those kinds match none.
/// </summary>
public static class ClientWaveType
{
    public const DiagRoomType Premium = DiagRoomType.Default;
    public const DiagRoomType WaveThree = DiagRoomType.Default;
    public const DiagRoomType WORKER_CLIENT = DiagRoomType.Default;
    public const DiagRoomType LevelUpServices = DiagRoomType.None;
    public const DiagRoomType EasyWave = DiagRoomType.None;
}
