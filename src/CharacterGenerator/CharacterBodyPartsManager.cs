/*
 * Rebuilds a character's layered sprite rig from the shared look data returned by
 * NewCharacterCreator.GetLookData and the per-character look stored in data. Callers first hand in
 * the character info through InitializeBasicInfo, because race, sex and every look index are read
 * through data on each refresh. RefreshLook picks race- and sex-specific sprite sets, then assigns
 * each renderer, and the bathrobe flag decides whether bathrobe pieces or normal clothing are
 * shown. Sprite assignments skip unassigned renderers, and the teleport particle effect plays on
 * every refresh and every visibility change.
 */
using System.Collections.Generic;
using Hospital;
using UnityEngine;

namespace CharacterGenerator
{
	public class CharacterBodyPartsManager : MonoBehaviour
	{
        /// <summary>
        /// Renderer groups are assigned in the inspector; the individual renderers inside them are
        /// null-checked before use, the group objects themselves are not.
        /// </summary>
        [SerializeField]
        private AccesoriesSpriteRenderer _accesories;
        [SerializeField]
        private BathrobeSetSpriteRenderer _bathrobeSetSpriteRenderer;
        [SerializeField]
        private BodyFrontSpriteRenderer _bodyFront;
        [SerializeField]
        private ClothFrontDownSpriteRenderer _clothFrontDown;
        [SerializeField]
        private ClothFrontTopSpriteRenderer _clothFrontTop;
        [SerializeField]
        private SpriteRenderer            _ear;
        [SerializeField]
        private SpriteRenderer            _eyes;
        [SerializeField]
        private SpriteRenderer            _eyesShadows;
        [SerializeField]
        private HairSetSpriteRenderer     _hair;
        /// <summary>
        /// Defaults to false, so a character shows its normal clothes until ChangeToPajama is
        /// called; RefreshLook reads it through SetBathrobeState.
        /// </summary>
        private bool _isInBathrobe;
        [SerializeField]
        private SpriteRenderer _lips;
        [SerializeField]
        private SpriteRenderer _nose;
        [SerializeField]
        private ShoesSpriteRenderer _shoes;
        /// <summary>
        /// Played by PlayTeleportAnimation without a null check, so it must be assigned.
        /// </summary>
        [SerializeField]
        private ParticleSystem _teleportStars;
        /// <summary>
        /// Root that ChangeVisibleState activates or deactivates to show or hide the whole rig.
        /// </summary>
        [SerializeField]
        private GameObject _transformWrapper;
        /// <summary>
        /// Must be set, normally through InitializeBasicInfo, before any refresh, because sex, race
        /// and _look all dereference it.
        /// </summary>
        [HideInInspector]
		public BaseCharacterInfo data;
        /// <summary>
        /// Evaluated from data on each access, so a refresh uses the current Sex and Race values
        /// rather than ones captured earlier.
        /// </summary>
        [HideInInspector]
        private Sex sex => (Sex) this.data.Sex;
        [HideInInspector]
        private Race race => (Race) this.data.Race;
        /// <summary>
        /// Holds the per-character indices into the shared sprite collections, such as bodySet or
        /// hairSet, plus the before/after and wearing flags.
        /// </summary>
        private CharacterLook _look => this.data.characterLook;

        /// <summary>
        /// Only stores the info; nothing is redrawn until RefreshLook or one of the outfit methods
        /// runs.
        /// </summary>
        public void InitializeBasicInfo(BaseCharacterInfo data)
        {
            this.data = data;
        }

        public CharacterLook GetCharacterLook() =>
            this._look;

        /// <summary>
        /// Clears the bathrobe flag and rebuilds the whole look, so clothing renderers are
        /// re-enabled and bathrobe objects deactivated.
        /// </summary>
        public void ChangeToOriginalLook()
        {
            this._isInBathrobe = false;
            this.RefreshLook();
        }

        /// <summary>
        /// Sets the flag before refreshing; the refresh then hides clothing, shoes and accessories
        /// and activates the bathrobe pieces.
        /// </summary>
        public void ChangeToPajama()
        {
            this._isInBathrobe = true;
            this.RefreshLook();
        }

