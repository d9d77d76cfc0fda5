using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds views in code, as Unity's scene and prefab files would: a view's object gets an object
/// for each serialized field of an engine type, named after the field (array elements name[0],
/// name[1], ...) and parented under the view's object.
/// </summary>
public static class Build
{
    /// <summary>A GameObject under parent (a root when null) with the given components.</summary>
    public static GameObject Obj(string name, Transform parent = null, params Type[] components)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (var t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>A UI element of type T named name under parent, with the children Unity's UI gives it.</summary>
    public static T Ui<T>(string name, Transform parent) where T : Component
    {
        return (T)Ui(typeof(T), name, parent);
    }

    public static Component Ui(Type type, string name, Transform parent)
    {
        if (type == typeof(Transform) || type == typeof(RectTransform))
            return Obj(name, parent).transform;
        if (type == typeof(Button))
        {
            var go = Obj(name, parent, typeof(Image));
            var b = go.AddComponent<Button>();
            Obj("Text", go.transform, typeof(Text));
            return b;
        }
        if (type == typeof(Toggle))
        {
            var go = Obj(name, parent, typeof(Image));
            var t = go.AddComponent<Toggle>();
            Obj("Label", go.transform, typeof(Text));
            return t;
        }
        if (type == typeof(InputField) || type == typeof(Dropdown))
        {
            var go = Obj(name, parent, typeof(Image));
            var c = go.AddComponent(type);
            Obj(type == typeof(Dropdown) ? "Label" : "Text", go.transform, typeof(Text));
            return c;
        }
        if (type == typeof(ScrollRect))
        {
            var go = Obj(name, parent, typeof(Image));
            var s = go.AddComponent<ScrollRect>();
            Obj("content", go.transform);
            return s;
        }
        return Obj(name, parent, type).GetComponent(type);
    }

    /// <summary>
    /// A view: a new inactive object with component T and its fields built (see Fields). The caller
    /// sets what the code needs besides and then activates it, so Awake sees the fields.
    /// </summary>
    public static T View<T>(string name, Transform parent = null, params (string field, int count)[] counts) where T : Component
    {
        var go = Obj(name, parent);
        go.SetActive(false);
        var view = go.AddComponent<T>();
        Fields(view, counts);
        return view;
    }

    /// <summary>
    /// An item template (a prefab asset outside the scene): an object with component T and its
    /// fields built; setup sets the rest. Object.Instantiate makes live copies.
    /// </summary>
    public static GameObject Template<T>(string name, Action<T> setup = null, params (string field, int count)[] counts) where T : Component
    {
        return Resources.BuildAsset(() =>
        {
            var go = Obj(name);
            var item = go.AddComponent<T>();
            Fields(item, counts);
            setup?.Invoke(item);
            return go;
        });
    }

    /// <summary>A prefab asset made of plain objects (build makes them).</summary>
    public static GameObject Asset(Func<GameObject> build) => Resources.BuildAsset(build);

    /// <summary>
    /// Gives each empty public field of an engine type an object of its type,
    /// named after the field and parented under the component's object. Arrays and lists get one
    /// element unless counts names another number; a count of 0 leaves a plain field empty (an item
    /// template that the caller sets). Sprite fields get a sprite named after the field.
    /// Fields of the game's own component types are left to the caller.
    /// </summary>
    public static void Fields(Component owner, params (string field, int count)[] counts)
    {
        var parent = owner.transform;
        for (var t = owner.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                var ft = f.FieldType;
                var value = f.GetValue(owner);
                int count = 1;
                foreach (var c in counts) if (c.field == f.Name) count = c.count;
                if (ft.IsArray && Buildable(ft.GetElementType()))
                {
                    if (value != null && ((Array)value).Length > 0) continue;
                    var a = Array.CreateInstance(ft.GetElementType(), count);
                    for (int i = 0; i < count; i++) a.SetValue(Make(ft.GetElementType(), f.Name + "[" + i + "]", parent), i);
                    f.SetValue(owner, a);
                }
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && Buildable(ft.GetGenericArguments()[0]))
                {
                    if (value != null && ((IList)value).Count > 0) continue;
                    var list = (IList)Activator.CreateInstance(ft);
                    for (int i = 0; i < count; i++) list.Add(Make(ft.GetGenericArguments()[0], f.Name + "[" + i + "]", parent));
                    f.SetValue(owner, list);
                }
                else if (Buildable(ft) && IsNull(value) && count > 0)
                {
                    f.SetValue(owner, Make(ft, f.Name, parent));
                }
            }
        }
    }

    static bool IsNull(object o) => o == null || (o is UnityEngine.Object u && u == null);

    static bool Buildable(Type t) =>
        t == typeof(GameObject) || t == typeof(Sprite) ||
        (typeof(Component).IsAssignableFrom(t) && t.Assembly == typeof(GameObject).Assembly);

    static object Make(Type t, string name, Transform parent)
    {
        if (t == typeof(GameObject)) return Obj(name, parent);
        if (t == typeof(Sprite)) return Sprite(name);
        return Ui(t, name, parent);
    }

    /// <summary>A sprite with a name (the Inspector's sprite assets), so `show` can tell which one an Image shows.</summary>
    public static Sprite Sprite(string name) => new Sprite { name = name };

    /// <summary>Moves the objects (GameObjects or components' objects) under parent, keeping their order.</summary>
    public static void Under(object parent, params object[] children)
    {
        var p = Tr(parent);
        foreach (var c in children) Tr(c).SetParent(p, false);
    }

    public static Transform Tr(object o) => o is GameObject g ? g.transform : ((Component)o).transform;

    /// <summary>A Button's child "Text" (what Unity's button prefab holds).</summary>
    public static Text Label(Component c) => c.transform.Find("Text").GetComponent<Text>();

    /// <summary>Sets a Button's label and adds a listener, as the Inspector's On Click list does.</summary>
    public static Button Click(Button b, UnityAction action, string label = null)
    {
        if (action != null) b.onClick.AddListener(action);
        if (label != null) Label(b).text = label;
        return b;
    }
}
