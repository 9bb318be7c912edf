// Stand-in for the NGUI user-interface library: the grid that sorts and lays out its rows, the
// stable list it sorts, labels, buttons whose click reaches their target only when enabled,
// property references and the binding that copies one to another.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class BetterList<T>
{
	public delegate int CompareFunc(T left, T right);
	readonly List<T> items = new List<T>();

	public int size { get { return items.Count; } }
	public T this[int i] { get { return items[i]; } }
	public void Add(T item) { items.Add(item); }

	/// <summary>Stable: equal items keep their order.</summary>
	public void Sort(CompareFunc comparer)
	{
		for (int i = 1; i < items.Count; i++)
		{
			T item = items[i];
			int j = i - 1;
			for (; j >= 0 && comparer(items[j], item) > 0; j--) items[j + 1] = items[j];
			items[j + 1] = item;
		}
	}
}

/// <summary>On Start gathers its active children, sorts them and lays them out one under another.</summary>
public class UIGrid : MonoBehaviour
{
	public float cellHeight = 1;

	protected virtual void Sort(BetterList<Transform> list) { list.Sort((a, b) => string.Compare(a.name, b.name, StringComparison.Ordinal)); }

	void Start()
	{
		var list = new BetterList<Transform>();
		foreach (Transform child in transform) if (child.gameObject.activeSelf) list.Add(child);
		Sort(list);
		for (int i = 0; i < list.size; i++) list[i].localPosition = new Vector3(0, -i * cellHeight);
	}
}

public class UILabel : MonoBehaviour
{
	public string text = "";
}

/// <summary>A click sends functionName to target, only while enabled.</summary>
public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (isEnabled && target != null) target.SendMessage(functionName);
	}
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}
}

/// <summary>Names a component and one of its fields or properties.</summary>
[Serializable]
public class PropertyReference
{
	public Component target;
	public string name;

	public PropertyReference(Component target, string name) { this.target = target; this.name = name; }

	const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	/// <summary>The member's value, or null when the component has no such member.</summary>
	public object Get()
	{
		FieldInfo field = target.GetType().GetField(name, flags);
		if (field != null) return field.GetValue(target);
		PropertyInfo property = target.GetType().GetProperty(name, flags);
		return property != null ? property.GetValue(target) : null;
	}

	/// <summary>Sets the member, converting the value to its type (a number into a label's text).</summary>
	public bool Set(object value)
	{
		FieldInfo field = target.GetType().GetField(name, flags);
		PropertyInfo property = field == null ? target.GetType().GetProperty(name, flags) : null;
		Type type = field != null ? field.FieldType : property != null ? property.PropertyType : null;
		if (type == null) return false;
		object converted = type == typeof(string) ? Convert.ToString(value) : Convert.ChangeType(value, type);
		if (field != null) field.SetValue(target, converted); else property.SetValue(target, converted);
		return true;
	}
}

/// <summary>Copies the source's value to the target every frame.</summary>
public class PropertyBinding : MonoBehaviour
{
	public PropertyReference source;
	public PropertyReference target;

	void Update() { target.Set(source.Get()); }
}
