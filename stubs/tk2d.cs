// Stand-in for 2D Toolkit (tk2d), a renderer: a text mesh shows its text as an output line.
using System;
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";

	public void Commit()
	{
		Console.WriteLine(name + ": " + text);
	}
}

public class tk2dCameraAnchor : MonoBehaviour
{
	public Vector2 AnchorOffsetPixels;
}
