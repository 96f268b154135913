/*
 * Holds per-level values as public fields: a name, a time text, move limits for stars, and an
 * elements object.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public string LevelName;

    public string Time = "00:00:00";
    public int ThreStartsMoves;
    public int TwoStarsMoves;
    public GameObject Elements;
}
