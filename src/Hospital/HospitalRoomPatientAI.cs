/*
 * Saves and restores a hospital room patient's AI. SaveToString appends patient-specific fields
 * after the base class output, and LoadState reads a state code from the saved fields to rebuild
 * the matching behaviour state. Some of those states look up a DiagnosticRoom on the area map by a
 * saved id. IsHealingDone inspects the current state to report whether healing has finished.
 */
using System;
using System.Text;
using CharacterGenerator;
using IsoEngine;
using UnityEngine;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using System.Globalization;

namespace Hospital {
    public class HospitalRoomPatientAI : BaseHospitalRoomPatientAI {
        private static Dictionary<string, int> did;

        public HospitalRoomPatientAI() {
        }

        public override string SaveToString()
        {
            var stringBuilder = new StringBuilder();
            var cci = GetComponent<HospitalCharacterInfo>();
            // Queue membership is read from the shared HospitalDataHolder, not from this object's
            // fields.
            var isWaiting = HospitalDataHolder.Instance.QueueContainsPatient(this);
            // personalBIO is rebuilt from the character's current look before saving, so the BIO
            // written at the end matches it.
            cci.personalBIO = NewCharacterCreator.ParseCharacterLookToString(cci);
            stringBuilder.Append(base.SaveToString());

            // Fields after the base output are separated by '!' in this order: status, waiting
            // flag, queue id, character info, AI state; the BIO follows after '^'. LoadState
            // expects the state code at index 7 of its array, so any reordering must be matched
            // there.
            stringBuilder.Append("!");
            stringBuilder.Append(Checkers.CheckedHospitalPatientStatus(state, cci.name));
            stringBuilder.Append("!");
            stringBuilder.Append(Checkers.CheckedBool(isWaiting));
            stringBuilder.Append("!");
            // The queue id is checked against the range -1 to Int32.MaxValue.
            stringBuilder.Append(Checkers.CheckedAmount(queueID, -1, Int32.MaxValue, "Queue ID: "));
            stringBuilder.Append("!");
            stringBuilder.Append(cci.SaveToString());
            stringBuilder.Append("!");
            stringBuilder.Append(Checkers.CheckedHospitalPatientState(GetState()));
            stringBuilder.Append("^");
            stringBuilder.Append(Checkers.CheckedPatientBIO(cci.personalBIO, cci.name));

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Rebuilds the AI state from the code in str[7]. An array with 7 or fewer entries, or a
        /// code not listed below, leaves the current state untouched.
        /// </summary>
        protected override void LoadState(string[] str) {
            if (str.Length > 7)
                switch (str[7]) {
                    case "WS":
                        SetState(new HospitalPatientWaitState(this, Vector2i.Parse(str[8])));
                        break;
                    case "HPWIL":
                        SetState(new HospitalPatientWaitingInLobby(this, Vector2i.Parse(str[8])));
                        break;
                    case "IB":
                        SetState(new HospitalPatientInBedState(this));
                        break;
                    case "GTDR": {
                        // The room id in str[8] is looked up and cast to DiagnosticRoom, and the
                        // room is given this patient before the walking state is set.
                        var diag = (DiagnosticRoom) HospitalAreasMapController.Map.FindRotatableObject(str[8]);
                        diag.SetPatient(this);
                        SetState(new HospitalPatientGoToDiagRoomState(this, diag));
                        break;
                    }

                    // Here str[8] holds the healing points and str[9] holds the room id, the
                    // reverse of the GTDR layout.
                    case "H": {
                        var diag = (DiagnosticRoom) HospitalAreasMapController.Map.FindRotatableObject(str[9]);
                        // Parsing with the invariant culture means a saved value such as "12.5"
                        // reads back the same whatever the device's locale.
                        var withAmountOfPoints = float.Parse(str[8], CultureInfo.InvariantCulture);
                        SetState(new HospitalPatientHealingState(this, diag, withAmountOfPoints));
                        break;
                    }

                    case "RTB":
                        // The status is set to Healed before the return-to-bed state is entered.
                        state = CharacterStatus.Healed;
                        SetState(new HospitalPatientReturnToBedState(this));
                        break;

                    case "GH":
                        SetState(new HospitalPatientGoHomeState(this));
                        break;

                    case "GTR":
                        SetState(new HospitalPatientGoToRoomsState(this, Int32.Parse(str[8])));
                        break;

                    // Both codes restore the same waiting-for-enter state.
                    case "GTES":
                    case "WFES":
                        SetState(new HospitalPatientWaitingForEnterState(this));
                        break;

                    case "HA":
                        SetState(new HospitalPatientHurrayState(this));
                        break;
                    
                }
        }

        public override Component GetAI() {
            return gameObject.GetComponent<HospitalRoomPatientAI>();
        }

        /// <summary>
        /// Returns true only when the current state is return-to-bed, go-home or hurray. A null
        /// state, or one that is also a healing state, gives false.
        /// </summary>
        public override bool IsHealingDone() {
            var st = GetState();

            return st != null &&
                   (st is HospitalPatientReturnToBedState ||
                    st is HospitalPatientGoHomeState ||
                    st is HospitalPatientHurrayState) &&
                   !(st is HospitalPatientHealingState);
        }
    }
}
