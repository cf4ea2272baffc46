namespace G8
{
    /// <summary>
    /// A line win counting up and flying to the win total, where it is added to the game's win.
    /// </summary>
    public class G8WinLineCount : WinLineCount
    {
        void Start()
        {
            onEvent += G8MainGame.instance.addWinMoney;
        }
    }
}
