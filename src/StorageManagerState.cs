/// <summary>
/// States of the storage manager's configuration, connection, login, registration and data-load
/// flow. Most steps come as a group of Request, InProgress, Completed and Problem or Failed states.
/// The PostLogout states sit between a logout and a new email or social login or registration.
/// Values are implicit from NotInitialized at 0, so inserting a member renumbers every member after
/// it.
/// </summary>
public enum StorageManagerState
{
    NotInitialized,
    TaskInProgress,
    ConfigurationLoadRequest,
    ConfigurationLoadInProgress,
    ConfigurationLoadComplete,
    ConfigurationLoadProblem,
    TelbetoInitializeRequest,
    TelbetoInitializeInProgress,
    TelbetoInitializeCompleted,
    TelbetoInitializeProblem,
    FacebookPluginInitializeRequest,
    FacebookPluginInitializeInProgress,
    FacebookPluginInitializeCompleted,
    FacebookPluginInitializeProblem,
    EmailLogoutRequest,
    EmailLoginRequest,
    EmailLoginPostLogout,
    EmailLoginInProgress,
    EmailLoginCompleted,
    EmailLoginFailed,
    EmailRegisterRequest,
    EmailRegisterPostLogout,
    EmailRegisterInProgress,
    EmailRegisterCompleted,
    EmailRegisterFailed,
    TelbetoLogin,
    TelbetoLoginOnly,
    TelbetoLoginRequestPending,
    TelbetoLoginRequestCompleted,
    TelbetoLoginRequestFailed,
    LoadData,
    LoadingData,
    LoadDataCompleted,
    FacebookLogoutRequest,
    FacebookLoginPostLogout,
    FacebookLoginRequest,
    FacebookLoginInProgress,
    FacebookLoginCompleted,
    FacebookLoginFailed,
    FacebookLoginPreRegisterRequest,
    FacebookRegisterRequest,
    FacebookRegisterInProgress,
    FacebookRegisterCompleted,
    FacebookRegisterFailed,
    Disconnected,
    Reconnecting,
    Problem,
    NetworkProblem,
    Reboot,
    OK,
    Ready,
    Stop
}
