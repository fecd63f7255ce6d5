/*
 * Keeps a top-20 table of scores with timestamps, stored as one string in GameData. The
 * constructor loads and sorts it; SetNewScore only changes the list in memory, and SaveRanking
 * must be called to write it back.
 */
using System;
using System.Collections.Generic;

namespace talbelio {
    public class BestScoreManager {
        private const string SEP_RANK = "`";
        private const string SEP = ";";
        private const string BS_SCORE_RANK = "bsScoreRank";
        private const bool IS_AO = false;
        private const int LENGTH = 20;
        private List<RANK_DATA> ranks;

        public BestScoreManager() {
            ranks = GetRanking();
        }

        public List<RANK_DATA> Ranking {
            get { return ranks; }
        }

        private List<RANK_DATA> GetRanking() {
            List<RANK_DATA> ranks = new List<RANK_DATA>();
            // Entries are stored as "dateBinary;score", each followed by a backtick. Empty or
            // short data is padded with zero-score MinValue entries up to 20, and since every save
            // ends with a backtick, its split gives 21 pieces whose empty last one is never read.
            string ranking = GameData.GetString(BS_SCORE_RANK, string.Empty);
            bool isFirstTime = ranking == string.Empty;
            string[] arr = ranking.Split(SEP_RANK[0]);
            for(int i=0; i<LENGTH; i++) {
                RANK_DATA rd = new RANK_DATA();
                if(!isFirstTime && i < arr.Length) { 
                    string[] split = arr[i].Split(SEP[0]);
                    rd.dateTime = DateTime.FromBinary(Convert.ToInt64(split[0]));
                    rd.score = int.Parse(split[1]);
                } else {
                    rd.dateTime = DateTime.MinValue;
                    rd.score = 0;
                }
                ranks.Add(rd);
            }
            // ranksをスコア高い順に降順ソート
            ranks.Sort(delegate (RANK_DATA a, RANK_DATA b) {
                // Highest score first.
                return b.score - a.score;
            });
            return ranks;
        }

        /***
	     * ランキングに存在した場合はインデックス(0~ 負けは-1)を返す
	     */
        public int SetNewScore(int score) {
            int index = -1;
            if(score == 0) {
                // 0はランキング更新なし
                return index;
            }
            for(int i=0; i<LENGTH; i++) {
                // 現状ranksは降順だから、未満で中途にダメならそこからは常にダメ。
                if(score < ranks[i].score && ranks[i].score != 0) {
                    continue;
                }
                RANK_DATA newData = new RANK_DATA();
                newData.dateTime = DateTime.Now;
                newData.score = score;
                ranks.Insert(i, newData);
                index = i;
                break;
            }
            if(index != -1) {
                // The insert grew the list to 21, so the lowest entry is dropped; when no slot
                // matched, nothing was inserted and no trim is needed.
                ranks = ranks.GetRange(0, LENGTH);
            }
            return index;
        }

        public void SaveRanking(bool isGameDataFlush = false) {
            string ranking = string.Empty;
            for(int i=0; i<LENGTH; i++) {
                string data = ranks[i].dateTime.ToBinary().ToString() + SEP + ranks[i].score;
                ranking += (data + SEP_RANK);
            }
            GameData.SetString(BS_SCORE_RANK, ranking);
            // GameData is flushed only when the caller asks for it.
            if(isGameDataFlush) GameData.Flush();
        }
    }
}
