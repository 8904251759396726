namespace Utils.Data.SqlDom
{
    public enum SqlJoinType
    {
        [ToString("INNER JOIN")]
        InnerJoin,
        [ToString("LEFT OUTER JOIN")]
        LeftOuterJoin,
        [ToString("RIGHT OUTER JOIN")]
        RightOuterJoin
    }
}
