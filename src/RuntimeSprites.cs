/*
 * A lazily created singleton that looks up sprites by name. The first read of Instance loads the
 * prefab from Resources, instantiates it and keeps it across scene loads. Awake then builds the
 * name-to-sprite dictionary from the serialized list.
 */
using System.Collections.Generic;
using UnityEngine;

public class RuntimeSprites : MonoBehaviour {

	private static RuntimeSprites sInstance;
	public static RuntimeSprites Instance {
		get {
			if(sInstance == null) {
				RuntimeSprites prefab = Resources.Load<RuntimeSprites>("RuntimeSprites");
				sInstance = Instantiate(prefab);
				sInstance.name = prefab.name;
				DontDestroyOnLoad(sInstance.gameObject);
			}

			return sInstance;
		}
	}

	[SerializeField] List<Sprite> mSprites;

	private Dictionary<string, Sprite> mDict = new Dictionary<string, Sprite>();

	void Awake () {
		foreach(Sprite sprite in mSprites) {
			if(sprite) {
				// Null entries are skipped, and for duplicate names the later sprite in the list
				// replaces the earlier one.
				mDict[sprite.name] = sprite;
			}
		}
	}

	public Sprite GetSprite(string name) {
		Sprite sprite = null;
		if(mDict.TryGetValue(name, out sprite)) {
			return sprite;
		}
		// A missing name is reported through CSLog.ThrowException; the null return is reached only
		// if that call returns.
		CSLog.ThrowException("Sprite not found:" + name);
		return null;
	}
}
