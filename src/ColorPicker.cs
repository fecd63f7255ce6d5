/*
 * Static color lookups: a cube color that cycles every ten game levels, a dimmed inverse of that
 * color for the camera, a rocket blink color and a tint for the selected difficulty.
 */
using UnityEngine;

public static class ColorPicker {

    public static Color GetCubeColorByGameLv (int no) {

        // Only the last digit matters, so level 13 gives case 3, orange (1, 0.4, 0). A negative
        // level gives a negative remainder and falls to the default red.
        switch (no % 10) {
            case 0:
                return new Color (1, 0.12f, 0.12f);

            case 1:
                return new Color (0.5f, 1, 0.5f);

            case 2:
                return Color.magenta;

            case 3:
                return new Color (1, 0.4f, 0);

            case 4:
                return Color.cyan;

            case 5:
                return Color.green;

            case 6:
                return new Color (0.12f, 0.12f, 1);

            case 7:
                return Color.yellow;

            case 8:
                return Color.white;

            case 9:
                return new Color (0.3f, 0.3f, 0.3f);

            default:
                return Color.red;
        }
    }

    public static Color GetComplementaryColorForCam (Color cubeColor) {

        var factor = 0.55f;

        // Each channel is inverted and then scaled by 0.55, so no channel goes above 0.55. White
        // becomes black, and (0.3, 0.3, 0.3) becomes 0.385 on each channel. Alpha comes from the
        // three-argument constructor.
        Color cubeColorReverse = new Color ((1f - cubeColor.r) * factor, (1f- cubeColor.g)  * factor, (1f - cubeColor.b) * factor);

        return cubeColorReverse;

    }

    public static Color GetRocketBlinkColor (int rocketId) {

        // Rocket ids 5, 7, 9 and 10 blink white, and every other id blinks red.
        if (rocketId == 5 || rocketId == 7 || rocketId == 9 || rocketId == 10)
            return Color.white;

        return Color.red;

    }

    public static Color GetDifficultyImageColor () {

        // A value outside the four named difficulties gets white.
        switch (DifficultyData.SelectedDifficulty) {
            case Difficulty.Easy:
                return new Color (0.6f, 1f, 1f);

            case Difficulty.Normal:
                return new Color (1, 0.95f, 0.5f);

            case Difficulty.Hard:
                return new Color (0.35f, 1f, 0.35f);

            case Difficulty.Deadly:
                return new Color (1, 0.2f, 0.2f);

            default:
                return Color.white;
        }
    }
}
