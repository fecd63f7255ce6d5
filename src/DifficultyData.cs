/*
 * Keeps the chosen difficulty in one static field and maps it to gameplay numbers: damage and
 * score multipliers, an out-of-screen limit, an automatic coin interval and a coin bonus based on
 * score. SetDifficulty assigns from an int directly, while ChangeDifficulty steps and clamps.
 */
using UnityEngine;

public static class DifficultyData {

	public static Difficulty SelectedDifficulty;

    public static void SetDifficulty (int i){
        // No range check, so an int outside 0 to 3 gives a value that lands in each switch's
        // default branch.
        SelectedDifficulty = (Difficulty)i;
    }
    public static void ChangeDifficulty (int i) {

        var n = (int)SelectedDifficulty + i;

        // Clamps the result to 0 to 3. Stepping +1 from 3 stays at 3, and stepping -1 from 0 stays
        // at 0.
        if (n < 0) n = 0;
        else if (n >= 4) n = 3;

        SelectedDifficulty = (Difficulty)n;
    }

    public static float GetScoreRatio () {
        // The score multiplier equals the damage multiplier, so a harder mode scales both
        // together, from 0.5 up to 4.
        return GetDamageRatio();
    }
    public static float GetDamageRatio () {
        switch (SelectedDifficulty) {
            case Difficulty.Easy:
                return 0.5f;

            case Difficulty.Normal:
                return 1f;

            case Difficulty.Hard:
                return 2f;

            case Difficulty.Deadly:
                return 4f;

            default:
                return 1f;
        }
    }

    public static int GetGameLvUpTime () {
        return 10;
    }


    public static int GetOutScreenLimit () {

        switch (SelectedDifficulty) {

            case Difficulty.Easy:
                return 0;

            case Difficulty.Normal:
                return 3;

            case Difficulty.Hard:
                return 2;

            case Difficulty.Deadly:
                return 1;

            default:
                return 3;
        }
    }

    public static int GetInitialGameLv () {
        return 0;
    }

    public static int GetAutoCoinBornTime () {

        switch (SelectedDifficulty) {

            case Difficulty.Easy:
                return 26;

            case Difficulty.Normal:
                return 22;

            case Difficulty.Hard:
                return 18;

            case Difficulty.Deadly:
                return 14;

            default:
                return 25;
        }
    }

	public static bool IsEasy{
		get{ return SelectedDifficulty == Difficulty.Easy; }
	}

	public static bool IsMostDifficult{
		get{ return SelectedDifficulty == Difficulty.Deadly; }
	}

    public static int GetBonusCoinByDifficulty(ulong score){



		// The bonus is score divided by 20000, kept between 1 and 25. A score of 5000 gives 1,
		// 130000 gives 6 and 600000 is capped at 25.
		int bonus = 1;
		ulong ratio = GetBonusCoinRatio();
		// Returns 0 rather than dividing by a ratio of zero.
		if(ratio == 0) return 0;
		bonus = Mathf.Max((int)(score / ratio), bonus);
		return Mathf.Min(25,bonus);
	}

	public static ulong GetBonusCoinRatio(){
		return 20000;
	}
}
