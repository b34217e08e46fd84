/// <summary>
/// The purchase checks return CAN_BUY, CAN_EXCHANGE or NO_MONEY. OK, ENOUGH_MONEY, SUCCESS and
/// SUCCES are the names some callers test for CAN_BUY, so they share its value.
/// </summary>
public enum BuyState
{
    CAN_BUY,
    CAN_EXCHANGE,
    NO_MONEY,
    OK = CAN_BUY,
    ENOUGH_MONEY = CAN_BUY,
    SUCCESS = CAN_BUY,
    SUCCES = CAN_BUY
}
