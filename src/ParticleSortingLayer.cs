using UnityEngine;

public class ParticleSortingLayer : MonoBehaviour 
{
	public string layerName;
	public int order;
	
	/// <summary>
	/// Each time the object is enabled, every particle renderer in its hierarchy gets this layer
	/// and order.
	/// </summary>
	public void OnEnable(){
		
		//make sure we have the correct sorting information set for this particle system
		SetSortingLayer(gameObject);
		
		//do the same for all children
		foreach(var child in GetComponentsInChildren<Transform>()){
			SetSortingLayer(child.gameObject);
		}
	}
	
	private void SetSortingLayer(GameObject gameObject){
		if(gameObject == null || gameObject.particleSystem==null) return;
		gameObject.particleSystem.renderer.sortingLayerName = layerName;
		gameObject.particleSystem.renderer.sortingOrder = order;
	}
}
