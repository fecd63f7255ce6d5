/*
 * Looks up a weapon's firing interval, short label and display name by the integer value of its
 * WeaponType, so all the arrays must stay in WeaponType order.
 */
using UnityEngine;

public static class WeaponData {

    //                                      WIDE, MACHINE, PULSE, AUTO
    private static float[] defaultInterval = { 3.5f, 2.0f, 8f, 10f, 3.5f, 1.0f, 0f };
    private static float[] intrvalPerLv = { 0.1f, 0.18f, 0.5f, 0.6f, 0.1f, 0.08f, 0f };

    private static string[] shortName = { "WG", "MG", "PF", "AE", "WG2", "MG2", "" };
    private static string[] gameName = { "Wide Shot", "Speed Shot", "Pulse", "Auto Heal", "Wide Shot v2", "Speed Shot v2", "" };

    public static float GetInterval(WeaponType type, int lv) {
        // The interval shrinks linearly with level; for example, index 1 at level 5 gives 2.0 -
        // 0.18 × 5 = 1.1.
        return defaultInterval[(int)type] - (intrvalPerLv[(int)type] * lv);
    }

    public static string GetShortName(WeaponType type) {
        return shortName[(int)type];
    }

    public static string GetGameName(WeaponType type) {
        return gameName[(int)type];
    }
}
