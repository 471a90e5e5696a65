namespace MyIP
{
    /// <summary>
    /// Values handed to NotifyIconWrapper.changeicon.
    /// </summary>
    public static class IconState
    {
        public const int NOT_CONNECTED = 0;
    }
}
