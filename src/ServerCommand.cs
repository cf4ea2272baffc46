/// <summary>
/// G15's command numbers, as the replies' OuputComm.Comm gives them: enter the table, the poll, a bet
/// (or its reset), a raise, following another player, and mingle.
/// </summary>
public enum ServerCommand
{
    baccaratEnter = 12000,
    update = 12001,
    stepXCheckBet = 12002,
    step2CheckBet = 12003,
    mirrorSuccess = 12004,
    mingleSuccess = 12005
}
