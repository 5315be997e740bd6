// Stand-in for TexturePacker's mesh helper: the component that shows a frame of a packed texture on a mesh by
// the frame's file name. Nothing is drawn here; the helper records which frame it shows.
using System;
using UnityEngine;

public class TPHelper : MonoBehaviour
{
	public TPMeshTexture meshTexture = new TPMeshTexture();

	public void OnTextureChange(string textureName)
	{
		meshTexture.texture = textureName;
	}
}

[Serializable]
public class TPMeshTexture
{
	public string texture;
}
