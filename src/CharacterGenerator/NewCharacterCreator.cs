/*
 * Creates patient GameObjects at the screen centre from a male or female prefab, fills their
 * BaseCharacterInfo, and then initializes them. The info is filled either at random (race,
 * localization-key name, surname and occupation, age and a look made of sprite-set indices) or
 * from a '*'-separated string. The chosen sex travels through the shared randomSex field: each
 * spawn method sets it before PatientFactory picks a prefab, and RandomizeBaseCharacterInfo and
 * RandomizeCharacterLook read it afterwards. ParseCharacterLookToString and
 * ParseStringToBaseCharacterInfo write and read the same 26-field layout. OnEnable publishes this
 * creator's look data through the static GetLookData delegate.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Hospital;
using UnityEngine;


namespace CharacterGenerator
{
    public class NewCharacterCreator : MonoBehaviour
    {
        /// <summary>
        /// Set in OnEnable to the most recently enabled creator's getter; it stays null until a
        /// creator has been enabled.
        /// </summary>
        public static Func<NewCharacterLookData> GetLookData;
        private CharacterLook _characterLook;
        [SerializeField] private GameObject _femalePatientPrefab;
        [SerializeField] private NewCharacterLookData _lookData;
        [SerializeField] private GameObject _malePatientPrefab;
        /// <summary>
        /// Created on first use by GetRandomEntry or GetRandomBool; only GetRandomBool draws
        /// numbers from it.
        /// </summary>
        private System.Random _randomClass;
        /// <summary>
        /// Written by SpawnRandomPatient and SpawnDefinedPatient, then read by PatientFactory,
        /// RandomizeBaseCharacterInfo and RandomizeCharacterLook. A direct call to
        /// RandomizeCharacterLook therefore uses whatever sex the last spawn call left here.
        /// </summary>
        private Sex randomSex;

        private void OnEnable()
        {
            GetLookData = GetThisLookData;
        }

        private NewCharacterLookData GetThisLookData()
        {
            return _lookData;
        }

        /// <summary>
        /// Default mode draws a random sex, and every other mode uses Female; forceFemale overrides
        /// both. The info is then randomized before its look, because the look reads the race that
        /// RandomizeBaseCharacterInfo has just set.
        /// </summary>
        public GameObject SpawnRandomPatient(BaseHospitalRoomPatientAI.SpawnMode spawnMode = BaseHospitalRoomPatientAI.SpawnMode.Default, bool forceFemale = false)
        {
            if (spawnMode == BaseHospitalRoomPatientAI.SpawnMode.Default)
            {
                // The cast assumes the Sex values run from zero upward, so that a drawn index is
                // also a valid value.
                randomSex = (Sex) GameState.RandomNumber(0, Enum.GetValues(typeof(Sex)).Length);
            }
            else
                randomSex = Sex.Female;

            if(forceFemale)
                randomSex = Sex.Female;

            GameObject instantiatedPatient = PatientFactory();

            BaseCharacterInfo info = instantiatedPatient.GetComponent<BaseCharacterInfo>();
            // The same component is changed in place and returned, so info still refers to the
            // patient's own component.
            info = RandomizeBaseCharacterInfo(info, spawnMode);
            RandomizeCharacterLook(info);

            SpawnPatient(instantiatedPatient);

            return instantiatedPatient;
        }

        public GameObject SpawnDefinedPatient(string extendedInfo)
        {
            // The string uses the ParseCharacterLookToString layout, where field 3 is the sex. For
            // example, "N*S*O*1*30*0*..." gives 1, so the male prefab is chosen. A string with
            // fewer than four fields throws here.
            string[] stringParameters = extendedInfo.Split('*');
            randomSex = (Sex)Int32.Parse(stringParameters[3]);

            GameObject instantiatedPatient = PatientFactory();

            BaseCharacterInfo info = instantiatedPatient.GetComponent<BaseCharacterInfo>();
            // ParseStringToBaseCharacterInfo reads the stored string back from personalBIO, so it
            // has to be assigned before that call.
            info.personalBIO = extendedInfo;
            info = ParseStringToBaseCharacterInfo(info);

            SpawnPatient(instantiatedPatient);

            return instantiatedPatient;
        }

        /// <summary>
        /// Given null, it instantiates a new patient from the prefab matching the current
        /// randomSex. HospitalCharacterInfo.Initialize runs before the body parts manager reads
        /// that info.
        /// </summary>
        public void SpawnPatient(GameObject instantiatedPatient = null)
        {
            if (instantiatedPatient == null)
            {
                instantiatedPatient = PatientFactory();
            }

            HospitalCharacterInfo hospitalCharacterInfo = instantiatedPatient.GetComponent<HospitalCharacterInfo>();
            hospitalCharacterInfo.Initialize();
            hospitalCharacterInfo.characterBodyPartsManager.InitializeBasicInfo(hospitalCharacterInfo);
        }

        private GameObject PatientFactory()
        {
            // Screen coordinates use integer division, and the z value is the distance in front of
            // the camera. For example, a 1920x1080 screen gives the screen point (960, 490, 10),
            // 50 pixels below the middle.
            Vector3 center = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2 - 50, 10.0f));

            // Any sex other than Male uses the female prefab.
            GameObject patientPrefab = _femalePatientPrefab;
            if (randomSex == Sex.Male)
                patientPrefab = _malePatientPrefab;
            GameObject instantiatedPatient = Instantiate(patientPrefab, center, Quaternion.identity);
            // SpawnPatient calls GetComponent<HospitalCharacterInfo> without a null check, so
            // prefabs lacking that component get one added here.
            if (instantiatedPatient.GetComponent<HospitalCharacterInfo>() == null)
                instantiatedPatient.AddComponent<HospitalCharacterInfo>();
            return instantiatedPatient;
        }

        private BaseCharacterInfo RandomizeBaseCharacterInfo(BaseCharacterInfo info, BaseHospitalRoomPatientAI.SpawnMode spawnMode =  BaseHospitalRoomPatientAI.SpawnMode.Default)
        {
            info.Sex = (int) randomSex;
            // In Default mode the upper bound passed is one less than the number of Race values.
            // Every other mode fixes the race at 0, which GetRandomName and GetRandomSurname treat
            // as the first name table.
            if(spawnMode == BaseHospitalRoomPatientAI.SpawnMode.Default)
                info.Race = GameState.RandomNumber(0, Enum.GetValues(typeof(Race)).Length - 1);
            else
                info.Race = 0;

            // Name must be drawn after Sex and Race are set, because GetRandomName branches on
            // both.
            info.Name = GetRandomName(info.Sex, info.Race);
            info.Surname = GetRandomSurname(info.Race);
            info.Occupation = GetRandomOccupation(randomSex == Sex.Male);
            info.Age = GetRandomAge();
            return info;
        }

        public BaseCharacterInfo RandomizeCharacterLook(BaseCharacterInfo info)
        {
            // Maps the stored integer back to a Race, falling back to Race.Default when no value
            // matches.
            Race targetRace = GetRace(info.Race);
            var lookData = _lookData;
            var characterLook = new CharacterLook();

            // Each lookup returns a new empty object when the asset has no matching entry.
            SexDependingSprites sexDependingSprites = lookData.GetSexSprites(randomSex);
            RaceDependingSprites raceDependingSprites = lookData.GetRaceSprites(targetRace, randomSex);

            // The body set is always 0, while every other part index is drawn from the matching
            // sprite list.
            characterLook.bodySet = 0;
            characterLook.clothTopSet = GetRandomEntry(sexDependingSprites.clothFront.topSets);
            characterLook.clothDownSet = GetRandomEntry(sexDependingSprites.clothFront.downSets);
            characterLook.shoesSet = GetRandomEntry(sexDependingSprites.shoes);
            characterLook.hairSet = GetRandomEntry(sexDependingSprites.face.hairSetBefore);
            // Eyebrows are indexed inside the hair set just chosen, so this line must follow the
            // hairSet assignment.
            characterLook.eyebrowsSet = GetRandomEntry(sexDependingSprites.face.hairSetBefore[characterLook.hairSet].eyebrows);
            characterLook.eyesSet = GetRandomEntry(sexDependingSprites.face.eyesSets);
            // The eye colour, and likewise the lips colour below, comes from the set picked on the
            // previous line, so each colour index stays valid for its own set.
            EyesSets eyesSet = sexDependingSprites.face.eyesSets[characterLook.eyesSet];
            characterLook.eyeTypeColor = GetRandomEntry(eyesSet.eyeTypesColors);
            characterLook.lipsSet = GetRandomEntry(sexDependingSprites.face.lipSets);
            LipsSets lipsSet = sexDependingSprites.face.lipSets[characterLook.lipsSet];
            characterLook.lipsColor = GetRandomEntry(lipsSet.lipsBeforeColors);
            // Nose and ears come from the race-specific sprites, and everything above comes from
            // the sex-specific sprites.
            characterLook.noseSet = GetRandomEntry(raceDependingSprites.noses);
            characterLook.earSet = GetRandomEntry(raceDependingSprites.ears);

            // Only Sex 0 (female, since GetSexString treats 1 as male) may carry a bag. Otherwise
            // the bag is turned off and its index reset to 0.
            if (info.Sex == 0)
            {
                characterLook.isWearingBag = GetRandomBool();
                if (characterLook.isWearingBag)
                    characterLook.bagSet = GetRandomEntry(sexDependingSprites.accesories.bags);
            }
            else
            {
                characterLook.isWearingBag = false;
                characterLook.bagSet = 0;
            }

            // When no glasses are chosen, eyeglassesSet stays at the default of the new
            // CharacterLook. The "after" flags and eyeShadowColor are also left at their defaults.
            characterLook.isWearingEyeglasses = GetRandomBool();
            if (characterLook.isWearingEyeglasses)
                characterLook.eyeglassesSet = GetRandomEntry(sexDependingSprites.accesories.eyeglasses);

            // The new look replaces the previous one entirely, so none of the old indices carry
            // over.
            info.characterLook = characterLook;
            return info;
        }

        /// <summary>
        /// Returns the Sex whose integer value matches, or Female when none matches.
        /// </summary>
        private Sex GetSex(int sex)
        {
            Sex targetSex = Sex.Female;
            foreach (Sex s in Enum.GetValues(typeof(Sex)))
            {
                if ((int)s == sex)
                    targetSex = s;
            }

            return targetSex;
        }

        private Race GetRace(int race)
        {
            Race targetRace = Race.Default;
            foreach (Race s in Enum.GetValues(typeof(Race)))
            {
                if ((int)s == race)
                    targetRace = s;
            }

            return targetRace;
        }

        /// <summary>
        /// Returns a random index into the list, not an element; T is used only to reach Count. The
        /// index comes from GameState.RandomNumber.
        /// </summary>
        private int GetRandomEntry<T>(List<T> list)
        {
            if (_randomClass == null)
                _randomClass = new System.Random();
            int randomEntry = GameState.RandomNumber(list.Count);
            return randomEntry;
        }

        /// <summary>
        /// NextDouble lies in [0, 1), so comparing with 0.5 gives about even odds.
        /// </summary>
        private bool GetRandomBool()
        {
            if (_randomClass == null)
                _randomClass = new System.Random();
            return _randomClass.NextDouble() >= 0.5;
        }

        /// <summary>
        /// Writes 26 fields separated by 25 '*' characters with no trailing separator. The order is
        /// name, surname, occupation, sex, age, race, then five flags, then the part indices. It
        /// must match the indices in ParseStringToBaseCharacterInfo exactly. Booleans are written
        /// as "True" or "False", which Convert.ToBoolean reads back.
        /// </summary>
        public static string ParseCharacterLookToString(BaseCharacterInfo info)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(info.Name);
            sb.Append("*");
            sb.Append(info.Surname);
            sb.Append("*");
            sb.Append(info.Occupation);
            sb.Append("*");
            sb.Append(info.Sex);
            sb.Append("*");
            sb.Append(info.Age);
            sb.Append("*");
            sb.Append(info.Race);
            sb.Append("*");

            sb.Append(info.characterLook.isHairAfter);
            sb.Append("*");
            sb.Append(info.characterLook.isEyesAfter);
            sb.Append("*");
            sb.Append(info.characterLook.isLipsAfter);
            sb.Append("*");
            sb.Append(info.characterLook.isWearingEyeglasses);
            sb.Append("*");
            sb.Append(info.characterLook.isWearingBag);
            sb.Append("*");

            sb.Append(info.characterLook.bodySet);
            sb.Append("*");
            sb.Append(info.characterLook.clothTopSet);
            sb.Append("*");
            sb.Append(info.characterLook.clothDownSet);
            sb.Append("*");
            sb.Append(info.characterLook.shoesSet);
            sb.Append("*");

            sb.Append(info.characterLook.hairSet);
            sb.Append("*");
            sb.Append(info.characterLook.eyebrowsSet);
            sb.Append("*");
            sb.Append(info.characterLook.eyesSet);
            sb.Append("*");
            sb.Append(info.characterLook.eyeTypeColor);
            sb.Append("*");
            sb.Append(info.characterLook.eyeShadowColor);
            sb.Append("*");
            sb.Append(info.characterLook.lipsSet);
            sb.Append("*");
            sb.Append(info.characterLook.lipsColor);
            sb.Append("*");
            sb.Append(info.characterLook.noseSet);
            sb.Append("*");
            sb.Append(info.characterLook.earSet);
            sb.Append("*");
            sb.Append(info.characterLook.bagSet);
            sb.Append("*");
            sb.Append(info.characterLook.eyeglassesSet);

            return sb.ToString();
        }

        /// <summary>
        /// Expects at least 26 '*'-separated fields in personalBIO. Fewer fields throw
        /// IndexOutOfRangeException, and non-numeric or non-boolean text throws FormatException.
        /// The values are written into the existing characterLook and the same object is returned.
        /// </summary>
        public static BaseCharacterInfo ParseStringToBaseCharacterInfo(BaseCharacterInfo baseCharacter)
        {
            string lookInfo = baseCharacter.personalBIO;
            string[] stringParameters = lookInfo.Split('*');

            baseCharacter.Name = stringParameters[0];
            baseCharacter.Surname = stringParameters[1];
            baseCharacter.Occupation = stringParameters[2];
            baseCharacter.Sex = Int32.Parse(stringParameters[3]);
            baseCharacter.Age = Int32.Parse(stringParameters[4]);
            baseCharacter.Race = Int32.Parse(stringParameters[5]);

            baseCharacter.characterLook.isHairAfter = Convert.ToBoolean(stringParameters[6]);
            baseCharacter.characterLook.isEyesAfter = Convert.ToBoolean(stringParameters[7]);
            baseCharacter.characterLook.isLipsAfter = Convert.ToBoolean(stringParameters[8]);
            baseCharacter.characterLook.isWearingEyeglasses = Convert.ToBoolean(stringParameters[9]);
            baseCharacter.characterLook.isWearingBag = Convert.ToBoolean(stringParameters[10]);

            baseCharacter.characterLook.bodySet = Int32.Parse(stringParameters[11]);
            baseCharacter.characterLook.clothTopSet = Int32.Parse(stringParameters[12]);
            baseCharacter.characterLook.clothDownSet = Int32.Parse(stringParameters[13]);
            baseCharacter.characterLook.shoesSet = Int32.Parse(stringParameters[14]);

            baseCharacter.characterLook.hairSet = Int32.Parse(stringParameters[15]);
            baseCharacter.characterLook.eyebrowsSet = Int32.Parse(stringParameters[16]);
            baseCharacter.characterLook.eyesSet = Int32.Parse(stringParameters[17]);
            baseCharacter.characterLook.eyeTypeColor = Int32.Parse(stringParameters[18]);
            baseCharacter.characterLook.eyeShadowColor = Int32.Parse(stringParameters[19]);
            baseCharacter.characterLook.lipsSet = Int32.Parse(stringParameters[20]);
            baseCharacter.characterLook.lipsColor = Int32.Parse(stringParameters[21]);
            baseCharacter.characterLook.noseSet = Int32.Parse(stringParameters[22]);
            baseCharacter.characterLook.earSet = Int32.Parse(stringParameters[23]);

            baseCharacter.characterLook.bagSet = Int32.Parse(stringParameters[24]);
            baseCharacter.characterLook.eyeglassesSet = Int32.Parse(stringParameters[25]);

            return baseCharacter;
        }

        /// <summary>
        /// Builds a localization key rather than a display name. Gender 1 uses the male tables, and
        /// any other value uses the female ones; race 0 selects the "_0_" table, and any other race
        /// selects "_1_". The upper bound is a count read from the localization table, so that
        /// entry must parse as an integer or Int32.Parse throws.
        /// </summary>
        private string GetRandomName(int gender, int race)
        {
            string name = string.Empty;
            int maxRandom = 0;
            if (gender == 1) //male
            {
                if (race == 0)
                {
                    maxRandom = Int32.Parse(I2.Loc.ScriptLocalization.Get("PATIENT_NAME/MALE_WHITE_COUNT"));
                    name = "NAME_MALE_0_" + GameState.RandomNumber(0, maxRandom);
                }
                else
                {
                    maxRandom = Int32.Parse(I2.Loc.ScriptLocalization.Get("PATIENT_NAME/MALE_BLACK_COUNT"));
                    name = "NAME_MALE_1_" + GameState.RandomNumber(0, maxRandom);
                }
            }
            else //female
            {
                if (race == 0)
                {
                    maxRandom = Int32.Parse(I2.Loc.ScriptLocalization.Get("PATIENT_NAME/FEMALE_WHITE_COUNT"));
                    name = "NAME_FEMALE_0_" + GameState.RandomNumber(0, maxRandom);
                }
                else
                {
                    maxRandom = Int32.Parse(I2.Loc.ScriptLocalization.Get("PATIENT_NAME/FEMALE_BLACK_COUNT"));
                    name = "NAME_FEMALE_1_" + GameState.RandomNumber(0, maxRandom);
                }
            }

            return name;
        }

        private string GetRandomSurname(int race)
        {
            string surname = string.Empty;
            int maxRandom = 0;
            if (race == 0)
            {
                maxRandom = Int32.Parse(I2.Loc.ScriptLocalization.Get("PATIENT_SURNAME/SURNAME_WHITE_COUNT"));
                // For example, a random draw of 7 for race 0 gives the key "SURNAME_0_7".
                surname = "SURNAME_0_" + GameState.RandomNumber(0, maxRandom);
            }
            else
            {
                maxRandom = Int32.Parse(I2.Loc.ScriptLocalization.Get("PATIENT_SURNAME/SURNAME_BLACK_COUNT"));
                surname = "SURNAME_1_" + GameState.RandomNumber(0, maxRandom);
            }

            return surname;
        }

        /// <summary>
        /// Occupation numbering starts at 1, unlike the names and surnames, which start at 0.
        /// </summary>
        private string GetRandomOccupation(bool isMale)
        {
            string occupation = string.Empty;
            int maxRandom = 0;
            if (isMale)
            {
                maxRandom = Int32.Parse(I2.Loc.ScriptLocalization.Get("CLIENT_OCCUPATION/CLIENT_OCCUPATION_MALE_COUNT"));
                occupation = "CLIENT_OCCUPATION_MALE_" + GameState.RandomNumber(1, maxRandom);
            }
            else
            {
                maxRandom = Int32.Parse(I2.Loc.ScriptLocalization.Get("CLIENT_OCCUPATION/CLIENT_OCCUPATION_FEMALE_COUNT"));
                occupation = "CLIENT_OCCUPATION_FEMALE_" + GameState.RandomNumber(1, maxRandom);
            }

            return occupation;
        }

        /// <summary>
        /// Casts a random index straight to BloodType, so it relies on the enum's values running
        /// contiguously from zero.
        /// </summary>
        private BloodType GetRandomBloodType()
        {
            BloodType randomBlood;
            int bloodTypesCount = Enum.GetNames(typeof(BloodType)).Length;
            int random = GameState.RandomNumber(0, bloodTypesCount);
            randomBlood = (BloodType)random;
            return randomBlood;
        }

        /// <summary>
        /// Kid ages draw between 6 and 14 and adult ages between 19 and 51; whether the upper bound
        /// is included depends on GameState.RandomNumber.
        /// </summary>
        public int GetRandomAge(bool isKid = false)
        {
            if (isKid)
            {
                int randomKidAge = GameState.RandomNumber(6, 14);
                return randomKidAge;
            }
            else
            {
                int randomAdultAge = GameState.RandomNumber(19, 51);
                return randomAdultAge;
            }
        }

        public static string GetBloodTypeString(BloodType bloodType)
        {
            switch (bloodType)
            {
                case BloodType.ABm:
                    return "AB-";
                case BloodType.ABp:
                    return "AB+";
                case BloodType.Am:
                    return "A-";
                case BloodType.Ap:
                    return "A+";
                case BloodType.Bm:
                    return "B-";
                case BloodType.Bp:
                    return "B+";
                case BloodType.Om:
                    return "O-";
                case BloodType.Op:
                    return "O+";
                // Values not listed fall back to "O+".
                default:
                    return "O+";
            }
        }

        public static string GetSexString(int sex)
        {
            // 1 is male, as in the Sex enum and GetRandomName.
            if (sex == 1)
                return I2.Loc.ScriptLocalization.Get("SEX_MALE");
            else
                return I2.Loc.ScriptLocalization.Get("SEX_FEMALE");
        }
    }
}
