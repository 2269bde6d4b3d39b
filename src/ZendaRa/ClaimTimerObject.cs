namespace ZendaRa
{
    using System;

    /// <summary>
    /// An entry of ZendaRaData's claim timers. No code reads one, so it holds nothing.
    /// </summary>
    [Serializable]
    public class ClaimTimerObject
    {
    }
}