        /// <summary>
        /// Toggles each renderer's enabled flag rather than its GameObject, so the cloth, shoe and
        /// accessory objects stay active while hidden; SetBathrobeState calls it with the inverse
        /// of the bathrobe flag.
        /// </summary>
        private void ChangeClothState(bool state)
        {
            this.SetSpriteStateWithNullcheck(this._clothFrontTop.top, state);
            this.SetSpriteStateWithNullcheck(this._clothFrontTop.belly, state);
            this.SetSpriteStateWithNullcheck(this._clothFrontTop.hips, state);
            this.SetSpriteStateWithNullcheck(this._clothFrontTop.upperArmL, state);
            this.SetSpriteStateWithNullcheck(this._clothFrontTop.upperArmR, state);
            this.SetSpriteStateWithNullcheck(this._clothFrontTop.lowerArmL, state);
            this.SetSpriteStateWithNullcheck(this._clothFrontTop.lowerArmR, state);
            this.SetSpriteStateWithNullcheck(this._clothFrontDown.belt, state);
            this.SetSpriteStateWithNullcheck(this._clothFrontDown.hips, state);
            this.SetSpriteStateWithNullcheck(this._clothFrontDown.lowerLeg_L, state);
            this.SetSpriteStateWithNullcheck(this._clothFrontDown.lowerLeg_R, state);
            this.SetSpriteStateWithNullcheck(this._clothFrontDown.upperLeg_L, state);
            this.SetSpriteStateWithNullcheck(this._clothFrontDown.upperLeg_R, state);
            this.SetSpriteStateWithNullcheck(this._shoes.leftShoe, state);
            this.SetSpriteStateWithNullcheck(this._shoes.rightShoe, state);
            this.SetSpriteStateWithNullcheck(this._shoes.rightShoe_enFace, state);
            this.SetSpriteStateWithNullcheck(this._accesories.bag, state);
            this.SetSpriteStateWithNullcheck(this._accesories.eyeglasses, state);
        }

        /// <summary>
        /// Ends by rebuilding every sprite from freshly fetched look data, whatever room type is
        /// passed.
        /// </summary>
        public void AfterTreatmentRoomLookChange(DiagRoomType type)
        {
            NewCharacterLookData lookData = NewCharacterCreator.GetLookData();
            switch (type)
            {
                case DiagRoomType.Hairdresser:
                    break;
                case DiagRoomType.MakeupArtist:
                    break;
            }
            this.RefreshLook();
        }

        /// <summary>
        /// Fetches the shared look data on each call and delegates to the overload.
        /// </summary>
        public void RefreshLook()
        {
            NewCharacterLookData lookData = NewCharacterCreator.GetLookData();
            this.RefreshLook(lookData);
        }

