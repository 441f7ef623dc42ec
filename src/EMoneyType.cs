public enum EMoneyType
{
    Star,
}
