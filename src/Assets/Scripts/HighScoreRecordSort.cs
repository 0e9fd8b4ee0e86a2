/// <summary>
/// Sort choices for high-score records: one key, two directions.
/// </summary>
public enum HighScoreRecordSortOption
{
    ByScore
}

public enum HighScoreRecordSortDirection
{
    Decrease,
    Increase
}
