/*
 * Comparison operators for WHERE conditions, each tagged with a ToString attribute holding its SQL
 * text, e.g. GreaterThanOrEqual with ">=" and In with "IN".
 */
namespace Utils.Data.SqlDom
{
    public enum SqlCondition
    {
        [ToString("=")]
        Equal,
        [ToString("<>")]
        NotEqual,
        [ToString(">")]
        GreaterThan,
        [ToString("<")]
        LessThan,
        [ToString(">=")]
        GreaterThanOrEqual,
        [ToString("<=")]
        LessThanOrEqual,
        [ToString("BETWEEN")]
        Between,
        [ToString("LIKE")]
        Like,
        [ToString("IN")]
        In,
        [ToString("NOT")]
        Not
    }
}
