/// <summary>
/// Names two planning phases, whose numeric values are 0 and 1.
/// </summary>
public enum Phases
{
    PLAN_PHASE_1,
    PLAN_PHASE_2,
}
