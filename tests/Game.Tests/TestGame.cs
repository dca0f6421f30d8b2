using System;
using System.Collections.Generic;
using System.IO;
using GameHost;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game.Tests
{
    /// <summary>
    /// Starts the game as the host does, each test in a fresh folder of its own (preferences, tables), and steps
    /// the frame loop until what the test waits for has happened.
    /// </summary>
    public static class TestGame
    {
        public static readonly List<string> Log = new List<string>();
        static bool listening;

        /// <summary>A fresh player: no objects, clocks at zero, empty folders.</summary>
        public static string Fresh()
        {
            string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(folder, "persistent"));
            Environment.SetEnvironmentVariable("AWS_STANDIN_DATA", Path.Combine(folder, "dynamodb"));
            PlayerLoop.Reset();
            MovementEffects.Timing.KillAllCoroutines();
            Application.quitRequested = false;
            // As in a fresh process, showing a panel reaches only the manager's own handler, not a popup of an earlier game.
            UIManager.onShowPanel = (Action<UiPanel>)UIManager.onShowPanel.GetInvocationList()[0];
            // Nor has an ad config of an earlier game come.
            ((System.Collections.IDictionary)typeof(AdsController).GetField("configs", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
            Log.Clear();
            if (!listening)
            {
                Debug.logged += (type, message) => Log.Add(type + ": " + message);
                listening = true;
            }
            Player.Prepare(folder);
            Scenes.Register();
            return folder;
        }

        /// <summary>Launches the game as the host does and steps frames until the main scene is loaded and played a while.</summary>
        public static void StartToMainScene()
        {
            Fresh();
            Player.Launch();
            Until(() => SceneManager.GetActiveScene().name == Scenes.MainScene, 3000);
            Step(30);
        }

        /// <summary>Launches the game again in the same folders, as the player restarting it, and steps to the main scene.</summary>
        public static void Relaunch()
        {
            PlayerLoop.Reset();
            MovementEffects.Timing.KillAllCoroutines();
            Log.Clear();
            Player.Prepare(Path.GetTempPath());
            Player.Launch();
            Until(() => SceneManager.GetActiveScene().name == Scenes.MainScene, 3000);
            Step(30);
        }

        /// <summary>Answers the dialogue that holds the screen (a tutorial step's or a chapter's) with its first answer.</summary>
        public static void AnswerTheTutorialDialogue()
        {
            MyBeautyFactory.DialoguePopupController dialogue = UIManager.onGetPanelReference(UiPanel.DialoguePopup).GetComponent<MyBeautyFactory.DialoguePopupController>();
            Func<ButtonUI2> answer = () => Field<ButtonUI2>(System.Linq.Enumerable.First(dialogue.GetTalkButtonsPanelManager().GetViews()).GetComponent<MyBeautyFactory.TalkButtonPanelUI>(), "talkButtonUI");
            Until(() => UIManager.isPanelOnStack(UiPanel.DialoguePopup) && dialogue.GetTalkButtonsPanelManager().GetViews().Count > 0 && answer().gameObject.activeInHierarchy, 300);
            Tap(answer());
            Step(2);
        }

        /// <summary>A player past the tutorial (at its free play, as a save holding that step loads it): the welcome still on screen is answered.</summary>
        public static void PastTheTutorial()
        {
            TutorialController_MBF.Instance.Load(new Hospital.Save { LinearTutorialStepTag = StepTag.tut_end_1.ToString() });
            AnswerTheTutorialDialogue();
        }

        /// <summary>The player closes the game (which saves on quitting) and starts it again on the same machine.</summary>
        public static void Restart()
        {
            Application.Quit();
            Step(5);
            Application.quitRequested = false;
            Relaunch();
        }

        /// <summary>
        /// A player past the tutorial step from which clients come by boat, with a working relax hut in place of the
        /// locked one; its bed waits a second for its client.
        /// </summary>
        public static HospitalRoom WorkingRelaxHut()
        {
            TutorialController_MBF.Instance.Load(new Hospital.Save { LinearTutorialStepTag = StepTag.tut_end_1.ToString() });
            Hospital.HospitalAreasMapController.Map.FindRotatableObject("RelaxRoom3").IsoDestroy();
            return (HospitalRoom)Hospital.RotatableObjectGenerator.CreateRotatableObject("RelaxRoom3$(53,111)/East/working/null/;WaitForPatientSpawn!1!1;", 0f);
        }

        /// <summary>
        /// A started game with a new massage room and the tutorial switched off (its waves would serve the room): the room
        /// and the one client of its first wave, from the wave config.
        /// </summary>
        public static IDiagnosePatient MassageRoomWaveClient(out DiagnosticRoom room)
        {
            StartToMainScene();
            TutorialController_MBF.Instance.Enable = false;
            room = (DiagnosticRoom)Hospital.RotatableObjectGenerator.CreateRotatableObject("Massage$(82,62)/North/working/null/", 0f);
            PlayerLoop.Advance(2, 1f);
            return Xunit.Assert.Single(ReferenceHolder.Get().clientController.GetAvailableClients(Hospital.DiagRoomType.Massage));
        }

        /// <summary>Gives the client a pack of one massage, whatever pack its looks drew.</summary>
        public static void GiveMassagePack(HospitalCharacterInfo info)
        {
            BeautyPackDataInfo pack = ScriptableObject.CreateInstance<BeautyPackDataInfo>();
            pack.TreatmentType = Hospital.DiagRoomType.Massage;
            info.SetBeautyPack(pack, 0, 0);
        }

        /// <summary>
        /// Drags a waiting client's portrait (the given client's, else the first not yet queued) from the shown service
        /// popup's row onto its queue with the held pointer.
        /// </summary>
        public static void DragTheClientToTheQueue(HospitalCharacterInfo client = null)
        {
            MyBeautyFactory.ServiceHoverUI popup = Field<MyBeautyFactory.ServiceHoverUI>(UIManager.onGetPanelReference(UiPanel.ServicePopup).GetComponent<MyBeautyFactory.ServiceHoverInitializer>(), "hoverUI");
            Transform slot = System.Linq.Enumerable.First(popup.GetAvailableCustomerPanelController().GetCustomersScroll().GetViews(), v => !v.data.disabled && (client == null || v.data.customerPortraitData.customerInfo == client)).transform; // a queued client's slot goes
            Drag(Field<DragUI>(slot.GetComponent<MyBeautyFactory.AvailableCustomerSlotUI>(), "dragUI"), popup.GetQueueTarget());
        }

        /// <summary>
        /// A player's drag with the held pointer: pressed on the slot, drawn down out of its row (its miniature comes out),
        /// moved over the target and released there; the slot's drag triggers hand on the event system's drag.
        /// </summary>
        public static void Drag(DragUI slot, Transform target)
        {
            Input.Press(slot.transform.position);
            slot.OnDragStart();
            Input.Press(slot.transform.position + Vector3.down * 100f);
            slot.OnDrag();
            Input.Press(target.position);
            Step(2);
            Input.Release();
            Step(2);
        }

        /// <summary>A script's serialized field, as its prefab wires it (most are private to the game's code).</summary>
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(owner);
        }

        /// <summary>A player's tap on a ButtonUI's or ButtonUI2's button (only a shown button takes one).</summary>
        public static void Tap(Component buttonUI)
        {
            CustomButton button = Field<CustomButton>(buttonUI, "button");
            Xunit.Assert.True(button.gameObject.activeInHierarchy, buttonUI.name + " is not shown");
            button.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
        }

        /// <summary>
        /// A player's typing in a text input panel's field, on the on-screen keyboard the field opened when it was
        /// selected; the keyboard stays open (its Done key ends the edit).
        /// </summary>
        public static TouchScreenKeyboard Type(Component textInputPanel, string text)
        {
            TMPro.TMP_InputField field = Field<TMPro.TMP_InputField>(textInputPanel, "textInputField");
            Until(() => field.touchScreenKeyboard != null, 60);
            field.touchScreenKeyboard.text = text;
            Step(1);
            return field.touchScreenKeyboard;
        }

        public static void Step(int frames)
        {
            PlayerLoop.Step(frames);
        }

        /// <summary>Steps frames until the condition holds; fails the test when it never does.</summary>
        public static void Until(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return;
                PlayerLoop.Step();
            }
            if (!condition()) throw new TimeoutException("Not reached after " + maxFrames + " frames. Log tail:\n" + string.Join("\n", Log.GetRange(Math.Max(0, Log.Count - 30), Math.Min(30, Log.Count))));
        }
    }
}
