/*
 * Serializable pairing of a Chests value with an integer possibility; Create sets both fields, and
 * the empty constructor leaves them at their defaults.
 */
using System;
using UnityEngine;

[Serializable]
public class DataChestsForAds 
{
    public Chests chestID;
    public int possibility;

    public DataChestsForAds()
    {

    }

    public static DataChestsForAds Create(Chests chestID, int possibility)
    {
        var newDataChestsForAds = new DataChestsForAds();
        newDataChestsForAds.chestID = chestID;
        newDataChestsForAds.possibility = possibility;

        return newDataChestsForAds;
    }
}
