/*
 * Dresses a posed patient figure with sprites that match a patient's generated look. Initialize
 * stores the look choices and the base info and fetches the shared sprite tables, and
 * SetProperLook must run after it, since it reads all three fields. SetProperLook picks the sex-
 * and race-dependent sprite sets, then fills only the renderers for the pose chosen in the
 * inspector: body, hair, face and bathrobe. Every assignment goes through SetSpriteWithNullcheck,
 * so an unassigned renderer or a missing sprite is skipped, and whatever sprite it already had
 * stays. GetHeadPosition returns the head transform for the current pose, and PlayTeleportStars
 * starts an optional particle effect.
 */
using System;
using Hospital;
using UnityEngine;

public class DiagnosticRoomFakePatient : MonoBehaviour
{
    /// <summary>
    /// Selects both which renderer group SetProperLook fills and which renderer GetHeadPosition
    /// treats as the head.
    /// </summary>
    private enum Position
    {
        Front,
        Back,
        Laying
    }

    /// <summary>
    /// Fixed in the inspector; renderers belonging to the other poses are never touched, so they
    /// can be left empty.
    /// </summary>
    [Header("set only proper and needed sprite renderer, same as setted position")]
    [SerializeField] private Position _position;

    /// <summary>
    /// Optional; PlayTeleportStars checks it for null before playing.
    /// </summary>
    [SerializeField] private ParticleSystem _teleportStars;

    /// <summary>
    /// Groups the back-pose renderers so they serialize as one block; SetBackBodyLook feeds the two
    /// enFace renderers from the handEnFace sprites of the back hands.
    /// </summary>
    [Serializable]
    private struct bodyBackSpriteRenderer
    {
        public SpriteRenderer belly, chest, ear, footL, footR, handL, handR, hips, lowerArmL, lowerArmR, lowerLegL,
            lowerLegR, neck, upperArmL, upperArmR, upperLegL, upperLegR, head, handL_enFace, handR_enFace;
    }
    
    /// <summary>
    /// Front-pose renderers; faceShape also serves as the head transform in GetHeadPosition.
    /// </summary>
    [Serializable]
    private struct bodyFrontSpriteRenderer
    {
        public SpriteRenderer belly, chest, footL, footR, handL, handR, hips, lowerArmL, lowerArmR, lowerLegL, lowerLegR, neck, upperArmL, upperArmR, upperLegL, upperLegR, faceShape, handR_enFace, handL_enFace;
    }
    
    [Serializable]
    private struct bodyLaySpriteRenderer
    {
        public SpriteRenderer belly, chest, ear, footL, footR, handL, handR, hips, lowerArmL, lowerArmR, lowerLegL, lowerLegR, upperArmL, upperArmR, upperLegL, upperLegR, head, neck;
    }
    
    /// <summary>
    /// Mixes standing pieces with three sitting pieces (UpperLegRightSit, UpperLegLeftSit,
    /// DownSit), all filled from one bathrobe set by SetBathrobeFront.
    /// </summary>
    [Serializable]
    private struct frontBathrobeSpriteRenderer
    {
        public SpriteRenderer Belly , Belt01 , Belt02 , Belt03 , Chest , UpperArmLeft , LowerArmLeft , UpperArmRight , LowerArmRight , FootLeft , FootRight, UpperLegRightSit , UpperLegLeftSit, DownSit;
    }
    
    /// <summary>
    /// Filled by SetBathrobeBack from the BathrobeSetBack part of the chosen set.
    /// </summary>
    [Serializable]
    private struct backBathrobeSpriteRenderer
    {
        public SpriteRenderer Belly , Belt , Chest , LowerArmL , LowerArmR , UpperArmL , UpperArmR , FootLeft  , FootRight , Hips , UpperLegRight , UpperLerLeft;
    }
    
    [SerializeField] private bodyBackSpriteRenderer _bodyBackSpriteRenderer;
    [SerializeField] private bodyFrontSpriteRenderer _bodyFrontSpriteRenderer;
    [SerializeField] private bodyLaySpriteRenderer _bodyLaySpriteRenderer;
    [SerializeField] private frontBathrobeSpriteRenderer _frontBathrobeSpriteRenderer;
    [SerializeField] private backBathrobeSpriteRenderer _backBathrobeSpriteRenderer;
    