        /// <summary>
        /// Bathrobe sprites are chosen before SetBathrobeState toggles them; each later section
        /// indexes a collection with a value from _look, and an index outside its collection
        /// throws, leaving the renderers assigned so far changed and the rest untouched.
        /// </summary>
        public void RefreshLook(NewCharacterLookData lookData)
        {
            // Race sprites depend on both race and sex, sex sprites on sex alone; body, nose and
            // ears come from the first, while face, hair, shoes, clothes and accessories come from
            // the second.
            RaceDependingSprites raceDependingSprites = lookData.GetRaceSprites(this.race, this.sex);
            SexDependingSprites sexDependingSprites = lookData.GetSexSprites(this.sex);
            // Bathrobe sprites are only replaced when a patient AI component is on this object:
            // set 1 when it returns a room, set 0 otherwise. Without the component the bathrobe
            // renderers keep whatever sprites they already had.
            BaseHospitalRoomPatientAI patientAi = gameObject.GetComponent<BaseHospitalRoomPatientAI>();
            if (patientAi != null)
            {
                if (patientAi.GetRoom() != null)
                { 
                    SetBathrobeSet(sexDependingSprites.BathrobeSets[1]);
                }
                else
                {
                    SetBathrobeSet(sexDependingSprites.BathrobeSets[0]);
                }
            }
            // Runs for every character, patient or not, and also plays the teleport stars.
            SetBathrobeState();
            //BODY SET
            BodyFront bodyFront = raceDependingSprites.bodyFronts[this._look.bodySet];
            SetBodySet(bodyFront);
            //EYES SET
            FaceData face = sexDependingSprites.face;
            EyesSets eyesSet = face.eyesSets[this._look.eyesSet];
            // The eye sprite is a colour variant inside the chosen eye set, e.g. eyesSet 2 and
            // eyeTypeColor 1 read face.eyesSets[2].eyeTypesColors[1].
            Sprite eyeSprite = eyesSet.eyeTypesColors[this._look.eyeTypeColor].normalSprite;
            SetSpriteWithNullcheck(this._eyes, eyeSprite);
            // Eye shadow is only shown when isEyesAfter is set; otherwise the sprite is cleared to
            // null so an earlier shadow does not linger.
            if (this._look.isEyesAfter)
            {
                Sprite eyeShadow = eyesSet.eyeShadowsColors[this._look.eyeShadowColor].normalSprite;
                this.SetSpriteWithNullcheck(this._eyesShadows, eyeShadow);
            }
            else
            {
                this.SetSpriteWithNullcheck(this._eyesShadows, null);
            }
            //LIPS SET
            Sprite lipsColorType;
            // The same lipsSet and lipsColor indices select from either the after or the before
            // colour list, so lipsColor must fit whichever list the flag picks.
            if (this._look.isLipsAfter)
            {
                lipsColorType = face.lipSets[this._look.lipsSet].lipsAfterColors[this._look.lipsColor].normalSprite;
            }
            else
            {
                lipsColorType = face.lipSets[this._look.lipsSet].lipsBeforeColors[this._look.lipsColor].normalSprite;
            }
            SetSpriteWithNullcheck(this._lips, lipsColorType);
            //NOSE SET
            Sprite noseSet = raceDependingSprites.noses[this._look.noseSet].normalSprite;
            SetSpriteWithNullcheck(this._nose, noseSet);
            //HAIR
            HairSet hair = new HairSet();
            // hairSet indexes hairSetAfter or hairSetBefore depending on isHairAfter, and the
            // eyebrows are then taken from that hair set by eyebrowsSet.
            if (this._look.isHairAfter)
            {
                hair = face.hairSetAfter[this._look.hairSet];
            }
            else
            {
                hair = face.hairSetBefore[this._look.hairSet];
            }

            // The ear always uses the first entry of the race's ear list; no look index applies.
            SetSpriteWithNullcheck(this._ear, raceDependingSprites.ears[0].normalSprite);
            SetHairSet(hair, this._look.eyebrowsSet);
            //SHOES
            Shoes shoes = sexDependingSprites.shoes[this._look.shoesSet];
            SetShoesSet(shoes);
            //CLOTH FRONT
            ClothFrontTop clothFrontTop = sexDependingSprites.clothFront.topSets[this._look.clothTopSet];
            SetClothFrontTop(clothFrontTop);
            ClothFrontDown clothFrontDown = sexDependingSprites.clothFront.downSets[this._look.clothDownSet];
            SetClothFrontDown(clothFrontDown);
            //ACCS
            Sprite bag = null;
            // Bag and eyeglasses stay null when not worn, which clears those renderers instead of
            // leaving a previous sprite.
            if (this._look.isWearingBag)
            {
                bag = sexDependingSprites.accesories.bags[this._look.bagSet];
            }
            SetSpriteWithNullcheck(this._accesories.bag, bag);
            Sprite eyeGlasses = null;
            if (this._look.isWearingEyeglasses)
            {
                eyeGlasses = sexDependingSprites.accesories.eyeglasses[this._look.eyeglassesSet];
            }
            SetSpriteWithNullcheck(this._accesories.eyeglasses, eyeGlasses);
        }

        /// <summary>
        /// Plays the teleport stars whether the rig is being shown or hidden.
        /// </summary>
        public void ChangeVisibleState(bool isVisible)
        {
            this._transformWrapper.SetActive(isVisible);
            this.PlayTeleportAnimation();
        }

