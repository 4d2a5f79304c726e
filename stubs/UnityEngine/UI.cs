// Stand-in for Unity's UI components (UnityEngine.UI): Text, Image, Slider and Button with its
// persistent click calls. Values are kept as set; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        // Sizes the RectTransform to the sprite's own size.
        public void SetNativeSize()
        {
            if (sprite != null && transform is RectTransform rect)
                rect.sizeDelta = sprite.size;
        }
    }

    public class Slider : MonoBehaviour
    {
        public float value;
        public float maxValue = 1;
    }

    public class Button : MonoBehaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        [Serializable]
        public class ButtonClickedEvent
        {
            public List<PersistentCall> calls = new List<PersistentCall>();

            // What a call set up in the editor holds: a target, a method name and an optional argument.
            public void AddPersistentListener(Object target, string methodName, object argument = null)
            {
                calls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
            }

            public void Invoke()
            {
                foreach (PersistentCall call in calls.ToArray())
                {
                    if (call.target == null)
                        continue;
                    object[] args = call.argument == null ? new object[0] : new[] { call.argument };
                    Engine.FindMethod(call.target.GetType(), call.methodName, args.Length).Invoke(call.target, args);
                }
            }
        }

        [Serializable]
        public class PersistentCall
        {
            public Object target;
            public string methodName;
            public object argument;
        }
    }
}