    /// <summary>
    /// Receives the back-of-head hair sprite in both the Back and Laying poses.
    /// </summary>
    [Header("set only if patient is on back, or lay position")] [SerializeField]
    private SpriteRenderer _hairBackBack;

    [Header("set if patient is standing in front")] [SerializeField]
    private SpriteRenderer _hairFrontFront;

    /// <summary>
    /// Face renderers, filled only in the Front pose by SetFaceFrontLook.
    /// </summary>
    [SerializeField] private SpriteRenderer _hairFrontBack, _eyebrows, _eyes, _eyesShadows, _lips, _nose, _ear;

    [Header("Set only in relax huts")]
    public Animator patientAnimator;


    /// <summary>
    /// Shared sex and race sprite tables, fetched in Initialize and read by SetProperLook.
    /// </summary>
    private CharacterGenerator.NewCharacterLookData _newCharacterLookData;


    private BaseCharacterInfo _baseData;
    private CharacterGenerator.CharacterLook _characterLook;

    /// <summary>
    /// Must be called before SetProperLook; otherwise _baseData is null and the first line of
    /// SetProperLook throws. Calling it again replaces the look and base info and refetches the
    /// tables.
    /// </summary>
    public void Initialize(CharacterGenerator.CharacterLook look , BaseCharacterInfo baseData)
    {
        _characterLook = look;
        _baseData = baseData;

        _newCharacterLookData = CharacterGenerator.NewCharacterCreator.GetLookData();
    }

    public void SetProperLook()
    {
        // Casts the stored integers to the generator enums, so their numeric values must line up
        // with the enum order; SetLayingBodyLook also compares Sex to 0 directly.
        CharacterGenerator.Sex sex = (CharacterGenerator.Sex) _baseData.Sex;
        CharacterGenerator.Race race = (CharacterGenerator.Race) _baseData.Race;
        CharacterGenerator.SexDependingSprites sexSprites = _newCharacterLookData.GetSexSprites(sex);
        CharacterGenerator.RaceDependingSprites raceSprites = _newCharacterLookData.GetRaceSprites(race, sex);

        // bodySet picks one of several front bodies, and an index outside bodyFronts throws. Back
        // and laying bodies are a single set per race, so bodySet affects only the Front pose.
        CharacterGenerator.BodyFront _bodyFront = raceSprites.bodyFronts[_characterLook.bodySet];
        CharacterGenerator.BodyBack _bodyBack = raceSprites.bodyBack;
        CharacterGenerator.BodyLay _bodyLay = raceSprites.bodyLay;
        // Bathrobe set 0 is the default; set 1 is used when the base data's game object has a
        // BaseHospitalRoomPatientAI whose GetRoom returns non-null, so in that case BathrobeSets
        // needs at least two entries.
        CharacterGenerator.BathrobeSet _bathrobeSet = sexSprites.BathrobeSets[0];

        BaseHospitalRoomPatientAI hospitalRoomPatientAI = _baseData.gameObject.GetComponent<BaseHospitalRoomPatientAI>();
        if (hospitalRoomPatientAI != null && hospitalRoomPatientAI.GetRoom() != null)
        {
            _bathrobeSet = sexSprites.BathrobeSets[1];
        }

        // The Laying pose sets no bathrobe and no face details beyond back hair; a value outside
        // the three cases changes nothing.
        switch (_position)
        {
            case Position.Front:

                SetFrontBodyLook(_bodyFront);
                SetFaceFrontLook(sexSprites,raceSprites);
                SetBathrobeFront(_bathrobeSet);

                break;

            case Position.Back:

                SetBackHairSet(sexSprites);
                SetBackBodyLook(_bodyBack);
                SetBathrobeBack(_bathrobeSet);

                break;

            case Position.Laying:

                SetBackHairSet(sexSprites);
                SetLayingBodyLook(_bodyLay);

                break;
        }
    }