        private void SetClothFrontTop(ClothFrontTop top)
        {
            this.SetSpriteWithNullcheck(this._clothFrontTop.top, top.top);
            this.SetSpriteWithNullcheck(this._clothFrontTop.belly, top.belly);
            this.SetSpriteWithNullcheck(this._clothFrontTop.hips, top.hips);
            this.SetSpriteWithNullcheck(this._clothFrontTop.upperArmL, top.upperArmL);
            this.SetSpriteWithNullcheck(this._clothFrontTop.upperArmR, top.upperArmR);
            this.SetSpriteWithNullcheck(this._clothFrontTop.lowerArmL, top.lowerArmL);
            this.SetSpriteWithNullcheck(this._clothFrontTop.lowerArmR, top.lowerArmR);
        }
        private void SetClothFrontDown(ClothFrontDown down)
        {
            this.SetSpriteWithNullcheck(this._clothFrontDown.belt, down.belt);
            this.SetSpriteWithNullcheck(this._clothFrontDown.hips, down.hips);
            this.SetSpriteWithNullcheck(this._clothFrontDown.lowerLeg_L, down.lowerLeg_L);
            this.SetSpriteWithNullcheck(this._clothFrontDown.lowerLeg_R, down.lowerLeg_R);
            this.SetSpriteWithNullcheck(this._clothFrontDown.upperLeg_L, down.upperLeg_L);
            this.SetSpriteWithNullcheck(this._clothFrontDown.upperLeg_R, down.upperLeg_R);
        }

        /// <summary>
        /// Most body parts are plain sprites, while chest, neck and face shape are variant objects
        /// whose normalSprite is used. The footR renderer receives the footL sprite and the
        /// footR_enFace renderer receives footR.
        /// </summary>
        private void SetBodySet(BodyFront body)
        {
            this.SetSpriteWithNullcheck(this._bodyFront.belly, body.belly);
            this.SetSpriteWithNullcheck(this._bodyFront.chest, body.chest.normalSprite);
            this.SetSpriteWithNullcheck(this._bodyFront.footL, body.footL);
            this.SetSpriteWithNullcheck(this._bodyFront.footR, body.footL);
            this.SetSpriteWithNullcheck(this._bodyFront.footR_enFace, body.footR);
            this.SetSpriteWithNullcheck(this._bodyFront.handL, body.handL);
            this.SetSpriteWithNullcheck(this._bodyFront.handR, body.handR);
            this.SetSpriteWithNullcheck(this._bodyFront.hips, body.hips);
            this.SetSpriteWithNullcheck(this._bodyFront.lowerArmL, body.lowerArmL);
            this.SetSpriteWithNullcheck(this._bodyFront.lowerArmR, body.lowerArmR);
            this.SetSpriteWithNullcheck(this._bodyFront.lowerLegL, body.lowerLegL);
            this.SetSpriteWithNullcheck(this._bodyFront.lowerLegR, body.lowerLegR);
            this.SetSpriteWithNullcheck(this._bodyFront.neck, body.neck.normalSprite);
            this.SetSpriteWithNullcheck(this._bodyFront.upperArmL, body.upperArmL);
            this.SetSpriteWithNullcheck(this._bodyFront.upperArmR, body.upperArmR);
            this.SetSpriteWithNullcheck(this._bodyFront.upperLegL, body.upperLegL);
            this.SetSpriteWithNullcheck(this._bodyFront.upperLegR, body.upperLegR);
            this.SetSpriteWithNullcheck(this._bodyFront.faceShape, body.faceShape.normalSprite);
        }

