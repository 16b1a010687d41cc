namespace Sentinel.Database
{
    /// <summary>
    /// How SetStatus treats a field of an existing status row (the first type governs Status, the second Vaerdi):
    /// AlwaysSet writes the new value; NoUpdate keeps the stored one (a new row takes the new value);
    /// UpdateOnly writes only on an existing row (a new row gets NULL); SetIfHigher writes when the new value is higher.
    /// </summary>
    public enum StatusFieldUpdateType
    {
        AlwaysSet,
        NoUpdate,
        UpdateOnly,
        SetIfHigher
    }
}
