/// <summary>
/// Ways a user can be signed in to storage: local, social, email or device.
/// </summary>
public enum StorageManagerLoginType
{
    Local,
    Facebook,
    Email,
    Device
}