    /// <summary>
    /// Copies the standing front bathrobe pieces, then the sitting upper legs and backSit from the
    /// sitting variant of the same set.
    /// </summary>
    private void SetBathrobeFront(CharacterGenerator.BathrobeSet bathrobeSet)
    {
        SetSpriteWithNullcheck(_frontBathrobeSpriteRenderer.Belly,bathrobeSet.BathrobeSetStanding.Stomach);
        SetSpriteWithNullcheck(_frontBathrobeSpriteRenderer.Belt01,bathrobeSet.BathrobeSetStanding.Belt01);
        SetSpriteWithNullcheck(_frontBathrobeSpriteRenderer.Belt02,bathrobeSet.BathrobeSetStanding.Belt02);
        SetSpriteWithNullcheck(_frontBathrobeSpriteRenderer.Belt03,bathrobeSet.BathrobeSetStanding.Belt03);
        SetSpriteWithNullcheck(_frontBathrobeSpriteRenderer.Chest,bathrobeSet.BathrobeSetStanding.Chest);
        SetSpriteWithNullcheck(_frontBathrobeSpriteRenderer.UpperArmLeft,bathrobeSet.BathrobeSetStanding.UpperArmLeft);
        SetSpriteWithNullcheck(_frontBathrobeSpriteRenderer.LowerArmLeft,bathrobeSet.BathrobeSetStanding.LowerArmLeft);
        SetSpriteWithNullcheck(_frontBathrobeSpriteRenderer.UpperArmRight,bathrobeSet.BathrobeSetStanding.UpperArmRight);
        SetSpriteWithNullcheck(_frontBathrobeSpriteRenderer.LowerArmRight,bathrobeSet.BathrobeSetStanding.LowerArmRight);
        SetSpriteWithNullcheck(_frontBathrobeSpriteRenderer.FootLeft,bathrobeSet.BathrobeSetStanding.FootLeft);
        SetSpriteWithNullcheck(_frontBathrobeSpriteRenderer.FootRight,bathrobeSet.BathrobeSetStanding.FootRight);
        SetSpriteWithNullcheck(_frontBathrobeSpriteRenderer.UpperLegRightSit,bathrobeSet.BathrobeSetSitting.UpperLegRight);
        SetSpriteWithNullcheck(_frontBathrobeSpriteRenderer.UpperLegLeftSit,bathrobeSet.BathrobeSetSitting.UpperLefLeft);
        SetSpriteWithNullcheck(_frontBathrobeSpriteRenderer.DownSit,bathrobeSet.BathrobeSetSitting.backSit);
    }
    
    /// <summary>
    /// Copies the twelve back bathrobe pieces one to one; the source field names differ from the
    /// renderer names for the arms and the left upper leg.
    /// </summary>
    private void SetBathrobeBack(CharacterGenerator.BathrobeSet bathrobeSet)
    {
        SetSpriteWithNullcheck(_backBathrobeSpriteRenderer.Belly,bathrobeSet.BathrobeSetBack.Belly);
        SetSpriteWithNullcheck(_backBathrobeSpriteRenderer.Belt,bathrobeSet.BathrobeSetBack.Belt);
        SetSpriteWithNullcheck(_backBathrobeSpriteRenderer.Chest,bathrobeSet.BathrobeSetBack.Chest);
        SetSpriteWithNullcheck(_backBathrobeSpriteRenderer.LowerArmL,bathrobeSet.BathrobeSetBack.LowerArmLeft);
        SetSpriteWithNullcheck(_backBathrobeSpriteRenderer.LowerArmR,bathrobeSet.BathrobeSetBack.LowerArmRight);
        SetSpriteWithNullcheck(_backBathrobeSpriteRenderer.UpperArmL,bathrobeSet.BathrobeSetBack.UpperArmLeft);
        SetSpriteWithNullcheck(_backBathrobeSpriteRenderer.UpperArmR,bathrobeSet.BathrobeSetBack.UpperArmRight);
        SetSpriteWithNullcheck(_backBathrobeSpriteRenderer.FootLeft,bathrobeSet.BathrobeSetBack.FootLeft);
        SetSpriteWithNullcheck(_backBathrobeSpriteRenderer.FootRight,bathrobeSet.BathrobeSetBack.FootRight);
        SetSpriteWithNullcheck(_backBathrobeSpriteRenderer.Hips,bathrobeSet.BathrobeSetBack.Hips);
        SetSpriteWithNullcheck(_backBathrobeSpriteRenderer.UpperLegRight,bathrobeSet.BathrobeSetBack.UpperLegRight);
        SetSpriteWithNullcheck(_backBathrobeSpriteRenderer.UpperLerLeft,bathrobeSet.BathrobeSetBack.UpperLegLeft);
    }

