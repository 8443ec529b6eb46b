/*
 * Sets mip bias and anisotropy on every renderer's main texture here and below, once at start.
 */
using UnityEngine;

public class FuzzyTexture : MonoBehaviour {
	public int mipmap;
	public int aniso = 9;
	
	void Start () {
		foreach(Renderer r in GetComponentsInChildren(typeof(Renderer))){
			r.material.mainTexture.mipMapBias = mipmap;
			r.material.mainTexture.anisoLevel = aniso;
			Debug.Log(r.name);
		}
	}
}
