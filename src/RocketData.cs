/*
 * Builds rocket stats from the "rocket" TSV resource. RocketData parses one row, and RocketManager
 * loads the table, counts the rockets and looks up the selected rocket, unlock state and prefab.
 * Each GetData call reads and parses the whole resource again and returns a new RocketData, so a
 * change to one instance is not seen by another.
 */
using System;
using UnityEngine;

public class RocketData {

    public int Id;
    public string Name;
    public string SystemName;
    public string IAP_ID;
    public int UnlockCoin;
    public int Price;
    public float Size;
    public float Energy;
    public float MaxEnergy;
    public float HandlePower;
    public float AttackChargingTime;
    public float AttackIdleTime;
    public WeaponType AttackType;
    int attackLv;

    public RocketData (int id) {
        // Row id+1 is used because row 0 is the header. Columns 0, 1, 2, 5, 7 and 9 to 14 are
        // read.
        string[] l = RocketManager.LoadData () [id + 1];
        Id = int.Parse (l [0]);
        Name = l [7];
        IAP_ID = l [9];
        SystemName = l [1];
        UnlockCoin = int.Parse (l [2]);
        Price = int.Parse (l [5]);
        Size = float.Parse (l [10]);
        // Energy starts full, equal to MaxEnergy.
        this.Energy = MaxEnergy = float.Parse (l [11]);
        HandlePower = float.Parse (l [12]);
        // Enum.Parse throws if the column text is not a WeaponType name.
        AttackType = (WeaponType)Enum.Parse (typeof (WeaponType), l [13]);
        // Assigned through the property so the clamp applies.
        AttackLv = int.Parse (l [14]);
        UpdateAttack ();
    }

    public bool HasWeapon {
        get {
            return AttackType != WeaponType.None && AttackLv > 0;
        }
    }

    public int AttackLv {
        get {
            return attackLv;
        }
        set {
            // Clamps to 0 to 10, so 12 is stored as 10 and -1 as 0.
            attackLv = value;
            attackLv = Mathf.Max (0, attackLv);
            attackLv = Mathf.Min (10, attackLv);
        }
    }

    /// <summary>
    /// Call this again after changing AttackLv or AttackType. It recomputes the interval and resets
    /// charging to zero.
    /// </summary>
    public void UpdateAttack () {
        AttackIdleTime = WeaponData.GetInterval (AttackType, AttackLv);
        AttackChargingTime = 0;
    }
}

public static class RocketManager {

    public static int Length;

    static RocketManager () {
        // Row count minus the header row.
        Length = LoadData ().Count - 1;
    }

    public static int SelectedRocketId {
        get { return DataManager.GetSelectedRocketId (); }
        set { DataManager.SetSelectedRocketId (value); }
    }

    public static RocketData CurrentRocketData {
        get {
            return GetData (SelectedRocketId);
        }
    }

    public static System.Collections.Generic.List<string[]> LoadData () {

        var file = Resources.Load<TextAsset> ("rocket");
        return talbelio.TextFileManager.FormatTsvToList (file.text);

    }

    public static RocketData GetData (int rocketId) {

        return new RocketData (rocketId);
    }

    public static RocketData[] GetAllData () {

        RocketData[] data = new RocketData[Length];
        for (int i = 0; i < Length; i++) {
            data[i] = GetData (i);
        }
        return data;

    }

    public static bool IsUnlock (int rocketId) {
        // Rocket 0 is always unlocked, whatever DataManager says.
        if (rocketId == 0) return true;
        return DataManager.IsUnlockRocket (rocketId);
    }

    public static bool IsUnlockRocketsExist () {

        for (int i = 0; i < Length; i++) {

            // True as soon as any locked rocket costs no more than the coins held.
            if (!IsUnlock (i) && GetData (i).UnlockCoin <= DataManager.Coin) return true;
        }

        return false;
    }

    public static GameObject LoadRocket (int rocketId) {

        // The prefab is loaded by the rocket's SystemName under "Rockets/".
        return GameObject.Instantiate (Resources.Load<GameObject> ("Rockets/" + GetData (rocketId).SystemName));

    }
}
