/*
 * Declares the private Drivetrain field of the partial SixGears class.
 */
namespace SixGears
{
    public partial class SixGears
    {
        private Drivetrain drivetrain;
    }
}