    /// <summary>
    /// The same hairSet index selects from either the before or the after list, so both lists must
    /// hold that index: the before lookup runs first even when isHairAfter is true. Only the
    /// back-facing sprite is used.
    /// </summary>
    private void SetBackHairSet(CharacterGenerator.SexDependingSprites sexSprites)
    {
        CharacterGenerator.HairSet _hairSet = sexSprites.face.hairSetBefore[_characterLook.hairSet];

        if (_characterLook.isHairAfter)
            _hairSet = sexSprites.face.hairSetAfter[_characterLook.hairSet];
        
        SetSpriteWithNullcheck(_hairBackBack, _hairSet.standingBack_back);
    }

    private void SetFaceFrontLook(CharacterGenerator.SexDependingSprites sexSprites,
        CharacterGenerator.RaceDependingSprites raceSprites)
    {
        // Eye sprite comes from the chosen eye set, then the chosen type/color within it, taking
        // its normalSprite variant.
        Sprite eyeSprite = sexSprites.face.eyesSets[_characterLook.eyesSet].eyeTypesColors[_characterLook.eyeTypeColor]
            .normalSprite;
        SetSpriteWithNullcheck(_eyes, eyeSprite);

        // Shadows are set only when isEyesAfter; otherwise _eyesShadows keeps the sprite it
        // already shows.
        if (_characterLook.isEyesAfter)
        {
            Sprite eyeShadowsSprite = sexSprites.face.eyesSets[_characterLook.eyesSet]
                .eyeShadowsColors[_characterLook.eyeShadowColor].normalSprite;
            SetSpriteWithNullcheck(_eyesShadows, eyeShadowsSprite);
        }

        // This new instance is always overwritten by one of the two branches below.
        CharacterGenerator.HairSet _hairSet = new CharacterGenerator.HairSet();

        if (_characterLook.isHairAfter)
        {
            _hairSet = sexSprites.face.hairSetAfter[_characterLook.hairSet];
        }
        else
        {
            _hairSet = sexSprites.face.hairSetBefore[_characterLook.hairSet];
        }

        // The front hair uses two renderers, one for the part drawn in front of the face and one
        // for the part behind it.
        SetSpriteWithNullcheck(_hairFrontFront, _hairSet.standingFront_front.normalSprite);
        SetSpriteWithNullcheck(_hairFrontBack, _hairSet.standingFront_back.normalSprite);
        // Eyebrows belong to the selected hair set and are indexed by eyebrowsSet within it.
        SetSpriteWithNullcheck(_eyebrows, _hairSet.eyebrows[_characterLook.eyebrowsSet].normalSprite);
        Sprite lipsSprite;
        // Before and after lip colors share the lipsColor index, so both color lists of the chosen
        // lip set need that index.
        if(_characterLook.isLipsAfter)
             lipsSprite = sexSprites.face.lipSets[_characterLook.lipsSet].lipsAfterColors[_characterLook.lipsColor].normalSprite;
        else
             lipsSprite = sexSprites.face.lipSets[_characterLook.lipsSet].lipsBeforeColors[_characterLook.lipsColor].normalSprite;
        
        SetSpriteWithNullcheck(_lips, lipsSprite);

        // Nose and ear come from the race sprites rather than the sex sprites, indexed by noseSet
        // and earSet.
        Sprite noseSprite = raceSprites.noses[_characterLook.noseSet].normalSprite;
        SetSpriteWithNullcheck(_nose, noseSprite);
        
        Sprite earSprite = raceSprites.ears[_characterLook.earSet].normalSprite;
        SetSpriteWithNullcheck(_ear, earSprite);
    }

