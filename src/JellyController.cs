using UnityEngine;

public class JellyController : MonoBehaviour {

    public GameObject[] jellies;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Runs in Awake so each pet's visibility matches its purchase before any Start; slot i maps to
    /// purchase index i.
    /// </summary>
    void Awake () {
        for (int i = 0; i < jellies.Length; i++)
        {
            jellies[i].SetActive(BabyUtil.isBought(i));

        }
    }
}
