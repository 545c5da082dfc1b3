/// <summary>
/// The three capsule toggle types: revenue, refused and occupancy.
/// </summary>
public enum CapsuleToggleType
{
    Revenue,
    Refused,
    Occupancy
}
