/*
 * Frame-rate presets of 30, 45 and 60, with matching display names.
 */
using UnityEngine;

public class GraphicFrameRate 
{
	public static int LOW = 30;
	public static int MID = 45;
	public static int HIGH = 60;
}

public class GraphicFrameRateStr 
{
	public static string LOW = "Low";
	public static string MID = "Mid";
	public static string HIGH = "High";
}
