// Plain stand-in for an in-app purchase store: it answers 1 s of game time later and never pays unless a test allows it.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static class AppStore
    {
        // Only tests set this: then purchases succeed and restores return what was bought.
        public static bool PaysForTest;

        private static readonly List<string> owned = new List<string>();

        public static void Purchase(string productId, Action<string, bool> onResult)
        {
            Console.WriteLine("[Store] purchase " + productId);
            Later(() =>
            {
                bool paid = PaysForTest;
                if (paid && !owned.Contains(productId))
                    owned.Add(productId);
                Console.WriteLine("[Store] purchase " + productId + ": " + (paid ? "paid" : "refused"));
                onResult?.Invoke(productId, paid);
            });
        }

        public static void Restore(Action<string[]> onResult)
        {
            Console.WriteLine("[Store] restore");
            Later(() =>
            {
                string[] found = PaysForTest ? owned.ToArray() : new string[0];
                Console.WriteLine("[Store] restore: " + (found.Length == 0 ? "nothing" : string.Join(", ", found)));
                onResult?.Invoke(found);
            });
        }

        internal static void ResetState()
        {
            PaysForTest = false;
            owned.Clear();
        }

        private static void Later(Action answer)
        {
            var holder = new GameObject("StoreAnswer");
            Object.DontDestroyOnLoad(holder);
            holder.AddComponent<StoreAnswer>().Set(answer);
        }
    }

    // Counts one second of game time down, answers, then removes its object.
    internal class StoreAnswer : MonoBehaviour
    {
        private Action answer;
        private float left = 1f;

        public void Set(Action answer) => this.answer = answer;

        private void Update()
        {
            left -= Time.deltaTime;
            if (left > 0f || answer == null)
                return;
            Action a = answer;
            answer = null;
            Destroy(gameObject);
            a();
        }
    }
}
