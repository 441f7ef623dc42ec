public enum EMap_Type
{
    ONLY = 1,   // 목록에 나오는 일반 맵
}
