/// <summary>
/// A button of the standard-game screen: it holds its opponent and shows it as a ranking button does.
/// </summary>
public class StandardGameButtonController : RankingGameButtonController {
}
