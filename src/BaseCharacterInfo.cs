using System.Collections.Generic;
using CharacterGenerator;
using I2.Loc;
using MyBeautyFactory;
using UnityEngine;

/// <summary>
/// Who a character is: name, surname and occupation (localization keys), sex, race and age as
/// numbers (CharacterGenerator.Sex and Race), its look, and the BIO text the look is saved as.
/// The avatar a card shows is drawn from the look with the sprites of the character look data.
/// </summary>
public class BaseCharacterInfo : MonoBehaviour
{
    public string Name;
    public string Surname;
    public string Occupation;
    public int Sex;
    public int Race;
    public int Age;

    /// <summary>
    /// The look as '*'-separated text (NewCharacterCreator.ParseCharacterLookToString).
    /// </summary>
    [HideInInspector] public string personalBIO;
    public CharacterLook characterLook = new CharacterLook();

    [HideInInspector] public bool IsVIP;
    [HideInInspector] public bool HelpRequested;

    /// <summary>
    /// Hearts shown over the character once it is cured.
    /// </summary>
    public GameObject heartsCured;

    public Sprite AvatarHead;
    public Sprite AvatarBody;

    public virtual void Initialize()
    {
        if (characterLook == null)
        {
            characterLook = new CharacterLook();
        }
        if (heartsCured != null)
        {
            heartsCured.SetActive(false);
        }
    }

    public string GetOccupationString()
    {
        return ScriptLocalization.Get("CLIENT_OCCUPATION/" + Occupation);
    }

    /// <summary>
    /// The avatar of the character's face and clothes for the cards. With onlyUnlockedClothes the
    /// character wears the spa's bathrobe (the relax hut one while it has a hut), otherwise its
    /// own top. Parts the look data lacks stay empty.
    /// </summary>
    public CustomerAvatarData GetCustomerAvatarData(bool onlyUnlockedClothes = true)
    {
        CustomerAvatarData data = new CustomerAvatarData
        {
            viewStrategy = new CustomerAvatarViewStrategy(),
            selectionState = CustomerAvatarData.SelectionState.invisible
        };

        NewCharacterLookData lookData = NewCharacterCreator.GetLookData != null ? NewCharacterCreator.GetLookData() : null;
        CharacterLook look = characterLook;
        if (lookData == null || lookData.sexDependingSpriteses == null || look == null)
        {
            return data;
        }

        SexDependingSprites sexSprites = lookData.GetSexSprites((CharacterGenerator.Sex)Sex);
        RaceDependingSprites raceSprites = lookData.GetRaceSprites((CharacterGenerator.Race)Race, (CharacterGenerator.Sex)Sex);

        if (raceSprites != null)
        {
            if (InRange(raceSprites.bodyFronts, look.bodySet))
            {
                BodyFront body = raceSprites.bodyFronts[look.bodySet];
                data.chestSprite = body.chest.normalSprite;
                data.neckSprite = body.neck.normalSprite;
                data.faceSprite = body.faceShape.normalSprite;
            }
            data.earSprite = InRange(raceSprites.ears, look.earSet) ? raceSprites.ears[look.earSet].normalSprite : null;
            data.noseSprite = InRange(raceSprites.noses, look.noseSet) ? raceSprites.noses[look.noseSet].normalSprite : null;
        }

        if (sexSprites == null || sexSprites.face == null)
        {
            return data;
        }

        List<HairSet> hairSets = look.isHairAfter ? sexSprites.face.hairSetAfter : sexSprites.face.hairSetBefore;
        if (InRange(hairSets, look.hairSet) && hairSets[look.hairSet] != null)
        {
            HairSet hair = hairSets[look.hairSet];
            data.hairsBackSprite = hair.standingFront_back.normalSprite;
            data.hairsFrontSprite = hair.standingFront_front.normalSprite;
            data.eyebrowsSprite = InRange(hair.eyebrows, look.eyebrowsSet) ? hair.eyebrows[look.eyebrowsSet].normalSprite : null;
        }

        if (InRange(sexSprites.face.eyesSets, look.eyesSet) && sexSprites.face.eyesSets[look.eyesSet] != null)
        {
            EyesSets eyes = sexSprites.face.eyesSets[look.eyesSet];
            data.eyesSprite = InRange(eyes.eyeTypesColors, look.eyeTypeColor) ? eyes.eyeTypesColors[look.eyeTypeColor].normalSprite : null;
            data.eyesMakeupSprite = look.isEyesAfter && InRange(eyes.eyeShadowsColors, look.eyeShadowColor) ? eyes.eyeShadowsColors[look.eyeShadowColor].normalSprite : null;
        }

        if (InRange(sexSprites.face.lipSets, look.lipsSet) && sexSprites.face.lipSets[look.lipsSet] != null)
        {
            LipsSets lips = sexSprites.face.lipSets[look.lipsSet];
            List<SpritesSet> colors = look.isLipsAfter ? lips.lipsAfterColors : lips.lipsBeforeColors;
            data.mouthSprite = InRange(colors, look.lipsColor) ? colors[look.lipsColor].normalSprite : null;
        }

        if (look.isWearingEyeglasses && InRange(sexSprites.accesories.eyeglasses, look.eyeglassesSet))
        {
            data.glasesSprite = sexSprites.accesories.eyeglasses[look.eyeglassesSet];
        }

        if (onlyUnlockedClothes)
        {
            Hospital.BaseHospitalRoomPatientAI patientAI = GetComponent<Hospital.BaseHospitalRoomPatientAI>();
            int bathrobe = patientAI != null && patientAI.GetRoom() != null ? 1 : 0;
            if (InRange(sexSprites.BathrobeSets, bathrobe))
            {
                data.clothSprite = sexSprites.BathrobeSets[bathrobe].clothToUI;
            }
        }
        else if (sexSprites.clothFront != null && InRange(sexSprites.clothFront.topSets, look.clothTopSet))
        {
            data.clothSprite = sexSprites.clothFront.topSets[look.clothTopSet].top;
        }

        return data;
    }

    private static bool InRange<T>(List<T> list, int index)
    {
        return list != null && index >= 0 && index < list.Count;
    }
}
