namespace Travelport.AutoPNRRetention.Model
{
    /// <summary>
    /// This enum model has been modified to 90 (3 Month) as the lower limit.
    /// </summary>
    public enum RententionDateRange
    {
        /// <summary>
        /// CalculateRetentionDays falls back to ThreeMonths and TwelveMonths; elsewhere the handler works
        /// with plain day counts.
        /// </summary>
        ThreeMonths = 90,
        SixMonths = 180,
        NineMonths = 270,
        TwelveMonths = 360
    }
}
