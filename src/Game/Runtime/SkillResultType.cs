namespace Game.Runtime
{
    /// <summary>
    /// Kind of a skill result as the server sends it; one value per BaseSkillResult subtype.
    /// </summary>
    public enum ResultType
    {
        Damage,
        Anger,
        State,
        BuffAddOrRemove,
        BuffInfo,
    }

    public enum SkillResultType
    {
        DamageResult,
        AngerResult,
        StateResult,
        BuffAddOrRemoveResult,
        BuffInfoResult,
    }
}
