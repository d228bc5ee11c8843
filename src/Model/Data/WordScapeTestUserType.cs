namespace Model.Data
{
    /// <summary>
    /// Groups of the levels A/B test, as GameDataManager.GetWordScapeTestUserType stores them:
    /// 0 for players outside the test, 1 for the Cross group (2 is the Scapes group).
    /// </summary>
    public static class WordScapeTestUserType
    {
        public const int NORMAL_USER = 0;
        public const int WORD_CROSS = 1;
    }
}
