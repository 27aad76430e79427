/*
 * Lists license kinds; implicit values run from Advertising as 0 to Unlimited as 4.
 */
namespace JallaLin
{
    internal enum LicenseType
    {
        Advertising,
        FullApp,
        None,
        Limited,
        Unlimited
    }
}
