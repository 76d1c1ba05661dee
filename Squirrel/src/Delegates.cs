namespace Squirrel
{
    // Handlers MyMsgFilter calls; returning true stops the key message.
    public delegate bool OnTabPressed(bool bShift);
    public delegate bool OnPasteText(int iKey);
    public delegate bool OnF5();
    public delegate bool KeysHandler(int keyCode);
}
