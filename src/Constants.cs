/*
 * Holds the total number of levels as a shared static value.
 */
using UnityEngine;

public static class Constants
{
	public static int NumLevels = 100;
}
