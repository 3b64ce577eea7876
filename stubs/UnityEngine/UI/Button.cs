// Stands in for the engine's UI Button (UnityEngine.UI): onClick listeners and the interactable flag; the host clicks via onClick.Invoke().
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Selectable : Behaviour
    {
        public bool interactable = true;

        /// <summary>
        /// Looks up the Image on this object, unlike Unity, which returns the target graphic when
        /// that is an Image.
        /// </summary>
        public Image image
        {
            get { return GetComponent<Image>(); }
        }
    }

    public class Button : Selectable
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            private readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call)
            {
                listeners.Add(call);
            }

            public void RemoveAllListeners()
            {
                listeners.Clear();
            }

            public void Invoke()
            {
                foreach (Action call in listeners.ToArray())
                {
                    call();
                }
            }
        }
    }
}
