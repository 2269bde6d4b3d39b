namespace ZendaRa
{
    using System;

    /// <summary>
    /// A timed reward such as the daily gift: the PlayerPrefs key of its last claim and the hours
    /// until it can be claimed again.
    /// </summary>
    [Serializable]
    public class ClaimTimerObject
    {
        public string key;
        public int intervalHours;
    }
}
