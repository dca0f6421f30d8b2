/*
 * A singleton audio hub that plays sounds by index from the Sounds list, mostly using values cast
 * from SoundIndices, and stores the music and sound mute flags in PlayerPrefs ("music_muted" and
 * "sound_muted", where 1 means muted). Awake keeps the first instance, deactivates the
 * sound-source object and applies the stored flags. Most Play helpers go through PlaySound, which
 * does nothing while sound is muted or when the index is past the end of the list; otherwise it
 * reactivates what is needed and plays. Object selection picks a sound first by the object's state
 * and then by its Tag. The temporary mute methods disable sources without touching the stored
 * flags, so the matching unmute can restore whatever the player had chosen.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SoundsController : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake to run; any later controller destroys itself and leaves this
    /// reference unchanged.
    /// </summary>
    public static SoundsController Instance;

    /// <summary>
    /// These are static, so the "last pick" used to avoid repeats is shared by every controller
    /// instance and survives scene reloads. Both start at 0, so a first draw of 0 is bumped to 1.
    /// </summary>
    private static int lastGeneratedRandomNumberFemale;
    private static int lastGeneratedRandomNumberMale;

    //list of sounds defined in the inspector
    public List<AudioSource> Sounds = new List<AudioSource>();
    /// <summary>
    /// Only enabled and disabled by the mute and pause methods; nothing in this class plays these
    /// sources.
    /// </summary>
    public List<AudioSource> EnviroSources;
    
    public AudioSource musicSource;
    
    /// <summary>
    /// Created in Awake and used only by the female and male voice pickers.
    /// </summary>
    private System.Random RNGesus;

    /// <summary>
    /// Deactivated in Awake and switched back on by SetSoundSoureState(true) each time a sound
    /// plays.
    /// </summary>
    [SerializeField]
    private GameObject SoundSourceObject;

    private void Awake()
    {
        // Unity's overloaded == also treats a destroyed instance as null, so a stale Instance from
        // a destroyed controller lets this one take over.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            // Returning here stops the duplicate from replacing Instance or changing the stored
            // settings.
            return;
        }

        Instance = this;

        RNGesus = new System.Random();

        // The sound-source object stays inactive until the first sound is requested.
        SetSoundSoureState(false);
        // Applies the saved flags to the sources as soon as the controller exists.
        CheckSoundSettings();
    }

    /// <summary>
    /// Reapplies both stored flags. Each branch calls a Mute or Unmute method, and that method
    /// writes the same flag value back to PlayerPrefs.
    /// </summary>
    public void CheckSoundSettings()
    {
        if (IsMusicEnabled())
            UnmuteMusic();
        else
            MuteMusic();

        if (IsSoundEnabled())
            UnmuteSound();
        else
            MuteSound();
    }

    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a missing key, so on a fresh install both music and sound
    /// count as enabled.
    /// </summary>
    public bool IsMusicEnabled()
    {
        return PlayerPrefs.GetInt("music_muted") == 0;
    }

    public bool IsSoundEnabled()
    {
        return PlayerPrefs.GetInt("sound_muted") == 0;
    }
    
    /// <summary>
    /// The flag is written only after the null checks pass. If the controller is destroyed or has
    /// no music source, "music_muted" stays unchanged. UnmuteMusic, by contrast, writes its flag in
    /// every case.
    /// </summary>
    public void MuteMusic()
    {
        if (this == null || musicSource == null)
            return;
        musicSource.enabled = false;
        PlayerPrefs.SetInt("music_muted", 1);
    }
    
    /// <summary>
    /// Disables the music source and every non-null sound and environment source without writing
    /// any flag, so the stored preferences are unaffected. It expects musicSource and both lists to
    /// be assigned, because it uses them directly.
    /// </summary>
    public void PauseSoundsAndMusic()
    {
        musicSource.enabled = false;
        for (int i = 0; i < Sounds.Count; i++)
        {
            if(Sounds[i])
                Sounds[i].enabled = false;
        }

        for (int i = 0; i < EnviroSources.Count; i++)
        {
            if(EnviroSources[i])
                EnviroSources[i].enabled = false;
        }
    }
    
    /// <summary>
    /// Play restarts the music from the beginning after it is re-enabled.
    /// </summary>
    public void UnmuteMusic()
    {
        if (this != null && musicSource != null)
        {
            musicSource.enabled = true;
            musicSource.Play();
        }

        PlayerPrefs.SetInt("music_muted", 0);
    }
    
    /// <summary>
    /// Uses the same disabling as MuteMusic and MuteSound but leaves PlayerPrefs alone, which lets
    /// UnmuteAudioAfterTemporary tell which audio the player had muted.
    /// </summary>
    public void MuteAudioTemporary()
    {
        // With no music source this returns before the sound and environment sources are touched.
        if (this == null || musicSource == null)
            return;
        
        musicSource.enabled = false;
        
        if (this == null || Sounds == null || EnviroSources == null)
            return;
        
        for(int i=0; i<Sounds.Count;i++)
        {
            if(Sounds[i])
                Sounds[i].enabled = false;
        }
        for(int i=0; i<EnviroSources.Count;i++)
        {
            if(EnviroSources[i])
                EnviroSources[i].enabled = false;
        }
    }
    
    /// <summary>
    /// Re-enables only the categories whose stored flag is 0. For example, with music_muted = 1 and
    /// sound_muted = 0, the music stays off and all non-null sound and environment sources come
    /// back on.
    /// </summary>
    public void UnmuteAudioAfterTemporary()
    {
        if (PlayerPrefs.GetInt("music_muted") == 0 && this != null && musicSource != null)
        {
            musicSource.enabled = true;
            musicSource.Play();
        }

        if (PlayerPrefs.GetInt("sound_muted") == 0)
        {
            // This return is reached only inside the sound branch, so music has already been
            // handled.
            if (this == null || Sounds == null || EnviroSources == null)
                return;
            
            for (int i = 0; i < Sounds.Count; i++)
            {
                if(Sounds[i])
                    Sounds[i].enabled = true;
            }

            for (int i = 0; i < EnviroSources.Count; i++)
            {
                if(EnviroSources[i])
                    EnviroSources[i].enabled = true;
            }
        }
    }
    
    /// <summary>
    /// Does not check the music_muted flag.
    /// </summary>
    public void PlayMusic()
    {
        musicSource.Play();
    }
    
    /// <summary>
    /// The flag is written first, so it is saved even when the controller has been destroyed or a
    /// list is missing.
    /// </summary>
    public void MuteSound()
    {
        PlayerPrefs.SetInt("sound_muted", 1);

        if (this == null || Sounds == null || EnviroSources == null)
            return;
        
        for (int i = 0; i < Sounds.Count; i++)
        {
            if(Sounds[i])
                Sounds[i].enabled = false;
        }
        for (int i = 0; i < EnviroSources.Count; i++)
        {
            if(EnviroSources[i])
                EnviroSources[i].enabled = false;
        }
    }

    /// <summary>
    /// The flag is written first, so it is saved even if the lists are missing. Non-null entries in
    /// both lists are then re-enabled.
    /// </summary>
    public void UnmuteSound()
    {
        PlayerPrefs.SetInt("sound_muted", 0);
        if (this == null || Sounds == null || EnviroSources == null)
            return;
        
        for (int i = 0; i < Sounds.Count; i++)
        {
            if(Sounds[i])
                Sounds[i].enabled = true;
        }

        for (int i = 0; i < EnviroSources.Count; i++)
        {
            if(EnviroSources[i])
                EnviroSources[i].enabled = true;
        }
    }

    /// <summary>
    /// The object's state takes priority over its Tag. A "HerbMill" that is still being built plays
    /// the construction sound, and one waiting for the player plays the press sound. Only an object
    /// in any other state reaches the Tag switch.
    /// </summary>
    public void PlaySoundOnSelected(Hospital.RotatableObject rObj)
    {
        if (rObj.state == Hospital.RotatableObject.State.building)
        {
            PlayConstruction();
            return;
        }

        if (rObj.state == Hospital.RotatableObject.State.waitingForUser)
        {
            PlayPressObject();
            return;
        }
        
        // Tags are matched exactly as case-sensitive strings. Makers and treatment rooms use the
        // same mappings as PlayMakerInProduction and PlayOnEnterTreatmentRoom.
        switch (rObj.Tag)
        {
            //Hospital Rooms
            case "champagne_bar":
                PlayIncome_station_champaign_bar();
                break;
            case "coffee_kiosk":
                PlayIncome_station_coffee_bar();
                break;
            case "green_bar":
                PlayIncome_station_greenbar();
                break;
            case "juice_bar":
                PlayIncome_station_juicebar();
                break;
            case "snack_bar":
                PlayIncome_station_snackbar();
                break;


            //Makers
            case "AromaCandlesMaker":
                PlayMaker_CandleAromatherapy();
                break;
            case "BodyWrapsMaker":
                PlayMaker_BodySpa();
                break;
            case "FacialCareProductMaker":
                PlayMaker_FacialCare();
                break;
            case "FootProductMaker":
                PlayMaker_FootSpa();
                break;
            case "HairProductMaker":
                PlayMaker_HairDesigner();
                break;
            case "HerbMill":
                PlayMaker_HerbMill();
                break;
            case "HotTubProductMaker":
                PlayMaker_HotTub();
                break;
            case "LeafGrinder":
                PlayMaker_LeafGrinder();
                break;
            case "MakeupMaker":
                PlayMaker_MakeUp();
                break;
            case "NailProductMaker":
                PlayMaker_NailDesigner();
                break;
            case "OilPress":
                PlayMaker_OilPress();
                break;
            case "SaunaProductMaker":
                PlayMaker_Sauna();
                break;
            case "ScrubProductMaker":
                PlayMaker_Scrub();
                break;
            case "WaxingProductsMaker":
                PlayMaker_Waxing();
                break;


            //Treatment rooms
            case "Aromatherapy":
                PlayTreatmentHut_CandleAromatherapy();
                break;
            case "BodyWraps":
                PlayTreatmentHut_BodySpa();
                break;
            case "FacialCare":
                PlayTreatmentHut_FacialCare();
                break;
            case "FootSpa":
                PlayTreatmentHut_FootSpa();
                break;
            case "Hairdresser":
                PlayTreatmentHut_HairDesigner();
                break;
            case "HotTub":
                PlayTreatmentHut_FacialCare_HotTub();
                break;
            case "MakeUpArtist":
                PlayTreatmentHut_MakeUp();
                break;
            case "Massage":
                PlayTreatment_massage();
                break;
            case "NailArtist":
                PlayTreatmentHut_NailDesigner();
                break;
            case "Sauna":
                PlayTreatmentHut_Sauna();
                break;
            case "ScrubPeeling":
                PlayTreatmentHut_Scrub();
                break;
            case "Waxing":
                PlayTreatmentHut_Waxing();
                break;


            //Relax rooms
            case "RelaxRoom1":
                // All nine relax-room tags go to the same handler, which looks at the room's
                // patients.
                PlayRelaxRoomSelected(rObj);
                break;
            case "RelaxRoom2":
                PlayRelaxRoomSelected(rObj);
                break;
            case "RelaxRoom3":
                PlayRelaxRoomSelected(rObj);
                break;
            case "RelaxRoom4":
                PlayRelaxRoomSelected(rObj);
                break;
            case "RelaxRoom5":
                PlayRelaxRoomSelected(rObj);
                break;
            case "RelaxRoom6":
                PlayRelaxRoomSelected(rObj);
                break;
            case "RelaxRoom7":
                PlayRelaxRoomSelected(rObj);
                break;
            case "RelaxRoom8":
                PlayRelaxRoomSelected(rObj);
                break;
            case "RelaxRoom9":
                PlayRelaxRoomSelected(rObj);
                break;

            // PlantFrame plays nothing, unlike an unknown tag, which falls through to the default
            // click.
            case "PlantFrame":
                break;

            case "MineralClay":
                PlayClaySelect();
                break;

            case "SeaSalt":
                PlaySaltSelect();
                break;

            // The four tree tags all share the TreeSelect sound.
            case "LemonTree":
                PlayTreeSelect();
                break;

            case "ElderTree":
                PlayTreeSelect();
                break;

            case "ApricotTree":
                PlayTreeSelect();
                break;

            case "AlmondTree":
                PlayTreeSelect();
                break;

            // Any tag not listed above gets the generic ButtonClick2 sound.
            default:
                PlayButtonClick2();
                break;
        }
    }

    /// <summary>
    /// Plays only when the argument is false. The sound is chosen by the literal index 2, not
    /// through SoundIndices.
    /// </summary>
    public void PlayButtonClick(bool isInitalized)
    {
        if (!isInitalized)
            PlaySound(2);
    }

    public void PlayButtonClickInactive(bool isInitalized)
    {
        if (!isInitalized)
            PlaySound((int)SoundIndices.InactiveButton_NOTSTORED);
    }
    
    /// <summary>
    /// Takes a raw list index, so callers must keep it in step with the order of the Sounds list.
    /// </summary>
    public void PlayAnySound(int index)
    {
        PlaySound(index);
    }
    
    /// <summary>
    /// Passes the index straight to StopSound.
    /// </summary>
    public void StopAnySound(int index)
    {
        StopSound(index);
    }

    public void PlayPatientCardOpen()
    {
        PlaySound((int)SoundIndices.PatientCheck);
    }

    public void PlayPositiveEnergyIncrease()
    {
        PlaySound((int)SoundIndices.PositiveEnergyIncrease);
    }

    public void PlayConstruction()
    {
        PlaySound((int)SoundIndices.Construction);
    }

    public void PlayButtonClick2()
    {
        PlaySound((int)SoundIndices.ButtonClick2);
    }

    public void PlayPopUp()
    {
        PlaySound((int)SoundIndices.PopUp);
    }

    public void PlayPrizeCollect()
    {
        PlaySound((int)SoundIndices.PrizeCollect);
    }

    public void PlayPopHIghPitch()
    {
        PlaySound((int)SoundIndices.PopHighPitch);
    }

    public void PlayHit()
    {
        PlaySound((int)SoundIndices.Hit);
    }

    public void PlayReward()
    {
        PlaySound((int)SoundIndices.Reward);
    }

    public void PlayChooperIn()
    {
        PlaySound((int)SoundIndices.ChooperIn);
    }

    public void PlayChooperOut()
    {
        PlaySound((int)SoundIndices.ChooperOut);
    }

    public void PlayDeliveryCarIn()
    {
        PlaySound((int)SoundIndices.DeliveryCarIn);
    }

    public void PlayDeliveryCarOut()
    {
        PlaySound((int)SoundIndices.DeliveryCarOut);
    }
    
    /// <summary>
    /// Stops the DeliveryCarOut source, which is the one PlayDeliveryCarOut starts.
    /// </summary>
    public void StopDeliverySound()
    {
        StopSound((int)SoundIndices.DeliveryCarOut);
    }
    
    public void PlayCheering()
    {
        PlaySound((int)SoundIndices.Cheering);
    }

    public void PlayMagicPoof()
    {
        PlaySound((int)SoundIndices.MagicPoof);
    }

    public void PlayPoof()
    {
        PlaySound((int)SoundIndices.Poof);
    }

    /// <summary>
    /// Shares the Info sound with PlayInfoButton.
    /// </summary>
    public void PlayAlert()
    {
        PlaySound((int)SoundIndices.Info);
    }

    public void PlayInfoButton()
    {
        PlaySound((int)SoundIndices.Info);
    }

    public void PlayLvlUp()
    {
        PlaySound((int)SoundIndices.LvlUp);
    }
    
    /// <summary>
    /// Follows the same checks and reactivation as PlaySound, then sets the pitch before playing.
    /// The pitch stays on the shared CarHorn source, so a later play of that index through
    /// PlayAnySound uses the last car's pitch.
    /// </summary>
    public void PlayFBCarHorn(CarsManager.CarType carType)
    {
        if (!IsSoundEnabled()) return;

        if (((int)SoundIndices.CarHorn) >= Sounds.Count) return;

        SetSoundSoureState(true);
        if (Sounds[(int)SoundIndices.CarHorn] != null)
        {
            if(!Sounds[(int)SoundIndices.CarHorn].gameObject.activeInHierarchy || !Sounds[(int)SoundIndices.CarHorn].enabled)
            {
                Sounds[(int)SoundIndices.CarHorn].gameObject.SetActive(true);
                Sounds[(int)SoundIndices.CarHorn].enabled = true;
            }
            Sounds[(int)SoundIndices.CarHorn].pitch = GetHornPitch(carType);
            Sounds[(int)SoundIndices.CarHorn].Play();
        }
    }
    
    /// <summary>
    /// A van plays at 0.8 and a sedan at 1.0. Every other car type plays at 1.2. A pitch below 1
    /// sounds lower and slower.
    /// </summary>
    private float GetHornPitch(CarsManager.CarType carType)
    {
        switch (carType)
        {
            case CarsManager.CarType.van:   return 0.8f;
            case CarsManager.CarType.sedan: return 1.0f;
            default:                       return 1.2f;
        } 
    }

    public void PlayFBEngine()
    {
        PlaySound((int)SoundIndices.EngineStart);
    }

    public void PlayFlyTeaser()
    {
        PlaySound((int)SoundIndices.FlyTeaser);
    }
    
    public void StopFlyTeaser()
    {
        StopSound((int)SoundIndices.FlyTeaser);
    }

    public void PlayShortBubble()
    {
        PlaySound((int)SoundIndices.ShortBubble);
    }
    
    public void PlayZip()
    {
        PlaySound((int)SoundIndices.Zip);
    }

    public void PlayMagicPoof2()
    {
        PlaySound((int)SoundIndices.MagicPoof2);
    }

    public void PlayFlyingStar()
    {
        PlaySound((int)SoundIndices.FlyingStar);
    }

    public void PlayShoveling()
    {
        PlaySound((int)SoundIndices.Shoveling);
    }
    
    public void PlayDeer()
    {
        PlaySound((int)SoundIndices.Deer);
    }
    
    public void PlayFire()
    {
        PlaySound((int)SoundIndices.Fire);
    }
    
    public void PlayKeyboardTyping()
    {
        PlaySound((int)SoundIndices.KeyboardTyping);
    }
    
    public void PlayBird()
    {
        PlaySound((int)SoundIndices.Birds);
    }
    
    public void PlayFireLoop()
    {
        PlaySound((int)SoundIndices.FireLoop);
    }
    
    public void PlayFriendsGift()
    {
        PlaySound((int)SoundIndices.FriendsGift);
    }

    /// <summary>
    /// Plays the same FriendsGift entry as PlayFriendsGift.
    /// </summary>
    public void PlayClaySelect()
    {
        PlaySound((int)SoundIndices.FriendsGift);
    }
    
    public void PlaySaltSelect()
    {
        PlaySound(99);
    }

    public void PlayTreeSelect()
    {
        PlaySound((int)SoundIndices.TreeSelect);
    }
    
    public void PlayChapterCompleted()
    {
        PlaySound((int)SoundIndices.ChapterCompleted);
    }
    
    public void PlayCashing()
    {
        PlaySound((int)SoundIndices.Cashing);
    }

    public void PlayDiamondSpend()
    {
        PlaySound((int)SoundIndices.DiamondSpend);
    }

    public void PlayXPIncrease()
    {
        PlaySound((int)SoundIndices.XPIncrease);
    }

    public void PlayCoinIncrease()
    {
        PlaySound((int)SoundIndices.CashRegister);
    }

    public void PlaySpawnReward()
    {
        PlaySound((int)SoundIndices.SpawnReward);
    }

    public void PlayTreasureChestOpen()
    {
        PlaySound((int)SoundIndices.TreasureChestOpen);
    }

    public void PlayTreasureChestUnlock()
    {
        PlaySound((int)SoundIndices.TreasureChestUnlock);
    }

    public void PlayPressObject()
    {
        PlaySound((int)SoundIndices.PressObject);
    }

    /// <summary>
    /// Obstacle types other than bush, tree and rock play nothing.
    /// </summary>
    public void PlayRemoveObstacle(Hospital.ObstacleType obstacleType)
    {
        switch (obstacleType)
        {
            case Hospital.ObstacleType.bush: PlaySound(((int)SoundIndices.Shoveling)); break;
            case Hospital.ObstacleType.tree: PlaySound(((int)SoundIndices.ChanchingTree)); break;
            case Hospital.ObstacleType.rock: PlaySound(((int)SoundIndices.Poof)); break;
        }
    }

    /// <summary>
    /// The central play path used by most helpers.
    /// </summary>
    private void PlaySound(int index)
    {
        // The mute flag is read from PlayerPrefs on each call, not cached.
        if (!IsSoundEnabled()) return;

        // An index past the end of the list is ignored. A list shorter than the enum silently
        // drops the later sounds.
        if ((index) >= Sounds.Count) return;

        // Turns the shared source object back on in case Awake or another call switched it off.
        SetSoundSoureState(true);
        // A null slot in the list is skipped with no error.
        if (Sounds[index] != null)
        {
            // This undoes MuteSound or a temporary mute for this one source, whether its game
            // object or its component was disabled.
            if(!Sounds[index].gameObject.activeInHierarchy || !Sounds[index].enabled)
            {
                Sounds[index].gameObject.SetActive(true);
                Sounds[index].enabled = true;
            }
            // AudioSource.Play restarts the clip if it is already playing, so repeated calls do
            // not overlap on the same source.
            Sounds[index].Play();
        }
    }

    /// <summary>
    /// Stops the source only if it is currently playing. Unlike PlaySound, there is no check on the
    /// index or for a null entry.
    /// </summary>
    private void StopSound(int index)
    {
        if(Sounds[index].isPlaying)
            Sounds[index].Stop();
    }
    
    /// <summary>
    /// Table states other than empty, producing and waitingForUser play nothing.
    /// </summary>
    public void PlayField_select(TableState tableState)
    {
        switch (tableState)
        {
            case TableState.empty: 
                PlaySound((int)SoundIndices.FieldSelect);
                break;
            case TableState.producing:
                PlaySound((int)SoundIndices.Field_grow);
                break;
            case TableState.waitingForUser:
                PlaySound((int)SoundIndices.Field_waiting);
                break;
        }
    }
    
    public void PlaySeedPlant()
    {
        PlaySound((int)SoundIndices.SeedPlant);
    }
    
    public void PlayCollectPlant()
    {
        PlaySound((int)SoundIndices.CollectPlant);
    }
    
     /// <summary>
     /// Chooses the harvest sound by the resource name that ResourcesHolder looks up for the plant.
     /// All four trees share the Lemon sound.
     /// </summary>
     public void PlayHarvestWithBasket(MedicineRef growingPlant)
    {
        switch (ResourcesHolder.Get().GetMedicineInfos(growingPlant).name)
        {
            case "MineralClay": PlaySound(((int)SoundIndices.Clay)); break;
            case "SeaSalt": PlaySound(((int)SoundIndices.seasalt)); break;
            case "LemonTree": PlaySound(((int)SoundIndices.Lemon)); break;
            case "ElderTree": PlaySound(((int)SoundIndices.Lemon)); break;
            case "ApricotTree": PlaySound(((int)SoundIndices.Lemon)); break;
            case "AlmondTree": PlaySound(((int)SoundIndices.Lemon)); break;
            // Any other resource name plays the entry at the literal index 102.
            default: PlaySound(102); break;
        }
    }

    public void PlayAddResourceInProdiction()
    {
        PlaySound((int)SoundIndices.AddResourceInProduction);
    }
    
    /// <summary>
    /// Uses the same maker mapping as PlaySoundOnSelected, but an unknown tag plays nothing instead
    /// of a click.
    /// </summary>
    public void PlayMakerInProduction(Hospital.RotatableObject rObj)
    {
        switch (rObj.Tag)
        {
            //Makers
            case "AromaCandlesMaker":
                PlayMaker_CandleAromatherapy();
                break;
            case "BodyWrapsMaker":
                PlayMaker_BodySpa();
                break;
            case "FacialCareProductMaker":
                PlayMaker_FacialCare();
                break;
            case "FootProductMaker":
                PlayMaker_FootSpa();
                break;
            case "HairProductMaker":
                PlayMaker_HairDesigner();
                break;
            case "HerbMill":
                PlayMaker_HerbMill();
                break;
            case "HotTubProductMaker":
                PlayMaker_HotTub();
                break;
            case "LeafGrinder":
                PlayMaker_LeafGrinder();
                break;
            case "MakeupMaker":
                PlayMaker_MakeUp();
                break;
            case "NailProductMaker":
                PlayMaker_NailDesigner();
                break;
            case "OilPress":
                PlayMaker_OilPress();
                break;
            case "SaunaProductMaker":
                PlayMaker_Sauna();
                break;
            case "ScrubProductMaker":
                PlayMaker_Scrub();
                break;
            case "WaxingProductsMaker":
                PlayMaker_Waxing();
                break;
        }
    }
    
    /// <summary>
    /// Uses the same treatment-room mapping as PlaySoundOnSelected. Unknown tags play nothing.
    /// </summary>
    public void PlayOnEnterTreatmentRoom(Hospital.RotatableObject rObj)
    {
        switch (rObj.Tag)
            {
                //Treatment rooms
                case "Aromatherapy":
                    PlayTreatmentHut_CandleAromatherapy();
                    break;
                case "BodyWraps":
                    PlayTreatmentHut_BodySpa();
                    break;
                case "FacialCare":
                    PlayTreatmentHut_FacialCare();
                    break;
                case "FootSpa":
                    PlayTreatmentHut_FootSpa();
                    break;
                case "Hairdresser":
                    PlayTreatmentHut_HairDesigner();
                    break;
                case "HotTub":
                    PlayTreatmentHut_FacialCare_HotTub();
                    break;
                case "MakeUpArtist":
                    PlayTreatmentHut_MakeUp();
                    break;
                case "Massage":
                    PlayTreatment_massage();
                    break;
                case "NailArtist":
                    PlayTreatmentHut_NailDesigner();
                    break;
                case "Sauna":
                    PlayTreatmentHut_Sauna();
                    break;
                case "ScrubPeeling":
                    PlayTreatmentHut_Scrub();
                    break;
                case "Waxing":
                    PlayTreatmentHut_Waxing();
                    break;
            }
    }
    
    public void PlayOnExitTreatmentRoom(IDiagnosePatient patient)
    {
        switch (patient.GetBaseCharacterInfo().Sex)
        {
            case (int)CharacterGenerator.Sex.Female:
                break;
            case (int)CharacterGenerator.Sex.Male:
                break;
            default:
                break;
        }
    }

    public void PlayCharacter_appear()
    {
        PlaySound((int) SoundIndices.CharacterAppear);
    }

    /// <summary>
    /// Picks one of seven voice lines with Next(0, 7), which returns 0 to 6. If the draw equals the
    /// previous pick, it is bumped by one. For example, a repeated 2 becomes 3, and a repeated 6
    /// becomes 7, which is handled by the default case.
    /// </summary>
    public void Playfemale_select()
    {
        int randomNumber = RNGesus.Next(0, 7);
        if (randomNumber == lastGeneratedRandomNumberFemale)
        {
            randomNumber += 1;
        }
        // The bumped value is stored, so the next call compares against what was actually chosen.
        lastGeneratedRandomNumberFemale = randomNumber;
        switch (randomNumber)
        {
            case 0:
                PlaySound((int) SoundIndices.FemaleSelect);
                break;
            case 1:
                PlaySound((int) SoundIndices.FemaleSelect01);
                break;
            case 2:
                PlaySound((int) SoundIndices.FemaleSelect02);
                break;
            case 3:
                PlaySound((int) SoundIndices.WomanSelect1);
                break;
            case 4:
                PlaySound((int) SoundIndices.WomanSelect2);
                break;
            case 5:
                PlaySound((int) SoundIndices.WomanSelect3);
                break;
            case 6:
                PlaySound((int) SoundIndices.wave);
                break;
            
            // Reached only when a repeated 6 is bumped to 7; it plays WomanSelect2.
            default:
                PlaySound((int) SoundIndices.WomanSelect2);
                break;
        }
        
    }
    
    /// <summary>
    /// Works the same way as the female picker, but over eight values with Next(0, 8). A repeated 7
    /// becomes 8 and falls to the default case.
    /// </summary>
    public void Playmale_select()
    {
        int rotatorNumber = RNGesus.Next(0, 8);
        if (rotatorNumber == lastGeneratedRandomNumberMale)
        {
            rotatorNumber += 1;
        }
        lastGeneratedRandomNumberMale = rotatorNumber;
        switch (rotatorNumber)
        {
            case 0:
                PlaySound((int) SoundIndices.MaleSelect);
                break;
            case 1:
                PlaySound((int) SoundIndices.MaleSelect01);
                break;
            case 2:
                PlaySound((int) SoundIndices.MaleSelect02);
                break;
            case 3:
                PlaySound((int) SoundIndices.MaleSelect03);
                break;
            case 4:
                PlaySound((int) SoundIndices.MaleSelect04);
                break;
            case 5:
                PlaySound((int) SoundIndices.ManSelect1);
                break;
            case 6:
                PlaySound((int) SoundIndices.ManSelect2);
                break;
            case 7:
                PlaySound((int) SoundIndices.ManSelect3);
                break;
            
            // Reached only when a repeated 7 is bumped to 8; it plays ManSelect2.
            default:
                PlaySound((int) SoundIndices.ManSelect2);
                break;
        }
    }

    public void PlayConfirm()
    {
        PlaySound((int) SoundIndices.Confirm);
    }

    public void PlayDialog_cloud()
    {
        PlaySound((int) SoundIndices.Dialog_cloud);
    }

    public void Playitem_collect()
    {
        PlaySound((int) SoundIndices.Item_collect);
    }

    public void PlaySuccess()
    {
        PlaySound((int) SoundIndices.Success);
    }

    /// <summary>
    /// Calls SetActive only when the requested state differs from the object's current activeSelf,
    /// and does nothing if no object is assigned.
    /// </summary>
    public void SetSoundSoureState(bool isActive)
    {
        if (SoundSourceObject != null && SoundSourceObject.activeSelf != isActive)
            SoundSourceObject.SetActive(isActive);
    }
    
     /// <summary>
     /// Always plays the click first. The voice or zip sound then plays on a separate list entry,
     /// so both can be heard together.
     /// </summary>
     public void PlayRelaxRoomSelected(Hospital.RotatableObject rObj)
    {
        PlayButtonClick2();

        // Objects that are not a HospitalRoom get only the click.
        if (rObj is HospitalRoom)
        {
            HospitalRoom hospitalRoom = rObj as HospitalRoom;
            if (hospitalRoom.patientList.Count>0)
            {
                // Only the first patient in the list decides the voice. A sex value that is
                // neither Female nor Male adds no second sound.
                switch (hospitalRoom.patientList.First.Value.GetHospitalCharacterInfo().Sex)
                {
                    case (int)CharacterGenerator.Sex.Female:
                        Playfemale_select();
                        break;
                    case (int)CharacterGenerator.Sex.Male:
                        Playmale_select();
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // An empty room plays the zip sound instead of a voice.
                PlayZip();
            }
        }
    }

    //Hospital Rooms 
    public void PlayIncome_station_champaign_bar()
    {
        // The income-station sounds below are reached from PlaySoundOnSelected through the bar
        // tags.
        PlaySound((int) SoundIndices.Income_station_champaign_bar);
    }

    public void PlayIncome_station_coffee_bar()
    {
        PlaySound((int) SoundIndices.Income_station_coffee_bar);
    }

    public void PlayIncome_station_juicebar()
    {
        PlaySound((int) SoundIndices.Income_station_juicebar);
    }

    public void PlayIncome_station_snackbar()
    {
        PlaySound((int) SoundIndices.Income_station_snackbar);
    }
    
    
    
    public void PlayIncome_station_greenbar()
    {
        PlaySound((int) SoundIndices.Income_station_greenbar);
    }

    //Makers
    public void PlayMaker_BodySpa()
    {
        // The maker sounds below play the "in_production" entries and are reached from both
        // selection switches.
        PlaySound((int) SoundIndices.BodySpa_in_production);
    }

    public void PlayMaker_CandleAromatherapy()
    {
        PlaySound((int) SoundIndices.AromathearapyCandles_in_production);
    }

    public void PlayMaker_FacialCare()
    {
        PlaySound((int) SoundIndices.FacialCare_in_production);
    }

    public void PlayMaker_FootSpa()
    {
        PlaySound((int) SoundIndices.FootSpa_in_production);
    }

    public void PlayMaker_HairDesigner()
    {
        PlaySound((int) SoundIndices.HairDesigner_bowl_in_production);
    }

    public void PlayMaker_HerbMill()
    {
        PlaySound((int) SoundIndices.HerbMill_in_production);
    }

    public void PlayMaker_HotTub()
    {
        PlaySound((int) SoundIndices.HotTub_in_production);
    }

    public void PlayMaker_LeafGrinder()
    {
        PlaySound((int) SoundIndices.LeafGrinder_in_production);
    }

    public void PlayMaker_MakeUp()
    {
        PlaySound((int) SoundIndices.MakeUp_in_production);
    }

    public void PlayMaker_NailDesigner()
    {
        PlaySound((int) SoundIndices.NailDesigner_in_production);
    }

    public void PlayMaker_OilPress()
    {
        PlaySound((int) SoundIndices.OilPress_in_production);
    }

    public void PlayMaker_Sauna()
    {
        PlaySound((int) SoundIndices.Sauna_in_production);
    }

    public void PlayMaker_Scrub()
    {
        PlaySound((int) SoundIndices.Scrub_in_production);
    }

    public void PlayMaker_Waxing()
    {
        PlaySound((int) SoundIndices.Waxing_in_production);
    }

    //Treatment Huts
    public void PlayTreatmentHut_BodySpa()
    {
        // The treatment-room sounds below play the "in_use" entries.
        PlaySound((int) SoundIndices.BodySpa_in_use);
    }

    public void PlayTreatmentHut_CandleAromatherapy()
    {
        PlaySound((int) SoundIndices.AromathearapyCandles_in_use);
    }

    public void PlayTreatmentHut_FacialCare()
    {
        PlaySound((int) SoundIndices.FacialCare_in_use);
    }

    /// <summary>
    /// Despite the method name, this plays the HotTub_in_use entry, and the "HotTub" tag routes
    /// here.
    /// </summary>
    public void PlayTreatmentHut_FacialCare_HotTub()
    {
        PlaySound((int) SoundIndices.HotTub_in_use);
    }

    public void PlayTreatmentHut_FootSpa()
    {
        PlaySound((int) SoundIndices.FootSpa_in_use);
    }

    public void PlayTreatmentHut_HairDesigner()
    {
        PlaySound((int) SoundIndices.HairDesigner_in_use);
    }

    public void PlayTreatmentHut_MakeUp()
    {
        PlaySound((int) SoundIndices.MakeUp_in_use);
    }

    public void PlayTreatmentHut_NailDesigner()
    {
        PlaySound((int) SoundIndices.NailDesigner_in_use);
    }

    public void PlayTreatmentHut_Sauna()
    {
        PlaySound((int) SoundIndices.Sauna_in_use);
    }

    public void PlayTreatmentHut_Scrub()
    {
        PlaySound((int) SoundIndices.Scrub_in_use);
    }

    public void PlayTreatmentHut_Waxing()
    {
        PlaySound((int) SoundIndices.Waxing_in_use);
    }

    /// <summary>
    /// The "Massage" tag routes here and plays the Massage2 entry.
    /// </summary>
    public void PlayTreatment_massage()
    {
        PlaySound((int)SoundIndices.Massage2);
    }
}
