// Stands in for the enums and status names of the game server's client SDK (zenmetor.Telbeto).
// The callers compare one response status with several names (Status.SUCCESS, ResponseStatus.OK,
// OperationStatus.OPERATION_STATUS_OK, ResponseCode.OK, ServiceStatus.Success, (int)Status.Status_Ok),
// so every success name is the value 0 of the one Status enum.
namespace zenmetor.Telbeto
{
	public enum Status
	{
		SUCCESS = 0,
		OK = 0,
		Status_Ok = 0,
		/// <summary>The request was refused; response.errorType and description say why.</summary>
		ERROR = 1
	}

	public static class ResponseStatus
	{
		public const Status SUCCESS = Status.SUCCESS;
		public const Status OK = Status.OK;
	}

	public static class OperationStatus
	{
		public const Status OPERATION_STATUS_OK = Status.SUCCESS;
	}

	public static class ResponseCode
	{
		public const Status OK = Status.SUCCESS;
	}

	public static class ServiceStatus
	{
		public const Status Success = Status.SUCCESS;
	}

	public enum LoginType { NONE, DEVICE, EMAIL, FACEBOOK }

	public enum LoginState { PENDING, ALREADY_LOGGED_IN, ERROR }

	/// <summary>Why the last login call failed (Telbeto.loginError).</summary>
	public enum ErrorType { NONE, CREDENTIAL_NOT_FOUND, PLAYER_EXISTS_ON_SEPARATE_STORE, SOCIAL_LOGIN_FAILED }

	public enum PlayerCredentialType { NICKNAME, EMAIL, FACEBOOK, GOOGLE }

	public enum EntityType { PLAYER }

	public enum PresenceType { EITHER }

	public enum LogLevel { LOG_LEVEL_DEBUG, LOG_LEVEL_INFO, LOG_LEVEL_WARN, LOG_LEVEL_ERROR }

	/// <summary>Server environment named in TelbetoStatus.xml; the stand-in runs in this process whatever it names.</summary>
	public enum Endpoint { PROD }

	public enum TelbetoErrors { NOERROR = 0 }

	/// <summary>The in-process server never drops the connection, so no reason is ever reported.</summary>
	public enum DisconnectReason { }

	public enum FacebookStatus { NOT_STARTED, LOGGING_IN, COMPLETE, ERROR }

	/// <summary>The server's currency ids, as Currency.type holds them.</summary>
	public static class MTX_CurrencyType
	{
		public const int HARD = 0;
		public const int SOFT = 1;
	}
}
