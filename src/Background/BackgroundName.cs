/*
 * Five background names: NotSet is 0, then DaSlumz to Mansion take 1 to 4.
 */
namespace SkinningSample.Background
{
    public enum BackgroundName
    {
        NotSet,
        DaSlumz,
        Cemetery,
        Laboratory,
        Mansion
    }
}
