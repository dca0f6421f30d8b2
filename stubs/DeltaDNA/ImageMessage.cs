// Stand-in for DeltaDNA.ImageMessage (DeltaDNA SDK): a message built from an engagement's "image"; its art is a blank placeholder, nothing is drawn; its layout's buttons are Buttons on the message's object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DeltaDNA
{
    public class ImageMessage
    {
        public class EventArgs : System.EventArgs
        {
            public EventArgs(string id, string actionType, string actionValue)
            {
                ID = id;
                ActionType = actionType;
                ActionValue = actionValue;
            }

            public string ID { get; private set; }

            public string ActionType { get; private set; }

            public string ActionValue { get; private set; }
        }

        private readonly string decisionPoint;

        private readonly int width;

        private readonly int height;

        private readonly List<Dictionary<string, object>> buttonActions = new List<Dictionary<string, object>>();

        private Texture2D texture;

        private GameObject holder;

        private bool showing;

        private ImageMessage(string decisionPoint, Dictionary<string, object> image, Dictionary<string, object> parameters)
        {
            this.decisionPoint = decisionPoint;
            width = Math.Max(1, ReadInt(image, "width"));
            height = Math.Max(1, ReadInt(image, "height"));
            Parameters = parameters;
            // The layout of the screen's orientation (landscape first, as the game plays) names each button's action.
            Dictionary<string, object> layout = image.ContainsKey("layout") ? image["layout"] as Dictionary<string, object> : null;
            Dictionary<string, object> screen = layout == null ? null : (layout.ContainsKey("landscape") ? layout["landscape"] : layout.ContainsKey("portrait") ? layout["portrait"] : null) as Dictionary<string, object>;
            if (screen != null && screen.ContainsKey("buttons") && screen["buttons"] is IEnumerable<object>)
            {
                foreach (object button in (IEnumerable<object>)screen["buttons"])
                {
                    Dictionary<string, object> entry = button as Dictionary<string, object>;
                    buttonActions.Add(entry != null && entry.ContainsKey("action") ? entry["action"] as Dictionary<string, object> : null);
                }
            }
        }

        public event Action OnDidReceiveResources;

        public event Action<EventArgs> OnDismiss;

        public event Action<EventArgs> OnAction;

        public Dictionary<string, object> Parameters { get; private set; }

        /// <summary>Null unless the engagement's response holds an "image" (an answer with no parameters never does).</summary>
        public static ImageMessage Create(Engagement engagement)
        {
            if (engagement == null || engagement.JSON == null)
            {
                return null;
            }
            object image;
            if (!engagement.JSON.TryGetValue("image", out image) || !(image is Dictionary<string, object>))
            {
                return null;
            }
            object parameters;
            engagement.JSON.TryGetValue("parameters", out parameters);
            return new ImageMessage(engagement.DecisionPoint, (Dictionary<string, object>)image,
                parameters as Dictionary<string, object> ?? new Dictionary<string, object>());
        }

        public bool IsReady()
        {
            return texture != null;
        }

        public bool IsShowing()
        {
            return showing;
        }

        /// <summary>The image can't be downloaded here; a blank texture of the message's size stands in for it.</summary>
        public void FetchResources()
        {
            if (texture == null)
            {
                texture = new Texture2D(width, height);
            }
            InvokeOnDidReceiveResources();
        }

        public void InvokeOnDidReceiveResources()
        {
            if (OnDidReceiveResources != null)
            {
                OnDidReceiveResources();
            }
        }

        public Texture GetTexture()
        {
            return texture;
        }

        /// <summary>The message's object, holding one Button per button of its layout.</summary>
        public GameObject GetGameobject()
        {
            if (holder == null)
            {
                holder = new GameObject("DeltaDNA image message " + decisionPoint);
                holder.SetActive(false);
                for (int i = 0; i < buttonActions.Count; i++)
                {
                    GameObject button = new GameObject("button" + i, typeof(RectTransform), typeof(UnityEngine.UI.Button));
                    button.transform.SetParent(holder.transform, false);
                    string id = button.name;
                    Dictionary<string, object> action = buttonActions[i];
                    button.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => Press(id, action));
                }
            }
            return holder;
        }

        /// <summary>
        /// A pressed button does its action as the SDK does: "action" and "link" tell the OnAction handlers (a link
        /// opens its address too) and close the message, "dismiss" closes it as a dismissal, "none" does nothing.
        /// </summary>
        private void Press(string id, Dictionary<string, object> action)
        {
            string type = action != null && action.ContainsKey("type") ? Convert.ToString(action["type"]) : "none";
            string value = action != null && action.ContainsKey("value") ? Convert.ToString(action["value"]) : null;
            if (type == "dismiss")
            {
                Dismiss(id, value);
                return;
            }
            if (type != "action" && type != "link")
            {
                return;
            }
            if (type == "link")
            {
                Application.OpenURL(value);
            }
            Close();
            if (OnAction != null)
            {
                OnAction(new EventArgs(id, type, value));
            }
        }

        public void Show()
        {
            if (!IsReady() || showing)
            {
                return;
            }
            GetGameobject().SetActive(true);
            showing = true;
        }

        public void Close()
        {
            if (!showing)
            {
                return;
            }
            GetGameobject().SetActive(false);
            showing = false;
        }

        /// <summary>Closes the message as a dismissal the game forces, telling the OnDismiss handlers with the id "force_dissmiss".</summary>
        public void CloseWithDissmisBehaviour()
        {
            Dismiss("force_dissmiss", null);
        }

        /// <summary>Closes a shown message and tells the OnDismiss handlers who dismissed it (a button's id, or the game's).</summary>
        private void Dismiss(string id, string value)
        {
            if (!showing)
            {
                return;
            }
            Close();
            if (OnDismiss != null)
            {
                OnDismiss(new EventArgs(id, "dismiss", value));
            }
        }

        public void ResetActions()
        {
            OnDismiss = null;
            OnAction = null;
        }

        public void Destroy()
        {
            showing = false;
            if (holder != null)
            {
                UnityEngine.Object.Destroy(holder);
                holder = null;
            }
        }

        private static int ReadInt(Dictionary<string, object> table, string key)
        {
            object value;
            if (!table.TryGetValue(key, out value) || value == null)
            {
                return 0;
            }
            int result;
            return int.TryParse(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture), out result) ? result : 0;
        }
    }
}
