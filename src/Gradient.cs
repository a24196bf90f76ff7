/*
 * A UI mesh effect that colours each vertex by its height. The lowest y gets bottomColor, the
 * highest y gets topColor, and vertices in between are blended linearly. ModifyMesh fetches the
 * triangle stream, recolours it and rebuilds the mesh from it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseMeshEffect
{
    [SerializeField] private Color32       topColor      = Color.white;
    [SerializeField] private Color32       bottomColor   = Color.black;

    public void ModifyVertices(List<UIVertex>vertexList) 
    { 
         int count = vertexList.Count; 
         if (count > 0) 
         { 
             float bottomY = vertexList[0].position.y; 
             float topY = vertexList[0].position.y; 
             for (int i = 1; i < count; i++) 
             { 
                 float y = vertexList[i].position.y; 
                 // Vertex 0 seeds both extremes, and a single y cannot be both above the top and
                 // below the bottom, so else-if is enough.
                 if (y > topY) 
                 { 
                     topY = y; 
                 } 
                 else if (y < bottomY) 
                 { 
                     bottomY = y; 
                 } 
             } 
 
             float height = topY - bottomY; 
             for (int index = 0; index < count; index++) 
             { 
                 UIVertex vertex = vertexList[index];    
                 // Example: with bottom 0 and top 100, a vertex at y 25 gets a colour a quarter of
                 // the way from bottomColor to topColor.
                 vertex.color = Color32.Lerp(bottomColor, topColor, (vertex.position.y - bottomY) / height);
                 vertexList[index] = vertex;
             } 
         } 
     } 
 
     public override void ModifyMesh (VertexHelper vh) 
     { 
         if (!IsActive()) 
         { 
             return;
         } 
 
         List<UIVertex> vertexList = new List<UIVertex>();
         // The stream has three vertices per triangle, so it is written back with
         // AddUIVertexTriangleStream after Clear.
         vh.GetUIVertexStream(vertexList); 
          ModifyVertices(vertexList); 
          vh.Clear(); 
          vh.AddUIVertexTriangleStream(vertexList); 
     } 
} 
