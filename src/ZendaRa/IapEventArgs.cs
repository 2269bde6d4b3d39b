namespace ZendaRa
{
    using System;

    /// <summary>
    /// Sent with XJEventType.IAP_EVENT after each purchase answer.
    /// </summary>
    public class IapEventArgs : EventArgs
    {
        public bool Success;
        public IapProduct IapProduct;
    }
}
