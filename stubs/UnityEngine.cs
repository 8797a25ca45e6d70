// Stand-in for the Unity engine: game objects with their children and components, the plain values
// the plug-in sets on them, and the resources holding the game's card prefab. Nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DiskCardGame;

namespace UnityEngine;

public class Object
{
    public string name;
    /// <summary>
    /// Unity runs Awake on the copy's components and adds "(Clone)" to its name; this copy keeps
    /// the name, runs no Awake, and anything but a GameObject fails the cast.
    /// </summary>
    public static Object Instantiate(Object original) => ((GameObject)original).Copy(null);
    public static void DontDestroyOnLoad(Object target) { }
    /// <summary>
    /// Does nothing in this stub; Unity destroys the object at the end of the frame.
    /// </summary>
    public static void Destroy(Object obj) { }
}

public class GameObject : Object
{
    readonly List<Component> components = new();
    readonly List<GameObject> children = new();
    public Transform transform = new();
    public int layer;
    public bool activeSelf { get; private set; } = true;

    public GameObject(string name, GameObject parent = null)
    {
        this.name = name;
        parent?.children.Add(this);
    }

    public void SetActive(bool value) => activeSelf = value;

    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

    /// <summary>
    /// Unity skips inactive objects here unless includeInactive is passed; this search also finds
    /// them.
    /// </summary>
    public T GetComponentInChildren<T>() where T : Component =>
        GetComponent<T>() ?? children.Select(child => child.GetComponentInChildren<T>()).FirstOrDefault(found => found != null);

    // As the engine does, a new component's Awake and Start run when it is added.
    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        foreach (string message in new[] { "Awake", "Start" })
            typeof(T).GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(component, null);
        return component;
    }

    internal GameObject Copy(GameObject parent)
    {
        GameObject copy = new(name, parent) { layer = layer, activeSelf = activeSelf };
        copy.transform.position = transform.position;
        copy.components.AddRange(components.Select(component => component.CopyTo(copy)));
        children.ForEach(child => child.Copy(copy));
        return copy;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }

    internal Component CopyTo(GameObject owner)
    {
        Component copy = (Component)MemberwiseClone();
        copy.gameObject = owner;
        return copy;
    }
}

public class MonoBehaviour : Component { }
public class Transform { public Vector3 position; }
public record struct Vector3(float x, float y, float z);
public record struct Color(float r, float g, float b, float a);
public class Material { public Color color; public Texture mainTexture; }
public class Renderer : Component { public Material material = new(); }
public class SkinnedMeshRenderer : Renderer { }
public class Light : Component { public float intensity; }
public class Texture : Object { }
public class Texture2D : Texture { }
public class Sprite : Object { public Texture2D texture; }
public class TextMesh : Component { public string text; }

public static class Resources
{
    static readonly GameObject card = new("SelectableCard");

    static Resources()
    {
        card.AddComponent<SelectableCard>();
        new GameObject("Anim", card).AddComponent<SkinnedMeshRenderer>();
        new GameObject("StatsLayer", card).AddComponent<PaperRenderStatsLayer>();
    }

    public static Object Load(string path) => path == "prefabs\\cards\\SelectableCard" ? card : null;
}
