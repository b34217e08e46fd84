/// <summary>
/// Shop product kinds, with ITEM as the zero default, then PACK and SERVICE.
/// </summary>
public enum ProductType_Shop
{
    ITEM,
    PACK,
    SERVICE
}
