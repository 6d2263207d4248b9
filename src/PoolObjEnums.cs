/// <summary>
/// Shared enums: pooled object kinds, purchasable product kinds, game modes and block modes.
/// </summary>
public enum PoolObjType {
    BLOCK,
    BLOCK_GROUP,
    REWARD_DIE,
    REWARD_PLUS,
    REWARD_MINUS,
    EXPOSED_PARTICAL
}
public enum ProductType {
    LIFE,
    HOLD
}
public enum GameMode {
    TIMER,
    NORMAL
}
public enum BlockMode {
    NORMAL,
    PLUS,
    MINUS
}
