namespace Utils.Data.SqlDom
{
	/// <summary>
	/// The text for each member comes from Enums.ToString, which writes the keyword between the
	/// tables.
	/// </summary>
	public enum SqlJoinType
	{
		InnerJoin,
		OuterJoin,
		LeftOuterJoin,
		RightOuterJoin,
		CrossJoin,
		NaturalJoin
	};
}
