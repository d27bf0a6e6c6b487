/*
 * Extends FUEParams with four settable string names for a skin, a pet, a plantation and a daily
 * challenge.
 */
using UnityEngine;

public class DCFUEParams : FUEParams {
    public string SkinName {
        get; set;
    }

    public string PetName {
        get; set;
    }

    public string PlantationName {
        get; set;
    }

    public string DailyChallengeName {
        get; set;
    }
}
