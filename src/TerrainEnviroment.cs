/*
 * Switches every renderer under this object to one terrain shader, chosen once at start from the
 * graphics level. The detail shader is the default, and the vertex-lit mobile shader is used at
 * Low or Medium.
 */
using UnityEngine;

public class TerrainEnviroment : MonoBehaviour
{
  void Start()
  {
    GraphicsLevel graphicsLevel = GameData.Instance.GetSettings().CurrentGraphicsLevel();
    Shader terrainShader = Shader.Find("FenneRo/Mobile Diffuse Detail");
    switch (graphicsLevel)
    {
      case GraphicsLevel.Low:
      case GraphicsLevel.Medium:
        terrainShader = Shader.Find("Mobile/VertexLit");
        break;
    }
    Renderer[] renderers = transform.GetComponentsInChildren<Renderer>();
    foreach (Renderer item in renderers)
    {
      // Assigns only where the shader differs from the chosen one.
      if (item.material.shader != terrainShader)
      {
        item.material.shader = terrainShader;
      }
    }
  }
}
