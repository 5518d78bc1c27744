namespace Base.Shared
{
    public static class Constants
    {
        /// <summary>
        /// Relative paths ending in '/', so a file name appends directly: "images/" + "a.png" gives
        /// "images/a.png".
        /// </summary>
        public const string Images_BasePath = "images/";
        public const string Doc_BasePath = "docs/";
    }

    // Values of MemShipAcNoSetting.ProcessFlow.
    public enum ProcessFlow
    {
        StandAloneProcess = 1,
        Authentication = 2
    }

    // OrderMastService stores 3 as the confirmed status.
    public enum OrderStatus
    {
        Pending = 1,
        Confirmed = 3
    }

    // The member lists read PaymentStatus 2 as a member and 1 as a failed payment.
    public enum PaymentStatus
    {
        InProgress = 2
    }
}
