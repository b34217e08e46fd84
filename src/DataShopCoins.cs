/*
 * Serializable coin and crystal amounts for one ShopCoins entry; Create sets all three fields, and
 * SetData later overwrites the two amounts while keeping the ID.
 */
using System;

[Serializable]
public class DataShopCoins
{
    public ShopCoins shopCoinsID;
    public int coins;
    public int crystals;


    public DataShopCoins()
    {

    }

    public static DataShopCoins Create(ShopCoins shopCoinsID, int coins, int crystals)
    {
        var dataShopCoins = new DataShopCoins();
        dataShopCoins.shopCoinsID = shopCoinsID;
        dataShopCoins.coins = coins;
        dataShopCoins.crystals = crystals;

        return dataShopCoins;
    }

    public void SetData(int coins, int crystals)
    {
        this.coins = coins;
        this.crystals = crystals;
    }
}
