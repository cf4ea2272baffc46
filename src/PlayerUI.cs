/// <summary>
/// Page ids start at one, so zero matches no member.
/// </summary>
public enum PlayerUI {
	profilePage = 1,
	recodePage = 2,
	achievementPage = 3,
}
