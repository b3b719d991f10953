namespace GhostArena3D
{
    /// <summary>
    /// The pad controls an action can be bound to.
    /// </summary>
    public enum Control
    {
        LeftStick,
        RightStick,
        DPadUp,
        DPadDown,
        DPadLeft,
        DPadRight,
        RightTrigger,
    }
}
