// Stand-in for DeltaDNA.ImageMessage (DeltaDNA SDK): a message built from an engagement's "image"; its art is a blank placeholder, nothing is drawn.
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

        private Texture2D texture;

        private GameObject holder;

        private bool showing;

        private ImageMessage(string decisionPoint, Dictionary<string, object> image, Dictionary<string, object> parameters)
        {
            this.decisionPoint = decisionPoint;
            width = Math.Max(1, ReadInt(image, "width"));
            height = Math.Max(1, ReadInt(image, "height"));
            Parameters = parameters;
        }

        public event Action OnDidReceiveResources;

        public event Action<EventArgs> OnDismiss;

#pragma warning disable 0067, 0414 // Nothing is drawn here, so no button of the message can be pressed.
        public event Action<EventArgs> OnAction;
#pragma warning restore 0067, 0414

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

        public GameObject GetGameobject()
        {
            if (holder == null)
            {
                holder = new GameObject("DeltaDNA image message " + decisionPoint);
                holder.SetActive(false);
            }
            return holder;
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

        /// <summary>Closes the message as a tap on its background would, telling the OnDismiss handlers.</summary>
        public void CloseWithDissmisBehaviour()
        {
            if (!showing)
            {
                return;
            }
            Close();
            if (OnDismiss != null)
            {
                OnDismiss(new EventArgs("background", "dismiss", null));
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
