namespace IDRSNET
{
    /// <summary>
    /// Holder of delegates shared by the wrapper classes (imported with <c>using static</c>).
    /// </summary>
    internal static class palDelegates
    {
    }
}
