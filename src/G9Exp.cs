/// <summary>
/// G9's level and progress bar: G8's, whose level bar is the same.
/// </summary>
public class G9Exp : G8ExpEffect {
}
