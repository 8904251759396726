/*
 * Join kinds; each ToString attribute holds the SQL keyword that SqlFromClause writes, padded with
 * spaces, before the joined table.
 */
namespace Utils.Data.SqlDom
{
	public enum SqlJoinType
	{
		[ToString("INNER JOIN")]
		InnerJoin,
		[ToString("FULL OUTER JOIN")]
		OuterJoin,
		[ToString("LEFT OUTER JOIN")]
		LeftOuterJoin,
		[ToString("RIGHT OUTER JOIN")]
		RightOuterJoin,
		[ToString("CROSS JOIN")]
		CrossJoin,
		[ToString("NATURAL JOIN")]
		NaturalJoin
	};
}
