/// <summary>
/// What a shot passes through, in rising tiers. No is another name for None: a weapon that pierces
/// nothing.
/// </summary>
public enum Piercing {
	None,
	No = None,
	Flesh,
	Wood,
	Metal
}
