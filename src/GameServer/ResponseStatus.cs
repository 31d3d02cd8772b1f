/*
 * Status codes for game server responses. Most members carry an XmlEnum attribute whose text
 * equals the member name, so XML serialization reads and writes exactly that text. A member
 * renamed in code keeps its wire text only if its attribute is left unchanged.
 */
namespace GameServer
{
    public enum ResponseStatus
    {
        /// <summary>
        /// NETWORK_ERROR alone has no XmlEnum attribute, so XmlSerializer uses the member name
        /// itself. It is also value 0, the default of any unset status field.
        /// </summary>
        NETWORK_ERROR,
        [System.Xml.Serialization.XmlEnum("SERVER_EXCEPTION")]
        SERVER_EXCEPTION,
        /// <summary>
        /// NO_ERROR is value 2, not 0, so a status that was never assigned reads as NETWORK_ERROR
        /// rather than as success.
        /// </summary>
        [System.Xml.Serialization.XmlEnum("NO_ERROR")]
        NO_ERROR,
        [System.Xml.Serialization.XmlEnum("UNKNOWN_ERROR")]
        UNKNOWN_ERROR,
        [System.Xml.Serialization.XmlEnum("SERVER_ERROR")]
        SERVER_ERROR,
        [System.Xml.Serialization.XmlEnum("NOT_FOUND")]
        NOT_FOUND,
        [System.Xml.Serialization.XmlEnum("UNAUTHORIZED")]
        UNAUTHORIZED,
        [System.Xml.Serialization.XmlEnum("ACCOUNT_ALREADY_EXISTS")]
        ACCOUNT_ALREADY_EXISTS,
        [System.Xml.Serialization.XmlEnum("INVALID_USERNAME_OR_PASSWORD")]
        INVALID_USERNAME_OR_PASSWORD,
        [System.Xml.Serialization.XmlEnum("INVALID_PASSWORD")]
        INVALID_PASSWORD,
        [System.Xml.Serialization.XmlEnum("DUPLICATE_NICKNAME")]
        DUPLICATE_NICKNAME,
        [System.Xml.Serialization.XmlEnum("INSUFFICIENT_FUNDS")]
        INSUFFICIENT_FUNDS,
        [System.Xml.Serialization.XmlEnum("FAILED_PUSH_NOTIFICATION")]
        FAILED_PUSH_NOTIFICATION,
        [System.Xml.Serialization.XmlEnum("NOT_MODIFIED")]
        NOT_MODIFIED,
        [System.Xml.Serialization.XmlEnum("NOT_YOUR_TURN")]
        NOT_YOUR_TURN,
        [System.Xml.Serialization.XmlEnum("CORRUPTED")]
        CORRUPTED,
        [System.Xml.Serialization.XmlEnum("GAME_EXPIRED")]
        GAME_EXPIRED,
        [System.Xml.Serialization.XmlEnum("ALREADY_IN_CLUB")]
        ALREADY_IN_CLUB,
        [System.Xml.Serialization.XmlEnum("LEAVE_TIME_HAS_NOT_EXPIRED")]
        LEAVE_TIME_HAS_NOT_EXPIRED,
        [System.Xml.Serialization.XmlEnum("NAME_IS_NOT_UNIQUE")]
        NAME_IS_NOT_UNIQUE,
        [System.Xml.Serialization.XmlEnum("WELCOME_PACK_ALREADY_CLAIMED")]
        WELCOME_PACK_ALREADY_CLAIMED
    };
}
