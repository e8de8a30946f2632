// Stand-in for Unity's UI (UnityEngine.UI), which can't be had here: only the members that the game
// calls. Nothing is drawn; the example reads these components to print the screen as text.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI {
    public class Graphic : Behaviour {
        public Color color = Color.white;
    }

    public class Text : Graphic {
        public string text = "";
    }

    public class Image : Graphic {
        public Sprite sprite;
        public float fillAmount = 1f;

        public void SetNativeSize() {
        }
    }

    public class Button : Behaviour {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        internal override Component Copy() {
            Button copy = (Button)base.Copy();
            copy.onClick = new ButtonClickedEvent();
            return copy;
        }

        public class ButtonClickedEvent {
            private List<Action> listeners = new List<Action>();

            public void AddListener(Action call) {
                listeners.Add(call);
            }

            public void Invoke() {
                foreach (Action call in listeners.ToArray()) {
                    call();
                }
            }
        }
    }

    public class ScrollRect : Behaviour {
        public Vector2 normalizedPosition;
    }
}
