/*
 * Decodes image bytes into a Unity texture, throwing rather than returning a texture that failed
 * to load.
 */
using System;
using GoogleMobileAds.Common;
using UnityEngine;

namespace GoogleMobileAds.Common
{
    internal class Utils
    {
        public static Texture2D GetTexture2DFromByteArray(byte[] img)
        {
            // LoadImage resizes this 1x1 texture to the decoded image.
            Texture2D texture = new Texture2D(1, 1);
            if (!texture.LoadImage(img))
            {
                throw new System.InvalidOperationException("Could not load custom native template\n                        image asset as texture");
            }
            return texture;
        }
    }
}
