/*
 * Holds the state of one slot round that G5MainGame fills: grid settings set in Awake
 * (machineLine, maximumSymbol, LineIndexList), plus each spin's server reply, line wins, totals,
 * jackpot and free-game details. G5JackPotInfo carries the jackpot amount and its display flag.
 */
using System.Collections.Generic;

namespace G5
{
    public class G5MainGameData
    {
        public Dictionary<string, object> spinResult;
        public Dictionary<int, G5LineInfo> spinLineInfo;
        public G5JackPotInfo jackPotInfo;
        public G5SubGameInfo subGameInfo;
        public long mainGameWinCoin;
        public long totalWin;
        public long totalBet;
        public int[][] LineIndexList;

        public int machineLine;
        public int maximumSymbol;
        public long BetResultTotalPoint;
        public long LastPoint;
        public long BonusGame_WinPoint;
        public long BonusGame_NowPoint;
        public long WinPoint;
        public long MyJP_WinPoint;
        public long RealLinkBonus;
        /// <summary>
        /// Contest winnings from the latest contest spin reply; it survives between rounds and is
        /// shown in the contest result.
        /// </summary>
        public int contestWinCoin = 0;
        public G5MainGameData()
        {

        }
    }

    public struct G5JackPotInfo
    {
        public long JackPotTotalWin;
        public bool isShowJackPotWin;

        public G5JackPotInfo(long coin = 0, bool isShowEffect = false)
        {
            this.JackPotTotalWin = 0;
            this.isShowJackPotWin = false;
        }
    }
}
