using System;

namespace talbelio {
    /// <summary>
    /// One entry of the local ranking: when the score was made, and the score.
    /// </summary>
    public class RANK_DATA {
        public DateTime dateTime;
        public int score;
    }
}
