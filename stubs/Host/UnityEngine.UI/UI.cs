// Stand-in for UnityEngine.UI: Graphic, Image, Button (onClick) and Canvas, holding their
// values; Button.onClick is invoked by the runner's `click PATH`.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent
    {
        [NonSerialized]
        private readonly List<Action> listeners = new List<Action>();
        /// <summary>
        /// This takes a System.Action here, where Unity's takes a UnityAction delegate.
        /// </summary>
        public void AddListener(Action a) => listeners.Add(a);

        public void Invoke()
        {
            foreach (Action a in listeners.ToArray())
            {
                a();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
    }

    public class Selectable : Behaviour
    {
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public float scaleFactor { get; set; } = 1f;
    }
}
