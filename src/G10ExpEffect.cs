/// <summary>
/// G10's level and progress bar: G8's, whose level bar is the same.
/// </summary>
public class G10ExpEffect : G8ExpEffect {
}