        /// <summary>
        /// Bathrobe pieces are shown or hidden by activating their GameObjects, while
        /// ChangeClothState toggles the clothing renderers to the opposite state, so after the call
        /// the two outfits are in opposite states.
        /// </summary>
        private void SetBathrobeState()
        {
            bool state = this._isInBathrobe;
            this.SetSpriteGameObjectWithNullCheck(this._bathrobeSetSpriteRenderer.Belt01, state);
            this.SetSpriteGameObjectWithNullCheck(this._bathrobeSetSpriteRenderer.Belt02, state);
            this.SetSpriteGameObjectWithNullCheck(this._bathrobeSetSpriteRenderer.Belt03, state);
            this.SetSpriteGameObjectWithNullCheck(this._bathrobeSetSpriteRenderer.ChestPatch, state);
            this.SetSpriteGameObjectWithNullCheck(this._bathrobeSetSpriteRenderer.Chest, state);
            this.SetSpriteGameObjectWithNullCheck(this._bathrobeSetSpriteRenderer.FootLeft, state);
            this.SetSpriteGameObjectWithNullCheck(this._bathrobeSetSpriteRenderer.FootRight, state);
            this.SetSpriteGameObjectWithNullCheck(this._bathrobeSetSpriteRenderer.FootRight_enFace, state);
            this.SetSpriteGameObjectWithNullCheck(this._bathrobeSetSpriteRenderer.LowerArmLeft, state);
            this.SetSpriteGameObjectWithNullCheck(this._bathrobeSetSpriteRenderer.LowerArmRight, state);
            this.SetSpriteGameObjectWithNullCheck(this._bathrobeSetSpriteRenderer.Stomach, state);
            this.SetSpriteGameObjectWithNullCheck(this._bathrobeSetSpriteRenderer.UpperArmLeft, state);
            this.SetSpriteGameObjectWithNullCheck(this._bathrobeSetSpriteRenderer.UpperArmRight, state);
            this.SetSpriteGameObjectWithNullCheck(this._bathrobeSetSpriteRenderer.UpperLegLeft, state);
            this.SetSpriteGameObjectWithNullCheck(this._bathrobeSetSpriteRenderer.UpperLegRight, state);
            this.SetSpriteGameObjectWithNullCheck(this._bathrobeSetSpriteRenderer.LegRightSitting, state);
            this.SetSpriteGameObjectWithNullCheck(this._bathrobeSetSpriteRenderer.LegLeftSitting, state);
            this.SetSpriteGameObjectWithNullCheck(this._bathrobeSetSpriteRenderer.BackSit, state);
            this.ChangeClothState(!state);
            this.PlayTeleportAnimation();
        }

