/*
 * Provides one persistent BTNetworkManager: the Instance getter creates a host GameObject on first
 * access, and Awake keeps the first copy across scene loads and removes later ones.
 */
using UnityEngine;

public class BTNetworkManager : MonoBehaviour {
	private static BTNetworkManager instance;

	public static BTNetworkManager Instance {
		get {
			if(instance == null) {
				GameObject go = new GameObject("BTNetworkManager");
				instance = go.AddComponent<BTNetworkManager>();
			}
			return instance;
		}
	}
	
	void Awake()
	{
		if(instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else if(instance != this)
		{
			Debug.LogError("A singleton BTNetworkManager already exists! Destroying new one.");
			Destroy(this);
		}

		instance.InitAll ();
	}

	private void InitAll() {
	}
}
