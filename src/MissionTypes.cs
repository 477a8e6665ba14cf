/// <summary>
/// Mission goal kinds with fixed numeric values; the tutorial selects KillShips with three kills.
/// </summary>
public enum MissionTypes
{
    KillShips = 0,
    KillBombers = 1
}
