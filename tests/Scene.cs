using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Does the editor's part for a scene the tests build: a scene object's public fields that the editor would
/// have set (other scene objects, widgets, prefabs) are filled with new objects carrying the component the
/// field names. Prefabs sit active under an inactive holder, so they never run, and Instantiate makes live copies.
/// </summary>
public static class Scene
{
	static readonly Type[] GameTypes = typeof(AppManager).Assembly.GetTypes()
		.Where(t => typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericType).ToArray();
	static readonly HashSet<string> Generic = new HashSet<string> { "prefab", "obj", "go" };
	/// <summary>Fields whose name does not say which component the editor put there ("Owner.field"); tests add theirs.</summary>
	public static readonly Dictionary<string, Type> Known = new Dictionary<string, Type>
	{
		{ "CompetePrimeMenu.RewardTiersPrefab", typeof(PrimeProgressRewardsItem) },
	};
	static readonly Dictionary<Type, GameObject> Prefabs = new Dictionary<Type, GameObject>();
	const int PrefabDepth = 3;
	static GameObject prefabs;

	/// <summary>Creates an object with the component, fills its fields, then activates it (Awake runs then).</summary>
	public static T Create<T>(string name) where T : MonoBehaviour
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		T component = go.AddComponent<T>();
		Fill(component, 3);
		go.SetActive(true);
		return component;
	}

	/// <summary>Fills the null public fields of component types, GameObjects and Transforms, depth levels deep.</summary>
	public static void Fill(Component owner, int depth)
	{
		if (depth <= 0)
		{
			return;
		}
		HashSet<Type> used = new HashSet<Type>();
		foreach (FieldInfo field in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (field.GetValue(owner) != null || field.IsDefined(typeof(NonSerializedAttribute)))
			{
				continue;
			}
			Type type = field.FieldType;
			if (type == typeof(GameObject))
			{
				bool isPrefab = field.Name.ToLowerInvariant().Contains("prefab") || field.Name.StartsWith("dialog");
				Type match;
				if (!Known.TryGetValue(owner.GetType().Name + "." + field.Name, out match))
				{
					match = BestMatch(field.Name, typeof(MonoBehaviour), isPrefab ? 1 : 2, used);
				}
				GameObject go;
				if (isPrefab && match != null && Prefabs.TryGetValue(match, out go))
				{
					field.SetValue(owner, go);
					continue;
				}
				go = new GameObject(field.Name);
				go.transform.parent = isPrefab ? PrefabHolder().transform : owner.transform;
				if (isPrefab && match != null)
				{
					Prefabs[match] = go;
				}
				if (match != null)
				{
					Fill(Add(go, match), isPrefab ? PrefabDepth : depth - 1);
				}
				field.SetValue(owner, go);
			}
			else if (type == typeof(GameObject[]) || (type.IsArray && typeof(Component).IsAssignableFrom(type.GetElementType()) && !type.GetElementType().IsAbstract))
			{
				Array array = Array.CreateInstance(type.GetElementType(), 8);
				for (int i = 0; i < array.Length; i++)
				{
					GameObject go = new GameObject(field.Name + i);
					go.transform.parent = owner.transform;
					if (type == typeof(GameObject[]))
					{
						array.SetValue(go, i);
					}
					else
					{
						Component component = Add(go, type.GetElementType());
						Fill(component, depth - 1);
						array.SetValue(component, i);
					}
				}
				field.SetValue(owner, array);
			}
			else if (type == typeof(Transform))
			{
				GameObject go = new GameObject(field.Name);
				go.transform.parent = owner.transform;
				field.SetValue(owner, go.transform);
			}
			else if (typeof(Component).IsAssignableFrom(type) && type != owner.GetType())
			{
				Type concrete;
				if (!Known.TryGetValue(owner.GetType().Name + "." + field.Name, out concrete))
					concrete = BestMatch(field.Name, type, 1, used) ?? (type.IsAbstract ? null : type);
				if (concrete == null)
				{
					continue;
				}
				GameObject go = new GameObject(field.Name);
				go.transform.parent = owner.transform;
				Component component = Add(go, concrete);
				Fill(component, depth - 1);
				field.SetValue(owner, component);
			}
		}
	}

	static Component Add(GameObject go, Type type)
	{
		return (Component)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(go, null);
	}

	static GameObject PrefabHolder()
	{
		if (!prefabs)
		{
			prefabs = new GameObject("Prefabs");
			prefabs.SetActive(false);
			UnityEngine.Object.DontDestroyOnLoad(prefabs);
		}
		return prefabs;
	}

	/// <summary>
	/// The game type of the base type whose name shares the most words with the field's name, then has the fewest
	/// other words; a type another field of the same object already took comes last.
	/// </summary>
	static Type BestMatch(string fieldName, Type baseType, int minScore, HashSet<Type> used)
	{
		HashSet<string> words = Words(fieldName);
		words.ExceptWith(Generic);
		Type best = GameTypes.Where(t => baseType.IsAssignableFrom(t))
			.Select(t => new { t, w = Words(t.Name) })
			.Select(x => new { x.t, score = x.w.Count(words.Contains), extra = x.w.Count(w => !words.Contains(w)) })
			.Where(x => x.score >= minScore)
			.OrderBy(x => used.Contains(x.t)).ThenByDescending(x => x.score).ThenBy(x => x.extra).ThenBy(x => x.t.Name.Length)
			.Select(x => x.t).FirstOrDefault();
		if (best != null)
		{
			used.Add(best);
		}
		return best;
	}

	static HashSet<string> Words(string name)
	{
		return new HashSet<string>(Regex.Matches(name, "[A-Z]?[a-z]+|[0-9]+|[A-Z]+(?![a-z])").Cast<Match>()
			.Select(m => m.Value.ToLowerInvariant().TrimEnd('s')));
	}
}
