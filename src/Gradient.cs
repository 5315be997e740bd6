/*
 * A UI vertex effect that colours a graphic's vertices with a vertical gradient. It runs from
 * bottomColor at the lowest vertex to topColor at the highest.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseVertexEffect
{
	[SerializeField] private Color32 topColor = Color.white;       // top color of the gradient
	[SerializeField] private Color32 bottomColor = Color.black; 

	public override void ModifyVertices(List<UIVertex> vertexList)
	{
		if (!IsActive())
		{
			return;
		}
		
		int count = vertexList.Count;
		if (count == 0)
		{
			return;
		}
		float bottomY, topY;
		
		bottomY = vertexList[0].position.y;
		topY = vertexList[0].position.y;
		// One pass finds the lowest and highest y. The else-if loses nothing, because bottomY
		// never exceeds topY, so no value can be above one and below the other.
		for (var i = 1; i < count; i++)
		{
			float y = vertexList[i].position.y;
			if (y > topY)
			{
				topY = y;
			}
			else if (y < bottomY)
			{
				bottomY = y;
			}
		}
		
		float uiElementHeight = topY - bottomY;
		
		for (var i = 0; i < count; i++)
		{
			UIVertex uiVertex = vertexList[i];
			// The blend factor is the vertex's fraction of the height span: y 30 in a span from 20
			// to 70 gives 0.2.
			uiVertex.color = Color32.Lerp(bottomColor, topColor, (uiVertex.position.y - bottomY) / uiElementHeight);
			vertexList[i] = uiVertex;
		}
	}
}
