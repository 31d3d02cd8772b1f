/// <summary>
/// Result of a storage call; PurchaseFailed is value 0 and Success is 1.
/// </summary>
public enum StorageManagerReturnCode
{
    PurchaseFailed,
    Success,
    Error,
}
