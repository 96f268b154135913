/*
 * Loads the Gui/Clouds prefab once and keeps it across scene loads, then starts or stops every
 * Cloud inside it. CreateClouds must run before MoveClouds or StopClouds, because both read
 * _clouds.
 */
using UnityEngine;

public class CloudsManager
{
    private GameObject _cloudsPrefab;
    private Cloud[] _clouds;

    public void CreateClouds()
    {
        var load = Resources.Load("Gui/Clouds", typeof(GameObject));

        _cloudsPrefab = (GameObject)GameObject.Instantiate(load);

        GameObject.DontDestroyOnLoad(_cloudsPrefab);

        _clouds = _cloudsPrefab.GetComponentsInChildren<Cloud>();
    }

    public void MoveClouds()
    {
        foreach (var cloud in _clouds)
        {
            cloud.StartMoving();
        }
    }

    public void StopClouds()
    {
        foreach (var cloud in _clouds)
        {
            cloud.StopMoving();
        }
    }
}
