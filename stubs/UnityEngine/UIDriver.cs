// Stand-in for Unity's pointer input on the UI (the EventSystem's clicks) and a text view of the screen:
// driver members Engine.Click and Engine.Show for the host and tests. Written for the calls in src/.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class Engine
    {
        /// <summary>
        /// Clicks the first active object named <paramref name="name"/> (creation order) that can take the
        /// click: a Button's onClick, a Toggle's isOn flip, or an EventTrigger's pointer down/up/click.
        /// Returns false (and logs) when there is none.
        /// </summary>
        public static bool Click(string name)
        {
            foreach (GameObject go in Objects)
            {
                if (go == null || go.name != name || !go.activeInHierarchy)
                {
                    continue;
                }
                var button = go.GetComponent<Button>();
                if (button != null)
                {
                    if (button.enabled && button.interactable && GroupsAllow(go, true))
                    {
                        button.onClick.Invoke();
                        return true;
                    }
                    continue;
                }
                var toggle = go.GetComponent<Toggle>();
                if (toggle != null)
                {
                    if (toggle.enabled && toggle.interactable && GroupsAllow(go, true))
                    {
                        toggle.isOn = !toggle.isOn;
                        return true;
                    }
                    continue;
                }
                var trigger = go.GetComponent<EventTrigger>();
                if (trigger != null && trigger.enabled && GroupsAllow(go, false))
                {
                    Send(trigger.OnPointerDown);
                    Send(trigger.OnPointerUp);
                    Send(trigger.OnPointerClick);
                    return true;
                }
            }
            Debug.Log("click " + name + ": not found / not clickable");
            return false;
        }

        /// <summary>
        /// Lines describing what is on screen, in creation order: "panel NAME" for each visible object with
        /// a CanvasGroup and "text NAME: TEXT" for each visible non-empty UI Text.
        /// </summary>
        public static List<string> Show()
        {
            var lines = new List<string>();
            foreach (GameObject go in Objects)
            {
                if (go == null || !go.activeInHierarchy || EffectiveAlpha(go) <= 0f)
                {
                    continue;
                }
                if (go.GetComponent<CanvasGroup>() != null)
                {
                    lines.Add("panel " + go.name);
                }
                var text = go.GetComponent<Text>();
                if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
                {
                    lines.Add("text " + go.name + ": " + text.text);
                }
            }
            return lines;
        }

        /// <summary>Sends one pointer event as its own event: an exception is logged and the next one still runs.</summary>
        private static void Send(Action<PointerEventData> handler)
        {
            try
            {
                handler(new PointerEventData(null));
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>The enabled CanvasGroups on the object and its ancestors, nearest first, up to and
        /// including one that ignores its parent groups.</summary>
        private static List<CanvasGroup> GroupsAbove(GameObject go)
        {
            var groups = new List<CanvasGroup>();
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                var group = t.gameObject.GetComponent<CanvasGroup>();
                if (group == null || !group.enabled)
                {
                    continue;
                }
                groups.Add(group);
                if (group.ignoreParentGroups)
                {
                    break;
                }
            }
            return groups;
        }

        private static bool GroupsAllow(GameObject go, bool needInteractable)
        {
            foreach (var group in GroupsAbove(go))
            {
                if (!group.blocksRaycasts || (needInteractable && !group.interactable))
                {
                    return false;
                }
            }
            return true;
        }

        private static float EffectiveAlpha(GameObject go)
        {
            float alpha = 1f;
            foreach (var group in GroupsAbove(go))
            {
                alpha *= group.alpha;
            }
            return alpha;
        }
    }
}
