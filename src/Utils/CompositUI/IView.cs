namespace Utils.CompositUI
{
    /// <summary>
    /// A view that RegionManager places in a named region; callers hand in their own views.
    /// </summary>
    public interface IView
    {
    }
}