        /// <summary>
        /// Standing pieces come from BathrobeSetStanding, the sitting legs and back from
        /// BathrobeSetSitting. As with the body, the FootRight renderer takes the FootLeft sprite
        /// and FootRight_enFace takes FootRight.
        /// </summary>
        private void SetBathrobeSet(BathrobeSet set)
        {
            this.SetSpriteWithNullcheck(this._bathrobeSetSpriteRenderer.Belt01, set.BathrobeSetStanding.Belt01);
            this.SetSpriteWithNullcheck(this._bathrobeSetSpriteRenderer.Belt02, set.BathrobeSetStanding.Belt02);
            this.SetSpriteWithNullcheck(this._bathrobeSetSpriteRenderer.Belt03, set.BathrobeSetStanding.Belt03);
            this.SetSpriteWithNullcheck(this._bathrobeSetSpriteRenderer.ChestPatch, set.BathrobeSetStanding.ChestPatch);
            this.SetSpriteWithNullcheck(this._bathrobeSetSpriteRenderer.Chest, set.BathrobeSetStanding.Chest);
            this.SetSpriteWithNullcheck(this._bathrobeSetSpriteRenderer.FootLeft, set.BathrobeSetStanding.FootLeft);
            this.SetSpriteWithNullcheck(this._bathrobeSetSpriteRenderer.FootRight, set.BathrobeSetStanding.FootLeft);
            this.SetSpriteWithNullcheck(this._bathrobeSetSpriteRenderer.FootRight_enFace, set.BathrobeSetStanding.FootRight);
            this.SetSpriteWithNullcheck(this._bathrobeSetSpriteRenderer.LowerArmLeft, set.BathrobeSetStanding.LowerArmLeft);
            this.SetSpriteWithNullcheck(this._bathrobeSetSpriteRenderer.LowerArmRight, set.BathrobeSetStanding.LowerArmRight);
            this.SetSpriteWithNullcheck(this._bathrobeSetSpriteRenderer.Stomach, set.BathrobeSetStanding.Stomach);
            this.SetSpriteWithNullcheck(this._bathrobeSetSpriteRenderer.UpperArmLeft, set.BathrobeSetStanding.UpperArmLeft);
            this.SetSpriteWithNullcheck(this._bathrobeSetSpriteRenderer.UpperArmRight, set.BathrobeSetStanding.UpperArmRight);
            this.SetSpriteWithNullcheck(this._bathrobeSetSpriteRenderer.UpperLegLeft, set.BathrobeSetStanding.UpperLegLeft);
            this.SetSpriteWithNullcheck(this._bathrobeSetSpriteRenderer.UpperLegRight, set.BathrobeSetStanding.UpperLegRight);
            this.SetSpriteWithNullcheck(this._bathrobeSetSpriteRenderer.LegRightSitting, set.BathrobeSetSitting.UpperLegRight);
            this.SetSpriteWithNullcheck(this._bathrobeSetSpriteRenderer.LegLeftSitting, set.BathrobeSetSitting.UpperLefLeft);
            this.SetSpriteWithNullcheck(this._bathrobeSetSpriteRenderer.BackSit, set.BathrobeSetSitting.backSit);
        }
         /// <summary>
         /// Skips renderers that are unassigned or destroyed, since Unity's overloaded == treats a
         /// destroyed object as null; a null sprite is still assigned and clears the renderer.
         /// </summary>
         private void SetSpriteWithNullcheck(SpriteRenderer spriteRenderer, Sprite desiredSprite)
        {
            if (spriteRenderer == null)
            {
                return;
            }
            spriteRenderer.sprite = desiredSprite;
        }

        /// <summary>
        /// Same null rule, but changes the enabled flag instead of the sprite.
        /// </summary>
        private void SetSpriteStateWithNullcheck(SpriteRenderer spriteRenderer, bool state)
        {
            if (spriteRenderer == null)
            {
                return;
            }
            spriteRenderer.enabled = state;
        }

        /// <summary>
        /// Activates or deactivates the renderer's whole GameObject, so any children it has follow
        /// the same state.
        /// </summary>
        private void SetSpriteGameObjectWithNullCheck(SpriteRenderer renderer, bool state)
        {
            if (renderer == null)
            {
                return;
            }
            renderer.gameObject.SetActive(state);
        }

        /// <summary>
        /// eyebrowSet indexes the eyebrow list of the given hair set, so it must be valid for that
        /// particular set.
        /// </summary>
        private void SetHairSet(HairSet hair, int eyebrowSet)
        {
            this.SetSpriteWithNullcheck(this._hair.back, hair.standingFront_back.normalSprite);
            this.SetSpriteWithNullcheck(this._hair.front, hair.standingFront_front.normalSprite);
            this.SetSpriteWithNullcheck(this._hair.eyebrows, hair.eyebrows[eyebrowSet].normalSprite);
        }

        /// <summary>
        /// Follows the body foot mapping: both side-view shoe renderers take leftShoe and the
        /// front-facing right shoe takes rightShoe.
        /// </summary>
        private void SetShoesSet(Shoes shoes)
        {
            this.SetSpriteWithNullcheck(this._shoes.leftShoe, shoes.leftShoe);
            this.SetSpriteWithNullcheck(this._shoes.rightShoe, shoes.leftShoe);
            this.SetSpriteWithNullcheck(this._shoes.rightShoe_enFace, shoes.rightShoe);
        }

        private void PlayTeleportAnimation()
        {
            this._teleportStars.Play();
        }

        /// <summary>
        /// Returns an index, not an element, from GameState.RandomNumber with bounds 0 and Count -
        /// 1; for an empty list the upper bound is -1.
        /// </summary>
        private int GetRandomEntry<T>(List<T> list)
        {
            return GameState.RandomNumber(0, list.Count - 1);
        }
	}
}
