/*
 * Enumerates gender values for ads, with Unknown first, then Male and Female.
 */
namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown,
        Male,
        Female
    }
}
