/// <summary>
/// The auto-spin modes that G13MainGame sets as its auto count: Quick spins without end (a long
/// press of the spin button, or the auto panel's "Auto" button, which sets -1 too), Normal stops.
/// </summary>
public enum AutoType
{
    Quick = -1,
    Normal = 0,
}
