// Builds scene objects in code the way Unity's scene loader would: objects, components, and serialized fields
// (private ones too, set by reflection as the loader does).
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static class SceneKit
    {
        /// <summary>
        /// Uses SetParent with worldPositionStays false, so localPos is taken relative to the
        /// parent. Deactivation comes last, after the parent and tag are set.
        /// </summary>
        public static GameObject Obj(string name, Transform parent = null, Vector3? localPos = null, string tag = null, bool active = true)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            if (localPos.HasValue) go.transform.localPosition = localPos.Value;
            if (tag != null) go.tag = tag;
            if (!active) go.SetActive(false);
            return go;
        }

        /// <summary>
        /// The object is created with a RectTransform. The Vector2 position becomes a local
        /// position with z = 0.
        /// </summary>
        public static GameObject Ui(string name, Transform parent, Vector2? pos = null, bool active = true)
        {
            var go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            if (pos.HasValue) go.transform.localPosition = pos.Value;
            if (!active) go.SetActive(false);
            return go;
        }

        /// <summary>Adds a component and sets its serialized fields or properties, as a scene file holds them.</summary>
        public static T Add<T>(GameObject go, params (string member, object value)[] fields) where T : Component
        {
            // Fields are applied in the order given, right after the component is added. If a
            // member is listed twice, the later value wins.
            var c = go.AddComponent<T>();
            foreach (var (member, value) in fields) Set(c, member, value);
            return c;
        }

        /// <summary>
        /// Walks from the runtime type up through each base type, using DeclaredOnly, so private
        /// members declared on a base class are found too. At each level a field is preferred over
        /// a property. A property counts only if it has a setter, even a private one; a getter-only
        /// property is skipped and the search moves on to the base type. A name found nowhere
        /// throws MissingMemberException. A value of an incompatible type makes the reflection call
        /// throw.
        /// </summary>
        public static void Set(object target, string member, object value)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                var f = t.GetField(member, all);
                if (f != null) { f.SetValue(target, value); return; }
                var p = t.GetProperty(member, all);
                if (p != null && p.GetSetMethod(true) != null) { p.SetValue(target, value); return; }
            }
            throw new MissingMemberException(target.GetType().Name, member);
        }

        /// <summary>
        /// Does the same base-type walk as Set, field before property. Unlike Set, it takes the
        /// first property with the name without checking that it has a getter.
        /// </summary>
        public static object Get(object target, string member)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                var f = t.GetField(member, all);
                if (f != null) return f.GetValue(target);
                var p = t.GetProperty(member, all);
                if (p != null) return p.GetValue(target);
            }
            throw new MissingMemberException(target.GetType().Name, member);
        }

        /// <summary>
        /// The collider is solid unless trigger is true.
        /// </summary>
        public static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger = false)
        {
            var box = go.AddComponent<BoxCollider>();
            box.center = center;
            box.size = size;
            box.isTrigger = trigger;
            return box;
        }

        /// <summary>A UI button whose persistent listeners are the given calls.</summary>
        public static Button Button(string name, Transform parent, params UnityAction[] onClick)
        {
            // Listeners are added in argument order. With no calls, the button has no listeners,
            // and callers can attach them afterwards.
            var go = Ui(name, parent);
            go.AddComponent<Image>();
            var b = go.AddComponent<Button>();
            foreach (var call in onClick) b.onClick.AddListener(call);
            return b;
        }

        public static Text Label(string name, Transform parent, string text = "", bool active = true)
        {
            // The active flag is passed on to Ui, so a label can start hidden. An empty text is
            // left out by StateReport.
            var go = Ui(name, parent, null, active);
            var t = go.AddComponent<Text>();
            t.text = text;
            return t;
        }

        public static Toggle Toggle(string name, Transform parent, ToggleGroup group = null)
        {
            var go = Ui(name, parent);
            var t = go.AddComponent<Toggle>();
            // With a null group, the toggle does not belong to any toggle group.
            t.group = group;
            return t;
        }

        public static AudioSource Audio(GameObject go, string clip = null)
        {
            var source = go.AddComponent<AudioSource>();
            // A clip is created from the name only when one is given; otherwise the source has no
            // clip.
            if (clip != null) source.clip = new AudioClip(clip);
            return source;
        }

        public static T Asset<T>(params (string member, object value)[] fields) where T : ScriptableObject
        {
            // Works like Add, but the fields are set on a new ScriptableObject that is not
            // attached to any object.
            var so = ScriptableObject.CreateInstance<T>();
            foreach (var (member, value) in fields) Set(so, member, value);
            return so;
        }
    }
}
