/**建筑id*/
public enum BuildType
{
    /// <summary>
    /// Explicit values equal the building ids; build_9 equals GameType.battle_scene, so it counts
    /// as a battle building.
    /// </summary>
    build_1 = 1,
    build_2 = 2,
    build_3 = 3,
    build_9 = 9
}
