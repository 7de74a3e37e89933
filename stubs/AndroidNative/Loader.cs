// Stands in for Stan's Assets' common web loader (SA.Common.Util.Loader): there is no network here, so a
// web texture load fails and the callback gets null.
using System;
using UnityEngine;

namespace SA.Common.Util
{
    public static class Loader
    {
        public static void LoadWebTexture(string url, Action<Texture2D> callback)
        {
            if (callback != null)
            {
                callback(null);
            }
        }
    }
}
