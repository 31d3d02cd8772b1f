/*
 * Region identifiers used by the analytics code.
 */
namespace Zenmetor
{
    namespace ZenmetorAnalytic
    {
        public enum AWSRegion
        {
            /// <summary>
            /// Unknown is value 0, so an unset region reads as Unknown.
            /// </summary>
            Unknown,
            USEast1,
            USWest1,
            USWest2,
            EUWest1,
            EUCentral1,
            APSoutheast1,
            APNortheast1,
            APSoutheast2,
            SAEast1,
            CNNorth1,
            USGovWest1
        }
    }
}
