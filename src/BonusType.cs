/// <summary>
/// Seven bonus kinds plus Unassigned, which comes last with value 7.
/// </summary>
public enum BonusType {ChangeCard, FiftyFifty, SneakPeek, ChooseCategory, DoubleTime, ChooseAgain, Luck, Unassigned};
