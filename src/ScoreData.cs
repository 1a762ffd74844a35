/// <summary>
/// Each change is saved at once.
/// </summary>
public class ScoreData
{
    public int playCount;
    public int maxScore;

    public void IncreasePlayCount()
    {
        playCount++;
        SingletonComponent<DataManager>.Instance.SaveData(this);
    }

    /// <summary>
    /// True, and the score kept as the best, when it beats the best so far.
    /// </summary>
    public bool CheckMaxScore(int score)
    {
        if (score <= maxScore)
            return false;
        maxScore = score;
        SingletonComponent<DataManager>.Instance.SaveData(this);
        return true;
    }
}
