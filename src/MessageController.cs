using System.Collections;
using I2.Loc;
using TMPro;
using UnityEngine;

/// <summary>
/// Shows one short floating message at a time over the game. A new message replaces the one on
/// screen; each stays for its duration (the default one unless given, or until replaced with
/// INFINITY_DURATION). Numbered messages are localization terms MESSAGE_&lt;number&gt;.
/// </summary>
public class MessageController : MonoBehaviour
{
    public static MessageController instance;

    /// <summary>
    /// A message with this duration stays until the next one replaces it.
    /// </summary>
    public const float INFINITY_DURATION = float.PositiveInfinity;

    /// <summary>
    /// Passed as the duration (also as int.MinValue) to ask for the default duration.
    /// </summary>
    private const float DEFAULT_DURATION = int.MinValue;

    private const string NUMBERED_MESSAGE_TERM_PREFIX = "MESSAGE_";

    [SerializeField]
    private GameObject messageObject = null;

    [SerializeField]
    private TextMeshProUGUI messageText = null;

    [SerializeField]
    private float defaultDuration = 2f;

    /// <summary>
    /// The message shown last; before any message it is one that has already ended.
    /// </summary>
    public MessageData lastMessage = MessageData.Ended();

    private Coroutine hideCoroutine;

    /// <summary>
    /// One message on screen: its text, when it came up and how long it stays.
    /// </summary>
    public class MessageData
    {
        public enum MessageType
        {
            ClientOnWay
        }

        public string text;
        public float startTime;
        public float duration;

        private bool replaced;

        public MessageData(string text, float startTime, float duration)
        {
            this.text = text;
            this.startTime = startTime;
            this.duration = duration;
        }

        public static MessageData Ended()
        {
            MessageData data = new MessageData(string.Empty, 0f, 0f);
            data.replaced = true;
            return data;
        }

        public bool isEnded()
        {
            return replaced || Time.time >= startTime + duration;
        }

        public void End()
        {
            replaced = true;
        }
    }

    void Awake()
    {
        instance = this;
        if (messageObject != null)
        {
            messageObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public void ShowMessage(string text, float duration = DEFAULT_DURATION)
    {
        // A negative duration (the int.MinValue default among them) means the default one.
        if (duration <= 0f)
        {
            duration = defaultDuration;
        }

        lastMessage.End();
        lastMessage = new MessageData(text, Time.time, duration);

        Debug.Log("Message: " + text);

        if (messageText != null)
        {
            messageText.text = text;
        }

        GameObject shown = messageObject != null ? messageObject : (messageText != null ? messageText.gameObject : null);
        if (shown == null)
        {
            return;
        }

        shown.SetActive(true);

        if (hideCoroutine != null)
        {
            StopCoroutine(hideCoroutine);
            hideCoroutine = null;
        }

        if (!float.IsPositiveInfinity(duration) && gameObject.activeInHierarchy)
        {
            hideCoroutine = StartCoroutine(HideAfter(lastMessage, shown));
        }
    }

    /// <summary>
    /// The numbered messages; playSound plays the info sound with it.
    /// </summary>
    public void ShowMessage(int messageId, bool playSound = true, float duration = DEFAULT_DURATION)
    {
        if (playSound && SoundsController.Instance != null)
        {
            SoundsController.Instance.PlayAlert();
        }

        ShowMessage(ScriptLocalization.Get(NUMBERED_MESSAGE_TERM_PREFIX + messageId), duration);
    }

    public void ShowMessage(MessageData.MessageType messageType)
    {
        switch (messageType)
        {
            case MessageData.MessageType.ClientOnWay:
                ShowMessage(ScriptLocalization.Get("CLIENT_ON_WAY"));
                break;
        }
    }

    private IEnumerator HideAfter(MessageData message, GameObject shown)
    {
        while (!message.isEnded())
        {
            yield return null;
        }

        // Only the message it was started for is hidden; a newer one stops this coroutine.
        if (message == lastMessage)
        {
            shown.SetActive(false);
        }
        hideCoroutine = null;
    }
}
