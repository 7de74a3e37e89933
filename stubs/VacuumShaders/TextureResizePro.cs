// Stands in for Vacuum Shaders' texture resizer (VacuumShaders.TextureExtensions.TextureResizePro): textures
// hold no pixels here, so the output is a new texture of the asked size.
using UnityEngine;

namespace VacuumShaders.TextureExtensions
{
    public static class TextureResizePro
    {
        public static void ResizePro(Texture2D source, int width, int height, out Texture2D output, bool mipmap)
        {
            output = new Texture2D(width, height);
        }
    }
}