    /// <summary>
    /// chest, faceShape and neck are wrapped sprites and use their normalSprite; the other parts
    /// are plain sprites.
    /// </summary>
    private void SetFrontBodyLook(CharacterGenerator.BodyFront front)
    {
        SetSpriteWithNullcheck(_bodyFrontSpriteRenderer.belly, front.belly);
        SetSpriteWithNullcheck(_bodyFrontSpriteRenderer.chest, front.chest.normalSprite);
        SetSpriteWithNullcheck(_bodyFrontSpriteRenderer.faceShape, front.faceShape.normalSprite);
        SetSpriteWithNullcheck(_bodyFrontSpriteRenderer.footL, front.footL);
        SetSpriteWithNullcheck(_bodyFrontSpriteRenderer.footR, front.footR);
        SetSpriteWithNullcheck(_bodyFrontSpriteRenderer.handL, front.handL);
        SetSpriteWithNullcheck(_bodyFrontSpriteRenderer.handR, front.handR);
        SetSpriteWithNullcheck(_bodyFrontSpriteRenderer.hips, front.hips);
        SetSpriteWithNullcheck(_bodyFrontSpriteRenderer.lowerArmL, front.lowerArmL);
        SetSpriteWithNullcheck(_bodyFrontSpriteRenderer.lowerArmR, front.lowerArmR);
        SetSpriteWithNullcheck(_bodyFrontSpriteRenderer.lowerLegL, front.lowerLegL);
        SetSpriteWithNullcheck(_bodyFrontSpriteRenderer.lowerLegR, front.lowerLegR);
        SetSpriteWithNullcheck(_bodyFrontSpriteRenderer.neck, front.neck.normalSprite);
        SetSpriteWithNullcheck(_bodyFrontSpriteRenderer.upperArmL, front.upperArmL);
        SetSpriteWithNullcheck(_bodyFrontSpriteRenderer.upperArmR, front.upperArmR);
        SetSpriteWithNullcheck(_bodyFrontSpriteRenderer.upperLegL, front.upperLegL);
        SetSpriteWithNullcheck(_bodyFrontSpriteRenderer.upperLegR, front.upperLegR);
    }

    /// <summary>
    /// Each back hand carries two sprites, hand and handEnFace, and each goes to its own renderer.
    /// </summary>
    private void SetBackBodyLook(CharacterGenerator.BodyBack back)
    {
        SetSpriteWithNullcheck(_bodyBackSpriteRenderer.belly, back.belly);
        SetSpriteWithNullcheck(_bodyBackSpriteRenderer.chest, back.chest);
        SetSpriteWithNullcheck(_bodyBackSpriteRenderer.head, back.head);
        SetSpriteWithNullcheck(_bodyBackSpriteRenderer.footL, back.footL);
        SetSpriteWithNullcheck(_bodyBackSpriteRenderer.footR, back.footR);
        SetSpriteWithNullcheck(_bodyBackSpriteRenderer.handL, back.handL.hand);
        SetSpriteWithNullcheck(_bodyBackSpriteRenderer.handR, back.handR.hand);
        SetSpriteWithNullcheck(_bodyBackSpriteRenderer.hips, back.hips);
        SetSpriteWithNullcheck(_bodyBackSpriteRenderer.lowerArmL, back.lowerArmL);
        SetSpriteWithNullcheck(_bodyBackSpriteRenderer.lowerArmR, back.lowerArmR);
        SetSpriteWithNullcheck(_bodyBackSpriteRenderer.lowerLegL, back.lowerLegL);
        SetSpriteWithNullcheck(_bodyBackSpriteRenderer.lowerLegR, back.lowerLegR);
        SetSpriteWithNullcheck(_bodyBackSpriteRenderer.neck, back.neck);
        SetSpriteWithNullcheck(_bodyBackSpriteRenderer.upperArmL, back.upperArmL);
        SetSpriteWithNullcheck(_bodyBackSpriteRenderer.upperArmR, back.upperArmR);
        SetSpriteWithNullcheck(_bodyBackSpriteRenderer.upperLegL, back.upperLegL);
        SetSpriteWithNullcheck(_bodyBackSpriteRenderer.upperLegR, back.upperLegR);
        SetSpriteWithNullcheck(_bodyBackSpriteRenderer.ear, back.ear);
        SetSpriteWithNullcheck(_bodyBackSpriteRenderer.handL_enFace, back.handL.handEnFace);
        SetSpriteWithNullcheck(_bodyBackSpriteRenderer.handR_enFace, back.handR.handEnFace);
    }

