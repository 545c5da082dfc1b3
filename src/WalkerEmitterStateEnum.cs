/// <summary>
/// Four states a walker emitter can be in, Idle through Empty.
/// </summary>
public enum WalkerEmitterStateEnum
{
    Idle,
    WaitingForEmission,
    Emitting,
    Empty
}
