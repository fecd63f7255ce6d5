using UnityEngine;

namespace talbelio {
    /// <summary>
    /// The app's store page, opened to rate the app and sent with shares.
    /// </summary>
    public static class ReviewManager {
        public const string STORE_URL = "https://www.publisher.example/store";

        public static void OpenStore() {
            Application.OpenURL(STORE_URL);
        }
    }
}
