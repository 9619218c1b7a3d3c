/// <summary>
/// This client's place in the running game.
/// </summary>
public static class ClientController
{
    // this client's seat, as the server gives it
    public static int myPlayerNum;

    public static int getMyPlayerNum()
    {
        return myPlayerNum;
    }

    public static bool isMyTurn
    {
        get { return GameMenuController.current.currentPlayerNum == getMyPlayerNum(); }
    }
}
