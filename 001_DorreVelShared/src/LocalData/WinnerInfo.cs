namespace DorreVel.Shared.LocalData
{
    /// <summary>
    /// The coupon fields CouponPage binds by name.
    /// </summary>
    public class WinnerInfo
    {
        public string Code1 { get; set; }

        public string Code2 { get; set; }

        public bool IsValid { get; set; }
    }
}
