/// <summary>
/// Editor fields shared by the product records; the keys they export are "name", "level",
/// "priceInCoins" and "priceInCristals".
/// </summary>
[System.Serializable]
public class DataProductEditor
{
    public string name;
    public int level;
    public int priceInCoins;
    public int priceInCristals;
}
