/*
 * Keeps the monsters-left count only as the text of a child text mesh and parses it on read, so
 * that text must hold an integer.
 */
using UnityEngine;

public class MonstersLeftPanel : MonoBehaviour
{
    public void Start()
    {
        TextMesh = GetComponentInChildren<tk2dTextMesh>();
    }

    public int MonstersLeft
    {
        get { return int.Parse(TextMesh.text); }
        set { TextMesh.text = value.ToString(); }
    }

    private tk2dTextMesh TextMesh { get; set; }
}
