namespace Utils.CompositUI
{
    /// <summary>
    /// A service that ServicesManager registers; callers hand in their own services.
    /// </summary>
    public interface IService
    {
    }
}
