// Plain stand-in for the share-sheet plug-in: what would be shared is printed.
using System;

namespace SocialConnector
{
    public static class SocialConnector
    {
        public static void Share(string text, string url = null, string textureUrl = null) =>
            Console.WriteLine("[Share] " + text + " | " + url + " | " + textureUrl);
    }
}
