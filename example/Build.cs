using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small helpers for the scene and prefab builders: blank placeholders for art, with the names,
/// children and components that the scripts look up.
/// </summary>
public static class Build {
	public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) {
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static Text Label(string name, GameObject parent, string text = "") {
		Text label = Obj(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	public static Button Btn(string name, GameObject parent) {
		GameObject go = Obj(name, parent);
		go.AddComponent<Image>();
		return go.AddComponent<Button>();
	}

	public static Sprite Picture(string name) {
		Sprite sprite = new Sprite();
		sprite.name = name;
		return sprite;
	}

	public static Material Mat(string name) {
		Material material = new Material();
		material.name = name;
		return material;
	}

	public static GameObject Prefab(GameObject go) {
		Host.MakePrefab(go);
		return go;
	}
}