    /// <summary>
    /// Same as the other body setters, except that the hand mapping depends on Sex.
    /// </summary>
    private void SetLayingBodyLook(CharacterGenerator.BodyLay lay)
    {
        SetSpriteWithNullcheck(_bodyLaySpriteRenderer.belly, lay.belly);
        SetSpriteWithNullcheck(_bodyLaySpriteRenderer.chest, lay.chest);
        SetSpriteWithNullcheck(_bodyLaySpriteRenderer.footL, lay.footL);
        SetSpriteWithNullcheck(_bodyLaySpriteRenderer.footR, lay.footR);
        // For Sex 0 the hands map straight; for any other value they are swapped, e.g. with Sex 1
        // the handR renderer shows lay.handL and the handL renderer shows lay.handR.
        if (_baseData.Sex == 0)
        {
            SetSpriteWithNullcheck(_bodyLaySpriteRenderer.handL, lay.handL);
            SetSpriteWithNullcheck(_bodyLaySpriteRenderer.handR, lay.handR);
        }
        else
        {
            SetSpriteWithNullcheck(_bodyLaySpriteRenderer.handR, lay.handL);
            SetSpriteWithNullcheck(_bodyLaySpriteRenderer.handL, lay.handR);
        }
        
        SetSpriteWithNullcheck(_bodyLaySpriteRenderer.hips, lay.hips);
        SetSpriteWithNullcheck(_bodyLaySpriteRenderer.lowerArmL, lay.lowerArmL);
        SetSpriteWithNullcheck(_bodyLaySpriteRenderer.lowerArmR, lay.lowerArmR);
        SetSpriteWithNullcheck(_bodyLaySpriteRenderer.lowerLegL, lay.lowerLegL);
        SetSpriteWithNullcheck(_bodyLaySpriteRenderer.lowerLegR, lay.lowerLegR);
        SetSpriteWithNullcheck(_bodyLaySpriteRenderer.upperArmL, lay.upperArmL);
        SetSpriteWithNullcheck(_bodyLaySpriteRenderer.upperArmR, lay.upperArmR);
        SetSpriteWithNullcheck(_bodyLaySpriteRenderer.upperLegL, lay.upperLegL);
        SetSpriteWithNullcheck(_bodyLaySpriteRenderer.upperLegR, lay.upperLegR);
        SetSpriteWithNullcheck(_bodyLaySpriteRenderer.ear, lay.ear);
        SetSpriteWithNullcheck(_bodyLaySpriteRenderer.head, lay.head);
        SetSpriteWithNullcheck(_bodyLaySpriteRenderer.neck, lay.neck);
    }

    /// <summary>
    /// If the renderer for the current pose was never assigned, reading its transform throws
    /// instead of returning null; null is returned only for a pose value outside the three cases.
    /// </summary>
    public Transform GetHeadPosition()
    {
        switch (_position)
        {
            case Position.Back:
                return _bodyBackSpriteRenderer.head.transform;
            case Position.Front:
                return _bodyFrontSpriteRenderer.faceShape.transform;
            case Position.Laying:
                return _bodyLaySpriteRenderer.head.transform;
        }

        return null;
    }

    /// <summary>
    /// Skips the assignment when either argument is null, and Unity's equality treats destroyed
    /// objects as null too. A missing sprite therefore leaves the old sprite showing rather than
    /// clearing it.
    /// </summary>
    private void SetSpriteWithNullcheck(SpriteRenderer spriteRenderer, Sprite desiredSprite)
    {
        if (desiredSprite == null || spriteRenderer == null)
        {
            return;
        }
            

        spriteRenderer.sprite = desiredSprite;
    }

    /// <summary>
    /// Does nothing when no particle system is assigned.
    /// </summary>
    public void PlayTeleportStars()
    {
        if (_teleportStars != null)
        {
            _teleportStars.Play();
        }
    }
}
