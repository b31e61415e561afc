/// <summary>
/// A plain class with no members, so it holds no data and runs no code.
/// </summary>
public class LevelItem {
}
